/*
 * Wraps the meter-type byte of an identification field, names the known letters and renders
 * readable descriptions. The implicit byte conversion allows direct comparison with the byte
 * constants.
 */
namespace SelmeVia.Protocols.Alreno
{
  public struct AlrenoMeterType
  {
    /// <summary>
    /// 0 is also the value of a default-constructed struct.
    /// </summary>
    public const byte Unknown              =  0;
    public const byte MasterMeter          = 65;  // 'A'
    public const byte AlrenoEquimeterLG    = 66;  // 'B'
    public const byte AlrenoTTR            = 68;  // 'D'
    public const byte SchlumbergerARB      = 69;  // 'E'
    public const byte Kent                 = 75;  // 'K'
    public const byte LandisAndGyr         = 76;  // 'L'
    public const byte ManualRead           = 77;  // 'M'
    public const byte SchlumbergerARB_VI   = 80;  // 'P'
    public const byte PrecisionMeter       = 82;  // 'R'

    byte _Value;

    public byte AsByte => _Value;
    public char AsChar => (char)_Value;

    public override string ToString()
    {
      switch (_Value)
      {
        case MasterMeter:
          return "Master Meter";
        case AlrenoEquimeterLG:
          return "Alreno ECR, Equimeter ECI, Landis & Gyr";
        case AlrenoTTR:
          return "Alreno TTR";
        case SchlumbergerARB:
          return "Schlumberger ARB I, II-V";
        case Kent:
          return "Kent";
        case LandisAndGyr:
          return "Landis & Gyr";
        case ManualRead:
          return "Manual Read";
        case SchlumbergerARB_VI:
          return "Schlumberger ARB VI (Proread)";
        case PrecisionMeter:
          return "Precision Meter";
        default:
          {
            // Unmatched bytes render as "Unknown " plus the character if it is a letter or digit,
            // else two hex digits, so 'Z' gives "Unknown Z" and 0, although named Unknown, gives
            // "Unknown 00".
            string wValue = "Unknown ";
            if (char.IsLetterOrDigit(AsChar))
            {
              wValue += AsChar;
            }
            else
            {
              // X2 pads to two uppercase hex digits, e.g. 0x1F gives "1F".
              wValue += _Value.ToString("X2");
            }
            return wValue;
          }
      }
    }

    public static implicit operator byte(AlrenoMeterType aValue) => aValue._Value;
    public static explicit operator char(AlrenoMeterType aValue) => (char)aValue._Value;

    internal AlrenoMeterType(byte aValue)
    {
      _Value = aValue;
    }
  }
}
