using System;

namespace SelmeVia.Protocols.AlrenoRF
{
  /// <summary>
  /// Class for reading values from datasets received from AlrenoRF iPerl devices.
  /// </summary>
  public class SEMIDataiPerl : SEMIData
  {
    #region Class constants

    // offsets to various fields in the (decoded) data:
    /// <summary>
    /// Offset of the field 'Unit' in the data array.
    /// </summary>
    public const int iUnits = 9;
    /// <summary>
    /// Offset of the field 'MBusStatus' in the data array.
    /// </summary>
    public const int iMBusStatus = 10;
    /// <summary>
    /// Offset of the field 'MBusTransmissionInterval' in the data array.
    /// </summary>
    public const int iMBusTransmissionInterval = 11;
    /// <summary>
    /// Offset of the field 'iAlarmActiveInformation' in the data array.
    /// </summary>
    public const int iAlarmActiveInformation = 13;
    /// <summary>
    /// Offset of the field 'LeakageDetectionParams' in the data array.
    /// </summary>
    public const int iLeakageDetectionParams = 14;
    /// <summary>
    /// Offset of the field 'BrokenPipeDetectionParams' in the data array.
    /// </summary>
    public const int iBrokenPipeDetectionParams = 15;
    /// <summary>
    /// Offset of the field 'BatteryRemaining' in the data array.
    /// </summary>
    public const int iBatteryRemaining = 16;
    /// <summary>
    /// Offset of the field 'BatteryEndDetected' in the data array.
    /// </summary>
    public const int iBatteryEndDetected = 18;
    /// <summary>
    /// Offset of the field 'MaximumFlow' in the data array.
    /// </summary>
    public const int iMaximumFlow = 20;
    /// <summary>
    /// Offset of the field 'TimeOfMaximumFlow' in the data array.
    /// </summary>
    public const int iTimeOfMaximumFlow = 22;
    /// <summary>
    /// Offset of the field 'BatteryLowDetected' in the data array.
    /// </summary>
    public const int iBatteryLowDetected = 24;
    /// <summary>
    /// Offset of the field 'LeakStart' in the data array.
    /// </summary>
    public const int iLeakStart = 26;
    /// <summary>
    /// Offset of the field 'LeakEnd' in the data array.
    /// </summary>
    public const int iLeakEnd = 28;
    /// <summary>
    /// Offset of the field 'MagneticTamperStart' in the data array.
    /// </summary>
    public const int iMagneticTamperStart = 30;
    /// <summary>
    /// Offset of the field 'MagneticTamperEnd' in the data array.
    /// </summary>
    public const int iMagneticTamperEnd = 32;
    /// <summary>
    /// Offset of the field 'AirInServiceStart' in the data array.
    /// </summary>
    public const int iAirInServiceStart = 34;
    /// <summary>
    /// Offset of the field 'AirInServiceEnd' in the data array.
    /// </summary>
    public const int iAirInServiceEnd = 36;
    /// <summary>
    /// Offset of the field 'BackflowStart' in the data array.
    /// </summary>
    public const int iBackflowStart = 38;
    /// <summary>
    /// Offset of the field 'BackflowEnd' in the data array.
    /// </summary>
    public const int iBackflowEnd = 40;
    /// <summary>
    /// Offset of the field 'BrokenPipeStart' in the data array.
    /// </summary>
    public const int iBrokenPipeStart = 42;
    /// <summary>
    /// Offset of the field 'BrokenPipeEnd' in the data array.
    /// </summary>
    public const int iBrokenPipeEnd = 44;
    /// <summary>
    /// Offset of the field 'LogContent' in the data array.
    /// </summary>
    public const int iLogContent = 46;
    /// <summary>
    /// Offset of the field 'LoggingInterval' in the data array.
    /// </summary>
    public const int iLoggingInterval = 48;
    /// <summary>
    /// Offset of the field 'FixedDateReadingContent' in the data array.
    /// </summary>
    public const int iFixedDateReadingContent = 50;
    /// <summary>
    /// Offset of the field 'DayOfTheMonth' in the data array.
    /// </summary>
    public const int iDayOfTheMonth = 52;
    /// <summary>
    /// Offset of the field 'ActualDateAndTime' in the data array.
    /// </summary>
    public const int iActualDateAndTime = 53;
    /// <summary>
    /// Offset of the field 'HistoricalErrorLimit' in the data array.
    /// </summary>
    public const int iHistoricalErrorLimit = 57;
    /// <summary>
    /// Offset of the field 'CustomerSpecificText' in the data array.
    /// </summary>
    public const int iCustomerSpecificText = 58;
    /// <summary>
    /// Offset of the field 'TimeOfFDRReset' in the data array.
    /// </summary>
    public const int iTimeOfFDRReset = 67;
    /// <summary>
    /// Offset of the field 'TimeOfLogReset' in the data array.
    /// </summary>
    public const int iTimeOfLogReset = 69;
    /// <summary>
    /// Size of the data array for iPerl devices.
    /// </summary>
    public const int DataSize = 71;

