using System;
using System.Linq;
using System.Threading;
using System.Windows;
using Net.DalbeTor.SOLLETIX.Datapage.HelperLib;

namespace DataImporter
{
    class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                DPApplication.SetLanguage();
                Application app = new Application();
                DPApplication.AddResourceToApp(app, "/HelperLib;Component/Resources/Lang.xaml");

                // Loads (or first writes) GlobalSettings.xml and starts the auto-check timer.
                GlobalSettings.Current.OnWriteLog += Console.WriteLine;

                // "-c" checks the stats folder at once, with the success message.
                if (args.Contains("-c"))
                {
                    ThreadPool.QueueUserWorkItem(FilesProcessor.Current.ProcessXMLFilesInCurrentDirectory, true);
                }

                // Runs until shut down; the checks end on this thread through its dispatcher.
                app.ShutdownMode = ShutdownMode.OnExplicitShutdown;
                app.Run();
            }
            catch (Exception e)
            {
                ExceptionHandler.ThrowException(e);
            }
            ExceptionHandler.ShowErrorMessageBox();
        }
    }
}
