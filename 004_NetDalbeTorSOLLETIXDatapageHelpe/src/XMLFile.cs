using System.Xml.Linq;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    /// <summary>
    /// Helpers for the XML settings files: elements are found or created, attributes are read with
    /// a default for whatever is missing.
    /// </summary>
    public static class XMLFile
    {
        /// <summary>
        /// Returns the root of the document, created with the given name if the document has none.
        /// </summary>
        public static XElement RetrieveElement(this XDocument doc, string name)
        {
            if (doc.Root == null)
            {
                doc.Add(new XElement(name));
            }
            return doc.Root;
        }

        /// <summary>
        /// Returns the first child of that name, created if missing.
        /// </summary>
        public static XElement RetrieveElement(this XElement parent, string name)
        {
            XElement element = parent.Element(name);
            if (element == null)
            {
                element = new XElement(name);
                parent.Add(element);
            }
            return element;
        }

        public static string ReadAttributeValue(this XElement parent, string child, string attribute, string defaultValue)
        {
            XElement element = parent.Element(child);
            XAttribute attr = (element == null) ? null : element.Attribute(attribute);
            return (attr == null) ? defaultValue : attr.Value;
        }

        public static bool ReadAttributeValueAsBool(this XElement parent, string child, string attribute, bool defaultValue)
        {
            bool value;
            return bool.TryParse(ReadAttributeValue(parent, child, attribute, null), out value) ? value : defaultValue;
        }

        public static int ReadAttributeValueAsInt(this XElement parent, string child, string attribute, int defaultValue)
        {
            int value;
            return int.TryParse(ReadAttributeValue(parent, child, attribute, null), out value) ? value : defaultValue;
        }
    }
}
