/*
 * Decodes one frame of a broadcast reply: status at byte 4, frame total and index at 5 and 6,
 * sender address at 7 to 12, and the answer from 13 onward.
 */
namespace SelmeVia.Protocols.Scout
{
	public class ScoutResponseReceivedBroadcast : ScoutResponseWithStatus
	{
		protected const int OFFSET_FRAME_TOTAL = 5;
		protected const int OFFSET_FRAME_INDEX = 6;
		protected const int OFFSET_ADDRESS = 7;
		protected const int OFFSET_ANSWER = 13;
		
		protected ScoutModuleType _ModuleType;
		
		public int TotalFrames
		{
			get { return _ByteBuffer[OFFSET_FRAME_TOTAL]; }
		}
		
		public int FrameIndex
		{
			get { return _ByteBuffer[OFFSET_FRAME_INDEX]; }
		}
		
		public ScoutAddress Address
		{
			get
			{
				// Returns null when DataLength is 3 or less; Answer likewise needs a DataLength
				// above 9.
				if (DataLength > 3)
				{
					return new ScoutAddress(_ByteBuffer, OFFSET_ADDRESS);
				}
				else
				{
					return null;
				}
			}
		}
		
		public ScoutAnswer Answer
		{
			get
			{
				if (DataLength > 9)
				{
					return ScoutAnswer.CreateFromBytes(_ByteBuffer, OFFSET_ANSWER, FrameLength - OFFSET_ANSWER - 3, _ModuleType);
				}
				else
				{
					return null;
				}
			}
		}
		
		public override bool IsLast
		{
			// A frame index of 1 or 0 ends the sequence, so index 3 reports false.
			get	{ return _ByteBuffer[OFFSET_FRAME_INDEX] <= 1; }
		}
		
		public ScoutResponseReceivedBroadcast(ByteBuffer aByteBuffer, ScoutModuleType aModuleType) : base(aByteBuffer)
		{
			_ModuleType = aModuleType;
		}
	}
}
