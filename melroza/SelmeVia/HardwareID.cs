using System;
using System.Text;
using System.Runtime.InteropServices;

namespace SelmeVia
{
	/// <summary>
	/// Klasa reprezentuje zestaw wywołań funkcji udostępnianych przez bibliotekę HardwareID.dll
	/// </summary>
	public class HardwareID
	{
		private const string coRegCode = "YOUR_HARDWAREID_LICENSE_KEY";

		[DllImport("HardwareID.dll", SetLastError=true)]
		private static extern int GetHardwareId(bool aHDD, bool aNIC, bool aCPU, bool aBIOS, StringBuilder aHWID, int aMaxCount);
		[DllImport("HardwareID.dll", SetLastError=true)]
		private static extern void SetLicenseKey(string aLicenseKey);
		[DllImport("HardwareID.dll", SetLastError=true)]
		private static extern void SetAppName(string aAppName);

		/// <summary>
		/// Pobiera unikalny identyfikator użytkownika.
		/// </summary>
		/// <param name="aApplicationID">Unikalna nazwa dla twojego produktu.</param>
		/// <param name="aHDD">Określ tu czy ID dysku twardego ma być uwzględniony.</param>
		/// <param name="aNIC">Określ tu czy adres MAC ma być uwzględniony.</param>
		/// <param name="aCPU">Określ tu czy ID procesora ma być uwzględniony.</param>
		/// <param name="aBIOS">Określ tu czy SerialNo z BIOSu ma być uwzględniony.</param>
		/// <returns>Otrzymany identyfikator lub null</returns>
		public static string Get(string aApplicationID, bool aHDD, bool aNIC, bool aCPU, bool aBIOS)
		{
			try
			{
			SetLicenseKey(coRegCode);
			SetAppName(aApplicationID);
			StringBuilder hwid = new StringBuilder(256);
			int ret = GetHardwareId(aHDD, aNIC, aCPU, aBIOS, hwid, 256);
			if (ret == 0)
				return null;
			return hwid.ToString();
			}
			catch (DllNotFoundException)
			{
				return null;
			}
		}

	}
}
