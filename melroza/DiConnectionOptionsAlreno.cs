/*
 * Serial port of the Alreno reading gun (rdt Alreno\comNumber, which ReadingManagerAlreno's setup
 * reads). Execute shows the dialog and stores the port only on OK. Test reads the gun on the
 * selected port through DataManager's shared serial communicator and the Alreno protocol, reports
 * the outcome and puts the communicator back on its previous port.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SelmeVia;
using SelmeVia.Communication;
using SelmeVia.Protocols.Alreno;

namespace melroza
{
	public partial class DiConnectionOptionsAlreno : Form
	{
		private static string rsDeviceDetected
		{
			get { return Resources.DiConnectionOptionsAlreno_DeviceDetected; }
		}

		private ConfigurationFileXml rdtConfig = DataManager.Instance.RdtConfig;

		public DiConnectionOptionsAlreno()
		{
			InitializeComponent();
			cbComPort.DropDownStyle = ComboBoxStyle.DropDownList;
			if (MobileDevicePlatform.Type == MobileDevicePlatformType.PocketPC)
				this.Menu = new MainMenu();
		}

		/// <summary>
		/// Returns true when the dialog closed with OK; only then is the port stored.
		/// </summary>
		public static bool Execute()
		{
			DiConnectionOptionsAlreno dialog = new DiConnectionOptionsAlreno();
			dialog.loadValues();
			bool ret = false;
			if (UIUtils.ShowDialog(dialog) == DialogResult.OK)
			{
				dialog.storeValues();
				ret = true;
			}
			dialog.Dispose();
			return ret;
		}

		private void loadValues()
		{
			int storedComNumber = (int)rdtConfig.GetValue(DataManager.rdtAlreno, DataManager.rdtAlrenoComNumber, typeof(int), 1);
			ArrayList ports = new ArrayList();
			SerialPortExtendedList.GetPortList(ports);
			foreach (SerialPortExtendedInfo info in ports)
			{
				cbComPort.Items.Add(info);
				if (info.PortNumber == storedComNumber)
					cbComPort.SelectedItem = info;
			}
			if (cbComPort.SelectedItem == null)
			{
				if (cbComPort.Items.Count > 0)
					cbComPort.SelectedIndex = 0;
				else
				{
					buOK.Enabled = false;
					buTest.Enabled = false;
				}
			}
		}

		private void storeValues()
		{
			rdtConfig.SetValue(DataManager.rdtAlreno, DataManager.rdtAlrenoComNumber, comNumber);
			rdtConfig.Save();
		}

		private int comNumber
		{
			get { return ((SerialPortExtendedInfo)cbComPort.SelectedItem).PortNumber; }
		}

		private void buTest_Click(object sender, EventArgs e)
		{
			buTest.Enabled = false;
			SerialCommunicator com = DataManager.Instance.SerialCommunicator;
			// -1: the communicator was not connected before the test
			int oldComNumber = -1;
			try
			{
				if (com.Connected)
					oldComNumber = int.Parse(com.ConnectionParams[SerialCommunicator.SerialParamNames[0]]);
				if (oldComNumber != comNumber)
				{
					com.Disconnect();
					AlrenoProtocol.SetTypicalRS232communicator(com, comNumber);
					com.Connect();
				}
				VelleriaProtocolAlreno protocol = DataManager.Instance.ProtocolAlreno;
				protocol.Com = com;
				if (protocol.CommandedRead() != null)
					UIUtils.InfoBox(this, rsDeviceDetected);
				else
					UIUtils.ErrorBox(this, protocol.ErrorMessage);
			}
			catch (ComException x)
			{
				UIUtils.ErrorBox(this, x.Message);
			}
			// back to the port the communicator had before the test
			if (oldComNumber != comNumber)
			{
				try
				{
					com.Disconnect();
					if (oldComNumber != -1)
					{
						AlrenoProtocol.SetTypicalRS232communicator(com, oldComNumber);
						com.Connect();
					}
				}
				catch (ComException x)
				{
					UIUtils.ErrorBox(this, x.Message);
				}
			}
			buTest.Enabled = true;
		}

		private void DiConnectionOptionsAlreno_Load(object sender, EventArgs e)
		{
			UIUtils.CenterParent(this, Owner);
		}

		private void DiConnectionOptionsAlreno_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return && buOK.Enabled)
				this.DialogResult = DialogResult.OK;
			else if (e.KeyCode == Keys.Escape)
				this.DialogResult = DialogResult.Cancel;
		}
	}
}
