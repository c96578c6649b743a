using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Resources;

namespace BRIVELIN
{
	/// <summary>
	/// Zum Verwalten von Win32-Fehlern. Dazu ist auch immr die jeweilige Betriebssystem-             
	/// Dokumentation zu benutzen
	/// </summary>
	public class Win32Error
	{
		const int FORMAT_MESSAGE_FROM_SYSTEM =	0x00001000;
		const int FORMAT_MESSAGE_IGNORE_INSERTS =	0x00000200;

		static ResourceManager	rm = new ResourceManager(typeof(Win32Error));
		private static string rsErrorCode
		{
			get {return rm.GetString("rsErrorCode");}
		}
		
		#region Externe Methoden
		/// <summary>Externe DLL nach letztem Betriebssystem-Fehler fragen</summary>
		[DllImport("Coredll.dll")]
		public static extern int GetLastError();
		
		/// <summary>Externe DLL: hole Meldungstext zur betreffenden Fehlerkennzeichnung vom Betriebssystem </summary>
		[DllImport("Coredll.dll", CharSet=CharSet.Auto)]
		static extern int FormatMessage(uint dwFlags,IntPtr lpSource,int dwMessageId, 
			int dwLanguageId,	StringBuilder lpBuffer,
			int nSize,IntPtr Arguments);
		#endregion

		#region Attribute
		/// <summary>Read the systems error code, when a call before fails</summary>
		public static int LastErrorCode
		{
			get {return GetLastError();}
		}

		public static string LastErrorMessage
		{
			get 
			{
				return GetLastErrorMessage(GetLastError());
			}
		}
		#endregion

		#region implementale Methoden
		public static String GetLastErrorMessage(int aErrorCode)
		{
			int				i;
			StringBuilder	sb = new StringBuilder(0x200);

			i = FormatMessage(FORMAT_MESSAGE_FROM_SYSTEM | FORMAT_MESSAGE_IGNORE_INSERTS, IntPtr.Zero, 
				aErrorCode,0, 
				sb, sb.Capacity, IntPtr.Zero);													// Hole den Fehlertext vom Betriebssystem

			if (i!=0)
				return sb.ToString();
			else return rsErrorCode + ": " + aErrorCode.ToString();
		}
		#endregion
	}
}
