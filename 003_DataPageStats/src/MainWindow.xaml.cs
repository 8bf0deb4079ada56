/*
 * Settings window where the user picks the stats-files directory, and which can be brought to the
 * front by a registered window message. The message id is registered once by name in a static
 * field. The hook is installed once the native window handle exists, and WndProc shows and
 * activates the window when that message arrives. The Browse handler writes the chosen folder
 * straight into GlobalSettings.Current, which saves it at once, so OK only closes the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Runtime.InteropServices;

using System.IO;
using Net.DalbeTor.SOLLETIX.Datapage.HelperLib;

namespace DataPageStats
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    [DoNotObfuscate]
    public partial class MainWindow : Window
    {
        //Define a Windows message.
        [DllImport("user32", EntryPoint = "RegisterWindowMessage")]
        public static extern int RegisterWindowMessage(String message);
        /// <summary>
        /// RegisterWindowMessage returns the same id to every process that registers this string,
        /// so another process can send it to this window.
        /// </summary>
        public static readonly int WM_SHOWFIRSTINSTANCE = RegisterWindowMessage("WM_DATAPAGESTATSSHOWFIRSTINSTANCE");

        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The hook is added here because the HwndSource exists only after the native handle is
        /// created; in the constructor it would be null.
        /// </summary>
        protected override void OnSourceInitialized(EventArgs e)
        {
            base.OnSourceInitialized(e);
            //Add a Windows Message hook to listen for activation messages.
            HwndSource source = PresentationSource.FromVisual(this) as HwndSource;
            if (source != null)
            {
                source.AddHook(WndProc);
            }
        }

        protected virtual IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_SHOWFIRSTINSTANCE)
            {
                //show window on screen
                this.Show();
                //bring window to front and focus
                this.Activate();
                // Only this message is marked handled; every other message passes on untouched,
                // with zero returned.
                handled = true;
            }
            return IntPtr.Zero;
        }


        #region Button Event Handlers

        /// <summary>
        /// Handle Browse button click event.
        /// </summary>
        private void btnBrowsePathToMonitor_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();
            dlg.Description = "Please choose a directory.";
            // The dialog starts at the current text only when that text names an existing
            // directory.
            if (this.txtDirectoryForStatsFiles.Text != string.Empty && System.IO.Directory.Exists(this.txtDirectoryForStatsFiles.Text))
            {
                dlg.SelectedPath = this.txtDirectoryForStatsFiles.Text;
            }
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // If the user cancels, the setting is unchanged; if they confirm, the setter saves
                // it to the XML file and raises PropertyChanged.
                GlobalSettings.Current.DirectoryForStatsFiles = dlg.SelectedPath;
            }
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is saved here, because any directory change was already saved when it was
            // chosen.
            this.Close();
        }
        #endregion

    }
}
