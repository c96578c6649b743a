/*
 * Drives a serial reading device in two ways: a read started by the host, and a loop that waits
 * for reads the device starts itself. The static helpers configure a SerialCommunicator with fixed
 * timing and connection settings. Open switches the device on through native calls and connects,
 * and both read paths call it first. Received frames are judged complete by SmartGunDone. Raw
 * bytes and parsed messages are reported through the DataSent, DataReceived and MessageReceived
 * delegates.
 */
using System;
using System.Text;
using System.Resources;
using System.Runtime.InteropServices;  // For DllImport attribute
using SelmeVia;
using SelmeVia.Communication;

namespace SelmeVia.Protocols.Alreno
{
    public class AlrenoProtocol : Protocol
    {
        static ResourceManager rm = new ResourceManagerEx("SelmeVia.Protocols.Alreno.AlrenoProtocol");
        public static SelmeVia.Communication.SerialCommunicator MakeTypicalRS232communicator(int serialPortNumber)
        {
            SerialCommunicator com = new SerialCommunicator();
            SetTypicalRS232communicator(com, serialPortNumber);
            return com;
        }

        /// <summary>
        /// Fills the first eight connection parameters by position in
        /// SerialCommunicator.SerialParamNames, so the order of the values below must follow that
        /// array.
        /// </summary>
        public static void SetTypicalRS232communicator(SerialCommunicator serialCommunic, int serialPortNumber)
        {
            serialCommunic.DeviceName = "Alreno SmartGun";
            serialCommunic.ReplyDelay = 1500;   // ms
            serialCommunic.TimeoutScale = 3.0;
            serialCommunic.ByteDisplayMode = Communicator.ByteDisplayModes.Hex;	// for debugging

			serialCommunic.ConnectionParams[SerialCommunicator.SerialParamNames[0]] = serialPortNumber.ToString();
			serialCommunic.ConnectionParams[SerialCommunicator.SerialParamNames[1]] = "300";
			serialCommunic.ConnectionParams[SerialCommunicator.SerialParamNames[2]] = "E";
			serialCommunic.ConnectionParams[SerialCommunicator.SerialParamNames[3]] = "7";
			serialCommunic.ConnectionParams[SerialCommunicator.SerialParamNames[4]] = "1";
			serialCommunic.ConnectionParams[SerialCommunicator.SerialParamNames[5]] = "True";
			serialCommunic.ConnectionParams[SerialCommunicator.SerialParamNames[6]] = "False";
			serialCommunic.ConnectionParams[SerialCommunicator.SerialParamNames[7]] = "800";
            serialCommunic.BaudRateAfterSend = 0;
            serialCommunic.Timeout = 2000;   // ms
            serialCommunic.IgnoreNoResponse = true;
        }

        // SetPower
        [DllImport("WAP_IO")]
        private static extern int S_SetPower(int On);

        // This API tells the GPIO whether inverted or non-inverted TTL is used.
        [DllImport("WAP_IO")]
        private static extern int S_SetTTLMode(int Inverted);

        protected AlrenoError _ErrorCode;
        protected string _ErrorMessage;

        public AlrenoError ErrorCode
        {
            get { return _ErrorCode; }
        }
        public string ErrorMessage
        {
            get { return _ErrorMessage; }
        }


        /// <summary>
        /// Does nothing when already connected or when com is not a SerialCommunicator. Otherwise
        /// it sets the TTL mode, turns power on, and waits one second before connecting.
        /// </summary>
        public void Open()
        {
            if (!com.Connected && com is SerialCommunicator)
            {
                S_SetTTLMode(0);
                S_SetPower(1);
                System.Threading.Thread.Sleep(1000);
                SerialCommunicator comSer = (SerialCommunicator)com;
                comSer.waitBeforeSend = 0;
                comSer.Connect();
            }
        }

        /// <summary>
        /// Returns the parsed message, or null. On null, ErrorCode and ErrorMessage give the cause.
        /// The exception is an empty reply, which returns null and leaves ErrorCode at None.
        /// </summary>
        public AlrenoMessage CommandedRead()
        {
            ByteBuffer buffer = new ByteBuffer();
            _ErrorCode = AlrenoError.None;
            _ErrorMessage = null;
            try
            {
                Open();
                buffer.Add((byte)'(');
                DoDataSent(buffer);
                // Sends '(' and then waits a fixed 250 ms.
                com.WaitForTime(buffer, 250);
                // G zum starten des Auslesevorgangs
                buffer.Clear();
                buffer.Add((byte)'G');
                com.SleepTime = 20;
                com.Timeout = 6000;
                DoDataSent(buffer);
                // Waits up to 6000 ms for any reply to 'G'; SmartGunReady accepts the first byte
                // received.
                com.WaitFor(buffer, new WaitingTerminateProc(SmartGunReady));
                if (buffer.Count > 0) DoDataReceived(buffer.GetRange(0, buffer.Count));
                // cr sendet alle Daten
                DoShowComStatus("Reading ...");
                buffer.Clear();
                buffer.Add((byte)'\r');
                com.Timeout = 35000;
                DoDataSent(buffer);
                // The carriage return starts the data transfer, which may take up to 35000 ms. The
                // wait ends when SmartGunDone sees a complete frame.
                com.WaitFor(buffer, new WaitingTerminateProc(SmartGunDone));
                DoShowComStatus("Parsing ...");
            }
            catch (Exception e)
            {
                // A timeout with no data at all is reported as the device not being connected. The
                // None check below keeps that code from being replaced by the generic readout
                // failure.
                if (e is ComException && ((ComException)e).Kind == ComException.ComExceptionKind.TimeoutWithoutData)
                {
                    _ErrorCode = AlrenoError.ReadingDeviceNotConnected;
                    _ErrorMessage = e.Message + "\r\n" + rsReadingDeviceNotConnected + ".";
                }
                if (_ErrorCode == AlrenoError.None)
                {
                    _ErrorCode = AlrenoError.ReadoutFailed;
                    _ErrorMessage = rsReadoutFailed + ". " + e.Message;
                }
                com.ShowProgress(_ErrorMessage);
                return null;
            }
            if (buffer.Count == 0) return null;
            DoDataReceived(buffer);
            byte[] aData = (byte[])buffer;
            if (!AlrenoMessage.IsValid(aData))
            {
                _ErrorCode = AlrenoError.InvalidDataFormat;
                _ErrorMessage = rsInvalidDataFormat;
                return null;
            }
            return new AlrenoMessage(aData);
        }

