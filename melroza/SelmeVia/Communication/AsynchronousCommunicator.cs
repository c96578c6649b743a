/*
 * Delivers incoming data through an event rather than a blocking call: subclasses call
 * OnDataReceived, which raises DataReceived for the attached handlers, and they implement SendData
 * for outgoing data.
 */
namespace SelmeVia.Communication {
  using System;

  public abstract class AsynchronousCommunicator : Communicator {
    public event DataReceivedEventHandler DataReceived {
      add {
        if (_DataReceived != null) {
          // A second subscriber is still added after this progress message.
          ShowProgress("AsynchronousCommunicator.DataReceived doubled");
        }
        _DataReceived += value;
      }
      remove {
        _DataReceived -= value;
      }
    }

    private event DataReceivedEventHandler _DataReceived;

    protected virtual void OnDataReceived(object aData) {
      // With no subscribers the delegate is null, so this check avoids a NullReferenceException.
      if (_DataReceived != null) {
        _DataReceived(this, new DataReceivedEventArgs(aData));
      }
    }

    public abstract void SendData(object aData);
    protected override void sendData(ByteBuffer data) {
      throw new Exception("The method or operation is not implemented.");
    }
    protected override void sendDataAndWait(ByteBuffer data) {
      throw new Exception("The method or operation is not implemented.");
    }
  }
}
