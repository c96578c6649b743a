using System;
using System.Collections.Generic;
using System.IO.Ports;

namespace SelmeVia.Protocols.AlrenoRF
{
  /// <summary>
  /// Driver of the SIRT radio receiver on its (USB or Bluetooth virtual) COM port.
  /// The host sends the telegrams of the SIRT classes as they are built (command, P1, P2, address,
  /// length, payload; write to / read from PAM with their CRC behind). The receiver answers each
  /// command with a CommandResponse telegram (0x12, P12) and sends every telegram it receives from the
  /// air (0x11) or an alert (0x14) on its own; those are kept in the REC stack until GetRecord takes them.
  /// Each driver function (SIRT_Open, SIRT_Get_REC, ...) is reported by MethodCall and MethodReturn.
  /// </summary>
  public class SIRT
  {
    private const int coRECStackSize = 256;

    /// <summary>PIN of each authorization level (Authorization.None .. Level3).</summary>
    public static uint[] AuthorizationKey = new uint[4];

    /// <summary>Encryption key used when none is configured.</summary>
    public static byte[] StandardKey = new byte[16];

    public static event SIRTMethodCallEventHandler MethodCall;
    public static event SIRTMethodreturnEventHandler MethodReturn;

    private byte _COMPort = 1;
    private SIRTCtrl00Operating _Channel = SIRTCtrl00Operating.USB;
    private int _InterfaceTimeout = 2000;
    private byte _InactivityTimeout;
    private byte[] _DefaultEncryptionKey = (byte[])StandardKey.Clone();
    private SIRTState _State = SIRTState.Closed;
    private SIRTCtrl02RadioMode _Module1 = SIRTCtrl02RadioMode.BarracudaRxTx;
    private SIRTCtrl02RadioMode _Module2 = SIRTCtrl02RadioMode.BarracudaRxTx;
    private SIRTFirmwareInfo _FirmwareInfo;
    private bool _ReconnectNeeded;
    private SerialPort _Port;
    private readonly List<byte> _In = new List<byte>();
    private readonly List<byte[]> _RECStack = new List<byte[]>();
    private readonly object _Sync = new object();

    public byte COMPort {get {return _COMPort;} set {_COMPort = value;}}
    public SIRTCtrl00Operating Channel {get {return _Channel;} set {_Channel = value;}}
    /// <summary>Time to wait for an answer of the receiver [ms].</summary>
    public int InterfaceTimeout {get {return _InterfaceTimeout;} set {_InterfaceTimeout = value;}}
    /// <summary>Power save timeout of the receiver (CTRL_07), written on activation.</summary>
    public byte InactivityTimeout {get {return _InactivityTimeout;} set {_InactivityTimeout = value;}}
    public byte[] DefaultEncryptionKey {get {return _DefaultEncryptionKey;} set {_DefaultEncryptionKey = value;}}
    public SIRTState State {get {return _State;}}
    public SIRTCtrl02RadioMode Module1 {get {return _Module1;} set {_Module1 = value;}}
    public SIRTCtrl02RadioMode Module2 {get {return _Module2;} set {_Module2 = value;}}
    public SIRTFirmwareInfo FirmwareInfo {get {return _FirmwareInfo;}}
    /// <summary>True after the line to the receiver failed; Open clears it.</summary>
    public bool ReconnectNeeded {get {return _ReconnectNeeded;}}

    public static string DllVersion
    {
      get {return typeof(SIRT).Assembly.GetName().Version.ToString();}
    }

