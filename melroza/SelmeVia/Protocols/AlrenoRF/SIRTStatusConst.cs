/*
 * Bit masks naming the status and error bytes a SIRT device reports. Each [Flags] enum describes
 * one byte: a zero value, NoError or None, means no bit is set, and set bits combine, e.g.
 * LowBattery | LowVccd in SystemError2 is 0x0C. Test a bit with (value & bit) != 0. Enums with
 * only a zero member print any set bit as a plain number.
 */
using System;

namespace SelmeVia.Protocols.AlrenoRF
{
  /// <summary>
  /// Critical is the top bit 0x80; the other bits mark single oscillator or flash checks, so 0x84
  /// means FlashP0CRC together with Critical.
  /// </summary>
  [Flags]
  public enum SIRTStatus00SystemError1
  {
    NoError = 0x00,
    LowFreqOscillatorDoNotOperate = 0x01,
    HighFreqOscillatorDoNotOperate = 0x02,
    FlashP0CRC = 0x04,
    FlashDCRC = 0x08,
    FlashCCRC = 0x10,
    FlashBCRC = 0x20,
    FlashACRC = 0x40,
    Critical = 0x80
  }

  [Flags]
  public enum SIRTStatus01SystemError2
  {
    NoError = 0x00,
    TaskTimerIsNegative = 0x01,
    TemperatureOutOfRange = 0x02,
    LowBattery = 0x04,
    LowVccd = 0x08,
    CommandFIFOoverflow = 0x10,
    OutputFIFOoverflow = 0x20,
    EEPROMWriteListFull = 0x40,
    AutoShutdown = 0x80
  }

  [Flags]
  public enum SIRTStatus10ADConverteError
  {
    NoError = 0x00,
    USBVoltage = 0x01,
    Temperature = 0x02,
    VCCDVoltage = 0x04,
    LM75temperature = 0x08,
    ADCMemoryWrite = 0x10,
    ADCTimerOverflow = 0x20
  }

  /// <summary>
  /// Firmware868MHz and Firmware433MHz are separate bits, so the firmware frequency is found by
  /// testing each one.
  /// </summary>
  [Flags]
  public enum SIRTStatus15SystemStatus3
  {
    None = 0x00,
    Second125ms = 0x01,
    LowBattery = 0x02,
    LowVCCD = 0x04,
    Firmware868MHz = 0x08,
    Firmware433MHz = 0x10,
    MarkLowVCCD = 0x20,
    SerialA0On = 0x40,
    SerialA1On = 0x80
  }

  [Flags]
  public enum SIRTStatus11RFModuleError
  {
    NoError = 0x00,
    AutoShutdown = 0x01,
    RxTimeout = 0x02,
    TxTimeout = 0x04,
    Init = 0x08,
    WrongChipInfo = 0x10,
    SPIInit = 0x20,
    ExternalAntennaWakeup = 0x40,
    ExternalAntennaSet = 0x80
  }

  [Flags]
  public enum SIRTStatus21USBStatus1
  {
    None = 0x00,
    NoPower = 0x01,
    Suspend = 0x02,
    DeviceProvision100mA = 0x04,
    DeviceProvision500mA = 0x08,
    DeviceProvision800mA = 0x10,
    EmergencyPack = 0x20,
    USBVoltageLow = 0x40,
  }

  [Flags]
  public enum SIRTStatus22USBStatus2
  {
    None = 0x00,
    FTDIPowerEnabled = 0x01,
    TTDISleep = 0x02
  }

  [Flags]
  public enum SIRTStatus13SystemStatus1
  {
    None = 0x00,
    RFModule1On = 0x01,
    RFModule2On = 0x02,
    FTDIOn = 0x04,
    BluetoothOn = 0x08,
    STWOn = 0x10,
    LM75On = 0x20,
    EEPROMOn = 0x040,
    SIRTOn = 0x80
  }

  [Flags]
  public enum SIRTStatus14SystemStatus2
  {
    None = 0x00,
    ADCOn = 0x01,
    HFQuartzOn = 0x02,
    LFQuartzOn = 0x04,
    TaskIsExecuted = 0x08,
    FirstStart = 0x10,
    AdminAccess = 0x20,
    TransLimit = 0x40,
    InsideTempRange = 0x80
  }

