/*
 * Exception that carries an optional MBusExceptionKind; the message-only constructor leaves Kind
 * at the enum's default value.
 */
using System;

namespace SelmeVia.Protocols.MBus
{
  public class MBusException : System.Exception
  {
    private MBusExceptionKind _Kind;
    public MBusExceptionKind Kind
    {
      get
      {
        return _Kind;
      }
    }
    public MBusException(string message)
      : base(message)
    {
    }
    public MBusException(MBusExceptionKind aKind, string message)
      : base(message)
    {
      _Kind = aKind;
    }
  }
}