    #region driver functions
    public void Open()
    {
      lock (_Sync)
      {
        OnMethodCall("SIRT_Open", _COMPort, _Channel, _InterfaceTimeout);
        SIRTError err = SIRTError.NO_ERROR;
        byte p12 = SIRTP12.NoError;
        try
        {
          if (_State == SIRTState.Open || _State == SIRTState.Active)
            throw new SIRTException(SIRTError.ALREADY_OPEN);
          _Port = new SerialPort("COM" + _COMPort.ToString(), 115200, Parity.None, 8, StopBits.One);
          _Port.Open();
          _In.Clear();
          _RECStack.Clear();
          _State = SIRTState.Open;
          p12 = Command(new SIRTTelegramWriteToCtrl(SIRTCtrlAddress.CTRL00_MainOperating, (byte)_Channel).Data, out err)[1];
          if (err == SIRTError.NO_ERROR && p12 == SIRTP12.NoError)
          {
            GetVersion();
            SIRTTelegram fw = SendTransparent(new SIRTTelegramReadFromCtrl(2, SIRTCtrlAddress.FlashP14_FirmwareInfo));
            _FirmwareInfo = (SIRTFirmwareInfo)GetWord(fw.Data, SIRTTelegram.iPayload);
            _ReconnectNeeded = false;
          }
        }
        catch (SIRTException ex)
        {
          err = ex.ErrorCode;
        }
        catch (Exception)
        {
          err = SIRTError.SIRT_GETLASTERROR_BASE | SIRTError.ERROR_DEV_NOT_EXIST;
        }
        OnMethodReturn("SIRT_Open", err, p12);
        if (err != SIRTError.NO_ERROR || p12 != SIRTP12.NoError)
        {
          ClosePort();
          _State = SIRTState.OpenFailed;
          Check(err, p12);
        }
      }
    }

    public void Close()
    {
      lock (_Sync)
      {
        OnMethodCall("SIRT_Close");
        SIRTError err = _Port == null ? (SIRTError)SIRTError.NOT_OPEN : (SIRTError)SIRTError.NO_ERROR;
        ClosePort();
        _State = SIRTState.Closed;
        OnMethodReturn("SIRT_Close", err, SIRTP12.NoError);
      }
    }

    public SIRTResActivate Activate()
    {
      lock (_Sync)
      {
        OnMethodCall("SIRT_Activate_SIRT", (byte)_Module1, (byte)_Module2, _InterfaceTimeout);
        SIRTError err;
        SIRTResActivate res = new SIRTResActivate();
        res.P12_02 = Command(new SIRTTelegramWriteToCtrl(SIRTCtrlAddress.CTRL02_RadioModesModule1, (byte)_Module1, (byte)_Module2).Data, out err)[1];
        if (err == SIRTError.NO_ERROR)
          res.P12_07 = Command(new SIRTTelegramWriteToCtrl(SIRTCtrlAddress.CTRL07_PowerSaveTimeout, _InactivityTimeout).Data, out err)[1];
        OnMethodReturn("SIRT_Activate_SIRT", err, res);
        Check(err, (byte)(res.P12_02 | res.P12_07));
        _State = SIRTState.Active;
        return res;
      }
    }

    public void Deactivate()
    {
      lock (_Sync)
      {
        OnMethodCall("SIRT_Deactivate_SIRT");
        SIRTError err;
        byte p12 = Command(new SIRTTelegramWriteToCtrl(SIRTCtrlAddress.CTRL02_RadioModesModule1, (byte)SIRTCtrl02RadioMode.RadioOff, (byte)SIRTCtrl02RadioMode.RadioOff).Data, out err)[1];
        OnMethodReturn("SIRT_Deactivate_SIRT", err, p12);
        if (_State == SIRTState.Active)
          _State = SIRTState.Open;
        Check(err, p12);
      }
    }

    public SIRTVersion GetVersion()
    {
      lock (_Sync)
      {
        OnMethodCall("SIRT_Get_Version");
        SIRTError err;
        byte[] answer = Command(new SIRTTelegramReadFromCtrl(4, SIRTCtrlAddress.FlashP04_FirmwareVersion).Data, out err);
        SIRTVersion version = new SIRTVersion();
        version.P12 = answer[1];
        version.Version = new SIRTTelegram(answer).Payload;
        OnMethodReturn("SIRT_Get_Version", err, version);
        Check(err, version.P12);
        return version;
      }
    }

