using System;
using System.Collections.Specialized;
using System.Resources;
using System.Windows.Forms;

namespace SelmeVia.Communication
{
	// komunikfaktory - rodice i-pc komunikacnich objektu
	public abstract class Communicator
	{
		public enum ByteDisplayModes
		{
			None, Hex, Dec, Chars, Lines
		}; // typy zobrazovani datovych bajtu

		protected enum ByteFlowDirection { Input, Output }
			; // smer toku bajtu pri zobrazovani
		public NameValueCollection ConnectionParams; // parametry spojeni
		public const ByteDisplayModes DefaultByteDisplayMode = ByteDisplayModes.Hex;
		public bool ClearEcho = true; // jsou int. metody s echem -> maze ho
		public int SleepTime = 100;
		public string DeviceName = "";
		public int ReplyDelay = 300; // prodleva v ms pred zacatkem vysilani odpovedi
		public double TimeoutScale = 1.0;
		public int Timeout = defaultTimeout; // timeout odezvy
		public int StartReceiveTimeout = 3000; // timeout odezvy na prvni znak
		public int NextReceiveTimeout = 3000; // timeout odezvy na dalsi znaky
		public bool CheckTimeout = true; // testuje se timeout
		public int DisplayCycleCount; // pocet cyklu mezi vypisy aktualne dotazenych bytu

		public bool CheckDataReceive; // mam testovat odezvu (jinak stopuj waiting jen podle Timeout)
		public bool IgnoreNoResponse; // jsou situace, kdy nemusi byt odpoved (mazani bloku) - pak je tohle true

		public bool NoTerminateTest; // uvnitr metody testovat terminate a vaci
		public TestTerminateProc OnTestTerminate; // test pred kazdym znakem, jestli se nema precist terminovat
		public ShowStrProc OnShowProgress; // zobrazeni prubehu komunikace (v klientovi prepis z parametru na vystup)
		public ShowStrProc OnShowState; // zobrazeni stavu komunikace
		public NotifyEvent OnActivityChange; // zmena aktivity (cekame na data, posilame data apod.) - Communicator.Active = true, nebo = false
		public ByteDisplayModes ByteDisplayMode = ByteDisplayModes.Hex; // zobrazovani bajtu
		public ByteBuffer OutputLineSeparator = new byte[] { 13, 10 }; // oddelovac vystupnich radek, pro zobrazovani Lines (oddelovac pro znaky CgReader 13 | Bar 13,10)
		public ByteBuffer InputLineSeparator = new byte[] { 13, 10 }; // oddelovac vstupnich radek, pro zobrazovani Lines (oddelovac pro znaky CgReader 13 | Bar 13,10)

		private bool fActive;
		private bool fConnected;

		private const int defaultTimeout = 10000;
		private const int displayBytesLength = 16;
		protected const int defaultDisplayCycleCount = 0; // default pocet cyklu mezi vypisy aktualne dotazenych bytu

		protected bool waitingDone; // odezva je vyhodnocena
		protected bool dataWaitingDone; // odezva je vyhodnocena
		protected bool receiving; // jsem ve vstupni situaci
		protected int bytesReceivedCount; // pocet vstupnich bajtu

		protected ByteBuffer dataRecv; // prijate data
		// waiting parametry
		private byte[] waitingBytes;
		private char[] waitingChars;
		private int waitingLength;
		private string waitingStr;
		private string[] waitingList;

		// pozdrzeni vysilani
		private int comStartTicks; // cas startu komunikace 

		protected ByteBuffer bytesToDisplay;
		protected string waitingError;
		protected WaitingTerminateProc waitingTerminate;
		protected ByteBuffer dataSent;

		private static ResourceManager rm =
			new ResourceManagerEx("SelmeVia.Communication.Communicator");

