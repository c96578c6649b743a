using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using SelmeVia;
using SelmeVia.Communication;
using Xunit;

namespace Tests.Core
{
	// SerialCommunicator on a socat pty pair: the program's end is the link COM5 in a temp folder
	// (the current directory), the test plays the device on COM5.dev.
	public class SerialCommunicatorTests : IDisposable
	{
		private readonly string _Dir;
		private readonly string _OldDir;
		private readonly Process _Socat;
		private readonly SerialCommunicator _Com = new SerialCommunicator();

		public SerialCommunicatorTests()
		{
			_Dir = Path.Combine(Path.GetTempPath(), "sercom-" + Guid.NewGuid().ToString("N").Substring(0, 12));
			Directory.CreateDirectory(_Dir);
			string near = Path.Combine(_Dir, "COM5");
			ProcessStartInfo si = new ProcessStartInfo("socat", "pty,link=" + near + ",raw,echo=0 pty,link=" + near + ".dev,raw,echo=0");
			si.UseShellExecute = false;
			_Socat = Process.Start(si);
			for (int i = 0; i < 100 && !(File.Exists(near) && File.Exists(near + ".dev")); i++)
				Thread.Sleep(50);
			_OldDir = Environment.CurrentDirectory;
			Environment.CurrentDirectory = _Dir;
			// the settings of an M-Bus head: COM5, 2400 8E1
			string[] values = { "5", "2400", "E", "8", "1", "False", "False", "800" };
			for (int i = 0; i < values.Length; i++)
				_Com.ConnectionParams[SerialCommunicator.SerialParamNames[i]] = values[i];
			_Com.Timeout = 1500;
			_Com.StartReceiveTimeout = 1500;
		}

		public void Dispose()
		{
			if (_Com.Connected)
				_Com.Disconnect();
			Environment.CurrentDirectory = _OldDir;
			_Socat.Kill();
			_Socat.WaitForExit();
			Directory.Delete(_Dir, true);
		}

		// the device: reads a request up to CR and answers it (after an echo of it, if asked)
		private Thread Device(string aAnswer, bool aEcho, StringBuilder aRequest)
		{
			Thread t = new Thread(() =>
			{
				using (FileStream dev = new FileStream(Path.Combine(_Dir, "COM5.dev"), FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1))
				{
					int b;
					while ((b = dev.ReadByte()) >= 0 && b != '\r')
						aRequest.Append((char)b);
					dev.Flush(); // Mono's FileStream would write back what it read
					byte[] answer = Encoding.ASCII.GetBytes((aEcho ? aRequest + "\r" : "") + aAnswer);
					dev.Write(answer, 0, answer.Length);
					dev.Flush();
					Thread.Sleep(300);
				}
			});
			t.IsBackground = true;
			t.Start();
			return t;
		}

		[Fact]
		public void WaitForSendsTheRequestAndReturnsTheAnswer()
		{
			StringBuilder request = new StringBuilder();
			Thread device = Device("ID 4711\r", false, request);
			_Com.Connect();
			ByteBuffer data = new ByteBuffer("GET ID\r");
			_Com.WaitForChar(data, '\r');
			device.Join(5000);
			Assert.Equal("GET ID", request.ToString());
			Assert.Equal("ID 4711\r", data.ToString());
		}

		[Fact]
		public void TheEchoOfTheRequestIsDroppedFromTheAnswer()
		{
			StringBuilder request = new StringBuilder();
			Device("ID 4711\r", true, request);
			_Com.Connect();
			ByteBuffer data = new ByteBuffer("GET ID\r");
			_Com.WaitForStr(data, "4711");
			Assert.Equal("ID 4711", data.ToString().TrimEnd('\r'));
		}

		[Fact]
		public void AReadThatFindsNoDataWaitsForTheAnswer()
		{
			// the device sends byte by byte while a second reader of the port takes some of them:
			// the reads that find nothing after all (EAGAIN) must not end the waiting
			_Com.Timeout = 10000;
			_Com.StartReceiveTimeout = 10000;
			_Com.Connect();
			bool stealing = true;
			Thread stealer = new Thread(() =>
			{
				byte[] buf = new byte[16];
				while (stealing)
				{
					try { _Com.comPort.Read(buf, 0, buf.Length); }
					catch (TimeoutException) { }
					catch (IOException) { }
				}
			});
			stealer.IsBackground = true;
			stealer.Start();
			Thread device = new Thread(() =>
			{
				using (FileStream dev = new FileStream(Path.Combine(_Dir, "COM5.dev"), FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1))
				{
					for (int i = 0; i < 300; i++)
					{
						dev.WriteByte((byte)'x');
						dev.Flush();
						Thread.Sleep(5);
					}
					stealing = false;
					Thread.Sleep(200);
					dev.WriteByte((byte)'\r');
					dev.Flush();
					Thread.Sleep(300);
				}
			});
			device.IsBackground = true;
			device.Start();
			ByteBuffer data = new ByteBuffer();
			try
			{
				_Com.WaitForChar(data, '\r');
			}
			finally
			{
				device.Join();
				stealing = false;
				stealer.Join();
			}
			Assert.EndsWith("\r", data.ToString());
		}

		[Fact]
		public void NoAnswerEndsInATimeoutWithoutData()
		{
			_Com.Connect();
			ComException ex = Assert.Throws<ComException>(() => _Com.WaitForChar(new ByteBuffer("GET ID\r"), '\r'));
			Assert.Equal(ComException.ComExceptionKind.TimeoutWithoutData, ex.Kind);
			Assert.True(ex.TimedOut);
		}
	}
}
