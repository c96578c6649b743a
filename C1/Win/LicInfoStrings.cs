using System;
using System.Globalization;

namespace C1.Win
{
    /// <summary>
    /// Contains static strings to be C1Localizer-enabled.
    /// These strings are moved to a separate class so they can be reused between
    /// different compilation flags without having to move strings between static
    /// constructors and the ChangeStringsToLocale() function.
    /// </summary>
	internal static class LicInfoStrings
    {
		internal static string StringLocale = null;
		internal static string strNotLicensedMessagePopup = null;
		internal static float FontSize = 8.25f; 

		private static void ChangeStringsToEnglishLocale()
		{
			LicInfoStrings.StringLocale = "en";
			FontSize = 8.25f;
			LicInfoStrings.strNotLicensedMessagePopup = "{0} does not have a valid license. Please recompile the program with a licensed version " +
					 "of this product.";
		}

		private static void ChangeStringsToJapaneseLocale()
		{
			LicInfoStrings.StringLocale = "ja";
			FontSize = 9.0f;
			LicInfoStrings.strNotLicensedMessagePopup = "{0} は有効なライセンスを持っていません。製品の正規ライセンス版にてプログラムをリコンパイルしてください。";
		}

		internal static void ChangeStringsToLocale(string locale)
		{
			if( locale == null )
			{
				locale = System.Globalization.CultureInfo.CurrentUICulture.EnglishName.ToLower();
			}
			if( locale == LicInfoStrings.StringLocale )
				return;
			if(locale.StartsWith("en"))
			{
				ChangeStringsToEnglishLocale();
				return;
			}
			if(locale.StartsWith("ja"))
				ChangeStringsToJapaneseLocale();
			else
				ChangeStringsToEnglishLocale();
		}
	}
}
