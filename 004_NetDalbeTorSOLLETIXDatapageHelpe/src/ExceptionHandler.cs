using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    /// <summary>
    /// Records errors without throwing, so callers carry on after reporting them. Every record is
    /// also written to the log file. ShowErrorMessageBox presents what was recorded once and
    /// clears it; with nothing recorded it shows nothing. WinForms' MessageBox is used, so
    /// programs without a WPF application can show it too.
    /// </summary>
    public static class ExceptionHandler
    {
        private static readonly List<string> _errors = new List<string>();

        /// <summary>
        /// The log file lies in the TEMP folder.
        /// </summary>
        private static string LogFilePath
        {
            get { return Path.Combine(Path.GetTempPath(), "DatapageErrorLog.txt"); }
        }

        public static bool HasError
        {
            get
            {
                lock (_errors)
                {
                    return _errors.Count > 0;
                }
            }
        }

        public static void ThrowException(this Exception ex)
        {
            Record(ex.Message);
            LogErrInfo(ex.ToString());
        }

        public static void ThrowException(string message)
        {
            Record(message);
            LogErrInfo(message);
        }

        /// <summary>
        /// Writes to the log only; nothing is recorded for the message box.
        /// </summary>
        public static void LogErrInfo(string message)
        {
            try
            {
                lock (_errors)
                {
                    File.AppendAllText(LogFilePath, string.Format("{0:yyyy-MM-dd HH:mm:ss} {1}{2}", DateTime.Now, message, Environment.NewLine));
                }
            }
            catch (Exception)
            {
                // A log that cannot be written must not raise a new error.
            }
        }

        public static void ShowErrorMessageBox()
        {
            ShowErrorMessageBox("Error");
        }

        public static void ShowErrorMessageBox(string caption)
        {
            string text;
            lock (_errors)
            {
                if (_errors.Count == 0)
                {
                    return;
                }
                text = string.Join(Environment.NewLine, _errors);
                _errors.Clear();
            }
            MessageBox.Show(text, caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private static void Record(string message)
        {
            lock (_errors)
            {
                _errors.Add(message);
            }
        }
    }
}
