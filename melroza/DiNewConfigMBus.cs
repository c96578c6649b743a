/*
 * Dialog that defines a new wired M-Bus meter from a meter type, a primary address, a baud rate
 * and a meter ID. Execute shows it modally. When the dialog is closing with OK, the Closing
 * handler runs validate and cancels the close on any failure, so getValues only ever sees checked
 * input. getValues returns the type code, the ID and a configuration string built by
 * ReadingResultMBus.GetConfigStr. The Load handler sets the defaults: the first baud rate and
 * address 254.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;


namespace melroza
{
    public class DiNewConfigMBus : Form
    {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.ComboBox cbType;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button buCancel;
		private System.Windows.Forms.Button buOK;
		private System.Windows.Forms.NumericUpDown nudAddress;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.ComboBox cbBaud;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox tbMeterID;
		private System.Windows.Forms.Label label4;

        // Data

        private ArrayList meterTypes;

        #region Clean up

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>

        protected override void Dispose( bool disposing )
        {
            if ( disposing )
            {
                if ( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #endregion
        #region Exceptions

        private static string rsNoType
        {
            get { return Resources.DiNewConfigMBus_MeterTypeIsNotSelected; }
        }

        private static string rsInvalidAddress
        {
            get { return Resources.DiNewConfigMBus_InvalidAddress; }
        }

        private static string rsNoBaud
        {
            get { return Resources.DiNewConfigMBus_BaudrateIsNotSelected; }
        }

        private static string rsNoMeterID
        {
            get { return Resources.DiNewConfigMBus_NoMeterID; }
        }

        #endregion
        #region Construction

        public DiNewConfigMBus()
        {
            InitializeComponent();
            if ( SelmeVia.MobileDevicePlatform.Type == SelmeVia.MobileDevicePlatformType.PocketPC )
                Menu = new System.Windows.Forms.MainMenu();

            meterTypes = new ArrayList();
            // Each entry is later unboxed as short, both here for the name and in getValues.
            SelmeVia.MeterType.GetList(1, meterTypes);

            for ( int i = 0; i < meterTypes.Count; i++ )
                cbType.Items.Add( SelmeVia.MeterType.GetName( (short)meterTypes[i] ) );

            // Hooking Closing makes validation cover both the OK button and the Enter key, since
            // both only set DialogResult.
            this.Closing += new CancelEventHandler( DiNewConfigMBus_Closing );
            
            // DropDownList limits the combos to their listed items, so cbBaud.Text always holds a
            // listed rate for int.Parse.
            cbType.DropDownStyle = ComboBoxStyle.DropDownList;
            cbBaud.DropDownStyle = ComboBoxStyle.DropDownList;
        }

        #endregion
        #region New Config M-Bus dialog

        /// <summary>
        /// On cancel the outputs stay "" and 0 and the result is false.
        /// </summary>
        public static bool Execute(out string configstr, out short type, out string mtrid)
        {
            configstr = "";
            type = 0;
            mtrid = "";

            DiNewConfigMBus dlg = new DiNewConfigMBus();

            bool result = false;

            if ( SelmeVia.UIUtils.ShowDialog( dlg ) == DialogResult.OK )
            {
                dlg.getValues( out configstr, out type, out mtrid );
                result = true;
            }

            dlg.Dispose();
            return result;
        }

        private void getValues(out string configstr, out short type, out string mtrid)
        {
            // SelectedIndex is not -1 here because validate rejected that case.
            type = (short)meterTypes[ cbType.SelectedIndex ];
            mtrid = tbMeterID.Text;
            // The address cast to byte is exact since the control's range is 0 to 255.
            configstr = ReadingResultMBus.GetConfigStr( (byte) nudAddress.Value, int.Parse( cbBaud.Text ), type );
        }
 
        private bool validate()
        {
            if ( cbType.SelectedIndex == -1 )
            {
                SelmeVia.UIUtils.ErrorBox( this, rsNoType );
                cbType.Focus();
                return false;
            }

            // Addresses 251, 252 and 253 are rejected; every other value from 0 to 255, including
            // the default 254, passes.
            if ( nudAddress.Value == 251 || nudAddress.Value == 252 || nudAddress.Value == 253 )
            {
                SelmeVia.UIUtils.ErrorBox( this, rsInvalidAddress );
                nudAddress.Focus();
                return false;
            }

            if ( cbBaud.SelectedIndex == -1 )
            {
                SelmeVia.UIUtils.ErrorBox( this, rsNoBaud );
                cbBaud.Focus();
                return false;
            }

            // An ID made only of spaces is rejected, but getValues returns the text untrimmed.
            if ( tbMeterID.Text == null || tbMeterID.Text.Trim() == "" )
            {
                SelmeVia.UIUtils.ErrorBox( this, rsNoMeterID );
                tbMeterID.Focus();
                tbMeterID.SelectAll();
                return false;
            }
            
            return true;
        }

        #endregion
        #region Designer

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
		private void InitializeComponent()
		{
            SelmeVia.ComponentResourceManagerEx resources = new SelmeVia.ComponentResourceManagerEx(typeof(DiNewConfigMBus));
            this.cbType = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.buCancel = new System.Windows.Forms.Button();
            this.buOK = new System.Windows.Forms.Button();
            this.nudAddress = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.cbBaud = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbMeterID = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cbType
            // 
            resources.ApplyResources(this.cbType, "cbType");
            this.cbType.Name = "cbType";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // buCancel
            // 
            resources.ApplyResources(this.buCancel, "buCancel");
            this.buCancel.Name = "buCancel";
            this.buCancel.Click += new System.EventHandler(this.buCancel_Click);
            // 
            // buOK
            // 
            resources.ApplyResources(this.buOK, "buOK");
            this.buOK.Name = "buOK";
            this.buOK.Click += new System.EventHandler(this.buOK_Click);
            // 
            // nudAddress
            // 
            resources.ApplyResources(this.nudAddress, "nudAddress");
            this.nudAddress.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nudAddress.Name = "nudAddress";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cbBaud
            // 
            this.cbBaud.Items.Add(resources.GetString("cbBaud.Items"));
            this.cbBaud.Items.Add(resources.GetString("cbBaud.Items1"));
            resources.ApplyResources(this.cbBaud, "cbBaud");
            this.cbBaud.Name = "cbBaud";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // tbMeterID
            // 
            resources.ApplyResources(this.tbMeterID, "tbMeterID");
            this.tbMeterID.Name = "tbMeterID";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // DiNewConfigMBus
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.label4);
            this.Controls.Add(this.tbMeterID);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cbBaud);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.nudAddress);
            this.Controls.Add(this.buCancel);
            this.Controls.Add(this.buOK);
            this.Controls.Add(this.cbType);
            this.Controls.Add(this.label2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DiNewConfigMBus";
            this.Load += new System.EventHandler(this.DiNewConfigMBus_Load);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DiNewConfigMBus_KeyPress);
            this.ResumeLayout(false);
        }
        #endregion
        #region Event handlers

        private void buOK_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
		}

		private void buCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
		}

        private void DiNewConfigMBus_Closing(object sender, CancelEventArgs e)
        {
            // Only OK is validated; Cancel closes without checks. A failed check keeps the dialog
            // open with focus on the bad field.
            if ( DialogResult == DialogResult.OK )
                e.Cancel = !validate();
        }

        private void DiNewConfigMBus_KeyPress(object sender, KeyPressEventArgs e)
        {
            if ( (int)e.KeyChar == 27 ) // 27 = esc, 13 = enter
            {
                e.Handled = true;
                buCancel_Click( sender, e );
            }
            else if ( (int)e.KeyChar == 13 )
            {
                e.Handled = true;
                buOK_Click( sender, e );
            }
        }

        /// <summary>
        /// Defaults are set at Load, after the constructor has filled the combos.
        /// </summary>
        private void DiNewConfigMBus_Load(object sender, EventArgs e)
        {
            SelmeVia.UIUtils.CenterParent( this, Owner );
            cbBaud.SelectedIndex = 0;
            nudAddress.Value = 254;
        }

        #endregion
    }
}
