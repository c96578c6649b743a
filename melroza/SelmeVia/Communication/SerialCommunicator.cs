using System;
using System.IO;
using System.IO.Ports;
using System.Threading;

namespace SelmeVia.Communication
{
	// Communicator on a serial port (System.IO.Ports.SerialPort). ConnectionParams hold, in the order of
	// SerialParamNames: port number (COMn), baud rate, parity letter (N/O/E/M/S), data bits, stop bits,
	// DTR, RTS, wait in ms after a baud rate change (for devices that detect the baud rate).
	public class SerialCommunicator : Communicator
	{
		public enum ConnectionParam { PortNumber, Baudrate, Parity, DataBits, StopBits, DTR, RTS, AutonodetWait }

		public static string[] SerialParamNames = { "PortNumber", "Baudrate", "Parity", "DataBits", "StopBits", "DTR", "RTS", "AutodetectWait" };

		public SerialPort comPort = new SerialPort(); // seriovy port
		public int BaudRateAfterSend; // prenastaveni rychlosti po odvysilani (0 = ne)
		public int waitBeforeSend; // prodleva v ms pred vysilanim

		private const int readTimeout = 50; // ms, cteci smycka prijmu
		private readonly object recvLock = new object();
		private volatile bool listening; // prijimaci vlakno bezi

		private string param(ConnectionParam aParam)
		{
			return ConnectionParams[SerialParamNames[(int)aParam]];
		}

		protected override string getParamsInfo()
		{
			return comPort.PortName + " " + param(ConnectionParam.Baudrate) + " " + param(ConnectionParam.DataBits)
				+ param(ConnectionParam.Parity) + param(ConnectionParam.StopBits);
		}

		protected override void openChannel()
		{
			if (comPort.IsOpen)
				comPort.Close();
			comPort.PortName = "COM" + param(ConnectionParam.PortNumber);
			comPort.BaudRate = int.Parse(param(ConnectionParam.Baudrate));
			comPort.Parity = parseParity(param(ConnectionParam.Parity));
			comPort.DataBits = int.Parse(param(ConnectionParam.DataBits));
			comPort.StopBits = (StopBits)int.Parse(param(ConnectionParam.StopBits));
			comPort.DtrEnable = bool.Parse(param(ConnectionParam.DTR));
			comPort.RtsEnable = bool.Parse(param(ConnectionParam.RTS));
			comPort.ReadTimeout = readTimeout;
			comPort.Open();
		}

		protected override void closeChannel()
		{
			comPort.Close();
		}

		protected override void sendData(ByteBuffer data)
		{
			byte[] bytes = data;
			comPort.Write(bytes, 0, bytes.Length);
		}

		// vysle data a ceka na odezvu; prijem bezi ve vlakne, waitingLoop v tomto
		protected override void sendDataAndWait(ByteBuffer data)
		{
			beginWaiting();
			if (data.Count > 0)
				comPort.DiscardInBuffer(); // starsi data nejsou odezvou na tento dotaz
			if (waitBeforeSend > 0)
				Thread.Sleep(waitBeforeSend);
			if (data.Count > 0)
				sendData(data);
			if (BaudRateAfterSend != 0)
				comPort.BaudRate = BaudRateAfterSend;
			Thread receiver = new Thread(new ThreadStart(receiveProc));
			receiver.IsBackground = true;
			listening = true;
			receiver.Start();
			try
			{
				waitingLoop();
			}
			finally
			{
				listening = false;
				receiver.Join();
				lock (recvLock)
				{
					bytesToDisplay.Add(dataRecv);
					displayBytes(ByteFlowDirection.Input, true);
				}
			}
		}

		// prijimaci vlakno: prijata data do dataRecv, vyhodnoceni odezvy
		private void receiveProc()
		{
			byte[] buf = new byte[256];
			while (listening && !waitingDone)
			{
				int n;
				try
				{
					n = comPort.Read(buf, 0, buf.Length);
				}
				catch (TimeoutException)
				{
					continue;
				}
				catch (IOException)
				{
					// Mono cte linku neblokujici: kdyz po ohlaseni dat nic neprecte (EAGAIN, data vzal
					// jiny ctenar portu), ceka se dal jako na seriovem portu
					continue;
				}
				catch (Exception ex)
				{
					endWaiting(ex.Message);
					return;
				}
				lock (recvLock)
				{
					dataRecv.Add(buf, 0, n);
					checkEcho();
					bytesReceivedCount = dataRecv.Count;
					endDataWaiting();
					if (waitingTerminate != null && waitingTerminate(dataRecv))
						endWaiting();
				}
			}
		}

		private static Parity parseParity(string aParity)
		{
			int i = "NOEMS".IndexOf(aParity.ToUpper());
			if (i < 0)
				throw new ArgumentException(aParity);
			return (Parity)i;
		}

		public void ChangeParity(string aParity)
		{
			ConnectionParams[SerialParamNames[(int)ConnectionParam.Parity]] = aParity;
			if (comPort.IsOpen)
				comPort.Parity = parseParity(aParity);
		}

		// vraci true, pokud se rychlost zmenila
		public bool ChangeBaudrate(short aBaudrate)
		{
			if (param(ConnectionParam.Baudrate) == aBaudrate.ToString())
				return false;
			ConnectionParams[SerialParamNames[(int)ConnectionParam.Baudrate]] = aBaudrate.ToString();
			if (comPort.IsOpen)
				comPort.BaudRate = aBaudrate;
			return true;
		}

		public void ChangeDataBits(int aDataBits)
		{
			ConnectionParams[SerialParamNames[(int)ConnectionParam.DataBits]] = aDataBits.ToString();
			if (comPort.IsOpen)
				comPort.DataBits = aDataBits;
		}

		public void SetDTR(bool aValue)
		{
			ConnectionParams[SerialParamNames[(int)ConnectionParam.DTR]] = aValue.ToString();
			if (comPort.IsOpen)
				comPort.DtrEnable = aValue;
		}

		public void SetRTS(bool aValue)
		{
			ConnectionParams[SerialParamNames[(int)ConnectionParam.RTS]] = aValue.ToString();
			if (comPort.IsOpen)
				comPort.RtsEnable = aValue;
		}
	}
}
