/*
 * Dialog that collects the options for reading either the data logger or the monthly values of an
 * AlrenoRF module, and saves them in the RDT configuration. Execute builds the form, LoadValues
 * fills the address list, the content checkboxes and the date pickers, the modal dialog runs, and
 * on OK StoreValues writes the address, content bitmask, date range and period back and saves the
 * configuration. Whenever the address text parses, cbModuleAddress_TextChanged looks for a recent
 * stored-values file or else a route or planning-table readout, decodes its SEMI telegram and
 * fills the logger property, the recent and reset timestamps and _Period. Closing with OK is
 * blocked while Validate fails.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using SelmeVia;
using SelmeVia.Protocols.AlrenoRF;

namespace melroza
{
	/// <summary>
	/// Summary description for DiLoggerReadOptions.
	/// </summary>
	public class DiLoggerReadOptionsAlrenoRF : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ComboBox cbModuleAddress;
		private System.Windows.Forms.Label laModuleAddress;
		private System.Windows.Forms.Label laLoggerProperty;
		private System.Windows.Forms.TextBox tbLoggerProperty;
		private System.Windows.Forms.DateTimePicker dtpFrom;
		private System.Windows.Forms.Label laFrom;
		private System.Windows.Forms.Label laTo;
		private System.Windows.Forms.DateTimePicker dtpTo;
		private System.Windows.Forms.Panel paLogContent;
		private System.Windows.Forms.Button buCancel;
		private System.Windows.Forms.Button buOK;
		private System.Windows.Forms.Label laMin;
		private System.Windows.Forms.TextBox tbReset;
		private System.Windows.Forms.Label laReset;
		private System.Windows.Forms.TextBox tbRecent;
		private System.Windows.Forms.Label label1;

		private DataManager _DataManager;
		private ConfigurationFileXml _RdtConfig;
		/// <summary>
		/// One checkbox per content bit, where index i stands for bit 1&lt;&lt;i, so the array
		/// order must match the bit order used by GetLogContent and LoadValues.
		/// </summary>
		private CheckBox[] _LogContentCheckBoxes;
		/// <summary>
		/// Set by cbModuleAddress_TextChanged and left at DateTime.MinValue when nothing was found;
		/// LoadValues treats MinValue as "no value".
		/// </summary>
		private DateTime _TimeRecent;
		private DateTime _TimeReset;
		/// <summary>
		/// Written to the configuration by StoreValues; it stays Disabled unless an iPerl telegram
		/// was decoded for the current address.
		/// </summary>
		private LoggerPeriod _Period;
		/// <summary>
		/// Set once in LoadValues; chooses whether GetSEMIFromReadoutBin searches the route table
		/// or the planning table.
		/// </summary>
		private bool _Route;
		/// <summary>
		/// Set once in LoadValues; selects the logger or the monthly-value configuration keys, date
		/// formats and the way the decoded telegram is read.
		/// </summary>
		private bool _DataLogger;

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
			System.ComponentModel.ComponentResourceManager resources = new SelmeVia.ComponentResourceManagerEx(typeof(DiLoggerReadOptionsAlrenoRF));
			this.cbModuleAddress = new System.Windows.Forms.ComboBox();
			this.laModuleAddress = new System.Windows.Forms.Label();
			this.laLoggerProperty = new System.Windows.Forms.Label();
			this.tbLoggerProperty = new System.Windows.Forms.TextBox();
			this.dtpFrom = new System.Windows.Forms.DateTimePicker();
			this.laFrom = new System.Windows.Forms.Label();
			this.laTo = new System.Windows.Forms.Label();
			this.dtpTo = new System.Windows.Forms.DateTimePicker();
			this.paLogContent = new System.Windows.Forms.Panel();
			this.buCancel = new System.Windows.Forms.Button();
			this.buOK = new System.Windows.Forms.Button();
			this.laMin = new System.Windows.Forms.Label();
			this.tbReset = new System.Windows.Forms.TextBox();
			this.laReset = new System.Windows.Forms.Label();
			this.tbRecent = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// cbModuleAddress
			// 
			this.cbModuleAddress.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
			resources.ApplyResources(this.cbModuleAddress, "cbModuleAddress");
			this.cbModuleAddress.Name = "cbModuleAddress";
			this.cbModuleAddress.TextChanged += new System.EventHandler(this.cbModuleAddress_TextChanged);
			// 
			// laModuleAddress
			// 
			resources.ApplyResources(this.laModuleAddress, "laModuleAddress");
			this.laModuleAddress.Name = "laModuleAddress";
			// 
			// laLoggerProperty
			// 
			resources.ApplyResources(this.laLoggerProperty, "laLoggerProperty");
			this.laLoggerProperty.Name = "laLoggerProperty";
			// 
			// tbLoggerProperty
			// 
			resources.ApplyResources(this.tbLoggerProperty, "tbLoggerProperty");
			this.tbLoggerProperty.Name = "tbLoggerProperty";
			this.tbLoggerProperty.ReadOnly = true;
			this.tbLoggerProperty.TabStop = false;
			// 
			// dtpFrom
			// 
			resources.ApplyResources(this.dtpFrom, "dtpFrom");
			this.dtpFrom.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpFrom.Name = "dtpFrom";
			// 
			// laFrom
			// 
			resources.ApplyResources(this.laFrom, "laFrom");
			this.laFrom.Name = "laFrom";
			// 
			// laTo
			// 
			resources.ApplyResources(this.laTo, "laTo");
			this.laTo.Name = "laTo";
			// 
			// dtpTo
			// 
			resources.ApplyResources(this.dtpTo, "dtpTo");
			this.dtpTo.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this.dtpTo.Name = "dtpTo";
			// 
			// paLogContent
			// 
			resources.ApplyResources(this.paLogContent, "paLogContent");
			this.paLogContent.BackColor = System.Drawing.SystemColors.Window;
			this.paLogContent.Name = "paLogContent";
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
			// 
			// laMin
			// 
			resources.ApplyResources(this.laMin, "laMin");
			this.laMin.Name = "laMin";
			// 
			// tbReset
			// 
			resources.ApplyResources(this.tbReset, "tbReset");
			this.tbReset.Name = "tbReset";
			this.tbReset.ReadOnly = true;
			this.tbReset.TabStop = false;
			// 
			// laReset
			// 
			resources.ApplyResources(this.laReset, "laReset");
			this.laReset.Name = "laReset";
			// 
			// tbRecent
			// 
			resources.ApplyResources(this.tbRecent, "tbRecent");
			this.tbRecent.Name = "tbRecent";
			this.tbRecent.ReadOnly = true;
			this.tbRecent.TabStop = false;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// DiLoggerReadOptionsAlrenoRF
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.tbRecent);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.tbReset);
			this.Controls.Add(this.laReset);
			this.Controls.Add(this.laMin);
			this.Controls.Add(this.buCancel);
			this.Controls.Add(this.buOK);
			this.Controls.Add(this.paLogContent);
			this.Controls.Add(this.laTo);
			this.Controls.Add(this.dtpTo);
			this.Controls.Add(this.laFrom);
			this.Controls.Add(this.dtpFrom);
			this.Controls.Add(this.tbLoggerProperty);
			this.Controls.Add(this.laLoggerProperty);
			this.Controls.Add(this.cbModuleAddress);
			this.Controls.Add(this.laModuleAddress);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DiLoggerReadOptionsAlrenoRF";
			this.Load += new System.EventHandler(this.DiLoggerReadOptionsAlrenoRF_Load);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.DiLoggerReadOptionsAlrenoRF_Paint);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.DiLoggerReadOptionsAlrenoRF_Closing);
			this.ResumeLayout(false);

		}

		#region Resources
		static string rsDayOfTheMonth { get { return Resources.DiLoggerReadOptionsAlrenoRF_DayOfTheMonth; } }
		static string rsLoggerPeriod { get { return Resources.DiLoggerReadOptionsAlrenoRF_LoggerPeriod; } }

		static string rsInvalidAddress { get { return Resources.DiNewConfigScout_InvalidRepAddrFmt; } }
		static string rsTimeToGreaterThenFrom { get { return Resources.DiLoggerReadOptionsAlrenoRF_TimeToGreaterThenFrom; } }
		static string rsNoLogContentSelected { get { return Resources.DiLoggerReadOptionsAlrenoRF_NoLogContentSelected; } }

		static string rsReadDataLogger { get { return Resources.DiLoggerReadOptionsAlrenoRF_ReadDataLogger; } }
		static string rsReadMonthlyValues { get { return Resources.DiLoggerReadOptionsAlrenoRF_ReadMonthlyValues; } }
		#endregion

		#region Main function
		/// <summary>
		/// Shows the dialog and stores the read options when confirmed
		/// </summary>
		/// <param name="aAddress">module address preselected in the dialog</param>
		/// <param name="aDataLogger">true for data logger, false for monthly values</param>
		/// <param name="aRoute">true to search readouts in the route, false in the planning table</param>
		public static bool Execute(string aAddress, bool aDataLogger, bool aRoute)
		{
			// LoadValues must run before the dialog is shown, and StoreValues runs only when the
			// dialog closed with OK, which also means Validate has passed.
			bool result=false;

			DiLoggerReadOptionsAlrenoRF dialog=new DiLoggerReadOptionsAlrenoRF();
			dialog.LoadValues(aAddress, aDataLogger, aRoute);
			if(UIUtils.ShowDialog(dialog)==DialogResult.OK)
			{
				dialog.StoreValues();
				result=true;
			}
			dialog.Dispose();

			return result;
		}
		#endregion

		#region Construction and destruction
		/// <summary>
		/// Default constructor
		/// </summary>
		public DiLoggerReadOptionsAlrenoRF()
		{
			InitializeComponent();

			_DataManager=DataManager.Instance;
			_RdtConfig=DataManager.Instance.RdtConfig;

			// The checkboxes are created here because LoadValues indexes _LogContentCheckBoxes and
			// would fail if the array did not exist yet.
			_LogContentCheckBoxes=CreateLogContentCheckBoxes(paLogContent);
			if(MobileDevicePlatform.Type==MobileDevicePlatformType.PocketPC)
			{
				this.Menu=new MainMenu();
			}
		}
		#endregion

		#region Events
		private void DiLoggerReadOptionsAlrenoRF_Load(object sender, System.EventArgs e)
		{
			UIUtils.CenterParent(this, Owner);
		}

		private void DiLoggerReadOptionsAlrenoRF_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			if(DialogResult==DialogResult.OK)
			{
				// Keeps the dialog open when OK was pressed with invalid input; Cancel closes
				// without any checks.
				e.Cancel=!Validate();
			}
		}
		#endregion

		private bool Validate()
		{
			AlrenoRFAddress address;
			string errMsg=null;
			Control errCtrl=null;
			// Checks run in order (address, then date range, then content) and only the first
			// failure is reported, with focus moved to the offending control.
			if(!AlrenoRFAddress.TryParse(cbModuleAddress.Text.Trim(), out address))
			{
				errMsg=rsInvalidAddress;
				errCtrl=cbModuleAddress;
			}
			else if(dtpFrom.Value<dtpTo.Value)
			{
				errMsg=rsTimeToGreaterThenFrom;
				errCtrl=dtpTo;
			}
			else
			{
				AlrenoRFLogContent content=GetLogContent();
				if(content==AlrenoRFLogContent.None)
				{
					errMsg=rsNoLogContentSelected;
					errCtrl=paLogContent;
				}
			}

			if(errMsg!=null)
			{
				UIUtils.ErrorBox(this, errMsg);
				errCtrl.Focus();
				return false;
			}

			return true;
		}
		private void LoadValues(string aAddress, bool aDataLogger, bool aRoute)
		{
			_DataLogger=aDataLogger;
			_Route=aRoute;

			// load AlrenoRF address into ComboBox
			LoadLastAlrenoRFAddresses();
			// Example: if aAddress is absent from the stored list, it is inserted at index 0 and
			// selected; if aAddress is empty and the list is not empty, SelectedIndex becomes -1
			// and nothing is preselected.
			int addressIndex=cbModuleAddress.Items.IndexOf(aAddress);
			if(addressIndex<0 && !string.IsNullOrEmpty(aAddress))
			{
				cbModuleAddress.Items.Insert(0, aAddress);
				addressIndex=0;
			}
			if(cbModuleAddress.Items.Count>0)
			{
				cbModuleAddress.SelectedIndex=addressIndex;
			}

			// input properties dependend on device=>dialog title, Minute/Day-of-the-month
			// log content bit defaults
			// date time default
			string rdtContent;
			string rdtTo;
			int defMonthOffset;
			if(aDataLogger)
			{
				Text=rsReadDataLogger;
				laLoggerProperty.Text=rsLoggerPeriod;
				dtpFrom.CustomFormat="dd.MM.yyyy HH:mm";
				dtpTo.CustomFormat="dd.MM.yyyy HH:mm";

				rdtContent=DataManager.rdtAlrenoRFLoggerContent;
				rdtTo=DataManager.rdtAlrenoRFLoggerTo;
				defMonthOffset=-1;
			}
			else
			{
				Text=rsReadMonthlyValues;
				laLoggerProperty.Text=rsDayOfTheMonth;
				// Monthly mode right-aligns the read-only property box with the address combo and
				// hides the minute label.
				tbLoggerProperty.Left=cbModuleAddress.Right-tbLoggerProperty.Width;
				laMin.Visible=false;
				dtpFrom.CustomFormat="MMMM yyyy";
				dtpTo.CustomFormat="MMMM yyyy";

				rdtContent=DataManager.rdtAlrenoRFFDRContent;
				rdtTo=DataManager.rdtAlrenoRFFDRTo;
				defMonthOffset=-12;
			}

			// log content checkboxes
			ushort logContent=(ushort)_RdtConfig.GetValue(
				DataManager.rdtAlrenoRF,
				rdtContent,
				typeof(UInt16),
				(UInt16)AlrenoRFLogContent.Alreno);
			// The counter variable is reused to walk the content bits. Example: a stored value of
			// 0x0005 checks boxes 0 and 2 and clears the rest.
			for(addressIndex=0; addressIndex<(int)AlrenoRFLogContent.Max; addressIndex++)
			{
				_LogContentCheckBoxes[addressIndex].Checked=((logContent&(1<<addressIndex))!=0);
			}

			// time end dtp, recent or reset time or stored there, last resort: now minus 12 or 1 months
			DateTime to=_TimeRecent;
			if(to==DateTime.MinValue)
			{
				to=_TimeReset;
			}
			if(to==DateTime.MinValue)
			{
				to=(DateTime)_RdtConfig.GetValue(
					DataManager.rdtAlrenoRF,
					rdtTo,
					typeof(DateTime),
					DateTime.MinValue);
			}
			if(to==DateTime.MinValue)
			{
				to=DateTime.Now.AddMonths(defMonthOffset);
			}

			dtpFrom.Value=DateTime.Now;
			dtpTo.Value=to;
		}
		private void StoreValues()
		{
			// read specific data
			string rdtAddress;
			string rdtContent;
			string rdtFrom;
			string rdtTo;
			string rdtPeriod;
			if(_DataLogger)
			{
				rdtAddress=DataManager.rdtAlrenoRFLoggerAddress;
				rdtContent=DataManager.rdtAlrenoRFLoggerContent;
				rdtFrom=DataManager.rdtAlrenoRFLoggerFrom;
				rdtTo=DataManager.rdtAlrenoRFLoggerTo;
				rdtPeriod=DataManager.rdtAlrenoRFLoggerPeriod;
			}
			else
			{
				rdtAddress=DataManager.rdtAlrenoRFFDRAddress;
				rdtContent=DataManager.rdtAlrenoRFFDRContent;
				rdtFrom=DataManager.rdtAlrenoRFFDRFrom;
				rdtTo=DataManager.rdtAlrenoRFFDRTo;
				rdtPeriod=DataManager.rdtAlrenoRFFDRPeriod;
			}

			// save elements
			AlrenoRFAddress address=AlrenoRFAddress.Parse(cbModuleAddress.Text.Trim());
			_RdtConfig.SetValue(DataManager.rdtAlrenoRF, rdtAddress, address.ToString());
			_RdtConfig.SetValue(DataManager.rdtAlrenoRF, rdtContent, (UInt16)GetLogContent());
			_RdtConfig.SetValue(DataManager.rdtAlrenoRF, rdtFrom, dtpFrom.Value);
			_RdtConfig.SetValue(DataManager.rdtAlrenoRF, rdtTo, dtpTo.Value);
			_RdtConfig.SetValue(DataManager.rdtAlrenoRF, rdtPeriod, (UInt16)_Period);
			// Nothing is persisted until Save is called after all five values have been set.
			_RdtConfig.Save();
		}
		private CheckBox[] CreateLogContentCheckBoxes(Panel aParent)
		{
			CheckBox[] result=new CheckBox[(int)AlrenoRFLogContent.Max];

			int top=2;

			// subtract the scrollbar width from the panel width
			int width;
			if(MobileDevicePlatform.Type==MobileDevicePlatformType.PocketPC)
			{
				// The panel width is reduced by a scrollbar allowance so the checkbox text is not
				// covered when the list scrolls; on PocketPC the allowance is scaled to the
				// current DPI.
				width=aParent.Width-UIUtils.ScaleSize(16, CurrentAutoScaleDimensions.Width);
			}
			else
			{
				width=aParent.Width-25;
			}

			ushort logBit=1;
			for(int i=0; i<(int)AlrenoRFLogContent.Max; i++)
			{
				CheckBox cb=new CheckBox();
				cb.Parent=aParent;
				cb.Top=top;
				cb.Left=5;
				cb.Width=width;
				// Height scales with DPI: 17 pixels at 96 DPI, 34 at 192.
				cb.Height=(int)(17*AutoScaleDimensions.Height/96);
				cb.Font=cbModuleAddress.Font;
				cb.Text=AlrenoRFLogContent.ToString(logBit);
				// The Tag keeps the checkbox's bit value, which doubles each pass (1, 2, 4, …) and
				// matches bit i of the array index.
				cb.Tag=logBit;
				logBit=(ushort)(logBit<<1);
				top+=cb.Height;

				result[i]=cb;
			}

			return result;
		}
		private void LoadLastAlrenoRFAddresses()
		{
			// store alreno addresses
			string[] addresses=_DataManager.LoadLastAlrenoRFAddresses();

			// Clearing first prevents duplicates when the list is loaded again.
			cbModuleAddress.Items.Clear();
			foreach(string address in addresses)
			{
				cbModuleAddress.Items.Add(address);
			}
		}
		private void cbModuleAddress_TextChanged(object sender, System.EventArgs e)
		{
			// check if address in textbox is correct
			AlrenoRFAddress address;
			string addressString=cbModuleAddress.Text.Trim();
			if(!AlrenoRFAddress.TryParse(addressString, out address))
			{
				// Partial or invalid text leaves the previous property and timestamp fields
				// untouched until the address parses.
				return;
			}

			// -1 means "no value found" and leads to an empty property box below.
			int intValue=-1;
			_TimeRecent=DateTime.MinValue;
			_TimeReset=DateTime.MinValue;
			_Period=LoggerPeriod.Disabled;

			// this->recent file or route/planning table readout-file with this address
			SIRTTelegramSEMI semi=null;
			// The recent file is tried first; if it is missing or holds no raw stored-value
			// element, the route or planning-table readout is searched.
			string binFile=DataManager.Instance.GetStoredValuesRecentFileName(7, addressString, _DataLogger, out _TimeRecent);
			if(binFile!=null)
			{
				semi=GetSEMIFromLoggerBin(binFile);
			}
			if(semi==null)
			{
				// search in route/pt as last resort
				semi=GetSEMIFromReadoutBin(address);
			}

			// when data found get valus in tbLoggerProperty andreset/recent timestamps
			if(semi!=null)
			{
				SEMIData data=semi.RadioData;
				if(data is SEMIDataiPerl)
				{
					SEMIDataiPerl iperl=(SEMIDataiPerl)data;
					if(_DataLogger)
					{
						intValue=iperl.LoggingInterval;
						_Period=(LoggerPeriod)intValue;
						_TimeReset=iperl.TimeOfLogReset.DateTimeFrom(iperl.ActualDateAndTime);
					}
					else
					{
						intValue=iperl.DayOfTheMonth;
						// A day of the month of 0 maps to Monthly and any other day maps to
						// PerZero; the 0 case also shows an empty property box below.
						_Period=intValue==0 ? LoggerPeriod.Monthly : LoggerPeriod.PerZero;
						_TimeReset=iperl.TimeOfFDRReset.DateTimeFrom(iperl.ActualDateAndTime);
					}
				}
				else if(data is SEMIDataeRegister && _DataLogger)
				{
					// An eRegister telegram is used only in logger mode and supplies the interval
					// and reset time, but not _Period.
					SEMIDataeRegister eRegister=(SEMIDataeRegister)data;
					intValue=eRegister.LoggingInterval;
					_TimeReset=eRegister.TimeOfLogReset.DateTimeFrom(eRegister.ActualDateAndTime);
				}
			}

			// Example: in monthly mode a day of 0 shows "", while 15 shows "15"; in logger mode
			// any non-negative interval is shown.
			if(intValue<0 || (!_DataLogger && intValue==0))
			{
				tbLoggerProperty.Text="";
			}
			else
			{
				tbLoggerProperty.Text=intValue.ToString();
			}

			// show timestamp or empty if no recent/reset values
			if(_TimeRecent!=DateTime.MinValue)
			{
				tbRecent.Text=_TimeRecent.ToString("dd.MM.yyyy HH:mm");
			}
			else
			{
				tbRecent.Text="";
			}
			if(_TimeReset!=DateTime.MinValue)
			{
				tbReset.Text=_TimeReset.ToString("dd.MM.yyyy HH:mm");
			}
			else
			{
				tbReset.Text="";
			}
		}

		private SIRTTelegramSEMI GetSEMIFromLoggerBin(string aBinName)
		{
			BinFile binFile=new BinFile(aBinName);
			foreach(BinFileElement element in binFile.Values)
			{
				// Only the first raw stored-value element is decoded; later elements are ignored.
				if((Counter)element.ElementID==BinFileElementID.StoredValueRawData)
				{
					return new SIRTTelegramSEMI(0, element.AsBytes);
				}
			}

			// else
			return null;
		}
		private SIRTTelegramSEMI GetSEMIFromReadoutBin(AlrenoRFAddress aAddress)
		{
			// search the latest readout binary in the route or planning table
			string binName;
			if(_Route)
			{
				binName=FoRouteTable.Instance.GetReadoutTemplateByAddress(aAddress);
			}
			else
			{
				binName=FoPlanningTable.Instance.GetReadoutTemplateByAddress(aAddress);
			}

			if(binName!=null)
			{
				ReadingResultAlrenoRF readoutRes=new ReadingResultAlrenoRF();
				if(readoutRes.LoadReadoutDetails(binName, _Route))
				{
					byte[] telegram=readoutRes.RawData;
					// The raw data is decoded only when it is present and recognised as a SEMI
					// telegram, so callers get null rather than a failed decode.
					if(telegram!=null && SIRTTelegram.IsSEMI(telegram))
					{
						return new SIRTTelegramSEMI(0, telegram);
					}
				}
			}

			// else
			return null;
		}

		private AlrenoRFLogContent GetLogContent()
		{
			AlrenoRFLogContent logContent=AlrenoRFLogContent.None;
			// Builds the bitmask from the checkboxes. Example: boxes 1 and 3 checked give 0x000A;
			// none checked gives None, which Validate rejects.
			for(int i=0; i<(int)AlrenoRFLogContent.Max; i++)
			{
				if(_LogContentCheckBoxes[i].Checked)
				{
					logContent=(AlrenoRFLogContent)((ushort)logContent|(1<<i));
				}
			}

			return logContent;
		}

		private DateTime GetTimeRecent(AlrenoRFAddress aAddress, AlrenoRFLogContent aContent)
		{
			return DateTime.MinValue;
		}

		private void buCancel_Click(Object sender, System.EventArgs e)
		{
		}

		private void DiLoggerReadOptionsAlrenoRF_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Pen borderPen=new Pen(Color.Black, 1);
			// Draws a one-pixel black frame just outside the content panel, sized from its client
			// height.
			e.Graphics.DrawRectangle(borderPen, paLogContent.Left-1, paLogContent.Top-1, paLogContent.Width+1, paLogContent.ClientSize.Height+1);
			borderPen.Dispose();
		}
	}

}
