/*
 * Builds request frames for the Scout radio module. Each class writes its parameters into the
 * ScoutRequest byte buffer starting at OFFSET_DIAG_BUF and passes a command and data length to the
 * base constructor. The small structs wrap the byte or ushort codes these requests carry, convert
 * implicitly to and from the raw number, and give a readable name through ToString.
 * ScoutRequestWriteRadioParam also keeps its parameter value as an object. Its ParamNO and Value
 * setters call Invalidate, and its Validate override re-encodes that value and resizes the data
 * length to suit the parameter number.
 */
using System;

using SelmeVia;
using SelmeVia.Protocols.Scout;

namespace SelmeVia.Protocols.Scout
{
	public class ScoutRequestWriteRadioParam : ScoutRequest
	{
		/// <summary>
		/// The parameter number is the first data byte, and the encoded value starts right after
		/// it.
		/// </summary>
		protected const int OFFSET_PARAM_NO = OFFSET_DIAG_BUF;
		protected const int OFFSET_VALUE = OFFSET_DIAG_BUF + 1;

		/// <summary>
		/// Holds the typed value (byte, int, bool, ScoutAddress or ScoutRoute) that Validate turns
		/// into bytes. The buffer alone doesn't record which type was given.
		/// </summary>
		protected object _Value;

		public ScoutRadioParamNO ParamNO
		{
			get { return (ScoutRadioParamNO) _ByteBuffer[OFFSET_PARAM_NO]; }
			set
			{
				_ByteBuffer[OFFSET_PARAM_NO] = value;
				// A new parameter number can change both the value's encoding and the data length,
				// hence Invalidate.
				Invalidate();
			}
		}

		public Object Value
		{
			get { return _Value; }
			set
			{
				_Value = value;
				Invalidate();
			}
		}

		/// <summary>
		/// The constructors compute the length as 7 plus one byte for the parameter number plus the
		/// value bytes. For example, 1 + 8 here is 7 plus the parameter byte and one value byte.
		/// </summary>
		public ScoutRequestWriteRadioParam(ScoutRadioParamNO aParamNO, byte aValue)
			: base(CMD.REQ_WRITE_RADIO_PARAM, 1 + 8)
		{
			_Value = aValue;
			_ByteBuffer[OFFSET_PARAM_NO] = aParamNO;
			_ByteBuffer[OFFSET_VALUE] = aValue;
			base.Validate();
		}

		public ScoutRequestWriteRadioParam(ScoutRadioParamNO aParamNO, int aValue)
			: base(CMD.REQ_WRITE_RADIO_PARAM, 1 + (aParamNO == ScoutRadioParamNO.WAKEUP_LENGTH ? 9 : 8))
		{
			_Value = aValue;
			_ByteBuffer[OFFSET_PARAM_NO] = aParamNO;
			if (aParamNO == ScoutRadioParamNO.WAKEUP_LENGTH)
			{
				// Wakeup length is capped at 10000 and written as two bytes, low byte first. For
				// example, 3000 (0x0BB8) is stored as 0xB8 and then 0x0B.
				if (aValue > 10000) { aValue = 10000; }
				_ByteBuffer[OFFSET_VALUE]     = (byte) ((aValue >> 0) & 0xFF);
				_ByteBuffer[OFFSET_VALUE + 1] = (byte) ((aValue >> 8) & 0xFF);
			}
			else
			{
				// Any other parameter keeps only the low byte of the int, so 300 (0x12C) is stored
				// as 44 (0x2C).
				_ByteBuffer[OFFSET_VALUE] = (byte) aValue;
			}
			base.Validate();
		}

		public ScoutRequestWriteRadioParam(ScoutRadioParamNO aParamNO, ScoutAddress aValue)
			: base(CMD.REQ_WRITE_RADIO_PARAM, 1 + 6 + 7)
		{
			_Value = aValue;
			_ByteBuffer[OFFSET_PARAM_NO] = aParamNO;
			byte[] aAddress = aValue.Value;
			for(int i = 0; i < 6; i++)
			{
				_ByteBuffer[OFFSET_VALUE + i] = aAddress[i];
			}
			base.Validate();
		}

