/*
 * Decodes the transmission mode as a big-endian ushort from bytes 5 and 6, after the status byte.
 */
namespace SelmeVia.Protocols.Scout
{
	public class ScoutResponseReadPhyconfig : ScoutResponseWithStatus
	{
		public ScoutTransmissionMode TransmissionMode
		{
			get { return (ScoutTransmissionMode)GetMSBUshort(OFFSET_VALUE); }
		}
		
		public ScoutResponseReadPhyconfig(ByteBuffer aByteBuffer) : base(aByteBuffer){}
	}
}
