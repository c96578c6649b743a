/*
 * Decodes debug telegrams received over the air and renders the status flag byte they carry.
 * SIRTTelegramDebug reads a debug type and a meter type from fixed offsets in the inherited _Data
 * buffer. From those bytes it lazily builds one DebugData object. SIRTP12 wraps a status byte of
 * bit flags, converts implicitly to and from byte, and turns the set bits into text from a
 * resource table.
 */
using System.Resources;
using System.Text;

namespace SelmeVia.Protocols.AlrenoRF
{
	public class SIRTTelegramDebug : SIRTTelegramFromAir
	{
		/// <summary>
		/// Fixed byte offsets into _Data. The debug payload starts at the meter-type byte.
		/// </summary>
		public const int iDebugType = 14;
		public const int iMeterType = 15;

		private DebugData _DebugData;
		public AlrenoRFDebugType DebugType { get { return (AlrenoRFDebugType)_Data[iDebugType]; } }
		public AlrenoRFMeterType MeterType { get { return (AlrenoRFMeterType)_Data[iMeterType]; } }
		public DebugData DebugData
		{
			get
			{
				// The built object is cached after the first call. When DebugType is nonzero,
				// nothing is built, so the getter returns null and re-checks on every call.
				if (_DebugData == null)
					if ((int)DebugType == 0)
						switch ((AlrenoRFMeterType)_Data[iMeterType])
						{
							case AlrenoRFMeterType.iPordDebugeRegisterPrepaid:
								// The slice runs from offset 15 to the end of the buffer. For
								// example, a 40-byte buffer gives a length of 25.
								_DebugData = new DebugDataeRegister(_Data, iMeterType, _Data.Length - iMeterType);
								break;
							case AlrenoRFMeterType.iPordDebugiPerl:
								_DebugData = new DebugDataiPerl(_Data, iMeterType, _Data.Length - iMeterType);
								break;
							default:
								_DebugData = new DebugData(_Data, iMeterType, _Data.Length - iMeterType);
								break;
						}
				return _DebugData;
			}
		}
		public SIRTTelegramDebug(byte aParam, byte[] aData) : base(aParam, aData) { }
		public SIRTTelegramDebug(byte aParam, byte[] aData, byte[] aEncryptionKey) : base(aParam, aData, aEncryptionKey) { }
	}

	#region Struct SIRTP12
	public struct SIRTP12
	{
		/// <summary>
		/// The text for each flag is fetched by its key name every time a property is read.
		/// </summary>
		private static ResourceManagerEx rm = new ResourceManagerEx("SelmeVia.Protocols.AlrenoRF.SIRTTelegram");

		/// <summary>
		/// Each nonzero value is a single bit, so several flags can be set at once. Response equals
		/// NoError, which is zero.
		/// </summary>
		public const byte NoError          = 0x00;
		public const byte PAMPoolFull      = 0x01;
		public const byte OSBusy           = 0x02;
		public const byte WrongCRC         = 0x04;
		public const byte CmdNotExecuted   = 0x08;
		public const byte CmdUnknown       = 0x10;
		public const byte NoEntry          = 0x20;
		public const byte ByteUnknown      = 0x40;
		public const byte AnyAddressUsed   = 0x80;
		public const byte Response         = NoError;

		public static string rsNoError { get { return rm.GetString("NoError"); } } 
		public static string rsPAMPoolFull { get { return rm.GetString("PAMPoolFull"); } } 
		public static string rsOSBusy { get { return rm.GetString("OSBusy"); } } 
		public static string rsWrongCRC { get { return rm.GetString("WrongCRC"); } } 
		public static string rsCmdNotExecuted { get { return rm.GetString("CmdNotExecuted"); } } 
		public static string rsCmdUnknown { get { return rm.GetString("CmdUnknown"); } } 
		public static string rsNoEntry { get { return rm.GetString("NoEntry"); } } 
		public static string rsByteUnknown { get { return rm.GetString("ByteUnknown"); } } 
		public static string rsAnyAddressUsed { get { return rm.GetString("AnyAddressUsed"); } } 

		private byte _Value;

		private SIRTP12(byte aValue) { _Value = aValue; }
		public static implicit operator byte (SIRTP12 aValue) { return aValue._Value;	}
		public static implicit operator SIRTP12 (byte aValue) { return new SIRTP12(aValue); }
		public override string ToString() { return ToString(_Value); }
		/// <summary>
		/// Appends the text of each set bit from the lowest bit upward, then trims the final ", ".
		/// For example, 0x06 gives the OSBusy and WrongCRC texts, while 0 gives rsNoError.
		/// </summary>
		public static string ToString(byte aValue)
		{
			string lResult = "";
			if ((aValue & PAMPoolFull)                 != 0) lResult += rsPAMPoolFull + ", ";
			if ((aValue & OSBusy)                      != 0) lResult += rsOSBusy + ", ";
			if ((aValue & WrongCRC)                    != 0) lResult += rsWrongCRC + ", ";
			if ((aValue & CmdNotExecuted)              != 0) lResult += rsCmdNotExecuted + ", ";
			if ((aValue & CmdUnknown)                  != 0) lResult += rsCmdUnknown + ", ";
			if ((aValue & NoEntry)                     != 0) lResult += rsNoEntry + ", ";
			if ((aValue & ByteUnknown)                 != 0) lResult += rsByteUnknown + ", ";
			if ((aValue & AnyAddressUsed)              != 0) lResult += rsAnyAddressUsed + ", ";
			if (lResult != "") return lResult.Substring(0, lResult.Length - 2);
			return rsNoError;
		}
	}
	#endregion
}
