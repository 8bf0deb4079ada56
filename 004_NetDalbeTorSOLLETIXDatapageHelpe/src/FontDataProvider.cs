/*
 * Supplies fixed lists of WPF text settings (font styles, weights, stretches, sizes and family
 * names), cursor names and language tags, such as a property editor could offer as choices. A
 * private factory method builds each list once into a static readonly field when the class is
 * first used, and a public property hands out that same instance on every call. All the static
 * fields are initialized together, so reading any one property, even the font sizes, also
 * enumerates every culture on the machine for the language list.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Globalization;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib 
{
    public static class FontDataProvider
    {
        /// <summary>
        /// Holds all three values FontStyles defines; the array is fixed-size, so adding or
        /// removing through ICollection throws NotSupportedException.
        /// </summary>
        private static ICollection<FontStyle> GetDefaultFontStyles()
        {
            return new FontStyle[]
            {
                FontStyles.Italic,
                FontStyles.Normal,
                FontStyles.Oblique
            };
        }

        private static readonly ICollection<FontStyle> _defaultFontStyles = GetDefaultFontStyles();

        /// <summary>
        /// Text of the XAML null markup extension, appended as the last cursor name so a list can
        /// offer clearing the cursor; as a const it is ready before the cursor list field is
        /// initialized.
        /// </summary>
        public const string NullValueString = "{x:Null}";

        private static readonly ICollection<double> _defaultFontSizes = GetDefaultSizes();

        private static readonly ICollection<FontFamily> _defaultFontFamilys = GetDefaultFontfamily();

        /// <summary>
        /// Sizes rise by 1 from 6 to 12, by 2 from 12 to 24, then jump to 36 and 48, fifteen values
        /// in all.
        /// </summary>
        private static ICollection<double> GetDefaultSizes()
        {
            return new double[]
            {
                6,
                7,
                8,
                9,
                10,
                11,
                12,
                14,
                16,
                18,
                20,
                22,
                24,
                36,
                48
            };
        }

        /// <summary>
        /// Ten weights in list order, not sorted by weight: Thin and ExtraLight come after Medium,
        /// so a caller wanting ascending weights has to sort them, e.g. by
        /// FontWeight.ToOpenTypeWeight().
        /// </summary>
        private static ICollection<FontWeight> GetDefaultFontWeights()
        {
            return new FontWeight[] 
            {  
                FontWeights.Light,
                FontWeights.Normal,
                FontWeights.Medium,
                FontWeights.Thin,
                FontWeights.ExtraLight,
                FontWeights.SemiBold,
                FontWeights.Bold,
                FontWeights.ExtraBold,
                FontWeights.Black,
                FontWeights.ExtraBlack
            };
        }

        private static readonly ICollection<FontWeight> _defaultFontWeights = GetDefaultFontWeights();

        /// <summary>
        /// Families are created by name only, mixing Latin-script and Chinese-character names in no
        /// alphabetical order.
        /// </summary>
        private static ICollection<FontFamily> GetDefaultFontfamily()
        {
            return new FontFamily[]
            {
                new FontFamily("Arial"),
                new FontFamily("Batang"),
                new FontFamily("Calibri"),
                new FontFamily("Candara"),
                new FontFamily("Century"),
                new FontFamily("Cooper"),
                new FontFamily("Dotum"),
                new FontFamily("SimHei"),
                new FontFamily("Times New Roman"),
                new FontFamily("Tahoma"), 
                new FontFamily("SimSun"),
                new FontFamily("LiSu"),
                new FontFamily("NSimSun"),
                new FontFamily("YouYuan"),
                new FontFamily("华文中宋"),
                new FontFamily("华文仿宋"),
                new FontFamily("华文宋体"),
                new FontFamily("华文彩云"),
                new FontFamily("华文新魏"),
                new FontFamily("华文楷体"),
                new FontFamily("华文琥珀"),
                new FontFamily("华文细黑"),
                new FontFamily("华文行楷"),
                new FontFamily("华文隶书"),
                new FontFamily("宋体"),
                new FontFamily("幼圆"),
                new FontFamily("微软雅黑"),
                new FontFamily("新宋体"),
                new FontFamily("方正姚体"),
                new FontFamily("方正舒体"),
                new FontFamily("隶书"),
                new FontFamily("黑体"),
                new FontFamily("Microsoft YaHei"),
                new FontFamily("STSong"),
                new FontFamily("STFangsong"),
                new FontFamily("STKaiti"),
                new FontFamily("STZhongsong"),
            };
        }

        /// <summary>
        /// All nine stretches from narrowest to widest, matching OpenType width values 1 through 9.
        /// </summary>
        private static ICollection<FontStretch> GetDefaultFontStretches()
        {
            return new FontStretch[] 
            {
                FontStretches.UltraCondensed,
                FontStretches.ExtraCondensed,
                FontStretches.Condensed,
                FontStretches.SemiCondensed,
                FontStretches.Normal,
                FontStretches.SemiExpanded,
                FontStretches.Expanded,
                FontStretches.ExtraExpanded,
                FontStretches.UltraExpanded
            };
        }

        private static readonly ICollection<FontStretch> _defaultFontStretches = GetDefaultFontStretches();

        /// <summary>
        /// Names come from Enum.GetNames on CursorType, ordered by the enum's underlying values,
        /// with the null string last; the result is a List, so unlike the array-backed lists it can
        /// be changed by whoever holds it.
        /// </summary>
        private static ICollection<string> GetDefaultCursorNames()
        {
            // Add an extra for null
            var result = new List<string>(Enum.GetNames(typeof(CursorType))) 
                { 
                    NullValueString
                };

            return result;
        }

        private static readonly ICollection<string> _defaultCursorNames = GetDefaultCursorNames();

        /// <summary>
        /// Builds one XmlLanguage per culture .NET knows, in the order CultureInfo.GetCultures
        /// returns them.
        /// </summary>
        private static ICollection<XmlLanguage> GetDefaultLanguages()
        {
            var result = new List<XmlLanguage>();

            foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.AllCultures))
            {
                // Cultures with an empty IETF tag, such as the invariant culture, are skipped so
                // no empty language enters the list.
                if (!string.IsNullOrEmpty(culture.IetfLanguageTag))
                {
                    result.Add(XmlLanguage.GetLanguage(culture.IetfLanguageTag));
                }
            }

            return result;
        }

        private static readonly ICollection<XmlLanguage> _defaultLanguages = GetDefaultLanguages();

        /// <summary>
        /// Each public property returns the shared field itself, not a copy, so changes made
        /// through a mutable list (cursor names, languages) are seen by every later caller.
        /// </summary>
        public static ICollection<FontStyle> DefaultFontStyles
        {
            get
            {
                return _defaultFontStyles;
            }
        }

        public static ICollection<FontWeight> DefaultFontWeights
        {
            get
            {
                return _defaultFontWeights;
            }
        }

        public static ICollection<FontStretch> DefaultFontStretches
        {
            get
            {
                return _defaultFontStretches;
            }
        }

        public static ICollection<string> DefaultCursorNames
        {
            get
            {
                return _defaultCursorNames;
            }
        }

        public static ICollection<XmlLanguage> DefaultLanguages
        {
            get 
            {
                return _defaultLanguages; 
            }
        }

        public static ICollection<double> DefaultFontSizes
        {
            get { return _defaultFontSizes; }
        }

        public static ICollection<FontFamily> DefaultFamilys
        {
            get { return _defaultFontFamilys; }
        }
    }

}
