using System;
using System.Resources;
using System.Text;
using SelmeVia;
using SelmeVia.Communication;

namespace SelmeVia.Protocols.Flag
{
  public delegate void FlagDataCarryHandler(ProtocolFlag aProtocol, byte[] aData);

  /// <summary>
  /// Flag protocol (optical interface, IEC 62056-21): sign-on request, identification message,
  /// option select and the data block with its block check character (BCC). The sign-on is sent at
  /// 300 Bd; the communicator switches to the operating baud rate once the option select is sent.
  /// </summary>
  public class ProtocolFlag : Protocol
  {
    #region Class constants

    protected const byte bSOH = 0x01;
    protected const byte bSTX = 0x02;
    protected const byte bETX = 0x03;
    protected const byte bACK = 0x06;
    /// <summary>
    /// Wake-up of battery powered meters: NUL characters for 2.2 s at 300 Bd (7E1, 10 bits a
    /// character), then a pause in ms before the sign-on.
    /// </summary>
    protected const int WakeUpLength = 66;
    protected const int WakeUpPause = 1500;

    #endregion

    private static ResourceManager rm = new ResourceManagerEx("SelmeVia.Protocols.Flag.ProtocolFlag");
    internal static string rsWrongDataFormat { get { return rm.GetString("rsWrongDataFormat"); } }
    internal static string rsDataParsingFailed { get { return rm.GetString("rsDataParsingFailed"); } }
    private static string rsInvalidBCC { get { return rm.GetString("rsInvalidBCC"); } }

    /// <summary>
    /// Error code of the last communication.
    /// </summary>
    protected FlagError _ErrorCode;
    /// <summary>
    /// Error message of the last communication, or null.
    /// </summary>
    protected string _ErrorMessage;
    /// <summary>
    /// The block check character of the data block is not checked.
    /// </summary>
    protected bool _IgnoreBCC;
    /// <summary>
    /// Identification message of the meter (from '/' to CR LF).
    /// </summary>
    protected byte[] _RawIdent;
    /// <summary>
    /// Data block of the meter (from STX to ETX and the BCC).
    /// </summary>
    protected byte[] _RawData;

    private FlagIdent _Ident;
    private FlagCounterCollection _Counters;
    private int _PrevDataLen;

    /// <summary>
    /// The method to receive notification when data is sent to the meter.
    /// </summary>
    public FlagDataCarryHandler DataSent;
    /// <summary>
    /// The method to receive notification when data is received from the meter.
    /// </summary>
    public FlagDataCarryHandler DataReceived;

    public FlagError ErrorCode { get { return _ErrorCode; } }
    public string ErrorMessage { get { return _ErrorMessage; } }
    public FlagIdent Ident { get { return _Ident; } }
    public byte[] RawIdent { get { return _RawIdent; } }
    public byte[] RawData { get { return _RawData; } }
    public FlagCounterCollection Counters { get { return _Counters; } }

    /// <summary>
    /// Initializes the serial communicator to settings appropriate for this protocol (sign-on at
    /// 300 Bd, 7E1, the optical head powered by DTR).
    /// </summary>
    public static void SetTypicalRS232communicator(SerialCommunicator aCommunicator, int aPortNumber)
    {
      aCommunicator.DeviceName = "Flag";
      aCommunicator.ByteDisplayMode = Communicator.ByteDisplayModes.Lines;

      aCommunicator.ConnectionParams[SerialCommunicator.SerialParamNames[0]] = aPortNumber.ToString();
      aCommunicator.ConnectionParams[SerialCommunicator.SerialParamNames[1]] = OperBaudRate.bd300.ToString();
      aCommunicator.ConnectionParams[SerialCommunicator.SerialParamNames[3]] = "7";
      aCommunicator.ConnectionParams[SerialCommunicator.SerialParamNames[4]] = "1";
      aCommunicator.ConnectionParams[SerialCommunicator.SerialParamNames[2]] = "E";
      aCommunicator.ConnectionParams[SerialCommunicator.SerialParamNames[5]] = "True";
      aCommunicator.ConnectionParams[SerialCommunicator.SerialParamNames[6]] = "False";
      aCommunicator.ConnectionParams[SerialCommunicator.SerialParamNames[7]] = "0";

      // a long data block at 300 Bd takes minutes; a silent line ends it after NextReceiveTimeout
      aCommunicator.Timeout = 600000;
      aCommunicator.StartReceiveTimeout = 3000;
      aCommunicator.NextReceiveTimeout = 1500;
      aCommunicator.CheckDataReceive = true;
      aCommunicator.BaudRateAfterSend = 0;
    }

