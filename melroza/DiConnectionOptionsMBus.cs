/*
 * Serial port of the M-Bus level converter (rdt MBus\comNumber, which ReadingManagerMBus's setup
 * reads). Execute shows the dialog and stores the port only on OK. Test sets DataManager's shared
 * serial communicator up on the selected port as the M-Bus reading does, asks all meters on the bus
 * to answer (address 254), reports the outcome and puts the communicator back on its previous port.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using SelmeVia;
using SelmeVia.Communication;
using SelmeVia.Protocols.MBus;

namespace melroza
{
	public partial class DiConnectionOptionsMBus : Form
	{
		private static string rsMeterDetected
		{
			get { return Resources.DiConnectionOptionsMBus_MeterDetected; }
		}

		private static string rsNoMeterDetected
		{
			get { return Resources.ReadingManager_NoMeterDetected; }
		}

		private ConfigurationFileXml rdtConfig = DataManager.Instance.RdtConfig;

		public DiConnectionOptionsMBus()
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
			DiConnectionOptionsMBus dialog = new DiConnectionOptionsMBus();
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
			byte storedComNumber = (byte)rdtConfig.GetValue(DataManager.rdtMBus, DataManager.rdtMBusComNumber, typeof(byte), (byte)1);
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
			rdtConfig.SetValue(DataManager.rdtMBus, DataManager.rdtMBusComNumber, (byte)comNumber);
			rdtConfig.Save();
		}

		private int comNumber
		{
			get { return ((SerialPortExtendedInfo)cbComPort.SelectedItem).PortNumber; }
		}

		// the line settings of the M-Bus reading (ReadingManagerMBus.setup)
		private static void setCommunicator(SerialCommunicator aCom, int aComNumber)
		{
			aCom.ConnectionParams[SerialCommunicator.SerialParamNames[0]] = aComNumber.ToString();
			aCom.ConnectionParams[SerialCommunicator.SerialParamNames[1]] = "2400";
			aCom.ConnectionParams[SerialCommunicator.SerialParamNames[2]] = "E";
			aCom.ConnectionParams[SerialCommunicator.SerialParamNames[3]] = "8";
			aCom.ConnectionParams[SerialCommunicator.SerialParamNames[4]] = "1";
			aCom.ConnectionParams[SerialCommunicator.SerialParamNames[5]] = "False";
			aCom.ConnectionParams[SerialCommunicator.SerialParamNames[6]] = "False";
			aCom.ConnectionParams[SerialCommunicator.SerialParamNames[7]] = "800";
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
					setCommunicator(com, comNumber);
					com.Connect();
				}
				VelleriaProtocolMBus protocol = DataManager.Instance.ProtocolMBus;
				protocol.Com = com;
				if (protocol.FindMeter(254) == MeterResponse.None)
					UIUtils.ErrorBox(this, rsNoMeterDetected);
				else
					UIUtils.InfoBox(this, rsMeterDetected);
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
						setCommunicator(com, oldComNumber);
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

		private void DiConnectionOptionsMBus_Load(object sender, EventArgs e)
		{
			UIUtils.CenterParent(this, Owner);
		}

		private void DiConnectionOptionsMBus_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return && buOK.Enabled)
				this.DialogResult = DialogResult.OK;
			else if (e.KeyCode == Keys.Escape)
				this.DialogResult = DialogResult.Cancel;
		}
	}
}
