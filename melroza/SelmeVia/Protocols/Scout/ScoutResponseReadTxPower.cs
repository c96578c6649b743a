/*
 * Casts the value byte at index 5, after the status, to ScoutTxPower.
 */
namespace SelmeVia.Protocols.Scout
{
	public class ScoutResponseReadTxPower : ScoutResponseWithStatus
	{
		public ScoutTxPower Value
		{
			get { return (ScoutTxPower)_ByteBuffer[OFFSET_VALUE]; }
		}
		
		public ScoutResponseReadTxPower(ByteBuffer aByteBuffer) : base(aByteBuffer){}
	}
}
