/*
 * A status-only reply to REQ_WRITE_AUTOCORR_STATE that adds no fields.
 */
namespace SelmeVia.Protocols.Scout
{
	public class ScoutResponseWriteAutocorrState : ScoutResponseWithStatus
	{
		public ScoutResponseWriteAutocorrState(ByteBuffer aByteBuffer) : base(aByteBuffer){}
	}
}
