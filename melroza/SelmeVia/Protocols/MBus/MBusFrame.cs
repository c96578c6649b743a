/*
 * Decodes and builds M-Bus long and short frames. ProcessLongFrame validates a received long
 * frame, reads the address and CI field, and strips the frame envelope. The caller then passes the
 * remaining payload to ProcessFixedStructure or ProcessVarStructure, according to the header type
 * returned. Those methods fill the caller's DataHeader and append one CounterResult per decoded
 * value to the caller's list, using the BufferTo* converters to turn raw bytes into numbers, dates
 * and floats. CreateLongFrame, CreateShortFrame and GetNextFrame assemble outgoing frames and
 * split a buffer that holds several frames. The static TrimmedData flag, shared by all callers,
 * relaxes length, stop-byte and checksum checks throughout parsing.
 */
using System;
using System.Collections;

namespace SelmeVia.Protocols.MBus
{
	/// <summary>
	/// Gemäß mbus-protocol-2-0-db-d.pdf
	/// </summary>
	public static class MBusFrame
	{	
		#region MBusDataType
		/// <summary>
		/// Values match the low four bits of a DIF byte. processDIB casts that nibble straight to
		/// this enum, and getValue and decodeVarValue use it to pick the byte count and the
		/// decoder.
		/// </summary>
		public enum MBusDataType : int
		{
			NoData		= 0,
			Int8		= 1,
			Int16		= 2,
			Int24		= 3,
			Int32		= 4,
			Real32		= 5,
			Int48		= 6,
			Int64		= 7,
			Selection	= 8,
			BCD2		= 9,
			BCD4		= 10,
			BCD6		= 11,
			BCD8		= 12,
			Variable	= 13,
			BCD12		= 14,
			Special		= 15
		}
		#endregion
		
		#region Public fields
		public const byte MBusSFStartByte = 0x10;
		public const byte MBusLFStartByte = 0x68;
		public const byte MBusStopByte    = 0x16;
		/// <summary>
		/// Bounds checked by checkLongFrame on the whole received frame, including start, length,
		/// checksum and stop bytes; a 6-byte frame must carry an L field of 0 when the full checks
		/// run.
		/// </summary>
		public const int MinMBusLFLength  = 6;
		public const int MaxMBusLFLength  = 258;
		/// <summary>
		/// A short frame is start byte, C, A, checksum and stop byte, as assembled by
		/// CreateShortFrame.
		/// </summary>
		public const int MBusSFLength     = 5;
		public const int MBusCFLength     = 9;
		/// <summary>
		/// Largest payload CreateLongFrame accepts; with 252 data bytes the L field is 252 + 3 =
		/// 255, the largest value a byte holds.
		/// </summary>
		const int maxMBusLFDataLength     = 252;

		//! Headers without VAB or DAB
		const int variableHeaderLength72 =  12;
		/// <summary>
		/// The reduced header is access number, status and a two-byte signature, read by
		/// processVarHeader at offsets 0 to 3; the full header puts four ID bytes, two manufacturer
		/// bytes, version and medium in front of them, giving 12.
		/// </summary>
		const int variableHeaderLength7A =  4;
		/// <summary>
		/// An empty header carries no bytes, so ProcessVarStructure hands the payload straight to
		/// the data-block loop.
		/// </summary>
		const int variableHeaderLength78 =  0;
		/// <summary>
		/// Four ID bytes, access number and status, as read by processFixedHeader.
		/// </summary>
		const int fixedHeaderLength      =  6;
		/// <summary>
		/// Static and public, so setting it changes every later parse in the process. When true,
		/// checkLongFrame skips the L-field, stop-byte and checksum checks, and getVIB and
		/// getExtension return what they have at the end of data instead of throwing.
		/// ProcessFixedStructure also accepts a tail that is not a whole record, and GetNextFrame
		/// splits at a fixed 130-byte boundary.
		/// </summary>
		public static bool TrimmedData = false;
		#endregion
		
		#region Resource strings
		/// <summary>
		/// Localized messages are looked up by key through this manager; the texts further down
		/// that are returned as literals are not localized.
		/// </summary>
		static System.Resources.ResourceManager rm = new ResourceManagerEx("SelmeVia.Protocols.MBus.MBusFrame");

		/// <summary>
		/// ResourceStrings TextMappings.rsDataTooLong
		/// </summary>
		static string rsDataTooLong
		{
			get { return rm.GetString("DataTooLong.");}
		}
		/// <summary>
		/// ResourceStrings TextMappings.rsInvalidMBusLongFrame
		/// </summary>
		static string rsInvalidMBusLongFrame
		{
			get { return rm.GetString("InvalidFrame");}
		}
		/// <summary>
		/// ResourceStrings TextMappings.rsDamagedFrame
		/// </summary>
		static string rsDamagedFrame
		{
			get { return rm.GetString("FrameIsDamaged");}
		}
		/// <summary>
		/// ResourceStrings TextMappings.rsInvalidValue
		/// </summary>
		static string rsInvalidValue
		{
			get { return rm.GetString("InvalidValue");}
		}
		/// <summary>
		/// ResourceStrings TextMappings.rsInvalidDateTime
		/// </summary>
		static string rsInvalidDateTime
		{
			get { return rm.GetString("InvalidDateTime");}
		}
		/// <summary>
		/// ResourceStrings TextMappings.rsInvalidBCD
		/// </summary>
		static string rsInvalidBCD
		{
			get { return rm.GetString("InvalidBCD");}
		}
		/// <summary>
		/// ResourceStrings TextMappings.rsNoData
		/// </summary>
		static string rsNoData
		{
			get { return rm.GetString("NoData");}
		}
		/// <summary>
		/// ResourceStrings TextMappings.rsNotSupported
		/// </summary>
		static string rsNotSupported
		{
			// Used as a format string with one placeholder, which callers fill with a more
			// specific reason through string.Format.
			get { return "Feature not supported ({0}).";}
		}
		/// <summary>
		/// ResourceStrings TextMappings.rsUnknownVIF
		/// </summary>
		static string rsUnknownVIF
		{
			get { return "unknown VIF";}
		}
		/// <summary>
		/// ResourceStrings TextMappings.rsUnknownDIF
		/// </summary>
		static string rsUnknownDIF
		{
			get { return "unknown DIF";}
		}
		/// <summary>
		/// ResourceStrings TextMappings.rsUnknownVIFE
		/// </summary>
		static string rsUnknownVIFE
		{
			get { return "unknown VIFE";}
		}
		/// <summary>
		/// ResourceStrings TextMappings.rsSelection
		/// </summary>
		static string rsSelection
		{
			get { return "selection for readout";}
		}
		/// <summary>
		/// ResourceStrings TextMappings.rsGlobalRequest
		/// </summary>
		static string rsGlobalRequest
		{
			get { return "global readout request";}
		}
		/// <summary>
		/// ResourceStrings TextMappings.rsLongReal
		/// </summary>
		static string rsLongReal
		{
			get { return "long real";}
		}
		/// <summary>
		/// ResourceStrings TextMappings.rsVariableData
		/// </summary>
		static string rsVariableData
		{
			get { return "unknown variable data";}
		}
		/// <summary>
		/// ResourceStrings TextMappings.rsUnknownVarHeaderType
		/// </summary>
		static string rsUnknownVarHeaderType
		{
			get { return "unknown variable data header type";}
		}
		/// <summary>
		/// ResourceStrings TextMappings.rsUnknownValue
		/// </summary>
		static string rsUnknownValue
		{
			get { return "unknown value";}
		}
		#endregion
		
		#region Private Methods
		
		/// <summary>
		/// Long-Frame prüfen
		/// </summary>
		/// <param name="data">Daten, die geprüft werden sollen</param>
		static void checkLongFrame(ByteBuffer data)
		{
			// Every failure raises the same InvalidLongFrame exception, so callers cannot tell
			// which check failed. The first three checks run even with TrimmedData set, so a
			// trimmed frame still needs both start bytes and the repeated L byte.
			if (data.Count < MinMBusLFLength || data.Count > MaxMBusLFLength)
				throw new MBusException(MBusExceptionKind.InvalidLongFrame, rsInvalidMBusLongFrame);
			if (data[0] != MBusLFStartByte || data[3] != MBusLFStartByte)
				throw new MBusException(MBusExceptionKind.InvalidLongFrame, rsInvalidMBusLongFrame);
			if (data[1] != data[2])
				throw new MBusException(MBusExceptionKind.InvalidLongFrame, rsInvalidMBusLongFrame);
			if (!TrimmedData) {
				// L counts C, A, CI and the user data, so the whole frame is L plus six envelope
				// bytes: two start bytes, two L bytes, checksum and stop byte.
				if (data[1] != data.Count - 6)
					throw new MBusException(MBusExceptionKind.InvalidLongFrame, rsInvalidMBusLongFrame);
				if (data[data.Count - 1] != MBusStopByte)
					throw new MBusException(MBusExceptionKind.InvalidLongFrame, rsInvalidMBusLongFrame);
				// The checksum is the byte-wrapping sum from the C field at index 4 up to the byte
				// before the checksum; for example C=08h, A=05h, CI=72h with no data sums to 7Fh.
				byte checksum = 0;
				for (int i = 4; i < data.Count - 2; i++)
					checksum += data[i];
				if (data[data.Count - 2] != checksum)
					throw new MBusException(MBusExceptionKind.InvalidLongFrame, rsInvalidMBusLongFrame);
			}
		}

		#region Wert-Konvertierung
		/// <summary>
		/// Bit i von b
		/// </summary>
		/// <param name="b">Byte</param>
		/// <param name="i">Welches Bit (von 1 bis 8)</param>
		public static bool Bit(byte b, int i)
		{
			// i counts from 1, so Bit(b, 1) tests mask 01h and Bit(b, 3) tests mask 04h.
			byte x = (byte) (1 << (i - 1));
			return (b & x) == x;
		}

		/// <summary>
		/// ersten count Bits von b
		/// </summary>
		/// <param name="b">Byte</param>
		/// <param name="count">Anzahl der Bit, die zurückgeliefert werden</param>
		public static byte FirstBits(byte b, int count)
		{
			// 2 << (count - 1) equals 2^count, so the mask keeps the low count bits:
			// FirstBits(2Dh, 2) gives 1 and FirstBits(2Dh, 3) gives 5.
			int mask = (int) (2 << (count - 1)) - 1;
			return (byte) (b & mask);
		}

		/// <summary>
		/// Konvertiert die Daten in data (8-Bit-Codierung BCD, LSB zuerst) in einen <c>double</c>-Wert.
		/// </summary>
		/// <param name="data">
		/// Enthält die 8-Bit-BCD-Codierung (data[0] = LSB):
		/// data[0] = 27h, data[1] = 35h, data[2] = 14h entspricht 143527,000000
		/// </param>
		public static double BufferToTypeA(ByteBuffer data)
		{
			// Each byte holds two decimal digits, with the low nibble as the lower digit, and each
			// later byte is worth 100 times more. So 27h 35h 14h adds 27, then 35 x 100, then 14 x
			// 10000, giving 143527. Any nibble above 9 raises InvalidBCDData naming that nibble,
			// and an empty buffer yields 0.
			double result = 0;
			double mul = 1;
			foreach (byte b in data) {
				byte lsnib = (byte) (b & 0xF);
				if (lsnib > 0x09) 
					throw new MBusException(MBusExceptionKind.InvalidBCDData, rsInvalidBCD + " (" + lsnib.ToString("X2") + "h)");
				byte msnib = (byte) ((b & 0xF0) >> 4);
				if (msnib > 0x09) 
					throw new MBusException(MBusExceptionKind.InvalidBCDData, rsInvalidBCD + " (" + msnib.ToString("X2") + "h)");
				result += lsnib * mul + msnib * mul * 10;
				mul *= 100;
			}
			return result;
		}

