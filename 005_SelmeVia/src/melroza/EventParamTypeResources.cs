namespace melroza {
	using System.Text;
	

	public static class EventParamTypeResources {

		internal static System.Resources.ResourceManager rm = new SelmeVia.ResourceManagerEx("melroza.EventParamTypeResources");

		/// <summary>
		/// 获取 "EventParamType_Unknown" 资源的格式化设置值。
		/// </summary>
		public static string rsUnknown {
			get {
				return rm.GetString("EventParamType_Unknown");
			}
		}

		/// <summary>
		/// 获取 "EventParamType_MinFlowPerLeakDetection" 资源的格式化设置值。
		/// </summary>
		public static string rsMinFlowPerLeakDetection {
			get {
				return rm.GetString("EventParamType_MinFlowPerLeakDetection");
			}
		}

		/// <summary>
		/// 获取 "EventParamType_MinFlowPerLeakDuration" 资源的格式化设置值。
		/// </summary>
		public static string rsMinFlowPerLeakDuration {
			get {
				return rm.GetString("EventParamType_MinFlowPerLeakDuration");
			}
		}

		/// <summary>
		/// 获取 "EventParamType_MaxFlowPerLeakDetection" 资源的格式化设置值。
		/// </summary>
		public static string rsMaxFlowPerLeakDetection {
			get {
				return rm.GetString("EventParamType_MaxFlowPerLeakDetection");
			}
		}

		/// <summary>
		/// 获取 "EventParamType_MaxBackVolume" 资源的格式化设置值。
		/// </summary>
		public static string rsMaxBackVolume {
			get {
				return rm.GetString("EventParamType_MaxBackVolume");
			}
		}

		/// <summary>
		/// 获取 "EventParamType_MaxBackFlow" 资源的格式化设置值。
		/// </summary>
		public static string rsMaxBackFlow {
			get {
				return rm.GetString("EventParamType_MaxBackFlow");
			}
		}

		/// <summary>
		/// 获取 "EventParamType_BackFlowDetection" 资源的格式化设置值。
		/// </summary>
		public static string rsBackFlowDetection {
			get {
				return rm.GetString("EventParamType_BackFlowDetection");
			}
		}

		/// <summary>
		/// 获取 "EventParamType_BackFlowDuration" 资源的格式化设置值。
		/// </summary>
		public static string rsBackFlowDuration {
			get {
				return rm.GetString("EventParamType_BackFlowDuration");
			}
		}

		/// <summary>
		/// 获取 "EventParamType_BatteryLifeDuration" 资源的格式化设置值。
		/// </summary>
		public static string rsBatteryLifeDuration {
			get {
				return rm.GetString("EventParamType_BatteryLifeDuration");
			}
		}

		/// <summary>
		/// 获取 "EventParamType_BatteryRemaining" 资源的格式化设置值。
		/// </summary>
		public static string rsBatteryRemaining {
			get {
				return rm.GetString("EventParamType_BatteryRemaining");
			}
		}

		/// <summary>
		/// 获取 "EventParamType_UnoccupiedMBusAddr" 资源的格式化设置值。
		/// </summary>
		public static string rsUnoccupiedMBusAddr {
			get {
				return rm.GetString("EventParamType_UnoccupiedMBusAddr");
			}
		}
	}
}
