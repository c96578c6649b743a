using System;
using System.Text;
using System.Resources;
using System.Collections.Specialized;
using System.IO.Compression;

using System.Threading;
using System.Runtime.Remoting.Messaging;
using DebugIt;
using System.Windows.Forms;
using SelmeVia.Protocols.MBus;

namespace SelmeVia.Communication
{
  //////////////////////////////////////////////////////////////////
  /// <summary>
  /// Callback function for tests termination
  /// </summary>
  /// <returns></returns>
  public delegate bool TestTerminateProc();


  //////////////////////////////////////////////////////////////////
  /// <summary>
  /// Callback function for waiting procedures termination
  /// </summary>
  /// <param name="aData"></param>
  /// <returns></returns>
  public delegate bool WaitingTerminateProc(ByteBuffer aData);


  //////////////////////////////////////////////////////////////////
  /// <summary>
  /// Callback function for showing protocol progress
  /// </summary>
  /// <param name="aMessage">The showed message</param>
  public delegate void ShowStrProc(string aMessage);



  //////////////////////////////////////////////////////////////////
  /// <summary>
  /// Class ancestor for transport layer implementation.
  /// </summary>
  public   abstract class Communicator
  {
    #region public types

    /// <summary>
    /// Specifies how sent and received bytes are shown by the ShowBytes method.
    /// </summary>
    public enum ByteDisplayModes
    {
      /// <summary>The sent and received bytes are not shown.</summary>
      None,
      /// <summary>Bytes are in hexadecimal format.</summary>
      Hex,
      /// <summary>Bytes are in decimal format.</summary>
      Dec,
      /// <summary>Characters are shown.</summary>
      Chars,
      /// <summary>Lines specified by the InputLineSeparator and OutputLineSeparator properties are shown.</summary>
      Lines
    }




    /// <summary>
    /// Kinds of byte flow
    /// </summary>
    protected enum ByteFlowDirection
    {
      Input,
      Output
    }

    #endregion

    #region public constants

    /// <summary>Specifies the default ByteDisplayMode for newly created instances of the Communicator class.</summary>
    public const ByteDisplayModes DefaultByteDisplayMode = ByteDisplayModes.Hex;

    #endregion
    #region private and protected constants

    private const int defaultTimeout = 10000;
    private const int displayBytesLength = 16;
    protected const int defaultDisplayCycleCount = 0;

    #endregion

    #region public fields

    /// <summary>Stores all parameters used when connecting to the serial port.  This field is necessary for a child classe that implements a serial a port. This field is considered published.</summary>
    public System.Collections.Specialized.NameValueCollection ConnectionParams;

    /// <summary>Specifies after how many waiting cycles without new data the received bytes are shown.</summary>
    /// <remarks>If a value of this field is 0, the received bytes are shown only when the waiting ends.</remarks>
    public int DisplayCycleCount = defaultDisplayCycleCount;
    /// <summary>
    /// Specify whether data is needed from protocol during waitingloop.
    /// </summary>
    public bool CheckDataReceive;

    public bool IgnoreNoResponse;

    /// <summary>
    /// Specifies a pause length in miliseconds during waiting for operations. It is used by the WaitingLoop method.
    /// </summary>
    public int SleepTime = 100;

    /// <summary>Specifies whether a waiting period for sending data by the Send or SendStr method is stopped by calling the TestTerminate method.</summary>
    /// <remarks>Some long operations can check whether they should continue by calling the TestTerminate method. Therefore, an application can cancel long running blocks and release a communication line. For implementation of TestTerminate, use a TestTerminateProc callback function.</remarks>
    public bool NoTerminateTest;

    /// <summary>Specifies a name of the device that is connected to a line.</summary>
    /// <remarks> This parameter is there for convenience and for possible future use.</remarks>
    public string DeviceName = "";

    /// <summary>Specifies a time length in miliseconds between sending and receiving data.</summary>
    /// <remarks>A transport layer does not include this gap into time-outs and can produce a 'time-out' error message if the device reaction time is to long. This parameter overcomes the possible problem.</remarks>
    public int ReplyDelay = 300;
    /// <summary>Specifies a time coefficient for automatic setting of waiting times.</summary>
    public double TimeoutScale = 1;

