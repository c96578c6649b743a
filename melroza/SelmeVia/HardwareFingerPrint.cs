/*
 * Builds a machine identifier by appending hardware serials and IDs read through WMI queries to an
 * optional application ID, hashing the Unicode bytes with MD5 and printing the 16-byte hash as
 * grouped hex. Get calls GetValue once per class and property, all sharing the lazily created
 * Scope.
 */
using System.Management;
using System.Security.Cryptography;
using System.Text;

namespace SelmeVia
{
	public static class HardwareFingerPrint
	{
		private static ManagementScope _Scope;

		public static ManagementScope Scope {
			get {
				if (_Scope == null) {
					_Scope = new ManagementScope("\\\\.\\root\\CIMV2");
				}
				return _Scope;
			}
			set { _Scope = value; }
		}

		public static string Get(string aApplicationID) {
			string lSource = "";
			if (aApplicationID != null) lSource = aApplicationID;
			// Changing the order or set of queries changes the resulting identifier.
			lSource += GetValue("Win32_BaseBoard", "SerialNumber");
			lSource += GetValue("Win32_SystemEnclosure", "SerialNumber");
			lSource += GetValue("Win32_BIOS", "SerialNumber");
			lSource += GetValue("Win32_BIOS", "IdentificationCode");
			lSource += GetValue("Win32_Processor", "ProcessorId");
			lSource += GetValue("Win32_ComputerSystemProduct", "UUID");
			byte[] lBSource = Encoding.Unicode.GetBytes(lSource);

			MD5CryptoServiceProvider lMD5 = new MD5CryptoServiceProvider();
			byte[] lHash = lMD5.ComputeHash(lBSource);
			string lValue = "";

			// Dashes after bytes 3, 5, 7 and 9 give groups of 8, 4, 4, 4 and 12 hex digits, 36
			// characters.
			for (int lInx = 0; lInx < 16; lInx++) {
				lValue += lHash[lInx].ToString("X2");
				switch (lInx) {
					case 3:
					case 5:
					case 7:
					case 9:
						lValue += '-';
						break;
				}
			}
			return lValue;
		}

		private static string GetValue(string aClass, string aProperty) {
			string lValue = "";
			ObjectQuery lQuery = new ObjectQuery("SELECT " + aProperty + " FROM " + aClass);

			ManagementObjectSearcher lSearcher = new ManagementObjectSearcher(Scope, lQuery);
			ManagementObjectCollection lCollection = lSearcher.Get();
			// Values of all instances are joined without separator; null properties add nothing.
			foreach (ManagementObject lObject in lCollection) {
				object lMValue = lObject[aProperty];
				if (lMValue != null) {
					lValue += lMValue.ToString();
				}
			}
			return lValue;
		}
	}
}
