/*
 * Dialog that asks for a new date and time when the current one is invalid. It accepts only a date
 * not earlier than a given minimum and writes the chosen value to the device clock through
 * SetLocalTime from coredll.dll. Execute sets the minimum, which also fills the message label,
 * then shows the dialog. On OK, it combines the two pickers into one clock setting.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using SelmeVia;

namespace melroza
{
  public class DiSetDateTime : System.Windows.Forms.Form
  {
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.DateTimePicker dtpTime;
    private System.Windows.Forms.Button buOK;
    private System.Windows.Forms.Button buCancel;
    private System.Windows.Forms.DateTimePicker dtpDate;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label laMessage;

    #region Localization
    private string rsDateTimeInvalid { get { return Resources.DiSetDateTime_DateTimeInvalid; } }
    private string rsMinimumDate { get { return Resources.DiSetDateTime_MinimumDate; } }
    private string rsUpdateDateTime { get { return Resources.DiSetDateTime_UpdateDateTime; } }
    #endregion

    #region GUI
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManagerEx(typeof(DiSetDateTime));
      this.dtpTime = new System.Windows.Forms.DateTimePicker();
      this.laMessage = new System.Windows.Forms.Label();
      this.buOK = new System.Windows.Forms.Button();
      this.buCancel = new System.Windows.Forms.Button();
      this.dtpDate = new System.Windows.Forms.DateTimePicker();
      this.label2 = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // dtpTime
      // 
      resources.ApplyResources(this.dtpTime, "dtpTime");
      this.dtpTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
      this.dtpTime.Name = "dtpTime";
      this.dtpTime.ShowUpDown = true;
      // 
      // laMessage
      // 
      resources.ApplyResources(this.laMessage, "laMessage");
      this.laMessage.Name = "laMessage";
      // 
      // buOK
      // 
      resources.ApplyResources(this.buOK, "buOK");
      this.buOK.Name = "buOK";
      this.buOK.Click += new System.EventHandler(this.buOK_Click);
      // 
      // buCancel
      // 
      this.buCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      resources.ApplyResources(this.buCancel, "buCancel");
      this.buCancel.Name = "buCancel";
      // 
      // dtpDate
      // 
      this.dtpDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
      resources.ApplyResources(this.dtpDate, "dtpDate");
      this.dtpDate.Name = "dtpDate";
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      // 
      // DiSetDateTime
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.label3);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.dtpDate);
      this.Controls.Add(this.buCancel);
      this.Controls.Add(this.buOK);
      this.Controls.Add(this.laMessage);
      this.Controls.Add(this.dtpTime);
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "DiSetDateTime";
      this.Load += new System.EventHandler(this.DiSetDateTime_Load);
      this.ResumeLayout(false);

    }
    #endregion

    public DiSetDateTime()
    {
      InitializeComponent();

      if (MobileDevicePlatform.Type == MobileDevicePlatformType.PocketPC)
      {
        Menu = new MainMenu();
      }
    }

    /// <summary>
    /// Write-only. Stores the minimum for buOK_Click and builds the explanation text, with the
    /// minimum in short date format.
    /// </summary>
    private DateTime MinDate
    {
      set
      {
        _MinDate = value;
        this.laMessage.Text = rsDateTimeInvalid + ' ' + rsMinimumDate + " = " + value.ToString("d") + ". " + rsUpdateDateTime;
      }
    }

    #region Shared
    /// <summary>
    /// The year, month and day come from dtpDate, and the hour, minute and second from dtpTime. Day
    /// of week and milliseconds stay 0. Cancel leaves the clock unchanged.
    /// </summary>
    public static void Execute(DateTime aMinDate)
    {
      DiSetDateTime dlg = new DiSetDateTime();

      dlg.MinDate = aMinDate;
      if (UIUtils.ShowDialog(dlg) == DialogResult.OK)
      {

        DateTime d = dlg.dtpDate.Value;
        DateTime t = dlg.dtpTime.Value;


        SYSTEMTIME st = new SYSTEMTIME();

        st.wYear = (ushort)d.Year;
        st.wMonth = (ushort)d.Month;
        st.wDay = (ushort)d.Day;

        st.wHour = (ushort)t.Hour;
        st.wMinute = (ushort)t.Minute;
        st.wSecond = (ushort)t.Second;

        SetLocalTime(st);
      }
      dlg.Dispose();
    }
    #endregion
    #region API access

    [DllImport("coredll.dll")]
    static private extern bool SetLocalTime([In] SYSTEMTIME lpSystemTime);

    /// <summary>
    /// Declared as a class with sequential layout so it is passed by reference, matching the
    /// pointer the native call takes. The field order must stay as it is.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public class SYSTEMTIME
    {
      public ushort wYear;
      public ushort wMonth;
      public ushort wDayOfWeek;
      public ushort wDay;
      public ushort wHour;
      public ushort wMinute;
      public ushort wSecond;
      public ushort wMilliseconds;
    }
    #endregion
    #region Event handlers

    private void DiSetDateTime_Load(object sender, System.EventArgs e)
    {
      UIUtils.CenterParent(this, Owner);
    }

    /// <summary>
    /// A date earlier than the minimum shows the error and keeps the dialog open. Otherwise OK
    /// closes it, and Execute then sets the clock.
    /// </summary>
    private void buOK_Click(object sender, System.EventArgs e)
    {
      if (dtpDate.Value < _MinDate)
      {
        UIUtils.ErrorBox(this, rsDateTimeInvalid + ' ' + rsMinimumDate + " = " + _MinDate.ToString("d"));
        return;
      }
      DialogResult = DialogResult.OK;
    }
    #endregion
    #region Private vars
    DateTime _MinDate;
    #endregion
  }
}
