using System;

namespace SelmeVia.Protocols.MBus
{
	/// <summary>
	/// One counter (data record) of an M-Bus telegram as MBusFrame decodes it.
	/// </summary>
	public class CounterResult
	{
		/// <summary>
		/// What the value measures.
		/// </summary>
		public CounterResultMedium Medium;
		/// <summary>
		/// Number of the extended medium (MBusStrings.GetMediumStr) when Medium is Extended.
		/// </summary>
		public uint ExtendedNo;
		public string Unit;
		/// <summary>
		/// Factor the returned value is multiplied with to give the value in Unit.
		/// </summary>
		public double CorrectionFactor = 1;
		/// <summary>
		/// The value as decoded from the data field.
		/// </summary>
		public object ReturnedValue;
		public string Warning;
		public string Remark;
		public CounterResultValue ResultValueType;
		public ushort DeviceNo;
		public uint TariffNo;
		public long StorageNo;
		public byte PhysicalMedium;
		public MBusFrame.MBusDataType MBusDataType;

		/// <summary>
		/// The value in Unit: a numeric returned value times the correction factor, any other returned value as it is.
		/// </summary>
		public object Value
		{
			get
			{
				if (ReturnedValue is double || ReturnedValue is float)
				{
					double value = Convert.ToDouble(ReturnedValue);
					if (CorrectionFactor < 1)
						return value / Math.Round(1 / CorrectionFactor);
					return value * CorrectionFactor;
				}
				return ReturnedValue;
			}
		}
	}
}
