/*
 * Immutable description of a WPF font: the parameterless constructor gives 11-size normal black
 * Tahoma, the other constructor sets all five values at once, and read-only properties expose
 * them.
 */
using System.Windows;
using System.Windows.Media;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    public class DPFont
    {
        private FontFamily _fontFamily = new FontFamily("Tahoma");
        private FontStyle _fontStyle = FontStyles.Normal;
        private FontWeight _fontWeight = FontWeights.Normal;
        private Brush _fontColor = Brushes.Black;
        private double _fontSize = 11;
        
        public DPFont()
        {

        }

        /// <summary>
        /// No argument is checked, so a null family or brush is stored as given.
        /// </summary>
        public DPFont(FontFamily fontFamily, FontStyle fontStyle, FontWeight fontWeight, Brush fontColor, double fontSize)
        {
            _fontFamily = fontFamily;
            _fontStyle = fontStyle;
            _fontWeight = fontWeight;
            _fontColor = fontColor;
            _fontSize = fontSize;
        }

        public FontFamily FontFamily
        {
            get { return _fontFamily; }
        }

        public FontStyle FontStyle
        {
            get { return _fontStyle; }
        }

        public FontWeight FontWeight
        {
            get { return _fontWeight; }
        }

        public Brush FontColor
        {
            get { return _fontColor; }
        }

        public double FontSize
        {
            get { return _fontSize; }
        }
    }
}
