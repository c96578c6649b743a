using System;
using System.Resources;
using System.Text;
using SelmeVia.Communication;

namespace SelmeVia.Protocols.Ramar
{
  /// <summary>
  /// Class that implements the communication protocol with the Mechelec/Ramar Hand Track hand-held reading device.
  /// </summary>
  public class ProtocolRamar : Protocol
  {
    #region Class constants

    /// <summary>
    /// Byte value of the CR character.
    /// </summary>
    protected const byte bCR = 13;
    /// <summary>
    /// String of the terminator character sequence.
    /// </summary>
    protected const string sTerminator = "\r\n>";
    /// <summary>
    /// ByteBuffer object of the terminator character sequence.
    /// </summary>
    protected static ByteBuffer bTerminator = new ByteBuffer(sTerminator);

    #endregion

    private static ResourceManager rm = new ResourceManagerEx("SelmeVia.Protocols.Ramar.ProtocolRamar");
    private static string rsHandTrackNotPresent { get { return rm.GetString("rsHandTrackNotPresent"); } }
    private static string rsSyntaxError { get { return rm.GetString("rsSyntaxError"); } }
    private static string rsRAMError { get { return rm.GetString("rsRAMError"); } }
    private static string rsBufferOverflow { get { return rm.GetString("rsBufferOverflow"); } }
    private static string rsUnspportedCommand { get { return rm.GetString("rsUnspportedCommand"); } }
    private static string rsHardwareError { get { return rm.GetString("rsHardwareError"); } }

    /// <summary>
    /// Error code returned during the last communication.
    /// </summary>
    protected RamarError _ErrorCode;
    /// <summary>
    /// Error message from the Ramar device returned during the last communication.
    /// </summary>
    protected string _ErrorMessage;

    /// <summary>
    /// The raw, unparsed data received from the Ramar device during last communication.
    /// </summary>
    protected byte[] _RawData;
    /// <summary>
    /// An ASCII-encoded string version of the raw data received from the Ramar device during last communication.
    /// The string version of data does not contain terminating characters.
    /// </summary>
    protected string _DataAsString;

    /// <summary>
    /// The method to receive notification when data is sent to the Ramar device.
    /// </summary>
    public RamarDataCarryHandler DataSent;
    /// <summary>
    /// The method to receive notification when data is received from the Ramar device.
    /// </summary>
    public RamarDataCarryHandler DataReceived;

    /// <summary>
    /// Gets the error code returned during last communication, or RamarError.None if no error.
    /// </summary>
    public RamarError ErrorCode { get { return _ErrorCode; } }
    /// <summary>
    /// Gets the error message received from the Ramar device during last communication, or null if there was no error.
    /// </summary>
    public string ErrorMessage { get { return _ErrorMessage; } }
    /// <summary>
    /// Gets the unparsed data received from last communication.
    /// </summary>
    public byte[] RawData { get { return _RawData; } }
    /// <summary>
    /// Gets a string version of the unparsed data received from last communication.
    /// </summary>
    public string DataAsString { get { return _DataAsString; } }
    /// <summary>
    /// Gets a read-only collection of the returned data values interpreted as RamarReadoutValue object instances.
    /// </summary>
    public RamarReadoutValueCollection Values { get { return new RamarReadoutValueCollection(_DataAsString); } }

    /// <summary>
    /// Creates a new instance of the ProtocolRamar class.
    /// </summary>
    public ProtocolRamar()
    {
      WaitForData = new WaitingTerminateProc(WaitingForData);
    }

    /// <summary>
    /// Creates and initializes a new instance of the SerialCommunicator class using settings appropriate for this protocol.
    /// </summary>
    /// <param name="aPortNumber">Port that the serial communicator will use.</param>
    /// <returns>Initialized serial communicatior.</returns>
    public static SerialCommunicator MakeTypicalRS232communicator(int aPortNumber)
    {
      SerialCommunicator vComm = new SerialCommunicator();
      SetTypicalRS232communicator(vComm, aPortNumber);
      return vComm;
    }

    /// <summary>
    /// Initializes the serial communicator to settings appropriate for this protocol.
    /// </summary>
    /// <param name="aCommunicator">Communicator object, which will be initialized.</param>
    /// <param name="aPortNumber">Port that the serial communicator will use.</param>
    public static void SetTypicalRS232communicator(SerialCommunicator aCommunicator, int aPortNumber)
    {
      aCommunicator.DeviceName = "Ramar";
      aCommunicator.ReplyDelay = 1500;
      aCommunicator.TimeoutScale = 3;
      aCommunicator.ByteDisplayMode = Communicator.ByteDisplayModes.Lines;

      aCommunicator.ConnectionParams[SerialCommunicator.SerialParamNames[0]] = aPortNumber.ToString();
      aCommunicator.ConnectionParams[SerialCommunicator.SerialParamNames[1]] = "19200";
      aCommunicator.ConnectionParams[SerialCommunicator.SerialParamNames[3]] = "8";
      aCommunicator.ConnectionParams[SerialCommunicator.SerialParamNames[4]] = "1";
      aCommunicator.ConnectionParams[SerialCommunicator.SerialParamNames[2]] = "N";
      aCommunicator.ConnectionParams[SerialCommunicator.SerialParamNames[5]] = "True";
      aCommunicator.ConnectionParams[SerialCommunicator.SerialParamNames[6]] = "False";
      aCommunicator.ConnectionParams[SerialCommunicator.SerialParamNames[7]] = "800";

      aCommunicator.Timeout = 60000;
      aCommunicator.CheckDataReceive = true;
      aCommunicator.ClearEcho = false;
      aCommunicator.BaudRateAfterSend = 0;
    }

