/*
 * Shows a modal dialog for the backup settings: the target folder, the maximum backup count, when
 * automatic backups run, and whether they cover the current route or the whole database. Execute
 * builds the form and fills the controls from BackupManager through LoadValues. It then shows the
 * dialog and, only on OK, writes the choices to DataManager's configuration file through
 * StoreValues. The Paint handler draws captioned frames around the two radio groups, and
 * rbNoAutoBackup_CheckedChanged keeps the scope buttons' enabled state and the frame colours in
 * step with the chosen mode.
 */
namespace melroza {
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using SelmeVia;
    
    
    public class DiBackupOptions : Form {
        private System.ComponentModel.IContainer components;
        private Button buSelectFolder;
        private Label label1;
        private TextBox tbFolder;
        private Button buCancel;
        private Button buOK;
        private Label label2;
        private NumericUpDown nudMaxCount;
        private RadioButton rbNoAutoBackup;
        private RadioButton rbAfterRouteClosing;
        private RadioButton rbAfterReading;
        /// <summary>
        /// Holds the two scope radio buttons, so they form a group of their own, separate from the
        /// three mode buttons placed directly on the form.
        /// </summary>
        private Panel pnBackupScope;
        private RadioButton rbBackupDatabase;
        private RadioButton rbBackupRoute;
        /// <summary>
        /// The captions that Paint draws into the gap in each frame's top edge.
        /// </summary>
        private static string rsBackupType {
            get {
                return Resources.DiBackupOptions_BackupType;
            }
        }
        private static string rsBackupScope {
            get {
                return Resources.DiBackupOptions_BackupScope;
            }
        }
        public DiBackupOptions() {
            InitializeComponent();
            // On PocketPC the form gets an empty MainMenu. The scope panel is moved so its bottom
            // sits 6 scaled units above OK, and the three mode buttons are raised by 3 scaled
            // units.
            if ((MobileDevicePlatform.Type == MobileDevicePlatformType.PocketPC)) {
                this.Menu = new MainMenu();
                this.pnBackupScope.Top = (this.buOK.Top - (this.pnBackupScope.Height + UIUtils.ScaleSize(6, this.CurrentAutoScaleDimensions.Height)));
                int num = UIUtils.ScaleSize(3, this.CurrentAutoScaleDimensions.Height);
                this.rbNoAutoBackup.Top = (this.rbNoAutoBackup.Top - num);
                this.rbAfterRouteClosing.Top = (this.rbAfterRouteClosing.Top - num);
                this.rbAfterReading.Top = (this.rbAfterReading.Top - num);
            }
        }
        /// <summary>
        /// Dispose runs in finally, so the form is released even if ShowDialog or StoreValues
        /// throws. Cancel, Escape or closing the dialog leaves the configuration untouched.
        /// </summary>
        public static void Execute() {
            DiBackupOptions diBackupOptions = new DiBackupOptions();
            diBackupOptions.LoadValues();
            try {
                if ((UIUtils.ShowDialog(diBackupOptions) == DialogResult.OK)) {
                    diBackupOptions.StoreValues();
                }
            }
            finally {
                diBackupOptions.Dispose();
            }
        }
        private void LoadValues() {
            // Setting Text raises tbFolder_TextChanged, so OK starts out disabled when the stored
            // folder is blank.
            this.tbFolder.Text = BackupManager.BackupDir;
            // The stored count must lie within the control's range (minimum 1, maximum from
            // resources), or setting Value throws.
            this.nudMaxCount.Value = ((decimal)(BackupManager.BackupMaxCount));
            BackupMode backupMode = BackupManager.BackupMode;
            switch (backupMode) {
                case BackupMode.AfterRouteClosing:
                    this.rbAfterRouteClosing.Checked = true;
                    break;
                case BackupMode.AfterEveryReading:
                    this.rbAfterReading.Checked = true;
                    break;
                // Any mode other than the two named ones is shown as no automatic backup.
                default:
                    this.rbNoAutoBackup.Checked = true;
                    break;
            }
            BackupScope backupScope = BackupManager.BackupScope;
            // Any scope other than CurrentRouteOnly is shown as whole database.
            if ((backupScope == BackupScope.CurrentRouteOnly)) {
                this.rbBackupRoute.Checked = true;
            }
            else {
                this.rbBackupDatabase.Checked = true;
            }
        }
        private void StoreValues() {
            // The folder is trimmed and given a trailing backslash, so " \Backup " is stored as
            // "\Backup\", and "\Backup\" stays as it is.
            string text = this.tbFolder.Text.Trim();
            if ((text.EndsWith("\\") == false)) {
                text = (text + "\\");
            }
            BackupMode backupMode;
            // The checks run in order, and if neither event button is checked the mode falls back
            // to NoAutoBackup.
            if (this.rbAfterRouteClosing.Checked) {
                backupMode = BackupMode.AfterRouteClosing;
            }
            else {
                if (this.rbAfterReading.Checked) {
                    backupMode = BackupMode.AfterEveryReading;
                }
                else {
                    backupMode = BackupMode.NoAutoBackup;
                }
            }
            BackupScope backupScope;
            if (this.rbBackupRoute.Checked) {
                backupScope = BackupScope.CurrentRouteOnly;
            }
            else {
                backupScope = BackupScope.WholeDatabase;
            }
            // The four settings are written as plain ints, the enums cast, under a null section,
            // then saved in a single Save call.
            ConfigurationFileXml rdtConfig = DataManager.Instance.RdtConfig;
            rdtConfig.SetValue(null, BackupManager.rdtBackupDir, text);
            rdtConfig.SetValue(null, BackupManager.rdtBackupMaxCount, ((int)(this.nudMaxCount.Value)));
            rdtConfig.SetValue(null, BackupManager.rdtBackupMode, ((int)(backupMode)));
            rdtConfig.SetValue(null, BackupManager.rdtBackupScope, ((int)(backupScope)));
            rdtConfig.Save();
        }
        private void DiBackupOptions_Load(object sender, EventArgs e) {
            // Centres the dialog relative to Owner when it first loads.
            UIUtils.CenterParent(this, this.Owner);
        }
        private void buSelectFolder_Click(object sender, EventArgs e) {
            string text = DiSelectFolder.Execute(this.tbFolder.Text);
            // An empty result from the folder picker leaves the current folder unchanged.
            if ((text != "")) {
                this.tbFolder.Text = text;
            }
        }
        private void tbFolder_TextChanged(object sender, EventArgs e) {
            // Blank or whitespace-only text disables OK, which matches the Trim in StoreValues.
            this.buOK.Enabled = (this.tbFolder.Text.Trim() != "");
        }
        private void DiBackupOptions_KeyPress(object sender, KeyPressEventArgs e) {
            // KeyPreview lets the form see keys before the focused control does. Enter accepts
            // only while OK is enabled, and 27 (Escape) cancels. Setting DialogResult closes the
            // modal dialog.
            if ((e.KeyChar == '\r')) {
                if (this.buOK.Enabled) {
                    this.DialogResult = DialogResult.OK;
                }
            }
            else {
                if ((((int)(e.KeyChar)) == 27)) {
                    this.DialogResult = DialogResult.Cancel;
                }
            }
        }
        /// <summary>
        /// Each group's frame is an open polyline. It starts just right of the left edge, runs
        /// down, across, up, and back left to where the caption ends, which leaves a gap in the top
        /// edge for the text. If ScaleSize returns its input, the top edge lies 8 above the group's
        /// top. The gap runs from x=7 to x=17 plus the caption width, and the caption is drawn at
        /// x=14, 17 above the group's top.
        /// </summary>
        private void DiBackupOptions_Paint(object sender, PaintEventArgs e) {
            Color color = Color.Black;
            int aNumberOfPixel = 1;
            Pen pen = new Pen(color, ((float)(UIUtils.ScaleSize(aNumberOfPixel, this.CurrentAutoScaleDimensions.Width))));
            System.Drawing.Brush brush = new SolidBrush(SystemColors.WindowText);
            SizeF sizeF = e.Graphics.MeasureString(rsBackupType, this.Font);
            int num = UIUtils.ScaleSize(2, this.CurrentAutoScaleDimensions.Width);
            int num2 = UIUtils.ScaleSize(4, this.CurrentAutoScaleDimensions.Width);
            int num3 = UIUtils.ScaleSize(5, this.CurrentAutoScaleDimensions.Width);
            int aNumberOfPixel2 = 7;
            SizeF currentAutoScaleDimensions = this.CurrentAutoScaleDimensions;
            int num4 = UIUtils.ScaleSize(aNumberOfPixel2, currentAutoScaleDimensions.Width);
            int aNumberOfPixel3 = 8;
            SizeF sizeF2 = this.CurrentAutoScaleDimensions;
            int num5 = UIUtils.ScaleSize(aNumberOfPixel3, sizeF2.Height);
            int aNumberOfPixel4 = 14;
            SizeF sizeF3 = this.CurrentAutoScaleDimensions;
            int num6 = UIUtils.ScaleSize(aNumberOfPixel4, sizeF3.Width);
            int aNumberOfPixel5 = 17;
            SizeF sizeF4 = this.CurrentAutoScaleDimensions;
            int num7 = UIUtils.ScaleSize(aNumberOfPixel5, sizeF4.Height);
            Point[] aPoints = new Point[] {
                    new Point(num4, (this.rbNoAutoBackup.Top - num5)),
                    new Point(num2, (this.rbNoAutoBackup.Top - num5)),
                    new Point(num2, (this.rbAfterReading.Bottom + num)),
                    new Point((base.ClientSize.Width - num3), (this.rbAfterReading.Bottom + num)),
                    new Point((base.ClientSize.Width - num3), (this.rbNoAutoBackup.Top - num5)),
                    new Point((num7 + ((int)(sizeF.Width))), (this.rbNoAutoBackup.Top - num5))};
            Point[] array = aPoints;
            e.Graphics.DrawLines(pen, array);
            // The caption's y is set higher than the frame line, so the text sits across the gap
            // in the top edge.
            e.Graphics.DrawString(rsBackupType, this.Font, brush, ((float)(num6)), ((float)((this.rbNoAutoBackup.Top - num7))));
            sizeF = e.Graphics.MeasureString(rsBackupScope, this.Font);
            Point[] points = new Point[] {
                    new Point(num4, (this.pnBackupScope.Top - num5)),
                    new Point(num2, (this.pnBackupScope.Top - num5)),
                    new Point(num2, (this.pnBackupScope.Bottom + num)),
                    new Point((base.ClientSize.Width - num3), (this.pnBackupScope.Bottom + num)),
                    new Point((base.ClientSize.Width - num3), (this.pnBackupScope.Top - num5)),
                    new Point((num7 + ((int)(sizeF.Width))), (this.pnBackupScope.Top - num5))};
            array = points;
            // When no automatic backup is chosen, the scope frame and its caption are drawn in
            // GrayText to match the disabled scope buttons. The black pen and brush are disposed
            // before being replaced.
            if (this.rbNoAutoBackup.Checked) {
                pen.Dispose();
                brush.Dispose();
                pen = new Pen(SystemColors.GrayText, ((float)(UIUtils.ScaleSize(1, this.CurrentAutoScaleDimensions.Width))));
                brush = new SolidBrush(SystemColors.GrayText);
            }
            e.Graphics.DrawLines(pen, array);
            e.Graphics.DrawString(rsBackupScope, this.Font, brush, ((float)(num6)), ((float)((this.pnBackupScope.Top - num7))));
            // Disposes whichever pen and brush are current, black or grey.
            pen.Dispose();
            brush.Dispose();
        }
        private void rbNoAutoBackup_CheckedChanged(object sender, EventArgs e) {
            // Scope matters only when some automatic backup is selected. Invalidate makes Paint
            // redraw the scope frame in its new colour.
            bool flag = (this.rbNoAutoBackup.Checked == false);
            this.rbBackupRoute.Enabled = flag;
            this.rbBackupDatabase.Enabled = flag;
            this.Invalidate();
        }
        protected override void Dispose(bool disposing) {
            if ((disposing && (this.components != null))) {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Layout and texts come from resources through ComponentResourceManagerEx. The count
        /// control gets a minimum and start value of 1, the OK and Cancel buttons close the dialog
        /// through their DialogResult, and KeyPreview turns on the KeyPress handler.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new SelmeVia.ComponentResourceManagerEx(typeof(DiBackupOptions));
            this.buSelectFolder = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.tbFolder = new System.Windows.Forms.TextBox();
            this.buCancel = new System.Windows.Forms.Button();
            this.buOK = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.nudMaxCount = new System.Windows.Forms.NumericUpDown();
            this.rbNoAutoBackup = new System.Windows.Forms.RadioButton();
            this.rbAfterRouteClosing = new System.Windows.Forms.RadioButton();
            this.rbAfterReading = new System.Windows.Forms.RadioButton();
            this.pnBackupScope = new System.Windows.Forms.Panel();
            this.rbBackupDatabase = new System.Windows.Forms.RadioButton();
            this.rbBackupRoute = new System.Windows.Forms.RadioButton();
            this.pnBackupScope.SuspendLayout();
            this.SuspendLayout();
            // 
            // buSelectFolder
            // 
            resources.ApplyResources(this.buSelectFolder, "buSelectFolder");
            this.buSelectFolder.Name = "buSelectFolder";
            this.buSelectFolder.Click += new System.EventHandler(this.buSelectFolder_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // tbFolder
            // 
            resources.ApplyResources(this.tbFolder, "tbFolder");
            this.tbFolder.Name = "tbFolder";
            this.tbFolder.TextChanged += new System.EventHandler(this.tbFolder_TextChanged);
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
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // nudMaxCount
            // 
            resources.ApplyResources(this.nudMaxCount, "nudMaxCount");
            this.nudMaxCount.Minimum = new decimal(new int[] {
                        1,
                        0,
                        0,
                        0});
            this.nudMaxCount.Name = "nudMaxCount";
            this.nudMaxCount.Value = new decimal(new int[] {
                        1,
                        0,
                        0,
                        0});
            // 
            // rbNoAutoBackup
            // 
            resources.ApplyResources(this.rbNoAutoBackup, "rbNoAutoBackup");
            this.rbNoAutoBackup.Name = "rbNoAutoBackup";
            this.rbNoAutoBackup.CheckedChanged += new System.EventHandler(this.rbNoAutoBackup_CheckedChanged);
            // 
            // rbAfterRouteClosing
            // 
            resources.ApplyResources(this.rbAfterRouteClosing, "rbAfterRouteClosing");
            this.rbAfterRouteClosing.Name = "rbAfterRouteClosing";
            // 
            // rbAfterReading
            // 
            resources.ApplyResources(this.rbAfterReading, "rbAfterReading");
            this.rbAfterReading.Name = "rbAfterReading";
            // 
            // pnBackupScope
            // 
            this.pnBackupScope.Controls.Add(this.rbBackupDatabase);
            this.pnBackupScope.Controls.Add(this.rbBackupRoute);
            resources.ApplyResources(this.pnBackupScope, "pnBackupScope");
            this.pnBackupScope.Name = "pnBackupScope";
            // 
            // rbBackupDatabase
            // 
            resources.ApplyResources(this.rbBackupDatabase, "rbBackupDatabase");
            this.rbBackupDatabase.Name = "rbBackupDatabase";
            // 
            // rbBackupRoute
            // 
            resources.ApplyResources(this.rbBackupRoute, "rbBackupRoute");
            this.rbBackupRoute.Name = "rbBackupRoute";
            // 
            // DiBackupOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.pnBackupScope);
            this.Controls.Add(this.rbAfterReading);
            this.Controls.Add(this.rbAfterRouteClosing);
            this.Controls.Add(this.rbNoAutoBackup);
            this.Controls.Add(this.nudMaxCount);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.buCancel);
            this.Controls.Add(this.buOK);
            this.Controls.Add(this.buSelectFolder);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbFolder);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DiBackupOptions";
            this.Load += new System.EventHandler(this.DiBackupOptions_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.DiBackupOptions_Paint);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DiBackupOptions_KeyPress);
            this.pnBackupScope.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
