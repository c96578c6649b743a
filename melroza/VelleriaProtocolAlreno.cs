/*
 * Extends the Alreno protocol with one commanded read of all meters on the bus, and keeps the
 * answer as LastMessage for readings to search. The previous message is dropped before each read.
 * A new one is kept only when at least one item is usable, so after a read with no usable item
 * LastMessage is null.
 */
using SelmeVia.Communication;
using SelmeVia.Protocols;
using SelmeVia.Protocols.Alreno;

namespace melroza
{
  public class VelleriaProtocolAlreno : AlrenoProtocol
  {
    private AlrenoMessage _LastMessage = null;

    private static string rsReadingMeters { get { return Resources.VelleriaProtocolAlreno_ReadingMeters; } }
    private static string rsNoMeterDetected { get { return Resources.ReadingManager_NoMeterDetected; } }

    public AlrenoMessage LastMessage { get { return _LastMessage; } }

    internal bool ReadAllMeters()
    {
      FoProgress.ProtocolAction = rsReadingMeters;

      ResetReadout();
      AlrenoMessage aMessage = CommandedRead();
      // A null answer throws ComException with the protocol's error message rather than returning
      // false.
      if (aMessage == null) { throw new ComException(ErrorMessage); }

      // Progress is set straight to complete once the answer is in.
      FoProgress.ProgressMax = 100;
      FoProgress.ProgressValue = 100;

      int aNumValidMessages = 0;
      AlrenoFieldIdentification aFieldIdent;
      // Fixed items always count as valid. A variable item counts once if its identification or
      // reading field is available, so one fixed item plus a variable item lacking both fields
      // counts 1.
      foreach(AlrenoMessageItem aMessageItem in aMessage.Items)
      {
        if (aMessageItem.Kind == AlrenoMessageItemKind.Fixed)
        {
          aNumValidMessages++;
        }
        else if (aMessageItem.Kind == AlrenoMessageItemKind.Variable)
        {
          aFieldIdent = (AlrenoFieldIdentification) ((AlrenoECRVariable)aMessageItem).Fields[AlrenoFieldKind.Identification];
          if (aFieldIdent != null && aFieldIdent.Available) { aNumValidMessages++; continue; }
          AlrenoFieldReading aFieldReading = (AlrenoFieldReading) ((AlrenoECRVariable)aMessageItem).Fields[AlrenoFieldKind.Reading];
          if (aFieldReading != null && aFieldReading.Available) { aNumValidMessages++; }
        }
      }
      if (aNumValidMessages == 0) { return false; }

      _LastMessage = aMessage;
      return true;
    }

    private void ResetReadout()
    {
      _LastMessage = null;
    }
  }
}
