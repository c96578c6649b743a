/*
 * "Read sites by": the order in which the route table reads its sites (rdt Route\readingOrder) and,
 * for the read point order, whether reading stops between read points (Route\breakBetweenPoints).
 */
using System;
using System.Windows.Forms;
using SelmeVia;

namespace melroza
{
	public partial class DiWalkbyOptions : Form
	{
		public DiWalkbyOptions()
		{
			InitializeComponent();
			if (MobileDevicePlatform.Type == MobileDevicePlatformType.PocketPC)
				this.Menu = new MainMenu();
		}

		public static void Execute()
		{
			DiWalkbyOptions lDialog = new DiWalkbyOptions();
			lDialog.LoadValues();
			if (UIUtils.ShowDialog(lDialog) == DialogResult.OK)
				lDialog.StoreValues();
		}

		private void LoadValues()
		{
			ConfigurationFileXml lCfg = DataManager.Instance.RdtConfig;
			RouteReadingOrder lOrder = (RouteReadingOrder)lCfg.GetValue(DataManager.rdtRoute, DataManager.rdtReadingOrder, typeof(int), RouteReadingOrder.ByReadPointSequence);
			switch (lOrder)
			{
				case RouteReadingOrder.ByRowOrderOnDisplay:
					rbRowOrderOnDisplay.Checked = true;
					break;
				case RouteReadingOrder.ByMeterSequence:
					rbMeterSequence.Checked = true;
					break;
				default:
					rbReadPointSequence.Checked = true;
					break;
			}
			chbBreakBetweenPoints.Checked = (bool)lCfg.GetValue(DataManager.rdtRoute, DataManager.rdtBreakBetweenPoints, typeof(bool), true);
			chbBreakBetweenPoints.Enabled = rbReadPointSequence.Checked;
		}

		private void StoreValues()
		{
			RouteReadingOrder lOrder;
			if (rbRowOrderOnDisplay.Checked)
				lOrder = RouteReadingOrder.ByRowOrderOnDisplay;
			else if (rbMeterSequence.Checked)
				lOrder = RouteReadingOrder.ByMeterSequence;
			else
				lOrder = RouteReadingOrder.ByReadPointSequence;
			ConfigurationFileXml lCfg = DataManager.Instance.RdtConfig;
			lCfg.SetValue(DataManager.rdtRoute, DataManager.rdtReadingOrder, (int)lOrder);
			lCfg.SetValue(DataManager.rdtRoute, DataManager.rdtBreakBetweenPoints, chbBreakBetweenPoints.Checked);
			lCfg.Save();
		}

		private void DiWalkbyOptions_Load(object sender, EventArgs e)
		{
			UIUtils.CenterParent(this, this.Owner);
		}

		private void rbReadPointSequence_CheckedChanged(object sender, EventArgs e)
		{
			chbBreakBetweenPoints.Enabled = rbReadPointSequence.Checked;
		}

		private void DiWalkbyOptions_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (e.KeyChar == '\r')
				this.DialogResult = DialogResult.OK;
			else if (e.KeyChar == (char)27)
				this.DialogResult = DialogResult.Cancel;
		}
	}
}
