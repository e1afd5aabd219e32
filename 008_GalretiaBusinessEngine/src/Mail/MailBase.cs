/*
 * Holds the recipients, attachments, subject and body of one message for subclasses whose Send
 * implementation delivers it. Each getter returns the live field, so callers can add addresses
 * straight to the returned list. Each setter replaces the whole list or string, and null is not
 * rejected.
 */
using System.Collections.Generic;

namespace Galretia.BusinessEngine.Mail
{
	/// <summary>
	/// Abstract base class for the mail handling.
	/// </summary>
	public abstract class MailBase
	{
		#region private members
		private List<string> mailToList = new List<string>();
		private List<string> mailCcList = new List<string>();
		private List<string> mailBccList = new List<string>();
		private List<string> mailAttachmentList = new List<string>();
		private string mailSubject = "";
		private string mailBody = "";
		#endregion

		#region properties
		public List<string> ToList
		{
			get { return mailToList; }
			set { mailToList = value; }
		}
		public List<string> CcList
		{
			get { return mailCcList; }
			set { mailCcList = value; }
		}
		public List<string> BccList
		{
			get { return mailBccList; }
			set { mailBccList = value; }
		}
		public List<string> AttachmentList
		{
			get { return mailAttachmentList; }
			set { mailAttachmentList = value; }
		}
		public string Subject
		{
			get { return mailSubject; }
			set { mailSubject = value; }
		}
		public string Body
		{
			get { return mailBody; }
			set { mailBody = value; }
		}
		#endregion

		#region public methods
		/// <summary>
		/// Subclasses read the properties above when sending; what a true or false result means is
		/// left to each implementation.
		/// </summary>
		public abstract bool Send();

		#endregion
	}
}
