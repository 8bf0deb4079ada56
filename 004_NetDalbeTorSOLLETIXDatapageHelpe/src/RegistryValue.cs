/*
 * Wraps one named registry value of type T together with its default. The constructor reads it at
 * once, Save writes it back only when it differs from the default, and Clone copies it with fresh
 * lists. Storage goes through DPReg calls keyed by key and name. Lists are kept as single
 * comma-joined strings via StringListOperation. Read converts the stored object back to T by type:
 * enums, six value types, strings, brushes, font families and the two list types.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    public class RegistryValue<T>
    {
        /// <summary>
        /// Read runs here, so Value already holds the converted registry result when construction
        /// ends.
        /// </summary>
        public RegistryValue(string key, string name, T defaultValue)
        {
            _key = key;
            _name = name;
            _defaultValue = defaultValue;
            Read();
        }

        public void Default()
        {
            Value = _defaultValue;
        }
        public void Save()
        {
            // The old entry is deleted first, so when Value equals the default the entry stays
            // deleted rather than holding a copy of the default.
            DPReg.DeleteRegValue(_key, _name);
            Type tType = typeof(T);
            if (tType.IsGenericType == true)
            {
                // Lists are compared by their joined text. For example, [1,2] against a default
                // [1,2] both give "1,2" and nothing is written, while [1,3] writes "1,3".
                if (tType.IsAssignableFrom(typeof(List<string>)))
                {
                    if (StringListOperation.ConvertListToString(Value as List<string>) != StringListOperation.ConvertListToString(_defaultValue as List<string>))
                        DPReg.SetRegValue(_key, _name, StringListOperation.ConvertListToString(Value as List<string>));
                }
                else if (tType.IsAssignableFrom(typeof(List<int>)))
                {
                    if (StringListOperation.ConvertListToString(Value as List<int>) != StringListOperation.ConvertListToString(_defaultValue as List<int>))
                        DPReg.SetRegValue(_key, _name, StringListOperation.ConvertListToString(Value as List<int>));
                }
                // Generic types other than the two list types are never written.
                return;
            }
            // Value and the default must not be null here, since both are turned to text. A value
            // whose text matches the default's text counts as unchanged.
            if (Value.ToString() == _defaultValue.ToString())
            {
                return;
            }
            DPReg.SetRegValue(_key, _name, Value);
        }
        public void Read()
        {
            try
            {
                Type tType = typeof(T);
                // The default is passed to the lookup. Whatever object comes back is turned to
                // text and parsed for T below.
                object objRet = DPReg.GetParamValue(_key, _name, _defaultValue);
                if (tType.IsEnum)
                {
                    // Enums are parsed from their text; for example, a stored "Inch" becomes
                    // Units.Inch.
                    Value = (T)Enum.Parse(tType, objRet.ToString());
                }
                else if (tType.IsValueType)
                {
                    // Value types other than these six leave Value unchanged, which is default(T)
                    // on the first read.
                    if (tType == typeof(int))
                    {
                        Value = (T)(object)(int.Parse(objRet.ToString()));
                    }
                    else if (tType == typeof(bool))
                    {
                        Value = (T)(object)(bool.Parse(objRet.ToString()));
                    }
                    else if (tType == typeof(double))
                    {
                        Value = (T)(object)(double.Parse(objRet.ToString()));
                    }
                    else if (tType == typeof(FontWeight))
                    {
                        Value = (T)(object)(new FontWeightConverter().ConvertFromString(objRet.ToString()));
                    }
                    else if (tType == typeof(FontStyle))
                    {
                        Value = (T)(object)(new FontStyleConverter().ConvertFromString(objRet.ToString()));
                    }
                    else if (tType == typeof(Color))
                    {
                        Value = (T)(object)(ColorConverter.ConvertFromString(objRet.ToString()));
                    }
                }
                else if (tType.IsClass)
                {
                    if (tType.IsGenericType)
                    {
                        if (tType.IsAssignableFrom(typeof(List<string>)))
                        {
                            // Lists are looked up again with the default joined to text, so the
                            // returned object is in the comma form the converters parse.
                            objRet = DPReg.GetParamValue(_key, _name, StringListOperation.ConvertListToString(_defaultValue as List<string>));
                            Value = (T)(object)(StringListOperation.ConvertStringToList(objRet.ToString()));
                        }
                        if (tType.IsAssignableFrom(typeof(List<int>)))
                        {
                            objRet = DPReg.GetParamValue(_key, _name, StringListOperation.ConvertListToString(_defaultValue as List<int>));
                            // Pieces that are not integers are dropped by the converter, so
                            // "1,x,3" reads as [1,3].
                            Value = (T)(object)(StringListOperation.ConvertStringToIntList(objRet.ToString()));
                        }
                    }
                    else
                    {
                        // A null result gives a null Value for any non-generic reference type.
                        if (objRet == null)
                        {
                            Value = (T)(object)null;
                        }
                        else if (tType == typeof(string))
                        {
                            Value = (T)(object)(objRet.ToString());
                        }
                        else if (tType == typeof(Brush))
                        {
                            Value = (T)(object)(new BrushConverter().ConvertFromString(objRet.ToString()));
                        }
                        else if (tType == typeof(FontFamily))
                        {
                            Value = (T)(object)(new FontFamilyConverter().ConvertFromString(objRet.ToString()));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any parse, conversion or cast failure goes to ExceptionHandler.ThrowException,
                // and Value keeps what it held before the failing assignment.
                ExceptionHandler.ThrowException(ex);
            }
        }

        //Clone this registry value to a new registry value, with original value.
        public RegistryValue<T> Clone()
        {
            return Clone(Value);
        }
        //Clone this registry value to a new registry value, with new value.
        public RegistryValue<T> Clone(T value)
        {
            // The copy is built through the constructor, so it reads the registry itself before
            // its Value is overwritten below.
            RegistryValue<T> ret = new RegistryValue<T>(_key, new string(_name.ToCharArray()), _defaultValue);
            if (typeof(T).IsGenericType == true)
            {
                if (typeof(T).IsAssignableFrom(typeof(List<string>)))
                {
                    // Lists are copied element by element, so the clone and the source never share
                    // one list instance; value must not be null here for AddRange. Other values,
                    // including other reference types, are assigned as they are.
                    List<string> strList = new List<string>();
                    strList.AddRange(value as List<string>);
                    ret.Value = (T)(object)strList;
                }
                else if (typeof(T).IsAssignableFrom(typeof(List<int>)))
                {
                    List<int> intList = new List<int>();
                    intList.AddRange(value as List<int>);
                    ret.Value = (T)(object)intList;
                }
            }
            else
            {
                ret.Value = value;
            }
            return ret;
        }

        public T Value
        {
            get;
            set;
        }

        public T DefaultValue
        {
            get
            {
                return (T)(object)_defaultValue;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
        }

        private string _key;
        private string _name;
        private T _defaultValue;
    }
}
