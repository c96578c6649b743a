/*
 * Acts as an M-Bus master on the inherited communicator. Static helpers build SND_NKE, SND_UD and
 * REQ_UD2 frames through MBusFrame, and the do* methods send them with retries, either at the
 * current speed or across a list of baud rates through mbusCommunication. Each exchange loads the
 * request into the shared receivedData buffer and waits on it, so the reply there is valid only
 * until the next exchange. ReadMeter reads by primary address, or selects a meter by secondary
 * address first and deselects it once that selection has succeeded. FindMeter probes a single
 * address.
 */
using System;
using System.Resources;

using SelmeVia.Communication;

namespace SelmeVia.Protocols.MBus
{
	public class MBusProtocol : Protocol
	{
		/// <summary>
		/// Copied into each instance's RequestRepeatCount when it is constructed, so a later change
		/// affects only new instances.
		/// </summary>
		public static int DefaultRequestRepeatCount = 3;
		public int RequestRepeatCount = DefaultRequestRepeatCount;

		/// <summary>
		/// Holds the outgoing request and then the reply of the latest exchange; reading parses it
		/// straight after each request.
		/// </summary>
		protected ByteBuffer receivedData;

		private static ResourceManager rm = new ResourceManagerEx("SelmeVia.Protocols.MBus.MBusProtocol");
		private static string rsREQ_UD2{get{return rm.GetString("REQ_UD2");}}
		private static string rsSND_NKE{get{return rm.GetString("SND_NKE");}}
		private static string rsAttempt{get{return rm.GetString("Attempt");}}
		protected static string rsMBusDevice{get{return rm.GetString("MBusDevice");}}
		protected static string rsReading{get{return rm.GetString("Reading");}}
		private static string rsMeterRead{get{return rm.GetString("Meter");}}
		private static string rsCountersRead{get{return rm.GetString("CountersRead");}}
		private static string rsSecAddrSelection{get{return rm.GetString("SecondaryAddressSelection");}}
		private static string rsTryingAddress{get{return rm.GetString("Address");}}
		protected static string rsCommandSuccessfull{get{return rm.GetString("CommandSuccessfull");}}


		public MBusProtocol()
		{
			receivedData = new ByteBuffer();
		}

		/// <summary>
		/// A UserTerminate exception raised here is rethrown at once by the retry loops instead of
		/// being retried.
		/// </summary>
		protected void checkTermination()
		{
			if (Com.TestTerminate())
			{
				Com.RaiseComException(Communicator.rsUserTermination, true, ComException.ComExceptionKind.UserTerminate);
			}
		}

		/// <summary>
		/// An M-Bus long frame has its length byte at index 1 and totals that length plus 6 bytes.
		/// Example: a length of 0x0A needs 16 bytes, and fewer than 6 bytes cannot be complete.
		/// </summary>
		protected bool longFrameTerminateProc(ByteBuffer data)
		{
			if (data.Count < 6) return false;
			if (data.Count < data[1] + 6) return false;
			return true;
		}

		/// <summary>
		/// The reply counts as complete as soon as a 0xE5 acknowledge byte appears anywhere in the
		/// buffer.
		/// </summary>
		protected bool e5TerminateProc(ByteBuffer data)
		{
			return (data.IndexOf(0xE5) == -1 ? false : true);
		}

		protected void doREQ_UD2(byte address, bool type2)
		{
			Com.ShowProgress(rsREQ_UD2);
			ByteBuffer req = REQ_UD2(address, type2);
			// Stops at the first successful attempt and rethrows only the failure of the last
			// attempt. Example: with 3 attempts, the first two failures are retried and a third is
			// thrown.
			for(int i = 0; i < RequestRepeatCount; i++)
			{
				if (RequestRepeatCount > 0)  Com.ShowProgress(string.Format(rsAttempt, i+1, RequestRepeatCount));
				try
				{
					receivedData.Clear();
					receivedData.Add(req);
					checkTermination();
					Com.WaitFor(receivedData, new WaitingTerminateProc(longFrameTerminateProc));
				}
				catch(ComException ce)
				{
					if (ce.Kind == ComException.ComExceptionKind.UserTerminate) throw ce;
					if (i == RequestRepeatCount - 1) throw ce;
					continue;
				}
				break;
			}
		}

