/*
 * Defines event codes as short constants 0 to 20, with Count one past the last, plus alias
 * constants that give other names to the same codes. GetName maps a code to its display text from
 * EventTypeResources and falls back to an unknown text for any other value. The struct wraps a
 * single short and converts implicitly both ways, so either form can be passed where the other is
 * expected.
 */
using System;

namespace melroza {
	public struct EventType {
		public const short Comment				= 0;
		public const short Tampering			= 1;
		public const short ExtremeLeak			= 2;
		public const short ResidualLeak			= 3;
		public const short PowerLow				= 4;
		public const short PermanentError		= 5;
		public const short TemporaryError		= 6;
		public const short ParsingError			= 7;
		public const short Backflow				= 8;
		public const short LowBattery			= 9;
		public const short InvalidMeterData		= 10;
		public const short NoMeterDetected		= 11;
		public const short ModuleToMeterCommError = 12;
		public const short InvalidPulseWeight	= 13;
		public const short ModuleDismount		= 14;
		public const short DetectionError		= 15;
		public const short NoSEMIReceived		= 16;
		public const short InvalidEncryptionKey	= 17;
		public const short SpecificError		= 18;
		public const short MediumAbsent			= 19;
		public const short NotEncrypted			= 20;
		/// <summary>
		/// One past the highest code, usable as an array size or loop bound for codes 0 to 20.
		/// </summary>
		public const short Count				= 21;

		// names the readers use for the types above
		public const short evnNo				= Comment;
		public const short InvalidTamperingDetectionDate = Tampering;
		public const short AlarmTampering		= Tampering;
		public const short AlarmBrokenPipe		= ExtremeLeak;
		public const short AlarmLeak			= ResidualLeak;
		public const short ReadingError_PowerError = PowerLow;
		public const short ReadingError_ApplicationError = PermanentError;
		public const short ReadingError_BusyError = TemporaryError;
		public const short AlarmReverseFlow		= Backflow;
		public const short AlarmBatteryLow		= LowBattery;
		public const short InvalidData			= InvalidMeterData;
		public const short ReadingError_ReceivedDataIsIllegal = InvalidMeterData;
		public const short AlarmModuleRemoved	= ModuleDismount;
		public const short MeterNOTAvailOrOOR	= NoSEMIReceived;
		public const short Undecryptable		= InvalidEncryptionKey;
		public const short DataNotDecrypted		= InvalidEncryptionKey;
		public const short AlarmMeterSpecificError = SpecificError;
		public const short AlarmAirInService	= MediumAbsent;

		public const int Version				= 2;

		private short _Value;
		/// <summary>
		/// The switch lists only the primary codes, because an alias is an equal constant and would
		/// be rejected as a duplicate case label.
		/// </summary>
		static public string GetName(short id) {
			switch(id) {
			case Comment:					return EventTypeResources.rsComment;
			case Tampering:					return EventTypeResources.rsTampering;
			case ExtremeLeak:				return EventTypeResources.rsExtremeLeak;
			case ResidualLeak:				return EventTypeResources.rsResidialLeak;
			case PowerLow:					return EventTypeResources.rsPowerLow;
			case PermanentError:			return EventTypeResources.rsPermanentError;
			case TemporaryError:			return EventTypeResources.rsTemporaryError;
			case ParsingError:				return EventTypeResources.rsParsingError;
			case Backflow:					return EventTypeResources.rsBackflow;
			case LowBattery:				return EventTypeResources.rsLowBattery;
			case InvalidMeterData:			return EventTypeResources.rsInvalidMeterData;
			case NoMeterDetected:			return EventTypeResources.rsNoMeterDetected;
			case ModuleToMeterCommError:	return EventTypeResources.rsCommunicationFailure;
			case InvalidPulseWeight:		return EventTypeResources.rsInvalidPulseWeight;
			case ModuleDismount:			return EventTypeResources.rsModuleDismount;
			case DetectionError:			return EventTypeResources.rsDetectionError;
			case NoSEMIReceived:			return EventTypeResources.rsNoSEMIReceived;
			case InvalidEncryptionKey:		return EventTypeResources.rsInvalidEncryptionKey;
			case SpecificError:				return EventTypeResources.rsSpecificError;
			case MediumAbsent:				return EventTypeResources.rsMediumAbsent;
			case NotEncrypted:				return EventTypeResources.rsNotEncrypted;
			default:						return EventTypeResources.rsUnknown;
			}
		}

		public static implicit operator short(EventType aValue) {
			return aValue._Value;
		}

		/// <summary>
		/// Wraps any short with no range check; GetName handles values outside 0 to 20.
		/// </summary>
		public static implicit operator EventType(short aValue) {
			return new EventType(aValue);
		}

		/// <summary>
		/// Private, so values come only from the implicit conversion or from default(EventType),
		/// which holds 0, the Comment code.
		/// </summary>
		private EventType(short aValue) {
			_Value = aValue;
		}
	}
}
