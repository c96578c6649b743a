/*
 * Shows a modal dialog that checks a zip package for a "routes/route.tx2" entry, extracts that
 * entry to a temporary file and fills a panel with one checked checkbox per route row. The zip
 * comment is filtered into a readable description. Execute drives the flow: it picks a file if
 * none is given, fills the dialog through LoadValues and shows it. On OK, LoadNetworkFile passes
 * the checked route names and the chosen update mode to NetworkFile.Load while a wait box shows
 * progress. The checkboxes in paRoutes are the only record of which routes are selected.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

using SelmeVia;

namespace melroza
{
	
	public class DiNetworkFileOpen : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Button buOK;
		private System.Windows.Forms.Button buCancel;
		private System.Windows.Forms.TabControl tcRoutes;
		private System.Windows.Forms.TabPage tpRoutes;
		private System.Windows.Forms.Panel paRoutes;
		private System.Windows.Forms.ComboBox cbUpdateMode;
		private System.Windows.Forms.TabPage tpDescription;
		private System.Windows.Forms.TextBox tbDescription;
		/// <summary>
		/// Y position for the next route checkbox in paRoutes; reset to 2 before each fill and
		/// advanced by each checkbox's height.
		/// </summary>
		private int _Top;
		/// <summary>
		/// Package path set by LoadValues and read again by GetNetworkFileInfo and LoadNetworkFile,
		/// so the file must still exist when OK is pressed.
		/// </summary>
		private string _FileName;
		private System.Windows.Forms.ContextMenu mnPopup;
		private System.Windows.Forms.MenuItem miSelectAll;
		private System.Windows.Forms.MenuItem miUnSelectAll;
		private System.Windows.Forms.Button buUnselectAll;
		private System.Windows.Forms.Button buSelectAll;

		/// <summary>
		/// A null file name makes the user pick one, and cancelling that picker returns without
		/// showing the dialog. IOException and ArgumentException are shown in an error box; any
		/// other exception propagates to the caller.
		/// </summary>
		public static void Execute(Form aParent, string aFileName)
		{
			try
			{
				if (aFileName == null)
				{	// Select file.
					OpenFileDialog lFileNameDialog = new OpenFileDialog();
					lFileNameDialog.InitialDirectory = NetworkFile.NetworkFileDir;
					lFileNameDialog.Filter = rsFilter;
					if (lFileNameDialog.ShowDialog() != DialogResult.OK)
						return;
					aFileName = lFileNameDialog.FileName;
				}

				using (DiNetworkFileOpen lDialog = new DiNetworkFileOpen())
				{
				lDialog.Owner = aParent;
				lDialog.LoadValues(aFileName);

				// LoadNetworkFile runs only when buOK_Click has set DialogResult.OK after any
				// confirmation it asks for.
				if (UIUtils.ShowDialog(lDialog) == DialogResult.OK)
					lDialog.LoadNetworkFile();
				}
			}
			catch (System.IO.IOException e)
			{
				UIUtils.ErrorBox(aParent, e.Message);
			}
			catch (System.ArgumentException e)
			{
				UIUtils.ErrorBox(aParent, e.Message);
			}
		}

		#region Message strings

		static string rsInvalidFileName
		{ get { return Resources.DiNetworkFileOpen_InvalidFileName; } }
		static string rsNotANetworkFile
		{ get { return Resources.DiNetworkFileOpen_NotANetworkFile; } }
		static string rsAreYouSureReplaceExisting
		{ get { return Resources.DiNetworkFileOpen_AreYouSureReplaceExisting; } }
		static string rsAreYouSureReplaceAll
		{ get { return Resources.DiNetworkFileOpen_AreYouSureReplaceAll; } }
		static string rsFileName
		{ get { return Resources.DiReceiveNetworkFiles_FileName; } }
		static string rsEMailAddress
		{ get { return Resources.DiReceiveNetworkFiles_EMailAddress; } }
		static string rsInvalidEMailAddress
		{ get { return Resources.DiNetworkFile_InvalidEMailAddress; } }
		static string rsFilter
		{ get { return Resources.DiNetworkFileOpen_Filter; } }
		static string rsYes
		{ get { return Resources.FoRouteTable_Yes; } } 
		static string rsNo
		{ get { return Resources.FoRouteTable_No; } }

		#endregion

		#region Constructor

		public DiNetworkFileOpen()
		{
			InitializeComponent();

			// On PocketPC the tab control is stretched to the full client width, and docking of
			// the description box is turned off so the Resize handler can place it.
			if (MobileDevicePlatform.Type == MobileDevicePlatformType.PocketPC)
			{
				Menu = new System.Windows.Forms.MainMenu();

				// Resize TabPage to full screen

				tcRoutes.Left = 0;
				tcRoutes.Top = UIUtils.ScaleSize(1, CurrentAutoScaleDimensions.Height);
				tcRoutes.Width = this.ClientSize.Width;
				tcRoutes.Height += UIUtils.ScaleSize(2, CurrentAutoScaleDimensions.Height);

				tbDescription.Dock = DockStyle.None;
			}
		}

		#endregion

		#region Dispose

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new SelmeVia.ComponentResourceManagerEx(typeof(DiNetworkFileOpen));
            this.buOK = new System.Windows.Forms.Button();
            this.buCancel = new System.Windows.Forms.Button();
            this.tcRoutes = new System.Windows.Forms.TabControl();
            this.tpRoutes = new System.Windows.Forms.TabPage();
            this.buUnselectAll = new System.Windows.Forms.Button();
            this.buSelectAll = new System.Windows.Forms.Button();
            this.cbUpdateMode = new System.Windows.Forms.ComboBox();
            this.paRoutes = new System.Windows.Forms.Panel();
            this.tpDescription = new System.Windows.Forms.TabPage();
            this.tbDescription = new System.Windows.Forms.TextBox();
            this.mnPopup = new System.Windows.Forms.ContextMenu();
            this.miSelectAll = new System.Windows.Forms.MenuItem();
            this.miUnSelectAll = new System.Windows.Forms.MenuItem();
            this.tcRoutes.SuspendLayout();
            this.tpRoutes.SuspendLayout();
            this.tpDescription.SuspendLayout();
            this.SuspendLayout();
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
            this.buCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buCancel.Name = "buCancel";
            // 
            // tcRoutes
            // 
            resources.ApplyResources(this.tcRoutes, "tcRoutes");
            this.tcRoutes.Controls.Add(this.tpRoutes);
            this.tcRoutes.Controls.Add(this.tpDescription);
            this.tcRoutes.Name = "tcRoutes";
            this.tcRoutes.SelectedIndex = 0;
            // 
            // tpRoutes
            // 
            this.tpRoutes.Controls.Add(this.buUnselectAll);
            this.tpRoutes.Controls.Add(this.buSelectAll);
            this.tpRoutes.Controls.Add(this.cbUpdateMode);
            this.tpRoutes.Controls.Add(this.paRoutes);
            resources.ApplyResources(this.tpRoutes, "tpRoutes");
            this.tpRoutes.Name = "tpRoutes";
            this.tpRoutes.Paint += new System.Windows.Forms.PaintEventHandler(this.tpRoutes_Paint);
            // 
            // buUnselectAll
            // 
            resources.ApplyResources(this.buUnselectAll, "buUnselectAll");
            this.buUnselectAll.Name = "buUnselectAll";
            this.buUnselectAll.Click += new System.EventHandler(this.buSelectAll_Click);
            // 
            // buSelectAll
            // 
            resources.ApplyResources(this.buSelectAll, "buSelectAll");
            this.buSelectAll.Name = "buSelectAll";
            this.buSelectAll.Click += new System.EventHandler(this.buSelectAll_Click);
            // 
            // cbUpdateMode
            // 
            resources.ApplyResources(this.cbUpdateMode, "cbUpdateMode");
            this.cbUpdateMode.Items.Add(resources.GetString("cbUpdateMode.Items"));
            this.cbUpdateMode.Items.Add(resources.GetString("cbUpdateMode.Items1"));
            this.cbUpdateMode.Items.Add(resources.GetString("cbUpdateMode.Items2"));
            this.cbUpdateMode.Name = "cbUpdateMode";
            // 
            // paRoutes
            // 
            resources.ApplyResources(this.paRoutes, "paRoutes");
            this.paRoutes.BackColor = System.Drawing.SystemColors.Window;
            this.paRoutes.Name = "paRoutes";
            // 
            // tpDescription
            // 
            this.tpDescription.Controls.Add(this.tbDescription);
            resources.ApplyResources(this.tpDescription, "tpDescription");
            this.tpDescription.Name = "tpDescription";
            // 
            // tbDescription
            // 
            resources.ApplyResources(this.tbDescription, "tbDescription");
            this.tbDescription.Name = "tbDescription";
            this.tbDescription.ReadOnly = true;
            this.tbDescription.TabStop = false;
            // 
            // mnPopup
            // 
            this.mnPopup.MenuItems.Add(this.miSelectAll);
            this.mnPopup.MenuItems.Add(this.miUnSelectAll);
            // 
            // miSelectAll
            // 
            resources.ApplyResources(this.miSelectAll, "miSelectAll");
            this.miSelectAll.Click += new System.EventHandler(this.buSelectAll_Click);
            // 
            // miUnSelectAll
            // 
            resources.ApplyResources(this.miUnSelectAll, "miUnSelectAll");
            this.miUnSelectAll.Click += new System.EventHandler(this.buSelectAll_Click);
            // 
            // DiNetworkFileOpen
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.ContextMenu = this.mnPopup;
            this.Controls.Add(this.tcRoutes);
            this.Controls.Add(this.buCancel);
            this.Controls.Add(this.buOK);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DiNetworkFileOpen";
            this.Load += new System.EventHandler(this.DiNetworkFileLoad_Load);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DiNetworkFileLoad_KeyPress);
            this.Resize += new System.EventHandler(this.DiNetworkFileOpen_Resize);
            this.tcRoutes.ResumeLayout(false);
            this.tpRoutes.ResumeLayout(false);
            this.tpDescription.ResumeLayout(false);
            this.ResumeLayout(false);

        }


		#endregion

		private void DiNetworkFileLoad_Load(object sender, System.EventArgs e)
		{
			UIUtils.CenterParent(this, Owner);
		}

		private void DiNetworkFileOpen_Resize(object sender, System.EventArgs e)
		{
			// A 2-pixel gap at 96 DPI scaled to the current DPI, which would be 4 pixels at 192
			// DPI.
			int DistanceX2 = UIUtils.ScaleSize(2, CurrentAutoScaleDimensions.Height);
			int ButtonWidth;
			
			if (MobileDevicePlatform.Type == MobileDevicePlatformType.PocketPC)
			{
				// Controls are stacked from the bottom up: the combo at the bottom, the two
				// buttons above it, and the route panel filling the space left above them.
				ButtonWidth = tpRoutes.ClientSize.Width - UIUtils.ScaleSize(2, CurrentAutoScaleDimensions.Width);

				cbUpdateMode.Left = paRoutes.Left;
				cbUpdateMode.Top = tpRoutes.ClientSize.Height - cbUpdateMode.Height - DistanceX2;
				cbUpdateMode.Width = ButtonWidth;

				buSelectAll.Left = paRoutes.Left;
				buSelectAll.Top = cbUpdateMode.Top - buSelectAll.Height - DistanceX2;
				buSelectAll.Width = ButtonWidth / 2 - DistanceX2;

				// Right-aligns the unselect button with the combo's right edge and gives it the
				// same width as the select button.
				buUnselectAll.Left = cbUpdateMode.Right - buSelectAll.Width;
				buUnselectAll.Top = buSelectAll.Top;
				buUnselectAll.Width = buSelectAll.Width;
				
				paRoutes.Width = ButtonWidth;
				paRoutes.Height = buUnselectAll.Top - paRoutes.Top - DistanceX2;

				tbDescription.Left = UIUtils.ScaleSize(1, CurrentAutoScaleDimensions.Width);
				tbDescription.Width = ButtonWidth;
				tbDescription.Height = tpDescription.ClientSize.Height - DistanceX2;
			}
			else	// Desktop
			{
				cbUpdateMode.Top = tpRoutes.ClientSize.Height - cbUpdateMode.Height - DistanceX2;
				cbUpdateMode.Width = tpRoutes.ClientSize.Width;

				buSelectAll.Top = cbUpdateMode.Top - buSelectAll.Height - DistanceX2;
				// Each button gets half the page width minus the gap, so a 200-pixel page gives
				// two 98-pixel buttons with space between them.
				buSelectAll.Width = tpRoutes.ClientSize.Width / 2 - DistanceX2;

				buUnselectAll.Left = cbUpdateMode.Right - buSelectAll.Width;
				buUnselectAll.Top = buSelectAll.Top;
				buUnselectAll.Width = buSelectAll.Width;
				
				paRoutes.Width = tpRoutes.ClientSize.Width - UIUtils.ScaleSize(2, CurrentAutoScaleDimensions.Width);
				paRoutes.Height = buUnselectAll.Top - paRoutes.Top - DistanceX2;
			}
		}

		/// <summary>
		/// The text of route[1] becomes the checkbox text, and SelectedRouteNames later passes that
		/// text to the loader as the route name. The height is 17 pixels at 96 DPI, scaled to 34 at
		/// 192 DPI.
		/// </summary>
		private void addRoute(object[] route)
		{
			CheckBox cb = new CheckBox();
			cb.Parent = this.paRoutes;
			cb.Top = _Top;
			cb.Left = 4;
			cb.Width = paRoutes.Width - 30;
			cb.Height = (int)(17 * AutoScaleDimensions.Height / 96f);
			cb.Text = (string)route[1];
			cb.Checked = true;		// Use Checked as selected.
			_Top += cb.Height;
		}

		/// <summary>
		/// Must run before the dialog is shown. The combo is locked to list choices with index 0
		/// selected, so SelectedIndex always stays a valid item index for the cast in buOK_Click.
		/// </summary>
		private void LoadValues(string aFileName)
		{
			_FileName = aFileName;
			this.Text = Path.GetFileName(aFileName);
			cbUpdateMode.DropDownStyle = ComboBoxStyle.DropDownList;
			cbUpdateMode.SelectedIndex = 0;

			GetNetworkFileInfo();
		}

		/// <summary>
		/// Clears the old checkboxes, then either lists the routes and enables OK, or disables OK
		/// and shows the reason. The reason goes in the description box or an error box. The
		/// cleanup after the branches runs on every path: the route table is closed and the
		/// temporary file is deleted.
		/// </summary>
		private void GetNetworkFileInfo()
		{
			paRoutes.Controls.Clear();
			TextFile2 lRouteTable = null;
			C1.C1Zip.C1ZipFile lR2FFile = null;
			string lTempFileName = null;

			if (!File.Exists(_FileName))
			{	// Invalid filename
				tbDescription.Text = rsInvalidFileName;
				buOK.Enabled = false;
			} 
			else if (!C1.C1Zip.C1ZipFile.IsZipFile(_FileName))
			{	// Is not a Zip file
				tbDescription.Text = rsNotANetworkFile;
				buOK.Enabled = false;
			}
			else
				try
				{
					lR2FFile = new C1.C1Zip.C1ZipFile(_FileName, false);

					string knRoutesEntry = "routes" + '/' + "route.tx2";
					// IndexOf returns -1 when the package has no routes entry, which marks the
					// file as not a valid package.
					int lRouteIdx = lR2FFile.Entries.IndexOf(knRoutesEntry); 
					
					if (lRouteIdx == -1)
					{   // Does not contain a Routes entry
						tbDescription.Text = rsNotANetworkFile;
						buOK.Enabled = false;
					}
					else
					{	// Is a proper Zip .r2f file
						_Top = 2;
						lTempFileName = Path.GetTempFileName();
						// The entry is extracted to a temporary file because the route table reads
						// from a file name.
						lR2FFile.Entries.Extract(lRouteIdx, lTempFileName);
						lRouteTable = DataManager.Create_route();
						lRouteTable.FileName = lTempFileName;
						object[] lRouteValues = lRouteTable.CreateValues();

						// Read and show Route Table
						lRouteTable.Open();
						// ReadNextLine refills the same lRouteValues array on each call, and
						// addRoute copies the name into a checkbox before the next read overwrites
						// it.
						while (lRouteTable.ReadNextLine(lRouteValues)) 
						{
							addRoute(lRouteValues);
						}

						// Set NetworkFile description text.
						tbDescription.Text = GetDescription(lR2FFile.Comment);

						// Enable OK button.
						buOK.Enabled = true;
					}

					// Close Zip file
					lR2FFile.Close();
					lR2FFile = null;
				}
				catch (C1.C1Zip.ZipFileException e)
				{
					UIUtils.ErrorBox(e.Message);
					buOK.Enabled = false;		
				}
				catch (C1.C1Zip.ZLib.ZStreamException e)
				{
					UIUtils.ErrorBox(e.Message);
					buOK.Enabled = false;		
				}
				catch (IOException ex)
				{
					UIUtils.ErrorBox(ex.Message);
					buOK.Enabled = false;		
				}

			// Close Zip file left open by an exception.
			if (lR2FFile != null)
				lR2FFile.Close();

			// Clean-up Route table we were reading.
			if (lRouteTable != null)		
				lRouteTable.Close();

			// Delete Temp file
			if (lTempFileName != null)		
				File.Delete(lTempFileName);
		}

		/// <summary>
		/// Filter text lines into ones to accept and others to ignore.
		/// </summary>
		/// <param name="aComment"></param>
		/// <returns></returns>
		private string GetDescription(string aComment)
		{
			// Splitting on CR and LF separately turns each CRLF into an empty entry, and the loop
			// skips those. A type line whose value is 1 to 3 becomes a TypeTbl entry, so a value
			// of 2 shows TypeTbl[1]. A processed value of "0" becomes rsNo, and any other value
			// becomes rsYes. All other lines are kept as they are, and every output line ends with
			// CRLF.
			string accepted = "";

			string[] lines = aComment.Split('\r','\n');

			foreach (string line in lines)
			{
				if (line != "")
				{
					string[] description = line.Split('=');
					int type;

					if (description.Length >= 2 && description[0] == NetworkFile.knType 
						&& Utils.TryParse(description[1], out type) && type >= 1 && type <= 3)
					{	// Parse type description.
						accepted += NetworkFile.knType + '=' + NetworkFile.TypeTbl[type - 1] + "\r\n";
					} 
					else if (description.Length >= 2 && description[0] == NetworkFile.knProcessed)
					{	// Process processed description.
						accepted += NetworkFile.knProcessed + '=' + ((description[1] == "0") ? rsNo : rsYes)
							+ "\r\n";
					} 
					else
					{	// Accept.
						accepted += line + "\r\n";
					}
				}
			}

			return accepted;
		}

		/// <summary>
		/// KeyPreview is set, so the form sees keys first. Return goes through the same
		/// confirmation as the OK button, and Escape cancels.
		/// </summary>
		private void DiNetworkFileLoad_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar == (char) Keys.Return)
				buOK_Click(null, null);
			else if (e.KeyChar == (char) Keys.Escape)
				this.DialogResult = DialogResult.Cancel;
		}

		private void tpRoutes_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// Draws a 1-pixel black border just outside paRoutes on the tab page.
			Pen pn = new Pen(Color.Black, 1);
			e.Graphics.DrawRectangle(pn, paRoutes.Left - 1,paRoutes.Top - 1, (paRoutes.Width + 1),
                (paRoutes.ClientSize.Height + 1));

            pn.Dispose();
		}

		private void buSelectAll_Click(object sender, System.EventArgs e)
		{
			// One handler serves both buttons and both menu items. The select-all sources check
			// every route, and the unselect sources clear them.
			bool lSelectAll = sender == miSelectAll || sender == buSelectAll;

			foreach (CheckBox lCheckBox in paRoutes.Controls)
				lCheckBox.Checked = lSelectAll;

		}

		private void buOK_Click(object sender, System.EventArgs e)
		{
			string lFilter = null;

			// The combo's item order must match the RoutesUpdateMode values, because the index is
			// cast to the enum directly.
			RoutesUpdateMode lUpdateMode = (RoutesUpdateMode)cbUpdateMode.SelectedIndex;
			if (lUpdateMode == RoutesUpdateMode.ReplaceExistingRoutes)
				lFilter = rsAreYouSureReplaceExisting;
			else if(lUpdateMode == RoutesUpdateMode.ReplaceAllRoutes)
				lFilter = rsAreYouSureReplaceAll;

			// Both replace modes need an explicit Yes, and No is the default answer. The remaining
			// mode closes the dialog without asking.
			if (lFilter != null && 
				UIUtils.YesNoBox(this, lFilter, System.Windows.Forms.DialogResult.No) != DialogResult.Yes)
				return;

			this.DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Load Network File.  
		/// </summary>
		private void LoadNetworkFile()
		{
			// Null means no route is checked; nothing is loaded and no message is shown.
			string[] lNames = SelectedRouteNames;
			if (lNames != null)
			{
				NetworkFile lR2FFile = new NetworkFile();
				lR2FFile.Progress += new NetworkFileProgressProc(FileProgress);
				
				// The wait box is hidden before any IOException message is shown, so the error box
				// is not covered by it.
				UIUtils.PleaseWaitShow(Owner, true);
				string lErr = null;
				try
				{
					lR2FFile.Load(_FileName, lNames, (RoutesUpdateMode) cbUpdateMode.SelectedIndex);
				}
				catch (IOException e)
				{
					lErr = e.Message;
				}

				UIUtils.PleaseWaitHide();
				
				if (lErr != null)
					UIUtils.ErrorBox(lErr);
			}
		}


		/// <summary>
		/// Construct a list of the selected Route names.
		/// </summary>
		/// <returns>The route names.  Returns null if no routes are selected.</returns>
		private string[] SelectedRouteNames
		{
			get
			{
				// Names are collected in panel order, which is the order the routes were read from
				// the route table.
				ArrayList lList = new ArrayList();
				foreach (CheckBox lCheckBox in paRoutes.Controls)
				{
					if (lCheckBox.Checked)
						lList.Add(lCheckBox.Text);
				}

				if (lList.Count == 0)
					return null;

				return (string[]) lList.ToArray(typeof(string));
			}
		}

		/// <summary>
		/// Progress to show when reading Files from the Network file.
		/// </summary>
		/// <param name="aPosition">Current number of files processed.</param>
		/// <param name="aMax">Maximum (total) number of files to process.</param>
		private void FileProgress(string aFileName, int aPosition, int aMax)
		{
			// Forwards the count of processed files and the total to the wait box; the file name
			// is not used.
			UIUtils.PleaseWaitProgress(aPosition, aMax);
		}
	}
}
