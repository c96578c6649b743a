/*
 * Typed views over Scout answer buffers: each class hands its ByteBuffer to the base constructor
 * and decodes fields at fixed or computed offsets when a property is read. Most answers start
 * their fields at offset 1, while the readout-based ones start at 3. Repeated records such as
 * backflow events, M-Bus meter descriptors and parameter statuses are read through small helper
 * classes that keep the buffer plus a record offset and decode on each access. Several array
 * properties are built on first read and cached in a field; where the source data is absent they
 * stay null and the check is repeated on every read.
 */
using System;

using SelmeVia.Communication;
using SelmeVia.Protocols.MBus;

namespace SelmeVia.Protocols.Scout
{
	#region ScoutAnswerReadGlobalIndexes
	/// <summary>
	/// Decodes a global-indexes readout: four index fields 4 bytes apart starting at offset 3. When
	/// IndexD holds 0xFFFFFFFF, the area from offset 3 is read instead as an M-Bus address list,
	/// made of a count byte followed by that many one-byte addresses, overlapping IndexA.
	/// </summary>
	public class ScoutAnswerReadGlobalIndexes : ScoutAnswerReadout
	{
		#region Constants
		protected const int OFFSET_INDEX_A      = 3;
		protected const int OFFSET_INDEX_B      = 7;
		protected const int OFFSET_INDEX_C      = 3 +  8;
		protected const int OFFSET_INDEX_D      = 3 + 12;
		protected const int OFFSET_MB_ADDR_COUNT = OFFSET_INDEX_A;
		protected const int OFFSET_MB_ADDRS      = OFFSET_MB_ADDR_COUNT + 1;
		#endregion

		private byte[] _MBusAddresses;

		#region Simple Public Properties
		public uint IndexA
		{
			get { return GetMSBUint(OFFSET_INDEX_A); }
		}

		public uint IndexB
		{
			get { return GetMSBUint(OFFSET_INDEX_B); }
		}

		public uint IndexC
		{
			get { return GetMSBUint(OFFSET_INDEX_C); }
		}

		public uint IndexD
		{
			get { return GetMSBUint(OFFSET_INDEX_D); }
		}

		public uint[] Indexes
		{
			get
			{
				uint[] result = new uint[4];
				result[0] = IndexA;
				result[1] = IndexB;
				result[2] = IndexC;
				result[3] = IndexD;
				return result;
			}
		}

		public uint GetIndex(ScoutModuleInputID aInput)
		{
			// Inputs other than In2, In3 and In4 fall through to IndexA.
			switch ((int)aInput)
			{
				case ScoutModuleInputID.In2:  return IndexB;
				case ScoutModuleInputID.In3:  return IndexC;
				case ScoutModuleInputID.In4:  return IndexD;
			}

			return IndexA;
		}

		public int MBusAddressCount
		{
			get
			{
				// 0xFFFFFFFF in IndexD marks the address-list layout; without it there are no
				// addresses and 0 is returned.
				if (IndexD == 0xFFFFFFFF)
				{
					return _ByteBuffer[OFFSET_MB_ADDR_COUNT];
				}
				return 0;
			}
		}

		public byte[] MBusAddresses
		{
			get
			{
				// Built once and cached; without the marker the field stays null, so each read
				// recomputes it and returns null.
				if (_MBusAddresses == null)
				{
					if (IndexD == 0xFFFFFFFF)
					{
						// The count byte sits at offset 3, so addresses are copied from offset 4
						// on; a count of 0 yields an empty array, which is cached.
						byte count = _ByteBuffer[OFFSET_MB_ADDR_COUNT];
						_MBusAddresses = new byte[count];
						for (int i = 0; i < count; i++)
						{
							_MBusAddresses[i] = _ByteBuffer[OFFSET_MB_ADDRS + i];
						}
					}
				}
				return _MBusAddresses;
			}

		}
		#endregion

		public ScoutAnswerReadGlobalIndexes(ByteBuffer aByteBuffer, int aOffset, int aLength) 
			: base(aByteBuffer, aOffset, aLength) { }
	}
	#endregion

	#region ScoutAnswerReadExtendedIndexes
	/// <summary>
	/// Decodes an extended readout whose layout depends on OperationMode.InputCount (n): n current
	/// indexes from offset 3, then n end-of-month indexes, then one 16-byte last-logged block per
	/// input, then a timestamp and a logging-period byte. For n = 2 the current indexes are at 3
	/// and 7, end-of-month at 11 and 15, last-logged blocks at 19 and 35 and the timestamp at 51.
	/// </summary>
	public class ScoutAnswerReadExtendedIndexes : ScoutAnswerReadout
	{
		#region Constants
		protected const int OFFSET_INDEX_A = 3;
		#endregion

		#region Simple Public Properties
		public uint IndexA
		{
			get { return GetMSBUint(OFFSET_INDEX_A); }
		}

