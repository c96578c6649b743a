/*
 * Reads the local RSSI from byte 4, right after the command code, with no status byte.
 */
namespace SelmeVia.Protocols.Scout
{
	public class ScoutResponseReadLocalRSSI : ScoutResponse
	{
		public ScoutRSSILevel RSSILevel
		{
			get { return (ScoutRSSILevel)_ByteBuffer[4]; }
		}

		public ScoutResponseReadLocalRSSI(ByteBuffer aByteBuffer) : base(aByteBuffer) {}
	}
}
