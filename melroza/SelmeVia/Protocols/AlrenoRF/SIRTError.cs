using System;
using System.Runtime.InteropServices;
using System.Collections;
using System.Text;

namespace SelmeVia.Protocols.AlrenoRF
{
	/// <summary>
	/// AlrenoRF SIRT DLL Error Codes
	/// </summary>
	public struct SIRTError
	{
		/// <summary>
		/// No Error occured
		/// </summary>
		public const int NO_ERROR = 0;
		/// <summary>
		/// USB Bluetooth Failure
		/// </summary>
		public const int USB_BLUETOOTH_FAILURE = 1;
		/// <summary>
		/// Devicename and Accesscode does not match the one we expect
		/// </summary>
		public const int DEVNAME_ACCCODE_NOMATCH = 2;
		/// <summary>
		/// Buppe or semi-buffer Stack was Empty
		/// </summary>
		public const int BUP_OR_SEMI_STACKEMPTY = 3;
		/// <summary>
		/// Buppe or semi-buffer Stack was Overflown
		/// </summary>
		public const int BUP_OR_SEMI_STACKOVERFLOW = 4;
		/// <summary>
		/// No more Semi Buffer
		/// </summary>
		public const int NOMORE_SEMI_INSTACK = 5;
		/// <summary>
		/// PAM Stack is Full
		/// </summary>
		public const int PAM_STACK_FULL = 6;
		/// <summary>
		/// PAM Stack is Empty
		/// </summary>
		public const int PAM_STACK_EMPTY = 7;
		/// <summary>
		/// CRC Failure has occurred
		/// </summary>
		public const int CRC_FAILURE = 8;
		/// <summary>
		/// Timeout Occured
		/// </summary>
		public const int TIMEOUT = 9;
		/// <summary>
		/// Not Open
		/// </summary>
		public const int NOT_OPEN = 10;
		/// <summary>
		/// Already Open
		/// </summary>
		public const int ALREADY_OPEN = 11;
		/// <summary>
		/// Write Failed
		/// </summary>
		public const int WRITE_FAILED = 12;
		/// <summary>
		/// Read Failed
		/// </summary>
		public const int READ_ERROR = 13;
		/// <summary>
		/// Out of Memory
		/// </summary>
		public const int OUTOFMEMORY = 14;
		/// <summary>
		/// Format Error
		/// </summary>
		public const int SIRT_ERROR_FORMAT = 15;
		/// <summary>
		/// Response is Set, reset first
		/// </summary>
		public const int RESPONSE_BUFFER = 255;
		/// <summary>
		/// Calling SIRT_GetLastError on the internal Ioctl or Write or Read Failed, this is ERROR BASE,
		/// need to AND the output with the NOT of this base
		/// </summary>
		public const int SIRT_GETLASTERROR_BASE = 0x8000;
		/// <summary>
		/// The device does not exist. More informative error message from Win32.
		/// </summary>
		public const int ERROR_DEV_NOT_EXIST = 0x00000037;
		/// <summary>
		/// No answer in time (nothing received)
		/// </summary>
		public const int TimeoutExpired = TIMEOUT;
		/// <summary>
		/// Telegram too short to hold data
		/// </summary>
		public const int EmptyTelegram = SIRT_ERROR_FORMAT;

		private int _Value;

		/// <summary>
		/// FormatMessage API Flags
		/// </summary>
		private const int FORMAT_MESSAGE_IGNORE_INSERTS = 0x00000200;
		/// <summary>
		/// FormatMessage API Flags
		/// </summary>
		private const int FORMAT_MESSAGE_FROM_SYSTEM = 0x00001000;
		/// <summary>
		/// Devices talk to Coredll.dll on Windows CE platform
		/// </summary>
		const string KernelDLL = @"Coredll.dll";
		/// <summary>
		/// Format the Error Message API
		/// </summary>
		[DllImport(KernelDLL, CharSet = CharSet.Auto)]
		private static extern int FormatMessage(
			uint dwFlags,
			IntPtr lpSource,
			int dwMessageId,
			int dwLanguageId,
			StringBuilder lpBuffer,
			int nSize,
			IntPtr Arguments);

