using System;

namespace SelmeVia.Protocols.AlrenoRF
{
    /// <summary>
    /// Represents a AlrenoRF Data Extended register. 
    /// Inherits from SEMIData which allows to access the fixed space. 
    /// </summary>
    public class SEMIDataeRegister : SEMIData
    {
        #region Constants

        /// <summary>
        /// Index for the number of dials of the physical meter.
        /// </summary>
        public const int iNumberOfDials = 9;
        /// <summary>
        /// The index for the meter reading units mnemonic
        /// </summary>
        public const int iUnits = 10;
        /// <summary>
        /// Index for positionof the first byte of the meter ID (unaligned byte access).
        /// </summary>
        public const int iMeterID = 11;
        /// <summary>
        /// Index for 8 bit value
        /// </summary>
        public const int iMBusStatus = 15;
        /// <summary>
        /// Index of 16 bit value
        /// </summary>
        public const int iMBusTransmissionInterval = 16;
        /// <summary>
        /// Index for 8 bit value
        /// </summary>
        public const int iAlarmActiveInformation = 18;
        /// <summary>
        /// Index for 8 bit value
        /// </summary>
        public const int iLeakageDetectionParams = 19;
        /// <summary>
        /// Index for 8 bit value
        /// </summary>
        public const int iBrokenPipeDetectionParams = 20;
        /// <summary>
        /// Index for SSW (day)
        /// </summary>
        public const int iBatteryRemaining = 21;
        /// <summary>
        /// Index for SSW (hour)
        /// </summary>
        public const int iBatteryEndDetected = 23;
        /// <summary>
        /// Index for 16 bit value
        /// </summary>
        public const int iMaximumFlow = 25;
        /// <summary>
        /// Index for SSW (day)
        /// </summary>
        public const int iTimeOfMaximumFlow = 27;
        /// <summary>
        /// Index for SSW (day)
        /// </summary>
        public const int iBatteryLowDetected = 29;
        /// <summary>
        /// Index for SSW (day)
        /// </summary>
        public const int iLeakStart = 31;
        /// <summary>
        /// Index for SSW (hour)
        /// </summary>
        public const int iLeakEnd = 33;
        /// <summary>
        /// Index for SSW(hour)
        /// </summary>
        public const int iMagneticTamperStart = 35;
        /// <summary>
        /// Index for SSW (hour)
        /// </summary>
        public const int iMagneticTamperEnd = 37;
        /// <summary>
        /// Index for SSW (day)
        /// </summary>
        public const int iModuleRemovedStart = 39;
        /// <summary>
        /// Index for SSW (hour)
        /// </summary>
        public const int iModuleRemovedEnd = 41;
        /// <summary>
        /// Index for SSW (day)
        /// </summary>
        public const int iBackflowStart = 43;
        /// <summary>
        /// Index for SSW (hour)
        /// </summary>
        public const int iBackflowEnd = 45;
        /// <summary>
        /// Index for SSW (day)
        /// </summary>
        public const int iBrokenPipeStart = 47;
        /// <summary>
        /// Index for SSW (hour)
        /// </summary>
        public const int iBrokenPipeEnd = 49;
        /// <summary>
        /// log content
        /// </summary>
        public const int iLogContent = 51;
        /// <summary>
        /// 16 bit value
        /// </summary>
        public const int iLoggingInterval = 53;
        /// <summary>
        /// fixed date reading content
        /// </summary>
        public const int iFixedDateReadingContent = 55;
        /// <summary>
        /// day of the month for fixed date readings. Only available for 64mm and higher
        /// </summary>
        public const int iDayOfTheMonth = 57;
        /// <summary>
        /// Index for 32 bit value in seconds after midnight since 01/01/2000
        /// Only available for 64mm and higher
        /// </summary>
        public const int iActualDateAndTime = 58;
        /// <summary>
        /// Index for 8 bit value, only available for 64mm and higher
        /// </summary>
        public const int iHistoricalErrorLimit = 62;
        /// <summary>
        /// Index for 9 byte field customer specific text, only available for 64mm and higher
        /// </summary>
        public const int iCustomerSpecificText= 63;
        /// <summary>
        /// Index for SSW (day)
        /// </summary>
        public const int iTimeOfFDRReset = 72;
        /// <summary>
        /// Index for SSW (day)
        /// </summary>
        public const int iTimeOfLogReset = 74;

        public const int DataSize = 76;

        #endregion
        #region Extended Meter Information