		public uint IndexB
		{
			get
			{
				// Inputs beyond InputCount have no field here, so 0 is returned, which looks the
				// same as a real reading of 0.
				if (OperationMode.InputCount > 1)
				{
					return GetMSBUint(7);
				}
				return 0;
			}
		}

		public uint IndexC
		{
			get
			{
				if (OperationMode.InputCount > 2)
				{
					return GetMSBUint(11);
				}
				return 0;
			}
		}

		public uint IndexD
		{
			get
			{
				if (OperationMode.InputCount > 3)
				{
					return GetMSBUint(15);
				}
				return 0;
			}
		}

		public uint[] Indexes
		{
			get
			{
				// The array length equals InputCount, unlike the fixed four-element array of the
				// global answer.
				int count = this.OperationMode.InputCount;
				uint[] result = new uint[count];
				
				for (int i = 0; i < count; i++)
				{
					result[i] = GetMSBUint(OFFSET_INDEX_A + i * 4);
				}
				return result; 
			}
		}

		public uint EndOfMonthIndexA
		{
			// End-of-month indexes follow the n current ones, so with n = 3 this reads offset 3 +
			// 12 = 15.
			get { return GetMSBUint(OFFSET_INDEX_A + OperationMode.InputCount*4); }
		}

		public uint EndOfMonthIndexB
		{
			get
			{
				int eomcount = this.OperationMode.InputCount;
				if (  eomcount > 1)
				{
					return GetMSBUint(OFFSET_INDEX_A + OperationMode.InputCount * 4 + 4);
				}
				return 0;
			}
		}

		public uint EndOfMonthIndexC
		{
			get
			{
				int eomcount = this.OperationMode.InputCount;
				if ( eomcount > 2)
				{
					return GetMSBUint(OFFSET_INDEX_A + OperationMode.InputCount * 4 + 8);
				}
				return 0;
			}
		}

		public uint EndOfMonthIndexD
		{
			get
			{
				int eomcount = this.OperationMode.InputCount;
				if (eomcount > 3)
				{
					return GetMSBUint(OFFSET_INDEX_A + OperationMode.InputCount * 4 + 12);
				}
				return 0;
			}
		}

		public uint[] LastLoggedIndexesA
		{
			get
			{
				// Returns null when the bytes from offset to the end cannot hold this 16-byte
				// block plus the timestamp and the period byte. Each block holds four values 4
				// bytes apart.
				int offset = OFFSET_INDEX_A + OperationMode.InputCount * 8;
				if (offset > this.Length - ScoutDateTime.Length - 16 -1)
				{
					return null;
				}
				uint[] result = new uint[4];
				result[0] = GetMSBUint(offset);
				result[1] = GetMSBUint(offset + 4);
				result[2] = GetMSBUint(offset + 8);
				result[3] = GetMSBUint(offset + 12);
				return result; 
			}
		}

		public uint[] LastLoggedIndexesB
		{
			get
			{
				// Same check as LastLoggedIndexesA one block further on; blocks for B, C and D
				// start 16, 32 and 48 bytes after A's.
				int offset = OFFSET_INDEX_A  + OperationMode.InputCount * 8 + 16;
				if (offset > this.Length - ScoutDateTime.Length - 16 - 1)
				{
					return null;
				}
				uint[] result = new uint[4];
				result[0] = GetMSBUint(offset);
				result[1] = GetMSBUint(offset + 4);
				result[2] = GetMSBUint(offset + 8);
				result[3] = GetMSBUint(offset + 12);
				return result;
			}
		}

		public uint[] LastLoggedIndexesC
		{
			get
			{
				// If Length is 52 + ScoutDateTime.Length with n = 2, the check passes only for
				// offsets up to 35, so A (19) and B (35) are returned while C (51) and D give
				// null.
				int offset = OFFSET_INDEX_A + OperationMode.InputCount * 8 + 32;
				if (offset > this.Length - ScoutDateTime.Length - 16 - 1)
				{
					return null;
				}
				uint[] result = new uint[4];
				result[0] = GetMSBUint(offset);
				result[1] = GetMSBUint(offset + 4);
				result[2] = GetMSBUint(offset + 8);
				result[3] = GetMSBUint(offset + 12);
				return result;
			}
		}

		public uint[] LastLoggedIndexesD
		{
			get
			{
				int offset = OFFSET_INDEX_A + OperationMode.InputCount * 8 + 48;
				if (offset > this.Length - ScoutDateTime.Length - 16 - 1)
				{
					return null;
				}
				uint[] result = new uint[4];
				result[0] = GetMSBUint(offset);
				result[1] = GetMSBUint(offset + 4);
				result[2] = GetMSBUint(offset + 8);
				result[3] = GetMSBUint(offset + 12);
				return result;
			}
		}

