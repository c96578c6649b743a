namespace SelmeVia.Protocols.Scout
{
	/// <summary>
	/// Класс, представляющий абстракцию ответа модуля на команду с проверкой статуса выполнения.
	/// </summary>
	public class ScoutResponseWithStatus : ScoutResponse
	{
		protected const int OFFSET_STATUS = 4;
		protected const int OFFSET_VALUE = 5;
		
		public ScoutResponseStatus Status
		{
			get { return (ScoutResponseStatus)_ByteBuffer[OFFSET_STATUS]; }
		}
		
		public bool ReadOK
		{
			get { return _ByteBuffer[OFFSET_STATUS] == 0; }
		}
		
		public ScoutResponseWithStatus(ByteBuffer aByteBuffer) : base(aByteBuffer){}
	}
}
