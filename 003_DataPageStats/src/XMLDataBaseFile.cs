/*
 * Writes a statistics XML file whose path GetXMLFileName builds from the local time; StartFile
 * must run before other writes to open the root element, and EndFile finishes it.
 */
using System;
using System.Xml;

namespace DataPageStats
{
    class XMLDataBaseFile : XmlTextWriter
    {
        public XMLDataBaseFile(string i_sFileName) : base(i_sFileName, null)
        {
        }

        public static string GetXMLFileName()
        {
            string sDateTime = System.DateTime.Now.ToString();

            // Slashes and colons in the culture-formatted time would break the path, so each
            // becomes a hyphen.
            char[] separators = new char[] { '/', '\\', '<', '>', ':', '\"', '|' };

            foreach (char ch in separators)
                sDateTime = sDateTime.Replace(ch, '-');

            return GlobalSettings.Current.DirectoryForStatsFiles + "\\PCDMISStats" + sDateTime + ".XML";
        }


        public void StartFile()
        {
            this.Formatting = Formatting.Indented;
            base.WriteStartDocument();

            base.WriteComment("PC-DMIS DataPage+ Data Output File");
            this.WriteStartElement("ExecutionTransaction");

            // Stored as UTC file-time ticks, unlike the local text in the file name.
            string sTime = System.DateTime.Now.ToFileTimeUtc().ToString();
            System.Console.WriteLine("Writing DateCode: " + sTime);
            this.WriteAttributeString("DateTime", sTime);
        }


        public void EndFile()
        {
            // Close also ends any still-open elements.
            this.Close();
        }

    }
}
