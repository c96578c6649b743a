namespace melroza {
	using System.Resources;

	/// <summary>
	/// A strongly-typed resource class, for looking up localized strings, etc.
	/// </summary>
	public static class EventKindResources {
		
		internal static System.Resources.ResourceManager rm
			= new SelmeVia.ResourceManagerEx("melroza.EventKindResources");

		/// <summary>
		///   Looks up a localized string similar to Unknown.
		/// </summary>
		public static string rsUnknown {
			get {
				return rm.GetString("EventKind_Unknown");
			}
		}

		/// <summary>
		///   Looks up a localized string similar to Info.
		/// </summary>
		public static string rsInfo {
			get {
				return rm.GetString("EventKind_Info");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Warning.
		/// </summary>
		public static string rsWarning {
			get {
				return rm.GetString("EventKind_Warning");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Alarm.
		/// </summary>
		public static string rsAlarm {
			get {
				return rm.GetString("EventKind_Alarm");
			}
		}
		
		/// <summary>
		///   Looks up a localized string similar to Error.
		/// </summary>
		public static string rsError {
			get {
				return rm.GetString("EventKind_Error");
			}
		}
	}
}
