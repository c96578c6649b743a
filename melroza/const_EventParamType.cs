using System; 

namespace melroza
{
	#region Resources
	/// <summary>Resources of the <c>EventParamType</c> type.</summary>
	public static class EventParamTypeResources
	{
		/// <summary>Gets the localized <c>Unknown</c> resource string.</summary>
		public static string rsUnknown { get { return rm.GetString("EventParamType_Unknown"); } }
		/// <summary>Gets the localized <c>MinFlowPerLeakDetection</c> resource string.</summary>
		public static string rsMinFlowPerLeakDetection { get { return rm.GetString("EventParamType_MinFlowPerLeakDetection"); } }
		/// <summary>Gets the localized <c>MinFlowPerLeakDuration</c> resource string.</summary>
		public static string rsMinFlowPerLeakDuration { get { return rm.GetString("EventParamType_MinFlowPerLeakDuration"); } }
		/// <summary>Gets the localized <c>MaxFlowPerLeakDetection</c> resource string.</summary>
		public static string rsMaxFlowPerLeakDetection { get { return rm.GetString("EventParamType_MaxFlowPerLeakDetection"); } }
		/// <summary>Gets the localized <c>MaxBackVolume</c> resource string.</summary>
		public static string rsMaxBackVolume { get { return rm.GetString("EventParamType_MaxBackVolume"); } }
		/// <summary>Gets the localized <c>MaxBackFlow</c> resource string.</summary>
		public static string rsMaxBackFlow { get { return rm.GetString("EventParamType_MaxBackFlow"); } }
		/// <summary>Gets the localized <c>BackFlowDetection</c> resource string.</summary>
		public static string rsBackFlowDetection { get { return rm.GetString("EventParamType_BackFlowDetection"); } }
		/// <summary>Gets the localized <c>BackFlowDuration</c> resource string.</summary>
		public static string rsBackFlowDuration { get { return rm.GetString("EventParamType_BackFlowDuration"); } }
		/// <summary>Gets the localized <c>BatteryLifeDuration</c> resource string.</summary>
		public static string rsBatteryLifeDuration { get { return rm.GetString("EventParamType_BatteryLifeDuration"); } }
		/// <summary>Gets the localized <c>BatteryRemaining</c> resource string.</summary>
		public static string rsBatteryRemaining { get { return rm.GetString("EventParamType_BatteryRemaining"); } }
		/// <summary>Gets the localized <c>UnoccupiedMBusAddr</c> resource string.</summary>
		public static string rsUnoccupiedMBusAddr { get { return rm.GetString("EventParamType_UnoccupiedMBusAddr"); } }

		internal static System.Resources.ResourceManager rm = new SelmeVia.ResourceManagerEx("melroza.EventParamTypeResources");
	}
	#endregion Resources
	#region Struct
	/// <summary>Typ generující základní konstanty EventParamType</summary>
	public struct EventParamType
	{
		/// <summary>Nedefinovaný typ události</summary>
		public const short Unknown = (short)0;
		/// <summary>Minimální limit průtoku během detekce úniku</summary>
		public const short MinFlowPerLeakDetection = (short)1;
		/// <summary>Minimální limit spotřeba za dobu trvání úniku</summary>
		public const short MinFlowPerLeekDuration = (short)2;
		/// <summary>Maksimální limit průtoku během detekce úniku</summary>
		public const short MaxFlowPerLeakDetection = (short)3;
		/// <summary>Kapacita zpětného proudu</summary>
		public const short MaxBackVolume = (short)4;
		/// <summary>Maximální průtok ve zpětném proudu</summary>
		public const short MaxBackFlow = (short)5;
		/// <summary>Detekce zpětného toku</summary>
		public const short BackFlowDetection = (short)6;
		/// <summary>Detekce zpětného toku o delším trvání</summary>
		public const short BackFlowDuration = (short)7;
		/// <summary>Limit spotřeby z baterie</summary>
		public const short BatteryLifeDuration = (short)8;
		/// <summary>Spotřeba baterie - zbývající</summary>
		public const short BatteryRemaining = (short)9;
		/// <summary>Neobsazená M-Bus adresa</summary>
		public const short UnoccupiedMBusAddr = (short)10;
		/// <summary>Počet hodnot v tomto výčtu</summary>
		public const short Count = (short)11;
		/// <summary>Verze výčtu</summary>
		public const int Version = 1;
		private short _Value;
		private EventParamType(short aValue) { _Value = aValue; }
		/// <summary>Konverze z <c>EventParamType</c> na <c>short</c>.</summary> 
		public static implicit operator short(EventParamType aValue) { return aValue._Value; }
		/// <summary>Konverze z <c>short</c> na <c>EventParamType</c>.</summary> 
		public static implicit operator EventParamType(short aValue) { return new EventParamType(aValue); }
		/// <summary>Textová reprezentace objektu typu <c>EventParamType</c>.</summary>
		public override string ToString() { return ToString(_Value); }
		/// <summary>Converts a <c>short</c> value to its associated textual representation.</summary>
		public static string ToString(short aValue)
		{
			switch (aValue)
			{
			case MinFlowPerLeakDetection: return EventParamTypeResources.rsMinFlowPerLeakDetection;
			case MinFlowPerLeekDuration: return EventParamTypeResources.rsMinFlowPerLeakDuration;
			case MaxFlowPerLeakDetection: return EventParamTypeResources.rsMaxFlowPerLeakDetection;
			case MaxBackVolume: return EventParamTypeResources.rsMaxBackVolume;
			case MaxBackFlow: return EventParamTypeResources.rsMaxBackFlow;
			case BackFlowDetection: return EventParamTypeResources.rsBackFlowDetection;
			case BackFlowDuration: return EventParamTypeResources.rsBackFlowDuration;
			case BatteryLifeDuration: return EventParamTypeResources.rsBatteryLifeDuration;
			case BatteryRemaining: return EventParamTypeResources.rsBatteryRemaining;
			case UnoccupiedMBusAddr: return EventParamTypeResources.rsUnoccupiedMBusAddr;
			default: return EventParamTypeResources.rsUnknown + " (" + aValue.ToString() + ')';
			}
		}
	}
	#endregion Struct
}
