/*
 * Exception carrying a ScoutExceptionKind; the second constructor formats aMessage with aParam
 * through string.Format, so aMessage supplies a {0} placeholder.
 */
using System;

namespace SelmeVia.Protocols.Scout
{
	public class ScoutException : Exception
	{
		public ScoutExceptionKind Kind;

		public ScoutException(ScoutExceptionKind aKind, string aMessage)
			:
			base(aMessage)
		{
			Kind = aKind;
		}

		public ScoutException(ScoutExceptionKind aKind, string aMessage, object aParam)
			:
			base(string.Format(aMessage, aParam))
		{
			Kind = aKind;
		}
	}
}