    /// <summary>Specifies a time length in miliseconds to wait for a reply when data are sent.</summary>
    public int Timeout = defaultTimeout;

    /// <summary>Specifies a time length in miliseconds to wait for receiving a first char of a reply. Property 'CheckDataRecive' must sel as true to start this function. If this property is 0, no limit is used.</summary>
    public int StartReceiveTimeout = 3000;

    /// <summary>Specifies a time length in miliseconds to wait for receiving a next char of a reply. Property 'CheckDataRecive' must sel as true to start this function. If this property is 0, no limit is used.</summary>
    public int NextReceiveTimeout = 3000;





    ///<summary>Specifies whether timeout checking is provided.</summary>
    public bool CheckTimeout = true;

    /// <summary> Specifies the method by which bytes are shown.</summary>
    /// <remarks>The byte display is printed into a log file (a communication protocol \ raw log). The printed bytes can greatly simplify support and debugging of a transport layer. However, if the delay presents a problem for your application, you can change the mode to ByteDisplayModes.None.</remarks>
    public ByteDisplayModes ByteDisplayMode = DefaultByteDisplayMode;


    /// <summary>Especially intended for keeping a binary representation of a string.</summary>
    public ByteBuffer OutputLineSeparator = (ByteBuffer)new byte[] { 13, 10 };
    /// <summary>Especially intended for keeping a binary representation of a string.</summary>
    public ByteBuffer InputLineSeparator = (ByteBuffer)new byte[] { 13, 10 };
    /// <summary>Specifies whether data sended echoing should be resolved.</summary>
    /// <remarks><para>This method should be only used if it is sure that an echo is send by a device. When an echo is not used this should be off otherwise first bytes of a reply could be deleted.</para></remarks>
    public bool ClearEcho = true;

    #endregion
    #region private and protected fields

    private bool fActive = false;
    private bool fConnected = false;
    private int comStartTicks;

    /// <summary>Specifies the waiting for all data gets completely received.</summary>
    protected bool waitingDone;
    protected bool dataWaitingDone;

    /// <summary>Determines whether call ReadData after receiving an event.</summary>
    protected bool receiving;
    protected int bytesReceivedCount;

    #endregion
    #region properties

    /// <summary>Notifies subscribers when the activity status changes.</summary>
    public NotifyEvent OnActivityChange;

    /// <summary>
    /// Notifies subscribers to check whether the last send or receive was terminate or not
    /// </summary>
    public TestTerminateProc OnTestTerminate;

    /// <summary>
    /// Notifies subscribers to report progress
    /// </summary>
    public ShowStrProc OnShowProgress;

    /// <summary>
    /// Notifies subscribers to report some state directly by changing the internal property of the parent class
    /// </summary>
    public ShowStrProc OnShowState;

    /// <summary>
    /// Returns true if some action is performed by the communicator 
    /// </summary>
    public bool Active
    {
      get
      {
        return fActive;
      }
    }

    public bool Connected
    {
      get
      {
        return getConnected();
      }
    }

    public int BytesReceived
    {
      get
      {
        return dataRecv.Count;
      }
    }


    /// <summary>Contains bytes to display</summary>
    protected ByteBuffer bytesToDisplay;

    protected ByteBuffer dataSent;
    protected ByteBuffer dataRecv;

    protected string waitingError;
    protected WaitingTerminateProc waitingTerminate;
    private byte[] waitingBytes;
    private char[] waitingChars;
    private int waitingLength;
    private string waitingStr;
    private string[] waitingList;

    #endregion

    #region public methods

    /// <summary>
    /// Default constructor
    /// </summary>
    public Communicator()
    {
      ConnectionParams = new System.Collections.Specialized.NameValueCollection();

      dataSent = new ByteBuffer();
      dataRecv = new ByteBuffer();
      bytesToDisplay = new ByteBuffer();

      comStartTicks = Environment.TickCount;
    }






    protected abstract void closeChannel();


    protected abstract void openChannel();

    protected abstract void sendData(ByteBuffer data);

    protected abstract void sendDataAndWait(ByteBuffer data);





