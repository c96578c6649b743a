/*
 * Lets the user change three stored passwords, each entered twice, and writes only the changed
 * ones back to the shared configuration. Execute builds the dialog, calls loadValues to read the
 * stored passwords, and shows it modally. Each password box's TextChanged handler compares its
 * text with the stored value, and OK is enabled only while at least one differs. buOK_Click checks
 * each changed password against its confirmation box before anything is saved. The Paint handler
 * draws a captioned frame around each password/confirm pair.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace melroza
{
    public partial class DiLogonOptions : Form
    {
        /// <summary>
        /// Taken from the DataManager singleton when the form is built, so reads in loadValues and
        /// writes in buOK_Click go to the same configuration object.
        /// </summary>
        SelmeVia.ConfigurationFileXml rdtConfig = DataManager.Instance.RdtConfig;
        /// <summary>
        /// Stored passwords as read by loadValues; the TextChanged handlers compare the boxes
        /// against these to decide whether a value changed.
        /// </summary>
        private string _PasswordTechnician;
        private string _PasswordInstaller;
        private string _PasswordExpert;
        /// <summary>
        /// One flag per password, set by the matching TextChanged handler; together they drive
        /// buOK.Enabled and decide which values buOK_Click checks and writes.
        /// </summary>
        private bool _PasswordChangedTechnician = false;
        private bool _PasswordChangedInstaller = false;
        private bool _PasswordChangedExpert = false;

        /// <summary>
        /// Caption drawn by DiLogonOptions_Paint above the first pair of boxes; its measured width
        /// sets where the frame's top edge ends.
        /// </summary>
        static string rsReaderTechnician
        {
            get { return Resources.DiLogonOptions_Technician; }
        }
        static string rsInstaller
        {
            get { return Resources.DiLogonOptions_Installer; }
        }
        static string rsExpert
        {
            get { return Resources.DiLogonOptions_Expert; }
        }
        /// <summary>
        /// Error text shown by buOK_Click when the first password and its confirmation do not
        /// match.
        /// </summary>
        static string rsTechnicianPasswordDiffers
        {
            get { return Resources.DiLogonOptions_TechnicianPasswordDiffers; }
        }
        static string rsInstallerPasswordDiffers
        {
            get { return Resources.DiLogonOptions_InstallerPasswordDiffers; }
        }
        static string rsExpertPasswordDiffers
        {
            get { return Resources.DiLogonOptions_ExpertPasswordDiffers; }
        }
        
        #region construction / destruction

        /// <summary>
        /// Constructor
        /// </summary>
        public DiLogonOptions()
        {
            InitializeComponent();
            if (SelmeVia.MobileDevicePlatform.Type == SelmeVia.MobileDevicePlatformType.PocketPC)
            {
                // Only on the PocketPC platform is an empty main menu attached; on other platforms
                // the form has none.
                this.Menu = new System.Windows.Forms.MainMenu();
            }
        }
        public static void Execute()
        {
            using (DiLogonOptions diLogonOptions = new DiLogonOptions())
            {
                // Must run before the dialog is shown, so the stored values are in place before
                // any TextChanged handler compares against them.
                diLogonOptions.loadValues();
                // The using block disposes the form once the modal call returns, whether it was
                // closed with OK or Cancel.
                SelmeVia.UIUtils.ShowDialog(diLogonOptions);
            }
        }
        #endregion construction / destruction

        private void DiLogonOptions_Load(object sender, EventArgs e)
        {
            SelmeVia.UIUtils.CenterParent(this, this.Owner);
        }

        private void loadValues()
        {
            // A missing key yields the empty string, so an empty box then counts as unchanged.
            _PasswordTechnician = (string)rdtConfig.GetValue(null, DataManager.rdtPasswordTechnician, typeof(string), "");
            _PasswordInstaller = (string)rdtConfig.GetValue(null, DataManager.rdtPasswordInstaller, typeof(string), "");
            _PasswordExpert = (string)rdtConfig.GetValue(null, DataManager.rdtPasswordExpert, typeof(string), "");
        }

        private void DiLogonOptions_Paint(object sender, PaintEventArgs e)
        {
            // The pen and brush are disposed at the end of the handler.
            Pen blackPen = new Pen(Color.Black);
            Brush textBrush = new SolidBrush(SystemColors.WindowText);
            SizeF size = e.Graphics.MeasureString(rsReaderTechnician, this.Font);

            const int iBorderTipWidth=4;
            // Each offset is given in design units and scaled by the current auto-scale
            // dimensions, so the frames keep their place relative to the text boxes at other DPI
            // settings.
            int iBorderTipWidthPx = SelmeVia.UIUtils.ScaleSize(iBorderTipWidth, this.CurrentAutoScaleDimensions.Width);
            const int iBorderRightShiftWidth = 5;
            int iBorderRightShiftWidthPx = SelmeVia.UIUtils.ScaleSize(iBorderRightShiftWidth, this.CurrentAutoScaleDimensions.Width);
            const int iBorderVerticalShiftHeight = 6;
            int iBorderVerticalShiftHeightPx = SelmeVia.UIUtils.ScaleSize(iBorderVerticalShiftHeight, this.CurrentAutoScaleDimensions.Height);
            const int iBorderHorizontalSmallShiftWidth = 7;
            int iBorderHorizontalSmallShiftWidthPx = SelmeVia.UIUtils.ScaleSize(iBorderHorizontalSmallShiftWidth, this.CurrentAutoScaleDimensions.Width);
            const int iBorderVerticalSmallShiftHeight = 8;
            int iBorderVerticalSmallShiftHeightPx = SelmeVia.UIUtils.ScaleSize(iBorderVerticalSmallShiftHeight, this.CurrentAutoScaleDimensions.Height);
            const int iBorderRightLabelShiftWidth = 14;
            int iBorderRightLabelShiftWidthPx = SelmeVia.UIUtils.ScaleSize(iBorderRightLabelShiftWidth, this.CurrentAutoScaleDimensions.Width);
            const int iBorderVerticalLabelShiftHeight = 17;
            int iBorderVerticalLabelShiftHeightPx = SelmeVia.UIUtils.ScaleSize(iBorderVerticalLabelShiftHeight, this.CurrentAutoScaleDimensions.Height);
            const int iBorderHorizontalLabelShiftWidth = 18;
            int iBorderHorizontalLabelShiftWidthPx = SelmeVia.UIUtils.ScaleSize(iBorderHorizontalLabelShiftWidth, this.CurrentAutoScaleDimensions.Width);

            // The six points make an open polyline: from just right of the left edge it runs left
            // to the tip, down below the confirm box, right, up, then back left along the top. It
            // stops at the label shift plus the caption width, leaving a gap in the top edge for
            // the caption. If ScaleSize keeps the values as given and the caption measures 60 px,
            // the top edge runs from x=7 and from x=78 on, and the caption is drawn at x=14.
            Point[] technicianPoints = new Point[]{
                new Point(iBorderHorizontalSmallShiftWidthPx, tbTechnicianPassword.Top - iBorderVerticalSmallShiftHeightPx),
                new Point(iBorderTipWidthPx, tbTechnicianPassword.Top - iBorderVerticalSmallShiftHeightPx),
                new Point(iBorderTipWidthPx, tbTechnicianConfirm.Bottom + iBorderVerticalShiftHeightPx),
                new Point(this.ClientSize.Width-iBorderRightShiftWidthPx, tbTechnicianConfirm.Bottom + iBorderVerticalShiftHeightPx),
                new Point(this.ClientSize.Width-iBorderRightShiftWidthPx, tbTechnicianPassword.Top - iBorderVerticalSmallShiftHeightPx),
                new Point(iBorderHorizontalLabelShiftWidthPx + (int)size.Width, tbTechnicianPassword.Top - iBorderVerticalSmallShiftHeightPx)
            };
            e.Graphics.DrawLines(blackPen, technicianPoints);
            // The caption sits above the frame's top line, which lies at the same box Top minus a
            // smaller offset, so the text straddles the gap left open in the line.
            e.Graphics.DrawString(rsReaderTechnician, this.Font, textBrush, iBorderRightLabelShiftWidthPx, tbTechnicianPassword.Top-iBorderVerticalLabelShiftHeightPx);

            size = e.Graphics.MeasureString(rsInstaller, this.Font);
            Point[] installerPoints = new Point[]{
                new Point(iBorderHorizontalSmallShiftWidthPx, tbInstallerPassword.Top - iBorderVerticalSmallShiftHeightPx),
                new Point(iBorderTipWidthPx, tbInstallerPassword.Top - iBorderVerticalSmallShiftHeightPx),
                new Point(iBorderTipWidthPx, tbInstallerConfirm.Bottom + iBorderVerticalShiftHeightPx),
                new Point(this.ClientSize.Width-iBorderRightShiftWidthPx, tbInstallerConfirm.Bottom + iBorderVerticalShiftHeightPx),
                new Point(this.ClientSize.Width-iBorderRightShiftWidthPx, tbInstallerPassword.Top - iBorderVerticalSmallShiftHeightPx),
                new Point(iBorderHorizontalLabelShiftWidthPx + (int)size.Width, tbInstallerPassword.Top - iBorderVerticalSmallShiftHeightPx)
            };
            e.Graphics.DrawLines(blackPen, installerPoints);
            e.Graphics.DrawString(rsInstaller, this.Font, textBrush, iBorderRightLabelShiftWidthPx, tbInstallerPassword.Top - iBorderVerticalLabelShiftHeightPx);

            size = e.Graphics.MeasureString(rsExpert, this.Font);
            Point[] expertPoints = new Point[]{
                new Point(iBorderHorizontalSmallShiftWidthPx, tbExpertPassword.Top - iBorderVerticalSmallShiftHeightPx),
				new Point(iBorderTipWidthPx, tbExpertPassword.Top - iBorderVerticalSmallShiftHeightPx),
				new Point(iBorderTipWidthPx, tbExpertConfirm.Bottom + iBorderVerticalShiftHeightPx),
				new Point(this.ClientSize.Width-iBorderRightShiftWidthPx, tbExpertConfirm.Bottom + iBorderVerticalShiftHeightPx),
				new Point(this.ClientSize.Width-iBorderRightShiftWidthPx, tbExpertPassword.Top - iBorderVerticalSmallShiftHeightPx),
				new Point(iBorderHorizontalLabelShiftWidthPx + (int)size.Width, tbExpertPassword.Top - iBorderVerticalSmallShiftHeightPx)
			};
            e.Graphics.DrawLines(blackPen, expertPoints);
            e.Graphics.DrawString(rsExpert, this.Font, textBrush, iBorderRightLabelShiftWidthPx, tbExpertPassword.Top - iBorderVerticalLabelShiftHeightPx);
            blackPen.Dispose();
            textBrush.Dispose();

		}

        private void tbTechnicianPassword_TextChanged(object sender, EventArgs e)
        {
            // Example: stored "abc", typing "abcd" sets the flag and enables OK; going back to
            // "abc" clears it, and OK is disabled again unless another flag is set.
            _PasswordChangedTechnician = tbTechnicianPassword.Text != _PasswordTechnician;
            // Only the three password boxes have this handler, so editing a confirm box alone
            // never enables OK.
            buOK.Enabled = _PasswordChangedTechnician || _PasswordChangedInstaller || _PasswordChangedExpert;
        }

        private void tbInstallerPassword_TextChanged(object sender, EventArgs e)
        {
            _PasswordChangedInstaller = tbInstallerPassword.Text != _PasswordInstaller;
            buOK.Enabled = _PasswordChangedTechnician || _PasswordChangedInstaller || _PasswordChangedExpert;
        }

        private void tbExpertPassword_TextChanged(object sender, EventArgs e)
        {
            _PasswordChangedExpert = tbExpertPassword.Text != _PasswordExpert;
            buOK.Enabled = _PasswordChangedTechnician || _PasswordChangedInstaller || _PasswordChangedExpert;
        }

        private void chbDisplayCharacters_CheckStateChanged(object sender, EventArgs e)
        {
            // A PasswordChar of '\0' shows plain text, and '*' masks it.
            if (chbDisplayCharacters.Checked)
            {// Display passwords
                // Text that is exactly "***" is swapped for the stored password. Setting Text
                // raises TextChanged, which then finds the box equal to the stored value.
                if (tbTechnicianPassword.Text == "***") tbTechnicianPassword.Text = _PasswordTechnician;
                tbTechnicianPassword.PasswordChar = '\0';
                if (tbTechnicianConfirm.Text == "***") tbTechnicianConfirm.Text = _PasswordTechnician;
                tbTechnicianConfirm.PasswordChar = '\0';
                if (tbInstallerPassword.Text == "***") tbInstallerPassword.Text = _PasswordInstaller;
                tbInstallerPassword.PasswordChar = '\0';
                if (tbInstallerConfirm.Text == "***") tbInstallerConfirm.Text = _PasswordInstaller;
                tbInstallerConfirm.PasswordChar = '\0';
                if (tbExpertPassword.Text == "***") tbExpertPassword.Text = _PasswordExpert;
                tbExpertPassword.PasswordChar = '\0';
                if (tbExpertConfirm.Text == "***") tbExpertConfirm.Text = _PasswordExpert;
                tbExpertConfirm.PasswordChar = '\0';
            }
            else
            {// Hide passwords
                tbTechnicianPassword.PasswordChar = '*';
                tbTechnicianConfirm.PasswordChar = '*';
                tbInstallerPassword.PasswordChar = '*';
                tbInstallerConfirm.PasswordChar = '*';
                tbExpertPassword.PasswordChar = '*';
                tbExpertConfirm.PasswordChar = '*';
            }
        }

        private void DiLogonOptions_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is set in the designer, so the form receives Enter and Escape before the
            // focused text box does. Enter acts only while OK is enabled.
            if (e.KeyCode == Keys.Enter && buOK.Enabled)
            {
                buOK_Click(null, null);
            }
            else if (e.KeyCode == Keys.Escape)
            {
                // Setting DialogResult closes the modal dialog with Cancel.
                this.DialogResult = DialogResult.Cancel;
            }
        }

        private void buOK_Click(object sender, EventArgs e)
        {
		    // All three checks run before any value is written, so a mismatch in any changed pair
		    // saves nothing. The first mismatch, in the order technician, installer, expert, shows
		    // its message and moves focus to that password box.
		    if(_PasswordChangedTechnician && tbTechnicianPassword.Text != tbTechnicianConfirm.Text) {
				SelmeVia.UIUtils.ErrorBox(rsTechnicianPasswordDiffers);
				tbTechnicianPassword.Focus();
				return;
			}
			if(_PasswordChangedInstaller && tbInstallerPassword.Text != tbInstallerConfirm.Text) {
				SelmeVia.UIUtils.ErrorBox(rsInstallerPasswordDiffers);
				tbInstallerPassword.Focus();
				return;
			}
			if(_PasswordChangedExpert && tbExpertPassword.Text != tbExpertConfirm.Text) {
				SelmeVia.UIUtils.ErrorBox(rsExpertPasswordDiffers);
				tbExpertPassword.Focus();
				return;
			}
			// Only the changed passwords are written, and rdtConfig.Save persists them in one
			// step.
			if(_PasswordChangedTechnician) {
				rdtConfig.SetValue(null, DataManager.rdtPasswordTechnician, tbTechnicianPassword.Text);
			}
			if(_PasswordChangedInstaller) {
				rdtConfig.SetValue(null, DataManager.rdtPasswordInstaller, tbInstallerPassword.Text);
			}
			if(_PasswordChangedExpert) {
				rdtConfig.SetValue(null, DataManager.rdtPasswordExpert, tbExpertPassword.Text);
			}
            rdtConfig.Save();
		    // buOK has no DialogResult of its own, so the dialog closes with OK only here, after a
		    // successful save.
		    DialogResult = DialogResult.OK;
		}
    }
}
