/*
 * Edits a transponder's configuration string and previews the meter value it produces. Execute
 * loads the string into the controls with fillValues, shows the dialog, and on OK rebuilds it with
 * getValues, which writes optional keys only when they differ from their defaults. The first tab
 * switch while the pulse count is still empty triggers buRead_Click, which reads the pulse count
 * over the Ramar protocol for the address shown in laID. For the second transponder type, that
 * read also supplies the meter ID, type, multiplier and unit. Every edit funnels into Recalculate,
 * which turns pulses into a value in the base unit and enables Save only when all the numbers
 * parse.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Globalization;
using SelmeVia;
using SelmeVia.Protocols.Ramar;

namespace melroza
{
	/// <summary>
	/// Dialog montrovany pri konfigurovani prijimacu typu DI
	/// u zarizeni Ramar.
	/// </summary>
	public class DiConfigRamar : Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label laTranspID;
		private System.Windows.Forms.Label laID;
		private System.Windows.Forms.Button buCancel;
		private System.Windows.Forms.Button buSave;
		private System.Windows.Forms.Button buRead;
		private Panel panel1;
		private TabControl tcTabs;
		private TabPage tpGeneral;
		private ComboBox cbTranspType;
		private Label laTranspType;
		private TextBox tbMeterID;
		private TextBox tbFabNo;
		private Label label3;
		private Label label4;
		private TabPage tpReading;
		private ComboBox cbMeterType;
		private Label label2;
		private TextBox tbPulseCount;
		private TextBox tbPulseOffset;
		private TextBox tbMultiplier;
		private ComboBox cbMultiplierUnit;
		private TextBox tbMeterOffset;
		private TextBox tbUnit;
		private ComboBox cbMeterUnit;
		private TextBox tbValue;
		private Label label1;
		private Label laIndex;
		private Label laMoffset;
		private Label laMultiplier;
		private Label laPOffset;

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

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new SelmeVia.ComponentResourceManagerEx(typeof(DiConfigRamar));
			this.laTranspID = new System.Windows.Forms.Label();
			this.laID = new System.Windows.Forms.Label();
			this.buCancel = new System.Windows.Forms.Button();
			this.buSave = new System.Windows.Forms.Button();
			this.buRead = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.tcTabs = new System.Windows.Forms.TabControl();
			this.tpGeneral = new System.Windows.Forms.TabPage();
			this.cbTranspType = new System.Windows.Forms.ComboBox();
			this.laTranspType = new System.Windows.Forms.Label();
			this.tbMeterID = new System.Windows.Forms.TextBox();
			this.tbFabNo = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.tpReading = new System.Windows.Forms.TabPage();
			this.cbMeterType = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.tbPulseCount = new System.Windows.Forms.TextBox();
			this.tbPulseOffset = new System.Windows.Forms.TextBox();
			this.tbMultiplier = new System.Windows.Forms.TextBox();
			this.cbMultiplierUnit = new System.Windows.Forms.ComboBox();
			this.tbMeterOffset = new System.Windows.Forms.TextBox();
			this.tbUnit = new System.Windows.Forms.TextBox();
			this.cbMeterUnit = new System.Windows.Forms.ComboBox();
			this.tbValue = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.laIndex = new System.Windows.Forms.Label();
			this.laMoffset = new System.Windows.Forms.Label();
			this.laMultiplier = new System.Windows.Forms.Label();
			this.laPOffset = new System.Windows.Forms.Label();
			this.panel1.SuspendLayout();
			this.tcTabs.SuspendLayout();
			this.tpGeneral.SuspendLayout();
			this.tpReading.SuspendLayout();
			this.SuspendLayout();
			// 
			// laTranspID
			// 
			resources.ApplyResources(this.laTranspID, "laTranspID");
			this.laTranspID.Name = "laTranspID";
			// 
			// laID
			// 
			resources.ApplyResources(this.laID, "laID");
			this.laID.Name = "laID";
			// 
			// buCancel
			// 
			resources.ApplyResources(this.buCancel, "buCancel");
			this.buCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buCancel.Name = "buCancel";
			// 
			// buSave
			// 
			resources.ApplyResources(this.buSave, "buSave");
			this.buSave.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buSave.Name = "buSave";
			// 
			// buRead
			// 
			resources.ApplyResources(this.buRead, "buRead");
			this.buRead.Name = "buRead";
			this.buRead.Click += new System.EventHandler(this.buRead_Click);
			// 
			// panel1
			// 
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Controls.Add(this.tcTabs);
			this.panel1.Name = "panel1";
			// 
			// tcTabs
			// 
			this.tcTabs.Controls.Add(this.tpGeneral);
			this.tcTabs.Controls.Add(this.tpReading);
			resources.ApplyResources(this.tcTabs, "tcTabs");
			this.tcTabs.Name = "tcTabs";
			this.tcTabs.SelectedIndex = 0;
			this.tcTabs.SelectedIndexChanged += new System.EventHandler(this.tcTabs_SelectedIndexChanged);
			// 
			// tpGeneral
			// 
			this.tpGeneral.Controls.Add(this.cbTranspType);
			this.tpGeneral.Controls.Add(this.laTranspType);
			this.tpGeneral.Controls.Add(this.tbMeterID);
			this.tpGeneral.Controls.Add(this.tbFabNo);
			this.tpGeneral.Controls.Add(this.label3);
			this.tpGeneral.Controls.Add(this.label4);
			resources.ApplyResources(this.tpGeneral, "tpGeneral");
			this.tpGeneral.Name = "tpGeneral";
			// 
			// cbTranspType
			// 
			resources.ApplyResources(this.cbTranspType, "cbTranspType");
			this.cbTranspType.Items.Add(resources.GetString("cbTranspType.Items"));
			this.cbTranspType.Items.Add(resources.GetString("cbTranspType.Items1"));
			this.cbTranspType.Name = "cbTranspType";
			this.cbTranspType.SelectedIndexChanged += new System.EventHandler(this.cbTranspType_SelectedIndexChanged);
			// 
			// laTranspType
			// 
			resources.ApplyResources(this.laTranspType, "laTranspType");
			this.laTranspType.Name = "laTranspType";
			// 
			// tbMeterID
			// 
			resources.ApplyResources(this.tbMeterID, "tbMeterID");
			this.tbMeterID.Name = "tbMeterID";
			// 
			// tbFabNo
			// 
			resources.ApplyResources(this.tbFabNo, "tbFabNo");
			this.tbFabNo.Name = "tbFabNo";
			// 
			// label3
			// 
			resources.ApplyResources(this.label3, "label3");
			this.label3.Name = "label3";
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// tpReading
			// 
			this.tpReading.Controls.Add(this.cbMeterType);
			this.tpReading.Controls.Add(this.label2);
			this.tpReading.Controls.Add(this.tbPulseCount);
			this.tpReading.Controls.Add(this.tbPulseOffset);
			this.tpReading.Controls.Add(this.tbMultiplier);
			this.tpReading.Controls.Add(this.cbMultiplierUnit);
			this.tpReading.Controls.Add(this.tbMeterOffset);
			this.tpReading.Controls.Add(this.tbUnit);
			this.tpReading.Controls.Add(this.cbMeterUnit);
			this.tpReading.Controls.Add(this.tbValue);
			this.tpReading.Controls.Add(this.label1);
			this.tpReading.Controls.Add(this.laIndex);
			this.tpReading.Controls.Add(this.laMoffset);
			this.tpReading.Controls.Add(this.laMultiplier);
			this.tpReading.Controls.Add(this.laPOffset);
			resources.ApplyResources(this.tpReading, "tpReading");
			this.tpReading.Name = "tpReading";
			// 
			// cbMeterType
			// 
			resources.ApplyResources(this.cbMeterType, "cbMeterType");
			this.cbMeterType.Name = "cbMeterType";
			this.cbMeterType.SelectedIndexChanged += new System.EventHandler(this.cbMeterType_SelectedIndexChanged);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// tbPulseCount
			// 
			resources.ApplyResources(this.tbPulseCount, "tbPulseCount");
			this.tbPulseCount.Name = "tbPulseCount";
			this.tbPulseCount.ReadOnly = true;
			// 
			// tbPulseOffset
			// 
			resources.ApplyResources(this.tbPulseOffset, "tbPulseOffset");
			this.tbPulseOffset.Name = "tbPulseOffset";
			this.tbPulseOffset.Validated += new EventHandler(IntValidated);
			// 
			// tbMultiplier
			// 
			resources.ApplyResources(this.tbMultiplier, "tbMultiplier");
			this.tbMultiplier.Name = "tbMultiplier";
			this.tbMultiplier.Validated += new System.EventHandler(this.tbMultiplier_Validated);
			// 
			// cbMultiplierUnit
			// 
			resources.ApplyResources(this.cbMultiplierUnit, "cbMultiplierUnit");
			this.cbMultiplierUnit.Name = "cbMultiplierUnit";
			this.cbMultiplierUnit.SelectedIndexChanged += new EventHandler(Recalculate);
			// 
			// tbMeterOffset
			// 
			resources.ApplyResources(this.tbMeterOffset, "tbMeterOffset");
			this.tbMeterOffset.Name = "tbMeterOffset";
			this.tbMeterOffset.Validated += new EventHandler(IntValidated);
			// 
			// tbUnit
			// 
			resources.ApplyResources(this.tbUnit, "tbUnit");
			this.tbUnit.Name = "tbUnit";
			this.tbUnit.ReadOnly = true;
			// 
			// cbMeterUnit
			// 
			resources.ApplyResources(this.cbMeterUnit, "cbMeterUnit");
			this.cbMeterUnit.Items.Add(resources.GetString("cbMeterUnit.Items"));
			this.cbMeterUnit.Items.Add(resources.GetString("cbMeterUnit.Items1"));
			this.cbMeterUnit.Items.Add(resources.GetString("cbMeterUnit.Items2"));
			this.cbMeterUnit.Items.Add(resources.GetString("cbMeterUnit.Items3"));
			this.cbMeterUnit.Items.Add(resources.GetString("cbMeterUnit.Items4"));
			this.cbMeterUnit.Items.Add(resources.GetString("cbMeterUnit.Items5"));
			this.cbMeterUnit.Name = "cbMeterUnit";
			this.cbMeterUnit.SelectedIndexChanged += new EventHandler(Recalculate);
			// 
			// tbValue
			// 
			resources.ApplyResources(this.tbValue, "tbValue");
			this.tbValue.Name = "tbValue";
			this.tbValue.ReadOnly = true;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// laIndex
			// 
			resources.ApplyResources(this.laIndex, "laIndex");
			this.laIndex.Name = "laIndex";
			// 
			// laMoffset
			// 
			resources.ApplyResources(this.laMoffset, "laMoffset");
			this.laMoffset.Name = "laMoffset";
			// 
			// laMultiplier
			// 
			resources.ApplyResources(this.laMultiplier, "laMultiplier");
			this.laMultiplier.Name = "laMultiplier";
			// 
			// laPOffset
			// 
			resources.ApplyResources(this.laPOffset, "laPOffset");
			this.laPOffset.Name = "laPOffset";
			// 
			// DiConfigRamar
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.buRead);
			this.Controls.Add(this.laTranspID);
			this.Controls.Add(this.laID);
			this.Controls.Add(this.buCancel);
			this.Controls.Add(this.buSave);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DiConfigRamar";
			this.Load += new System.EventHandler(this.DiConfigRamar_Load);
			this.KeyDown += new KeyEventHandler(this.DiConfigRamar_KeyDown);
			this.panel1.ResumeLayout(false);
			this.tcTabs.ResumeLayout(false);
			this.tpGeneral.ResumeLayout(false);
			this.tpReading.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
		// Vlastni texty pro tento dialog
		private static string rsInvalidOffsetValue
		{
			get { return Resources.DiConfigRamar_InvalidOffsetValue; }
		}

		private static string rsInvalidMultiplierValue
		{
			get { return Resources.DiConfigRamar_InvalidMultiplierValue; }
		}

		private static string rsCommunicationFailed
		{
			get { return EventTypeResources.rsCommunicationFailure; }
		}
		
		/// <summary>
		/// Nazev zvolene jednotky pro multiplikator.
		/// </summary>
		private string multiplierUnit
		{
			// Removes the two-character "/p" suffix that was added when the unit list was filled,
			// so "m3/p" gives "m3".
			get { return cbMultiplierUnit.Text.Substring(0, cbMultiplierUnit.Text.Length-2); }
		}

		/// <summary>
		/// Inicializuje omponenty / volano ze statickeho Execute.
		/// </summary>
		public DiConfigRamar()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Komponenty nesmi byt editovatelne
			cbTranspType.DropDownStyle = ComboBoxStyle.DropDownList;
			cbMeterType.DropDownStyle = ComboBoxStyle.DropDownList;
			cbMultiplierUnit.DropDownStyle = ComboBoxStyle.DropDownList;
			cbMeterUnit.DropDownStyle = ComboBoxStyle.DropDownList;

			// Naplneni komponenty typem mereni
			foreach(short type in SelmeVia.MeterType.GetGeneralList())
			{
				cbMeterType.Items.Add(SelmeVia.MeterType.GetName(type));
			}
			
			// On Pocket PC each field is stretched to end bigHorMargin short of its tab page's
			// right edge; for a page width of 240, a Left of 80 and a margin of 4, the width is
			// 156.
			if(MobileDevicePlatform.Type == MobileDevicePlatformType.PocketPC)
			{
				// Vypnuti komponenty jednomo resetu
				this.Menu = new MainMenu();
				
				// Zmena velikosti komponent z hlediska rozliseni
				int bigHorMargin = UIUtils.ScaleSize(2, CurrentAutoScaleDimensions.Width);
				cbTranspType.Width = tpGeneral.ClientSize.Width-cbTranspType.Left-bigHorMargin;
				tbMeterID.Width = cbTranspType.Width;
				tbFabNo.Width = cbTranspType.Width;

				cbMeterType.Width = tpReading.ClientSize.Width-cbMeterType.Left-bigHorMargin;
				tbPulseCount.Width = cbMeterType.Width;
				tbPulseOffset.Width = cbMeterType.Width;
				cbMultiplierUnit.Width = tpReading.ClientSize.Width-cbMultiplierUnit.Left-bigHorMargin;
				cbMeterUnit.Width = tpReading.ClientSize.Width-cbMeterUnit.Left-bigHorMargin;
				tbUnit.Width = cbMeterUnit.Width;
			}
		}

		/// <summary>
		/// Spousti se funkce pro zobrazeni dialogu.
		/// </summary>
		public static bool Execute(ref string aConfigStr)
		{
			using(DiConfigRamar dialog = new DiConfigRamar())
			{
				// Vyplneni hodnot dialogu
				dialog.fillValues(aConfigStr);
				// For any result other than OK, the caller's string is left unchanged.
				if(dialog.ShowDialog() != DialogResult.OK)
				{
					return false;
				}
				aConfigStr = dialog.getValues();
			}

			return true;
		}
		
		/// <summary>
		/// Zajistuje vycentrovani dialogu podle aplikace.
		/// </summary>
		private void DiConfigRamar_Load(object sender, System.EventArgs e)
		{
			UIUtils.CenterParent(this, Owner);
		}

		/// <summary>
		/// Naplni zadane pole podle hodnot v dialogu.
		/// </summary>
		private void fillValues(string aConfigStr)
		{
			ConfigStr cStr = new ConfigStr(aConfigStr);
			
			// Zpracovani hodnot z GUI
			short ttVal = 898;
			string ttStr = cStr["Type"];
			if(ttStr != null)
			{
				ttVal = short.Parse(ttStr);
			}
			laID.Text = cStr["RMAdd"];
			cbTranspType.SelectedIndex = ((ttVal == 899) ? 1 : 0);
			tbMeterID.Text = cStr["ID"];
			tbFabNo.Text = cStr["FN"];
			// A missing MType gives 256. When the name is found, selecting it fires
			// cbMeterType_SelectedIndexChanged, which fills both unit lists and tbUnit before the
			// MltpU and MUnit defaults below read tbUnit. Its Recalculate call fails while
			// tbPulseCount is empty, so Save starts disabled.
			short meterType = 256;
			ttStr = cStr["MType"];
			if(ttStr != null)
			{
				meterType = short.Parse(ttStr);
			}
			cbMeterType.SelectedItem = SelmeVia.MeterType.GetName(meterType);
			int intVal;
			ttStr = cStr["POff"];
			// Kontola konverze hodnoty
			if(!SelmeVia.Utils.TryParse(ttStr, out intVal))
			{
				// A missing or unparsable POff shows "0"; valid text is kept exactly as stored.
				ttStr = "0";
			}
			tbPulseOffset.Text = ttStr;
			double doubleVal;
			ttStr = cStr["Mltp"];
			// Kontola konverze hodnoty
			if(!SelmeVia.Utils.TryParseInvariant(ttStr, out doubleVal))
			{
				doubleVal = 1;
			}
			tbMultiplier.Text = doubleVal.ToString();
			ttStr = cStr["MltpU"];
			if(ttStr == null || ttStr == "")
			{
				ttStr = tbUnit.Text;
			}
			// An empty MltpU defaults to the base unit, and "/p" is appended so the text matches
			// the entries in the list.
			cbMultiplierUnit.SelectedItem = ttStr + "/p";
			ttStr = cStr["MOff"];
			// Kontola konverze hodnoty
			if(!SelmeVia.Utils.TryParse(ttStr, out intVal))
			{
				ttStr = "0";
			}
			tbMeterOffset.Text = ttStr;
			ttStr = cStr["MUnit"];
			if(ttStr == null || ttStr == "")
			{
				ttStr = tbUnit.Text;
			}
			cbMeterUnit.SelectedItem = ttStr;
		}

		/// <summary>
		/// Vrati pole s hodnotami zapsanymi v dialogu.
		/// </summary>
		private string getValues()
		{
			// Type, RMAdd, ID, FN and MType are always written. POff 0, Mltp 1, MOff 0, and MltpU
			// or MUnit equal to the base unit are left out, which fillValues restores as its
			// defaults.
			ConfigStr cStr = new ConfigStr();
			
			// Typ mereni
			cStr["Type"] = (((cbTranspType.SelectedIndex == 1) ? 899 : 898).ToString());
			// ID modulu
			cStr["RMAdd"] = laID.Text;
			// ID merice
			cStr["ID"] = tbMeterID.Text;
			// Tovarni cislo
			cStr["FN"] = tbFabNo.Text;
			// Typ merice
			cStr["MType"] = SelmeVia.MeterType.Parse(cbMeterType.Text).ToString();
			// Pulse offset
			if(int.Parse(tbPulseOffset.Text) != 0)
			{
				cStr["POff"] = tbPulseOffset.Text;
			}
			// Multiplier
			double multiplier = double.Parse(tbMultiplier.Text);
			if(multiplier != 1)
			{
				// The invariant culture keeps the decimal separator a period, e.g. "0.5", so
				// fillValues can read it back on any device locale.
				cStr["Mltp"] = multiplier.ToString(CultureInfo.InvariantCulture);
			}
			// Multiplier unit
			if(multiplierUnit != tbUnit.Text)
			{
				cStr["MltpU"] = multiplierUnit;
			}
			// Meter offset
			if(int.Parse(tbMeterOffset.Text) != 0)
			{
				cStr["MOff"] = tbMeterOffset.Text;
			}
			// Meter unit
			if(cbMeterUnit.Text != tbUnit.Text)
			{
				cStr["MUnit"] = cbMeterUnit.Text;
			}

			// Zpracovani
			int configMeterType = SelmeVia.MeterType.Parse(cbMeterType.Text);
			if(configMeterType != 256)
			{
				cStr["MType"] = configMeterType.ToString();
			}
			return(cStr.ToString());
		}

		#region Pocitani celorozsahovych hodnot
		private void cbTranspType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Index 1 locks every editable setting, because buRead_Click fills those values from
			// the device reading instead.
			if(cbTranspType.SelectedIndex == 1)
			{
				tbMeterID.Enabled = false;
				cbMeterType.Enabled = false;
				tbPulseOffset.Enabled = false;
				tbMultiplier.Enabled = false;
				cbMultiplierUnit.Enabled = false;
				tbMeterOffset.Enabled = false;
				cbMeterUnit.Enabled = false;
			}
			else
			{
				tbMeterID.Enabled = true;
				cbMeterType.Enabled = true;
				tbPulseOffset.Enabled = true;
				tbMultiplier.Enabled = true;
				cbMultiplierUnit.Enabled = true;
				tbMeterOffset.Enabled = true;
				cbMeterUnit.Enabled = true;
			}
		}

		private void cbMeterType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			string manufacturer;
			short counter;
			// Zjisteni defaultni nastaveni wildcoumteru
			short meterType = SelmeVia.MeterType.Parse(cbMeterType.Text);
			// The counter from this lookup selects the unit list. Each unit is added twice: plain
			// for the meter unit and with "/p" for the multiplier.
			SelmeVia.MeterType.GetManufacturerAndCounter(meterType, out manufacturer, out counter);
			cbMeterUnit.Items.Clear();
			cbMultiplierUnit.Items.Clear();
			foreach(string unit in SelmeVia.Unit.GetUnitList(counter))
			{
				cbMeterUnit.Items.Add(unit);
				cbMultiplierUnit.Items.Add(unit + "/p");
			}
			// Vybrani jednotky podle merice
			string unitName = DataManager.UnitSet.GetUnitByCounterID(counter);
			cbMultiplierUnit.SelectedItem = unitName + "/p";
			cbMeterUnit.SelectedItem = unitName;
			tbUnit.Text = unitName;
			// Prepocitani hodnoty
			Recalculate(null, null);
		}
		#endregion

		private void DiConfigRamar_KeyDown(object sender, KeyEventArgs e)
		{
			switch(e.KeyCode)
			{
				case Keys.Enter:
					// Enter saves only while Save is enabled, that is, only when the last
					// Recalculate succeeded.
					if(buSave.Enabled)
					{
						DialogResult = DialogResult.OK;
					}
					break;
				case Keys.Escape:
					DialogResult = DialogResult.Cancel;
					break;
			}
		}

		#region Prepocet hodnoty celorozsahoveho prepocitavace
		/// <summary>
		/// Prepocita hodnotu z impulzu podle zadaneho nastaveni.
		/// </summary>
		private void Recalculate(object sender, EventArgs e)
		{
			try
			{
				// The value is (pulses − pulse offset) × multiplier, converted from the multiplier
				// unit to the meter unit, then the meter offset is added and the sum is converted
				// to the base unit. With 1500 pulses, offset 500, multiplier 0.01 and every unit
				// m3, this gives 1000 × 0.01 = 10, plus a meter offset of 10, shown as 20.
				int impulseCount = int.Parse(tbPulseCount.Text);
				double.Parse(tbMultiplier.Text);
				double value = (impulseCount - int.Parse(tbPulseOffset.Text)) * double.Parse(tbMultiplier.Text);
				// If this conversion returns false, tbValue and the Save state are left as they
				// were.
				if(Unit.Transform(value, multiplierUnit, cbMeterUnit.Text, out value))
				{
					value += int.Parse(tbMeterOffset.Text);
					Unit.Transform(value, cbMeterUnit.Text, tbUnit.Text, out value);
					tbValue.Text = value.ToString();
					buSave.Enabled = true;
				}
			}
			catch
			{
				// Any parse failure, such as empty, non-numeric or out-of-range text, disables
				// Save.
				buSave.Enabled = false;
			}
		}

		private void IntValidated(object sender, EventArgs e)
		{
			int intVal;
			// Shared by both offset boxes. Invalid text shows an error and returns focus to the
			// box, so Recalculate runs only on valid integers.
			if(!SelmeVia.Utils.TryParse(((TextBox)sender).Text, out intVal))
			{
				buSave.Enabled = false;
				UIUtils.ErrorBox(this, rsInvalidOffsetValue);
				((TextBox)sender).Focus();
			}
			else
			{
				Recalculate(null, null);
			}
		}

		private void tbMultiplier_Validated(object sender, EventArgs e)
		{
			double doubleVal;
			// Parsed in the current culture, the same culture fillValues uses to display the
			// multiplier.
			if(!SelmeVia.Utils.TryParse(((TextBox)sender).Text, out doubleVal))
			{
				buSave.Enabled = false;
				UIUtils.ErrorBox(this, rsInvalidMultiplierValue);
				((TextBox)sender).Focus();
			}
			else
			{
				Recalculate(null, null);
			}
		}

		private void tcTabs_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The automatic read happens only while the pulse count is empty. After a failed read
			// it is set to "0", so later tab switches don't read again and the preview uses zero
			// pulses.
			if(tbPulseCount.Text == "")
			{
				buRead_Click(null, null);
				// V pripade neuspesneho cteni nastavi vychozi hodnotu
				if(tbPulseCount.Text == "")
				{
					tbPulseCount.Text = "0";
					Recalculate(null, null);
				}
			}
		}
		#endregion

		private void buRead_Click(object sender, System.EventArgs e)
		{
			// Zmena formulare
			string error = null;
			VelleriaProtocolRamar protRamar = DataManager.Instance.ProtocolRamar;
			// The form is disabled and the progress display shown during the read, then both are
			// restored before any error box appears.
			this.Enabled = false;
			FoProgress.Show(this);
			try
			{
				// A false return takes the protocol's ErrorMessage as the error text.
				if(!protRamar.ReadOneMeter(laID.Text))
				{
					error = protRamar.ErrorMessage;
				}
			}
			catch(SelmeVia.Communication.ComException ce)
			{
				error = ce.Message;
			}
			this.Enabled = true;
			FoProgress.Hide();
			if(error != null)
			{
				UIUtils.ErrorBox(this, error);
			}
			else
			{
				// Protokol vraci jednu hodnotu (pocet impulsu)
				RamarReadoutValue reading = protRamar.Values[0];
				// Kontrola, jestli se load provedl v poradku (u AES)
				if(cbTranspType.SelectedIndex == 1 && reading.Flags == 128)
				{
					UIUtils.ErrorBox(this, rsCommunicationFailed);
				}
				else
				{
					tbPulseCount.Text = reading.Value.ToString();
					// V pripade celorozsahovych transpondder se nastavuje i ID merice a jeho nastaveni
					double multiplier;
					string unit;
					short minibusType;
					if(cbTranspType.SelectedIndex == 1)
					{
						tbMeterID.Text = reading.TransponderID;
						// Zjisteni parametru celorozsahoveho prepocitatele
						if(ReadingResultRamar.GetMinibusParams(reading.Flags, out multiplier, out unit, out minibusType))
						{
							// The meter type is selected first, because its handler refills the
							// unit lists that the unit selection below depends on.
							cbMeterType.SelectedItem = SelmeVia.MeterType.GetName(minibusType);
							tbMultiplier.Text = multiplier.ToString();
							cbMeterUnit.SelectedItem = unit;
						}
					}
					// Runs last so the preview uses the new pulse count and any settings taken
					// from the reading.
					Recalculate(null, null);
				}
			}
		}
	}
}
