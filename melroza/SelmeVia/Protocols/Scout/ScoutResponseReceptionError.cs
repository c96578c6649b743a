namespace SelmeVia.Protocols.Scout
{
	/// <summary>
	/// Класс, представляющий абстракцию ответа модуля ETRX357
	/// о невозможности обработки принятого кадра из-за
	///  различных ошибок
	/// </summary>
	public class ScoutResponseReceptionError : ScoutResponse
	{
		protected const int OFFSET_EXCHANGE_MODE = 4;
		protected const int OFFSET_ERROR_TYPE = 5;
		protected const int OFFSET_RELAY_COUNTER = 6;
		
		/// <summary>
		/// Режим приема модуля.
		/// </summary>
		public ScoutExchangeMode ExchangeMode
		{
			get { return (ScoutExchangeMode)_ByteBuffer[OFFSET_EXCHANGE_MODE]; }
		}
		
		/// <summary>
		/// Тип ошибки.
		/// </summary>
		public ScoutErrorType ErrorType
		{
			get { return (ScoutErrorType)_ByteBuffer[OFFSET_ERROR_TYPE]; }
		}
		
		/// <summary>
		/// Счетчик ретрансляций.
		/// </summary>
		public int RelayCounter
		{
			get
			{
				int result = 0;
				if (DataLength > 2)
				{
					result = _ByteBuffer[OFFSET_RELAY_COUNTER];
				}
				return result;
			}
		}
		
		/// <summary>
		/// Конструктор
		/// </summary>
		public ScoutResponseReceptionError(ByteBuffer aByteBuffer) : base(aByteBuffer){}
	}
}
