/*
 * The routes screen: lists the routes of route.tx2 with their meters done/total and opens the
 * selected one in FoRouteTable. FoMain opens it through Execute; where rdt.config sets noOffRoute,
 * Program makes it the main window, and it then also gives the exchange-file and backup entries of
 * FoMain's File menu and runs the logon on its first activation.
 */
using System;
using System.Windows.Forms;
using SelmeVia;

namespace melroza
{
	public partial class FoRoutes : System.Windows.Forms.Form
	{
		public FoRoutes()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Shows the routes over FoMain; the exchange-file and backup entries stay with FoMain.
		/// </summary>
		public static void Execute()
		{
			FoRoutes lForm = new FoRoutes();
			lForm._FirstActivation = true;
			lForm.miSeparator1.Visible = false;
			lForm.miSaveExchange.Visible = false;
			lForm.miOpenExchange.Visible = false;
			lForm.miReceiveExchange.Visible = false;
			lForm.miSeparator2.Visible = false;
			lForm.miCreateBackup.Visible = false;
			lForm.miRestoreBackup.Visible = false;
			lForm.miSeparator3.Visible = false;
			UIUtils.ShowDialog(lForm);
			lForm.Dispose();
		}

		private void FoRoutes_Load(object sender, System.EventArgs e)
		{
			if (Program.MainForm == this)
				UIUtils.CenterScreen(this);
			else
				UIUtils.CenterParent(this, this.Owner);
			LoadRoutes();
		}

		#region Route list

		private void LoadRoutes()
		{
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				short lSelected = SelectedRouteID;
				lvRoutes.BeginUpdate();
				lvRoutes.Items.Clear();
				DataManager.Instance.LoadRoutes(new AddRoute(addRoute));
				foreach (ListViewItem lItem in lvRoutes.Items)
				{
					if ((short)lItem.Tag == lSelected)
						lItem.Selected = true;
				}
				if (lvRoutes.SelectedItems.Count == 0 && lvRoutes.Items.Count > 0)
					lvRoutes.Items[0].Selected = true;
				lvRoutes.EndUpdate();
				buOpen.Enabled = lvRoutes.Items.Count > 0;
				miOpen.Enabled = buOpen.Enabled;
			}
			catch (System.IO.IOException e)
			{
				UIUtils.ErrorBox(this, e.Message);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		private void addRoute(object[] route)
		{
			ListViewItem lItem = new ListViewItem(new string[] { (string)route[DataManager.i_rtsNAME], MetersText(route) });
			lItem.Tag = route[DataManager.i_rtsROUTEID];
			lvRoutes.Items.Add(lItem);
		}

		private static string MetersText(object[] route)
		{
			return Convert.ToString(route[DataManager.i_rtsDONE]) + "/" + Convert.ToString(route[DataManager.i_rtsTOTAL]);
		}

		/// <summary>
		/// Called by the route table whenever the done count of its route changes.
		/// </summary>
		private void updateRoute(object[] route)
		{
			foreach (ListViewItem lItem in lvRoutes.Items)
			{
				if (lItem.Tag.Equals(route[DataManager.i_rtsROUTEID]))
					lItem.SubItems[1].Text = MetersText(route);
			}
		}

		private short SelectedRouteID
		{
			get
			{
				if (lvRoutes.SelectedItems.Count == 0)
					return -1;
				return (short)lvRoutes.SelectedItems[0].Tag;
			}
		}

		private void miOpen_Click(object sender, System.EventArgs e)
		{
			if (lvRoutes.SelectedItems.Count == 0)
				return;
			ListViewItem lItem = lvRoutes.SelectedItems[0];
			FoRouteTable.Execute((short)lItem.Tag, lItem.Text, new AddRoute(updateRoute));
			LoadRoutes();
		}

		#endregion

		#region Main window

		private bool _InActivate;
		private bool _FirstActivation;
		private void FoRoutes_Activated(object sender, System.EventArgs e)
		{
			if (this._InActivate) return;
			this._InActivate = true;

			try
			{
				if (!this._FirstActivation)
				{
					this._FirstActivation = true;
					Application.DoEvents();

					ConfigurationFileXml lcRdtConfig = DataManager.Instance.RdtConfig;
					DataManager.Instance.AccessLevel = (AccessLevel)lcRdtConfig.GetValue(null, DataManager.rdtDefaultAccessLevel, typeof(Int32), (Int32)AccessLevel.User);
					if ((Boolean)lcRdtConfig.GetValue(null, DataManager.rdtLogonOnStart, typeof(Boolean), true))
					{
						DataManager.Instance.AccessLevel = AccessLevel.Reader;
						if (!DiLogon.Execute()) return;
					}
				}
			}
			catch (Exception e1)
			{
				SelmeVia.UIUtils.ErrorBox(this, e1.Message);
			}
			finally
			{
				_InActivate = false;
			}
		}

		private void miSaveExchange_Click(object sender, System.EventArgs e)
		{
			DiNetworkFileCreate.Execute(this, null);
			LoadRoutes();
		}

		private void miOpenExchange_Click(object sender, System.EventArgs e)
		{
			DiNetworkFileOpen.Execute(this, null);
			LoadRoutes();
		}

		private void miReceiveExchange_Click(object sender, System.EventArgs e)
		{
			DiReceiveNetworkFiles.Execute();
			LoadRoutes();
		}

		private void miCreateBackup_Click(object sender, System.EventArgs e)
		{
			BackupManager.CreateBackup();
		}

		private void miRestoreBackup_Click(object sender, System.EventArgs e)
		{
			DiBackupRestore.Execute();
			LoadRoutes();
		}

		private void miExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void FoRoutes_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (e.KeyChar == (char)27)
			{
				e.Handled = true;
				miExit_Click(sender, e);
			}
			else if (e.KeyChar == '\r')
			{
				e.Handled = true;
				miOpen_Click(sender, e);
			}
		}

		#endregion
	}
}
