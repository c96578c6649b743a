/*
 * Packs a three-letter manufacturer code into 16 bits and converts it back to text, to bytes and
 * to and from ushort. Each letter takes five bits, the first letter in the highest group, and is
 * stored as its character code minus 64. For example "ABC" gives (1<<10)|(2<<5)|3 = 0x0443, which
 * AsBytes returns low byte first as {0x43, 0x04}.
 */
using System;

namespace SelmeVia.Protocols.MBus
{
	public struct MBusManufacturer
	{
		#region Constants
		public const ushort SPX = 0x4E18;
		public const ushort MEI = 0x34A9;

		public const ushort SEN = 0x4CAE;
		public const ushort INV = 0x25D6;
		#endregion

		private UInt16 _Value;

		#region Declared conversions
		public override string ToString()
		{
            char[] l3 = new char[3];
            // Each five-bit group maps back to a character by adding 64, so 1 gives 'A' and 0
            // gives '@'.
            l3[2] = (char)(64 + (_Value & 31));
            l3[1] = (char)(64 + (_Value >> 5 & 31));
            l3[0] = (char)(64 + (_Value >> 10 & 31));
            return new string(l3);
		}

		public static string ToString(byte[] aData, int aOffset)
		{
			return new MBusManufacturer(aData[aOffset], aData[aOffset + 1]).ToString();
		}

		public static MBusManufacturer Parse(string aValue)
		{
			return new MBusManufacturer(aValue);
		}

		public static bool TryParse(string aValue, out MBusManufacturer aResult)
		{
			// On any rejection aResult stays 0; only exactly three characters in A–Z, after
			// upper-casing, are accepted.
			aResult = 0;
			if (aValue.Length != 3) return false;
			aValue = aValue.ToUpper();
			for (int i = 0; i < 3; i++)
			{
				if (aValue[i] < 'A' || aValue[i] > 'Z') return false;
			}
			aResult = new MBusManufacturer(aValue);
			return true;
		}

		public byte[] AsBytes
		{
			get
			{
				byte[] result = new byte[2];
				// Low byte first, the inverse of the (byte, byte) constructor and of
				// ToString(byte[], int).
				result[0] = (byte)_Value;
				result[1] = (byte)(_Value >> 8);
				return result;
			}
		}
		#endregion

		#region Constructors
		public MBusManufacturer(UInt16 aValue)
		{
			_Value = aValue;
		}

		public MBusManufacturer(byte aValue0, byte aValue1)
		{
			_Value = (ushort)(aValue0 | (aValue1 << 8));
		}

		/// <summary>
		/// No validation is done here: only the first three characters are used, and a shorter
		/// string leaves the lower groups zero.
		/// </summary>
		public MBusManufacturer(string aValue)
		{
			_Value = 0;
			aValue = aValue.ToUpperInvariant();
			if (aValue.Length >= 1) _Value |= (ushort)((aValue[0] - 64) << 10);
			if (aValue.Length >= 2) _Value |= (ushort)((aValue[1] - 64) << 5);
			if (aValue.Length >= 3) _Value |= (ushort)((aValue[2] - 64));
		}
		#endregion

		public static implicit operator ushort(MBusManufacturer aValue)
		{
			return aValue._Value;
		}

		public static implicit operator MBusManufacturer(ushort aValue)
		{
			return new MBusManufacturer(aValue);
		}

	}
}
