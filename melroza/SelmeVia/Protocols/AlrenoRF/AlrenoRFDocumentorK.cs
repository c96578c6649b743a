/*
 * Models the AlrenoRF remote commands as byte frames whose first byte is a command code.
 * AlrenoRFRemoteCommandID wraps that code byte, converts implicitly to and from byte, and maps it
 * to a display name. AlrenoRFRemoteCommand holds the raw frame and offers two static tables keyed
 * by code: the authorization level the command needs and the total frame length. Its Create
 * factory reads the code at an offset in a buffer and picks the matching subclass, which copies
 * its fixed-length frame out of that buffer. The public subclass constructors instead build a new
 * frame from a typed parameter.
 */
namespace SelmeVia.Protocols.AlrenoRF {
    using System;
    using System.Windows.Forms;
    
    
    /// <summary>
    /// Value type around a single command-code byte. Because it converts implicitly both ways, the
    /// byte constants below can be passed wherever an AlrenoRFRemoteCommandID is expected, and the
    /// struct can be used as a byte. A default instance holds 0 and so prints as Change Wake Up.
    /// </summary>
    public struct AlrenoRFRemoteCommandID {
        
        /// <summary>
        /// Display names returned by ToString for the command codes declared further down.
        /// </summary>
        public const string rsChangeWakeUp = "Change Wake Up";

        public const string rsSetPowerLevel = "Set Power Level";

        public const string rsChangeLATCount = "Change Number of LAT Windows N";

        public const string rsResetAlarms = "Reset Alarms";

        public const string rsDeactivateTransmitter = "Deactivate Transmitter";

        public const string rsWirelessMBusMode = "Wireless M-Bus (OMS) Mode";

        public const string rsDeactivateAlarms = "Deactivate Alarms";

        public const string rsChangeDialCount = "Change Number of Dials";

        public const string rsChangeUnits = "Change Units";

        public const string rsChangePulseWeight = "Change Pulse Weight";

        public const string rsSetLeakageDetection = "Parameterize Leakage Detection";

        public const string rsSetBrokenPipeDetection = "Parameterize Broken Pipe Detection";

        public const string rsSetHistoricalErrorLimit = "Set Historical Error Limit";

        public const string rsChangeTransmissionInterval = "Change Transmission Interval";

        public const string rsSetOpenMeteringInterval = "Set Open Metering Transmission Interval";

        public const string rsRequestFixedDateReading = "Request Fixed Date Reading";

        public const string rsSendBubbleUpBurst = "Send Bubble Up Burst";

        public const string rsSetFrequencyOffset = "Set Frequency Offset";

        public const string rsActivateMetrologyTestmode = "Activate Metrology Testmode";

        public const string rsGetDebug = "Get Debug";

        public const string rsChangeFixedDateReading = "Change Fixed Date Reading Settings";

        public const string rsChangeMeterReading = "Change Meter Reading";

        public const string rsChangeMeterID = "Change Meter-ID";

        public const string rsSetDateAndTime = "Set Date and Time";

        public const string rsChangeDataloggerSettings = "Change Settings for Datalogger";

        public const string rsChangeRadioID = "Change Radio ID";

        public const string rsRequestFixedDateReading2 = "Request Fixed Date Reading";

        public const string rsRequestLoggingData = "Request Logging Data";

        public const string rsChangeAuthorizationKey = "Change Authentification Key";

        public const string rsProvideAuthorizationKey = "Provide Authentification Key";

        public const string rsSendTestPattern = "Send Test Pattern";

        public const string rsSendTestTelegramsSequence = "Send Sequence of Test-Telegrams";

        public const string rsRecvTestTelegramsSequence = "Receive Sequence of Test-Telegrams";

        public const string rsChangeCustomerSpecificText = "Change Customer Specific Text";

        public const string rsChangeEncryptionKey = "Change Encryption Key";