    /// <summary>Returns a state of connection with device.</summary>
    /// <remarks> This parameter is used during the connection and disconnection process.</remarks>
    protected virtual bool getConnected()
    {
      return fConnected;
    }


    protected virtual string getParamsInfo()
    {
      string s = "";
      foreach (string i in ConnectionParams)
      {
        if (s.Length > 0)
          s += ", ";
        s += i;
      }
      return s;
    }

    /// <summary>This procedure should be called within a 'transceiving' procedure which expect a device reply. It can be utilized within the Send, and the Cancel methods and their overloaded parts.</summary>
    protected void beginWaiting()
    {
      waitingError = null;
      waitingDone = false;
      dataWaitingDone = false;
    }

    /// <summary>This procedure should be called within a 'transceiving' procedure after it finished. It can be utilized within the Send, Cancel methods, and their overloaded parts.</summary>
    protected void endWaiting(string error)
    {
      waitingError = error;
      waitingDone = true;
    }



    protected void endWaiting()
    {
      endWaiting(null);
    }


    protected void endDataWaiting()
    {
      dataWaitingDone = true;
    }



    /// <summary>The function removes bytes that reflect sent data if an echo is provided by a channel.</summary>
    protected void checkEcho()
    {
      if (ClearEcho && dataSent.Count > 0 && dataRecv.IndexOf(dataSent) == 0)
        dataRecv.RemoveRange(dataSent.Count);
    }



    /// <summary>
    /// Shows bytes recieved or send.
    /// </summary>
    /// <remarks>
    /// <para>The sent and received data are printed into the log file (the communication protocol \ raw log).
    /// The printed data can greatly simplify support or debugging of a transport layer.</para>
    /// <para>You can change the mode of a data display by specifying a value of a <see cref="ByteDisplayMode" /> property.</para>
    /// </remarks>
    protected void displayBytes(ByteFlowDirection flowDirection, bool all)
    {
      if (bytesToDisplay.Count == 0)
        return;
      if (ByteDisplayMode == ByteDisplayModes.None)
      {
        bytesToDisplay.Clear();
        return;
      }
      ByteBuffer[] parts;
      if (ByteDisplayMode == ByteDisplayModes.Lines)
      {
        if (flowDirection == ByteFlowDirection.Output)
          parts = bytesToDisplay.Split(OutputLineSeparator, true);
        else
          parts = bytesToDisplay.Split(InputLineSeparator, true);
      }
      else
        parts = bytesToDisplay.Split(displayBytesLength);
      int a;
      int displayedBytes = 0;
      for (a = 0; a < parts.Length - 1; a++)
      {
        displayLine(flowDirection, parts[a]);
        displayedBytes += parts[a].Count;
      }
      if (all || (ByteDisplayMode != ByteDisplayModes.Lines && parts[parts.Length - 1].Count == displayBytesLength))
      {
        displayLine(flowDirection, parts[parts.Length - 1]);
        bytesToDisplay.Clear();
      }
      else
      {
        bytesToDisplay.RemoveRange(displayedBytes);
      }
    }



    /// <summary>
    /// Shows bytes recieved or send if it is not displayed
    /// </summary>
    protected void displayBytes(ByteFlowDirection flowDirection)
    {
      displayBytes(flowDirection, false);
    }



    /// <summary>Shows text describing current communicator state.</summary>
    protected void showState(string msg)
    {
      if (OnShowState != null)
      {
        try
        {
          OnShowState(msg);
        }
        catch
        {
        }
      }
    }



