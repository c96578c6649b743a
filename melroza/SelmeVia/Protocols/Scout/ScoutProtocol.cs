using System;
using System.Collections;
using System.Resources;
using SelmeVia.Communication;

namespace SelmeVia.Protocols.Scout
{
	/// <summary>
	/// Driver of the Scout radio modem (Wavecard) on a serial line. Frames: FF 02 LEN CMD data CRC 03.
	/// The modem acknowledges each request (ACK frame) and then sends its response frames; for a
	/// remote request these are the send status and then the module's answer (or a reception error).
	/// Each response frame is acknowledged by an ACK frame.
	/// </summary>
	public class ScoutProtocol : Protocol
	{
		/// <summary>
		/// Meter types of Scout modules (MeterType ids).
		/// </summary>
		public class DeviceType
		{
			public class TypeID
			{
				public const short ScoutMBMBus = MeterType.ScoutMB;
				public const short ScoutSMB = MeterType.ScoutS;
				public const short ScoutSLMBV2 = MeterType.ScoutSV2;
				public const short Digits9l = MeterType.WaterMeter;
			}
		}

		static ResourceManager rm = new ResourceManagerEx("SelmeVia.Protocols.Scout.ScoutProtocol");
		static string rsNoWavecardAnswer { get { return rm.GetString("rsNoWavecardAnswer"); } }
		static string rsStrangePortAnswer { get { return rm.GetString("rsStrangePortAnswer"); } }
		static string rsInvalidResponse { get { return rm.GetString("rsInvalidResponse"); } }
		static string rsRequestRefused { get { return rm.GetString("rsRequestRefused"); } }
		static string rsSendFrameFailed { get { return rm.GetString("rsSendFrameFailed"); } }
		static string rsRemoteNoAcknowledge { get { return rm.GetString("rsRemoteNoAcknowledge"); } }
		static string rsRemoteNoResponse { get { return rm.GetString("rsRemoteNoResponse"); } }
		static string rsRepeaterNoResponse { get { return rm.GetString("rsRepeaterNoResponse"); } }
		static string rsInvalidRadioParameter { get { return rm.GetString("rsInvalidRadioParameter"); } }
		static string rsMBusExchangeFailed { get { return rm.GetString("rsMBusExchangeFailed"); } }

		/// <summary>
		/// Wake-up length (ms) the modem uses after a reset.
		/// </summary>
		public const int DefaultWakeupLength = 10000;

		protected int _ErrorCode;
		protected string _ErrorMessage = "";
		protected ScoutRoute _RelayRoute = new ScoutRoute();
		protected bool _RelayRouteStatus;
		protected int _WakeupLength = DefaultWakeupLength;
		protected int _RadioUserTimeout = 20;
		protected ScoutExchangeStatus _ExchangeStatus;
		// module types of the addresses by their GET_TYPE answers (the answer to some commands depends on it)
		private Hashtable _ModuleTypes = new Hashtable();

		/// <summary>
		/// Every frame received from the modem (ACK frames aside).
		/// </summary>
		public event ScoutFrameReceivedHandler FrameReceived;

		/// <summary>
		/// Scout module with M-Bus meters (ScoutMB) through which SendMBusRequest goes.
		/// </summary>
		public ScoutAddress MBusModuleAddress;

		public string ErrorMessage
		{
			get { return _ErrorMessage; }
		}

		/// <summary>
		/// Repeaters the modem relays remote frames through (while RelayRouteStatus is on).
		/// </summary>
		public ScoutRoute RelayRoute
		{
			get { return _RelayRoute; }
			set
			{
				WriteRadioParam(new ScoutRequestWriteRadioParam(ScoutRadioParamNO.RELAY_ROUTE, value));
				_RelayRoute = value;
			}
		}

		public bool RelayRouteStatus
		{
			get { return _RelayRouteStatus; }
			set
			{
				WriteRadioParam(new ScoutRequestWriteRadioParam(ScoutRadioParamNO.RELAY_ROUTE_STATUS, (object)value));
				_RelayRouteStatus = value;
			}
		}

