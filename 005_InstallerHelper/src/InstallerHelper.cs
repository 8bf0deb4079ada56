/*
 * Runs as a custom installer action (RunInstaller(true)) and does its real work only after the
 * install is committed; every other lifecycle handler it subscribes to is empty. When the setup
 * passes DEMODATABASEISSELECTED as "1" and SQL Express is not detected, the user is asked whether
 * to install it. The user can then retry the installation through TryInstallSQLExpress until it is
 * detected, skip it or abort. After that, if SQL Express is present but lacks TCP protocol
 * support, that support is switched on. TryInstallSQLExpress finds the setup program beside the
 * installer package, in the system folder or through a file dialog, then waits for it to finish.
 */
using DBHandler;
using Net.DalbeTor.SOLLETIX.Datapage.HelperLib;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

namespace InstallerHelper
{
    [RunInstaller(true)]
    public partial class InstallerHelper : System.Configuration.Install.Installer
    {
        /// <summary>
        /// Subscribes a handler to each lifecycle event of the base Installer, so each handler runs
        /// in the install, rollback, uninstall or commit phase the framework raises.
        /// </summary>
        public InstallerHelper()
        {
            InitializeComponent();
            this.AfterInstall += new System.Configuration.Install.InstallEventHandler(DatapagePlusInstaller_AfterInstall);
            this.AfterRollback += new System.Configuration.Install.InstallEventHandler(DatapagePlusInstaller_AfterRollback);
            this.AfterUninstall += new System.Configuration.Install.InstallEventHandler(DatapagePlusInstaller_AfterUninstall);
            this.BeforeInstall += new System.Configuration.Install.InstallEventHandler(DatapagePlusInstaller_BeforeInstall);
            this.BeforeRollback += new System.Configuration.Install.InstallEventHandler(DatapagePlusInstaller_BeforeRollback);
            this.BeforeUninstall += new System.Configuration.Install.InstallEventHandler(DatapagePlusInstaller_BeforeUninstall);
            this.Committed += new System.Configuration.Install.InstallEventHandler(DatapagePlusInstaller_Committed);
            this.Committing += new System.Configuration.Install.InstallEventHandler(DatapagePlusInstaller_Committing);
            this.Disposed += new System.EventHandler(DatapagePlusInstaller_Disposed);
        }

        private void DatapagePlusInstaller_Disposed(object sender, System.EventArgs e)
        {
        }

        private void DatapagePlusInstaller_Committing(object sender, System.Configuration.Install.InstallEventArgs e)
        {
        }

        private void DatapagePlusInstaller_Committed(object sender, System.Configuration.Install.InstallEventArgs e)
        {
            // Context.Parameters holds the values the setup passes to this custom action. Any
            // value other than "1", including a missing key, skips the SQL Express prompt.
            string isLocalDBSelected = Context.Parameters["DEMODATABASEISSELECTED"];
            if (isLocalDBSelected == "1")//need to check and install sqlexpress
            {
                if (!DPDatabaseOption.SQLExpressIsInstalled())
                {
                    string strQuestion = "SQLExpress is requested for running DataPage+ with local database, do you want to install it right now?";
                    string strTitle = "Install SQLExpress";
                    if (System.Windows.Forms.DialogResult.Yes == System.Windows.Forms.MessageBox.Show(strQuestion, strTitle, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question))
                    {
                        // Re-checks after each attempt. Retry, meaning any choice other than
                        // Ignore or Abort, loops again. Ignore leaves the loop and goes on to the
                        // TCP step. Abort returns at once, so the TCP step is skipped.
                        while (!DPDatabaseOption.SQLExpressIsInstalled())
                        {
                            // Because of short-circuit evaluation, a false result from
                            // TryInstallSQLExpress shows the failure box without checking the
                            // installation a second time.
                            if (!TryInstallSQLExpress() || !DPDatabaseOption.SQLExpressIsInstalled())
                            {
                                string strMessage = "Failed to install SQLExpress.";
                                string strMessage1 = "Install SQLExpress Failed";
                                var result = System.Windows.Forms.MessageBox.Show(strMessage, strMessage1, System.Windows.Forms.MessageBoxButtons.AbortRetryIgnore, System.Windows.Forms.MessageBoxIcon.Error);
                                if (result == System.Windows.Forms.DialogResult.Ignore)
                                    break;
                                else if (result == System.Windows.Forms.DialogResult.Abort)
                                    return;
                            }
                        }
                    }
                }
            }
            // Runs whatever database option was chosen, so an existing SQL Express instance also
            // gets its TCP support checked.
            if (DPDatabaseOption.SQLExpressIsInstalled() && !DPDatabaseOption.SQLExpressIsSupportingTCPProtocol())
            {
                DPDatabaseOption.TryToEnableSQLExpressTCPSupport();
            }
            string strFailed = DPApplication.GetAppResource("strFailed");
            ExceptionHandler.ShowErrorMessageBox(strFailed);
        }

        private void DatapagePlusInstaller_BeforeUninstall(object sender, System.Configuration.Install.InstallEventArgs e)
        {

        }

        private void DatapagePlusInstaller_BeforeRollback(object sender, System.Configuration.Install.InstallEventArgs e)
        {

        }

        private void DatapagePlusInstaller_BeforeInstall(object sender, System.Configuration.Install.InstallEventArgs e)
        {

        }

        private void DatapagePlusInstaller_AfterUninstall(object sender, System.Configuration.Install.InstallEventArgs e)
        {

        }

        private void DatapagePlusInstaller_AfterRollback(object sender, System.Configuration.Install.InstallEventArgs e)
        {
        }

        private void DatapagePlusInstaller_AfterInstall(object sender, System.Configuration.Install.InstallEventArgs e)
        {
        }

        /// <summary>
        /// Returns whether SQL Express is detected once the setup program exits. It returns false
        /// without running anything if the user cancels the file dialog.
        /// </summary>
        private bool TryInstallSQLExpress()
        {
            string msiPath = Context.Parameters["OriginalDatabase"];
            if (msiPath != "")
            {
                // Keeps only the package's directory with a trailing backslash. For example,
                // "C:\Setup\DataPage.msi" becomes "C:\Setup\", so the setup is looked for at
                // "C:\Setup\SQLExpr\SQLExpr.exe".
                msiPath = Path.GetDirectoryName(msiPath) + "\\";
            }
            System.Windows.Forms.MessageBox.Show("MsiPath=" + msiPath);
            // The system-folder path is the default, used when no package directory is known or
            // that directory does not exist.
            string setupFullName = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.System), @"SQLExpr.exe");
            if (msiPath != "" && System.IO.Directory.Exists(msiPath))
            {
                setupFullName = msiPath + @"SQLExpr\SQLExpr.exe";
            }
            // If the chosen path has no file, the user can browse for one. The filter limits the
            // choice to files named SQLExpr.exe.
            if (!File.Exists(setupFullName))
            {
                System.Windows.Forms.OpenFileDialog ofd = new System.Windows.Forms.OpenFileDialog();
                // If setting the initial file name throws, the dialog still opens without a preset
                // name.
                try
                {
                    ofd.FileName = setupFullName;
                }
                catch (System.Exception)
                { }
                ofd.Filter = "SQLExpress Installer (SQLExpr.exe)|SQLExpr.exe";
                if (ofd.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return false;
                setupFullName = ofd.FileName;
            }

            Process p = System.Diagnostics.Process.Start(setupFullName);
            // Blocks until the setup process exits, so the following detection sees the finished
            // installation.
            p.WaitForExit();
            return DPDatabaseOption.SQLExpressIsInstalled();
        }
    }
}
