using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace EldaTec.Tests
{
    public class UpdateProviderTests
    {
        [Theory]
        [InlineData("2.0.1.0", "2.0.1.0")]
        [InlineData("<release/>", "0.0")]
        public async Task GetLatestVersionReadsTheManifest(string manifest, string expected)
        {
            using (Serve(Encoding.UTF8.GetBytes(manifest)))
            {
                Assert.Equal(Version.Parse(expected), await UpdateProvider.GetLatestVersionAsync());
            }
        }

        [Fact]
        public async Task GetLatestVersionPackReturnsTheBundleAndReportsProgress()
        {
            var bundle = new byte[200000];
            new Random(1).NextBytes(bundle);
            var percents = new List<int>();
            using (Serve(bundle))
            {
                var pack = (MemoryStream)await UpdateProvider.GetLatestVersionPackAsync(percents.Add);
                Assert.Equal(bundle, pack.ToArray());
            }

            Assert.Equal(100, percents[percents.Count - 1]);
        }

        private static HttpListener Serve(byte[] body)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:8919/");
            listener.Start();
            listener.BeginGetContext(result =>
            {
                HttpListenerResponse response = listener.EndGetContext(result).Response;
                response.ContentLength64 = body.Length;
                response.OutputStream.Write(body, 0, body.Length);
                response.Close();
            }, null);
            return listener;
        }
    }
}
