using System;
using System.IO;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Threading;
using System.Linq;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Windows;
using DBHandler;
using Net.DalbeTor.SOLLETIX.Datapage;
using Net.DalbeTor.SOLLETIX.Datapage.HelperLib;
using Microsoft.Win32;

#pragma warning disable 1591

namespace DataImporter
{
    /// <summary>
    /// This class stores the global settings that the user has made.
    /// </summary>
    [DoNotObfuscate]
    public partial class GlobalSettings : DispatcherObject, INotifyPropertyChanged
    {
        private bool _isGenerateReportAndSendEmail;
        private bool _isGenerateReportEnabled;
        private bool _isEmailNotificationEnabled;

        private bool _isDealWithDataWhenCheck = true;//Default value is need to be checked.
        private int _interval = 24;//Default value is 24 hours.
        private string _startTime = "07:30";//Default value is 07:30.

        private GlobSettingTimeElapseWrapper CheckTimerElapse;
        private GlobSettingDataBaseConnectChangedWrapper GlobalDataBaseOption;


        private EmailSettings _emailSettings = new EmailSettings();
        private ReportGenerationSettings _reportGenerationSettings = new ReportGenerationSettings();

        /// <summary>
        /// This writes the report and e-mail settings into the GenerateReportAndSendEmail child
        /// element of the given root.
        /// </summary>
        private void Save(XElement root)
        {
            XMLFile.RetrieveElement(root, "IsGenerateReportAndSendEmail").SetAttributeValue("Value", _isGenerateReportAndSendEmail.ToString());
            // The nested settings are written only while the master switch is on. Turning it off
            // leaves the last saved values in the file, so they come back when it is turned on
            // again.
            if (_isGenerateReportAndSendEmail)
            {
                XElement GenerateReportAndSendEmailElement = XMLFile.RetrieveElement(root, "GenerateReportAndSendEmail");
                XMLFile.RetrieveElement(GenerateReportAndSendEmailElement, "IsDealWithDataWhenCheck").SetAttributeValue("Value", _isDealWithDataWhenCheck.ToString());
                if (!_isDealWithDataWhenCheck)
                {
                    XMLFile.RetrieveElement(GenerateReportAndSendEmailElement, "Interval").SetAttributeValue("Value", _interval.ToString());
                    XMLFile.RetrieveElement(GenerateReportAndSendEmailElement, "StartTime").SetAttributeValue("Value", _startTime);
                }
                XMLFile.RetrieveElement(GenerateReportAndSendEmailElement, "IsGenerateReportEnabled").SetAttributeValue("Value", _isGenerateReportEnabled.ToString());
                if (_isGenerateReportEnabled)
                {
                    _reportGenerationSettings.Save(GenerateReportAndSendEmailElement);
                }

                XMLFile.RetrieveElement(GenerateReportAndSendEmailElement, "IsEmailNotificationEnabled").SetAttributeValue("Value", _isEmailNotificationEnabled.ToString());
                if (_isEmailNotificationEnabled)
                {
                    _emailSettings.Save(GenerateReportAndSendEmailElement);
                }
            }
        }

        /// <summary>
        /// A missing root leaves every report and e-mail setting at its current value.
        /// </summary>
        private void Load(XElement root)
        {
            if (root == null)
            {
                return;
            }
            _isGenerateReportAndSendEmail = XMLFile.ReadAttributeValueAsBool(root, "IsGenerateReportAndSendEmail", "Value", _isGenerateReportAndSendEmail);
            if (_isGenerateReportAndSendEmail)
            {
                XElement generateReportAndSendEmail = XMLFile.RetrieveElement(root, "GenerateReportAndSendEmail");
                // The fallback true matches the field default, so a file without this element
                // means data is dealt with at every check.
                _isDealWithDataWhenCheck = XMLFile.ReadAttributeValueAsBool(generateReportAndSendEmail, "IsDealWithDataWhenCheck", "Value", true);
                if (!_isDealWithDataWhenCheck)
                {
                    // The fallback of 24 matches the field default for Interval.
                    _interval = XMLFile.ReadAttributeValueAsInt(generateReportAndSendEmail, "Interval", "Value", 24);
                    _startTime = XMLFile.ReadAttributeValue(generateReportAndSendEmail, "StartTime", "Value", _startTime);
                }
                _isGenerateReportEnabled = XMLFile.ReadAttributeValueAsBool(generateReportAndSendEmail, "IsGenerateReportEnabled", "Value", _isGenerateReportEnabled);
                if (_isGenerateReportEnabled)
                {
                    _reportGenerationSettings.Load(generateReportAndSendEmail);
                }
                _isEmailNotificationEnabled = XMLFile.ReadAttributeValueAsBool(generateReportAndSendEmail, "IsEmailNotificationEnabled", "Value", _isEmailNotificationEnabled);
                if (_isEmailNotificationEnabled)
                {
                    _emailSettings.Load(generateReportAndSendEmail);
                }
            }
        }

