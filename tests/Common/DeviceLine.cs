using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace Tests.Common
{
	/// <summary>
	/// A serial line to a device stand-in: a socat pty pair in a fresh temp folder whose near end is
	/// a link named like the port (COM5) and whose far end (COM5.dev) is served by
	/// "mono Devices.exe kind far-end data-file". The current directory is the folder while the line
	/// is up, so the program's SerialPort opens the relative "COM5" there.
	/// </summary>
	public sealed class DeviceLine : IDisposable
	{
		private Process _Socat;
		private Process _Device;
		private readonly string _OldDir;

		public string Dir { get; private set; }
		public string PortName { get; private set; }

		[DllImport("libc", SetLastError = true)]
		private static extern int readlink(string aPath, byte[] aBuf, int aSize);

		public DeviceLine(string aKind, string aDataFileText, string aPortName = "COM5")
		{
			PortName = aPortName;
			Dir = Path.Combine(Path.GetTempPath(), "deviceline-" + Guid.NewGuid().ToString("N").Substring(0, 12));
			Directory.CreateDirectory(Dir);
			string near = Path.Combine(Dir, aPortName);
			string far = near + ".dev";
			try
			{
				_Socat = Start("socat", "pty,link=" + near + ",raw,echo=0 pty,link=" + far + ",raw,echo=0");
				WaitFor(() => File.Exists(near) && File.Exists(far), "socat did not make " + near);
				string data = Path.Combine(Dir, aKind + ".data");
				File.WriteAllText(data, aDataFileText);
				string exe = Path.Combine(Path.GetDirectoryName(typeof(DeviceLine).Assembly.Location), "Devices.exe");
				_Device = Start("mono", "\"" + exe + "\" " + aKind + " \"" + far + "\" \"" + data + "\"");
				// the device is up once it holds the far end open
				string pts = Target(far);
				WaitFor(() => _Device.HasExited || Holds(_Device.Id, pts), "the device did not open " + far);
				if (_Device.HasExited)
					throw new InvalidOperationException("the device " + aKind + " ended with " + _Device.ExitCode);
			}
			catch
			{
				Dispose();
				throw;
			}
			_OldDir = Environment.CurrentDirectory;
			Environment.CurrentDirectory = Dir;
		}

		public void Dispose()
		{
			Stop(ref _Device);
			Stop(ref _Socat);
			if (_OldDir != null && Environment.CurrentDirectory == Dir)
				Environment.CurrentDirectory = _OldDir;
			try { Directory.Delete(Dir, true); }
			catch (IOException) { }
		}

		private static Process Start(string aFile, string aArgs)
		{
			ProcessStartInfo si = new ProcessStartInfo(aFile, aArgs);
			si.UseShellExecute = false;
			return Process.Start(si);
		}

		private static void Stop(ref Process aProcess)
		{
			if (aProcess == null)
				return;
			try
			{
				if (!aProcess.HasExited)
				{
					aProcess.Kill();
					aProcess.WaitForExit(5000);
				}
			}
			catch (InvalidOperationException) { }
			aProcess.Dispose();
			aProcess = null;
		}

		private static void WaitFor(Func<bool> aDone, string aError)
		{
			for (int i = 0; i < 200; i++)
			{
				if (aDone())
					return;
				Thread.Sleep(50);
			}
			throw new TimeoutException(aError);
		}

		private static string Target(string aLink)
		{
			byte[] buf = new byte[4096];
			int n = readlink(aLink, buf, buf.Length);
			return n > 0 ? Encoding.UTF8.GetString(buf, 0, n) : aLink;
		}

		// whether the process has the file open (its /proc fd links)
		private static bool Holds(int aPid, string aPath)
		{
			try
			{
				foreach (string fd in Directory.GetFiles("/proc/" + aPid + "/fd"))
					if (Target(fd) == aPath)
						return true;
			}
			catch (IOException) { }
			catch (UnauthorizedAccessException) { }
			return false;
		}
	}
}
