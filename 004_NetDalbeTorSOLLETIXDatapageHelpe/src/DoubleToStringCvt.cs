/*
 * Shows a number with two decimals and parses edited text back to a double. Both directions use
 * the thread's current culture, not the culture argument; for example, 3.14159 becomes "3.14".
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    public class DoubleToStringCvt:IValueConverter
    {
        object IValueConverter.Convert(Object o,Type type,Object parameter,System.Globalization.CultureInfo culture)
        {
            return   string.Format("{0:f2}",o);
        }

        object IValueConverter.ConvertBack(Object o,Type type,Object parameter,System.Globalization.CultureInfo culture)
        {
            string str = (string)o;
            double d = double.Parse(str);
            return d;
        }
    }
}