        /// <summary>
        /// Command codes as they appear in the first frame byte. The numbering has gaps, for
        /// example 13 to 15 and 18. A byte in a gap is not rejected by the struct, but it prints as
        /// Unknown and GetLength throws for it.
        /// </summary>
        public const byte ChangeWakeUp = 0;

        public const byte SetPowerLevel = 1;

        public const byte ChangeLATCount = 2;

        public const byte ResetAlarms = 3;

        public const byte DeactivateTransmitter = 4;

        public const byte WirelessMBusMode = 5;

        public const byte DeactivateAlarms = 6;

        public const byte ChangeDialCount = 7;

        public const byte ChangeUnits = 8;

        public const byte ChangePulseWeight = 9;

        public const byte SetLeakageDetection = 10;

        public const byte SetBrokenPipeDetection = 11;

        public const byte SetHistoricalErrorLimit = 12;

        public const byte ChangeTransmissionInterval = 16;

        public const byte SetOpenMeteringInterval = 17;

        public const byte SendBubbleUpBurst = 19;

        public const byte SetFrequencyOffset = 20;

        public const byte ActivateMetrologyTestmode = 21;

        public const byte GetDebug = 31;

        public const byte ChangeFixedDateReading = 32;

        public const byte ChangeMeterReading = 48;

        public const byte ChangeMeterID = 49;

        public const byte SetDateAndTime = 50;

        public const byte ChangeDataloggerSettings = 51;

        public const byte ChangeRadioID = 53;

        public const byte RequestFixedDateReading = 64;

        public const byte RequestLoggingData = 65;

        public const byte ChangeAuthorizationKey = 66;

        public const byte ProvideAuthorizationKey = 67;

        public const byte SendTestPattern = 68;

        public const byte SendTestTelegramsSequence = 72;

        public const byte RecvTestTelegramsSequence = 73;

        public const byte ChangeCustomerSpecificText = 80;

        public const byte ChangeEncryptionKey = 108;

        private byte _Value;

        private AlrenoRFRemoteCommandID(byte aValue) {
            this._Value = aValue;
        }

        public static implicit operator byte(AlrenoRFRemoteCommandID aValue) {
            return aValue._Value;
        }

        /// <summary>
        /// The private constructor leaves this conversion as the only way to build an instance from
        /// outside, so any byte, defined or not, can be wrapped.
        /// </summary>
        public static implicit operator AlrenoRFRemoteCommandID(byte aValue) {
            return new AlrenoRFRemoteCommandID(aValue);
        }

        /// <summary>
        /// Maps the code to its display name. Any byte without a case falls to the default branch
        /// and yields Unknown with the byte in two uppercase hex digits; for example, 14 gives
        /// "Unknown (0E)".
        /// </summary>
        public override string ToString() {
            switch (this._Value) {
                case 0:
                    return rsChangeWakeUp;
                case 1:
                    return rsSetPowerLevel;
                case 2:
                    return rsChangeLATCount;
                case 3:
                    return rsResetAlarms;
                case 4:
                    return rsDeactivateTransmitter;
                case 5:
                    return rsWirelessMBusMode;
                case 6:
                    return rsDeactivateAlarms;
                case 7:
                    return rsChangeDialCount;
                case 8:
                    return rsChangeUnits;
                case 9:
                    return rsChangePulseWeight;
                case 10:
                    return rsSetLeakageDetection;
                case 11:
                    return rsSetBrokenPipeDetection;
                case 12:
                    return rsSetHistoricalErrorLimit;
                case 16:
                    return rsChangeTransmissionInterval;
                case 17:
                    return rsSetOpenMeteringInterval;
                case 19:
                    return rsSendBubbleUpBurst;
                case 20:
                    return rsSetFrequencyOffset;
                case 21:
                    return rsActivateMetrologyTestmode;
                case 31:
                    return rsGetDebug;
                case 32:
                    return rsChangeFixedDateReading;
                case 48:
                    return rsChangeMeterReading;
                case 49:
                    return rsChangeMeterID;
                case 50:
                    return rsSetDateAndTime;
                case 51:
                    return rsChangeDataloggerSettings;
                case 53:
                    return rsChangeRadioID;
                case 64:
                    return "Request Fixed Date Reading";
                case 65:
                    return rsRequestLoggingData;
                case 66:
                    return rsChangeAuthorizationKey;
                case 67:
                    return rsProvideAuthorizationKey;
                case 68:
                    return rsSendTestPattern;
                case 72:
                    return rsSendTestTelegramsSequence;
                case 73:
                    return rsRecvTestTelegramsSequence;
                case 80:
                    return rsChangeCustomerSpecificText;
                case 108:
                    return rsChangeEncryptionKey;
                default:
                    return ("Unknown (" 
                                + (this._Value.ToString("X2") + ")"));
            }
        }

