/*
 * Wraps the framework TryParse methods so callers can parse integers, doubles and date/times using
 * the current culture or the invariant culture, getting false instead of an exception on bad
 * input.
 */
using System;
using System.Globalization;

namespace SelmeVia
{
    public class Utils
    {
        /// <summary>
        /// This uses the current culture and integer style, so "12.0" or a value beyond int range
        /// returns false.
        /// </summary>
        public static bool TryParse(string aSource, out int aValue)
        {
            return int.TryParse(aSource, out aValue);
        }
        /// <summary>
        /// Culture is fixed to invariant while the caller picks the style; NumberStyles.HexNumber
        /// turns "FF" into 255.
        /// </summary>
        public static bool TryParse(string aSource, System.Globalization.NumberStyles aStyle, out UInt32 aValue)
        {
            return UInt32.TryParse(aSource, aStyle, System.Globalization.CultureInfo.InvariantCulture, out aValue);
        }
        public static bool TryParse(string aSource, out short aValue)
        {
            return short.TryParse(aSource, out aValue);
        }

        // Parses a floating point number
        public static bool TryParse(string aSource, out double aValue)
        {
            return double.TryParse(aSource, out aValue);
        }

        // Parses a floating point number - culture neutral version
        public static bool TryParseInvariant(string aSource, out double aValue)
        {
            // Float style allows a sign, a decimal point and an exponent but no thousands
            // separator, so "1.5e3" gives 1500 and "1,000" fails.
            return double.TryParse(aSource, NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out aValue);
        }

        // Parses a date/time - culture neutral version
        public static bool TryParseInvariant(string aSource, out DateTime aValue)
        {
            // The invariant culture reads ambiguous numeric dates in month/day/year order.
            return DateTime.TryParse(aSource, CultureInfo.InvariantCulture, DateTimeStyles.None, out aValue);
        }

        public Utils()
        {
        }
    }
}