		public DateTime LastLoggedValueTimeStamp
		{
			get
			{
				// The full layout puts the timestamp after 24 bytes per input (4 current, 4
				// end-of-month, 16 last-logged); if that would run past the answer's end, the
				// short layout without last-logged blocks is assumed and the timestamp is read
				// right after the end-of-month indexes.
				int offset = OFFSET_INDEX_A + OperationMode.InputCount*24;
				if (offset > this.Length-ScoutDateTime.Length-1)
				{
					offset = OFFSET_INDEX_A + OperationMode.InputCount * 8;
				}
				ScoutDateTime dt = new ScoutDateTime(_ByteBuffer, offset);
				return dt.AsDateTime;
			}
		}

		public ScoutLoggingPeriod DataloggerPeriod
		{
			get
			{
				// Same fallback as the timestamp, since the period byte directly follows the
				// timestamp in either layout.
				int offset = OFFSET_INDEX_A + OperationMode.InputCount*24 + ScoutDateTime.Length;
				if (offset > this.Length-1)
				{
					offset = OFFSET_INDEX_A + OperationMode.InputCount * 8 + ScoutDateTime.Length;
				}
				return (ScoutLoggingPeriod)_ByteBuffer[offset];
			}
		}

		#endregion

		public ScoutAnswerReadExtendedIndexes(ByteBuffer aByteBuffer, int aOffset, int aLength) 
			: base(aByteBuffer, aOffset, aLength) { }
	}
	#endregion

	#region ScoutAnswerReadDataloggerCD
	/// <summary>
	/// Adds the C and D index series to the datalogger answer; each is fetched once, C through
	/// GetIndexes(true) and D through GetIndexes(false), and then cached.
	/// </summary>
	public class ScoutAnswerReadDataloggerCD : ScoutAnswerReadDatalogger
	{
		#region Private fields
		private ulong[] _IndexesC;
		private ulong[] _IndexesD;
		#endregion

		#region Public properties
		public ulong[] IndexesC 
		{ 
			get 
			{ 
				if (_IndexesC == null)
				{
					// With too few inputs the field stays null and null is returned on every read.
					if (this.OperationMode.InputCount > 2)
					{
						_IndexesC = GetIndexes(true);
					}
				}
				return _IndexesC; 
			} 
		}

		public ulong[] IndexesD
		{
			get
			{
				if (_IndexesD == null)
				{
					if (this.OperationMode.InputCount > 3)
					{
						_IndexesD = GetIndexes(false);
					}
				}
				return _IndexesD;
			}
		}
		#endregion

		public ScoutAnswerReadDataloggerCD(ByteBuffer aByteBuffer, int aOffset, int aLength) 
			: base(aByteBuffer, aOffset, aLength) { }
	}

	#endregion
	#region ScoutAnswerReadBackFlowEventTable
	/// <summary>
	/// A backflow event table: a byte at offset 0 followed by fixed-size records from offset 1.
	/// Each property parses the whole table with its own record layout, independently of the other.
	/// </summary>
	public class ScoutAnswerReadBackFlowEventTable : ScoutAnswer
	{
		protected const int OFFSET_TABLE = 1;

		private ScoutBackFlowEventByVolume[] _EventsByVolume;
		private ScoutBackFlowEventByFlowRate[] _EventsByFlowRate;

		public ScoutBackFlowEventByVolume[] EventsByVolume
		{
			get 
			{
				if (_EventsByVolume == null)
				{
					// The byte at offset 0 is excluded from the count, and integer division drops
					// any trailing partial record.
					int count = (_ByteBuffer.Count - 1) / ScoutBackFlowEventByVolume.Length;
					_EventsByVolume = new ScoutBackFlowEventByVolume[count];
					int ofs = OFFSET_TABLE;
					for (int i = 0; i < count; i++)
					{
						_EventsByVolume[i] = new ScoutBackFlowEventByVolume(_ByteBuffer, ofs);
						ofs += ScoutBackFlowEventByVolume.Length;
					}
				}
				return _EventsByVolume; 
			}
		}

		public ScoutBackFlowEventByFlowRate[] EventsByFlowRate
		{
			get
			{
				if (_EventsByFlowRate == null)
				{
					int count = (_ByteBuffer.Count - 1) / ScoutBackFlowEventByFlowRate.Length;
					_EventsByFlowRate = new ScoutBackFlowEventByFlowRate[count];
					int ofs = OFFSET_TABLE;
					for (int i = 0; i < count; i++)
					{
						_EventsByFlowRate[i] = new ScoutBackFlowEventByFlowRate(_ByteBuffer, ofs);
						ofs += ScoutBackFlowEventByFlowRate.Length;
					}
				}
				return _EventsByFlowRate;
			}
		}

		public ScoutAnswerReadBackFlowEventTable(ByteBuffer aByteBuffer, int aOffset, int aLength) 
			: base(aByteBuffer, aOffset, aLength) { }
	}

	/// <summary>
	/// One volume event record: a 1-byte input, a 2-byte volume, then detection and
	/// end-of-detection timestamps, so Length = 3 + 2 × ScoutDateTime.Length. It reads the shared
	/// buffer at its own offset on every access.
	/// </summary>
	public class ScoutBackFlowEventByVolume
	{
		protected const int OFFSET_INPUT = 0;
		protected const int OFFSET_VOLUME = OFFSET_INPUT + 1;
		protected const int OFFSET_DET_DATE = OFFSET_VOLUME + 2;
		protected const int OFFSET_END_DET_DATE = OFFSET_DET_DATE + ScoutDateTime.Length;

