/*
 * Starts the program as a single-instance WPF application in one of two modes. With the lone
 * argument -s (any case, surrounding spaces ignored) it opens the settings window; a second
 * settings launch instead broadcasts a message to bring the first one forward and exits with code
 * 1. Otherwise it shows the status window and runs the export on a worker thread, which shuts the
 * application down when done; a second launch in this mode exits at once.
 */
using System;
using System.Linq;
using System.Windows;
using System.Threading;
using Net.DalbeTor.SOLLETIX.Datapage.HelperLib;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace DataPageStats
{
    class Program
    {
        public const int HWND_BROADCAST = 0xffff;
        /// <summary>
        /// Kept in a static field so the mutex stays referenced, and held, for the whole life of
        /// the process.
        /// </summary>
        private static Mutex _processInstanceMutex = null;

        [DllImport("user32")]
        public static extern bool PostMessage(IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam);

        [STAThread]
        static void Main( string[] args)
        {
            try
            {
                if (Enumerable.Count(args) == 1 && string.Equals(args[0].Trim().ToLower(), "-s"))
                {
                    bool createdNew;
                    _processInstanceMutex = new Mutex(true, Process.GetCurrentProcess().ProcessName + "Setting", out createdNew);
                    if (!createdNew)
                    {
                        PostMessage((IntPtr)HWND_BROADCAST, MainWindow.WM_SHOWFIRSTINSTANCE, IntPtr.Zero, IntPtr.Zero);
                        Environment.Exit(1);
                        return;
                    }

                    DPApplication.SetLanguage();
                    Application app = new Application();
                    DPApplication.AddResourceToApp(app, "/HelperLib;Component/Resources/Lang.xaml");
                    app.StartupUri = new Uri("MainWindow.xaml", UriKind.RelativeOrAbsolute);
                    app.Run();
                }
                else
                {
                    bool createdNew;
                    // Exit if another instance is already running:
                    _processInstanceMutex = new Mutex(true, Process.GetCurrentProcess().ProcessName, out createdNew);
                    if (!createdNew)
                    {
                        Environment.Exit(1);
                        return;
                    }

                    DPApplication.SetLanguage();
                    Application app = new Application();
                    app.Startup += new StartupEventHandler(app_Startup);
                    DPApplication.AddResourceToApp(app, "/HelperLib;Component/Resources/Lang.xaml");

                    // Closing windows does not end the app; the worker's InvokeShutdown call ends
                    // it.
                    app.ShutdownMode = ShutdownMode.OnExplicitShutdown;
                    app.StartupUri = new Uri("StatusWindow.xaml", UriKind.RelativeOrAbsolute);
                    app.Run();
                }
            }
            catch (Exception e)
            {
               ExceptionHandler.ThrowException(e);
            }
            ExceptionHandler.ShowErrorMessageBox();

        }

        static void app_Startup(object sender, StartupEventArgs e)
        {
            // The export runs off the UI thread, so the dispatcher stays free to update the status
            // window.
            Thread WorkerThread = new Thread(TransferStatistics);
            WorkerThread.Priority = ThreadPriority.Highest;
            // The Application object is passed as the thread argument so the worker can shut it
            // down afterwards.
            WorkerThread.Start( sender );
        }


        static void TransferStatistics(object app)
        {
            PCDMISStatisticsTransport PCDMISTransport = new PCDMISStatisticsTransport();
            PCDMISTransport.TransferStatistics();

            // Shutdown goes through the application's dispatcher, because the worker thread does
            // not own the application.
            if (app is Application)
            {
                (app as Application).Dispatcher.InvokeShutdown();
            }
        }
    }
}
