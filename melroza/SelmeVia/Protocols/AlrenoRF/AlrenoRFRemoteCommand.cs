/*
 * Encodes and decodes remote configuration commands for a radio meter. Each command is a small
 * byte array: the first byte selects the command and the bytes after it carry its parameter. Every
 * command class has two constructors. The public one builds the array from typed values. The
 * internal one hands received bytes, with a fixed length, to the base class, and read-only
 * properties then decode the payload. Packed single-byte settings are wrapped in small structs
 * that convert implicitly to and from byte, so a command stores only the byte and rebuilds the
 * struct when read. Numbers longer than a byte are written most significant byte first.
 */
using System;

namespace SelmeVia.Protocols.AlrenoRF
{
    #region WMBusMode

    /// <summary>
    /// Wraps the radio-mode byte. Bit 0 is active, bit 1 installation mode, bits 2-4 the
    /// transmission mode, bit 5 S or T transmit mode and bit 6 bidirectional. The constants are
    /// ORed together: ActiveBit | ModeWithSynchronousTx | TxModeSModeBit gives 0x01 | 0x0C | 0x20 =
    /// 0x2D.
    /// </summary>
    public struct WMBusMode
    {
        public const byte None = 0x00;
        public const byte ActiveBit = 0x01;
        public const byte InstallationModeBit = 0x02;
        /// <summary>
        /// The mode constants are values of the masked field, not single bits. Mode13757_3 is zero
        /// and is selected whenever bits 2-4 are clear, so compare these constants against Mode
        /// rather than testing them with &amp;.
        /// </summary>
        public const byte Mode13757_3 = 0x00;
        public const byte ModeWithoutSynchronousTx = 0x04;
        public const byte ModeUnidirectionalDSMR = 0x08;
        public const byte ModeWithSynchronousTx = 0x0C;
        /// <summary>
        /// When this bit is clear, the transmit mode is shown as T mode; no separate constant
        /// exists for that case.
        /// </summary>
        public const byte TxModeSModeBit = 0x20;
        public const byte BidirectionalBit = 0x40;

        #region Resource strings

        internal static string rsActive
        {
            get { return AlrenoRFRemoteCommand.rm.GetString("Active"); }
        }


        internal static string rsInstallationMode
        {
            get { return AlrenoRFRemoteCommand.rm.GetString("InstallationMode"); }
        }


        internal static string rsMode13757_3
        {
            get { return AlrenoRFRemoteCommand.rm.GetString("Mode13757_3"); }
        }


        internal static string rsModeWithoutSynchronousTx
        {
            get { return AlrenoRFRemoteCommand.rm.GetString("ModeWithoutSynchronousTx"); }
        }


        internal static string rsModeUnidirectionalDSMR
        {
            get { return AlrenoRFRemoteCommand.rm.GetString("ModeUnidirectionalDSMR"); }
        }


        internal static string rsModeWithSynchronousTx
        {
            get { return AlrenoRFRemoteCommand.rm.GetString("ModeWithSynchronousTx"); }
        }


        internal static string rsTxModeSMode
        {
            get { return AlrenoRFRemoteCommand.rm.GetString("TxModeSMode"); }
        }


        internal static string rsTxModeTMode
        {
            get { return AlrenoRFRemoteCommand.rm.GetString("TxModeTMode"); }
        }


        internal static string rsBidirectional
        {
            get { return AlrenoRFRemoteCommand.rm.GetString("Bidirectional"); }
        }

        #endregion

        byte _Value;

        /// <summary>
        /// Spans bits 2-4. The four defined mode values use only bits 2 and 3, so a byte with bit 4
        /// set (for example 0x10) gives a Mode that no case in ToString matches.
        /// </summary>
        const byte coModeMask = 0x1C; // Mask for the transmission mode

        public bool Active
        {
            get { return (_Value & ActiveBit) != 0; }
        }


        public bool InstallationMode
        {
            get { return (_Value & InstallationModeBit) != 0; }
        }


        /// <summary>
        /// The mode bits are returned in place, not shifted down, so the result compares directly
        /// with the Mode constants.
        /// </summary>
        public byte Mode
        {
            get { return (byte)(_Value & coModeMask); }
        }


        public bool BriveLinMode
        {
            get { return (_Value & TxModeSModeBit) != 0; }
        }


        public bool Bidirectional
        {
            get { return (_Value & BidirectionalBit) != 0; }
        }


        /// <summary>
        /// Private, so code outside the struct creates values only through the implicit conversion
        /// from byte.
        /// </summary>
        WMBusMode(byte aValue)
        {
            _Value = aValue;
        }


        public static implicit operator byte(WMBusMode aValue)
        {
            return aValue._Value;
        }


        /// <summary>
        /// Every byte is accepted. Bit 7 is kept and converts back to byte unchanged, but ToString
        /// does not show it.
        /// </summary>
        public static implicit operator WMBusMode(byte aValue)
        {
            return new WMBusMode(aValue);
        }


        public static string ToString(byte aValue)
        {
            return new WMBusMode(aValue).ToString();
        }


        /// <summary>
        /// Appends each part followed by ", " and at the end cuts the last two characters. The
        /// transmit-mode part always ends with a separator, so there is always something to cut.
        /// For 0x45 the text is the active name, then the name of mode 0x04, then T mode, then the
        /// bidirectional name. A mode value no case matches is shown as Mode Unknown with two hex
        /// digits.
        /// </summary>
        public override string ToString()
        {
            string s = "";

            if (Active)
                s += rsActive + ", ";

            if (InstallationMode)
                s += rsInstallationMode + ", ";

            switch (Mode)
            {
                case Mode13757_3: s += rsMode13757_3; break;
                case ModeWithoutSynchronousTx: s += rsModeWithoutSynchronousTx; break;
                case ModeUnidirectionalDSMR: s += rsModeUnidirectionalDSMR; break;
                case ModeWithSynchronousTx: s += rsModeWithSynchronousTx; break; 

                default: s += "Mode Unknown (" + Mode.ToString("X2") + ')'; break;
            }

            s += ", ";

            if (BriveLinMode)
                s += rsTxModeSMode;
            else
                s += rsTxModeTMode;

            s += ", ";

            if (Bidirectional)
                s += rsBidirectional + ", ";

            return s.Substring(0, s.Length - 2);
        }
    }


