/*
 * Sets the offsets that ScoutResponseRemote reads: the sender address at bytes 4 to 9 and the
 * answer from byte 10 onward.
 */
namespace SelmeVia.Protocols.Scout
{
	public class ScoutResponseReceivedFrame : ScoutResponseRemote
	{
		protected const int OFFSET_ADDRESS = 4;
		protected const int OFFSET_ANSWER = 10;
		
		public ScoutResponseReceivedFrame(ByteBuffer aByteBuffer, ScoutModuleType aModuleType) : base(aByteBuffer, aModuleType)
		{
			_OffsetAddress = OFFSET_ADDRESS;
			_OffsetAnswer = OFFSET_ANSWER;
		}
	}
}
