// Exchange (network) files and backups through the program's dialogs and BackupManager.
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using melroza;
using Xunit;

namespace Tests.Forms
{
	public class ExchangeFileTests
	{
		private static readonly string[] North = new string[] { "N1", "N2" };
		private static readonly string[] South = new string[] { "S1", "S2", "S3" };

		private static void TwoRoutes(string aDir)
		{
			RouteData.Use(aDir);
			RouteData.AddRoute(1, "North", North, 1);
			RouteData.AddRoute(4, "South", South, 2);
		}

		private static string ZipComment(string aFileName)
		{
			C1.C1Zip.C1ZipFile lZip = new C1.C1Zip.C1ZipFile(aFileName, false);
			try
			{
				return lZip.Comment;
			}
			finally
			{
				lZip.Close();
			}
		}

		[Fact]
		public void ExchangeFileOfTwoRoutesIsReadBackAndMarkedProcessed()
		{
			string lSource = RouteData.NewDir("nf-src");
			TwoRoutes(lSource);
			string lRoutes = RouteData.Routes();
			Assert.Equal("North 1/2; South 2/3", lRoutes);
			string lNorth = RouteData.Sites("North"), lSouth = RouteData.Sites("South");
			string lFile = Path.Combine(RouteData.NewDir("nf-out"), "both" + NetworkFile.ExtNetworkFile);
			Directory.CreateDirectory(Path.GetDirectoryName(lFile));

			using (FormDriver lDriver = new FormDriver().Then<DiNetworkFileCreate>(f => SaveAllRoutes(f, lFile)))
			{
				DiNetworkFileCreate.Execute(null, null);
				Assert.True(lDriver.Finished, lDriver.Failure);
			}
			Assert.Contains(NetworkFile.knType + "=2", ZipComment(lFile));
			Assert.Contains(NetworkFile.knProcessed + "=0", ZipComment(lFile));

			RouteData.Use(RouteData.NewDir("nf-dst"));
			using (FormDriver lDriver = new FormDriver().Then<DiNetworkFileOpen>(f =>
				{
					Assert.Equal(2, FormDriver.Find<Panel>(f, "paRoutes").Controls.Count);
					FormDriver.Find<Button>(f, "buOK").PerformClick();
				}))
			{
				DiNetworkFileOpen.Execute(null, lFile);
				Assert.True(lDriver.Finished, lDriver.Failure);
			}
			Assert.Equal(lRoutes, RouteData.Routes());
			Assert.Equal(lNorth, RouteData.Sites("North"));
			Assert.Equal(lSouth, RouteData.Sites("South"));
			Assert.Contains(NetworkFile.knProcessed + "=1", ZipComment(lFile));
		}

		// the create dialog saves every route to aFile, without mail and keeping the routes
		static void SaveAllRoutes(DiNetworkFileCreate f, string aFile)
		{
			foreach (CheckBox lRoute in FormDriver.Find<Panel>(f, "paRoutes").Controls)
				lRoute.Checked = true;
			FormDriver.Find<ComboBox>(f, "cbNetworkFile").Text = aFile;
			FormDriver.Find<CheckBox>(f, "chbEMail").Checked = false;
			FormDriver.Find<CheckBox>(f, "chbDeleteAfter").Checked = false;
			FormDriver.Find<Button>(f, "buOK").PerformClick();
		}

		// a name that is taken by a folder cannot be written: the dialog reports it and returns
		[Fact]
		public void ExchangeFileNamedLikeAFolderIsReportedAsAnError()
		{
			TwoRoutes(RouteData.NewDir("nf-folder"));
			string lFile = Path.Combine(RouteData.NewDir("nf-taken"), "taken" + NetworkFile.ExtNetworkFile);
			Directory.CreateDirectory(lFile);
			string lError = null;
			using (FormDriver lDriver = new FormDriver().Then<DiNetworkFileCreate>(f => SaveAllRoutes(f, lFile))
				.ThenMessageBox((c, t) => lError = t))
			{
				DiNetworkFileCreate.Execute(null, null);
				Assert.True(lDriver.Finished, lDriver.Failure);
			}
			Assert.Contains("taken", lError);
		}

		[Fact]
		public void FileThatIsNoExchangeFileIsRefused()
		{
			RouteData.Use(RouteData.NewDir("nf-bad"));
			string lFile = Path.Combine(DataManager.Instance.DataDirPath, "text" + NetworkFile.ExtNetworkFile);
			File.WriteAllText(lFile, "no zip");
			string lDescription = null;
			bool lOK = true;
			using (FormDriver lDriver = new FormDriver().Then<DiNetworkFileOpen>(f =>
				{
					lDescription = FormDriver.Find<TextBox>(f, "tbDescription").Text;
					lOK = FormDriver.Find<Button>(f, "buOK").Enabled;
					f.DialogResult = DialogResult.Cancel;
				}))
			{
				DiNetworkFileOpen.Execute(null, lFile);
				Assert.True(lDriver.Finished, lDriver.Failure);
			}
			Assert.Equal(Resources.DiNetworkFileOpen_NotANetworkFile, lDescription);
			Assert.False(lOK);
		}

