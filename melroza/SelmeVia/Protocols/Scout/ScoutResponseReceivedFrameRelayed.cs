/*
 * Decodes a relayed frame: the address at 4 to 9, then a route at 10 made of a repeater count byte
 * plus six bytes per repeater, then the answer.
 */
namespace SelmeVia.Protocols.Scout
{
	public class ScoutResponseReceivedFrameRelayed : ScoutResponseRemote
	{
		protected const int OFFSET_ADDRESS = 4;
		protected const int OFFSET_ROUTE = 10;
		
		#region Private
		
		private ScoutRoute _RelayRoute;
		
		#endregion
		
		#region Properties
		
		public ScoutRoute RelayRoute
		{
			get
			{
				// The route is built on the first read and cached in _RelayRoute.
				if (_RelayRoute == null)
				{
					int repetersCount = (int)_ByteBuffer[OFFSET_ROUTE];
					int faultRouteLength = 1 + repetersCount * 6;
					byte[] faultRoute = new byte[faultRouteLength];
					for (int i = 0; i < faultRouteLength; i++)
					{
						faultRoute[i] = _ByteBuffer[OFFSET_ROUTE + i];
					}
					_RelayRoute = new ScoutRoute(faultRoute);
				}
                return _RelayRoute;
			}
		}
		
		#endregion
		
		#region Methods
		
		public ScoutResponseReceivedFrameRelayed(ByteBuffer aByteBuffer, ScoutModuleType aModuleType) : base(aByteBuffer, aModuleType)
		{
			_OffsetAddress = OFFSET_ADDRESS;
			// The answer offset follows the route, so two repeaters give 10 + 1 + 12 = 23.
			_OffsetAnswer = OFFSET_ROUTE + 1 + (int)aByteBuffer[OFFSET_ROUTE] * 6;
		}
		
		#endregion
	}
}
