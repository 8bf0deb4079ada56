/*
 * Appends a colon to a string, so "Width" becomes "Width:". A null string becomes ":" because
 * concatenation treats null as empty, and ConvertBack always returns null.
 */
using System;
using System.Windows;
using System.Windows.Data;


namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    public class PropertyNameToConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string v = (string)value;
  
                v += ":";
            
            return v;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
          
        }
    }

}
