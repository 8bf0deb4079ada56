using System;
using System.Windows;
using DBHandler;
using Net.DalbeTor.SOLLETIX.Datapage.HelperLib;

namespace Net.DalbeTor.SOLLETIX.Datapage.Tools
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    [DoNotObfuscate]
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
            this.cmbDatabaseType.ItemsSource = Enum.GetValues(typeof(DPDatabaseType));
        }

        #region Button Event Handlers

        /// <summary>
        /// Handle Browse button click event.
        /// </summary>
        private void btnBrowseReportDirectory_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();
            dlg.Description = "Please choose a directory.";
            if (System.IO.Directory.Exists(this.txtDirectoryForSavingReports.Text))
            {
                dlg.SelectedPath = this.txtDirectoryForSavingReports.Text;
            }
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The text box refreshes through the setting's PropertyChanged.
                GlobalSettings.Current.ReportGenerationSettings.DirectoryForSavingReports = dlg.SelectedPath;
            }
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            GlobalSettings.Current.Save();
            this.Close();
        }
        #endregion

        /// <summary>
        /// The application runs with explicit shutdown, so closing the window ends it.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            Application.Current.Shutdown();
        }
    }
}
