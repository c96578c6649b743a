using System;

namespace SelmeVia.Protocols.AlrenoRF
{
  /// <summary>
  /// Radio data of a SEMI telegram (from SIRTTelegramSEMI.iRadioData). The first bytes are the same for
  /// every meter type: [0] LAT windows, [1..2] BUP transmission interval, [3..4] current flow,
  /// [5..8] backward volume (most significant byte first). The rest depends on the meter type:
  /// SEMIDataiPerl and SEMIDataeRegister override the members below; this base cannot tell them.
  /// </summary>
  public class SEMIData
  {
    public const int iLATFrequency = 0;
    public const int iTransmissionInterval = 1;
    public const int iCurrentFlow = 3;
    public const int iBackwardVolume = 5;

    private static ResourceManagerEx rm = new ResourceManagerEx("SelmeVia.Protocols.AlrenoRF.SIRTTelegram");
    protected static string rsCannotGetPropertyValue {get {return rm.GetString("CannotGetPropertyValue");}}

    protected internal byte[] _Data;

    public int LATFrequency {get {return _Data[iLATFrequency];}}
    public int TransmissionInterval {get {return SIRT.GetWord(_Data, iTransmissionInterval);}}
    public virtual int CurrentFlow {get {return SIRT.GetWord(_Data, iCurrentFlow);}}
    public uint BackwardVolume {get {return SIRT.GetDWord(_Data, iBackwardVolume);}}

    public virtual AlrenoRFAlarmFlag AlarmActiveInformation {get {throw new Exception(rsCannotGetPropertyValue);}}
    public virtual AlrenoRFBrokenPipeParameter BrokenPipeDetectionParams {get {throw new Exception(rsCannotGetPropertyValue);}}
    public virtual AlrenoRFLeakageParameter LeakageDetectionParams {get {throw new Exception(rsCannotGetPropertyValue);}}
    public virtual AlrenoRFLogContent FixedDateReadingContent {get {throw new Exception(rsCannotGetPropertyValue);}}
    public virtual AlrenoRFLogContent LogContent {get {throw new Exception(rsCannotGetPropertyValue);}}
    public virtual AlrenoRFTimeSpan BackflowEnd {get {throw new Exception(rsCannotGetPropertyValue);}}
    public virtual AlrenoRFTimeSpan BackflowStart {get {throw new Exception(rsCannotGetPropertyValue);}}
    public virtual AlrenoRFTimeSpan BatteryEndDetected {get {throw new Exception(rsCannotGetPropertyValue);}}
    public virtual AlrenoRFTimeSpan BatteryLowDetected {get {throw new Exception(rsCannotGetPropertyValue);}}
    public virtual AlrenoRFTimeSpan BatteryRemaining {get {throw new Exception(rsCannotGetPropertyValue);}}
    public virtual AlrenoRFTimeSpan BrokenPipeEnd {get {throw new Exception(rsCannotGetPropertyValue);}}
    public virtual AlrenoRFTimeSpan BrokenPipeStart {get {throw new Exception(rsCannotGetPropertyValue);}}
    public virtual AlrenoRFTimeSpan LeakEnd {get {throw new Exception(rsCannotGetPropertyValue);}}
    public virtual AlrenoRFTimeSpan LeakStart {get {throw new Exception(rsCannotGetPropertyValue);}}
    public virtual AlrenoRFTimeSpan MagneticTamperEnd {get {throw new Exception(rsCannotGetPropertyValue);}}
    public virtual AlrenoRFTimeSpan MagneticTamperStart {get {throw new Exception(rsCannotGetPropertyValue);}}
    public virtual AlrenoRFTimeSpan TimeOfFDRReset {get {throw new Exception(rsCannotGetPropertyValue);}}
    public virtual AlrenoRFTimeSpan TimeOfLogReset {get {throw new Exception(rsCannotGetPropertyValue);}}
    public virtual AlrenoRFTimeSpan TimeOfMaximumFlow {get {throw new Exception(rsCannotGetPropertyValue);}}
    public virtual AlrenoRFUnit Units {get {throw new Exception(rsCannotGetPropertyValue);}}
    public virtual DateTime ActualDateAndTime {get {throw new Exception(rsCannotGetPropertyValue);}}
    public virtual WMBusMode MBusStatus {get {throw new Exception(rsCannotGetPropertyValue);}}
    public virtual double ResultingMaximumFlow {get {throw new Exception(rsCannotGetPropertyValue);}}
    public virtual int HistoricalErrorLimit {get {throw new Exception(rsCannotGetPropertyValue);}}
    public virtual int LoggingInterval {get {throw new Exception(rsCannotGetPropertyValue);}}
    public virtual int MBusTransmissionInterval {get {throw new Exception(rsCannotGetPropertyValue);}}
    public virtual int MaximumFlow {get {throw new Exception(rsCannotGetPropertyValue);}}
    public virtual string CustomMeterID {get {throw new Exception(rsCannotGetPropertyValue);}}
    public virtual string CustomerSpecificText {get {throw new Exception(rsCannotGetPropertyValue);}}

    internal SEMIData(byte[] aData, int aOffset, int aSize)
    {
      if (aSize > aData.Length-aOffset) aSize = aData.Length-aOffset;
      if (aSize < 0) aSize = 0;
      _Data = new byte[aSize];
      Array.Copy(aData, aOffset, _Data, 0, aSize);
    }
  }
}