    /// <summary>
    /// Procedure waits (cycles) while waited requirements are not fulfilled or
    /// becouse of some special purposes (for example, in conjunction with the
    /// DisplayProgress method it displays a progress of the sending blocks).
    /// The procedure can be terminated by calling of the EndWaiting method or
    /// cancelling by calling CancelWaiting. Note that it is described by the
    /// WaitFor methods.
    /// </summary>
    protected void waitingLoop()
    {
      showState(rsWaitingForAnswer);
      int displayCount = 0;
      int remainingTimeout = Timeout;
      int receiveTimeout = StartReceiveTimeout != 0 ? StartReceiveTimeout : int.MaxValue;
      int lastTime = Environment.TickCount;
      while (!waitingDone && remainingTimeout > 0)
      {
        if (!NoTerminateTest && TestTerminate())
          RaiseComException(rsUserTermination, false, ComException.ComExceptionKind.UserTerminate);
        Thread.Sleep(SleepTime);
        Application.DoEvents();
        int newTime = Environment.TickCount;
        int delta = newTime - lastTime;
        if (delta < 0)
          delta = -delta;
        if (!waitingDone)
          remainingTimeout -= delta;
        if (!dataWaitingDone)
          receiveTimeout -= delta;
        lastTime = newTime;

        if (CheckDataReceive && receiveTimeout <= 0)
          break;
        if (dataWaitingDone)
        {
          displayCount = 0;
          showState(rsReceiving);
        }
        else
        {
          displayCount++;
          if (displayCount > 300 / SleepTime)
            showState(rsWaitingForAnswer);
        }
        if (DisplayCycleCount != 0 && displayCount == DisplayCycleCount)
          displayBytes(ByteFlowDirection.Input, true);

        if (dataWaitingDone)
        {
          receiveTimeout = NextReceiveTimeout != 0 ? NextReceiveTimeout : int.MaxValue;
          dataWaitingDone = false;
        }
      }
      displayBytes(ByteFlowDirection.Input, true);
      if (waitingError != null)
        RaiseComException(waitingError, true, ComException.ComExceptionKind.Unknown);
      if (CheckTimeout && ((CheckDataReceive && receiveTimeout <= 0) || !waitingDone))
      {
        if (dataRecv.Count > 0)
          RaiseComException(rsTimeout + rsInvalidReply, true, ComException.ComExceptionKind.TimeoutWithData);
        else
          RaiseComException(rsTimeout + rsNoRespond, true, ComException.ComExceptionKind.TimeoutWithoutData);
      }
    }


    public virtual int GetDefaultStartReceiveTimeout(int dataLength, int replyLength)
    {
      return (int)(10000 * TimeoutScale) + ReplyDelay;
    }

    public virtual int GetDefaultTimeout(int dataLength, int replyLength)
    {
      return (int)(20000 * TimeoutScale) + ReplyDelay;
    }

    /// <summary>Starts communication with a device.</summary>
    public void Connect()
    {
      try
      {
        showState(rsConnecting);
        setActive(true);
        try
        {
          ShowProgress(rsConnecting);
          bytesToDisplay.Clear();
          openChannel();
          fConnected = true;
          ShowProgress(rsConnectedTo + ' ' + getParamsInfo());
          showState(rsConnectedTo + ' ' + getParamsInfo());
        }
        finally
        {
          setActive(false);
        }
      }
      catch (ComException e)
      {
        showState(rsDisconnected);
        throw e;
      }
      catch (Exception e)
      {
        showState(rsDisconnected);
        ShowProgress(e.Message);
        throw new ComException(e.Message, ComException.ComExceptionKind.CanNotOpenChannel);
      }
    }

    /// <summary>Finishes communication with a device.</summary>
    public void Disconnect()
    {
      try
      {
        bool safe = NoTerminateTest;
        NoTerminateTest = true;
        showState(rsDisconnecting);
        setActive(true);
        try
        {
          ShowProgress(rsDisconnecting);
          bytesToDisplay.Clear();
          closeChannel();
          fConnected = false;
          ShowProgress(rsDisconnectedFrom + " " + getParamsInfo());
          showState(rsDisconnected);
        }
        finally
        {
          NoTerminateTest = safe;
          setActive(false);
        }
      }
      catch (ComException e)
      {
        showState(rsConnectedTo + " " + getParamsInfo());
        throw e;
      }
      catch (Exception e)
      {
        showState(rsConnectedTo + " " + getParamsInfo());
        ShowProgress(e.Message);
        throw e;
      }
    }

    /// <summary>Raises a channel exception and shows it.</summary>
    public void RaiseComException(string msg, bool addDescription, ComException.ComExceptionKind kind)
    {
      if (addDescription)
      {
        string deviceName;
        if (DeviceName == null)
          deviceName = rsUnknownDevice;
        else
          deviceName = DeviceName;
        string description =
          '(' + String.Format(Communicator.rsErrorDescription, deviceName, getParamsInfo()) + ')';
        ShowProgress(msg + ' ' + description);
        throw new ComException(msg + "\r\n" + description, kind);
      }
      ShowProgress(msg);
      throw new ComException(msg, kind);
    }

