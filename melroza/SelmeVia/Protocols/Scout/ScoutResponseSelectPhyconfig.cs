/*
 * A status-only reply to REQ_SELECT_PHYCONFIG that adds no fields.
 */
namespace SelmeVia.Protocols.Scout
{
	public class ScoutResponseSelectPhyconfig : ScoutResponseWithStatus
	{
		public ScoutResponseSelectPhyconfig(ByteBuffer aByteBuffer) : base(aByteBuffer){}
	}
}
