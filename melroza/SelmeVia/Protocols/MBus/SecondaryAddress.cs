/*
 * Holds an M-Bus secondary address in one 64-bit value and exposes its parts as bit-field
 * properties: bits 0–31 hold the ID, 32–47 the manufacturer, 48–55 the version and 56–63 the
 * physical medium. Each setter clears its own field with a mask before OR-ing in the new value, so
 * the other fields are left intact.
 */
using System;

namespace SelmeVia.Protocols.MBus
{
	public struct SecondaryAddress
	{
		public UInt64 IntNumber;

		private static string rsInvalidManufacturer 
		{
			get { return "Invalid manufacturer code."; }
		}

		#region Constructors
		public SecondaryAddress(SecondaryAddress addr)
		{
			this.IntNumber = addr.IntNumber;
		}
		#endregion

		#region Declared properties
		public uint ID
		{
			get { return (uint)IntNumber; }
			set { IntNumber &= 0xFFFFFFFF00000000UL; IntNumber |= value; }
		}

		public string IDHex
		{
			get { return ID.ToString("X8"); }
			set { ID = uint.Parse(value, System.Globalization.NumberStyles.HexNumber); }
		}

		public ushort Manufacturer
		{
			get { return (ushort)(IntNumber >> 32); }
			set { ulong val = value; IntNumber &= 0xFFFF0000FFFFFFFFUL; IntNumber |= (val << 32); }
		}

		public string ManufacturerStr
		{
			get
			{
				ushort man = this.Manufacturer;
				string res = "";
				for (int i = 1; i <= 3; i++)
				{
					// Decodes five bits per letter, first letter from the highest group; for
					// example 0x0443 gives "ABC".
					res = (res + (char)((((int)man >> (5 * (3-i))) & 0x1F) + 64));
				}
				return res;
			}
			set
			{
				if (value.Length != 3) throw new MBusException(MBusExceptionKind.InvalidManufacturer, rsInvalidManufacturer);
				ushort man = 0;
				for (int i = 1; i <= 3; i++)
				{
					char c = char.ToUpperInvariant(value[i - 1]);
					// Accepts '@' through '_' (codes 64–95) so each letter fits five bits; any
					// other character, or a length other than three, throws MBusException.
					if (c < '@' || c > '_') throw new MBusException(MBusExceptionKind.InvalidManufacturer, rsInvalidManufacturer);
					man |= (ushort)((c - 64) << ((3 - i) * 5));
				}
				this.Manufacturer = man;
			}
		}

		public byte PhysicalMedium
		{
			get { return (byte)(IntNumber >> 56); }
			set { ulong val = value; IntNumber &= 0x00FFFFFFFFFFFFFFUL; IntNumber |= (val << 56); }
		}

		/// <summary>
		/// Byte i counts from the least significant byte, so index 0 is the ID's low byte and index
		/// 7 the medium.
		/// </summary>
		public byte this[int i]
		{
			get { return (byte)((IntNumber >> (8 * i)) & 0xFF); }
			set { ulong mask = 0xFFUL << (8 * i); mask = ~mask; IntNumber &= mask; IntNumber |= ((ulong)value << (8 * i)); }
		}

		public override string ToString()
		{
			// Formats as ID-manufacturer-version-medium in hex, for example 12345678-0443-01-07.
			string result = IDHex;
			result = (result + "-" + this.Manufacturer.ToString("X4"));
			result = (result + "-" + this.Version.ToString("X2"));
			result = (result + "-" + this.PhysicalMedium.ToString("X2"));
			return result;
		}

		public byte Version
		{
			get { return (byte)(IntNumber >> 48); }
			set { ulong val = value; IntNumber &= 0xFF00FFFFFFFFFFFFUL; IntNumber |= (val << 48); }
		}

		#endregion
	}
}
