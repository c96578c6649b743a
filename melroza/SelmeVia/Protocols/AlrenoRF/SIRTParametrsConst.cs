using System;

namespace SelmeVia.Protocols.AlrenoRF
{
  public enum Authorization
  {
    None = 0x00,
    Level1 = 0x01,
    Level2 = 0x02,
    Level3 = 0x03,
    Password1 = Level1,
    Default = 0xFF
  }

  /// <summary>
  /// This parameter describes the internal system state and consists only.
  /// For instance sealing seal status or deferred delivery (AUTOOFF).
  /// During the proceeding the sealing mechanism is initated and
  /// at the end of the sealing the device changes to power off mode.
  /// </summary>
  [Flags]
  public enum SIRTParam13SystemState
  {
    None = 0x00,
    Sealed = 0x01
  }

  /// <summary>
  /// Enumerates SIRT possible states.
  /// </summary>
  public enum SIRTState
  {
    Idle = 0,
    Closed = Idle,
    OpenFailed = 1,
    Open = 2,
    Active = 3
  }
}