    /// <summary>Raises a channel exception and shows it.</summary>
    public void RaiseComException(string msg)
    {
      RaiseComException(msg, false, ComException.ComExceptionKind.Unknown);

    }

    /// <summary>Refreshes the current state of communication with a device represented by the communication transport layer object.</summary>
    public void RefreshState()
    {
      if (Connected)
        showState(rsConnectedTo + " " + getParamsInfo());
      else
        showState(rsDisconnected);
    }

    /// <summary>
    /// Writes a message to the current progress report area.
    /// </summary>
    /// <param name="msg"></param>
    public void ShowProgress(string msg)
    {
      if (OnShowProgress != null)
      {
        try
        {
          OnShowProgress(msg);
        }
        catch
        {
        }
      }
    }



    /// <summary>Tests a request for termination from user.</summary>
    public bool TestTerminate()
    {
      if (OnTestTerminate == null)
        return false;
      return OnTestTerminate();
    }


    /// <summary>
    /// Sends pure bytes by a physical layer.
    /// </summary>
    /// <param name="data"></param>
    public void Send(ByteBuffer data)
    {
      setActive(true);
      try
      {
        displayBytes(ByteFlowDirection.Input, true);
        bytesToDisplay.Add(data);
        displayBytes(ByteFlowDirection.Output, true);
        sendData(data);
      }
      finally
      {
        showState(rsConnectedTo + " " + getParamsInfo());
        setActive(false);
      }
    }


    /// <summary>Waits a specified time.</summary>
    /// <remarks>The method breaks on a user's termination request. The inherited classes can add more values to the RSError enumeration and raise ComExceptions in this function that can be interpreted by a low-layer-protocol object.</remarks>
    public void Wait(int miliseconds)
    {
      ByteDisplayModes a = ByteDisplayMode;
      ByteDisplayMode = ByteDisplayModes.None;
      try
      {
        int remainingTimeout = miliseconds;
        int lastTime = Environment.TickCount;
        while (remainingTimeout > 0)
        {
          if (TestTerminate())
            RaiseComException(rsUserTermination, false, ComException.ComExceptionKind.UserTerminate);
          Thread.Sleep(SleepTime);
          Application.DoEvents();
          int newTime = Environment.TickCount;
          int delta = newTime - lastTime;
          if (delta < 0)
            delta = -delta;
          remainingTimeout -= delta;
          lastTime = newTime;

        }
      }
      finally
      {
        ByteDisplayMode = a;
      }
    }

    /// <summary>
    /// Sends a block of bytes.
    /// </summary>
    /// <param name="data">A reply</param>
    /// <param name="waitingTerminateProc">A function that determines when a reply comes</param>
    public void WaitFor(ByteBuffer data, WaitingTerminateProc waitingTerminateProc)
    {
      setActive(true);
      try
      {
        if (data.Count > 0)
        {
          bytesToDisplay.Clear();
          bytesToDisplay.Add(data);
          displayBytes(ByteFlowDirection.Output, true);
        }
        waitingTerminate = waitingTerminateProc;
        dataSent.Clear();
        dataSent.Add(data);
        dataRecv.Clear();
        bytesToDisplay.Clear();
        receiving = true;
        try
        {
          sendDataAndWait(data);
        }
        finally
        {
          receiving = false;
          data.Clear();
          data.Add(dataRecv, 0, bytesReceivedCount);
          dataRecv.RemoveRange(0, bytesReceivedCount);
          bytesReceivedCount = 0;
        }
        if (data.Count == 0 && !IgnoreNoResponse)
          ShowProgress(Communicator.rsNoResponse);
      }
      finally
      {
        showState(rsConnectedTo + " " + getParamsInfo());
        setActive(false);
      }
    }

