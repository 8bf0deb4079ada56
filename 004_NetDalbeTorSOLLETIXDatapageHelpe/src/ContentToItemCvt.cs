/*
 * Appends "Item" to a string, so "Save" becomes "SaveItem". Null or empty input comes back
 * unchanged, a non-string throws InvalidCastException, and ConvertBack always returns null.
 */
using System;
using System.Windows.Data;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    public class ContentToItemCvt : IValueConverter
    {
        object IValueConverter.Convert(Object o, Type type, Object parameter, System.Globalization.CultureInfo culture)
        {
            string str = (string)o;
            if (string.IsNullOrEmpty(str))
            {
                return o;
            }
            str += "Item";
            return str;
        }

        object IValueConverter.ConvertBack(Object o, Type type, Object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
