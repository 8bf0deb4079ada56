/*
 * Keeps the saving path, template, report and save-as types, month, shift and sub-size settings as
 * one shared object that raises PropertyChanged. Current creates the instance on first read and
 * fills it through Initial from an XML file in the TEMP directory. Without that file or its
 * element, the field defaults stay. Each settable property raises the event only when the new
 * value differs from the field. The read-only SPC and display properties store nothing: every read
 * fetches the value again from SPCCalculationParameters.Current or
 * SystemDisplayParameters.Current.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    public class ExcelArgs : INotifyPropertyChanged
    {
        /// <summary>
        /// Set once by Current and never cleared in this class, so all callers of Current share one
        /// instance.
        /// </summary>
        private static ExcelArgs _current = null;
        /// <summary>
        /// Backing delegate for PropertyChanged: the explicit add and remove accessors combine
        /// handlers into it, and SendPropertyChanged invokes it.
        /// </summary>
        private PropertyChangedEventHandler __PropertyChanged;
        private string _savingDirectory = string.Empty;
        /// <summary>
        /// Evaluated once per instance at construction, so the default carries the creation time,
        /// in the form yyyy-MM-dd--HH-mm-ss, at the C: drive root with no extension. Because it is
        /// non-empty, FilePath returns it unless it is set to empty.
        /// </summary>
        private string _savingFileName = @"c:\" + DateTime.Now.ToString("yyyy-MM-dd--HH-mm-ss");
        /// <summary>
        /// These two defaults stay until a setter changes them; Initial does not read them.
        /// </summary>
        private string _templateFileName = @"c:\test.xls";
        private string _configFileName = @"c:\test.txt";
        private TextReportTypes _textRptType = TextReportTypes.XBarRReport;


        /// <summary>
        /// Not initialised, so it starts at the enum's zero value until Initial or the setter
        /// assigns it; _isCreateNewSheet likewise starts false.
        /// </summary>
        private ExcelSaveAsTypes _excelSaveAsType;

        private bool _isCreateNewSheet;

        private string _xmlFilename = string.Empty;

        private int _rowNumPerSheet = 10;

        private DateTime _selectedMonth = DateTime.Now;

        private bool _enableShift = true;

        private string _dayShiftStart = "07:30";

        private string _dayShiftEnd = "19:30";

        private int _subSize = 3;

        public ExcelArgs()
        {

        }

        public static ExcelArgs Current
        {
            get
            {
                if (_current == null)
                {
                    // Stored before Initial runs, so if Initial throws, later reads return this
                    // same partly loaded instance and Initial is not tried again.
                    _current = new ExcelArgs();
                    try
                    {
                        _current.Initial();
                    }
                    catch (Exception e)
                    {
                        ExceptionHandler.ThrowException(e);
                    }
                }
                return _current;
            }
        }

        /// <summary>
        /// Only the first TextReportExcelOutputArgs child of the root is used, and nine of its
        /// children are read. Template, config, XML file name, rows per sheet, new-sheet flag and
        /// verifier keep their defaults. Values go through the setters, so handlers already
        /// attached receive PropertyChanged for each value that differs.
        /// </summary>
        public void Initial()
        {
            // Joined with a literal backslash. If TEMP is unset, the null concatenates as empty
            // and the path becomes \ExcelArgsFile.xml at the root of the current drive.
            string filename = Environment.GetEnvironmentVariable("TEMP") + @"\ExcelArgsFile.xml";
            if (File.Exists(filename))
            {
                var elementList = XElement.Load(filename).Elements("TextReportExcelOutputArgs").Select(p => p);
                XElement element = elementList.FirstOrDefault();
                if (element != null)
                {
                    // Each child must exist: Element returns null for a missing name, and reading
                    // Value then throws NullReferenceException. That stops the load with the
                    // earlier values already assigned.
                    SavingFileName = element.Element("SavingName").Value.ToString();
                    SavingDirectory = element.Element("SavingDirectory").Value.ToString();
                    // Enum.Parse matches the stored name case-sensitively, throws
                    // ArgumentException for a name the enum lacks, and also accepts a numeric
                    // string.
                    TextReportType = (TextReportTypes)Enum.Parse(typeof(TextReportTypes),
                        element.Element("TextReportType").Value.ToString());
                    ExcelSaveAsType = (ExcelSaveAsTypes)Enum.Parse(typeof(ExcelSaveAsTypes),
                        element.Element("ExcelSaveAsType").Value.ToString());
                    // DateTime.Parse uses the current culture, so the stored text must be in a
                    // form that culture accepts.
                    SelectedMonth = DateTime.Parse(element.Element("SelectedMonth").Value.ToString());
                    // bool.Parse accepts True or False in any letter case and ignores surrounding
                    // whitespace.
                    EnableShift = bool.Parse(element.Element("EnableShift").Value.ToString());
                    DayShiftStart = element.Element("DayShiftStart").Value.ToString();
                    DayShiftEnd = element.Element("DayShiftEnd").Value.ToString();
                    // int.Parse throws FormatException for non-numeric text and OverflowException
                    // beyond the Int32 range.
                    SubSize = int.Parse(element.Element("SubSize").Value.ToString());
                }
            }
        }

        /// <summary>
        /// Explicit accessors serialise adding and removing handlers: Synchronized locks on the
        /// instance for these instance members.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                __PropertyChanged += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                __PropertyChanged -= value;
            }
        }

        /// <summary>
        /// Each setter passes its own property name as a literal, so renaming a property needs its
        /// literal changed too, or bound listeners stop updating.
        /// </summary>
        private void SendPropertyChanged(string propertyName)
        {
            if (this.__PropertyChanged != null)
            {
                __PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        public string SavingDirectory
        {
            get
            {
                // Every read passes the stored value through DPApplication.ForceCreateDirectory
                // and returns that call's result. The setter, by contrast, compares new values
                // against the raw field.
                return DPApplication.ForceCreateDirectory(_savingDirectory);
            }
            set
            {
                // String inequality is ordinal, so assigning the same text raises no event; this
                // guard repeats in every setter below.
                if (_savingDirectory != value)
                {
                    _savingDirectory = value;
                    SendPropertyChanged("SavingDirectory");
                }
            }
        }

        public string SavingFileName
        {
            get
            {
                return _savingFileName;
            }
            set
            {
                if (_savingFileName != value)
                {
                    _savingFileName = value;
                    SendPropertyChanged("SavingFileName");
                }
            }
        }

        public string TemplateFileName
        {
            get
            {
                return _templateFileName;
            }
            set
            {
                if (_templateFileName != value)
                {
                    _templateFileName = value;
                    SendPropertyChanged("TemplateFileName");
                }
            }
        }

        public string ConfigFileName
        {
            get
            {
                return _configFileName;
            }
            set
            {
                if (_configFileName != value)
                {
                    _configFileName = value;
                    SendPropertyChanged("ConfigFileName");
                }
            }
        }

        public TextReportTypes TextReportType
        {
            get
            {
                return _textRptType;
            }
            set
            {
                if (_textRptType != value)
                {
                    _textRptType = value;
                    SendPropertyChanged("TextReportType");
                }
            }
        }

        public ExcelSaveAsTypes ExcelSaveAsType
        {
            get
            {
                return _excelSaveAsType;

            }
            set
            {
                if (_excelSaveAsType != value)
                {
                    _excelSaveAsType = value;
                    SendPropertyChanged("ExcelSaveAsType");
                }
            }
        }

        public bool IsCreateNewSheet
        {
            get
            {
                return _isCreateNewSheet;
            }
            set
            {
                if (_isCreateNewSheet != value)
                {
                    _isCreateNewSheet = value;
                    SendPropertyChanged("IsCreateNewSheet");
                }
            }
        }

        public string XmlFilename
        {
            get
            {
                return _xmlFilename;
            }
            set
            {
                if (_xmlFilename != value)
                {
                    _xmlFilename = value;
                    SendPropertyChanged("XmlFilename");
                }
            }
        }

        public int RowNumPerSheet
        {
            get
            {
                return _rowNumPerSheet;
            }
            set
            {
                if (_rowNumPerSheet != value)
                {
                    _rowNumPerSheet = value;
                    SendPropertyChanged("RowNumPerSheet");
                }
            }
        }

        public DateTime SelectedMonth
        {
            get
            {
                return _selectedMonth;
            }
            set
            {
                // DateTime equality compares ticks only, so a value that differs just in Kind
                // counts as unchanged and raises no event.
                if (_selectedMonth != value)
                {
                    _selectedMonth = value;
                    SendPropertyChanged("SelectedMonth");
                }
            }
        }

        public int SubSize
        {
            get
            {
                return _subSize;
            }
            set
            {
                if (_subSize != value)
                {
                    _subSize = value;                   
                    SendPropertyChanged("SubSize");
                }
            }
        }

        public bool EnableShift
        {
            get
            {
                return _enableShift;
            }
            set
            {

                if (_enableShift != value)
                {
                    _enableShift = value;
                    SendPropertyChanged("EnableShift");   
                }

            }

        }

        public string DayShiftStart
        {

            get
            {
                return _dayShiftStart;
            }
            set
            {

                if (_dayShiftStart != value)
                {
                    _dayShiftStart = value;
                    SendPropertyChanged("DayShiftStart");
                }
            }
        }

        public string DayShiftEnd
        {
            get
            {
                return _dayShiftEnd;
            }
            set
            {
                if (_dayShiftEnd != value)
                {
                    _dayShiftEnd = value;
                    SendPropertyChanged("DayShiftEnd");
                }
            }
        }

        /// <summary>
        /// These getters convert the current SPC parameters to text on every read and keep no copy,
        /// so no PropertyChanged is raised when those parameters change.
        /// </summary>
        public string SubChartType
        {
            get { return SPCCalculationParameters.Current.ControlChartsParams.SubChartType.ToString(); }
        }

        public string MaskSub
        {
            get { return SPCCalculationParameters.Current.ControlTestParams.MaskSub.ToString(); }
        }

        public string T0
        {
            get { return SPCCalculationParameters.Current.ControlTestParams.T0.ToString(); }
        }

        public string T1
        {
            get { return SPCCalculationParameters.Current.ControlTestParams.T1.ToString(); }
        }

        public string Of1
        {
            get { return SPCCalculationParameters.Current.ControlTestParams.Of1.ToString(); }
        }

        public string T2
        {
            get { return SPCCalculationParameters.Current.ControlTestParams.T2.ToString(); }
        }

        public string Of2
        {
            get { return SPCCalculationParameters.Current.ControlTestParams.Of2.ToString(); }
        }

        public string T3
        {
            get { return SPCCalculationParameters.Current.ControlTestParams.T3.ToString(); }
        }

        public string T4
        {
            get { return SPCCalculationParameters.Current.ControlTestParams.T4.ToString(); }
        }

        public string T5
        {
            get { return SPCCalculationParameters.Current.ControlTestParams.T5.ToString(); }
        }

        public string T6
        {
            get { return SPCCalculationParameters.Current.ControlTestParams.T6.ToString(); }
        }

        public string T7
        {
            get { return SPCCalculationParameters.Current.ControlTestParams.T7.ToString(); }
        }

        public string T8
        {
            get { return SPCCalculationParameters.Current.ControlTestParams.T8.ToString(); }
        }

        public string CpkThreshold
        {
            get { return SPCCalculationParameters.Current.CapabilityThresholdParams.CpkCapability.ToString(); }
        }

        public int DecimalNum
        {
            get { return SystemDisplayParameters.Current.Decimals; }
        }

        /// <summary>
        /// SavingFileName wins. Otherwise SavingDirectory is joined to a fresh timestamp, so two
        /// reads can differ. If both are empty, the result is null.
        /// </summary>
        public string FilePath
        {
            get
            {
                string path = null ;
                if (!String.IsNullOrEmpty(SavingFileName))
                {
                    path = SavingFileName;
                }
                else if (!String.IsNullOrEmpty(SavingDirectory))
                {
                    // Path.Combine inserts a separator only when SavingDirectory does not already
                    // end with one; no extension is added to the timestamp.
                    path = Path.Combine(SavingDirectory, DateTime.Now.ToString("yyyy-MM-dd--HH-mm-ss"));
                }
                return path;
            }
        }

        /// <summary>
        /// Starts null and is not loaded by Initial.
        /// </summary>
        private string _verifier;

        public string Verifier
        {
            get
            {
                return _verifier;
            }
            set
            {
                if (_verifier != value)
                {
                    _verifier = value;
                    SendPropertyChanged("Verifier");
                }
            }
       
        }

    }
}