    /// <summary>
    /// Wakes up a battery powered meter before the sign-on.
    /// </summary>
    public void WakeUp()
    {
      Open();
      ChangeBaudRate(OperBaudRate.bd300);
      ByteBuffer vData = new ByteBuffer(WakeUpLength);
      DoDataSent(vData);
      Com.Send(vData);
      Com.Wait(WakeUpLength * 10000 / OperBaudRate.bd300 + WakeUpPause);
    }

    /// <summary>
    /// Reads the meter: sign-on, identification, option select for the data readout and the data
    /// block.
    /// </summary>
    /// <param name="aAddress">Device address of the meter (empty: the meter on the head).</param>
    /// <param name="aOperBaudRate">Baud rate of the data block, byMeterReply for the one the
    /// meter offers in its identification.</param>
    /// <returns>True if the data block was read and its BCC is right.</returns>
    public bool ReadMeter(string aAddress, OperBaudRate aOperBaudRate)
    {
      InitRequest();
      ByteBuffer vData = SignOn(aAddress);
      if ((char)_Ident.FlagMode == FlagMode.C)
      {
        if (aOperBaudRate == OperBaudRate.byMeterReply)
          aOperBaudRate = _Ident.OperBaudRate;
        vData = SelectOption('0', aOperBaudRate);
      }
      else
      {
        // modes A and B: the data block follows the identification (B at the meter's baud rate)
        ChangeBaudRate(_Ident.OperBaudRate);
        if (!WaitingForBlock(vData))
          Com.WaitForWithoutSend(vData, new WaitingTerminateProc(WaitingForBlock));
      }
      return ProcessBlock(vData);
    }

    /// <summary>
    /// Reads a meter by a command of its programming mode: sign-on, identification, option select
    /// for the programming mode (the meter answers with its operand message), the command
    /// SOH C D ETX BCC answered by the data block, and the break command.
    /// </summary>
    /// <param name="aCommand">Command identifier and type, e.g. "L1".</param>
    /// <param name="aOperBaudRate">Baud rate of the programming mode.</param>
    /// <returns>True if the data block was read and its BCC is right.</returns>
    public bool SendCommandSiemens(string aCommand, OperBaudRate aOperBaudRate)
    {
      InitRequest();
      SignOn("");
      SelectOption('1', aOperBaudRate);
      ByteBuffer vData = CommandMessage(aCommand);
      DoDataSent(vData);
      Com.WaitFor(vData, new WaitingTerminateProc(WaitingForBlock));
      bool vResult = ProcessBlock(vData);
      vData = CommandMessage("B0");
      DoDataSent(vData);
      Com.Send(vData);
      return vResult;
    }

    /// <summary>
    /// Data as text: printable characters, CR and LF; other control characters as their hex
    /// code in angle brackets, or left out.
    /// </summary>
    public static string DataToString(byte[] aData, bool aShowControlChars)
    {
      StringBuilder vText = new StringBuilder();
      if (aData != null)
        foreach (byte b in aData)
        {
          if (b >= 32 || b == 13 || b == 10)
            vText.Append((char)b);
          else if (aShowControlChars)
            vText.Append("<" + b.ToString("X2") + ">");
        }
      return vText.ToString();
    }

    private void InitRequest()
    {
      _ErrorCode = FlagError.None;
      _ErrorMessage = null;
      _RawIdent = null;
      _RawData = null;
      _Ident = null;
      _Counters = null;
    }

    private void Open()
    {
      if (!Com.Connected && com is SerialCommunicator)
        com.Connect();
    }

    private void ChangeBaudRate(int aBaudRate)
    {
      if (com is SerialCommunicator)
        ((SerialCommunicator)com).ChangeBaudrate((short)aBaudRate);
    }

    /// <summary>
    /// Sends the sign-on request /?address!CR LF at 300 Bd and reads the identification message.
    /// </summary>
    /// <returns>What the meter sent after the identification.</returns>
    private ByteBuffer SignOn(string aAddress)
    {
      Open();
      ChangeBaudRate(OperBaudRate.bd300);
      ByteBuffer vData = new ByteBuffer("/?" + aAddress + "!\r\n");
      DoDataSent(vData);
      Com.WaitFor(vData, new WaitingTerminateProc(WaitingForIdent));
      int vStart = vData.IndexOf((byte)'/');
      int vEnd = vData.IndexOf(new ByteBuffer("\r\n"), vStart) + 2;
      _RawIdent = vData.GetRange(vStart, vEnd - vStart);
      _Ident = new FlagIdent(Encoding.ASCII.GetString(_RawIdent));
      vData.RemoveRange(0, vEnd);
      return vData;
    }

