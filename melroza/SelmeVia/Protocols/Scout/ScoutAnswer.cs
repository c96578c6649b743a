using System;

namespace SelmeVia.Protocols.Scout
{
	#region ScoutAnswer
	/// <summary>
	/// Answer of a remote module to an applicative command (first byte = the command).
	/// </summary>
	public class ScoutAnswer
	{
		protected ByteBuffer _ByteBuffer;

		public int Length
		{
			get { return _ByteBuffer.Count; }
		}

		public ScoutAnswer(ByteBuffer aByteBuffer, int aOffset, int aLength)
		{
			_ByteBuffer = aByteBuffer.GetRange(aOffset, aLength);
		}

		public static ScoutAnswer CreateFromBytes(ByteBuffer aByteBuffer, int aOffset, int aLength)
		{
			return CreateFromBytes(aByteBuffer, aOffset, aLength, ScoutModuleType.Unknown);
		}

		/// <summary>
		/// Creates the answer class of the applicative command (the module type tells the commands
		/// whose code means two things).
		/// </summary>
		public static ScoutAnswer CreateFromBytes(ByteBuffer aByteBuffer, int aOffset, int aLength, ScoutModuleType aModuleType)
		{
			switch (aByteBuffer[aOffset])
			{
				case ScoutCommand.APPLCMD.READ_IMMEDIATE_INDEXES:
					return new ScoutAnswerReadout(aByteBuffer, aOffset, aLength);
				case ScoutCommand.APPLCMD.WRITE_NEW_INDEXES:
					return new ScoutAnswerWriteNewIndexes(aByteBuffer, aOffset, aLength);
				case ScoutCommand.APPLCMD.READ_DATALOGGER_AB:
					return new ScoutAnswerReadDataloggerAB(aByteBuffer, aOffset, aLength);
				case ScoutCommand.APPLCMD.READ_LEAK_EVENT_TABLE:
					if (aModuleType == ScoutModuleType.ScoutMB)
						return new ScoutAnswerClearMBusDatalogger(aByteBuffer, aOffset, aLength);
					return new ScoutAnswerReadLeakEventTable(aByteBuffer, aOffset, aLength);
				case ScoutCommand.APPLCMD.READ_GLOBAL_INDEXES:
					return new ScoutAnswerReadGlobalIndexes(aByteBuffer, aOffset, aLength);
				case ScoutCommand.APPLCMD.READ_EXTENDED_INDEXES:
					return new ScoutAnswerReadExtendedIndexes(aByteBuffer, aOffset, aLength);
				case ScoutCommand.APPLCMD.READ_DATALOGGER_CD:
					return new ScoutAnswerReadDataloggerCD(aByteBuffer, aOffset, aLength);
				case ScoutCommand.APPLCMD.READ_BACKFLOW_EVENT_TABLE:
					return new ScoutAnswerReadBackFlowEventTable(aByteBuffer, aOffset, aLength);
				case ScoutCommand.APPLCMD.SEND_MBUS_FRAME:
					return new ScoutAnswerSendMBusFrame(aByteBuffer, aOffset, aLength);
				case ScoutCommand.APPLCMD.GET_MBUS_METER_DETECTION:
					return new ScoutAnswerGetMBusMeterDetection(aByteBuffer, aOffset, aLength);
				case ScoutCommand.APPLCMD.READ_INTERNAL_PARAMETERS:
					return new ScoutAnswerReadInternalParameters(aByteBuffer, aOffset, aLength);
				case ScoutCommand.APPLCMD.WRITE_INTERNAL_PARAMETERS:
					return new ScoutAnswerWriteInternalParameters(aByteBuffer, aOffset, aLength);
				case ScoutCommand.APPLCMD.READ_MODULE_DATETIME:
					return new ScoutAnswerReadModuleDateTime(aByteBuffer, aOffset, aLength);
				case ScoutCommand.APPLCMD.WRITE_MODULE_DATETIME:
					return new ScoutAnswerWriteModuleDateTime(aByteBuffer, aOffset, aLength);
				case ScoutCommand.APPLCMD.READ_METER_ID:
					if (aModuleType == ScoutModuleType.WaveflowV2)
						return new ScoutAnswerReadInternalParametersV2(aByteBuffer, aOffset, aLength);
					return new ScoutAnswerReadMeterID(aByteBuffer, aOffset, aLength);
				case ScoutCommand.APPLCMD.WRITE_METER_ID:
					if (aModuleType == ScoutModuleType.WaveflowV2)
						return new ScoutAnswerWriteInternalParametersV2(aByteBuffer, aOffset, aLength);
					return new ScoutAnswerWriteMeterID(aByteBuffer, aOffset, aLength);
				case ScoutCommand.APPLCMD.READ_METER_ID_V2:
					return new ScoutAnswerReadMeterIDV2(aByteBuffer, aOffset, aLength);
				case ScoutCommand.APPLCMD.WRITE_METER_ID_V2:
					return new ScoutAnswerWriteMeterIDV2(aByteBuffer, aOffset, aLength);
				case ScoutCommand.APPLCMD.WRITE_SECRET_INTERNAL_PARAMETERS:
					return new ScoutAnswerWriteSecretInternalParameters(aByteBuffer, aOffset, aLength);
				case ScoutCommand.APPLCMD.GET_TYPE:
					return new ScoutAnswerGetType(aByteBuffer, aOffset, aLength);
				case ScoutCommand.APPLCMD.SET_ALARM_CONFIGURATION:
					return new ScoutAnswerSetAlarmConfiguration(aByteBuffer, aOffset, aLength);
				case ScoutCommand.APPLCMD.GET_FIRMWARE_VERSION:
					return new ScoutAnswerGetFirmwareVersion(aByteBuffer, aOffset, aLength);
				default:
					return new ScoutAnswer(aByteBuffer, aOffset, aLength);
			}
		}