		public ScoutRequestWriteRadioParam(ScoutRadioParamNO aParamNO, ScoutRoute aValue)
			: base(CMD.REQ_WRITE_RADIO_PARAM, 1 + 6 * aValue.Count + 8)
		{
			_Value = aValue;
			_ByteBuffer[OFFSET_PARAM_NO] = aParamNO;
			byte[] aRoute = aValue.Value;
			for(int i = 0; i < aRoute.Length; i++)
			{
				_ByteBuffer[OFFSET_VALUE + i] = aRoute[i];
			}
			base.Validate();
		}

		/// <summary>
		/// Accepts any value type but writes only the command and parameter number. The value bytes
		/// and length are left for Validate to produce from _Value.
		/// </summary>
		public ScoutRequestWriteRadioParam(ScoutRadioParamNO aParamNO, Object aValue)
			: base()
		{
			_Value = aValue;
			_ByteBuffer[OFFSET_DIAG_BUF - 1] = CMD.REQ_WRITE_RADIO_PARAM;
			_ByteBuffer[OFFSET_PARAM_NO] = aParamNO;
		}

		protected override void Validate()
		{
			// A first buffer byte of 0xFF makes Validate return at once, skipping the base
			// validation too.
			if (_ByteBuffer[0] == 0xFF) { return; }
			byte aParamNO = _ByteBuffer[OFFSET_PARAM_NO];
			// Starts as the value size: 1 for plain byte parameters, 2 for WAKEUP_LENGTH, 6 for
			// RADIO_ADDRESS, and 1 + 6 per address for routes. The increment below adds the
			// parameter byte, so a three-address route gives 19, then 20.
			byte aNewDataLength = 1;
			switch(aParamNO)
			{
				case ScoutRadioParamNO.WAKEUP_LENGTH: // 2
					aNewDataLength = 1 + 1;
					break;
				case ScoutRadioParamNO.RADIO_ADDRESS: // 5
					aNewDataLength = 6;
					break;
				case ScoutRadioParamNO.RELAY_ROUTE: // 7
				case ScoutRadioParamNO.POLLING_ROUTE: // 8
					ScoutRoute aValue = (ScoutRoute) _Value;
					if (aValue != null)
					{
						aNewDataLength = (byte) (1 + aValue.Count * 6);
					}
					break;
			}
			aNewDataLength++;
			// After a length change, the command byte and parameter number are written again
			// before the value is encoded.
			if (DataLength != aNewDataLength)
			{
				DataLength = aNewDataLength;
				_ByteBuffer[OFFSET_DIAG_BUF - 1] = CMD.REQ_WRITE_RADIO_PARAM;
				_ByteBuffer[OFFSET_PARAM_NO] = aParamNO;
			}
			switch(aParamNO)
			{
				case ScoutRadioParamNO.WAKEUP_LENGTH: // Wakeup length in ms (2 bytes, LSB first)
					// Accepts the byte or int stored in _Value and applies the same 10000 cap as
					// the int constructor. A negative int, or one above 65535, makes
					// Convert.ToUInt16 throw OverflowException.
					ushort aMS = Convert.ToUInt16(_Value);
					if (aMS > 10000) { aMS = 10000; }
					_ByteBuffer[OFFSET_VALUE]     = (byte) ((aMS >> 0) & 0xFF);
					_ByteBuffer[OFFSET_VALUE + 1] = (byte) ((aMS >> 8) & 0xFF);
					break;
				case ScoutRadioParamNO.RADIO_ADDRESS: // Own radio address of the node (6 bytes)
					byte[] aAddress = ((ScoutAddress)_Value).Value;
					for(int i = 0; i < 6; i++)
					{
						_ByteBuffer[OFFSET_VALUE + i] = aAddress[i];
					}
					break;
				case ScoutRadioParamNO.RELAY_ROUTE: // Relay route (1 byte, n addresses of 6 bytes), see radio address
				case ScoutRadioParamNO.POLLING_ROUTE: // Polling route (1 byte, n addresses of 6 bytes) see radio address
					byte[] aRoute = ((ScoutRoute)_Value).Value;
					for(int i = 0; i < aRoute.Length; i++)
					{
						_ByteBuffer[OFFSET_VALUE + i] = aRoute[i];
					}
					break;
				case ScoutRadioParamNO.RADIO_ACKNOWLEDGE: // Radio reception acknowledge (1 byte, 0 = no, 1 = yes)
				case ScoutRadioParamNO.RELAY_ROUTE_STATUS: // Relay route enabled (1 byte, 0 = no, 1 = yes)
				case ScoutRadioParamNO.SWITCH_MODE_STATUS: // 1 byte, 0 = no, 1 = yes
					// Convert.ToBoolean maps any non-zero number to true, so these flags are
					// always written as exactly 1 or 0.
					_ByteBuffer[OFFSET_VALUE] = Convert.ToBoolean(_Value) ? (byte) 1 : (byte) 0;
					break;
				default:
					// Every other parameter is a single byte. Convert.ToByte throws
					// OverflowException for an int outside 0 to 255.
					_ByteBuffer[OFFSET_VALUE] = Convert.ToByte(_Value);
					break;
			}
			base.Validate();
		}
	}