		/// <summary>
		/// Konvertiert <c>value</c> in ein <see cref="ByteBuffer"/> mit <c>byte[count]</c>-Codierung.
		/// </summary>
		/// <param name="value">Zu konvertierender Wert</param>
		/// <param name="bytes">
		/// Länge des <see cref="ByteBuffer"/>.
		/// Kann nur 1, 2, 3, 4, 6 oder 8 sein.
		/// </param>
		public static ByteBuffer TypeAToBuffer(double value, int bytes)
		{
			// Lengths above 8 are capped at 8, and the fractional part of value is dropped by the
			// ulong cast.
			ByteBuffer buffer = new ByteBuffer(bytes > 8 ? 8 : bytes);
			ulong mul = (ulong)value;

			byte tmp;
			int i = 0;
			// Each step takes the two lowest decimal digits and packs them as BCD: adding tens x 6
			// turns 0..99 into its BCD byte, so 27 gives 2 x 6 + 27 = 39 = 27h. The loop stops
			// once the buffer is full, losing digits beyond two per byte, or once the remaining
			// value is zero, without writing the later bytes.
			do {
				tmp = (byte) (mul % 100);
				buffer[i] = (byte) (((tmp / 10) * 6) + tmp);
				mul /= 100;
				i++;
			} while (i != buffer.Count && mul > 0);

			return buffer;
		}

		/// <summary>
		/// Konvertiert die Daten in data ((2er-Komplement) Binär-Codierung, LSB zuerst) in einen 
		/// <c>double</c>-Wert.
		/// </summary>
		/// <param name="data">
		/// Enthält die Binär-Codierung:
		/// data[0] = 27h, data[1] = 35h, data[2] = 14h entspricht 1377063,000000
		/// </param>
		public static double BufferToTypeB(ByteBuffer data)
		{
			double result = 0;
			ByteBuffer buffer = new ByteBuffer(data);

			// eingebettetes MSB des Datenbytes
			bool negative = (buffer[buffer.Count - 1] & 0x80) == 0x80;
  
			int i;
			// The sign is the top bit of the last, most significant byte. A negative value is read
			// as two's complement: invert every byte, read the unsigned value, add one and negate.
			// So FEh FFh inverts to 01h 00h = 1 and yields -2.
			if (negative)
				for (i = 0; i < buffer.Count; i++)
					buffer[i] = (byte) ~buffer[i];

			double mul = 1;
			for (i = 0; i < buffer.Count; i++) {
				result += buffer[i] * mul;
				mul *= 256;
			}
			if (negative) {
				if (result == 0)
					throw new MBusException(MBusExceptionKind.InvalidValue, rsInvalidValue);
				result++;
				result = -result;
			}
			return result;
		}

		/// <summary>
		/// Konvertiert die Daten in data (Binär-Codierung, LSB zuerst) in einen <c>double</c>-Wert.
		/// </summary>
		/// <param name="data">
		/// Enthält die Binär-Codierung:
		/// data[0] = 27h, data[1] = 35h, data[2] = 14h entspricht 1378549,000000
		/// </param>
		public static double BufferToTypeC(ByteBuffer data)
		{
			// Unsigned little-endian sum: 34h 12h gives 34h + 12h x 256 = 4660.
			double result = 0;

			double mul = 1;
			foreach (byte b in data) {
				result += b * mul;
				mul *= 256;
			}
			return result;
		}

		/// <summary>
		/// Konvertiert <c>value</c> in ein <see cref="ByteBuffer"/> mit Binär-Codierung.
		/// </summary>
		/// <param name="value">Zu konvertierender Wert</param>
		/// <param name="bytes">
		/// Länge des <c>byte[]</c>s.
		/// Kann nur 1, 2, 3, 4, 6 oder 8 sein.
		/// </param>
		public static ByteBuffer TypeCToBuffer(double value, int bytes)
		{
			// Writes the low byte first and shifts by 8 each step, so 4660 with 2 bytes gives 34h
			// 12h. Higher bytes that do not fit are dropped, and lengths above 8 are capped at 8.
			int iterations = bytes > 8 ? 8 : bytes;
			ByteBuffer result = new ByteBuffer(iterations);
			ulong value2 = (ulong) value;

			for (int i = 0; i < iterations; i++) {
				result[i] = (byte) value2;
				value2 >>=8;
			}
			return result;
		}

		/// <summary>
		/// 4 Byte oder 48 Bit numerischer Wert, Jahr [2000-2060], Monat, Tag, Stunde, Minute,
		/// Fehlerflag, Sommerzeitbit
		/// </summary>
		/// <param name="data">
		/// data[0] = (Minute |         Sekunde (Bit7 = Reserve)), 
		/// data[1] = (Summer |          Stunde (Bit7 = Reserve)), 
		/// data[2] = (Tag (1..31) | Monat (LSBs)), 
		/// data[3] = (Monat (MSB) |    Jahr (LSBs [2000…]))
		/// </param>
		/// <param name="summerTime">Zeitbyte = Summertime</param>
		/// <returns>
		/// Datum
		/// </returns>
		public static object BufferToTypeF(ByteBuffer data, out bool summerTime)
		{
			// Bit 7 of the first byte marks the value invalid, and such input raises InvalidValue
			// before anything else is read.
			if ((data[0] & 0x80) == 0x80)
				throw new MBusException(MBusExceptionKind.InvalidValue, rsInvalidValue);

			// Four zero bytes mean no date and are returned as the string "0" rather than a
			// DateTime, so callers must handle both result types.
			if (data[0] == 0 && data[1] == 0 && data[2] == 0 && data[3] == 0) {
				summerTime = false;
				return "0";
			}

			DateTime now = DateTime.Now;

			// Summer time is bit 7 of the hour byte.
			summerTime = (data[1] & 0x80) == 0x80;

			// A zero day is read as the first of the month, and an out-of-range month or a zero
			// year falls back to the current local month or year, so a partly filled timestamp
			// still yields a DateTime.
			int day = data[2] & 0x1F;
			if (day == 0)
				day = 1;

			int month = data[3] & 0x0F;
			if (month < 1 || month > 12)
				month = now.Month;

			// The 7-bit year is split: its low three bits are the top three bits of the day byte,
			// and its high four bits are the top nibble of the month byte. A two-digit result
			// above 60 goes to the 1900s, and 1..60 goes to the 2000s.
			int year = (data[2] >> 5) | ((data[3] >> 4) << 3);
			if (year == 0)
				year = now.Year;
			if (year < 100)
				if (year > 60)
					year += 1900;
				else
					year += 2000;

			// Seconds are not part of this format, so the result always has second 0. An hour
			// above 23 or a minute above 59 makes the DateTime constructor throw
			// ArgumentOutOfRangeException.
			int minute = data[0] & 0x3F;
			int hour = data[1] & 0x1F;

			return new DateTime(year, month, day, hour, minute, 0);
		}

		/// <summary>
		/// Konvertiert DateTime nach Type F
		/// </summary>
		/// <param name="f">Zu konvertierendes Datum</param>
		/// <returns>Konvertiertes Datum</returns>
		public static ByteBuffer TypeFToBuffer(DateTime f, bool summerTime)
		{
			// Produces four bytes: minute, hour with the summer-time flag in bit 7, then the two
			// Type G date bytes. This is the layout BufferToTypeF reads back, and seconds are
			// dropped.
			int minute = f.Minute;
			int hour = f.Hour;

			ByteBuffer tmp = new ByteBuffer(2);
			tmp[0] = (byte)(minute & 0x3F);
			hour &= 0x1F;
			tmp[1] = summerTime ? (byte) (hour | 0x80 ) : (byte) hour;
			tmp += TypeGToBuffer(f);

			return tmp;
		}

		/// <summary>
		/// Konvertiert zwei Byte in einen <see cref="DateTime"/>-Wert.
		/// </summary>
		/// <param name="data">data[0] = (Tag | Monat (bit 3-0)), data[1] = (dat(6-5) | Jahr | dat(4))</param>
		public static object BufferToTypeG(ByteBuffer data)
		{
			// Two zero bytes mean no date and return the string "0". Otherwise the year uses the
			// same split and century rule as BufferToTypeF, but day and month are taken as stored.
			// A zero day or a month outside 1..12 makes the DateTime constructor throw, which
			// decode_vif_primary and decode_vif_linear7D turn into "0".
			if (data[0] == 0 && data[1] == 0)
				return "0";
			
			int day = data[0] & 0x1F;
			int month = data[1] & 0x0F;
			int year = (data[0] >> 5) | ((data[1] >> 4) << 3);
			if (year < 100)
				if (year > 60)
					year += 1900;
				else
					year += 2000;

			return new DateTime(year, month, day);
		}
		
		/// <summary>
		/// Werte vom Typ G werden 16 Bit binär codiert. 
		/// </summary>
		/// <param name="g">Datum</param>
		/// <returns>Werte vom Typ G</returns>
		/// <remarks>
		/// Der Wertebereich ist: 01.01.2000 bis +21 Jahre von heute
		/// </remarks>
		public static ByteBuffer TypeGToBuffer(DateTime g)
		{
			int day   = g.Day;
			int month = g.Month;
			int year  = g.Year;

			ByteBuffer tmp =new ByteBuffer(2);
			// Only the last two digits of the year are kept. Its low three bits go into bits 5..7
			// of the day byte and the rest into bits 4..7 of the month byte, so day 15, month 3
			// and year digits 21 give AFh 23h.
			year   %= 100;
			tmp[0] = (byte) (day | ((year & 7) <<5));
			tmp[1] = (byte) (month | ((year >> 3) << 4));

			return tmp;
		}

		/// <summary>
		/// Konvertiert die Daten in Data (IEEE-Format) in einen <c>float</c>.
		/// </summary>
		/// <param name="data">
		/// data[0] = 01h, data[1] = 01h, data[2] = 80h, data[3] = 00h entspricht 1,0,
		/// data[0] = 9Ah, data[1] = 99h, data[2] = 99h, data[3] = 3Fh entspricht 1,2
		/// </param>
		public static float BufferToTypeH(ByteBuffer data)
		{
			double b;
			float m;

			// Decodes a little-endian IEEE 754 single by hand. The sign is bit 7 of byte 3, the
			// 8-bit exponent straddles bytes 3 and 2, and the rest is the 23-bit fraction; for 00h
			// 00h 80h 3Fh the exponent is 7Fh = 127 and the fraction 0, giving 1.0.
			bool s = (data[3] & 0x80) == 0x80;
			byte e = (byte) ((data[3] << 1) | (data[2] >> 7));
			uint f = data[0] | (((uint) data[1]) << 8) | ((((uint) data[2]) & 0x7F) << 16);

			// An all-ones exponent encodes infinity when the fraction is zero and NaN otherwise.
			if (e == 0xFF) {
				if (f == 0)
					return s ? float.NegativeInfinity : float.PositiveInfinity;
				else
					return float.NaN;
			}

			// A zero exponent with a non-zero fraction is a subnormal number, with fixed scale
			// 2^-126 and no implicit leading 1. Otherwise the implicit 1 is added and the scale is
			// 2^(e-127).
			if (e == 0) {
				if (f == 0)
					return 0;
				else {
					b = Math.Pow(2, -126);
					m = 0;
				}
			} else {
				b = Math.Pow(2, e - 127);
				m = 1;
			}

			float pot = 1;
			uint bit;
			// Walks the fraction from its top bit (400000h, worth 1/2) downwards, adding each set
			// bit's weight; a fraction of 400000h adds 0.5 and, with exponent 127, gives 1.5.
			for (bit = 0x400000; bit > 0; bit >>= 1) {
				pot /= 2;
				if ((f & bit) == bit)
					m += pot;
			}

			m = (float) (m * b);
			if (s)
				m = -m;

			return m;
		}

