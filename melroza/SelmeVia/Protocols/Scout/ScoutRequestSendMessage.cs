/*
 * Fixes the command to REQ_SEND_MESSAGE; ScoutRequestRemote lays out the address and the remote
 * command.
 */
namespace SelmeVia.Protocols.Scout
{
	public class ScoutRequestSendMessage : ScoutRequestRemote
	{
		public ScoutRequestSendMessage() : base(CMD.REQ_SEND_MESSAGE){}
		public ScoutRequestSendMessage(ScoutAddress aAddress, ScoutCommand aRemoteCommand) : base(CMD.REQ_SEND_MESSAGE, aAddress, aRemoteCommand)	{}
	}
}
