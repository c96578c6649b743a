/*
 * Reads platform description strings from Windows CE through SystemParametersInfo in coredll.dll.
 * Each public property passes one query code to GetString. GetString fills a 256-character buffer
 * and turns a failed call into a Win32Exception. The constant table holds action codes for that
 * API, and only the string queries are wired to properties.
 */
using System.Runtime.InteropServices;
using System.Text;
using System.ComponentModel;

namespace SelmeVia
{
	public class SystemParameters
	{
		#region Windows systemparameter defs

		/// <summary>
		/// Action codes for the uiAction argument; their values are fixed by the platform API, so
		/// they must not be renumbered.
		/// </summary>
		private const int SPI_GETMOUSE					= 0x0003;
		private const int SPI_SETMOUSE					= 0x0004;
		private const int SPI_GETSCREENSAVETIMEOUT		= 0x000E;
		private const int SPI_SETSCREENSAVETIMEOUT		= 0x000F;
		private const int SPI_SETDESKWALLPAPER			= 0x0014;
		private const int SPI_SETDESKPATTERN			= 0x0015;
		private const int SPI_SETWORKAREA				= 0x002F;
		private const int SPI_GETWORKAREA				= 0x0030;
		private const int SPI_GETTOGGLEKEYS				= 0x0034;
		private const int SPI_SETTOGGLEKEYS				= 0x0035;
		private const int SPI_GETMOUSEKEYS				= 0x0036;
		private const int SPI_SETMOUSEKEYS				= 0x0037;

		private const int SPI_GETSHOWSOUNDS				= 0x0038;
		private const int SPI_SETSHOWSOUNDS				= 0x0039;
		private const int SPI_GETSTICKYKEYS				= 0x003A;
		private const int SPI_SETSTICKYKEYS				= 0x003B;
		private const int SPI_GETACCESSTIMEOUT			= 0x003C;
		private const int SPI_SETACCESSTIMEOUT			= 0x003D;
		private const int SPI_GETSOUNDSENTRY			= 0x0040;
		private const int SPI_SETSOUNDSENTRY			= 0x0041;
		private const int SPI_GETHIGHCONTRAST			= 0x0042;
		private const int SPI_SETHIGHCONTRAST			= 0x0043;
		private const int SPI_GETDEFAULTINPUTLANG		= 0x0059;

		private const int SPI_GETWHEELSCROLLLINES		= 0x0068;
		private const int SPI_SETWHEELSCROLLLINES		= 0x0069;

		private const int SPI_SETCOMPLETIONINFO			= 0x00DF;
		private const int SPI_SETSIPINFO				= 0x00E0;
		private const int SPI_GETSIPINFO				= 0x00E1;
		private const int SPI_SETCURRENTIM				= 0x00E2;
		private const int SPI_GETCURRENTIM				= 0x00E3;
		private const int SPI_APPBUTTONCHANGE			= 0x00E4;
		private const int SPI_RESERVED					= 0x00E5;
		private const int SPI_SYNCSETTINGSCHANGE		= 0x00E6;

		private const int SPI_SETBATTERYIDLETIMEOUT		= 0x00FB;
		private const int SPI_GETBATTERYIDLETIMEOUT		= 0x00FC;
		private const int SPI_SETEXTERNALIDLETIMEOUT	= 0x00FD;
		private const int SPI_GETEXTERNALIDLETIMEOUT	= 0x00FE;
		private const int SPI_SETWAKEUPIDLETIMEOUT		= 0x00FF;
		private const int SPI_GETWAKEUPIDLETIMEOUT		= 0x0100;
		private const int SPI_GETPLATFORMTYPE			= 0x0101;
		private const int SPI_GETOEMINFO				= 0x0102;
		private const int SPI_GETPROJECTNAME			= 0x0103;
		private const int SPI_GETPLATFORMNAME			= 0x0104;
		private const int SPI_GETBOOTMENAME				= 0x0105;
		private const int SPI_GETPLATFORMMANUFACTURER	= 0x0106;
		private const int SPI_GETUUID					= 0x0107;
		private const int SPI_GETGUIDPATTERN			= 0x0108;

		private const int SPI_GETFONTSMOOTHINGCONTRAST	= 0x200C;
		private const int SPI_SETFONTSMOOTHINGCONTRAST  = 0x200D;

		private const int SPI_GETFONTSMOOTHING			= 0x004A;
		private const int SPI_SETFONTSMOOTHING			= 0x004B;
		#endregion

		/// <summary>
		/// SetLastError = true keeps the native error code, so the parameterless Win32Exception in
		/// GetString can report it. The StringBuilder is marshalled as a writable character buffer.
		/// </summary>
		[DllImport("coredll.dll", EntryPoint = "SystemParametersInfo", SetLastError = true)]
		private static extern bool SystemParametersInfo(int uiAction, int uiParam, StringBuilder pvParam, int fWinIni);


		/// <summary>
		/// Each property makes a fresh native call on every read; nothing is cached, and any
		/// failure surfaces as a Win32Exception.
		/// </summary>
		public static string BootMeName
		{
			get { return GetString(SPI_GETBOOTMENAME); }
		}
		public static string OEMInfo
		{
			get { return GetString(SPI_GETOEMINFO); }
		}
		public static string PlatformManufacturer
		{
			get { return GetString(SPI_GETPLATFORMMANUFACTURER); }
		}
		public static string PlatformName
		{
			get { return GetString(SPI_GETPLATFORMNAME); }
		}
		public static string PlatformType
		{
			get { return GetString(SPI_GETPLATFORMTYPE); }
		}
		public static string ProjectName
		{
			get { return GetString(SPI_GETPROJECTNAME); }
		}

		private static string GetString(int aAction)
		{
			// SPI_GETWAKEUPIDLETIMEOUT is 0x0100, so the buffer starts with a capacity of 256
			// characters.
			StringBuilder sb = new StringBuilder(SPI_GETWAKEUPIDLETIMEOUT);

			// uiParam carries the buffer size in characters, and fWinIni is 0 because a read needs
			// no profile update or change broadcast.
			if(! SystemParametersInfo(aAction, sb.Capacity, sb,0))
			{
				// Thrown for any false return; Win32Exception reads the last Win32 error recorded
				// by the call.
				throw new Win32Exception();
			}
			// The builder's text ends at the first null the API wrote, so shorter names come back
			// without padding.
			return sb.ToString();
		}//GetString private

	}//SystemParameters
}//SelmeVia
