/*
 * Holds the report-delivery tool's settings as one lazily created shared instance and keeps them
 * in an XML file next to the application. The constructor fills in default texts, then calls Load,
 * which reads the file or, if there is none, writes the defaults with Save. A database option
 * decides which database the DB context connects to. Switching between DatapagePlus's default
 * database and a designated one swaps the option's values. Any change to the option's type or
 * connection drops the cached context, so the next DB access builds a new one.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.IO;
using System.Xml.Linq;
using System.Windows.Threading;
using DBHandler;
using Net.DalbeTor.SOLLETIX.Datapage.HelperLib;

namespace Net.DalbeTor.SOLLETIX.Datapage.Tools
{
    public class GlobalSettings : DispatcherObject, INotifyPropertyChanged
    {
        #region singleton

        private static GlobalSettings _current;
        public static GlobalSettings Current
        {
            get 
            {
                // The instance is created on first access, so the settings file is read at that
                // point and not at startup.
                if (_current == null)
                {
                    _current = new GlobalSettings();
                }
                return _current;
            }
        }

        #endregion

        private bool _alwaysUseTheSameDatabaseWithDatapagePlus = true;
        private DPDatabaseOption _databaseOption =
            DataPageDataContext.GetDefaultDatabaseOption();
        private EmailSettings _emailSettings = new EmailSettings();
        private ReportGenerationSettings _reportGenerationSettings = 
            new ReportGenerationSettings();

        /// <summary>
        /// Defaults are set before Load so that values in the file replace them. The handler is
        /// attached only after Load, so database values applied while loading do not go through
        /// DatabaseOption_PropertyChanged.
        /// </summary>
        private GlobalSettings()
        {
            #region initialize defaults

            _reportGenerationSettings.DirectoryForSavingReports =
                "Reports from ReportDelivery";
            _emailSettings.EmailSubject = "Email from ReportDelivery";
            _emailSettings.EmailContentHeader = "This is an email from ReportDelivery.";

            #endregion

            Load();

            _databaseOption.PropertyChanged += DatabaseOption_PropertyChanged;
            // When a designated database was loaded, its values are kept here so that turning
            // AlwaysUseTheSameDatabaseWithDatapagePlus off later can restore them.
            if (!_alwaysUseTheSameDatabaseWithDatapagePlus)
            {
                _designatedDBType = _databaseOption.DatabaseType;
                _designatedDBParam = _databaseOption.ConnectionParam;
            }
        }


        /// <summary>
        /// Uses the raw field, not the property, so the stored choice does not depend on whether
        /// DPDeskTop.exe is present right now. The database and email sections are written only
        /// when they are in use. Any other elements already in an existing file are loaded and
        /// written back with it.
        /// </summary>
        public void Save()
        {
            XElement dbEle = null;

            XDocument doc = File.Exists(GlobalSettingsFilePath) ?
                XDocument.Load(GlobalSettingsFilePath) : new XDocument();
            XElement fileEle = doc.RetrieveElement("GlobalSettings");

            fileEle.RetrieveElement("AlwaysUseTheSameDatabaseWithDatapagePlus").
                SetAttributeValue("Value", _alwaysUseTheSameDatabaseWithDatapagePlus.ToString());
            if (!_alwaysUseTheSameDatabaseWithDatapagePlus)
            {
                dbEle = fileEle.RetrieveElement("DatabaseOption");
                dbEle.SetAttributeValue("DatabaseType", _databaseOption.DatabaseType.ToString());
                dbEle.SetAttributeValue("ConnectionPara", _databaseOption.ConnectionParam);
            }
            _reportGenerationSettings.Save(fileEle);
            fileEle.RetrieveElement("IsNotifiedByEmail").
                SetAttributeValue("Value", _isNotifiedByEmail.ToString());
            if (_isNotifiedByEmail)
            {
                _emailSettings.Save(fileEle);
            }

            doc.Save(GlobalSettingsFilePath);
        }

        /// <summary>
        /// The root element is looked up by the type name, "GlobalSettings", which is the same name
        /// Save writes. Any exception is passed to the ThrowException extension.
        /// </summary>
        public void Load()
        {
            try
            {
                if (File.Exists(GlobalSettingsFilePath))
                {
                    XDocument doc = XDocument.Load(GlobalSettingsFilePath);

                    XElement fileEle = doc.RetrieveElement(this.GetType().Name);

                    // This goes through the property setter, so a value that differs from the
                    // current one also swaps the database option before the explicit values below
                    // are applied.
                    AlwaysUseTheSameDatabaseWithDatapagePlus = fileEle.
                        ReadAttributeValueAsBool(
                            "AlwaysUseTheSameDatabaseWithDatapagePlus", "Value",
                            _alwaysUseTheSameDatabaseWithDatapagePlus);

                    if (!_alwaysUseTheSameDatabaseWithDatapagePlus)
                    {
                        // Enum.Parse needs the stored text to match a DPDatabaseType name exactly,
                        // including case; otherwise it throws and the catch handles it.
                        _databaseOption.DatabaseType = (DPDatabaseType)
                            Enum.Parse(typeof(DPDatabaseType), fileEle.ReadAttributeValue(
                            "DatabaseOption", "DatabaseType", null));
                        _databaseOption.ConnectionParam = fileEle.
                                    ReadAttributeValue("DatabaseOption", "ConnectionPara", null);
                    }
                    _reportGenerationSettings.Load(fileEle);
                    IsNotifiedByEmail = fileEle. ReadAttributeValueAsBool(
                            "IsNotifiedByEmail", "Value", _isNotifiedByEmail);
                    if (_isNotifiedByEmail)
                    {
                        _emailSettings.Load(fileEle);
                    }
                }
                else
                {
                    // With no file yet, the defaults set in the constructor are written so that a
                    // file exists for the next start.
                    Save();
                }
            }
            catch (Exception ex)
            {
                ex.ThrowException();
            }
        }

        private DataPageDataContext _db;
        /// <summary>
        /// The database last chosen by the user, kept so it can be restored after the default
        /// database has been in use.
        /// </summary>
        private DPDatabaseType _designatedDBType;
        private string _designatedDBParam;
        /// <summary>
        /// Closes the current connection, if there is one, and always builds a new context from the
        /// current option, even when nothing has changed.
        /// </summary>
        public void RefreshDB()
        {
            if (_db != null)
            {
                _db.Connection.Close();
            }
            _db = new DataPageDataContext(_databaseOption.GetConnectionString());
            _db.DatabaseOption = _databaseOption;
        }

        #region implement INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        private void SendPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        private void DatabaseOption_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {

            // Only these two names change the connection, so only they invalidate the cached
            // context. DB rebuilds it on the next access.
            if (e.PropertyName == "DatabaseType" || e.PropertyName == "ConnectionParam")
            {
                if (_db != null)
                {
                    _db.Connection.Close();
                    _db = null;
                }

                // The values are copied back only while a designated database is in use. This way,
                // loading the default database's values through the setter does not overwrite the
                // user's own choice.
                if (!_alwaysUseTheSameDatabaseWithDatapagePlus)
                {
                    if (e.PropertyName == "DatabaseType" &&
                    _designatedDBType != _databaseOption.DatabaseType)
                    {
                        _designatedDBType = _databaseOption.DatabaseType;
                    }
                    else if (e.PropertyName == "ConnectionParam" &&
                        _designatedDBParam != _databaseOption.ConnectionParam)
                    {
                        _designatedDBParam = _databaseOption.ConnectionParam;
                    }
                }
            }
        }

        /// <summary>
        /// Built lazily, and rebuilt after DatabaseOption_PropertyChanged has set the field to
        /// null.
        /// </summary>
        public DataPageDataContext DB
        {
            get
            {
                if (_db == null)
                {
                    _db = new DataPageDataContext(_databaseOption.GetConnectionString());
                    _db.DatabaseOption = _databaseOption;
                }
                return _db;
            }
        }

        public string GlobalSettingsFilePath
        {
            get
            {
                // The file lives in the application directory and is joined with a Windows
                // backslash.
                return string.Format("{0}\\GlobalSettingsForReportDelivery.xml",
                                     DPApplication.CurrentDirectory);
            }
        }

        public bool DatapagePlusIsAvailable
        {
            get
            {
                // Checked on every call, so adding or removing DPDeskTop.exe changes
                // AlwaysUseTheSameDatabaseWithDatapagePlus while the program runs.
                string filePath = DPApplication.CurrentDirectory + "\\DPDeskTop.exe";
                return File.Exists(filePath);
            }
        }

        /// <summary>
        /// The inverse view of AlwaysUseTheSameDatabaseWithDatapagePlus. That setter raises change
        /// notifications for both names.
        /// </summary>
        public bool SpecifyADifferentDatabase
        {
            get { return !AlwaysUseTheSameDatabaseWithDatapagePlus; }
            set { AlwaysUseTheSameDatabaseWithDatapagePlus = !value; }
        }

        public bool AlwaysUseTheSameDatabaseWithDatapagePlus
        {
            get
            {
                // Reads false when DPDeskTop.exe is missing, even if the stored choice is true.
                return _alwaysUseTheSameDatabaseWithDatapagePlus && DatapagePlusIsAvailable;
            }
            set
            {
                // The comparison uses the field, but the branch below uses the property. For
                // example, setting true without DPDeskTop.exe stores true, but it still restores
                // the designated type and parameter instead of the default database.
                if (_alwaysUseTheSameDatabaseWithDatapagePlus != value)
                {
                    _alwaysUseTheSameDatabaseWithDatapagePlus = value;
                    if (AlwaysUseTheSameDatabaseWithDatapagePlus)
                    {
                        // Both assignments fire DatabaseOption_PropertyChanged, which drops the
                        // cached context.
                        _databaseOption.DatabaseType = DataPageDataContext.
                            GetDefaultDatabaseOption().DatabaseType;
                        _databaseOption.ConnectionParam = DataPageDataContext.
                            GetDefaultDatabaseOption().ConnectionParam;
                    }
                    else
                    {
                        _databaseOption.DatabaseType = _designatedDBType;
                        _databaseOption.ConnectionParam = _designatedDBParam;
                    }

                    SendPropertyChanged("AlwaysUseTheSameDatabaseWithDatapagePlus");
                    SendPropertyChanged("SpecifyADifferentDatabase");
                }
            }
        }

        public DPDatabaseOption DatabaseOption
        {
            get { return _databaseOption; }
        }

        private bool _isNotifiedByEmail;
        public bool IsNotifiedByEmail
        {
            get { return _isNotifiedByEmail; }
            set
            {
                // A notification is raised even when the value does not change.
                _isNotifiedByEmail = value;
                SendPropertyChanged("IsNotifiedByEmail");
            }
        }

        public EmailSettings EmailSettings
        {
            get { return _emailSettings; }
        }

        public ReportGenerationSettings ReportGenerationSettings
        {
            get { return _reportGenerationSettings; }
        }
    }
}
