/*
 * Starts the desktop application and exits at once if another instance is already running. It sets
 * the culture for the three resource managers from the current culture or from a -lang: argument,
 * then loads license information. It then builds the main window and runs the message loop on it.
 * FoMain is the window shown unless the noOffRoute setting is true, in which case FoRoutes
 * replaces it.
 */
using System;
using System.Windows.Forms;
using SelmeVia;
using System.Threading;
using System.Globalization;
using SelmeVia.Protocols;

namespace melroza
{
  static class Program
  {
    /// <summary>
    /// Holds the same form that is passed to Application.Run, assigned before the message loop
    /// starts.
    /// </summary>
    public static Form MainForm;

    /// <summary>
    /// The main entry point for the application.
    /// </summary>
    [STAThread]
    static void Main(string[] args)
    {
      Cursor.Current=Cursors.WaitCursor;
      if (DetectPrevInstance.IsRunning())
      {
        // Returns before any culture or window setup, so a second launch shows nothing.
        return;
      }
      Resources.Culture = CultureInfo.CurrentCulture;
      ResourceManagerEx.Culture = CultureInfo.CurrentCulture;
      ComponentResourceManagerEx.Culture = CultureInfo.CurrentCulture;
      for (int i = 0; i < args.Length; i++ )
      {
        int pos = args[i].IndexOf("-lang:");
        if (pos != -1)
        {
          string lang = args[i].Substring(6);
          // "none" switches the thread UI culture and all three resource managers to the invariant
          // culture.
          if (lang == "none")
          {
            System.Threading.Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
            Resources.Culture = CultureInfo.InvariantCulture;
            ResourceManagerEx.Culture = CultureInfo.InvariantCulture;
            ComponentResourceManagerEx.Culture = CultureInfo.InvariantCulture;
          }
          else if (lang.Length > 0)
          {
            // An unknown or unsupported tag shows an error box and keeps the current culture;
            // later arguments are still checked, so the last valid one wins.
            try
            {
              System.Globalization.CultureInfo newLanCulture = new System.Globalization.CultureInfo(lang);
              System.Threading.Thread.CurrentThread.CurrentUICulture = newLanCulture;
              Resources.Culture = newLanCulture;
              ResourceManagerEx.Culture = newLanCulture;
              ComponentResourceManagerEx.Culture = newLanCulture;
            }
            catch (PlatformNotSupportedException e)
            {
              UIUtils.ErrorBox(e.Message);
            }
            catch (CultureNotFoundException e) // the desktop's answer to an unknown language
            {
              UIUtils.ErrorBox(e.Message);
            }
          }
        }
      }

      Application.EnableVisualStyles();
      Application.SetCompatibleTextRenderingDefault(false);
      // the channels that read through a licensed line check it (ReadingManager.CheckChannelLicense)
      LicenseInfo.Load();
      Form form = new FoMain();
      // Both settings default to false when absent.
      bool hideRoutes = (bool)DataManager.Instance.RdtConfig.GetValue(null, "noOffRoute", typeof(bool), false);
      DataManager.Instance._Mute = (bool)DataManager.Instance.RdtConfig.GetValue(null, DataManager.rdtMute, typeof(bool), false);
      if (hideRoutes)
        form = new FoRoutes();
      MainForm = form;
      UIUtils.CurrentForm = form;
      Cursor.Current = Cursors.Default;
      // Blocks until the chosen form closes.
      Application.Run(form);
    }
  }
}
