/*
 * Runs a repeated signal-strength test against one module, optionally through a chain of up to
 * three repeaters, and plots each hop's percentage on its own ten-point chart. Execute builds the
 * dialog, fills the address boxes and lays out the charts. Run is then started from Activated or
 * the Start button. Each pass of Run shifts every chart left, then reads the hops in chain order
 * through ReadLevel and writes each result into the last slot. The _Terminated flag is shared by
 * Run, the Stop button, form closing and the communicator's terminate callback, and it ends the
 * loop early.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Security.Cryptography;


using SelmeVia;
using SelmeVia.Communication;
using SelmeVia.Protocols.Scout;

namespace melroza
{
	public class FoRSSILevelCheck : System.Windows.Forms.Form
	{
		/// <summary>
		/// Value written for a missing or failed reading. AxisY.Min uses the same value, so such
		/// points sit on the bottom edge of the chart. The Paint handler and Run also compare
		/// against it to tell failures from real levels.
		/// </summary>
		private const int ChartHole = -5;

		private System.ComponentModel.IContainer components;
		private Button buClose;
		private Label laCommunicatorStatus;
		private TabControl tcRSSILevel;
		private TabPage tpChart;
		private C1.Win.C1Chart.C1Chart crtModule;
		private TabPage tpAddresses;
		private ComboBox cbRepeater3;
		private CheckBox chbRepeater3;
		private ComboBox cbRepeater2;
		private CheckBox chbRepeater2;
		private ComboBox cbRepeater1;
		private CheckBox chbRepeater1;
		private Label laRepeaters;
		private ComboBox cbModuleAddress;
		private Label laModuleAddress;
		private Button buStop;
		private Button buStart;

		/// <summary>
		/// Must be assigned before the form is activated, because Activated subscribes to its Com
		/// events and ReadLevel sends frames through it.
		/// </summary>
		public VelleriaProtocolScout _Protocol;
		/// <summary>
		/// Set by any edit to an address box or repeater checkbox. buStart_Click rebuilds the
		/// charts only when this is true; otherwise it keeps the existing history.
		/// </summary>
		private bool _Changed;
		/// <summary>
		/// Set by Stop and by closing, cleared by Start. Run checks it after every read, and
		/// TestTerminate returns it.
		/// </summary>
		private bool _Terminated;
		/// <summary>
		/// Makes the Activated handler act once, even though the event fires each time the dialog
		/// regains focus.
		/// </summary>
		private bool _Activated;
		private bool _Closing;

		/// <summary>
		/// Number of passes Run makes. Ctrl+Alt+U switches it between 3 and Int32.MaxValue.
		/// </summary>
		private int _AttemptCount;
		/// <summary>
		/// Wake-up length in milliseconds for direct reads. ReadLevel retunes it from the module's
		/// reported wake-up period.
		/// </summary>
		private int _DirectModuleWakeUp;

		private ScoutAddress _Address;
		private ScoutAddress _Repeater1;
		private ScoutAddress _Repeater2;
		private ScoutAddress _Repeater3;
		/// <summary>
		/// Relay paths used to reach each hop. _Route1 is [R1], _Route2 is [R1, R2] and _Route3 is
		/// [R1, R2, R3], built in InitChart.
		/// </summary>
		private ScoutRoute _Route1;
		private ScoutRoute _Route2;
		private ScoutRoute _Route3;
		/// <summary>
		/// Extra charts created by Clone only for the repeaters in use. They stay null otherwise.
		/// </summary>
		private C1.Win.C1Chart.C1Chart crtRepeater1;
		private C1.Win.C1Chart.C1Chart crtRepeater2;
		private C1.Win.C1Chart.C1Chart crtRepeater3;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new SelmeVia.ComponentResourceManagerEx(typeof(FoRSSILevelCheck));
			this.buStart = new System.Windows.Forms.Button();
			this.buClose = new System.Windows.Forms.Button();
			this.laCommunicatorStatus = new System.Windows.Forms.Label();
			this.tcRSSILevel = new System.Windows.Forms.TabControl();
			this.tpChart = new System.Windows.Forms.TabPage();
			this.crtModule = new C1.Win.C1Chart.C1Chart();
			this.tpAddresses = new System.Windows.Forms.TabPage();
			this.cbRepeater3 = new System.Windows.Forms.ComboBox();
			this.chbRepeater3 = new System.Windows.Forms.CheckBox();
			this.cbRepeater2 = new System.Windows.Forms.ComboBox();
			this.chbRepeater2 = new System.Windows.Forms.CheckBox();
			this.cbRepeater1 = new System.Windows.Forms.ComboBox();
			this.chbRepeater1 = new System.Windows.Forms.CheckBox();
			this.laRepeaters = new System.Windows.Forms.Label();
			this.cbModuleAddress = new System.Windows.Forms.ComboBox();
			this.laModuleAddress = new System.Windows.Forms.Label();
			this.buStop = new System.Windows.Forms.Button();
			this.tcRSSILevel.SuspendLayout();
			this.tpChart.SuspendLayout();
			this.tpAddresses.SuspendLayout();
			this.SuspendLayout();

			resources.ApplyResources(this.buStart, "buStart");
			this.buStart.Name = "buStart";
			this.buStart.Click += new System.EventHandler(this.buStart_Click);

			resources.ApplyResources(this.buClose, "buClose");
			this.buClose.Name = "buClose";
			this.buClose.Click += new System.EventHandler(this.buClose_Click);

			resources.ApplyResources(this.laCommunicatorStatus, "laCommunicatorStatus");
			this.laCommunicatorStatus.Name = "laCommunicatorStatus";

			resources.ApplyResources(this.tcRSSILevel, "tcRSSILevel");
			this.tcRSSILevel.Controls.Add(this.tpChart);
			this.tcRSSILevel.Controls.Add(this.tpAddresses);
			this.tcRSSILevel.Name = "tcRSSILevel";
			this.tcRSSILevel.SelectedIndex = 0;

			this.tpChart.Controls.Add(this.crtModule);
			resources.ApplyResources(this.tpChart, "tpChart");
			this.tpChart.Name = "tpChart";

			this.crtModule.BackColor = System.Drawing.SystemColors.Window;
			resources.ApplyResources(this.crtModule, "crtModule");
			this.crtModule.Name = "crtModule";
			this.crtModule.PropBag = resources.GetString("crtModule.PropBag");
			this.crtModule.Paint += new System.Windows.Forms.PaintEventHandler(this.crt_Paint);

			this.tpAddresses.Controls.Add(this.cbRepeater3);
			this.tpAddresses.Controls.Add(this.chbRepeater3);
			this.tpAddresses.Controls.Add(this.cbRepeater2);
			this.tpAddresses.Controls.Add(this.chbRepeater2);
			this.tpAddresses.Controls.Add(this.cbRepeater1);
			this.tpAddresses.Controls.Add(this.chbRepeater1);
			this.tpAddresses.Controls.Add(this.laRepeaters);
			this.tpAddresses.Controls.Add(this.cbModuleAddress);
			this.tpAddresses.Controls.Add(this.laModuleAddress);
			resources.ApplyResources(this.tpAddresses, "tpAddresses");
			this.tpAddresses.Name = "tpAddresses";

			this.cbRepeater3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
			resources.ApplyResources(this.cbRepeater3, "cbRepeater3");
			this.cbRepeater3.Name = "cbRepeater3";
			this.cbRepeater3.TextChanged += new System.EventHandler(this.cbRepeater_TextChanged);

			resources.ApplyResources(this.chbRepeater3, "chbRepeater3");
			this.chbRepeater3.Name = "chbRepeater3";
			this.chbRepeater3.CheckStateChanged += new System.EventHandler(this.chbRepeater3_CheckedChanged);

			this.cbRepeater2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
			resources.ApplyResources(this.cbRepeater2, "cbRepeater2");
			this.cbRepeater2.Name = "cbRepeater2";
			this.cbRepeater2.TextChanged += new System.EventHandler(this.cbRepeater_TextChanged);

			resources.ApplyResources(this.chbRepeater2, "chbRepeater2");
			this.chbRepeater2.Name = "chbRepeater2";
			this.chbRepeater2.CheckStateChanged += new System.EventHandler(this.chbRepeater2_CheckedChanged);

			this.cbRepeater1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
			resources.ApplyResources(this.cbRepeater1, "cbRepeater1");
			this.cbRepeater1.Name = "cbRepeater1";
			this.cbRepeater1.TextChanged += new System.EventHandler(this.cbRepeater_TextChanged);

			resources.ApplyResources(this.chbRepeater1, "chbRepeater1");
			this.chbRepeater1.Name = "chbRepeater1";
			this.chbRepeater1.CheckStateChanged += new System.EventHandler(this.chbRepeater1_CheckedChanged);

			resources.ApplyResources(this.laRepeaters, "laRepeaters");
			this.laRepeaters.Name = "laRepeaters";

			this.cbModuleAddress.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
			resources.ApplyResources(this.cbModuleAddress, "cbModuleAddress");
			this.cbModuleAddress.Name = "cbModuleAddress";
			this.cbModuleAddress.TextChanged += new System.EventHandler(this.cbModuleAddress_TextChanged);

			resources.ApplyResources(this.laModuleAddress, "laModuleAddress");
			this.laModuleAddress.Name = "laModuleAddress";

			resources.ApplyResources(this.buStop, "buStop");
			this.buStop.Name = "buStop";
			this.buStop.Click += new System.EventHandler(this.buStop_Click);

			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.buStart);
			this.Controls.Add(this.buStop);
			this.Controls.Add(this.tcRSSILevel);
			this.Controls.Add(this.buClose);
			this.Controls.Add(this.laCommunicatorStatus);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FoRSSILevelCheck";
			this.Load += new System.EventHandler(this.FoRSSILevelCheck_Load);
			this.Activated += new System.EventHandler(this.FoRSSILevelCheck_Activated);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FoRSSILevelCheck_Closing);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FoRSSILevelCheck_KeyDown);
			this.tcRSSILevel.ResumeLayout(false);
			this.tpChart.ResumeLayout(false);
			this.tpAddresses.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private static string rsModule
		{
			get { return Resources.FoRSSILevelCheck_Module; }
		}
		private static string rsInvalidResponse
		{
			get { return Resources.FoRSSILevelCheck_InvalidResponse; }
		}
		private static string rsRepeater1
		{
			get { return Resources.FoPlanningTable_ScoutREPEATER1; }
		}
		private static string rsRepeater2
		{
			get { return Resources.FoPlanningTable_ScoutREPEATER2; }
		}
		private static string rsRepeater3
		{
			get { return Resources.FoPlanningTable_ScoutREPEATER3; }
		}
		private static string rsCardModule
		{
			get { return Resources.FoRSSILevelCheck_CardModule; }
		}
		private static string rsCardRepeater1
		{
			get { return Resources.FoRSSILevelCheck_CardRepeater1; }
		}
		private static string rsRepeater1Module
		{
			get { return Resources.FoRSSILevelCheck_Repeater1Module; }
		}
		private static string rsRepeater1Repeater2
		{
			get { return Resources.FoRSSILevelCheck_Repeater1Repeater2; }
		}
		private static string rsRepeater2Module
		{
			get { return Resources.FoRSSILevelCheck_Repeater2Module; }
		}
		private static string rsRepeater2Repeater3
		{
			get { return Resources.FoRSSILevelCheck_Repeater2Repeater3; }
		}
		private static string rsRepeater3Module
		{
			get { return Resources.FoRSSILevelCheck_Repeater3Module; }
		}


		public FoRSSILevelCheck()
		{
			InitializeComponent();

			_AttemptCount = 3;
			_DirectModuleWakeUp = 1100;

			// On Pocket PC, the combo boxes are widened to the tab's width, leaving a right margin
			// equal to the checkbox's left margin.
			if (MobileDevicePlatform.Type == MobileDevicePlatformType.PocketPC)
			{
				this.Menu = new MainMenu();
				cbRepeater1.Width = tpAddresses.ClientSize.Width - cbRepeater1.Left - chbRepeater1.Left;
				cbRepeater2.Width = cbRepeater1.Width;
				cbRepeater3.Width = cbRepeater1.Width;
				cbModuleAddress.Width = cbRepeater1.Width;
			}

			// The X axis runs 0..9, one slot per reading. The Y axis runs from ChartHole to 100
			// percent. Clone copies these settings, so they must be set before any repeater chart
			// is created.
			Size size = crtModule.Size;
			size.Width -= 19;
			size.Height -= 27;

			crtModule.ChartArea.Location = new Point(0, 10);
			crtModule.ChartArea.Size = size;

			crtModule.ChartArea.Margins.Right = 6;

			crtModule.ChartArea.AxisX.Thickness = 1;
			crtModule.ChartArea.AxisX.Min = 0;
			crtModule.ChartArea.AxisX.Max = 9;
			crtModule.ChartArea.AxisX.AnnoMethod = C1.Win.C1Chart.AnnotationMethodEnum.ShowOnlyMajor;
			crtModule.ChartArea.AxisX.UnitMajor = 1;
			crtModule.ChartArea.AxisX.UnitMinor = 1;

			crtModule.ChartArea.AxisY.Min = ChartHole;
			crtModule.ChartArea.AxisY.Max = 100;

			crtModule.ChartArea.AxisX.GridMajor.Pattern = C1.Win.C1Chart.LinePatternEnum.Dot;
			crtModule.ChartArea.AxisX.GridMajor.AutoSpace = false;
			crtModule.ChartArea.AxisX.GridMajor.Spacing = 1;
			crtModule.ChartArea.AxisX.GridMajor.Visible = true;

			crtModule.ChartArea.AxisY.Thickness = 1;
			crtModule.ChartArea.AxisY.GridMajor.Pattern = C1.Win.C1Chart.LinePatternEnum.Dot;
			crtModule.ChartArea.AxisY.GridMajor.AutoSpace = false;
			crtModule.ChartArea.AxisY.GridMajor.Spacing = 20;
			crtModule.ChartArea.AxisY.GridMajor.Visible = true;

			crtModule.ChartGroups.Group0.ChartData.Hole = ChartHole;

			C1.Win.C1Chart.ChartDataSeries series1 = new C1.Win.C1Chart.ChartDataSeries();
			series1.LineStyle.Color = Color.ForestGreen;
			series1.LineStyle.Thickness = 1;
			series1.SymbolStyle.Color = Color.ForestGreen;
			series1.SymbolStyle.Size = 5;

			// Starts with ten points, all holes, so the chart is empty until the first reading
			// arrives.
			PointF[] points = new PointF[10];
			for (int i = 0; i < 10; i++)
				points[i] = new PointF(i, (float)crtModule.ChartGroups.Group0.ChartData.Hole);
			series1.PointData.CopyDataIn(points);

			crtModule.ChartGroups.Group0.ChartData.SeriesList.Add(series1);
		}

		/// <summary>
		/// Entry point. The order matters: the protocol is set before the dialog is shown, because
		/// Activated needs it. InitAddresses clears _Changed, so an unedited Start reuses the
		/// charts that InitChart has just built. The form is disposed once the modal dialog
		/// returns.
		/// </summary>
		public static void Execute(VelleriaProtocolScout aProtocol, string aAddress, string aRepeater1, string aRepeater2, string aRepeater3, string[] aAddrList)
		{
			FoRSSILevelCheck ch = new FoRSSILevelCheck();
			ch._Protocol = aProtocol;
			ch.InitAddresses(aAddress, aRepeater1, aRepeater2, aRepeater3, aAddrList);
			ch.InitChart(aAddress, aRepeater1, aRepeater2, aRepeater3);
			UIUtils.ShowDialog(ch);
			ch.Dispose();
		}

		private void FoRSSILevelCheck_Load(object sender, System.EventArgs e)
		{
			UIUtils.CenterParent(this, Owner);
		}

		/// <summary>
		/// Puts the same list into all four boxes. Each given repeater checks its box and enables
		/// the next one, which keeps the chain rule that repeater N needs repeater N-1. Setting
		/// Text fires TextChanged, so _Changed is reset at the end.
		/// </summary>
		private void InitAddresses(string aAddress, string aRepeater1, string aRepeater2, string aRepeater3, string[] aAddrList)
		{
			foreach (String addr in aAddrList)
			{
				cbModuleAddress.Items.Add(addr);
				cbRepeater1.Items.Add(addr);
				cbRepeater2.Items.Add(addr);
				cbRepeater3.Items.Add(addr);
			}
			cbModuleAddress.Text = aAddress;
			if (aRepeater1 != null && aRepeater1 != "")
			{
				cbRepeater1.Text = aRepeater1;
				chbRepeater1.Checked = true;
				chbRepeater2.Enabled = true;
			}
			if (aRepeater2 != null && aRepeater2 != "")
			{
				cbRepeater2.Text = aRepeater2;
				chbRepeater2.Checked = true;
				chbRepeater3.Enabled = true;
			}
			if (aRepeater3 != null && aRepeater3 != "")
			{
				cbRepeater3.Text = aRepeater3;
				chbRepeater3.Checked = true;
			}
			_Changed = false;
		}

		/// <summary>
		/// Does nothing when the address is empty, so _Address stays null and Activated sends the
		/// user to the address tab. Repeaters are taken only as an unbroken chain: a blank repeater
		/// 1 ignores repeaters 2 and 3.
		/// </summary>
		private void InitChart(string aAddress, string aRepeater1, string aRepeater2, string aRepeater3)
		{
			if (aAddress == null || aAddress == "")
				return;

			_Address = new ScoutAddress(aAddress);
			// Each address that is used is stored with DataManager.
			DataManager.Instance.StoreLastScoutAddress(aAddress);
			_Repeater1 = null;
			_Repeater2 = null;
			_Repeater3 = null;
			if (aRepeater1 != null && aRepeater1 != "")
			{
				_Repeater1 = new ScoutAddress(aRepeater1);
				DataManager.Instance.StoreLastScoutAddress(aRepeater1);
				if (aRepeater2 != null && aRepeater2 != "")
				{
					_Repeater2 = new ScoutAddress(aRepeater2);
					DataManager.Instance.StoreLastScoutAddress(aRepeater2);
					if (aRepeater3 != null && aRepeater3 != "")
					{
						_Repeater3 = new ScoutAddress(aRepeater3);
						DataManager.Instance.StoreLastScoutAddress(aRepeater3);
					}
				}
			}

			// Old repeater charts are removed before the new layout is built, because Start may
			// call this again with a different number of repeaters.
			if (crtRepeater1 != null)
			{
				tpChart.Controls.Remove(crtRepeater1);
				crtRepeater1.Dispose();
				crtRepeater1 = null;
			}

			if (crtRepeater2 != null)
			{
				tpChart.Controls.Remove(crtRepeater2);
				crtRepeater2.Dispose();
				crtRepeater2 = null;
			}

			if (crtRepeater3 != null)
			{
				tpChart.Controls.Remove(crtRepeater3);
				crtRepeater3.Dispose();
				crtRepeater3 = null;
			}

			// Half the tab's size, minus a 4-pixel gap. For example, a 240x200 tab gives w=118 and
			// h=98. With three repeaters, the charts form a 2x2 grid with the module at the bottom
			// right. With one or two repeaters, they sit along the top and the module spans 2w+4
			// across the bottom. With none, the module fills the tab.
			int w = (tpChart.ClientSize.Width - 4) / 2;
			int h = (tpChart.ClientSize.Height - 4) / 2;
			if (_Repeater3 != null)
			{
				int s = UIUtils.ScaleSize(2, CurrentAutoScaleDimensions.Width);
				crtModule.ChartArea.AxisX.Text = rsModule;
				crtModule.Location = new Point(w + 4, h + 4);
				crtModule.Size = new Size(w, h);
				crtModule.ChartArea.ResetSizeDefault();
				crtModule.ChartGroups.Group0.ChartData.SeriesList[0].SymbolStyle.Size = s;
				crtRepeater1 = Clone(0, 1, w, h, s, rsRepeater1);
				crtRepeater2 = Clone(w + 4, 1, w, h, s, rsRepeater2);
				crtRepeater3 = Clone(0, h + 4, w, h, s, rsRepeater3);
			}
			else
				if (_Repeater2 != null)
				{
					int s1 = UIUtils.ScaleSize(2, CurrentAutoScaleDimensions.Width);
					int s2 = UIUtils.ScaleSize(5, CurrentAutoScaleDimensions.Width);
					crtModule.ChartArea.AxisX.Text = rsModule;
					crtModule.ChartArea.ResetSizeDefault();
					crtModule.ChartGroups.Group0.ChartData.SeriesList[0].SymbolStyle.Size = s2;
					crtRepeater1 = Clone(0, 1, w, h, s1, "Repeater 1");
					crtRepeater2 = Clone(w + 4, 1, w, h, s1, "Repeater 2");
					crtModule.Location = new Point(0, h + 4);
					crtModule.Size = new Size(2 * w + 4, h);
				}
				else
					if (_Repeater1 != null)
					{
						int s = UIUtils.ScaleSize(5, CurrentAutoScaleDimensions.Width);
						crtModule.ChartArea.AxisX.Text = rsModule;
						crtModule.Location = new Point(0, h + 4);
						crtModule.Size = new Size(2 * w + 4, h);
						crtModule.ChartArea.ResetSizeDefault();
						crtModule.ChartGroups.Group0.ChartData.SeriesList[0].SymbolStyle.Size = s;
						crtRepeater1 = Clone(0, 1, 2 * w + 4, h, s, "Repeater 1");
					}
					else
					{
						int s = UIUtils.ScaleSize(5, CurrentAutoScaleDimensions.Width);
						crtModule.ChartArea.AxisX.Text = "";
						crtModule.Location = new Point(0, 1);
						crtModule.Size = new Size(tpChart.ClientSize.Width, tpChart.ClientSize.Height - 1);
						crtModule.ChartArea.ResetSizeDefault();
						crtModule.ChartGroups.Group0.ChartData.SeriesList[0].SymbolStyle.Size = s;
					}

			// Routes are built after the charts. When fewer repeaters are chosen, the higher
			// routes are simply not rebuilt.
			if (_Repeater3 != null)
			{
				_Route3 = new ScoutRoute();
				_Route3.Add(_Repeater1);
				_Route3.Add(_Repeater2);
				_Route3.Add(_Repeater3);

			}
			if (_Repeater2 != null)
			{
				_Route2 = new ScoutRoute();
				_Route2.Add(_Repeater1);
				_Route2.Add(_Repeater2);
			}
			if (_Repeater1 != null)
			{
				_Route1 = new ScoutRoute();
				_Route1.Add(_Repeater1);
			}

			// Clears the module chart's history so a new configuration starts empty.
			C1.Win.C1Chart.ChartDataArray yValues = this.crtModule.ChartGroups.Group0.ChartData.SeriesList[0].Y;
			for (int i = 0; i < 10; i++)
				yValues[i] = crtModule.ChartGroups.Group0.ChartData.Hole;
		}

		/// <summary>
		/// Copies the module chart's look, axes, hole value and series style onto a new chart at
		/// the given place, with its own axis title and symbol size. The chart is parented to
		/// tpChart so InitChart can remove it later. It shares the Paint handler that prints the
		/// latest percentage.
		/// </summary>
		private C1.Win.C1Chart.C1Chart Clone(int x, int y, int w, int h, int aSymbolSize, string aText)
		{
			C1.Win.C1Chart.C1Chart crt = new C1.Win.C1Chart.C1Chart();
			crt.Parent = tpChart;
			crt.Location = new Point(x, y);
			crt.Size = new Size(w, h);
			//Copy of the style
			crt.BackColor = crtModule.BackColor;
			crt.Font = crtModule.Font;
			crt.Style.Border.BorderStyle = crtModule.Style.Border.BorderStyle;
			crt.Style.Border.Thickness = crtModule.Style.Border.Thickness;
			crt.Style.Border.Color = crtModule.Style.Border.Color;
			//Copy of the chart area attributes
			crt.ChartArea.Location = crtModule.ChartArea.Location;
			crt.ChartArea.Margins.Right = crtModule.ChartArea.Margins.Right;
			crt.ChartArea.AxisX.Text = aText;
			crt.ChartArea.AxisX.Thickness = crtModule.ChartArea.AxisX.Thickness;
			crt.ChartArea.AxisX.Min = crtModule.ChartArea.AxisX.Min;
			crt.ChartArea.AxisX.Max = crtModule.ChartArea.AxisX.Max;
			crt.ChartArea.AxisX.AnnoMethod = crtModule.ChartArea.AxisX.AnnoMethod;
			crt.ChartArea.AxisX.UnitMajor = crtModule.ChartArea.AxisX.UnitMajor;
			crt.ChartArea.AxisX.UnitMinor = crtModule.ChartArea.AxisX.UnitMinor;

			crt.ChartArea.AxisY.Min = crtModule.ChartArea.AxisY.Min;
			crt.ChartArea.AxisY.Max = crtModule.ChartArea.AxisY.Max;

			crt.ChartArea.AxisX.GridMajor.Pattern = crtModule.ChartArea.AxisX.GridMajor.Pattern;
			crt.ChartArea.AxisX.GridMajor.AutoSpace = crtModule.ChartArea.AxisX.GridMajor.AutoSpace;
			crt.ChartArea.AxisX.GridMajor.Spacing = crtModule.ChartArea.AxisX.GridMajor.Spacing;
			crt.ChartArea.AxisX.GridMajor.Visible = crtModule.ChartArea.AxisX.GridMajor.Visible;
			crt.ChartArea.AxisY.AutoMin = crtModule.ChartArea.AxisY.AutoMin;
			crt.ChartArea.AxisY.Thickness = crtModule.ChartArea.AxisY.Thickness;
			crt.ChartArea.AxisY.GridMajor.Pattern = crtModule.ChartArea.AxisY.GridMajor.Pattern;
			crt.ChartArea.AxisY.GridMajor.AutoSpace = crtModule.ChartArea.AxisY.GridMajor.AutoSpace;
			crt.ChartArea.AxisY.GridMajor.Spacing = crtModule.ChartArea.AxisY.GridMajor.Spacing;
			crt.ChartArea.AxisY.GridMajor.Visible = crtModule.ChartArea.AxisY.GridMajor.Visible;
			//Chart group attributes
			crt.ChartGroups.Group0.ChartType = crtModule.ChartGroups.Group0.ChartType;
			crt.ChartGroups.Group0.ChartData.Hole = crtModule.ChartGroups.Group0.ChartData.Hole;
			crt.ChartGroups.Group0.Bar.ClusterWidth = crtModule.ChartGroups.Group0.Bar.ClusterWidth;
			//Chart data series attributes
			C1.Win.C1Chart.ChartDataSeries series1 = new C1.Win.C1Chart.ChartDataSeries();
			series1.LineStyle.Color = crtModule.ChartGroups.Group0.ChartData.SeriesList[0].LineStyle.Color;
			series1.LineStyle.Thickness = crtModule.ChartGroups.Group0.ChartData.SeriesList[0].LineStyle.Thickness;
			series1.SymbolStyle.Color = crtModule.ChartGroups.Group0.ChartData.SeriesList[0].SymbolStyle.Color;
			series1.SymbolStyle.Size = aSymbolSize;
			//Init array
			PointF[] points = new PointF[10];
			for (int i = 0; i < 10; i++)
				points[i] = new PointF(i, (float)crtModule.ChartGroups.Group0.ChartData.Hole);
			series1.PointData.CopyDataIn(points);

			crt.ChartGroups.Group0.ChartData.SeriesList.Add(series1);
			crt.Paint += new PaintEventHandler(crt_Paint);

			return crt;
		}

		/// <summary>
		/// On first activation, subscribes to the communicator's terminate callback unless the form
		/// is already closing. If an address was given, it runs the test at once. Otherwise it
		/// opens the address tab (index 1) with Start disabled until an address is typed.
		/// </summary>
		private void FoRSSILevelCheck_Activated(object sender, System.EventArgs e)
		{
			if (!_Activated)
			{
				if (!_Closing)
				{
					_Protocol.Com.OnTestTerminate += new TestTerminateProc(this.TestTerminate);
					_Activated = true;
				}
				if (_Address != null)
				{
					EnableAddresses(false);
					buStop.Enabled = true;
					buStart.Enabled = false;
					Run();
				}
				else
				{
					EnableAddresses(true);
					buStop.Enabled = false;
					buStart.Enabled = false;
					tcRSSILevel.SelectedIndex = 1;
				}
			}
		}

		/// <summary>
		/// Runs synchronously on the UI thread. In each pass, every chart is shifted before any
		/// read. A hop that returns ChartHole sets isZero, which skips every later hop and the
		/// module for that pass. progMessage and route follow the last hop that answered, so the
		/// module is read through the deepest repeater in use. For example, with R1 and R2 in use,
		/// the module is read over _Route2.
		/// </summary>
		private void Run()
		{
			ScoutRoute route = null;
			string progMessage;
			for (int i = 0; i < _AttemptCount; i++)
			{
				bool isZero = false;
				progMessage = rsCardModule;
				route = null;

				if (_Repeater1 != null)
					ShiftValues(crtRepeater1);
				if (_Repeater2 != null)
					ShiftValues(crtRepeater2);
				if (_Repeater3 != null)
					ShiftValues(crtRepeater3);
				ShiftValues(crtModule);

				if (_Repeater1 != null)
				{
					int Level = ReadLevel(_Repeater1, null, rsCardRepeater1);
					// Returns without calling buStop_Click, because whoever set _Terminated (Stop
					// or Closing) has already handled the UI.
					if (_Terminated)
						return;
					isZero = (Level == ChartHole);
					progMessage = rsRepeater1Module;
					route = _Route1;
					ShowValue(crtRepeater1, Level);
				}
				if (_Repeater2 != null && !isZero)
				{
					int Level = ReadLevel(_Repeater2, _Route1, rsRepeater1Repeater2);
					if (_Terminated)
						return;
					isZero = (Level == ChartHole);
					progMessage = rsRepeater2Module;
					route = _Route2;
					ShowValue(crtRepeater2, Level);
				}
				if (_Repeater3 != null && !isZero)
				{
					int Level = ReadLevel(_Repeater3, _Route2, rsRepeater2Repeater3);
					if (_Terminated)
						return;
					isZero = (Level == ChartHole);
					progMessage = rsRepeater3Module;
					route = _Route3;
					ShowValue(crtRepeater3, Level);
				}
				if (!isZero)
				{
					int Level = ReadLevel(_Address, route, progMessage);
					if (_Terminated)
						return;
					ShowValue(crtModule, Level);
					// Direct mode pauses 500 ms between passes. Relayed mode has no pause.
					if (_Repeater1 == null)
						System.Threading.Thread.Sleep(500);
				}
			}

			// Resets the buttons and address fields once all passes are done.
			buStop_Click(null, null);
		}

		/// <summary>
		/// Returns the RSSI percentage, or ChartHole when there is no response, the answer is of
		/// another type, or a Scout or Com exception occurs. In each failure case the reason is
		/// shown in the status label. Other exceptions propagate to the caller.
		/// </summary>
		private int ReadLevel(ScoutAddress aAddress, ScoutRoute aRoute, string aProgMessage)
		{
			int retval = ChartHole;
			try
			{
				this.laCommunicatorStatus.Text = aProgMessage;
				int aWakupLength;
				// A direct read uses the learned _DirectModuleWakeUp. A relayed read always uses
				// 1100. The protocol property is written only when the value changes.
				if (aRoute == null)
				{
					_Protocol.RelayRouteStatus = false;
					aWakupLength = _DirectModuleWakeUp;
				}
				else
				{
					_Protocol.RelayRoute = aRoute;
					_Protocol.RelayRouteStatus = true;
					aWakupLength = 1100;
				}
				if (_Protocol.WakupLength != aWakupLength)
					_Protocol.WakupLength = aWakupLength;

				ScoutResponseRemote Response = _Protocol.SendFrame(new ScoutRequestSendFrame(aAddress, new ScoutCommandGetType()));
				if (Response == null)
					this.laCommunicatorStatus.Text = _Protocol.ErrorMessage;
				else
				{
					if (Response.Answer is ScoutAnswerGetType)
					{
						ScoutAnswerGetType Answer = (ScoutAnswerGetType)Response.Answer;
						retval = Answer.RSSILevel.InPercents;
						// Only a direct reply from a non-repeater module updates the wake-up
						// length. A period below 10 becomes period*1000+100 ms; for example, 3
						// gives 3100. Any larger period is capped at 10000.
						if (aRoute == null && Answer.ModuleType != ScoutModuleType.Repeater)
						{
							int WP = ((ScoutAnswerGetType)Response.Answer).WakeUpPeriod;
							if (WP < 10)
								_DirectModuleWakeUp = (WP * 1000) + 100;
							else
								_DirectModuleWakeUp = 10000;
						}
					}
					else
						this.laCommunicatorStatus.Text = rsInvalidResponse;
				}
			}
			catch (ScoutException E)
			{
				this.laCommunicatorStatus.Text = E.Message;
			}
			catch (ComException C)
			{
				this.laCommunicatorStatus.Text = C.Message;
			}
			return retval;
		}

		/// <summary>
		/// Moves readings one slot left, dropping slot 0, and marks slot 9 as a hole until
		/// ShowValue fills it.
		/// </summary>
		private void ShiftValues(C1.Win.C1Chart.C1Chart aChart)
		{
			C1.Win.C1Chart.ChartDataArray yValues = aChart.ChartGroups.Group0.ChartData.SeriesList[0].Y;
			for (int i = 0; i < 9; i++)
				yValues[i] = yValues[i + 1];
			yValues[9] = ChartHole;
		}

		private void ShowValue(C1.Win.C1Chart.C1Chart aChart, int aValue)
		{
			C1.Win.C1Chart.ChartDataArray yValues = aChart.ChartGroups.Group0.ChartData.SeriesList[0].Y;
			yValues[9] = aValue;
		}

		/// <summary>
		/// Prints the newest percentage at the top centre of the chart. When slot 9 still holds the
		/// hole, for example after a shift or a failed hop, slot 8 is shown instead. For example,
		/// with [..., 47, -5] it prints "47 %". Values read back as Double are not printed.
		/// </summary>
		private void crt_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			C1.Win.C1Chart.C1Chart chart = (C1.Win.C1Chart.C1Chart)sender;

			C1.Win.C1Chart.ChartDataArray yValues = chart.ChartGroups.Group0.ChartData.SeriesList[0].Y;
			object a = yValues[9];
			if (a is int && (int)a == ChartHole)
				a = yValues[8];

			if (!(a is Double) && Convert.ToInt32(a) != ChartHole)
				using (SolidBrush brush = new SolidBrush(chart.ForeColor))
					e.Graphics.DrawString(a.ToString() + " %", chart.Font, brush, chart.ClientSize.Width / 2 - 12, 4);
		}

		private void ShowComStatus(string aMessage)
		{
			laCommunicatorStatus.Text = aMessage;
		}

		private void buClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Setting _Terminated makes a running Run loop return after its current read. The
		/// terminate callback is then removed.
		/// </summary>
		private void FoRSSILevelCheck_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			_Closing = true;
			_Terminated = true;
			_Protocol.Com.OnTestTerminate -= new TestTerminateProc(this.TestTerminate);
		}

		/// <summary>
		/// Unchecking repeater 1 also unchecks repeater 2. That fires repeater 2's own handler,
		/// which unchecks repeater 3, so the chain never has gaps.
		/// </summary>
		private void chbRepeater1_CheckedChanged(object sender, System.EventArgs e)
		{
			cbRepeater1.Enabled = chbRepeater1.Checked;
			if (chbRepeater1.Checked)
			{
				chbRepeater2.Enabled = true;
			}
			else
			{
				chbRepeater2.Checked = false;
				chbRepeater2.Enabled = false;
			}
			_Changed = true;
		}

		private void chbRepeater2_CheckedChanged(object sender, System.EventArgs e)
		{
			cbRepeater2.Enabled = chbRepeater2.Checked;
			if (chbRepeater2.Checked)
			{
				chbRepeater3.Enabled = true;
			}
			else
			{
				chbRepeater3.Checked = false;
				chbRepeater3.Enabled = false;
			}
			_Changed = true;
		}

		private void chbRepeater3_CheckedChanged(object sender, System.EventArgs e)
		{
			cbRepeater3.Enabled = chbRepeater3.Checked;
			_Changed = true;
		}

		private void cbModuleAddress_TextChanged(object sender, System.EventArgs e)
		{
			// Start is allowed only when the module address has text other than whitespace.
			buStart.Enabled = cbModuleAddress.Text.Trim() != "";
			_Changed = true;
		}

		private void cbRepeater_TextChanged(object sender, System.EventArgs e)
		{
			_Changed = true;
		}

		/// <summary>
		/// Subscribed to the communicator's OnTestTerminate and returns the shared stop flag.
		/// </summary>
		private bool TestTerminate()
		{
			return _Terminated;
		}

		/// <summary>
		/// Can be called with null arguments from Run and from buStart_Click's error path, so it
		/// does not use sender.
		/// </summary>
		private void buStop_Click(object sender, System.EventArgs e)
		{
			_Terminated = true;

			EnableAddresses(true);
			buStart.Enabled = cbModuleAddress.Text.Trim() != "";
			buStop.Enabled = false;
			laCommunicatorStatus.Text = "";
		}

		/// <summary>
		/// Repeaters whose boxes are unchecked are passed as null, so InitChart ignores them. The
		/// charts are rebuilt only after an edit. Any exception that Run or InitChart does not
		/// catch, such as an address rejected by ScoutAddress, is shown and the UI is reset through
		/// buStop_Click.
		/// </summary>
		private void buStart_Click(object sender, System.EventArgs e)
		{
			try
			{
				string retval1 = null;
				string retval2 = null;
				string retval3 = null;
				if (chbRepeater1.Checked)
					retval1 = cbRepeater1.Text.Trim();
				if (chbRepeater2.Checked)
					retval2 = cbRepeater2.Text.Trim();
				if (chbRepeater3.Checked)
					retval3 = cbRepeater3.Text.Trim();
				if (_Changed)
				{
					InitChart(cbModuleAddress.Text.Trim(), retval1, retval2, retval3);
					_Changed = false;
				}

				EnableAddresses(false);
				_Terminated = false;
				buStop.Enabled = true;
				buStart.Enabled = false;
				tcRSSILevel.SelectedIndex = 0;

				Run();
			}
			catch (System.Exception E)
			{
				UIUtils.ErrorBox(this, E.Message);
				buStop_Click(null, null);
			}
		}

		/// <summary>
		/// Even when enabled, each repeater box and the next checkbox follow the previous checkbox,
		/// keeping the chain rule.
		/// </summary>
		private void EnableAddresses(bool aEnable)
		{
			laRepeaters.Enabled = aEnable;
			chbRepeater1.Enabled = aEnable;
			chbRepeater2.Enabled = aEnable && chbRepeater1.Checked;
			chbRepeater3.Enabled = aEnable && chbRepeater2.Checked;
			cbRepeater1.Enabled = aEnable && chbRepeater1.Checked;
			cbRepeater2.Enabled = aEnable && chbRepeater2.Checked;
			cbRepeater3.Enabled = aEnable && chbRepeater3.Checked;
			laModuleAddress.Enabled = aEnable;
			cbModuleAddress.Enabled = aEnable;
		}

		private void FoRSSILevelCheck_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// KeyPreview lets the form see this key before the focused control. Ctrl+Alt+U toggles
			// between 3 passes and Int32.MaxValue passes, which in practice runs until Stop or
			// close.
			if (e.KeyCode == Keys.U && e.Alt && e.Control)
			{
				if (_AttemptCount == Int32.MaxValue)
					_AttemptCount = 3;
				else
					_AttemptCount = Int32.MaxValue;
			}
		}
	}
}
