/*
 * Fixes the command to REQ_SEND_BROADCAST and passes the address and remote command on to
 * ScoutRequestRemote.
 */
namespace SelmeVia.Protocols.Scout
{
	public class ScoutRequestSendBroadcast : ScoutRequestRemote
	{
		public ScoutRequestSendBroadcast() : base(CMD.REQ_SEND_BROADCAST){}
		public ScoutRequestSendBroadcast(ScoutAddress aAddress, ScoutCommand aRemoteCommand) : base(CMD.REQ_SEND_BROADCAST, aAddress, aRemoteCommand)	{}
	}
}