		protected void doREQ_UD2(byte address, bool type2, short[] baudRates)
		{
			ByteBuffer req = REQ_UD2(address, type2);
			mbusCommunication(address, req, new WaitingTerminateProc(longFrameTerminateProc), baudRates, RequestRepeatCount, "REQ_UD2");
		}

		protected void doSND_UD(byte address, byte ciField, ByteBuffer data)
		{
			ByteBuffer req = SND_UD(address, ciField, data);
			for(int i = 0; i < RequestRepeatCount; i++)
			{
				if (RequestRepeatCount > 0)  Com.ShowProgress(string.Format(rsAttempt, i+1, RequestRepeatCount));
				try
				{
					receivedData.Clear();
					receivedData.Add(req);
					checkTermination();

					// For address 0xff the timeout check is off during the wait, and the finally
					// block turns it back on even when the wait throws.
					if (address == 0xff) Com.CheckTimeout = false;
					try
					{
						Com.WaitForByte(receivedData, 0xE5);
					}
					finally
					{
						if (address == 0xff) Com.CheckTimeout = true;
					}
					break;
				}
				catch(ComException ce)
				{
					if (ce.Kind == ComException.ComExceptionKind.UserTerminate) throw ce;
					if (i == RequestRepeatCount - 1) throw ce;
				}
			}
		}

		protected void doSND_UD(byte address, byte ciField, ByteBuffer data, short[] baudRates)
		{
			ByteBuffer req = SND_UD(address, ciField, data);
			mbusCommunication(address, req, new WaitingTerminateProc(e5TerminateProc), baudRates, RequestRepeatCount, "SND_UD");
		}

		protected void doSND_NKE(byte address)
		{
			Com.ShowProgress(rsSND_NKE);
			ByteBuffer req = SND_NKE(address);

			if (address == 0xff) Com.CheckTimeout = false;
			try
			{
				Com.WaitForByte(req, 0xE5);
			}
			finally
			{
				if (address == 0xff) Com.CheckTimeout = true;
			}
		}

		protected virtual void displayHeaderInfo(byte address, DataHeader dataHeader, System.Collections.ArrayList counterList)
		{
			Com.ShowProgress(string.Format(rsMeterRead, address));
		}

		private void displayCountersInfo(System.Collections.ArrayList counterList, int frameStartCounter)
		{
			Com.ShowProgress(string.Format(rsCountersRead, counterList.Count - frameStartCounter));
		}

		private void secAddrSelection(SecondaryAddress address)
		{
			showStatus(rsSecAddrSelection);
			ByteBuffer data = new ByteBuffer();
			// The 8 secondary address bytes are sent as data with CI 0x52 to address 0xFD, and the
			// timeout is sized for that data plus 9 frame bytes.
			for(int i = 0; i < 8; i++)
				data.Add(address[i]);
			Com.Timeout = Com.GetDefaultTimeout(data.Count + 9, 1);
			doSND_UD(0xFD, 0x52, data);
		}

		private void secAddrDone()
		{
			// A failed deselect is swallowed so that it cannot replace the result or exception of
			// the reading.
			try
			{
				Com.Timeout = Com.GetDefaultTimeout(5, 1);
				doSND_NKE(0xfd);
			}
			catch(ComException)
			{
			}
		}			

