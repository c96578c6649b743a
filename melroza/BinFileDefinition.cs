/*
 * Defines the one-byte type codes of BIN records and the Int16 element ids stored in BinFile.
 * BinFileValueType packs a base type into the upper bits, an array flag into bit 3 and a length
 * index into the low three bits, and converts implicitly to and from byte. BinFileElementID adds
 * ids to the codes of its base class, converts implicitly from short and gives the known ids a
 * name in ToString.
 */
using System;
using SelmeVia;

namespace melroza
{
	/// <summary>
	/// Definice datových typu z BIN zaznamu.
	/// Type rozhoduje o vnitrni reprezentaci a tudiz i prostoru dat
	/// </summary>
	
	#region BinFileValueType
	internal struct BinFileValueType
	{
		#region Definice čísetch hodnot na bytový znak + len

		/// <summary>
		/// Base type codes, each an even multiple of 8 (0, 16, ... 160), so bit 3 stays free for
		/// the array flag and bits 0-2 for the length index. Some names share a value: Null and
		/// Bool are 0, False and Short 16, True and Int 32, SetBegin and Long 48, SetEnd and Byte
		/// 64. The added flag and length index then tell the final codes apart.
		/// </summary>
		private enum TypeID
		{
			Null = 0*8,
			Bool = 0*8,
			False = 2*8,
			Short = 2*8,
			True = 4*8,
			Int = 4*8,
			SetBegin = 6*8,
			Long = 6*8,
			SetEnd = 8*8,
			Byte = 8*8,
			UShort = 10*8,
			UInt = 12*8,
			ULong = 14*8,
			Char = 16*8,
			Double = 18*8,
			DateTime = 20*8,
		}

		#endregion

		#region Definice konstant
		
		/// <summary>
		/// Each code is a base type plus an optional ItemArray (8) plus a length index. Examples:
		/// Byte = 64 + 1 = 65, ByteArrayShort = 64 + 8 + 5 = 77, StringShort = 128 + 8 + 5 = 141,
		/// DateTime = 160 + 4 = 164. Null, False, True, SetBegin and SetEnd have index 0, so SetEnd
		/// (64) and Byte (65) differ only in the low bits.
		/// </summary>
		public const byte
			Null				= (byte)BinFileValueType.TypeID.Null,
			False				= (byte)BinFileValueType.TypeID.False,
			True				= (byte)BinFileValueType.TypeID.True,    
			SetBegin			= (byte)BinFileValueType.TypeID.SetBegin,
			SetEnd				= (byte)BinFileValueType.TypeID.SetEnd,    
	
			BoolArrayShort		= (byte)BinFileValueType.TypeID.Bool		+ ItemArray + 5,
			
			Byte				= (byte)BinFileValueType.TypeID.Byte		+ 1,
			ByteArrayShort		= (byte)BinFileValueType.TypeID.Byte		+ ItemArray + 5,
			ByteArrayMedium		= (byte)BinFileValueType.TypeID.Byte		+ ItemArray + 6,
			
			Short				= (byte)BinFileValueType.TypeID.Short		+ 2,
		
			Int					= (byte)BinFileValueType.TypeID.Int		+ 3,

			UInt				= (byte)BinFileValueType.TypeID.UInt		+ 3,
			UIntArrayShort		= (byte)BinFileValueType.TypeID.UInt		+ ItemArray + 5,
			
			ULong				= (byte)BinFileValueType.TypeID.ULong		+ 4,
			ULongArrayShort		= (byte)BinFileValueType.TypeID.ULong		+ ItemArray + 5,
			
			Double				= (byte)BinFileValueType.TypeID.Double	+ 4,
			DoubleArrayShort	= (byte)BinFileValueType.TypeID.Double	+ ItemArray + 5,
			
			DateTime			= (byte)BinFileValueType.TypeID.DateTime	+ 4,      

			String1				= (byte)BinFileValueType.TypeID.Char		+ ItemArray + 2,
			String2				= (byte)BinFileValueType.TypeID.Char		+ ItemArray + 3,
			String4				= (byte)BinFileValueType.TypeID.Char		+ ItemArray + 4,
			StringShort			= (byte)BinFileValueType.TypeID.Char		+ ItemArray + 5,
			StringMedium		= (byte)BinFileValueType.TypeID.Char		+ ItemArray + 6,

			// names used by BinFileElement
			Int16				= Short,
			Int32				= Int,
			UInt32				= UInt,
			UInt64				= ULong,
			ArrayOfBool8l		= BoolArrayShort,
			ArrayOfByte8l		= ByteArrayShort,
			ArrayOfByte16l		= ByteArrayMedium,
			ArrayOfUInt32l		= UIntArrayShort,
			ArrayOfUInt64l		= ULongArrayShort,
			ArrayOfDouble8l		= DoubleArrayShort,
			EncodedDateTime		= DateTime,
			UnicodeString8l		= StringShort,
			UnicodeString16l	= StringMedium,
			Set					= SetBegin,
			EndOfSet			= SetEnd;
		#endregion

