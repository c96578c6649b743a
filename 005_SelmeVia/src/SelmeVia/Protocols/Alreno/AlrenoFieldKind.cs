/*
 * Wraps a field-kind byte, names the known letters and renders readable names. The implicit byte
 * conversion lets a kind be compared directly with the byte constants, which is how the field
 * collection's lookup matches fields.
 */
namespace SelmeVia.Protocols.Alreno
{
  public struct AlrenoFieldKind
  {
    public const byte Unknown                =  0;
    public const byte Reading                = 82;  // 'R'
    public const byte Identification         = 73;  // 'I'
    public const byte Alarm                  = 65;  // 'A'
    public const byte Flowrate               = 71;  // 'G'
    public const byte TransducerMeasurement  = 88;  // 'X'
    public const byte DateAndTime            = 90;  // 'Z'
    public const byte ProgrammableText       = 74;  // 'J'
    public const byte ManufacturerField      = 77;  // 'M'
    public const byte FactoryID              = 75;  // 'K'

    byte _Value;

    public byte AsByte => _Value;
    public char AsChar => (char)_Value;

    public override string ToString()
    {
      switch (_Value)
      {
        case Identification:
          return "Identification";
        case Reading:
          return "Reading";
        case Alarm:
          return "Alarm";
        case Flowrate:
          return "Flowrate";
        case TransducerMeasurement:
          return "Transducer measurement";
        case DateAndTime:
          return "Date and Time ";
        case ProgrammableText:
          return "Programmable Text";
        case ManufacturerField:
          return "Manufacturer Field";
        case FactoryID:
          return "Factory ID";
        default:
          {
            // Unmatched bytes, including 0, show as "Unknown " plus the character if it is a
            // letter or digit, else two hex digits: 'Q' gives "Unknown Q", 0x01 gives "Unknown
            // 01".
            string wValue = "Unknown ";
            // The byte is cast straight to char, so values above 127 become Latin-1 characters,
            // some of which count as letters.
            if (char.IsLetterOrDigit(AsChar))
            {
              wValue += AsChar;
            }
            else
            {
              wValue += _Value.ToString("X2");
            }
            return wValue;
          }
      }
    }

    public static implicit operator byte(AlrenoFieldKind aValue) => aValue._Value;
    public static explicit operator char(AlrenoFieldKind aValue) => (char)aValue._Value;

    internal AlrenoFieldKind(byte aValue)
    {
      _Value = aValue;
    }
  }
}
