/*
 * Lets the user switch communication logging for off-route reading on or off; the setting is kept
 * in RdtConfig as a log depth. Execute copies the stored value into the checkbox and shows the
 * dialog modally. Only on OK does it write the value back, save the configuration file and have
 * ReadingManager reload the off-route configuration. The dialog is disposed after either button.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using AlphaType=System.Char;
using NumericType=System.Double;
using DateTimeType=System.DateTime;
using CurrencyType=System.Double;
using SelmeVia;

namespace melroza
{
	public class DiOffRouteOptions : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.CheckBox chbLogCommunication;
		private System.Windows.Forms.Button buCancel;
		private System.Windows.Forms.Button buOK;

		#region Initialization

		public DiOffRouteOptions()
		{
			InitializeComponent();
		}

		public static void Execute()
		{
			DiOffRouteOptions dlg = new DiOffRouteOptions();
			dlg.loadValues();
			if ( UIUtils.ShowDialog( dlg ) == DialogResult.OK )
			{
				dlg.storeValues();
				ReadingManager.LoadOffRouteConfig();
			}
			dlg.Dispose();
		}

		private void loadValues()
		{
			// Any stored depth above zero shows as checked. The last argument, 1, is passed as the
			// default, so logging starts checked when no value is stored.
			chbLogCommunication.Checked =
				(int)melroza.DataManager.Instance.RdtConfig.GetValue(
				melroza.DataManager.rdtOffRoute, melroza.DataManager.rdtCommLogDepth, typeof(int), 1 ) > 0;
		}

		private void storeValues()
		{
			ConfigurationFileXml cfgFile = melroza.DataManager.Instance.RdtConfig;
			// Writes only 1 or 0, so a stored depth of 5 becomes 1 after OK.
			cfgFile.SetValue(
				melroza.DataManager.rdtOffRoute,
				melroza.DataManager.rdtCommLogDepth, chbLogCommunication.Checked ? 1 : 0 );
			cfgFile.Save();
		}

		private void DiOffRouteOptions_Load( object sender, EventArgs e )
		{
			UIUtils.CenterParent( this, this.Owner );
		}
		#endregion Initialization

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new SelmeVia.ComponentResourceManagerEx(typeof(DiOffRouteOptions));
			this.chbLogCommunication = new System.Windows.Forms.CheckBox();
			this.buCancel = new System.Windows.Forms.Button();
			this.buOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// chbLogCommunication
			// 
			resources.ApplyResources(this.chbLogCommunication, "chbLogCommunication");
			this.chbLogCommunication.Name = "chbLogCommunication";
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
			// DiOffRouteOptions
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.buCancel);
			this.Controls.Add(this.buOK);
			this.Controls.Add(this.chbLogCommunication);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DiOffRouteOptions";
			this.Load += new System.EventHandler(this.DiOffRouteOptions_Load);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
