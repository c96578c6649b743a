// Stand-in for the MailBee.NET mail library (namespace MailBee.SmtpMail): Smtp with the members
// the project calls. No licence key is valid, so constructing Smtp (and every member) throws
// MailBeeLicenseException; no SMTP is written behind that gate.
using System;
using MailBee.Mime;

namespace MailBee.SmtpMail
{
	public class Smtp
	{
		private static string _LicenseKey;

		/// <summary>Licence key of the component; it is kept, never accepted.</summary>
		public static string LicenseKey
		{
			get { return _LicenseKey; }
			set { _LicenseKey = value; }
		}

		public Smtp() { throw new MailBeeLicenseException(); }

		public EmailAddress From { get { throw new MailBeeLicenseException(); } }
		public EmailAddressCollection To { get { throw new MailBeeLicenseException(); } }
		public MailMessage Message { get { throw new MailBeeLicenseException(); } }
		public SmtpServerCollection SmtpServers { get { throw new MailBeeLicenseException(); } }
		public string Subject { get { throw new MailBeeLicenseException(); } set { throw new MailBeeLicenseException(); } }

		public bool Send() { throw new MailBeeLicenseException(); }
	}

	public class SmtpServerCollection
	{
		internal SmtpServerCollection() { }

		public void Add(string aServerName, string aAccountName, string aPassword) { throw new MailBeeLicenseException(); }
	}
}