    /// <summary>
    /// Command 0x05: one payload byte holding the packed WMBusMode.
    /// </summary>
    public class AlrenoRFRemoteCommandWirelessMBusMode : AlrenoRFRemoteCommand
    {
        public AlrenoRFRemoteCommandWirelessMBusMode(WMBusMode aWMBusMode)
        {
            _Data = new byte[2];

            _Data[0] = 0x05;
            _Data[1] = (byte)aWMBusMode;
        }


        /// <summary>
        /// Parses received data. The length 2 passed on must stay equal to the size the public
        /// constructor allocates.
        /// </summary>
        internal AlrenoRFRemoteCommandWirelessMBusMode(byte[] aData, int aOffset) : base(aData, aOffset, 2)
        { }


        /// <summary>
        /// Rebuilds the mode struct from payload byte 1 each time it is read.
        /// </summary>
        public WMBusMode Value
        {
            get { return (WMBusMode)_Data[1]; }
        }
    }

    #endregion


    /// <summary>
    /// Command 0x06. The cast narrows the alarm mask to one byte, so only flags in the low eight
    /// bits are sent.
    /// </summary>
    public class AlrenoRFRemoteCommandDeactivateAlarms : AlrenoRFRemoteCommand
    {
        public AlrenoRFRemoteCommandDeactivateAlarms(AlrenoRFAlarmFlag aAlarmMask)
        {
            _Data = new byte[2];

            _Data[0] = 0x06;
            _Data[1] = (byte)aAlarmMask;
        }


        internal AlrenoRFRemoteCommandDeactivateAlarms(byte[] aData, int aOffset) : base(aData, aOffset, 2)
        { }


        public AlrenoRFAlarmFlag Mask
        {
            get { return (AlrenoRFAlarmFlag)_Data[1]; }
        }
    }


    /// <summary>
    /// Command 0x07. The dial count is copied unchecked into the single payload byte, and no
    /// property reads it back.
    /// </summary>
    public class AlrenoRFRemoteCommandChangeDialCount : AlrenoRFRemoteCommand
    {
        public AlrenoRFRemoteCommandChangeDialCount(byte aDialCount)
        {
            _Data = new byte[2];

            _Data[0] = 0x07;
            _Data[1] = aDialCount;
        }


        internal AlrenoRFRemoteCommandChangeDialCount(byte[] aData, int aOffset) : base(aData, aOffset, 2)
        { }
    }

    #region AlrenoRFUnit

    /// <summary>
    /// Packs a unit code into bits 3-7 and a three-bit decimal order into bits 0-2. The order is
    /// shifted by a per-unit offset so its eight values cover the range each unit supports: 0.001
    /// to 10000 for the volume units, only 0.1 for cubic foot, 1 to 10^7 for watt-hour and 10^3 to
    /// 10^10 for joule.
    /// </summary>
    public struct AlrenoRFUnit
    {
        public const byte AcreFoot = 0x08;
        public const byte Litre = 0x10;
        public const byte USGallon = 0x18;
        public const byte CubicFoot = 0x20;
        public const byte WattHour = 0x80;
        public const byte Joule = 0x88;
        public const byte ImperialGallon = 0x90;

        #region Resource Strings
        public static string rsAcreFoot
        {
            get { return AlrenoRFRemoteCommand.rm.GetString("AcreFoot"); }
        }

        public static string rsLitre
        {
            get { return AlrenoRFRemoteCommand.rm.GetString("Litre"); }
        }

        public static string rsUSGallon
        {
            get { return AlrenoRFRemoteCommand.rm.GetString("USGallon"); }
        }

        public static string rsCubicFoot
        {
            get { return AlrenoRFRemoteCommand.rm.GetString("CubicFoot"); }
        }

        public static string rsWattHour
        {
            get { return AlrenoRFRemoteCommand.rm.GetString("WattHour"); }
        }

        public static string rsJoule
        {
            get { return AlrenoRFRemoteCommand.rm.GetString("Joule"); }
        }

        public static string rsImperialGallon
        {
            get { return AlrenoRFRemoteCommand.rm.GetString("ImperialGallon"); }
        }
        #endregion

        byte _Value;

        const byte coUnitMask = 0xF8;
        const byte coOrderMask = 0x07;

        public byte Unit
        {
            get { return (byte)(_Value & coUnitMask); }
        }


        /// <summary>
        /// Undoes the per-unit offset to turn the stored order back into a power of ten. It
        /// subtracts 3 for the volume units and 2 for cubic foot, adds 3 for joule, and leaves
        /// watt-hour or an unknown unit unchanged. Example: 0x11 is Litre with order 1, giving
        /// 10^(1-3) = 0.01. 0x8A is Joule with order 2, giving 10^5.
        /// </summary>
        public double Multiplier
        {
            get
            {
                int order = _Value & coOrderMask;

                switch (Unit)
                {
                    case AcreFoot:
                    case Litre:
                    case USGallon:
                    case ImperialGallon:
                        order -= 3;

                        break;

                    case CubicFoot:
                         order -= 2;

                        break;

                    case Joule:
                        order += 3;

                        break;
                }

                return Math.Pow(10.0, order);
            }
        }


        AlrenoRFUnit(byte aValue)
        {
            _Value = aValue;
        }


