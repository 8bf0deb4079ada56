using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Net.DalbeTor.SOLLETIX.Datapage.HelperLib;

namespace DBHandler
{
    /// <summary>
    /// Reads RTF documents whose text holds the plain text layout of
    /// ImportDataFromMitutoyoTextFile, one paragraph (\par) a line. Control words and the groups
    /// that hold no text (font table, colour table, style sheet, information, \*) give no text.
    /// For example:
    ///     {\rtf1\ansi{\fonttbl{\f0 Courier New;}}\f0 PartName = BRACKET\par
    ///     SerialNumber = 0046\par
    ///     LOC1 X 10 0.05 -0.05 10.018\par
    ///     }
    /// </summary>
    public class ImportDataFromRTF : ImportDataFromMitutoyoTextFile
    {
        private static readonly string[] GroupsWithoutText = { "\\fonttbl", "\\colortbl", "\\stylesheet", "\\info", "\\*" };

        protected override string FileExtension
        {
            get { return ".rtf"; }
        }

        protected override IEnumerable<string> ReadLines(string fileName)
        {
            List<string> lines = new List<string>();
            StringBuilder line = new StringBuilder();
            int depth = 0;
            int skippedGroupDepth = 0;
            bool groupStarts = false;
            bool afterControlWord = false;
            using (StreamReader reader = new StreamReader(fileName))
            {
                string word;
                while ((word = reader.ReadRTFWord()) != null)
                {
                    if (word[0] == '\\')
                    {
                        if (word == "\\par")
                        {
                            lines.Add(line.ToString());
                            line.Clear();
                        }
                        else if (groupStarts && skippedGroupDepth == 0 && GroupsWithoutText.Contains(word))
                        {
                            skippedGroupDepth = depth;
                        }
                        groupStarts = false;
                        afterControlWord = true;
                        continue;
                    }
                    // A word begins with a brace or is text; the blank that ends a control word is
                    // not text.
                    int start = (afterControlWord && word[0] == ' ') ? 1 : 0;
                    if (word[0] == '{')
                    {
                        depth++;
                        start = 1;
                    }
                    else if (word[0] == '}')
                    {
                        if (depth == skippedGroupDepth)
                        {
                            skippedGroupDepth = 0;
                        }
                        depth--;
                        start = 1;
                    }
                    groupStarts = (word == "{");
                    afterControlWord = false;
                    if (skippedGroupDepth == 0)
                    {
                        line.Append(word, start, word.Length - start);
                    }
                }
            }
            lines.Add(line.ToString());
            return lines;
        }
    }
}