        /// <summary>
        /// Convenience for raw bytes: it wraps the byte and formats it, so ToString(108) gives the
        /// Change Encryption Key text without an explicit conversion by the caller.
        /// </summary>
        public static string ToString(byte aValue) {
            return new AlrenoRFRemoteCommandID(aValue).ToString();
        }
    }
    
    /// <summary>
    /// Base for every command frame. _Data holds the whole frame with the code byte at index 0.
    /// Subclasses either fill the frame from typed parameters or copy it out of a larger buffer
    /// through the three-argument constructor.
    /// </summary>
    public class AlrenoRFRemoteCommand {
        
        /// <summary>
        /// Frame bytes, with index 0 holding the command code and the following bytes holding the
        /// parameters. Because the field is internal, subclasses and other code in this assembly
        /// can assign or fill it directly.
        /// </summary>
        internal byte[] _Data;

        public AlrenoRFRemoteCommandID CommandID {
            get {
                // Reads the code from the frame itself, so _Data must already be set and
                // non-empty. The parameterless base constructor leaves _Data null and relies on
                // the subclass to assign it first.
                return ((AlrenoRFRemoteCommandID)(this._Data[0]));
            }
        }
        
        /// <summary>
        /// Returns the internal array itself, not a copy, so changes made through it alter this
        /// command's frame. It is virtual, so a subclass can override what it returns.
        /// </summary>
        public virtual System.Byte[] Data {
            get {
                return this._Data;
            }
        }
        
        /// <summary>
        /// Derived on each read from the current code byte through GetAuthorization, so it follows
        /// any change to _Data[0].
        /// </summary>
        public Authorization Authorization {
            get {
                return GetAuthorization(CommandID);
            }
        }

        /// <summary>
        /// Looks up the authorization level a code needs. The first test against 53 splits the
        /// codes into two groups, so each branch checks only its own codes. Defined codes in none
        /// of the lists (6, 7, 8, 32, 48, 51 and 64 to 67) and any undefined byte fall through to
        /// Authorization.None. Unlike GetLength, this method never throws. Example: 20 is at most
        /// 53 and matches the first list, giving Level3; 108 takes the else branch and gives
        /// Level2.
        /// </summary>
        public static Authorization GetAuthorization(
                    AlrenoRFRemoteCommandID aCommandID) {
            byte num = ((byte)(aCommandID));
            if ((num <= 53)) {
                if ((((((num == 1) 
                                || (num == 19)) 
                                || (num == 20)) 
                                || (num == 31)) 
                                || (num == 53))) {
                    return Authorization.Level3;
                }

                if (((((((num == 0) 
                                || (num == 2)) 
                                || (num == 4)) 
                                || (num == 5)) 
                                || (num == 16)) 
                                || (num == 17))) {
                    return Authorization.Level2;
                }

                if ((((((((num == 3) 
                                || (num == 9)) 
                                || (num == 10)) 
                                || (num == 11)) 
                                || (num == 12)) 
                                || (num == 21)) 
                                || (num == 49)) 
                                || (num == 50)) {
                    return Authorization.Level1;
                }
            }
            else {
                if ((((num == 68) 
                                || (num == 72)) 
                                || (num == 73))) {
                    return Authorization.Level3;
                }

                if ((num == 80)) {
                    return Authorization.Level2;
                }

                if ((num == 108)) {
                    return Authorization.Level2;
                }
            }

            return Authorization.None;
        }

