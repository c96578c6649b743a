using SelmeVia;

namespace SelmeVia.Protocols.Alreno
{
  public delegate void AlrenoDataCarryHandler(AlrenoProtocol sender, ByteBuffer aFrame);
	public delegate void AlrenoMessageReceivedHandler(AlrenoProtocol sender, AlrenoMessage aMessage);


  public enum AlrenoError
  {
    None = 0,
    /// <summary>
    /// Failed to get the data from ALRENO.
    /// </summary>
    ReadoutFailed = 1,
    /// <summary>
    /// Reading device isn't connected.
    /// </summary>
    ReadingDeviceNotConnected = 2,
    /// <summary>
    /// Data format is invalid.
    /// </summary>
    InvalidDataFormat = 3,
  }

  /// <summary>
  /// Defines the reasons, why value was not red off.
  /// </summary>
  public enum AlrenoMessageItemKind
  {
    Damaged = 0,
    /// <summary>
    /// This item is a fixed type, so the value was red off OK.
    /// </summary>
    Fixed = 1,
    /// <summary>
    /// This item is a variable type, so the value was red off OK.
    /// </summary>
    Variable = 2,
    /// <summary>
    /// The usage of the port is withdrawed.
    /// </summary>
    NotUsedPort = 3,
    /// <summary>
    /// SIRCOM reports an error report for the port.
    /// </summary>
    MalfunctioningPort = 4
  }
}
