/*
 * Wraps the reading-type byte that follows 'R' in a reading field and names it. Besides the two
 * named types, 'A', 'M', 'N', 'P' and 'Q' are reported as reserved and anything else as unknown.
 */
namespace SelmeVia.Protocols.Alreno
{
  public struct AlrenoFieldReadingType
  {
    public const byte CurrentReading   = 66;  // 'B'
    public const byte TimeDatedReading = 84;  // 'T'

    byte _Value;

    public byte AsByte => _Value;
    public char AsChar => (char)_Value;

    public override string ToString()
    {
      switch (AsChar)
      {
        case 'B':
          return "Current Reading";
        case 'T':
          return "Time Dated Reading";
        case 'A':
        case 'M':
        case 'N':
        case 'P':
        case 'Q':
          return "Reserved";
        default:
          return "Unknown";
      }
    }

    public static implicit operator byte(AlrenoFieldReadingType aValue) => aValue._Value;
    /// <summary>
    /// The char conversion is implicit here, unlike the explicit one on the other byte wrappers.
    /// </summary>
    public static implicit operator char(AlrenoFieldReadingType aValue) => (char)aValue._Value;

    internal AlrenoFieldReadingType(byte aValue)
    {
      _Value = aValue;
    }
  }
}