		public const int Length = OFFSET_END_DET_DATE + ScoutDateTime.Length;

		private ByteBuffer _ByteBuffer;
		private int _Offset;

		public bool Valid
		{
			get
			{
				// An all-zero record counts as an empty slot; any non-zero byte makes it valid.
				for (int i = _Offset; i < _Offset + ScoutBackFlowEventByVolume.Length; i++)
				{
					if (_ByteBuffer[i] != 0) return true;
				}
				return false;
			}
		}

		public ScoutModuleInputID Input
		{
			// The input is stored 1-based, so subtracting 1 maps a stored 1 to the first input,
			// and a stored 0 gives -1.
			get { return (ScoutModuleInputID)(_ByteBuffer[_Offset + OFFSET_INPUT] - 1); }
		}

		public int Volume
		{
			// High byte first: bytes 0x01 0x02 give 258.
			get { return (_ByteBuffer[_Offset + OFFSET_VOLUME] << 8) + (_ByteBuffer[_Offset + OFFSET_VOLUME + 1]); }
		}

		public DateTime DetectionDate
		{
			get { return new ScoutDateTime(_ByteBuffer, _Offset + OFFSET_DET_DATE).AsDateTime; }
		}

		public DateTime EndDetectionDate
		{
			get { return new ScoutDateTime(_ByteBuffer, _Offset + OFFSET_END_DET_DATE).AsDateTime; }
		}

		public ScoutBackFlowEventByVolume(ByteBuffer aAnswer, int aOffset)
		{
			_ByteBuffer = aAnswer;
			_Offset = aOffset;
		}
	}

	/// <summary>
	/// One flow-rate event record: a 1-byte input, a 2-byte flow rate, a 2-byte detection duration,
	/// a 4-byte backflow-duration slot and the end-of-detection timestamp, so Length = 9 +
	/// ScoutDateTime.Length.
	/// </summary>
	public class ScoutBackFlowEventByFlowRate
	{
		protected const int OFFSET_INPUT = 0;
		protected const int OFFSET_FLOW_RATE = OFFSET_INPUT + 1;
		protected const int OFFSET_DET_DURATION = OFFSET_FLOW_RATE + 2;
		protected const int OFFSET_BACKFLOW_DURATION = OFFSET_DET_DURATION + 2;
		protected const int OFFSET_END_DET_DATE = OFFSET_BACKFLOW_DURATION + 4;

		public const int Length = OFFSET_END_DET_DATE + ScoutDateTime.Length;

		private ByteBuffer _ByteBuffer;
		private int _Offset;

		public bool Valid
		{
			get
			{
				for (int i = _Offset; i < _Offset + ScoutBackFlowEventByFlowRate.Length; i++)
				{
					if (_ByteBuffer[i] != 0) return true;
				}
				return false;
			}
		}

		public ScoutModuleInputID Input
		{
			get { return (ScoutModuleInputID)(_ByteBuffer[_Offset + OFFSET_INPUT] - 1); }
		}

		public int FlowRate
		{
			// High byte first, like Volume.
			get { return (_ByteBuffer[_Offset + OFFSET_FLOW_RATE] << 8) + (_ByteBuffer[_Offset + OFFSET_FLOW_RATE + 1]); }
		}

		public int DetectionDuration
		{
			get 
			{ 
				// Low byte first, unlike FlowRate: bytes 0x01 0x02 give 513.
				return _ByteBuffer[_Offset + OFFSET_DET_DURATION] + 
					  (_ByteBuffer[_Offset + OFFSET_DET_DURATION + 1] << 8); }
		}

		public int BackflowDuration
		{
			get
			{
				// Reads the first two bytes of the four-byte slot, low byte first.
				return _ByteBuffer[_Offset + OFFSET_BACKFLOW_DURATION] +
					  (_ByteBuffer[_Offset + OFFSET_BACKFLOW_DURATION + 1] << 8);
			}
		}

		public DateTime EndDetectionDate
		{
			get { return new ScoutDateTime(_ByteBuffer, _Offset + OFFSET_END_DET_DATE).AsDateTime; }
		}

		public ScoutBackFlowEventByFlowRate(ByteBuffer aAnswer, int aOffset)
		{
			_ByteBuffer = aAnswer;
			_Offset = aOffset;
		}
	}
	#endregion

	#region ScoutAnswerSendMBusFrame
	/// <summary>
	/// Byte 1 holds the exchange status, and everything from byte 2 to the end is the M-Bus frame.
	/// </summary>
	public class ScoutAnswerSendMBusFrame : ScoutAnswer
	{
		protected const int OFFSET_STATUS = 1;
		protected const int OFFSET_FRAME = 2;