  /// <summary>
  /// Wraps a parameter number byte. The constants are plain bytes, and the two implicit conversions
  /// let a ScoutRadioParamNO and a byte be used interchangeably in assignments and switches.
  /// </summary>
  public struct ScoutRadioParamNO
  {
    public const byte AWAKENING_PERIOD = 0;
    public const byte WAKEUP_TYPE = 1;
    public const byte WAKEUP_LENGTH = 2;
    public const byte WAVECARD_POLLING_GROUP = 3;
    public const byte RADIO_ACKNOWLEDGE = 4; // 1 byte, 0 = no, 1 = yes
    public const byte RADIO_ADDRESS = 5;
    public const byte RELAY_ROUTE_STATUS = 6; // 1 byte, 0 = no, 1 = yes
    public const byte RELAY_ROUTE = 7;
    public const byte POLLING_ROUTE = 8;
    public const byte GROUP_NUMBER = 9;
    public const byte POLLING_TIME = 10;
    public const byte RADIO_USER_TIMEOUT = 12;
    public const byte EXCHANGE_STATUS = 14;
    public const byte SWITCH_MODE_STATUS = 16;
    public const byte WAVECARD_MULTICAST_GROUP = 22;
    public const byte BCST_RECEPTION_TIMEOUT = 23;
    public const byte None = 0xFF; // = UNKNOWN

    private byte _Value;
    /// <summary>
    /// Indexed by parameter number, with empty strings at numbers that have no constant. ToString
    /// and FromString both rely on the index equalling the value.
    /// </summary>
    private static string[] _Names = new string[] {
      "AWAKENING_PERIOD", "WAKEUP_TYPE", "WAKEUP_LENGTH", "WAVECARD_POLLING_GROUP", "RADIO_ACKNOWLEDGE",
      "RADIO_ADDRESS", "RELAY_ROUTE_STATUS", "RELAY_ROUTE", "POLLING_ROUTE", "GROUP_NUMBER",
      "POLLING_TIME", "", "RADIO_USER_TIMEOUT", "", "EXCHANGE_STATUS",
      "", "SWITCH_MODE_STATUS", "", "", "", "", "",
      "WAVECARD_MULTICAST_GROUP", "BCST_RECEPTION_TIMEOUT"
    };

    public override string ToString()
    {
      // Numbers up to 23 map to their slot in _Names, which is empty for gaps such as 11. Larger
      // numbers print in decimal.
      if (_Value <= BCST_RECEPTION_TIMEOUT) { return _Names[_Value]; }
      return _Value.ToString();
    }