		/// <summary>
		/// Konvertiert <c>value</c> in ein <see cref="ByteBuffer"/> in IEEE-Format.
		/// </summary>
		/// <param name="c">Zu konvertierender Wert</param>
		/// <returns>
		/// 4-Byte IEEE-Format
		/// </returns>
		public static ByteBuffer TypeHToBuffer(float c)
		{
			byte E;
			uint F;
			bool S;

			// Infinity and zero get their IEEE bit patterns and NaN is written with fraction 1;
			// zero is always written as positive.
			if (float.IsInfinity(c)) {
				E = 0xFF;
				F = 0;
				S = c < 0;			
			} else if (float.IsNaN(c)) {
				E = 0xFF;
				F = 1;
				S = c < 0;	
			} else if (c == 0) {
				E = 0;
				F = 0;
				S = false;
			} else {
				S = c < 0;
				c = Math.Abs(c);

				// Normalizes the magnitude into [1, 2) by halving or doubling and tracks the power
				// of two in shifted; its base-2 logarithm plus 127 is the biased exponent.
				double shifted = 1;
				while (c >= 0x00000002) {
					c /= 2;
					shifted *= 2;
				}

				while (c < 0x00000001) {
					c *= 2;
					shifted /= 2;
				}

				E = (byte) (Math.Log(shifted) / Math.Log(2) + 127);
				// Removes the implicit leading 1 before the fraction bits are extracted.
				c -= 1;

				F = 0;
				int i;
				// Each of the 23 rounds doubles the remainder and moves its integer bit into F,
				// most significant first, and truncates whatever is left. For 1.5 the remainder
				// 0.5 doubles to give bit 1 and then zeros, so F = 400000h.
				for (i = 0; i < 23; i ++) {
					c *= 2;
					F <<= 1;

					if (c >= 1) {
						F += 1;
						c -= 1;
					}
				}
			}

			// Packs little-endian: the exponent's low bit becomes bit 7 of byte 2, and its other
			// bits fill byte 3 under the sign. So 1.5 becomes 00h 00h C0h 3Fh, the layout
			// BufferToTypeH reads.
			ByteBuffer result = new ByteBuffer(4);
			result[0] = (byte) (F & 0xFF);
			result[1] = (byte) ((F >> 8) & 0xFF);
			result[2] = (byte) (((F >> 16) & 0x7F) + ((E & 1) << 7));
			result[3] = (byte) (E >> 1);
			if (S)
				result[3] |= 0x80;

			return result;
		}

		/// <summary>
		/// Konvertiert Data in einen <c>DateTime</c>-Wert.
		/// </summary>
		/// <param name="data">
		/// data[0] = Sekunde (Bit7 = Reserve), 
		/// data[1] = (Minute |  Gummer), 
		/// data[2] = (Reserve | Stunde), 
		/// data[3] = (Tag (1…31) | Monat (LSBs)), 
		/// data[4] = (Monat (MSB) | Jahr (LSBs [2000…])), 
		/// data[5] bei Summertimerror: (00:   +0h00min, 
		///												01:   +0h30min,
		///												10:   +1h00min,
		///												11:   +1h30min)
		/// </param>
		/// <returns>Datum</returns>
		public static object BufferToTypeI(ByteBuffer data)
		{
			// Bit 7 of the minute byte raises InvalidDateTime, and five zero bytes return the
			// string "0".
			if ((data[1] & 0x80) == 0x80)
				throw new MBusException(MBusExceptionKind.InvalidDateTime, rsInvalidDateTime);

			if (data[0] == 0 && data[1] == 0 && data[2] == 0 && data[3] == 0 && data[4] == 0)
				return "0";

			int second = data[0] & 0x3F;
			int minute = data[1] & 0x3F;
			int hour = data[2] & 0x1F;
			int day = data[3] & 0x1F;
			int month = data[4] & 0x0F;
			int year = ((data[3] >> 5) | ((data[4] >> 4) << 3));
			if (year < 100)
				if (year > 60)
					year += 1900;
				else
					year += 2000;
			// When bit 6 of the seconds byte is set, the top two bits of byte 5 give a bias of
			// 0..3 hours. It is added when bit 6 of the minute byte is set and subtracted
			// otherwise.
			bool error = (data[0] & 0x40) == 0x40;

			if (error) {
				int bias = data[5] >> 6;
				if ((data[1] & 0x40) == 0x40)
					hour += bias;
				else
					hour -= bias;
			}
			// The hour is applied through AddHours on midnight rather than passed to the
			// constructor, so an hour the bias pushes below 0 or past 23 moves into the
			// neighbouring day instead of throwing.
			return new DateTime(year, month, day, 0, minute, second, 0).AddHours(hour);
		}

		/// <summary>
		/// Konvertiert <c>data</c> in eine <see cref="DateTime"/>-Struktur (nur Stunde und Minute werden verwendet).
		/// </summary>
		/// <param name="data">
		/// data[0] = (Minute |               Sekunde), 
		/// data[1] = (Error (Bit7) |             Minute), 
		/// data[2] = (Reserve (1) | Tag (5 Bits)(4-0)), 
		/// </param>
		public static DateTime BufferToTypeJ(ByteBuffer data)
		{
			// Carries only a time of day, so the date comes from the local clock at decoding time.
			// An hour above 23 or a minute or second above 59 makes the constructor throw.
			int second = data[0] & 0x3F;
			int minute = data[1] & 0x3F;
			int hour = data[2] & 0x1F;

			DateTime now = DateTime.Now;
			return new DateTime(now.Year, now.Month, now.Day, hour, minute, second, 0);
		}

		/// <summary>
		/// Types K/L Wertebereich unterstützt, Typ K
		/// </summary>
		/// <param name="data">
		/// data[0] = (E(2-0) | Stunde (4-0)),
		/// data[1] = (S (1) | D(1)| He(1)| E(2-1) | Minute (4-0)),
		/// data[2] = (D(2)| Begin Sommerzeit (Tag (4-0))),
		/// data[3] = (Monat Beginn Sommerzeit (4-0) | Ende Sommerzeit Monat (4-0))
		/// </param>
		public static DaylightSavingInfo BufferToTypeK(ByteBuffer data)
		{
			DaylightSavingInfo info = new DaylightSavingInfo();
			// Bit 7 of byte 1 enables the record; when it is clear, only Enabled is set, to false.
			info.Enabled = (data[1] & 0x80) == 0x80;
			if (info.Enabled) {
				// Local deviation joins the top three bits of byte 0, as the low part, with the
				// top three bits of byte 1 shifted up by 3.
				info.LocalDeviation = (data[0] >> 5) | ((data[1] >> 5) << 3);
				// Begin and end share the hour from byte 0. The begin day is the low five bits of
				// byte 1 and the begin month the low nibble of byte 3; the end day is the low five
				// bits of byte 2 and the end month the high nibble of byte 3. Both dates use the
				// current year, and an invalid day or month makes the DateTime constructor throw.
				int hour = data[0] & 0x1F;
				int minute = data[1] & 0x1F;
				int month = data[3] & 0x0F;
				DateTime now = DateTime.Now;
				info.DaylightSavingBegin = new DateTime(now.Year, month, minute, hour, 0, 0, 0);
				minute = data[2] & 0x1F;
				month = data[3] >> 4;
				info.DaylightSavingEnd = new DateTime(now.Year, month, minute, hour, 0, 0, 0);
				// Bits 5 and 6 of byte 2 give the deviation size (0..3), and bit 7 gives its sign,
				// positive when set.
				int devidation = (data[2] >> 5) & 0x03;
				if ((data[2] & 0x80) == 0x80)
					info.Deviation = devidation;
				else
					info.Deviation = -devidation;
			}
			return info;
		}

		/// <summary>
		/// Types K/L Wertebereich unterstützt, Typ L
		/// </summary>
		/// <param name="data">
		/// data[0] = (EO (Bit7) | Minute (6-0)),
		/// data[1] = (Kein Ereignis (Bit7) | Tag (6-0)),
		/// data[2] = (Ereignisbits (7-5) | Stunde (4-0))
		/// data[3-6] = Programmierte Kundennummer
		/// data[7-10] = Name des Steuerungsgates
		/// </param>
		public static ListeningWindowInfo BufferToTypeL(ByteBuffer data)
		{
			// Needs at least 11 bytes. The loop folds bytes 3, 2, 1, 0, so byte 0 is least
			// significant and 78h 56h 34h 12h gives 12345678h.
			ulong programmedCustomerNumber = 0;
			int i;
			for (i = 0; i < 4; i++)
				programmedCustomerNumber = programmedCustomerNumber * 256 + data[3 - i];
			// Event bits combine the top three bits of byte 6 and the low nibble of byte 7 with a
			// bitwise OR.
			byte eventBits = (byte) ((data[6] >> 5) | (data[7] & 0x0F));
			// The gate name is a 23-bit value: the high nibble of byte 7 as bits 0..3, byte 8 as
			// bits 4..11, byte 9 as bits 12..19 and the low three bits of byte 10 as bits 20..22.
			// The multipliers 16, 4096 and 1048576 are these shifts.
			uint gateName = (uint) (data[7] >> 4) | (uint) data[8] * 16 | (uint) data[9] * 4096 | (uint) (data[10] & 0x07) * 1048576;
			return new ListeningWindowInfo(programmedCustomerNumber, eventBits, gateName);
		}
		#endregion

		#region Frame-Processing
		/// <summary>
		/// Konvertiert einen Fixed-Data-Wert in ein <see cref="CounterResult"/> ab.
		/// </summary>
		static object decodeFixedValue(ByteBuffer data, bool binary)
		{
			// The fixed structure's status bit chooses, for every counter in the frame, between
			// signed binary (Type B) and BCD (Type A).
			if (binary)
				return BufferToTypeB(data);
			else
				return BufferToTypeA(data);
		}

