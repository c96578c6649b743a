/*
 * Shows a modal dialog that edits location options for either route or off-route mode and keeps
 * them in the XML configuration held by DataManager. Execute sets _Route on a new form, shows it,
 * and reports whether it closed with OK. On load, the controls are filled from the configuration
 * section chosen by _Route. Pressing OK or Enter writes the values back and saves the file. The
 * target column is stored as the int value of BCSTargetColumn and is shown as localized text, so
 * two helper methods convert between them. Paint draws two titled frames around the scanner and
 * keyboard groups.
 */
namespace melroza {
    #region Use

    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    #endregion

    public class DiLocateOptions : Form {

        #region Controls

        private IContainer components;
        private Button buCancel;
        private Button buOK;
        private ComboBox cbTargetColumn;
        private Label laTargetColumn;
        private Label laIgnoredChars;
        private TextBox tbIgnoredChars;
        private CheckBox chbStartRtdScanner;
        private CheckBox chbStartRtdKeyboard;

        #endregion

        #region Var

        /// <summary>
        /// Selects the configuration section and decides whether the SITENO and CSTNO entries are
        /// listed. It must be set before Load runs, because the constructor leaves it false.
        /// </summary>
        private bool _Route;

        #endregion

        #region Dispose

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region InitializeComponent

        /// <summary>
        /// Layout and texts come from resources. Because buOK and buCancel have a DialogResult,
        /// clicking either one closes the modal dialog with that result; buOK's Click handler runs
        /// first and saves. KeyPreview lets the form's KeyPress handler see Enter and Escape
        /// whichever control has focus.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new SelmeVia.ComponentResourceManagerEx(typeof(DiLocateOptions));
            this.laTargetColumn = new System.Windows.Forms.Label();
            this.cbTargetColumn = new System.Windows.Forms.ComboBox();
            this.laIgnoredChars = new System.Windows.Forms.Label();
            this.tbIgnoredChars = new System.Windows.Forms.TextBox();
            this.chbStartRtdScanner = new System.Windows.Forms.CheckBox();
            this.chbStartRtdKeyboard = new System.Windows.Forms.CheckBox();
            this.buCancel = new System.Windows.Forms.Button();
            this.buOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // laTargetColumn
            // 
            resources.ApplyResources(this.laTargetColumn, "laTargetColumn");
            this.laTargetColumn.Name = "laTargetColumn";
            // 
            // cbTargetColumn
            // 
            resources.ApplyResources(this.cbTargetColumn, "cbTargetColumn");
            this.cbTargetColumn.Name = "cbTargetColumn";
            // 
            // laIgnoredChars
            // 
            resources.ApplyResources(this.laIgnoredChars, "laIgnoredChars");
            this.laIgnoredChars.Name = "laIgnoredChars";
            // 
            // tbIgnoredChars
            // 
            resources.ApplyResources(this.tbIgnoredChars, "tbIgnoredChars");
            this.tbIgnoredChars.Name = "tbIgnoredChars";
            // 
            // chbStartRtdScanner
            // 
            resources.ApplyResources(this.chbStartRtdScanner, "chbStartRtdScanner");
            this.chbStartRtdScanner.Name = "chbStartRtdScanner";
            // 
            // chbStartRtdKeyboard
            // 
            resources.ApplyResources(this.chbStartRtdKeyboard, "chbStartRtdKeyboard");
            this.chbStartRtdKeyboard.Name = "chbStartRtdKeyboard";
            // 
            // buCancel
            // 
            resources.ApplyResources(this.buCancel, "buCancel");
            this.buCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buCancel.Name = "buCancel";
            // 
            // buOK
            // 
            resources.ApplyResources(this.buOK, "buOK");
            this.buOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buOK.Name = "buOK";
            this.buOK.Click += new System.EventHandler(this.buOK_Click);
            // 
            // DiLocateOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.chbStartRtdKeyboard);
            this.Controls.Add(this.chbStartRtdScanner);
            this.Controls.Add(this.tbIgnoredChars);
            this.Controls.Add(this.laIgnoredChars);
            this.Controls.Add(this.laTargetColumn);
            this.Controls.Add(this.cbTargetColumn);
            this.Controls.Add(this.buCancel);
            this.Controls.Add(this.buOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DiLocateOptions";
            this.Load += new System.EventHandler(this.DiLocateOptions_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.DiLocateOptions_Paint);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DiLocateOptions_KeyPress);
            this.ResumeLayout(false);

        }

        #endregion

        #region Properties

        /// <summary>
        /// The same localized strings are used as combo items and as the keys that
        /// TargetColumnToString and TargetColumnFromString match on, so mapping depends on exact
        /// text equality.
        /// </summary>
        private static string rsBarCodeScanner {
            get {
                return Resources.DiLocateOptions_BarCodeScanner;
            }
        }

        private static string rsKeyboard {
            get {
                return Resources.DiLocateOptions_Keyboard;
            }
        }

        private static string rsMeterAddress {
            get {
                return Resources.DiLocateOptions_MeterAddress;
            }
        }

