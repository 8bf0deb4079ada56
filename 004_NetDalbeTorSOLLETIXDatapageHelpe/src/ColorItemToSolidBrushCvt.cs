/*
 * Converts between a ColorItem and its SolidColorBrush for WPF bindings. Convert returns the
 * item's brush, and ConvertBack builds a new ColorItem named after the Brushes property whose
 * color matches.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Data;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    public class ColorItemToSolidBrushCvt : IValueConverter
    {
        object IValueConverter.Convert(Object o, Type type, Object parameter, System.Globalization.CultureInfo culture)
        {
            // Null passes this cast and the method returns null; an object of any other type than
            // ColorItem throws InvalidCastException.
            ColorItem ColorItem = (ColorItem)o;

            if (o == null)
            {
                return null;
            }

            SolidColorBrush SolidBrush = ColorItem.Brush;
            return SolidBrush;
        }

        object IValueConverter.ConvertBack(Object o, Type type, Object parameter, System.Globalization.CultureInfo culture)
        {
            SolidColorBrush SolidBrush = (SolidColorBrush)o;

            ColorItem ColorItem = null;
            string colorName = null;
            Type t = typeof(Brushes);
            System.Reflection.PropertyInfo[] pinfArray = t.GetProperties(System.Reflection.BindingFlags.Static
            | System.Reflection.BindingFlags.Public);
            foreach (System.Reflection.PropertyInfo pi in pinfArray)
            {
                // Only SolidColorBrush properties are compared, by string form, so a match means
                // the same color. The first match that reflection returns wins, and if nothing
                // matches the new item's name stays null.
                if (pi.PropertyType == typeof(SolidColorBrush) && ((SolidColorBrush)pi.GetValue(null, null)).ToString() == SolidBrush.ToString())
                {
                    colorName = pi.Name;
                    break;
                }
            }
            ColorItem = new ColorItem(colorName, SolidBrush);

            return ColorItem;
        }
    }
}
