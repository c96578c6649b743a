// The program's start through Program.Main: the main window, the logon, Make routes, the saved
// channel and the single-instance check. Each run uses a data folder of its own, named in
// appinfo.tx1 beside melroza.exe, and a mutex folder of its own.
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using melroza;
using SelmeVia;
using Tests.Forms;
using Xunit;

namespace Tests.Shell
{
	public class ShellTests
	{
		[Fact]
		public void MainWindowOpensWithItsSevenChannels()
		{
			string[] lItems = null;
			string lTitle = null, lInfo = null;
			using (ShellApp lApp = new ShellApp(false, 0, null))
			{
				lApp.Run(new FormDriver().Then<FoMain>(f =>
				{
					ComboBox lChannels = FormDriver.Find<ComboBox>(f, "cbChannelType");
					lItems = new string[lChannels.Items.Count];
					lChannels.Items.CopyTo(lItems, 0);
					lTitle = f.Text;
					lInfo = FormDriver.Find<Label>(f, "laProgramInfo").Text;
					f.Close();
				}));
			}
			Assert.Equal(new string[] { "Manual", "M-Bus", "Scout radio", "Flag optical head", "Alreno", "Ramar", "Alreno radio" }, lItems);
			Assert.Equal("CalleRex", lTitle);
			Assert.StartsWith("CalleRex  1.0.0", lInfo);
		}

		[Fact]
		public void LogonWithTheRightPasswordEnablesAdministratorItems()
		{
			bool lAfterWrong = true, lAfterRight = false;
			AccessLevel lLevel = AccessLevel.Reader;
			string lError = null;
			using (ShellApp lApp = new ShellApp(true, 0, "secret"))
			{
				lApp.Run(new FormDriver()
					.Then<FoMain>(ShellApp.Activate)
					.Then<DiLogon>(f => Logon(f, "7", "wrong"))
					.ThenMessageBox((c, t) => lError = t)
					.Then<DiLogon>(f => FormDriver.Find<Button>(f, "buCancel").PerformClick())
					.Then<FoMain>(f =>
					{
						lAfterWrong = FormDriver.Field<MenuItem>(f, "miMakeRoutes").Enabled;
						FormDriver.Field<MenuItem>(f, "miLogon").PerformClick();
					})
					.Then<DiLogon>(f => Logon(f, "7", "secret"))
					.Then<FoMain>(f =>
					{
						lAfterRight = FormDriver.Field<MenuItem>(f, "miMakeRoutes").Enabled
							&& FormDriver.Field<MenuItem>(f, "miRoutePlanning").Enabled
							&& FormDriver.Find<ComboBox>(f, "cbChannelType").Enabled;
						lLevel = DataManager.Instance.AccessLevel;
						f.Close();
					}));
			}
			Assert.Equal("Invalid password.", lError);
			Assert.False(lAfterWrong);
			Assert.True(lAfterRight);
			Assert.Equal(AccessLevel.Administrator, lLevel);
		}

		[Fact]
		public void EscClosesTheMainWindowAfterALogonBelowExpert()
		{
			bool lOpen = false;
			using (ShellApp lApp = new ShellApp(true, 0, null))
			{
				lApp.Run(new FormDriver()
					.Then<FoMain>(ShellApp.Activate)
					.Then<DiLogon>(f => FormDriver.Find<Button>(f, "buCancel").PerformClick())
					.Then<FoMain>(f =>
					{
						// the window manager gives the window back the keyboard (WM_ACTIVATE); then Esc
						typeof(Form).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(f, new object[] { Message.Create(f.Handle, 0x0006, (IntPtr)1, IntPtr.Zero) });
						Process.Start(new ProcessStartInfo("xdotool", "key --window " + f.Handle + " Escape") { UseShellExecute = false }).WaitForExit();
						Timer lTimeout = new Timer();
						lTimeout.Interval = 10000;
						lTimeout.Tick += delegate
						{
							lTimeout.Stop();
							lOpen = true;
							f.Close();
						};
						f.Closed += delegate { lTimeout.Dispose(); };
						lTimeout.Start();
					}));
			}
			Assert.False(lOpen);
		}

