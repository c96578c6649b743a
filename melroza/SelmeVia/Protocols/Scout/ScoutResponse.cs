/*
 * Parses incoming frames: in CreateFromBytes the command code at byte 3 decides which response
 * subclass wraps the buffer, and a code without a case yields a plain ScoutResponse. The nested
 * CMD struct mirrors the request one, wrapping a byte with implicit conversions and naming known
 * codes. Subclasses read their fields straight from _ByteBuffer at fixed offsets, using
 * GetMSBUshort for big-endian pairs. IsLast lets a caller that collects multi-frame replies know
 * when to stop, and the broadcast response overrides it.
 */
namespace SelmeVia.Protocols.Scout
{
	/// <summary>
	/// Класс представляет абстракцию ответа модуля ETRX357 - базовый класс всех остальных ответов.
	/// </summary>
	public class ScoutResponse : ScoutFrame
	{
		#region CMD - код команды

		/// <summary>
		/// Коды команд/ответов.
		/// </summary>
		public struct CMD
		{
			//Normal ACK.
			public const byte ACK = 0x06;
			//Reset communication.
			public const byte NAK = 0x15;
			public const byte ERROR = 0x00;
			
			/// <summary>
			/// Each RES_ code is the matching ScoutRequest.CMD code plus one; REQ_READ_CHANNEL 0x62
			/// gives RES_READ_CHANNEL 0x63.
			/// </summary>
			public const byte RES_SEND_FRAME = 0x21;
			/// <summary>
			/// The RECEIVED_ codes, END_MESSAGE_EXCHANGE and SERVICE_RESPONSE have no request code
			/// one below them in ScoutRequest.CMD.
			/// </summary>
			public const byte RECEIVED_FRAME = 0x30;
			public const byte RECEPTION_ERROR = 0x31;
			public const byte RECEIVED_FRAME_POLLING = 0x32;
			public const byte RECEIVED_BROADCAST_RESPONSE = 0x34;
			public const byte RECEIVED_FRAME_RELAYED = 0x35;
			public const byte RECEIVED_MULTIFRAME = 0x36;
			public const byte END_MESSAGE_EXCHANGE = 0x37;
			public const byte RECEIVED_BROADCAST_FRAME = 0x38;
			
			public const byte RES_WRITE_RADIO_PARAM = 0x41;
			public const byte RES_CHANGE_UART_BDRATE = 0x43;
			public const byte RES_CHANGE_TX_POWER = 0x45;
			public const byte RES_WRITE_AUTOCORR_STATE = 0x47;
			public const byte RES_READ_RADIO_PARAM = 0x51;
			public const byte RES_READ_TX_POWER = 0x55;
			public const byte RES_READ_AUTOCORR_STATE = 0x5B;
			public const byte RES_SELECT_CHANNEL = 0x61;
			public const byte RES_READ_CHANNEL = 0x63;
			public const byte RES_SELECT_PHYCONFIG = 0x65;
			public const byte RES_READ_PHYCONFIG = 0x67;
			public const byte RES_READ_REMOTE_RSSI = 0x69;
			public const byte RES_READ_LOCAL_RSSI = 0x6B;
			public const byte RES_SEND_SERVICE = 0x81;
			public const byte SERVICE_RESPONSE = 0x82;
			public const byte RES_FIRMWARE_VERSION = 0xA1;

			#region Private

			/// <summary>
			/// The struct's only field, so a default CMD equals ERROR (0x00).
			/// </summary>
			private byte _Value;
			
			#endregion
			
			#region ToString

