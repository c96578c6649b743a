using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace Tests.Tools
{
	/// <summary>
	/// d4iutil and melrozaStarter run as on the handheld, in their own mono process (without
	/// MONO_IOMAP), on a device folder: the working folder holds the links "\" (device root) and
	/// "\Windows", and "file:" (to "/"), through which the exe's own CodeBase path resolves.
	/// </summary>
	public class HandheldToolsTests : IDisposable
	{
		private readonly string _Root = Path.Combine(Path.GetTempPath(), "device-" + Guid.NewGuid().ToString("N").Substring(0, 8));
		private string Device { get { return Path.Combine(_Root, "device"); } }
		private string Work { get { return Path.Combine(_Root, "work"); } }

		public HandheldToolsTests()
		{
			Directory.CreateDirectory(Path.Combine(Device, "Windows"));
			Directory.CreateDirectory(Work);
			Shell("/bin/sh", "-c \"cd '" + Work + "' && ln -s '" + Device + "' '\\' && ln -s '" + Device + "/Windows' '\\Windows' && ln -s / file:\"");
		}

		public void Dispose()
		{
			Shell("/bin/rm", "-rf \"" + _Root + "\"");
		}

		/// <summary>Runs a command and returns what it printed (file names with '\' are left to
		/// the shell tools, as this process maps '\' to '/' under MONO_IOMAP).</summary>
		private static string Shell(string aFile, string aArgs)
		{
			ProcessStartInfo si = new ProcessStartInfo(aFile, aArgs);
			si.UseShellExecute = false;
			si.RedirectStandardOutput = true;
			Process p = Process.Start(si);
			string s = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return s;
		}

		/// <summary>Copies a tool's exe, .config and coredll stand-in into a folder of the device.</summary>
		private string Install(string aTool, string aDeviceDir)
		{
			string from = Path.Combine(Path.GetDirectoryName(typeof(HandheldToolsTests).Assembly.Location), "..", "..", aTool, "debug");
			string to = Path.Combine(Device, aDeviceDir);
			Directory.CreateDirectory(to);
			foreach (string f in new string[] { aTool + ".exe", aTool + ".exe.config", "libcoredll.so" })
				File.Copy(Path.Combine(from, f), Path.Combine(to, f), true);
			return Path.Combine(to, aTool + ".exe");
		}

		private Process Run(string aExe)
		{
			ProcessStartInfo si = new ProcessStartInfo("mono", "\"" + aExe + "\"");
			si.UseShellExecute = false;
			si.WorkingDirectory = Work;
			si.EnvironmentVariables.Remove("MONO_IOMAP");
			si.EnvironmentVariables.Remove("LD_PRELOAD");
			si.EnvironmentVariables["XDG_RUNTIME_DIR"] = _Root;
			return Process.Start(si);
		}

		[Fact]
		public void D4iutilWritesTheCFFlagAndTheAppVersionParts()
		{
			File.WriteAllText(Path.Combine(Device, "Windows", "GAC_System.Windows.Forms_v2_0_0_0_cneutral_1.dll"), "");
			string app = Path.Combine(Device, "Program Files", "CalleRex");
			Directory.CreateDirectory(app);
			File.Copy(typeof(HandheldToolsTests).Assembly.Location, Path.Combine(app, "melrozaCF2CE.exe"));
			Process p = Run(Install("d4iutil", "d4iutil"));
			Assert.True(p.WaitForExit(60000));
			Assert.Equal(0, p.ExitCode);

			// the exe's folder + "\DeviceInfo.txt": on Linux a file of that name beside the folder
			string[] info = Shell("/bin/sh", "-c \"cat '" + Device + "/d4iutil\\DeviceInfo.txt'\"").Replace("\r", "").TrimEnd().Split('\n');
			Assert.Equal(new string[] { "CF2.0_Installed=1", "VelleriaVersion_Major=4", "VelleriaVersion_Minor=3",
				"VelleriaVersion_Build=2", "VelleriaVersion_Release=1" }, info);
		}

		[Fact]
		public void StarterStartsCalleRexWhenCFIsPresent()
		{
			File.WriteAllText(Path.Combine(Device, "Windows", "GAC_System.Windows.Forms_v2_0_0_0_cneutral_1.dll"), "");
			string exe = Install("melrozaStarter", Path.Combine("Program Files", "CalleRex"));
			string marker = Path.Combine(_Root, "started.txt");
			// CalleRex.bin: a tiny .NET exe that leaves a mark file
			File.WriteAllText(Path.Combine(_Root, "app.cs"), "class A { static void Main() { System.IO.File.WriteAllText(@\"" + marker + "\", \"\"); } }");
			Shell("mcs", "-out:\"" + Path.Combine(Path.GetDirectoryName(exe), "CalleRex.bin") + "\" \"" + Path.Combine(_Root, "app.cs") + "\"");
			Process p = Run(exe);
			Assert.True(p.WaitForExit(60000));
			for (int i = 0; i < 300 && !File.Exists(marker); i++)
				Thread.Sleep(100);
			Assert.True(File.Exists(marker), "CalleRex.bin did not run");
		}

		[Fact]
		public void StarterTellsThatCFIsMissingAndStartsNothing()
		{
			string exe = Install("melrozaStarter", Path.Combine("Program Files", "CalleRex"));
			string marker = Path.Combine(Path.GetDirectoryName(exe), "started.txt");
			File.WriteAllText(Path.Combine(Path.GetDirectoryName(exe), "CalleRex.bin"), "#!/bin/sh\ntouch \"" + marker + "\"\n");
			Process p = Run(exe);
			try
			{
				// the message box (caption rsError) stays open until it is answered
				bool shown = false;
				for (int i = 0; i < 200 && !shown && !p.HasExited; i++)
				{
					Thread.Sleep(100);
					shown = Shell("/usr/bin/xdotool", "search --name \"^Error$\"").Trim().Length > 0;
				}
				Assert.True(shown, "no error box");
				Assert.False(p.HasExited);
				Assert.False(File.Exists(marker));
			}
			finally
			{
				if (!p.HasExited)
					p.Kill();
			}
		}
	}
}
