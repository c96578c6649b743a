/*
 * Splits a variable item into fields, starting at the given offset and cutting its bytes into
 * segments that each run from one ';' up to the next ';' or '\r'. For each segment it builds an
 * identification, reading or generic field object.
 */
using System.Collections;

namespace SelmeVia.Protocols.Alreno
{
  public class AlrenoFieldCollection
  {
    ArrayList _List;

    public int Count => _List.Count;

    public AlrenoField this[int aIndex] => (AlrenoField)_List[aIndex];
    /// <summary>
    /// Linear search returning the first field whose kind byte matches, or null if none does.
    /// </summary>
    public AlrenoField this[byte aIndex]
    {
      get
      {
        foreach (AlrenoField wField in _List)
        {
          if (wField.Kind == aIndex)
          {
            return wField;
          }
        }
        return null;
      }
    }

    internal AlrenoFieldCollection(byte[] aData, int aOffset)
    {
      _List = new ArrayList();

      // A '\r' must follow the offset, because scanning stops only at that byte.
      while (aData[aOffset] != (byte)'\r')
      {
        int wStartOffset = aOffset;

        // The do-while steps at least one byte, so the segment's own leading ';' is not taken as
        // its end.
        do
        {
          aOffset++;
        }
        while (aData[aOffset] != (byte)';' && aData[aOffset] != (byte)'\r');

        // Example: for ";I1;R5\r" the first segment is ";I1" with size 3 and the second is ";R5"
        // with size 3.
        int wSize = aOffset - wStartOffset;

        if (wSize >= 2 && aData[wStartOffset] == (byte)';')
        {
          switch (aData[wStartOffset + 1])
          {
            case (byte)'I':
              _List.Add(new AlrenoFieldIdentification(aData, wStartOffset, wSize));
              break;
            case (byte)'R':
              _List.Add(new AlrenoFieldReading(aData, wStartOffset, wSize));
              break;
            default:
              _List.Add(new AlrenoField(aData, wStartOffset, wSize));
              break;
          }
        }
        else
        {
          _List.Add(new AlrenoField(aData, wStartOffset, wSize));
        }
      }
    }
  }
}
