/*
 * Decodes a service response with the same layout as a received frame: the address at bytes 4 to 9
 * and the answer from byte 10.
 */
namespace SelmeVia.Protocols.Scout
{
	public class ScoutResponseService : ScoutResponseRemote
	{
		protected const int OFFSET_ADDRESS = 4;
		protected const int OFFSET_ANSWER = 10; 
				
		public ScoutResponseService(ByteBuffer aByteBuffer, ScoutModuleType aModuleType) : base(aByteBuffer, aModuleType)
		{
			_OffsetAddress = OFFSET_ADDRESS;
			_OffsetAnswer = OFFSET_ANSWER;
		}
	}
}
