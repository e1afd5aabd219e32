using System;
using System.Collections.Generic;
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
                // The program's own SMTP sender does the sending; it takes the password decrypted.
                IxnoRel.StateMachine.Mail.Smtp.Send(setup.Host, setup.Port, setup.FromAddress, setup.User, TextEncryption.DecryptText(setup.Password), setup.SSL,
                    String.Join(";", setup.To), setup.Subject, setup.Body, setup.Attachments);
                return true;
            }
            catch (Exception ex)
            {
                Log.WriteLine(Log.Level.Error, ex.Message + ": " + ex.InnerException?.Message);
                return false;
            }
        }
    }
}