		/// <summary>
		/// Konvertiert einen Fixed-Data-Wert in ein <see cref="CounterResult"/> ab.
		/// </summary>
		static void processFixedValue(ByteBuffer data, byte code, bool binary, CounterResult result, out bool historic)
		{
			// Resets the factor to 1, so codes that set no scale leave the raw value unscaled;
			// historic is set only for code 3Eh.
			historic = false;
			DateTime now = DateTime.Now;
			result.CorrectionFactor = 1;

			// Code 00h is a time of day in three BCD bytes, second first, combined with today's
			// local date.
			if (code == 0x00) {
				result.Medium = CounterResultMedium.TimePoint;
				int hour = (int) BufferToTypeA(data.GetRange(2, 1));
				int minute = (int) BufferToTypeA(data.GetRange(1, 1));
				int second = (int) BufferToTypeA(data.GetRange(0, 1));
				result.ReturnedValue = new DateTime(now.Year, now.Month, now.Day, hour, minute, second);
			} else if (code == 0x01) {
				result.Medium = CounterResultMedium.TimePoint;
				// Code 01h is a date in the BCD bytes day, month, year. Out-of-range parts fall
				// back to today's, and a date later than now is moved back one year.
				int year = (int) BufferToTypeA(data.GetRange(2, 1));
				if (year < 1900)
					year = now.Year;
				int month = (int) BufferToTypeA(data.GetRange(1, 1));
				if (month < 1 || month > 12)
					month = now.Month;
				int day = (int) BufferToTypeA(data.GetRange(0, 1));
				if (day < 1 || day > 31)
					day = now.Day;
				DateTime dt = new DateTime(year, month, day);
				if (dt > now)
					dt = new DateTime(year - 1, month, day);
				result.ReturnedValue = dt;
			} else if (code <= 0x0A) {
				// Each unit owns a run of codes whose offset from a fixed base is the decimal
				// exponent: code 05h gives 10^(5-2) = 1000 Wh, and code 0Bh gives 10^(11-8) = 1000
				// J.
				result.Medium = CounterResultMedium.Energy;
				result.ReturnedValue = decodeFixedValue(data, binary);
				result.CorrectionFactor = Math.Pow(10, code - 0x02);
				result.Unit = "Wh";
			} else if (code <= 0x13) {
				result.Medium = CounterResultMedium.Energy;
				result.ReturnedValue = decodeFixedValue(data, binary);
				result.CorrectionFactor = Math.Pow(10, code - 0x08);
				result.Unit = "J";
			} else if (code <= 0x1C) {
				result.Medium = CounterResultMedium.Power;
				result.ReturnedValue = decodeFixedValue(data, binary);
				result.CorrectionFactor = Math.Pow(10, code - 0x14);
				result.Unit = "W";
			} else if (code <= 0x25) {
				result.Medium = CounterResultMedium.Power;
				result.ReturnedValue = decodeFixedValue(data, binary);
				result.CorrectionFactor = Math.Pow(10, code - 0x1A);
				result.Unit = "J/h";
			} else if (code <= 0x2E) {
				// Volume codes 26h..2Eh scale by 10^(code-44), so 26h means 10^-6 m3 and 2Eh means
				// 10^2 m3; flow codes 2Fh..37h follow the same pattern, starting from 10^-6 m3/h.
				result.Medium = CounterResultMedium.Volume;
				result.ReturnedValue = decodeFixedValue(data, binary);
				result.CorrectionFactor = Math.Pow(10, code - 0x2C);
				result.Unit = "m3";
			} else if (code <= 0x37) {
				result.Medium = CounterResultMedium.VolumeFlow;
				result.ReturnedValue = decodeFixedValue(data, binary);
				result.CorrectionFactor = Math.Pow(10, code - 0x35);
				result.Unit = "m3/h";
			} else if (code == 0x38) {
				result.Medium = CounterResultMedium.Temperature;
				result.ReturnedValue = decodeFixedValue(data, binary);
				result.CorrectionFactor = 0.001;
				result.Unit = "C";
			} else if (code == 0x39) {
				result.Medium = CounterResultMedium.UnitsForHCA;
				result.ReturnedValue = decodeFixedValue(data, binary);
			} else if (code == 0x3E) {
				// 3Eh leaves Medium unset and only flags the value as historic, which
				// processFixedData turns into HistoricValue for the second counter. Codes 3Ah..3Dh
				// reach the final throw, since the caller masks each code to six bits.
				historic = true;
				result.ReturnedValue = decodeFixedValue(data, binary);
			} else if (code == 0x3F) {
				result.Medium = CounterResultMedium.Unknown;
				result.ReturnedValue = decodeFixedValue(data, binary);
			} else
				throw new MBusException(MBusExceptionKind.FeatureNotSupported, string.Format(rsNotSupported, (rsUnknownDIF + " (" + code + ")")));
		}

		/// <summary>
		/// Umrechnen des MEDIUM+FLAG nach MEDIUM
		/// </summary>
		static byte getFixedPhysicalMedium(byte physicalMedium)
		{
			// Remaps the 4-bit medium read from a fixed record: 4 becomes 1Ah, 0Ah..0Eh become
			// 1Bh..1Fh, and all other values pass through unchanged.
			if (physicalMedium == 4)
				return 0x1A;
			if (physicalMedium >= 0x0A && physicalMedium <= 0x0E)
				return (byte) (physicalMedium + 0x11);
			return physicalMedium;
		}

		/// <summary>
		/// Verarbeitet den Fixed Header
		/// </summary>
		/// <param name="data">Daten</param>
		/// <param name="msbFirst">MB1</param>
		/// <param name="dataHeader">Datenheader</param>
		static void processFixedHeader(ByteBuffer data, bool msbFirst, ref DataHeader dataHeader)
		{
			// The four ID bytes are swapped first when msbFirst is set, so that BufferToTypeC,
			// which treats byte 0 as least significant, reads them in its order. The medium is set
			// to 0Fh here because each record supplies its own.
			ByteBuffer tmp = data.GetRange(0, 4);
			dataHeader.HeaderType = DataHeaderType.Fixed;
			if (msbFirst)
				tmp.Swap();
			dataHeader.SecondaryAddress.ID = (uint) BufferToTypeC(tmp);
			dataHeader.SecondaryAddress.PhysicalMedium = 0x0F;
			dataHeader.AccessNo = data[4];
			dataHeader.Status = data[5];
		}

		/// <summary>
		/// Fixed-Structur verarbeiten
		/// </summary>
		/// <param name="data">Kompletter Frame exklusive Header ohne CS</param>
		/// <param name="msbFirst">Reihenfolgebit</param>
		/// <param name="status">Status-Byte aus dem Header</param>
		/// <param name="counterList">"Rückgabeliste" für CounterResults</param>
		static void processFixedData(ByteBuffer data, bool msbFirst, byte status, ArrayList counterList)
		{
			// Each 10-byte record holds two medium/unit bytes and two 4-byte counters and yields
			// two CounterResults. The caller passes a multiple of 10 bytes, and RemoveRange(10) at
			// the end drops the processed record.
			while (data.Count > 0) {
				ByteBuffer tmp = data.GetRange(0, 2);
				if (msbFirst)
					tmp.Swap();
				// The medium's four bits are the top two bits of each of the first two bytes, with
				// byte 0 supplying the low pair. The low six bits of those bytes are the unit
				// codes of the first and second counter.
				byte physicalMedium = getFixedPhysicalMedium((byte) ((tmp[0] >> 6) | ((tmp[1] >> 6) << 2)));
				CounterResultValue resultValueType;
				// Status bit 2 (mask 02h) marks values stored at a fixed date, and status bit 1
				// (mask 01h), passed below, selects binary instead of BCD.
				if (Bit(status, 2))
					resultValueType = CounterResultValue.FixedDateValue;
				else
					resultValueType = CounterResultValue.ActualValue;
				byte dif = (byte) (tmp[0] & 0x3F);
				byte vif = (byte) (tmp[1] & 0x3F);

				tmp = data.GetRange(2, 4);
				if (msbFirst)
					tmp.Swap();
				CounterResult result = new CounterResult();
				result.PhysicalMedium = physicalMedium;
				result.ResultValueType = resultValueType;
				bool historic = false;
				// A failure in one counter is recorded as a warning on its result and does not
				// stop the record or the frame.
				try {
					processFixedValue(tmp, dif, Bit(status, 1), result, out historic);
				} catch (Exception e) {
					result.Warning = e.Message;
				}
				counterList.Add(result);

				tmp = data.GetRange(6, 4);
				if (msbFirst)
					tmp.Swap();
				result = new CounterResult();
				result.PhysicalMedium = physicalMedium;
				try {
					processFixedValue(tmp, vif, Bit(status, 1), result, out historic);
				} catch (Exception e) {
					result.Warning = e.Message;
				}
				// Only the second counter may be tagged historic; the first keeps the value type
				// taken from the status byte.
				if (historic)
					result.ResultValueType = CounterResultValue.HistoricValue;
				else
					result.ResultValueType = resultValueType;
				counterList.Add(result);

				data.RemoveRange(10);
			}
		}

		/// <summary>
		/// Fixed-Structur verarbeiten
		/// </summary>
		/// <param name="data">Kompletter Frame exklusive Header ohne CS</param>
		/// <param name="msbFirst">Reihenfolgebit</param>
		/// <param name="dataHeader">DataHeader für MessageEventArgs</param>
		/// <param name="counterList">"Rückgabeliste" für CounterResults</param>
		public static void ProcessFixedStructure(ByteBuffer data, bool msbFirst, ref DataHeader dataHeader, ArrayList counterList)
		{
			// Six header bytes are required. Without TrimmedData the rest must be whole 10-byte
			// records; with it, a short tail is ignored because length is rounded down, so 17
			// bytes after the header process one record.
			if (data.Count < 6)
				throw new MBusException(MBusExceptionKind.InvalidLongFrame, rsDamagedFrame);

			if (!TrimmedData && (data.Count - 6) % 10 != 0)
					throw new MBusException(MBusExceptionKind.InvalidLongFrame, rsDamagedFrame);
			dataHeader.HeaderType = DataHeaderType.Fixed;
			processFixedHeader(data.GetRange(0, 6), msbFirst, ref dataHeader);

			int length = (data.Count - 6) / 10 * 10;
			if (length > 0)
				processFixedData(data.GetRange(6, length), msbFirst, dataHeader.Status, counterList);
		}

		/// <summary>
		/// Liest bis zu 1 + 10 VIFEs aus data aus.
		/// </summary>
		/// <param name="data">VIFE-Codes</param>
		/// <returns>
		/// Liste mit alle VIFEs, die im Telegramm enthalten sind.
		/// Falls keine VIF gefunden wurde, ist die Liste leer
		/// </returns>
		static ByteBuffer getVIB(ByteBuffer data)
		{
			ByteBuffer vib = new ByteBuffer();
			// Empty input is an error unless TrimmedData is set, in which case an empty VIB is
			// returned.
			if (data.Count == 0) {
				if (TrimmedData)
					return vib;
				throw new MBusException(MBusExceptionKind.InvalidLongFrame, rsDamagedFrame);
			}

			// Anything other than the plain-text VIF (7Ch, or FCh with the extension bit) is read
			// as a VIF followed by VIFEs, up to the first byte without bit 7.
			if ((data[0] & 0x7F) != 0x7C) // VIF erweitern
				return getExtension(data);

			int count;
			// For plain text, count covers the VIF, the length byte and the text; with the
			// extension bit set, it also takes the following VIFEs through the first one without
			// bit 7. For FCh 02h x y 85h 01h that is 4, then 5 past 85h, then 6 to include 01h. A
			// single byte leaves count at int.MaxValue, so the check below fails.
			if (data.Count < 2)
				count = int.MaxValue;
			else {
				count = data[1] + 2;
				if ((data[0] & 0x80) != 0) {
					while (count < data.Count && (data[count] & 0x80) != 0)
						count++;
					count++;
				}
			}

			// At least one byte must remain after the VIB for the value. Otherwise the frame
			// counts as damaged, or, with TrimmedData, an empty VIB is returned.
			if (count >= data.Count) {
				if (TrimmedData)
					return vib;
				throw new MBusException(MBusExceptionKind.InvalidLongFrame, rsDamagedFrame);
			}

			// The VIB is taken off the front of data, so the caller's buffer then starts at the
			// value bytes.
			vib.Add(data, 0, count);
			data.RemoveRange(count);
			return vib;
		}


