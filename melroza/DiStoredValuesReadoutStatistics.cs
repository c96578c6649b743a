/*
 * Shows a caption and a prepared statistics text in a read-only box, closed with a single OK
 * button. Execute builds the dialog, fills both texts, makes the current form its owner and shows
 * it modally. The Load handler then centres the dialog over that owner.
 */
using System;
using System.Windows.Forms;
using AlphaType=System.Char;
using NumericType=System.Double;
using DateTimeType=System.DateTime;
using CurrencyType=System.Double;
using SelmeVia;

namespace melroza
{
	public class DiStoredValuesReadoutStatistics : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button buOK;
		private System.Windows.Forms.TextBox tbStatistics;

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
			System.ComponentModel.ComponentResourceManager resources = new SelmeVia.ComponentResourceManagerEx(typeof(DiStoredValuesReadoutStatistics));
			this.buOK = new System.Windows.Forms.Button();
			this.tbStatistics = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// buOK
			// 
			resources.ApplyResources(this.buOK, "buOK");
			this.buOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buOK.Name = "buOK";
			// 
			// tbStatistics
			// 
			resources.ApplyResources(this.tbStatistics, "tbStatistics");
			this.tbStatistics.Name = "tbStatistics";
			this.tbStatistics.ReadOnly = true;
			// 
			// DiStoredValuesReadoutStatistics
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.tbStatistics);
			this.Controls.Add(this.buOK);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DiStoredValuesReadoutStatistics";
			this.Load += new System.EventHandler(this.DiStoredValuesReadoutStatistics_Load);
			this.ResumeLayout(false);
		}
		#endregion

		public static void Execute( string aCaption, string aStatistics )
		{
			DiStoredValuesReadoutStatistics dlg = new DiStoredValuesReadoutStatistics();
			dlg.Text = aCaption;
			dlg.tbStatistics.Text = aStatistics;
			// Must be set before ShowDialog, because the Load handler centres the dialog on this
			// owner.
			dlg.Owner = UIUtils.CurrentForm;
			dlg.ShowDialog();
			dlg.Dispose();
		}

		public DiStoredValuesReadoutStatistics()
		{
			InitializeComponent();
		}

		private void DiStoredValuesReadoutStatistics_Load( object sender, System.EventArgs e )
		{
			UIUtils.CenterParent( this, this.Owner );
		}
	}
}
