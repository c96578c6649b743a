/*
 * Collects the details of a new transponder in a modal dialog and writes them into a
 * ReadingResultRamar. Execute loads the caller's transponder IDs into the combo, shows the dialog,
 * and on OK copies type, meter ID and transponder ID into the result before filling its Record
 * slots. The OK handler, reached by the button or by Enter, closes the dialog only when both the
 * meter ID and the transponder ID are non-blank. The measurement-type combo is enabled only while
 * the first transponder type is selected, and Execute reads its choice only when the parsed
 * transponder type is 898.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using SelmeVia;
using System.ComponentModel;

namespace melroza
{
	/// <summary>
	/// Dialog montrovany pri vytvareni noveho prijimace typu DI
	/// u zarizeni Ramar.
	/// </summary>
	public class DiNewConfigRamar : Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ComboBox cbTranspID;
		private System.Windows.Forms.Label laModuleAddress;
		private System.Windows.Forms.Button buCancel;
		private System.Windows.Forms.Button buOK;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox tbMeterID;
		private System.Windows.Forms.ComboBox cbTranspType;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox cbMeterType;
		private System.Windows.Forms.Label label1;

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
			System.ComponentModel.ComponentResourceManager resources = new SelmeVia.ComponentResourceManagerEx(typeof(DiNewConfigRamar));
			this.cbTranspID = new System.Windows.Forms.ComboBox();
			this.laModuleAddress = new System.Windows.Forms.Label();
			this.buCancel = new System.Windows.Forms.Button();
			this.buOK = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.tbMeterID = new System.Windows.Forms.TextBox();
			this.cbTranspType = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.cbMeterType = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// cbTranspID
			// 
			this.cbTranspID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
			resources.ApplyResources(this.cbTranspID, "cbTranspID");
			this.cbTranspID.Name = "cbTranspID";
			// 
			// laModuleAddress
			// 
			resources.ApplyResources(this.laModuleAddress, "laModuleAddress");
			this.laModuleAddress.Name = "laModuleAddress";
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
			this.buOK.Name = "buOK";
			this.buOK.Click += new System.EventHandler(this.buOK_Click);
			// 
			// label4
			// 
			resources.ApplyResources(this.label4, "label4");
			this.label4.Name = "label4";
			// 
			// tbMeterID
			// 
			resources.ApplyResources(this.tbMeterID, "tbMeterID");
			this.tbMeterID.Name = "tbMeterID";
			// 
			// cbTranspType
			// 
			resources.ApplyResources(this.cbTranspType, "cbTranspType");
			this.cbTranspType.Name = "cbTranspType";
			this.cbTranspType.SelectedIndexChanged += new System.EventHandler(this.cbTranspType_SelectedIndexChanged);
			// 
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.Name = "label2";
			// 
			// cbMeterType
			// 
			resources.ApplyResources(this.cbMeterType, "cbMeterType");
			this.cbMeterType.Name = "cbMeterType";
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// DiNewConfigRamar
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.cbMeterType);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.cbTranspID);
			this.Controls.Add(this.laModuleAddress);
			this.Controls.Add(this.buCancel);
			this.Controls.Add(this.buOK);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.tbMeterID);
			this.Controls.Add(this.cbTranspType);
			this.Controls.Add(this.label2);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DiNewConfigRamar";
			this.KeyDown += new KeyEventHandler(DiNewConfigRamar_KeyDown);
			this.Load += new System.EventHandler(this.DiNewConfigRamar_Load);
			this.ResumeLayout(false);
		}

		#endregion
		// Texty chybovych hlaseni
		private static string rsEmptyMeterID
		{
			get { return Resources.DiNewConfigMBus_NoMeterID; }
		}

		private static string rsEmptyTranspID
		{
			get { return Resources.DiNewConfigRamar_EmptyTranspID; }
		}
		
		/// <summary>
		/// Nastavuje pole transpondderu v komponente.
		/// </summary>
		private string[] transpIDs
		{
			// Setter-only property that appends each ID without clearing the combo, so a second
			// assignment adds to the existing entries; a null array throws inside foreach.
			set
			{
				foreach(string transpID in value)
				{
					cbTranspID.Items.Add(transpID);
				}
			}
		}

		public DiNewConfigRamar()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// Naplneni komponenty typu determinace transpondderu
			ArrayList tTypes = new ArrayList();
			SelmeVia.MeterType.GetList(5, tTypes);
			foreach(short tType in tTypes)
			{
				// Entries equal to 0 are skipped, so the combo lists only non-zero types.
				if(tType != 0)
				{
					cbTranspType.Items.Add(SelmeVia.MeterType.GetName(tType));
				}
			}
			// Setting the index fires cbTranspType_SelectedIndexChanged, which enables cbMeterType
			// because index 0 is selected.
			cbTranspType.SelectedIndex = 0;	// A vybrani prvniho prvku

			// Naplneni komponenty typem mereni
			short[] sa = SelmeVia.MeterType.GetGeneralList();
			foreach(short type in sa)
			{
				cbMeterType.Items.Add(SelmeVia.MeterType.GetName(type));
			}
			cbMeterType.SelectedIndex = 0;		// Vybrani prvniho prvku

			
			// Komponenta nesmi byt editovatelna
			cbTranspType.DropDownStyle = ComboBoxStyle.DropDownList;
			cbMeterType.DropDownStyle = ComboBoxStyle.DropDownList;

			if(MobileDevicePlatform.Type == MobileDevicePlatformType.PocketPC)
			{
				// Vypnuti komponenty jednomo resetu
				this.Menu = new MainMenu();
			}

		}

		/// <summary>
		/// Spousti se funkce pro zobrazeni dialogu.
		/// </summary>
		public static bool Execute(string[] aTranspIDs, ReadingResultRamar aReadingResult)
		{
			bool rResult = false;

			DiNewConfigRamar dialog = new DiNewConfigRamar();

			// Nacteni transpID
			dialog.transpIDs = aTranspIDs;
			// The result is OK only when buOK_Click accepts the input; the Cancel button and
			// Escape both give Cancel.
			if(UIUtils.ShowDialog(dialog) == DialogResult.OK)
			{
				aReadingResult.Type = MeterType.Parse(dialog.cbTranspType.Text);
				aReadingResult.MeterID = dialog.tbMeterID.Text;
				aReadingResult.TransponderID = dialog.cbTranspID.Text;
				
				// Zjisteni manufacturera a counter id
				string manufacturer = DataManager.ManufacturerUnknown;
				short counterIDValue = 0;
				// For any other type the defaults remain: the manufacturer is ManufacturerUnknown
				// and the counter ID is 0.
				if(aReadingResult.Type == 898)
				{
					// specifikace konkretniho typu mereni - M-Bus
					short transpetType = SelmeVia.MeterType.Parse(dialog.cbMeterType.Text);
					SelmeVia.MeterType.GetManufacturerAndCounter(transpetType, out manufacturer, out counterIDValue);
				}
				// GetConfigStr is called only after Type, MeterID and TransponderID have been set
				// above.
				aReadingResult.Record[7] = aReadingResult.GetConfigStr();
				aReadingResult.Record[2] = manufacturer;
				aReadingResult.Record[3] = counterIDValue;
				aReadingResult.Record[4] = aReadingResult.MeterID;
				rResult = true;
			}
			// Runs on both the OK path and the cancel path.
			dialog.Dispose();

			return(rResult);
		}
		
		/// <summary>
		/// Zajistuje vycentrovani dialogu podle aplikace.
		/// </summary>
		private void DiNewConfigRamar_Load(object sender, System.EventArgs e)
		{
			UIUtils.CenterParent(this, Owner);
		}

		// Rizeni aktivity komponent dialogu
		private void cbTranspType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			cbMeterType.Enabled = (cbTranspType.SelectedIndex == 0);
		}

		#region buOk button click
		private void DiNewConfigRamar_KeyDown(object sender, KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Return)
			{
				// Enter goes through the same validation as the OK button; the handler never reads
				// its null arguments.
				buOK_Click(null, null);
			}
			else if(e.KeyCode == Keys.Escape)
			{
				DialogResult = DialogResult.Cancel;
			}
		}

		private void buOK_Click(object sender, System.EventArgs e)
		{
			// Because of Trim, whitespace-only text counts as empty; the first failing field gets
			// focus and the dialog stays open.
			if(tbMeterID.Text.Trim() == "")
			{
				UIUtils.ErrorBox(rsEmptyMeterID);
				tbMeterID.Focus();
			}
			else if(cbTranspID.Text.Trim() == "")
			{
				UIUtils.ErrorBox(rsEmptyTranspID);
				cbTranspID.Focus();
			}
			else
			{
				DialogResult = DialogResult.OK;
			}
		}
		#endregion
	}
}