		/// <summary>
		/// Length of the radio wake-up in ms (at most 10000).
		/// </summary>
		public int WakupLength
		{
			get { return _WakeupLength; }
			set
			{
				WriteRadioParam(new ScoutRequestWriteRadioParam(ScoutRadioParamNO.WAKEUP_LENGTH, value));
				_WakeupLength = value > 10000 ? 10000 : value;
			}
		}

		/// <summary>
		/// Time the modem waits for a remote answer, in 100 ms.
		/// </summary>
		public int RadioUserTimeout
		{
			get { return _RadioUserTimeout; }
			set
			{
				WriteRadioParam(new ScoutRequestWriteRadioParam(ScoutRadioParamNO.RADIO_USER_TIMEOUT, (byte)value));
				_RadioUserTimeout = value;
			}
		}

		/// <summary>
		/// Whether the modem reports failed remote exchanges (error frame) and their status.
		/// </summary>
		public ScoutExchangeStatus ExchangeStatus
		{
			get { return _ExchangeStatus; }
			set
			{
				WriteRadioParam(new ScoutRequestWriteRadioParam(ScoutRadioParamNO.EXCHANGE_STATUS, (byte)value));
				_ExchangeStatus = value;
			}
		}

		/// <summary>
		/// Initializes the serial communicator to the modem's settings (9600 Bd, 8N1).
		/// </summary>
		public static void SetTypicalRS232communicator(SerialCommunicator aCommunicator, int aPortNumber)
		{
			aCommunicator.DeviceName = "Scout Wavecard";
			aCommunicator.ReplyDelay = 0;
			aCommunicator.TimeoutScale = 1;
			aCommunicator.ByteDisplayMode = Communicator.ByteDisplayModes.Hex;

			aCommunicator.ConnectionParams[SerialCommunicator.SerialParamNames[0]] = aPortNumber.ToString();
			aCommunicator.ConnectionParams[SerialCommunicator.SerialParamNames[1]] = "9600";
			aCommunicator.ConnectionParams[SerialCommunicator.SerialParamNames[2]] = "N";
			aCommunicator.ConnectionParams[SerialCommunicator.SerialParamNames[3]] = "8";
			aCommunicator.ConnectionParams[SerialCommunicator.SerialParamNames[4]] = "1";
			aCommunicator.ConnectionParams[SerialCommunicator.SerialParamNames[5]] = "True";
			aCommunicator.ConnectionParams[SerialCommunicator.SerialParamNames[6]] = "True";
			aCommunicator.ConnectionParams[SerialCommunicator.SerialParamNames[7]] = "0";

			aCommunicator.Timeout = 3000;
			aCommunicator.StartReceiveTimeout = 3000;
			aCommunicator.CheckDataReceive = false;
			aCommunicator.ClearEcho = false;
			aCommunicator.IgnoreNoResponse = true;
			aCommunicator.BaudRateAfterSend = 0;
		}

		/// <summary>
		/// Resets the modem's communication (NAK frame) and its radio settings to their defaults.
		/// </summary>
		public void ResetWavecard()
		{
			Com.Send(new ByteBuffer(ScoutFrame.NAKFrame));
			ResetCommunicator();
		}

		/// <summary>
		/// Forgets the radio settings kept for the modem (relay route, wake-up length, timeouts).
		/// </summary>
		public void ResetCommunicator()
		{
			_RelayRoute = new ScoutRoute();
			_RelayRouteStatus = false;
			_WakeupLength = DefaultWakeupLength;
			_RadioUserTimeout = 20;
			_ExchangeStatus = 0;
		}

		/// <summary>
		/// Sends a request to the modem itself and returns its response. Throws ScoutException.
		/// </summary>
		public ScoutResponse SendLocalRequest(ScoutRequest aRequest)
		{
			ArrayList frames = Exchange(aRequest.AsByteBuffer, Com.Timeout, new WaitingTerminateProc(IsLocalDone),
				ScoutExceptionKind.LocalResponseReadFailed, rsInvalidResponse);
			return ScoutResponse.CreateFromBytes(LastFrame(frames));
		}