		[Fact]
		public void NewLevelPasswordWorksAtTheNextLogonAndAMismatchStoresNothing()
		{
			string lError = null, lStored = "";
			AccessLevel lLevel = AccessLevel.Reader;
			using (ShellApp lApp = new ShellApp(false, (int)AccessLevel.Administrator, null))
			{
				lApp.Run(new FormDriver()
					.Then<FoMain>(f => FormDriver.Field<MenuItem>(f, "miLogonOptions").PerformClick())
					.Then<DiLogonOptions>(d =>
					{
						FormDriver.Find<TextBox>(d, "tbTechnicianPassword").Text = "tech1";
						FormDriver.Find<TextBox>(d, "tbTechnicianConfirm").Text = "tech1";
						FormDriver.Find<TextBox>(d, "tbInstallerPassword").Text = "inst1";
						FormDriver.Find<TextBox>(d, "tbInstallerConfirm").Text = "inst2";
						FormDriver.Find<Button>(d, "buOK").PerformClick();
					})
					.ThenMessageBox((c, t) => lError = t)
					.Then<DiLogonOptions>(d =>
					{
						ConfigurationFileXml lRdt = DataManager.Instance.RdtConfig;
						lStored = (string)lRdt.GetValue(null, DataManager.rdtPasswordTechnician, typeof(string), null)
							+ (string)lRdt.GetValue(null, DataManager.rdtPasswordInstaller, typeof(string), null);
						FormDriver.Find<TextBox>(d, "tbInstallerConfirm").Text = "inst1";
						FormDriver.Find<Button>(d, "buOK").PerformClick();
					})
					.Then<FoMain>(f => f.Close()));
				lApp.Run(new FormDriver()
					.Then<FoMain>(f => FormDriver.Field<MenuItem>(f, "miLogon").PerformClick())
					.Then<DiLogon>(f =>
					{
						FormDriver.Find<TextBox>(f, "tbReaderID").Text = "7";
						FormDriver.Find<ComboBox>(f, "cbAccessLevel").SelectedIndex = (int)AccessLevel.Technician;
						FormDriver.Find<TextBox>(f, "tbPassword").Text = "tech1";
						FormDriver.Find<Button>(f, "buOK").PerformClick();
					})
					.Then<FoMain>(f =>
					{
						lLevel = DataManager.Instance.AccessLevel;
						f.Close();
					}));
			}
			Assert.Equal(Resources.DiLogonOptions_InstallerPasswordDiffers, lError);
			Assert.Equal("", lStored);
			Assert.Equal(AccessLevel.Technician, lLevel);
		}

		[Fact]
		public void GeneralOptionIsStoredAndReadBackAtTheNextStart()
		{
			bool lAfter = true;
			using (ShellApp lApp = new ShellApp(true, (int)AccessLevel.Administrator, null))
			{
				lApp.Run(new FormDriver()
					.Then<FoMain>(f => FormDriver.Field<MenuItem>(f, "miGeneralOptions").PerformClick())
					.Then<DiGeneralOptions>(d =>
					{
						FormDriver.Find<CheckBox>(d, "chbLogonOnStart").Checked = false;
						FormDriver.Find<Button>(d, "buOK").PerformClick();
					})
					.Then<FoMain>(f => f.Close()));
				lApp.Run(new FormDriver()
					.Then<FoMain>(f => FormDriver.Field<MenuItem>(f, "miGeneralOptions").PerformClick())
					.Then<DiGeneralOptions>(d =>
					{
						lAfter = FormDriver.Find<CheckBox>(d, "chbLogonOnStart").Checked;
						FormDriver.Find<Button>(d, "buCancel").PerformClick();
					})
					.Then<FoMain>(f => f.Close()));
			}
			Assert.False(lAfter);
		}

		private static void Logon(DiLogon aForm, string aReaderID, string aPassword)
		{
			FormDriver.Find<TextBox>(aForm, "tbReaderID").Text = aReaderID;
			FormDriver.Find<ComboBox>(aForm, "cbAccessLevel").SelectedIndex = (int)AccessLevel.Expert;
			FormDriver.Find<TextBox>(aForm, "tbPassword").Text = aPassword;
			FormDriver.Find<Button>(aForm, "buOK").PerformClick();
		}