		/// <summary>
		/// 
		/// Liest bis zu 10 VIFEs aus der Datei ein
		/// </summary>
		/// <param name="data">VIFE-Code</param>
		/// <returns>
		/// Liste mit alle VIFEs, die im Telegramm für diesen VIF-Code-Block enthalten sind.
		/// </returns>
		static ByteBuffer getExtension(ByteBuffer data)
		{
			// Removes bytes from the front of data until one without bit 7 has been consumed and
			// returns them in order; processVarData uses it for the DIF plus DIFEs, and getVIB for
			// the VIF plus VIFEs. Running out of data throws or, with TrimmedData, returns the
			// bytes read so far.
			ByteBuffer result = new ByteBuffer();
			bool next = false;
			do {
				if (data.Count == 0) {
					if (TrimmedData)
						break;
					throw new MBusException(MBusExceptionKind.InvalidLongFrame, rsDamagedFrame);
				}
				byte vife = data[0];
				result.Add(vife);
				next = (vife & 0x80) == 0x80;
				data.RemoveRange(1);
			} while (next);

			return result;
		}

		/// <summary>
		/// Liest DataBytes ein
		/// </summary>
		/// <param name="data">Frame</param>
		/// <param name="dataType">Art der Daten</param>
		/// <param name="msbFirst">Datenreihenfolge</param>
		static ByteBuffer getValue(ByteBuffer data, MBusDataType dataType, bool msbFirst)
		{
			// Checked before the switch because the variable-length case reads data[0].
			if (dataType != MBusDataType.NoData && data.Count == 0)
				throw new MBusException(MBusExceptionKind.InvalidLongFrame, rsDamagedFrame);
			
			int len;
			switch (dataType) {
				case MBusDataType.NoData	: len =  0; break;
				case MBusDataType.Int8		:
				case MBusDataType.BCD2		: len =  1; break;
				case MBusDataType.Int16		: 
				case MBusDataType.BCD4		: len =  2; break;
				case MBusDataType.Int24		: 
				case MBusDataType.BCD6		: len =  3; break;
				case MBusDataType.Int32		: 
				case MBusDataType.Real32	:
				case MBusDataType.BCD8		: len =  4; break;
				case MBusDataType.Int48		:
				case MBusDataType.BCD12		: len =  6; break;
				case MBusDataType.Int64		: len =  8; break;
				// For variable data the first byte is a length byte: C0h..EFh hold the length in
				// the low nibble, and other values are the length itself. One is added for the
				// length byte, so C3h takes 4 bytes and 05h takes 6.
				case MBusDataType.Variable	  : len =  (data[0] >= 0xC0 && data[0] <= 0xEF ? data[0] & 0x0F : data[0]) + 1; break;
				case MBusDataType.Selection  : throw new MBusException(MBusExceptionKind.FeatureNotSupported, string.Format(rsNotSupported, rsSelection));
				// Special (0Fh) falls here and takes no bytes.
				default : len = 0; break;
			}

			if (len > data.Count)
				throw new MBusException(MBusExceptionKind.InvalidLongFrame, rsDamagedFrame);

			// The bytes are removed from data, so the next data block starts right after them.
			ByteBuffer tmp = data.GetRange(0, len);
			data.RemoveRange(len);
			// With LSB-first order, the variable case keeps the length byte in front and swaps
			// only the payload after it. With msbFirst the value is swapped so that the decoders,
			// which treat byte 0 as least significant, see it in their order.
			if (dataType == MBusDataType.Variable && !msbFirst) {
				byte b = tmp[0];
				tmp.RemoveRange(0, 1);
				tmp.Swap();
				tmp.Insert(0, b);
			} else if (msbFirst)
				tmp.Swap();

			return tmp;
		}
		/// <summary>
		/// Einlesen der variablen Werte
		/// </summary>
		/// <param name="data">vB mit der Variable</param>
		/// <param name="dataType">Typ der Variablen</param>
		/// <returns>Variable</returns>
		static object decodeVarValue(ByteBuffer data, MBusDataType dataType)
		{
			// Turns the raw value into a string, a double, a float or the no-data text.
			// Unsupported encodings raise FeatureNotSupported, which processVIB records as a
			// warning.
			switch (dataType) {
				case MBusDataType.NoData	  : return rsNoData;				
				case MBusDataType.Variable  :
					// The length byte picks the encoding: up to BFh is text of that many bytes,
					// C0h..CFh positive BCD, D0h..DFh negative BCD and E0h..EFh signed binary,
					// each with the length in the low nibble. F0h and above are not supported, and
					// D2h 34h 12h decodes as -1234.
					byte code = data[0];
					data = data.GetRange(1, code <= 0xBF ? code : code & 0x0F);
					if (code <= 0xBF)
						return data.ToString();
					if (code <= 0xCF)
						return BufferToTypeA(data);
					if (code <= 0xDF)
						return -BufferToTypeA(data);
					if (code <= 0xEF)
						return BufferToTypeB(data);
					if (code <= 0xF7)
						throw new MBusException(MBusExceptionKind.FeatureNotSupported, string.Format(rsNotSupported, rsVariableData));
					if (code == 0xF8)
						throw new MBusException(MBusExceptionKind.FeatureNotSupported, string.Format(rsNotSupported, rsLongReal));
					else
						throw new MBusException(MBusExceptionKind.FeatureNotSupported, string.Format(rsNotSupported, rsVariableData));
				case MBusDataType.Int8		:
				case MBusDataType.Int16		:
				case MBusDataType.Int24		:
				case MBusDataType.Int32		:
				case MBusDataType.Int48		:
				// All integer widths are read as signed two's complement.
				case MBusDataType.Int64		: return BufferToTypeB(data);
				case MBusDataType.Real32	  : return BufferToTypeH(data);
				case MBusDataType.BCD2		:
				case MBusDataType.BCD4		:
				case MBusDataType.BCD6		:
				case MBusDataType.BCD8		:
				case MBusDataType.BCD12		: return BufferToTypeA(data);
				default						: 
					throw new MBusException(MBusExceptionKind.FeatureNotSupported, string.Format(rsNotSupported, rsUnknownValue));
			}
		}

		/// <summary>
		/// DIB-Block verarbeiten
		/// </summary>
		static void processDIB(ByteBuffer data, out MBusDataType dataType, out CounterResultValue resultValue, out ushort deviceNo, out uint tariffNo, out long storageNo, out byte dif)
		{
			// With its extension bit dropped, the DIF splits into bit 6 (lowest storage bit), bits
			// 4..5 (value function) and bits 0..3 (data type); DIF 44h gives storage 1, function 0
			// and Int32.
			dif = data[0];
			byte v = (byte) (dif % 128);
			storageNo = v >> 6;
			v %= 64;
			resultValue = (CounterResultValue) (v >> 4);
			v %= 16;
			dataType = (MBusDataType) v;

			deviceNo = 0;
			tariffNo = 0;
			int i;
			// Each DIFE adds one device bit, two tariff bits and four storage bits above those of
			// the earlier DIFEs; after DIF C4h, DIFE 12h gives tariff 1 and storage 1 | (2 << 1) =
			// 5.
			for (i = 1; i < data.Count; i ++) {
				v = (byte) (data[i] % 128);
				deviceNo		= (ushort)(deviceNo | (ushort) (v >> 6 << (i - 1)));
				v				%= 64;
				tariffNo		= tariffNo | (uint) (v >> 4 << ((i - 1) * 2));
				v				%= 16;
				storageNo		= storageNo | (long) v << (((i - 1) * 4) + 1);
			}
		}


		/// <summary>
		/// VIB und DATA verarbeiten
		/// </summary>
		static void processVIB(ByteBuffer vib, ByteBuffer val, MBusDataType dataType, bool msbFirst, ref CounterResult result)
		{
			// The value is decoded before the VIF is examined, so a decoding failure still lets
			// the unit be read. The VIF handlers may overwrite ReturnedValue, as the date and
			// address codes do.
			try {
				result.ReturnedValue = decodeVarValue(val, dataType);
				result.MBusDataType = dataType;
			} catch (MBusException e) {
				result.Warning = e.Message;
				result.ReturnedValue = null;
			}

			// The VIF's extension bit is dropped for the dispatch. Each branch removes the bytes
			// it uses from vib, so only VIFEs remain for the loop below.
			byte vif = (byte) (vib[0] & 0x7F);
			byte vife = 0;
			vib.RemoveRange(1);

			// Unsupported codes raise from the decode methods and are not caught here;
			// processVarData records them as a warning on the result.
			if (vif <= 0x7A)
				decode_vif_primary(vif, val, dataType, ref result);
			else {
				if (vif == 0x7B) {
					vife = (byte) (vib[0] & (byte) 0x7F);
					vib.RemoveRange(1);
					decode_vif_linear7B(vife, val, dataType, ref result);
				} else if (vif == 0x7C) {
					// Plain-text unit: the length byte is followed by that many characters, which
					// are swapped when the frame is LSB-first, and the text becomes the unit; only
					// calorie units map to a medium.
					byte length = vib[0];
					vib.RemoveRange(1);
					ByteBuffer data = vib.GetRange(0, length);
					if (!msbFirst)
						data.Swap();
					vib.RemoveRange(length);
					result.Unit = data.ToString();
					result.Medium = GetMediumFromUnit(result.Unit);
				} else if (vif == 0x7D) {
					vife = (byte) (vib[0] & 0x7F);
					vib.RemoveRange(1);
					decode_vif_linear7D(vife, val, dataType, ref result);
				} else 	if (vif == 0x7E)
					vib.RemoveRange(1);
				else
					vib.Clear();
			}

			// When nothing could be decoded, the text form of the raw bytes stands in as the
			// value.
			if (result.ReturnedValue == null)
				result.ReturnedValue = val.ToString();

			// The remaining VIFEs are applied in order as modifiers, and a 7Fh VIFE ends the list.
			foreach (byte nextVIFE in vib) {
				vife = (byte) (nextVIFE & 0x7F);
				if (vife == 0x7F)
					break;
				decode_vif_orthogonal(vife, ref result);
			}
		}

		/// <summary>
		/// Versucht aus einer Einheit den physichen Wert zu bestimmen.
		/// </summary>
		/// <param name="aUnit">Einheit</param>
		/// <returns>Physikalischer Wert</returns>
		static CounterResultMedium GetMediumFromUnit(string aUnit)
		{
			// Compares case-insensitively, so "KCAL" also maps to Energy; any other text gives
			// Unknown.
			if (String.Compare(aUnit, "cal", true) == 0 ||
				String.Compare(aUnit, "kcal", true) == 0 ||
				String.Compare(aUnit, "Mcal", true) == 0 ||
				String.Compare(aUnit, "Gcal", true) == 0)
				return CounterResultMedium.Energy;

			return CounterResultMedium.Unknown;

		}
		/// <summary>
		/// Bearbeiten einer "orthogonalen" VIFE
		/// </summary>
		static void decode_vif_orthogonal(byte vife, ref CounterResult result)
		{
			// Every VIFE adds its remark text, joined to earlier remarks by a comma.
			if (result.Remark != null)
				result.Remark = result.Remark + ", ";
			result.Remark = result.Remark + MBusStrings.GetRemark(vife);

			// 70h..77h multiply the factor by 10^(n-6) for the low three bits n, from 10^-6 for
			// 70h up to 10 for 77h. 78h..7Bh add 10^(n-3) for the low two bits to the value
			// itself, from 0.001 for 78h up to 1 for 7Bh. 7Dh multiplies the factor by 1000.
			if (vife >= 0x70 && vife <= 0x77)
				result.CorrectionFactor *= Math.Pow(10, FirstBits(vife, 3) - 6);
			else if (vife >= 0x78 && vife <= 0x7B) {
				try {
					// The addition works only when the value is a float or a double, and the
					// result is stored as a double. For strings, dates or null the cast throws and
					// the value stays unchanged.
					result.ReturnedValue = (result.ReturnedValue is float ? (float) result.ReturnedValue : (double) result.ReturnedValue) + Math.Pow(10, FirstBits(vife, 2) - 3);
				} catch {
					// Hier Exception unterdrücken
				}
			} else if (vife == 0x7D)
				result.CorrectionFactor *= 1000;
		}
		