    /// <summary>
    /// Waits without sending
    /// </summary>
    /// <param name="data">A reply</param>
    /// <param name="waitingTerminateProc">A function that determines when a reply comes</param>
    public void WaitForWithoutSend(ByteBuffer data, WaitingTerminateProc waitingTerminateProc)
    {
      setActive(true);
      try
      {

        waitingTerminate = waitingTerminateProc;
        dataSent.Clear();
        receiving = true;
        try
        {
          ByteBuffer a = new ByteBuffer();
          sendDataAndWait(a);
        }
        finally
        {
          receiving = false;
          data.Add(dataRecv, 0, bytesReceivedCount);
          dataRecv.RemoveRange(0, bytesReceivedCount);
          bytesReceivedCount = 0;
        }
        if (data.Count == 0 && !IgnoreNoResponse)
          ShowProgress(Communicator.rsNoResponse);
      }
      finally
      {
        showState(rsConnectedTo + " " + getParamsInfo());
        setActive(false);
      }
    }

    /// <summary>
    /// Wait for termination by one of bytes stored in a byte-array.
    /// </summary>
    public void WaitForByte(ByteBuffer data, byte[] byteSet)
    {
      waitingBytes = byteSet;
      WaitFor(data, new WaitingTerminateProc(byteWaitingProc));
    }

    /// <summary>
    /// Wait for termination by a single byte.
    /// </summary>
    public void WaitForByte(ByteBuffer data, byte value)
    {
      WaitForByte(data, new byte[1] { value });
    }



    /// <summary>
    /// Waits for termination by a first apearance of bytes.
    /// </summary>
    public void WaitForBytes(ByteBuffer data, byte[] bytes)
    {
      waitingBytes = bytes;
      WaitFor(data, new WaitingTerminateProc(bytesWaitingProc));
    }

    public void WaitForChar(ByteBuffer data, char[] charSet)
    {
      waitingChars = charSet;
      WaitFor(data, new WaitingTerminateProc(charWaitingProc));
    }

    public void WaitForChar(ByteBuffer data, char value)
    {
      WaitForChar(data, new char[1] { value });
    }

    /// <summary>
    /// Waits for termination by reaching data on a given length
    /// specified as a data length.
    /// </summary>
    public void WaitForLength(ByteBuffer data, int dataLength)
    {
      waitingLength = dataLength;
      WaitFor(data, new WaitingTerminateProc(lengthWaitingProc));
    }

    public void WaitForStr(ByteBuffer data, string s)
    {
      waitingStr = s;
      WaitFor(data, new WaitingTerminateProc(strWaitingProc));
    }

    /// <summary>
    /// Waits for termination by any string from a strings list separated by commas.
    /// </summary>
    public void WaitForStrings(ByteBuffer data, string strList)
    {
      waitingList = strList.Split(',');
      WaitFor(data, new WaitingTerminateProc(listWaitingProc));
    }


    public void WaitForStrings(ByteBuffer data, string[] stringList)
    {
      waitingList = stringList;
      WaitFor(data, new WaitingTerminateProc(listWaitingProc));
    }

    /// <summary>
    /// Waits for termination by reaching a given time. A timeout checking is disabled.
    /// </summary>
    public void WaitForTime(ByteBuffer data, int t)
    {
      int safeTimeout = Timeout;
      bool safeCheckTimeout = CheckTimeout;
      Timeout = t;
      CheckTimeout = false;
      try
      {
        WaitFor(data, new WaitingTerminateProc(timeWaitingProc));
      }
      finally
      {
        Timeout = safeTimeout;
        CheckTimeout = safeCheckTimeout;
      }
    }



    #endregion

    #region private and protected methods

    /// <summary>
    /// Returns true if all requested bytes from the current reply are received.
    /// </summary>
    private bool lengthWaitingProc(ByteBuffer data)
    {
      return data.Count >= waitingLength;
    }


    /// <summary>
    /// Returns true if any requested string appears in the current reply.
    /// </summary>
    private bool listWaitingProc(ByteBuffer data)
    {

      foreach (string s in waitingList)
        if (data.IndexOf(ByteBuffer.Parse(s)) != -1)
          return true;
      return false;
    }


