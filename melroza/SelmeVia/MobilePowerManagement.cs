using System;
using System.Runtime.InteropServices;

namespace SelmeVia
{
  // keeps the handheld awake while a route is read: on Windows CE the power manager is told to
  // stay in unattended mode (no suspend) and the backlight is held on; the desktop has no suspend
  // to hold off, so there it does nothing
  public class MobilePowerManagement
  {
    private const int PPN_UNATTENDEDMODE = 3;
    private const int D0 = 0;
    private const int POWER_NAME = 1;

    private IntPtr _Backlight = IntPtr.Zero;

    [DllImport("coredll.dll")]
    private static extern bool PowerPolicyNotify(int dwMessage, int dwData);
    [DllImport("coredll.dll", CharSet = CharSet.Unicode)]
    private static extern IntPtr SetPowerRequirement(string pvDevice, int DeviceState, int DeviceFlags, IntPtr pvSystemState, int StateFlags);
    [DllImport("coredll.dll")]
    private static extern int ReleasePowerRequirement(IntPtr hPowerReq);

    public void DisableSuspend(bool aDisableSuspend, bool aKeepBacklight)
    {
      if (MobileDevicePlatform.Type == MobileDevicePlatformType.EmulationOnPC)
        return;
      PowerPolicyNotify(PPN_UNATTENDEDMODE, aDisableSuspend ? 1 : 0);
      if (aKeepBacklight && _Backlight == IntPtr.Zero)
        _Backlight = SetPowerRequirement("BKL1:", D0, POWER_NAME, IntPtr.Zero, 0);
      else if (!aKeepBacklight && _Backlight != IntPtr.Zero)
      {
        ReleasePowerRequirement(_Backlight);
        _Backlight = IntPtr.Zero;
      }
    }
  }
}