		/// <summary>
		/// Values for bit 3: 0 for a single value, 8 for an array. C# lets constants be used above
		/// their declaration.
		/// </summary>
		private const byte ItemSimple	= 0*8,
						   ItemArray	= 1*8;

		/// <summary>
		/// Vrati index velikosti IDL.
		/// </summary>
		public LenID LenID 
		{
			// The low three bits of the code: 77 & 7 = 5 for ByteArrayShort and 65 & 7 = 1 for
			// Byte.
			get 
			{
				return (LenID)(_Value & 7);
			}
		}

		#region Operator
		/// <summary>
		/// Implicitni pretizeni operatoru do byte
		/// </summary>
		/// <param name="aValue">odkud</param>
		/// <returns>co</returns>
		public static implicit operator byte(BinFileValueType aValue)
		{
			return aValue._Value;
		}
		
		/// <summary>
		/// Wraps any byte without a check, so a code read from a file converts directly and an
		/// unknown value is kept as it is.
		/// </summary>
		public static implicit operator BinFileValueType(byte aValue)
		{
			return new BinFileValueType(aValue);
		}

		/// <summary>
		/// Implicitni konstruktor .
		/// </summary>
		/// <param name="aValue">odkud</param>

		private BinFileValueType(byte aValue)
		{
			// Private, so values come from the implicit conversion; a default or parameterless
			// struct holds 0, the Null code.
			_Value = aValue;
		}
		#endregion

		#region Fields

		/// <summary>
		/// The raw code byte, returned unchanged by the implicit conversion to byte.
		/// </summary>
		private byte _Value;

		#endregion

	}
	#endregion

	/// <summary>
	/// Element ids for BinFile, grouped by high byte, for example 0x01xx for the MBus items and
	/// 0x02xx for the Scout items.
	/// </summary>
	[Serializable()]
	public class BinFileElementID : Counter
	{
		#region Constatns

		public const	short MBusAddress				= 0x0100;
		public const	short MBusRawData				= 0x0101;
		public const	short ScoutAddress				= 0x0200;
		public const	short ScoutInput				= 0x0201;
		public const	short ScoutRSSILevel			= 0x0202;
		public const	short ScoutIndex				= 0x0203;
		public const	short ScoutBackwardIndex		= 0x0204;
		public const	short ScoutPulseWeight			= 0x0205;
		public const	short ScoutBackwardValue		= 0x0206;
		public const	short ScoutPulseUnit			= 0x0207;
		public const	short ScoutLoggerIndexes		= 0x0208;
		public const	short ScoutLoggerValues			= 0x0209;
		public const	short ScoutLoggerTimestamp		= 0x020A;
        public const short ScoutLoggerPeriod = 0x020B;
        public const short FlagIdent                    = 0x0300;
		public const	short FlagRawData				= 0x0301;
        public const short RamarRawData                 = 0x0500;
        public const short AlrenoRawData                 = 0x0600;
		public const	short ItronRFMIUVersion			= 0x0700;
		public const	short ItronRFType				= 0x0701;
		public const	short ItronRFSerialNo			= 0x0702;
		public const	short ItronRFPollingGroup		= 0x0703;
		public const	short ItronRFHandheldDateTime	= 0x0704;
		public const	short ItronRFHandheldWeekDay	= 0x0705;
		public const	short ItronRFDailyWakeUpStart	= 0x0706;
		public const	short ItronRFMIUDateTime		= 0x0707;
		public const	short ItronRFMIUWeekDay			= 0x0708;
		public const	short ItronRFDailyWakeUpEND		= 0x0709;

		public const	short ItronRFPulseCount			= 0x0712;
		public const	short ItronRFPulseWeight		= 0x0713;

		public const	short ItronRFFluidMeterType		= 0x0718;
		public const	short ItronRFReadingCount		= 0x0719;
		public const	short ItronRFConfigCount		= 0x0720;
		public const	short ItronRFWakeUp				= 0x0721;
        public const	short ItronRFBatteryCounter		= 0x0722;
		public const	short ItronRFFDRIndex			= 0x0723;

		public const	short ItronRFLeakageThreshold	= 0x0736;
		public const	short ItronRFLeakage			= 0x0737;

		public const	short ItronRFBackflow			= 0x0751;
		public const	short ItronRFBackflowFlags		= 0x0752; 

        public const short AlrenoRFAddress              = 0x0800;
        public const short AlrenoRFRawData              = 0x0801;
        public const short AlrenoRFDataLogger              = 0x0802;
        public const short AlrenoRFIndex              = 0x0803;