        /// <summary>
        /// Inverse of Multiplier: it takes the decimal order of aMultiplier, checks it against the
        /// unit's range, adds the offset and ORs the result into the unit code. The cast truncates
        /// Math.Log10 toward zero, so a multiplier that is not a power of ten becomes the order
        /// below it. Example: 50 litres gives order 1, stored as 0x10 | 4 = 0x14, which Multiplier
        /// reads as 10.
        /// </summary>
        public AlrenoRFUnit(double aMultiplier, byte aUnit)
        {
            _Value = 0;

            int order = (int)Math.Log10(aMultiplier);

            switch (aUnit)
            {
                case AcreFoot:
                case Litre:
                case USGallon:
                case ImperialGallon:
                    if ((order >= -3) && (order <= 4))
                        _Value = (byte)(aUnit | (order + 3));

                    break;

                case CubicFoot:
                    // Cubic foot accepts only order -1, which is stored as 1 and decoded back to
                    // 10^(1-2) = 0.1.
                    if (order == -1)
                        _Value = (byte)(aUnit | (order + 2));

                    break;

                case WattHour:
                    if ((order >= 0) && (order <= 7))
                        _Value = (byte)(aUnit | order);

                    break;

                case Joule:
                    if ((order >= 3) && (order <= 10))
                        _Value = (byte)(aUnit | (order - 3));

                    break;
            }

            // Every valid code has a non-zero unit field. A zero result therefore means the unit
            // matched no case or the order was out of range, and both raise the same exception.
            if (_Value == 0)
                throw new Exception("Invalid or not supported AlrenoRF unit (" + aMultiplier.ToString() + ' ' + aUnit.ToString("X2") + ')');
        }


        public static implicit operator byte(AlrenoRFUnit aValue)
        {
            return aValue._Value;
        }


        public static implicit operator AlrenoRFUnit(byte aValue)
        {
            return new AlrenoRFUnit(aValue);
        }


        /// <summary>
        /// Same name lookup as ToString, but without the multiplier, and it falls back to the plain
        /// word Unknown.
        /// </summary>
        public string UnitToString()
        {
            string s = DoUnitToString();

            return (s != null) ? s : "Unknown";
        }


        /// <summary>
        /// For 0x11 this gives 0.01 followed by the litre name. An unknown unit shows the whole
        /// byte in hex, order bits included.
        /// </summary>
        public override string ToString()
        {
            string unit = DoUnitToString();

            if (unit == null)
                return "Unknown " + _Value.ToString("X2");

            return Multiplier.ToString() + ' ' + unit;
        }


        public static string ToString(byte aValue)
        {
            return new AlrenoRFUnit(aValue).ToString();
        }


        /// <summary>
        /// Returns null for unit codes outside the list so that each caller picks its own fallback
        /// text.
        /// </summary>
        private string DoUnitToString()
        {
            switch (Unit)
            {
                case AcreFoot: return AlrenoRFUnit.rsAcreFoot;
                case Litre: return AlrenoRFUnit.rsLitre;
                case USGallon: return AlrenoRFUnit.rsUSGallon;
                case CubicFoot: return AlrenoRFUnit.rsCubicFoot;
                case WattHour: return AlrenoRFUnit.rsWattHour;
                case Joule: return AlrenoRFUnit.rsJoule;
                case ImperialGallon: return AlrenoRFUnit.rsImperialGallon;
                default: return null;
            }
        }
    }

    #endregion


    /// <summary>
    /// Command 0x08: one payload byte holding the packed unit and multiplier.
    /// </summary>
    public class AlrenoRFRemoteCommandChangeUnits : AlrenoRFRemoteCommand
    {
        public AlrenoRFRemoteCommandChangeUnits(AlrenoRFUnit aUnit)
        {
            _Data = new byte[2];

            _Data[0] = 0x08;
            _Data[1] = (byte)aUnit;
        }


        /// <summary>
        /// Builds the unit through its validating constructor, so an unsupported unit and
        /// multiplier pair throws out of this constructor.
        /// </summary>
        public AlrenoRFRemoteCommandChangeUnits(double aMultiplier, byte aUnit)
        {
            _Data = new byte[2];

            _Data[0] = 0x08;
            _Data[1] = (byte)new AlrenoRFUnit(aMultiplier, aUnit);
        }


        internal AlrenoRFRemoteCommandChangeUnits(byte[] aData, int aOffset) : base(aData, aOffset, 2)
        { }


        public AlrenoRFUnit Value
        {
            get { return (AlrenoRFUnit)_Data[1]; }
        }
    }

    #region AlrenoRFPulseWeight

    /// <summary>
    /// Packs a pulse weight into one byte. The high nibble is the mantissa minus one and the low
    /// nibble is a power of ten, so the factor in front ranges from 1 to 16.
    /// </summary>
    public struct AlrenoRFPulseWeight
    {
        const byte coMantisaMask = 0xF0;
        const byte coExponentMask = 0x0F;
        const double coMantisa = 1.0;
        const double coExponent = 10.0;

        public const byte None = 0x00;

        byte _Value;

        public double Value
        {
            // Example: 0x32 gives (3 + 1) * 10^2 = 400, and 0x00 (None) gives 1. The exponent
            // nibble is read as 0-15 and is never negative here.
            get { return coMantisa * ((_Value >> 4) + 1) * Math.Pow(coExponent, _Value & coExponentMask); }
        }


        AlrenoRFPulseWeight(byte aValue)
        {
            _Value = aValue;
        }


        AlrenoRFPulseWeight(double aValue)
        {
            double exponent = (int)Math.Ceiling(Math.Log10(aValue));
            int mantisa = (int)(aValue / Math.Pow(coExponent, exponent) * 8.0 / coExponent) - 1;
            
            _Value = (byte)((mantisa << 4) | (int)((16.0 + exponent) % 16.0));
        }


        public static implicit operator byte(AlrenoRFPulseWeight aValue)
        {
            return aValue._Value;
        }


        public static implicit operator AlrenoRFPulseWeight(byte aValue)
        {
            return new AlrenoRFPulseWeight(aValue);
        }


        /// <summary>
        /// Lets a pulse weight be used directly as a number, for example in arithmetic or
        /// formatting.
        /// </summary>
        public static implicit operator double(AlrenoRFPulseWeight aValue)
        {
            return aValue.Value;
        }


