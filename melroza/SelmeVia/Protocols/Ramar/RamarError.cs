namespace SelmeVia.Protocols.Ramar
{
  public enum RamarError
  {
    /// <summary>
    /// No error.
    /// </summary>
    None = 0x00,
    /// <summary>
    /// RAMAR device does not have a Hand Track Transceiver.
    /// </summary>
    HandTrackNotPresent = 1,
    /// <summary>
    /// There is a syntax error in the command.
    /// </summary>
    SyntaxError = 2,
    /// <summary>
    /// Error occurred when reading/writing from/to RAM memory.
    /// </summary>
    RAMError = 3,
    /// <summary>
    /// Meter reading buffer overflow. This error can happen when command $CONFIGURE MTR_BUF is invoked.
    /// </summary>
    BufferOverflow = 4,
    /// <summary>
    /// Requested command is not supported in RAMAR device.
    /// </summary>
    UnspportedCommand = 5,
    /// <summary>
    /// Hand Track Transceiver found an hardware error.
    /// </summary>
    HardwareError = 6
  }
}