        /// <summary>
        /// Gets or sets if we need generate report and send email.
        /// </summary>
        public bool IsGenerateReportAndSendEmail
        {
            get { return _isGenerateReportAndSendEmail; }
            set
            {
                // Assigning the current value neither writes the file nor raises a notification.
                // The setters below follow the same rule.
                if (_isGenerateReportAndSendEmail != value)
                {
                    _isGenerateReportAndSendEmail = value;
                    Save();
                    SendPropertyChanged("IsGenerateReportAndSendEmail");
                }
            }
        }

        /// <summary>
        /// Gets or sets if we need deal with Data when import file.
        /// </summary>
        public bool IsDealWithDataWhenCheck
        {
            // While the master switch is off, this reads false but the stored field keeps its
            // value for when the switch is turned back on.
            get { return IsGenerateReportAndSendEmail ? _isDealWithDataWhenCheck : false; }
            set
            {
                if (_isDealWithDataWhenCheck != value)
                {
                    _isDealWithDataWhenCheck = value;
                    Save();
                    SendPropertyChanged("IsDealWithDataWhenCheck");
                }
            }
        }

        /// <summary>
        /// Gets or sets the time interval between two time we deal with data and send email/report.
        /// </summary>
        public int Interval
        {
            get
            {
                return _interval;
            }
            set
            {
                if (_interval != value)
                {
                    _interval = value;
                    Save();
                    SendPropertyChanged("Interval");
                }
            }
        }

        /// <summary>
        /// Gets or sets the start time that wo will start deal with data and send email/report.
        /// </summary>
        public string StartTime
        {
            get
            {
                return _startTime;
            }
            set
            {
                if (_startTime != value)
                {
                    _startTime = value;
                    Save();
                    SendPropertyChanged("StartTime");
                }
            }
        }

        /// <summary>
        /// Gets or sets if we need generate report.
        /// </summary>
        public bool IsGenerateReportEnabled
        {
            // This reads true only when DPDeskTop.exe is present, the master switch is on and the
            // flag itself is set. The stored flag is unaffected by the first two conditions.
            get { return DatapagePlusIsAvailable && IsGenerateReportAndSendEmail && _isGenerateReportEnabled; }
            set
            {
                if (_isGenerateReportEnabled != value)
                {
                    _isGenerateReportEnabled = value;
                    Save();
                    SendPropertyChanged("IsGenerateReportEnabled");
                }
            }
        }

        /// <summary>
        /// Gets or sets if we need send email.
        /// </summary>
        public bool IsEmailNotificationEnabled
        {
            get { return IsGenerateReportAndSendEmail && _isEmailNotificationEnabled; }
            set
            {
                // While Datapage Plus is not present, assignments are ignored and the stored flag
                // keeps its previous value.
                if (DatapagePlusIsAvailable && _isEmailNotificationEnabled != value)
                {
                    _isEmailNotificationEnabled = value;
                    Save();
                    SendPropertyChanged("IsEmailNotificationEnabled");
                }
            }
        }

        /// <summary>
        /// Gets the instance name of EmailSettings.
        /// </summary>
        public EmailSettings EmailSettings
        {
            get { return _emailSettings; }
        }

        /// <summary>
        /// Gets the instance name of ReportGenerationSettings.
        /// </summary>
        public ReportGenerationSettings ReportGenerationSettings
        {
            get { return _reportGenerationSettings; }
        }
        #region INotifyPropertyChanged Members

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notify listeners that an object has changed.
        /// </summary>
        private void SendPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }

    public partial class GlobalSettings
    {
        /// This class stores the global settings that the user has made.
        public static GlobalSettings Current
        {
            get
            {
                if (_current == null)
                {
                    // The instance is created on first access, and its constructor loads the
                    // settings file and starts the timer.
                    _current = new GlobalSettings();
                }

                return _current;
            }
        }

        private static GlobalSettings _current;


        /// Is window shown.
        private bool _showMainWindow = true;
        /// <summary>
        /// Indicates Is write log.
        /// </summary>
        public delegate void WriteLogEvent(string log);

        /// <summary>
        /// Write log event.
        /// </summary>
        public event WriteLogEvent OnWriteLog;

        /// Write log.
        public void WriteLog(string log)
        {
            if (OnWriteLog != null)
            {
                OnWriteLog(log);
            }
        }

        /// Directory for stats files.
        private string _directoryForStatsFiles = "ForStatsFiles";

        /// Directory for handled files.
        private string _directoryForHandledFiles = "ForHandledFiles";

