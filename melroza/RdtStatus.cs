namespace melroza
{
	/// <summary>
	/// Status of a reading (column STATUS), as DataManager.GetStatus gives it: None without a value,
	/// Comment with a comment only, Alarm with an alarm event, OK with a value. A site without a
	/// reading has no status (null).
	/// </summary>
	public struct RdtStatus
	{
		public const byte None = 1;
		public const byte Comment = 2;
		public const byte Alarm = 3;
		public const byte OK = 4;

		// names of the reading results
		public const byte NotRead = None;
		public const byte NotReadWithEvent = Alarm;
		public const byte ReadEnd = OK;

		public static string rsNone { get { return Resources.RdtStatus_None; } }
		public static string rsComment { get { return Resources.RdtStatus_Comment; } }
		public static string rsAlarm { get { return Resources.RdtStatus_Alarm; } }
		public static string rsOK { get { return Resources.RdtStatus_OK; } }

		public static string GetName(byte aStatus)
		{
			switch (aStatus)
			{
				case None: return rsNone;
				case Comment: return rsComment;
				case Alarm: return rsAlarm;
				case OK: return rsOK;
				default: return "";
			}
		}

		/// <summary>
		/// True for a site that has a reading with more than the None status.
		/// </summary>
		public static bool IsRead(object aStatus)
		{
			return aStatus != null && (byte)aStatus != None;
		}

		public static bool IsUntouched(object aStatus)
		{
			return !IsRead(aStatus);
		}
	}
}
