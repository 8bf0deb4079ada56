/*
 * Base for option groups stored under a registry key, built as "\Option\" plus a sub-key.
 * GetRealKey appends a child name to that key after trimming trailing backslashes.
 */
using System;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    public abstract class ParametersRegisterBase
    {
        public ParametersRegisterBase():this(string.Empty)
        { 
        }

        public ParametersRegisterBase(string subKey)
        {
            BaseKey = "\\Option\\" + subKey;
        }

        public string GetRealKey(string subKey)
        {
            string sRealkey = null;
            if (!string.IsNullOrEmpty(BaseKey))
            {
                // For example, the parameterless constructor gives "\Option\"; this trims it to
                // "\Option", and then "Fonts" yields "\Option\Fonts".
                sRealkey = BaseKey.TrimEnd('\\');
                if (!string.IsNullOrEmpty(subKey))
                {
                    sRealkey += @"\" + subKey;
                }
            }
            return sRealkey;
        }

        public string BaseKey
        {
            get;
            set;
        }

        public abstract object Clone();

        public abstract void Default();
        public abstract void SaveToRegistry();
        public abstract void GetFromRegistry();
    }
}