    #endregion

    /// <summary>
    /// Gets the current flow as stored in the dataset.
    /// </summary>
    public override int CurrentFlow { get { return SIRT.GetWord(_Data, 3); } }
    /// <summary>
    /// Gets the units corresponding to the reading.
    /// </summary>
    public override AlrenoRFUnit Units { get { return (AlrenoRFUnit)_Data[iUnits]; } }
    /// <summary>
    /// Gets the status of the WMBus during the reading.
    /// </summary>
    public override WMBusMode MBusStatus { get { return (WMBusMode)_Data[iMBusStatus]; } }
    /// <summary>
    /// Gets the wireless transmission interval during a reading.
    /// </summary>
    public override int MBusTransmissionInterval { get { return _Data[iMBusTransmissionInterval] << 8 | _Data[iMBusTransmissionInterval + 1]; } }
    /// <summary>
    /// Gets the different alarm conditions when the reading was taken.
    /// </summary>
    public override AlrenoRFAlarmFlag AlarmActiveInformation { get { return (AlrenoRFAlarmFlag)_Data[iAlarmActiveInformation]; } }
    /// <summary>
    /// Gets the threshold (sensitivity) being used to determine if there is a leakage.
    /// </summary>
    public override AlrenoRFLeakageParameter LeakageDetectionParams { get { return (AlrenoRFLeakageParameter)_Data[iLeakageDetectionParams]; } }
    /// <summary>
    /// Gets the threshold (sensitivity) being used to determine if there is a broken pipe.  Note that if
    /// the threshold for LeakageDetectionParams is set, the threshold for BrokenPipeDetectionParams 
    /// must also be enabled to turn on leakage detection.
    /// </summary>
    public override AlrenoRFBrokenPipeParameter BrokenPipeDetectionParams { get { return (AlrenoRFBrokenPipeParameter)_Data[iBrokenPipeDetectionParams]; } }
    /// <summary>
    /// Gets the calculated remaining battery lifetime.
    /// </summary>
    public override AlrenoRFTimeSpan BatteryRemaining { get { return new AlrenoRFTimeSpan(_Data, iBatteryRemaining); } }
    /// <summary>
    /// Gets the time when the meter detected that the battery reached end of lifetime.
    /// </summary>
    public override AlrenoRFTimeSpan BatteryEndDetected { get { return new AlrenoRFTimeSpan(_Data, iBatteryEndDetected); } }
    /// <summary>
    /// Gets the Maximum resulting flow multiplied by the constant Q3 and 100 to the power of the constant R.  See also the readonly 
    /// value property ResultingMaximumFlow for data corrected by constants.
    /// </summary>
    public override int MaximumFlow { get { return (short)SIRT.GetWord(_Data, iMaximumFlow); } }
    /// <summary>
    /// Gets the recorded maximum flow since the battery was connected.
    /// </summary>
    public override double ResultingMaximumFlow { get { return MaximumFlow * Units.Multiplier; } }
    /// <summary>
    /// Gets the date and time when the recorded maximum flow was recorded
    /// </summary>
    public override AlrenoRFTimeSpan TimeOfMaximumFlow { get { return new AlrenoRFTimeSpan(_Data, iTimeOfMaximumFlow); } }
    /// <summary>
    /// Gets the date and time when the challenging battery capacity level was reached.
    /// </summary>
    public override AlrenoRFTimeSpan BatteryLowDetected { get { return new AlrenoRFTimeSpan(_Data, iBatteryLowDetected); } }
    /// <summary>
    /// Gets the detected leakage start time.
    /// </summary>
    public override AlrenoRFTimeSpan LeakStart { get { return new AlrenoRFTimeSpan(_Data, iLeakStart); } }
    /// <summary>
    /// Gets the detected leakage end time.
    /// </summary>
    public override AlrenoRFTimeSpan LeakEnd { get { return new AlrenoRFTimeSpan(_Data, iLeakEnd); } }
    /// <summary>
    /// Gets the detected time when a magnetic tamper occured.
    /// </summary>
    public override AlrenoRFTimeSpan MagneticTamperStart { get { return new AlrenoRFTimeSpan(_Data, iMagneticTamperStart); } }
    /// <summary>
    /// Gets the detected time when the magnetic tamper ended.
    /// </summary>
    public override AlrenoRFTimeSpan MagneticTamperEnd { get { return new AlrenoRFTimeSpan(_Data, iMagneticTamperEnd); } }
    /// <summary>
    /// Gets the air-in-service start time.
    /// </summary>
    public AlrenoRFTimeSpan AirInServiceStart { get { return new AlrenoRFTimeSpan(_Data, iAirInServiceStart); } }
    /// <summary>
    /// Gets the air-in-service end time.
    /// </summary>
    public AlrenoRFTimeSpan AirInServiceEnd { get { return new AlrenoRFTimeSpan(_Data, iAirInServiceEnd); } }
    /// <summary>
    /// Gets the detected time when the meter was exposed to backflow.
    /// </summary>
    public override AlrenoRFTimeSpan BackflowStart { get { return new AlrenoRFTimeSpan(_Data, iBackflowStart); } }
    /// <summary>
    /// Gets the detected time when the backflow condition ended.
    /// </summary>
    public override AlrenoRFTimeSpan BackflowEnd { get { return new AlrenoRFTimeSpan(_Data, iBackflowEnd); } }
    /// <summary>
    /// Gets the start time of the broken pipe detection.
    /// </summary>
    public override AlrenoRFTimeSpan BrokenPipeStart { get { return new AlrenoRFTimeSpan(_Data, iBrokenPipeStart); } }
    /// <summary>
    /// Gets the end time of the broken pipe.
    /// </summary>
    public override AlrenoRFTimeSpan BrokenPipeEnd { get { return new AlrenoRFTimeSpan(_Data, iBrokenPipeEnd); } }
    /// <summary>
    /// Gets the flags of the information currently detected and logged.
    /// </summary>
    public override AlrenoRFLogContent LogContent { get { return new AlrenoRFLogContent(_Data, iLogContent); } }
    /// <summary>
    /// Gets the duration in minutes between the logging events.
    /// </summary>
    public override int LoggingInterval { get { return _Data[iLoggingInterval] << 8 | _Data[iLoggingInterval + 1]; } }
    /// <summary>
    /// Gets the confirmed consumption flags to separate measured values as midnight readings.
    /// </summary>
    public override AlrenoRFLogContent FixedDateReadingContent { get { return new AlrenoRFLogContent(_Data, iFixedDateReadingContent); } }
    /// <summary>
    /// Gets the day of the month, when fixed date readings must be taken.
    /// </summary>
    public int DayOfTheMonth { get { return _Data[iDayOfTheMonth]; } }
    /// <summary>
    /// Gets the actual date and time as calculated by the device itself.
    /// </summary>
    public override DateTime ActualDateAndTime
    {
      get
      {
        // seconds since 2000-01-01
        int vSecondsSince2000 = _Data[iActualDateAndTime] << 24 | _Data[iActualDateAndTime + 1] << 16 | _Data[iActualDateAndTime + 2] << 8 | _Data[iActualDateAndTime + 3];
        return new DateTime(2000, 1, 1).AddSeconds(vSecondsSince2000);
      }
    }
    /// <summary>
    /// Gets the flow limitation to store historical values when exceeded.
    /// </summary>
    public override int HistoricalErrorLimit { get { return _Data[iHistoricalErrorLimit]; } }
    /// <summary>
    /// Gets the text received from the meter.
    /// </summary>
    public override string CustomerSpecificText
    {
      get
      {
        if (_Data[iCustomerSpecificText] == 0)
          return "";
        return SIRTTelegram.GetSafeString(_Data, iCustomerSpecificText, 9);
      }
    }
    /// <summary>
    /// Gets the date and time that the first reading of day occured.
    /// </summary>
    public override AlrenoRFTimeSpan TimeOfFDRReset
    {
      get
      {
        if (_Data.Length >= iTimeOfFDRReset + 4)
          return new AlrenoRFTimeSpan(_Data, iTimeOfFDRReset);
        return new AlrenoRFTimeSpan(0);
      }
    }
    /// <summary>
    /// Gets the CustomerSpecificText, which is a customized value that is stored in the iPerl meter.
    /// </summary>
    public override string CustomMeterID
    {
      get { return CustomerSpecificText; }
    }

    /// <summary>
    /// Gets the date and time of the reset of the logger because maybe a change of battery.
    /// </summary>
    public override AlrenoRFTimeSpan TimeOfLogReset
    {
      get
      {
        if (_Data.Length >= iTimeOfLogReset + 4)
          return new AlrenoRFTimeSpan(_Data, iTimeOfLogReset);
        return new AlrenoRFTimeSpan(0);
      }
    }

    /// <summary>
    /// Creates a new instance of the SEMIDataiPerl class.
    /// </summary>
    /// <param name="aData">The array containing the data to be read.</param>
    /// <param name="aOffset">An index in the array containg where the reading starts.</param>
    /// <param name="aSize">Length of the data to be read.</param>
    internal SEMIDataiPerl(byte[] aData, int aOffset, int aSize) : base(aData, aOffset, aSize)
    {
    }
  }
}
