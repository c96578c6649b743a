/*
 * Base for protocol classes that holds a communicator. Com throws when none is assigned.
 * showStatus passes each message to the optional OnProtocolStatus callback, then to
 * Com.ShowProgress.
 */
namespace SelmeVia.Protocols
{
  public delegate void ProtocolStatus( string aMessage );
	/// <summary>
	/// Summary description for Protocol.
	/// </summary>
	public class Protocol
	{
    protected SelmeVia.Communication.Communicator com;

    public SelmeVia.Communication.ShowStrProc OnProtocolStatus;

    public virtual SelmeVia.Communication.Communicator Com
    {
      set { this.com = value; }
      get
      {
        if (com != null)
          return com;
        else
          throw new System.NullReferenceException("Communicator not assingned.");
      }
    }

    protected void showStatus (string msg)
		{
			if (OnProtocolStatus != null)
      {
        OnProtocolStatus(msg);
      }
      Com.ShowProgress(msg);
    }
	}
}
