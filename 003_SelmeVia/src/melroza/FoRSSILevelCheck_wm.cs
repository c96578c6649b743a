/*
 * Shows a modal window that repeatedly reads radio signal levels from a module, directly or
 * through a chain of up to three repeaters, and plots the last ten readings of each hop as a small
 * chart. Execute fills the address inputs and builds the charts before showing the form. The first
 * activation starts Run at once if a module address was given; otherwise it opens the address tab.
 * Run walks the chain hop by hop on each attempt, calling ReadLevel, and marks failed reads with
 * ChartHole. The Start, Stop and Close handlers and the Closing event share the _Terminated,
 * _Changed and _Closing flags with that loop.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SelmeVia.Protocols.Scout;
using SelmeVia;

namespace melroza
{
    public partial class FoRSSILevelCheck : System.Windows.Forms.Form
    {
        /// <summary>
        /// Marks a failed or missing reading in every chart's last slot. ReadLevel returns it on
        /// any failure, Run compares it to decide whether to continue down the chain, and crt_Paint
        /// skips it.
        /// </summary>
        private const int ChartHole = -5;

        /// <summary>
        /// Set by Execute before the form is shown; Activated, Closing and ReadLevel use it without
        /// a null check.
        /// </summary>
        public VelleriaProtocolScout _Protocol;
        /// <summary>
        /// True when an address or repeater input was edited since the charts were last built, so
        /// buStart_Click rebuilds them with InitChart.
        /// </summary>
        private bool _Changed;
        /// <summary>
        /// Checked after each read in Run to stop the loop. It is also returned to the
        /// communication layer through TestTerminate.
        /// </summary>
        private bool _Terminated;
        /// <summary>
        /// Ensures the start-up logic in FoRSSILevelCheck_Activated runs only on the first
        /// activation, not every time the form regains focus.
        /// </summary>
        private bool _Activated;
        private bool _Closing;
        /// <summary>
        /// Number of passes Run makes before stopping. It is 3 by default, and Ctrl+Alt+U toggles
        /// it to int.MaxValue.
        /// </summary>
        private int _AttemptCount;
        /// <summary>
        /// Wake-up length used for direct (unrouted) reads. It starts at 1100 and is replaced by
        /// the value derived from the module's own answer.
        /// </summary>
        private int _DirectModuleWakeUp;

        /// <summary>
        /// Parsed module and repeater addresses. A repeater is set only when every earlier repeater
        /// is also set, so _Repeater2 implies _Repeater1.
        /// </summary>
        private ScoutAddress _Address;
        private ScoutAddress _Repeater1;
        private ScoutAddress _Repeater2;
        private ScoutAddress _Repeater3;

        /// <summary>
        /// Routes to reach the hop after each repeater: _Route1 holds repeater 1, _Route2 repeaters
        /// 1 and 2, and _Route3 all three.
        /// </summary>
        private ScoutRoute _Route1;
        private ScoutRoute _Route2;
        private ScoutRoute _Route3;

        /// <summary>
        /// Extra charts made by Clone for each repeater. They are null when that repeater is not
        /// used, and are removed and rebuilt by InitChart.
        /// </summary>
        C1.Win.C1Chart.C1Chart crtRepeater1;
        C1.Win.C1Chart.C1Chart crtRepeater2;
        C1.Win.C1Chart.C1Chart crtRepeater3;

        #region Resources

        /// <summary>
        /// Localized texts for the chart axis titles and for the status line shown while each hop
        /// is read.
        /// </summary>
        private static string rsModule        {get{return Resources.FoRSSILevelCheck_Module;}}
        private static string rsInvalidResponse {get{return Resources.FoRSSILevelCheck_InvalidResponse;}}
        private static string rsRepeater1     {get{return Resources.FoPlanningTable_ScoutREPEATER1;}}
        private static string rsRepeater2     {get{return Resources.FoPlanningTable_ScoutREPEATER2;}}
        private static string rsRepeater3     {get{return Resources.FoPlanningTable_ScoutREPEATER3;}}
        private static string rsCardModule     {get{return Resources.FoRSSILevelCheck_CardModule;}}
        private static string rsCardRepeater1     {get{return Resources.FoRSSILevelCheck_CardRepeater1;}}
        private static string rsRepeater1Module {get{return Resources.FoRSSILevelCheck_Repeater1Module;}}
        private static string rsRepeater1Repeater2 {get{return Resources.FoRSSILevelCheck_Repeater1Repeater2;}}
        private static string rsRepeater2Module {get{return Resources.FoRSSILevelCheck_Repeater2Module;}}
        private static string rsRepeater2Repeater3 {get{return Resources.FoRSSILevelCheck_Repeater2Repeater3;}}
        private static string rsRepeater3Module {get{return Resources.FoRSSILevelCheck_Repeater3Module;}}
        #endregion

        public FoRSSILevelCheck()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Three passes per Start by default. The shortcut in FoRSSILevelCheck_KeyDown can make
            // it effectively endless.
            _AttemptCount = 3;
            _DirectModuleWakeUp = 1100;
            if (MobileDevicePlatform.Type == MobileDevicePlatformType.PocketPC)
            {
                this.Menu = new MainMenu();

                // On PocketPC the combo boxes are widened so their right margin equals the
                // checkbox's left indent. All four combos then take the width of the first.
                cbRepeater1.Width = tpAddresses.ClientSize.Width - cbRepeater1.Left - chbRepeater1.Left;
                cbRepeater2.Width = cbRepeater1.Width;
                cbRepeater3.Width = cbRepeater1.Width;
                cbModuleAddress.Width = cbRepeater1.Width;
            }
        }

        /// <summary>
        /// Order matters: InitAddresses must come before InitChart, because setting the combo texts
        /// raises TextChanged and InitAddresses clears _Changed afterwards. InitChart needs
        /// tpChart's size before the dialog is shown. The form is disposed once ShowDialog returns.
        /// </summary>
        public static void Execute(VelleriaProtocolScout aProtocol, string aAddress, string aRepeater1, string aRepeater2, string aRepeater3, string[] aAddrList)
        {
            FoRSSILevelCheck form = new FoRSSILevelCheck();
            form._Protocol = aProtocol;
            form.InitAddresses(aAddress, aRepeater1, aRepeater2, aRepeater3, aAddrList);
            form.InitChart(aAddress, aRepeater1, aRepeater2, aRepeater3);
            UIUtils.ShowDialog(form);
            form.Dispose();
        }

        private void FoRSSILevelCheck_Load(object sender, System.EventArgs e)
        {
            UIUtils.CenterParent(this, this.Owner);
        }

        /// <summary>
        /// Every address in aAddrList is offered in all four combos. Setting Checked raises the
        /// CheckStateChanged handlers, which enable the matching combo and the next checkbox.
        /// Because those handlers also set _Changed, the flag is cleared at the end.
        /// </summary>
        private void InitAddresses(string aAddress, string aRepeater1, string aRepeater2, string aRepeater3, string[] aAddrList)
        {
            foreach (string addr in aAddrList)
            {
                cbModuleAddress.Items.Add(addr);
                cbRepeater1.Items.Add(addr);
                cbRepeater2.Items.Add(addr);
                cbRepeater3.Items.Add(addr);
            }
            cbModuleAddress.Text = aAddress;
            // Null and empty repeater strings both mean that repeater is unused.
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
        /// Builds the chart layout from the addresses. With no module address it does nothing,
        /// leaving _Address null, so FoRSSILevelCheck_Activated shows the address tab instead of
        /// running.
        /// </summary>
        private void InitChart(string aAddress, string aRepeater1, string aRepeater2, string aRepeater3)
        {
            if (aAddress == null || aAddress == "")
                return;

            _Address = new ScoutAddress(aAddress);
            DataManager.Instance.StoreLastScoutAddress(aAddress);
            _Repeater1 = null;
            _Repeater2 = null;
            _Repeater3 = null;
            // Nested checks: a later repeater is ignored unless every earlier one is given. For
            // example, repeaters "", "B", "C" give no repeaters at all.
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

            // Charts from an earlier layout are removed and disposed before the new layout is
            // built.
            if (this.crtRepeater1 != null)
            {
                this.tpChart.Controls.Remove(this.crtRepeater1);
                this.crtRepeater1.Dispose();
                this.crtRepeater1 = null;
            }
            if (this.crtRepeater2 != null)
            {
                this.tpChart.Controls.Remove(this.crtRepeater2);
                this.crtRepeater2.Dispose();
                this.crtRepeater2 = null;
            }
            if (this.crtRepeater3 != null)
            {
                this.tpChart.Controls.Remove(this.crtRepeater3);
                this.crtRepeater3.Dispose();
                this.crtRepeater3 = null;
            }

            // Three repeaters give a 2x2 grid with half-size cells. For example, a 240x200 page
            // gives w=118 and h=98. Repeaters 1 and 2 go at (0,1) and (122,1), repeater 3 at
            // (0,102), and the module at (122,102).
            if (_Repeater3 != null)
            {
                int w = (this.tpChart.ClientSize.Width - 4) / 2;
                int h = (this.tpChart.ClientSize.Height - 4) / 2;
                int size = UIUtils.ScaleSize(2, this.CurrentAutoScaleDimensions.Width);
                crtModule.ChartArea.AxisX.Text = rsModule;
                crtModule.Location = new System.Drawing.Point(w + 4, h + 4);
                crtModule.Size = new System.Drawing.Size(w, h);
                crtModule.ChartArea.ResetSizeDefault();
                crtModule.ChartGroups.Group0.ChartData.SeriesList[0].SymbolStyle.Size = size;

                crtRepeater1 = this.Clone(0, 1, w, h, size, rsRepeater1);
                crtRepeater2 = this.Clone(w + 4, 1, w, h, size, rsRepeater2);
                crtRepeater3 = this.Clone(0, h + 4, w, h, size, rsRepeater3);
            }
            else if (_Repeater2 != null)
            {
                int w = (this.tpChart.ClientSize.Width - 4) / 2;
                int h = (this.tpChart.ClientSize.Height - 4) / 2;
                int size = UIUtils.ScaleSize(2, this.CurrentAutoScaleDimensions.Width);
                int sizeMod = UIUtils.ScaleSize(5, this.CurrentAutoScaleDimensions.Width);

                crtModule.ChartArea.AxisX.Text = rsModule;
                crtModule.ChartArea.ResetSizeDefault();
                crtModule.ChartGroups.Group0.ChartData.SeriesList[0].SymbolStyle.Size = sizeMod;

                crtRepeater1 = this.Clone(0, 1, w, h, size, "Repeater 1");
                crtRepeater2 = this.Clone(w + 4, 1, w, h, size, "Repeater 2");
                crtModule.Location = new System.Drawing.Point(0, h + 4);
                crtModule.Size = new System.Drawing.Size(w * 2 + 4, h);
            }
            else if (_Repeater1 != null)
            {
                int w = (this.tpChart.ClientSize.Width - 4) / 2;
                int h = (this.tpChart.ClientSize.Height - 4) / 2;
                int sizeMod = UIUtils.ScaleSize(5, this.CurrentAutoScaleDimensions.Width);

                crtModule.ChartArea.AxisX.Text = rsModule;
                crtModule.Location = new System.Drawing.Point(0, h + 4);
                crtModule.Size = new System.Drawing.Size(w * 2 + 4, h);
                crtModule.ChartArea.ResetSizeDefault();
                crtModule.ChartGroups.Group0.ChartData.SeriesList[0].SymbolStyle.Size = sizeMod;

                crtRepeater1 = this.Clone(0, 1, w * 2 + 4, h, sizeMod, "Repeater 1");
            }
            else
            {
                // No repeaters: the module chart alone fills the page, with no axis title.
                int sizeMod = UIUtils.ScaleSize(5, this.CurrentAutoScaleDimensions.Width);
                
                crtModule.ChartArea.AxisX.Text = "";
                crtModule.Location = new System.Drawing.Point(0, 1);
                crtModule.Size = new System.Drawing.Size(this.tpChart.ClientSize.Width, this.tpChart.ClientSize.Height - 1);
                crtModule.ChartArea.ResetSizeDefault();
                crtModule.ChartGroups.Group0.ChartData.SeriesList[0].SymbolStyle.Size = sizeMod;
            }
            // Routes are built from the nested repeaters; each later route extends the one before
            // it.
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

            // Clears the module chart's ten points, so a rebuilt layout starts with no readings.
            C1.Win.C1Chart.ChartDataArray list = crtModule.ChartGroups.Group0.ChartData.SeriesList[0].Y;
            for (int i = 0; i < 10; i++)
            {
                list[i] = crtModule.ChartGroups.Group0.ChartData.Hole;
            }
        }

        /// <summary>
        /// Makes a new chart on tpChart that copies crtModule's look, axes, grid, chart type and
        /// series style. Only the position, size, symbol size and axis title differ. Its series is
        /// seeded with ten Hole points at x = 0..9, and it shares crt_Paint for the percentage
        /// label.
        /// </summary>
        private C1.Win.C1Chart.C1Chart Clone(int x, int y, int w, int h, int aSymbolSize, string aText)
        {
            C1.Win.C1Chart.C1Chart chart = new C1.Win.C1Chart.C1Chart();
            chart.Parent = tpChart;
            
            chart.Location = new System.Drawing.Point(x, y);
            chart.Size = new System.Drawing.Size(w, h);

            chart.BackColor = this.crtModule.BackColor;
            chart.Font = this.crtModule.Font;

            chart.Style.Border.BorderStyle = this.crtModule.Style.Border.BorderStyle;
            chart.Style.Border.Thickness = this.crtModule.Style.Border.Thickness;
            chart.Style.Border.Color = this.crtModule.Style.Border.Color;

            chart.ChartArea.Location = this.crtModule.ChartArea.Location;
            chart.ChartArea.Margins.Right = this.crtModule.ChartArea.Margins.Right;

            chart.ChartArea.AxisX.Text = aText;
            chart.ChartArea.AxisX.Thickness = this.crtModule.ChartArea.AxisX.Thickness;
            chart.ChartArea.AxisX.Min = this.crtModule.ChartArea.AxisX.Min;
            chart.ChartArea.AxisX.Max = this.crtModule.ChartArea.AxisX.Max;
            chart.ChartArea.AxisX.AnnoMethod = this.crtModule.ChartArea.AxisX.AnnoMethod;
            chart.ChartArea.AxisX.UnitMajor = this.crtModule.ChartArea.AxisX.UnitMajor;
            chart.ChartArea.AxisX.UnitMinor = this.crtModule.ChartArea.AxisX.UnitMinor;

            chart.ChartArea.AxisY.Min = this.crtModule.ChartArea.AxisY.Min;
            chart.ChartArea.AxisY.Max = this.crtModule.ChartArea.AxisY.Max;

            chart.ChartArea.AxisX.GridMajor.Pattern = this.crtModule.ChartArea.AxisX.GridMajor.Pattern;
            chart.ChartArea.AxisX.GridMajor.AutoSpace = this.crtModule.ChartArea.AxisX.GridMajor.AutoSpace;
            chart.ChartArea.AxisX.GridMajor.Spacing = this.crtModule.ChartArea.AxisX.GridMajor.Spacing;
            chart.ChartArea.AxisX.GridMajor.Visible = this.crtModule.ChartArea.AxisX.GridMajor.Visible;
            
            chart.ChartArea.AxisY.AutoMin = this.crtModule.ChartArea.AxisY.AutoMin;
            chart.ChartArea.AxisY.Thickness = this.crtModule.ChartArea.AxisY.Thickness;

            chart.ChartArea.AxisY.GridMajor.Pattern = this.crtModule.ChartArea.AxisY.GridMajor.Pattern;
            chart.ChartArea.AxisY.GridMajor.AutoSpace = this.crtModule.ChartArea.AxisY.GridMajor.AutoSpace;
            chart.ChartArea.AxisY.GridMajor.Spacing = this.crtModule.ChartArea.AxisY.GridMajor.Spacing;
            chart.ChartArea.AxisY.GridMajor.Visible = this.crtModule.ChartArea.AxisY.GridMajor.Visible;

            chart.ChartGroups.Group0.ChartType = this.crtModule.ChartGroups.Group0.ChartType;
            chart.ChartGroups.Group0.ChartData.Hole = this.crtModule.ChartGroups.Group0.ChartData.Hole;
            chart.ChartGroups.Group0.Bar.ClusterWidth = this.crtModule.ChartGroups.Group0.Bar.ClusterWidth;

            C1.Win.C1Chart.ChartDataSeries series = new C1.Win.C1Chart.ChartDataSeries();
            series.LineStyle.Color = this.crtModule.ChartGroups.Group0.ChartData.SeriesList[0].LineStyle.Color;
            series.LineStyle.Thickness = this.crtModule.ChartGroups.Group0.ChartData.SeriesList[0].LineStyle.Thickness;
            series.SymbolStyle.Color = this.crtModule.ChartGroups.Group0.ChartData.SeriesList[0].SymbolStyle.Color;
            series.SymbolStyle.Size = aSymbolSize;

            C1.Win.C1Chart.PointF[] pts = new C1.Win.C1Chart.PointF[10];
            for (int i = 0; i < 10; i++)
            {
                pts[i] = new C1.Win.C1Chart.PointF((float)i, (float)this.crtModule.ChartGroups.Group0.ChartData.Hole);
            }
            series.PointData.CopyDataIn(pts);
            chart.ChartGroups.Group0.ChartData.SeriesList.Add(series);
            chart.Paint += new PaintEventHandler(this.crt_Paint);
            return chart;
        }

        /// <summary>
        /// Runs only on the first activation. The terminate callback is subscribed unless the form
        /// is already closing. With a preset address, the measurement starts immediately.
        /// </summary>
        private void FoRSSILevelCheck_Activated(object sender, System.EventArgs e)
        {
            if (!_Activated)
            {
                if (!_Closing)
                {
                    _Protocol.Com.OnTestTerminate += new SelmeVia.Communication.TestTerminateProc(this.TestTerminate);
                    _Activated = true;
                }
                if (_Address != null)
                {
                    EnableAddresses(false);
                    this.buStop.Enabled = true;
                    this.buStart.Enabled = false;
                    this.Run();
                }
                else
                {
                    // No preset address: the inputs stay editable and Start stays disabled until
                    // cbModuleAddress_TextChanged sees non-blank text.
                    EnableAddresses(true);
                    this.buStop.Enabled = false;
                    this.buStart.Enabled = false;
                    this.tcRSSILevel.SelectedIndex = 1;
                }
            }
        }


        /// <summary>
        /// Each attempt shifts every active chart one slot left (slot 9 becomes ChartHole), then
        /// reads the chain in order. Repeater 1 is read directly, repeater 2 via _Route1, repeater
        /// 3 via _Route2, and finally the module via the deepest route reached. The loop runs
        /// synchronously inside the calling handler.
        /// </summary>
        private void Run()
        {
            bool isRepeatError;
            string module;
            ScoutRoute route;
            int level;
        
            for (int i = 0; i < _AttemptCount; i++)
            {
                // The module defaults to a direct read with the direct-read status text; each
                // repeater that answers moves the module read one hop further.
                isRepeatError = false;
                //* Init for module level
                module = rsCardModule;
                route = null;

                // shift charts
                if (_Repeater1 != null)
                    ShiftValues(this.crtRepeater1);
                if (_Repeater2 != null)
                    ShiftValues(this.crtRepeater2);
                if (_Repeater3 != null)
                    ShiftValues(this.crtRepeater3);
                ShiftValues(this.crtModule);

                // Repeater1
                if (_Repeater1 != null)
                {
                    level = ReadLevel(_Repeater1, null, rsCardRepeater1);
                    // A stop or close during the read ends the loop at once, without calling
                    // buStop_Click again.
                    if (_Terminated) return;

                    // A failed repeater skips every later hop, including the module, for this
                    // attempt. Their charts keep the ChartHole left by the shift.
                    isRepeatError = level == ChartHole;
                    // Go on with Module
                    module = rsRepeater1Module;
                    route = _Route1;
                    ShowValue(crtRepeater1, level);
                }
                // Repeater2
                if (_Repeater2 != null && !isRepeatError)
                {
                    level = ReadLevel(_Repeater2, _Route1, rsRepeater1Repeater2);
                    if (_Terminated) return;

                    isRepeatError = level == ChartHole;
                    // Go on with Module
                    module = rsRepeater2Module;
                    route = _Route2;
                    ShowValue(crtRepeater2, level);
                }
                // Repeater3
                if (_Repeater3 != null && !isRepeatError)
                {
                    level = ReadLevel(_Repeater3, _Route2, rsRepeater2Repeater3);
                    if (_Terminated) return;

                    isRepeatError = level == ChartHole;
                    // Go on with Module
                    module = rsRepeater3Module;
                    route = _Route3;
                    ShowValue(crtRepeater3, level);
                }
                if (!isRepeatError)
                {
                    // Module
                    level = ReadLevel(_Address, route, module);
                    if (_Terminated) return;

                    ShowValue(crtModule, level);
                    // Direct module reads pause 500 ms between attempts.
                    if (_Repeater1 == null)
                        System.Threading.Thread.Sleep(500);
                }
            }
            // After the last attempt, the same handler as the Stop button restores the inputs and
            // buttons.
            buStop_Click(null, null);
        }
        /// <summary>
        /// Returns the RSSI level in percent from the module's answer to a get-type command, or
        /// ChartHole on any failure, with the failure text put in the status label. Only
        /// ScoutException and ComException are caught here. Other exceptions reach the caller, such
        /// as the catch in buStart_Click.
        /// </summary>
        private int ReadLevel(ScoutAddress aAddress, ScoutRoute aRoute, string aProgMessage)
        {
            int result = ChartHole;
            try
            {
                laCommunicatorStatus.Text = aProgMessage;
                int wakeUpLenth;
                // Direct reads turn relaying off and use the learned _DirectModuleWakeUp. Routed
                // reads always use 1100.
                if (aRoute == null)
                {
                    _Protocol.RelayRouteStatus = false;
                    wakeUpLenth = _DirectModuleWakeUp;
                }
                else
                {
                    _Protocol.RelayRoute = aRoute;
                    _Protocol.RelayRouteStatus = true;
                    wakeUpLenth = 1100;
                }
                // WakupLength is written only when it differs from the value already set.
                if (wakeUpLenth != _Protocol.WakupLength)
                    _Protocol.WakupLength = wakeUpLenth;

                ScoutResponseRemote resp;
                resp = _Protocol.SendFrame(new    ScoutRequestSendFrame(
                                                    aAddress, 
                                                    new ScoutCommandGetType()
                                                    ));
                if (resp == null)
                {
                    laCommunicatorStatus.Text = _Protocol.ErrorMessage;
                }
                else if (!(resp.Answer is ScoutAnswerGetType))
                {
                    laCommunicatorStatus.Text = rsInvalidResponse;
                }
                else
                {
                    ScoutAnswerGetType answer = (ScoutAnswerGetType)resp.Answer;
                    result = answer.RSSILevel.InPercents;
                    // Only a direct read of a non-repeater module updates the direct wake-up
                    // length. A period below 10 gives period*1000+100 (3 gives 3100); 10 or more
                    // is capped at 10000.
                    if (aRoute == null && answer.ModuleType != ScoutModuleType.Repeater)
                    {
                        // Wakeup length for direct module communication
                        int wup = answer.WakeUpPeriod;
                        if (wup < 10)
                        {
                            _DirectModuleWakeUp = wup * 1000 + 100;
                        }
                        else
                        {
                            _DirectModuleWakeUp = 10000;
                        }
                    }
                }
            }
            catch (ScoutException E)
            {
                laCommunicatorStatus.Text = E.Message;
            }
            catch (SelmeVia.Communication.ComException E)
            {
                laCommunicatorStatus.Text = E.Message;
            }
            return result;
        }
        /// <summary>
        /// Moves the ten-slot history one step left and drops the oldest value. Slot 9 is set to
        /// ChartHole until ShowValue overwrites it.
        /// </summary>
        private void ShiftValues(C1.Win.C1Chart.C1Chart aChart)
        {
            C1.Win.C1Chart.ChartDataArray list = aChart.ChartGroups.Group0.ChartData.SeriesList[0].Y;
            for (int i = 0; i < 9; i++)
            {
                list[i] = list[i+1];
            }
            list[9] = ChartHole;
        }
        /// <summary>
        /// Writes the newest reading into slot 9, which ShiftValues freed in the same attempt.
        /// </summary>
        private void ShowValue(C1.Win.C1Chart.C1Chart aChart, int aValue)
        {
            C1.Win.C1Chart.ChartDataArray list = aChart.ChartGroups.Group0.ChartData.SeriesList[0].Y;
            list[9] = aValue;
        }

        /// <summary>
        /// Draws the newest reading as "N %" near the top centre of the chart. When slot 9 holds
        /// ChartHole, slot 8 is used instead. No label is drawn while the chosen value is a Double
        /// or equals ChartHole, so only integer readings from ShowValue produce text.
        /// </summary>
        private void crt_Paint(object sender, PaintEventArgs e)
        {
            C1.Win.C1Chart.C1Chart chart = (C1.Win.C1Chart.C1Chart)sender;
            Object value = chart.ChartGroups.Group0.ChartData.SeriesList[0].Y[9];
            if (value is int && (int)value == ChartHole)
                value = chart.ChartGroups.Group0.ChartData.SeriesList[0].Y[8];
            if (!(value is Double) && (int)value != ChartHole)
                using (SolidBrush brush = new SolidBrush(chart.ForeColor))
                    e.Graphics.DrawString(value.ToString() + " %", chart.Font, brush, chart.ClientSize.Width / 2 - 12, 4);
        }

        private void ShowComStatus(string aMessage)
        {
            laCommunicatorStatus.Text = aMessage;
        }

        private void buClose_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Setting _Terminated lets a running loop and the communication layer stop. Removing a new
        /// delegate for the same method detaches the one added in FoRSSILevelCheck_Activated.
        /// </summary>
        private void FoRSSILevelCheck_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this._Closing = true;
            this._Terminated = true;
            this._Protocol.Com.OnTestTerminate -= new SelmeVia.Communication.TestTerminateProc(this.TestTerminate);
        }

        /// <summary>
        /// Unchecking repeater 1 also unchecks repeater 2, whose handler in turn unchecks repeater
        /// 3. This keeps the checked repeaters a contiguous chain from the first.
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

        /// <summary>
        /// Start is allowed only with a non-blank module address.
        /// </summary>
        private void cbModuleAddress_TextChanged(object sender, System.EventArgs e)
        {
            buStart.Enabled = cbModuleAddress.Text.Trim() != "";
            _Changed = true;
        }

        private void cbRepeater_TextChanged(object sender, System.EventArgs e)
        {
            _Changed = true;
        }

        /// <summary>
        /// Given to the communication object's OnTestTerminate event; it reports whether a stop or
        /// close has been requested.
        /// </summary>
        private bool TestTerminate()
        {
            return _Terminated;
        }

        /// <summary>
        /// Also called with null arguments from Run after its last attempt and from the error path
        /// in buStart_Click.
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
        /// Only checked repeaters are passed on, trimmed. The charts are rebuilt only if an input
        /// changed since the last build, so unchanged settings keep their history. _Terminated is
        /// cleared before Run so a previous stop does not end the new run immediately.
        /// </summary>
        private void buStart_Click(object sender, System.EventArgs e)
        {
            try
            {
                string repeater1 = null;
                string repeater2 = null;
                string repeater3 = null;
                if (chbRepeater1.Checked)
                {
                    repeater1 = cbRepeater1.Text.Trim();
                }
                if (chbRepeater2.Checked)
                {
                    repeater2 = cbRepeater2.Text.Trim();
                }
                if (chbRepeater3.Checked)
                {
                    repeater3 = cbRepeater3.Text.Trim();
                }
                if (_Changed)
                {
                    InitChart(cbModuleAddress.Text.Trim(), repeater1, repeater2, repeater3);
                    _Changed = false;
                }
                EnableAddresses(false);
                _Terminated = false;
                buStop.Enabled = true;
                buStart.Enabled = false;
                tcRSSILevel.SelectedIndex = 0;
                Run();
            }
            catch(Exception ex)
            {
                UIUtils.ErrorBox(this, ex.Message);
                buStop_Click(null, null);
            }
        }

        /// <summary>
        /// When enabling, each repeater checkbox and combo depends on the checkbox before it,
        /// matching the chain rule kept by the CheckedChanged handlers.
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

        /// <summary>
        /// KeyPreview lets the form see this key before its controls do. Ctrl+Alt+U switches
        /// between 3 attempts and int.MaxValue attempts, which gives a practically continuous
        /// measurement.
        /// </summary>
        private void FoRSSILevelCheck_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == Keys.U && e.Alt && e.Control)
            {
                if (_AttemptCount == int.MaxValue)
                {
                    _AttemptCount = 3;
                }
                else
                {
                    _AttemptCount = int.MaxValue;
                }
            }
        }

    }
}