        /// <summary>
        /// Number of decades in the physical meter. 
        /// The meter can store values up to 10 to the power of NumberOfDials -1. 
        /// Example: if the number is six, then the meter can store up to 999999 units.
        /// </summary>
        public byte NumberOfDials { get { return _Data[iNumberOfDials]; } }
        /// <summary>
        /// Meter reading units
        /// </summary>
        public override AlrenoRFUnit Units
        {
            get
            {
                return (AlrenoRFUnit)_Data[iUnits];
            }
        }
        /// <summary>
        /// Unique meter ID, can be converted to string with MeterIDAsString.
        /// </summary>
        public uint MeterID
        {
            get { return (uint)_Data[iMeterID] << 24 | (uint)_Data[iMeterID + 1] << 16 | (uint)_Data[iMeterID + 2] << 8 | (uint)_Data[iMeterID + 3]; }
        }
        /// <summary>
        /// Convert meter ID to a 10 digit string.
        /// </summary>
        public string MeterIDAsString
        {
            get
            {
                return MeterID.ToString("0000000000");
            }
        }
        /// <summary>
        /// Returns the meters M-Bus status
        /// </summary>
        public override WMBusMode MBusStatus
        {
            get
            {
                return (WMBusMode)_Data[iMBusStatus];
            }
        }
        /// <summary>
        /// Returns the meters M-Bus transmission interval in seconds
        /// </summary>
        public override int MBusTransmissionInterval
        {
            get
            {
                return _Data[iMBusTransmissionInterval] << 8 | _Data[iMBusTransmissionInterval + 1];
            }
        }
        /// <summary>
        /// Flags representing alarms that are currently still present during 'healing'
        /// </summary>
        public override AlrenoRFAlarmFlag AlarmActiveInformation
        {
            get
            {
                return (AlrenoRFAlarmFlag)_Data[iAlarmActiveInformation];
            }
        }
        /// <summary>
        /// Leakage parameter
        /// </summary>
        public override AlrenoRFLeakageParameter LeakageDetectionParams
        {
            get
            {
                return (AlrenoRFLeakageParameter)_Data[iLeakageDetectionParams];
            }
        }
        /// <summary>
        /// Broken pipe parameter
        /// </summary>
        public override AlrenoRFBrokenPipeParameter BrokenPipeDetectionParams
        {
            get
            {
                return (AlrenoRFBrokenPipeParameter)_Data[iBrokenPipeDetectionParams];
            }
        }
        /// <summary>
        /// Meter battery life time estimated or measured
        /// </summary>
        public override AlrenoRFTimeSpan BatteryRemaining
        {
            get
            {
                return new AlrenoRFTimeSpan(_Data, iBatteryRemaining);
            }
        }
        /// <summary>
        /// Date of battery end indicator
        /// </summary>
        public override AlrenoRFTimeSpan BatteryEndDetected
        {
            get { return new AlrenoRFTimeSpan(_Data, iBatteryEndDetected); }
        }
        /// <summary>
        /// Maximum flow in raw counts (signed 16 bit value).
        /// </summary>
        public override int MaximumFlow
        {
            get { return (Int16)SIRT.GetWord(_Data, iMaximumFlow); }
        }
        /// <summary>
        /// Maximum flow scaled by the unit multiplier (MaximumFlow * AlrenoRFUnit.Multiplier)
        /// </summary>
        public override double ResultingMaximumFlow
        {
            get { return this.MaximumFlow * this.Units.Multiplier; }
        }