    /// <summary>
    /// Takes a telegram of the REC stack (the newest, or the oldest one), decrypted with aKey when given.
    /// Returns null when the stack is empty. ClearStack empties the stack.
    /// </summary>
    public SIRTTelegram GetRecord(SIRTGetRecRequest aRequest, byte[] aKey)
    {
      lock (_Sync)
      {
        OnMethodCall("SIRT_Get_REC", aRequest);
        SIRTError err = SIRTError.NO_ERROR;
        byte[] record = null;
        try
        {
          Receive();
        }
        catch (SIRTException ex)
        {
          err = ex.ErrorCode;
        }
        if (err == SIRTError.NO_ERROR)
        {
          if ((aRequest & SIRTGetRecRequest.ClearStack) != 0)
            _RECStack.Clear();
          else
          {
            int index = -1;
            for (int i = 0; i < _RECStack.Count; i++)
            {
              if ((aRequest & SIRTGetRecRequest.SEMIOnly) != 0 && !SIRTTelegram.IsSEMI(_RECStack[i]))
                continue;
              index = i;
              if ((aRequest & SIRTGetRecRequest.OldestEntry) != 0)
                break;
            }
            if (index < 0)
              err = SIRTError.TimeoutExpired;
            else
            {
              record = _RECStack[index];
              _RECStack.RemoveAt(index);
            }
          }
        }
        SIRTResREC res = new SIRTResREC();
        res.P12 = SIRTP12.NoError;
        res.ResponseBuffer = record != null ? record : new byte[SIRTTelegram.iPayload];
        OnMethodReturn("SIRT_Get_REC", err, res);
        if (err != SIRTError.NO_ERROR && err != SIRTError.TimeoutExpired)
          throw new SIRTException(err);
        if (record == null)
          return null;
        return SIRTTelegram.Create(res.P12, record, aKey);
      }
    }

    public void WritePAM(uint aAddress, SIRTP81_1 aParam1, SIRTP81_2 aParam2, AlrenoRFRemoteCommand aCommand, Authorization aAuthLevel, byte[] aKey)
    {
      WritePAM(aAddress, aParam1, aParam2, aCommand == null ? null : new AlrenoRFRemoteCommand[] {aCommand}, aAuthLevel, aKey);
    }

    /// <summary>
    /// Writes a PAM entry for the module aAddress (uint.MaxValue: every module) with the remote commands
    /// to send when it is heard.
    /// </summary>
    public void WritePAM(uint aAddress, SIRTP81_1 aParam1, SIRTP81_2 aParam2, AlrenoRFRemoteCommand[] aCommands, Authorization aAuthLevel, byte[] aKey)
    {
      lock (_Sync)
      {
        SIRTTelegramWriteToPAM telegram = new SIRTTelegramWriteToPAM(aParam1, aAddress, aCommands);
        telegram.Param2 = aParam2;
        SIRTWritePAMCmd cmd = new SIRTWritePAMCmd();
        cmd.CMD = telegram.Payload;
        cmd.Length = cmd.CMD == null ? 0 : cmd.CMD.Length;
        uint pin = (int)aAuthLevel < AuthorizationKey.Length ? AuthorizationKey[(int)aAuthLevel] : 0;
        OnMethodCall("SIRT_Write_PAM", aParam1, aParam2, aAddress, cmd, (byte)aAuthLevel, pin, aKey);
        SIRTError err;
        byte p12 = Command(telegram.Data, out err)[1];
        OnMethodReturn("SIRT_Write_PAM", err, p12);
        Check(err, p12);
      }
    }

    /// <summary>Reads the PAM register: the addresses of the pending PAM entries.</summary>
    public SIRTTelegramCommandResponse ReadPAMReg(uint aAddress, SIRTP82_1 aParam1, SIRTP82_2 aParam2)
    {
      lock (_Sync)
      {
        OnMethodCall("SIRT_Read_PAMreg", aParam1, aParam2, aAddress);
        byte[] request = new SIRTTelegram(SIRTCommand.ReadFromPAMRegister, aParam1, aParam2, aAddress).Data;
        byte[] data = new byte[request.Length + 2];
        Array.Copy(request, data, request.Length);
        Array.Copy(SIRTTelegram.CalculateCRC(request, 0, request.Length), 0, data, request.Length, 2);
        SIRTError err;
        SIRTResREC res = new SIRTResREC();
        res.ResponseBuffer = Command(data, out err);
        res.P12 = res.ResponseBuffer[1];
        OnMethodReturn("SIRT_Read_PAMreg", err, res);
        Check(err, res.P12);
        return new SIRTTelegramCommandResponse(res.P12, res.ResponseBuffer);
      }
    }