        public override string ToString()
        {
            return Value.ToString();
        }


        public static string ToString(byte aValue)
        {
            return new AlrenoRFPulseWeight(aValue).ToString();
        }
    }

    #endregion


    /// <summary>
    /// Command 0x09: one payload byte holding the packed pulse weight. No property reads it back.
    /// </summary>
    public class AlrenoRFRemoteCommandChangePulseWeight : AlrenoRFRemoteCommand
    {
        public AlrenoRFRemoteCommandChangePulseWeight(AlrenoRFPulseWeight aPulseWeight)
        {
            _Data = new byte[2];

            _Data[0] = 0x09;
            _Data[1] = (byte)aPulseWeight;
        }


        public AlrenoRFRemoteCommandChangePulseWeight(double aPulseWeight)
        {
            _Data = new byte[2];

            _Data[0] = 0x09;
            _Data[1] = EncodePulseWeight(aPulseWeight);
        }


        private static byte EncodePulseWeight(double aPulseWeight)
        {
            int exponent = 0;

            while ((aPulseWeight / Math.Pow(10.0, exponent) > 16.0) && (exponent < 15))
                exponent++;

            int mantisa = (int)Math.Round(aPulseWeight / Math.Pow(10.0, exponent)) - 1;

            return (byte)((mantisa << 4) | exponent);
        }


        internal AlrenoRFRemoteCommandChangePulseWeight(byte[] aData, int aOffset) : base(aData, aOffset, 2)
        { }
    }

    #region AlrenoRFLeakageParameter

    /// <summary>
    /// Packs a leakage limit in litres with its detection period. Bits 5-7 hold the mantissa minus
    /// one, bits 3-4 a power of ten and bits 0-2 the period code. The limit is 1.25 * (mantissa +
    /// 1) * 10^exponent, so it ranges from 1.25 to 1.25 * 8 * 1000 = 10000.
    /// </summary>
    public struct AlrenoRFLeakageParameter
    {
        const byte coMantisaMask = 0xE0;
        const byte coExponentMask = 0x18;
        const byte coPeriodMask = 0x07;
        const double coMantisa = 1.25;
        const double coExponent = 10.0;

        public byte _Value;

        #region Resource string

        private static string rsLeakageLimitInvalid
        {
            get { return AlrenoRFRemoteCommand.rm.GetString("LeakageLimitInvalid"); }
        }

        #endregion


        public static implicit operator byte(AlrenoRFLeakageParameter aValue)
        {
            return aValue._Value;
        }


        public static implicit operator AlrenoRFLeakageParameter(byte aValue) 
        {
            return new AlrenoRFLeakageParameter(aValue);
        }


        public double Value
        {
            // Example: 0xEC has mantissa 7, exponent 1 and period 4, so the limit is 1.25 * 8 * 10
            // = 100 litres over one day.
            get { return coMantisa * ((_Value >> 5) + 1) * Math.Pow(coExponent, (_Value & coExponentMask) >> 3); }
        }


        /// <summary>
        /// The three low bits pass through byte into LeakageDetectionPeriod, so the code read here
        /// is always 0-7.
        /// </summary>
        public LeakageDetectionPeriod DetectionPeriod
        {
            get { return (byte)(_Value & coPeriodMask); }
        }


        public static string ToString(byte aValue)
        {
            return new AlrenoRFLeakageParameter(aValue).ToString();
        }


        /// <summary>
        /// Example output: 100, the litre marker, then the period's resource text.
        /// </summary>
        public override string ToString()
        {
            return Value.ToString() + " l / " + DetectionPeriod.ToString();
        }


        private AlrenoRFLeakageParameter(byte aValue)
        {
            _Value = aValue;
        }


        /// <summary>
        /// Rejects limits outside 1-10000. It then multiplies by 8 / 10, which divides by 1.25, and
        /// rounds, so the result splits into one leading digit times a power of ten. Example: 50
        /// scales to 40, which gives exponent 1 and mantissa 4 - 1 = 3 and decodes back to 1.25 * 4
        /// * 10 = 50. A value between steps falls to the step below: 13 scales to 10.4, rounds to
        /// 10 and is stored as 12.5.
        /// </summary>
        public AlrenoRFLeakageParameter(double aLimit, LeakageDetectionPeriod aPeriod)
        {
            if ((aLimit < 1.0) || (aLimit > 10000.0))
                throw new ArgumentException(rsLeakageLimitInvalid);

            // Math.Round with no mode rounds halves to even. For example, 3.125 scales to exactly
            // 2.5, rounds to 2 and is stored as 2.5 litres.
            aLimit = Math.Round(aLimit * 8.0 / coExponent);

            // The lowest input, 1.0, scales to 0.8 and rounds to 1, so Log10 never sees zero. The
            // highest, 10000, scales to 8000 and gives exponent 3, the largest value the two-bit
            // field holds.
            double exponent = (int)Math.Floor(Math.Log10(aLimit));
            int mantisa = (int)(aLimit / Math.Pow(coExponent, exponent)) - 1;

            // A leading digit of 9 gives mantissa 8, one past the three-bit field, so it is capped
            // at 7. Example: 112 litres scales to 89.6, rounds to 90 and is stored as 100 litres.
            // The lower bound is reached only if rounding yields a leading digit of 0.
            if (mantisa < 0)
                mantisa = 0;
            else if (mantisa > 7)
                mantisa = 7;

            _Value = (byte)((mantisa << 5) | ((int)exponent << 3) | (byte)aPeriod);
        }
    }

    #endregion


    #region LeakageDetectionPeriod

    /// <summary>
    /// Three-bit code for the window over which leakage is judged, from one hour to fourteen days.
    /// </summary>
    public struct LeakageDetectionPeriod
    {
        public const byte OneHour = 0x00;
        public const byte TwoHours = 0x01;
        public const byte SixHours = 0x02;
        public const byte TwelveHours = 0x03;
        public const byte OneDay = 0x04;
        public const byte ThreeDays = 0x05;
        public const byte SevenDays = 0x06;
        public const byte FourteenDays = 0x07;

