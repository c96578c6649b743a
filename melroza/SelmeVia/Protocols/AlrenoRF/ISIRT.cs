/*
 * Delegates for SIRT method call and return events, and record request options that combine, e.g.
 * OldestEntry | ClearStack gives 5.
 */
using System;

using SelmeVia;

namespace SelmeVia.Protocols.AlrenoRF
{
  public delegate void SIRTMethodCallEventHandler(Object aSender, SIRTMethodCallEventArgs aEventArgs);
  public delegate void SIRTMethodreturnEventHandler(Object aSender, SIRTMethodReturnEventArgs aEventArgs);

  [Flags]
  public enum SIRTGetRecRequest
  {
    Default = 0,
    OldestEntry = 1,
    SEMIOnly = 2,
    ClearStack = 4
  }
}