    /// <summary>
    /// Returns true if any requested byte appears in the current reply.
    /// </summary>
    private bool byteWaitingProc(ByteBuffer data)
    {
      foreach (byte b in waitingBytes)
        if (data.IndexOf(b) != -1)
          return true;
      return false;
    }


    /// <summary>
    /// Returns true if some requested bytes appear in the current reply.
    /// </summary>
    private bool bytesWaitingProc(ByteBuffer data)
    {
      return data.IndexOf((ByteBuffer)waitingBytes) != -1;
    }


    /// <summary>
    /// Returns true if any requested character appears in the current reply.
    /// </summary>
    private bool charWaitingProc(ByteBuffer data)
    {
      foreach (char c in waitingChars)
        if (data.IndexOf((byte)c) != -1)
          return true;
      return false;
    }


    /// <summary>
    /// Returns true if some requested string appears in the current reply.
    /// </summary>
    private bool strWaitingProc(ByteBuffer data)
    {
      return data.IndexOf(ByteBuffer.Parse(waitingStr)) != -1;
    }


    /// <summary>
    /// Return always false.
    /// </summary>
    private bool timeWaitingProc(ByteBuffer data)
    {
      return false;
    }


    /// <summary>
    /// Shows bytes in line including progress char
    /// </summary>
    private void displayLine(ByteFlowDirection flowDirection, ByteBuffer line)
    {
      if (ByteDisplayMode == ByteDisplayModes.None)
        return;
      if (line.Count == 0)
        return;
      string s = "";
      for (int a = 0; a < line.Count; a++)
      {
        if (ByteDisplayMode == ByteDisplayModes.Chars || ByteDisplayMode == ByteDisplayModes.Lines)
        {
          if (line[a] >= 32)
            s += (char)line[a];
          else
            s = s + '#' + line[a].ToString("X2");
        }
        else
        {
          if (s.Length > 0)
            s += '|';
          if (ByteDisplayMode == ByteDisplayModes.Hex)
            s += line[a].ToString("X2");
          else
            s += line[a].ToString().PadLeft(3, '0');
        }
      }

      if (flowDirection == ByteFlowDirection.Input)
        s = "<< " + s;
      else
        s = ">> " + s;
      ShowProgress(s);
    }


    private void setActive(bool active)
    {
      fActive = active;
      if (OnActivityChange != null)
        OnActivityChange();

    }



    #endregion


    #region Resources

    private static System.Resources.ResourceManager rm = new ResourceManagerEx("SelmeVia.Communication.Communicator");

    public static string rsDisconnected
    {
      get { return Communicator.rm.GetString("Disconnected"); }
    }

    public static string rsUserTermination
    {
      get { return Communicator.rm.GetString("CommunicationTerminated"); }
    }

    public static string rsNoResponse
    {
      get { return Communicator.rm.GetString("NoResponse"); }
    }

    protected static string rsWaitingForAnswer
    {
      get { return Communicator.rm.GetString("WaitingForAnswer"); }
    }

    protected static string rsReceiving
    {
      get { return Communicator.rm.GetString("Receiving"); }
    }

    protected static string rsNoRespond
    {
      get { return Communicator.rm.GetString("DeviceIsNotResponding"); }
    }

    protected static string rsTimeout
    {
      get { return Communicator.rm.GetString("TimeoutExpired"); }
    }

    protected static string rsInvalidReply
    {
      get { return Communicator.rm.GetString("ReplyIsInvalid"); }
    }

    private static string rsConnectedTo
    {
      get { return Communicator.rm.GetString("ConnectedTo"); }
    }

    private static string rsConnecting
    {
      get { return Communicator.rm.GetString("Connecting"); }
    }

    private static string rsDisconnecting
    {
      get { return Communicator.rm.GetString("Disconnecting"); }
    }

    private static string rsDisconnectedFrom
    {
      get { return Communicator.rm.GetString("DisconnectedFrom"); }
    }

    private static string rsUnknownDevice
    {
      get { return Communicator.rm.GetString("Unknown"); }
    }

    private static string rsErrorDescription
    {
      get { return Communicator.rm.GetString("CurrentSetup"); }
    }

    public static string rsCommunicationError
    {
      get { return Communicator.rm.GetString("CommunicationError"); }
    }


    #endregion

  };

}