        /// <summary>
        /// max flow measurement date
        /// </summary>
        public override AlrenoRFTimeSpan TimeOfMaximumFlow
        {
            get { return new AlrenoRFTimeSpan(_Data, iTimeOfMaximumFlow); }
        }
        /// <summary>
        /// date of first battery low detected
        /// </summary>
        public override AlrenoRFTimeSpan BatteryLowDetected
        {
            get
            {
                return new AlrenoRFTimeSpan(_Data, iBatteryLowDetected);
            }
        }
        /// <summary>
        /// start of the current leak
        /// </summary>
        public override AlrenoRFTimeSpan LeakStart
        {
            get { return new AlrenoRFTimeSpan(_Data, iLeakStart); }
        }
        /// <summary>
        /// end of the current or prior leak
        /// </summary>
        public override AlrenoRFTimeSpan LeakEnd
        {
            get { return new AlrenoRFTimeSpan(_Data, iLeakEnd); }
        }
        /// <summary>
        /// start of the current magnetic tamper event
        /// </summary>
        public override AlrenoRFTimeSpan MagneticTamperStart
        {
            get { return new AlrenoRFTimeSpan(_Data, iMagneticTamperStart); }
        }
        /// <summary>
        /// date/time of the last recovery from or end of magnetic tamper
        /// </summary>
        public override AlrenoRFTimeSpan MagneticTamperEnd
        {
            get { return new AlrenoRFTimeSpan(_Data, iMagneticTamperEnd); }
        }
        /// <summary>
        /// start of the current module removed event
        /// </summary>
        public AlrenoRFTimeSpan ModuleRemovedStart
        {
            get { return new AlrenoRFTimeSpan(_Data, iModuleRemovedStart); }
        }
        /// <summary>
        /// date/time of the last recovery from module removed
        /// </summary>
        public AlrenoRFTimeSpan ModuleRemovedEnd
        {
            get { return new AlrenoRFTimeSpan(_Data, iModuleRemovedEnd); }
        }
        /// <summary>
        /// start of the current backflow event
        /// </summary>
        public override AlrenoRFTimeSpan BackflowStart
        {
            get { return new AlrenoRFTimeSpan(_Data, iBackflowStart); }
        }
        /// <summary>
        /// stop of the current backflow event
        /// </summary>
        public override AlrenoRFTimeSpan BackflowEnd
        {
            get { return new AlrenoRFTimeSpan(_Data, iBackflowEnd); }
        }
        /// <summary>
        /// start of the current broken pipe event
        /// </summary>
        public override AlrenoRFTimeSpan BrokenPipeStart
        {
            get
            {
                return new AlrenoRFTimeSpan(_Data, iBrokenPipeStart);
            }
        }
        /// <summary>
        /// stop of the current broken pipe event
        /// </summary>
        public override AlrenoRFTimeSpan BrokenPipeEnd
        {
            get
            {
                return new AlrenoRFTimeSpan(_Data, iBrokenPipeEnd);
            }
        }
        /// <summary>
        /// log content
        /// </summary>
        public override AlrenoRFLogContent LogContent
        {
            get
            {
                return new AlrenoRFLogContent(_Data, iLogContent);
            }
        }
        /// <summary>
        /// time after which one item is logged, depending on LogContent
        /// </summary>
        public override int LoggingInterval
        {
            get
            {
                return _Data[iLoggingInterval] << 8 | _Data[iLoggingInterval + 1];
            }
        }
        /// <summary>
        /// fixed date reading (FDR) content
        /// </summary>
        public override AlrenoRFLogContent FixedDateReadingContent
        {
            get
            {
                return new AlrenoRFLogContent(_Data, iFixedDateReadingContent);
            }
        }
        /// <summary>
        /// day of the month when a fixed date reading is to be take
        /// </summary>
        public int DayOfTheMonth
        {
            get
            {
                if (_Data.Length == 75 || _Data.Length == 77) throw new Exception(rsCannotGetPropertyValue);
                return _Data[iDayOfTheMonth];
            }
        }
        /// <summary>
        /// actual meter time
        /// </summary>
        public override DateTime ActualDateAndTime
        {
            get
            {
                int i = iActualDateAndTime;
                if (_Data.Length == 75 || _Data.Length == 77) i--;
                //
                int secs = _Data[i] << 24 | _Data[i + 1] << 16 | _Data[i + 2] << 8 | _Data[i + 3];
                return new DateTime(2000, 1, 1).AddSeconds(secs);
            }
        }
        /// <summary>
        /// Historical Error Limit not supported by all meters, only available from 64mm
        /// </summary>
        public override int HistoricalErrorLimit
        {
            get
            {
                int i = iHistoricalErrorLimit;
                if (_Data.Length == 75 || _Data.Length == 77) i--;
                return _Data[i];
            }
        }

        /// <summary>
        /// User defined text, available from 64mm meter. 
        /// Is a 9 byte string.
        /// </summary>
        public override string CustomerSpecificText
        {
            get
            {
                int i = iCustomerSpecificText;
                if (_Data.Length == 75 || _Data.Length == 77) i--;
                if (_Data[i] == 0) return "";
                return SIRTTelegram.GetSafeString(_Data, i, 9);
            }
        }
        /// <summary>
        /// time of FDR reset, available from 64mm
        /// </summary>
        public override AlrenoRFTimeSpan TimeOfFDRReset
        {
            get
            {
                int i = iTimeOfFDRReset;
                if (_Data.Length == 75 || _Data.Length == 77) i--;
                if (_Data.Length >= i + 4) return new AlrenoRFTimeSpan(_Data, i);
                else return new AlrenoRFTimeSpan(0);
            }
        }
        /// <summary>
        /// date of log reset, available from 64mm
        /// </summary>
        public override AlrenoRFTimeSpan TimeOfLogReset
        {
            get
            {
                int i = iTimeOfLogReset;
                if (_Data.Length == 75 || _Data.Length == 77) i--;
                if (_Data.Length >= i + 4) return new AlrenoRFTimeSpan(_Data, i);
                else return new AlrenoRFTimeSpan(0);
            }
        }
        /// <summary>
        /// Customer specific text field if present else MeterIDString
        /// </summary>
        public override string CustomMeterID
        {
            get
            {
                string s = CustomerSpecificText;
                if (String.IsNullOrEmpty(s)) s = MeterIDAsString;
                return s;
            }
        }
        #endregion //Extended Meter Information

        #region Construction Initialization

        /// <summary>
        /// Constructor for AlrenoRFe register
        /// </summary>
        /// <param name="aData">read stream</param>
        /// <param name="aOffset">allows read stream from an offset</param>
        /// <param name="aSize">number of bytes in a read stream, allows to sync</param>
        internal SEMIDataeRegister(byte[] aData, int aOffset, int aSize) : base(aData, aOffset, aSize) { }
        #endregion //Construction Initialization
    }
}
