using System;

namespace SelmeVia.Protocols.MBus
{
  public struct DataHeader
  {
    /// <summary>
    /// Type of data header.
    /// </summary>
    public DataHeaderType HeaderType;
    /// <summary>
    /// Secondary address that is needed only in fixed length data header. Use
    /// whenever it's possible.
    /// </summary>
    public SecondaryAddress SecondaryAddress;
    /// <summary>
    /// Number of access (H2 byte in fixed data header).
    /// </summary>
    public byte AccessNo;
    /// <summary>
    /// M-Bus status of the meter (H3 byte in fixed data header).
    /// </summary>
    public byte Status;
    /// <summary>
    /// Device signature (H4, H5 bytes).
    /// </summary>
    public UInt16 Signature;
  }

}