		public const	short StoredValueRawData		= 0x0900;
		public const	short StoredValue				= 0x0901;

		public const	short Event						= 0x1000;

		// names the readers use for the counter codes of BinFileElementID
		public const	short MeterType					= DeviceType;
		/// <summary>
		/// Like MeterType above, these alias codes inherited from the base class. TempWarning and
		/// ContinuousFlowAlarm add the codes 0xF0 and 0xF1, below the 0x0100 range.
		/// </summary>
		public const	short ValueUnit					= Unit;
		public const	short HeatEnergy				= Energy;
		public const	short ColdEnergy				= EnergyCooling;
		public const	short Volume_Raw				= VolumeGas;
		public const	short TempWarning				= 0x00F0;
		public const	short ContinuousFlowAlarm		= 0x00F1;
		#endregion

	    #region Operator
		/// <summary>
		/// Lets a short constant be passed wherever a BinFileElementID is expected, for example
		/// BinFile.Add(BinFileElementID.ScoutIndex, value).
		/// </summary>
		public static implicit operator BinFileElementID(short aValue)
		{
			return new BinFileElementID(aValue);
		}
		
		/// <summary>
		/// Protected, so outside subclasses instances come from the implicit conversion; the value
		/// is handed to the base class.
		/// </summary>
		protected BinFileElementID(short aValue)
			: base(aValue)
		{
		}
		#endregion

	    #region public functions

	    /// <summary>
		/// Interni reprezentace dat v BinFile
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Names only the ids listed in this switch. The base-class aliases, the StoredValue
			// ids, the AlrenoRF ids, TempWarning and ContinuousFlowAlarm fall to the default
			// branch and show as Unknown with the decimal code, so 0x0901 shows as "Unknown
			// (2305)".
			switch (_Value)
			{
				case MBusAddress: return "MBusAddress";
				case MBusRawData: return "MBusRawData";
				case ScoutAddress: return "ScoutAddress";
				case ScoutInput: return "ScoutInput";
				case ScoutRSSILevel: return "ScoutRSSILevel";
				case ScoutIndex: return "ScoutIndex";
				case ScoutBackwardIndex: return "ScoutBackwardIndex";
				case ScoutPulseWeight: return "ScoutPulseWeight";
				case ScoutBackwardValue: return "ScoutBackwardValue";
				case ScoutPulseUnit: return "ScoutPulseUnit";
				case ScoutLoggerIndexes: return "ScoutLoggerIndexes";
			    case ScoutLoggerValues: return "ScoutLoggerValues";
			    case ScoutLoggerTimestamp: return "ScoutLoggerTimestamp";
			    case ScoutLoggerPeriod: return "ScoutLoggerPeriod";

                case FlagIdent: return "FlagIdent";
				case FlagRawData: return "FlagRawData";

                case RamarRawData: return "RamarRawData";

                case AlrenoRawData: return "AlrenoRawData";
				case ItronRFMIUVersion: return "ItronRFMIUVersion";
				case ItronRFType: return "ItronRFType";
				case ItronRFSerialNo: return "ItronRFSerialNo";
				case ItronRFPollingGroup: return "ItronRFPollingGroup";
				case ItronRFHandheldDateTime: return "ItronRFHandheldDateTime";
				case ItronRFHandheldWeekDay: return "ItronRFHandheldWeekDay";
				case ItronRFDailyWakeUpStart: return "ItronRFDailyWakeUpStart";
				case ItronRFMIUDateTime: return "ItronRFMIUDateTime";
				case ItronRFMIUWeekDay: return "ItronRFMIUWeekDay";
				case ItronRFDailyWakeUpEND: return "ItronRFDailyWakeUpEND";
				case ItronRFPulseCount: return "ItronRFPulseCount";
				case ItronRFPulseWeight: return "ItronRFPulseWeight";
				case ItronRFFluidMeterType: return "ItronRFFluidMeterType";
				case ItronRFReadingCount: return "ItronRFReadingCount";
				case ItronRFConfigCount: return "ItronRFConfigCount";
				case ItronRFWakeUp: return "ItronRFWakeUp";
                case ItronRFBatteryCounter: return "ItronRFBatteryCounter";
				case ItronRFFDRIndex: return "ItronRFFDRIndex";
				case ItronRFLeakageThreshold: return "ItronRFLeakageThreshold";
				case ItronRFLeakage: return "ItronRFLeakage";
				case ItronRFBackflow: return "ItronRFBackflow";
				case ItronRFBackflowFlags: return "ItronRFBackflowFlags";
				case Event: return "Event";
                default: return "Unknown (" + _Value.ToString() + ")";
			}
		}
		#endregion
	}

}
