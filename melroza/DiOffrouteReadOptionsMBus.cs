/*
 * Off-route reading options of the M-Bus channel, kept under rdt OffRoute\MBus where
 * ReadingManagerMBus.loadChannelOffRouteConfig reads them: all meters (address range, broadcast,
 * baud rates to try) or one meter (address, baud rate), wake-up, monthly values, reset of the
 * minimum/maximum values, route and read point, and whether this dialog shows before each reading.
 * Execute fills the dialog from a selected meter's configuration (MBAdd, Baud) or from the stored
 * settings and stores them only on OK.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SelmeVia;

namespace melroza
{
	public partial class DiOffrouteReadOptionsMBus : Form
	{
		private ConfigurationFileXml rdtConfig = DataManager.Instance.RdtConfig;

		private static string section { get { return DataManager.rdtOffRoute + @"\" + DataManager.rdtMBus; } }

		public DiOffrouteReadOptionsMBus()
		{
			InitializeComponent();

			foreach (string baud in new string[] { "300", "2400", "9600" })
				cbBaud.Items.Add(baud);
			foreach (string bauds in new string[] { "2400,300", "2400", "300", "9600", "9600,2400,300" })
				cbBauds.Items.Add(bauds);
			foreach (WakeupType wakeup in Enum.GetValues(typeof(WakeupType)))
				cbWakeup.Items.Add(wakeup);

			ArrayList names = new ArrayList();
			DataManager.Instance.GetRouteNames(names, Channel.MBus);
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
			DiOffrouteReadOptionsMBus dlg = new DiOffrouteReadOptionsMBus();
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
			bool allMeters = (bool)rdtConfig.GetValue(section, DataManager.rdtMBusAllMeters, typeof(bool), true);
			byte address = (byte)rdtConfig.GetValue(section, DataManager.rdtMBusAddress, typeof(byte), (byte)0);
			short baud = (short)rdtConfig.GetValue(section, DataManager.rdtMBusBaud, typeof(short), (short)2400);
			if (aSelectedConfig != null)
			{
				ConfigStr cs = new ConfigStr(aSelectedConfig);
				allMeters = false;
				address = byte.Parse(cs["MBAdd"]);
				baud = short.Parse(cs["Baud"]);
			}
			rbAllMeters.Checked = allMeters;
			rbOneMeter.Checked = !allMeters;
			nudAddress.Value = address;
			cbBaud.SelectedItem = baud.ToString();
			if (cbBaud.SelectedIndex < 0)
				cbBaud.SelectedItem = "2400";
			nudMinAddress.Value = (byte)rdtConfig.GetValue(section, DataManager.rdtMBusMinAddress, typeof(byte), (byte)0);
			nudMaxAddress.Value = (byte)rdtConfig.GetValue(section, DataManager.rdtMBusMaxAddress, typeof(byte), (byte)250);
			chbUseBroadcast.Checked = (bool)rdtConfig.GetValue(section, DataManager.rdtMBusUseBroadcast, typeof(bool), true);
			string bauds = (string)rdtConfig.GetValue(section, DataManager.rdtMBusBauds, typeof(string), "2400,300");
			if (!cbBauds.Items.Contains(bauds))
				cbBauds.Items.Add(bauds);
			cbBauds.SelectedItem = bauds;
			cbWakeup.SelectedItem = (WakeupType)rdtConfig.GetValue(section, DataManager.rdtMBusWakeup, typeof(int), 0);
			chbMonthlyValues.Checked = (bool)rdtConfig.GetValue(section, DataManager.rdtMBusMonthlyValues, typeof(bool), false);
			chbResetMinMax.Checked = (bool)rdtConfig.GetValue(section, DataManager.rdtMBusResetMinMax, typeof(bool), false);
			chbShowOptionDialog.Checked = (bool)rdtConfig.GetValue(section, DataManager.rdtMBusShowOptionDialog, typeof(bool), true);
			cbRouteName.Text = (string)rdtConfig.GetValue(section, DataManager.rdtRouteName, typeof(string), ReadingManager.rsDefaultRoute);
			cbReadPoint.Text = (string)rdtConfig.GetValue(section, DataManager.rdtPointName, typeof(string), ReadingManager.rsDefaultPoint);
			rb_CheckedChanged(null, null);
		}

		private void storeValues()
		{
			rdtConfig.SetValue(section, DataManager.rdtMBusAllMeters, rbAllMeters.Checked);
			rdtConfig.SetValue(section, DataManager.rdtMBusAddress, (byte)nudAddress.Value);
			rdtConfig.SetValue(section, DataManager.rdtMBusBaud, short.Parse((string)cbBaud.SelectedItem));
			rdtConfig.SetValue(section, DataManager.rdtMBusMinAddress, (byte)nudMinAddress.Value);
			rdtConfig.SetValue(section, DataManager.rdtMBusMaxAddress, (byte)nudMaxAddress.Value);
			rdtConfig.SetValue(section, DataManager.rdtMBusUseBroadcast, chbUseBroadcast.Checked);
			rdtConfig.SetValue(section, DataManager.rdtMBusBauds, (string)cbBauds.SelectedItem);
			rdtConfig.SetValue(section, DataManager.rdtMBusWakeup, (int)(WakeupType)cbWakeup.SelectedItem);
			rdtConfig.SetValue(section, DataManager.rdtMBusMonthlyValues, chbMonthlyValues.Checked);
			rdtConfig.SetValue(section, DataManager.rdtMBusResetMinMax, chbResetMinMax.Checked);
			rdtConfig.SetValue(section, DataManager.rdtMBusShowOptionDialog, chbShowOptionDialog.Checked);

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
		}

		private void rb_CheckedChanged(object sender, EventArgs e)
		{
			nudAddress.Enabled = cbBaud.Enabled = rbOneMeter.Checked;
			nudMinAddress.Enabled = nudMaxAddress.Enabled = chbUseBroadcast.Enabled = cbBauds.Enabled = rbAllMeters.Checked;
		}

		private void DiOffrouteReadOptionsMBus_Load(object sender, EventArgs e)
		{
			UIUtils.CenterParent(this, Owner);
		}

		private void DiOffrouteReadOptionsMBus_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
				this.DialogResult = DialogResult.OK;
			else if (e.KeyCode == Keys.Escape)
				this.DialogResult = DialogResult.Cancel;
		}
	}
}
