/*
 * Shows a modal dialog that monitors received signal strength for one radio module address.
 * Execute creates the form, parses the address and blanks the ten-point chart. Load then starts
 * the protocol for that address and a one-second timer. Each RSSI event resets the timeout count
 * and, through Invoke, pushes the rounded percentage into the chart and the running average. Each
 * timer tick advances a progress bar; once the count passes the bar's maximum, the tick shows the
 * out-of-range dialog and pushes a hole value. Closing detaches the handler, stops the protocol
 * and timer, and sets _Closing so that late events and ticks are ignored.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SelmeVia;
using SelmeVia.Protocols.AlrenoRF;

namespace melroza
{
  public class FoRSSILevelAlrenoRF : Form
  {
    #region private constants
    /// <summary>
    /// Marker for chart slots that hold no reading. Because it is negative, UpdateChart treats it
    /// as no signal and crt_Paint skips it when drawing the label.
    /// </summary>
    private const double coChartHole = -5;
    #endregion

    #region private attributes
    private VelleriaProtocolAlrenoRF         _Protocol;
    private ReadingManagerAlrenoRF        _ReadingManager;
    private AlrenoRFAddress               _Address;
    private bool                          _Closing;
    /// <summary>
    /// Sum and count cover every reading since the last reset, with holes counted as zero;
    /// _AvgValue is their quotient.
    /// </summary>
    private double                        _AvgSum;
    private double                        _AvgValue;
    private int                           _AvgCount;
    /// <summary>
    /// Timer ticks since the last reading. It is compared with pbProgress.Maximum to detect loss of
    /// signal.
    /// </summary>
    private int                           _Progress;
    /// <summary>
    /// Kept as a field so that NewRSSILevel can pass UpdateChart to Invoke without building a new
    /// delegate for each reading.
    /// </summary>
    private UpdateChartHandler            _UpdateChart;

    private SelmeVia.ConfigurationFileXml rdtConfig = DataManager.Instance.RdtConfig;
    #endregion
    #region getters & setters
    private static string rsCheckingRSSILevel
    {
      get { return Resources.FoRSSILevelAlrenoRF_CheckingRSSILevel; }
    }

    private static string rsCheckingRSSILevelDone
    {
      get { return Resources.FoRSSILevelAlrenoRF_CheckingRSSILevelDone; }
    }

    /// <summary>
    /// Progress bar length in timer ticks, which is roughly seconds at the timer's 1000 ms
    /// interval.
    /// </summary>
    public int BUPTimeout
    {
      get { return this.pbProgress.Maximum; }
      set
      {
        // Lowers Value first so that it stays within the new Maximum.
        if (this.pbProgress.Value > value)
          this.pbProgress.Value = value;
        this.pbProgress.Maximum = value;
      }
    }

    #endregion

    #region constructor
    public FoRSSILevelAlrenoRF()
    {
      InitializeComponent();

      // On PocketPC the form gets an empty main menu. The average box, reset button, chart area
      // and progress bar are moved by DPI-scaled offsets.
      if (MobileDevicePlatform.Type == MobileDevicePlatformType.PocketPC)
      {
        this.Menu = new MainMenu();

        this.tbAvgRSSI.Top = this.laAvgRSSI.Top - UIUtils.ScaleSize(2,this.CurrentAutoScaleDimensions.Height);

        this.crtModule.Height -= UIUtils.ScaleSize(4, this.CurrentAutoScaleDimensions.Height);
        this.crtModule.ChartArea.Margins.Left = 1;
        Size size = this.crtModule.Size;
        size.Height = size.Height - UIUtils.ScaleSize(5, this.CurrentAutoScaleDimensions.Height);
        this.crtModule.ChartArea.Location = new Point(0, UIUtils.ScaleSize(5,this.CurrentAutoScaleDimensions.Height));
        this.crtModule.ChartArea.Size = size;

        this.buAvgReset.Top = this.tbAvgRSSI.Top;
        this.buAvgReset.Height = this.tbAvgRSSI.Height;

        this.pbProgress.Top = this.ClientSize.Height - this.pbProgress.Height - UIUtils.ScaleSize(3,this.CurrentAutoScaleDimensions.Height);
      }

      _Protocol = DataManager.Instance.ProtocolAlrenoRF;
      _ReadingManager = DataManager.Instance.ReadingManagers.AlrenoRF;
      _UpdateChart = new UpdateChartHandler(UpdateChart);
    }
    #endregion

    #region public methods
    /// <summary>
    /// Shows the dialog modally for the given address string and disposes of it once it is closed.
    /// </summary>
    public static void Execute( string aAddress )
    {
      FoRSSILevelAlrenoRF form = new FoRSSILevelAlrenoRF();
      form._Address = AlrenoRFAddress.Parse( aAddress );
      form.InitChart( aAddress );
      UIUtils.ShowDialog( form );
      form.Dispose();
    }
    #endregion

    #region protected methods & events

    private void FoRSSILevelCheck_Load(object sender, System.EventArgs e)
    {
      _ReadingManager.LogWrite(rsCheckingRSSILevel);

      // Timeout comes from the configuration, with 15 passed to GetValue as the default.
      BUPTimeout = (int)rdtConfig.GetValue(DataManager.rdtAlrenoRF, DataManager.rdtAlrenoRFexpBUPInterval, typeof(int), 15);

      UIUtils.CenterParent(this, Owner);
      // The handler is attached before activation; FoRSSILevelCheck_Closing clears it again.
      _Protocol.NewRSSILevel += new AlrenoRFNewRSSILevel(NewRSSILevel);

      if (!EnsureActive())
      {
        Close();
        return;
      }

      SelmeVia.Communication.AlrenoRFCommunicator com = DataManager.Instance.AlrenoRFCommunicator;
      com.LogBUPAddress = this._Address;

      // The module address and receipt flag are set only after activation succeeds. The timer
      // starts last, so tick counting begins once readings can arrive.
      _Protocol.ModuleAddress = (uint)_Address;
      _Protocol.ReceiptAllowed = true;
      this.timer.Enabled = true;
    }

    private void InitChart( string aAddress )
    {
      // Fills all ten Y points of the first series with the chart's own Hole value, so the chart
      // starts empty.
      C1.Win.C1Chart.ChartDataArray array = this.crtModule.ChartGroups.Group0.ChartData.SeriesList[0].Y;
      for (int i = 0; i < 10; i++)
        array[i] = this.crtModule.ChartGroups.Group0.ChartData.Hole;
    }

    private bool EnsureActive()
    {
      // Keeps SIRT on for the dialog's lifetime; the Closing handler turns it off.
      _ReadingManager.KeepSIRTOn = true;
      _ReadingManager.ClearTerminated();
      return _ReadingManager.EnsureActive();
    }

    private void NewRSSILevel(AlrenoRFRSSI aRSSI)
    {
      // Events that arrive after closing has begun are dropped, so Invoke is not called on a
      // closing form.
      if (!_Closing)
      {
        _Progress = 0;
        // Invoke runs UpdateChart on the form's thread. The percentage is rounded first, e.g. 72.6
        // becomes 73.
        this.Invoke(_UpdateChart, new object[] { Math.Round(aRSSI.Percentage) });
      }
    }

    private void timer_Tick(object sender, System.EventArgs e)
    {
      if (!_Closing)
      {
        // With Maximum 15, ticks without a reading set Value from 0 through 15. The next tick
        // finds _Progress at 16, shows the out-of-range dialog, appends a hole and restarts the
        // count.
        if (_Progress > this.pbProgress.Maximum)
        {
          FoOutOfRFRange.Execute( this );
          UpdateChart(coChartHole);
          _Progress = 0;
          return;
        }

        this.pbProgress.Value = _Progress++;
      }
    }

    /// <summary>
    /// Every call shifts the chart left by one, which leaves a hole in the newest slot. Only a
    /// non-negative reading fills that slot and closes the out-of-range dialog. Every call, holes
    /// included, feeds the average.
    /// </summary>
    private void UpdateChart( double aRSSI )
    {
      ShiftValues();

      if (aRSSI >= 0)
      {
        FoOutOfRFRange.Close();
        ShowValue(aRSSI);
      }

      RecalculateAvg(aRSSI);
    }

    public delegate void UpdateChartHandler(double aRSSI);

    /// <summary>
    /// Drops the oldest of the ten points and moves the rest down, e.g. [a,b,...,j] becomes
    /// [b,...,j,hole].
    /// </summary>
    private void ShiftValues()
    {
      C1.Win.C1Chart.ChartDataArray array = this.crtModule.ChartGroups.Group0.ChartData.SeriesList[0].Y;
      for (int i = 0; i < 9; i++)
        array[i] = array[i+1];
      array[9] = coChartHole;
    }

    private void ShowValue( double aValue )
    {
      C1.Win.C1Chart.ChartDataArray array = this.crtModule.ChartGroups.Group0.ChartData.SeriesList[0].Y;
      array[9] = aValue;
    }

    private void RecalculateAvg(double aRSSI)
    {
      _AvgCount++;
      // Holes count as zero but still raise _AvgCount, so a reading of 80 followed by one timeout
      // gives an average of 40.
      if (aRSSI < 0) // weak signal. closer to -infinity
        aRSSI = 0;
      _AvgSum += aRSSI;
      _AvgValue = (_AvgSum / _AvgCount);
      // The text is updated only while the average is positive; a zero average leaves the previous
      // text.
      if (_AvgValue > 0.0)
        this.tbAvgRSSI.Text = Math.Round(_AvgValue).ToString() + " %";
    }

    /// <summary>
    /// Draws the latest percentage as text, 12 pixels left of the chart's horizontal middle and 4
    /// pixels below its top.
    /// </summary>
    private void crt_Paint(object sender, PaintEventArgs e)
    {
      C1.Win.C1Chart.C1Chart crt = (C1.Win.C1Chart.C1Chart)sender;
      // Reads the newest point. After a timeout that point is a hole, so the previous point is
      // shown instead.
      object val = crt.ChartGroups.Group0.ChartData.SeriesList[0].Y[9];
      if ( (val is double) && (((double)val) == coChartHole) ) // double hole
        val = crt.ChartGroups.Group0.ChartData.SeriesList[0].Y[8];
      if ((val is double) && (((double)val) != coChartHole)) // not double hole
        using (SolidBrush brush = new SolidBrush(crt.ForeColor))
          e.Graphics.DrawString(val.ToString()+" %", crt.Font, brush,
            (float)(crt.ClientSize.Width / 2 - 12), 4);
    }

    /// <summary>
    /// Clears the logged address, then sets _Closing before detaching the RSSI handler so that
    /// in-flight events are ignored. It then deactivates the protocol, clears its module address
    /// and stops the timer.
    /// </summary>
    private void FoRSSILevelCheck_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      SelmeVia.Communication.AlrenoRFCommunicator com = DataManager.Instance.AlrenoRFCommunicator;
      com.LogBUPAddress = (AlrenoRFAddress)0;

      _Closing = true;
      _ReadingManager.KeepSIRTOn = false;
      _Protocol.NewRSSILevel = null;
      _Protocol.ReceiptAllowed = false;
      _Protocol.Active = false;

      _Protocol.ModuleAddress = 0;
      this.timer.Enabled = false;


      _ReadingManager.LogWrite(rsCheckingRSSILevelDone);
    }

    /// <summary>
    /// Restarts the running average. _AvgValue keeps its old value until the next reading
    /// recomputes it.
    /// </summary>
    private void buAvgReset_Click(object sender, EventArgs e)
    {
      _AvgSum = 0;
      _AvgCount = 0;
      this.tbAvgRSSI.Text = "";
    }
    #endregion

	#region Windows Form Designer generated code
	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose( bool disposing )
	{
	  if( disposing )
	  {
	    if (components != null) 
    	  {
		    components.Dispose();
      	  }
	  }
	  base.Dispose( disposing );
	}

	//--- Designer generated methods ------------------------------------

	private System.Windows.Forms.Label laAvgRSSI;
	private System.Windows.Forms.Button buAvgReset;
	private C1.Win.C1Chart.C1Chart crtModule;
	private System.Windows.Forms.TextBox tbAvgRSSI;
	private System.Windows.Forms.Timer timer;
	private System.Windows.Forms.ProgressBar pbProgress;
	private System.ComponentModel.IContainer components;

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
		System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManagerEx(typeof(FoRSSILevelAlrenoRF));
		this.buAvgReset = new System.Windows.Forms.Button();
		this.laAvgRSSI = new System.Windows.Forms.Label();
		this.crtModule = new C1.Win.C1Chart.C1Chart();
		this.tbAvgRSSI = new System.Windows.Forms.TextBox();
		this.timer = new System.Windows.Forms.Timer();
		this.pbProgress = new System.Windows.Forms.ProgressBar();
		this.SuspendLayout();
		// 
		// buAvgReset
		// 
		resources.ApplyResources(this.buAvgReset, "buAvgReset");
		this.buAvgReset.Name = "buAvgReset";
		this.buAvgReset.Click += new System.EventHandler(this.buAvgReset_Click);
		// 
		// laAvgRSSI
		// 
		resources.ApplyResources(this.laAvgRSSI, "laAvgRSSI");
		this.laAvgRSSI.Name = "laAvgRSSI";
		// 
		// crtModule
		// 
		this.crtModule.BackColor = System.Drawing.SystemColors.Window;
		resources.ApplyResources(this.crtModule, "crtModule");
		this.crtModule.Name = "crtModule";
		this.crtModule.PropBag = resources.GetString("crtModule.PropBag");
		this.crtModule.SupportInfo = "pwCDAVQBmgAXAfYA1AD/APsAcwDaAKAAUQF3AJkAYQDWAMIAMgHaAEUA5wDuABMBHAE/AB4B";
		this.crtModule.Paint += new System.Windows.Forms.PaintEventHandler(this.crt_Paint);
		// 
		// tbAvgRSSI
		// 
		resources.ApplyResources(this.tbAvgRSSI, "tbAvgRSSI");
		this.tbAvgRSSI.Name = "tbAvgRSSI";
		// 
		// timer
		// 
		this.timer.Interval = 1000;
		this.timer.Tick += new System.EventHandler(this.timer_Tick);
		// 
		// pbProgress
		// 
		resources.ApplyResources(this.pbProgress, "pbProgress");
		this.pbProgress.Name = "pbProgress";
		// 
		// FoRSSILevelAlrenoRF
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		resources.ApplyResources(this, "$this");
		this.Controls.Add(this.pbProgress);
		this.Controls.Add(this.tbAvgRSSI);
		this.Controls.Add(this.crtModule);
		this.Controls.Add(this.buAvgReset);
		this.Controls.Add(this.laAvgRSSI);
		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
		this.KeyPreview = true;
		this.MaximizeBox = false;
		this.MinimizeBox = false;
		this.Name = "FoRSSILevelAlrenoRF";
		this.Load += new System.EventHandler(this.FoRSSILevelCheck_Load);
		this.Closing += new System.ComponentModel.CancelEventHandler(this.FoRSSILevelCheck_Closing);
		this.ResumeLayout(false);
	}
	#endregion
  }
}
