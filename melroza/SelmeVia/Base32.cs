using System;
using System.IO;

namespace SelmeVia
{
	/// <summary>
	/// Base32 (RFC 4648 alphabet A-Z, 2-7) for reading licence keys: decoding only; the group
	/// separators '-' and blanks of a key are skipped.
	/// </summary>
	public static class Base32
	{
		private const string coAlphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567";

		public static byte[] Decode(string aText)
		{
			MemoryStream result = new MemoryStream();
			int bits = 0, value = 0;
			foreach (char c in aText.ToUpperInvariant())
			{
				if (c == '-' || c == ' ' || c == '=')
					continue;
				int v = coAlphabet.IndexOf(c);
				if (v < 0)
					throw new FormatException("Invalid Base32 character: " + c);
				value = (value << 5) | v;
				bits += 5;
				if (bits >= 8)
				{
					bits -= 8;
					result.WriteByte((byte)(value >> bits));
					value &= (1 << bits) - 1;
				}
			}
			return result.ToArray();
		}
	}
}
