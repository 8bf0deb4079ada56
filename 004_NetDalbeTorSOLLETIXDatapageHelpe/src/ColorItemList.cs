/*
 * Builds a fixed palette of forty named, fully opaque colors as an observable collection of
 * ColorItem, each pairing a display name with a SolidColorBrush. NullOrEmptyStringConverter
 * creates a new list on every call and compares each entry's brush string with the value it
 * converts, so it can show a color's name instead of its code.
 */
using System.Windows;
using System.Windows.Media;
using System.Collections.ObjectModel;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    /// <summary>
    /// Each instance creates its own brushes, so two lists never share brush objects, and entries
    /// keep the order in which the constructor adds them.
    /// </summary>
    public class ColorItemList : ObservableCollection<ColorItem>
    {
        /// <summary>
        /// Adds forty entries in five runs of eight, with blank lines between the runs. No two
        /// entries share an RGB value, so a lookup by color matches at most one name.
        /// </summary>
        public ColorItemList()
        {
            // Color.FromRgb sets alpha to 255, so every brush is opaque and its string form is #FF
            // plus the three channel bytes in hex; Black here is #FF000000 and Brown below is
            // #FF993300.
            Add(new ColorItem("Black", new SolidColorBrush(Color.FromRgb(0, 0, 0))));

            Add(new ColorItem("Brown", new SolidColorBrush(Color.FromRgb(153, 51, 0))));

            Add(new ColorItem("Olive Green", new SolidColorBrush(Color.FromRgb(51, 51, 0))));

            Add(new ColorItem("Dark Green", new SolidColorBrush(Color.FromRgb(0, 51, 0))));

            Add(new ColorItem("Dark Teal", new SolidColorBrush(Color.FromRgb(0, 51, 102))));

            Add(new ColorItem("Dark Blue", new SolidColorBrush(Color.FromRgb(0, 0, 128))));

            Add(new ColorItem("Indigo", new SolidColorBrush(Color.FromRgb(51, 51, 153))));

            // The gray names give a darkness percentage: Gray-80% is 51 on each channel, and (255
            // - 51) / 255 = 0.8; Gray-40% is 153, and (255 - 153) / 255 = 0.4.
            Add(new ColorItem("Gray-80%", new SolidColorBrush(Color.FromRgb(51, 51, 51))));


            Add(new ColorItem("Dark Red", new SolidColorBrush(Color.FromRgb(128, 0, 0))));

            Add(new ColorItem("Orange", new SolidColorBrush(Color.FromRgb(255, 102, 0))));

            Add(new ColorItem("Dark Yellow", new SolidColorBrush(Color.FromRgb(128, 128, 0))));

            Add(new ColorItem("Green", new SolidColorBrush(Color.FromRgb(0, 128, 0))));

            Add(new ColorItem("Teal", new SolidColorBrush(Color.FromRgb(0, 128, 128))));

            Add(new ColorItem("Blue", new SolidColorBrush(Color.FromRgb(0, 0, 255))));

            Add(new ColorItem("Blue-Gray", new SolidColorBrush(Color.FromRgb(102, 102, 153))));

            Add(new ColorItem("Gray-50%", new SolidColorBrush(Color.FromRgb(128, 128, 128))));


            Add(new ColorItem("Red", new SolidColorBrush(Color.FromRgb(255, 0, 0))));

            Add(new ColorItem("Light Orange", new SolidColorBrush(Color.FromRgb(255, 153, 0))));

            Add(new ColorItem("Lime", new SolidColorBrush(Color.FromRgb(153, 204, 0))));

            Add(new ColorItem("Sea Green", new SolidColorBrush(Color.FromRgb(51, 153, 102))));

            Add(new ColorItem("Aqua", new SolidColorBrush(Color.FromRgb(51, 204, 204))));

            Add(new ColorItem("Light Blue", new SolidColorBrush(Color.FromRgb(51, 102, 255))));

            Add(new ColorItem("Violet", new SolidColorBrush(Color.FromRgb(128, 0, 128))));

            Add(new ColorItem("Gray-40%", new SolidColorBrush(Color.FromRgb(153, 153, 153))));


            Add(new ColorItem("Pink", new SolidColorBrush(Color.FromRgb(255, 0, 255))));

            Add(new ColorItem("Gold", new SolidColorBrush(Color.FromRgb(255, 204, 0))));

            Add(new ColorItem("Yellow", new SolidColorBrush(Color.FromRgb(255, 255, 0))));

            Add(new ColorItem("Bright Green", new SolidColorBrush(Color.FromRgb(0, 255, 0))));

            Add(new ColorItem("Turquoise", new SolidColorBrush(Color.FromRgb(0, 255, 255))));

            Add(new ColorItem("Sky Blue", new SolidColorBrush(Color.FromRgb(0, 204, 255))));

            Add(new ColorItem("Plum", new SolidColorBrush(Color.FromRgb(153, 51, 102))));

            Add(new ColorItem("Gray-25%", new SolidColorBrush(Color.FromRgb(192, 192, 192))));


            Add(new ColorItem("Rose", new SolidColorBrush(Color.FromRgb(255, 153, 204))));

            Add(new ColorItem("Tan", new SolidColorBrush(Color.FromRgb(255, 204, 153))));

            Add(new ColorItem("Light Yellow", new SolidColorBrush(Color.FromRgb(255, 255, 153))));

            Add(new ColorItem("Light Green", new SolidColorBrush(Color.FromRgb(204, 255, 204))));

            Add(new ColorItem("Light Turquoise", new SolidColorBrush(Color.FromRgb(204, 255, 255))));

            Add(new ColorItem("Pale Blue", new SolidColorBrush(Color.FromRgb(153, 204, 255))));

            Add(new ColorItem("Lavender", new SolidColorBrush(Color.FromRgb(204, 153, 255))));

            // ColorItemToSolidBrushCvt.ConvertBack takes its names from the Brushes class instead,
            // so names such as Gray-25% come only from this list.
            Add(new ColorItem("White", new SolidColorBrush(Color.FromRgb(255, 255, 255))));

        }
    }




}