			public override string ToString()
			{
				// Codes without a name print in decimal, so 0x39 gives "57".
				switch(_Value)
				{
					case ACK:
						return "ACK";
					case NAK:
						return "NAK";
					case ERROR:
						return "ERROR";
					case RES_SEND_FRAME:
						return "RES_SEND_FRAME";
					case RECEIVED_FRAME:
						return "RECEIVED_FRAME";
					case RECEPTION_ERROR:
						return "RECEPTION_ERROR";
					case RECEIVED_FRAME_POLLING:
						return "RECEIVED_FRAME_POLLING";
					case RECEIVED_BROADCAST_RESPONSE:
						return "RECEIVED_BROADCAST_RESPONSE";
					case RECEIVED_FRAME_RELAYED:
						return "RECEIVED_FRAME_RELAYED";
					case RECEIVED_MULTIFRAME:
						return "RECEIVED_MULTIFRAME";
					case END_MESSAGE_EXCHANGE:
						return "END_MESSAGE_EXCHANGE";
					case RECEIVED_BROADCAST_FRAME:
						return "RECEIVED_BROADCAST_FRAME";
					case RES_WRITE_RADIO_PARAM:
						return "RES_WRITE_RADIO_PARAM";
					case RES_CHANGE_UART_BDRATE:
						return "RES_CHANGE_UART_BDRATE";
					case RES_CHANGE_TX_POWER:
						return "RES_CHANGE_TX_POWER";
					case RES_WRITE_AUTOCORR_STATE:
						return "RES_WRITE_AUTOCORR_STATE";
					case RES_READ_RADIO_PARAM:
						return "RES_READ_RADIO_PARAM";
					case RES_READ_TX_POWER:
						return "RES_READ_TX_POWER";
					case RES_READ_AUTOCORR_STATE:
						return "RES_READ_AUTOCORR_STATE";
					case RES_SELECT_CHANNEL:
						return "RES_SELECT_CHANNEL";
					case RES_READ_CHANNEL:
						return "RES_READ_CHANNEL";
					case RES_SELECT_PHYCONFIG:
						return "RES_SELECT_PHYCONFIG";
					case RES_READ_PHYCONFIG:
						return "RES_READ_PHYCONFIG";
					case RES_READ_REMOTE_RSSI:
						return "RES_READ_REMOTE_RSSI";
					case RES_READ_LOCAL_RSSI:
						return "RES_READ_LOCAL_RSSI";
					case RES_SEND_SERVICE:
						return "RES_SEND_SERVICE";
					case SERVICE_RESPONSE:
						return "SERVICE_RESPONSE";
					case RES_FIRMWARE_VERSION:
						return "RES_FIRMWARE_VERSION";
					default:
						return _Value.ToString();
				}
			}
				
			#endregion
			
			#region Constructor

			/// <summary>
			/// The constructor is private, so a CMD comes only from the implicit conversion from
			/// byte or from default.
			/// </summary>
			private CMD(byte aValue) { _Value = aValue; }
				
			#endregion

			#region Conversion
			
			public static implicit operator byte(CMD aValue)
			{
				return aValue._Value; 
			}
			
			/// <summary>
			/// This lets the Command getter turn a buffer byte into a CMD without a cast.
			/// </summary>
			public static implicit operator CMD(byte aValue)
			{
				return new CMD(aValue);
			}
			
			#endregion
		}

		#endregion
		
		#region Properties

		/// <summary>
		/// Код команды.
		/// </summary>
		public CMD Command
		{
			// Read-only, unlike ScoutRequest.Command: the received bytes fix the code, and the
			// code chose this object's subclass.
			get { return _ByteBuffer[3]; }
		}
				
		#endregion
		
		#region Methods
		
		/// <summary>
		/// Defaults to true, so a single-frame response ends a reply;
		/// ScoutResponseReceivedBroadcast overrides it from its frame index.
		/// </summary>
		public virtual bool IsLast
		{
			get	{ return true; }
		}
		
		/// <summary>
		/// Конструктор
		/// </summary>
		public ScoutResponse(){}
		
		/// <summary>
		/// Конструктор
		/// </summary>
		public ScoutResponse(ByteBuffer aByteBuffer) : base(aByteBuffer){}
		
		/// <summary>
		/// Passes ScoutModuleType.Unknown, which reaches only the subclasses constructed with a
		/// module type.
		/// </summary>
		public static ScoutResponse CreateFromBytes(ByteBuffer aByteBuffer)
		{
			return CreateFromBytes(aByteBuffer, ScoutModuleType.Unknown);
		}
		