		/// <summary>
		/// Returns uint from 4 bytes in big endian order.
		/// </summary>
		protected uint GetMSBUint(int aOffset)
		{
			return (uint)(_ByteBuffer[aOffset] << 24 |
										_ByteBuffer[aOffset + 1] << 16 |
										_ByteBuffer[aOffset + 2] << 8 |
										_ByteBuffer[aOffset + 3]);
		}

		/// <summary>
		/// Returns ushort from 2 bytes in big endian order.
		/// </summary>
		protected ushort GetMSBUshort(int aOffset)
		{
			return (ushort)((_ByteBuffer[aOffset] << 8) | _ByteBuffer[aOffset + 1]);
		}
	}
	#endregion

	#region ScoutAnswerReadout
	/// <summary>
	/// Answer with the module's operation mode and application status in front of its values.
	/// </summary>
	public class ScoutAnswerReadout : ScoutAnswer
	{
		protected const int OFFSET_OPERATION_MODE = 1;
		protected const int OFFSET_APPLICATION_STATUS = 2;

		public ScoutOperationMode OperationMode
		{
			get { return _ByteBuffer[OFFSET_OPERATION_MODE]; }
		}

		public ScoutApplicationStatus ApplicationStatus
		{
			get { return (ScoutApplicationStatus)_ByteBuffer[OFFSET_APPLICATION_STATUS]; }
		}

		public ScoutAnswerReadout(ByteBuffer aByteBuffer, int aOffset, int aLength)
			: base(aByteBuffer, aOffset, aLength) { }
	}
	#endregion

	#region ScoutAnswerReadDatalogger
	/// <summary>
	/// Datalogger table of two inputs: time stamp of the last logged values, logging period, then the
	/// values from the last one back (first input, then the second one when two are logged).
	/// </summary>
	public class ScoutAnswerReadDatalogger : ScoutAnswerReadout
	{
		protected const int OFFSET_TIMESTAMP = 3;
		protected const int OFFSET_PERIOD = OFFSET_TIMESTAMP + ScoutDateTime.Length;
		protected const int OFFSET_VALUES = OFFSET_PERIOD + 1;
		protected const int VALUE_LENGTH = 4;
		protected const int VALUE_LENGTH_SCOUTMB = 5;

