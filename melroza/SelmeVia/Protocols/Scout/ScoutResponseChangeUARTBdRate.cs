/*
 * A status-only reply to REQ_CHANGE_UART_BDRATE that adds no fields.
 */
namespace SelmeVia.Protocols.Scout
{
	public class ScoutResponseChangeUARTBdRate : ScoutResponseWithStatus
	{
		public ScoutResponseChangeUARTBdRate(ByteBuffer aByteBuffer) : base(aByteBuffer){}
	}
}