		/// <summary>
		/// Sends a frame to a remote module (through the relay route when it is on) and returns the
		/// module's answer, or null with ErrorCode/ErrorMessage set when the exchange fails.
		/// </summary>
		public ScoutResponseRemote SendFrame(ScoutRequestRemote aRequest)
		{
			_ErrorCode = (int)ScoutExceptionKind.None;
			_ErrorMessage = "";
			try
			{
				ArrayList frames = Exchange(aRequest.AsByteBuffer, RemoteTimeout(), new WaitingTerminateProc(IsRemoteDone),
					ScoutExceptionKind.RemoteNoResponse, rsRemoteNoResponse);
				ScoutResponse response = ScoutResponse.CreateFromBytes(LastFrame(frames), ModuleType(aRequest));
				if (response is ScoutResponseReceptionError)
					throw ReceptionError((ScoutResponseReceptionError)response);
				if (!(response is ScoutResponseRemote))
					throw new ScoutException(ScoutExceptionKind.CommunicationFailed, rsSendFrameFailed);
				ScoutAnswerGetType type = ((ScoutResponseRemote)response).Answer as ScoutAnswerGetType;
				if (type != null)
					_ModuleTypes[aRequest.Address.AsHexString] = type.ModuleType;
				return (ScoutResponseRemote)response;
			}
			catch (ScoutException aEx)
			{
				_ErrorCode = (int)aEx.Kind;
				_ErrorMessage = aEx.Message;
				Com.ShowProgress(aEx.Message);
				return null;
			}
		}

		/// <summary>
		/// Sends a broadcast request and returns the answers of all modules that replied (one
		/// response with no module when none did).
		/// </summary>
		public ScoutResponseReceivedBroadcast[] SendBroadcast(ScoutRequestSendBroadcast aRequest)
		{
			ArrayList frames = Exchange(aRequest.AsByteBuffer, RemoteTimeout(), new WaitingTerminateProc(IsBroadcastDone),
				ScoutExceptionKind.RemoteNoResponse, rsRemoteNoResponse);
			ArrayList result = new ArrayList();
			foreach (ByteBuffer frame in frames)
			{
				ScoutResponse response = ScoutResponse.CreateFromBytes(frame);
				if (response is ScoutResponseReceptionError)
					throw ReceptionError((ScoutResponseReceptionError)response);
				if (response is ScoutResponseReceivedBroadcast)
					result.Add(response);
			}
			return (ScoutResponseReceivedBroadcast[])result.ToArray(typeof(ScoutResponseReceivedBroadcast));
		}

		/// <summary>
		/// Reads internal parameters of a module; null (with the error set) when it fails.
		/// </summary>
		public ScoutInternalParameter[] ReadInternalParameters(ScoutAddress aAddress, ScoutInternalParameterID[] aParameters)
		{
			ScoutResponseRemote response = SendFrame(new ScoutRequestSendFrame(aAddress,
				new ScoutCommandReadInternalParameters(aParameters)));
			if (response == null)
				return null;
			ScoutAnswerReadInternalParameters answer = response.Answer as ScoutAnswerReadInternalParameters;
			if (answer == null)
				return InvalidAnswer<ScoutInternalParameter[]>();
			ScoutInternalParameter[] result = new ScoutInternalParameter[answer.Parameters.Count];
			for (int i = 0; i < result.Length; i++)
				result[i] = answer.Parameters[i];
			return result;
		}

		public ScoutInternalParameter ReadInternalParameter(ScoutAddress aAddress, ScoutInternalParameterID aParameter)
		{
			ScoutInternalParameter[] result = ReadInternalParameters(aAddress, new ScoutInternalParameterID[] { aParameter });
			if (result == null)
				return null;
			if (result.Length == 0)
				return InvalidAnswer<ScoutInternalParameter>();
			return result[0];
		}

