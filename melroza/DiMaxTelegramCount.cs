/*
 * Lets the user choose, for each of four meter type groups, how far up a fixed ladder of reading
 * levels to go, and saves that choice as one number per group in
 * ReadingManagerMBus.MaxTelegramCountTable (slots 1 to 4). Execute loads the table for route or
 * non-route use, FillValues turns each slot into a checked box, and the combo box shows one
 * group's panel at a time. Checking a box also checks and locks every box before it in the same
 * panel. Pressing OK turns the highest checked box of each panel back into a number and stores the
 * table with the same route flag.
 */
using SelmeVia;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using melroza;

namespace melroza
{
	/// <summary>
	/// Combo index 0 to 3, the panels panelFirmWare1, panelFirmWare2, panelHR2008 and panelHR2010,
	/// and table slots 1 to 4 belong together in that order.
	/// </summary>
	public class DiMaxTelegramCount : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button buCancel;
		private System.Windows.Forms.Button buOK;
		private System.Windows.Forms.Label labelMeterTypeGroup;
		private System.Windows.Forms.ComboBox comboBoxMeterTypeGroup;
		private System.Windows.Forms.Panel panelFirmWare1;
		private System.Windows.Forms.CheckBox chbFW1MaxAvgPowerLast14Month;
		private System.Windows.Forms.CheckBox chbFW1MaxFlowLast14Month;
		private System.Windows.Forms.CheckBox chbFW1VolumeLast14Month;
		private System.Windows.Forms.CheckBox chbFW1EnergyLast14Month;
		private System.Windows.Forms.CheckBox chbFW1SpecialValues;
		private System.Windows.Forms.CheckBox chbFW1MainInformation;
		private System.Windows.Forms.Panel panelFirmWare2;
		private System.Windows.Forms.CheckBox chbFW2Last16MonthsStoredValues;
		private System.Windows.Forms.CheckBox chbFW2Last3MonthsStoredValues;
		private System.Windows.Forms.CheckBox chbFW2LastMonthStoredValues;
		private System.Windows.Forms.CheckBox chbFW2KeyDateValues;
		private System.Windows.Forms.CheckBox chbFW2SpecialValues;
		private System.Windows.Forms.CheckBox chbFW2MainInformation;
		private System.Windows.Forms.Panel panelHR2008;
		private System.Windows.Forms.CheckBox chbHR2008YearlyHistoricalValues;
		private System.Windows.Forms.CheckBox chbHR2008MonthlyHistoricalValues;
		private System.Windows.Forms.CheckBox chbHR2008SpecialValues;
		private System.Windows.Forms.CheckBox chbHR2008MainInformation;
		private System.Windows.Forms.Panel panelHR2010;
		private System.Windows.Forms.CheckBox chbHR2010Last12MonthsStoredValues;
		private System.Windows.Forms.CheckBox chbHR2010SpecialValues;
		private System.Windows.Forms.CheckBox chbHR2010Last3MonthsStoredValues;
		private System.Windows.Forms.CheckBox chbHR2010Last24MonthsStoredValues;
		private System.Windows.Forms.CheckBox chbHR2010Last6MonthsStoredValues;
		private System.Windows.Forms.CheckBox chbHR2010MainInformation;

		/// <summary>
		/// Set by FillValues so that buOK_Click stores the table under the same route flag it was
		/// loaded with.
		/// </summary>
		bool _ForRoute;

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

		#region Vom Windows Form Designer generierter Code

		/// <summary>
		/// Each panel's Controls.Add order sets the ladder that chb_CheckStateChanged walks, from
		/// MainInformation at index 0 upward. The first box of each panel starts checked and has no
		/// CheckStateChanged handler.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new SelmeVia.ComponentResourceManagerEx(typeof(DiMaxTelegramCount));