		public ScoutMBusExchangeStatus Status
		{
			get { return (ScoutMBusExchangeStatus)_ByteBuffer[OFFSET_STATUS]; }
		}

		public ByteBuffer MBusFrame
		{
			// The range length is Count − 2, so an answer of exactly two bytes gives an empty
			// range.
			get { return _ByteBuffer.GetRange(OFFSET_FRAME, _ByteBuffer.Count - OFFSET_FRAME); }
		}

		public ScoutAnswerSendMBusFrame(ByteBuffer aByteBuffer, int aOffset, int aLength)
			: base(aByteBuffer, aOffset, aLength) { }
	}

	#region ScoutAnswerGetMBusMeterDetection
	/// <summary>
	/// Lists detected M-Bus meters: a count byte at offset 1 followed by 7-byte descriptors from
	/// offset 2, so meter i starts at 2 + 7i.
	/// </summary>
	public class ScoutAnswerGetMBusMeterDetection : ScoutAnswer
	{
		protected const int OFFSET_COUNT = 1;
		protected const int OFFSET_DESCR = 2;
		internal const int DESCR_LENGTH = 7;

		private ScoutMBusMeterDescr[] _Meters;

		public int MeterCount
		{
			get
			{
				return _ByteBuffer[OFFSET_COUNT];
			}
		}

		public ScoutMBusMeterDescr[] Meters
		{
			get
			{
				if (_Meters == null)
				{
					// A count of 0 leaves Meters null rather than empty, and the check repeats on
					// each read.
					if (MeterCount > 0)
					{
						_Meters = new ScoutMBusMeterDescr[MeterCount];
						for (int i = 0; i < MeterCount; i++)
						{
							_Meters[i] = new ScoutMBusMeterDescr(_ByteBuffer, OFFSET_DESCR + i * DESCR_LENGTH);
						}
					}
				}
				return _Meters; 
			}
		}

		public ScoutAnswerGetMBusMeterDetection(ByteBuffer aByteBuffer, int aOffset, int aLength)
			: base(aByteBuffer, aOffset, aLength) { }
	}

	/// <summary>
	/// View of one 7-byte meter descriptor inside the detection answer: primary address at 0, baud
	/// rate at 1, manufacturer at 3–4, version at 5 and medium at 6.
	/// </summary>
	public class ScoutMBusMeterDescr
	{
		protected const int OFFSET_ADDRESS = 0;
		protected const int OFFSET_BAUDRATE = 1;
		protected const int OFFSET_MANUFACTURER = 3;
		protected const int OFFSET_VERSION = 5;
		protected const int OFFSET_MEDIUM = 6;

		private ByteBuffer _ByteBuffer;
		private int _Offset;

		public byte PrimaryAddress
		{
			get { return _ByteBuffer[_Offset + OFFSET_ADDRESS]; }
		}

		public MBusBaudRate BaudRate
		{
			get { return (MBusBaudRate)_ByteBuffer[_Offset + OFFSET_BAUDRATE]; }
		}

		public MBusManufacturer Manufacturer
		{
			// Low byte first, matching the MBusManufacturer(byte, byte) constructor.
			get { return new MBusManufacturer((UInt16)(_ByteBuffer[_Offset + OFFSET_MANUFACTURER] + (_ByteBuffer[_Offset + OFFSET_MANUFACTURER + 1] << 8))); }
		}

		public byte Version
		{
			get { return _ByteBuffer[_Offset + OFFSET_VERSION]; }
		}

		public byte Medium
		{
			get { return _ByteBuffer[_Offset + OFFSET_MEDIUM]; }
		}

		public UInt64 AsUlong
		{
			get
			{
				// Packs the 7 descriptor bytes low byte first into one value, so the primary
				// address lands in bits 0–7 and the medium in bits 48–55, and the top byte is
				// always 0.
				ulong result = 0;
				int shift = 0;
				for (int i = _Offset; i < _Offset + ScoutAnswerGetMBusMeterDetection.DESCR_LENGTH; i++)
				{
					result += ((ulong)_ByteBuffer[i] << shift);
					shift += 8;
				}
				return result;
			}
		}

		public ScoutMBusMeterDescr(ByteBuffer aByteBuffer, int aOffset)
		{
			_ByteBuffer = aByteBuffer;
			_Offset = aOffset;
		}
	}

	/// <summary>
	/// Wraps the baud-rate byte: 0 prints as 2400, 1 as 300 and any other value as Unknown.
	/// </summary>
	public struct MBusBaudRate
	{
		public const byte bd2400 = 0;
		public const byte bd300 = 1;
		private byte _Value;

		public override string ToString()
		{
			if (_Value == bd2400) return "2400";
			if (_Value == bd300) return "300";
			return "Unknown";
		}

		public MBusBaudRate(byte aValue)
		{
			_Value = aValue;
		}

		public static implicit operator MBusBaudRate(byte aValue)
		{
			return new MBusBaudRate(aValue);
		}

