/*
 * Turns two boxed doubles into a Thickness: the first value is Left and, negated, Right; the
 * second is Top and, negated, Bottom. So 10 and 5 give (10, 5, -10, -5), and ConvertBack returns
 * Left and Top, which recovers both inputs.
 */
using System;
using System.Windows;
using System.Windows.Data;


namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{ 
    public class TestConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            Thickness t = new Thickness()
            {
                Left = (double)values[0],
                Top = (double)values[1],
                Right = -(double)values[0],
                Bottom = -(double)values[1]
            };
            return t;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            return new object[] { ((Thickness)value).Left,((Thickness)value).Top };
          
        }
    }



}
