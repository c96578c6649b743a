/*
 * Modal dialog for ticking which grid columns are visible. Execute takes a collection of column
 * keys with display captions and a list of the keys now visible. It builds one check box per
 * column inside a panel and ticks those whose key is in the list. On OK it rewrites that list from
 * the ticked boxes, and on Cancel it leaves the list untouched. The check box at index i always
 * belongs to the key at index i of the collection, and the set and get steps rely on that link.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Specialized;
using SelmeVia;

namespace melroza
{
	public class DiSelectColumns : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;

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
		#region WindowsFormsDesigner

		private System.Windows.Forms.Panel paScroll;
		private System.Windows.Forms.Button buOK;
		private System.Windows.Forms.Button buCancel;
		
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new SelmeVia.ComponentResourceManagerEx(typeof(DiSelectColumns));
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
	
		// Constructor - just standart (do not change)
		public DiSelectColumns()
		{
			InitializeComponent();
		}

		// Public static method that executes dialog and returns true, if user pressed OK (and results in OK) parameters
		public static bool Execute(NameValueCollection columns, ArrayList visibleColumns)
		{
			DiSelectColumns f = new DiSelectColumns();
			f.columns = columns;
			// fillColumns must run before setVisibleColumns, which indexes into the boxes it
			// creates.
			f.fillColumns();
			f.setVisibleColumns(visibleColumns);
			bool rslt = false;
			if (UIUtils.ShowDialog(f) == DialogResult.OK) 
			{
				f.getVisibleColumns(visibleColumns);
				rslt = true;
			}
			f.Dispose();
			return rslt;
		}

		private NameValueCollection columns;
		private CheckBox[] boxes;

		private void fillColumns()
		{
			boxes = new CheckBox[this.columns.Count];
			int top = 2;
			for (int i = 0; i < this.columns.Count; i++)
			{
				boxes[i] = new CheckBox();
				boxes[i].Parent = paScroll;
				boxes[i].Top = top;
				boxes[i].Left = 5;
				if (MobileDevicePlatform.Type == MobileDevicePlatformType.PocketPC)
				{					
					boxes[i].Width = paScroll.Width - UIUtils.ScaleSize(20, this.AutoScaleDimensions.Width);
				}
				else
				{
					boxes[i].Width = paScroll.Width - 24;
				}
				// The height is 17 times AutoScaleDimensions.Height / 96, and InitializeComponent
				// sets that height to 96, so this gives 17 pixels. Each box starts where the
				// previous one ends, beginning 2 pixels down.
				boxes[i].Height = (int)(17f * this.AutoScaleDimensions.Height/96);
				// The caption is the value stored under the key; the key itself is what
				// setVisibleColumns and getVisibleColumns compare and store.
				boxes[i].Text = columns[(string)columns.Keys[i]];
				boxes[i].Checked = false;
				top += boxes[i].Height;
			}
		}

		private void setVisibleColumns(ArrayList visibleColumns)
		{
			for (int i = 0; i < columns.Count; i++)
			{
				boxes[i].Checked = !(visibleColumns.IndexOf(this.columns.Keys[i]) == -1);
			}
		}
		private void getVisibleColumns(ArrayList visibleColumns)
		{
			// The list is rebuilt in collection order, so its previous order and any keys not in
			// the collection are dropped.
			visibleColumns.Clear();
			for (int i = 0; i < columns.Count; i++)
			{
				if (boxes[i].Checked) visibleColumns.Add(this.columns.Keys[i]);
			}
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
				this.buCancel_Click(sender, e);
			}
			else if (e.KeyChar == '\r')
			{
				e.Handled = true;
				this.buOK_Click(sender, e);
			}
		}

		private void DiSelectColumns_Load(object sender, System.EventArgs e)
		{
			UIUtils.CenterParent(this, Owner);
		}

		private void DiSelectColumns_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Pen pen = new Pen(Color.Black, 1);
			// Draws a one-pixel black frame just outside the panel, sized by its width and client
			// height.
			e.Graphics.DrawRectangle(pen, paScroll.Left-1, paScroll.Top-1, paScroll.Width+1, paScroll.ClientSize.Height+1);
			pen.Dispose();
		}
	}
}
