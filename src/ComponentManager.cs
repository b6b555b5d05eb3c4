/*
 * Maintains the installed bot in the Botbases\torlatec folder beside the executable: it reads the
 * installed version from the main module's product version, empties that folder and extracts a zip
 * package into it. CleanUp must run before UnpackVersion, because ExtractToFile without an
 * overwrite flag throws when a file already exists. Every public method resolves the same folder
 * through GetBotbasePath.
 */
using System;
using System.IO;
using System.IO.Compression;

namespace EldaTec
{
    public static class ComponentManager
    {
        private const string MainModuleName = "Torlatec.Bot.dll";

        public static Version GetBotVersion()
        {
            string mainPath = GetMainModulePath();
            // A missing module yields 0.0, so any published version compares as newer.
            if (!File.Exists(mainPath))
            {
                return Const.Zero;
            }

            // A product version that does not parse, such as "1.2.3-beta", also yields 0.0.
            return Version.TryParse(
                System.Diagnostics.FileVersionInfo.GetVersionInfo(mainPath).ProductVersion, out Version result)
                ? result
                : Const.Zero;
        }

        public static void UnpackVersion(Stream zip)
        {
            string botDirectory = GetBotbasePath();

            CreateBaseFolderIfNotExists();

            string baseFullPath = Path.GetFullPath(botDirectory);
            // The trailing separator stops the prefix test below from accepting a sibling folder
            // whose name only starts with torlatec.
            if (!baseFullPath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                baseFullPath += Path.DirectorySeparatorChar;
            }

            using (var archive = new ZipArchive(zip))
            {
                foreach (ZipArchiveEntry file in archive.Entries)
                {
                    string filePath = Path.GetFullPath(Path.Combine(botDirectory, file.FullName));
                    // Entries whose resolved path falls outside the base folder, for example
                    // "..\x.dll", are skipped and not written.
                    if (!filePath.StartsWith(baseFullPath, StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }

                    // An empty Name marks a directory entry, whose full name ends in a slash.
                    if (string.IsNullOrEmpty(file.Name))
                    {
                        Directory.CreateDirectory(filePath);
                    }
                    else
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                        file.ExtractToFile(filePath);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the folder's files and, recursively, its subfolders, but keeps the base folder
        /// itself.
        /// </summary>
        public static void CleanUp()
        {
            string botDirectory = GetBotbasePath();
            CreateBaseFolderIfNotExists();
            foreach (string file in Directory.EnumerateFiles(botDirectory))
            {
                File.Delete(file);
            }

            foreach (string folder in Directory.EnumerateDirectories(botDirectory))
            {
                Directory.Delete(folder, true);
            }
        }

        private static void CreateBaseFolderIfNotExists()
        {
            string botDirectory = GetBotbasePath();
            if (!Directory.Exists(botDirectory))
            {
                Directory.CreateDirectory(botDirectory);
            }
        }

        private static string GetBotbasePath()
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Botbases", "torlatec");
        }

        private static string GetMainModulePath()
        {
            return Path.Combine(GetBotbasePath(), MainModuleName);
        }
    }
}
