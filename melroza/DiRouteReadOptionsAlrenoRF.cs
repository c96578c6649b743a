/*
 * Shows a modal options dialog for reading Alreno RF devices and keeps its two reading flags in
 * the shared configuration. Execute builds the form, loadValues copies the stored flags into the
 * check boxes, the dialog runs, and storeValues writes the flags back and saves them only when the
 * user confirms with OK. The constructor fills a panel with one check box per log-content bit,
 * each labelled through AlrenoRFLogContent.ToString, and removes the logger tab page from the tab
 * control. Paired handlers stop the fast-mode and stored-values boxes from both being checked, and
 * they let each logger radio button be unchecked by clicking it again.
 */
using System;
using System.Resources;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace melroza
{
	public class DiRouteReadOptionsAlrenoRF: System.Windows.Forms.Form
  {
    #region Components

    private IContainer components;

    private Button buOK;
		private Button buCancel;
    private TabControl tcMain;
    private TabPage tpReading;
    private Button buServiceFeatures;
    private CheckBox chbStoredValues;
    private CheckBox chbFastMode;
    private TabPage tpLogger;
    private Panel paContent;
    private Label laTo;
    private DateTimePicker dtpTo;
    private Label laFrom;
    private DateTimePicker dtpFrom;
    private TextBox tbInterval;
    private Label laInterval;
    private TextBox tbDayOfMonth;
    private Label laDayOfMonth;
    private RadioButton rbDataLogger;
    private RadioButton rbFixedDate;
    #endregion

    /// <summary>
    /// Configuration store taken from the DataManager singleton when the form is built. loadValues
    /// reads from it and storeValues writes to it and saves it, always under the key path rdtRoute
    /// + "\" + rdtAlrenoRF.
    /// </summary>
    SelmeVia.ConfigurationFileXml rdtConfig = DataManager.Instance.RdtConfig;
    
    public DiRouteReadOptionsAlrenoRF()
    {
      InitializeComponent();

      // Index 1 is tpLogger, the second page added to tcMain in InitializeComponent, so only the
      // reading page stays visible in the tab control.
      tcMain.TabPages.RemoveAt( 1 );

      // Add menu if PPC only
      if ( SelmeVia.MobileDevicePlatform.Type == SelmeVia.MobileDevicePlatformType.PocketPC )
        Menu = new System.Windows.Forms.MainMenu();

      int _Left = 2;
      int _Width;

      // The check box width leaves a margin inside paContent: on Pocket PC it is 14 units scaled
      // to the current DPI plus 5 pixels, and elsewhere a fixed 25 pixels.
      if ( SelmeVia.MobileDevicePlatform.Type == SelmeVia.MobileDevicePlatformType.PocketPC )
        _Width = paContent.Width - SelmeVia.UIUtils.ScaleSize( 14, this.CurrentAutoScaleDimensions.Width ) - 5;
      else
        _Width = paContent.Width - 25;

      ushort _Mask = 0x1fff;

      // The mask 0x1fff has the low 13 bits set, and i walks 1, 2, 4 up to 0x1000 and stops at
      // 0x2000. Exactly 13 boxes are therefore added in bit order, so paContent.Controls[i]
      // belongs to bit 1 << i.
      for ( ushort i = 1; i < 0x2000; i <<= 1 )
      {
        if ( (_Mask & i) != 0 )
        {
          CheckBox _Check = new CheckBox();

          _Check.Parent = paContent;
          _Check.Top    = _Left;
          _Check.Left   = 5;
          _Check.Width  = _Width;
          // AutoScaleDimensions is set to 96 in InitializeComponent, so this gives 17 pixels per
          // box, and each following box starts where the previous one ends.
          _Check.Height = (int) (17f * this.AutoScaleDimensions.Height / 96f);
          _Check.Text   = SelmeVia.Protocols.AlrenoRF.AlrenoRFLogContent.ToString( i );

          _Left += _Check.Height;
        }
      }
    }

    //
		// Clean up any resources being used.
		//
		protected override void Dispose( bool disposing )
		{
			if( disposing  &&  components != null )
				components.Dispose();

			base.Dispose( disposing );
		}

    //
    // Access to DataManager singleton object.
    //
    private DataManager dataManager
    {
      get
      {
        return DataManager.Instance;
      }
    }

    //
    // Execute form.
    //
    public static void Execute()
    {
      DiRouteReadOptionsAlrenoRF _DiRouteReadOptions = new DiRouteReadOptionsAlrenoRF();

      // Stored settings must be loaded before the dialog is shown. storeValues runs only on OK, so
      // Cancel, Escape or closing the window leave the configuration as it was.
      _DiRouteReadOptions.loadValues();

      if ( SelmeVia.UIUtils.ShowDialog( _DiRouteReadOptions ) == System.Windows.Forms.DialogResult.OK )
        _DiRouteReadOptions.storeValues();

      _DiRouteReadOptions.Dispose();
    }

    private void DiRouteReadOptionsAlrenoRF_Load(object sender, System.EventArgs e)
    {
      SelmeVia.UIUtils.CenterParent( this, Owner );
    }

    //
    // Load values to GUI.
    //
    private void loadValues()
    {      
      // Defaults apply when a key is absent: fast mode on, stored values off. These assignments
      // fire the CheckStateChanged handlers, so if both flags are stored as true, the second
      // assignment clears fast mode and stored values wins.
      chbFastMode.Checked       = (bool) rdtConfig.GetValue( DataManager.rdtRoute + @"\" + DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFFastMode, typeof( bool ), true );
      chbStoredValues.Checked   = (bool) rdtConfig.GetValue( DataManager.rdtRoute + @"\" + DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFStoredValues, typeof( bool ), false );
    }

    //
    // Store values from GUI.
    //
    private void storeValues()
    {
      // Both flags are written under the same key path that loadValues reads.
      rdtConfig.SetValue( DataManager.rdtRoute + @"\" + DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFFastMode, chbFastMode.Checked );
      rdtConfig.SetValue( DataManager.rdtRoute + @"\" + DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFStoredValues, chbStoredValues.Checked );

      DateTime _From = dtpFrom.Value;
      DateTime _To   = dtpTo.Value;
      TimeSpan _Span = _To - _From;
      int _Minutes   = (int) _Span.TotalMinutes;

      if ( _Minutes > 0 )
        _From = _To;

      if ( Math.Abs( (_From - DateTime.Now).TotalHours ) < 1.0 )
        _From = DateTime.MinValue;

      SelmeVia.Protocols.AlrenoRF.AlrenoRFLogContent _LogContent = (SelmeVia.Protocols.AlrenoRF.AlrenoRFLogContent) 0;

      for ( int i = 0; i < 13; i++ )
      {
        if ( ((CheckBox) paContent.Controls[ i ]).Checked )
        {
          _LogContent = (SelmeVia.Protocols.AlrenoRF.AlrenoRFLogContent) ((ushort) _LogContent | 1 << i);
        }
      }

      // Persists the two SetValue changes made at the start of the method.
      rdtConfig.Save();
    }

    /// <summary>
    /// KeyPreview is true, so the form sees keys before the focused control does. Escape (27)
    /// cancels and Enter confirms, and setting DialogResult ends the modal dialog.
    /// </summary>
    private void DiOffrouteScoutReadOptions_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
    {
      if ( e.KeyChar == 27 )
      {
        e.Handled = true;

        DialogResult = DialogResult.Cancel;
        return;
      }

      if ( e.KeyChar == '\r' )
      {
        e.Handled = true;

        DialogResult = DialogResult.OK;
        return;
      }
    }

    #region Designer code

    //
    // Required method for Designer support - do not modify the contents of this method with the source code editor.
    //
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new SelmeVia.ComponentResourceManagerEx(typeof(DiRouteReadOptionsAlrenoRF));
      this.buOK = new System.Windows.Forms.Button();
      this.buCancel = new System.Windows.Forms.Button();
      this.tcMain = new System.Windows.Forms.TabControl();
      this.tpReading = new System.Windows.Forms.TabPage();
      this.buServiceFeatures = new System.Windows.Forms.Button();
      this.chbStoredValues = new System.Windows.Forms.CheckBox();
      this.chbFastMode = new System.Windows.Forms.CheckBox();
      this.tpLogger = new System.Windows.Forms.TabPage();
      this.rbDataLogger = new System.Windows.Forms.RadioButton();
      this.rbFixedDate = new System.Windows.Forms.RadioButton();
      this.paContent = new System.Windows.Forms.Panel();
      this.laTo = new System.Windows.Forms.Label();
      this.dtpTo = new System.Windows.Forms.DateTimePicker();
      this.laFrom = new System.Windows.Forms.Label();
      this.dtpFrom = new System.Windows.Forms.DateTimePicker();
      this.tbInterval = new System.Windows.Forms.TextBox();
      this.laInterval = new System.Windows.Forms.Label();
      this.tbDayOfMonth = new System.Windows.Forms.TextBox();
      this.laDayOfMonth = new System.Windows.Forms.Label();
      this.tcMain.SuspendLayout();
      this.tpReading.SuspendLayout();
      this.tpLogger.SuspendLayout();
      this.SuspendLayout();
      // 
      // buOK
      // 
      resources.ApplyResources(this.buOK, "buOK");
      this.buOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.buOK.Name = "buOK";
      // 
      // buCancel
      // 
      resources.ApplyResources(this.buCancel, "buCancel");
      this.buCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.buCancel.Name = "buCancel";
      // 
      // tcMain
      // 
      resources.ApplyResources(this.tcMain, "tcMain");
      this.tcMain.Controls.Add(this.tpReading);
      this.tcMain.Controls.Add(this.tpLogger);
      this.tcMain.Name = "tcMain";
      this.tcMain.SelectedIndex = 0;
      this.tcMain.SelectedIndexChanged += new System.EventHandler(this.tcMain_SelectedIndexChanged);
      // 
      // tpReading
      // 
      this.tpReading.Controls.Add(this.buServiceFeatures);
      this.tpReading.Controls.Add(this.chbStoredValues);
      this.tpReading.Controls.Add(this.chbFastMode);
      resources.ApplyResources(this.tpReading, "tpReading");
      this.tpReading.Name = "tpReading";
      // 
      // buServiceFeatures
      // 
      resources.ApplyResources(this.buServiceFeatures, "buServiceFeatures");
      this.buServiceFeatures.Name = "buServiceFeatures";
      // 
      // chbStoredValues
      // 
      resources.ApplyResources(this.chbStoredValues, "chbStoredValues");
      this.chbStoredValues.Name = "chbStoredValues";
      this.chbStoredValues.CheckStateChanged += new System.EventHandler(this.chbStoredValues_CheckStateChanged);
      // 
      // chbFastMode
      // 
      resources.ApplyResources(this.chbFastMode, "chbFastMode");
      this.chbFastMode.Name = "chbFastMode";
      this.chbFastMode.CheckStateChanged += new System.EventHandler(this.chbFastMode_CheckStateChanged);
      // 
      // tpLogger
      // 
      this.tpLogger.Controls.Add(this.rbDataLogger);
      this.tpLogger.Controls.Add(this.rbFixedDate);
      this.tpLogger.Controls.Add(this.paContent);
      this.tpLogger.Controls.Add(this.laTo);
      this.tpLogger.Controls.Add(this.dtpTo);
      this.tpLogger.Controls.Add(this.laFrom);
      this.tpLogger.Controls.Add(this.dtpFrom);
      this.tpLogger.Controls.Add(this.tbInterval);
      this.tpLogger.Controls.Add(this.laInterval);
      this.tpLogger.Controls.Add(this.tbDayOfMonth);
      this.tpLogger.Controls.Add(this.laDayOfMonth);
      resources.ApplyResources(this.tpLogger, "tpLogger");
      this.tpLogger.Name = "tpLogger";
      this.tpLogger.Paint += new System.Windows.Forms.PaintEventHandler(this.tpLogger_Paint);
      // 
      // rbDataLogger
      // 
      resources.ApplyResources(this.rbDataLogger, "rbDataLogger");
      this.rbDataLogger.Name = "rbDataLogger";
      this.rbDataLogger.Click += new System.EventHandler(this.rbDataLogger_Click);
      this.rbDataLogger.CheckedChanged += new System.EventHandler(this.rbDataLogger_CheckedChanged);
      // 
      // rbFixedDate
      // 
      resources.ApplyResources(this.rbFixedDate, "rbFixedDate");
      this.rbFixedDate.Name = "rbFixedDate";
      this.rbFixedDate.Click += new System.EventHandler(this.rbFixedDate_Click);
      this.rbFixedDate.CheckedChanged += new System.EventHandler(this.rbDataLogger_CheckedChanged);
      // 
      // paContent
      // 
      resources.ApplyResources(this.paContent, "paContent");
      this.paContent.BackColor = System.Drawing.SystemColors.Window;
      this.paContent.Name = "paContent";
      // 
      // laTo
      // 
      resources.ApplyResources(this.laTo, "laTo");
      this.laTo.Name = "laTo";
      // 
      // dtpTo
      // 
      resources.ApplyResources(this.dtpTo, "dtpTo");
      this.dtpTo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
      this.dtpTo.Name = "dtpTo";
      // 
      // laFrom
      // 
      resources.ApplyResources(this.laFrom, "laFrom");
      this.laFrom.Name = "laFrom";
      // 
      // dtpFrom
      // 
      resources.ApplyResources(this.dtpFrom, "dtpFrom");
      this.dtpFrom.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
      this.dtpFrom.Name = "dtpFrom";
      // 
      // tbInterval
      // 
      resources.ApplyResources(this.tbInterval, "tbInterval");
      this.tbInterval.Name = "tbInterval";
      this.tbInterval.ReadOnly = true;
      // 
      // laInterval
      // 
      resources.ApplyResources(this.laInterval, "laInterval");
      this.laInterval.Name = "laInterval";
      // 
      // tbDayOfMonth
      // 
      resources.ApplyResources(this.tbDayOfMonth, "tbDayOfMonth");
      this.tbDayOfMonth.Name = "tbDayOfMonth";
      this.tbDayOfMonth.ReadOnly = true;
      // 
      // laDayOfMonth
      // 
      resources.ApplyResources(this.laDayOfMonth, "laDayOfMonth");
      this.laDayOfMonth.Name = "laDayOfMonth";
      // 
      // DiRouteReadOptionsAlrenoRF
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.tcMain);
      this.Controls.Add(this.buCancel);
      this.Controls.Add(this.buOK);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.KeyPreview = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "DiRouteReadOptionsAlrenoRF";
      this.Load += new System.EventHandler(this.DiRouteReadOptionsAlrenoRF_Load);
      this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DiOffrouteScoutReadOptions_KeyPress);
      this.tcMain.ResumeLayout(false);
      this.tpReading.ResumeLayout(false);
      this.tpLogger.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion Designer code

    private void chbFastMode_CheckedChanged(object sender, EventArgs e)
    {
    }

    private void buServiceFeatures_Click(object sender, EventArgs e)
    {
    }

    private void buStoredValues_Click(object sender, EventArgs e)
    {
    }

    private void cbModuleAddress_TextChanged(object sender, EventArgs e)
    {
    }

    private void rb_CheckedChanged(object sender, EventArgs e)
    {
    }

    private void tcMain_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Builds the same 13 boxes as the constructor, but only when the second page is selected and
      // the panel is still empty, so boxes are never added twice.
      if ( tcMain.SelectedIndex == 1 && paContent.Controls.Count == 0 )
      {
        int _Left = 2;
        int _Width;

        if ( SelmeVia.MobileDevicePlatform.Type == SelmeVia.MobileDevicePlatformType.PocketPC )
          _Width = paContent.Width - SelmeVia.UIUtils.ScaleSize( 14, this.CurrentAutoScaleDimensions.Width ) - 5;
        else
          _Width = paContent.Width - 25;

        ushort _Mask = 0x1fff;

        for ( ushort i = 1; i < 0x2000; i <<= 1 )
        {
          if ( (_Mask & i) != 0 )
          {
            CheckBox _Check = new CheckBox();

            _Check.Parent = paContent;
            _Check.Top    = _Left;
            _Check.Left   = 5;
            _Check.Width  = _Width;
            _Check.Height = (int) (17f * this.AutoScaleDimensions.Height / 96f);
            _Check.Text   = SelmeVia.Protocols.AlrenoRF.AlrenoRFLogContent.ToString( i );

            _Left += _Check.Height;
          }
        }
      }
    }

    private void tpLogger_Paint(object sender, PaintEventArgs e)
    {
      Pen _Pen = new Pen( Color.Black, SelmeVia.UIUtils.ScaleSize( 1, this.CurrentAutoScaleDimensions.Width ) );

      // Draws a black frame one pixel outside paContent on every side, with the pen width scaled
      // to the current DPI.
      e.Graphics.DrawRectangle( _Pen, paContent.Left - 1, paContent.Top - 1, paContent.Width + 1, paContent.ClientSize.Height + 1 );

      _Pen.Dispose();
    }

    /// <summary>
    /// Each flag records whether its radio button was checked after the previous click, which lets
    /// a click on an already checked button uncheck it.
    /// </summary>
    private bool _DataLoggerChecked = false;
    private bool _FixedDateChecked  = false;


    /// <summary>
    /// Example: on the first click the flag is false, the button checks itself and the flag becomes
    /// true. On the second click the flag is true, so the button is unchecked and the flag becomes
    /// false. Checking this button clears the other flag, because the radio group unchecks the
    /// other button.
    /// </summary>
    private void rbDataLogger_Click(object sender, EventArgs e)
    {
      if ( _DataLoggerChecked )
        rbDataLogger.Checked = false;

      _DataLoggerChecked = rbDataLogger.Checked;

      if ( _DataLoggerChecked )
        _FixedDateChecked = false;
    }

    private void rbFixedDate_Click(object sender, EventArgs e)
    {
      if ( _FixedDateChecked )
        rbFixedDate.Checked = false;

      _FixedDateChecked = rbFixedDate.Checked;

      if ( _FixedDateChecked )
        _DataLoggerChecked = false;
    }

    /// <summary>
    /// Shared by both radio buttons. The date pickers, their labels and the log-content panel are
    /// enabled when either button is checked. Off Pocket PC, the panel background also switches to
    /// the system control colour while it is disabled.
    /// </summary>
    private void rbDataLogger_CheckedChanged(object sender, EventArgs e)
    {
      bool _Enabled = rbFixedDate.Checked || rbDataLogger.Checked;

      laFrom.Enabled = _Enabled;
      dtpFrom.Enabled = _Enabled;
      laTo.Enabled = _Enabled;
      dtpTo.Enabled = _Enabled;
      paContent.Enabled = _Enabled;

      if ( SelmeVia.MobileDevicePlatform.Type != SelmeVia.MobileDevicePlatformType.PocketPC )
        paContent.BackColor = _Enabled ? System.Drawing.SystemColors.Window : System.Drawing.SystemColors.Control;
    }

    /// <summary>
    /// Checking fast mode clears stored values and the next handler does the reverse, so at most
    /// one of the two is checked. Clearing either box leaves the other unchanged.
    /// </summary>
    private void chbFastMode_CheckStateChanged(object sender, EventArgs e)
    {
      if ( chbFastMode.Checked )
        chbStoredValues.Checked = false;
    }

    private void chbStoredValues_CheckStateChanged(object sender, EventArgs e)
    {
      if ( chbStoredValues.Checked )
        chbFastMode.Checked = false;
    }
  }
}
