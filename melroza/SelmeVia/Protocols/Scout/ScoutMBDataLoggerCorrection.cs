/*
 * Repairs a run of logger index values in which zero digits seem to have dropped out, by choosing
 * for each value a reading with zeros put back into its decimal digits. CorrectValues splits the
 * window into runs between two marker constants and walks each run from left to right. For each
 * entry it calls CorrectValue, passing the rest of the run as context and the value corrected just
 * before it as an upper bound. CorrectValue keeps the raw value when three plausibility checks
 * pass. Otherwise it takes the largest candidate from CalculatePossibilities that fits between the
 * context maximum and that bound.
 */
using System;

namespace SelmeVia.Protocols.Scout
{
	/// <summary>
	/// Stateless: every member is static and works only on its arguments.
	/// </summary>
	internal class ScoutMBDataLoggerCorrection
	{
		/// <summary>
		/// Returns aCount values for aLoggerIndexes[aPosition .. aPosition+aCount-1];
		/// aPosition+aCount must not exceed the array length. aCount 0 gives an empty array, and
		/// aCurrentIndex 0 means no upper bound for the first value.
		/// </summary>
		public static UInt64[] CorrectValues(UInt64 aCurrentIndex, UInt64[] aLoggerIndexes, int aPosition, int aCount)
		{
			UInt64[] lResult = new UInt64[aCount];

			// Running upper bound. Each corrected value replaces it, so each later entry is
			// checked against the one corrected before it, not against the caller's original
			// value.
			UInt64 bCurrentIndex = aCurrentIndex;
			for(int i=0; i<aCount; i++)
			{
				byte lCount = 0;
				// lCount is the number of entries from i up to, but not including, the next marker
				// or the end of the window. For example, with [500, 480, marker, 300], i=0 gives
				// 2, i=1 gives 1, i=2 gives 0 and i=3 gives 1.
				for(int j=i; j<aCount; j++)
				{
					if(aLoggerIndexes[aPosition + j] == 1099511627775UL ||
						aLoggerIndexes[aPosition + j] == 1099511562240UL)
						break;
					else
						lCount++;
				}
				// lCount is 0 only when entry i is itself a marker.
				if(lCount>0)
				{
					// CorrectValue looks only at entries i .. i+lCount-1, so values beyond a
					// marker never affect the correction.
					bCurrentIndex = CorrectValue(bCurrentIndex, aLoggerIndexes, aPosition + i, lCount);
					lResult[i] = bCurrentIndex;
				}
				else
				{
					// Markers are copied through unchanged and leave bCurrentIndex as it was.
					lResult[i] = aLoggerIndexes[aPosition+i];
				}
			}
			return lResult;
		}

