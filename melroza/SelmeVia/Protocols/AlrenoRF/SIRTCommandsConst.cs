/*
 * Byte values for SIRT control commands: pure bit flags, mode codes in the low bits combined with
 * flag bits, single command codes, and identifiers for device type, manufacturer and firmware.
 */
using System;

namespace SelmeVia.Protocols.AlrenoRF
{
  /// <summary>
  /// The low bits carry one mode value (0x00 to 0x03, or 0x08 to 0x0A) and the bits 0x10 to 0x80
  /// are independent flags, e.g. Mode38400 | SwitchOffOnInactivity is 0x49.
  /// </summary>
  [Flags]
  public enum SIRTCtrl01Bluetooth
  {
    ModeDefault = 0x00,
    ModeHostCommand = 0x01,
    ModeASCII = 0x02,
    ModeBCSPHCI = 0x03,
    Mode115200 = 0x08,
    Mode38400 = 0x09,
    Mode153600 = 0x0A,
    ModeTunelToUSCIA1 = 0x10,
    ModeNoF2M = 0x20,
    SwitchOffOnInactivity = 0x40,
    SwitchOff = 0x80
  }

  /// <summary>
  /// Not a flags enum: each value is one whole command code, so the values are sent singly rather
  /// than combined.
  /// </summary>
  public enum SIRTCtrl08Calibration
  {
    None = 0x00,
    StoreADValue08 = 0x01,
    StoreADValue10 = 0x02,
    CalculateLinearEquation = 0x03,
    StopWatchdogOS1 = 0x05,
    ResetTempOffsetMSP = 0x04,
    CalcTempOffsetMSP = 0x05,
    ResetAkkuCap = 0x06,
    SetAkkuCap2000 = 0x07,
    StoreParamsCapSecs = 0x08,
    EraseEEPROM = 0x09,
    SealSIRT = 0x0A,
    DelayOf300 = 0x0B,
    EnableGlobalIRQ = 0x0C,
    DisableGlobalIRQ = 0x0D,
    StopWatchdogOS10 = 0x0E,
    StartWatchdog250 = 0x0F,
    StartWatchdog1000 = 0x10,
    StopTimeoutTask = 0x11,
    StopBatteryTask = 0x12,
    StopUSBTask = 0x13
  }

  [Flags]
  public enum SIRTCtrl09Charging
  {
    None = 0x00,
    ColdBoot = 0x01,
    WarmBoot = 0x02,
    DebugSlow = 0x20,
    Debug = 0x40,
    Forbidden = 0x80
  }

  [Flags]
  public enum SIRTCtrl11ResetErrors2
  {
    None = 0x00,
    IICInterface = 0x01,
    OperatingSystem = 0x40,
    SIRT = 0x80
  }

  [Flags]
  public enum SIRTCtrl10ResetErrors1
  {
    None = 0x00,
    CommandFIFO = 0x01,
    RadioFIFO = 0x02,
    USBModule = 0x04,
    BluetoothModule = 0x08,
    STW4102Chip = 0x10,
    ChargeSection = 0x20,
    ADC12Module = 0x40,
    LM75Chip = 0x80
  }

  /// <summary>
  /// Mask with ModeMask to get the mode: 0x13 &amp; 0x0F is 0x03, wMBusT1Mode, and the remaining
  /// 0x10 is ExternalAntenna.
  /// </summary>
  [Flags]
  public enum SIRTCtrl02RadioMode
  {
    RadioOff = 0x00,
    BarracudaRxTx = 0x01,
    wMBusT1Mode = 0x03,
    wMBusS1Mode = 0x04,
    TestParameters = 0x08,
    ExternalAntenna = 0x10,
    PowerSave = 0x40,
    ModuleOff = 0x80,
    ModeMask = 0x0F
  }

  /// <summary>
  /// As in the Bluetooth byte, the low two bits select one mode and the bits 0x10 to 0x80 are
  /// independent flags.
  /// </summary>
  [Flags]
  public enum SIRTCtrl06USB
  {
    ModeDefault = 0x00,
    Mode38400 = 0x01,
    Mode153600 = 0x02,
    Mode38400E = 0x03,
    ModeTunelToUSCIA0 = 0x10,
    ModeNoFTDI = 0x20,
    PowerSave = 0x40,
    ModuleOff = 0x80
  }

  public enum SIRTDeviceType
  {
    SIRT = 0x40
  }


  public enum SIRTManufacturer
  {
    IKE_868 = 0,
    IKE_433 = 1,
    FlextronicsHungary = 0x10,
  }

  /// <summary>
  /// Defines various values that might be returned by the SIRT device.
  /// </summary>
  public enum SIRTFirmwareInfo
  {
    None = 0,
    FW868Mhz = 0x0100,
    FW433Mhz = 0x0200,
  }
}