    /// <summary>Sends a telegram to the receiver as it is and returns its answer.</summary>
    public SIRTTelegram SendTransparent(SIRTTelegram aTelegram)
    {
      lock (_Sync)
      {
        byte[] data = aTelegram.Data;
        SIRTTransparentCmd cmd = new SIRTTransparentCmd();
        cmd.LengthCMD = data.Length + 1;
        cmd.CMD = new byte[cmd.LengthCMD];
        cmd.CMD[0] = (byte)_Channel;
        Array.Copy(data, 0, cmd.CMD, 1, data.Length);
        OnMethodCall("SIRT_SendTransparent", cmd);
        SIRTError err;
        cmd.ResponseBuffer = Command(data, out err);
        cmd.LengthACK = err == SIRTError.NO_ERROR ? cmd.ResponseBuffer.Length : 0;
        OnMethodReturn("SIRT_SendTransparent", err, cmd);
        Check(err, cmd.ResponseBuffer[1]);
        return SIRTTelegram.Create(cmd.ResponseBuffer);
      }
    }
    #endregion

    #region receiver line
    // sends a command telegram and waits for its answer (0x12); telegrams received meanwhile go to the REC stack
    private byte[] Command(byte[] aTelegram, out SIRTError aError)
    {
      byte[] failed = new byte[SIRTTelegram.iPayload];
      aError = SIRTError.NO_ERROR;
      if (_Port == null)
      {
        aError = SIRTError.NOT_OPEN;
        return failed;
      }
      try
      {
        Receive();
        _Port.Write(aTelegram, 0, aTelegram.Length);
      }
      catch (SIRTException ex)
      {
        aError = ex.ErrorCode;
        return failed;
      }
      catch (Exception)
      {
        _ReconnectNeeded = true;
        aError = SIRTError.WRITE_FAILED;
        return failed;
      }
      int end = Environment.TickCount + _InterfaceTimeout;
      while (true)
      {
        byte[] frame;
        try
        {
          frame = ReadFrame(end - Environment.TickCount);
        }
        catch (SIRTException ex)
        {
          aError = ex.ErrorCode;
          return failed;
        }
        if (frame == null)
        {
          _ReconnectNeeded = true;
          aError = SIRTError.TimeoutExpired;
          return failed;
        }
        if (frame[SIRTTelegram.iCommand] == SIRTCommand.CommandResponse)
          return frame;
        Stack(frame);
      }
    }

    // moves what the receiver has sent into the REC stack
    private void Receive()
    {
      while (_In.Count > 0 || _Port.BytesToRead > 0)
      {
        byte[] frame = ReadFrame(_InterfaceTimeout);
        if (frame == null)
        {
          _In.Clear();
          break;
        }
        if (frame[SIRTTelegram.iCommand] != SIRTCommand.CommandResponse)
          Stack(frame);
      }
    }

    private void Stack(byte[] aFrame)
    {
      if (_RECStack.Count >= coRECStackSize)
        _RECStack.RemoveAt(0);
      _RECStack.Add(aFrame);
    }

    // the next whole telegram from the line, null when none is complete within aTimeout [ms]
    private byte[] ReadFrame(int aTimeout)
    {
      int end = Environment.TickCount + aTimeout;
      byte[] buffer = new byte[256];
      while (true)
      {
        if (_In.Count > SIRTTelegram.iLength)
        {
          int length = _In[SIRTTelegram.iLength] + SIRTTelegram.iPayload;
          if (_In[0] == SIRTCommand.WriteToPAMRegister || _In[0] == SIRTCommand.ReadFromPAMRegister)
            length += 2;
          if (_In.Count >= length)
          {
            byte[] frame = _In.GetRange(0, length).ToArray();
            _In.RemoveRange(0, length);
            return frame;
          }
        }
        int left = end - Environment.TickCount;
        if (left <= 0)
          return null;
        int n;
        try
        {
          _Port.ReadTimeout = left;
          n = _Port.Read(buffer, 0, buffer.Length);
        }
        catch (TimeoutException)
        {
          return null;
        }
        catch (Exception)
        {
          _ReconnectNeeded = true;
          throw new SIRTException(SIRTError.READ_ERROR);
        }
        for (int i = 0; i < n; i++)
          _In.Add(buffer[i]);
      }
    }

    private void ClosePort()
    {
      if (_Port == null)
        return;
      try
      {
        _Port.Close();
      }
      catch (Exception)
      {
      }
      _Port.Dispose();
      _Port = null;
    }