		/// <summary>
		/// Bearbeiten einer VIFE mit "linearem" VIFE-Code VIFE = 0x7D
		/// </summary>
		static void decode_vif_linear7D(byte vife, ByteBuffer val, MBusDataType dataType, ref CounterResult result)
		{
			// Every code first marks the result Extended; ExtendedNo then numbers the quantity,
			// and unassigned codes raise FeatureNotSupported.
			result.Medium = CounterResultMedium.Extended;

			// Runs of codes map to consecutive numbers: 08h..18h give 2 + (code - 8), so 08h is 2
			// and 18h is 18, and 1Ah..22h give 13h + (code - 1Ah), so 1Ah is 19 and 22h is 27.
			// Codes 00h..07h also set a factor of 10^(n-3) from the low two bits.
			if (vife <= 0x03) {
				result.ExtendedNo = 0x00000000;
				result.CorrectionFactor = Math.Pow(10, FirstBits(vife, 2) - 3);
			} else if (vife <= 0x07) {
				result.ExtendedNo = 0x00000001;
				result.CorrectionFactor = Math.Pow(10, FirstBits(vife, 2) - 3);
			} else if (vife <= 0x18)
				result.ExtendedNo = 0x00000002u + vife - 0x08u;
			else if (vife == 0x19)
				throw new MBusException(MBusExceptionKind.FeatureNotSupported, string.Format(rsNotSupported, (rsUnknownVIFE + " (7D) - " + vife.ToString("X2"))));
			else if (vife <= 0x22)
				result.ExtendedNo = 0x00000013u + vife - 0x1Au;
			else if (vife == 0x23)
				throw new MBusException(MBusExceptionKind.FeatureNotSupported, string.Format(rsNotSupported, (rsUnknownVIFE + " (7D) - " + vife.ToString("X2"))));
			else if (vife <= 0x27) {
				result.ExtendedNo = 0x0000001C;
				// The low two bits select the time unit: 0 seconds, 1 minutes, 2 hours, 3 days.
				byte dim = FirstBits(vife, 2);
				switch (dim) {
					case 0x00 : result.Unit = "s"; break;
					case 0x01 : result.Unit = "min"; break;
					case 0x02 : result.Unit = "h"; break;
					case 0x03 : result.Unit = "day"; break;
				}
			} else if (vife == 0x28) {
				result.ExtendedNo = 0x0000001C;
				result.Unit = "month";
			} else if (vife == 0x29) {
				result.ExtendedNo = 0x0000001C;
				result.Unit = "year";
			} else if (vife == 0x2A)
				throw new MBusException(MBusExceptionKind.FeatureNotSupported, string.Format(rsNotSupported, (rsUnknownVIFE + " (7D) - " + vife.ToString("X2"))));
			else if (vife == 0x2B) {
				result.ExtendedNo = 0x0000001D;
				result.Unit = "s";
			} else if (vife <= 0x2F) {
				result.ExtendedNo = 0x0000001E;
				byte dim = FirstBits(vife, 2);
				switch (dim) {
					case 0x00 : result.Unit = "s"; break;
					case 0x01 : result.Unit = "min"; break;
					case 0x02 : result.Unit = "h"; break;
					case 0x03 : result.Unit = "day"; break;
				}
			} else if (vife == 0x30) {
				result.ExtendedNo = 0x0000001F;
				// A 16-bit value is read as a Type G date, and a bad date becomes "0"; any other
				// width is read as a float, and a failure there raises InvalidValue.
				try {
					if (dataType == MBusDataType.Int16)
						result.ReturnedValue = BufferToTypeG(val);
					else
						result.ReturnedValue = BufferToTypeH(val);
				} catch (Exception) {
					if (dataType == MBusDataType.Int16)
						result.ReturnedValue = "0";
					else
						throw new MBusException(MBusExceptionKind.InvalidValue, rsInvalidValue);
				}
			} else if (vife <= 0x33) {
				result.ExtendedNo = 0x00000020;
				byte dim = FirstBits(vife, 2);
				switch (dim) {
					case 0x00 : result.Unit = "s"; break;
					case 0x01 : result.Unit = "min"; break;
					case 0x02 : result.Unit = "h"; break;
					case 0x03 : result.Unit = "day"; break;
				}
			} else if (vife <= 0x37) {
				result.ExtendedNo = 0x00000021;
				byte dim = FirstBits(vife, 2);
				switch (dim) {
					case 0x00 : result.Unit = "s"; break;
					case 0x01 : result.Unit = "min"; break;
					case 0x02 : result.Unit = "h"; break;
					case 0x03 : result.Unit = "day"; break;
				}
			} else if (vife == 0x38) {
				result.ExtendedNo = 0x00000021;
				result.Unit = "month";
			} else if (vife == 0x39) {
				result.ExtendedNo = 0x00000021;
				result.Unit = "year";
			} else if (vife == 0x3A)
				result.ExtendedNo = 0x00000022;
			else if (vife <= 0x3F)
				throw new MBusException(MBusExceptionKind.FeatureNotSupported, string.Format(rsNotSupported, (rsUnknownVIFE + " (7D) - " + vife.ToString("X2"))));
			else if (vife <= 0x4F) {
				result.ExtendedNo = 0x00000023;
				// The low nibble n scales voltage by 10^(n-9), so 40h is 10^-9 V and 49h is 1 V;
				// current below uses 10^(n-12), so 5Ch is 1 A.
				result.CorrectionFactor = Math.Pow(10, FirstBits(vife, 4) - 9);
				result.Unit = "V";
			} else if (vife <= 0x5F) {
				result.ExtendedNo = 0x00000024;
				result.CorrectionFactor = Math.Pow(10, FirstBits(vife, 4) - 12);
				result.Unit = "A";
			} else if (vife <= 0x67)
				result.ExtendedNo = 0x00000025u + vife - 0x60u;
			else if (vife <= 0x6B) {
				// Here the low two bits pick hour, day, month or year, not the second-based units
				// used above.
				result.ExtendedNo = 0x0000002D;
				byte dim = FirstBits(vife, 2);
				switch (dim) {
					case 0x00 : result.Unit = "h"; break;
					case 0x01 : result.Unit = "day"; break;
					case 0x02 : result.Unit = "month"; break;
					case 0x03 : result.Unit = "year"; break;
				}
			} else if (vife <= 0x6F) {
				result.ExtendedNo = 0x0000002E;
				byte dim = FirstBits(vife, 2);
				switch (dim) {
					case 0x00 : result.Unit = "h"; break;
					case 0x01 : result.Unit = "day"; break;
					case 0x02 : result.Unit = "month"; break;
					case 0x03 : result.Unit = "year"; break;
				}
			} else if (vife == 0x70) {
				result.ExtendedNo = 0x0000002F;
			} else if (vife == 0x71)
				throw new MBusException(MBusExceptionKind.FeatureNotSupported, string.Format(rsNotSupported, (rsUnknownVIFE + " (7D) - " + vife.ToString("X2"))));
			else if (vife == 0x72) {
				result.ExtendedNo = 0x00000030;
				// Codes 72h and 73h replace the decoded value with the structured Type K or Type L
				// result, so the value bytes must be in the layout those readers expect.
				result.ReturnedValue = BufferToTypeK(val);
			} else if (vife == 0x73) {
				result.ExtendedNo = 0x00000031;
				result.ReturnedValue = BufferToTypeL(val);
			} else if (vife == 0x74) {
				result.ExtendedNo = 0x00000032;
				result.Unit = "day";
			} else if (vife == 0x75) {
				result.ExtendedNo = 0x00000033;
			} else
				throw new MBusException(MBusExceptionKind.FeatureNotSupported, string.Format(rsNotSupported, (rsUnknownVIFE + " (7D) - " + vife.ToString("X2"))));
		}

