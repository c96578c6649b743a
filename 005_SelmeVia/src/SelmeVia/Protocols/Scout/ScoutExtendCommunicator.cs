/*
 * Communicator that sends through an assigned ScoutProtocol. The send-and-wait step passes each
 * request to Scout.SendMBusRequest and stores its reply, while opening, closing and plain sending
 * do nothing.
 */
using SelmeVia.Communication;
using SelmeVia.Protocols.MBus;

namespace SelmeVia.Protocols.Scout
{
  public class ScoutExtendCommunicator: Communicator
  {
    private ScoutProtocol scout = null;

    public ScoutProtocol Scout
    {
      get
      {
        if (scout == null)
          throw new ComException("Scout protocol is not assigned.");
        return scout;
      }
      set
      {
        scout = value;
      }
    }

    /// <summary>
    /// Compose a request (within the scout protocol) and send and MBUS request.
    /// </summary>
    /// <param name="data"></param>
    protected override void sendDataAndWait(ByteBuffer data)
    {
      ByteBuffer a = Scout.SendMBusRequest(data);
      dataRecv.Add(a);
      // WaitFor moves exactly bytesReceivedCount bytes from dataRecv into the caller's buffer, so
      // this hands back the whole reply.
      bytesReceivedCount = a.Count;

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