		protected void mbusCommunication(byte aAddress, ByteBuffer aData, WaitingTerminateProc aTerminateProc, short[] aBaudRates, int aRetryCount, string aMsg)
		{
			// Tries every retry at one baud rate before moving to the next, and returns on the
			// first success. It throws after the last retry at the last rate, or at once when
			// termination was requested. Example: 2 rates and 3 retries allow up to 6 attempts.
			for(int i = 0; i < aBaudRates.Length; i++)
			{
			    ChangeBaudRate(aBaudRates[i]);
				for (int j=0; j<aRetryCount; j++)
				{
					com.ShowProgress(aMsg+", "+string.Format(rsAttempt, j+1, aRetryCount));
					try
					{
						checkTermination();
						receivedData.Clear();
						receivedData.Add(aData);
						com.WaitFor(receivedData, aTerminateProc);
					}
					catch(ComException ce)
					{
						if (com.TestTerminate()) throw ce;
						if (j == aRetryCount - 1 && i == aBaudRates.Length - 1)	throw ce;
						continue;
					}
					return;
				}
			}
		}

		public void ChangeBaudRate(short baud)
		{
			// Acts only on a SerialCommunicator. After a successful speed change it raises DTR and
			// waits the configured time, where 0 skips the wait.
			if (com is SerialCommunicator)
			{
				if ((com as SerialCommunicator).ChangeBaudrate(baud))
				{
					(com as SerialCommunicator).SetDTR(true);
					int wait_total = int.Parse(com.ConnectionParams[(int)SerialCommunicator.ConnectionParam.AutonodetWait]);
					if (wait_total != 0) com.Wait(wait_total);
				}
			}
		}

		public void InitInductionHead()
		{
			// Any exception in this sequence is swallowed, including one thrown when com is not a
			// SerialCommunicator.
			try
			{
				(com as SerialCommunicator).SetDTR(false);
				(com as SerialCommunicator).SetRTS(false);
				(com as SerialCommunicator).Wait(400);
				(com as SerialCommunicator).SetDTR(true);
				(com as SerialCommunicator).SetRTS(false);
				(com as SerialCommunicator).ChangeDataBits(7);
				(com as SerialCommunicator).Send(new ByteBuffer(new byte[]{0x2F}));
				(com as SerialCommunicator).ChangeDataBits(8);
				(com as SerialCommunicator).Wait(500);
			}
			catch{}
		}

		// reading functions
		protected void reading(ref byte address, short[] baudRates, ref DataHeader dataHeader, out bool msbFirst, System.Collections.ArrayList counterList, ByteBuffer rawData, int maxTelegrams)
		{
			Com.Timeout = Com.GetDefaultTimeout(5, 258);
			Com.StartReceiveTimeout = Com.GetDefaultStartReceiveTimeout(5, 258);
			Com.NextReceiveTimeout = Com.StartReceiveTimeout;

			// Stays on for the whole telegram loop and is reset in finally, even when parsing or
			// communication throws.
			Com.CheckDataReceive = true;
			try
			{
				bool type2 = false;
				// The reply overwrites address, so requests keep using the address first asked
				// for, such as 0xFD after a secondary selection.
				byte controlAddress = address;
				int n = 0;
				int oldCount = 0;
				bool cont;
				DataHeaderType headerType;
				do
				{
					doREQ_UD2(controlAddress, type2, baudRates);
					checkTermination();
					if (rawData != null) rawData.Add(receivedData);
					MBusFrame.ProcessLongFrame(receivedData, out msbFirst, out address, out headerType);
					if (headerType == DataHeaderType.Fixed)
					{
						cont = false;
						MBusFrame.ProcessFixedStructure(receivedData, msbFirst, ref dataHeader, counterList);
					}
					else MBusFrame.ProcessVarStructure(receivedData, msbFirst, headerType, ref dataHeader, out cont, counterList);
					// Header info is shown only for the first telegram. The count of counters
					// added by each telegram is the list size minus the size before it.
					if (n == 0)
						displayHeaderInfo(address, dataHeader, counterList);
					displayCountersInfo(counterList, oldCount);
					n++;
					oldCount = counterList.Count;
					// Alternates between control bytes 0x5B and 0x7B on successive requests. The
					// loop ends on a fixed-structure telegram, when the variable structure reports
					// no more data, or after maxTelegrams telegrams.
					type2 = !type2;
				} while(cont && n < maxTelegrams);
			}
			finally
			{
				Com.CheckDataReceive = false;
			}
		}

