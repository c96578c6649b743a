/*
 * A status-only reply to REQ_WRITE_RADIO_PARAM that adds no fields.
 */
namespace SelmeVia.Protocols.Scout
{
	public class ScoutResponseWriteRadioParam : ScoutResponseWithStatus
	{
		public ScoutResponseWriteRadioParam(ByteBuffer aByteBuffer) : base(aByteBuffer){}
	}
}