        /// <summary>
        /// Total frame length in bytes for a code, counting the code byte itself. A length of 2
        /// means the code plus one parameter byte, which matches the two-byte frames the subclasses
        /// below build. Lengths grow with the code ranges: codes 0 to 12 take 2, 16 to 31 take 3,
        /// 32 takes 4, 48 to 53 take 5, 64 to 67 take 6, and 108 takes 17.
        /// </summary>
        public static int GetLength(AlrenoRFRemoteCommandID aCommandID) {
            switch (((byte)(aCommandID))) {
                case 0:
                    return 2;
                case 1:
                    return 2;
                case 2:
                    return 2;
                case 3:
                    return 2;
                case 4:
                    return 2;
                case 5:
                    return 2;
                case 6:
                    return 2;
                case 7:
                    return 2;
                case 8:
                    return 2;
                case 9:
                    return 2;
                case 10:
                    return 2;
                case 11:
                    return 2;
                case 12:
                    return 2;
                case 16:
                    return 3;
                case 17:
                    return 3;
                case 19:
                    return 3;
                case 20:
                    return 3;
                case 21:
                    return 3;
                case 31:
                    return 3;
                case 32:
                    return 4;
                case 48:
                    return 5;
                case 49:
                    return 5;
                case 50:
                    return 5;
                case 51:
                    return 5;
                case 53:
                    return 5;
                case 64:
                    return 6;
                case 65:
                    return 6;
                case 66:
                    return 6;
                case 67:
                    return 6;
                case 68:
                    return 7;
                case 72:
                    return 8;
                case 73:
                    return 8;
                case 80:
                    return 10;
                case 108:
                    return 17;
            }
            // Reached only for a byte without a case, so the call also works as a check that a
            // code is known. The message carries the display text; for example, 13 gives "Unknown
            // command: Unknown (0D)".
            throw new ArgumentException("Unknown command: " + aCommandID.ToString());
        }

        internal static ResourceManagerEx rm = new ResourceManagerEx("SelmeVia.Protocols.AlrenoRF.AlrenoRFRemoteCommand");
        
        /// <summary>
        /// Used by subclass constructors that build a frame from parameters. They must assign _Data
        /// themselves before CommandID, Data or Authorization is read.
        /// </summary>
        internal AlrenoRFRemoteCommand() {
        }

        /// <summary>
        /// Copies aLength bytes starting at aOffset into a new array, so the command keeps its own
        /// frame and later writes to the source buffer do not affect it. Array.Copy throws if fewer
        /// than aLength bytes remain after aOffset.
        /// </summary>
        internal AlrenoRFRemoteCommand(byte[] aData, int aOffset, int aLength) {
            this._Data = new byte[aLength];
            System.Array.Copy(aData, aOffset, this._Data, 0, aLength);
        }

