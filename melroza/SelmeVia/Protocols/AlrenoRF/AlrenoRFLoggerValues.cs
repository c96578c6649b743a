/*
 * Decodes a bit-packed, variable-length stream of logger readings that starts at byte 20 of a data
 * block, and hands them out one by one as an enumerator. Each record is a prefix code: either a
 * change to a running absolute value or a new absolute value, sometimes with an explicit
 * timestamp. Values and timestamps both run backwards: each change is subtracted from the running
 * value, and each step moves the timestamp back one logging interval. The cursor, running value,
 * value width and timestamp are state shared by the decoder methods, and Reset restores all of
 * them.
 */
using System;
using System.Resources;
using SelmeVia;
using System.Collections.Generic;
using System.Collections;

namespace SelmeVia.Protocols.AlrenoRF
{
	/// <summary>
	/// The object is its own enumerator, and GetEnumerator resets it, so a second enumeration
	/// restarts the first rather than running beside it.
	/// </summary>
	public class AlrenoRFLoggerValues : IEnumerable<AlrenoRFLoggerValue>, IEnumerator<AlrenoRFLoggerValue>
	{
		private static ResourceManagerEx rm = new ResourceManagerEx("SelmeVia.Protocols.AlrenoRF.SIRTTelegram");

		public static string rsLoggerDataDamaged { get { return rm.GetString("LoggerDataDamaged"); } }

		/// <summary>
		/// Bit offsets count from this byte, so bit 0 is the most significant bit of byte 20.
		/// </summary>
		const int _DatafileHeaderLength = 20;

		/// <summary>
		/// Entry n keeps the low n bits, for n from 0 to 32, which is why GetBits allows counts up
		/// to 32.
		/// </summary>
		uint [] _GetBitsMask = 
		{
			0x00000000,
			0x00000001,
			0x00000003,
			0x00000007,
			0x0000000F,
			0x0000001F,
			0x0000003F,
			0x0000007F,
			0x000000FF,
			0x000001FF,
			0x000003FF,
			0x000007FF,
			0x00000FFF,
			0x00001FFF,
			0x00003FFF,
			0x00007FFF,
			0x0000FFFF,
			0x0001FFFF,
			0x0003FFFF,
			0x0007FFFF,
			0x000FFFFF,
			0x001FFFFF,
			0x003FFFFF,
			0x007FFFFF,
			0x00FFFFFF,
			0x01FFFFFF,
			0x03FFFFFF,
			0x07FFFFFF,
			0x0FFFFFFF,
			0x1FFFFFFF,
			0x3FFFFFFF,
			0x7FFFFFFF,
			0xFFFFFFFF,
		};
		byte [] _Data;
		DateTime _CurrentTimeStamp;
		int _EndBitOffset;
		int _BitOffset;
		int _AbsolutValueSize;
		int _LoggingInterval;
		bool _AreDailyValues;
		uint _AbsolutValue;
		AlrenoRFLogContent _LogContent;
		AlrenoRFLoggerValue _Current;

		internal AlrenoRFLoggerValues(byte [] aData, AlrenoRFLogContent aLogContent, int aLoggingInterval)
		{
			_Data = aData;
			// The payload length in bits is byte 7 minus 14, times 8; for example, byte 7 = 30
			// gives 128 bits.
			_EndBitOffset = (aData[7] - 14) * 8;
			_LogContent = aLogContent;
			_LoggingInterval = aLoggingInterval;
			// With no interval given, a full trial decode picks day or month steps. That decode
			// moves the cursor and the running state, so Reset must follow it.
			if (aLoggingInterval == 0)
				_AreDailyValues = AreDailyValues();
			Reset();
		}
		public int AbsolutValueSize { get { return _AbsolutValueSize; } } 
		#region IEnumerable<AlrenoRFLoggerValue> Members

		public IEnumerator<AlrenoRFLoggerValue> GetEnumerator() { Reset(); return this; }

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			Reset();
			return this;
		}

		#endregion

		#region IEnumerator<AlrenoRFLoggerValue> Members

		public AlrenoRFLoggerValue Current { get { return _Current; } }

		#endregion

		#region IDisposable Members

		public void Dispose() { }

		#endregion

		#region IEnumerator Members

		object System.Collections.IEnumerator.Current { get { return _Current; } }

		public bool MoveNext()
		{
			if (_BitOffset >= _EndBitOffset)
				return false;
			_Current = GetNextValue();
			return _Current != null;
		}

		public void Reset()
		{
			_BitOffset = 0;
			_Current = null;
			_AbsolutValue = 0;
			_AbsolutValueSize = 8;
			_CurrentTimeStamp = DateTime.MaxValue;
		}

