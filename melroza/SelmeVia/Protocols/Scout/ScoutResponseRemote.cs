/*
 * Base for responses that carry a remote answer. Subclass constructors set _OffsetAddress and
 * _OffsetAnswer, and the answer runs until three bytes before the frame end.
 */
namespace SelmeVia.Protocols.Scout
{
	public class ScoutResponseRemote : ScoutResponse
	{
		protected int _OffsetAddress;
		protected int _OffsetAnswer;
		protected ScoutModuleType _ModuleType;
		
		public ScoutAddress Address
		{
			get { return new ScoutAddress(_ByteBuffer, _OffsetAddress); }
		}
		
		public ScoutAnswer Answer
		{
			get { return ScoutAnswer.CreateFromBytes(_ByteBuffer, _OffsetAnswer, FrameLength - _OffsetAnswer - 3, _ModuleType); }
		}
		
		public ScoutResponseRemote(ByteBuffer aByteBuffer, ScoutModuleType aModuleType) : base(aByteBuffer)
		{
			_ModuleType = aModuleType;
		}
	}
}