		public static string rsDisconnected { get { return rm.GetString("Disconnected"); } }
		public static string rsUserTermination { get { return rm.GetString("CommunicationTerminated"); } }
		public static string rsNoResponse { get { return rm.GetString("NoResponse"); } }
		public static string rsCommunicationError { get { return rm.GetString("CommunicationError"); } }
		protected static string rsWaitingForAnswer { get { return rm.GetString("WaitingForAnswer"); } }
		protected static string rsReceiving { get { return rm.GetString("Receiving"); } }
		protected static string rsNoRespond { get { return rm.GetString("DeviceIsNotResponding"); } }
		protected static string rsTimeout { get { return rm.GetString("TimeoutExpired"); } }
		protected static string rsInvalidReply { get { return rm.GetString("ReplyIsInvalid"); } }
		private static string rsConnectedTo { get { return rm.GetString("ConnectedTo"); } }
		private static string rsConnecting { get { return rm.GetString("Connecting"); } }
		private static string rsDisconnecting { get { return rm.GetString("Disconnecting"); } }
		private static string rsDisconnectedFrom { get { return rm.GetString("DisconnectedFrom"); } }
		private static string rsUnknownDevice { get { return rm.GetString("Unknown"); } }
		private static string rsErrorDescription { get { return rm.GetString("CurrentSetup"); } }

		protected abstract void closeChannel();	// uzavreni komunik. kanalu
		protected abstract void openChannel();	// otevreni komunik. kanalu
		protected abstract void sendData(ByteBuffer data);	// poslani dat
		protected abstract void sendDataAndWait(ByteBuffer data); // poslani dat k zakl. vyhodnoceni a cekani na odezvu

		public Communicator()
		{
			ConnectionParams = new NameValueCollection(); // parami spojeni may umime menit
			dataSent = new ByteBuffer();
			dataRecv = new ByteBuffer();
			bytesToDisplay = new ByteBuffer();
			comStartTicks = Environment.TickCount;  // vezmu aktual casovou znacku
		}

		// zda je neco aktivni
		public bool Active
		{
			get { return fActive; }
		}

		// zda je zaplo komunikacni kanal
		public bool Connected
		{
			get { return getConnected(); }
		}


		// pocet prijatych bajtu
		public int BytesReceived
		{
			get { return dataRecv.Count; }
		}

		// test Connected
		protected virtual bool getConnected()
		{
			return fConnected;
		}

		// informace o parametrech spojeni
		protected virtual string getParamsInfo()
		{
			string s = "";
			foreach (string p in ConnectionParams)
			{
				if (s.Length > 0)
					s += ", ";
				s += p;
			}
			return s;
		}

		// priprava na cekani na odezvu
		protected void beginWaiting()
		{
			waitingError = null;
			waitingDone = false;
			dataWaitingDone = false;
		}

		// odezva je vyhodnocena
		protected void endWaiting(string error)
		{
			waitingError = error;
			waitingDone = true;
		}

		protected void endWaiting()
		{
			endWaiting(null);
		}
		// odezva je vyhodnocena
		protected void endDataWaiting()
		{
			dataWaitingDone = true;
		}

		// pokud mame testovat echo, vyhazuju ho z odezvy
		protected void checkEcho()
		{
			if (ClearEcho && dataSent.Count > 0 && dataRecv.IndexOf(dataSent) == 0)
				dataRecv.RemoveRange(dataSent.Count);
		}

		// zobrazeni bajtu
		protected void displayBytes(ByteFlowDirection flowDirection, Boolean all)
		{
			if (bytesToDisplay.Count == 0)
				return;
			if (ByteDisplayMode == ByteDisplayModes.None)
			{
				bytesToDisplay.Clear(); //mazu
				return;
			}
			ByteBuffer[] packets;
			if (ByteDisplayMode == ByteDisplayModes.Lines)
			{
				if (flowDirection == ByteFlowDirection.Output)
					packets = bytesToDisplay.Split(OutputLineSeparator, true);
				else
					packets = bytesToDisplay.Split(InputLineSeparator, true);
			}
			else
				packets = bytesToDisplay.Split(displayBytesLength);
			int i;
			int n = 0;
			for (i = 0; i < packets.Length - 1; i++)
			{
				displayLine(flowDirection, packets[i]); // plne bloky
				n += packets[i].Count;
			}
			if (all || (ByteDisplayMode != ByteDisplayModes.Lines && packets[packets.Length - 1].Count == displayBytesLength))
			{ // i posledni blok
				displayLine(flowDirection, packets[packets.Length - 1]);
				bytesToDisplay.Clear();
			}
			else
				bytesToDisplay.RemoveRange(n); // jen plne bloky
		}
		protected void displayBytes(ByteFlowDirection flowDirection)
		{
			displayBytes(flowDirection, false);
		}

