using System;
using System.Collections.Generic;
using System.Xml.Linq;
using Net.DalbeTor.SOLLETIX.Datapage.HelperLib;

namespace Net.DalbeTor.SOLLETIX.Datapage
{
    /// <summary>
    /// An outgoing e-mail and the SMTP server that sends it. The attachments are set for each run
    /// and are not saved.
    /// </summary>
    public class EmailSettings
    {
        private string _smtpServer = "127.0.0.1";
        private int _smtpPort = 25;
        private string _emailFrom = string.Empty;
        private string _emailTo = string.Empty;
        private string _emailSubject = string.Empty;
        private string _emailContentHeader = string.Empty;
        private List<string> _attachments = new List<string>();

        /// <summary>
        /// Writes the settings into the EmailSettings child element of the given root.
        /// </summary>
        public void Save(XElement root)
        {
            XElement ele = XMLFile.RetrieveElement(root, "EmailSettings");
            XMLFile.RetrieveElement(ele, "SmtpServer").SetAttributeValue("Value", _smtpServer);
            XMLFile.RetrieveElement(ele, "SmtpPort").SetAttributeValue("Value", _smtpPort.ToString());
            XMLFile.RetrieveElement(ele, "EmailFrom").SetAttributeValue("Value", _emailFrom);
            XMLFile.RetrieveElement(ele, "EmailTo").SetAttributeValue("Value", _emailTo);
            XMLFile.RetrieveElement(ele, "EmailSubject").SetAttributeValue("Value", _emailSubject);
            XMLFile.RetrieveElement(ele, "EmailContentHeader").SetAttributeValue("Value", _emailContentHeader);
        }

        /// <summary>
        /// Reads the settings from the EmailSettings child element of the given root; what is
        /// missing keeps its current value.
        /// </summary>
        public void Load(XElement root)
        {
            XElement ele = XMLFile.RetrieveElement(root, "EmailSettings");
            _smtpServer = XMLFile.ReadAttributeValue(ele, "SmtpServer", "Value", _smtpServer);
            _smtpPort = XMLFile.ReadAttributeValueAsInt(ele, "SmtpPort", "Value", _smtpPort);
            _emailFrom = XMLFile.ReadAttributeValue(ele, "EmailFrom", "Value", _emailFrom);
            _emailTo = XMLFile.ReadAttributeValue(ele, "EmailTo", "Value", _emailTo);
            _emailSubject = XMLFile.ReadAttributeValue(ele, "EmailSubject", "Value", _emailSubject);
            _emailContentHeader = XMLFile.ReadAttributeValue(ele, "EmailContentHeader", "Value", _emailContentHeader);
        }

        public string SmtpServer
        {
            get { return _smtpServer; }
            set { _smtpServer = value; }
        }

        public int SmtpPort
        {
            get { return _smtpPort; }
            set { _smtpPort = value; }
        }

        public string EmailFrom
        {
            get { return _emailFrom; }
            set { _emailFrom = value; }
        }

        /// <summary>
        /// Gets or sets the recipients, separated by ';'.
        /// </summary>
        public string EmailTo
        {
            get { return _emailTo; }
            set { _emailTo = value; }
        }

        public string EmailSubject
        {
            get { return _emailSubject; }
            set { _emailSubject = value; }
        }

        public string EmailContentHeader
        {
            get { return _emailContentHeader; }
            set { _emailContentHeader = value; }
        }

        /// <summary>
        /// Gets the paths of the files sent with this e-mail.
        /// </summary>
        public List<string> Attachments
        {
            get { return _attachments; }
        }
    }
}
