/*
 * Exposes one boolean setting, IsVarCal, stored as the registry value "IsVarCal" under a base key
 * ("Tools" by default) with default true. Callers load it with GetFromRegistry, change it through
 * the property, and persist it with SaveToRegistry. Current gives a lazily created shared
 * instance.
 */
namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    public class ParamsMonitorMode : ParametersRegisterBase, INotifyPropertyChanged
    {
        public ParamsMonitorMode() : this("Tools")
        {
        }

        public ParamsMonitorMode(string key) : base(key)
        {
            this._regIsCal = new RegistryValue<bool>(base.BaseKey, "IsVarCal", true);
        }

        public override void Default()
        {
            this._regIsCal.Default();
        }

        public override object Clone()
        {
            // Starts from the parameterless constructor, then swaps in a new string built from
            // this key and the result of the registry value's Clone().
            return new ParamsMonitorMode { BaseKey = new string(base.BaseKey.ToCharArray()), _regIsCal = this._regIsCal.Clone() };
        }

        public override void GetFromRegistry()
        {
            this._regIsCal.Read();
        }


        public override void SaveToRegistry()
        {
            this._regIsCal.Save();
        }

        // Properties
        public static ParamsMonitorMode Current
        {
            get
            {
                // Built on first access with the "Tools" key; later calls return that same object.
                if (_current == null)
                {
                    _current = new ParamsMonitorMode();
                }
                return _current;
            }
        }

        public bool IsVarCal
        {
            get
            {
                return this._regIsCal.Value;
            }
            set
            {
                // An unchanged value is neither written nor announced, so setting true twice
                // raises PropertyChanged at most once.
                if (this._regIsCal.Value != value)
                {
                    this._regIsCal.Value = value;
                    this.SendPropertyChanged("IsVarCal");
                }
            }
        }

        // Events
        public event PropertyChangedEventHandler PropertyChanged;

        // Methods
        public void SendPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        // Fields
        private static ParamsMonitorMode _current;
        private RegistryValue<bool> _regIsCal;
    }
}
