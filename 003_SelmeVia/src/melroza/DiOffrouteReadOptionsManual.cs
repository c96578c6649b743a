/*
 * Modal dialog for choosing the route name under which manual off-route readings are stored. The
 * constructor fills the editable combo box with route names from DataManager. Execute loads the
 * saved name from the configuration into the box and shows the dialog. Only on OK does it write
 * the trimmed name back and save the configuration file.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using SelmeVia;

namespace melroza
{
	public class DiOffrouteReadOptionsManual : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Shared configuration object taken from the DataManager singleton when the form is
		/// created; storeValues writes to it and saves it.
		/// </summary>
		ConfigurationFileXml rdtConfig = DataManager.Instance.RdtConfig;

	
		#region windows generated code
		private System.Windows.Forms.ComboBox cbRouteName;
		private System.Windows.Forms.Label laRouteName;
        private System.Windows.Forms.Button buCancel;
		private System.Windows.Forms.Button buOK;
		#endregion
		
		// Constructor
		public DiOffrouteReadOptionsManual()
		{
			InitializeComponent();
			ArrayList names = new ArrayList();
			DataManager.Instance.GetRouteNames(names,0);
			foreach (string name in names)
			{
				cbRouteName.Items.Add(name);
			}
			if (names.Count > 0) DataManager.Instance.GetPointNames((string)names[0], names);
			if (MobileDevicePlatform.Type == MobileDevicePlatformType.PocketPC)
			{
				Menu = new MainMenu();
			}
		}

		// Static Execute - creates options dialog and stores changed options in config-file
		public static bool Execute()
		{
			DiOffrouteReadOptionsManual f = new DiOffrouteReadOptionsManual();
			f.loadValues();
			bool rslt = false;
			if (UIUtils.ShowDialog(f) == DialogResult.OK) 
			{
				f.storeValues();
				rslt = true;
			}
			// Disposed whatever the outcome; storeValues has already read the combo box text by
			// this point.
			f.Dispose();
			return rslt;
		}

		#region Store- and Load-Values

		// Load Values
		private void loadValues()
		{
			// Read from the route-name key under the off-route manual section; when nothing is
			// stored, the default route name is shown.
			cbRouteName.Text = (string)rdtConfig.GetValue(DataManager.rdtOffRoute+@"\"+DataManager.rdtManual,DataManager.rdtRouteName,typeof(string), ReadingManager.rsDefaultRoute);
		}

		// Store Values
		private void storeValues()
		{
			string routeName = cbRouteName.Text.Trim();
			// Names are capped at 64 characters after trimming, so a 70-character entry keeps its
			// first 64.
			if (routeName.Length > 64) routeName = routeName.Substring(0,64);
			rdtConfig.SetValue(DataManager.rdtOffRoute+@"\"+DataManager.rdtManual, DataManager.rdtRouteName, routeName);
			rdtConfig.Save();
		}
		private void buOK_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult on a modal form closes it and makes ShowDialog return this
			// value.
			DialogResult = DialogResult.OK;
		}
		private void buCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		private void DiOffrouteReadOptionsManual_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// KeyPreview is set in InitializeComponent, so the form sees Escape and Enter before
			// the focused control does. Marking them handled keeps the combo box from also acting
			// on them.
			if (e.KeyChar == (char)Keys.Escape)
			{
				e.Handled = true;
				this.buCancel_Click(sender, e);
			}
			else if (e.KeyChar == '\r')
			{
				e.Handled = true;
				this.buOK_Click(sender, e);
			}
		}

		private void DiOffrouteReadOptionsManual_Load(object sender, System.EventArgs e)
		{
			UIUtils.CenterParent(this, Owner);
		}
		#endregion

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
			System.ComponentModel.ComponentResourceManager resources = new SelmeVia.ComponentResourceManagerEx(typeof(DiOffrouteReadOptionsManual));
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
	}
}