		/// <summary>
		/// Writes one internal parameter of a module and returns its write status; null (with the
		/// error set) when the exchange fails.
		/// </summary>
		public ScoutWriteInternalParameterStatus WriteInternalParameter(ScoutAddress aAddress, ScoutInternalParameterID aParameter, object aValue)
		{
			ScoutResponseRemote response = SendFrame(new ScoutRequestSendFrame(aAddress,
				new ScoutCommandWriteInternalParameters(aParameter, aValue)));
			if (response == null)
				return null;
			ScoutAnswerWriteInternalParameters answer = response.Answer as ScoutAnswerWriteInternalParameters;
			if (answer == null || answer.ParameterStatus.Length == 0)
				return InvalidAnswer<ScoutWriteInternalParameterStatus>();
			return answer.ParameterStatus[0];
		}

		/// <summary>
		/// Sends an M-Bus frame to the meters behind the ScoutMB module MBusModuleAddress and returns
		/// the meter's reply frame (empty when the meter did not reply).
		/// </summary>
		public ByteBuffer SendMBusRequest(ByteBuffer aFrame)
		{
			ScoutResponseRemote response = SendFrame(new ScoutRequestSendFrame(MBusModuleAddress,
				new ScoutCommandSendMBusFrame(aFrame)));
			if (response == null)
				throw new ScoutException((ScoutExceptionKind)_ErrorCode, _ErrorMessage);
			ScoutAnswerSendMBusFrame answer = response.Answer as ScoutAnswerSendMBusFrame;
			if (answer == null)
				throw new ScoutException(ScoutExceptionKind.ErrorInMBusReading, rsMBusExchangeFailed);
			if (answer.Status == ScoutMBusExchangeStatus.Error)
				return new ByteBuffer();
			return answer.MBusFrame;
		}

		#region Frames

		// type of the addressed module: CLEAR_MBUS_DATALOGGER (with the M-Bus address) goes to a ScoutMB
		// module only, else as its GET_TYPE answer told
		private ScoutModuleType ModuleType(ScoutRequestRemote aRequest)
		{
			ByteBuffer frame = aRequest.AsByteBuffer; // address at 4, command at 10, CRC and ETX after it
			if (frame[10] == ScoutCommand.APPLCMD.CLEAR_MBUS_DATALOGGER && frame.Count == 10 + 2 + 3)
				return ScoutModuleType.ScoutMB;
			object type = _ModuleTypes[aRequest.Address.AsHexString];
			return type == null ? ScoutModuleType.Unknown : (ScoutModuleType)type;
		}

		private T InvalidAnswer<T>() where T : class
		{
			_ErrorCode = (int)ScoutExceptionKind.CommunicationFailed;
			_ErrorMessage = rsInvalidResponse;
			return null;
		}

		// timeout of a remote exchange: wake-up and the modem's answer timeout on each hop
		private int RemoteTimeout()
		{
			int hops = _RelayRouteStatus ? _RelayRoute.Count + 1 : 1;
			return (_WakeupLength + _RadioUserTimeout * 100) * hops + Com.Timeout;
		}

		private void WriteRadioParam(ScoutRequestWriteRadioParam aRequest)
		{
			ScoutResponseWithStatus response = SendLocalRequest(aRequest) as ScoutResponseWithStatus;
			if (response == null || !response.ReadOK)
				throw new ScoutException(ScoutExceptionKind.InvalidRadioParametrValue, rsInvalidRadioParameter);
		}

