/*
 * A status-only reply to REQ_SEND_SERVICE that adds no fields.
 */
namespace SelmeVia.Protocols.Scout
{
	public class ScoutResponseSendService : ScoutResponseWithStatus
	{
		public ScoutResponseSendService(ByteBuffer aByteBuffer) : base(aByteBuffer){}
	}
}
