/*
 * Keeps the label texts and brushes for tolerance color zones, shared through a Current instance
 * created on first use. Changing ZoneNum, Multiplier, IsTwoDirection or IsOnTolOpen rebuilds the
 * label list and then one brush per label. Each brush comes from a color stored per label in the
 * settings store, or from a three-color default cycle. The constructor, SaveParamsToReg and
 * RestoreColors move the settings to and from the store through DPReg. Save and Load copy the same
 * state to a DPSerializerNode, with the brushes joined as color strings.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using System.Collections.Generic;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    public class ToleranceColorZones : DependencyObject, IColorSelector, ISerializableObject, INotifyPropertyChanged
    {
        /// <summary>
        /// Raised only by RestoreColors and ColorZonesCollectionChanged; the property setters raise
        /// nothing.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        private int _zoneNum;
        private bool _isOnTolOpen;
        private bool isTwoDirection;
        private void SendPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #region Properties


        /// <summary>
        /// Built on first read and then returned every time, so it holds the settings store as read
        /// at that moment.
        /// </summary>
        public static ToleranceColorZones Current
        {
            get
            {
                if (_current == null)
                {
                    _current = new ToleranceColorZones();
                }

                return _current;
            }
        }

        public string ObjectID { get; set; }

        /// <summary>
        /// Writes the four settings, then a ColorZones sub-node holding every brush's color joined
        /// by semicolons, e.g. "#FF0000FF;#FF008000". Each brush is read as a SolidColorBrush.
        /// </summary>
        public virtual void Save(DPSerializerNode serializerNode)
        {
            serializerNode.SaveData_Boolean("IsOnTolOpen", IsOnTolOpen);
            serializerNode.SaveData_Boolean("IsTwoDirection", IsTwoDirection);
            serializerNode.SaveData_Int("ZoneNum", ZoneNum);
            serializerNode.SaveData_Int("Multiplier", Multiplier);
            using (DPSerializerNode node = serializerNode.CreateSubSerializeNode("ColorZones"))
            {
                string lstColorName = null;
                for (int i = 0; i < _colorZones.Count; i++)
                {
                    lstColorName += (_colorZones[i] as SolidColorBrush).Color.ToString();
                    if (i != _colorZones.Count - 1)
                    {
                        lstColorName += ";";
                    }
                }
                node.SaveData_String("ColorZones", lstColorName);
            }
        }

        /// <summary>
        /// Sets the fields directly, so no setter triggers a rebuild. The labels are recreated for
        /// the loaded settings, but the brushes come only from the saved color string, not from the
        /// settings store. A missing stored flag defaults to true.
        /// </summary>
        public virtual void Load(DPSerializerNode serializerNode)
        {
            _isOnTolOpen = serializerNode.LoadData_Boolean("IsOnTolOpen", true);
            isTwoDirection = serializerNode.LoadData_Boolean("IsTwoDirection", true);
            _zoneNum = serializerNode.LoadData_Int("ZoneNum");
            multiplier = serializerNode.LoadData_Int("Multiplier");
            DPSerializerNode dps = serializerNode.SubSerializerNodes.Find(p => (p.NodeName == "ColorZones"));
            _colorZones.Clear();
            string colorsStr = dps.LoadData_String("ColorZones");
            string[] tempName = colorsStr.Split(';');
            foreach (string colorname in tempName)
            {
                var tempColor = (System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString(colorname);
                _colorZones.Add(new System.Windows.Media.SolidColorBrush(tempColor));
            }
            CreateLabelString(_zoneNum, _labelLst);
        }
        /// <summary>
        /// The setters clear and refill this same collection instance, so bindings see collection
        /// events rather than a new object.
        /// </summary>
        public ObservableCollection<Brush> ColorZones { get { return _colorZones; } }

        public bool IsOnTolOpen
        {
            get { return _isOnTolOpen; }
            // Rebuilds the labels and the brushes on every set, even for an equal value.
            set
            {
                _isOnTolOpen = value;
                CreateLabels();
            }
        }

        /// <summary>
        /// A live list rebuilt in place. After CreateLabels it matches ColorZones index for index.
        /// </summary>
        public List<string> LabelLst
        {
            get { return _labelLst; }
        }


        public bool IsTwoDirection
        {
            get
            {
                return isTwoDirection;
            }
            set
            {
                if (isTwoDirection != value)
                {
                    isTwoDirection = value;
                    CreateLabels();
                }
            }
        }
        public int ZoneNum
        {
            get
            {
                return _zoneNum;
            }
            set
            {
                if (_zoneNum != value)
                {
                    _zoneNum = value;
                    CreateLabels();
                }
            }
        }
        /// <summary>
        /// Labels must come first, because CreateZoneBrush looks up one stored color per label
        /// text.
        /// </summary>
        public void CreateLabels()
        {
            CreateLabelString(_zoneNum, _labelLst);
            CreateZoneBrush();
        }
        public int Multiplier
        {
            get { return multiplier; }
            set
            {
                if (multiplier != value)
                {
                    multiplier = value;
                    CreateLabels();
                }
            }
        }
        /// <summary>
        /// Only one of the two builders adds anything, chosen by _isOnTolOpen. Each produces an
        /// outer label, the middle ranges, then another outer label.
        /// </summary>
        void CreateLabelString(int numTolZone, List<string> tempStr)
        {
            tempStr.Clear();

            NotOnTolerance(ref tempStr, numTolZone);
            OnTolerance(ref tempStr, numTolZone);
        }

        /// <summary>
        /// Uses 100, not Multiplier, with truncating integer steps. e.g. numTolZone 3 gives "0 -
        /// 33", "33 - 66", "66 - 99% of Tolerance", so the ranges can stop short of 100. Total
        /// labels: numTolZone + 2.
        /// </summary>
        void OnTolerance(ref List<string> tempStr, int numTolZone)
        {
            if (!_isOnTolOpen)
            {
                return;
            }
            AddFirstLabel(ref tempStr, "On 100% of Tolerance");

            string str = string.Empty;
            for (int i = 0; i < numTolZone; i++)
            {
                int temp1 = (100 / numTolZone) * i;
                str = temp1.ToString() + " - " + (100 / numTolZone * (i + 1)).ToString() + "% of Tolerance";

                tempStr.Add(str);
            }
            AddLastLabel(ref tempStr, "Out of 100% of Tolerance");
        }

        /// <summary>
        /// Gives numTolZone + 2 labels in one direction, or 2 × numTolZone + 2 in two directions;
        /// IsTwoDirection matters only on this path.
        /// </summary>
        void NotOnTolerance(ref List<string> tempStr, int numTolZone)
        {
            if (_isOnTolOpen)
            {
                return;
            }

            AddFirstLabel(ref tempStr, "Out of " + Multiplier + "% of Negative Tolerance");
            NotOnToleranceAddMidLabels(numTolZone, ref tempStr);
            AddLastLabel(ref tempStr, "Out of " + Multiplier + "% of Positive Tolerance");
        }

        private void NotOnToleranceAddMidLabels(int numTolZone, ref List<string> tempStr)
        {
            if (IsTwoDirection)
            {
                NotOnTolTwoDirAddMidLabels(numTolZone, ref tempStr);
            }
            else
            {
                NotOnTolOneDirAddMidLabels(numTolZone, ref tempStr);
            }
        }

        /// <summary>
        /// Negative ranges run from the farthest inward, then the positive ones outward. e.g.
        /// Multiplier 100 with 2 zones gives "-100 - -50", "-50 - 0", "0 - 50", "50 - 100% of
        /// Tolerance". The zone next to zero has no minus on its inner bound.
        /// </summary>
        private void NotOnTolTwoDirAddMidLabels(int numTolZone, ref List<string> tempStr)
        {
            string str = string.Empty;
            for (int i = numTolZone - 1; i >= 0; i--)
            {
                string temp1 = "-" + ((Multiplier / numTolZone) * (i + 1)).ToString();
                string temp2 = ((Multiplier / numTolZone) * (i)).ToString();
                if (i != 0)
                {
                    temp2 = "-" + temp2;
                }
                str = temp1 + " - " + temp2 + "% of Tolerance";
                tempStr.Add(str);
            }
            for (int i = 0; i < numTolZone; i++)
            {
                int temp1 = (Multiplier / numTolZone) * (i);
                str = temp1.ToString() + " - " + (Multiplier / numTolZone * (i + 1)).ToString() + "% of Tolerance";
                tempStr.Add(str);
            }
        }

        private void NotOnTolOneDirAddMidLabels(int numTolZone, ref List<string> tempStr)
        {
            string str = string.Empty;
            for (int i = 0; i < numTolZone; i++)
            {
                int temp1 = (Multiplier / numTolZone) * (i);
                str = temp1.ToString() + " - " + (Multiplier / numTolZone * (i + 1)).ToString() + "% of Tolerance";
                tempStr.Add(str);
            }
        }

        void AddLastLabel(ref List<string> tempStr, string str)
        {
            tempStr.Add(str);
        }

        void AddFirstLabel(ref List<string> tempStr, string str)
        {
            tempStr.Add(str);
        }
        #endregion

        #region Reg Info
        /// <summary>
        /// Subkey under DPReg's main key where all tolerance settings live.
        /// </summary>
        readonly String SubKey = "\\Option\\Tools";
        /// <summary>
        /// Joined directly to a label text to name that label's stored color, so colors are keyed
        /// by label wording. If a new ZoneNum or Multiplier changes the labels, the old stored
        /// colors no longer apply.
        /// </summary>
        readonly String KeyNameTolColor = "ToleranceColors";
        readonly String KeyNameTol = "Tolerance";
        private static ToleranceColorZones _current = null;
        private List<string> _labelLst = new List<string>();
        private ObservableCollection<Brush> _colorZones = new ObservableCollection<Brush>();
        /// <summary>
        /// Starts at 100, so the constructor's ZoneNum rebuild, which runs before Multiplier is
        /// read, labels with 100.
        /// </summary>
        private int multiplier = 100;
        #endregion
        /// <summary>
        /// Each setter rebuilds using the fields set before it. IsOnTolOpen always rebuilds; the
        /// other setters, given the value their field already holds, rebuild nothing.
        /// </summary>
        public ToleranceColorZones()
        {
            _colorZones.Clear();

            // First-run defaults are one zone, on-tolerance off, one direction and Multiplier 100.
            // The casts expect numbers stored as DWORDs and flags as text, which is how
            // SaveParamsToReg writes them.
            object tolZoneNumLst = DPReg.GetParamValue(SubKey, KeyNameTol + "ZoneNum", 1);
            ZoneNum = (int)tolZoneNumLst;

            object isOnTol = DPReg.GetParamValue(SubKey, KeyNameTol + "IsOnTolOpen", "false");
            IsOnTolOpen = bool.Parse(isOnTol.ToString());

            object isOneWayTol = DPReg.GetParamValue(SubKey, KeyNameTol + "IsTwoDirection", "false");
            IsTwoDirection = bool.Parse(isOneWayTol.ToString());

            object multiplierLst = DPReg.GetParamValue(SubKey, KeyNameTol + "Multiplier", 100);
            Multiplier = (int)multiplierLst;
        }

        /// <summary>
        /// Lets code that edits ColorZones directly notify listeners, since collection edits raise
        /// no PropertyChanged here.
        /// </summary>
        public void ColorZonesCollectionChanged()
        {
            SendPropertyChanged("ColorZones");
        }


        /// <summary>
        /// Defaults cycle by label index, e.g. six labels get Blue, Green, IndianRed, Blue, Green,
        /// IndianRed.
        /// </summary>
        static readonly List<Brush> DefaultBrushList = new List<Brush> { Brushes.Blue, Brushes.Green, Brushes.IndianRed };
        /// <summary>
        /// Refills ColorZones with one brush per label: the color string stored under that label's
        /// name, parsed by ColorConverter, or else the default for that index. An error, such as an
        /// unparsable string, goes to ExceptionHandler and leaves only the brushes built so far.
        /// </summary>
        void CreateZoneBrush()
        {
            try
            {
                _colorZones.Clear();
                for (int i = 0; i < LabelLst.Count; i++)
                {
                    object tempColor = DPReg.GetRegValue(SubKey, KeyNameTolColor + _labelLst[i]);
                    if (tempColor != null)
                    {
                        System.Windows.Media.Color colorName = (System.Windows.Media.Color)
                            System.Windows.Media.ColorConverter.ConvertFromString(tempColor.ToString());
                        _colorZones.Add(new System.Windows.Media.SolidColorBrush(colorName));
                    }
                    else
                        _colorZones.Add(SelectBrush(null, i));
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.ThrowException(ex);
            }
        }


        /// <summary>
        /// A null item picks from the defaults, any other item from the current zones. Adding Count
        /// before the modulo maps indexes from -Count upward into range, e.g. -1 gives the last
        /// entry.
        /// </summary>
        public Brush SelectBrush(object item, int index)
        {
            if (item == null)
            {
                if ((DefaultBrushList == null) || (DefaultBrushList.Count == 0))
                {
                    return System.Windows.Media.Brushes.Black;
                }

                return DefaultBrushList[(index + DefaultBrushList.Count) % DefaultBrushList.Count];
            }
            return _colorZones[(index + _colorZones.Count) % _colorZones.Count];
        }

        /// <summary>
        /// Deletes each current label's stored color, puts back the three default brushes and sets
        /// ZoneNum to 3 - 2 = 1, so three labels match three brushes. Any setter that sees a
        /// changed value rebuilds the brushes from the store, which now gives the defaults by
        /// index. IsOnTolOpen keeps its value.
        /// </summary>
        public void RestoreColors()
        {
            for (int i = 0; i < LabelLst.Count; i++)
            {
                DPReg.DeleteRegValue(SubKey, KeyNameTolColor + _labelLst[i]);
            }
            _colorZones.Clear();
            foreach (var brush in DefaultBrushList)
            {
                _colorZones.Add(brush);
            }
            ZoneNum = _colorZones.Count - 2;
            CreateLabelString(_zoneNum, _labelLst);
            IsTwoDirection = false;
            Multiplier = 100;
            SendPropertyChanged("ColorZones");
        }
        /// <summary>
        /// Clears every stored name containing the color prefix before writing one color per
        /// current label, so colors for labels that no longer exist do not remain. Each brush is
        /// passed as an object, so the registry stores its ToString text, which CreateZoneBrush
        /// parses back. ColorZones needs at least one brush per label.
        /// </summary>
        public void SaveParamsToReg()
        {
            DPReg.SetRegValue(SubKey, KeyNameTol + "ZoneNum", ZoneNum);
            DPReg.SetRegValue(SubKey, KeyNameTol + "IsOnTolOpen", IsOnTolOpen.ToString());
            DPReg.SetRegValue(SubKey, KeyNameTol + "Multiplier", Multiplier);
            DPReg.SetRegValue(SubKey, KeyNameTol + "IsTwoDirection", IsTwoDirection.ToString());


            DeleteColorsInReg();
            for (int i = 0; i < _labelLst.Count; i++)
            {
                DPReg.SetRegValue(SubKey, KeyNameTolColor + _labelLst[i], _colorZones[i]);
            }
        }
        void DeleteColorsInReg()
        {
            const string nameStrLst = "ToleranceColors";
            DPReg.RemoveKeysContainKeyCharts(SubKey, nameStrLst);
        }

        public ToleranceColorZones CloneObject()
        {
            // The constructor reads the settings store and its setters fill the clone's
            // ColorZones; those are replaced by the brushes below.
            ToleranceColorZones clonedObject = new ToleranceColorZones();
            clonedObject.ZoneNum   = _zoneNum;
            clonedObject.IsOnTolOpen = _isOnTolOpen;
            clonedObject.IsTwoDirection = isTwoDirection;
            clonedObject.Multiplier = multiplier;
            clonedObject.ColorZones.Clear();
            for (int loop = 0; loop < this.ColorZones.Count; loop++)
            {
                // The clone receives the same Brush instances, not copies.
                clonedObject.ColorZones.Add(ColorZones[loop]);
            }

            return clonedObject;
        }
    }
}