        #region Resource strings

        public static string rsOneHour
        {
            get { return AlrenoRFRemoteCommand.rm.GetString("OneHour"); }
        }


        public static string rsTwoHours
        {
            get { return AlrenoRFRemoteCommand.rm.GetString("TwoHours"); }
        }


        public static string rsSixHours
        {
            get { return AlrenoRFRemoteCommand.rm.GetString("SixHours"); }
        }


        public static string rsTwelveHours
        {
            get { return AlrenoRFRemoteCommand.rm.GetString("TwelveHours"); }
        }


        public static string rsOneDay
        {
            get { return AlrenoRFRemoteCommand.rm.GetString("OneDay"); }
        }


        public static string rsThreeDays
        {
            get { return AlrenoRFRemoteCommand.rm.GetString("ThreeDays"); }
        }


        public static string rsSevenDays
        {
            get { return AlrenoRFRemoteCommand.rm.GetString("SevenDays"); }
        }


        public static string rsFourteenDays
        {
            get { return AlrenoRFRemoteCommand.rm.GetString("FourteenDays"); }
        }

        #endregion

        byte _Value;

        public static implicit operator byte(LeakageDetectionPeriod aValue)
        {
            return aValue._Value;
        }


        public static implicit operator LeakageDetectionPeriod(byte aValue)
        {
            return new LeakageDetectionPeriod(aValue);
        }


        /// <summary>
        /// FourteenDays and any other code fall to the default, so reading this never throws.
        /// </summary>
        public TimeSpan Value
        {
            get
            {
                switch (_Value)
                {
                    case OneHour: return new TimeSpan(1, 0, 0);
                    case TwoHours: return new TimeSpan(2, 0, 0);
                    case SixHours: return new TimeSpan(6, 0, 0);
                    case TwelveHours: return new TimeSpan(12, 0, 0);
                    case OneDay: return new TimeSpan(1, 0, 0, 0);
                    case ThreeDays: return new TimeSpan(3, 0, 0, 0);
                    case SevenDays: return new TimeSpan(7, 0, 0, 0);
                    default: return new TimeSpan(14, 0, 0, 0);
                }
            }
        }


        public override string ToString()
        {
            return ToString(_Value);
        }


        /// <summary>
        /// An unknown code yields an empty string rather than an exception.
        /// </summary>
        public static string ToString(byte aValue)
        {
            switch (aValue)
            {
                case OneHour: return rsOneHour;
                case TwoHours: return rsTwoHours;
                case SixHours: return rsSixHours;
                case TwelveHours: return rsTwelveHours;
                case OneDay: return rsOneDay;
                case ThreeDays: return rsThreeDays;
                case SevenDays: return rsSevenDays;
                case FourteenDays: return rsFourteenDays;
                default: return "";
            }
        }

        private LeakageDetectionPeriod(byte aValue)
        {
            _Value = aValue;
        }
    }

    #endregion


    /// <summary>
    /// Command 0x0A: one payload byte holding the packed leakage limit and period.
    /// </summary>
    public class AlrenoRFRemoteCommandSetLeakageDetection : AlrenoRFRemoteCommand
    {
        public AlrenoRFRemoteCommandSetLeakageDetection(AlrenoRFLeakageParameter aLeakageDetection)
        {
            _Data = new byte[2];

            _Data[0] = 0x0A;
            _Data[1] = (byte)aLeakageDetection;
        }


        /// <summary>
        /// Builds the byte through the validating constructor, so a limit outside 1-10000 throws
        /// ArgumentException here.
        /// </summary>
        public AlrenoRFRemoteCommandSetLeakageDetection(double aLimit, LeakageDetectionPeriod aDetectionPeriod)
        {
            _Data = new byte[2];

            _Data[0] = 0x0A;
            _Data[1] = (byte)new AlrenoRFLeakageParameter(aLimit, aDetectionPeriod);
        }


        internal AlrenoRFRemoteCommandSetLeakageDetection(byte[] aData, int aOffset) : base(aData, aOffset, 2)
        { }


        public AlrenoRFLeakageParameter Parameter
        {
            get { return (AlrenoRFLeakageParameter)_Data[1]; }
        }
    }

    #region AlrenoRFBrokenPipeParameter

    /// <summary>
    /// Uses the same bit layout and the same 1.25-step arithmetic as the leakage parameter, so the
    /// same worked examples apply. Here the limit is shown in cubic metres and the period codes use
    /// the burst-pipe table.
    /// </summary>
    public struct AlrenoRFBrokenPipeParameter
    {
        const byte coMantisaMask = 0xE0;
        const byte coExponentMask = 0x18;
        const byte coPeriodMask = 0x07;
        const double coMantisa = 1.25;
        const double coExponent = 10.0;

        byte _Value;

        #region Resource string

        private static string rsBrokenPipeLimitInvalid
        {
            get { return AlrenoRFRemoteCommand.rm.GetString("BrokenPipeLimitInvalid"); }
        }

        #endregion


        public static implicit operator byte(AlrenoRFBrokenPipeParameter aValue)
        {
            return aValue._Value;
        }


        public static implicit operator AlrenoRFBrokenPipeParameter(byte aValue)
        {
            return new AlrenoRFBrokenPipeParameter(aValue);
        }


        public double Value
        {
            get { return coMantisa * ((_Value >> 5) + 1) * Math.Pow(coExponent, (_Value & coExponentMask) >> 3); }
        }


        public BrokenPipeDetectionPeriod DetectionPeriod
        {
            get { return (byte)(_Value & coPeriodMask); }
        }


        public static string ToString(byte aValue)
        {
            return new AlrenoRFBrokenPipeParameter(aValue).ToString();
        }


        public override string ToString()
        {
            // Example output: 2.5, the cubic-metre marker, then the period's resource text.
            return Value.ToString() + " m" + '³' + " / " + DetectionPeriod.ToString();
        }


