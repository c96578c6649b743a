/*
 * Four byte-sized value types for reserved parameter fields of SIRT telegrams. Each wraps a single
 * byte and converts implicitly to and from byte, so callers can pass plain bytes where these types
 * are expected. Both ToString overloads return the localized "Reserved" text from the SIRTTelegram
 * resource set, whatever the stored value is. Each struct holds its own static resource manager,
 * but all four read the same resource base name.
 */
using System.Text;
using SelmeVia.Protocols.AlrenoRF;

namespace SelmeVia.Protocols.AlrenoRF
{
    public struct SIRTP82_1
    {
        public const byte None = 0x00;
        /// <summary>
        /// P82_1 is an alias of None, so both names stand for 0x00.
        /// </summary>
        public const byte P82_1 = None;

        /// <summary>
        /// A default-constructed instance holds 0, the same as None.
        /// </summary>
        private byte _Value;
        /// <summary>
        /// Private, so instances come only from the implicit byte conversion or from default.
        /// </summary>
        private SIRTP82_1(byte aValue)
        {
            _Value = aValue;
        }
        public static implicit operator byte(SIRTP82_1 aValue)
        {
            return aValue._Value;
        }
        public static implicit operator SIRTP82_1(byte aValue)
        {
            return new SIRTP82_1(aValue);
        }
        //----- Ressourcen des \ATTENTION\ACCESS-Levels 1  -----

        private static ResourceManagerEx rm = new ResourceManagerEx("SelmeVia.Protocols.AlrenoRF.SIRTTelegram");

        /// <summary>
        /// Reserviert
        /// </summary>
        public static string rsReserved { get { return rm.GetString("Reserved"); } }
        /// <summary>
        /// Ignores _Value: every instance prints the same reserved text.
        /// </summary>
        public override string ToString()
        {
            return rsReserved;
        }
        /// <summary>
        /// The aValue argument is not used, so 0x00 and 0xFF both give the reserved text.
        /// </summary>
        public static string ToString(byte aValue)
        {
            return rsReserved;
        }
    }
    public struct SIRTP82_2
    {
        public const byte None = 0x00;
        /// <summary>
        /// P82_2 is an alias of None, so both names stand for 0x00.
        /// </summary>
        public const byte P82_2 = None;

        private byte _Value;
        private SIRTP82_2(byte aValue)
        {
            _Value = aValue;
        }
        public static implicit operator byte(SIRTP82_2 aValue)
        {
            return aValue._Value;
        }
        public static implicit operator SIRTP82_2(byte aValue)
        {
            return new SIRTP82_2(aValue);
        }
        //----- Ressourcen des \ATTENTION\ACCESS-Levels 2  -----

        private static ResourceManagerEx rm = new ResourceManagerEx("SelmeVia.Protocols.AlrenoRF.SIRTTelegram");

        /// <summary>
        /// Reserviert
        /// </summary>
        public static string rsReserved { get { return rm.GetString("Reserved"); } }
        public override string ToString()
        {
            return rsReserved;
        }
        public static string ToString(byte aValue)
        {
            return rsReserved;
        }
    }
    public struct SIRTP84_1
    {
        public const byte None = 0x00;

        private byte _Value;
        private SIRTP84_1(byte aValue)
        {
            _Value = aValue;
        }
        public static implicit operator byte(SIRTP84_1 aValue)
        {
            return aValue._Value;
        }
        public static implicit operator SIRTP84_1(byte aValue)
        {
            return new SIRTP84_1(aValue);
        }
        //----- Ressourcen des \INFO\DESC\ADDR\DETAILS-Levels 1  -----

        private static ResourceManagerEx rm = new ResourceManagerEx("SelmeVia.Protocols.AlrenoRF.SIRTTelegram");

        /// <summary>
        /// Reserviert
        /// </summary>
        public static string rsReserved { get { return rm.GetString("Reserved"); } }
        /// <summary>
        /// Like the other structs, this returns the reserved text for any stored byte.
        /// </summary>
        public override string ToString()
        {
            return rsReserved;
        }
        public static string ToString(byte aValue)
        {
            return rsReserved;
        }
    }

    public struct SIRTP87_1
    {
        public const byte None = 0x00;

        private byte _Value;
        private SIRTP87_1(byte aValue)
        {
            _Value = aValue;
        }
        public static implicit operator byte(SIRTP87_1 aValue)
        {
            return aValue._Value;
        }
        public static implicit operator SIRTP87_1(byte aValue)
        {
            return new SIRTP87_1(aValue);
        }
        //----- Ressourcen des \FACTORY\SET\PAM-Levels 1  -----

        private static ResourceManagerEx rm = new ResourceManagerEx("SelmeVia.Protocols.AlrenoRF.SIRTTelegram");

        /// <summary>
        /// Reserviert
        /// </summary>
        public static string rsReserved { get { return rm.GetString("Reserved"); } }
        public override string ToString()
        {
            return rsReserved;
        }
        /// <summary>
        /// As in the other structs, the byte argument does not affect the result.
        /// </summary>
        public static string ToString(byte aValue)
        {
            return rsReserved;
        }
    }
}
