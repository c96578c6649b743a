/*
 * Exception that carries either a SIRTError code, whose enum name becomes the message, or a
 * SIRTP12 object, whose ToString becomes the message.
 */
namespace SelmeVia.Protocols.AlrenoRF
{
	using System;
	
	public class SIRTException : Exception
	{
		private SIRTError	_ErrorCode;
		private SIRTP12		_P12;

		public SIRTError ErrorCode
		{
			get { return _ErrorCode; }
		}

		public SIRTP12 P12
		{
			get { return _P12; }
		}

		public SIRTException(int aErrorCode) : base(((SIRTError)aErrorCode).ToString())
		{
			_ErrorCode = (SIRTError)aErrorCode ;
		}

		public SIRTException(SIRTP12 aP12) : base(aP12.ToString())
		{
			_P12 = aP12;
		}
	}
}