        private static string rsMTRID {
            get {
                return Resources.FoPlanningTable_MTRID;
            }
        }

        private static string rsFABNO {
            get {
                return Resources.FoPlanningTable_FABNO;
            }
        }

        private static string rsSITEID {
            get {
                return Resources.FoPlanningTable_SITEID;
            }
        }

        private static string rsSITENO {
            get {
                return Resources.FoRouteTable_SITENO;
            }
        }

        private static string rsCSTNO {
            get {
                return Resources.FoRouteTable_CSTNO;
            }
        }

        #endregion

        #region Execute

        /// <summary>
        /// The using block disposes the form once ShowDialog returns, whatever the result.
        /// </summary>
        internal static bool Execute(bool aRoute) {
            using (DiLocateOptions form = new DiLocateOptions()) {
                form._Route = aRoute;
                return SelmeVia.UIUtils.ShowDialog(form) == DialogResult.OK;
            }
        }

        #endregion

        #region Construction / Destruction

        public DiLocateOptions() {
            InitializeComponent();
        }

        #endregion

        #region Eventhandling

        private void DiLocateOptions_Load(object sender, EventArgs e) {
            SelmeVia.UIUtils.CenterParent(this, Owner);

            // SITEID is added first, so the index 0 fallback below always selects it.
            cbTargetColumn.Items.Add(rsSITEID);
            if (_Route) {
                cbTargetColumn.Items.Add(rsSITENO);
            }
            cbTargetColumn.Items.Add(rsMTRID);
            cbTargetColumn.Items.Add(rsFABNO);
            cbTargetColumn.Items.Add(rsMeterAddress);
            if (_Route) {
                cbTargetColumn.Items.Add(rsCSTNO);
            }

            string sectionPrefix = _Route ? DataManager.rdtRoute : DataManager.rdtOffRoute;
            SelmeVia.ConfigurationFileXml cfxml = DataManager.Instance.RdtConfig;

            // The stored int defaults to 0 and is cast to the enum before being mapped to text. A
            // column that is not listed in the current mode falls back to index 0. For example,
            // CustomerNO stored while off route maps to rsCSTNO, IndexOf returns -1, and SITEID is
            // selected.
            String rsTarget = TargetColumnToString((BCSTargetColumn)(int)cfxml.GetValue(sectionPrefix, DataManager.rdtLocOptTargetColumn, typeof(int), 0));
            int index = cbTargetColumn.Items.IndexOf(rsTarget);
            if (index < 0) {
                index = 0;
            }
            cbTargetColumn.SelectedIndex = index;
            // Missing keys default to "#" for the ignored characters and to unchecked for both
            // boxes.
            tbIgnoredChars.Text = (string)cfxml.GetValue(sectionPrefix, DataManager.rdtLocOptIgnoredChars, typeof(String), "#");
            chbStartRtdScanner.Checked = (bool)cfxml.GetValue(sectionPrefix, DataManager.rdtLocOptStartRdtScanner, typeof(bool), false);
            chbStartRtdKeyboard.Checked = (bool)cfxml.GetValue(sectionPrefix, DataManager.rdtLocOptStartRdtKeyboard, typeof(bool), false);
        }

