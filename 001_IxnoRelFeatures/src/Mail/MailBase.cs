/*
 * Holds the recipient lists, attachments, subject and body for an outgoing mail, all starting out
 * as empty lists and strings rather than null; each subclass supplies the actual sending in Send,
 * which returns a bool.
 */
using System.Collections.Generic;

namespace IxnoRel.Features.Mail {
	public abstract class MailBase {
		public List<string> ToList { get; set; }
		public List<string> CcList { get; set; }
		public List<string> BccList { get; set; }
		public List<string> AttachmentList { get; set; }
		public string Subject { get; set; }
		public string Body { get; set; }

		public MailBase() {
			ToList = new List<string>();
			CcList = new List<string>();
			BccList = new List<string>();
			AttachmentList = new List<string>();
			Subject = "";
			Body = "";
		}

		public abstract bool Send();
	}
}
