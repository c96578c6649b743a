/*
 * A status-only reply to REQ_SEND_FRAME that adds no fields.
 */
namespace SelmeVia.Protocols.Scout
{
	public class ScoutResponseSendFrame : ScoutResponseWithStatus
	{
		public ScoutResponseSendFrame(ByteBuffer aByteBuffer) : base(aByteBuffer){}
	}
}
