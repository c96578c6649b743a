using System;
using System.Text;

namespace melroza
{
	/// <summary>
	/// Bytes written as hex digits, two per byte ("0A1B"), as the encryption keys are kept.
	/// </summary>
	public static class HexString
	{
		public static byte[] ToByteArray(string aHex)
		{
			if (aHex.Length % 2 == 1)
				throw new FormatException(aHex);
			byte[] result = new byte[aHex.Length / 2];
			for (int i = 0; i < result.Length; i++)
				result[i] = Convert.ToByte(aHex.Substring(2 * i, 2), 16);
			return result;
		}

		public static string ToString(byte[] aBytes)
		{
			StringBuilder sb = new StringBuilder();
			foreach (byte b in aBytes)
				sb.Append(b.ToString("X2"));
			return sb.ToString();
		}
	}
}