        private AlrenoRFBrokenPipeParameter(byte aValue)
        {
            _Value = aValue;
        }


        /// <summary>
        /// Same checks and scaling as the leakage constructor. Example: 2 scales to 1.6 and rounds
        /// to 2, giving exponent 0 and mantissa 1, so 2.5 cubic metres is stored.
        /// </summary>
        public AlrenoRFBrokenPipeParameter(double aLimit, BrokenPipeDetectionPeriod aPeriod)
        {
            if ((aLimit < 1.0) || (aLimit > 10000.0))
                throw new ArgumentException(rsBrokenPipeLimitInvalid);

            aLimit = Math.Round(aLimit * 8.0 / coExponent);

            double exponent = (int)Math.Floor(Math.Log10(aLimit));
            int mantisa = (int)(aLimit / Math.Pow(coExponent, exponent)) - 1;

            if (mantisa < 0)
                mantisa = 0;
            else if (mantisa > 7)
                mantisa = 7;

            _Value = (byte)((mantisa << 5) | ((int)exponent << 3) | (byte)aPeriod);
        }
    }

    #endregion

    #region BrokenPipeDetectionPeriod

    /// <summary>
    /// Three-bit code for the burst-pipe window, from fifteen minutes to five hours. It is shorter
    /// than the leakage table, and the same code means a different time in each table: code 3 is
    /// one hour here but twelve hours for leakage.
    /// </summary>
    public struct BrokenPipeDetectionPeriod
    {
        public const byte FifteenMinutes = 0x00;
        public const byte ThirtyMinutes = 0x01;
        public const byte FortyFiveMinutes = 0x02;
        public const byte OneHour = 0x03;
        public const byte TwoHours = 0x04;
        public const byte ThreeHours = 0x05;
        public const byte FourHours = 0x06;
        public const byte FiveHours = 0x07;

        #region Resource strings

        public static string rsFifteenMinutes
        {
            get { return AlrenoRFRemoteCommand.rm.GetString("FifteenMinutes"); }
        }


        public static string rsThirtyMinutes
        {
            get { return AlrenoRFRemoteCommand.rm.GetString("ThirtyMinutes"); }
        }


        public static string rsFortyFiveMinutes
        {
            get { return AlrenoRFRemoteCommand.rm.GetString("FortyFiveMinutes"); }
        }


        public static string rsOneHour
        {
            get { return AlrenoRFRemoteCommand.rm.GetString("OneHour"); }
        }


        public static string rsTwoHours
        {
            get { return AlrenoRFRemoteCommand.rm.GetString("TwoHours"); }
        }


        public static string rsThreeHours
        {
            get { return AlrenoRFRemoteCommand.rm.GetString("ThreeHours"); }
        }


        public static string rsFourHours
        {
            get { return AlrenoRFRemoteCommand.rm.GetString("FourHours"); }
        }


        public static string rsFiveHours
        {
            get { return AlrenoRFRemoteCommand.rm.GetString("FiveHours"); }
        }

        #endregion

        public byte _Value;

        public static implicit operator byte(BrokenPipeDetectionPeriod aValue)
        {
            return aValue._Value;
        }


        public static implicit operator BrokenPipeDetectionPeriod(byte aValue)
        {
            return new BrokenPipeDetectionPeriod(aValue);
        }


        /// <summary>
        /// FiveHours and any other code fall to the default, so reading this never throws.
        /// </summary>
        public TimeSpan Value
        {
            get
            {
                switch (_Value)
                {
                    case FifteenMinutes: return new TimeSpan(0, 15, 0);
                    case ThirtyMinutes: return new TimeSpan(0, 30, 0);
                    case FortyFiveMinutes: return new TimeSpan(0, 45, 0);
                    case OneHour: return new TimeSpan(1, 0, 0);
                    case TwoHours: return new TimeSpan(2, 0, 0);
                    case ThreeHours: return new TimeSpan(3, 0, 0);
                    case FourHours: return new TimeSpan(4, 0, 0);
                    default: return new TimeSpan(5, 0, 0);
                }
            }
        }


        public override string ToString()
        {
            return ToString(_Value);
        }


        /// <summary>
        /// An unknown code yields an empty string rather than an exception.
        /// </summary>
        public static string ToString(byte aValue)
        {
            switch (aValue)
            {
                case FifteenMinutes: return rsFifteenMinutes;
                case ThirtyMinutes: return rsThirtyMinutes;
                case FortyFiveMinutes: return rsFortyFiveMinutes;
                case OneHour: return rsOneHour;
                case TwoHours: return rsTwoHours;
                case ThreeHours: return rsThreeHours;
                case FourHours: return rsFourHours;
                case FiveHours: return rsFiveHours;
                default: return "";
            }
        }


        private BrokenPipeDetectionPeriod(byte aValue)
        {
            _Value = aValue;
        }
    }

    #endregion


    /// <summary>
    /// Command 0x0B: one payload byte holding the packed burst-pipe limit and period.
    /// </summary>
    public class AlrenoRFRemoteCommandSetBrokenPipeDetection : AlrenoRFRemoteCommand
    {
        public AlrenoRFRemoteCommandSetBrokenPipeDetection(AlrenoRFBrokenPipeParameter aLeakageDetection)
        {
            _Data = new byte[2];

            _Data[0] = 0x0B;
            _Data[1] = (byte)aLeakageDetection;
        }


        public AlrenoRFRemoteCommandSetBrokenPipeDetection(double aVolume, BrokenPipeDetectionPeriod aDetectionPeriod)
        {
            _Data = new byte[2];

            _Data[0] = 0x0B;
            _Data[1] = (byte)new AlrenoRFBrokenPipeParameter(aVolume, aDetectionPeriod);
        }


        internal AlrenoRFRemoteCommandSetBrokenPipeDetection(byte[] aData, int aOffset) : base(aData, aOffset, 2)
        { }


        public AlrenoRFBrokenPipeParameter Parameter
        {
            get { return (AlrenoRFBrokenPipeParameter)_Data[1]; }
        }
    }