        /// Directory for export MDI files.
        private string _directoryForExportMDIFiles = "ForExportMDIFiles";


        /// Extension name for rename.
        private string _extensionNameForRename = "$$$";

        /// Automatic check.
        private bool _autoCheck = true;

        /// Time interval for automatic check.
        private int _autoCheckInterval = 5;

        /// Unit of time interval.
        private IntervalUnits _autoCheckIntervalUnit = IntervalUnits.Minutes;

        /// Is always use the same database with Datapage Plus.
        private bool _alwaysUseTheSameDatabaseWithDatapagePlus = true;

        /// Database option.
        private DPDatabaseOption _databaseOption = DataPageDataContext.GetDefaultDatabaseOption();

        /// Timer for automatic check.
        private System.Timers.Timer _autoCheckTimer;

        private GlobalSettings()
        {
            _reportGenerationSettings.DirectoryForSavingReports = "Reports from DataImporter";
            _emailSettings.EmailSubject = "Email from DataImporter";
            _emailSettings.EmailContentHeader = "This is an email from DataImporter.";
            // The defaults above are set before Load so that values from the file override them.
            // Initialize must come after Load because the timer interval and the auto-check flag
            // come from the loaded values.
            Load();
            Initialize();
            InitializeDealWithData();
        }

        private void Initialize()
        {
            // The timer and its wrapper are created only on the first call. Later calls from the
            // AutoCheck, AutoCheckInterval and AutoCheckIntervalUnit setters reuse them.
            if (_autoCheckTimer == null)
            {
                _autoCheckTimer = new System.Timers.Timer();
                CheckTimerElapse = new GlobSettingTimeElapseWrapper(_autoCheckTimer, this);
            }
            _autoCheckTimer.Stop();
            // System.Timers.Timer rejects an Interval of zero or less with an exception, and
            // AutoCheckIntervalAsMilliseconds throws on overflow: such an interval is recorded and
            // the timer stays stopped. The timer is stopped first and restarted only when auto
            // check is on, so every call rebuilds the timer state from the current settings.
            try
            {
                _autoCheckTimer.Interval = AutoCheckIntervalAsMilliseconds;
                if (_autoCheck)
                {
                    _autoCheckTimer.Start();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ThrowException(ex);
            }
        }

        public void AutoCheckTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            FilesProcessor.Current.ProcessXMLFilesInCurrentDirectory(false);
        }

        /// Timer for dealing with data, when it is not done at each check.
        private System.Timers.Timer _dealWithDataTimer;

        /// <summary>
        /// Data is dealt with after each check that stored transactions or, from the loaded
        /// settings, first at the next start time and then every Interval hours.
        /// </summary>
        private void InitializeDealWithData()
        {
            FilesProcessor.Current.DataImportFinished += FilesProcessor_DataImportFinished;
            try
            {
                if (IsGenerateReportAndSendEmail && !IsDealWithDataWhenCheck)
                {
                    DateTime now = DateTime.Now;
                    _dealWithDataTimer = new System.Timers.Timer((GetNextStartTime(_startTime, now) - now).TotalMilliseconds);
                    _dealWithDataTimer.Elapsed += DealWithDataTimer_Elapsed;
                    _dealWithDataTimer.Start();
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ThrowException(ex);
            }
        }

        /// <summary>
        /// Gets the first time to deal with data: the start time later today, or tomorrow when it
        /// has passed.
        /// </summary>
        public static DateTime GetNextStartTime(string startTime, DateTime now)
        {
            DateTime next = now.Date + TimeSpan.Parse(startTime, CultureInfo.InvariantCulture);
            return (next > now) ? next : next.AddDays(1);
        }

        void FilesProcessor_DataImportFinished(List<Transaction> transactions)
        {
            if (IsDealWithDataWhenCheck && transactions.Count > 0)
            {
                DealWithData();
            }
        }

        void DealWithDataTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            _dealWithDataTimer.Interval = TimeSpan.FromHours(_interval).TotalMilliseconds;
            DealWithData();
        }

        /// <summary>
        /// Deals with data as ReportDelivery /g does: makes and saves the reports when report
        /// generation is on, and sends them with the e-mail when e-mail notification is on.
        /// </summary>
        public void DealWithData()
        {
            try
            {
                List<EmailSettings> emails = new List<EmailSettings>();
                if (IsGenerateReportEnabled)
                {
                    WriteLog("Begin generating reports");
                    emails = WebReporterReportAndEmailHelper.CreateAndSaveReport(FilesProcessor.Current.DB, ReportGenerationSettings, EmailSettings);
                    WriteLog("Finish processing");
                }
                if (IsEmailNotificationEnabled)
                {
                    WriteLog("Begin sending emails");
                    emails.Add(EmailSettings);
                    foreach (var email in emails)
                    {
                        WebReporterReportAndEmailHelper.SendEmail(email);
                    }
                    WriteLog("Finish processing");
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ThrowException(ex);
            }
            // The reports of one run go with that run's e-mail only.
            EmailSettings.Attachments.Clear();
        }

        #region Grid
        public bool IsBusy
        {
            get
            {
                return _isBusy;
            }
            set
            {
                _isBusy = value;
                SendPropertyChanged("IsBusy");
            }
        }

        private bool _isBusy;
        #endregion
    }

