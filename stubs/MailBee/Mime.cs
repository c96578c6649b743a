// Stand-in for the MailBee.NET mail library (namespace MailBee.Mime): the message, address and
// attachment types the project calls. Their objects come only from Smtp and Pop3, which are not
// licensed (see SmtpMail.cs, Pop3Mail.cs), so no instance can be had: every member throws
// MailBeeLicenseException and nothing is written behind that gate.
using System;
using System.Collections;

namespace MailBee.Mime
{
	public class MailMessage
	{
		internal MailMessage() { }

		public int IndexOnServer { get { throw new MailBeeLicenseException(); } }
		public string Subject { get { throw new MailBeeLicenseException(); } }
		public EmailAddress From { get { throw new MailBeeLicenseException(); } }
		public DateTime DateReceived { get { throw new MailBeeLicenseException(); } }
		public bool HasAttachments { get { throw new MailBeeLicenseException(); } }
		public AttachmentCollection Attachments { get { throw new MailBeeLicenseException(); } }
	}

	public class MailMessageCollection : IEnumerable
	{
		internal MailMessageCollection() { }

		public int Count { get { throw new MailBeeLicenseException(); } }
		public MailMessage this[int aIndex] { get { throw new MailBeeLicenseException(); } }
		public void Add(MailMessage aMessage) { throw new MailBeeLicenseException(); }
		public void RemoveAt(int aIndex) { throw new MailBeeLicenseException(); }
		public IEnumerator GetEnumerator() { throw new MailBeeLicenseException(); }
	}

	public class EmailAddress
	{
		internal EmailAddress() { }

		public string AsString { get { throw new MailBeeLicenseException(); } set { throw new MailBeeLicenseException(); } }
		public override string ToString() { throw new MailBeeLicenseException(); }
	}

	public class EmailAddressCollection
	{
		internal EmailAddressCollection() { }

		public void Add(string aEmail) { throw new MailBeeLicenseException(); }
	}

	public class Attachment
	{
		internal Attachment() { }

		public string Filename { get { throw new MailBeeLicenseException(); } }
		public bool Save(string aFilename, bool aOverwrite) { throw new MailBeeLicenseException(); }
	}

	public class AttachmentCollection : IEnumerable
	{
		internal AttachmentCollection() { }

		public int Count { get { throw new MailBeeLicenseException(); } }
		public Attachment this[int aIndex] { get { throw new MailBeeLicenseException(); } }
		public bool Add(string aFilename, string aTargetFilename) { throw new MailBeeLicenseException(); }
		public IEnumerator GetEnumerator() { throw new MailBeeLicenseException(); }
	}
}