		/// <summary>
		/// Bearbeiten einer VIFE mit "linearem" VIFE-Code (7B)
		/// </summary>
		static void decode_vif_linear7B(byte vife, ByteBuffer val, MBusDataType dataType, ref CounterResult result)
		{
			// Each pair or group of codes shares a unit and uses its low bits n as the decimal
			// exponent with an offset: 00h is 10^-1 MWh and 01h is 1 MWh, while 10h is 100 m3 and
			// 11h is 1000 m3.
			if (vife <= 0x01) {
				result.Medium = CounterResultMedium.Energy;
				result.CorrectionFactor = Math.Pow(10, FirstBits(vife, 1) - 1);
				result.Unit = "MWh";
			} else if (vife <= 0x03) {
				result.Medium = CounterResultMedium.Extended;
				result.ExtendedNo = 0x00000035;
				result.CorrectionFactor = Math.Pow(10, FirstBits(vife, 1));
				result.Unit = "kWh";
			} else if (vife <= 0x07)
				throw new MBusException(MBusExceptionKind.FeatureNotSupported, string.Format(rsNotSupported, (rsUnknownVIFE + " (7B) - " + vife.ToString("X2"))));
			else if (vife <= 0x09) {
				result.Medium = CounterResultMedium.Energy;
				result.CorrectionFactor = Math.Pow(10, FirstBits(vife, 1) - 1);
				result.Unit = "GJ";
			} else if (vife <= 0x0F)
				throw new MBusException(MBusExceptionKind.FeatureNotSupported, string.Format(rsNotSupported, (rsUnknownVIFE + " (7B) - " + vife.ToString("X2"))));
			else if (vife <= 0x11) {
				result.Medium = CounterResultMedium.Volume;
				result.CorrectionFactor = Math.Pow(10, FirstBits(vife, 1) + 2);
				result.Unit = "m3";
			} else if (vife <= 0x17)
				throw new MBusException(MBusExceptionKind.FeatureNotSupported, string.Format(rsNotSupported, (rsUnknownVIFE + " (7B) - " + vife.ToString("X2"))));
			else if (vife <= 0x19) {
				result.Medium = CounterResultMedium.Mass;
				result.CorrectionFactor = Math.Pow(10, FirstBits(vife, 1) + 2);
				result.Unit = "t";
			} else if (vife <= 0x20)
				throw new MBusException(MBusExceptionKind.FeatureNotSupported, string.Format(rsNotSupported, (rsUnknownVIFE + " (7B) - " + vife.ToString("X2"))));
			else if (vife == 0x21) {
				result.Medium = CounterResultMedium.Volume;
				result.CorrectionFactor = 0.1;
				result.Unit = "ft3";
			} else if (vife <= 0x23) {
				result.Medium = CounterResultMedium.Volume;
				result.CorrectionFactor = Math.Pow(10, FirstBits(vife, 1) - 1);
				result.Unit = "gal";
			} else if (vife == 0x24) {
				result.Medium = CounterResultMedium.VolumeFlow;
				result.CorrectionFactor = 0.001;
				result.Unit = "gal/min";
			} else if (vife == 0x25) {
				result.Medium = CounterResultMedium.VolumeFlow;
				result.Unit = "gal/min";
			} else if (vife == 0x26) {
				result.Medium = CounterResultMedium.VolumeFlow;
				result.Unit = "gal/h";
			} else if (vife == 0x27)
				throw new MBusException(MBusExceptionKind.FeatureNotSupported, string.Format(rsNotSupported, (rsUnknownVIFE + " (7B) - " + vife.ToString("X2"))));
			else if (vife >= 0x28 && vife <= 0x29) {
				result.Medium = CounterResultMedium.Power;
				result.CorrectionFactor = Math.Pow(10, FirstBits(vife, 1) - 1);
				result.Unit = "MW";
			} else if (vife <= 0x2F)
				throw new MBusException(MBusExceptionKind.FeatureNotSupported, string.Format(rsNotSupported, (rsUnknownVIFE + " (7B) - " + vife.ToString("X2"))));
			else if (vife <= 0x31) {
				result.Medium = CounterResultMedium.Power;
				result.CorrectionFactor = Math.Pow(10, FirstBits(vife, 1) - 1);
				result.Unit = "GJ/h";
			} else if (vife <= 0x57)
				throw new MBusException(MBusExceptionKind.FeatureNotSupported, string.Format(rsNotSupported, (rsUnknownVIFE + " (7B) - " + vife.ToString("X2"))));
			else if (vife <= 0x5B) {
				// Fahrenheit temperatures use the low two bits n as 10^(n-3), so 58h is 0.001 F
				// and 5Bh is 1 F.
				result.Medium = CounterResultMedium.FlowTemperature;
				result.CorrectionFactor = Math.Pow(10, FirstBits(vife, 2) - 3);
				result.Unit = "F";
			} else if (vife <= 0x5F) {
				result.Medium = CounterResultMedium.ReturnTemperature;
				result.CorrectionFactor = Math.Pow(10, FirstBits(vife, 2) - 3);
				result.Unit = "F";
			} else if (vife <= 0x63) {
				result.Medium = CounterResultMedium.TemperatureDifference;
				result.CorrectionFactor = Math.Pow(10, FirstBits(vife, 2) - 3);
				result.Unit = "F";
			} else if (vife <= 0x67) {
				result.Medium = CounterResultMedium.ExternalTemperature;
				result.CorrectionFactor = Math.Pow(10, FirstBits(vife, 2) - 3);
				result.Unit = "F";
			} else if (vife <= 0x6F)
				throw new MBusException(MBusExceptionKind.FeatureNotSupported, string.Format(rsNotSupported, (rsUnknownVIFE + " (7B) - " + vife.ToString("X2"))));
			else if (vife <= 0x73) {
				result.Medium = CounterResultMedium.Extended;
				result.ExtendedNo = 0x00000034;
				result.CorrectionFactor = Math.Pow(10, FirstBits(vife, 2) - 3);
				result.Unit = "F";
			} else if (vife <= 0x77) {
				result.Medium = CounterResultMedium.Extended;
				result.ExtendedNo = 0x00000034;
				result.CorrectionFactor = Math.Pow(10, FirstBits(vife, 2) - 3);
				result.Unit = "C";
			} else {
				// Every code from 78h up lands here; the low three bits n give 10^(n-3) W, from
				// 10^-3 for 78h up to 10^4 for 7Fh.
				result.Medium = CounterResultMedium.Extended;
				result.ExtendedNo = 0x00000036;
				result.CorrectionFactor = Math.Pow(10, FirstBits(vife, 3) - 3);
				result.Unit = "W";
			}
		}
		
		/// <summary>
		/// Liest die Hauptdaten zu VIF-Code
		/// </summary>
		/// <param name="vif">VIF-Code</param>
		/// <param name="val">Datenbytes</param>
		/// <param name="dataType">Daten-Typ</param>
		/// <param name="result">Rückgabe</param>
		static void decode_vif_primary(byte vif, ByteBuffer val, MBusDataType dataType, ref CounterResult result)
		{
			// The low three bits n are the decimal exponent with a per-unit offset: 03h is 10^0
			// Wh, 06h is 10^3 Wh and 13h is 10^-3 m3.
			if (vif <= 0x07) {
				result.Medium = CounterResultMedium.Energy;
				result.CorrectionFactor = Math.Pow(10, FirstBits(vif, 3) - 3);
				result.Unit = "Wh";
			} else if (vif <= 0x0F) {
				result.Medium = CounterResultMedium.Energy;
				result.CorrectionFactor = Math.Pow(10, FirstBits(vif, 3));
				result.Unit = "J";
			} else if (vif <= 0x17) {
				result.Medium = CounterResultMedium.Volume;
				result.CorrectionFactor = Math.Pow(10, FirstBits(vif, 3) - 6);
				result.Unit = "m3";
			} else if (vif <= 0x1F) {
				result.Medium = CounterResultMedium.Mass;
				result.CorrectionFactor = Math.Pow(10, FirstBits(vif, 3) - 3);
				result.Unit = "kg";
			} else if (vif <= 0x23) {
				result.Medium = CounterResultMedium.OnTime;
				// The low two bits pick seconds, minutes, hours or days.
				byte dim = FirstBits(vif, 2);
				switch (dim) {
					case 0x00 : result.Unit = "s"; break;
					case 0x01 : result.Unit = "min"; break;
					case 0x02 : result.Unit = "h"; break;
					case 0x03 : result.Unit = "day"; break;
				}
			} else if (vif <= 0x27) {
				result.Medium = CounterResultMedium.OperatingTime;
				byte dim = FirstBits(vif, 2);
				switch (dim) {
					case 0x00 : result.Unit = "s"; break;
					case 0x01 : result.Unit = "min"; break;
					case 0x02 : result.Unit = "h"; break;
					case 0x03 : result.Unit = "day"; break;
				}
			} else if (vif <= 0x2F) {
				result.Medium = CounterResultMedium.Power;
				result.CorrectionFactor = Math.Pow(10, FirstBits(vif, 3) - 3);
				result.Unit = "W";
			} else if (vif <= 0x37) {
				result.Medium = CounterResultMedium.Power;
				result.CorrectionFactor = Math.Pow(10, FirstBits(vif, 3));
				result.Unit = "J/h";
			} else if (vif <= 0x3F) {
				result.Medium = CounterResultMedium.VolumeFlow;
				result.CorrectionFactor = Math.Pow(10, FirstBits(vif, 3) - 6);
				result.Unit = "m3/h";
			} else if (vif <= 0x47) {
				result.Medium = CounterResultMedium.VolumeFlow;
				result.CorrectionFactor = Math.Pow(10, FirstBits(vif, 3) - 7);
				result.Unit = "m3/min";
			} else if (vif <= 0x4F) {
				result.Medium = CounterResultMedium.VolumeFlow;
				result.CorrectionFactor = Math.Pow(10, FirstBits(vif, 3) - 9);
				result.Unit = "m3/s";
			} else if (vif <= 0x57) {
				result.Medium = CounterResultMedium.MassFlow;
				result.CorrectionFactor = Math.Pow(10, FirstBits(vif, 3) - 3);
				result.Unit = "kg/h";
			} else if (vif <= 0x5B) {
				// Temperature and pressure codes use only the low two bits, as 10^(n-3), so 5Ah is
				// 0.1 C.
				result.Medium = CounterResultMedium.FlowTemperature;
				result.CorrectionFactor = Math.Pow(10, FirstBits(vif, 2) - 3);
				result.Unit = "C";
			} else if (vif <= 0x5F) {
				result.Medium = CounterResultMedium.ReturnTemperature;
				result.CorrectionFactor = Math.Pow(10, FirstBits(vif, 2) - 3);
				result.Unit = "C";
			} else if (vif <= 0x63) {
				result.Medium = CounterResultMedium.TemperatureDifference;
				result.CorrectionFactor = Math.Pow(10, FirstBits(vif, 2) - 3);
				result.Unit = "K";
			} else if (vif <= 0x67) {
				result.Medium = CounterResultMedium.ExternalTemperature;
				result.CorrectionFactor = Math.Pow(10, FirstBits(vif, 2) - 3);
				result.Unit = "C";
			} else if (vif <= 0x6B) {
				result.Medium = CounterResultMedium.Pressure;
				result.CorrectionFactor = Math.Pow(10, FirstBits(vif, 2) - 3);
				result.Unit = "bar";
			} else if (vif == 0x6C) {
				result.Medium = CounterResultMedium.TimePoint;
				try {
					// A bad Type G date becomes "0" instead of a warning.
					result.ReturnedValue = BufferToTypeG(val);
				} catch (Exception) {
					result.ReturnedValue = "0";
				}
			} else if (vif == 0x6D) {
				result.Medium = CounterResultMedium.TimePoint;
				// The value's width picks the time format: 4 bytes is a Type F date and time, 3
				// bytes a Type J time of day and 6 bytes Type I; other widths raise
				// InvalidDateTime.
				switch (dataType) {
					case MBusDataType.Int32	:
						bool summerTime;
						try {
							result.ReturnedValue = BufferToTypeF(val, out summerTime);
						} catch {
							result.ReturnedValue = "0";
						}
						break;
					case MBusDataType.Int24	: result.ReturnedValue = BufferToTypeJ(val); break;
					case MBusDataType.Int48	: result.ReturnedValue = BufferToTypeI(val); break;
					default					: throw new MBusException(MBusExceptionKind.InvalidDateTime, rsInvalidDateTime);
				}
			} else if (vif == 0x6E)
				result.Medium = CounterResultMedium.UnitsForHCA;
			else if (vif == 0x6F)
				throw new MBusException(MBusExceptionKind.FeatureNotSupported, string.Format(rsNotSupported, (rsUnknownVIF + " - " + vif.ToString("X2"))));
			else if (vif <= 0x73) {
				result.Medium = CounterResultMedium.AveragingDuration;
				byte dim = FirstBits(vif, 2);
				switch (dim) {
					case 0x00 : result.Unit = "s"; break;
					case 0x01 : result.Unit = "min"; break;
					case 0x02 : result.Unit = "h"; break;
					case 0x03 : result.Unit = "day"; break;
				}
			} else if (vif <= 0x77) {
				result.Medium = CounterResultMedium.ActualityDuration;
				byte dim = FirstBits(vif, 2);
				switch (dim) {
					case 0x00 : result.Unit = "s"; break;
					case 0x01 : result.Unit = "min"; break;
					case 0x02 : result.Unit = "h"; break;
					case 0x03 : result.Unit = "day"; break;
				}
			} else if (vif == 0x78)
				result.Medium = CounterResultMedium.FabricationNo;
			else if (vif == 0x79)
				result.Medium = CounterResultMedium.EnhancedID;
			else {
				// Only 7Ah reaches here, because processVIB sends codes up to 7Ah; the address
				// replaces the decoded value with its unsigned reading.
				result.Medium = CounterResultMedium.BussAddress;
				result.ReturnedValue = BufferToTypeC(val);	
			}
		}
		
