/*
 * Collects a meter's type, ID and optional address in a modal dialog and writes them into a Flag
 * reading result. The constructor lists the names of the meter types for Flag transmission, and
 * the Type property parses the chosen name back into the numeric type. Execute shows the dialog
 * and, only when it closes with OK, fills the result's type and address plus fixed record slots,
 * using manufacturer and counter looked up from the type. A close with OK is cancelled by the
 * Closing handler until validate finds a non-blank meter ID.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using SelmeVia;
using System.Collections;

namespace melroza
{
	public class DiNewConfigFlag : Form
	{
		private static string rsNoMeterID
		{
			get { return Resources.DiNewConfigMBus_NoMeterID; }
		}

		/// <summary>Required designer variable.</summary>
		private IContainer components = null;
        private ComboBox cbMeterType;
        private Label label3;
		private Button buCancel;
		private Button buOK;
		private Label label4;
		private TextBox tbMeterID;
        private TextBox tbAddress;
        private Label label1;

		public DiNewConfigFlag()
		{
			InitializeComponent();

			// Prevents typed text, so cbMeterType.Text is always one of the listed names that
			// MeterType.Parse receives.
			cbMeterType.DropDownStyle = ComboBoxStyle.DropDownList;

            ArrayList types = new ArrayList();
			MeterType.GetList(MeterType.Transmission.Flag, types);

			foreach (short type in types)
			{
				cbMeterType.Items.Add(MeterType.GetName(type));
			}

			cbMeterType.SelectedIndex = 0;

            if (MobileDevicePlatform.Type == MobileDevicePlatformType.PocketPC)
            {
                this.Menu = new MainMenu();
            }
		}

        public static bool Execute(ReadingResultFlag aReadingResult)
        {
            bool ret = false;
            DiNewConfigFlag dialog = new DiNewConfigFlag();

            if (UIUtils.ShowDialog(dialog) == DialogResult.OK)
            {
                // Type and Address are assigned before GetConfigStr is called for record slot 7.
                aReadingResult.Type = dialog.Type;
                aReadingResult.Address = dialog.Address;

                string manufacturer;
                short counter;

                MeterType.GetManufacturerAndCounter(aReadingResult.Type, out manufacturer, out counter);

                // Slots 2 and 3 receive the manufacturer and counter derived from the chosen type,
                // and slot 4 receives the meter ID exactly as typed, untrimmed.
                aReadingResult.Record[2] = manufacturer;
                aReadingResult.Record[3] = counter;
                aReadingResult.Record[7] = aReadingResult.GetConfigStr();

                aReadingResult.Record[4] = dialog.MeterID;

                ret = true;
            }

            dialog.Dispose();

            return ret;
        }

		private void DiNewConfigFlag_Load(object sender, System.EventArgs e)
		{
			UIUtils.CenterParent(this, Owner);
		}

		private void DiNewConfigFlag_Closing(object sender, CancelEventArgs e)
		{
			// Only an OK close is checked; Cancel and Escape close without validation. Setting
			// e.Cancel keeps the dialog open.
			if (DialogResult == DialogResult.OK)
			{
				e.Cancel = !validate();
			}
		}

		private bool validate()
		{
            // An ID made only of whitespace counts as missing. The field is then focused and its
            // text selected so the user can retype it.
            if (tbMeterID.Text == null || tbMeterID.Text.Trim() == "")
            {
                UIUtils.ErrorBox(this, rsNoMeterID);
                tbMeterID.Focus();
                tbMeterID.SelectAll();
                return false;
            }

            return true;
		}

		private short Type
		{
			get { return MeterType.Parse(cbMeterType.Text); }
		}

		private string MeterID
		{
			get { return tbMeterID.Text;	}
        }

        private string Address
        {
            // Empty text yields null, so no empty address string is stored. Whitespace-only text
            // is kept as typed.
            get
            {
                if (tbAddress.Text != "")
                {
                    return tbAddress.Text;
                }
                else
                {
                    return null;
                }
            }
        }

		private void DiNewConfigFlag_KeyPress(object sender, KeyPressEventArgs e)
		{
			// KeyPreview sends keys to the form first, and Handled stops them reaching the focused
			// control. Return sets OK, which still goes through the Closing validation.
			if (e.KeyChar == (Char) 27) //"Escape"
			{
				e.Handled = true;
				DialogResult = DialogResult.Cancel;
			}
			else if (e.KeyChar == (Char) 13) //"Return"
			{
				e.Handled = true;
				DialogResult = DialogResult.OK;
			}
		}

		/// <summary>Clean up any resources being used.</summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>Required method for Designer support - do not modify
		/// the contents of this method with the code editor.</summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources =
                new SelmeVia.ComponentResourceManagerEx(typeof(DiNewConfigFlag));
            this.cbMeterType = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.buCancel = new System.Windows.Forms.Button();
            this.buOK = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.tbMeterID = new System.Windows.Forms.TextBox();
            this.tbAddress = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cbMeterType
            // 
            resources.ApplyResources(this.cbMeterType, "cbMeterType");
            this.cbMeterType.Name = "cbMeterType";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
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
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // tbMeterID
            // 
            resources.ApplyResources(this.tbMeterID, "tbMeterID");
            this.tbMeterID.Name = "tbMeterID";
            // 
            // tbAddress
            // 
            resources.ApplyResources(this.tbAddress, "tbAddress");
            this.tbAddress.Name = "tbAddress";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // DiNewConfigFlag
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tbAddress);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.tbMeterID);
            this.Controls.Add(this.buCancel);
            this.Controls.Add(this.buOK);
            this.Controls.Add(this.cbMeterType);
            this.Controls.Add(this.label3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DiNewConfigFlag";
            this.Closing += new System.ComponentModel.CancelEventHandler(this.DiNewConfigFlag_Closing);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DiNewConfigFlag_KeyPress);
            this.Load += new System.EventHandler(this.DiNewConfigFlag_Load);
            this.ResumeLayout(false);

		}
		#endregion

    }
}
