using System;

namespace SelmeVia.Protocols.AlrenoRF
{
  /// <summary>
  /// Arguments of a SIRT driver call (SIRT.MethodCall): the driver function name (SIRT_Open, SIRT_Get_REC, ...)
  /// and its arguments in the order of the call.
  /// </summary>
  public class SIRTMethodCallEventArgs : EventArgs
  {
    private string _Method;
    private object[] _Arguments;

    public string Method {get {return _Method;}}
    public object[] Arguments {get {return _Arguments;}}

    public SIRTMethodCallEventArgs(string aMethod, params object[] aArguments)
    {
      _Method = aMethod;
      _Arguments = aArguments;
    }
  }

  /// <summary>
  /// Result of a SIRT driver call (SIRT.MethodReturn): the driver error code and the call's result.
  /// </summary>
  public class SIRTMethodReturnEventArgs : EventArgs
  {
    private string _Method;
    private SIRTError _ErrorCode;
    private object _Result;

    public string Method {get {return _Method;}}
    public SIRTError ErrorCode {get {return _ErrorCode;}}
    public object Result {get {return _Result;}}

    public SIRTMethodReturnEventArgs(string aMethod, SIRTError aErrorCode, object aResult)
    {
      _Method = aMethod;
      _ErrorCode = aErrorCode;
      _Result = aResult;
    }
  }

  /// <summary>
  /// Firmware version of the receiver (FLASH_P04, least significant part first) with the P12 of its reading.
  /// </summary>
  public struct SIRTVersion
  {
    public byte P12;
    public byte[] Version;

    public override string ToString()
    {
      if (Version == null || Version.Length < 4) return "";
      return Version[3].ToString()+'.'+Version[2].ToString()+'.'+Version[1].ToString()+'.'+Version[0].ToString();
    }
  }

  /// <summary>
  /// Result of SIRT_Activate_SIRT: P12 of writing the radio modes (CTRL_02) and the power save timeout (CTRL_07).
  /// </summary>
  public struct SIRTResActivate
  {
    public byte P12_02;
    public byte P12_07;
  }

  /// <summary>
  /// Result of SIRT_Get_REC and SIRT_Read_PAMreg: P12 and the telegram received.
  /// </summary>
  public struct SIRTResREC
  {
    public SIRTP12 P12;
    public byte[] ResponseBuffer;
  }

  /// <summary>
  /// Transparent command: CMD is the CTRL byte followed by the telegram; the answer (0x12 telegram)
  /// is in ResponseBuffer, LengthACK bytes long.
  /// </summary>
  public struct SIRTTransparentCmd
  {
    public byte[] CMD;
    public int LengthCMD;
    public int LengthACK;
    public byte[] ResponseBuffer;
  }

  /// <summary>
  /// Payload of a write to PAM: the remote commands, authorization and CRC.
  /// </summary>
  public struct SIRTWritePAMCmd
  {
    public byte[] CMD;
    public int Length;
  }

  /// <summary>
  /// Command codes of the PAM telegrams.
  /// </summary>
  public enum SIRTCommands : byte
  {
    WRITE_TO_PAM = SIRTCommand.WriteToPAMRegister,
    READ_FROM_PAMREG = SIRTCommand.ReadFromPAMRegister
  }

  /// <summary>
  /// CTRL_00 main operating: the host interface of the receiver.
  /// </summary>
  [Flags]
  public enum SIRTCtrl00Operating : byte
  {
    USB = 0x00,
    Bluetooth = 0x01,
    Interface = 0x01
  }

  /// <summary>
  /// Receiver answers to a write to PAM after which the request may be repeated (AlrenoRFProtocol.RequestSEMI).
  /// Compared with SIRTException.ErrorCode; they follow the SIRTError codes.
  /// </summary>
  public struct SIRTErrorCode
  {
    public const int Salve = 0x10;
    public const int BusyUnknownDeviceTypeConfig = 0x11;
    public const int UnknownDevice = 0x12;
    public const int Busy = 0x13;
    public const int BusyWarning = 0x14;
  }

  [Flags]
  public enum SIRTStatus20ChargeStatus4
  {
    None = 0x00
  }

  [Flags]
  public enum SIRTStatus23USBStatus3
  {
    None = 0x00
  }

  [Flags]
  public enum SIRTStatus24USBStatus4
  {
    None = 0x00
  }

  [Flags]
  public enum SIRTStatus28EEPROMStatus1
  {
    None = 0x00
  }
}
