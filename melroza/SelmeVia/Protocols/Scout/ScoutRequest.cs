/*
 * Models an outgoing request frame whose command code sits at byte 3 of the byte buffer inherited
 * from ScoutFrame. The nested CMD struct wraps that byte and names known codes for display. It
 * converts implicitly to and from byte, so the plain byte constants can be passed wherever a CMD
 * is expected. Setting Command writes the byte and then calls Invalidate, the order every
 * buffer-changing setter in the request classes follows. Constructors pass the code and a frame
 * length to ScoutFrame, with 7 as the default length.
 */
namespace SelmeVia.Protocols.Scout
{
	public class ScoutRequest : ScoutFrame
	{
		#region CMD - код команды

		/// <summary>
		/// Коды передаваемых команд/запросов.
		/// </summary>
		public struct CMD
		{
			public const byte ACK = 0x06;
			public const byte NAK = 0x15;
			public const byte ERROR = 0x00;
			/// <summary>
			/// The REQ_ codes are all even, and most have a reply one higher in ScoutResponse.CMD:
			/// REQ_SEND_FRAME 0x20 pairs with RES_SEND_FRAME 0x21, and REQ_FIRMWARE_VERSION 0xA0
			/// pairs with RES_FIRMWARE_VERSION 0xA1.
			/// </summary>
			public const byte REQ_SEND_FRAME = 0x20;
			public const byte REQ_SEND_MESSAGE = 0x22;
			public const byte REQ_SEND_BROADCAST_RESPONSE = 0x24;
			public const byte REQ_SEND_POLLING = 0x26;
			public const byte REQ_SEND_BROADCAST = 0x28;
			public const byte REQ_SEND_BROADCAST_MESSAGE = 0x2A;
			
			public const byte REQ_WRITE_RADIO_PARAM = 0x40;
			public const byte REQ_CHANGE_UART_BDRATE = 0x42;
			public const byte REQ_CHANGE_TX_POWER = 0x44;
			public const byte REQ_WRITE_AUTOCORR_STATE = 0x46;

			public const byte REQ_READ_RADIO_PARAM = 0x50;
			public const byte REQ_READ_TX_POWER = 0x54;
			public const byte REQ_READ_AUTOCORR_STATE = 0x5A;

			public const byte REQ_SELECT_CHANNEL = 0x60;
			public const byte REQ_READ_CHANNEL = 0x62;

			public const byte REQ_SELECT_PHYCONFIG = 0x64;
			public const byte REQ_READ_PHYCONFIG = 0x66;

			public const byte REQ_READ_REMOTE_RSSI = 0x68;
			public const byte REQ_READ_LOCAL_RSSI = 0x6A;

			public const byte REQ_SEND_SERVICE = 0x80;

			public const byte REQ_FIRMWARE_VERSION = 0xA0;
			
			public const byte MODE_TEST = 0xB0;
			
			#region Private
			
			/// <summary>
			/// The struct's only state, so default(CMD) holds 0.
			/// </summary>
			private byte _Value;

			#endregion
			
			#region ToString

			public override string ToString()
			{
				// Codes without a name print as a decimal number, so a raw 0x12 gives "18".
				switch(_Value)
				{
					case ACK:
						return "ACK";
					case NAK:
						return "NAK";
					case REQ_SEND_FRAME:
						return "REQ_SEND_FRAME";
					case REQ_SEND_MESSAGE:
						return "REQ_SEND_MESSAGE";
					case REQ_SEND_BROADCAST_RESPONSE:
						return "REQ_SEND_BROADCAST_RESPONSE";
					case REQ_SEND_POLLING:
						return "REQ_SEND_POLLING";
					case REQ_SEND_BROADCAST:
						return "REQ_SEND_BROADCAST";
					case REQ_SEND_BROADCAST_MESSAGE:
						return "REQ_SEND_BROADCAST_MESSAGE";
					case REQ_WRITE_RADIO_PARAM:
						return "REQ_WRITE_RADIO_PARAM";
					case REQ_CHANGE_UART_BDRATE:
						return "REQ_CHANGE_UART_BDRATE";
					case REQ_CHANGE_TX_POWER:
						return "REQ_CHANGE_TX_POWER";
					case REQ_WRITE_AUTOCORR_STATE:
						return "REQ_WRITE_AUTOCORR_STATE";
					case REQ_READ_RADIO_PARAM:
						return "REQ_READ_RADIO_PARAM";
					case REQ_READ_TX_POWER:
						return "REQ_READ_TX_POWER";
					case REQ_READ_AUTOCORR_STATE:
						return "REQ_READ_AUTOCORR_STATE";
					case REQ_SELECT_CHANNEL:
						return "REQ_SELECT_CHANNEL";
					case REQ_READ_CHANNEL:
						return "REQ_READ_CHANNEL";
					case REQ_SELECT_PHYCONFIG:
						return "REQ_SELECT_PHYCONFIG";
					case REQ_READ_PHYCONFIG:
						return "REQ_READ_PHYCONFIG";
					case REQ_READ_REMOTE_RSSI:
						return "REQ_READ_REMOTE_RSSI";
					case REQ_READ_LOCAL_RSSI:
						return "REQ_READ_LOCAL_RSSI";
					case REQ_SEND_SERVICE:
						return "REQ_SEND_SERVICE";
					case REQ_FIRMWARE_VERSION:
						return "REQ_FIRMWARE_VERSION";
					case MODE_TEST:
						return "MODE_TEST";
					default:
						return _Value.ToString();
				}
			}

			#endregion
			
			#region Constructor

			private CMD(byte aValue) { _Value = aValue; }
				
			#endregion
			
			#region Conversion
			
			/// <summary>
			/// With conversions in both directions, the Command getter can return a buffer byte as
			/// CMD, and callers can pass the CMD byte constants where a CMD is expected.
			/// </summary>
			public static implicit operator byte(CMD aValue)
			{
				return aValue._Value; 
			}
			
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
			get
			{
				// The byte at index 3 converts implicitly to CMD, so the buffer must hold at least
				// four bytes.
				return _ByteBuffer[3];
			}
			set
			{
				_ByteBuffer[3] = (byte)value;
				// In these request classes Invalidate follows every write to the buffer; keep it
				// after the assignment when changing this setter.
				Invalidate();
			}
		}
		
		#endregion
		
		#region Methods
		
		/// <summary>
		/// Конструктор
		/// </summary>
		public ScoutRequest(){}
		
		/// <summary>
		/// Конструктор
		/// </summary>
		public ScoutRequest(CMD aCommand) : base((byte)aCommand, 7){}
		
		/// <summary>
		/// Конструктор
		/// </summary>
		public ScoutRequest(CMD aCommand, int aLength) : base((byte)aCommand, aLength){}
		
		#endregion
	}
}