		[Fact]
		public void MakeRoutesCopiesTheReadyReadMetersIntoTheirRoute()
		{
			string lText = null;
			using (ShellApp lApp = new ShellApp(false, (int)AccessLevel.Administrator, null))
			{
				DataManager lDM = new DataManager();
				lDM.ChannelID = Channel.Manual;
				PlanMeter(lDM, 1, "S1", true);
				PlanMeter(lDM, 2, "S2", true);
				PlanMeter(lDM, 3, "S3", false);
				lApp.Run(new FormDriver()
					.Then<FoMain>(f => FormDriver.Field<MenuItem>(f, "miMakeRoutes").PerformClick())
					.ThenMessageBox((c, t) => lText = t)
					.Then<FoMain>(f => f.Close()));
				string lRoutes = "";
				DataManager.Instance.LoadRoutes(delegate(object[] r) { lRoutes += r[1] + " " + r[2] + "/" + r[3] + ";"; });
				Assert.Equal("North 0/2;", lRoutes);
				string lSites = File.ReadAllText(DataManager.Instance.GetRouteDirPath(0) + DataManager.SiteFileName);
				Assert.Contains("S1", lSites);
				Assert.Contains("S2", lSites);
				Assert.DoesNotContain("S3", lSites);
			}
			Assert.Equal("Off-route meters:  3\r\nNot ready for a route:  1\r\nReady for a route:  2\r\nUpdated:  0\r\nMeters copied into routes:  2", lText);
		}

		// one read off-route meter of the current channel with its plan row for route "North"
		private static void PlanMeter(DataManager aDM, int aID, string aSiteID, bool aReady)
		{
			object[] lReading = DataManager.Create_rdt_values();
			lReading[DataManager.i_rdtID] = aID;
			lReading[DataManager.i_rdtSTATUS] = RdtStatus.OK;
			lReading[DataManager.i_rdtMAN] = "ABC";
			lReading[DataManager.i_rdtCOUNTER] = (short)1;
			lReading[DataManager.i_rdtMTRID] = "M" + aID;
			lReading[DataManager.i_rdtDT] = new DateTime(2026, 3, 4, 5, 6, 7);
			lReading[DataManager.i_rdtVALUE] = 100.0 + aID;
			lReading[DataManager.i_rdtUNIT] = "m3";
			object[] lPlan = DataManager.Create_pln_values();
			lPlan[DataManager.i_plnID] = aID;
			lPlan[DataManager.i_plnREADY] = aReady;
			lPlan[DataManager.i_plnSITEID] = aSiteID;
			lPlan[DataManager.i_plnROUTE] = "North";
			lPlan[DataManager.i_plnSEQ] = (short)aID;
			aDM.StoreOffRoute(lReading, lPlan, -1);
		}

		[Fact]
		public void ChosenChannelIsThereAfterARestart()
		{
			string lAfter = null;
			using (ShellApp lApp = new ShellApp(false, (int)AccessLevel.Administrator, null))
			{
				lApp.Run(new FormDriver().Then<FoMain>(f =>
				{
					FormDriver.Find<ComboBox>(f, "cbChannelType").SelectedIndex = 6;
					FormDriver.Field<MenuItem>(f, "miExit").PerformClick();
				}));
				lApp.Run(new FormDriver().Then<FoMain>(f =>
				{
					lAfter = FormDriver.Find<ComboBox>(f, "cbChannelType").Text;
					f.Close();
				}));
			}
			Assert.Equal("Alreno radio", lAfter);
		}

		[Fact]
		public void UnknownLanguageIsReportedAndTheProgramStarts()
		{
			string lError = null;
			bool lOpened = false;
			using (ShellApp lApp = new ShellApp(false, 0, null))
			{
				lApp.Run(new FormDriver()
					.ThenMessageBox((c, t) => lError = t)
					.Then<FoMain>(f =>
					{
						lOpened = true;
						f.Close();
					}), "-lang:xx");
			}
			Assert.Contains("xx", lError);
			Assert.True(lOpened);
		}

