/*
 * Decodes the firmware version reply: a big-endian transmission mode at bytes 5 and 6, and the
 * version bytes at 7 and 8.
 */
namespace SelmeVia.Protocols.Scout
{
	public class ScoutResponseFirmwareVersion : ScoutResponse
	{
		protected const int OFFSET_TRANSMODE = 5;
		protected const int OFFSET_VERSION = 7;
		
		public ScoutTransmissionMode TransmissionMode
		{
			get { return (ScoutTransmissionMode)GetMSBUshort(OFFSET_TRANSMODE); }
		}
		
		public ScoutFirmwareVersion FirmwareVersion
		{
			// HI is byte 7 and LO is byte 8.
			get { return new ScoutFirmwareVersion(_ByteBuffer[OFFSET_VERSION], _ByteBuffer[OFFSET_VERSION + 1]); }
		}
		
		public ScoutResponseFirmwareVersion(ByteBuffer aByteBuffer) : base(aByteBuffer) {}
	}
}
