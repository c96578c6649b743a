/*
 * A status-only reply to REQ_CHANGE_TX_POWER that adds no fields.
 */
namespace SelmeVia.Protocols.Scout
{
	public class ScoutResponseChangeTxPower : ScoutResponseWithStatus
	{
		public ScoutResponseChangeTxPower(ByteBuffer aByteBuffer) : base(aByteBuffer){}
	}
}