		#endregion
		/// <summary>
		/// Reads bits MSB-first at the cursor and advances it. For example, cursor 3 and count 6
		/// load bytes 20 and 21 as 16 bits. The cursor becomes 9, 9 % 8 = 1, so the value is
		/// shifted right by 7 and masked to 6 bits. A span of up to 5 bytes fits in the ulong.
		/// </summary>
		uint GetBits(int aBitCount)
		{
			if (_BitOffset + aBitCount > _EndBitOffset)
				throw new Exception(rsLoggerDataDamaged);

			int lStartBitOffset = _DatafileHeaderLength + _BitOffset / 8;
			_BitOffset += aBitCount;
			int lEndBitOffset = _DatafileHeaderLength + (_BitOffset - 1) / 8;
			ulong lLocalValue = 0;
			for (int i = lStartBitOffset; i <= lEndBitOffset; i++)
				lLocalValue = lLocalValue << 8 | _Data[i];
			int lRestBits = _BitOffset % 8;
			if (lRestBits != 0)
				lLocalValue = lLocalValue >> (8 - lRestBits);
			return (uint) lLocalValue & _GetBitsMask[aBitCount];
		}
		/// <summary>
		/// Same read as above, but at a given offset and without moving the cursor.
		/// </summary>
		internal uint GetBits(int aBitOffset, int aBitCount)
		{
			if (aBitOffset + aBitCount > _EndBitOffset)
				throw new Exception(rsLoggerDataDamaged);

			int lStartBitOffset = _DatafileHeaderLength + aBitOffset / 8;
			aBitOffset += aBitCount;
			int lEndBitOffset = _DatafileHeaderLength + (aBitOffset - 1) / 8;
			ulong lLocalValue = 0;
			for (int i = lStartBitOffset; i <= lEndBitOffset; i++)
				lLocalValue = lLocalValue << 8 | _Data[i];
			int lRestBits = aBitOffset % 8;
			if (lRestBits != 0)
				lLocalValue = lLocalValue >> (8 - lRestBits);
			return (uint) lLocalValue & _GetBitsMask[aBitCount];
		}
		/// <summary>
		/// Prefix codes are 0 for no change, 10 for a 2-bit field, 110 for 4 bits, 1110 for 8,
		/// 11110 for 16, and 111110 for an absolute record. Reaching the end right after a prefix
		/// bit ends the stream with null.
		/// </summary>
		AlrenoRFLoggerValue GetNextValue()
		{
			int lStartBitOffset = _BitOffset;
			uint lDeltaValue = GetBits(1);
			if (lDeltaValue == 0)
				return CreateValue(GetNextTimeStamp(), 0, lStartBitOffset, _BitOffset - lStartBitOffset, AlrenoRFLoggerValueKey.Zero);
			if (_BitOffset >= _EndBitOffset)
				return null;
			lDeltaValue = GetBits(1);
			if (_BitOffset >= _EndBitOffset)
				return null;
			if (lDeltaValue == 0)
			{
				lDeltaValue = GetBits(2);
				// A 2-bit field of 0 means an absolute value of the current width follows, not a
				// change of 0.
				if (lDeltaValue == 0)
				{
					_AbsolutValue = GetBits(_AbsolutValueSize);
					return CreateValue(GetNextTimeStamp(), 0, lStartBitOffset, _BitOffset - lStartBitOffset, AlrenoRFLoggerValueKey.ValueAbsolut);
				}
				return CreateValue(GetNextTimeStamp(), lDeltaValue, lStartBitOffset, _BitOffset - lStartBitOffset, AlrenoRFLoggerValueKey.Value2);
			}
			lDeltaValue = GetBits(1);
			if (_BitOffset >= _EndBitOffset)
				return null;
			if (lDeltaValue == 0)
			{
				lDeltaValue = GetBits(4);
				AlrenoRFLoggerValueKey lKey = AlrenoRFLoggerValueKey.Value4;
				// Fields below 4 start with 00. Stepping back one bit reuses the last of the four
				// bits as the first bit of the following field.
				if (lDeltaValue < 4)
				{
					_BitOffset--;
					if (lDeltaValue < 2)
					{
						// 0xFFFFFFFF - n is -(n+1) in uint arithmetic, so subtracting it raises
						// the value by 1 to 16.
						lDeltaValue = 0xFFFFFFFF - GetBits(4);
						lKey = AlrenoRFLoggerValueKey.ValueNegative4;
					}
					else
					{
						// 0xFFFFFFEF - n is -(n+17), so the value rises by 17 to 272, continuing
						// past the 4-bit range.
						lDeltaValue = 0xFFFFFFEF - GetBits(8);
						lKey = AlrenoRFLoggerValueKey.ValueNegative8;
					}
				}
				return CreateValue(GetNextTimeStamp(), lDeltaValue, lStartBitOffset, _BitOffset - lStartBitOffset, lKey);
			}
			lDeltaValue = GetBits(1);
			if (_BitOffset >= _EndBitOffset)
				return null;
			if (lDeltaValue == 0)
			{
				lDeltaValue = GetBits(8);
				return CreateValue(GetNextTimeStamp(), lDeltaValue, lStartBitOffset, _BitOffset - lStartBitOffset, AlrenoRFLoggerValueKey.Value8);
			}
			lDeltaValue = GetBits(1);
			if (_BitOffset >= _EndBitOffset)
				return null;
			if (lDeltaValue == 0)
			{
				lDeltaValue = GetBits(16);
				return CreateValue(GetNextTimeStamp(), lDeltaValue, lStartBitOffset, _BitOffset - lStartBitOffset, AlrenoRFLoggerValueKey.Value16);
			}
			lDeltaValue = GetBits(1);
			if (_BitOffset >= _EndBitOffset)
				return null;
			if (lDeltaValue == 0)
			{
				// The width is 8, 16, 24 or 32 bits, and it stays in force for later 10 00 records
				// until Reset restores 8.
				uint lBytes = GetBits(2);
				_AbsolutValueSize = (int)(lBytes + 1) * 8;
				uint lTimeStampSize = GetBits(2);
				if (lTimeStampSize == 3)
					throw new Exception(rsLoggerDataDamaged);
				_AbsolutValue = GetBits(_AbsolutValueSize);
				// Timestamp code 2 is a full 32-bit time. Code 1 goes back a 16-bit number of
				// seconds from a time that must already be set. Code 0 takes the usual interval
				// step.
				if (lTimeStampSize == 2)
					_CurrentTimeStamp = (DateTime)new AlrenoRFDateTime(GetBits(32));
				else if (lTimeStampSize == 1)
				{
					if (_CurrentTimeStamp == DateTime.MaxValue)
						throw new Exception(rsLoggerDataDamaged);
					_CurrentTimeStamp = _CurrentTimeStamp.AddSeconds(-GetBits(16));
				}
				else
					_CurrentTimeStamp = GetNextTimeStamp();
				return CreateValue(_CurrentTimeStamp, 0, lStartBitOffset, _BitOffset - lStartBitOffset, AlrenoRFLoggerValueKey.ValueAbsolutTimestamp);
			}
			// A sixth 1 bit within one bit of the end is read as end of data; anywhere else it is
			// an error.
			if (_BitOffset + 1 >= _EndBitOffset)
				return null;
			throw new Exception(rsLoggerDataDamaged);
		}
		AlrenoRFLoggerValue CreateValue(DateTime aTimeStamp, uint aDecrement, int aBitOffset, int aBitSize, AlrenoRFLoggerValueKey aKey)
		{
			int lBitOffset = aBitOffset;
			aBitOffset += aBitSize;
			// Uint arithmetic wraps, which lets the negative keys' large decrements act as
			// increases.
			_AbsolutValue -= aDecrement;
			return new AlrenoRFLoggerValue(aTimeStamp, _AbsolutValue, _LogContent, lBitOffset, aBitSize, aKey, (int)aDecrement);
		}
		DateTime GetNextTimeStamp()
		{
			if (_CurrentTimeStamp == DateTime.MinValue)
				throw new Exception(rsLoggerDataDamaged);
			// Stepping back uses the interval in minutes when one is set, otherwise one day or one
			// month.
			if (_LoggingInterval != 0)
				_CurrentTimeStamp = _CurrentTimeStamp.AddMinutes(-_LoggingInterval);
			else if (_AreDailyValues)
				_CurrentTimeStamp = _CurrentTimeStamp.AddDays(-1);
			else
				_CurrentTimeStamp = _CurrentTimeStamp.AddMonths(-1);
			return _CurrentTimeStamp;
		}
		bool AreDailyValues()
		{
			try
			{
				// This pass runs with month steps because the daily flag is still false. Any
				// exception, or an empty stream, gives false.
				AlrenoRFLoggerValue lFirstValue = GetNextValue();
				AlrenoRFLoggerValue lLastValue = null;
				if (lFirstValue == null)
					return false;
				int lLoopCount = 0;
				while (true)
				{
					if (_BitOffset >= _EndBitOffset)
						break;
					AlrenoRFLoggerValue lValue = GetNextValue();
					if (lValue == null)
						break;
					lLastValue = lValue;
					lLoopCount++;
				}
				// Daily means the span in days between the first and last stamps equals the number
				// of values read after the first.
				return (lFirstValue.TimeStamp - lLastValue.TimeStamp).Days == lLoopCount;
			}
			catch { }
			return false;
		}
	}
}
