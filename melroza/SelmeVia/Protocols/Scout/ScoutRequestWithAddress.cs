/*
 * Adds a six-byte ScoutAddress at offset 4, right after the command code, to a request frame.
 */
namespace SelmeVia.Protocols.Scout
{
	public class ScoutRequestWithAddress : ScoutRequest
	{
		protected const int OFFSET_ADDRESS = 4;
		
		public ScoutAddress Address
		{
			get
			{
				return new ScoutAddress(_ByteBuffer, OFFSET_ADDRESS);
			}
			set
			{
				// Overwrites positions 4 to 9 in place, so the frame length must already cover
				// them.
				for (int i = 0; i < 6; i++)
				{
					_ByteBuffer[OFFSET_ADDRESS + i] = value.Value[i];
				}
				Invalidate();
			}
		}
		
		public ScoutRequestWithAddress(CMD aCommand, int aLength) : base(aCommand, aLength){}
		
		public ScoutRequestWithAddress(CMD aCommand, ScoutAddress aAddress, int aLength) : base(aCommand, aLength)
		{
			Address = aAddress;
		}
	}
}
