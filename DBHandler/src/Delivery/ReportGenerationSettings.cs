using System;
using System.ComponentModel;
using System.Xml.Linq;
using Net.DalbeTor.SOLLETIX.Datapage.HelperLib;

namespace Net.DalbeTor.SOLLETIX.Datapage
{
    /// <summary>
    /// Where the generated reports are saved.
    /// </summary>
    public class ReportGenerationSettings : INotifyPropertyChanged
    {
        private string _directoryForSavingReports = string.Empty;

        /// <summary>
        /// Writes the settings into the ReportGenerationSettings child element of the given root.
        /// </summary>
        public void Save(XElement root)
        {
            XElement ele = XMLFile.RetrieveElement(root, "ReportGenerationSettings");
            XMLFile.RetrieveElement(ele, "DirectoryForSavingReports").SetAttributeValue("Value", _directoryForSavingReports);
        }

        /// <summary>
        /// Reads the settings from the ReportGenerationSettings child element of the given root.
        /// </summary>
        public void Load(XElement root)
        {
            XElement ele = XMLFile.RetrieveElement(root, "ReportGenerationSettings");
            _directoryForSavingReports = XMLFile.ReadAttributeValue(ele, "DirectoryForSavingReports", "Value", _directoryForSavingReports);
        }

        /// <summary>
        /// Gets or sets the report folder. A relative folder is taken under the application's
        /// folder; reading creates the folder.
        /// </summary>
        public string DirectoryForSavingReports
        {
            get { return DPApplication.ForceCreateDirectory(_directoryForSavingReports); }
            set
            {
                _directoryForSavingReports = value;
                SendPropertyChanged("DirectoryForSavingReports");
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void SendPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