    /// <summary>
    /// Sends the option select ACK 0 Z Y CR LF (Z the baud rate, Y the mode) at 300 Bd, switches
    /// to the baud rate once it is sent and reads the meter's answer (up to ETX and the BCC).
    /// </summary>
    private ByteBuffer SelectOption(char aMode, OperBaudRate aOperBaudRate)
    {
      ByteBuffer vData = new ByteBuffer(new byte[] { bACK });
      vData.Add("0" + aOperBaudRate.AsChar + aMode + "\r\n");
      SerialCommunicator vSerial = com as SerialCommunicator;
      if (vSerial != null)
        vSerial.BaudRateAfterSend = aOperBaudRate;
      try
      {
        DoDataSent(vData);
        Com.WaitFor(vData, new WaitingTerminateProc(WaitingForBlock));
      }
      finally
      {
        if (vSerial != null)
          vSerial.BaudRateAfterSend = 0;
      }
      ChangeBaudRate(aOperBaudRate);
      return vData;
    }

    // SOH command ETX BCC
    private static ByteBuffer CommandMessage(string aCommand)
    {
      ByteBuffer vData = new ByteBuffer(new byte[] { bSOH });
      vData.Add(aCommand);
      vData.Add(bETX);
      vData.Add(CalculateBCC(vData, 1, vData.Count - 1));
      return vData;
    }

    /// <summary>
    /// XOR of the bytes from aStart to aEnd (both included).
    /// </summary>
    private static byte CalculateBCC(ByteBuffer aData, int aStart, int aEnd)
    {
      byte vBCC = 0;
      for (int i = aStart; i <= aEnd; i++)
        vBCC ^= aData[i];
      return vBCC;
    }

    /// <summary>
    /// Checks the data block STX ... ETX BCC and parses its data sets REG(value*unit).
    /// </summary>
    private bool ProcessBlock(ByteBuffer aData)
    {
      int vStart = aData.IndexOf(bSTX);
      int vEnd = aData.IndexOf(bETX);
      if (vStart < 0 || vEnd < vStart || vEnd + 1 >= aData.Count)
      {
        SetError(FlagError.WrongDataFormat, rsWrongDataFormat);
        return false;
      }
      _RawData = aData.GetRange(vStart, vEnd + 2 - vStart);
      if (!_IgnoreBCC && CalculateBCC(aData, vStart + 1, vEnd) != aData[vEnd + 1])
      {
        SetError(FlagError.InvalidBCC, rsInvalidBCC);
        return false;
      }
      string[] vSets = Encoding.ASCII.GetString(_RawData, 1, vEnd - vStart - 1).Split(')');
      FlagCounter[] vCounters = new FlagCounter[vSets.Length];
      int vCount = 0;
      foreach (string vSet in vSets)
      {
        string s = vSet.Trim('\r', '\n');
        if (s.Length > 0 && s != "!")
          vCounters[vCount++] = new FlagCounter(s);
      }
      _Counters = new FlagCounterCollection(vCounters, vCount);
      return true;
    }

    private bool WaitingForIdent(ByteBuffer aData)
    {
      DoDataReceived(aData, false);
      int vStart = aData.IndexOf((byte)'/');
      return vStart >= 0 && aData.IndexOf(new ByteBuffer("\r\n"), vStart) >= 0;
    }

    private bool WaitingForBlock(ByteBuffer aData)
    {
      DoDataReceived(aData, true);
      int vEnd = aData.IndexOf(bETX);
      return vEnd >= 0 && vEnd + 1 < aData.Count;
    }

    /// <summary>
    /// Notifies the programmer that data has been sent to the meter.
    /// </summary>
    protected void DoDataSent(ByteBuffer aData)
    {
      _PrevDataLen = 0;
      if (DataSent != null)
        DataSent(this, (byte[])aData);
    }

    /// <summary>
    /// Notifies the programmer that data has been received from the meter.
    /// </summary>
    /// <param name="aData">All of the data received in this batch.</param>
    /// <param name="aReadingData">The data block is received (not the identification).</param>
    protected virtual void DoDataReceived(ByteBuffer aData, bool aReadingData)
    {
      if (DataReceived != null)
      {
        int vCnt = aData.Count - _PrevDataLen;
        if (vCnt > 0)
        {
          int vStart = _PrevDataLen;
          _PrevDataLen = aData.Count;
          DataReceived(this, (byte[])aData.GetRange(vStart, vCnt));
        }
      }
    }

    private void SetError(FlagError aErrorCode, string aErrorMessage)
    {
      _ErrorCode = aErrorCode;
      _ErrorMessage = aErrorMessage;
    }
  }
}
