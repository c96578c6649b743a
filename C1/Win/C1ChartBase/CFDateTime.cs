/*
 * Converts between DateTime and OLE Automation day numbers by counting ticks from a fixed base
 * date, clamping the input to the converter's range and saturating at DateTime limits.
 */
#region Using directives

using System;
using C1.Win.C1Chart;

#endregion

namespace C1.Win.C1ChartBase
{	

	internal class CFDateTime
	{
		public static DateTime FromOADate(double d)
		{
            double dd = d;
            if (dd < C1ChartDataConverter.DblMinOADate)
                dd = C1ChartDataConverter.DblMinOADate;
            else if (dd > C1ChartDataConverter.DblMaxOADate)
                dd = C1ChartDataConverter.DblMaxOADate;
		
			// 8.64E+11 is the number of 100-nanosecond ticks per day, so 1.5 days becomes
			// 1.296E+12 ticks past the base.
			dd *= 8.64E+11;
			long ticks = BaseOADate.Ticks + (long)dd;
			if (ticks <= DateTime.MinValue.Ticks)
				return DateTime.MinValue;

			if (ticks >= DateTime.MaxValue.Ticks) 
				return DateTime.MaxValue;
		
			return new DateTime(ticks);
		}

		public static double ToOADate(DateTime dt)
		{
			long d = dt.Ticks - BaseOADate.Ticks;
			double res = ((double)d) / 8.64E+11;
			return res;
		}
		
		static DateTime BaseOADate = new DateTime(1899, 12, 30);	
	}
}