			this.buCancel = new System.Windows.Forms.Button();
			this.buOK = new System.Windows.Forms.Button();
			this.labelMeterTypeGroup = new System.Windows.Forms.Label();
			this.comboBoxMeterTypeGroup = new System.Windows.Forms.ComboBox();
			this.panelFirmWare1 = new System.Windows.Forms.Panel();
			this.chbFW1MainInformation = new System.Windows.Forms.CheckBox();
			this.chbFW1SpecialValues = new System.Windows.Forms.CheckBox();
			this.chbFW1EnergyLast14Month = new System.Windows.Forms.CheckBox();
			this.chbFW1VolumeLast14Month = new System.Windows.Forms.CheckBox();
			this.chbFW1MaxFlowLast14Month = new System.Windows.Forms.CheckBox();
			this.chbFW1MaxAvgPowerLast14Month = new System.Windows.Forms.CheckBox();
			this.panelFirmWare2 = new System.Windows.Forms.Panel();
			this.chbFW2MainInformation = new System.Windows.Forms.CheckBox();
			this.chbFW2SpecialValues = new System.Windows.Forms.CheckBox();
			this.chbFW2KeyDateValues = new System.Windows.Forms.CheckBox();
			this.chbFW2LastMonthStoredValues = new System.Windows.Forms.CheckBox();
			this.chbFW2Last3MonthsStoredValues = new System.Windows.Forms.CheckBox();
			this.chbFW2Last16MonthsStoredValues = new System.Windows.Forms.CheckBox();
			this.panelHR2008 = new System.Windows.Forms.Panel();
			this.chbHR2008MainInformation = new System.Windows.Forms.CheckBox();
			this.chbHR2008SpecialValues = new System.Windows.Forms.CheckBox();
			this.chbHR2008YearlyHistoricalValues = new System.Windows.Forms.CheckBox();
			this.chbHR2008MonthlyHistoricalValues = new System.Windows.Forms.CheckBox();
			this.panelHR2010 = new System.Windows.Forms.Panel();
			this.chbHR2010MainInformation = new System.Windows.Forms.CheckBox();
			this.chbHR2010SpecialValues = new System.Windows.Forms.CheckBox();
			this.chbHR2010Last3MonthsStoredValues = new System.Windows.Forms.CheckBox();
			this.chbHR2010Last6MonthsStoredValues = new System.Windows.Forms.CheckBox();
			this.chbHR2010Last12MonthsStoredValues = new System.Windows.Forms.CheckBox();
			this.chbHR2010Last24MonthsStoredValues = new System.Windows.Forms.CheckBox();
			this.panelFirmWare1.SuspendLayout();
			this.panelFirmWare2.SuspendLayout();
			this.panelHR2008.SuspendLayout();
			this.panelHR2010.SuspendLayout();
			this.SuspendLayout();
			// 
			// buCancel
			// 
			resources.ApplyResources(this.buCancel, "buCancel");
			this.buCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buCancel.Name = "buCancel";
			// 
			// buOK
			// 
			resources.ApplyResources(this.buOK, "buOK");
			this.buOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buOK.Name = "buOK";
			this.buOK.Click += new System.EventHandler(this.buOK_Click);
			// 
			// labelMeterTypeGroup
			// 
			resources.ApplyResources(this.labelMeterTypeGroup, "labelMeterTypeGroup");
			this.labelMeterTypeGroup.Name = "labelMeterTypeGroup";
			// 
			// comboBoxMeterTypeGroup
			// 
			resources.ApplyResources(this.comboBoxMeterTypeGroup, "comboBoxMeterTypeGroup");
			this.comboBoxMeterTypeGroup.Name = "comboBoxMeterTypeGroup";
			this.comboBoxMeterTypeGroup.SelectedIndexChanged += new System.EventHandler(this.comboBoxMeterTypeGroup_SelectedIndexChanged);
			// 
			// panelFirmWare1
			// 
			this.panelFirmWare1.Controls.Add(this.chbFW1MainInformation);
			this.panelFirmWare1.Controls.Add(this.chbFW1SpecialValues);
			this.panelFirmWare1.Controls.Add(this.chbFW1EnergyLast14Month);
			this.panelFirmWare1.Controls.Add(this.chbFW1VolumeLast14Month);
			this.panelFirmWare1.Controls.Add(this.chbFW1MaxFlowLast14Month);
			this.panelFirmWare1.Controls.Add(this.chbFW1MaxAvgPowerLast14Month);
			resources.ApplyResources(this.panelFirmWare1, "panelFirmWare1");
			this.panelFirmWare1.Name = "panelFirmWare1";
			// 
			// chbFW1MainInformation
			// 
			this.chbFW1MainInformation.Checked = true;
			this.chbFW1MainInformation.CheckState = System.Windows.Forms.CheckState.Checked;
			resources.ApplyResources(this.chbFW1MainInformation, "chbFW1MainInformation");
			this.chbFW1MainInformation.Name = "chbFW1MainInformation";
			this.chbFW1MainInformation.Tag = "1";
			// 
			// chbFW1SpecialValues
			// 
			resources.ApplyResources(this.chbFW1SpecialValues, "chbFW1SpecialValues");
			this.chbFW1SpecialValues.Name = "chbFW1SpecialValues";
			this.chbFW1SpecialValues.Tag = "2";
			this.chbFW1SpecialValues.CheckStateChanged += new System.EventHandler(this.chb_CheckStateChanged);
			// 
			// chbFW1EnergyLast14Month
			// 
			resources.ApplyResources(this.chbFW1EnergyLast14Month, "chbFW1EnergyLast14Month");
			this.chbFW1EnergyLast14Month.Name = "chbFW1EnergyLast14Month";
			this.chbFW1EnergyLast14Month.Tag = "3";
			this.chbFW1EnergyLast14Month.CheckStateChanged += new System.EventHandler(this.chb_CheckStateChanged);
			// 
			// chbFW1VolumeLast14Month
			// 
			resources.ApplyResources(this.chbFW1VolumeLast14Month, "chbFW1VolumeLast14Month");
			this.chbFW1VolumeLast14Month.Name = "chbFW1VolumeLast14Month";
			this.chbFW1VolumeLast14Month.Tag = "4";
			this.chbFW1VolumeLast14Month.CheckStateChanged += new System.EventHandler(this.chb_CheckStateChanged);
			// 
			// chbFW1MaxFlowLast14Month
			// 
			resources.ApplyResources(this.chbFW1MaxFlowLast14Month, "chbFW1MaxFlowLast14Month");
			this.chbFW1MaxFlowLast14Month.Name = "chbFW1MaxFlowLast14Month";
			this.chbFW1MaxFlowLast14Month.Tag = "5";
			this.chbFW1MaxFlowLast14Month.CheckStateChanged += new System.EventHandler(this.chb_CheckStateChanged);
			// 
			// chbFW1MaxAvgPowerLast14Month
			// 
			resources.ApplyResources(this.chbFW1MaxAvgPowerLast14Month, "chbFW1MaxAvgPowerLast14Month");
			this.chbFW1MaxAvgPowerLast14Month.Name = "chbFW1MaxAvgPowerLast14Month";
			this.chbFW1MaxAvgPowerLast14Month.Tag = "6";
			this.chbFW1MaxAvgPowerLast14Month.CheckStateChanged += new System.EventHandler(this.chb_CheckStateChanged);
			// 
			// panelFirmWare2
			// 
			this.panelFirmWare2.Controls.Add(this.chbFW2MainInformation);
			this.panelFirmWare2.Controls.Add(this.chbFW2SpecialValues);
			this.panelFirmWare2.Controls.Add(this.chbFW2KeyDateValues);
			this.panelFirmWare2.Controls.Add(this.chbFW2LastMonthStoredValues);
			this.panelFirmWare2.Controls.Add(this.chbFW2Last3MonthsStoredValues);
			this.panelFirmWare2.Controls.Add(this.chbFW2Last16MonthsStoredValues);
			resources.ApplyResources(this.panelFirmWare2, "panelFirmWare2");
			this.panelFirmWare2.Name = "panelFirmWare2";
			// 
			// chbFW2MainInformation
			// 
			this.chbFW2MainInformation.Checked = true;
			this.chbFW2MainInformation.CheckState = System.Windows.Forms.CheckState.Checked;
			resources.ApplyResources(this.chbFW2MainInformation, "chbFW2MainInformation");
			this.chbFW2MainInformation.Name = "chbFW2MainInformation";
			this.chbFW2MainInformation.Tag = "1";
			// 
			// chbFW2SpecialValues
			// 
			resources.ApplyResources(this.chbFW2SpecialValues, "chbFW2SpecialValues");
			this.chbFW2SpecialValues.Name = "chbFW2SpecialValues";
			this.chbFW2SpecialValues.Tag = "2";
			this.chbFW2SpecialValues.CheckStateChanged += new System.EventHandler(this.chb_CheckStateChanged);
			// 
			// chbFW2KeyDateValues
			// 
			resources.ApplyResources(this.chbFW2KeyDateValues, "chbFW2KeyDateValues");
			this.chbFW2KeyDateValues.Name = "chbFW2KeyDateValues";
			this.chbFW2KeyDateValues.Tag = "3";
			this.chbFW2KeyDateValues.CheckStateChanged += new System.EventHandler(this.chb_CheckStateChanged);
			// 
			// chbFW2LastMonthStoredValues
			// 
			resources.ApplyResources(this.chbFW2LastMonthStoredValues, "chbFW2LastMonthStoredValues");
			this.chbFW2LastMonthStoredValues.Name = "chbFW2LastMonthStoredValues";
			this.chbFW2LastMonthStoredValues.Tag = "4";
			this.chbFW2LastMonthStoredValues.CheckStateChanged += new System.EventHandler(this.chb_CheckStateChanged);
			// 
			// chbFW2Last3MonthsStoredValues
			// 
			resources.ApplyResources(this.chbFW2Last3MonthsStoredValues, "chbFW2Last3MonthsStoredValues");
			this.chbFW2Last3MonthsStoredValues.Name = "chbFW2Last3MonthsStoredValues";
			this.chbFW2Last3MonthsStoredValues.Tag = "6";
			this.chbFW2Last3MonthsStoredValues.CheckStateChanged += new System.EventHandler(this.chb_CheckStateChanged);
			// 
			// chbFW2Last16MonthsStoredValues
			// 
			resources.ApplyResources(this.chbFW2Last16MonthsStoredValues, "chbFW2Last16MonthsStoredValues");
			this.chbFW2Last16MonthsStoredValues.Name = "chbFW2Last16MonthsStoredValues";
			this.chbFW2Last16MonthsStoredValues.Tag = "17";
			this.chbFW2Last16MonthsStoredValues.CheckStateChanged += new System.EventHandler(this.chb_CheckStateChanged);
			// 
			// panelHR2008
			// 
			this.panelHR2008.Controls.Add(this.chbHR2008MainInformation);
			this.panelHR2008.Controls.Add(this.chbHR2008SpecialValues);
			this.panelHR2008.Controls.Add(this.chbHR2008YearlyHistoricalValues);
			this.panelHR2008.Controls.Add(this.chbHR2008MonthlyHistoricalValues);
			resources.ApplyResources(this.panelHR2008, "panelHR2008");
			this.panelHR2008.Name = "panelHR2008";
			// 
			// chbHR2008MainInformation
			// 
			this.chbHR2008MainInformation.Checked = true;
			this.chbHR2008MainInformation.CheckState = System.Windows.Forms.CheckState.Checked;
			resources.ApplyResources(this.chbHR2008MainInformation, "chbHR2008MainInformation");
			this.chbHR2008MainInformation.Name = "chbHR2008MainInformation";
			this.chbHR2008MainInformation.Tag = "1";
			// 
			// chbHR2008SpecialValues
			// 
			resources.ApplyResources(this.chbHR2008SpecialValues, "chbHR2008SpecialValues");
			this.chbHR2008SpecialValues.Name = "chbHR2008SpecialValues";
			this.chbHR2008SpecialValues.Tag = "2";
			this.chbHR2008SpecialValues.CheckStateChanged += new System.EventHandler(this.chb_CheckStateChanged);
			// 
			// chbHR2008YearlyHistoricalValues
			// 
			resources.ApplyResources(this.chbHR2008YearlyHistoricalValues, "chbHR2008YearlyHistoricalValues");
			this.chbHR2008YearlyHistoricalValues.Name = "chbHR2008YearlyHistoricalValues";
			this.chbHR2008YearlyHistoricalValues.Tag = "3";
			this.chbHR2008YearlyHistoricalValues.CheckStateChanged += new System.EventHandler(this.chb_CheckStateChanged);
			// 
			// chbHR2008MonthlyHistoricalValues
			// 
			resources.ApplyResources(this.chbHR2008MonthlyHistoricalValues, "chbHR2008MonthlyHistoricalValues");
			this.chbHR2008MonthlyHistoricalValues.Name = "chbHR2008MonthlyHistoricalValues";
			this.chbHR2008MonthlyHistoricalValues.Tag = "4";
			this.chbHR2008MonthlyHistoricalValues.CheckStateChanged += new System.EventHandler(this.chb_CheckStateChanged);
			// 
			// panelHR2010
			// 
			this.panelHR2010.Controls.Add(this.chbHR2010MainInformation);
			this.panelHR2010.Controls.Add(this.chbHR2010SpecialValues);
			this.panelHR2010.Controls.Add(this.chbHR2010Last3MonthsStoredValues);
			this.panelHR2010.Controls.Add(this.chbHR2010Last6MonthsStoredValues);
			this.panelHR2010.Controls.Add(this.chbHR2010Last12MonthsStoredValues);
			this.panelHR2010.Controls.Add(this.chbHR2010Last24MonthsStoredValues);
			resources.ApplyResources(this.panelHR2010, "panelHR2010");
			this.panelHR2010.Name = "panelHR2010";
			// 
			// chbHR2010MainInformation
			// 
			this.chbHR2010MainInformation.Checked = true;
			this.chbHR2010MainInformation.CheckState = System.Windows.Forms.CheckState.Checked;
			resources.ApplyResources(this.chbHR2010MainInformation, "chbHR2010MainInformation");
			this.chbHR2010MainInformation.Name = "chbHR2010MainInformation";
			this.chbHR2010MainInformation.Tag = "1";
			// 
			// chbHR2010SpecialValues
			// 
			resources.ApplyResources(this.chbHR2010SpecialValues, "chbHR2010SpecialValues");
			this.chbHR2010SpecialValues.Name = "chbHR2010SpecialValues";
			this.chbHR2010SpecialValues.Tag = "2";
			this.chbHR2010SpecialValues.CheckStateChanged += new System.EventHandler(this.chb_CheckStateChanged);
			// 
			// chbHR2010Last3MonthsStoredValues
			// 
			resources.ApplyResources(this.chbHR2010Last3MonthsStoredValues, "chbHR2010Last3MonthsStoredValues");
			this.chbHR2010Last3MonthsStoredValues.Name = "chbHR2010Last3MonthsStoredValues";
			this.chbHR2010Last3MonthsStoredValues.Tag = "3";
			this.chbHR2010Last3MonthsStoredValues.CheckStateChanged += new System.EventHandler(this.chb_CheckStateChanged);
			// 
			// chbHR2010Last6MonthsStoredValues
			// 
			resources.ApplyResources(this.chbHR2010Last6MonthsStoredValues, "chbHR2010Last6MonthsStoredValues");
			this.chbHR2010Last6MonthsStoredValues.Name = "chbHR2010Last6MonthsStoredValues";
			this.chbHR2010Last6MonthsStoredValues.Tag = "4";
			this.chbHR2010Last6MonthsStoredValues.CheckStateChanged += new System.EventHandler(this.chb_CheckStateChanged);
			// 
			// chbHR2010Last12MonthsStoredValues
			// 
			resources.ApplyResources(this.chbHR2010Last12MonthsStoredValues, "chbHR2010Last12MonthsStoredValues");
			this.chbHR2010Last12MonthsStoredValues.Name = "chbHR2010Last12MonthsStoredValues";
			this.chbHR2010Last12MonthsStoredValues.Tag = "6";
			this.chbHR2010Last12MonthsStoredValues.CheckStateChanged += new System.EventHandler(this.chb_CheckStateChanged);
			// 
			// chbHR2010Last24MonthsStoredValues
			// 
			resources.ApplyResources(this.chbHR2010Last24MonthsStoredValues, "chbHR2010Last24MonthsStoredValues");
			this.chbHR2010Last24MonthsStoredValues.Name = "chbHR2010Last24MonthsStoredValues";
			this.chbHR2010Last24MonthsStoredValues.Tag = "10";
			this.chbHR2010Last24MonthsStoredValues.CheckStateChanged += new System.EventHandler(this.chb_CheckStateChanged);
			// 
			// DiMaxTelegramCount
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.labelMeterTypeGroup);
			this.Controls.Add(this.comboBoxMeterTypeGroup);
			this.Controls.Add(this.panelFirmWare1);
			this.Controls.Add(this.panelFirmWare2);
			this.Controls.Add(this.panelHR2008);
			this.Controls.Add(this.panelHR2010);
			this.Controls.Add(this.buOK);
			this.Controls.Add(this.buCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DiMaxTelegramCount";
			this.Load += new System.EventHandler(this.DiMaxTelegramCount_Load);
			this.panelFirmWare1.ResumeLayout(false);
			this.panelFirmWare2.ResumeLayout(false);
			this.panelHR2008.ResumeLayout(false);
			this.panelHR2010.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		// öffentliche Methoden / Eigenschaften
		public static void Execute(bool aForRoute)
		{
			// FillValues has to run before the dialog opens, because it adds the combo items and
			// picks index 0, which sets which panel is visible.
			DiMaxTelegramCount form = new DiMaxTelegramCount();
			
			form.FillValues(aForRoute);
			
			UIUtils.ShowDialog(form);
		}

		// interne / private Methoden / Eigenschaften
		public DiMaxTelegramCount()
		{
			//
			// Erforderlich für Windows Form-Designer-Unterstützung
			//
			InitializeComponent();

			// DropDownList stops the user from typing text that matches no group.
			this.comboBoxMeterTypeGroup.DropDownStyle = ComboBoxStyle.DropDownList;
			// All four panels share the same spot, since only one of them is visible at a time.
			this.panelFirmWare2.Top = this.panelFirmWare1.Top;
			this.panelHR2008.Top = this.panelFirmWare1.Top;
			this.panelHR2010.Top = this.panelFirmWare1.Top;
			// The height fits the panels plus the buttons, for example Bottom 200 plus button
			// height 23 plus 10 gives 233.
			this.ClientSize = new Size(this.ClientSize.Width, this.panelFirmWare1.Bottom + this.buOK.Height + 10);
		}

		private void DiMaxTelegramCount_Load(object sender, System.EventArgs e)
		{
			UIUtils.CenterParent(this, this.Owner);
		}

		private void FillValues(bool aForRoute)
		{
			_ForRoute = aForRoute;

			// The table has to be loaded before the switches below read slots 1 to 4.
			ReadingManagerMBus.LoadMaxTelegramCountTable(aForRoute);
			// FW 1
			this.comboBoxMeterTypeGroup.Items.Add(MeterTypeGroup.rsFirmWare1);
			// Setting Checked runs chb_CheckStateChanged, so the lower boxes get checked and
			// locked too. For example, a value of 4 checks VolumeLast14Month, and MainInformation,
			// SpecialValues and EnergyLast14Month follow.
			switch (ReadingManagerMBus.MaxTelegramCountTable[1])
			{
				case 1:
					this.chbFW1MainInformation.Checked = true;
					break;
				case 2:
					this.chbFW1SpecialValues.Checked = true;
					break;
				case 3:
					this.chbFW1EnergyLast14Month.Checked = true;
					break;
				case 4:
					this.chbFW1VolumeLast14Month.Checked = true;
					break;
				case 5:
					this.chbFW1MaxFlowLast14Month.Checked = true;
					break;
				default:
					this.chbFW1MaxAvgPowerLast14Month.Checked = true;
					break;
			}
			// FW 2
			this.comboBoxMeterTypeGroup.Items.Add(MeterTypeGroup.rsFirmWare2);
			// Only 1, 2, 3, 4 and 6 have their own box here. Any other value, such as 5 or
			// int.MaxValue, checks Last16MonthsStoredValues, so OK would save int.MaxValue.
			switch (ReadingManagerMBus.MaxTelegramCountTable[2])
			{
				case 1:
					this.chbFW2MainInformation.Checked = true;
					break;
				case 2:
					this.chbFW2SpecialValues.Checked = true;
					break;
				case 3:
					this.chbFW2KeyDateValues.Checked = true;
					break;
				case 4:
					this.chbFW2LastMonthStoredValues.Checked = true;
					break;
				case 6:
					this.chbFW2Last3MonthsStoredValues.Checked = true;
					break;
				default:
					this.chbFW2Last16MonthsStoredValues.Checked = true;
					break;
			}
			// HRIMei_ResidiaM_2008
			this.comboBoxMeterTypeGroup.Items.Add(MeterTypeGroup.rsHRIMei_ResidiaM_2008);
			// Only 1 to 3 have their own box. Anything else checks MonthlyHistoricalValues.
			switch (ReadingManagerMBus.MaxTelegramCountTable[3])
			{
				case 1:
					this.chbHR2008MainInformation.Checked = true;
					break;
				case 2:
					this.chbHR2008SpecialValues.Checked = true;
					break;
				case 3:
					this.chbHR2008YearlyHistoricalValues.Checked = true;
					break;
				default:
					this.chbHR2008MonthlyHistoricalValues.Checked = true;
					break;
			}
			// HRIMei_ResidiaM_2010
			this.comboBoxMeterTypeGroup.Items.Add(MeterTypeGroup.rsHRIMei_ResidiaM_2010);
			// As for FW 2, only 1, 2, 3, 4 and 6 have their own box. Any other value checks
			// Last24MonthsStoredValues.
			switch (ReadingManagerMBus.MaxTelegramCountTable[4])
			{
				case 1:
					this.chbHR2010MainInformation.Checked = true;
					break;
				case 2:
					this.chbHR2010SpecialValues.Checked = true;
					break;
				case 3:
					this.chbHR2010Last3MonthsStoredValues.Checked = true;
					break;
				case 4:
					this.chbHR2010Last6MonthsStoredValues.Checked = true;
					break;
				case 6:
					this.chbHR2010Last12MonthsStoredValues.Checked = true;
					break;
				default:
					this.chbHR2010Last24MonthsStoredValues.Checked = true;
					break;
			}

			// The items are all in place by now, so this raises SelectedIndexChanged, which shows
			// the FW 1 panel.
			this.comboBoxMeterTypeGroup.SelectedIndex = 0;
		}

		private void comboBoxMeterTypeGroup_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.panelFirmWare1.Visible = (this.comboBoxMeterTypeGroup.SelectedIndex == 0);
			this.panelFirmWare2.Visible = (this.comboBoxMeterTypeGroup.SelectedIndex == 1);
			this.panelHR2008.Visible = (this.comboBoxMeterTypeGroup.SelectedIndex == 2);
			this.panelHR2010.Visible = (this.comboBoxMeterTypeGroup.SelectedIndex == 3);
		}

		private void chb_CheckStateChanged(object sender, System.EventArgs e)
		{
			// The cast holds because the handler is only attached to check boxes.
			CheckBox chb = (CheckBox)sender;
			if (chb.Checked)
			{
				// Goes through the panel's controls in Add order and stops at the sender. Every
				// earlier box is checked and disabled, so the checked boxes always form a run from
				// the start.
				foreach (CheckBox c in chb.Parent.Controls)
				{
					if (c == chb)
					{
						break;
					}
					c.Checked = true;
					c.Enabled = false;
				}
			}
			else
			{
				// Unchecking re-enables only the box just below the sender, and only when the
				// sender sits at index 2 or higher. For the box at index 1 nothing is re-enabled.
				int i = chb.Parent.Controls.IndexOf(chb);
				if (i > 1)
				{
					chb.Parent.Controls[i - 1].Enabled = true;
				}
			}
		}

		private void buOK_Click(object sender, System.EventArgs e)
		{
			// FW 1
			if (this.chbFW1MaxAvgPowerLast14Month.Checked)
			{
				// The highest choice is tested first and is stored as int.MaxValue. The lower
				// choices store the same numbers that FillValues reads back.
				ReadingManagerMBus.MaxTelegramCountTable[1] = int.MaxValue;
			}
			else if (this.chbFW1MaxFlowLast14Month.Checked)
			{
				ReadingManagerMBus.MaxTelegramCountTable[1] = 5;
			}
			else if (this.chbFW1VolumeLast14Month.Checked)
			{
				ReadingManagerMBus.MaxTelegramCountTable[1] = 4;
			}
			else if (this.chbFW1EnergyLast14Month.Checked)
			{
				ReadingManagerMBus.MaxTelegramCountTable[1] = 3;
			}
			else if (this.chbFW1SpecialValues.Checked)
			{
				ReadingManagerMBus.MaxTelegramCountTable[1] = 2;
			}
			else
			{
				ReadingManagerMBus.MaxTelegramCountTable[1] = 1;
			}
			// FW 2
			if (this.chbFW2Last16MonthsStoredValues.Checked)
			{
				ReadingManagerMBus.MaxTelegramCountTable[2] = int.MaxValue;
			}
			else if (this.chbFW2Last3MonthsStoredValues.Checked)
			{
				ReadingManagerMBus.MaxTelegramCountTable[2] = 6;
			}
			else if (this.chbFW2LastMonthStoredValues.Checked)
			{
				ReadingManagerMBus.MaxTelegramCountTable[2] = 4;
			}
			else if (this.chbFW2KeyDateValues.Checked)
			{
				ReadingManagerMBus.MaxTelegramCountTable[2] = 3;
			}
			else if (this.chbFW2SpecialValues.Checked)
			{
				ReadingManagerMBus.MaxTelegramCountTable[2] = 2;
			}
			else
			{
				ReadingManagerMBus.MaxTelegramCountTable[2] = 1;
			}
			// HRIMei_ResidiaM_2008
			if (this.chbHR2008MonthlyHistoricalValues.Checked)
			{
				ReadingManagerMBus.MaxTelegramCountTable[3] = int.MaxValue;
			}
			else if (this.chbHR2008YearlyHistoricalValues.Checked)
			{
				ReadingManagerMBus.MaxTelegramCountTable[3] = 3;
			}
			else if (this.chbHR2008SpecialValues.Checked)
			{
				ReadingManagerMBus.MaxTelegramCountTable[3] = 2;
			}
			else
			{
				ReadingManagerMBus.MaxTelegramCountTable[3] = 1;
			}
			// HRIMei_ResidiaM_2010
			if (this.chbHR2010Last24MonthsStoredValues.Checked)
			{
				ReadingManagerMBus.MaxTelegramCountTable[4] = int.MaxValue;
			}
			else if (this.chbHR2010Last12MonthsStoredValues.Checked)
			{
				ReadingManagerMBus.MaxTelegramCountTable[4] = 6;
			}
			else if (this.chbHR2010Last6MonthsStoredValues.Checked)
			{
				ReadingManagerMBus.MaxTelegramCountTable[4] = 4;
			}
			else if (this.chbHR2010Last3MonthsStoredValues.Checked)
			{
				ReadingManagerMBus.MaxTelegramCountTable[4] = 3;
			}
			else if (this.chbHR2010SpecialValues.Checked)
			{
				ReadingManagerMBus.MaxTelegramCountTable[4] = 2;
			}
			else
			{
				ReadingManagerMBus.MaxTelegramCountTable[4] = 1;
			}

			// Called from Click, before the OK button's DialogResult closes the form. Cancel skips
			// this, so nothing is stored.
			ReadingManagerMBus.StoreMaxTelegramCountTable(_ForRoute);
		}
	}
}
