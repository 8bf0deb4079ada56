/*
 * Thin static wrappers over the static Split, Match and Replace of Regex, each using the pattern
 * as given with default options.
 */
using System.Text.RegularExpressions;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    public static class StringRegexOperation
    {
        public static string[] RegexSplit(string input, string pattern)
        {
            return Regex.Split(input, pattern);
        }

        /// <summary>
        /// The text of the first match, or null when there is none.
        /// </summary>
        public static string RegexAcquireMatchObject(string input, string pattern)
        {
            Match match = Regex.Match(input, pattern);
            // Checking Success keeps a failed match apart from a match of empty text, whose Value
            // is also an empty string.
            return match.Success ? match.Value : null;
        }

        public static string RegexReplace(string input, string pattern, string replacement)
        {
            return Regex.Replace(input, pattern, replacement);
        }
    }
}