		// zobrazeni stavu spojeni
		protected void showState(string msg)
		{
			if (OnShowState != null)
			{
				try { OnShowState(msg); }
				catch { }
			}
		}

		// waiting smycka
		protected void waitingLoop()
		{
			showState(rsWaitingForAnswer);
			int displayCounter = 0;
			int globalTimeOut = Timeout; // timeout celkovej odpovedi
			int waitTimeOut = StartReceiveTimeout != 0 ? StartReceiveTimeout : int.MaxValue; // timeout ceckani na dalsi vstupni data
			int comTime1 = Environment.TickCount; // zavedu pocatecni cas
			while (!waitingDone && globalTimeOut > 0)
			{
				if (!NoTerminateTest && TestTerminate())
					RaiseComException(rsUserTermination, false, ComException.ComExceptionKind.UserTerminate);

				//globalni dekrementy
				System.Threading.Thread.Sleep(SleepTime);
				Application.DoEvents();
				int comTime2 = Environment.TickCount;
				int delay = comTime2 - comTime1;
				if (delay < 0)
					delay = -delay;
				if (!waitingDone)
					globalTimeOut -= delay;
				if (!dataWaitingDone)
					waitTimeOut -= delay;
				comTime1 = comTime2;

				if (CheckDataReceive && waitTimeOut <= 0)
					break;

				if (dataWaitingDone)
				{
					displayCounter = 0;
					showState(rsReceiving);
				}
				else
				{
					displayCounter++;
					if (displayCounter > 300 / SleepTime)
						showState(rsWaitingForAnswer);
				}
				if (DisplayCycleCount != 0 && displayCounter == DisplayCycleCount)
					displayBytes(ByteFlowDirection.Input, true);
				if (dataWaitingDone)
				{
					waitTimeOut = NextReceiveTimeout != 0 ? NextReceiveTimeout : int.MaxValue;
					dataWaitingDone = false; // abych mohl testovat dalsi
				}
			}
			displayBytes(ByteFlowDirection.Input, true);

			if (waitingError != null)
				RaiseComException(waitingError, true, ComException.ComExceptionKind.Unknown);
			if (CheckTimeout)
			{
				if (CheckDataReceive && waitTimeOut <= 0 || !waitingDone)
				{
					if (dataRecv.Count > 0)
						RaiseComException(rsTimeout + rsInvalidReply, true, ComException.ComExceptionKind.TimeoutWithData);
					else
						RaiseComException(rsTimeout + rsNoRespond, true, ComException.ComExceptionKind.TimeoutWithoutData);
				}
			}
		}

		// default hodnoty
		public virtual int GetDefaultStartReceiveTimeout(int dataLength, int replyLength)
		{
			return (int)(defaultTimeout * TimeoutScale) + ReplyDelay;
		}
		public virtual int GetDefaultTimeout(int dataLength, int replyLength)
		{
			return (int)(2 * defaultTimeout * TimeoutScale) + ReplyDelay;
		}

		// otevreni komunikacniho kanalu
		public void Connect()
		{
			try
			{
				showState(rsConnecting); // provizorni zobrazeni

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
				{ setActive(false); }
			}
			catch (ComException ex)
			{
				showState(rsDisconnected);
				throw ex;
			}
			catch (Exception ex)
			{
				showState(rsDisconnected);
				ShowProgress(ex.Message);
				throw new ComException(ex.Message, ComException.ComExceptionKind.CanNotOpenChannel);
			}
		}

