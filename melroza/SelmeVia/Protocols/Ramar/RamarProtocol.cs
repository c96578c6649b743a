/*
 * Declares the handler type a ProtocolRamar uses to pass raw byte arrays to listeners.
 */
namespace SelmeVia.Protocols.Ramar
{
  public delegate void RamarDataCarryHandler(ProtocolRamar aProtocol, byte[] aData);
}