        /// <summary>
        /// Each frame is one open polyline. It starts at leftCol on the top edge, runs left, down,
        /// right, up, and back left, and ends at leftColText. This leaves a gap in the top edge
        /// where the title is drawn. If the scaled leftCol is 6, leftTextDelta is 5, and the title
        /// is 60 wide, the gap runs from 6 to 76.
        /// </summary>
        private void DiLocateOptions_Paint(object sender, PaintEventArgs e) {
            Color penColor = SystemColors.WindowText;
            int penWidth = 1;
            Pen pen = new Pen(penColor, SelmeVia.UIUtils.ScaleSize(penWidth, CurrentAutoScaleDimensions.Width));
            Brush brush = new SolidBrush(SystemColors.WindowText);

            SizeF s = e.Graphics.MeasureString(rsBarCodeScanner, Font);
            int leftCol = SelmeVia.UIUtils.ScaleSize(6, CurrentAutoScaleDimensions.Width); // Range border line
            int leftTextDelta = SelmeVia.UIUtils.ScaleSize(5, CurrentAutoScaleDimensions.Width); // Text range delta to border line
            int leftColText = leftCol + (int)s.Width + 2 * leftTextDelta;
            int textDeltaV = SelmeVia.UIUtils.ScaleSize(3, CurrentAutoScaleDimensions.Width); // line delta to border line

            // The top line sits 8 scaled units down, while the title is drawn at y 0, so the line
            // passes through the text's height.
            int yScanner = SelmeVia.UIUtils.ScaleSize(8, CurrentAutoScaleDimensions.Height);
            int yScannerEnd = chbStartRtdScanner.Bottom + SelmeVia.UIUtils.ScaleSize(10, CurrentAutoScaleDimensions.Height);
            Point[] points = { 
                                 new Point(leftCol, yScanner), 
                                 new Point(textDeltaV, yScanner), 
                                 new Point(textDeltaV, yScannerEnd), 
                                 new Point(ClientSize.Width - SelmeVia.UIUtils.ScaleSize(4, CurrentAutoScaleDimensions.Width), yScannerEnd),
                                 new Point(ClientSize.Width - SelmeVia.UIUtils.ScaleSize(4, CurrentAutoScaleDimensions.Width), yScanner),
                                 new Point(leftColText, yScanner)
                             };
            e.Graphics.DrawLines(pen, points);
            e.Graphics.DrawString(rsBarCodeScanner, Font, brush,
                                    leftCol + leftTextDelta, 0);

            // The second frame starts 2 scaled units below the first. Adding the original yScanner
            // offset places its top line at the same distance below its title as in the first
            // frame. Its bottom edge stays 4 scaled units above buOK.
            int yKeyboard = yScannerEnd + SelmeVia.UIUtils.ScaleSize(2, CurrentAutoScaleDimensions.Height);
            s = e.Graphics.MeasureString(rsKeyboard, Font);
            leftColText = leftCol + (int)s.Width + 2 * leftTextDelta;
            yScanner = yKeyboard + yScanner;
            yScannerEnd = buOK.Top - SelmeVia.UIUtils.ScaleSize(4, CurrentAutoScaleDimensions.Height);
            Point[] points2 = { 
                                 new Point(leftCol, yScanner), 
                                 new Point(textDeltaV, yScanner), 
                                 new Point(textDeltaV, yScannerEnd), 
                                 new Point(ClientSize.Width - SelmeVia.UIUtils.ScaleSize(4, CurrentAutoScaleDimensions.Width), yScannerEnd),
                                 new Point(ClientSize.Width - SelmeVia.UIUtils.ScaleSize(4, CurrentAutoScaleDimensions.Width), yScanner),
                                 new Point(leftColText, yScanner)
                             };
            e.Graphics.DrawLines(pen, points2);
            e.Graphics.DrawString(rsKeyboard, Font, brush,
                                    leftCol + leftTextDelta, yKeyboard);

            pen.Dispose();
            brush.Dispose();
        }

        /// <summary>
        /// Runs before the dialog closes, because a button's DialogResult takes effect after its
        /// Click event. The target column is saved from the combo's current text, converted back
        /// through TargetColumnFromString.
        /// </summary>
        private void buOK_Click(object sender, EventArgs e) {
            string sectionPrefix = _Route ? DataManager.rdtRoute : DataManager.rdtOffRoute;
            SelmeVia.ConfigurationFileXml cfxml = DataManager.Instance.RdtConfig;
            cfxml.SetValue(sectionPrefix, DataManager.rdtLocOptTargetColumn, (int)TargetColumnFromString(cbTargetColumn.Text));
            cfxml.SetValue(sectionPrefix, DataManager.rdtLocOptIgnoredChars, tbIgnoredChars.Text);
            cfxml.SetValue(sectionPrefix, DataManager.rdtLocOptStartRdtScanner, chbStartRtdScanner.Checked);
            cfxml.SetValue(sectionPrefix, DataManager.rdtLocOptStartRdtKeyboard, chbStartRtdKeyboard.Checked);
            cfxml.Save();
        }

        private void DiLocateOptions_KeyPress(object sender, KeyPressEventArgs e) {
            // Enter saves by calling the OK handler directly and then closes with OK. Escape
            // closes with Cancel and writes nothing.
            if (e.KeyChar == '\r') {
                buOK_Click(buOK, EventArgs.Empty);
                DialogResult = DialogResult.OK;
            } else if (e.KeyChar == (char)Keys.Escape) {
                DialogResult = DialogResult.Cancel;
            }
        }

        #endregion

        #region Target column

        /// <summary>
        /// SiteID and any other value not listed here map to rsSITEID.
        /// </summary>
        private string TargetColumnToString(BCSTargetColumn aColumn) {
            switch (aColumn) {
            case BCSTargetColumn.SiteNO:
                return rsSITENO;
            case BCSTargetColumn.MeterID:
                return rsMTRID;
            case BCSTargetColumn.FabNO:
                return rsFABNO;
            case BCSTargetColumn.MeterAddress:
                return rsMeterAddress;
            case  BCSTargetColumn.CustomerNO:
                return rsCSTNO;
            default:
                return rsSITEID;
            }
        }

        /// <summary>
        /// Text that matches none of the strings, including rsSITEID, maps to SiteID, so the loaded
        /// value survives a round trip.
        /// </summary>
        private BCSTargetColumn TargetColumnFromString(string aColumn) {
            if (aColumn == rsSITENO) {
                return BCSTargetColumn.SiteNO;
            }
            if (aColumn == rsMTRID) {
                return BCSTargetColumn.MeterID;
            }
            if (aColumn == rsFABNO) {
                return BCSTargetColumn.FabNO;
            }
            if (aColumn == rsMeterAddress) {
                return BCSTargetColumn.MeterAddress;
            }
            if (aColumn == rsCSTNO) {
                return BCSTargetColumn.CustomerNO;
            }
            return BCSTargetColumn.SiteID;
        }

        #endregion
    }
}