		// uzavreni komunikacniho kanalu
		public void Disconnect()
		{
			try
			{
				bool oldNoTerminateTest = NoTerminateTest;
				NoTerminateTest = true;	// v Disconnectu nepovol prerusit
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
					NoTerminateTest = oldNoTerminateTest;
					setActive(false);
				}
			}
			catch (ComException ex)
			{
				showState(rsConnectedTo + ' ' + getParamsInfo());
				{ throw ex; }
			}
			catch (Exception ex)
			{
				showState(rsConnectedTo + ' ' + getParamsInfo());
				ShowProgress(ex.Message);
				throw ex;
			}
		}

		// vyvolani ComException
		public void RaiseComException(string msg, bool addDescription, ComException.ComExceptionKind kind)
		{
			ComException ex;
			if (addDescription)
			{
				string s;
				if (DeviceName == null)
					s = rsUnknownDevice;
				else
					s = DeviceName;
				string desc = "(" + string.Format(rsErrorDescription, s, getParamsInfo()) + ")";
				ShowProgress(msg + " " + desc);
				ex = new ComException(msg + "\r\n" + desc, kind);
			}
			else
			{
				ShowProgress(msg);
				ex = new ComException(msg, kind);
			}
			throw ex;
		}

		public void RaiseComException(string msg)
		{
			RaiseComException(msg, false, ComException.ComExceptionKind.Unknown);
		}

		// vyvolani akt stavu
		public void RefreshState()
		{
			if (Connected)
				showState(rsConnectedTo + " " + getParamsInfo());
			else
				showState(rsDisconnected);
		}

		// zobrazeni prubehu praci
		public void ShowProgress(string msg)
		{
			if (OnShowProgress != null)
			{
				try { OnShowProgress(msg); }
				catch { }
			}
		}

		// testovani na terminate
		public bool TestTerminate()
		{
			if (OnTestTerminate == null)
				return false;
			return OnTestTerminate();
		}