		/// <summary>
		/// Long-Frame / Gemeinsamer Datenheader verarbeiten
		/// </summary>
		/// <param name="data">Daten</param>
		/// <param name="msbFirst">MB1</param>
		/// <param name="dataHeaderType">Telegrammtyp</param>
		/// <param name="dataHeader">Datenheader</param>
		static void processVarHeader(ByteBuffer data, bool msbFirst, DataHeaderType dataHeaderType, ref DataHeader dataHeader)
		{
			// Only the full header sets the secondary address. For the reduced and empty headers
			// the caller's DataHeader keeps its earlier address, and the medium it holds is what
			// processVarData stamps on every result.
			dataHeader.HeaderType = dataHeaderType;
			ByteBuffer tmp;
			if (dataHeaderType == DataHeaderType.VarFull) {
				// Identification number, then manufacturer, version and medium. Multi-byte fields
				// are swapped first when msbFirst is set, because BufferToTypeC treats byte 0 as
				// least significant.
				tmp = data.GetRange(0, 4);
				if (msbFirst)
					tmp.Swap();
				dataHeader.SecondaryAddress.ID = (uint) BufferToTypeC(tmp);

				tmp = data.GetRange(4, 2);
				if (msbFirst)
					tmp.Swap();
				dataHeader.SecondaryAddress.Manufacturer = (ushort) BufferToTypeC(tmp);
				dataHeader.SecondaryAddress.Version = data[6];
				dataHeader.SecondaryAddress.PhysicalMedium = data[7];
			}

			if (dataHeaderType == DataHeaderType.VarFull || dataHeaderType == DataHeaderType.VarReduced) {
				int index;
				// Access number, status and the two-byte signature follow the address in the full
				// header and start the reduced one.
				if (dataHeader.HeaderType == DataHeaderType.VarFull)
					index = 8;
				else
					index = 0;

				dataHeader.AccessNo = data[index];
				dataHeader.Status = data[index + 1];
				tmp = data.GetRange(index + 2, 2);
				if (msbFirst)
					tmp.Swap();
				dataHeader.Signature = (ushort) BufferToTypeC(tmp);
			}
		}

		/// <summary>
		/// Output-, DataBlocks verarbeiten
		/// </summary>
		/// <param name="data">Daten</param>
		/// <param name="msbFirst">MB1</param>
		static void processVarData(ByteBuffer data, bool msbFirst, byte physicalMedium, out bool nextTelegram, ArrayList counterList)
		{
			// Reads data blocks until data is empty or an end marker is reached. Each pass
			// consumes the DIF and DIFEs, then the VIB and the value, and appends one result.
			nextTelegram = false;
			// Frame in DIF/DIFE, VIF/VIFE und Daten aufteilen
			while (data.Count > 0) {
				CounterResult result = new CounterResult();
				result.PhysicalMedium = physicalMedium;
				MBusDataType dataType;
				byte dif;
				processDIB(getExtension(data), out dataType, out result.ResultValueType, out result.DeviceNo, out result.TariffNo, out result.StorageNo, out dif);
				// A special DIF ends the loop or is skipped: 0Fh ends the data, 1Fh ends it and
				// sets nextTelegram so the caller can ask for more, and 2Fh is a filler byte
				// already consumed. Bytes after 0Fh or 1Fh stay unread in data, and any other
				// special code throws out of this method, stopping the whole parse.
				if (dataType == MBusDataType.Special) {
					if (dif == 0x0F) {
						nextTelegram = false;
						break;
					} else if (dif == 0x1F) {
						nextTelegram = true;
						break;
					} else if (dif == 0x2F)
						continue;
					else if (dif == 0x7F)
						throw new MBusException(MBusExceptionKind.FeatureNotSupported, string.Format(rsNotSupported, rsGlobalRequest));
					else
						throw new MBusException(MBusExceptionKind.FeatureNotSupported, string.Format(rsNotSupported, rsUnknownDIF + " - " + dif.ToString()));
				} else {
					try {
					  // C# evaluates arguments from left to right, so getVIB removes the VIB
					  // before getValue removes the value bytes; swapping the calls would misread
					  // the frame. A damaged block is kept with its warning and still added.
					  processVIB(getVIB(data), getValue(data, dataType, msbFirst), dataType, msbFirst, ref result);
					} catch (MBusException e) {
						result.Warning = e.Message;
					}
					counterList.Add(result);
				}
			}
		}

		/// <summary>
		/// Var-Structur verarbeiten
		/// </summary>
		/// <param name="data">Kompletter Frame ohne Header</param>
		/// <param name="msbFirst">Reihenfolgebit</param>
		/// <param name="dataHeaderType">Telegrammtyp</param>
		/// <param name="dataHeader">DataHeader für MessageEventArgs</param>
		/// <param name="nextTelegram">Wenn true, wird beim Master nachgefragt (M-Bus-Spec-Fehler?)</param>
		/// <param name="counterList">"Rückgabeliste" für CounterResults</param>
		public static void ProcessVarStructure(ByteBuffer data, bool msbFirst, DataHeaderType dataHeaderType, ref DataHeader dataHeader, out bool nextTelegram, ArrayList counterList)
		{
			// Header length follows the header type: 12 bytes for full, 4 for reduced, and none
			// for empty or any other type.
			int length = 0;
			switch (dataHeaderType) {
				case DataHeaderType.VarFull			: length = variableHeaderLength72; break;
				case DataHeaderType.VarReduced		: length = variableHeaderLength7A; break;
				case DataHeaderType.VarEmpty		: length = variableHeaderLength78; break;
			}
			if (data.Count < length)
				throw new MBusException(MBusExceptionKind.InvalidLongFrame, rsDamagedFrame);
			
			// The header is parsed from its leading bytes and then removed from data, so the
			// data-block loop starts at the first DIF and the caller's buffer is consumed.
			processVarHeader(data.GetRange(0, length), msbFirst, dataHeaderType, ref dataHeader);
			// Headerblock aus Frame entfernen
			data.RemoveRange(length);
			processVarData(data, msbFirst, dataHeader.SecondaryAddress.PhysicalMedium, out nextTelegram, counterList);
		}

		/// <summary>
		/// Prüfen, ob es sich um einen gültigen MBus-Long-Frame handelt.
		/// </summary>
		/// <param name="data">Frame</param>
		/// <param name="msbFirst">
		/// MSB zuerst?
		/// </param>
		/// <param name="address">
		/// Slaveadresse
		/// </param>
		/// <param name="dataHeaderType">
		/// Fixed-Datenstruktur
		/// </param>
		public static void ProcessLongFrame(ByteBuffer data, out bool msbFirst, out byte address, out DataHeaderType dataHeaderType)
		{
			// Call this first on a received frame. Its outs tell which Process...Structure method
			// to call and how to order bytes, and on return data holds only the payload.
			dataHeaderType = DataHeaderType.Fixed;
			msbFirst = false;
			address = 0;

			checkLongFrame(data);
			address = data[5];
			byte ci = data[6];
			// Bit 2 of CI selects most-significant-byte-first order, and bit 0 selects the fixed
			// structure; otherwise only 72h, 7Ah and 78h are accepted. For example, 73h is fixed,
			// and 72h is full variable with LSB first.
			msbFirst = (ci & 0x04) == 0x04;
			if ((ci & 0x01) == 0x01)
				dataHeaderType = DataHeaderType.Fixed;
			else if (ci == 0x72)
				dataHeaderType = DataHeaderType.VarFull;
			else if (ci == 0x7A)
				dataHeaderType = DataHeaderType.VarReduced;
			else if (ci == 0x78)
				dataHeaderType = DataHeaderType.VarEmpty;
			else
				throw new MBusException(MBusExceptionKind.FeatureNotSupported, string.Format(rsNotSupported, (rsUnknownVarHeaderType + " (CI = " + ci + ")")));

			// Removes start, L, L, start, C, A and CI, then checksum and stop. With TrimmedData
			// the last two bytes are removed only when the frame still ends with the stop byte.
			data.RemoveRange(7);
			if (!TrimmedData || data[data.Count - 1] == MBusStopByte)
				data.RemoveRange(data.Count - 2, 2);
		}
		#endregion
		
		#region Create-Methoden
		/// <summary>
		/// Long-Frame erzeugen
		/// </summary>
		/// <param name="cField">C-Field</param>
		/// <param name="aField">A-Field</param>
		/// <param name="ciField">CI-Field</param>
		/// <param name="data">ByteBuffer für Datenteil</param>
		/// <returns>ByteBuffer Frame</returns>
		public static ByteBuffer CreateLongFrame(byte cField, byte aField, byte ciField, ByteBuffer data)
		{
			// A null payload builds a frame with no data.
			if (data == null)
				data = new ByteBuffer();
			if (data.Count > maxMBusLFDataLength)
				throw new MBusException(MBusExceptionKind.DataTooLong, rsDataTooLong);
					
			ByteBuffer result = new ByteBuffer();
			result.Add(MBusLFStartByte);
			// L counts C, A and CI plus the data, so it is written twice as Count + 3; with 252
			// data bytes that is 255.
			result.Add((byte) (data.Count + 3));
			result.Add((byte) (data.Count + 3));
			result.Add(MBusLFStartByte);
			result.Add(cField);
			result.Add(aField);
			result.Add(ciField);
			// The checksum is the byte-wrapping sum of C, A, CI and the data, the same sum
			// checkLongFrame verifies. C=08h, A=01h, CI=72h without data gives 68h 03h 03h 68h 08h
			// 01h 72h 7Bh 16h.
			byte checksum = (byte) (cField + aField + ciField);
			if (data != null) {
				result.Add(data);
				foreach (byte item in data)
					checksum += item;
			}
			result.Add(checksum);
			result.Add(MBusStopByte);

			return result;
		}

		/// <summary>
		/// Short-Frame erzeugen
		/// </summary>
		/// <param name="cField">C-Field</param>
		/// <param name="aField">A-Field</param>
		/// <returns>ByteBuffer Frame</returns>
		public static ByteBuffer CreateShortFrame(byte cField, byte aField)
		{
			// Five bytes: start, C, A, checksum and stop, where the checksum is the byte-wrapping
			// sum of C and A; C=5Bh, A=01h gives 10h 5Bh 01h 5Ch 16h.
			ByteBuffer result = new ByteBuffer();
			result.Add(MBusSFStartByte);
			result.Add(cField);
			result.Add(aField);
			result.Add((byte) (cField + aField));
			result.Add(MBusStopByte);

			return result;
		}
		/// <summary>
		/// Liest das nächste Telegramm aus einem ByteBuffer
		/// </summary>
		/// <param name="data">Telegrammcontainer</param>
		/// <returns>einzelnes Telegramm</returns>
		public static ByteBuffer GetNextFrame(ByteBuffer data)
		{
			// Returns null for null input and when data does not start with a long-frame header
			// (two start bytes with equal L bytes between them). In that case data is left
			// unchanged, so a caller looping until null stops at short frames or stray bytes.
			if (data == null)
				return null;

			ByteBuffer result = null;
			if (data.Count >= 4 && data[0] == MBusLFStartByte && data[3] == MBusLFStartByte && data[1] == data[2]) {
				// With TrimmedData, a second header exactly at offset 130 makes the first frame
				// end there.
				if (TrimmedData && data.Count >= 134 && data[130] == MBusLFStartByte && 
					data[133] == MBusLFStartByte && data[131] == data[132]) {
					result = data.GetRange(0, 130);
					data.RemoveRange(0, 130);
				} else {
					// Otherwise the frame is L + 6 bytes, cut to what is available, and is removed
					// from the front of data; L = 03h takes 9 bytes.
					int length = data[1] + 6;
					if (length > data.Count)
						length = data.Count;
					result = data.GetRange(0, length);
					data.RemoveRange(0, length);
				}
			}
			return result;
		}
		#endregion
		#endregion
	} // class
} // namespace