    public static byte FromString(string aValue)
    {
      for(int i = 0; i < _Names.Length; i++)
      {
        // Names match regardless of case, and None (0xFF) is returned when no name matches.
        if (String.Compare(aValue, _Names[i], true) == 0) { return (byte) i; }
      }
      return None;
    }

    public static implicit operator byte(ScoutRadioParamNO aValue) { return aValue._Value; }

    public static implicit operator ScoutRadioParamNO(byte aValue) { return new ScoutRadioParamNO(aValue); }

    private ScoutRadioParamNO(byte aValue) { _Value = aValue; }
  }

	public class ScoutRequestChangeUARTBdRate : ScoutRequest
	{
		public ScoutRequestChangeUARTBdRate(ScoutUARTBdRate aRateCode)
			: base(CMD.REQ_CHANGE_UART_BDRATE, 1 + 7)
		{
			// The single data byte is the ScoutUARTBdRate code, so Bd38400 sends 2.
			_ByteBuffer[OFFSET_DIAG_BUF] = aRateCode;
		}
	}

  public struct ScoutUARTBdRate
  {
    public const byte Bd9600 = 0;
    public const byte Bd19200 = 1;
    public const byte Bd38400 = 2;
    public const byte Bd57600 = 3;
    public const byte Bd115200 = 4;

    private byte _Value;
    public override string ToString()
    {
      switch(_Value)
      {
        case Bd9600: return "9 600 baud";
        case Bd19200: return "19 200 baud";
        case Bd38400: return "38 400 baud";
        case Bd57600: return "57 600 baud";
        case Bd115200: return "115 200 baud";
      }
      // Unrecognised codes print with their number, so 7 gives "Unknown (7)".
      return "Unknown (" + _Value.ToString() + ")";
    }
    public static implicit operator byte(ScoutUARTBdRate aValue) { return aValue._Value; }

    public static implicit operator ScoutUARTBdRate(byte aValue) { return new ScoutUARTBdRate(aValue); }

    private ScoutUARTBdRate(byte aValue) { _Value = aValue; }
  }

  public class ScoutRequestChangeTxPower : ScoutRequest
  {
    public ScoutRequestChangeTxPower(ScoutTxPower aPowerCode)
      : base(CMD.REQ_CHANGE_TX_POWER, 1 + 7)
    {
      _ByteBuffer[OFFSET_DIAG_BUF] = aPowerCode;
    }
  }

  public struct ScoutTxPower
  {
    public const byte MinValue = 0;
    public const byte dBmMinus16 = 0;
    public const byte dBmMinus4 = 1;
    public const byte dBm0_3 = 2;
    public const byte dBm2_1 = 3;
    public const byte dBm3_3 = 4;
    public const byte dBm5_5 = 5;
    public const byte dBm7_9 = 6;
    public const byte dBm9_7 = 7;
    public const byte dBm11 = 8;
    public const byte dBm12 = 9;
    public const byte dBm14 = 10;
    public const byte MaxValue = 10;

    private byte _Value;

    public override string ToString()
    {
      if (_Value >= MinValue && _Value <= MaxValue)
      {
        // Codes 0 to 10 index _Vals, whose text uses a decimal comma. Code 3 prints "2,1 dBm", and
        // 11 prints "Unknown (11)".
        return _Vals[_Value] + " dBm";
      }
      return "Unknown (" + _Value.ToString() + ")";
    }
    public static implicit operator byte(ScoutTxPower aValue) { return aValue._Value; }

    public static implicit operator ScoutTxPower(byte aValue) { return new ScoutTxPower(aValue); }

    private ScoutTxPower(byte aValue) { _Value = aValue; }

    /// <summary>
    /// Must keep one entry per code from MinValue to MaxValue, in code order.
    /// </summary>
    private static string[] _Vals = new string[] { "-16", "-4", "-0,3", "2,1", "3,3", "5,5", "7,9", "9,7", "11", "12", "14" };
  }

