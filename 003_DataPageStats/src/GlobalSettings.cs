/*
 * Holds one application-wide setting, the stats-files directory, in a single lazily created
 * instance. It reads the setting from an XML file in the application's current directory when the
 * instance is built, and writes it back whenever the value changes. Load takes the Value attribute
 * of a DirectoryForStatsFiles element and keeps the default when the file or attribute is missing.
 * The setter saves first and then raises PropertyChanged, so bound views see a value that is
 * already on disk.
 */
using System;
using System.IO;
using System.Xml.Linq;
using Net.DalbeTor.SOLLETIX.Datapage.HelperLib;

namespace DataPageStats
{
    public class GlobalSettings : System.ComponentModel.INotifyPropertyChanged
    {
        private void SendPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
                this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        private static GlobalSettings _current;
        /// <summary>
        /// The instance is built on first access, and Load runs inside its constructor.
        /// </summary>
        public static GlobalSettings Current { get { if (_current == null) _current = new GlobalSettings(); return _current; } }

        /// <summary>
        /// This relative default stays in use unless the settings file supplies a value.
        /// </summary>
        private string _directoryForStatsFiles = "ForStatsFiles";

        private GlobalSettings()
        {
            this.Load();
        }

        private void Load()
        {
            try
            {
                if (File.Exists(this.GlobalSettingsFileName) == true)
                {
                    XDocument xDoc = XDocument.Load(this.GlobalSettingsFileName);
                    _directoryForStatsFiles = XMLFile.ReadAttributeValue(xDoc.Root, "DirectoryForStatsFiles", "Value", _directoryForStatsFiles);
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }
        }

        private void Save()
        {
            // An existing file is reloaded rather than replaced, so only the
            // DirectoryForStatsFiles Value attribute is overwritten before the save.
            XDocument xDoc = File.Exists(this.GlobalSettingsFileName) == true ? XDocument.Load(this.GlobalSettingsFileName) : new XDocument();
            XElement xElement = XMLFile.RetrieveElement(xDoc, "GlobalSettings");
            XMLFile.RetrieveElement(xElement, "DirectoryForStatsFiles").SetAttributeValue("Value", _directoryForStatsFiles);
            xDoc.Save(GlobalSettingsFileName);
        }

        public string GlobalSettingsFileName
        {
            get
            {
                // The path uses a backslash separator, so a current directory of C:\App gives
                // C:\App\GlobalSettings.xml.
                return string.Format("{0}\\GlobalSettings.xml", DPApplication.CurrentDirectory);
            }
        }

        public string DirectoryForStatsFiles
        {
            // The getter returns the result of DPApplication.ForceCreateDirectory on the stored
            // value, not the raw stored string.
            get { return DPApplication.ForceCreateDirectory(_directoryForStatsFiles); }
            set
            {
                // Assigning the same string does nothing: there is no file write and no event.
                if (_directoryForStatsFiles != value)
                {
                    _directoryForStatsFiles = value;
                    this.Save();
                    this.SendPropertyChanged("DirectoryForStatsFiles");
                }
            }

        }
        #region INotifyPropertyChanged Members
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        #endregion
    }
}
