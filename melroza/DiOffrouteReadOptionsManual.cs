/*
 * Lets the user pick or type the route name used for manual off-route readings and saves it to the
 * RDT configuration. Execute builds the form, and the constructor fills the drop-down with the
 * known route names. Then loadValues puts the stored name into the box and the dialog is shown
 * modally. Only on OK does storeValues write the trimmed name back and save the configuration.
 * Enter and Escape act like the OK and Cancel buttons through the form-level key handler.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using SelmeVia;

namespace melroza
{
	public class DiOffrouteReadOptionsManual : System.Windows.Forms.Form
	{
		#region Windows Form Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
        private ComboBox cbRouteName;
        private Label laRouteName;
        private Button buCancel;
        private Button buOK;
        /// <summary>
        /// Taken from the shared DataManager instance when the form is created; loadValues and
        /// storeValues both use the same section of it.
        /// </summary>
        private SelmeVia.ConfigurationFileXml rdtConfig = DataManager.Instance.RdtConfig;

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


        private void InitializeComponent()
        {
            SelmeVia.ComponentResourceManagerEx resources = new SelmeVia.ComponentResourceManagerEx(typeof(DiOffrouteReadOptionsManual));
            this.cbRouteName = new System.Windows.Forms.ComboBox();
            this.laRouteName = new System.Windows.Forms.Label();
            this.buCancel = new System.Windows.Forms.Button();
            this.buOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // cbRouteName
            // 
            resources.ApplyResources(this.cbRouteName, "cbRouteName");
            this.cbRouteName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this.cbRouteName.Name = "cbRouteName";
            // 
            // laRouteName
            // 
            resources.ApplyResources(this.laRouteName, "laRouteName");
            this.laRouteName.Name = "laRouteName";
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
            // DiOffrouteReadOptionsManual
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.buCancel);
            this.Controls.Add(this.buOK);
            this.Controls.Add(this.cbRouteName);
            this.Controls.Add(this.laRouteName);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DiOffrouteReadOptionsManual";
            this.Load += new System.EventHandler(this.DiOffrouteReadOptionsManual_Load);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DiOffrouteReadOptionsManual_KeyPress);
            this.ResumeLayout(false);

        }
		#endregion

        public DiOffrouteReadOptionsManual()
        {
            InitializeComponent();

            ArrayList routeNames = new ArrayList();
            DataManager.Instance.GetRouteNames(routeNames, 0);
            // Each name is copied into the drop-down one at a time; an empty result leaves the
            // list empty, but the DropDown style still lets the user type a name.
            foreach (string routeName in routeNames)
                this.cbRouteName.Items.Add(routeName);
            if (routeNames.Count > 0)
                DataManager.Instance.GetPointNames(((string)routeNames[0]), routeNames);

            if (MobileDevicePlatform.Type == MobileDevicePlatformType.PocketPC)
                Menu = new MainMenu();    
        }
        
        /// <summary>
        /// Returns true only when the user confirmed with OK and the value was saved; on Cancel or
        /// Escape nothing is written, and the form is disposed in both cases.
        /// </summary>
        public static bool Execute()
        {
            DiOffrouteReadOptionsManual form = new DiOffrouteReadOptionsManual();

            form.loadValues();

            bool result = false;
            if (UIUtils.ShowDialog(form) == DialogResult.OK)
            {
                form.storeValues();
                result = true;
            }

            form.Dispose();

            return result;
        }

        private void loadValues()
        {
            // Reads the section formed by joining rdtOffRoute and rdtManual with a backslash, and
            // falls back to ReadingManager.rsDefaultRoute when no name is stored there.
            this.cbRouteName.Text = (string)this.rdtConfig.GetValue(	  DataManager.rdtOffRoute + @"\" + 
																		  DataManager.rdtManual, 
																		  DataManager.rdtRouteName, 
																		  typeof(string), 
																		  ReadingManager.rsDefaultRoute);
        }

        private void storeValues()
        {
            // Spaces are trimmed before the length limit is applied, so a 70-character name is cut
            // to its first 64 characters.
            string routeName = this.cbRouteName.Text.Trim();
            if (routeName.Length > 64)
                routeName = routeName.Substring(0, 64);
            
            this.rdtConfig.SetValue(	DataManager.rdtOffRoute + @"\" + DataManager.rdtManual, 
													DataManager.rdtRouteName, routeName);
            // Saves the configuration straight after the single changed value.
            this.rdtConfig.Save();
        }

        private void buOK_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        private void buCancel_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void DiOffrouteReadOptionsManual_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // KeyPreview is on, so this handler sees keys before the focused control; Escape is
            // handled first and returns, so it never also triggers OK.
            if (e.KeyChar == (char)Keys.Escape)
            {
                e.Handled = true;
                buCancel_Click(sender, e);
                return;
            }
            
            if (e.KeyChar == (char)Keys.Enter)
            {
                e.Handled = true;
                buOK_Click(sender, e);
            }
        }

        private void DiOffrouteReadOptionsManual_Load(object sender, System.EventArgs e)
        {
            UIUtils.CenterParent(this, Owner);
        }
	}
}
