using System;
using System.IO;
using SelmeVia;
using Xunit;

namespace Tests.Core
{
	// DetectPrevInstance through the coredll stand-in: the named mutex is a lock file in
	// $XDG_RUNTIME_DIR, here a private folder so no other run of the program is disturbed.
	public class DetectPrevInstanceTests : IDisposable
	{
		private readonly string _Dir = Path.Combine(Path.GetTempPath(), "mutex-" + Guid.NewGuid().ToString("N").Substring(0, 12));
		private readonly string _OldRuntimeDir = Environment.GetEnvironmentVariable("XDG_RUNTIME_DIR");

		public DetectPrevInstanceTests()
		{
			Directory.CreateDirectory(_Dir);
			Environment.SetEnvironmentVariable("XDG_RUNTIME_DIR", _Dir);
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("XDG_RUNTIME_DIR", _OldRuntimeDir);
		}

		[Fact]
		public void ASecondInstanceIsDetected()
		{
			Assert.False(DetectPrevInstance.IsRunning()); // the first instance takes the mutex
			Assert.True(DetectPrevInstance.IsRunning());  // a second start finds it taken
		}
	}
}
