/*
 * Fetches the published version text and the zip package from the two URLs in the application
 * settings, which are read once when the class is first used.
 */
using System;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace EldaTec
{
    public static class UpdateProvider
    {
        private static readonly string BundleUrl = ConfigurationManager.AppSettings["BundleUrl"];
        private static readonly string ManifestUrl = ConfigurationManager.AppSettings["ManifestUrl"];

        private static readonly HttpClient Client = new HttpClient();

        public static async Task<Version> GetLatestVersionAsync()
        {
            string latest = await Client.GetStringAsync(ManifestUrl).ConfigureAwait(false);
            // A response body that is not a version string gives 0.0, which Program treats as no
            // update.
            return Version.TryParse(latest, out Version result) ? result : Const.Zero;
        }

        public static async Task<Stream> GetLatestVersionPackAsync(Action<int> progress)
        { 
            using (var client = new WebClient())
            {
                client.DownloadProgressChanged += (sender, e) =>
                {
                    progress.Invoke(e.ProgressPercentage);
                };

                // The whole package is held in memory, and the returned stream starts at position
                // zero for ZipArchive to read.
                byte[] pack = await client.DownloadDataTaskAsync(BundleUrl);

                return new MemoryStream(pack);
            }
        }
    }
}
