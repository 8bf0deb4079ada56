/*
 * Reads RTF text from a StreamReader one token or span at a time. ReadRTFWord splits on control
 * characters and whitespace. SeekRTFWord consumes characters until a word has been read, leaving
 * the reader just after it. ReadRTFElement chains two seeks to return the text from one word
 * through another. Every method advances the reader, so each call sees the stream from where the
 * previous one stopped.
 */
using System.IO;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    public static class StreamReaderExtensions
    {
        public static string ReadRTFWord(this StreamReader sr)
        {
            // Null until a character is taken, so a backslash or brace at the start goes into the
            // token, and a later one ends the token without being consumed. Example: for \par
            // hello, the first call returns \par and leaves the space; the next returns " hello",
            // because a space is kept when the token does not start with a backslash.
            string buff = null;
            while (sr.Peek() >= 0)
            {
                if (sr.Peek() == '\\' || sr.Peek() == '{' || sr.Peek() == '}')
                {
                    if (buff != null)
                        break;
                }
                else if ((sr.Peek() == ' ' || sr.Peek() == '\r' || sr.Peek() == '\n'))
                {
                    if (buff != null && buff[0] == '\\')
                        break;
                    else if (sr.Peek() == '\r' || sr.Peek() == '\n')
                    {
                        sr.Read();
                        continue;
                    }
                }
                buff += (char)sr.Read();
            }
            return buff;
        }

        public static bool SeekRTFWord(this StreamReader sr, string word)
        {
            int idx = 0;
            while (idx < word.Length)
            {
                int cc = sr.Read();
                if (cc < 0)
                    break;
                if (cc != word[idx])
                    idx = MatchedAfterMismatch(word, idx, cc);
                else
                    ++idx;
            }

            return idx == word.Length;
        }
        public static bool SeekRTFWord(this StreamReader sr, string word, ref string buff)
        {
            int idx = 0;
            while (idx < word.Length)
            {
                int cc = sr.Read();
                if (cc < 0)
                    break;
                if (cc != word[idx])
                    idx = MatchedAfterMismatch(word, idx, cc);
                else
                    ++idx;
                buff += (char)cc;
            }

            return idx == word.Length;
        }

        /// <summary>
        /// The length of the longest start of word that ends what was just read: its first idx
        /// characters, then cc, which did not match word[idx]. So a partial match is not lost:
        /// reading "ababac" for "abac", the second "b" keeps "ab".
        /// </summary>
        private static int MatchedAfterMismatch(string word, int idx, int cc)
        {
            for (int length = idx; length > 0; length--)
            {
                if (word[length - 1] == cc && string.CompareOrdinal(word, idx - length + 1, word, 0, length - 1) == 0)
                    return length;
            }
            return 0;
        }

        public static string ReadRTFElement(this StreamReader sr, string beginWord, string endWord)
        {
            string buff = null;
            if (SeekRTFWord(sr, beginWord))
            {
                buff = beginWord;
                // If endWord is never found, the reader is left at the end of the stream and null
                // is returned.
                if (!SeekRTFWord(sr, endWord, ref buff))
                    buff = null;
            }
            return buff;
        }
    }
}