		// poslani dat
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
				showState(rsConnectedTo + ' ' + getParamsInfo());
				setActive(false);
			}
		}

		// cekani 
		public void Wait(int miliseconds)
		{
			ByteDisplayModes oldByteDisplayMode = ByteDisplayMode;
			ByteDisplayMode = ByteDisplayModes.None;
			try
			{
				int globalTimeOut = miliseconds;
				int comTime1 = Environment.TickCount; // zavedu pocatecni cas
				while (globalTimeOut > 0)
				{
					if (TestTerminate())
						RaiseComException(rsUserTermination, false, ComException.ComExceptionKind.UserTerminate);

					System.Threading.Thread.Sleep(SleepTime);
					Application.DoEvents();
					int comTime2 = Environment.TickCount;
					int delay = comTime2 - comTime1;
					if (delay < 0)
						delay = -delay;
					globalTimeOut -= delay;
					comTime1 = comTime2;
				}
			}
			finally
			{
				ByteDisplayMode = oldByteDisplayMode;
			}
		}

		// posle data a ceka na odezvu podle zadane metody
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
				dataRecv.Clear(); //pripravim
				bytesToDisplay.Clear();
				receiving = true;
				try
				{ sendDataAndWait(data); }
				finally
				{
					receiving = false;
					data.Clear();
					data.Add(dataRecv, 0, bytesReceivedCount);
					dataRecv.RemoveRange(0, bytesReceivedCount);
					bytesReceivedCount = 0;
				}
				if (data.Count == 0 && !IgnoreNoResponse)
					ShowProgress(rsNoResponse);
			}
			finally
			{
				showState(rsConnectedTo + ' ' + getParamsInfo());
				setActive(false);
			}
		}

		// poslani data bez odesilani (pro cekani na data po slave AckCommunication apod.)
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
					// misto dataSent je prazdny bunfer 
					ByteBuffer bb = new ByteBuffer();
					sendDataAndWait(bb);
				}
				finally
				{
					receiving = false;
					data.Add(dataRecv, 0, bytesReceivedCount);
					dataRecv.RemoveRange(0, bytesReceivedCount);
					bytesReceivedCount = 0;
				}
				if (data.Count == 0 && !IgnoreNoResponse)
					ShowProgress(rsNoResponse);
			}
			finally
			{
				showState(rsConnectedTo + ' ' + getParamsInfo());
				setActive(false);
			}
		}

		public void WaitForByte(ByteBuffer data, byte[] byteSet)
		{
			waitingBytes = byteSet;
			WaitFor(data, new WaitingTerminateProc(byteWaitingProc));
		}

		public void WaitForByte(ByteBuffer data, byte value)
		{
			WaitForByte(data, new byte[] { value });
		}

		// ceka na odezvu, konec na 1. bajtu z bytes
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
			WaitForChar(data, new char[] { value });
		}

		// testuje obdrzeni zadaneho poctu znaku
		public void WaitForLength(ByteBuffer data, int dataLength)
		{
			waitingLength = dataLength;
			WaitFor(data, new WaitingTerminateProc(lengthWaitingProc));
		}

		// ceka na odezvu, konec na odezve z s
		public void WaitForStr(ByteBuffer data, string s)
		{
			waitingStr = s;
			WaitFor(data, new WaitingTerminateProc(strWaitingProc));
		}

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

		// cekani urciteho casu daneho timeoutem a v odezve se s necim dalsim neporovnava) - na mene nez 1 sekundu je trochu kratky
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
			finally { Timeout = safeTimeout; CheckTimeout = safeCheckTimeout; }
		}

		// waiting metody ------------------------------------------------------------------------
		private bool lengthWaitingProc(ByteBuffer data)
		{
			return data.Count >= waitingLength;
		}

		private bool listWaitingProc(ByteBuffer data)
		{
			foreach (string str in waitingList)
				if (data.IndexOf(ByteBuffer.Parse(str)) != -1)
					return true;
			return false;
		}

		private bool byteWaitingProc(ByteBuffer data)
		{
			foreach (byte b in waitingBytes)
				if (data.IndexOf(b) != -1)
					return true;
			return false;
		}

		private bool bytesWaitingProc(ByteBuffer data)
		{
			return (data.IndexOf(waitingBytes) != -1);
		}

		private bool charWaitingProc(ByteBuffer data)
		{
			foreach (char ch in waitingChars)
				if (data.IndexOf((byte)ch) != -1)
					return true;
			return false;
		}

		private bool strWaitingProc(ByteBuffer data)
		{
			return (data.IndexOf(ByteBuffer.Parse(waitingStr)) != -1);
		}

		private bool timeWaitingProc(ByteBuffer data)
		{
			return false;
		}
		// dalsi --------------------------------------------------------------------------

		// zobrazeni 1 radky
		private void displayLine(ByteFlowDirection flowDirection, ByteBuffer line)
		{
			if (ByteDisplayMode != ByteDisplayModes.None && line.Count > 0)
			{
				string str = ""; // nazvy pro zobrazeni
				for (int i = 0; i < line.Count; i++)
				{
					if (ByteDisplayMode == ByteDisplayModes.Chars || ByteDisplayMode == ByteDisplayModes.Lines)
					{
						if (line[i] >= 32)
							str += (char)line[i];
						else
							str += '#' + line[i].ToString("X2");
					}
					else
					{
						if (str.Length > 0)
							str += '|';
						if (ByteDisplayMode == ByteDisplayModes.Hex)
							str += line[i].ToString("X2");
						else
							str += line[i].ToString().PadLeft(3, '0');
					}
				}
				if (flowDirection == ByteFlowDirection.Input)
					str = "<< " + str;
				else
					str = ">> " + str;
				ShowProgress(str);
			}
		}

		// nastaveni testu, zda je zrovna aktivni komunikace
		private void setActive(bool active)
		{
			fActive = active;
			if (OnActivityChange != null)
				OnActivityChange();
		}
	}
}
