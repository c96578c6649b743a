/*
 * Builds a REQ_SEND_POLLING request with no address, so the remote command bytes start right after
 * the command code.
 */
namespace SelmeVia.Protocols.Scout
{
	/// <summary>
	/// Класс, представляющий абстракцию запроса SendPolling
	/// модулю ETRX357
	/// </summary>
	public class ScoutRequestSendPolling : ScoutRequest
	{
		protected const int OFFSET_REMREQ = 4;
		
		public ScoutCommand RemoteCommand
		{
			get { return ScoutCommand.CreateFromBytes(_ByteBuffer, OFFSET_REMREQ, Length - 3); }
			set
			{
				// Cuts everything from offset 4 to the frame end, then appends the command and
				// three zero bytes, which is why the constructor sizes the frame 7 + Length (4 +
				// command + 3).
				_ByteBuffer.RemoveRange(OFFSET_REMREQ, FrameLength - OFFSET_REMREQ);
				_ByteBuffer.Add(value.AsByteBuffer);
				_ByteBuffer.Add(new byte());
				_ByteBuffer.Add(new byte());
				_ByteBuffer.Add(new byte());
				Invalidate();
			}
		}
		
		/// <summary>
		/// Конструктор
		/// </summary>
		public ScoutRequestSendPolling() : base(CMD.REQ_SEND_POLLING, 8){}

		/// <summary>
		/// Конструктор
		/// </summary>
		public ScoutRequestSendPolling(ScoutCommand aRemoteCommand) : base(CMD.REQ_SEND_POLLING, 7 + aRemoteCommand.Length)
		{
			RemoteCommand = aRemoteCommand;
		}
	}
}
