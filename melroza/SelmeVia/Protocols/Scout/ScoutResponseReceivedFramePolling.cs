/*
 * A status byte at offset 4 shifts the address to bytes 5 to 10 and the answer to byte 11, and
 * these offsets are set for ScoutResponseRemote.
 */
namespace SelmeVia.Protocols.Scout
{
	public class ScoutResponseReceivedFramePolling : ScoutResponseRemote
	{
		protected const int OFFSET_STATUS = 4;
		protected const int OFFSET_ADDRESS = 5;
		protected const int OFFSET_ANSWER = 11;
		
		public ScoutResponseStatus Status
		{
			get { return (ScoutResponseStatus)_ByteBuffer[OFFSET_STATUS]; }
		}
		
		public ScoutResponseReceivedFramePolling(ByteBuffer aByteBuffer, ScoutModuleType aModuleType) : base(aByteBuffer, aModuleType)
		{
			_OffsetAddress = OFFSET_ADDRESS;
			_OffsetAnswer = OFFSET_ANSWER;
		}
	}
}
