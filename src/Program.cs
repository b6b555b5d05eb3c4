/*
 * Starts the bot after bringing it up to date. One launcher at a time checks the published version
 * behind a waiting window, then downloads and unpacks a newer package behind a progress window,
 * and finally starts BotLauncher.exe. Each background task closes its own window, which ends that
 * Application.Run so Main can continue.
 */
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

            // Blocks until any other launcher that holds the named mutex releases it.
            single.WaitOne();

            try
            {
                Version latest = Const.Zero;
                var form = new LookingForNewVersionForm();
                // Reading Handle creates the window handle, so the background task can call Invoke
                // even before Application.Run shows the form.
                _ = form.Handle;
                _ = Task.Run(async () =>
                {
                    try
                    {
                        latest = await UpdateProvider.GetLatestVersionAsync();
                    }
                    finally
                    {
                        // Closing in finally ends Application.Run even when the fetch throws. In
                        // that case latest stays 0.0 and no update happens.
                        form.Invoke(new Action(() => { form.Close(); }));
                    }
                });

                Application.Run(form); 

                Version current = ComponentManager.GetBotVersion();
                
                // For example, manifest 1.3.0 against installed 1.2.9 updates, while equal
                // versions go straight to launching.
                if (latest > current)
                {
                    var updaterWnd = new UpdaterForm();
                    _ = updaterWnd.Handle;
                    Task update = Task.Run(async () =>
                    {
                        try
                        {
                            Stream bundle = await UpdateProvider.GetLatestVersionPackAsync(
                                percent =>
                                {
                                    updaterWnd.Invoke(new Action(() => { updaterWnd.UpdateDownloadProgress(percent); }));
                                });

                            updaterWnd.Invoke(new Action(() => { updaterWnd.UpdateUnpackProgress(100); }));

                            ComponentManager.CleanUp();
                            ComponentManager.UnpackVersion(bundle);
                        }
                        finally
                        {
                            updaterWnd.Invoke(new Action(() => updaterWnd.Close()));
                        }
                    });
                    Application.Run(updaterWnd);
                    // Rethrows any download or unpack failure after the window closes, so the
                    // launch is skipped and the mutex is still released.
                    update.GetAwaiter().GetResult();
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
