/*
 * A status-only reply to REQ_SELECT_CHANNEL that adds no fields.
 */
namespace SelmeVia.Protocols.Scout
{
	public class ScoutResponseSelectChannel : ScoutResponseWithStatus
	{
		public ScoutResponseSelectChannel(ByteBuffer aByteBuffer) : base(aByteBuffer){}
	}
}
