/*
 * Pairs a display name with a solid brush; both are fixed in the constructor and can only be read
 * afterwards.
 */
using System.Windows.Media;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    /// <summary>
    /// One named palette colour.
    /// </summary>
    public class ColorItem
    {
        public ColorItem(string name, SolidColorBrush brush)
        {
            Name = name;
            Brush = brush;
        }

        public string Name { get; }

        public SolidColorBrush Brush { get; }
    }
}
