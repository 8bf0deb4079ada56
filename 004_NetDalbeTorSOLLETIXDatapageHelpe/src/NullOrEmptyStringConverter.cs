#region

using System;
using System.Globalization;
using System.Windows.Data;

#endregion

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    /// <summary>
    /// Converts a null value to the null marker and a known brush to its color name,
    /// and converts an empty string or the null marker back to a null value.
    /// </summary>
    public class NullOrEmptyStringConverter : IValueConverter
    {
        /// <summary>
        /// The marker used for a null value.
        /// </summary>
        private const string NullString = "{x:Null}";

        /// <summary>
        /// Convert a null value to the null marker and a known brush to its color name.
        /// </summary>
        /// <param name="value">Input data value to convert</param>
        /// <param name="targetType">
        /// This is the target data type to convert to.
        /// </param>
        /// <param name="parameter">Parameter passed in to the converter at data bind time
        /// Something to be used in the conversion process</param>
        /// <param name="culture">Culture to be used in the converter</param>
        /// <returns>Converted value of input</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (null == value)
            {
                return NullString;
            }
            else
            {
                // A new palette is built on every call; each brush is matched by its string form,
                // which is its ARGB hex text.
                ColorItemList ColorItems = new ColorItemList();

                foreach (ColorItem colorItem in ColorItems)
                {
                    // Matching compares text, so any value whose string equals a palette brush's
                    // string maps to that name.
                    if (colorItem.Brush.ToString() == value.ToString())
                    {
                        // The first match wins; values that match no palette entry are returned
                        // unchanged.
                        value = colorItem.Name;
                        break;
                    }
                }

                return value;
            }
        }

        /// <summary>
        /// Convert an empty string or the null marker back to a null value.
        /// </summary>
        /// <param name="value"> Input data value to convert</param>
        /// <param name="targetType">
        /// This is the target data type to convert to.
        /// </param>
        /// <param name="parameter">Parameter passed in to the converter at data bind time
        /// Something to be used in the conversion process</param>
        /// <param name="culture">Culture to be used in the converter</param>
        /// <returns>Converted value of input</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (null == value)
            {
                return null;
            }
            else
            {
                string str = value.ToString();

                // Both an empty string and the literal null marker mean "no value", so the editor
                // can clear a property either way.
                if (string.IsNullOrEmpty(str) || str == NullOrEmptyStringConverter.NullString)
                {
                    return null;
                }
                else
                {
                    return value;
                }

            }

        }
    }
}
