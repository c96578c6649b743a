using System.Collections.Generic;
using System.Collections;
using System.Management;

namespace SelmeVia
{
  /// <summary>
  /// An extended information about a one serial port
  /// </summary>
  public class SerialPortExtendedInfo
  {
    /// <summary>
    ///  Number that can be assigned to a serial port.
    /// </summary>
    public int PortNumber;
    /// <summary>
    ///  Name which is assigned to a serial port.
    /// </summary>
    public string PortName;
    /// <summary>
    /// Textual connection between the port name and the device that is
    /// connected to the port. 
    /// </summary>
    public string Caption;

    /// <summary>
    /// Converts the object to a string intended for a displaying such as dropdown lists.
    /// </summary>
    /// <returns></returns>
    public override string ToString()
    {
      return Caption;
    }

/// <summary>
/// Comparator routine used in a sorting process
/// </summary>
    public class Comparer: IComparer
    {
      int IComparer.Compare(object x, object y)
      {
        return (x as SerialPortExtendedInfo).PortNumber - (y as SerialPortExtendedInfo).PortNumber;
      }
    }
  }
}