		public static implicit operator byte(MBusBaudRate aValue)
		{
			return aValue._Value;
		}
	}
	#endregion
	#endregion

	#region ScoutAnswerReadInternalParameters
	public class ScoutAnswerReadInternalParameters : ScoutAnswer
	{
		#region Constants
		private const int OFFSET_PARAM_COUNT = 1;
		private const int OFFSET_PARAMS = 2;
		#endregion

		#region Private fields
		private ScoutInternalParameterList _Parameters;
		#endregion

		#region Public properties
		public ScoutInternalParameterList Parameters
		{
			get { return _Parameters;  }
		}
		#endregion

		public ScoutAnswerReadInternalParameters(ByteBuffer aByteBuffer, int aOffset, int aLength)
			: base(aByteBuffer, aOffset, aLength)
		{
			// The parameter list is built eagerly from the count byte at offset 1; decoding the
			// entries is left to ScoutInternalParameterList.
			_Parameters = new ScoutInternalParameterList(_ByteBuffer, OFFSET_PARAM_COUNT);
		}

	}
	#endregion

	#region ScoutAnswerWriteInternalParameters
	/// <summary>
	/// Answer to a parameter write: a count byte at offset 1, then one (parameter number, status)
	/// byte pair per parameter, so pair i sits at 2 + 2i and 3 + 2i.
	/// </summary>
	public class ScoutAnswerWriteInternalParameters : ScoutAnswer
	{
		#region Constants
		private const int OFFSET_PARAM_COUNT = 1;
		private const int OFFSET_PARAMS = 2;
		#endregion

		#region Private fields
		ScoutWriteInternalParameterStatus[] _Parameters;
		#endregion

		#region Public properties
		public ScoutWriteInternalParameterStatus[] ParameterStatus
		{
			get 
			{ 
				if (_Parameters == null)
				{
					// Built once and cached; a count of 0 gives an empty array.
					int count = _ByteBuffer[OFFSET_PARAM_COUNT];
					_Parameters = new ScoutWriteInternalParameterStatus[count];
					for (int i = 0; i < count; i++)
					{
						_Parameters[i] = new ScoutWriteInternalParameterStatus(_ByteBuffer[OFFSET_PARAMS + 2 * i],
							                            _ByteBuffer[OFFSET_PARAMS + 2 * i + 1]);
					}
				}
				return _Parameters; 
			}
		}

		#endregion

		public ScoutAnswerWriteInternalParameters(ByteBuffer aByteBuffer, int aOffset, int aLength)
			: base(aByteBuffer, aOffset, aLength) { }
	}

	/// <summary>
	/// Holds one parameter number and its write status as raw bytes, cast to their enum types on
	/// each read.
	/// </summary>
	public class ScoutWriteInternalParameterStatus
	{
		private byte _ParameterNO;
		private byte _Status;

		public ScoutInternalParameterID ParemeterNO
		{
			get { return (ScoutInternalParameterID)_ParameterNO; }
		}

		public ScoutResponseStatus Status
		{
			get { return (ScoutResponseStatus)_Status; }
		}

		public ScoutWriteInternalParameterStatus(byte aParameterNO, byte aStatus)
		{
			_ParameterNO = aParameterNO;
			_Status = aStatus;
		}
	}
	#endregion

	#region ScoutAnswerReadModuleDateTime
	public class ScoutAnswerReadModuleDateTime : ScoutAnswer
	{
		protected const int OFFSET_DATETIME = 1;

		public DateTime DateTime
		{
			// The timestamp starts at offset 1, the value of OFFSET_DATETIME.
			get { return new ScoutDateTime(_ByteBuffer, 1).AsDateTime; }
		}

		public ScoutAnswerReadModuleDateTime(ByteBuffer aByteBuffer, int aOffset, int aLength)
			: base(aByteBuffer, aOffset, aLength) { }

	}
	#endregion
	#region ScoutAnswerWriteModuleDateTime
	public class ScoutAnswerWriteModuleDateTime : ScoutAnswer
	{
		protected const int OFFSET_STATUS = 1;

		public ScoutResponseStatus Status
		{
			get { return (ScoutResponseStatus)_ByteBuffer[OFFSET_STATUS]; }
		}

		public ScoutAnswerWriteModuleDateTime(ByteBuffer aByteBuffer, int aOffset, int aLength)
			: base(aByteBuffer, aOffset, aLength) { }
	}
	#endregion
	#region ScoutAnswerReadMeterIDbase
	/// <summary>
	/// Shared decoding for meter-ID read answers: a status byte at offset 1, where 0 means success,
	/// and the value bytes from offset 2 to the end.
	/// </summary>
	public class ScoutAnswerReadMeterIDbase : ScoutAnswer
	{
		protected const int OFFSET_STATUS = 1;
		protected const int OFFSET_VALUE = 2;

		public const int MaxValueLength = 16;

		public bool Status
		{
			get { return _ByteBuffer[OFFSET_STATUS] == 0; }
		}