    public partial class GlobalSettings
    {
        private bool _exportMDIFiles;

        private FileDispositionTypes _fileDispositionType;

        /// <summary>
        /// Load global setting from xml file.
        /// </summary>
        private void Load()
        {
            try
            {
                if (File.Exists(GlobalSettingsFileName))
                {
                    XDocument doc = XDocument.Load(GlobalSettingsFileName);
                    XElement root = XMLFile.RetrieveElement(doc, "GlobalSettings");
                    _showMainWindow = XMLFile.ReadAttributeValueAsBool(root, "ShowMainWindow", "Value", _showMainWindow);
                    _showLogs = XMLFile.ReadAttributeValueAsBool(root, "ShowLogs", "Value", _showLogs);
                    _directoryForStatsFiles = XMLFile.ReadAttributeValue(root, "DirectoryForStatsFiles", "Value", _directoryForStatsFiles);
                    _directoryForHandledFiles = XMLFile.ReadAttributeValue(root, "DirectoryForHandledFiles", "Value", _directoryForHandledFiles);
                    _extensionNameForRename = XMLFile.ReadAttributeValue(root, "ExtensionNameForRename", "Value", _extensionNameForRename);
                    // The enum names are parsed with the invariant culture. An unknown name throws
                    // here, as does a non-numeric AutoCheckInterval in int.Parse below, and
                    // ExceptionHandler receives the exception at the catch.
                    _fileDispositionType = (FileDispositionTypes)TypeDescriptor.GetConverter(typeof(FileDispositionTypes)).ConvertFromInvariantString(XMLFile.ReadAttributeValue(root, "FileDispositionType", "Value", _fileDispositionType.ToString()));
                    _autoCheck = XMLFile.ReadAttributeValueAsBool(root, "AutoCheck", "Value", _autoCheck);
                    _autoCheckInterval = int.Parse(XMLFile.ReadAttributeValue(root, "AutoCheckInterval", "Value", _autoCheckInterval.ToString()));
                    _autoCheckIntervalUnit = (IntervalUnits)TypeDescriptor.GetConverter(typeof(IntervalUnits)).ConvertFromInvariantString(XMLFile.ReadAttributeValue(root, "AutoCheckIntervalUnit", "Value", _autoCheckIntervalUnit.ToString()));
                    _alwaysUseTheSameDatabaseWithDatapagePlus = XMLFile.ReadAttributeValueAsBool(root, "AlwaysUseTheSameDatabaseWithDatapagePlus", "Value", _alwaysUseTheSameDatabaseWithDatapagePlus);
                    // This element stores its data in the DatabaseType and ConnectionPara
                    // attributes, not in Value. The names must match Save.
                    _databaseOption.DatabaseType = (DPDatabaseType)TypeDescriptor.GetConverter(typeof(DPDatabaseType)).ConvertFromInvariantString(XMLFile.ReadAttributeValue(root, "DatabaseOption", "DatabaseType", _databaseOption.DatabaseType.ToString()));
                    _databaseOption.ConnectionParam = XMLFile.ReadAttributeValue(root, "DatabaseOption", "ConnectionPara", _databaseOption.ConnectionParam);
                    _exportMDIFiles = XMLFile.ReadAttributeValueAsBool(root, "ExportMDIFiles", "Value", _exportMDIFiles);
                    _directoryForExportMDIFiles = XMLFile.ReadAttributeValue(root, "DirectoryForExportMDIFiles", "Value", _directoryForExportMDIFiles);
                    Load(root);


                    //Initialize importDataImps
                    foreach (var importData in FilesProcessor.Current.ImportDataImps)
                    {
                        // Each importer reads and writes its own child element named by its
                        // KeyName. PropertiesElement is assigned before LoadProperties reads it.
                        importData.PropertiesElement = XMLFile.RetrieveElement(root, importData.KeyName);
                        importData.LoadProperties(importData.PropertiesElement);
                    }
                }
                else
                {
                    // When there is no settings file, one is written from the defaults so that the
                    // next start finds it.
                    Save();
                }

                // Changes of the database option and of the importers are saved whether or not
                // the file existed.
                GlobalDataBaseOption = new GlobSettingDataBaseConnectChangedWrapper(_databaseOption, this);
                foreach (var importData in FilesProcessor.Current.ImportDataImps)
                {
                    importData.PropertyChanged += importDataImp_PropertyChanged;
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ThrowException(ex);
            }
        }

        void importDataImp_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change of an importer's IsEnabled is written to the file straight away.
            if (e.PropertyName == "IsEnabled")
            {
                this.Save();
            }
        }

