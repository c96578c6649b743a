using System.IO;
using MailBee;
using SelmeVia;
using Xunit;

namespace Tests.Core
{
	public class MailManagerTests
	{
		[Fact]
		public void SendingAFileEndsInTheMailLibrarysLicenceRefusal()
		{
			MailManager mail = new MailManager();
			mail.SMTPServer = "localhost";
			mail.DestEMailAddress = "office@example.org";
			mail.ReturnEMailAddress = "reader@example.org";
			string file = Path.GetTempFileName();
			MailBeeException ex = Assert.ThrowsAny<MailBeeException>(() => mail.SendFile("Net File H2N", file, "routes.r2f"));
			Assert.Contains("not licensed", ex.Message);
			File.Delete(file);
		}

		[Fact]
		public void AMissingServerIsReportedBeforeTheMailLibraryIsUsed()
		{
			MailManager mail = new MailManager();
			mail.DestEMailAddress = "office@example.org";
			mail.ReturnEMailAddress = "reader@example.org";
			EMailException ex = Assert.Throws<EMailException>(() => mail.SendFile("Net File H2N", "x", "x"));
			Assert.Equal(EMailExceptionKind.SMTPServerNotSet, ex.Kind);
		}
	}
}
