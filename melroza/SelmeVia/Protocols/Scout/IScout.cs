using System;

namespace SelmeVia.Protocols.Scout
{
  public delegate void ScoutFrameReceivedHandler(ScoutProtocol sender, ByteBuffer aFrame);
  public delegate void ScoutFrameSentHandler(ScoutProtocol sender, ByteBuffer aFrame);

  [Flags]
  public enum ScoutAlarmConfiguration
  {
    WireCutDetection = 0x01,
    ReedFaultDetection = 0x01,
    EndOfBatteryLife = 0x02,
    LowThreshold = 0x04,
    HighThreshold = 0x08,
    BackflowDetection = 0x10,
  }

  [Flags]
  public enum ScoutApplicationStatus
  {
    EndOfBateryLife = 0x01,
    WireCutDetectedA = 0x02,
    WireCutDetectedB = 0x04,
    /// <summary>
    /// Residual Gag / Small. Part of the leakage flow.
    /// </summary>
    ResidualLeakDetected = 0x08,
    /// <summary>
    /// Extreme Gag / Big. In the case of SCOUT S it's the flow.
    /// </summary>
    ExtremeLeakDetected = 0x10,
    WireCutDetectedC = 0x20,
    ReadFaultDetectedA = 0x20,
    WireCutDetectedD = 0x40,
    ReadFaultDetectedB = 0x40,
    BackFlowDetected = 0x80,
  }

  public enum ScoutBackFlowDetectionMethod
  {
    ByVolume,
    ByFlowRate
  }

  public enum ScoutErrorType
  {
    AcknowledgementNotReceived = 0x01,
    ResponseNotReceived = 0x02
  }

  /// <summary>
  /// Defines exception kinds that might occur when manipulates with SCOUT device.
  /// </summary>
  public enum ScoutExceptionKind
  {
    None = 0,
    NoAcknowledge = 1,
    LocalRequestSendFailed = 2,
    LocalResponseReadFailed = 3,
    LocalRequestNotSupported = 4,
    ResReadFailed = 5,
    ResWriteFailed = 6,
    RemoteNoAcknowledge = 7,
    RemoteNoResponse = 8,
    RepeaterNoResponse = 9,
    CommunicationFailed = 10,
    InvalidAddressFormat = 11,
    InvalidRadioParametrValue = 12,
    InvalidInputSpecification = 13,
    InvalidPulseWeight = 14,
    ErrorInMBusReading = 15,
    StrangePortRequest = 16,
  }

  public enum ScoutExchangeMode
  {
    PointToPoint = 0x01,
    Relaying = 0x02,
  }

  [Flags]
  public enum ScoutExchangeStatus
  {
    ErrorFrameActivated = 0x01,
    StatusFrameActivated = 0x02
  }

  public enum ScoutLeakEventType
  {
    Disappearance,
    Occurence
  }

  public enum ScoutLeakType
  {
    /// <summary>
    /// Extreme leakage.
    /// </summary>
    Extreme,
    /// <summary>
    /// Residual leakage.
    /// </summary>
    Residual
  }

  public enum ScoutLoggingPeriodUnit
  {
    Minute1,
    Minutes5,
    Minutes15,
    Minutes30
  }

  public enum ScoutMBusExchangeStatus
  {
    ExchangeOK = 0x00,
    Truncated = 0x01,
    Error = 0xFF
  }

  public enum ScoutMeterIDKind
  {
    MeterID,
    FabricationNumber
  }

  public enum ScoutModuleType
  {
    /// <summary>
    /// Device was not identified yet.
    /// </summary>
    Unknown = 0,
    /// <summary>
    /// Only logger module.
    /// </summary>
    Wavecard = 18,  // Module 18 - Wavecard					
    /// <summary>
    /// Only repeater module.
    /// </summary>
    Repeater = 21, // Module 21 - Unit / Répéteur
    /// <summary>
    /// Waveflow.
    /// </summary>
    Waveflow = 22, // Module 22 - Version
    /// <summary>
    /// Scout M-Bus module.
    /// </summary>
    ScoutMB = (byte)'H', // 72
    /// <summary>
    /// Scout Seconmotive module.
    /// </summary>
    ScoutS = (byte)'I', // 73
    /// <summary>
    /// Scout MEI module.
    /// </summary>
    ScoutMei = (byte)'J', // 74
    /// <summary>
    /// Waveflow V2.
    /// </summary>
    WaveflowV2 = (byte)'`', // Module 96 - See E530
    /// <summary>
    /// Repeater V2.
    /// </summary>
    RepeaterV2 = (byte)'f',  // Module 102 - See E650
  }

  public enum ScoutResponseStatus
  {
    OK = 0x00,
    Error = 0x01
  }

  /// <summary>
  /// Various testing modes of Waveflow module.
  /// </summary>
  public struct ScoutTestMode
  {
    /// <summary>
    /// 0 - 433,82 MHz radio channel.
    /// </summary>
    public const byte CONTINUOUS_RECEPTION = 0x00;
    /// <summary>
    /// 1 - 433,82 MHz radio channel.
    /// </summary>
    public const byte CONTINUOUS_TRANSM = 0x01;
    public const byte CONTINUOUS_TRANSM_WITH_MODUL = 0x02;
    /// <summary>
    /// 3
    /// </summary>
    public const byte STAND_BY = 0x03;
  }

  public enum ScoutWakeupType
  {
    Long = 0x00,
    Short = 0x01
  }

  [Flags]
  public enum ScoutWritingIndexesType
  {
    None = 0x00,
    /// <summary>
    /// The actual pulse counter value of first input channel.
    /// </summary>
    IndexA = 0x01,
    /// <summary>
    /// The actual pulse counter value of second input channel.
    /// </summary>
    IndexB = 0x02,
    /// <summary>
    /// The actual pulse counter value of third input channel.
    /// </summary>
    IndexC = 0x04,
    /// <summary>
    /// The actual pulse counter value of fourth input channel.
    /// </summary>
    IndexD = 0x08,
  }

  #region ScoutPushFrameTransmission

  public enum PushFrameTransmissionUnit
  {
    Minute = 0x00,
    Hour = 0x01,
    Day = 0x02
  }

  #endregion

  /// <summary>
  /// Defines the SCOUT logging mode.
  /// </summary>
  public enum ScoutDatalogging
  {
    /// <summary>
    /// End user will not save the frames. The values can't be graphed.
    /// </summary>
    Deactivated,
    /// <summary>
    /// Logging frames will be saved in a defined time step.
    /// </summary>
    ByTimeSteps,
    /// <summary>
    /// Once in a week defined logging frames will be sended.
    /// </summary>
    OnceAWeek,
    /// <summary>
    /// Once in a month defined logging frames will be sended.
    /// </summary>
    OnceAMonth
  }

  [Flags]
  public enum SecretParametrE6
  {
    None = 0,
    /// <summary>
    /// This bit controls the activation of the pulse management tracking (8 samples).
    /// </summary>
    AutoAdaptionModeOff = 0x04,
  }
}