		public bool IsSet
		{
			get
			{
				// A value made only of 0xFF bytes, or one with no bytes at all, counts as not set.
				int count = _ByteBuffer.Count - 2;
				if (count <= 0) return false;
				for (int i = 0; i < count; i++)
				{
					if (_ByteBuffer[OFFSET_VALUE + i] != 0xFF) return true;
				}
				return false;
			}
		}

		public byte[] Value
		{
			get
			{
				// Copies Count − 2 bytes, which is everything after offset 1.
				int count = _ByteBuffer.Count - 2;
				byte[] result = new byte[count];
				for (int i = 0; i < count; i++)
				{
					result[i] = _ByteBuffer[OFFSET_VALUE + i];
				}
				return result;
			}
		}

		public string ValueAsString
		{
			get
			{
				// Returns null for an unset value; otherwise each byte becomes the char with the
				// same code, so 0x41 0x42 0x00 0x43 gives "AB".
				if (!IsSet) return null;

				String result = "";
				int count = _ByteBuffer.Count - 2;
				for (int i = 0; i < count; i++)
				{
					char wC = (char)(_ByteBuffer[OFFSET_VALUE + i]);
					if (wC == 0) break; // Zastavenie na 0-byte-e.
					result += wC;
				}
				return result;
			}
		}

		protected ScoutAnswerReadMeterIDbase(ByteBuffer aByteBuffer, int aOffset, int aLength)
			: base(aByteBuffer, aOffset, aLength) { }
	}

	public class ScoutAnswerReadMeterID : ScoutAnswerReadMeterIDbase
	{
		public ScoutAnswerReadMeterID(ByteBuffer aByteBuffer, int aOffset, int aLength)
			: base(aByteBuffer, aOffset, aLength) { }
	}

	public class ScoutAnswerReadMeterIDV2 : ScoutAnswerReadMeterIDbase
	{
		public ScoutAnswerReadMeterIDV2(ByteBuffer aByteBuffer, int aOffset, int aLength)
			: base(aByteBuffer, aOffset, aLength) { }
	}
	#endregion

	#region ScoutAnswerReadInternalParametersV2
	/// <summary>
	/// V2 read answer: a two-byte working mode at offsets 1–2, then a parameter count at offset 3
	/// where 0xFF signals a syntax error, then the parameters.
	/// </summary>
	public class ScoutAnswerReadInternalParametersV2 : ScoutAnswer
	{
		#region Constants
		private const int OFFSET_WORKING_MODE = 1;
		private const int OFFSET_PARAM_COUNT = 3;
		private const int OFFSET_PARAMS = 4;
		#endregion

		#region Private fields
		ScoutWorkingMode _WorkingMode;
		private ScoutInternalParameterList _Parameters;
		#endregion

		#region Public properties
		public ScoutWorkingMode WorkingMode
		{
			get { return _WorkingMode; }
		}

		public bool SyntaxError
		{
			get { return _ByteBuffer[OFFSET_PARAM_COUNT] == 0xFF; }
		}

		public ScoutInternalParameterList Parameters
		{
			get { return _Parameters;  }
		}
		#endregion

		public ScoutAnswerReadInternalParametersV2(ByteBuffer aByteBuffer, int aOffset, int aLength)
			: base(aByteBuffer, aOffset, aLength)
		{
			// The byte at offset 2 is passed first and the byte at offset 1 second.
			_WorkingMode = new ScoutWorkingMode(_ByteBuffer[OFFSET_WORKING_MODE + 1], _ByteBuffer[OFFSET_WORKING_MODE]);
			// The list is built from offset 3 even when the count byte holds the 0xFF syntax-error
			// value.
			_Parameters = new ScoutInternalParameterList(_ByteBuffer, OFFSET_PARAM_COUNT);
		}
	}
	#endregion

	#region ScoutAnswerWriteMeterIDbase
	public class ScoutAnswerWriteMeterIDbase : ScoutAnswer
	{
		protected const int OFFSET_STATUS = 1;

		public bool Status
		{
			// True only when the status byte at offset 1 is 0.
			get { return _ByteBuffer[OFFSET_STATUS] == 0; }
		}

		protected ScoutAnswerWriteMeterIDbase(ByteBuffer aByteBuffer, int aOffset, int aLength)
			: base(aByteBuffer, aOffset, aLength) { }
	}

	public class ScoutAnswerWriteMeterID : ScoutAnswerWriteMeterIDbase
	{
		public ScoutAnswerWriteMeterID(ByteBuffer aByteBuffer, int aOffset, int aLength)
			: base(aByteBuffer, aOffset, aLength) { }
	}

	public class ScoutAnswerWriteMeterIDV2 : ScoutAnswerWriteMeterIDbase
	{
		public ScoutAnswerWriteMeterIDV2(ByteBuffer aByteBuffer, int aOffset, int aLength)
			: base(aByteBuffer, aOffset, aLength) { }
	}
	#endregion

