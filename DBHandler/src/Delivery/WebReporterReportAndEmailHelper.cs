/*
 * Builds one tab-separated text report per part that has transactions, using a single database
 * opening for the whole run. Parts are read first, then each part's variables and measured values
 * are loaded. Each report is written as a file in the report folder, and its path is added to the
 * e-mail's attachment list. SendEmail then sends that e-mail over SMTP with all the attachments it
 * has gathered.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Text;
using DBHandler;

namespace Net.DalbeTor.SOLLETIX.Datapage
{
    /// <summary>
    /// Makes the reports from the database and sends the e-mails that carry them.
    /// </summary>
    public static class WebReporterReportAndEmailHelper
    {
        /// <summary>
        /// Saves one plain text report per part that has transactions in the report folder and
        /// attaches each to the given e-mail. Returns the further e-mails to send (none).
        /// </summary>
        public static List<EmailSettings> CreateAndSaveReport(DataPageDataContext db, ReportGenerationSettings reportSettings, EmailSettings emailSettings)
        {
            // Taken once, so every report of this run shows the same creation time and carries the
            // same stamp in its file name.
            DateTime reportTime = DateTime.Now;
            db.Open();
            try
            {
                var parts = new List<Part>();
                // The parts are read into a list and this reader is closed before the per-part
                // queries run, because a SQL Server connection without MARS allows only one open
                // reader at a time.
                using (DbCommand command = db.CreateCommand("SELECT Part_ID, Part_Name FROM Parts WHERE Part_ID IN (SELECT Part_ID FROM Transactions) ORDER BY Part_ID"))
                using (DbDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        parts.Add(new Part() { Part_ID = reader.GetInt32(0), Part_Name = reader.GetString(1) });
                    }
                }
                foreach (Part part in parts)
                {
                    // LoadVariables needs the connection opened above, and it gives the variables
                    // in Variable_ID order, which becomes the row order of the report.
                    db.LoadVariables(part);
                    // Each variable gets a list of measured values, keyed by its ID, so every
                    // report row can be filled from the query below.
                    var values = part.Variables.ToDictionary(v => v.Variable_ID, v => new List<string>());
                    using (DbCommand command = db.CreateCommand("SELECT v.Variable_ID, v.Measured FROM TransactionValues v INNER JOIN Transactions t ON t.Transaction_ID = v.Transaction_ID WHERE t.Part_ID = @p0 ORDER BY t.Transaction_Time, t.Transaction_ID", part.Part_ID))
                    using (DbDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Values arrive in transaction time order; a null measurement becomes
                            // an empty string, so measurements 1.5, null, 2 give the cells "1.5",
                            // "", "2".
                            values[reader.GetInt32(0)].Add(Convert.ToString(DataPageDataContext.ReadDouble(reader, 1)));
                        }
                    }

                    StringBuilder report = new StringBuilder();
                    report.AppendLine("Part: " + part.Part_Name);
                    report.AppendLine("Created: " + reportTime);
                    report.AppendLine("Variable\tAxis\tNominal\tPlus Tol\tMinus Tol\tMeasured");
                    foreach (Variable variable in part.Variables)
                    {
                        // Each row has the five fixed columns followed by one column per
                        // transaction.
                        report.AppendLine(string.Join("\t", new[] { variable.Variable_Name, variable.Variable_Axis, Convert.ToString(variable.Nominal),
                            Convert.ToString(variable.Plus_Tol), Convert.ToString(variable.Minus_Tol) }.Concat(values[variable.Variable_ID])));
                    }
                    // Reading DirectoryForSavingReports creates the folder; the stamp is the
                    // report time as a UTC file time.
                    string fileName = string.Format(@"{0}\{1}({2}).txt", reportSettings.DirectoryForSavingReports, part.Part_Name, reportTime.ToFileTimeUtc());
                    File.WriteAllText(fileName, report.ToString());
                    // The paths are appended to whatever the list already holds.
                    emailSettings.Attachments.Add(fileName);
                }
            }
            finally
            {
                // Runs even when a query or a file write throws.
                db.Connection.Close();
            }
            return new List<EmailSettings>();
        }

        /// <summary>
        /// Sends the e-mail with its attachments over its SMTP server.
        /// </summary>
        public static void SendEmail(EmailSettings email)
        {
            using (MailMessage message = new MailMessage())
            using (SmtpClient client = new SmtpClient(email.SmtpServer, email.SmtpPort))
            {
                message.From = new MailAddress(email.EmailFrom);
                // MailAddressCollection takes a comma-separated list.
                message.To.Add(email.EmailTo.Replace(';', ','));
                message.Subject = email.EmailSubject;
                message.Body = email.EmailContentHeader;
                foreach (string attachment in email.Attachments)
                {
                    // Each attachment is read from its saved path.
                    message.Attachments.Add(new Attachment(attachment));
                }
                client.Send(message);
            }
        }
    }
}
