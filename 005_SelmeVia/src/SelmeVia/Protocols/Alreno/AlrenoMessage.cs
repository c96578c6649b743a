/*
 * Frames and splits a raw Alreno message held in one byte buffer. GetLength checks that a complete
 * message starts at an offset and returns its byte count, after skipping any leading '[' or '('.
 * It accepts three shapes: a bare variable item ending in '\r', an STX-framed list of items
 * separated by RS and closed by ETX, and a fixed 14-byte record starting with 'R'. Items walks the
 * buffer once, measuring each item with AlrenoMessageItem.GetLength and building it with
 * AlrenoMessageItem.Create, then caches the array. Items does not call IsValid, so it splits
 * whatever the buffer holds.
 */
using System.Collections;

namespace SelmeVia.Protocols.Alreno
{
  public class AlrenoMessage
  {
    public const byte STX = 0x02;
    public const byte ETX = 0x03;
    public const byte CR = 0x0D;
    public const byte RS = 0x1E;

    byte[] _Data;
    AlrenoMessageItem[] _Items;

    public byte[] Data => _Data;

    public AlrenoMessage(byte[] aData)
    {
      _Data = aData;
    }

    public bool IsValid()
    {
      return GetLength(_Data, 0) > 0;
    }

    public static bool IsValid(byte[] aData)
    {
      return GetLength(aData, 0) > 0;
    }

    /// <summary>
    /// Returns 0 when no complete message starts at aOffset; a positive count includes the skipped
    /// prefix bytes.
    /// </summary>
    public static int GetLength(byte[] aData, int aOffset)
    {
      int i = aOffset;
      while (i < aData.Length && (aData[i] == (byte)'[' || aData[i] == (byte)'('))
      {
        i++;
      }

      if (i < aData.Length)
      {
        switch (aData[i])
        {
          case (byte)';': // Variable item
          {
            while (i < aData.Length)
            {
              if (aData[i] == (byte)'\r')
              {
                // Counts through the '\r': for "(;IA1\r" at offset 0 the result is 6.
                return i - aOffset + 1;
              }
              i++;
            }
            break;
          }
          case (byte)STX:
          {
            int wItemCount = 0;
            while (i < aData.Length && aData[i] == (byte)STX)
            {
              i++;
            }

            while (true)
            {
              // A byte that no item kind starts with gives 0 and ends the list.
              int wSize = AlrenoMessageItem.GetLength(aData, i);

              if (wSize == 0)
              {
                break;
              }
              else
              {
                wItemCount++;

                i += wSize;

                // An item that runs to the buffer end with no ETX after it means the message is
                // incomplete, so the whole length is 0.
                if (i >= aData.Length)
                {
                  return 0;
                }

                if (aData[i] == (byte)ETX)
                {
                  i++;
                  break;
                }
                else if (aData[i] == (byte)RS)
                {
                  i++;
                }
              }
            }

            // At least one item is required, and the count includes the ETX: STX, a 14-byte 'R'
            // record and ETX give 1 + 14 + 1 = 16.
            if (wItemCount > 0)
            {
              return i - aOffset;
            }
            break;
          }
          case (byte)'R': // Fixed size message from ECR
          {
            if (i + 14 - 1 < aData.Length && aData[i + 14 - 1] == (byte)'\r')
            {
              return i - aOffset + 14;
            }
            break;
          }
        }
      }
      return 0;
    }

    public AlrenoMessageItem[] Items
    {
      get
      {
        if (_Items == null)
        {
          int i = 0;
          while (i < _Data.Length && (_Data[i] == (byte)'[' || _Data[i] == (byte)'('))
          {
            i++;
          }

          if (i >= _Data.Length)
          {
            _Items = new AlrenoMessageItem[0];
          }
          else
          {
            ArrayList wList = new();

            while (true)
            {
              // STX bytes are skipped before every item, not just the first.
              while (_Data[i] == STX)
              {
                i++;
              }

              int wSize = AlrenoMessageItem.GetLength(_Data, i);

              if (wSize == 0)
              {
                break;
              }
              else
              {
                // For a 'V' item the 'V' is dropped here, so Create receives the bytes after it
                // with a size one smaller.
                if (_Data[i] == (byte)'V')
                {
                  i++;
                  wSize--;
                }
                wList.Add(AlrenoMessageItem.Create(_Data, i, wSize));

                i += wSize;

                // Unlike GetLength, a missing ETX keeps the items found so far; a bare variable
                // item or fixed record ends up as a one-item array because the buffer ends right
                // after it.
                if (i >= _Data.Length || _Data[i] == (byte)ETX)
                {
                  break;
                }
                else if (_Data[i] == (byte)RS)
                {
                  i++;
                }
              }
            }
            _Items = new AlrenoMessageItem[wList.Count];
            _Items = (AlrenoMessageItem[])wList.ToArray(typeof(AlrenoMessageItem));
          }
        }
        return _Items;
      }
    }
  }
}
