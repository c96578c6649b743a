using System;
using System.Security.Cryptography;

namespace SelmeVia
{
	/// <summary>
	/// AES-128 for reading licence data: decrypting only. Without an initialisation vector the
	/// blocks are decrypted one by one (ECB), with one they are chained (CBC); no padding.
	/// </summary>
	public class AES
	{
		private readonly byte[] _Key;
		private readonly byte[] _IV;

		public AES(byte[] aKey, byte[] aIV)
		{
			_Key = aKey;
			_IV = aIV;
		}

		public byte[] Decrypt(byte[] aData)
		{
			using (Aes aes = Aes.Create())
			{
				aes.Mode = _IV == null ? CipherMode.ECB : CipherMode.CBC;
				aes.Padding = PaddingMode.None;
				aes.Key = _Key;
				if (_IV != null)
					aes.IV = _IV;
				using (ICryptoTransform t = aes.CreateDecryptor())
					return t.TransformFinalBlock(aData, 0, aData.Length);
			}
		}
	}
}
