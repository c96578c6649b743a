// Stand-in for the MailBee.NET mail library (namespace MailBee.Pop3Mail): Pop3 with the members
// the project calls. No licence key is valid, so constructing Pop3 (and every member) throws
// MailBeeLicenseException; no POP3 is written behind that gate.
using System;
using MailBee.Mime;

namespace MailBee.Pop3Mail
{
	/// <summary>The server answered a command with -ERR.</summary>
	public class MailBeePop3NegativeResponseException : MailBeeException
	{
		public MailBeePop3NegativeResponseException(string aMessage) : base(aMessage) { }
	}

	public class Pop3
	{
		private static string _LicenseKey;

		/// <summary>Licence key of the component; it is kept, never accepted.</summary>
		public static string LicenseKey
		{
			get { return _LicenseKey; }
			set { _LicenseKey = value; }
		}

		public Pop3() { throw new MailBeeLicenseException(); }

		public bool IsConnected { get { throw new MailBeeLicenseException(); } }

		public bool Connect(string aServerName) { throw new MailBeeLicenseException(); }
		public bool Login(string aAccountName, string aPassword) { throw new MailBeeLicenseException(); }
		public bool Login(string aAccountName, string aPassword, AuthenticationMethods aMethods) { throw new MailBeeLicenseException(); }
		public MailMessageCollection DownloadMessageHeaders() { throw new MailBeeLicenseException(); }
		public MailMessage DownloadEntireMessage(int aIndex) { throw new MailBeeLicenseException(); }
		public bool DeleteMessage(int aIndex) { throw new MailBeeLicenseException(); }
		public bool Disconnect() { throw new MailBeeLicenseException(); }
	}
}
