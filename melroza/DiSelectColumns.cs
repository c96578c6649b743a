/*
 * Shows one check box per available data column and lets the user choose which columns are
 * visible. Execute hands the column set to the form, and fillColumns builds the boxes in column
 * order. setVisibleColumns ticks the columns already listed. Only after OK does getVisibleColumns
 * rewrite the caller's list in place; on Cancel the list is left as it was. The boxes array and
 * the columns collection share the same index, so box i always stands for key i.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Specialized;
using SelmeVia;

namespace melroza
{
	public class DiSelectColumns : System.Windows.Forms.Form
	{
		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		private IContainer components;
		private System.Windows.Forms.Panel paScroll;
		private System.Windows.Forms.Button buOK;
		private System.Windows.Forms.Button buCancel;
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
            SelmeVia.ComponentResourceManagerEx resources = new SelmeVia.ComponentResourceManagerEx(typeof(DiSelectColumns));
            this.paScroll = new System.Windows.Forms.Panel();
            this.buOK = new System.Windows.Forms.Button();
            this.buCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // paScroll
            // 
            resources.ApplyResources(this.paScroll, "paScroll");
            this.paScroll.BackColor = System.Drawing.SystemColors.Window;
            this.paScroll.Name = "paScroll";
            // 
            // buOK
            // 
            resources.ApplyResources(this.buOK, "buOK");
            this.buOK.Name = "buOK";
            this.buOK.Click += new System.EventHandler(this.buOK_Click);
            // 
            // buCancel
            // 
            resources.ApplyResources(this.buCancel, "buCancel");
            this.buCancel.Name = "buCancel";
            this.buCancel.Click += new System.EventHandler(this.buCancel_Click);
            // 
            // DiSelectColumns
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.buOK);
            this.Controls.Add(this.buCancel);
            this.Controls.Add(this.paScroll);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DiSelectColumns";
            this.Load += new System.EventHandler(this.DiSelectColumns_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.DiSelectColumns_Paint);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DiSelectColumns_KeyPress);
            this.ResumeLayout(false);

        }
		#endregion

		public DiSelectColumns()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		private NameValueCollection columns; // keys are field names, values captions
		/// <summary>
		/// Created by fillColumns with one entry per column; it must exist before setVisibleColumns
		/// or getVisibleColumns run.
		/// </summary>
		private CheckBox [] boxes;

		public static bool Execute(NameValueCollection columns, ArrayList visibleColumns)
		{
			DiSelectColumns form = new DiSelectColumns();
			form.columns = columns;
			// The order matters: columns must be assigned before fillColumns sizes the boxes array
			// from it, and fillColumns must run before setVisibleColumns uses the boxes.
			form.fillColumns();
			form.setVisibleColumns(visibleColumns);

			bool result = false;
			if (UIUtils.ShowDialog(form) == DialogResult.OK)
			{
				form.getVisibleColumns(visibleColumns);
				result = true;
			}

			form.Dispose();

			return result;
		}

		private void fillColumns()
		{
			boxes = new CheckBox [columns.Count];

			// Running y position inside the scroll panel; each box starts where the previous one
			// ended, so with a height of 17 the boxes sit at 2, 19, 36 and so on.
			int top = 2;

			for (int i = 0; i < columns.Count; i++)
			{
				boxes[i] = new CheckBox();
                boxes[i].Parent = paScroll;
				boxes[i].Top = top;
				boxes[i].Left = 5;
				if (MobileDevicePlatform.Type == MobileDevicePlatformType.PocketPC)
					boxes[i].Width = paScroll.Width - UIUtils.ScaleSize(20, this.AutoScaleDimensions.Width);
				else
     				boxes[i].Width = paScroll.Width - 24;
				// Scales a 17-pixel height by AutoScaleDimensions.Height/96; with the 96 set in
				// InitializeComponent this gives 17.
				boxes[i].Height = (int) (17*this.AutoScaleDimensions.Height/96);
				boxes[i].Text = columns[columns.Keys[i]];
				boxes[i].Checked = false;

				top += boxes[i].Height;
			}
		}

		private void setVisibleColumns(ArrayList visibleColumns)
		{
			for (int i = 0; i < columns.Count; i++)
				boxes[i].Checked = !(visibleColumns.IndexOf(columns.Keys[i]) == -1);
		}

		private void getVisibleColumns(ArrayList visibleColumns)
		{
			// The caller's list is rebuilt in the order of columns, not in its previous order, and
			// unchecking every box leaves it empty.
			visibleColumns.Clear();
			for (int i = 0; i < columns.Count; i++)
				if (boxes[i].Checked)
					visibleColumns.Add(columns.Keys[i]);
		}

		private void buOK_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.OK;
		}

		private void buCancel_Click(object sender, System.EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		private void DiSelectColumns_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar == (char)Keys.Escape)
			{
				e.Handled = true;
				buCancel_Click(sender, e);
			}
			else if (e.KeyChar == (char)Keys.Enter)
			{
				e.Handled = true;
				buOK_Click(sender, e);
			}
		}

		private void DiSelectColumns_Load(object sender, System.EventArgs e)
		{
			UIUtils.CenterParent(this, Owner);
		}

		private void DiSelectColumns_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
            using (Pen pen = new Pen(Color.Black, 1))
            {
                // Draws a one-pixel frame just outside the panel, using the panel's client height
                // for the vertical size.
                e.Graphics.DrawRectangle(pen,
                    paScroll.Left - 1,
                    paScroll.Top - 1,
                    paScroll.Width + 1,
                    paScroll.ClientSize.Height + 1);
            }
        }        
	}
}