		private SIRTError(int aValue)
		{
			_Value = aValue;
		}

		/// <summary>
		/// Get the Error Code as Integer
		/// </summary>
		/// <param name="aValue"></param>
		/// <returns></returns>
		public static implicit operator int(SIRTError aValue)
		{
			return aValue._Value;
		}

		/// <summary>
		/// Set the Error Code
		/// </summary>
		/// <param name="aValue"></param>
		/// <returns></returns>
		public static implicit operator SIRTError(int aValue)
		{
			return new SIRTError(aValue);
		}

		/// <summary>
		/// Convert the Error code to a readable string description.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			switch (_Value)
			{
				case NO_ERROR: return SIRTErrorResources.rsNO_ERROR;
				case USB_BLUETOOTH_FAILURE: return SIRTErrorResources.rsUSB_BLUETOOTH_FAILURE;
				case DEVNAME_ACCCODE_NOMATCH: return SIRTErrorResources.rsDEVNAME_ACCCODE_NOMATCH;
				case BUP_OR_SEMI_STACKEMPTY: return SIRTErrorResources.rsBUP_OR_SEMI_STACKEMPTY;
				case BUP_OR_SEMI_STACKOVERFLOW: return SIRTErrorResources.rsBUP_OR_SEMI_STACKOVERFLOW;
				case NOMORE_SEMI_INSTACK: return SIRTErrorResources.rsNOMORE_SEMI_INSTACK;
				case PAM_STACK_FULL: return SIRTErrorResources.rsPAM_STACK_FULL;
				case PAM_STACK_EMPTY: return SIRTErrorResources.rsPAM_STACK_EMPTY;
				case CRC_FAILURE: return SIRTErrorResources.rsCRC_FAILURE;
				case TIMEOUT: return SIRTErrorResources.rsTIMEOUT;
				case NOT_OPEN: return SIRTErrorResources.rsNOT_OPEN;
				case ALREADY_OPEN: return SIRTErrorResources.rsALREADY_OPEN;
				case WRITE_FAILED: return SIRTErrorResources.rsWRITE_FAILED;
				case READ_ERROR: return SIRTErrorResources.rsREAD_ERROR;
				case OUTOFMEMORY: return SIRTErrorResources.rsOUTOFMEMORY;
				case RESPONSE_BUFFER: return SIRTErrorResources.rsRESPONSE_BUFFER;
				case SIRT_ERROR_FORMAT: return SIRTErrorResources.rsSIRT_ERROR_FORMAT;
	
				default:
	                if ((_Value & SIRT_GETLASTERROR_BASE) != 0)
					{
						// strip the error base bit from the error code
						int e = _Value & ~SIRT_GETLASTERROR_BASE;
	
						// Special case to handle this error, since W32 error message is vague.
						if (e == ERROR_DEV_NOT_EXIST)
						{
							return SIRTErrorResources.rsERROR_DEV_NOT_EXIST + ". " + SIRTErrorResources.rsSirtIsProbablyOff;
						}
	
						// obtain an error message for the given code.
						StringBuilder sbErrMsg = new StringBuilder(FORMAT_MESSAGE_IGNORE_INSERTS);                
	                    if (FormatMessage(FORMAT_MESSAGE_FROM_SYSTEM | FORMAT_MESSAGE_IGNORE_INSERTS, IntPtr.Zero, e, 0, sbErrMsg, sbErrMsg.Capacity, IntPtr.Zero) != 0)
	                    {
	                        return sbErrMsg.ToString().Trim();
	                    }
					}
					return SIRTErrorResources.rsUnknownError + "  (" + _Value.ToString() + ')';
			}
		}

	}
}
