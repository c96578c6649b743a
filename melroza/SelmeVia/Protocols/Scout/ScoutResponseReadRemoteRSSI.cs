/*
 * Reads the remote RSSI from byte 4, laid out like the local RSSI reply.
 */
namespace SelmeVia.Protocols.Scout
{
	public class ScoutResponseReadRemoteRSSI : ScoutResponse
	{
		public ScoutRSSILevel RSSILevel
		{
			get { return (ScoutRSSILevel)_ByteBuffer[4]; }
		}
		
		public ScoutResponseReadRemoteRSSI(ByteBuffer aByteBuffer) : base(aByteBuffer) {}
	}
}
