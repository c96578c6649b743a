namespace melroza {
	using System.Resources;

	/// <summary>
	/// Names of the event types (EventType.GetName).
	/// </summary>
	public static class EventTypeResources {

		internal static System.Resources.ResourceManager rm
			= new SelmeVia.ResourceManagerEx("melroza.EventTypeResources");

		public static string rsComment {
			get {
				return rm.GetString("EventType_Comment");
			}
		}

		public static string rsTampering {
			get {
				return rm.GetString("EventType_Tampering");
			}
		}

		public static string rsExtremeLeak {
			get {
				return rm.GetString("EventType_ExtremeLeak");
			}
		}

		public static string rsResidialLeak {
			get {
				return rm.GetString("EventType_ResidialLeak");
			}
		}

		public static string rsPowerLow {
			get {
				return rm.GetString("EventType_PowerLow");
			}
		}

		public static string rsPermanentError {
			get {
				return rm.GetString("EventType_PermanentError");
			}
		}

		public static string rsTemporaryError {
			get {
				return rm.GetString("EventType_TemporaryError");
			}
		}

		public static string rsParsingError {
			get {
				return rm.GetString("EventType_ParsingError");
			}
		}

		public static string rsBackflow {
			get {
				return rm.GetString("EventType_Backflow");
			}
		}

		public static string rsLowBattery {
			get {
				return rm.GetString("EventType_LowBattery");
			}
		}

		public static string rsInvalidMeterData {
			get {
				return rm.GetString("EventType_InvalidMeterData");
			}
		}

		public static string rsNoMeterDetected {
			get {
				return rm.GetString("EventType_NoMeterDetected");
			}
		}

		public static string rsCommunicationFailure {
			get {
				return rm.GetString("EventType_CommunicationFailure");
			}
		}

		public static string rsInvalidPulseWeight {
			get {
				return rm.GetString("EventType_InvalidPulseWeight");
			}
		}

		public static string rsModuleDismount {
			get {
				return rm.GetString("EventType_ModuleDismount");
			}
		}

		public static string rsDetectionError {
			get {
				return rm.GetString("EventType_DetectionError");
			}
		}

		public static string rsNoSEMIReceived {
			get {
				return rm.GetString("EventType_NoSEMIReceived");
			}
		}

		public static string rsInvalidEncryptionKey {
			get {
				return rm.GetString("EventType_InvalidEncryptionKey");
			}
		}

		public static string rsSpecificError {
			get {
				return rm.GetString("EventType_SpecificError");
			}
		}

		public static string rsMediumAbsent {
			get {
				return rm.GetString("EventType_MediumAbsent");
			}
		}

		public static string rsNotEncrypted {
			get {
				return rm.GetString("EventType_NotEncrypted");
			}
		}

		public static string rsUnknown {
			get {
				return rm.GetString("EventType_Unknown");
			}
		}
	}
}
