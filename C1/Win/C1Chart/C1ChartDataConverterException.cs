/*
 * Defines an exception whose public ExceptionValue field holds whatever object the thrower passed
 * along with the message.
 */
using System;

using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart
{
	#region Exception
	public class C1ChartDataConverterException : System.Exception
	{
		public object ExceptionValue;
		public C1ChartDataConverterException(string msg, object val)
			: base(msg)
		{
			ExceptionValue = val;
		}
	}
	#endregion Exception
}