	#region ScoutAnswerWriteInternalParametersV2
	/// <summary>
	/// V2 write answer: the same working-mode and count header as the V2 read, followed by
	/// (parameter number, status) pairs from offset 4.
	/// </summary>
	public class ScoutAnswerWriteInternalParametersV2 : ScoutAnswer
	{
		#region Constants
		private const int OFFSET_WORKING_MODE = 1;
		private const int OFFSET_PARAM_COUNT = 3;
		private const int OFFSET_PARAMS = 4;
		#endregion

		#region Private fields
		ScoutWorkingMode _WorkingMode;
		ScoutWriteInternalParameterStatus[] _Parameters;
		#endregion

		#region Public properties
		public ScoutWorkingMode WorkingMode
		{
			get { return _WorkingMode; }
		}

		public bool SyntaxError
		{
			get { return _ByteBuffer[OFFSET_PARAM_COUNT] == 0xFF; }
		}

		public ScoutWriteInternalParameterStatus[] ParameterStatus
		{
			get
			{
				if (_Parameters == null)
				{
					// A count byte of 0xFF, which SyntaxError reports, is taken here as 255 pairs.
					int count = _ByteBuffer[OFFSET_PARAM_COUNT];
					_Parameters = new ScoutWriteInternalParameterStatus[count];
					for (int i = 0; i < count; i++)
					{
						_Parameters[i] = new ScoutWriteInternalParameterStatus(_ByteBuffer[OFFSET_PARAMS + 2 * i],
													_ByteBuffer[OFFSET_PARAMS + 2 * i + 1]);
					}
				}
				return _Parameters;
			}
		}
		#endregion

		public ScoutAnswerWriteInternalParametersV2(ByteBuffer aByteBuffer, int aOffset, int aLength)
			: base(aByteBuffer, aOffset, aLength)
		{
			_WorkingMode = new ScoutWorkingMode(_ByteBuffer[OFFSET_WORKING_MODE + 1], _ByteBuffer[OFFSET_WORKING_MODE]);
		}

	}
	#endregion

	#region ScoutAnswerGetType
	/// <summary>
	/// Each field is a single byte at offsets 1–4, and EquipmentType is decoded with the same enum
	/// as ModuleType.
	/// </summary>
	public class ScoutAnswerGetType : ScoutAnswer
	{
		protected const int OFFSET_MODULE_TYPE = 1;
		protected const int OFFSET_RSSI_LEVEL = 2;
		protected const int OFFSET_WAKEUP_PERIOD = 3;
		protected const int OFFSET_EQUIP_TYPE = 4;

		public ScoutModuleType ModuleType
		{
			get { return (ScoutModuleType)_ByteBuffer[OFFSET_MODULE_TYPE]; }
		}

		public ScoutRSSILevel RSSILevel
		{
			get { return (ScoutRSSILevel)_ByteBuffer[OFFSET_RSSI_LEVEL]; }
		}

		public int WakeUpPeriod
		{
			get { return (int)_ByteBuffer[OFFSET_WAKEUP_PERIOD]; }
		}

		public ScoutModuleType EquipmentType
		{
			get { return (ScoutModuleType)_ByteBuffer[OFFSET_EQUIP_TYPE]; }
		}

		public ScoutAnswerGetType(ByteBuffer aByteBuffer, int aOffset, int aLength)
			: base(aByteBuffer, aOffset, aLength) { }
	}
	#endregion
	#region ScoutAnswerSetAlarmConfiguration
	public class ScoutAnswerSetAlarmConfiguration : ScoutAnswer
	{
		protected const int OFFSET_STATUS = 1;

		public ScoutResponseStatus Status
		{
			get { return (ScoutResponseStatus)_ByteBuffer[OFFSET_STATUS]; }
		}

		public ScoutAnswerSetAlarmConfiguration(ByteBuffer aByteBuffer, int aOffset, int aLength)
			: base(aByteBuffer, aOffset, aLength) { }
	}
	#endregion
	#region ScoutAnswerGetFirmwareVersion
	/// <summary>
	/// Offset 1 is not read; the transmission mode is read through GetMSBUshort at offset 2 and the
	/// firmware version from the bytes at 4 and 5.
	/// </summary>
	public class ScoutAnswerGetFirmwareVersion: ScoutAnswer
	{
		protected const int OFFSET_TRANSMODE = 2;
		protected const int OFFSET_VERSION = 4;

		public ScoutTransmissionMode TransmissionMode
		{
			get { return (ScoutTransmissionMode)GetMSBUshort(OFFSET_TRANSMODE); }
		}

		public ScoutFirmwareVersion FirmwareVersion
		{
			get
			{
				return new ScoutFirmwareVersion(_ByteBuffer[OFFSET_VERSION], _ByteBuffer[OFFSET_VERSION + 1]);
			}
		}

		public ScoutAnswerGetFirmwareVersion(ByteBuffer aByteBuffer, int aOffset, int aLength)
			: base(aByteBuffer, aOffset, aLength) { }
	}
	#endregion
}