		/// <summary>
		/// aLoggerIndexes[aPosition] is the value to check, and the next aCount-1 entries are its
		/// context. aCurrentIndex 0 disables the upper bound.
		/// </summary>
		private static UInt64 CorrectValue(
			UInt64 aCurrentIndex,
			UInt64[] aLoggerIndexes,
			int aPosition,
			byte aCount)
		{
			UInt64 lIndexToCorrect = aLoggerIndexes[aPosition];

			UInt64 lCorrectedValue = lIndexToCorrect;

			// The raw value is kept only when all three conditions are true. Any false one sends
			// it to the candidate search.
			bool first_condition = false, second_condition = false, third_condition = false;
			bool cCurrent_Index_is_set = aCurrentIndex != 0;
			UInt64 maxValue = 0, sumValue = 0;

			for(int i=aPosition+1; i<aPosition+aCount; i++)
			{
				// maxValue is the largest following entry that does not exceed the bound (any
				// entry when the bound is 0). It stays 0 when there are no following entries.
				if(aLoggerIndexes[i] > maxValue && (aCurrentIndex == 0 || aLoggerIndexes[i] <= aCurrentIndex))
					maxValue = aLoggerIndexes[i];
				// The sum covers every following entry, including those left out of maxValue.
				sumValue += aLoggerIndexes[i];
			}

			// The raw value must not be smaller than the values that follow it.
			first_condition = lIndexToCorrect >= maxValue;
			if(first_condition)
			{
				// Without a bound, the average test is skipped.
				if(aCurrentIndex == 0)
				{
					second_condition = true;
				}
				else
				{
					// When aCount is 1 there is nothing to average, so sumValue stays 0. Then
					// second_condition is false and any nonzero bound forces the candidate search.
					if(aCount > 1)
						sumValue /= (UInt64)(aCount - 1);
					sumValue *= 10;
					// The bound must be below ten times the mean of the following entries. For
					// example, entries 12000 and 11000 give 11500 * 10 = 115000, so a bound of
					// 200000 fails here.
					second_condition = aCurrentIndex < sumValue;
				}
				if(second_condition)
				{
					UInt64 lIndexVaild12;
					// Inserts one zero digit above the highest even-sized group of low digits that
					// the value still reaches. For example, 12345 becomes 102345, 123 becomes 1023
					// and 7 becomes 70. A value of 0 stays 0.
					if(lIndexToCorrect / 10000000000 != 0)
						lIndexVaild12 = ((lIndexToCorrect / 10000000000) * 100000000000) + (lIndexToCorrect % 10000000000);
					else if(lIndexToCorrect / 100000000 != 0)
						lIndexVaild12 = ((lIndexToCorrect / 100000000) * 1000000000) + (lIndexToCorrect % 100000000);
					else if(lIndexToCorrect / 1000000 != 0)
						lIndexVaild12 = ((lIndexToCorrect / 1000000) * 10000000) + (lIndexToCorrect % 1000000);
					else if(lIndexToCorrect / 10000 != 0)
						lIndexVaild12 = ((lIndexToCorrect / 10000) * 100000) + (lIndexToCorrect % 10000);
					else if(lIndexToCorrect / 100 != 0)
						lIndexVaild12 = ((lIndexToCorrect / 100) * 1000) + (lIndexToCorrect % 100);
					else if(lIndexToCorrect != 0)
						lIndexVaild12 = lIndexToCorrect * 10;
					else
						lIndexVaild12 = 0;

					// The bound must be below the value with one zero put back. With bound 0 this
					// holds for any nonzero raw value, and it fails for raw 0.
					third_condition = aCurrentIndex < lIndexVaild12;
				}
			}

			if(!first_condition || !second_condition || !third_condition)
			{
				// Continuing the example above, raw 12345 with bound 200000 and maxValue 12000
				// gives candidates such as 123450 (index 0) and 102345 (index 2), both within
				// range.
				UInt64[] lPosibilities = CalculatePossibilities(lIndexToCorrect);

				// For each repeated value, the earliest earlier copy is set to 0. Zero is also the
				// mark for a rejected candidate in the filters below.
				for(int i=1; i<lPosibilities.Length; i++)
					for(int j=0; j<i; j++)
						if(lPosibilities[j] == lPosibilities[i])
						{
							lPosibilities[j] = 0;
							break;
						}
				// A candidate must be at least maxValue, so it never drops below the values that
				// follow it in the run.
				for(int i=0; i<lPosibilities.Length; i++)
					if(lPosibilities[i] < maxValue)
						lPosibilities[i] = 0;
				// A candidate must not exceed the bound, which is the previously corrected value
				// or the caller's starting index.
				if(cCurrent_Index_is_set)
					for(int i=0; i<lPosibilities.Length; i++)
						if(lPosibilities[i] > aCurrentIndex)
							lPosibilities[i] = 0;

				// The largest surviving candidate wins.
				UInt64 maxPos = 0;
				for(int i=0; i<lPosibilities.Length; i++)
					if(lPosibilities[i] > maxPos)
						maxPos = lPosibilities[i];
				// If every candidate was rejected, the raw value is returned unchanged.
				if(maxPos > 0)
					lCorrectedValue = maxPos;
			}
			return lCorrectedValue;
		}

