/*
 * Delegate types for communication callbacks; a WaitingTerminateProc gets the bytes received so
 * far and returns true once the reply is complete.
 */
using SelmeVia;
using System;
using System.Windows.Forms;

namespace SelmeVia.Communication
{
  public delegate void DataReceivedEventHandler(Object aSender, DataReceivedEventArgs aEventArgs);

  public delegate void NotifyEvent();

  public delegate void ShowStrProc(string msg);

  public delegate bool TestTerminateProc();

  public delegate bool WaitingTerminateProc(ByteBuffer data);
}