		/// <summary>
		/// Index of the first input of this table (A = 0, C = 2).
		/// </summary>
		protected virtual int FirstInput
		{
			get { return 0; }
		}

		public DateTime LastLoggedValueTimeStamp
		{
			get { return new ScoutDateTime(_ByteBuffer, OFFSET_TIMESTAMP).AsDateTime; }
		}

		public ScoutLoggingPeriod DataloggerPeriod
		{
			get { return _ByteBuffer[OFFSET_PERIOD]; }
		}

		/// <summary>
		/// Logged values of the first or the second input of the table.
		/// </summary>
		public ulong[] GetIndexes(bool aFirstInput)
		{
			bool twoInputs = OperationMode.InputCount > FirstInput + 1;
			return GetValues(VALUE_LENGTH, twoInputs ? (aFirstInput ? 1 : 2) : (aFirstInput ? 0 : -1));
		}

		/// <summary>
		/// Logged values of the M-Bus meters of a ScoutMB module (one meter: all, two meters: a half each).
		/// </summary>
		public ulong[] GetIndexesScoutMB(ScoutModuleInputID aInput)
		{
			if (aInput == ScoutModuleInputID.In1)
				return GetValues(VALUE_LENGTH_SCOUTMB, 1);
			if (aInput == ScoutModuleInputID.In2)
				return GetValues(VALUE_LENGTH_SCOUTMB, 2);
			return GetValues(VALUE_LENGTH_SCOUTMB, 0);
		}

		// aPart: 0 = all values, 1 = first half, 2 = second half, -1 = none
		private ulong[] GetValues(int aValueLength, int aPart)
		{
			int count = (_ByteBuffer.Count - OFFSET_VALUES) / aValueLength;
			int first = 0;
			if (aPart < 0)
				count = 0;
			else if (aPart > 0)
			{
				count /= 2;
				if (aPart == 2)
					first = count;
			}
			ulong[] result = new ulong[count];
			for (int i = 0; i < count; i++)
			{
				int offset = OFFSET_VALUES + (first + i) * aValueLength;
				for (int j = 0; j < aValueLength; j++)
					result[i] = (result[i] << 8) | _ByteBuffer[offset + j];
			}
			return result;
		}

		public ScoutAnswerReadDatalogger(ByteBuffer aByteBuffer, int aOffset, int aLength)
			: base(aByteBuffer, aOffset, aLength) { }
	}

	public class ScoutAnswerReadDataloggerAB : ScoutAnswerReadDatalogger
	{
		public ScoutAnswerReadDataloggerAB(ByteBuffer aByteBuffer, int aOffset, int aLength)
			: base(aByteBuffer, aOffset, aLength) { }
	}
	#endregion

	#region ScoutAnswerReadLeakEventTable
	public class ScoutAnswerReadLeakEventTable : ScoutAnswer
	{
		protected const int OFFSET_TABLE = 1;

		private ScoutLeakEvent[] _Events;

		public ScoutLeakEvent[] Events
		{
			get
			{
				if (_Events == null)
				{
					int count = (_ByteBuffer.Count - OFFSET_TABLE) / ScoutLeakEvent.Length;
					_Events = new ScoutLeakEvent[count];
					for (int i = 0; i < count; i++)
						_Events[i] = new ScoutLeakEvent(_ByteBuffer, OFFSET_TABLE + i * ScoutLeakEvent.Length);
				}
				return _Events;
			}
		}

		public ScoutAnswerReadLeakEventTable(ByteBuffer aByteBuffer, int aOffset, int aLength)
			: base(aByteBuffer, aOffset, aLength) { }
	}

	/// <summary>
	/// Status byte of a leak event: bits 0-1 input, bit 2 residual leak, bit 3 occurence.
	/// </summary>
	public struct ScoutLeakEventStatus
	{
		private byte _Value;

		public ScoutModuleInputID Input
		{
			get { return (int)(_Value & 0x03); }
		}