	public class ScoutRequestWriteAutocorrState : ScoutRequest
	{
		public ScoutRequestWriteAutocorrState(bool aDeactivate)
			: base(CMD.REQ_WRITE_AUTOCORR_STATE, 1 + 7)
		{
			// Sends 1 to deactivate and 0 otherwise.
			_ByteBuffer[OFFSET_DIAG_BUF] = aDeactivate ? (byte) 1 : (byte) 0;
		}
	}

	// ReadRadioParam - E2 E2 94 19 00 50 05 00 (Readout radio address)
	public class ScoutRequestReadRadioParam : ScoutRequest
	{
		/// <summary>
		/// Unlike the write request, the parameter number lives only in the buffer. The setter
		/// calls Invalidate after changing it.
		/// </summary>
		public byte ParamNO
		{
			get { return _ByteBuffer[OFFSET_DIAG_BUF]; }
			set
			{
				_ByteBuffer[OFFSET_DIAG_BUF] = value;
				Invalidate();
			}
		}

		public ScoutRequestReadRadioParam(byte aParamNO)
			: base(CMD.REQ_READ_RADIO_PARAM, 1 + 7)
		{
			_ByteBuffer[OFFSET_DIAG_BUF] = aParamNO;
		}
	}

	public class ScoutRequestReadTxPower : ScoutRequest
	{
		/// <summary>
		/// Requests without data pass a length of 7.
		/// </summary>
		public ScoutRequestReadTxPower()
			: base(CMD.REQ_READ_TX_POWER, 7)
		{
		}
	}

	public class ScoutRequestReadAutocorrState : ScoutRequest
	{
		public ScoutRequestReadAutocorrState()
			: base(CMD.REQ_READ_AUTOCORR_STATE, 7)
		{
		}
	}

	public class ScoutRequestSelectChannel : ScoutRequest
	{
		public ScoutRequestSelectChannel(byte aChannelNO)
			: base(CMD.REQ_SELECT_CHANNEL, 1 + 7)
		{
			_ByteBuffer[OFFSET_DIAG_BUF] = aChannelNO;
		}
	}

	public class ScoutRequestReadChannel : ScoutRequest
	{
		public ScoutRequestReadChannel()
			: base(CMD.REQ_READ_CHANNEL, 7)
		{
		}
	}

	// SelectPhyconfig - E2 E2 9D 24 00 64 05 00 B0 A1  Select 433/M-band
	public class ScoutRequestSelectPhyconfig : ScoutRequest
	{
		public ScoutRequestSelectPhyconfig(ScoutTransmissionMode aMode)
			: base(CMD.REQ_SELECT_PHYCONFIG, 2 + 7)
		{
			// The mode is written high byte first, so F868_9600Baud (0x00A3) gives 0x00 and then
			// 0xA3.
			ushort aModeValue = aMode;
			_ByteBuffer[OFFSET_DIAG_BUF    ] = (byte) (aModeValue >> 8);
			_ByteBuffer[OFFSET_DIAG_BUF + 1] = (byte) (aModeValue &  0xFF);
		}
	}

  public struct ScoutTransmissionMode
  {
    public const ushort F433_9600Baud = 0xA1;
    public const ushort F868_4800Baud = 0x12; // 18 dec
    public const ushort F868_4800BaudAlarmBand = 0x94; // 148 dec
    public const ushort F868_9600BaudChannelSelection = 0xA2;
    public const ushort F868_9600Baud = 0xA3;
    public const ushort F868_19200Baud = 0xB3;
    public const ushort F869_500mWBand = 0xB6;
    public const ushort F915_19200Baud = 0xB9;

