/*
 * Finds the first character from anyof outside single- or double-quoted spans, which only their
 * opening quote closes; for 'a,b',c and a comma it returns 5, or -1 if none.
 */
using System;
using System.Linq;
namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    public static class StringExtensions
    {
        public static int IndexOfAnyEx(this string text, char[] anyof)
        {
            char? whatquote = null;

            for (int i = 0; i < text.Length; i++)
            {
                if (whatquote == null && anyof.Contains(text[i]))
                    return i;
                else if (whatquote == null && (text[i] == '\'' || text[i] == '\"'))
                    whatquote = text[i];
                else if (whatquote != null && text[i] == whatquote)
                    whatquote = null;
            }
            return -1;
        }
    }
}
