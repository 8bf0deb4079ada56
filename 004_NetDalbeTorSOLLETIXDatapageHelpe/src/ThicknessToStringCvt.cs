/*
 * Converts a Thickness to comma-separated text and back. Both directions use the invariant
 * culture, so the decimal separator is always a period and never clashes with the comma delimiter.
 * Convert writes all four sides, and ConvertBack also accepts one-value and two-value short forms.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    public class ThicknessToStringCvt : IValueConverter
    {
        object IValueConverter.Convert(Object o, Type type, Object parameter, System.Globalization.CultureInfo culture)
        {
            Thickness thickness = (Thickness)o;
            string strLeft = string.Format(CultureInfo.InvariantCulture, "{0:f2}", thickness.Left);
            string strTop = string.Format(CultureInfo.InvariantCulture, "{0:f2}", thickness.Top);
            string strRight = string.Format(CultureInfo.InvariantCulture, "{0:f2}", thickness.Right);
            string strBottom = string.Format(CultureInfo.InvariantCulture, "{0:f2}", thickness.Bottom);
            // The order is Left, Top, Right, Bottom with two decimals each, so Thickness(1, 2.5,
            // 3, 4) gives "1.00,2.50,3.00,4.00".
            string result = strLeft + "," + strTop + "," + strRight + "," + strBottom;
            return result;
        }

        object IValueConverter.ConvertBack(Object o, Type type, Object parameter, System.Globalization.CultureInfo culture)
        {
            string str = (string)o;
            char[] sep = ",".ToCharArray();
            // The split yields at most four parts, so any commas after the third stay inside the
            // fourth part. An empty string yields one empty part, and double.Parse rejects it with
            // FormatException.
            string[] strarray = str.Split(sep, 4);

            Thickness thickness = new Thickness();
            if (4 == strarray.Length)
            {
                thickness.Left = double.Parse(strarray[0], CultureInfo.InvariantCulture);
                thickness.Top = double.Parse(strarray[1], CultureInfo.InvariantCulture);
                thickness.Right = double.Parse(strarray[2], CultureInfo.InvariantCulture);
                thickness.Bottom = double.Parse(strarray[3], CultureInfo.InvariantCulture);
            }
            else if (1 == strarray.Length)
            {
                // One value sets every side, so "5" gives (5, 5, 5, 5).
                thickness.Left = double.Parse(strarray[0], CultureInfo.InvariantCulture);
                thickness.Top = double.Parse(strarray[0], CultureInfo.InvariantCulture);
                thickness.Right = double.Parse(strarray[0], CultureInfo.InvariantCulture);
                thickness.Bottom = double.Parse(strarray[0], CultureInfo.InvariantCulture);
            }
            else if (2 == strarray.Length)
            {
                // Two values mean horizontal, then vertical, so "5,10" gives Left and Right 5 and
                // Top and Bottom 10.
                thickness.Left = double.Parse(strarray[0], CultureInfo.InvariantCulture);
                thickness.Top = double.Parse(strarray[1], CultureInfo.InvariantCulture);
                thickness.Right = double.Parse(strarray[0], CultureInfo.InvariantCulture);
                thickness.Bottom = double.Parse(strarray[1], CultureInfo.InvariantCulture);
            }
            // Three parts match no branch, so the result is the all-zero Thickness.
            return thickness;
        }

    }
}
