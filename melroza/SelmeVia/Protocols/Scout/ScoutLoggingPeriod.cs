/*
 * Packs a logging period into one byte, a unit code in bits 0 and 1 and a count in bits 2 to 7,
 * and converts it to and from a TimeSpan. Implicit byte conversions let ScoutInternalParameter
 * read and write it directly.
 */
using System;

namespace SelmeVia.Protocols.Scout
{
	public struct ScoutLoggingPeriod
	{
		private byte _Value;

		#region Properties

		public ScoutLoggingPeriodUnit Unit
		{
			get { return (ScoutLoggingPeriodUnit)(_Value & 0x03); }
			set { _Value = (byte)((_Value & 0xFC) | (byte)value); }
		}
		public Int32 Count
		{
			get { return _Value >> 2; }
			// Counts above 63 lose their high bits in the byte cast.
			set { _Value = (byte)((_Value & 0x03) | (value << 2)); }
		}
		public TimeSpan AsTimeSpan
		{
			get
			{
				Int32 Multiplier;
				switch(this.Unit)
				{
					case ScoutLoggingPeriodUnit.Minute1:
						Multiplier = 1;
						break;

					case ScoutLoggingPeriodUnit.Minutes5:
						Multiplier = 5;
						break;

					case ScoutLoggingPeriodUnit.Minutes15:
						Multiplier = 15;
						break;

					default:
						// Any other unit code, Minutes30 included, counts as 30 minutes.
						Multiplier = 30;
						break;
				}
				return new TimeSpan(0, Count * Multiplier, 0);
			}
			set
			{
				// Picks the finest unit whose 63 steps hold the minutes and truncates: 100 minutes
				// gives 20 × 5, 97 gives 19 × 5 = 95, and beyond 1890 minutes the count stops at
				// 63.
				Int32 Minutes = (Int32)value.TotalMinutes;
				if (Minutes < 64)
				{
					this.Unit = ScoutLoggingPeriodUnit.Minute1;
					Count = Minutes;
				}
				else if (Minutes < 320)
				{
					this.Unit = ScoutLoggingPeriodUnit.Minutes5;
					Count = Minutes / 5;
				}
				else if (Minutes < 960)
				{
					this.Unit = ScoutLoggingPeriodUnit.Minutes15;
					Count = Minutes / 15;
				}
				else
				{
					this.Unit = ScoutLoggingPeriodUnit.Minutes30;
					Count = Math.Min(Minutes / 30, 0x3F);
				}
			}
		}

		#endregion

		public override string ToString()
		{
			return AsTimeSpan.ToString();
		}

		#region implicit Methods
		public static implicit operator byte(ScoutLoggingPeriod aValue)
		{
			return aValue._Value;
		}

		public static implicit operator ScoutLoggingPeriod(byte aValue)
		{
			return new ScoutLoggingPeriod(aValue);
		}
		#endregion

		#region Constructors
		public ScoutLoggingPeriod(byte aValue)
		{
			_Value = aValue;
		}

		public ScoutLoggingPeriod(TimeSpan aValue)
		{
			// A struct constructor must assign every field before it can call a property setter.
			_Value = 0;
			AsTimeSpan = aValue;
		}

		public ScoutLoggingPeriod(Int32 aCount, ScoutLoggingPeriodUnit aUnit)
		{
			_Value = 0;
			Unit = aUnit;
			Count = aCount;
		}
		#endregion
	}
}
