/*
 * Converts one internal parameter between a typed .NET value and its record on the wire: a
 * parameter number byte, a size byte, then the value bytes. The typed constructors store the
 * number, look up the size with GetSize and box the value, while the ByteBuffer constructor parses
 * a record at an offset and picks the value type from the number. AsBytes goes the other way,
 * choosing layout and byte order from the number and casting or converting the boxed value, so the
 * boxed type must suit that number's branch. ScoutInternalParameterList builds instances lazily by
 * stepping from record to record with each size byte.
 */
using System;

namespace SelmeVia.Protocols.Scout
{
	public class ScoutInternalParameter
	{
		/// <summary>
		/// Record layout from the record's start: number at 0, size at 1, value bytes from 2.
		/// </summary>
		protected const int OFFSET_PARAM_NO = 0;
		protected const int OFFSET_SIZE = 1;
		protected const int OFFSET_VALUE = 2;

		#region Variables

		private byte _ParameterNO;
		private byte _Size;
		/// <summary>
		/// Boxed value whose type follows the number after parsing (DateTime, TimeSpan, int, a byte
		/// wrapper struct, ScoutAddress, SecretParametrE6 or byte), or whatever type a constructor
		/// was given.
		/// </summary>
		private object _Value;

		#endregion

		#region Properties