    /// <summary>
    /// Opens the specified port.
    /// </summary>
    public void Open()
    {
      if (!com.Connected && com is SerialCommunicator)
      {
        SerialCommunicator asCom = (SerialCommunicator)com;
        asCom.Connect();
      }
    }

    /// <summary>
    /// Sends a checking command to determine if a Hand Track is present on the specified port.  This commands blocks until the
    /// Hand Track responds, or a time-out occurs.
    /// </summary>
    /// <returns>True, if the Hand Track has been detected; false otherwise.</returns>
    public bool CheckHandtrackPresence()
    {
      // send simple CR (newline) character
      InitRequest();
      ByteBuffer vReplyBuffer;
      try
      {
        Open();
        vReplyBuffer = new ByteBuffer(new byte[1] { bCR });
        DoDataSent(vReplyBuffer);
        com.WaitForChar(vReplyBuffer, '>');  // wait until Hand Track responds...
        DoDataReceived(vReplyBuffer);
      }
      catch (ComException vEx)
      {
        if (!vEx.TimedOut)
          throw;
        SetError(RamarError.HandTrackNotPresent, rsHandTrackNotPresent);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Sends a command that sets the active customer number.  This command blocks until the
    /// Hand Track responds, or a time-out occurs.
    /// </summary>
    /// <param name="aCustomerNumber">The customer number.</param>
    /// <returns>True if the command was successful; false otherwise.</returns>
    public bool SetCustomerNumber(byte aCustomerNumber)
    {
      return SendCommand("C " + aCustomerNumber.ToString("000"));
    }

    /// <summary>
    /// Sends a command to begin polling transponders.  This command blocks until the
    /// Hand Track responds, or a time-out occurs.
    /// </summary>
    /// <param name="aTransponderID">A valid transponder ID, or '00000000' to indicate polling all transponder IDs.</param>
    /// <returns>True if the command was successful; false otherwise.</returns>
    public bool ReadTransponder(int aTransponderID)
    {
      return SendCommand("RN " + aTransponderID.ToString("00000000"));
    }

    /// <summary>
    /// Sends a raw command to the Hand Track device.  This command blocks until the
    /// Hand Track responds, or a time-out occurs.
    /// </summary>
    /// <param name="aCommand">Complete command to send to the device (not including the terminating newline).</param>
    /// <returns>True if the command was successful; false otherwise.</returns>
    public bool SendCommand(string aCommand)
    {
      InitRequest();

      ByteBuffer vCommandBuffer = new ByteBuffer(aCommand + (char)bCR);
      DoDataSent(vCommandBuffer);
      Com.WaitFor(vCommandBuffer, WaitForData);
      DoDataReceived(vCommandBuffer);

      // parse error results
      _RawData = (byte[])vCommandBuffer;
      _DataAsString = Encoding.ASCII.GetString(_RawData, 0, _RawData.Length);


      // special: remove command echo if present
      if (_DataAsString.StartsWith(aCommand + (char)bCR + (char)10))  // 10=linefeed
        _DataAsString = _DataAsString.Substring(aCommand.Length + 2);

      if (_DataAsString.IndexOf("!\r\n") != -1)
        SetError(RamarError.SyntaxError, rsSyntaxError);
      else if (_DataAsString.IndexOf("E6\r\n") != -1)
        SetError(RamarError.RAMError, rsRAMError);
      else if (_DataAsString.IndexOf("E7\r\n") != -1)
        SetError(RamarError.BufferOverflow, rsBufferOverflow);
      else if (_DataAsString.IndexOf("E8\r\n") != -1)
        SetError(RamarError.UnspportedCommand, rsUnspportedCommand);
      else if (_DataAsString.IndexOf("E9\r\n") != -1)
        SetError(RamarError.HardwareError, rsHardwareError);
      if (_DataAsString.EndsWith(sTerminator))
        _DataAsString = _DataAsString.Substring(0, _DataAsString.Length - sTerminator.Length);
      return _ErrorCode == RamarError.None;
    }

    private void InitRequest()
    {
      _ErrorCode = RamarError.None;
      _ErrorMessage = null;
      _RawData = null;
      _DataAsString = null;
    }

    private bool _ReadingData;

    private WaitingTerminateProc WaitForData;

    private bool WaitingForData(ByteBuffer data)
    {
      if (_ReadingData)
        _ReadingData = true;
      DoDataReceived(data);
      int vPos = data.IndexOf(bTerminator);
      return vPos >= 0;
    }

    private int _PrevDataLen;

    /// <summary>
    /// Notifies the programmer that data has been sent to the device.
    /// </summary>
    /// <param name="aData">A ByteBuffer object containing the sent data.</param>
    protected void DoDataSent(ByteBuffer aData)
    {
      _PrevDataLen = 0;
      if (DataSent != null)
        DataSent(this, (byte[])aData);
    }
    /// <summary>
    /// Notifies the programmer that data has been received from the device.
    /// </summary>
    /// <param name="aData">A ByteBuffer object containing all of the data received in this batch.</param>
    protected virtual void DoDataReceived(ByteBuffer aData)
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

    private void SetError(RamarError aErrorCode, string aErrorMessage)
    {
      _ErrorCode = aErrorCode;
      _ErrorMessage = aErrorMessage;
    }
  }

  /// <summary>
  /// Class that contains the values read from the sensor by the Hand Track device.
  /// </summary>
  public class RamarReadoutValue
  {
    /// <summary>
    /// Flags mask that indicates the radio minibus communication failed.
    /// </summary>
    public const byte MinibusCommunicationFailed = 128;

    private string _TransponderID;
    private byte _Flags;
    private int _Value;
    private string _Data;

    /// <summary>
    /// Gets the key property transponder ID as extracted from the wireless device.
    /// </summary>
    public string TransponderID { get { return _TransponderID; } }
    /// <summary>
    /// Gets the key property transponder ID converted to an Integer type number.
    /// </summary>
    public int TransponderIDAsInt { get { return int.Parse(_TransponderID); } }
    /// <summary>
    /// Gets the flags or 'bits' mask indicating general status information about the reading.
    /// </summary>
    public byte Flags { get { return _Flags; } }
    /// <summary>
    /// Gets the key property read value.  Note: the physical unit is determined by the user depending on the wireless remote.
    /// </summary>
    public int Value { get { return _Value; } }
    /// <summary>
    /// Gets the unparsed data received from the remote device.  This value is interpreted by the simpled overloaded constructor.
    /// </summary>
    public string Data { get { return _Data; } }

    /// <summary>
    /// Creates a new instance of the RamarReadoutValue class using a substring of the overloaded data as received from the
    /// Hand Track device.
    /// </summary>
    /// <param name="aSource">String passed by the RamarReadoutValueCollection object.</param>
    /// <param name="aOffset">An index in the Data property where a transmission byte (a counter output pulse) starts.</param>
    public RamarReadoutValue(string aSource, int aOffset) : this (aSource.Substring(aOffset, 22)) { }
    /// <summary>
    /// Creates a new instance of the RamarReadoutValue class using raw data as received from the Hand Track device.
    /// </summary>
    /// <param name="aSource">A 22-character string with an internal format identical to that documented in the Ramar Hand Track 
    /// manual.</param>
    public RamarReadoutValue(string aSource)
    {
      _TransponderID = aSource.Substring(1, 8);
      _Flags = byte.Parse(aSource.Substring(10, 3));
      _Value = int.Parse(aSource.Substring(14, 8));
      _Data = aSource;
    }
  }

  /// <summary>
  /// Class that is a collection of read-only Ramar readout values.
  /// </summary>
  public class RamarReadoutValueCollection : System.Collections.ArrayList
  {
    /// <summary>
    /// Gets the transmission frame at the specified index.
    /// </summary>
    /// <param name="aIndex">The zero-based index of the transmission you wish to obtain.</param>
    public new RamarReadoutValue this[int aIndex] { get { return (RamarReadoutValue)base[aIndex]; } }
    /// <summary>
    /// Gets the transmission frame for the specified transponder ID.  Returns null if not found.
    /// </summary>
    /// <param name="aTransponderID">The ID of the transponder you wish to obtain.</param>
    public RamarReadoutValue this[string aTransponderID] 
    {
      get 
      {
        int vID = int.Parse(aTransponderID);
        foreach (RamarReadoutValue vVal in this)
          if (vVal.TransponderIDAsInt == vID)
            return vVal;
        return null;
      }
    }

    /// <summary>
    /// Creates a new instance of the RamarReadoutValueCollection class, filling it with the values parsed from raw data.
    /// </summary>
    /// <param name="aSource">Unparsed data received from the Hand Track device.</param>
    internal RamarReadoutValueCollection(string aSource)
    {
      if (aSource != null)
        for (int i = 0; i < aSource.Length && aSource[i] == '#'; i += 25)
          this.Add(new RamarReadoutValue(aSource, i));
    }

  }
}
