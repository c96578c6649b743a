namespace SelmeVia.Protocols.Scout
{
	/// <summary>
	/// Класс, 
	/// представляющий абстракцию ответа
	/// модуля ETRX357 на запрос кода канала
	/// </summary>
	public class ScoutResponseReadChannel : ScoutResponseWithStatus
	{
		/// <summary>
		/// Код канала
		/// </summary>
		public int ChannelNO
		{
			get { return _ByteBuffer[OFFSET_VALUE]; }
		}
		
		public ScoutResponseReadChannel(ByteBuffer aByteBuffer) : base(aByteBuffer){}
	}
}
