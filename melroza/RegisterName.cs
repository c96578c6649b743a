namespace melroza
{
	/// <summary>
	/// Element ids of the Scout readout details (ReadingResultScout).
	/// </summary>
	public struct RegisterName
	{
		public const short ScoutAddress = BinFileElementID.ScoutAddress;
		public const short InputID = BinFileElementID.ScoutInput;
		public const short DeviceType = BinFileElementID.MeterType;
		public const short MeterID = BinFileElementID.MeterID;
		public const short MeterNumber = BinFileElementID.FabNo;
		public const short RadioLevel = BinFileElementID.ScoutRSSILevel;
		public const short Index = BinFileElementID.ScoutIndex;
		public const short BackwardIndex = BinFileElementID.ScoutBackwardIndex;
		public const short BackwardVolume = BinFileElementID.ScoutBackwardValue;
		public const short PulseWeight = BinFileElementID.ScoutPulseWeight;
		public const short ScoutUnit = BinFileElementID.ScoutPulseUnit;
		public const short CounterUnit = BinFileElementID.ValueUnit;
		public const short LoggerLastTimestamp = BinFileElementID.ScoutLoggerTimestamp;
		public const short LoggerPeriod = BinFileElementID.ScoutLoggerPeriod;
		public const short LoggerIndexes = BinFileElementID.ScoutLoggerIndexes;
		public const short LoggerValues5 = BinFileElementID.ScoutLoggerValues;
		public const short MBusFrame = BinFileElementID.MBusRawData;
	}
}