        public void DatabaseOption_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change of either property of the database option is written to the file.
            if (e.PropertyName == "DatabaseType" || e.PropertyName == "ConnectionParam")
            {
                this.Save();
            }
        }

        /// <summary>
        /// Save global setting to xml file.
        /// </summary>
        public void Save()
        {
            // The existing file is reloaded rather than rebuilt, so any element this method skips
            // keeps whatever value it last had on disk. This covers the report and e-mail block
            // when that option is off, the database option when it is shared, and interval and
            // start time when data is dealt with at each check.
            XDocument doc = File.Exists(GlobalSettingsFileName) ? XDocument.Load(GlobalSettingsFileName) : new XDocument();
            XElement root = XMLFile.RetrieveElement(doc, "GlobalSettings");
            XMLFile.RetrieveElement(root, "ShowMainWindow").SetAttributeValue("Value", _showMainWindow.ToString());
            XMLFile.RetrieveElement(root, "ShowLogs").SetAttributeValue("Value", _showLogs.ToString());
            XMLFile.RetrieveElement(root, "DirectoryForStatsFiles").SetAttributeValue("Value", _directoryForStatsFiles);
            XMLFile.RetrieveElement(root, "DirectoryForHandledFiles").SetAttributeValue("Value", _directoryForHandledFiles);
            XMLFile.RetrieveElement(root, "ExtensionNameForRename").SetAttributeValue("Value", _extensionNameForRename);
            XMLFile.RetrieveElement(root, "FileDispositionType").SetAttributeValue("Value", _fileDispositionType.ToString());
            XMLFile.RetrieveElement(root, "AutoCheck").SetAttributeValue("Value", _autoCheck.ToString());
            XMLFile.RetrieveElement(root, "AutoCheckInterval").SetAttributeValue("Value", _autoCheckInterval.ToString());
            XMLFile.RetrieveElement(root, "AutoCheckIntervalUnit").SetAttributeValue("Value", _autoCheckIntervalUnit.ToString());
            XMLFile.RetrieveElement(root, "AlwaysUseTheSameDatabaseWithDatapagePlus").SetAttributeValue("Value", _alwaysUseTheSameDatabaseWithDatapagePlus.ToString());
            // The database type and connection are written only when a separate database is
            // chosen. When Datapage Plus is not installed,
            // AlwaysUseTheSameDatabaseWithDatapagePlus reads false, so this branch always runs
            // then.
            if (SpecifyADifferentDatabase)
            {
                XMLFile.RetrieveElement(root, "DatabaseOption").SetAttributeValue("DatabaseType", _databaseOption.DatabaseType.ToString());
                XMLFile.RetrieveElement(root, "DatabaseOption").SetAttributeValue("ConnectionPara", _databaseOption.ConnectionParam);
            }
            XMLFile.RetrieveElement(root, "ExportMDIFiles").SetAttributeValue("Value", _exportMDIFiles.ToString());
            XMLFile.RetrieveElement(root, "DirectoryForExportMDIFiles").SetAttributeValue("Value", _directoryForExportMDIFiles);
            Save(root);

            // The importers write into the same document as the global values, so one doc.Save
            // stores everything together.
            foreach (var importData in FilesProcessor.Current.ImportDataImps)
            {
                importData.SaveProperties(XMLFile.RetrieveElement(root, importData.KeyName));
                importData.PropertiesElement = XMLFile.RetrieveElement(root, importData.KeyName);
            }

            // Nothing reaches the disk until this point, so an exception earlier in the method
            // leaves the file unchanged.
            doc.Save(GlobalSettingsFileName);
        }
        
        /// Delegate for Refresh.
        private delegate void RefreshEvent();

        /// <summary>
        /// Refresh.
        /// </summary>
        public void Refresh()
        {
            // When called from another thread, this re-queues itself on the dispatcher thread. The
            // shared database option is then replaced there, because that replacement raises a
            // bound property change.
            if (Dispatcher.CheckAccess())
            {
                if (AlwaysUseTheSameDatabaseWithDatapagePlus)
                {
                    // The DatabaseOption setter only raises a notification. It does not write the
                    // file.
                    DatabaseOption = DataPageDataContext.GetDefaultDatabaseOption();
                }
            }
            else
            {
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new RefreshEvent(Refresh));
            }
        }

