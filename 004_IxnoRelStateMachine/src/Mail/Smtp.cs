/*
 * Sends files as mail attachments over SMTP. SendAttachedScan reads the server, port, credentials,
 * addresses, subject and body from BusinessEngine settings, decrypts the stored password with
 * TextEncryption, and passes everything to Send. Send builds an SmtpClient and a MailMessage, adds
 * recipients and attachments, and sends the message. Any exception raised inside Send is replaced
 * by a new Exception with a fixed message.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Text;
using System.Net.Mail;
using Galretia.Encryption;
using IxnoRel.StateMachine.Properties;

namespace IxnoRel.StateMachine.Mail
{
	public static class Smtp
	{
		/// <summary>
		/// These three properties take their text from Resource.
		/// </summary>
		public static string SendFailedTitle {get { return Resource.FinalScanning_SendEmailFailed_Caption;}}
		public static string SendFailedText {get { return Resource.FinalScanning_SendEmailFailed_Message;}}
		public static string TextInstallMAPIQuestion {get { return Resource.FinalScanning_TextInstallMAPIQuestion;}}

		public static void SendAttachedScan(IEnumerable<string> filesToAttach)
		{
			// int.Parse throws on a non-numeric port setting. That happens before Send is called,
			// so this exception is not wrapped.
			var port = int.Parse(BusinessEngine.Instance.GeneralOperations.PreferenceSettings.Port.Value);
			var userName = BusinessEngine.Instance.GeneralOperations.PreferenceSettings.UserName.Value;
			var password = BusinessEngine.Instance.GeneralOperations.PreferenceSettings.Password.Value;
			var subject = BusinessEngine.Instance.ScanOperations.DestinationSettings.Subject.Value;
			var body = BusinessEngine.Instance.ScanOperations.DestinationSettings.Message.Value;
			var smtpServer = BusinessEngine.Instance.GeneralOperations.PreferenceSettings.SmtpServer.Value;
			var fromAddress = BusinessEngine.Instance.GeneralOperations.PreferenceSettings.FromAddress.Value;
			var toAddress = BusinessEngine.Instance.ScanOperations.DestinationSettings.ToAddress.Value;
			var enableSsl = BusinessEngine.Instance.GeneralOperations.PreferenceSettings.EnableSsl.Value;
			Send(smtpServer, port, fromAddress, userName, TextEncryption.DecryptText(password), enableSsl, toAddress, subject, body, filesToAttach);
		}

		public static void Send(string host, int port, string fromAddress, string userName, string password, bool enableSsl, string toAddress, string subject, string body, IEnumerable<string> filesToAttach = null)
		{
			try
			{
				using (var client = new SmtpClient())
				{
					client.Host = host;
					client.Port = port;
					client.UseDefaultCredentials = false;
					// An empty or null user name sends without credentials, and the password is
					// then ignored.
					client.Credentials = String.IsNullOrEmpty(userName) ? null : new NetworkCredential(userName, password);
					client.EnableSsl = enableSsl;

					using (var mailMessage = new MailMessage())
					{
						// The display name comes from settings here rather than from a parameter,
						// so Send depends on BusinessEngine even when called directly.
						var displayName = BusinessEngine.Instance.GeneralOperations.PreferenceSettings.DisplayName.Value;
						mailMessage.From = String.IsNullOrEmpty(displayName) ? new MailAddress(fromAddress) : new MailAddress(fromAddress, displayName);
						foreach (var to in toAddress.Split(" ;".ToCharArray(), StringSplitOptions.RemoveEmptyEntries))
						{
							mailMessage.To.Add(to);
						}
						mailMessage.Subject = subject;
						mailMessage.SubjectEncoding = Encoding.UTF8;
						mailMessage.Body = body;
						mailMessage.BodyEncoding = Encoding.UTF8;

						// Add files to Attachments
						if (filesToAttach != null)
						{
							foreach (var file in filesToAttach)
							{
								// Each attachment is created from a file path; disposing
								// mailMessage at the end of the using block also disposes its
								// attachments.
								mailMessage.Attachments.Add(new Attachment(file));
							}
						}

						// The framework's client refuses a mail without recipient; Mono's would send it.
						if (mailMessage.To.Count == 0)
						{
							throw new InvalidOperationException("A recipient must be specified.");
						}
						client.Send(mailMessage);
					}				
				}				
			}
			catch (Exception ex)
			{
				// The new exception takes the caught exception's InnerException, not the caught
				// exception itself. For the InvalidOperationException thrown above, that inner
				// value is null.
				throw new Exception("Sending email using smtp failed", ex.InnerException);
			}
		}
	}

}
