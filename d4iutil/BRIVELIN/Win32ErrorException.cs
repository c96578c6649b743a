using System;

namespace BRIVELIN
{
	/// <summary>
	/// If an platform invoke call fails, an Win32ErrorException will be raised with the fault code
	/// and an appropriate error message
	/// </summary>
	public class Win32ErrorException : Exception
	{
		#region Attributes
		protected int		_ErrorCode;
		protected string	_Message;

		public int ErrorCode
		{
			get	{return _ErrorCode;}
		}

		public override string Message
		{
			get{return _Message;}
		}
		#endregion

		#region Construktoren
		public Win32ErrorException() : base()
		{
			_ErrorCode = Win32Error.GetLastError();
			_Message = Win32Error.GetLastErrorMessage(_ErrorCode);
		}
		#endregion
	}
}
