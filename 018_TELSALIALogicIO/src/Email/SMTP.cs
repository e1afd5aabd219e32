using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;
using System.Text;
using Galretia.Encryption;
using GalretiaLog;

namespace TELSALIA.Logic.IO.Email
{
    /// <summary>
    /// Sends a mail with attachments to an SMTP server, with the account of the e-mail settings.
    /// </summary>
    public static class SMTP
    {
        public class Setup
        {
            public string Host { get; set; }
            public int Port { get; set; }
            public string User { get; set; }
            /// <summary>The password as the settings store it, encrypted.</summary>
            public string Password { get; set; }
            public bool SSL { get; set; }
            public string FromAddress { get; set; }
            public string FromName { get; set; }
            /// <summary>Each entry may hold several addresses separated by ';' or blanks.</summary>
            public List<string> To { get; set; }
            public string Subject { get; set; }
            public string Body { get; set; }
            public List<string> Attachments { get; set; }
        }

        /// <summary>
        /// Returns false when the mail could not be sent; the reason is logged.
        /// </summary>
        public static bool Send(Setup setup)
        {
            try
            {
                using (var client = new SmtpClient(setup.Host, setup.Port))
                using (var message = new MailMessage())
                {
                    client.UseDefaultCredentials = false;
                    // An empty user name means anonymous sending.
                    if (!String.IsNullOrEmpty(setup.User))
                        client.Credentials = new NetworkCredential(setup.User, TextEncryption.DecryptText(setup.Password));
                    client.EnableSsl = setup.SSL;

                    message.From = String.IsNullOrEmpty(setup.FromName) ? new MailAddress(setup.FromAddress) : new MailAddress(setup.FromAddress, setup.FromName);
                    foreach (var to in setup.To)
                        foreach (var address in to.Split(" ;".ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
                            message.To.Add(address);
                    message.Subject = setup.Subject;
                    message.SubjectEncoding = Encoding.UTF8;
                    message.Body = setup.Body;
                    message.BodyEncoding = Encoding.UTF8;
                    if (setup.Attachments != null)
                        foreach (var file in setup.Attachments)
                            message.Attachments.Add(new Attachment(file));

                    client.Send(message);
                }
                return true;
            }
            catch (Exception ex)
            {
                Log.WriteLine(Log.Level.Error, "Sending email using smtp failed: " + ex.Message);
                return false;
            }
        }
    }
}
