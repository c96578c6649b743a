/*
 * Shows a modal dialog where a reader enters or corrects one meter reading and then checks it
 * before it is accepted. Execute copies the caller's Params into the form and fills the controls.
 * It waits for OK or Cancel, and on OK copies the edited values back. Last-readout figures stored
 * in Params.PlausCheck are converted in place whenever the unit changes, so the labels, the
 * consumption figure and the range check all use the unit currently chosen. Closing with OK runs
 * validate, which can keep the dialog open. Values are read out of the controls only after
 * validation passes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using SelmeVia;


namespace melroza
{
	public class DiRouteReadManual : System.Windows.Forms.Form
	{
		/// <summary>
		/// Carries the data into and out of the dialog. PlausCheck holds the previous reading and
		/// its unit, which fillValues and the unit handler rewrite in place.
		/// </summary>
		public struct Params
		{
			public PlausibilityCheck PlausCheck;
			public bool			Manual;
			public bool			Update;

			public bool			IsValue;
			public double		Value;
			public short		MeterType;
			public string		Unit;
			public string		MeterId;
			public string		FabNo;

			public string		Comment;

			/// <summary>
			/// A NaN LastValue marks a meter with no previous reading, and all last-value and range
			/// display depends on this.
			/// </summary>
			public bool			IsLastReadout { get { return !Double.IsNaN(PlausCheck.LastValue); } }

			/// <summary>
			/// An expected range is usable only when LastADC and LastADCDev are both present and
			/// nonzero. If either is NaN or 0, the range is shown as not available and the
			/// plausibility check is skipped.
			/// </summary>
			public bool			IsExpected 
								{ 
									get 
									{ 
										return IsLastReadout
												&& !Double.IsNaN(PlausCheck.LastADC) 
												&& PlausCheck.LastADC != 0 
												&& !Double.IsNaN(PlausCheck.LastADCDev)
												&& PlausCheck.LastADCDev != 0; 
									} 
								}

			/// <summary>
			/// Clears only IsValue and Unit. Every other field keeps whatever it held.
			/// </summary>
			public void Default()
			{
				IsValue = false;
				Unit = "";
			}
		}
		
		/// <summary>
		/// Working copy of the caller's Params. Changes reach the caller only when Execute copies
		/// it back after OK.
		/// </summary>
		Params par;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label laLR_DT;
		private System.Windows.Forms.Label laLR_VALUE;
		private System.Windows.Forms.Label laLR_UNIT;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label laExpectedMin;
		private System.Windows.Forms.Label laExpectedMax;
		private System.Windows.Forms.TextBox tbValue;
		private System.Windows.Forms.ComboBox cbUnit;
		private System.Windows.Forms.TextBox tbMeterID;
		private System.Windows.Forms.Label laMeterID;
		private System.Windows.Forms.Label laLR_MTRID;
		private System.Windows.Forms.Label laLR_FABNO;
		private System.Windows.Forms.TextBox tbFabNo;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox tbComment;
		private System.Windows.Forms.Button buCancel;
		private System.Windows.Forms.Button buOK;
		private System.Windows.Forms.Label laTo;
		private System.Windows.Forms.Label laAddress;
		private System.Windows.Forms.Label laConsumption;
		private System.Windows.Forms.Label laConsumptionValue;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new SelmeVia.ComponentResourceManagerEx(typeof(DiRouteReadManual));
			this.laLR_DT = new System.Windows.Forms.Label();
			this.laLR_VALUE = new System.Windows.Forms.Label();
			this.laLR_UNIT = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.laExpectedMin = new System.Windows.Forms.Label();
			this.laExpectedMax = new System.Windows.Forms.Label();
			this.tbValue = new System.Windows.Forms.TextBox();
			this.cbUnit = new System.Windows.Forms.ComboBox();
			this.tbMeterID = new System.Windows.Forms.TextBox();
			this.laMeterID = new System.Windows.Forms.Label();
			this.laLR_MTRID = new System.Windows.Forms.Label();
			this.laLR_FABNO = new System.Windows.Forms.Label();
			this.tbFabNo = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.tbComment = new System.Windows.Forms.TextBox();
			this.buCancel = new System.Windows.Forms.Button();
			this.buOK = new System.Windows.Forms.Button();
			this.laTo = new System.Windows.Forms.Label();
			this.laAddress = new System.Windows.Forms.Label();
			this.laConsumption = new System.Windows.Forms.Label();
			this.laConsumptionValue = new System.Windows.Forms.Label();
			this.SuspendLayout();

			resources.ApplyResources(this.laLR_DT, "laLR_DT");
			this.laLR_DT.Name = "laLR_DT";
			resources.ApplyResources(this.laLR_VALUE, "laLR_VALUE");
			this.laLR_VALUE.Name = "laLR_VALUE";
			resources.ApplyResources(this.laLR_UNIT, "laLR_UNIT");
			this.laLR_UNIT.Name = "laLR_UNIT";
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			resources.ApplyResources(this.laExpectedMin, "laExpectedMin");
			this.laExpectedMin.Name = "laExpectedMin";
			resources.ApplyResources(this.laExpectedMax, "laExpectedMax");
			this.laExpectedMax.Name = "laExpectedMax";
			resources.ApplyResources(this.tbValue, "tbValue");
			this.tbValue.Name = "tbValue";
			this.tbValue.LostFocus += new System.EventHandler(this.tbValue_LostFocus);
			resources.ApplyResources(this.cbUnit, "cbUnit");
			this.cbUnit.Name = "cbUnit";
			this.cbUnit.SelectedIndexChanged += new System.EventHandler(this.cbUnit_SelectedIndexChanged);
			resources.ApplyResources(this.tbMeterID, "tbMeterID");
			this.tbMeterID.Name = "tbMeterID";
			resources.ApplyResources(this.laMeterID, "laMeterID");
			this.laMeterID.Name = "laMeterID";
			resources.ApplyResources(this.laLR_MTRID, "laLR_MTRID");
			this.laLR_MTRID.Name = "laLR_MTRID";
			resources.ApplyResources(this.laLR_FABNO, "laLR_FABNO");
			this.laLR_FABNO.Name = "laLR_FABNO";
			resources.ApplyResources(this.tbFabNo, "tbFabNo");
			this.tbFabNo.Name = "tbFabNo";
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			resources.ApplyResources(this.tbComment, "tbComment");
			this.tbComment.Name = "tbComment";
			resources.ApplyResources(this.buCancel, "buCancel");
			this.buCancel.Name = "buCancel";
			this.buCancel.Click += new System.EventHandler(this.buCancel_Click);
			resources.ApplyResources(this.buOK, "buOK");
			this.buOK.Name = "buOK";
			this.buOK.Click += new System.EventHandler(this.buOK_Click);
			resources.ApplyResources(this.laTo, "laTo");
			this.laTo.Name = "laTo";
			resources.ApplyResources(this.laAddress, "laAddress");
			this.laAddress.Name = "laAddress";
			resources.ApplyResources(this.laConsumption, "laConsumption");
			this.laConsumption.Name = "laConsumption";
			resources.ApplyResources(this.laConsumptionValue, "laConsumptionValue");
			this.laConsumptionValue.Name = "laConsumptionValue";
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.laConsumptionValue);
			this.Controls.Add(this.laConsumption);
			this.Controls.Add(this.laAddress);
			this.Controls.Add(this.laTo);
			this.Controls.Add(this.buCancel);
			this.Controls.Add(this.buOK);
			this.Controls.Add(this.tbComment);
			this.Controls.Add(this.laLR_FABNO);
			this.Controls.Add(this.tbFabNo);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.laLR_MTRID);
			this.Controls.Add(this.tbMeterID);
			this.Controls.Add(this.laMeterID);
			this.Controls.Add(this.cbUnit);
			this.Controls.Add(this.tbValue);
			this.Controls.Add(this.laExpectedMax);
			this.Controls.Add(this.laExpectedMin);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.laLR_UNIT);
			this.Controls.Add(this.laLR_VALUE);
			this.Controls.Add(this.laLR_DT);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DiRouteReadManual";
			this.Load += new System.EventHandler(this.DiRouteReadManual_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.DiRouteReadManual_Closing);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DiRouteReadManual_KeyPress);
			this.ResumeLayout(false);

		}

		public DiRouteReadManual()
		{
			InitializeComponent();

			if (MobileDevicePlatform.Type == MobileDevicePlatformType.PocketPC)
			{
				this.Menu = new MainMenu();
			}
		}

		/// <summary>
		/// Localized message texts, read from the resources each time they are used.
		/// </summary>
		static string rsNotAvailable	{ get { return Resources.DiRouteReadManual_NotAvailable; } }
		static string rsInvalidValue	{ get { return Resources.DiRouteReadManual_InvalidValue; } }
		static string rsValueCheckFailed { get { return Resources.DiRouteReadManual_ValueCheckFailed; } }
		static string rsInvalidMeterID	{ get { return Resources.DiRouteReadManual_InvalidMeterID; } }
		static string rsMeterIdDifferent { get { return Resources.DiRouteReadManual_MeterIdDifferent; } }
		static string rsFabNoDifferent	{ get { return Resources.DiRouteReadManual_FabNoDifferent; } }
		static string rsReadMeter		{ get { return Resources.DiRouteReadManual_ReadMeter; } }
		static string rsUpdateMeter		{ get { return Resources.DiRouteReadManual_UpdateMeter; } }


		/// <summary>
		/// Returns true and overwrites p only when the dialog closes with OK, which happens only
		/// after validate has passed. On Cancel, p is left exactly as passed in.
		/// </summary>
		public static bool Execute(ref Params p) 
		{
			DiRouteReadManual dlg = new DiRouteReadManual();
			bool res = false;

			dlg.par = p;

			dlg.fillValues();
			if (UIUtils.ShowDialog(dlg) == DialogResult.OK)
			{
				dlg.getValues();

				p = dlg.par;
				res = true;
			}

			dlg.Dispose();

			return res;
		}

		/// <summary>
		/// Looks up the counter from the last meter type, adds that counter's units to the combo
		/// box and returns its default unit. Items are appended without clearing, so the method
		/// must run only once per dialog.
		/// </summary>
		string fillUnits()
		{
			string unitSetName;
			short counterID;

			MeterType.GetManufacturerAndCounter(par.PlausCheck.LastType, out unitSetName, out counterID);

			foreach (string u in Unit.GetUnitList(counterID))
			{
				cbUnit.Items.Add(u);
			}

			return DataManager.UnitSet.GetUnitByCounterID(counterID);
		}

		/// <summary>
		/// Converts the last value, and the range values when they exist, into newUnit. It then
		/// records newUnit as LastUnit so that the next change converts from the correct source
		/// unit.
		/// </summary>
		void transformLastValues(string newUnit)
		{
			if (par.IsLastReadout)
			{
				SelmeVia.Unit.Transform(par.PlausCheck.LastValue, par.PlausCheck.LastUnit, newUnit, out par.PlausCheck.LastValue);
			}
			if (par.IsLastReadout && par.IsExpected)
			{
				SelmeVia.Unit.Transform(par.PlausCheck.LastADC, par.PlausCheck.LastUnit, newUnit, out par.PlausCheck.LastADC);
				SelmeVia.Unit.Transform(par.PlausCheck.LastADCDev, par.PlausCheck.LastUnit, newUnit, out par.PlausCheck.LastADCDev);
			}
			if (par.IsLastReadout)
			{
				par.PlausCheck.LastUnit = newUnit;
			}
		}

		/// <summary>
		/// Chooses up to three decimals from the last value's fraction. For 12.5 the fraction 0.5
		/// becomes 5.0 and then 0, so one digit is kept and "12.5" is shown. A whole number keeps 0
		/// digits. The same rounding is applied to the expected range.
		/// </summary>
		void fillLastValues()
		{
			if (par.IsLastReadout)
			{
				double val = par.PlausCheck.LastValue - Math.Floor(par.PlausCheck.LastValue);
				int numDigits;
				for (numDigits = 0; numDigits < 3; numDigits++)
				{
					if (val < 0.001 || val > 0.999)
					{
						break;
					}
					val *= 10;
					val -= Math.Floor(val);
				}

				double min = Math.Round(par.PlausCheck.LastValue, numDigits);
				laLR_VALUE.Text = Double.IsNaN(min) ? rsNotAvailable : min.ToString();
				laLR_UNIT.Text = par.PlausCheck.LastUnit;

				if (par.IsExpected)
				{
					min = Math.Round(par.PlausCheck.ExpectedMin, numDigits);
					laExpectedMin.Text = min.ToString();

					min = Math.Round(par.PlausCheck.ExpectedMax, numDigits);
					laExpectedMax.Text = min.ToString();
				}
				else
				{
					laExpectedMin.Text = rsNotAvailable;
					laTo.Text = "";
					laExpectedMax.Text = "";
				}
			}
			else
			{
				laLR_VALUE.Text = rsNotAvailable;
				laLR_UNIT.Text = "";

				laExpectedMin.Text = rsNotAvailable;
				laTo.Text = "";
				laExpectedMax.Text = "";
			}
		}

		/// <summary>
		/// Order matters here. The units list must exist before a unit is chosen, and the last
		/// values must be converted to that unit before they are displayed.
		/// </summary>
		void fillValues()
		{
			this.Text = par.Update ? rsUpdateMeter : rsReadMeter;

			laAddress.Text = par.PlausCheck.Address;
			
			string defaultUnit = fillUnits();
			string unit;
			// A unit supplied by the caller wins. Otherwise the counter's default unit is used.
			if (par.Unit != null && par.Unit != "")
			{
				unit = par.Unit;
			}
			else
			{
				unit = defaultUnit;
			}

			transformLastValues(unit);
			par.Unit = unit;

			fillLastValues();

			if (par.IsLastReadout && par.PlausCheck.LastReadoutDate != null)
			{
				laLR_DT.Text = ((DateTime)par.PlausCheck.LastReadoutDate).ToShortDateString();
			}

			// Shown with three fixed decimals, so 12.5 appears as "12.500".
			if (par.IsValue &&!Double.IsNaN(par.Value))
			{
				tbValue.Text = par.Value.ToString("0.000");
			}
			else
			{
				tbValue.Text = "";
			}
			// An existing value can be edited only in manual mode. A missing value is always
			// editable.
			tbValue.Enabled = !par.IsValue || par.Manual;

			cbUnit.Text = par.Unit;
			cbUnit.Enabled = !par.IsValue || par.Manual;

			laLR_MTRID.Text = par.PlausCheck.LastMeterID;
			// Falls back to the last known meter ID. The field is locked only when an ID was
			// supplied, the dialog is not manual and the meter type reports its own ID.
			tbMeterID.Text = (par.MeterId == null || par.MeterId == "")
								? par.PlausCheck.LastMeterID : par.MeterId;
			tbMeterID.Enabled = (par.MeterId == null || par.MeterId == "")
								|| par.Manual || !MeterType.ReturnsMeterID(par.MeterType);

			laLR_FABNO.Text = par.PlausCheck.LastFabNo;
			tbFabNo.Text = (par.FabNo == null || par.FabNo == "")
								? par.PlausCheck.LastFabNo : par.FabNo;
			tbFabNo.Enabled = (par.FabNo == null || par.FabNo == "")
								|| par.Manual || !MeterType.ReturnsFabNo(par.MeterType);

			tbComment.Text = par.Comment;

			showConsumption();
		}

		/// <summary>
		/// Runs only after validate accepted the input, so Double.Parse gets text that already
		/// parsed once. An empty value also clears the unit.
		/// </summary>
		void getValues()
		{
			par.IsValue = tbValue.Text != "";
			if (par.IsValue)
			{
				par.Value = Double.Parse(tbValue.Text);
				par.Unit = cbUnit.Text;
			}
			else
			{
				par.Unit = "";
			}
			par.MeterId = tbMeterID.Text.Trim();
			par.FabNo = tbFabNo.Text;
			par.Comment = tbComment.Text;
		}

		/// <summary>
		/// Requires a value or a comment; a comment alone passes every later check. With a value, a
		/// meter ID is required. A meter ID or fabrication number that differs from the last one
		/// needs a Yes, which is not the default.
		/// </summary>
		bool validate()
		{
			double value = 0;
			if (tbValue.Text != "") 
			{
				try
				{
					value = Double.Parse(tbValue.Text);
				}
				catch (System.FormatException)
				{
					UIUtils.ErrorBox(this, rsInvalidValue);
					tbValue.Focus();
					return false;
				}
				catch (System.OverflowException)
				{
					UIUtils.ErrorBox(this, rsInvalidValue);
					tbValue.Focus();
					return false;
				}
			}
			if (tbValue.Text == "" && tbComment.Text == "")
			{
				UIUtils.ErrorBox(this, rsInvalidValue);
				tbValue.Focus();
				return false;
			}
			if (tbValue.Text != "")
			{
				if (tbMeterID.Text != "")
				{
					if (par.PlausCheck.LastMeterID != null
						&& par.PlausCheck.LastMeterID != "" 
						&& tbMeterID.Text.Trim() != par.PlausCheck.LastMeterID
						&& UIUtils.YesNoBox(this, rsMeterIdDifferent, DialogResult.No) != DialogResult.Yes)
					{
						tbMeterID.Focus();
						return false;
					}
				}
				else
				{
					UIUtils.ErrorBox(this, rsInvalidMeterID);
					tbMeterID.Focus();
					return false;
				}
			}
			if (tbValue.Text != "" && tbFabNo.Text != ""
				&& par.PlausCheck.LastFabNo != null
				&& par.PlausCheck.LastFabNo != ""
				&& tbFabNo.Text != par.PlausCheck.LastFabNo
				&& UIUtils.YesNoBox(this, rsFabNoDifferent, DialogResult.No) != DialogResult.Yes)
			{
				tbFabNo.Focus();
				return false;
			}

			// The range check applies only when the meter is the same as last time and an expected
			// range exists. A failed check can still be accepted by answering Yes.
			if (tbValue.Text != "")
			{
				if (tbMeterID.Text == "" || tbMeterID.Text.Trim() == par.PlausCheck.LastMeterID)
				{
					if (par.IsLastReadout && par.IsExpected)
					{
						if (!par.PlausCheck.CheckValue(value)
							&& UIUtils.YesNoBox(this, rsValueCheckFailed, DialogResult.No) != DialogResult.Yes)
						{
							tbValue.Focus();
							return false;
						}
					}
				}
			}
			
			return true;
		}
		
		/// <summary>
		/// Shows the typed value minus the last value, for example 1250.5 - 1200 = "50.500". The
		/// figure appears only when the trimmed meter ID exactly equals the last one and the text
		/// parses.
		/// </summary>
		void showConsumption()
		{
			double value = 0;
			if (par.IsLastReadout
				&& String.Compare(par.PlausCheck.LastMeterID, tbMeterID.Text.Trim()) == 0
				&& par.PlausCheck.LastValue != Double.NaN
				&& Utils.TryParse(tbValue.Text, out value))
			{
				laConsumptionValue.Text = (value - par.PlausCheck.LastValue).ToString("0.000");
			}
			else
			{
				laConsumptionValue.Text = "";
			}
		}
		
		private void buOK_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.OK;
		}

		private void buCancel_Click(object sender, EventArgs e)
		{
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// KeyPreview lets the form see these keys first. Enter goes through the same path as the
		/// OK button, so validation still runs in Closing.
		/// </summary>
		private void DiRouteReadManual_KeyPress(object sender, KeyPressEventArgs e)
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

		/// <summary>
		/// Converts the stored last values to the newly chosen unit, then refreshes the labels and
		/// the consumption figure that depend on them.
		/// </summary>
		private void cbUnit_SelectedIndexChanged(object sender, EventArgs e)
		{
			transformLastValues(cbUnit.Text);
			par.Unit = cbUnit.Text;

			fillLastValues();
			showConsumption();
		}

		/// <summary>
		/// Cancelling the close keeps the dialog open with focus on the offending field. Cancel
		/// closes without any checks.
		/// </summary>
		private void DiRouteReadManual_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if (DialogResult == DialogResult.OK)
			{
				e.Cancel = !validate();
			}
		}

		private void DiRouteReadManual_Load(object sender, EventArgs e)
		{
			UIUtils.CenterParent(this, this.Owner);
		}

		/// <summary>
		/// Consumption is recalculated only when the value field loses focus, not on every
		/// keystroke.
		/// </summary>
		private void tbValue_LostFocus(object sender, EventArgs e)
		{
			showConsumption();
		}

	}
}