    private static void Check(SIRTError aError, byte aP12)
    {
      if (aError != SIRTError.NO_ERROR)
        throw new SIRTException(aError);
      if (aP12 != SIRTP12.NoError)
        throw new SIRTException((SIRTP12)aP12);
    }
    #endregion

    #region static helpers
    private static void OnMethodCall(string aMethod, params object[] aArguments)
    {
      if (MethodCall != null)
        MethodCall(null, new SIRTMethodCallEventArgs(aMethod, aArguments));
    }

    private static void OnMethodReturn(string aMethod, SIRTError aErrorCode, object aResult)
    {
      if (MethodReturn != null)
        MethodReturn(null, new SIRTMethodReturnEventArgs(aMethod, aErrorCode, aResult));
    }

    /// <summary>
    /// Decrypts a telegram from the air in place: the inverse of SIRTTelegram.Encrypt over the payload from
    /// the module address on (SIRTTelegramFromAir.iAddress: 4 plain bytes, then the encrypted rest ending in
    /// its CRC). CRC_FAILURE when the CRC of the decrypted bytes does not match.
    /// </summary>
    public static SIRTError Decrypt(byte[] aData, byte[] aKey)
    {
      OnMethodCall("SIRT_Decrypt", aData, aKey);
      SIRTError err = SIRTError.NO_ERROR;
      int i0 = SIRTTelegramFromAir.iAddress;
      int i1 = SIRTTelegram.iPayload + aData[SIRTTelegram.iLength];
      if (aKey == null || aKey.Length < 16 || i1 > aData.Length || i1 - i0 < 7)
        err = SIRTError.SIRT_ERROR_FORMAT;
      else
      {
        int aRIC = 0;
        byte aRKC = 0xff;
        for (int i = 0; i < 4; i++)
          aRIC = (aRIC << 8) + aData[i0++];
        for (; i0 < i1; i0++)
        {
          aRKC += (byte)((((aRIC >> ((aRKC & 0x3) << 3)) & 255) >> (aRKC >> 6 & 1)));
          if ((aRKC & 0x80) != 0)
            aData[i0] = (byte)(~aData[i0]);
          aData[i0] ^= aKey[(aRKC >> 2) & 0x0F];
          aRIC = (aRIC << 8) + aData[i0];
        }
        byte[] crc = SIRTTelegram.CalculateCRC(aData, SIRTTelegramFromAir.iAddress + 1, i1 - SIRTTelegramFromAir.iAddress - 3);
        if (aData[i1 - 2] != crc[0] || aData[i1 - 1] != crc[1])
          err = SIRTError.CRC_FAILURE;
      }
      OnMethodReturn("SIRT_Decrypt", err, null);
      return err;
    }

    /// <summary>16 bit value, most significant byte first.</summary>
    public static ushort GetWord(byte[] aData, int aOffset)
    {
      return (ushort)((aData[aOffset] << 8) | aData[aOffset + 1]);
    }

    /// <summary>32 bit value, most significant byte first.</summary>
    public static uint GetDWord(byte[] aData, int aOffset)
    {
      return ((uint)aData[aOffset] << 24) | ((uint)aData[aOffset + 1] << 16) | ((uint)aData[aOffset + 2] << 8) | aData[aOffset + 3];
    }

    /// <summary>32 bit value, least significant byte first.</summary>
    public static uint GetDWordLSBF(byte[] aData, int aOffset)
    {
      return ((uint)aData[aOffset + 3] << 24) | ((uint)aData[aOffset + 2] << 16) | ((uint)aData[aOffset + 1] << 8) | aData[aOffset];
    }

    /// <summary>Date of 4 BCD bytes: day, month, year (low byte first, as the hardware and firmware dates).</summary>
    public static DateTime GetDate(byte[] aData, int aOffset)
    {
      return new DateTime(Bcd(aData[aOffset + 3]) * 100 + Bcd(aData[aOffset + 2]), Bcd(aData[aOffset + 1]), Bcd(aData[aOffset]));
    }

    public static string GetString(byte[] aData, int aOffset, int aSize)
    {
      return SIRTTelegram.GetString(aData, aOffset, aSize);
    }

    private static int Bcd(byte aValue)
    {
      return (aValue >> 4) * 10 + (aValue & 0x0F);
    }
    #endregion
  }
}
