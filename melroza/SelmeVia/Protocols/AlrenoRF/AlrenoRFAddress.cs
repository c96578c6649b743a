using System;

namespace SelmeVia.Protocols.AlrenoRF
{
    /// <summary>
    /// Record the radio module address of a meter.
    /// It is represented as an unsigned integer (4 bytes).
    /// 0 and 0xFFFFFFFF are reserved, use None or Any respectively.
    /// For output it is formatted in the official MIU format without check digit.
    /// Input is always a non formatted number.
    /// Input with additional "prefixes" like the FabNo are not supported by intent.
    /// </summary>
    public struct AlrenoRFAddress
    {

        #region Special Addresses
        /// <summary>
        /// Use this address to indicate no valid address
        /// </summary>
        public const uint None = 0;
        /// <summary>
        /// Use this address as wildcard to access any device. Should only be used as sender address.
        /// </summary>
        public const uint Any = uint.MaxValue;
        #endregion //Special Addresses

        #region Construction/Initialization
        
        /// <summary>
        /// Initialize the new object with the given value
        /// </summary>
        /// <param name="aValue">any 32-bit value</param>
        public AlrenoRFAddress(uint aValue)
        {
            _Value = aValue;
        }

        /// <summary>
        /// Initialize the new object by parsing the given string
        /// </summary>
        /// <remarks>
        /// Exceptions during parsing are mapped to ArgumentException.
        /// </remarks>
        /// <param name="aValue">Accepts anything accepted by Parse</param>
        public AlrenoRFAddress(string aValue)
        {
            try
            {
                _Value = DoParse(aValue);
            }
            catch
            {
                throw new ArgumentException(SIRTErrorResources.rsInvalidAddressFormat);
            }
        }
        #endregion //Construction/Initialization

        #region Parsing

        /// <summary>
        /// Parse a string to get a AlrenoRFAddress.
        /// </summary>
        /// <remarks>
        /// Accepted formats
        /// - None
        /// - Any
        /// - hblnnnnn (8 hex digits)
        /// - 1nnn-nnn-nnn
        /// - 1nnn nnn nnn
        /// - 1nnnnnnnnn
        /// - nnnnnnnnnn
        /// </remarks>
        /// <exception cref="ArgumentException">Invalid format</exception>
        /// <param name="aValue"></param>
        /// <returns>new address object</returns>
        public static AlrenoRFAddress Parse(string aValue)
        {
            try
            {
                return new AlrenoRFAddress(DoParse(aValue));
            }
            catch
            {
                throw new ArgumentException(SIRTErrorResources.rsInvalidAddressFormat);
            }
        }

        /// <summary>
        /// Try to parse a string to get a AlrenoRFAddress.
        /// </summary>
        /// <remarks>
        /// For description of the accepted formats have a look at the Parse method.
        /// No exceptions are thrown.
        /// </remarks>
        /// <param name="aValue"></param>
        /// <param name="aAddress"></param>
        /// <returns>false if no address could be recognized, true otherwise</returns>
        public static bool TryParse(string aValue, out AlrenoRFAddress aAddress)
        {
            try
            {
                aAddress = Parse(aValue);
                return true;
            }
            catch
            {
                aAddress = None;
                return false;
            }
        }

        private static uint DoParse(string aValue)
        {
            if (string.Compare(aValue, "None", true) == 0) return None;
            if (string.Compare(aValue, "Any", true) == 0) return Any;
            int l = aValue.Length;
            if (l == 8) return uint.Parse(aValue, System.Globalization.NumberStyles.HexNumber); 
            //
            aValue = aValue.Replace("-", "");
            aValue = aValue.Replace(" ", "");
            l = aValue.Length;
            if ((l >= 10) && (l <= 11))
            {
                // 11 digits: the leading digit is skipped
                if (l == 11)
                {
                    if (!char.IsDigit(aValue[0])) throw new ArgumentException(SIRTErrorResources.rsInvalidAddressFormat);
                    aValue = aValue.Substring(1);
                }
                return uint.Parse(aValue);
            }
            throw new ArgumentException(SIRTErrorResources.rsInvalidAddressFormat);
        }

        #endregion //Parsing

        #region Implementation

        /// <summary>
        /// Address is just stored as unsigned integer
        /// </summary>
        uint _Value;
        #endregion //Implementation

        #region Conversion Operators
        /// <summary>
        /// No validity check is performed. So you can convert every 32 bit value but some of these may be invalid.
        /// </summary>
        public static implicit operator AlrenoRFAddress(uint aValue)
        {
            return new AlrenoRFAddress(aValue);
        }

        /// <summary>
        /// No validity check is performed. So the result may be an invalid address
        /// </summary>
        public static implicit operator uint(AlrenoRFAddress aValue)
        {
            return aValue._Value;
        }
        #endregion //Conversion Operators

        #region Presentation

        /// <summary>
        /// Create a human readable presentation in the official 1nnn-nnn-nnn format
        /// </summary>
        public override string ToString()
        {
            if (_Value == None) return "None";
            if (_Value == Any) return "Any";
            string dec = _Value.ToString("D10");
            return '1' + dec.Substring(0, 3) + '-' + dec.Substring(3, 3) + '-' + dec.Substring(6);
        }

        /// <summary>
        /// Create the FabNo: "8SEN", the first two decimal digits of the
        /// address, a space and the remaining eight decimal digits.
        /// </summary>
        /// <returns></returns>
        public string ToFabNo()
        {
            string dec = _Value.ToString("D10");
            return "8SEN" + dec.Substring(0, 2) + " " + dec.Substring(2); 
        }

        #endregion //Presentation
    }


}