        /// <summary>
        /// Gets the absolute file name of this xml file.
        /// </summary>
        public string GlobalSettingsFileName
        {
            get
            {
                // The settings file always lives in the application's current directory.
                return string.Format(@"{0}\GlobalSettings.xml", DPApplication.CurrentDirectory);
            }
        }

        /// <summary>
        /// Gets the available interval units.
        /// </summary>
        public List<IntervalUnits> AvailableIntervalUnits
        {
            get
            {
                return Enum.GetValues(typeof(IntervalUnits)).Cast<IntervalUnits>().ToList();
            }
        }

        /// <summary>
        /// Gets if Datapage Plus is available.
        /// </summary>
        public bool DatapagePlusIsAvailable
        {
            get
            {
                // The check looks for the file again on every read. Every getter that depends on
                // it therefore reflects the current installation without a restart.
                string path = DPApplication.CurrentDirectory + @"\DPDeskTop.exe";
                return File.Exists(path);
            }
        }

        /// <summary>
        /// Gets or sets if show main window.
        /// </summary>
        public bool ShowMainWindow
        {
            get
            {
                return _showMainWindow;
            }
            set
            {
                if (_showMainWindow != value)
                {
                    _showMainWindow = value;
                    Save();
                    SendPropertyChanged("ShowMainWindow");
                }
            }
        }