        /// <summary>
        /// Parses one command from a buffer. The byte at aOffset selects the subclass, and that
        /// subclass's constructor copies its frame starting at the same offset, code byte included.
        /// Example: if aData[aOffset] is 3, the result is a ResetAlarms command holding
        /// aData[aOffset] and aData[aOffset + 1]. Each code appears in exactly one case, so the
        /// order of the cases does not affect the result.
        /// </summary>
        public static AlrenoRFRemoteCommand Create(
                    byte[] aData, 
                    int aOffset) {
            switch (aData[aOffset]) {
                case 0:
                    return new AlrenoRFRemoteCommandChangeWakeUp(aData, aOffset);
                case 1:
                    return new AlrenoRFRemoteCommandSetPowerLevel(aData, aOffset);
                case 2:
                    return new AlrenoRFRemoteCommandChangeLATCount(aData, aOffset);
                case 3:
                    return new AlrenoRFRemoteCommandResetAlarms(aData, aOffset);
                case 4:
                    return new AlrenoRFRemoteCommandDeactivateTransmitter(aData, aOffset);
                case 5:
                    return new AlrenoRFRemoteCommandWirelessMBusMode(aData, aOffset);
                case 6:
                    return new AlrenoRFRemoteCommandDeactivateAlarms(aData, aOffset);
                case 7:
                    return new AlrenoRFRemoteCommandChangeDialCount(aData, aOffset);
                case 8:
                    return new AlrenoRFRemoteCommandChangeUnits(aData, aOffset);
                case 9:
                    return new AlrenoRFRemoteCommandChangePulseWeight(aData, aOffset);
                case 10:
                    return new AlrenoRFRemoteCommandSetLeakageDetection(aData, aOffset);
                case 11:
                    return new AlrenoRFRemoteCommandSetBrokenPipeDetection(aData, aOffset);
                case 12:
                    return new AlrenoRFRemoteCommandSetHistoricalErrorLimit(aData, aOffset);
                case 16:
                    return new AlrenoRFRemoteCommandChangeTransmissionInterval(aData, aOffset);
                case 17:
                    return new AlrenoRFRemoteCommandSetOpenMeteringInterval(aData, aOffset);
                case 64:
                    return new AlrenoRFRemoteCommandRequestFixedDateReading(aData, aOffset);
                case 19:
                    return new AlrenoRFRemoteCommandSendBubbleUpBurst(aData, aOffset);
                case 20:
                    return new AlrenoRFRemoteCommandSetFrequencyOffset(aData, aOffset);
                case 21:
                    return new AlrenoRFRemoteCommandActivateMetrologyTestmode(aData, aOffset);
                case 31:
                    return new AlrenoRFRemoteCommandGetDebug(aData, aOffset);
                case 32:
                    return new AlrenoRFRemoteCommandChangeFixedDateReading(aData, aOffset);
                case 48:
                    return new AlrenoRFRemoteCommandChangeMeterReading(aData, aOffset);
                case 49:
                    return new AlrenoRFRemoteCommandChangeMeterID(aData, aOffset);
                case 50:
                    return new AlrenoRFRemoteCommandSetDateAndTime(aData, aOffset);
                case 51:
                    return new AlrenoRFRemoteCommandChangeDataloggerSettings(aData, aOffset);
                case 53:
                    return new AlrenoRFRemoteCommandChangeRadioID(aData, aOffset);
                case 65:
                    return new AlrenoRFRemoteCommandRequestLoggingData(aData, aOffset);
                case 66:
                    return new AlrenoRFRemoteCommandChangeAuthorizationKey(aData, aOffset);
                case 67:
                    return new AlrenoRFRemoteCommandProvideAuthorizationKey(aData, aOffset);
                case 68:
                    return new AlrenoRFRemoteCommandSendTestPattern(aData, aOffset);
                case 72:
                    return new AlrenoRFRemoteCommandSendTestTelegramsSequence(aData, aOffset);
                case 73:
                    return new AlrenoRFRemoteCommandRecvTestTelegramsSequence(aData, aOffset);
                case 80:
                    return new AlrenoRFRemoteCommandChangeCustomerSpecificText(aData, aOffset);
                case 108:
                    return new AlrenoRFRemoteCommandChangeEncryptionKey(aData, aOffset);
            }
            // An unknown code throws a plain Exception carrying the code as two hex digits, such
            // as "Unknown remote command (0E)". If aOffset is outside aData, the switch has
            // already failed with IndexOutOfRangeException before this point.
            throw new Exception("Unknown remote command (" 
                            + (aData[aOffset].ToString("X2") + ")"));
        }
    }
    
    /// <summary>
    /// Two-byte frame: code 0 followed by the wake-up period byte.
    /// </summary>
    public class AlrenoRFRemoteCommandChangeWakeUp : AlrenoRFRemoteCommand {
        public AlrenoRFRemoteCommandChangeWakeUp(byte aWakeupPeriod) {
            this._Data = new byte[2];
            this._Data[0] = 0;
            this._Data[1] = aWakeupPeriod;
        }