    /// <summary>
    /// Command 0x0C: one payload byte with the error limit, which Value reads back as an int from 0
    /// to 255.
    /// </summary>
    public class AlrenoRFRemoteCommandSetHistoricalErrorLimit : AlrenoRFRemoteCommand
    {
        public AlrenoRFRemoteCommandSetHistoricalErrorLimit(byte aErrorLimit)
        {
            _Data = new byte[2];

            _Data[0] = 0x0C;
            _Data[1] = aErrorLimit;
        }


        internal AlrenoRFRemoteCommandSetHistoricalErrorLimit(byte[] aData, int aOffset) : base(aData, aOffset, 2)
        { }


        public int Value
        {
            get { return _Data[1]; }
        }
    }


    /// <summary>
    /// Command 0x10: a 16-bit interval, high byte first. Only the low 16 bits of the int are sent.
    /// Example: 3600 becomes 0x0E 0x10.
    /// </summary>
    public class AlrenoRFRemoteCommandChangeTransmissionInterval : AlrenoRFRemoteCommand
    {
        public AlrenoRFRemoteCommandChangeTransmissionInterval(int aTransmissionInterval)
        {
            _Data = new byte[3];

            _Data[0] = 0x10;
            _Data[1] = (byte)((aTransmissionInterval >> 8) & 0xFF);
            _Data[2] = (byte)(aTransmissionInterval & 0xFF);
        }


        internal AlrenoRFRemoteCommandChangeTransmissionInterval(byte[] aData, int aOffset) : base(aData, aOffset, 3)
        { }


        /// <summary>
        /// Reads the two bytes the constructor wrote at indexes 1 and 2.
        /// </summary>
        public int Value
        {
            get { return SIRT.GetWord(_Data, 1); }
        }
    }


    /// <summary>
    /// Command 0x11: same two-byte layout as the transmission interval.
    /// </summary>
    public class AlrenoRFRemoteCommandSetOpenMeteringInterval : AlrenoRFRemoteCommand
    {
        public AlrenoRFRemoteCommandSetOpenMeteringInterval(int aMeteringInterval)
        {
            _Data = new byte[3];

            _Data[0] = 0x11;
            _Data[1] = (byte)((aMeteringInterval >> 8) & 0xFF);
            _Data[2] = (byte)(aMeteringInterval & 0xFF);
        }


        internal AlrenoRFRemoteCommandSetOpenMeteringInterval(byte[] aData, int aOffset) : base(aData, aOffset, 3)
        { }

        public int Value
        {
            get { return SIRT.GetWord(_Data, 1); }
        }
    }


    /// <summary>
    /// Command 0x40 with a five-byte payload: the start index as two bytes, high first, then the
    /// telegram count, then the log content mask as two bytes, high first. Only the low 16 bits of
    /// the start index are sent.
    /// </summary>
    public class AlrenoRFRemoteCommandRequestFixedDateReading : AlrenoRFRemoteCommand
    {
        public AlrenoRFRemoteCommandRequestFixedDateReading(int aStartIndex, byte aTelegramCount, AlrenoRFLogContent aReadingContent)
        {
            _Data = new byte[6];

            _Data[0] = 0x40;
            _Data[1] = (byte)((aStartIndex >> 8) & 0xFF);
            _Data[2] = (byte)(aStartIndex & 0xFF);
            _Data[3] = aTelegramCount;
            _Data[4] = (byte)(((ushort)aReadingContent >> 8) & 0xFF);
            _Data[5] = (byte)((ushort)aReadingContent & 0xFF);
        }


        internal AlrenoRFRemoteCommandRequestFixedDateReading(byte[] aData, int aOffset) : base(aData, aOffset, 6)
        { }
    }


    /// <summary>
    /// Command 0x13: two single-byte payload values, the telegram count and the break, copied
    /// unchecked.
    /// </summary>
    public class AlrenoRFRemoteCommandSendBubbleUpBurst : AlrenoRFRemoteCommand
    {
        public AlrenoRFRemoteCommandSendBubbleUpBurst(byte aTelegramCount, byte aBreak)
        {
            _Data = new byte[3];

            _Data[0] = 0x13;
            _Data[1] = aTelegramCount;
            _Data[2] = aBreak;
        }


        internal AlrenoRFRemoteCommandSendBubbleUpBurst(byte[] aData, int aOffset) : base(aData, aOffset, 3)
        { }
    }


    /// <summary>
    /// Command 0x14: the offset as 16 bits, high byte first. A negative offset is sent as its
    /// two's-complement low 16 bits, so -1 becomes 0xFF 0xFF.
    /// </summary>
    public class AlrenoRFRemoteCommandSetFrequencyOffset : AlrenoRFRemoteCommand
    {
        public AlrenoRFRemoteCommandSetFrequencyOffset(int aFrequencyOffset)
        {
            _Data = new byte[3];

            _Data[0] = 0x14;
            _Data[1] = (byte)((aFrequencyOffset >> 8) & 0xFF);
            _Data[2] = (byte)(aFrequencyOffset & 0xFF);
        }


        internal AlrenoRFRemoteCommandSetFrequencyOffset(byte[] aData, int aOffset) : base(aData, aOffset, 3)
        { }
    }


    /// <summary>
    /// Command 0x15: the timeout as 16 bits, high byte first. No property reads it back.
    /// </summary>
    public class AlrenoRFRemoteCommandActivateMetrologyTestmode : AlrenoRFRemoteCommand
    {
        public AlrenoRFRemoteCommandActivateMetrologyTestmode(int aTimeout)
        {
            _Data = new byte[3];

            _Data[0] = 0x15;
            _Data[1] = (byte)((aTimeout >> 8) & 0xFF);
            _Data[2] = (byte)(aTimeout & 0xFF);
        }


        internal AlrenoRFRemoteCommandActivateMetrologyTestmode(byte[] aData, int aOffset) : base(aData, aOffset, 3)
        { }
    }


