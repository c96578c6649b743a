/*
 * Reads platform information strings through the Windows SystemParametersInfo call in User32.dll.
 * Each public static property passes one SPI action code to GetString, which fills a fresh
 * StringBuilder and returns its text. No state is kept between calls, so every property read calls
 * into the system again. A failed call surfaces as a Win32Exception, not as a null or empty
 * string.
 */
using System.Runtime.InteropServices;
using System.Text;
using System.ComponentModel;

namespace SelmeVia
{
	/// <summary>
	/// Access to system platform information strings.
	/// </summary>
	public class SystemParameters
	{
		/// <summary>
		/// SetLastError=true keeps the error code from this call so the parameterless
		/// Win32Exception in GetString can report it; uiParam carries the buffer size and pvParam
		/// receives the text.
		/// </summary>
		[DllImport("User32.dll", SetLastError=true)]
		static extern bool SystemParametersInfo(int uiAction, int uiParam, StringBuilder pvParam, int fWinIni);

		#region Private constants.
		/// <summary>
		/// Action codes passed as uiAction; the string properties below use the platform codes from
		/// 257 to 262.
		/// </summary>
		const int SPI_GETMOUSE              =   3;
		const int SPI_SETMOUSE              =   4;
		const int SPI_GETSCREENSAVETIMEOUT  =  14;
		const int SPI_SETSCREENSAVETIMEOUT  =  15;
		const int SPI_SETDESKWALLPAPER      =  20;
		const int SPI_SETDESKPATTERN        =  21;
		const int SPI_SETWORKAREA           =  47;
		const int SPI_GETWORKAREA           =  48;
		const int SPI_GETTOGGLEKEYS			=  52;
		const int SPI_SETTOGGLEKEYS			=  53;
		const int SPI_GETMOUSEKEYS			=  54;
		const int SPI_SETMOUSEKEYS			=  55;
		const int SPI_GETSHOWSOUNDS			=  56;
		const int SPI_SETSHOWSOUNDS			=  57;
		const int SPI_GETSTICKYKEYS			=  58;
		const int SPI_SETSTICKYKEYS			=  59;
		const int SPI_GETACCESSTIMEOUT		=  60;
		const int SPI_SETACCESSTIMEOUT		=  61;
		const int SPI_GETSOUNDSENTRY		=  64;
		const int SPI_SETSOUNDSENTRY		=  65;
		const int SPI_GETHIGHCONTRAST		=  66;
		const int SPI_SETHIGHCONTRAST		=  67;
		const int SPI_GETDEFAULTINPUTLANG   =  89;
		const int SPI_GETWHEELSCROLLLINES   = 104;
		const int SPI_SETWHEELSCROLLLINES   = 105;
		const int SPI_SETCOMPLETIONINFO		= 223;
		const int SPI_SETSIPINFO			= 224;
		const int SPI_GETSIPINFO			= 225;
		const int SPI_SETCURRENTIM 			= 226;
		const int SPI_GETCURRENTIM 			= 227;
		const int SPI_APPBUTTONCHANGE		= 228;
		const int SPI_RESERVED				= 229;
		const int SPI_SYNCSETTINGSCHANGE	= 230;
		const int	SPI_SETBATTERYIDLETIMEOUT	= 251;
		const int	SPI_GETBATTERYIDLETIMEOUT	= 252;
		const int	SPI_SETEXTERNALIDLETIMEOUT	= 253;
		const int	SPI_GETEXTERNALIDLETIMEOUT	= 254;
		const int	SPI_SETWAKEUPIDLETIMEOUT	= 255;
		const int	SPI_GETWAKEUPIDLETIMEOUT	= 256;
		const int	SPI_GETPLATFORMTYPE			= 257;
		const int	SPI_GETOEMINFO				= 258;
		const int	SPI_GETPROJECTNAME			= 259;
		const int	SPI_GETPLATFORMNAME			= 260;
		const int	SPI_GETBOOTMENAME			= 261;
		const int	SPI_GETPLATFORMMANUFACTURER	= 262;
		const int	SPI_GETUUID					= 263;
		const int	SPI_GETGUIDPATTERN			= 264;
		const int	SPI_GETFONTSMOOTHINGCONTRAST = 0x200C; // 8204;
		const int	SPI_SETFONTSMOOTHINGCONTRAST = 0x200D; // 8205;
		const int	SPI_GETFONTSMOOTHING         = 74;
		const int	SPI_SETFONTSMOOTHING         = 75;
		#endregion					   

		/// <summary>
		/// BootME name.
		/// </summary>
		public static string BootMeName { get { return GetString(SPI_GETBOOTMENAME); } }
		/// <summary>
		/// OEM Information string.
		/// </summary>
		public static string OEMInfo { get { return GetString(SPI_GETOEMINFO); } }
		/// <summary>
		/// Platform manufacturer.
		/// </summary>
		public static string PlatformManufacturer { get { return GetString(SPI_GETPLATFORMMANUFACTURER); } }
		/// <summary>
		/// Platform name.
		/// </summary>
		public static string PlatformName { get { return GetString(SPI_GETPLATFORMNAME); } }
		/// <summary>
		/// Platform type.
		/// </summary>
		public static string PlatformType { get { return GetString(SPI_GETPLATFORMTYPE); } }
		/// <summary>
		/// Project name.
		/// </summary>
		public static string ProjectName { get { return GetString(SPI_GETPROJECTNAME); } }

		/// <summary>
		/// Shared by every property; aAction must be a code whose result the system writes as text
		/// into pvParam.
		/// </summary>
		private static string GetString(int aAction)
		{
			// Capacity comes from SPI_GETWAKEUPIDLETIMEOUT, whose value is 256, so the buffer
			// starts with room for 256 characters.
			StringBuilder ret = new StringBuilder(SPI_GETWAKEUPIDLETIMEOUT);
			// The capacity, here 256, is sent as the buffer length; a false return throws instead
			// of returning the builder's text.
			if (!SystemParametersInfo(aAction, ret.Capacity, ret, 0))
				throw new Win32Exception();
			return ret.ToString();
		}
	}
}
