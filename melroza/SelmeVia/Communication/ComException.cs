using System;

namespace SelmeVia.Communication {

/// <summary>exception used to abort transmissions in ComDeviceBase</summary>
/// <remarks>This exception should not be handelled higher up the
/// call chain. It should always abort the communication and log
/// the reason for the abort.
/// </remarks>
public class ComException : Exception {
    /// <summary>kind of com exception: timeoutwith data, timeoutwithout or can't open the channel</summary>
    public enum ComExceptionKind {
        Unknown,
        TimeoutWithoutData,
        TimeoutWithData,
        CanNotOpenChannel,
        UserTerminate
    }
public ComException(string message) : base(message) {
      kind = ComExceptionKind.Unknown;
    }
public ComException(string message, ComExceptionKind kind) : base(message) {
  this.kind = kind;
}

public ComExceptionKind Kind {
  get { return kind; }
}

public bool TimedOut {
  get {
    return this.Kind == ComExceptionKind.TimeoutWithData
      || this.Kind == ComExceptionKind.TimeoutWithoutData ;
  }
}

ComExceptionKind kind;

} // ComException

} // SelmeVia.Communication
