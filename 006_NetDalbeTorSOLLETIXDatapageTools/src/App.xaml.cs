/*
 * A WPF application loads its language setting and shared language resources when constructed. At
 * startup it either runs an unattended pass, building reports and sending the resulting emails
 * before shutting down, or opens the main window. Unhandled exceptions on the UI dispatcher are
 * ignored for missing resource keys; any other one is reported and ends the program.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using Net.DalbeTor.SOLLETIX.Datapage.HelperLib;

namespace Net.DalbeTor.SOLLETIX.Datapage.Tools
{
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	public partial class App
	{
		public App()
		{
            try
            {
                DPApplication.SetLanguage();
                DPApplication.AddResourceToApp(this, "/HelperLib;Component/Resources/Lang.xaml");
            }
            catch (Exception ex)
            {
                ExceptionHandler.ThrowException(ex);
                ExceptionHandler.ShowErrorMessageBox();
                Shutdown();
            }

            // The handler is attached after the try block, so it is registered whether or not the
            // setup above failed.
            this.DispatcherUnhandledException += App_DispatcherUnhandledException;       			
		}
        
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // In this mode the program ends only through an explicit Shutdown call, which is why
            // the unattended path calls Shutdown itself.
            this.ShutdownMode = System.Windows.ShutdownMode.OnExplicitShutdown;

            // Array Contains compares whole arguments exactly, so a variant such as "/G" or "/go"
            // does not trigger the unattended pass.
            if (Environment.GetCommandLineArgs().Contains("/g") || Environment.GetCommandLineArgs().Contains("-g"))
            {
                Mouse.OverrideCursor = Cursors.Wait;

                var emails = WebReporterReportAndEmailHelper.CreateAndSaveReport(GlobalSettings.Current.DB,
                    GlobalSettings.Current.ReportGenerationSettings, GlobalSettings.Current.EmailSettings);

                // When notification is on, the settings' own email is sent after the generated
                // ones; otherwise its attachments are dropped instead.
                if (GlobalSettings.Current.IsNotifiedByEmail)
                {
                    emails.Add(GlobalSettings.Current.EmailSettings);
                }
                else
                {
                    GlobalSettings.Current.EmailSettings.Attachments.Clear();
                }

                foreach (var email in emails)
                {
                    WebReporterReportAndEmailHelper.SendEmail(email);
                }

                Mouse.OverrideCursor = null;
                Application.Current.Shutdown();
            }
            else
            {
                // Setting StartupUri inside the Startup handler makes WPF load this window once
                // startup completes.
                this.StartupUri = new Uri("/ReportDelivery;component/MainWindow.xaml", UriKind.RelativeOrAbsolute);
            }
        }

        private void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // A missing resource key only leaves a text empty: it is marked handled and the program
            // goes on, with no sound, log or message from here.
            if (e.Exception is ResourceReferenceKeyNotFoundException)
            {
                e.Handled = true;
                return;
            }

            DPApplication.PlaySounds(SoundsCategory.Error);

            var strMainErrInfo = DPApplication.GetAppResource("strReportDeliveryErrInfo");
            var strMainLog = strMainErrInfo + DPApplication.GetAppResource("strContactInfo");
            var strReportDeliveryErrInfo2 = DPApplication.GetAppResource("strMainErrInfo2");

            // The logged text is the error info and contact info, then the exception message, a
            // blank line and the second info text.
            ExceptionHandler.ThrowException(strMainLog + "\r\n" + e.Exception.Message + "\n\n" +
                                             strReportDeliveryErrInfo2);
            ExceptionHandler.ShowErrorMessageBox(strMainErrInfo);

            // Marking it handled stops the default crash, so the program ends through the explicit
            // Shutdown instead.
            e.Handled = true;
            Application.Current.Shutdown();
        }
    }
}