        static string rsReadoutFailed
        {
            get { return rm.GetString("ReadoutFailed"); }
        }
        static string rsReadingDeviceNotConnected
        {
            get { return rm.GetString("ReadingDeviceNotConnected"); }
        }
        static string rsInvalidDataFormat
        {
            get { return rm.GetString("InvalidDataFormat"); }
        }

        private bool _SwitchInitiatedReadTerminated = false;

        /// <summary>
        /// Runs on the calling thread until SwitchInitiatedReadStop sets the flag. Each pass waits
        /// up to 1000 ms for '[' or '(' from the device. If nothing arrives, DoEvents lets queued
        /// UI events run, among them one that may call SwitchInitiatedReadStop.
        /// </summary>
        public void SwitchInitiatedRead()
        {
            try
            {
                Open();
            }
            catch (Exception e)
            {
                com.ShowProgress(e.Message);
                return;
            }
            byte[] data = new byte[] { (byte)'[', (byte)'(' };
            ByteBuffer cr = new ByteBuffer("\r");

            ByteBuffer buffer = new ByteBuffer();
            _SwitchInitiatedReadTerminated = false;
            while (!_SwitchInitiatedReadTerminated)
            {
                buffer.Clear();
                com.Timeout = 1000;
                try
                {
                    com.WaitForByte(buffer, data);    // ( dialog bits change
                    if (buffer.Count == 0) System.Windows.Forms.Application.DoEvents();
                    else
                    {
                        buffer.Clear();
                        buffer.Add((byte)'\r');
                        com.Timeout = 30000;
                        DoDataSent(buffer);
                        com.WaitFor(buffer, new WaitingTerminateProc(SmartGunDone));
                        if (buffer.Count > 0)
                        {
                            DoDataSent(cr);
                            com.Send(cr);
                            DoDataReceived(buffer.GetRange(0, buffer.Count));
                            DoMessageReceived(new AlrenoMessage((byte[])buffer));
                        }
                    }
                }
                catch (Exception e)
                {
                    com.ShowProgress(e.Message);
                    System.Windows.Forms.Application.DoEvents();
                }
            }
        }

        public void SwitchInitiatedReadStop()
        {
            _SwitchInitiatedReadTerminated = true;
        }

        private bool SmartGunReady(ByteBuffer dataBuffer)
        {
            return dataBuffer.Count > 0;
        }

        /// <summary>
        /// Skips any leading '(', ')', '[' or ']' bytes, then accepts two frame shapes. One starts
        /// with 0x02 and ends with 0x03; the other starts with ';' (0x3b) and ends with a carriage
        /// return (0x0d). Example: "(" 0x02 … 0x03 returns true. A buffer made only of bracket
        /// bytes returns false.
        /// </summary>
        private bool SmartGunDone(ByteBuffer dataBuffer)
        {
            int i;
            for (i = 0; i < dataBuffer.Count; i++)
            {
                if (dataBuffer[i] != '(' && dataBuffer[i] != ')' &&
                        dataBuffer[i] != '[' && dataBuffer[i] != ']') break;
            }
            if (i >= dataBuffer.Count) return false;
            if (dataBuffer[i] == 0x02 &&
                    dataBuffer[dataBuffer.Count - 1] == 0x03) return true;
            if (dataBuffer[i] == 0x3b &&
                    dataBuffer[dataBuffer.Count - 1] == 0x0d) return true;
            return false;
        }

        /// <summary>
        /// Public delegate fields rather than events; the Do* methods call each one only when it is
        /// assigned.
        /// </summary>
        public AlrenoDataCarryHandler DataSent;
        public AlrenoDataCarryHandler DataReceived;
        public AlrenoMessageReceivedHandler MessageReceived;

        protected void DoDataSent(ByteBuffer aData)
        {
            if (DataSent != null) DataSent(this, aData);
        }

        protected virtual void DoDataReceived(ByteBuffer aData)
        {
            if (DataReceived != null) DataReceived(this, aData);
        }

        protected virtual void DoMessageReceived(AlrenoMessage aMessage)
        {
            if (MessageReceived != null) MessageReceived(this, aMessage);
        }

        protected virtual void DoShowComStatus(string aMessage)
        {
            if (com.OnShowState != null) com.OnShowState(aMessage);
        }


        protected virtual void DoShowComProgress(string aMessage)
        {
            if (com.OnShowProgress != null) com.OnShowProgress(aMessage);
        }

    }
}
