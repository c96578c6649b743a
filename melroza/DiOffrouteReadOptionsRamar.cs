/*
 * Off-route reading options of the Ramar channel, kept under rdt OffRoute\Ramar where
 * ReadingManagerRamar.loadChannelOffRouteConfig reads them: all transponders or one (its ID and
 * transponder type), route and read point, and whether this dialog shows before each reading.
 * Execute fills the dialog from a selected meter's configuration (RMAdd, Type) or from the stored
 * settings and stores them only on OK; OK needs a transponder ID when one transponder is read.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SelmeVia;

namespace melroza
{
	public partial class DiOffrouteReadOptionsRamar : Form
	{
		private static string rsEmptyTranspID
		{
			get { return Resources.DiNewConfigRamar_EmptyTranspID; }
		}

		private ConfigurationFileXml rdtConfig = DataManager.Instance.RdtConfig;

		private static string section { get { return DataManager.rdtOffRoute + "\\" + DataManager.rdtRamar; } }

		public DiOffrouteReadOptionsRamar()
		{
			InitializeComponent();

			foreach (string id in DataManager.Instance.LoadLastTransponderIDs())
				cbTranspID.Items.Add(id);

			ArrayList types = new ArrayList();
			MeterType.GetList(Channel.Ramar, types);
			foreach (short type in types)
				cbMeterType.Items.Add(MeterType.GetName(type));

			ArrayList names = new ArrayList();
			DataManager.Instance.GetRouteNames(names, Channel.Ramar);
			foreach (string name in names)
				cbRouteName.Items.Add(name);
			if (names.Count > 0)
			{
				DataManager.Instance.GetPointNames((string)names[0], names);
				foreach (string name in names)
					cbReadPoint.Items.Add(name);
			}

			if (MobileDevicePlatform.Type == MobileDevicePlatformType.PocketPC)
				this.Menu = new MainMenu();
		}

		/// <summary>
		/// Returns true when the dialog closed with OK; only then are the options stored.
		/// </summary>
		public static bool Execute(string selectedConfig)
		{
			bool result = false;
			DiOffrouteReadOptionsRamar dlg = new DiOffrouteReadOptionsRamar();
			dlg.loadValues(selectedConfig);
			if (UIUtils.ShowDialog(dlg) == DialogResult.OK)
			{
				dlg.storeValues();
				result = true;
			}
			dlg.Dispose();
			return result;
		}

		private void loadValues(string aSelectedConfig)
		{
			RamarReadoutMode mode = (RamarReadoutMode)rdtConfig.GetValue(section, DataManager.rdtRamarMode, typeof(int), (int)RamarReadoutMode.AllMeters);
			short type;
			if (aSelectedConfig != null)
			{
				ConfigStr cs = new ConfigStr(aSelectedConfig);
				mode = RamarReadoutMode.OneMeter;
				cbTranspID.Text = cs["RMAdd"];
				type = short.Parse(cs["Type"]);
			}
			else
			{
				cbTranspID.Text = (string)rdtConfig.GetValue(section, DataManager.rdtRamarAddress, typeof(string), "");
				type = (short)rdtConfig.GetValue(section, DataManager.rdtRamarType, typeof(short), (short)0);
			}
			rbOneMeter.Checked = mode == RamarReadoutMode.OneMeter;
			rbAllMeters.Checked = !rbOneMeter.Checked;
			int index = cbMeterType.Items.IndexOf(MeterType.GetName(type));
			if (index < 0 && cbMeterType.Items.Count > 0)
				index = 0;
			cbMeterType.SelectedIndex = index;
			chbShowOptionDialog.Checked = (bool)rdtConfig.GetValue(section, DataManager.rdtRamarShowOptionDialog, typeof(bool), true);
			cbRouteName.Text = (string)rdtConfig.GetValue(section, DataManager.rdtRouteName, typeof(string), ReadingManager.rsDefaultRoute);
			cbReadPoint.Text = (string)rdtConfig.GetValue(section, DataManager.rdtPointName, typeof(string), ReadingManager.rsDefaultPoint);
			rb_CheckedChanged(null, null);
		}

		private void storeValues()
		{
			RamarReadoutMode mode = rbOneMeter.Checked ? RamarReadoutMode.OneMeter : RamarReadoutMode.AllMeters;
			rdtConfig.SetValue(section, DataManager.rdtRamarMode, (int)mode);
			rdtConfig.SetValue(section, DataManager.rdtRamarAddress, cbTranspID.Text.Trim());
			rdtConfig.SetValue(section, DataManager.rdtRamarType, MeterType.Parse(cbMeterType.Text));
			rdtConfig.SetValue(section, DataManager.rdtRamarShowOptionDialog, chbShowOptionDialog.Checked);

			// route name and read point
			string routeName = cbRouteName.Text.Trim();
			if (routeName.Length > 64)
				routeName = routeName.Substring(0, 64);
			string readPoint = cbReadPoint.Text.Trim();
			if (readPoint.Length > 64)
				readPoint = readPoint.Substring(0, 64);
			rdtConfig.SetValue(section, DataManager.rdtRouteName, routeName);
			rdtConfig.SetValue(section, DataManager.rdtPointName, readPoint);

			rdtConfig.Save();

			if (mode == RamarReadoutMode.OneMeter)
				DataManager.Instance.StoreLastLastTransponderID(cbTranspID.Text.Trim());
		}

		private void rb_CheckedChanged(object sender, EventArgs e)
		{
			cbTranspID.Enabled = cbMeterType.Enabled = rbOneMeter.Checked;
		}

		private void buOK_Click(object sender, EventArgs e)
		{
			if (rbOneMeter.Checked && cbTranspID.Text.Trim() == "")
			{
				UIUtils.ErrorBox(this, rsEmptyTranspID);
				cbTranspID.Focus();
				return;
			}
			DialogResult = DialogResult.OK;
		}

		private void DiOffrouteReadOptionsRamar_Load(object sender, EventArgs e)
		{
			UIUtils.CenterParent(this, Owner);
		}

		private void DiOffrouteReadOptionsRamar_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
				buOK_Click(null, null);
			else if (e.KeyCode == Keys.Escape)
				this.DialogResult = DialogResult.Cancel;
		}
	}
}
