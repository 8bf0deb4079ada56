/*
 * Maps a luminance to Brushes.White below 0.5 and to Brushes.Black from 0.5 up, so 0.3 gives white
 * and 0.5 gives black. Null gives null, the value must be a boxed double, and ConvertBack always
 * returns null.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Data;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    public class LuminanceToBrushCvt:IValueConverter
    {
        object IValueConverter.Convert(Object o,Type type,Object parameter,System.Globalization.CultureInfo culture)
        {
            if (o == null)
            {
                return null;
            }
            double _lumi = (double)o;

            return _lumi < 0.5 ? Brushes.White : Brushes.Black;
        }

        object IValueConverter.ConvertBack(Object o,Type type,Object parameter,System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