		protected void reading(ref byte address, ref DataHeader dataHeader, out bool msbFirst, System.Collections.ArrayList counterList, ByteBuffer rawData, int maxTelegrams)
		{
			// Uses the one configured baud rate, or 0 for a communicator that is not serial;
			// ChangeBaudRate ignores that case.
			reading(ref address, new short[]{(com is SerialCommunicator? short.Parse(com.ConnectionParams[(int)SerialCommunicator.ConnectionParam.Baudrate]): (short)0)}, ref dataHeader, out msbFirst, counterList, rawData, maxTelegrams);
		}

		// static service functions
		public static ByteBuffer REQ_UD2(byte address, bool type2)
		{
			// 0x7B and 0x5B differ only in bit 0x20, which reading toggles on each telegram.
			if (type2) return MBusFrame.CreateShortFrame(0x7b, address);
			else return MBusFrame.CreateShortFrame(0x5b, address); 
		}

		public static ByteBuffer REQ_UD2(byte address)
		{
			return REQ_UD2(address, false);
		}

		public static ByteBuffer SND_NKE(byte address)
		{
			return MBusFrame.CreateShortFrame(0x40, address);
		}
		public static ByteBuffer SND_UD(byte address, byte ciField, ByteBuffer data)
		{
			return MBusFrame.CreateLongFrame(0x53, address, ciField, data);
		}
		public static ByteBuffer SND_UD(byte address, byte ciField)
		{
			return SND_UD(address, ciField, null);
		}


		// primary address
		public virtual void ReadMeter(ref byte address, ref DataHeader dataHeader, System.Collections.ArrayList counterList, ByteBuffer rawData, bool monthlyValues)
		{
			showStatus(string.Format(rsReading, address));
			counterList.Clear();
			Com.DeviceName = rsMBusDevice;
			bool msbFirst;
			// Monthly values keep requesting telegrams until the meter stops; otherwise only one
			// telegram is read.
			int meterReadCount = monthlyValues? int.MaxValue: 1;
			reading(ref address, ref dataHeader, out msbFirst, counterList, rawData, meterReadCount);
			showStatus(rsCommandSuccessfull);
		}

		// secondary address
		public virtual void ReadMeter(SecondaryAddress secAddress, out byte address, ref DataHeader dataHeader, System.Collections.ArrayList counterList, ByteBuffer rawData, bool monthlyValues)
		{
			Com.DeviceName = rsMBusDevice;
			counterList.Clear();
			secAddrSelection(secAddress);
			try
			{
				showStatus(string.Format(rsReading, secAddress.ToString()));
				checkTermination();
				// After selection the meter is read through address 0xFD; the out address reports
				// whatever address the reply carries.
				address = 0xfd;
				bool msbFirst;
				int meterReadCount = monthlyValues? int.MaxValue: 1;
				reading(ref address, ref dataHeader, out msbFirst, counterList, rawData, meterReadCount);
				showStatus(rsCommandSuccessfull);
			}
			finally
			{
				secAddrDone();
			}
		}

		public MeterResponse FindMeter(byte address)
		{
			showStatus(string.Format(rsTryingAddress, address));
			MeterResponse response = MeterResponse.Disturbed;
			try
			{
				Com.DeviceName = rsMBusDevice;

				Com.ShowProgress(rsSND_NKE);
				ByteBuffer req = SND_NKE(address);

				// After the wait, req holds the received bytes. No bytes give None and exactly one
				// 0xE5 gives OneMeter. Any other reply, or a ComException without termination,
				// leaves Disturbed.
				Com.WaitForTime(req, Com.GetDefaultTimeout(req.Count, 1));
				if (req.Count == 0)
					response = MeterResponse.None;
				else if (req.Count == 1 && req[0] == 0xE5)
					response = MeterResponse.OneMeter;
				else
					response = MeterResponse.Disturbed;
			}
			catch (ComException ce)
			{
				if (Com.TestTerminate()) throw ce;
			}

			return response;
		}
	}
}