		[Fact]
		public void DamagedExchangeFileShowsTheZipError()
		{
			string lDir = RouteData.NewDir("nf-damaged");
			TwoRoutes(lDir);
			string lFile = Path.Combine(lDir, "damaged" + NetworkFile.ExtNetworkFile);
			new NetworkFile().Create(lFile, new string[] { "North", "South" }, NetworkFileType.HandheldToPC, false);
			// Spoil the packed data of routes/route.tx2 behind its local header.
			byte[] lBytes = File.ReadAllBytes(lFile);
			byte[] lName = System.Text.Encoding.ASCII.GetBytes("routes/route.tx2");
			int lHeader = IndexOf(lBytes, lName) - 30;
			int lData = lHeader + 30 + BitConverter.ToUInt16(lBytes, lHeader + 26) + BitConverter.ToUInt16(lBytes, lHeader + 28);
			for (int i = lData; i < lData + 8; i++)
				lBytes[i] ^= 0xA5;
			File.WriteAllBytes(lFile, lBytes);

			string lCaption = null, lMessage = null;
			bool lOK = true;
			using (FormDriver lDriver = new FormDriver()
				.ThenMessageBox((c, m) => { lCaption = c; lMessage = m; })
				.Then<DiNetworkFileOpen>(f =>
				{
					lOK = FormDriver.Find<Button>(f, "buOK").Enabled;
					f.DialogResult = DialogResult.Cancel;
				}))
			{
				DiNetworkFileOpen.Execute(null, lFile);
				Assert.True(lDriver.Finished, lDriver.Failure);
			}
			Assert.Equal("Error", lCaption);
			Assert.False(string.IsNullOrEmpty(lMessage));
			Assert.False(lOK);
		}

		private static int IndexOf(byte[] aBytes, byte[] aPattern)
		{
			for (int i = 30; i <= aBytes.Length - aPattern.Length; i++)
			{
				int j = 0;
				while (j < aPattern.Length && aBytes[i + j] == aPattern[j])
					j++;
				if (j == aPattern.Length)
					return i;
			}
			return -1;
		}

		[Fact]
		public void BackupKeepsTheConfiguredCountAndRestoreBringsTheDataBack()
		{
			string lDir = RouteData.NewDir("bk");
			TwoRoutes(lDir);
			string lNorth = RouteData.Sites("North");
			DataManager.Instance.RdtConfig.SetValue(null, BackupManager.rdtBackupDir, Path.Combine(lDir, "backup") + Path.DirectorySeparatorChar);
			DataManager.Instance.RdtConfig.SetValue(null, BackupManager.rdtBackupMaxCount, 2);
			try
			{
				string lFirst = null;
				for (int i = 0; i < 3; i++)
				{
					if (i > 0)
						Thread.Sleep(1100);	// backups are named by the second
					BackupManager.CreateBackup();
					if (i == 0)
						lFirst = Directory.GetFiles(BackupManager.BackupDir, "*." + BackupManager.BackupExt)[0];
				}
				string[] lBackups = Directory.GetFiles(BackupManager.BackupDir, "*." + BackupManager.BackupExt);
				Assert.Equal(2, lBackups.Length);
				Assert.DoesNotContain(lFirst, lBackups);
				Assert.Contains(NetworkFile.knType + "=3", ZipComment(lBackups[0]));

				short lNorthID = -1;
				DataManager.Instance.LoadRoutes(delegate(object[] r) { if ((string)r[1] == "North") lNorthID = (short)r[0]; });
				DataManager.Instance.DeleteRoute(lNorthID);
				Assert.Equal("South 2/3", RouteData.Routes());

				string[] lListed = null;
				using (FormDriver lDriver = new FormDriver().Then<DiBackupRestore>(f =>
					{
						lListed = new string[FormDriver.Find<ListBox>(f, "lbBackups").Items.Count];
						FormDriver.Find<ListBox>(f, "lbBackups").Items.CopyTo(lListed, 0);
						Assert.Equal(2, FormDriver.Find<ListView>(f, "lvRoutes").Items.Count);
						FormDriver.Find<Button>(f, "buOK").PerformClick();
					}))
				{
					DiBackupRestore.Execute();
					Assert.True(lDriver.Finished, lDriver.Failure);
				}
				Assert.Equal(2, lListed.Length);
				Assert.Equal("South 2/3; North 1/2", RouteData.Routes());
				Assert.Equal(lNorth, RouteData.Sites("North"));
			}
			finally
			{
				DataManager.Instance.RdtConfig.SetValue(null, BackupManager.rdtBackupDir, null);
				DataManager.Instance.RdtConfig.SetValue(null, BackupManager.rdtBackupMaxCount, null);
			}
		}

		[Fact]
		public void BackupWithAStoredCountOfZeroKeepsTheNewBackup()
		{
			string lDir = RouteData.NewDir("bk0");
			TwoRoutes(lDir);
			DataManager.Instance.RdtConfig.SetValue(null, BackupManager.rdtBackupDir, Path.Combine(lDir, "backup") + Path.DirectorySeparatorChar);
			DataManager.Instance.RdtConfig.SetValue(null, BackupManager.rdtBackupMaxCount, 0);
			try
			{
				BackupManager.CreateBackup();
				string[] lBackups = Directory.GetFiles(BackupManager.BackupDir, "*." + BackupManager.BackupExt);
				Assert.Equal(1, lBackups.Length);
				Assert.Contains(NetworkFile.knType + "=3", ZipComment(lBackups[0]));
			}
			finally
			{
				DataManager.Instance.RdtConfig.SetValue(null, BackupManager.rdtBackupDir, null);
				DataManager.Instance.RdtConfig.SetValue(null, BackupManager.rdtBackupMaxCount, null);
			}
		}
	}
}