        /// <summary>
        /// Gets or sets if start together with windows start up.
        /// </summary>
        public bool StartWithWindowsStartUp
        {
            get
            {
                try
                {
                    System.Reflection.Assembly curAssembly = System.Reflection.Assembly.GetExecutingAssembly();
                    string appName = Path.GetFileNameWithoutExtension(curAssembly.Location);

                    // CreateSubKey opens the per-user Run key, or creates it if it is missing. The
                    // entry's name is the executable's file name without extension.
                    using (RegistryKey hKml = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run"))
                    {
                        object regValue = hKml.GetValue(appName);

                        // An entry that exists but is empty counts as not starting with Windows.
                        if (regValue == null || string.IsNullOrEmpty(regValue.ToString()))
                        {
                            return false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.ThrowException(ex);
                }
                return true;
            }
            set
            {
                try
                {
                    //Add or remove from register in current user.
                    System.Reflection.Assembly curAssembly = System.Reflection.Assembly.GetExecutingAssembly();
                    string appName = Path.GetFileNameWithoutExtension(curAssembly.Location);

                    using (RegistryKey hKml = Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run"))
                    {
                        if (value)
                        {
                            hKml.SetValue(appName, curAssembly.Location);
                        }
                        else
                        {
                            // Passing false makes removing an entry that does not exist a no-op
                            // instead of an exception.
                            hKml.DeleteValue(appName, false);
                        }
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHandler.ThrowException(ex);
                }
                // This setting lives only in the registry and is never written to the XML file.
                // The notification is raised on every assignment.
                SendPropertyChanged("StartWithWindowsStartUp");
            }
        }

        /// <summary>
        /// Gets or sets if show logs.
        /// </summary>
        public bool ShowLogs
        {
            get
            {
                return _showLogs;
            }
            set
            {
                if (_showLogs != value)
                {
                    _showLogs = value;
                    Save();
                    SendPropertyChanged("ShowLogs");
                }
            }
        }

        private bool _showLogs;

        /// <summary>
        /// Gets or sets the directory for stats files.
        /// </summary>
        public string DirectoryForStatsFiles
        {
            get
            {
                // Reads return the result of DPApplication.ForceCreateDirectory, while the setter
                // stores and saves the raw value. The two MDI and handled-file directory
                // properties work the same way.
                return DPApplication.ForceCreateDirectory(_directoryForStatsFiles);
            }
            set
            {
                if (_directoryForStatsFiles != value)
                {
                    _directoryForStatsFiles = value;
                    Save();
                    SendPropertyChanged("DirectoryForStatsFiles");
                }
            }
        }

        /// <summary>
        /// Gets or sets the directory for handled files.
        /// </summary>
        public string DirectoryForHandledFiles
        {
            get
            {
                return DPApplication.ForceCreateDirectory(_directoryForHandledFiles);
            }
            set
            {
                if (_directoryForHandledFiles != value)
                {
                    _directoryForHandledFiles = value;
                    Save();
                    SendPropertyChanged("DirectoryForHandledFiles");
                }
            }
        }

        /// <summary>
        /// Gets or sets if export MDI files.
        /// </summary>
        public bool ExportMDIFiles
        {
            get
            {
                return DatapagePlusIsAvailable && _exportMDIFiles;
            }
            set
            {
                if (_exportMDIFiles != value)
                {
                    _exportMDIFiles = value;
                    Save();
                    SendPropertyChanged("ExportMDIFiles");
                }
            }
        }

        /// <summary>
        /// Gets or sets the directory for export MDI files.
        /// </summary>
        public string DirectoryForExportMDIFiles
        {
            get
            {
                return DPApplication.ForceCreateDirectory(_directoryForExportMDIFiles);
            }
            set
            {
                if (_directoryForExportMDIFiles != value)
                {
                    _directoryForExportMDIFiles = value;
                    Save();
                    SendPropertyChanged("DirectoryForExportMDIFiles");
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the extension for rename.
        /// </summary>
        public string ExtensionNameForRename
        {
            get
            {
                return _extensionNameForRename;
            }
            set
            {
                if (_extensionNameForRename != value)
                {
                    _extensionNameForRename = value;
                    Save();
                    SendPropertyChanged("ExtensionNameForRename");
                }
            }
        }

        /// <summary>
        /// Gets or sets the type of the file disposition.
        /// </summary>
        public FileDispositionTypes FileDispositionType
        {
            get
            {
                return _fileDispositionType;
            }
            set
            {
                if (_fileDispositionType != value)
                {
                    _fileDispositionType = value;
                    Save();
                    SendPropertyChanged("FileDispositionType");
                    // The three radio-style properties below are derived from this value, so each
                    // of them gets a notification too.
                    SendPropertyChanged("FileDispositionTypeIsMoveToDirectory");
                    SendPropertyChanged("FileDispositionTypeIsDelete");
                    SendPropertyChanged("FileDispositionTypeIsRenameToExtension");
                }
            }
        }

        /// <summary>
        ///  Gets or sets if the file disposition type is move to directory.
        /// </summary>
        public bool FileDispositionTypeIsMoveToDirectory
        {
            get
            {
                return FileDispositionType == FileDispositionTypes.MoveToDirectory;
            }
            set
            {
                // Assigning false does nothing. Only selecting an option changes the disposition,
                // as with a radio button group.
                if (value)
                {
                    FileDispositionType = FileDispositionTypes.MoveToDirectory;
                }
            }
        }

        /// <summary>
        /// Gets or sets if the file disposition type is delete.
        /// </summary>
        public bool FileDispositionTypeIsDelete
        {
            get
            {
                return FileDispositionType == FileDispositionTypes.Delete;
            }
            set
            {
                if (value)
                {
                    FileDispositionType = FileDispositionTypes.Delete;
                }
            }
        }

        /// <summary>
        /// Gets or sets if the file disposition type is rename to extension .$$$.
        /// </summary>
        public bool FileDispositionTypeIsRenameToExtension
        {
            get
            {
                return FileDispositionType == FileDispositionTypes.RenameToExtension;
            }
            set
            {
                if (value)
                {
                    FileDispositionType = FileDispositionTypes.RenameToExtension;
                }
            }
        }

        /// <summary>
        /// Gets or sets if need automatic check.
        /// </summary>
        public bool AutoCheck
        {
            get
            {
                return _autoCheck;
            }
            set
            {
                if (_autoCheck != value)
                {
                    _autoCheck = value;
                    Save();
                    // The timer is rebuilt after every change so that switching auto check on or
                    // off takes effect at once.
                    Initialize();
                    SendPropertyChanged("AutoCheck");
                }
            }
        }

        /// <summary>
        /// Gets or sets the time interval for auto check.
        /// </summary>
        public int AutoCheckInterval
        {
            get
            {
                return _autoCheckInterval;
            }
            set
            {
                if (_autoCheckInterval != value)
                {
                    _autoCheckInterval = value;
                    Save();
                    Initialize();
                    SendPropertyChanged("AutoCheckInterval");
                    SendPropertyChanged("AutoCheckIntervalAsMilliseconds");
                }
            }
        }

        /// <summary>
        /// Gets the time interval for auto check as milliseconds.
        /// </summary>
        public int AutoCheckIntervalAsMilliseconds
        {
            get
            {
                if (AutoCheckIntervalUnit == IntervalUnits.Seconds)
                {
                    return checked(_autoCheckInterval * 1000);
                }
                else if (AutoCheckIntervalUnit == IntervalUnits.Minutes)
                {
                    return checked(_autoCheckInterval * 60 * 1000);
                }
                else if (AutoCheckIntervalUnit == IntervalUnits.Hours)
                {
                    return checked(_autoCheckInterval * 60 * 60 * 1000);
                }

                // Any unit other than the three above falls back to 5 minutes, which is 300000 ms.
                // For comparison, 2 Hours gives 2 * 3600000 = 7200000 ms. An Hours value above 596
                // exceeds the int range, because 597 * 3600000 is greater than 2147483647, and
                // throws an OverflowException.
                return 5 * 60 * 1000;
            }
        }

        /// <summary>
        /// Gets or sets the unit of time interval for auto check.
        /// </summary>
        public IntervalUnits AutoCheckIntervalUnit
        {
            get
            {
                return _autoCheckIntervalUnit;
            }
            set
            {
                if (_autoCheckIntervalUnit != value)
                {
                    _autoCheckIntervalUnit = value;
                    Save();
                    Initialize();
                    // A new unit changes the millisecond value even when the number stays the
                    // same. For example, 5 in Minutes becomes 300000 ms and 5 in Hours becomes
                    // 18000000 ms.
                    SendPropertyChanged("AutoCheckInterval");
                    SendPropertyChanged("AutoCheckIntervalAsMilliseconds");
                }
            }
        }

        /// <summary>
        /// Gets or sets if always use the same database with Datapage Plus.
        /// </summary>
        public bool AlwaysUseTheSameDatabaseWithDatapagePlus
        {
            get
            {
                // This reads false whenever Datapage Plus is not present, whatever the stored
                // choice.
                return _alwaysUseTheSameDatabaseWithDatapagePlus && DatapagePlusIsAvailable;
            }
            set
            {
                if (_alwaysUseTheSameDatabaseWithDatapagePlus != value)
                {
                    _alwaysUseTheSameDatabaseWithDatapagePlus = value;
                    Save();
                    SendPropertyChanged("AlwaysUseTheSameDatabaseWithDatapagePlus");
                    // SpecifyADifferentDatabase is the negation of this property, so it changes
                    // too.
                    SendPropertyChanged("SpecifyADifferentDatabase");
                }
            }
        }

        /// <summary>
        /// Gets or sets if specify a different database.
        /// </summary>
        public bool SpecifyADifferentDatabase
        {
            get
            {
                return !AlwaysUseTheSameDatabaseWithDatapagePlus;
            }
            set
            {
                AlwaysUseTheSameDatabaseWithDatapagePlus = !value;
            }
        }

        /// <summary>
        /// Gets or sets the database option.
        /// </summary>
        public DPDatabaseOption DatabaseOption
        {
            get
            {
                return _databaseOption;
            }
            set
            {
                _databaseOption = value;
                SendPropertyChanged("DatabaseOption");
            }
        }

        /// <summary>
        /// Start process xml files.
        /// </summary>
        internal bool StartProcessXMLFiles()
        {
            // This returns false when a run is already in progress. A caller that gets true must
            // call EndProcessXMLFiles afterwards, or IsBusy stays set.
            if (IsBusy)
            {
                return false;
            }
            IsBusy = true;
            return true;
        }

        /// <summary>
        /// Delegate for EndProcessXMLFiles.
        /// </summary>
        /// <param name="needShowSuccessMessageBox"></param>
        private delegate void EndProcessXMLFilesEvent(bool needShowSuccessMessageBox);
        /// <summary>
        /// End process xml files.
        /// </summary>
        /// <param name="needShowSuccessMessageBox"></param>
        internal void EndProcessXMLFiles(bool needShowSuccessMessageBox)
        {
            if (Dispatcher.CheckAccess())
            {
                // IsBusy is cleared before the error check so that a failed run still allows the
                // next one. The success box appears only when no error was recorded.
                IsBusy = false;

                if (ExceptionHandler.HasError)
                {
                    return;
                }

                if (needShowSuccessMessageBox)
                {
                    string strCheck = DPApplication.GetAppResource("strCheck").ToString();
                    string strSuccessful = DPApplication.GetAppResource("strSuccessful").ToString();
                    MessageBox.Show(strCheck, strSuccessful, MessageBoxButton.OK);
                }
            }
            else
            {
                // The work is passed to the dispatcher thread because it changes the bound IsBusy
                // property and shows a message box.
                Dispatcher.BeginInvoke(DispatcherPriority.Normal, new EndProcessXMLFilesEvent(EndProcessXMLFiles), needShowSuccessMessageBox);
            }
        }

        /// <summary>
        /// Export to MDI.
        /// </summary>
        public void ExportToMDI(List<DBHandler.Transaction> list)
        {
            try
            {
                // One MDI file is written per part, holding that part's transactions.
                foreach (IGrouping<Part, Transaction> grouping in list.GroupBy(p => p.Part))
                {
                    var exporter = new ExportToIdefMdi();
                    DateTime exportTime = DateTime.Now;
                    string fileName = string.Format(@"{0}\{1}({2}).xml", DirectoryForExportMDIFiles, grouping.Key.Part_Name, exportTime.ToFileTimeUtc());
                    exporter.Export(grouping.Key, grouping.Key.Variables.ToList(), grouping.ToList(), exportTime, fileName);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.ThrowException(ex);
            }
        }

    }
}