		/// <summary>
		/// Sends the request, waits until aDone says the exchange is complete and acknowledges every
		/// response frame. Returns the response frames (ACK frames left out); when the modem answered
		/// but the exchange did not complete, throws aNoAnswerKind.
		/// </summary>
		private ArrayList Exchange(ByteBuffer aRequest, int aTimeout, WaitingTerminateProc aDone,
			ScoutExceptionKind aNoAnswerKind, string aNoAnswerMessage)
		{
			ByteBuffer data = new ByteBuffer(aRequest);
			int oldTimeout = Com.Timeout;
			Com.Timeout = aTimeout;
			try
			{
				Com.WaitFor(data, aDone);
			}
			catch (ComException aEx)
			{
				if (aEx.Kind == ComException.ComExceptionKind.TimeoutWithoutData)
					throw new ScoutException(ScoutExceptionKind.NoAcknowledge, rsNoWavecardAnswer);
				if (aEx.Kind != ComException.ComExceptionKind.TimeoutWithData)
					throw;
			}
			finally
			{
				Com.Timeout = oldTimeout;
			}

			if (data.Count == 0)
				throw new ScoutException(ScoutExceptionKind.NoAcknowledge, rsNoWavecardAnswer);
			if (data[0] != ScoutFrame.MARK || (data.Count > 1 && data[1] != ScoutFrame.STX))
				throw new ScoutException(ScoutExceptionKind.StrangePortRequest, rsStrangePortAnswer);

			ArrayList frames = new ArrayList();
			foreach (ByteBuffer frame in SplitFrames(data))
			{
				if (!ScoutFrame.IsValid(frame))
					throw new ScoutException(ScoutExceptionKind.LocalResponseReadFailed, rsInvalidResponse);
				if (ScoutFrame.IsACK(frame))
					continue;
				if (ScoutFrame.IsNAK(frame) || ScoutFrame.IsERROR(frame))
					throw new ScoutException(ScoutExceptionKind.LocalRequestSendFailed, rsRequestRefused);
				Com.Send(new ByteBuffer(ScoutFrame.ACKFrame));
				if (FrameReceived != null)
					FrameReceived(this, frame);
				frames.Add(frame);
			}
			if (!aDone(data) || frames.Count == 0)
				throw new ScoutException(aNoAnswerKind, aNoAnswerMessage);
			return frames;
		}

		// the whole frames at the start of the data
		private static ArrayList SplitFrames(ByteBuffer aData)
		{
			ArrayList frames = new ArrayList();
			int offset = 0;
			while (aData.Count - offset >= 7)
			{
				ByteBuffer rest = aData.GetRange(offset, aData.Count - offset);
				if (!ScoutFrame.IsWhole(rest))
					break;
				int length = ScoutFrame.GetFrameLength(rest);
				frames.Add(rest.GetRange(0, length));
				offset += length;
			}
			return frames;
		}

		private static ByteBuffer LastFrame(ArrayList aFrames)
		{
			return (ByteBuffer)aFrames[aFrames.Count - 1];
		}

		// a response other than ACK has come (NAK and ERROR end the exchange too)
		private static bool IsLocalDone(ByteBuffer aData)
		{
			foreach (ByteBuffer frame in SplitFrames(aData))
				if (!ScoutFrame.IsACK(frame))
					return true;
			return false;
		}

		// the module's answer, a reception error or a failed send status has come
		private static bool IsRemoteDone(ByteBuffer aData)
		{
			foreach (ByteBuffer frame in SplitFrames(aData))
			{
				byte cmd = frame[3];
				if (cmd == ScoutResponse.CMD.RES_SEND_FRAME)
				{
					if (frame[4] != (byte)ScoutResponseStatus.OK)
						return true;
				}
				else if (cmd != ScoutResponse.CMD.ACK)
					return true;
			}
			return false;
		}

		// the last broadcast answer or a reception error has come
		private static bool IsBroadcastDone(ByteBuffer aData)
		{
			foreach (ByteBuffer frame in SplitFrames(aData))
			{
				byte cmd = frame[3];
				if (cmd == ScoutResponse.CMD.RECEIVED_BROADCAST_RESPONSE)
				{
					if (new ScoutResponseReceivedBroadcast(frame, ScoutModuleType.Unknown).IsLast)
						return true;
				}
				else if (cmd != ScoutResponse.CMD.ACK && cmd != ScoutResponse.CMD.RES_SEND_FRAME)
					return true;
			}
			return false;
		}

		private ScoutException ReceptionError(ScoutResponseReceptionError aError)
		{
			if (aError.ErrorType == ScoutErrorType.AcknowledgementNotReceived)
				return new ScoutException(ScoutExceptionKind.RemoteNoAcknowledge, rsRemoteNoAcknowledge);
			if (aError.ExchangeMode == ScoutExchangeMode.Relaying && aError.RelayCounter < _RelayRoute.Count)
				return new ScoutException(ScoutExceptionKind.RepeaterNoResponse, rsRepeaterNoResponse, aError.RelayCounter + 1);
			return new ScoutException(ScoutExceptionKind.RemoteNoResponse, rsRemoteNoResponse);
		}

		#endregion
	}
}
