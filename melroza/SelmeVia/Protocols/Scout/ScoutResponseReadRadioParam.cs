/*
 * Decodes a radio parameter reply in two ways: Value picks a type from the payload size alone,
 * while GetValue picks it from the parameter number the caller passes.
 */
namespace SelmeVia.Protocols.Scout
{
	public class ScoutResponseReadRadioParam : ScoutResponseWithStatus
	{
		/// <summary>
		/// Значение, ProtocolsLayer независимое.
		/// </summary>
		public object Value
		{
			get
			{
				// Byte 2 minus 5 is the value size, so a byte 2 of 11 gives 6, which is decoded as
				// a ScoutAddress.
				int size = _ByteBuffer[2] - 5;
				switch (size)
				{
					case 0:
						return null;
					case 1:
						return (byte) _ByteBuffer[OFFSET_VALUE];
					case 2:
						// Low byte first, unlike GetMSBUshort, so 0x2C then 0x01 gives 300, boxed
						// as an int.
						return _ByteBuffer[OFFSET_VALUE] + (_ByteBuffer[OFFSET_VALUE + 1]<<8);
					case 6:
						return new ScoutAddress(_ByteBuffer[OFFSET_VALUE], _ByteBuffer[OFFSET_VALUE+1], _ByteBuffer[OFFSET_VALUE+2], _ByteBuffer[OFFSET_VALUE+3], _ByteBuffer[OFFSET_VALUE+4], _ByteBuffer[OFFSET_VALUE+5]);
					default:
						// Any other size, such as 3, returns the raw value bytes.
						return (byte[])_ByteBuffer.GetRange(OFFSET_VALUE, size);
				}
			}
		}

		public ScoutResponseReadRadioParam(ByteBuffer aByteBuffer) : base(aByteBuffer){}
		
		/// <summary>
		/// Возвращает значение преобразованное в объект подходящего типа.
		/// </summary>
		/// <param name="aParamNO">Код параметра из которого формируется значение.</param>
		/// <returns>Объект значения.</returns>
		public object GetValue(ScoutRadioParamNO aParamNO)
		{
			// The boxed type differs by case: 0, 2, 10, 12 and 23 give an int, while 3, 9 and 22
			// give a byte, so callers must unbox to the matching type.
			switch ((byte)aParamNO)
			{
				//NodeAddress
				case 0:
					return (int)_ByteBuffer[OFFSET_VALUE];
				//WakeupType
				case 1:
					return (ScoutWakeupType)_ByteBuffer[OFFSET_VALUE];
				//WakeupInterval
				case 2:
					return _ByteBuffer[OFFSET_VALUE] + (_ByteBuffer[OFFSET_VALUE + 1] << 8);
				//WakeupRetries
				case 3:
					return _ByteBuffer[OFFSET_VALUE];
				//RoamingEnabled
				case 4:
					return (_ByteBuffer[OFFSET_VALUE] != 0) ? true : false;
				//RemoteNodeAddress
				case 5:
					return new ScoutAddress(_ByteBuffer[OFFSET_VALUE], _ByteBuffer[OFFSET_VALUE + 1], _ByteBuffer[OFFSET_VALUE + 2], _ByteBuffer[OFFSET_VALUE + 3], _ByteBuffer[OFFSET_VALUE + 4], _ByteBuffer[OFFSET_VALUE + 5]);
				//GPSettingTriggering
				case 6:
					return (_ByteBuffer[OFFSET_VALUE] != 0) ? true : false;
				//GPStartRole
				case 7:
				//GPRelayRole
				case 8:
					// Parameters 7 and 8 share this case and read a route of (byte 2 minus 5)
					// bytes.
					return new ScoutRoute((byte[])_ByteBuffer.GetRange(OFFSET_VALUE, _ByteBuffer[2] - 5));
				//RF_Channel
				case 9:
					return _ByteBuffer[OFFSET_VALUE];
				//MaxRetries
				case 10:
					return (int)_ByteBuffer[OFFSET_VALUE];
				//Subnet
				case 12:
					return (int)_ByteBuffer[OFFSET_VALUE];
				//LastExchangeStatus
				case 14:
					return (ScoutExchangeStatus)_ByteBuffer[OFFSET_VALUE];
				//WakeupSendALL
				case 16:
					return (_ByteBuffer[OFFSET_VALUE] != 0) ? true : false;
				//PHY_Robustness
				case 22:
					return _ByteBuffer[OFFSET_VALUE];
				//RX_TX_State
				case 23:
					return (int)_ByteBuffer[OFFSET_VALUE];
				// Numbers without a case, such as 11, 13 or 15, return the raw value bytes.
				default:
					return (byte[])_ByteBuffer.GetRange(OFFSET_VALUE, _ByteBuffer[2] - 5);
			}
		}
	}
}