		[Fact]
		public void SecondStartIsRefused()
		{
			bool lEnded = false;
			int lExitCode = -1;
			using (ShellApp lApp = new ShellApp(false, 0, null))
			{
				lApp.Run(new FormDriver().Then<FoMain>(f =>
				{
					Process lSecond = Process.Start(new ProcessStartInfo("mono", "\"" + typeof(FoMain).Assembly.Location + "\"") { UseShellExecute = false });
					lEnded = lSecond.WaitForExit(30000);
					if (lEnded)
						lExitCode = lSecond.ExitCode;
					else
						lSecond.Kill();
					f.Close();
				}));
			}
			Assert.True(lEnded);
			Assert.Equal(0, lExitCode);
		}
	}

	/// <summary>
	/// melroza started through its Main on this thread, on a fresh data folder (appinfo.tx1 beside
	/// melroza.exe names it) with an rdt.config of the given logon settings.
	/// </summary>
	internal sealed class ShellApp : IDisposable
	{
		private readonly string _Dir;
		private readonly string _AppInfo;
		private readonly string _OldRuntimeDir;

		public ShellApp(bool aLogonOnStart, int aDefaultAccessLevel, string aExpertPassword)
		{
			_Dir = Path.Combine(Path.GetTempPath(), "shell-" + Guid.NewGuid().ToString("N").Substring(0, 8));
			string lData = Path.Combine(_Dir, "data");
			Directory.CreateDirectory(lData);
			File.WriteAllText(Path.Combine(lData, "rdt.config"), "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<configuration>\n<appSettings>\n"
				+ "<add key=\"logonOnStart\" value=\"" + aLogonOnStart + "\" />\n"
				+ "<add key=\"DefaultAccessLevel\" value=\"" + aDefaultAccessLevel + "\" />\n"
				+ (aExpertPassword == null ? "" : "<add key=\"passwordExpert\" value=\"" + aExpertPassword + "\" />\n")
				+ "</appSettings>\n</configuration>\n");
			_AppInfo = Path.Combine(Path.GetDirectoryName(typeof(FoMain).Assembly.Location), "appinfo.tx1");
			File.WriteAllText(_AppInfo, lData + "/\r\n", Encoding.Unicode);
			_OldRuntimeDir = Environment.GetEnvironmentVariable("XDG_RUNTIME_DIR");
		}

		/// <summary>
		/// Runs Program.Main until the main window closes; aDriver acts on the screens meanwhile.
		/// </summary>
		public void Run(FormDriver aDriver, params string[] aArgs)
		{
			// the single-instance mutex of coredll's stand-in lives in this folder; it stays held
			// until the process ends, so every start gets a folder of its own
			string lRuntimeDir = Path.Combine(_Dir, Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(lRuntimeDir);
			Environment.SetEnvironmentVariable("XDG_RUNTIME_DIR", lRuntimeDir);
			// a new process has no main form yet
			Program.MainForm = null;
			UIUtils.CurrentForm = null;
			// a driver that failed leaves the main window open: it is closed, so the test fails
			// instead of waiting for ever
			Timer lWatch = new Timer();
			lWatch.Interval = 500;
			lWatch.Tick += delegate
			{
				if (aDriver.Failure != null && Program.MainForm != null)
				{
					lWatch.Stop();
					Program.MainForm.Close();
				}
			};
			lWatch.Start();
			using (aDriver)
			{
				MethodInfo lMain = typeof(Program).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
				try
				{
					lMain.Invoke(null, new object[] { aArgs });
				}
				finally
				{
					lWatch.Dispose();
					Program.MainForm = null;
					UIUtils.CurrentForm = null;
				}
				Assert.True(aDriver.Finished, aDriver.Failure);
			}
		}

		/// <summary>
		/// What the window manager does when the main window comes to the front (Xvfb has none):
		/// the form is activated.
		/// </summary>
		public static void Activate(Form aForm)
		{
			typeof(Form).GetMethod("OnActivated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(aForm, new object[] { EventArgs.Empty });
		}

		public void Dispose()
		{
			File.Delete(_AppInfo);
			Environment.SetEnvironmentVariable("XDG_RUNTIME_DIR", _OldRuntimeDir);
			try { Directory.Delete(_Dir, true); } catch (IOException) { }
		}
	}
}
