/*
 * Dialog that shows a Scout device's address and meter type from a config string. It runs three
 * remote operations over the shared Scout protocol: reading the device's list of M-Bus meters,
 * detecting connected M-Bus meters and clearing the M-Bus data logger for one address. Each button
 * sends its operation through RemoteProc, which shows the FoProgress window, runs the operation
 * and turns protocol errors into message boxes. Operations report back through UpdateProgress,
 * UpdateActionState and ShowProtocolAction. The constructor points the protocol's display
 * callbacks at this form, and the Closing handler clears them so the protocol stops calling into
 * the form once it closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using SelmeVia;
using SelmeVia.Communication;
using SelmeVia.Protocols.MBus;
using SelmeVia.Protocols.Scout;

namespace melroza
{
  public class DiConfigScoutMB : System.Windows.Forms.Form
  {
    #region Constructors
    public DiConfigScoutMB()
    {
      InitializeComponent();

      if (MobileDevicePlatform.Type == MobileDevicePlatformType.PocketPC)
      {
        Menu = new MainMenu();
      }

      _Protocol = DataManager.Instance.ProtocolScout;

      //************************
      // Meter List Grid
      //************************
      fgMeters.Cols[0].Caption = rsAddress;
      // Each base column width is passed to UIUtils.ScaleSize together with the form's current
      // auto-scale width.
      fgMeters.Cols[0].Width = UIUtils.ScaleSize(32, CurrentAutoScaleDimensions.Width);
      fgMeters.Cols[1].Caption = rsBaudRate;
      fgMeters.Cols[1].Width = UIUtils.ScaleSize(30, CurrentAutoScaleDimensions.Width);
      fgMeters.Cols[2].Caption = rsManufacturer;
      fgMeters.Cols[2].Width = UIUtils.ScaleSize(50, CurrentAutoScaleDimensions.Width);
      fgMeters.Cols[3].Caption = rsVersion;
      fgMeters.Cols[3].Width = UIUtils.ScaleSize(30, CurrentAutoScaleDimensions.Width);
      fgMeters.Cols[4].Caption = rsMedium;
      fgMeters.Cols[4].Width = UIUtils.ScaleSize(90, CurrentAutoScaleDimensions.Width);
      fgMeters.Styles.Normal.Border.Color = SystemColors.ControlDark;
      
      _Protocol.ShowProtocolAction = new SelmeVia.Communication.ShowStrProc(ShowProtocolAction);
      _Protocol.ShowActionState = new VelleriaProtocolScout.ActionStateHandler(UpdateActionState);
      _Protocol.ShowProgress = new VelleriaProtocolScout.ProgresHandler(UpdateProgress);
      FoProgress.ClearResult();
    }
    #endregion
    #region Localization
    static private string rsDetectingMeters { get { return Resources.DiConfigScoutMB_DetectingMeters; } }
    static private string rsClearingLogger { get { return Resources.DiConfigScoutMB_ClearingLogger; } }
    static private string rsLoggerClearFailed { get { return Resources.DiConfigScoutMB_LoggerClearFailed; } }
    static private string rsAddress { get { return Resources.DiConfigScoutMB_Address; } }
    static private string rsBaudRate { get { return Resources.DiConfigScoutMB_BaudRate; } }
    static private string rsManufacturer { get { return Resources.DiConfigScoutMB_Manufacturer; } }
    static private string rsVersion { get { return Resources.DiConfigScoutMB_Version; } }
    static private string rsMedium { get { return Resources.DiConfigScoutMB_Medium; } }
    static private string rsReadingList { get { return Resources.DiConfigScoutMB_ReadingList; } }
    static private string rsReadingDetail { get { return Resources.DiConfigScoutMB_ReadingDetail; } }
    static private string rsMeterCount { get { return Resources.DiConfigScoutMB_MeterCount; } }
    static private string rsMBusAddr { get { return Resources.DiConfigScoutMB_MBusAddr; } }
    static private string rsNoMeterConnected { get { return Resources.DiConfigScoutMB_NoMeterConnected; } }
    #endregion

    /// <summary>
    /// Parses configstr and shows the dialog modally. A FormatException from ConfigStr is not
    /// caught here. The result is false and configstr is left as passed, because nothing the user
    /// does in the dialog is written back.
    /// </summary>
    public static bool Execute(ref string configstr)
    {
      ConfigStr cs = new ConfigStr(configstr);

      DiConfigScoutMB dlg = new DiConfigScoutMB();

      dlg.fillValues(cs);
      UIUtils.ShowDialog(dlg);
      dlg.Dispose();
      return false;
    }


    /// <summary>
    /// Unhooks the three callbacks set in the constructor.
    /// </summary>
    private void DiConfigScoutMB_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      _Protocol.ShowProtocolAction = null;
      _Protocol.ShowActionState = null;
      _Protocol.ShowProgress = null;
    }

    /// <summary>
    /// ScAdd and Type must be present: Type goes through short.Parse, which throws on a missing or
    /// non-numeric value. MBAdd is optional and only preselects the address box. R1 to R3 are
    /// handed to the protocol as given, possibly null.
    /// </summary>
    private void fillValues(ConfigStr aConfigStr)
    {
      _ConfigStr = aConfigStr;
      string aa = _ConfigStr["ScAdd"];
      _Address = new ScoutAddress(aa);
      tbAddress.Text = aa;
      _MeterType = short.Parse(_ConfigStr["Type"]);
      tbMeterType.Text = MeterType.GetName(_MeterType);
      if (aConfigStr["MBAdd"] != null)
      {
        cbMBusAddress.Text = aConfigStr["MBAdd"];
      }
      _Protocol.SetRelayMode(_ConfigStr["R1"], _ConfigStr["R2"],_ConfigStr["R3"]);
    }

    private string getValues()
    {
      return _ConfigStr.ToString();
    }


    #region Controls event handlers
    private void DiConfigScoutMB_Load(object sender, System.EventArgs e)
    {
      UIUtils.CenterParent(this, Owner);
    }

    /// <summary>
    /// Clearing the logger needs an M-Bus address, so the button is enabled only while the address
    /// box holds non-blank text.
    /// </summary>
    private void cbAddress_TextChanged(object sender, System.EventArgs e)
    {
      buClearLogger.Enabled = cbMBusAddress.Text.Trim() != "";
    }
    #endregion

    #region Execute Events
    private void buRead_Click(object sender, System.EventArgs e)
    {
      RemoteProc(new ExecuteProc(ReadMeters));
    }

    private void buDetect_Click(object sender, System.EventArgs e)
    {
      RemoteProc(new ExecuteProc(DetectMeters));
    }

    private void buClearLogger_Click(object sender, System.EventArgs e)
    {
      RemoteProc(new ExecuteProc(ClearLogger));
    }
    #endregion

    #region Main loop
    /// <summary>
    /// Escape closes the dialog with OK. Ctrl+Shift+E opens the expert-mode dialog for the same
    /// Scout address.
    /// </summary>
    private void DiConfigScoutMB_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      if (e.KeyCode == Keys.Escape)
      {
        e.Handled = true;
        DialogResult = DialogResult.OK;
      }
      else if (e.KeyCode == Keys.E && e.Shift && e.Control)
      {
        DiExpertModeScout.Execute(_Address, 916);
      }

    }
    #endregion

    #region Private methods
    /// <summary>
    /// Reads the meter list first, then each meter. The progress total is one step for the list
    /// plus one per meter: with 3 meters it goes 0/1, then 1/4 after the list, then 2/4, 3/4 and
    /// 4/4.
    /// </summary>
    private void ReadMeters()
    {
      UpdateActionState(null, null);
      UpdateProgress(0, 1);
      // First we read the reading list of connected meters
      ScoutAnswerReadGlobalIndexes aanswer = (ScoutAnswerReadGlobalIndexes)SendRequest(new ScoutCommandReadGlobalIndexes(), rsReadingList, 1, 1);
      // A null answer means SendRequest has already shown the error.
      if (aanswer == null)
      {
        return;
      }

      int nmeters = aanswer.MBusAddressCount;
      if (nmeters == 0)
      {
        UIUtils.ErrorBox(rsNoMeterConnected);
      }
      else
      {
        UpdateProgress(1, nmeters+1);

        // Secondly we read meter by meter the reading detail
        ShowProtocolAction(rsReadingDetail);

        UpdateActionState("count", rsMeterCount + ": " + nmeters.ToString());

        // Links the M-Bus protocol's Com to the Scout's Com, and that Com to this protocol, before
        // any per-meter read.
        DataManager.Instance.ProtocolMBus.Com = DataManager.Instance.ScoutCom;
        DataManager.Instance.ScoutCom.Scout = _Protocol;

        // The per-meter reads run with a radio timeout of 100. The finally block puts it back to
        // 20 even if a read throws.
        _Protocol.RadioUserTimeout = 100;

        try
        {
          cbMBusAddress.Items.Clear();
          // One grid row per meter after the fixed rows. Data rows are written from index 1.
          fgMeters.Rows.Count = fgMeters.Rows.Fixed + nmeters;
          for (int i = 0; i < nmeters; i++)
          {
            ReadingResultMBus rr = _Protocol.ScoutMBReadMeter(_Address, aanswer.MBusAddresses[i], 0, false);
            string smbaddr = aanswer.MBusAddresses[i].ToString();
            UpdateActionState(smbaddr, rsMBusAddr + ": " + smbaddr + ", " + MeterType.GetName(rr.Type));
            string manu;
            byte medium, version;

            rr.GetMeterInfo(out manu, out medium, out version);

            fgMeters[i + 1, 0] = smbaddr;
            // The baud rate column shows a fixed 2400 here, whereas DetectMeters shows each
            // meter's own rate.
            fgMeters[i + 1, 1] = "2400";
            fgMeters[i + 1, 2] = manu;
            // A version of 0xff is shown as an empty cell.
            if (version != 0xff)
            {
              fgMeters[i + 1, 3] = version.ToString();
            }
            else
            {
              fgMeters[i + 1, 3] = "";
            }

            fgMeters[i + 1, 4] = MBusStrings.GetPhysicalMediumStr(medium);
            cbMBusAddress.Items.Add(smbaddr);

            UpdateProgress(i + 2, nmeters + 1);
          }
        }
        finally
        {
          _Protocol.RadioUserTimeout = 20;
        }
      }
      _Protocol.RadioUserTimeout = 20;
    }

    /// <summary>
    /// Builds the result key from the full Scout address and the M-Bus address joined by '-'. The
    /// message uses GetShortFormat(8), joined the same way.
    /// </summary>
    private void UpdateActionState(byte aMBaddr)
    {
      string aa = _Address.ToString();
      string aas = _Address.GetShortFormat(8);
      aa += '-' + aMBaddr.ToString();
      aas += '-' + aMBaddr.ToString();
      UpdateActionState(aa, aas);
    }

    /// <summary>
    /// Detection runs with a radio timeout of 255, and the finally block puts it back to 20, so a
    /// failed request also restores it. The grid is resized to the number of meters returned and
    /// filled from row 1. The address box receives each PrimaryAddress.
    /// </summary>
    private void DetectMeters()
    {
      UpdateActionState(null, null);
      UpdateProgress(0, 1);

      _Protocol.RadioUserTimeout = 255;
      ScoutAnswerGetMBusMeterDetection aanswer;
      try
      {
        aanswer = (ScoutAnswerGetMBusMeterDetection)SendRequest(new ScoutCommandGetMBusMeterDetection(), rsDetectingMeters, 1, 1);
      }
      finally
      {
        _Protocol.RadioUserTimeout = 20;
      }
      
      if (aanswer == null)
      {
        return;
      }
      // When no meters are found, an error is shown and the earlier grid and address list are left
      // as they were.
      if (aanswer.MeterCount == 0)
      {
        UIUtils.ErrorBox(rsNoMeterConnected);
        return;
      }

      int row = 0;
      cbMBusAddress.Items.Clear();
      fgMeters.Rows.Count = fgMeters.Rows.Fixed + aanswer.Meters.Length;
      foreach (ScoutMBusMeterDescr mdesc in aanswer.Meters)
      {
        row++;
        fgMeters[row, 0] = mdesc.PrimaryAddress.ToString();
        fgMeters[row, 1] = mdesc.BaudRate.ToString();
        fgMeters[row, 2] = mdesc.Manufacturer.ToString();
        fgMeters[row, 3] = mdesc.Version.ToString();
        fgMeters[row, 4] = MBusStrings.GetPhysicalMediumStr(mdesc.Medium);
        cbMBusAddress.Items.Add(mdesc.PrimaryAddress);
      }

    }

    private void ClearLogger()
    {
      UpdateProgress(0, 1);
      // The M-Bus address comes from the address box text through Byte.Parse. A non-numeric entry
      // throws FormatException, which RemoteProc reports.
      ScoutAnswerClearMBusDatalogger aanswer = (ScoutAnswerClearMBusDatalogger)SendRequest(new ScoutCommandClearMBusDatalogger(Byte.Parse(cbMBusAddress.Text)), rsClearingLogger, 1, 1);
      if (aanswer == null)
      {
        return;
      }

      // Any status other than Success is reported; Success shows nothing.
      if (aanswer.Status != ScoutAnswerClearMBusDatalogger.ClearStatus.Success)
      {
        UIUtils.ErrorBox(this, rsLoggerClearFailed);
      }
    }

    /// <summary>
    /// Sends aCommand to the Scout at _Address. It is wrapped as a SendMessage request when its
    /// applicative command is SendMessage, and as a SendFrame request otherwise. A null response
    /// shows the protocol's ErrorMessage and returns null, so callers only need to stop. On
    /// success, progress becomes aDone of aTotal.
    /// </summary>
    private ScoutAnswer SendRequest(ScoutCommand aCommand, string aAction, int aDone, int aTotal)
    {
      ScoutRequestRemote req;
      ShowProtocolAction(aAction);
      if (aCommand.ApplicativeCommand == ScoutApplicativeCommands.SendMessage)
      {
        req = new ScoutRequestSendMessage(_Address, aCommand);
      }
      else
      {
        req = new ScoutRequestSendFrame(_Address, aCommand);
      }

      ScoutResponseRemote resp = _Protocol.SendFrame(req);
      if (resp == null)
      {
        UIUtils.ErrorBox(this, _Protocol.ErrorMessage);
        return null;
      }

      UpdateProgress(aDone, aTotal);

      return resp.Answer;
    }

    private delegate void ExecuteProc();
    /// <summary>
    /// Clears terminated readings on the Scout reading manager, resets and shows FoProgress, then
    /// runs aProc. Scout, communication, M-Bus and format errors are shown in a box. The exception
    /// is a communication error of kind UserTerminate, which ends silently. In all these cases the
    /// progress window is hidden afterwards.
    /// </summary>
    private void RemoteProc(ExecuteProc aProc)
    {
      try
      {
        DataManager.Instance.ReadingManagers.Scout.ClearTerminated();

        FoProgress.TotalCount = 0;
        FoProgress.DoneCount = 0;
        FoProgress.Show(this);

        aProc();
      }
      catch (ScoutException e)
      {
        UIUtils.ErrorBox(this, e.Message);
      }
      catch (ComException e)
      {
        if (e.Kind != SelmeVia.Communication.ComException.ComExceptionKind.UserTerminate)
        {
          UIUtils.ErrorBox(this, e.Message);
        }
      }
      catch (MBusException e)
      {
        UIUtils.ErrorBox(this, e.Message);
      }
      catch (FormatException e)
      {
        UIUtils.ErrorBox(this, e.Message);
      }

      FoProgress.Hide();
    }

    private void ShowProtocolAction(string aMessage)
    {
      FoProgress.ProtocolAction = aMessage;
    }

    private void UpdateActionState(string aKey, string aMessage)
    {
      // A null key clears all results; otherwise aMessage is stored under aKey.
      if (aKey != null)
      {
        FoProgress.SetResult(aKey, aMessage);
      }
      else
      {
        FoProgress.ClearResult();
      }

    }

    /// <summary>
    /// Sets both the counters and the progress bar range to the same pair.
    /// </summary>
    private void UpdateProgress(int aDone, int aTotal)
    {
      FoProgress.DoneCount = aDone;
      FoProgress.TotalCount = aTotal;
      FoProgress.ProgressValue = aDone;
      FoProgress.ProgressMax = aTotal;
    }
    #endregion
    #region Windows Form Designer generated code
    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManagerEx(typeof(DiConfigScoutMB));
      this.tbMeterType = new System.Windows.Forms.TextBox();
      this.label3 = new System.Windows.Forms.Label();
      this.tbAddress = new System.Windows.Forms.TextBox();
      this.buClose = new System.Windows.Forms.Button();
      this.fgMeters = new C1.Win.C1FlexGrid.C1FlexGrid();
      this.buClearLogger = new System.Windows.Forms.Button();
      this.cbMBusAddress = new System.Windows.Forms.ComboBox();
      this.label1 = new System.Windows.Forms.Label();
      this.buDetect = new System.Windows.Forms.Button();
      this.buRead = new System.Windows.Forms.Button();
      this.SuspendLayout();
      // 
      // tbMeterType
      // 
      resources.ApplyResources(this.tbMeterType, "tbMeterType");
      this.tbMeterType.Name = "tbMeterType";
      this.tbMeterType.ReadOnly = true;
      this.tbMeterType.TabStop = false;
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      // 
      // tbAddress
      // 
      resources.ApplyResources(this.tbAddress, "tbAddress");
      this.tbAddress.Name = "tbAddress";
      this.tbAddress.ReadOnly = true;
      this.tbAddress.TabStop = false;
      // 
      // buClose
      // 
      resources.ApplyResources(this.buClose, "buClose");
      this.buClose.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.buClose.Name = "buClose";
      // 
      // fgMeters
      // 
      this.fgMeters.AllowDragging = C1.Win.C1FlexGrid.AllowDraggingEnum.None;
      this.fgMeters.AllowEditing = false;
      resources.ApplyResources(this.fgMeters, "fgMeters");
      this.fgMeters.Cols.Count = 5;
      this.fgMeters.Cols.Fixed = 0;
      this.fgMeters.Name = "fgMeters";
      this.fgMeters.Rows.Count = 1;
      this.fgMeters.SelectionMode = C1.Win.C1FlexGrid.SelectionModeEnum.Row;
      this.fgMeters.StyleInfo = resources.GetString("fgMeters.StyleInfo");
      this.fgMeters.SupportInfo = "EAH0AP4AqgAEAQkBvQBhAXMAWgFhAVMBoAB3ADoAiwCcALsAqgBGAHMAaQB/ACIB9wDlAK4A";
      // 
      // buClearLogger
      // 
      resources.ApplyResources(this.buClearLogger, "buClearLogger");
      this.buClearLogger.Name = "buClearLogger";
      this.buClearLogger.Click += new System.EventHandler(this.buClearLogger_Click);
      // 
      // cbMBusAddress
      // 
      resources.ApplyResources(this.cbMBusAddress, "cbMBusAddress");
      this.cbMBusAddress.Name = "cbMBusAddress";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // buDetect
      // 
      resources.ApplyResources(this.buDetect, "buDetect");
      this.buDetect.Name = "buDetect";
      this.buDetect.Click += new System.EventHandler(this.buDetect_Click);
      // 
      // buRead
      // 
      resources.ApplyResources(this.buRead, "buRead");
      this.buRead.Name = "buRead";
      this.buRead.Click += new System.EventHandler(this.buRead_Click);
      // 
      // DiConfigScoutMB
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.buRead);
      this.Controls.Add(this.buDetect);
      this.Controls.Add(this.buClearLogger);
      this.Controls.Add(this.cbMBusAddress);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.fgMeters);
      this.Controls.Add(this.buClose);
      this.Controls.Add(this.tbMeterType);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.tbAddress);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.KeyPreview = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "DiConfigScoutMB";
      this.Load += new System.EventHandler(this.DiConfigScoutMB_Load);
      this.Closing += new System.ComponentModel.CancelEventHandler(this.DiConfigScoutMB_Closing);
      this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DiConfigScoutMB_KeyDown);
      this.ResumeLayout(false);

    }
    #endregion

    #region Locals
    /// <summary>
    /// The parsed config this dialog was opened with; getValues serializes it back.
    /// </summary>
    private ConfigStr _ConfigStr;
    /// <summary>
    /// The Scout protocol instance held by DataManager.
    /// </summary>
    private VelleriaProtocolScout _Protocol;
    /// <summary>
    /// Scout address built from ScAdd. Every request sent by this dialog targets it.
    /// </summary>
    private ScoutAddress _Address;
    /// <summary>
    /// Meter type from the Type entry, shown by name in tbMeterType.
    /// </summary>
    private short _MeterType;
    #endregion
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.TextBox tbMeterType;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.TextBox tbAddress;
    private System.Windows.Forms.Button buClose;
    private C1.Win.C1FlexGrid.C1FlexGrid fgMeters;
    private System.Windows.Forms.Button buClearLogger;
    private System.Windows.Forms.ComboBox cbMBusAddress;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Button buDetect;
    private System.Windows.Forms.Button buRead;
  }
}
