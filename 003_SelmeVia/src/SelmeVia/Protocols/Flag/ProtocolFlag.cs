using SelmeVia;
using SelmeVia.Communication;

namespace SelmeVia.Protocols.Flag
{
  public delegate void FlagDataCarryHandler(ProtocolFlag aProtocol, byte[] aData);
}
