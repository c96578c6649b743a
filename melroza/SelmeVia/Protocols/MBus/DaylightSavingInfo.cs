using System;

namespace SelmeVia.Protocols.MBus
{
	/// <summary>
	/// Daylight saving data of an M-Bus record (data type K).
	/// </summary>
	public struct DaylightSavingInfo
	{
		public bool Enabled;
		/// <summary>
		/// Deviation of the local time from UTC in hours.
		/// </summary>
		public int LocalDeviation;
		public DateTime DaylightSavingBegin;
		public DateTime DaylightSavingEnd;
		/// <summary>
		/// Deviation of the daylight saving time in hours.
		/// </summary>
		public int Deviation;
	}
}
