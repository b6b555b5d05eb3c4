using System;
using System.CodeDom.Compiler;
using System.IO;
using System.IO.Compression;
using System.Text;
using Microsoft.CSharp;
using Xunit;

namespace EldaTec.Tests
{
    public class ComponentManagerTests
    {
        [Fact]
        public void InstallReplacesBotbaseAndSkipsEntriesOutsideIt()
        {
            string botbases = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Botbases");
            string botbase = Path.Combine(botbases, "torlatec");
            Directory.CreateDirectory(botbase);
            File.WriteAllText(Path.Combine(botbase, "old.txt"), "old");
            ComponentManager.CleanUp();
            Assert.Equal(Const.Zero, ComponentManager.GetBotVersion());

            string source = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".cs");
            File.WriteAllText(source, "[assembly: System.Reflection.AssemblyVersion(\"2.1.0.0\")]");
            var options = new CompilerParameters { OutputAssembly = source + ".dll" };
            Assert.Empty(new CSharpCodeProvider().CompileAssemblyFromFile(options, source).Errors);

            var zip = new MemoryStream();
            using (var archive = new ZipArchive(zip, ZipArchiveMode.Create, true))
            {
                Add(archive, "Torlatec.Bot.dll", File.ReadAllBytes(options.OutputAssembly));
                archive.CreateEntry("data/");
                Add(archive, "data/a.txt", Encoding.UTF8.GetBytes("a"));
                Add(archive, "lib/b.txt", Encoding.UTF8.GetBytes("b"));
                Add(archive, "../x.txt", Encoding.UTF8.GetBytes("x"));
            }

            zip.Position = 0;
            ComponentManager.UnpackVersion(zip);

            Assert.Equal(new Version(2, 1, 0, 0), ComponentManager.GetBotVersion());
            Assert.True(File.Exists(Path.Combine(botbase, "data", "a.txt")));
            Assert.True(File.Exists(Path.Combine(botbase, "lib", "b.txt")));
            Assert.False(File.Exists(Path.Combine(botbase, "old.txt")));
            Assert.False(File.Exists(Path.Combine(botbases, "x.txt")));
        }

        private static void Add(ZipArchive archive, string name, byte[] data)
        {
            using (Stream entry = archive.CreateEntry(name).Open())
            {
                entry.Write(data, 0, data.Length);
            }
        }
    }
}