		public ScoutLeakType LeakType
		{
			get { return (_Value & 0x04) != 0 ? ScoutLeakType.Residual : ScoutLeakType.Extreme; }
		}

		public ScoutLeakEventType EventType
		{
			get { return (_Value & 0x08) != 0 ? ScoutLeakEventType.Occurence : ScoutLeakEventType.Disappearance; }
		}

		public ScoutLeakEventStatus(byte aValue)
		{
			_Value = aValue;
		}
	}

	/// <summary>
	/// One event of the leak event table: status, time stamp and flow rate (pulses, MSB first).
	/// </summary>
	public class ScoutLeakEvent
	{
		protected const int OFFSET_STATUS = 0;
		protected const int OFFSET_TIMESTAMP = OFFSET_STATUS + 1;
		protected const int OFFSET_FLOW_RATE = OFFSET_TIMESTAMP + ScoutDateTime.Length;

		public const int Length = OFFSET_FLOW_RATE + 2;

		private ByteBuffer _ByteBuffer;
		private int _Offset;

		public bool Valid
		{
			get
			{
				for (int i = _Offset; i < _Offset + Length; i++)
				{
					if (_ByteBuffer[i] != 0) return true;
				}
				return false;
			}
		}

		public ScoutLeakEventStatus Status
		{
			get { return new ScoutLeakEventStatus(_ByteBuffer[_Offset + OFFSET_STATUS]); }
		}

		public DateTime TimeStamp
		{
			get { return new ScoutDateTime(_ByteBuffer, _Offset + OFFSET_TIMESTAMP).AsDateTime; }
		}

		public int FlowRate
		{
			get { return (_ByteBuffer[_Offset + OFFSET_FLOW_RATE] << 8) + _ByteBuffer[_Offset + OFFSET_FLOW_RATE + 1]; }
		}

		public ScoutLeakEvent(ByteBuffer aAnswer, int aOffset)
		{
			_ByteBuffer = aAnswer;
			_Offset = aOffset;
		}
	}
	#endregion

	#region ScoutAnswerClearMBusDatalogger
	public class ScoutAnswerClearMBusDatalogger : ScoutAnswer
	{
		protected const int OFFSET_STATUS = 1;

		public enum ClearStatus
		{
			Success = 0x00
		}

		public ClearStatus Status
		{
			get { return (ClearStatus)_ByteBuffer[OFFSET_STATUS]; }
		}

		public ScoutAnswerClearMBusDatalogger(ByteBuffer aByteBuffer, int aOffset, int aLength)
			: base(aByteBuffer, aOffset, aLength) { }
	}
	#endregion

	#region ScoutAnswerWriteNewIndexes
	public class ScoutAnswerWriteNewIndexes : ScoutAnswer
	{
		protected const int OFFSET_STATUS = 1;

		public ScoutResponseStatus Status
		{
			get { return (ScoutResponseStatus)_ByteBuffer[OFFSET_STATUS]; }
		}

		public ScoutAnswerWriteNewIndexes(ByteBuffer aByteBuffer, int aOffset, int aLength)
			: base(aByteBuffer, aOffset, aLength) { }
	}
	#endregion

	#region ScoutAnswerWriteSecretInternalParameters
	public class ScoutAnswerWriteSecretInternalParameters : ScoutAnswer
	{
		private const int OFFSET_SUBCOMMAND = 1;
		private const int OFFSET_PARAM_COUNT = 2;
		private const int OFFSET_PARAMS = 3;

		private ScoutWriteInternalParameterStatus[] _Parameters;

		public ScoutWriteInternalParameterStatus[] ParameterStatus
		{
			get
			{
				if (_Parameters == null)
				{
					int count = _ByteBuffer.Count > OFFSET_PARAM_COUNT ? _ByteBuffer[OFFSET_PARAM_COUNT] : 0;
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

		public ScoutAnswerWriteSecretInternalParameters(ByteBuffer aByteBuffer, int aOffset, int aLength)
			: base(aByteBuffer, aOffset, aLength) { }
	}
	#endregion
}