		/// <summary>
		/// Builds 63 readings of the input with zero digits spliced into its decimal form. Digits
		/// are taken with / and % by powers of ten and shifted up past each inserted zero.
		/// </summary>
		private static UInt64[] CalculatePossibilities(UInt64 aIndexToCorrect)
		{
			UInt64[] lResult = new UInt64[63];
			// Indexes 0 to 5 each insert one zero, at 0, 2, 4, 6, 8 or 10 digits from the right.
			// For example, 1234 gives 12340 at index 0 and 12034 at index 1.
			lResult[0] = aIndexToCorrect * 10;
			lResult[1] = (aIndexToCorrect / 100) * 1000 + aIndexToCorrect % 100;
			lResult[2] = (aIndexToCorrect / 10000) * 100000 + aIndexToCorrect % 10000;
			lResult[3] = (aIndexToCorrect / 1000000) * 10000000 + aIndexToCorrect % 1000000;
			lResult[4] = (aIndexToCorrect / 100000000) * 1000000000 + aIndexToCorrect % 100000000;
			lResult[5] = (aIndexToCorrect / 10000000000) * 100000000000 + aIndexToCorrect % 10000000000;

			// Two zeros: one after the units digit and one above the low group. For example, 1234
			// becomes 123040.
			lResult[6] = (aIndexToCorrect/10) * 1000 + (aIndexToCorrect % 10) * 10;
			lResult[7] = (aIndexToCorrect/1000) * 100000 + ((aIndexToCorrect/10)%100) * 100 + (aIndexToCorrect % 10) * 10;
			lResult[8] = (aIndexToCorrect/100000) * 10000000 + ((aIndexToCorrect/10)%10000) * 100 + (aIndexToCorrect % 10) * 10;
			lResult[9] = (aIndexToCorrect/10000000) * 1000000000 + ((aIndexToCorrect/10)%1000000) * 100 + (aIndexToCorrect % 10) * 10;
			lResult[10] = (aIndexToCorrect/1000000000) * 100000000000 + ((aIndexToCorrect/10)%100000000) * 100 + (aIndexToCorrect % 10) * 10;

			lResult[11] = (aIndexToCorrect/1000) * 100000 + ((aIndexToCorrect/100)%10) * 1000 + aIndexToCorrect%100;
			lResult[12] = (aIndexToCorrect/100000) * 10000000 + ((aIndexToCorrect/1000)%100) * 10000 + ((aIndexToCorrect/100)%10) * 1000 + aIndexToCorrect%100;
			lResult[13] = (aIndexToCorrect/10000000) * 1000000000 + ((aIndexToCorrect/1000)%10000) * 10000 + ((aIndexToCorrect/100)%10) * 1000 + aIndexToCorrect%100;
			lResult[14] = (aIndexToCorrect/1000000000) * 100000000000 + ((aIndexToCorrect/1000)%1000000) * 10000 + ((aIndexToCorrect/100)%10) * 1000 + aIndexToCorrect%100;

			lResult[15] = (aIndexToCorrect/100000) * 10000000 + ((aIndexToCorrect/10000)%10) * 100000 + aIndexToCorrect%10000;
			lResult[16] = (aIndexToCorrect/10000000) * 1000000000 + ((aIndexToCorrect/100000)%100) * 1000000 + ((aIndexToCorrect/10000)%10) * 100000 + aIndexToCorrect%10000;
			lResult[17] = (aIndexToCorrect/1000000000) * 100000000000 + ((aIndexToCorrect/100000)%10000) * 1000000 + ((aIndexToCorrect/10000)%10) * 100000 + aIndexToCorrect%10000;

			lResult[18] = (aIndexToCorrect/10000000) * 1000000000 + ((aIndexToCorrect/1000000)%10) * 10000000 + aIndexToCorrect%1000000;
			lResult[19] = (aIndexToCorrect/1000000000) * 100000000000 + ((aIndexToCorrect/10000000)%100) * 100000000 + ((aIndexToCorrect/1000000)%10) * 10000000 + aIndexToCorrect%1000000;

			lResult[20] = (aIndexToCorrect/1000000000) * 100000000000 + ((aIndexToCorrect/100000000)%10) * 1000000000 + aIndexToCorrect%100000000;


			// Entries from here splice in three zeros. For example, index 21 turns 12345 into
			// 12304050.
			lResult[21] = (aIndexToCorrect/100) * 100000 + ((aIndexToCorrect/10)%10) * 1000 + (aIndexToCorrect%10)*10;
			lResult[22] = (aIndexToCorrect/10000) * 10000000 + ((aIndexToCorrect/100)%100) * 10000 + ((aIndexToCorrect/10)%10) * 1000 + (aIndexToCorrect%10)*10;
			lResult[23] = (aIndexToCorrect/1000000) * 1000000000 + ((aIndexToCorrect/100)%10000) * 10000 + ((aIndexToCorrect/10)%10) * 1000 + (aIndexToCorrect%10)*10;
			lResult[24] = (aIndexToCorrect/100000000) * 100000000000 + ((aIndexToCorrect/100)%1000000) * 10000 + ((aIndexToCorrect/10)%10) * 1000 + (aIndexToCorrect%10)*10;

			lResult[25] = (aIndexToCorrect/10000) * 10000000 + ((aIndexToCorrect/1000)%10) * 100000 + ((aIndexToCorrect/10)%100) * 100 + (aIndexToCorrect%10)*10;
			lResult[26] = (aIndexToCorrect/10000000) * 10000000000 + ((aIndexToCorrect/1000000)%10) * 1000000000 + ((aIndexToCorrect/10000)%100) * 1000000 + ((aIndexToCorrect/1000)%10) * 100000 + ((aIndexToCorrect/10)%100) * 100 + (aIndexToCorrect%10)*10;
			lResult[27] = (aIndexToCorrect/100000000) * 100000000000 + ((aIndexToCorrect/10000)%10000) * 1000000 + ((aIndexToCorrect/1000)%10) * 100000 + ((aIndexToCorrect/10)%100) * 100 + (aIndexToCorrect%10)*10;
			
			lResult[28] = (aIndexToCorrect/10000000) * 10000000000 + ((aIndexToCorrect/1000000)%10) * 1000000000 + ((aIndexToCorrect/100000)%10) * 10000000 + ((aIndexToCorrect/10)%10000) * 100 + (aIndexToCorrect%10)*10;
			lResult[29] = (aIndexToCorrect/100000000) * 100000000000 + ((aIndexToCorrect/1000000)%100) * 100000000 + ((aIndexToCorrect/100000)%10) * 10000000 + ((aIndexToCorrect/10)%10000) * 100 + (aIndexToCorrect%10)*10;

			lResult[30] = (aIndexToCorrect/100000000) * 100000000000 + ((aIndexToCorrect/10000000)%10) * 1000000000 + ((aIndexToCorrect/10)%1000000) * 100 + (aIndexToCorrect%10)*10;


			lResult[31] = (aIndexToCorrect/10000) * 10000000 + ((aIndexToCorrect/1000)%10) * 100000 + ((aIndexToCorrect/100)%10) * 1000 + aIndexToCorrect%100;
			lResult[32] = (aIndexToCorrect/1000000) * 1000000000 + ((aIndexToCorrect/10000)%100) * 1000000 + ((aIndexToCorrect/1000)%10) * 100000 + ((aIndexToCorrect/100)%10) * 1000 + aIndexToCorrect%100;
			lResult[33] = (aIndexToCorrect/100000000) * 100000000000 + ((aIndexToCorrect/10000)%10000) * 1000000 + ((aIndexToCorrect/1000)%10) * 100000 + ((aIndexToCorrect/100)%10) * 1000 + aIndexToCorrect%100;

			lResult[34] = (aIndexToCorrect/1000000) * 1000000000 + ((aIndexToCorrect/100000)%10) * 10000000 + ((aIndexToCorrect/1000)%100) * 10000 + ((aIndexToCorrect/100)%10) * 1000 + aIndexToCorrect%100;
			lResult[35] = (aIndexToCorrect/100000000) * 100000000000 + ((aIndexToCorrect/1000000)%100) * 100000000 + ((aIndexToCorrect/100000)%10) * 10000000 + ((aIndexToCorrect/1000)%100) * 10000 + ((aIndexToCorrect/100)%10) * 1000 + aIndexToCorrect%100;

			lResult[36] = (aIndexToCorrect/100000000) * 100000000000 + ((aIndexToCorrect/10000000)%10) * 1000000000 + ((aIndexToCorrect/1000)%10000) * 10000 + ((aIndexToCorrect/100)%10) * 1000 + aIndexToCorrect%100;

			lResult[37] = (aIndexToCorrect/1000000) * 1000000000 + ((aIndexToCorrect/100000)%10) * 10000000 + ((aIndexToCorrect/10000)%10) * 100000 + aIndexToCorrect%10000;
			lResult[38] = (aIndexToCorrect/100000000) * 100000000000 + ((aIndexToCorrect/1000000)%100) * 100000000 + ((aIndexToCorrect/100000)%10) * 10000000 + ((aIndexToCorrect/10000)%10) * 100000 + aIndexToCorrect%10000;
			lResult[39] = (aIndexToCorrect/100000000) * 100000000000 + ((aIndexToCorrect/10000000)%10) * 1000000000 + ((aIndexToCorrect/100000)%100) * 1000000 + ((aIndexToCorrect/10000)%10) * 100000 + aIndexToCorrect%10000;

			lResult[40] = (aIndexToCorrect/100000000) * 100000000000 + ((aIndexToCorrect/10000000)%10) * 1000000000 + ((aIndexToCorrect/1000000)%10) * 10000000 + aIndexToCorrect%1000000;


			// Entries from here splice in four zeros. For example, index 41 turns 12345 into
			// 120304050.
			lResult[41] = (aIndexToCorrect/1000) * 10000000 + ((aIndexToCorrect/100)%10) * 100000 + ((aIndexToCorrect/10)%10) * 1000 + (aIndexToCorrect%10)*10;
			lResult[42] = (aIndexToCorrect/100000) * 1000000000 + ((aIndexToCorrect/1000)%100) * 1000000 + ((aIndexToCorrect/100)%10) * 100000 + ((aIndexToCorrect/10)%10) * 1000 + (aIndexToCorrect%10)*10;
			lResult[43] = (aIndexToCorrect/10000000) * 100000000000 + ((aIndexToCorrect/1000)%10000) * 1000000 + ((aIndexToCorrect/100)%10) * 100000 + ((aIndexToCorrect/10)%10) * 1000 + (aIndexToCorrect%10)*10;

			lResult[44] = (aIndexToCorrect/1000000) * 100000000000 + ((aIndexToCorrect/100000)%10) * 1000000000 + ((aIndexToCorrect/10000)%10) * 10000000 + ((aIndexToCorrect/100)%100) * 10000 + ((aIndexToCorrect/10)%10) * 1000 + (aIndexToCorrect%10)*10;

			lResult[45] = (aIndexToCorrect/10000000) * 100000000000 + ((aIndexToCorrect/100000)%100) * 100000000 + ((aIndexToCorrect/10000)%10) * 10000000 + ((aIndexToCorrect/100)%100) * 10000 + ((aIndexToCorrect/10)%10) * 1000 + (aIndexToCorrect%10)*10;

			lResult[46] = (aIndexToCorrect/10000000) * 100000000000 + ((aIndexToCorrect/1000000)%10) * 1000000000 + ((aIndexToCorrect/100)%10000) * 10000 + ((aIndexToCorrect/10)%10) * 1000 + (aIndexToCorrect%10)*10;

			lResult[47] = (aIndexToCorrect/100000) * 1000000000 + ((aIndexToCorrect/10000)%10) * 10000000 + ((aIndexToCorrect/1000)%10) * 100000 + ((aIndexToCorrect/10)%100) * 100 + (aIndexToCorrect%10)*10;
			lResult[48] = (aIndexToCorrect/10000000) * 100000000000 + ((aIndexToCorrect/100000)%100) * 100000000 + ((aIndexToCorrect/10000)%10) * 10000000 + ((aIndexToCorrect/1000)%10) * 100000 + ((aIndexToCorrect/10)%100) * 100 + (aIndexToCorrect%10)*10;

			lResult[49] = (aIndexToCorrect/10000000) * 100000000000 + ((aIndexToCorrect/1000000)%10) * 1000000000 + ((aIndexToCorrect/10000)%100) * 1000000 + ((aIndexToCorrect/1000)%10) * 100000 + ((aIndexToCorrect/10)%100) * 100 + (aIndexToCorrect%10)*10;

			lResult[50] = (aIndexToCorrect/10000000) * 100000000000 + ((aIndexToCorrect/1000000)%10) * 1000000000 + ((aIndexToCorrect/100000)%10) * 10000000 + ((aIndexToCorrect/10)%10000) * 100 + (aIndexToCorrect%10)*10;


			lResult[51] = (aIndexToCorrect/100000) * 1000000000 + ((aIndexToCorrect/10000)%10) * 10000000 + ((aIndexToCorrect/1000)%10) * 100000 + ((aIndexToCorrect/100)%10) * 1000 + aIndexToCorrect%100;
			lResult[52] = (aIndexToCorrect/10000000) * 100000000000 + ((aIndexToCorrect/100000)%100) * 100000000 + ((aIndexToCorrect/10000)%10) * 10000000 + ((aIndexToCorrect/1000)%10) * 100000 + ((aIndexToCorrect/100)%10) * 1000 + aIndexToCorrect%100;

			lResult[53] = (aIndexToCorrect/10000000) * 100000000000 + ((aIndexToCorrect/1000000)%10) * 1000000000 + ((aIndexToCorrect/10000)%100) * 1000000 + ((aIndexToCorrect/1000)%10) * 100000 + ((aIndexToCorrect/100)%10) * 1000 + aIndexToCorrect%100;

			lResult[54] = (aIndexToCorrect/10000000) * 100000000000 + ((aIndexToCorrect/1000000)%10) * 1000000000 + ((aIndexToCorrect/100000)%10) * 10000000 + ((aIndexToCorrect/1000)%100) * 10000 + ((aIndexToCorrect/100)%10) * 1000 + aIndexToCorrect%100;

			lResult[55] = (aIndexToCorrect/10000000) * 100000000000 + ((aIndexToCorrect/1000000)%10) * 1000000000 + ((aIndexToCorrect/100000)%10) * 10000000 + ((aIndexToCorrect/10000)%10) * 100000 + aIndexToCorrect%10000;
			// Five zeros: index 56 turns 12345 into 1020304050.
			lResult[56] = (aIndexToCorrect/10000) * 1000000000 + ((aIndexToCorrect/1000)%10) * 10000000 + ((aIndexToCorrect/100)%10) * 100000 + ((aIndexToCorrect/10)%10) * 1000 + aIndexToCorrect%10*10;
			// From here the top term is taken % 10, so digits above the seventh (above the sixth
			// at index 62) are dropped from the candidate.
			lResult[57] = ((aIndexToCorrect/1000000)%10) * 100000000000 + ((aIndexToCorrect/10000)%100) * 100000000 + ((aIndexToCorrect/1000)%10) * 10000000 + ((aIndexToCorrect/100)%10) * 100000 + ((aIndexToCorrect/10)%10) * 1000 + aIndexToCorrect%10*10;
			lResult[58] = ((aIndexToCorrect/1000000)%10) * 100000000000 + ((aIndexToCorrect/100000)%10) * 1000000000 + ((aIndexToCorrect/1000)%100) * 1000000 + ((aIndexToCorrect/100)%10) * 100000 + ((aIndexToCorrect/10)%10) * 1000 + aIndexToCorrect%10*10;
			lResult[59] = ((aIndexToCorrect/1000000)%10) * 100000000000 + ((aIndexToCorrect/100000)%10) * 1000000000 + ((aIndexToCorrect/10000)%10) * 10000000 + ((aIndexToCorrect/100)%100) * 10000 + ((aIndexToCorrect/10)%10) * 1000 + aIndexToCorrect%10*10;
			lResult[60] = ((aIndexToCorrect/1000000)%10) * 100000000000 + ((aIndexToCorrect/100000)%10) * 1000000000 + ((aIndexToCorrect/10000)%10) * 10000000 + ((aIndexToCorrect/1000)%10) * 100000 + ((aIndexToCorrect/10)%100) * 100 + aIndexToCorrect%10*10;
			lResult[61] = ((aIndexToCorrect/1000000)%10) * 100000000000 + ((aIndexToCorrect/100000)%10) * 1000000000 + ((aIndexToCorrect/10000)%10) * 10000000 + ((aIndexToCorrect/1000)%10) * 100000 + ((aIndexToCorrect/100)%10) * 1000 + aIndexToCorrect%100;
			lResult[62] = ((aIndexToCorrect/100000)%10) * 100000000000 + ((aIndexToCorrect/10000)%10) * 1000000000 + ((aIndexToCorrect/1000)%10) * 10000000 + ((aIndexToCorrect/100)%10) * 100000 + ((aIndexToCorrect/10)%10) * 1000 + aIndexToCorrect%10*10;

			// Entries are in no value order. Callers only filter them and take the maximum.
			return lResult;
		}
	}
}
