using System.Drawing;
using System.Windows.Forms;

namespace SelmeVia
{
  public enum MobileDevicePlatformType
  {
    Unknown,
    EmulationOnPC,
    WinCE,
    PocketPC,
    Smartphone,
  }

  public enum EMailExceptionKind
  {
    SMTPServerNotSet,     // SMTP server neni zadan
    DestAddressNotSet,    // DestAddress neni zadan
    ReturnAddressNotSet,  // ReturnAddress neni zadan
    POP3ServerNotSet,     // POP3 server neni zadan
    MessageNotFound,      // skupina prvku messs file nebyla nalezena		
    AttachmentNotFound,		// prilohu v messages nelze daohledat
  }

  public delegate void GetHintInfoHandler(out string aText, out Point aLocation);

  public delegate int SortProc(SimpleRow aRow1, SimpleRow aRow2, bool aDesc);

  public delegate bool FilterProc(SimpleRow aRow, object aValue);

  public delegate void MailManagerProgressProc(int aValue, int aMax);

  public delegate bool MuteHandler(string aSound);
}
