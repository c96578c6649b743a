namespace SelmeVia.Protocols.Flag
{
  public enum FlagError
  {
    None,
    WrongDataFormat, // spatny format zaslanych dat
    InvalidBCC, // chybny bcc sum
    DataParsingFailed // nepodarilo se zpracovat data z protokolu
  }

  public enum EModeIdentification
  {
    None,
    HDLCBinaryMode = 2, // inhibit status togling 55 aaa
  }
}