        /// <summary>
        /// Parsing path used by Create. It copies exactly two bytes, which is the length GetLength
        /// gives for code 0.
        /// </summary>
        internal AlrenoRFRemoteCommandChangeWakeUp(
                    byte[] aData, 
                    int aOffset) : 
                base(aData, aOffset, 2) {
        }
    }
    
    /// <summary>
    /// Two-byte frame: code 1 followed by the power level byte. This class offers no property that
    /// reads the level back, so it is available only through Data.
    /// </summary>
    public class AlrenoRFRemoteCommandSetPowerLevel : AlrenoRFRemoteCommand {
        public AlrenoRFRemoteCommandSetPowerLevel(byte aPowerLevel) {
            this._Data = new byte[2];
            this._Data[0] = 1;
            this._Data[1] = aPowerLevel;
        }

        /// <summary>
        /// Parsing path used by Create. It copies two bytes, matching GetLength for code 1.
        /// </summary>
        internal AlrenoRFRemoteCommandSetPowerLevel(byte[] aData, int aOffset) : 
                base(aData, aOffset, 2) {
        }
    }
    
    /// <summary>
    /// Two-byte frame: code 2 followed by the count byte, which the Value property reads back.
    /// </summary>
    public class AlrenoRFRemoteCommandChangeLATCount : AlrenoRFRemoteCommand {
        public AlrenoRFRemoteCommandChangeLATCount(byte aLATCount) {
            this._Data = new byte[2];
            this._Data[0] = 2;
            this._Data[1] = aLATCount;
        }

        /// <summary>
        /// Parsing path used by Create. It copies two bytes, matching GetLength for code 2.
        /// </summary>
        internal AlrenoRFRemoteCommandChangeLATCount(
                    byte[] aData, 
                    int aOffset) : 
                base(aData, aOffset, 2) {
        }

        /// <summary>
        /// Returns the parameter byte widened to int, so the value always lies between 0 and 255.
        /// </summary>
        public int Value {
            get {
                return this._Data[1];
            }
        }
    }
    
    /// <summary>
    /// Packs an AlrenoRFAlarmFlag mask into the single parameter byte after code 3. Mask casts that
    /// same byte back, so a frame built here or parsed by Create reports its mask the same way.
    /// </summary>
    public class AlrenoRFRemoteCommandResetAlarms : AlrenoRFRemoteCommand {
        public AlrenoRFRemoteCommandResetAlarms(
                    AlrenoRFAlarmFlag aAlarmMask) {
            this._Data = new byte[2];
            this._Data[0] = 3;
            this._Data[1] = ((byte)(aAlarmMask));
        }

        /// <summary>
        /// Parsing path used by Create. It copies two bytes, matching GetLength for code 3.
        /// </summary>
        internal AlrenoRFRemoteCommandResetAlarms(
                    byte[] aData, 
                    int aOffset) : 
                base(aData, aOffset, 2) {
        }

        /// <summary>
        /// Reinterprets the stored byte as flags, so a parsed frame may carry bits that no named
        /// flag covers.
        /// </summary>
        public AlrenoRFAlarmFlag Mask {
            get {
                return ((AlrenoRFAlarmFlag)(this._Data[1]));
            }
        }
    }
    
    /// <summary>
    /// Two-byte frame: code 4 followed by the count byte passed as aNumberOfBUPs. No property reads
    /// the count back.
    /// </summary>
    public class AlrenoRFRemoteCommandDeactivateTransmitter : AlrenoRFRemoteCommand {
        public AlrenoRFRemoteCommandDeactivateTransmitter(byte aNumberOfBUPs) {
            this._Data = new byte[2];
            this._Data[0] = 4;
            this._Data[1] = aNumberOfBUPs;
        }

        /// <summary>
        /// Parsing path used by Create. It copies two bytes, matching GetLength for code 4.
        /// </summary>
        internal AlrenoRFRemoteCommandDeactivateTransmitter(
                    byte[] aData, 
                    int aOffset) : 
                base(aData, aOffset, 2) {
        }
    }
}