    private ushort _Value;
    public override string ToString()
    {
      switch(_Value)
      {
        case F433_9600Baud: return "433 MHz frequency hopping 9600 baud";
        case F868_4800Baud: return "868 MHz single channel 4800 baud";
        case F868_4800BaudAlarmBand: return "868 MHz single channel 4800 baud Alarm Band";
        case F868_9600BaudChannelSelection: return "868MHz single channel 9600 baud with channel selection";
        case F868_9600Baud: return "868 MHz frequency hopping 9600 baud";
        case F868_19200Baud: return "868 MHz frequency hopping 19200 baud";
        case F869_500mWBand: return "869MHz 500mW Band";
        case F915_19200Baud: return "915 MHz frequency hopping 19200 baud";
      }
      // Codes without a constant print as "Unknown", with no number.
      return "Unknown";
    }

    private ScoutTransmissionMode(ushort aValue) { _Value = aValue; }

    public static implicit operator ushort(ScoutTransmissionMode aValue) { return aValue._Value; }

    public static implicit operator ScoutTransmissionMode(ushort aValue) { return new ScoutTransmissionMode(aValue); }
  }

	public class ScoutRequestReadPhyconfig : ScoutRequest
	{
		public ScoutRequestReadPhyconfig()
			: base(CMD.REQ_READ_PHYCONFIG, 7)
		{
		}
	}

	/* Hex command for 38400 baud:
		 E2 E2 9B 25 01 68 57 4F 52 52 6C 9B 20 B0 AD 19 00 64 28
		 E2 E2 9B 25 01 69 88 46 E7 76 72 BD FF B0 95 19 00 C0 09
		 E2 E2 9B 25 01 6A 26 06 04 88 81 99 FF B0 64 19 00 B0 A4
		 E2 E2 9B 25 02 6C F8 7B 24 F9 14 7F 10 00 00 19 00 74 3F
		 E2 E2 9B 25 02 6D E5 EB 01 3B 86 C5 10 00 00 19 00 48 6C
		 E2 E2 9B 25 02 6E 55 A5 04 48 49 85 10 00 00 19 00 C4 44
	*/
	public class ScoutRequestReadRemoteRSSI : ScoutRequestWithAddress
	{
		/// <summary>
		/// The length adds six bytes for the address to 7.
		/// </summary>
		public ScoutRequestReadRemoteRSSI(ScoutAddress aAddress)
			: base(CMD.REQ_READ_REMOTE_RSSI, aAddress, 6 + 7)
		{
		}
	}

  // ReadLocalRSSI - E2 E2 23 26 00 6A A2 B7 51 38 C6 A6 FF B0 9A 19 00 B0 A8
  public class ScoutRequestReadLocalRSSI : ScoutRequestWithAddress
  {
    public ScoutRequestReadLocalRSSI(ScoutAddress aAddress)
        : base(CMD.REQ_READ_LOCAL_RSSI, aAddress, 6 + 7)
    {
    }
  }

  //======================================================================================
  #region service commands

  // ReadyToPhysicalReading - E2 E2 94 21 00 80 02 50 21 00 C1 04
  public class ScoutRequestSendService : ScoutRequestRemote
  {
    public ScoutRequestSendService()
      : base(CMD.REQ_SEND_SERVICE)
    {
    }

    /// <summary>
    /// Passes the target address and the request to be carried on to the base constructor.
    /// </summary>
    public ScoutRequestSendService(ScoutAddress aAddress, ScoutCommand aRemoteRequest)
      : base(CMD.REQ_SEND_SERVICE, aAddress, aRemoteRequest)
    {
    }
  }
  #endregion

  //======================================================================================
  #region extern commands

  // Command for get FW version (for example 0x0010):
  // E2 E2 C0 11 00 A0 B5 56 7E 38 34 23 FF 10 9D 19 01 19 BC
  public class ScoutRequestFirmvareVersion : ScoutRequest
  {
    /// <summary>
    /// Only the command is given; any length is left to the base constructor.
    /// </summary>
    public ScoutRequestFirmvareVersion()
      : base(CMD.REQ_FIRMWARE_VERSION)
    {
    }
  }
  #endregion
}