  /// <summary>
  /// Only the zero member is named, so a nonzero byte has no name here and ToString gives its
  /// number, e.g. 4.
  /// </summary>
  [Flags]
  public enum SIRTStatus16SystemStatus4
  {
    None = 0x00
  }

  [Flags]
  public enum SIRTStatus02SystemError3
  {
    NoError = 0x00,
    TransLimit = 0x01,
    VeryLowBattery = 0x02
  }

  [Flags]
  public enum SIRTStatus03ChargeError1
  {
    NoError = 0x00,
    rSTW4102Init = 0x01,
    ADConverter = 0x02,
    Write = 0x04,
    Read = 0x08,
  }

  [Flags]
  public enum SIRTStatus04ChargeError2
  {
    NoError = 0x00,
    NegativeCapacity = 0x01,
    TemperatureOutOfRange = 0x02,
    MaxChargeTimeElapsed = 0x04,
    BigCapacity = 0x08,
    USBPowerLow = 0x10,
  }

  /// <summary>
  /// The low three bits hold one charge current as a number, not as single flags: read it as value
  /// &amp; 0x07, e.g. 0x13 gives 0x03, ChargeCurrent400mA, plus ChargeOn 0x10.
  /// HasFlag(ChargeCurrent60mA) is also true for 0x03.
  /// </summary>
  [Flags]
  public enum SIRTStatus17ChargeStatus1
  {
    None = 0x00,
    ChargeCurrent60mA = 0x01,
    ChargeCurrent200mA = 0x02,
    ChargeCurrent400mA = 0x03,
    ChargeCurrent800mA = 0x04,
    LowCapacity = 0x08,
    ChargeOn = 0x10,
    ChargeRequest = 0x20,
    ChargeAllowed = 0x40,
    STWChargeOn = 0x80
  }

  /// <summary>
  /// Bits 0x08 and 0x40 have no name here, so a byte with either of them set prints as its plain
  /// number.
  /// </summary>
  [Flags]
  public enum SIRTStatus18ChargeStatus2
  {
    None = 0x00,
    CapacityBelow10 = 0x01,
    CapacityBelow50 = 0x02,
    CapacityBelow80 = 0x04,
    MainPowerEnabled = 0x10,
    USBPowerEnabled = 0x20,
    ChargeProhibited = 0x80
  }

  [Flags]
  public enum SIRTStatus19ChargeStatus3
  {
    None = 0x00
  }

  [Flags]
  public enum SIRTStatus05USBError1
  {
    NoError = 0x00,
    RxTimeout = 0x01,
    TxTimeout = 0x02,
    RxOverflow = 0x04,
    TxOverflow = 0x08,
    RxError = 0x10,
    USBVoltageLow = 0x20
  }

  [Flags]
  public enum SIRTStatus06USBError2
  {
    NoError = 0x00
  }

  [Flags]
  public enum SIRTStatus07BluetoothError1
  {
    NoError = 0x00,
    InitFailed = 0x01,
    EstimatedAnswer = 0x02,
    RxOverflow = 0x04,
    RxTimeout = 0x08,
    RxError = 0x10,
    ParamsError = 0x40,
    AutoShutdown = 0x80
  }

  [Flags]
  public enum SIRTStatus08BluetoothError2
  {
    NoError = 0x00
  }

  [Flags]
  public enum SIRTStatus25BluetoothStatus1
  {
    None = 0x00,
    EstimatedAnswer = 0x01,
    RxOverflow = 0x02,
    RxTimeout = 0x04,
    RxComplete = 0x08,
  }

  [Flags]
  public enum SIRTStatus26BluetoothStatus2
  {
    None = 0x00
  }

  /// <summary>
  /// Not a flags enum: the byte holds one mode value, and None and ModeSPP are both 0, so a zero
  /// byte matches either name.
  /// </summary>
  public enum SIRTStatus27BluetoothStatus3
  {
    None = 0x00,
    ModeSPP = 0x00,
    ModeHCM = 0x01,
    ModeASCII = 0x02,
    ModeBCSPHCI = 0x03,
    Mode115200 = 0x08,
    Mode38400 = 0x09,
    Mode153600 = 0x08,
    ModeOFF = 0x0E,
    ModeUnknown = 0x0F,
  }

  [Flags]
  public enum SIRTStatus09I2CError
  {
    NoError = 0x00
  }
}