		public ScoutInternalParameterID ParameterNO
		{
			get { return (ScoutInternalParameterID)_ParameterNO; }
			// Setting the number does not recompute Size, which keeps the value the constructor
			// gave it.
			set { this._ParameterNO = (byte)value; }
		}
		public byte Size { get { return _Size; } }
		public object Value
		{
			get { return _Value; }
			set { _Value = value; }
		}
		/// <summary>
		/// Every branch writes the number, a size byte and the value, so the buffer length is
		/// always the size byte plus 2; the number alone picks the branch, not the boxed type.
		/// </summary>
		public byte[] AsBytes
		{
			get
			{
				byte[] ResultBuffer;
				switch(_ParameterNO)
				{
					case 49:
					case 151:
						// Nine bytes with size 7, but only six date bytes are copied to indexes 2
						// to 7, so index 8 keeps the array's zero.
						ResultBuffer = new byte[9];
						ResultBuffer[0] = _ParameterNO;
						ResultBuffer[1] = 7;
						Array.Copy(new ScoutDateTime((DateTime)_Value).Value, 0, ResultBuffer, 2, 6);
						break;

					case 116:
					case 117:
					case 118:
					case 144:
					case 145:
					case 146:
					case 147:
					case 148:
					case 149:
					case 150:
						// Same six ScoutDateTime bytes with size 6 and nothing after them; a boxed
						// value that is not a DateTime throws InvalidCastException on unboxing.
						ResultBuffer = new byte[8];
						ResultBuffer[0] = _ParameterNO;
						ResultBuffer[1] = 6;
						Array.Copy(new ScoutDateTime((DateTime)_Value).Value, 0, ResultBuffer, 2, 6);
						break;

					case (byte)ScoutInternalParameterID.MAXIMUM_INACTIVE_TIME:
						// One byte each for hours, minutes and seconds; the Days part is not
						// written, so 1.02:03:04 is sent as 02 03 04.
						ResultBuffer = new byte[5];
						ResultBuffer[0] = _ParameterNO;
						ResultBuffer[1] = 3;
						ResultBuffer[2] = (byte)((TimeSpan)_Value).Hours;
						ResultBuffer[3] = (byte)((TimeSpan)_Value).Minutes;
						ResultBuffer[4] = (byte)((TimeSpan)_Value).Seconds;
						break;

					case 162:
					case 232:
					case 233:
					case 237:
						ResultBuffer = new byte[4];
						ResultBuffer[0] = _ParameterNO;
						ResultBuffer[1] = 2;
						// Big-endian: 4660 (0x1234) becomes 12 34; Convert.ToUInt16 throws
						// OverflowException below 0 or above 65535.
						ushort tmp = System.Convert.ToUInt16(_Value);
						ResultBuffer[2] = (byte)((tmp >> 8) & 0xFF);
						ResultBuffer[3] = (byte)(tmp & 0xFF);
						break;

					case 11:
					case 112:
					case 113:
					case 114:
					case 115:
					case 137:
					case 140:
					case 153:
					case 156:
					case 201:
					case 202:
					case 235:
						ResultBuffer = new byte[4];
						ResultBuffer[0] = _ParameterNO;
						ResultBuffer[1] = 2;
						// Little-endian for this group: 0x1234 becomes 34 12, the order the
						// parsing constructor reads back.
						tmp = System.Convert.ToUInt16(_Value);
						ResultBuffer[2] = (byte)(tmp & 0xFF);
						ResultBuffer[3] = (byte)((tmp >> 8) & 0xFF);
						break;

					case (byte)ScoutInternalParameterID.PULSE_WEIGHT_A:
					case (byte)ScoutInternalParameterID.PULSE_WEIGHT_B:
					case (byte)ScoutInternalParameterID.PULSE_WEIGHT_C:
					case (byte)ScoutInternalParameterID.PULSE_WEIGHT_D:
						ResultBuffer = new byte[3];
						ResultBuffer[0] = _ParameterNO;
						ResultBuffer[1] = 1;
						// Accepts either the wrapper struct, turned into its byte by implicit
						// conversion, or any value Convert.ToByte can take.
						if (_Value is ScoutPulseWeightAndUnit)
							ResultBuffer[2] = (ScoutPulseWeightAndUnit)_Value;
						else
							ResultBuffer[2] = System.Convert.ToByte(_Value);
						break;

					case (byte)ScoutInternalParameterID.OPERATION_MODE:
						ResultBuffer = new byte[3];
						ResultBuffer[0] = _ParameterNO;
						ResultBuffer[1] = 1;
						if (_Value is ScoutOperationMode)
							ResultBuffer[2] = (ScoutOperationMode)_Value;
						else
							ResultBuffer[2] = System.Convert.ToByte(_Value);
						break;

					case (byte)ScoutInternalParameterID.EXTENDED_OPERATION_MODE:
						ResultBuffer = new byte[3];
						ResultBuffer[0] = _ParameterNO;
						ResultBuffer[1] = 1;
						if (_Value is ScoutExtendedOperationMode)
							ResultBuffer[2] = (ScoutExtendedOperationMode)_Value;
						else
							ResultBuffer[2] = System.Convert.ToByte(_Value);
						break;

					case (byte)ScoutInternalParameterID.LOGGER_MEASUREMENT_PERIOD:
						ResultBuffer = new byte[3];
						ResultBuffer[0] = _ParameterNO;
						ResultBuffer[1] = 1;
						if (_Value is ScoutLoggingPeriod)
							ResultBuffer[2] = (ScoutLoggingPeriod)_Value;
						else
							ResultBuffer[2] = System.Convert.ToByte(_Value);
						break;

					case (byte)ScoutInternalParameterID.PUSH_FRAME_TRANSM_STEP:
						ResultBuffer = new byte[3];
						ResultBuffer[0] = _ParameterNO;
						ResultBuffer[1] = 1;
						if (_Value is PushFrameTransmissionPeriod)
							ResultBuffer[2] = (PushFrameTransmissionPeriod)_Value;
						else
							ResultBuffer[2] = System.Convert.ToByte(_Value);
						break;

					case (byte)ScoutInternalParameterID.PROTECTION_ADDRESS:
					case (byte)ScoutInternalParameterID.MANUFACTURER_PARAMETERS_ADDRESS:
					case (byte)ScoutInternalParameterID.EXPERT_PASSWORD_ADDRESS:
					case (byte)ScoutInternalParameterID.DEVICE_ADDRESS:
						ResultBuffer = new byte[8];
						ResultBuffer[0] = _ParameterNO;
						ResultBuffer[1] = 6;
						// Copies the first six bytes of the address's Value; the boxed value must
						// be a ScoutAddress.
						Array.Copy(((ScoutAddress)_Value).Value, 0, ResultBuffer, 2, 6);
						break;

					case 238:
						ResultBuffer = new byte[5];
						ResultBuffer[0] = _ParameterNO;
						ResultBuffer[1] = 3;
						// Three bytes big-endian, so bits above 24 are dropped: 0x01020304 is
						// written as 02 03 04.
						uint tmpLong = System.Convert.ToUInt32(_Value);
						ResultBuffer[2] = (byte)((tmpLong >> 16) & 0xFF);
						ResultBuffer[3] = (byte)((tmpLong >> 8) & 0xFF);
						ResultBuffer[4] = (byte)(tmpLong & 0xFF);
						break;

					case 234:
						ResultBuffer = new byte[6];
						ResultBuffer[0] = _ParameterNO;
						ResultBuffer[1] = 4;
						// Going through Int64 and an unchecked cast lets a negative int such as -1
						// through, written as FF FF FF FF, the same bytes the parser turns back
						// into -1.
						tmpLong = unchecked((uint)System.Convert.ToInt64(_Value));
						ResultBuffer[2] = (byte)((tmpLong >> 24) & 0xFF);
						ResultBuffer[3] = (byte)((tmpLong >> 16) & 0xFF);
						ResultBuffer[4] = (byte)((tmpLong >> 8) & 0xFF);
						ResultBuffer[5] = (byte)(tmpLong & 0xFF);
						break;

					default:
						ResultBuffer = new byte[3];
						ResultBuffer[0] = _ParameterNO;
						ResultBuffer[1] = 1;
						// Single value byte; Convert.ToByte throws OverflowException outside 0 to
						// 255.
						ResultBuffer[2] = System.Convert.ToByte(_Value);
						break;
				}
				return ResultBuffer;
			}
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Each typed overload only fixes the boxed type, which must be the type AsBytes casts to
		/// for this number (DateTime, TimeSpan, ScoutAddress), while numeric branches accept any
		/// type Convert handles.
		/// </summary>
		public ScoutInternalParameter(ScoutInternalParameterID aParameterNO, byte aValue)
		{
			_ParameterNO = (byte)aParameterNO;
			_Size = GetSize(aParameterNO);
			_Value = aValue;
		}

		public ScoutInternalParameter(ScoutInternalParameterID aParameterNO, ushort aValue)
		{
			_ParameterNO = (byte)aParameterNO;
			_Size = GetSize(aParameterNO);
			_Value = aValue;
		}

		public ScoutInternalParameter(ScoutInternalParameterID aParameterNO, Int32 aValue)
		{
			_ParameterNO = (byte)aParameterNO;
			_Size = GetSize(aParameterNO);
			_Value = aValue;
		}

		public ScoutInternalParameter(ScoutInternalParameterID aParameterNO, DateTime aValue)
		{
			_ParameterNO = (byte)aParameterNO;
			_Size = GetSize(aParameterNO);
			_Value = aValue;
		}

		public ScoutInternalParameter(ScoutInternalParameterID aParameterNO, TimeSpan aValue)
		{
			_ParameterNO = (byte)aParameterNO;
			_Size = GetSize(aParameterNO);
			_Value = aValue;
		}

		public ScoutInternalParameter(ScoutInternalParameterID aParameterNO, ScoutAddress aValue)
		{
			_ParameterNO = (byte)aParameterNO;
			_Size = GetSize(aParameterNO);
			_Value = aValue;
		}
		
		public ScoutInternalParameter(ScoutInternalParameterID aParameterNO, ScoutPulseWeightAndUnit aValue)
		{
			_ParameterNO = (byte)aParameterNO;
			_Size = GetSize(aParameterNO);
			_Value = aValue;
		}
		
		public ScoutInternalParameter(ScoutInternalParameterID aParameterNO, object aValue)
		{
			_ParameterNO = (byte)aParameterNO;
			_Size = GetSize(aParameterNO);
			_Value = aValue;
		}

		/// <summary>
		/// Takes the size from the buffer rather than from GetSize; when it is 0 no value bytes are
		/// read and Value stays null.
		/// </summary>
		public ScoutInternalParameter(ByteBuffer aByteBuffer, int aOffset)
		{
			_ParameterNO = aByteBuffer[aOffset + OFFSET_PARAM_NO];
			_Size = aByteBuffer[aOffset + OFFSET_SIZE];

			if (_Size != 0)
				switch(_ParameterNO)
				{
					case 49:
					case 116:
					case 117:
					case 118:
					case 144:
					case 145:
					case 146:
					case 147:
					case 148:
					case 149:
					case 150:
					case 151:
						// Both date groups, which AsBytes writes with different sizes, decode
						// through the same ScoutDateTime call.
						_Value = new ScoutDateTime(aByteBuffer, aOffset + OFFSET_VALUE).AsDateTime;
						break;

					case (byte)ScoutInternalParameterID.MAXIMUM_INACTIVE_TIME:
						_Value = new TimeSpan((Int32)aByteBuffer[aOffset + OFFSET_VALUE], 
							(Int32)aByteBuffer[aOffset + OFFSET_VALUE + 1], (Int32)aByteBuffer[aOffset + OFFSET_VALUE + 2]);
						break;

					case 162:
					case 232:
					case 233:
					case 237:
						// The shift and sum yield an int, so Value is boxed as int, not ushort: 12
						// 34 gives 4660.
						_Value = (aByteBuffer[aOffset + OFFSET_VALUE] << 8) + aByteBuffer[aOffset + OFFSET_VALUE + 1];
						break;

					case 11:
					case 112:
					case 113:
					case 114:
					case 115:
					case 137:
					case 140:
					case 153:
					case 156:
					case 201:
					case 202:
					case 235:
						// Low byte first: 34 12 gives 0x1234.
						_Value = aByteBuffer[aOffset + OFFSET_VALUE] + (aByteBuffer[aOffset + OFFSET_VALUE + 1] << 8);
						break;

					case (byte)ScoutInternalParameterID.PULSE_WEIGHT_A:
					case (byte)ScoutInternalParameterID.PULSE_WEIGHT_B:
					case (byte)ScoutInternalParameterID.PULSE_WEIGHT_C:
					case (byte)ScoutInternalParameterID.PULSE_WEIGHT_D:
						_Value = new ScoutPulseWeightAndUnit(aByteBuffer[aOffset + OFFSET_VALUE]);
						break;

					case (byte)ScoutInternalParameterID.OPERATION_MODE:
						_Value = new ScoutOperationMode(aByteBuffer[aOffset + OFFSET_VALUE]);
						break;

					case (byte)ScoutInternalParameterID.EXTENDED_OPERATION_MODE:
						_Value = new ScoutExtendedOperationMode(aByteBuffer[aOffset + OFFSET_VALUE]);
						break;

					case (byte)ScoutInternalParameterID.LOGGER_MEASUREMENT_PERIOD:
						_Value = new ScoutLoggingPeriod(aByteBuffer[aOffset + OFFSET_VALUE]);
						break;

					case (byte)ScoutInternalParameterID.PUSH_FRAME_TRANSM_STEP:
						_Value = new PushFrameTransmissionPeriod(aByteBuffer[aOffset + OFFSET_VALUE]);
						break;

					case (byte)ScoutInternalParameterID.PROTECTION_ADDRESS:
					case (byte)ScoutInternalParameterID.MANUFACTURER_PARAMETERS_ADDRESS:
					case (byte)ScoutInternalParameterID.EXPERT_PASSWORD_ADDRESS:
					case (byte)ScoutInternalParameterID.DEVICE_ADDRESS:
						_Value = new ScoutAddress(aByteBuffer, aOffset + OFFSET_VALUE);
						break;

					case 238:
						// Three big-endian bytes into an int from 0 to 0xFFFFFF.
						_Value = (aByteBuffer[aOffset + OFFSET_VALUE] << 16) + (aByteBuffer[aOffset + OFFSET_VALUE + 1] << 8) +
							aByteBuffer[aOffset + OFFSET_VALUE + 2];
						break;

					case 234:
						// Four big-endian bytes; a first byte of 0x80 or more gives a negative
						// int, so FF FF FF FF gives -1.
						_Value = (aByteBuffer[aOffset + OFFSET_VALUE] << 24) + (aByteBuffer[aOffset + OFFSET_VALUE + 1] << 16) +
							(aByteBuffer[aOffset + OFFSET_VALUE + 2] << 8) + aByteBuffer[aOffset + OFFSET_VALUE + 3];
						break;

					case 230:
						// Number 230 alone decodes as SecretParametrE6; AsBytes has no branch for
						// it and sends it through its default one-byte path.
						_Value = (SecretParametrE6)aByteBuffer[aOffset + OFFSET_VALUE];
						break;

					default:
						// Unlisted numbers keep the raw byte, boxed as byte.
						_Value = aByteBuffer[aOffset + OFFSET_VALUE];
						break;
				}
		}

		#endregion

		#region Static Methods

		/// <summary>
		/// Number of value bytes for a parameter number, used by the typed constructors to fill
		/// Size; unlisted numbers get 1.
		/// </summary>
		public static byte GetSize(ScoutInternalParameterID aParameterNO)
		{
			switch((byte)aParameterNO)
			{
				case 49:
				case 106:
				case 151:
					return 7;

				case 116:
				case 117:
				case 118:
				case 144:
				case 145:
				case 146:
				case 147:
				case 148:
				case 149:
				case 150:
				case (byte)ScoutInternalParameterID.PROTECTION_ADDRESS:
				case (byte)ScoutInternalParameterID.MANUFACTURER_PARAMETERS_ADDRESS:
				case (byte)ScoutInternalParameterID.EXPERT_PASSWORD_ADDRESS:
				case (byte)ScoutInternalParameterID.DEVICE_ADDRESS:
					return 6;

				case 234:
					return 4;

				case (byte)ScoutInternalParameterID.MAXIMUM_INACTIVE_TIME:
				case 238:
					return 3;

				case 11:
				case 112:
				case 113:
				case 114:
				case 115:
				case 137:
				case 140:
				case 153:
				case 156:
				case 162:
				case 201:
				case 202:
				case 232:
				case 233:
				case 235:
				case 237:
						return 2;

				default:
					return 1;
			}
		}

		#endregion
	}
}
