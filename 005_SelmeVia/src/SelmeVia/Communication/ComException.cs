using System;
using System.Resources;

#pragma warning disable 1591

namespace SelmeVia.Communication
{
	/// <summary>
	/// Stellt eine Ausnahme dar, die dann erzeugt wird, wenn der Kanal nicht korrekt funktioniert.
	/// </summary>
	public class ComException : Exception
	{
		public enum ComExceptionKind { Unknown, TimeoutWithoutData, TimeoutWithData, CanNotOpenChannel, UserTerminate }

		#region Properties

		/// <summary>
		/// Grund des Fehlers
		/// </summary>
		private ComExceptionKind kind;
		public ComException(string message) : base(message) { kind = ComExceptionKind.Unknown; }
		public ComException(string message, ComExceptionKind kind) : base(message) { this.kind = kind; }


		/// <summary>
		/// Grund des Fehlers
		/// </summary>
		public ComExceptionKind Kind { get { return kind; } }
		public bool TimedOut { get { return (Kind == ComExceptionKind.TimeoutWithData) || (Kind == ComExceptionKind.TimeoutWithoutData); } }

		#endregion
	}

}
