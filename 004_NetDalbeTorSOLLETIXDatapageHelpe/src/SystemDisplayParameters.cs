/*
 * Holds six display settings (decimal places, unit, column width value, date-time format string,
 * font size and whether a save-as-Excel dialog shows), each kept in a RegistryValue wrapper under
 * one shared key. The property setters assign the wrapper's Value and then raise PropertyChanged,
 * so listeners see every change. SaveToRegistry calls Save on each wrapper, GetFromRegistry calls
 * Read, and Default calls Default. Current hands out one lazily created shared instance. Two
 * static lists offer date and time format choices, each with sample text.
 */
using System;
using System.Xml.Linq;
using System.ComponentModel;
using System.Windows;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    public class SystemDisplayParameters : ParametersRegisterBase, INotifyPropertyChanged
    {
        private PropertyChangedEventHandler _propertyChanged;

        /// <summary>
        /// Created on the first read of Current and reused after that; instances made with new
        /// elsewhere are separate and do not share values or subscribers.
        /// </summary>
        private static SystemDisplayParameters _current = null;

        public static SystemDisplayParameters Current
        {
            get
            {
                if (_current == null)
                {
                    _current = new SystemDisplayParameters();
                }
                return _current;
            }
        }

        private RegistryValue<int> _regDecimals;
        private RegistryValue<Units> _regCurrentUnit;
        private RegistryValue<double> _regMaxColumnWidthInWindowPercentage;
        private RegistryValue<string> _regDateTimeDisplayFormat;
        private RegistryValue<double> _regFontSize;
        private RegistryValue<bool> _regShowSaveAsExcelDialog;


        /// <summary>
        /// Both lists are filled once by the static constructor. Each entry pairs a .NET custom
        /// format string with how 31 December 2009 23:59:59 looks in it.
        /// </summary>
        private static List<DateTimeDisplayFormatEnum> _dateDisplayFormatList;
        private static List<DateTimeDisplayFormatEnum> _timeDisplayFormatList;


        static SystemDisplayParameters()
        {
            _dateDisplayFormatList = new List<DateTimeDisplayFormatEnum>();
            _timeDisplayFormatList = new List<DateTimeDisplayFormatEnum>();

            DateTimeDisplayFormatEnum a;

            // For example "dd/MM/yyyy" renders that date as "31/12/2009". The instance default
            // "yyyy/MM/dd HH:mm:ss" joins this first date entry and the second time entry with a
            // space.
            a = new DateTimeDisplayFormatEnum("yyyy/MM/dd", "2009/12/31");
            _dateDisplayFormatList.Add(a);
            a = new DateTimeDisplayFormatEnum("MM/dd/yyyy", "12/31/2009");
            _dateDisplayFormatList.Add(a);
            a = new DateTimeDisplayFormatEnum("dd/MM/yyyy", "31/12/2009");
            _dateDisplayFormatList.Add(a);
            a = new DateTimeDisplayFormatEnum("yyyy-MM-dd", "2009-12-31");
            _dateDisplayFormatList.Add(a);
            a = new DateTimeDisplayFormatEnum("MM-dd-yyyy", "12-31-2009");
            _dateDisplayFormatList.Add(a);
            a = new DateTimeDisplayFormatEnum("dd-MM-yyyy", "31-12-2009");
            _dateDisplayFormatList.Add(a);

            a = new DateTimeDisplayFormatEnum("HH:mm", "23:59");
            _timeDisplayFormatList.Add(a);
            a = new DateTimeDisplayFormatEnum("HH:mm:ss", "23:59:59");
            _timeDisplayFormatList.Add(a);
            a = new DateTimeDisplayFormatEnum("HH-mm-ss", "23-59-59");
            _timeDisplayFormatList.Add(a);
        }



        public SystemDisplayParameters()
            : base(@"Tools\Static")
        {
            // The base class builds the key from the "Tools\Static" base and "SystemDisplay"; all
            // six wrappers below use this same key.
            String realKey = GetRealKey("SystemDisplay");

            // Each wrapper gets the key, its value name and the default value given as the third
            // argument.
            _regDecimals = new RegistryValue<int>(realKey, "Decimals", 4);
            _regCurrentUnit = new RegistryValue<Units>(realKey, "CurrentUnit", Units.Inch);
            _regMaxColumnWidthInWindowPercentage = new RegistryValue<double>(realKey, "MaxColumnWidthInWindowPercentage", 0.2);
            _regDateTimeDisplayFormat = new RegistryValue<string>(realKey, "DateTimeDisplayFormat", "yyyy/MM/dd HH:mm:ss");
            _regFontSize = new RegistryValue<double>(realKey, "FontSize", 12.0);
            _regShowSaveAsExcelDialog = new RegistryValue<bool>(realKey, "ShowSaveAsExcelDialog", true);
        }

        public override object Clone()
        {
            // The constructor first creates fresh wrappers, and the initializer then replaces them
            // with clones of this instance's wrappers. The clone therefore carries this instance's
            // values and keys. BaseKey and the format string are copied through new char arrays,
            // so they are distinct string objects. The new instance starts with no PropertyChanged
            // subscribers.
            return new SystemDisplayParameters()
            {
                BaseKey = new String(BaseKey.ToCharArray()),
                _regDecimals = _regDecimals.Clone(),
                _regCurrentUnit = _regCurrentUnit.Clone(),
                _regMaxColumnWidthInWindowPercentage = _regMaxColumnWidthInWindowPercentage.Clone(),
                _regDateTimeDisplayFormat = _regDateTimeDisplayFormat.Clone(new String(_regDateTimeDisplayFormat.Value.ToCharArray())),
                _regFontSize = _regFontSize.Clone(),
                _regShowSaveAsExcelDialog = _regShowSaveAsExcelDialog.Clone()
            };
        }

        /// <summary>
        /// Resets every wrapper but raises no PropertyChanged, so bound listeners must refresh
        /// themselves.
        /// </summary>
        public override void Default()
        {
            _regDecimals.Default();
            _regCurrentUnit.Default();
            _regMaxColumnWidthInWindowPercentage.Default();
            _regDateTimeDisplayFormat.Default();
            _regFontSize.Default();
            _regShowSaveAsExcelDialog.Default();
        }

        public override void SaveToRegistry()
        {
            _regDecimals.Save();
            _regCurrentUnit.Save();
            _regMaxColumnWidthInWindowPercentage.Save();
            _regDateTimeDisplayFormat.Save();
            _regFontSize.Save();
            _regShowSaveAsExcelDialog.Save();
        }

        /// <summary>
        /// Like Default, this reloads all values without raising PropertyChanged.
        /// </summary>
        public override void GetFromRegistry()
        {
            _regDecimals.Read();
            _regCurrentUnit.Read();
            _regMaxColumnWidthInWindowPercentage.Read();
            _regDateTimeDisplayFormat.Read();
            _regFontSize.Read();
            _regShowSaveAsExcelDialog.Read();
        }

        public event PropertyChangedEventHandler PropertyChanged
        {
            // Synchronized locks the instance while the handler chain is rebuilt. Combine and
            // Remove return a new delegate instead of changing the old one.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                _propertyChanged = (PropertyChangedEventHandler)Delegate.Combine(_propertyChanged, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                _propertyChanged = (PropertyChangedEventHandler)Delegate.Remove(_propertyChanged, value);
            }
        }

        public void SendPropertyChanged(string propertyName)
        {
            // The null check skips raising the event when nobody has subscribed, which would
            // otherwise throw a NullReferenceException.
            if (_propertyChanged != null)
                _propertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }


        public int Decimals
        {
            get
            {
                return _regDecimals.Value;
            }
            set
            {
                // The event is raised even when the new value equals the old one. This is the same
                // in every setter below.
                _regDecimals.Value = value;
                SendPropertyChanged("Decimals");
            }
        }

        public Units CurrentUnit
        {
            get
            {
                return _regCurrentUnit.Value;
            }
            set
            {
                _regCurrentUnit.Value = value;
                SendPropertyChanged("CurrentUnit");
            }
        }

        public double MaxColumnWidthInWindowPercentage
        {
            get
            {
                return _regMaxColumnWidthInWindowPercentage.Value;
            }
            set
            {
                _regMaxColumnWidthInWindowPercentage.Value = value;
                SendPropertyChanged("MaxColumnWidthInWindowPercentage");
            }
        }

        public String DateTimeDisplayFormat
        {
            get
            {
                return _regDateTimeDisplayFormat.Value;
            }
            set
            {
                _regDateTimeDisplayFormat.Value = value;
                SendPropertyChanged("DateTimeDisplayFormat");
            }
        }

        public double FontSize
        {
            get
            {
                return _regFontSize.Value;
            }
            set
            {
                _regFontSize.Value = value;
                SendPropertyChanged("FontSize");
            }
        }

        public bool ShowSaveAsExcelDialog
        {
            get
            {
                return _regShowSaveAsExcelDialog.Value;
            }
            set
            {
                _regShowSaveAsExcelDialog.Value = value;
                SendPropertyChanged("ShowSaveAsExcelDialog");
            }
        }

        /// <summary>
        /// Returns the shared static list itself rather than a copy, so any change a caller makes
        /// affects every user of the list.
        /// </summary>
        public static List<DateTimeDisplayFormatEnum> DateDisplayFormatList
        {
            get
            {
                return _dateDisplayFormatList;
            }
        }

        public static List<DateTimeDisplayFormatEnum> TimeDisplayFormatList
        {
            get
            {
                return _timeDisplayFormatList;
            }
        }
    }
}
