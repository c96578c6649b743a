using System;

namespace SelmeVia
{
  // platform the program runs on: the handheld kinds on Windows CE, EmulationOnPC on the desktop
  public class MobileDevicePlatform
  {
    private static MobileDevicePlatformType _Type = MobileDevicePlatformType.Unknown;

    public static MobileDevicePlatformType Type
    {
      get
      {
        if (_Type == MobileDevicePlatformType.Unknown)
          _Type = Environment.OSVersion.Platform == PlatformID.WinCE ? MobileDevicePlatformType.WinCE : MobileDevicePlatformType.EmulationOnPC;
        return _Type;
      }
    }
  }
}
