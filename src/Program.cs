using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace EldaTec
{
    internal static class Program
    {
        private static readonly Mutex single = new Mutex(false, "TORLATEC_LAUNCHER");

        [STAThread]
        private static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            single.WaitOne();

            try
            {
                Version latest = Const.Zero;
                var form = new LookingForNewVersionForm();
                _ = Task.Run(async () =>
                {
                    latest = await UpdateProvider.GetLatestVersionAsync();
                    form.Invoke(new Action(() => { form.Close(); }));
                });

                Application.Run(form); 

                Version current = ComponentManager.GetBotVersion();
                
                if (latest > current)
                {
                    Stream bundle = null;
                    var updaterWnd = new UpdaterForm();
                    _ = Task.Run(async () =>
                    {
                        bundle = await UpdateProvider.GetLatestVersionPackAsync(
                            percent =>
                            {
                                updaterWnd.Invoke(new Action(() => { updaterWnd.UpdateDownloadProgress(percent); }));
                            });

                        updaterWnd.Invoke(new Action(() => { updaterWnd.UpdateUnpackProgress(100); }));

                        ComponentManager.CleanUp();
                        ComponentManager.UnpackVersion(bundle);
                        updaterWnd.Invoke(new Action(() => updaterWnd.Close()));
                    });
                    Application.Run(updaterWnd);
                }

                Process.Start("BotLauncher.exe");
            }
            finally
            {
                single.ReleaseMutex();
            }
        }
    }
}
