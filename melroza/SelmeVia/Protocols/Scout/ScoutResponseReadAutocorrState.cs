/*
 * Deactivated is true when the value byte after the status is nonzero.
 */
namespace SelmeVia.Protocols.Scout
{
	public class ScoutResponseReadAutocorrState : ScoutResponseWithStatus
	{
		public bool Deactivated
		{
			get { return _ByteBuffer[OFFSET_VALUE] != 0; }
		}
		
		public ScoutResponseReadAutocorrState(ByteBuffer aByteBuffer) : base(aByteBuffer){}
	}
}