    /// <summary>
    /// Command 0x1F. The parameterless constructor builds the same bytes as passing debug code 0.
    /// </summary>
    public class AlrenoRFRemoteCommandGetDebug : AlrenoRFRemoteCommand
    {
        public AlrenoRFRemoteCommandGetDebug()
        {
            _Data = new byte[3];

            _Data[0] = 0x1F;
            _Data[1] = 0x00;
            _Data[2] = 0x00;
        }


        public AlrenoRFRemoteCommandGetDebug(ushort aDebugCode)
        {
            _Data = new byte[3];

            _Data[0] = 0x1F;
            _Data[1] = (byte)(aDebugCode >> 8);
            _Data[2] = (byte)aDebugCode;
        }


        internal AlrenoRFRemoteCommandGetDebug(byte[] aData, int aOffset) : base(aData, aOffset, 3)
        { }
    }


    /// <summary>
    /// Command 0x20: one byte for the day of the month, copied unchecked, then the reading content
    /// mask as two bytes, high first.
    /// </summary>
    public class AlrenoRFRemoteCommandChangeFixedDateReading : AlrenoRFRemoteCommand
    {
        public AlrenoRFRemoteCommandChangeFixedDateReading(byte aDayOfTheMonth, AlrenoRFLogContent aReadingContent)
        {
            _Data = new byte[4];

            _Data[0] = 0x20;
            _Data[1] = aDayOfTheMonth;
            _Data[2] = (byte)(((ushort)aReadingContent >> 8) & 0xFF);
            _Data[3] = (byte)((ushort)aReadingContent & 0xFF);
        }


        internal AlrenoRFRemoteCommandChangeFixedDateReading(byte[] aData, int aOffset) : base(aData, aOffset, 4)
        { }

        public int DayOfTheMonth
        {
            get { return _Data[1]; }
        }


        /// <summary>
        /// Reads the mask from bytes 2 and 3, right after the day byte.
        /// </summary>
        public AlrenoRFLogContent Mask
        {
            get { return (AlrenoRFLogContent)SIRT.GetWord(_Data, 2); }
        }
    }


    /// <summary>
    /// Command 0x30: a 32-bit reading, most significant byte first. Example: 0x12345678 becomes
    /// 0x12 0x34 0x56 0x78.
    /// </summary>
    public class AlrenoRFRemoteCommandChangeMeterReading : AlrenoRFRemoteCommand
    {
        public AlrenoRFRemoteCommandChangeMeterReading(uint aValue)
        {
            _Data = new byte[5];

            _Data[0] = 0x30;
            _Data[1] = (byte)((aValue >> 24) & 0xFF);
            _Data[2] = (byte)((aValue >> 16) & 0xFF);
            _Data[3] = (byte)((aValue >> 8) & 0xFF);
            _Data[4] = (byte)(aValue & 0xFF);
        }


        internal AlrenoRFRemoteCommandChangeMeterReading(byte[] aData, int aOffset) : base(aData, aOffset, 5)
        { }
    }


    /// <summary>
    /// Command 0x31: the meter ID with the same four-byte, high-first layout as the meter reading.
    /// </summary>
    public class AlrenoRFRemoteCommandChangeMeterID : AlrenoRFRemoteCommand
    {
        public AlrenoRFRemoteCommandChangeMeterID(uint aMeterID)
        {
            _Data = new byte[5];

            _Data[0] = 0x31;
            _Data[1] = (byte)((aMeterID >> 24) & 0xFF);
            _Data[2] = (byte)((aMeterID >> 16) & 0xFF);
            _Data[3] = (byte)((aMeterID >> 8) & 0xFF);
            _Data[4] = (byte)(aMeterID & 0xFF);
        }


        internal AlrenoRFRemoteCommandChangeMeterID(byte[] aData, int aOffset) : base(aData, aOffset, 5)
        { }
}


    /// <summary>
    /// Command 0x32. After the code byte, four bytes remain for AlrenoRFDateTime.ToArray to fill
    /// from index 1.
    /// </summary>
    public class AlrenoRFRemoteCommandSetDateAndTime : AlrenoRFRemoteCommand
    {
        public AlrenoRFRemoteCommandSetDateAndTime(DateTime aDateTime)
        {
            _Data = new byte[5];

            _Data[0] = 0x32;
            
            AlrenoRFDateTime.ToArray(aDateTime, _Data, 1);
        }


        internal AlrenoRFRemoteCommandSetDateAndTime(byte[] aData, int aOffset) : base(aData, aOffset, 5)
        { }


        /// <summary>
        /// Decodes the same four bytes at index 1 back through AlrenoRFDateTime.
        /// </summary>
        public DateTime Value
        {
            get { return (DateTime)new AlrenoRFDateTime(_Data, 1); }
        }
    }


    /// <summary>
    /// Command 0x33: the logging interval as two bytes, high first, then the log content mask as
    /// two bytes, high first.
    /// </summary>
    public class AlrenoRFRemoteCommandChangeDataloggerSettings : AlrenoRFRemoteCommand
    {
        public AlrenoRFRemoteCommandChangeDataloggerSettings(int aLoggingInterval, AlrenoRFLogContent aLogContent)
        {
            _Data = new byte[5];

            _Data[0] = 0x33;
            _Data[1] = (byte)((aLoggingInterval >> 8) & 0xFF);
            _Data[2] = (byte)(aLoggingInterval & 0xFF);
            _Data[3] = (byte)(((ushort)aLogContent >> 8) & 0xFF);
            _Data[4] = (byte)((ushort)aLogContent & 0xFF);
        }


        internal AlrenoRFRemoteCommandChangeDataloggerSettings(byte[] aData, int aOffset) : base(aData, aOffset, 5)
        { }


        /// <summary>
        /// Reads the mask from bytes 3 and 4. No property reads the interval back.
        /// </summary>
        public AlrenoRFLogContent Mask
        {
            get { return (AlrenoRFLogContent)SIRT.GetWord(_Data, 3); }
        }
    }
}
