/*
 * Parses a unit written as a quantity number, optionally followed by ':' and a rate number and
 * ending at ';' or '\r', and renders it as text such as "m3/h". 0xFF marks a part that is missing
 * or could not be parsed. Quantity and rate codes are separate number spaces, so 0 means cubic
 * metre as a quantity and millisecond as a rate.
 */
using System.Text;

namespace SelmeVia.Protocols.Alreno
{
  public class AlrenoUnit
  {
    public const byte None         = 0xFF;

    // Per quantity:
    public const byte CubicMeter   = 0;
    public const byte CubicFeet    = 1;
    public const byte CubicInch    = 2;
    public const byte CubicYard    = 3;
    public const byte USGallon     = 4;
    public const byte ImperialGallon = 5;
    public const byte AcreFeet     = 6;
    public const byte KiloLiter    = 7;
    public const byte Liter        = 8;
    public const byte WattHour     = 9;
    public const byte KiloWattHour = 10;

    // Per:
    public const byte MilliSecond  = 0;
    public const byte Second       = 1;
    public const byte Minute       = 2;
    public const byte Hour         = 3;
    public const byte Day          = 4;
    public const byte Year         = 5;

    byte _Quantity;
    byte _Per;

    public byte Quantity => _Quantity;
    public byte Per => _Per;

    internal AlrenoUnit(byte[] aData, int aOffset)
    {
      // Starts as None so a unit without ':' carries no rate.
      _Per = None;

      int wStart = aOffset;
      // The quantity text ends at ':', ';' or '\r', whichever comes first.
      while (aData[aOffset] != ':' && (aData[aOffset] != ';' && aData[aOffset] != '\r'))
      {
        aOffset++;
      }

      try
      {
        // Non-numeric text, an empty string or a value above 255 throws and is caught, leaving
        // None; the text "255" also reads back as None.
        _Quantity = byte.Parse(Encoding.ASCII.GetString(aData, wStart, aOffset - wStart));
      }
      catch
      {
        _Quantity = None;
      }

      if (aData[aOffset] == ':')
      {
        try
        {
          aOffset++;
          wStart = aOffset;
          while (aData[aOffset] != ';' && aData[aOffset] != '\r')
          {
            aOffset++;
          }
          // A failed rate parse leaves _Per at None.
          _Per = byte.Parse(Encoding.ASCII.GetString(aData, wStart, aOffset - wStart));
        }
        catch
        { }
      }
    }

    public override string ToString()
    {
      // Example: quantity 0 with rate 3 gives "m3/h", quantity 0 alone gives "m3", and quantity 42
      // gives "Unknown 42".
      string wValue = "";
      switch (_Quantity)
      {
        case CubicMeter:
          wValue = "m3";
          break;
        case CubicFeet:
          wValue = "ft3";
          break;
        case CubicInch:
          wValue = "in3";
          break;
        case CubicYard:
          wValue = "yd3";
          break;
        case USGallon:
          wValue = "(US) gal";
          break;
        case ImperialGallon:
          wValue = "(Imperial) gal";
          break;
        case AcreFeet:
          wValue = "acre-ft";
          break;
        case KiloLiter:
          wValue = "kl";
          break;
        case Liter:
          wValue = "l";
          break;
        case WattHour:
          wValue = "Wh";
          break;
        case KiloWattHour:
          wValue = "kWh";
          break;
        default:
          if (_Quantity != None)
          {
            wValue = "Unknown " + _Quantity;
          }
          break;
      }

      // When the quantity is None the text stays empty, so the rate is not shown and the result is
      // "".
      if (wValue != "")
      {
        switch (_Per)
        {
          case MilliSecond:
            wValue += "/ms";
            break;
          case Second:
            wValue += "/s";
            break;
          case Minute:
            wValue += "/min";
            break;
          case Hour:
            wValue += "/h";
            break;
          case Day:
            wValue += "/day";
            break;
          case Year:
            wValue += "/year";
            break;
          default:
            // Unknown rate codes are appended as "/Unknown " plus the number, e.g. "m3/Unknown 9".
            if (_Per != None)
            {
              wValue += "/Unknown " + _Per;
            }
            break;
        }
      }
      return wValue;
    }
  }
}
