/*
 * Adapts the Communicator base to a ScoutProtocol object: each wait passes the request to
 * Scout.SendMBusRequest in one blocking call and stores the reply where the base WaitFor collects
 * it. Opening, closing and plain sending do nothing here.
 */
using System.Windows.Forms;
using SelmeVia.Communication;

namespace SelmeVia.Protocols.Scout
{
	public class ScoutExtendCommunicator : Communicator
	{
        private ScoutProtocol scout;
        /// <summary>
        /// Reading throws ComException while no protocol is assigned, so every wait fails until the
        /// setter has run.
        /// </summary>
        public ScoutProtocol Scout
        {
            get
            {
                if (scout == null)
                {
                    throw new ComException("Scout protocol is not assigned.");
                }
                return scout;
            }
            set
            {
                scout = value;
            }
        }

        protected override void sendDataAndWait(ByteBuffer data)
        {
            ByteBuffer res = Scout.SendMBusRequest(data);
            dataRecv.Add(res);
            // WaitFor moves exactly this many bytes from dataRecv into the caller's buffer, then
            // removes them.
            bytesReceivedCount = res.Count;
        }

        protected override void closeChannel()
        {
            
        }

        protected override void openChannel()
        {
            
        }

        protected override void sendData(ByteBuffer data)
        {
            
        }
	}
}