		/// <summary>
		/// Создает ответ нужного типа по коду команды.
		/// </summary>
		public static ScoutResponse CreateFromBytes(ByteBuffer aByteBuffer, ScoutModuleType aModuleType)
		{
			// Byte 3 is read with no prior length check, so the buffer must hold at least four
			// bytes.
			byte cmd = aByteBuffer[3];
			
			// Each case hands the buffer to a subclass constructor, and the subclass properties
			// decode their fields from it at fixed offsets.
			switch(cmd)
			{
				case ScoutResponse.CMD.RES_SEND_FRAME:
					return new ScoutResponseSendFrame(aByteBuffer);
				// The module type goes only to the classes that decode a remote answer: received
				// frame, polling, broadcast, relayed and service.
				case ScoutResponse.CMD.RECEIVED_FRAME:
					return new ScoutResponseReceivedFrame(aByteBuffer, aModuleType);
				case ScoutResponse.CMD.RECEPTION_ERROR:
					return new ScoutResponseReceptionError(aByteBuffer);
				case ScoutResponse.CMD.RECEIVED_FRAME_POLLING:
					return new ScoutResponseReceivedFramePolling(aByteBuffer, aModuleType);
				case ScoutResponse.CMD.RECEIVED_BROADCAST_RESPONSE:
					return new ScoutResponseReceivedBroadcast(aByteBuffer, aModuleType);
				case ScoutResponse.CMD.RECEIVED_FRAME_RELAYED:
					return new ScoutResponseReceivedFrameRelayed(aByteBuffer, aModuleType);
				case ScoutResponse.CMD.RES_WRITE_RADIO_PARAM:
					return new ScoutResponseWriteRadioParam(aByteBuffer);
				case ScoutResponse.CMD.RES_CHANGE_UART_BDRATE:
					return new ScoutResponseChangeUARTBdRate(aByteBuffer);
				case ScoutResponse.CMD.RES_CHANGE_TX_POWER:
					return new ScoutResponseChangeTxPower(aByteBuffer);
				case ScoutResponse.CMD.RES_WRITE_AUTOCORR_STATE:
					return new ScoutResponseWriteAutocorrState(aByteBuffer);
				case ScoutResponse.CMD.RES_READ_RADIO_PARAM:
					return new ScoutResponseReadRadioParam(aByteBuffer);
				case ScoutResponse.CMD.RES_READ_TX_POWER:
					return new ScoutResponseReadTxPower(aByteBuffer);
				case ScoutResponse.CMD.RES_READ_AUTOCORR_STATE:
					return new ScoutResponseReadAutocorrState(aByteBuffer);
				case ScoutResponse.CMD.RES_SELECT_CHANNEL:
					return new ScoutResponseSelectChannel(aByteBuffer);
				case ScoutResponse.CMD.RES_READ_CHANNEL:
					return new ScoutResponseReadChannel(aByteBuffer);
				case ScoutResponse.CMD.RES_SELECT_PHYCONFIG:
					return new ScoutResponseSelectPhyconfig(aByteBuffer);
				case ScoutResponse.CMD.RES_READ_PHYCONFIG:
					return new ScoutResponseReadPhyconfig(aByteBuffer);
				case ScoutResponse.CMD.RES_READ_REMOTE_RSSI:
					return new ScoutResponseReadRemoteRSSI(aByteBuffer);
				case ScoutResponse.CMD.RES_READ_LOCAL_RSSI:
					return new ScoutResponseReadLocalRSSI(aByteBuffer);
				case ScoutResponse.CMD.RES_SEND_SERVICE:
					return new ScoutResponseSendService(aByteBuffer);
				case ScoutResponse.CMD.SERVICE_RESPONSE:
					return new ScoutResponseService(aByteBuffer, aModuleType);
				case ScoutResponse.CMD.RES_FIRMWARE_VERSION:
					return new ScoutResponseFirmwareVersion(aByteBuffer);
				// ACK, NAK, ERROR, RECEIVED_MULTIFRAME, END_MESSAGE_EXCHANGE,
				// RECEIVED_BROADCAST_FRAME and any unknown code have no case and end up here.
				default:
					return new ScoutResponse(aByteBuffer);
			}
		}
		
		/// <summary>
		/// Возвращает ushort из 2-х байт в порядке big endian. 
		/// </summary>
		/// <param name="aOffset">Индекс первого байта.</param>
		/// <returns>Значение ushort</returns>
		protected ushort GetMSBUshort(int aOffset)
		{
			// High byte first, so 0x01 then 0x2C gives 0x012C, which is 300;
			// ScoutResponseReadRadioParam combines its two-byte values low byte first instead.
			return (ushort)((_ByteBuffer[aOffset] << 8) | _ByteBuffer[aOffset + 1]);
		}
		
		#endregion
	}
}
