/*
 * Fixes the command to REQ_SEND_FRAME; ScoutRequestRemote lays out the address and the remote
 * command.
 */
namespace SelmeVia.Protocols.Scout
{
	public class ScoutRequestSendFrame : ScoutRequestRemote
	{
		public ScoutRequestSendFrame() : base(CMD.REQ_SEND_FRAME){}
		public ScoutRequestSendFrame(ScoutAddress aAddress, ScoutCommand aRemoteCommand) : base(CMD.REQ_SEND_FRAME, aAddress, aRemoteCommand)	{}
	}
}
