// Stand-in for the MailBee.NET mail library (namespace MailBee): the common types the project
// calls. The library is licensed and no licence key is valid here (none may be made), so every
// use of Smtp or Pop3 ends in MailBeeLicenseException. Nothing is written behind that gate.
using System;

namespace MailBee
{
	/// <summary>Base of the mail library's exceptions; the callers catch it and show its message.</summary>
	public class MailBeeException : Exception
	{
		public MailBeeException(string aMessage) : base(aMessage) { }
	}

	/// <summary>Thrown on every use of Smtp or Pop3: the mail component is not licensed.</summary>
	public class MailBeeLicenseException : MailBeeException
	{
		public MailBeeLicenseException()
			: base("The mail component (MailBee.NET) is not licensed: the licence key is not valid, so e-mail cannot be sent or received.") { }
	}

	public enum AuthenticationMethods
	{
		Regular
	}

	public static class Global
	{
		private static int _DefaultTimeout;

		/// <summary>Timeout of mail operations in milliseconds.</summary>
		public static int DefaultTimeout
		{
			get { return _DefaultTimeout; }
			set { _DefaultTimeout = value; }
		}
	}
}

namespace MailBee.ImapMail
{
	// The project names this namespace in a using line and calls nothing in it.
	internal static class ImapMail
	{
	}
}
