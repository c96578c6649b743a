/*
 * Route planning of one channel (FoMain: Route planning). The grid lists the channel's off-route
 * meters, each reading with its plan row (route, sequence, read point, ready), from the channel's
 * reading.tx2 and plan.tx2. Read takes meters off route through the channel's ReadingManager
 * (read options, results, new meter configuration); new meters get their plan in
 * DiPlanningReadManual, which also takes the manual readings of the Manual channel. Edit changes
 * a meter's plan, Configure meter its device configuration; the connection and reading options,
 * the RSSI check (Scout, AlrenoRF) and the stored values (AlrenoRF) are the channel's. Ready meters
 * become routes through DataManager.MakeRoutes (FoMain) or one by one through Copy to route.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;
using SelmeVia;
using SelmeVia.Protocols.AlrenoRF;

namespace melroza
{

	public partial class FoPlanningTable : Form {

		public FoPlanningTable() {
			InitializeComponent();
			_Caption = Text;
			fgMeters = new C1.Win.C1FlexGrid.C1FlexGrid();
			fgMeters.Name = "fgMeters";
			fgMeters.Parent = tpMeters;
			fgMeters.Bounds = new Rectangle(0,0,tpMeters.ClientSize.Width,tpMeters.ClientSize.Height);
			fgMeters.Anchor = AnchorStyles.Top|AnchorStyles.Bottom|AnchorStyles.Left|AnchorStyles.Right;
			fgMeters.AllowEditing = false;
			fgMeters.DrawMode = DrawModeEnum.OwnerDraw;
			fgMeters.SelectionMode = SelectionModeEnum.Row;
			fgMeters.Styles.Normal.Border.Color = SystemColors.ControlDark;
			fgMeters.Styles.Alternate.BackColor = Color.LightBlue;
			fgMeters.OwnerDrawCell += new OwnerDrawCellEventHandler(fgMeters_OwnerDrawCell);
			fgMeters.AfterSelChange += new RangeEventHandler(fgMeters_AfterSelChange);
			fgMeters.BeforeSort += new SortColEventHandler(fgMeters_BeforeSort);
			_DataSource = new SimpleTable();
			for(int i = 0; i < cnColumns.Length; i++) _DataSource.AddColumn(cnColumns[i],ctColumns[i]);
			createMetersGrid();
			_SiteFilters = new FoRouteTable.SiteFilter[] {
				new FoRouteTable.NoFilter(_DataSource),
				new ColumnFilter(_DataSource,co_Pln+DataManager.i_plnROUTE,rsROUTE),
				new ColumnFilter(_DataSource,co_Pln+DataManager.i_plnPOINT,rsPointFilter)};
			for(int i = 0; i < _SiteFilters.Length; i++) {
				MenuItem mi = new MenuItem();
				mi.Text = _SiteFilters[i].FilterName;
				mi.Click += new EventHandler(miFilterItem_Click);
				miFilter.MenuItems.Add(mi);
			}
		}

		/// <summary>
		/// Shows the planning table of channel (FoMain) and records the channel's plan count.
		/// </summary>
		public static void Execute(short channel) {
			Instance = new FoPlanningTable();
			Instance._Channel = channel;
			DataManager.Instance.ChannelID = channel;
			Instance.AccessLevel = DataManager.Instance.AccessLevel;
			GetConfigByAddress routeTable = ReadingManager.GetConfigByAddress;
			ReadingManager.GetConfigByAddress = new GetConfigByAddress(Instance.GetConfigByAddress);
			try {
				UIUtils.ShowDialog(Instance);
			} finally {
				ReadingManager.GetConfigByAddress = routeTable;
			}
			Instance._DataSource.Filter(-1,null);
			DataManager.UpdateChannel(channel,Instance._DataSource.RowCount);
			Instance.Dispose();
			Instance = null;
		}

		private void createMetersGrid() {
			string[] names = {cnSTATUS,cnMTRID,cnFABNO,cnSITEID,cnROUTE,cnSEQ,cnPOINT,cnPOINTSEQ,cnREADY,cnDT,cnVALUE,cnUNIT,cnMTRTYPE};
			string[] captions = {rsSTATUS,rsMTRID,rsFABNO,rsSITEID,rsROUTE,rsSEQ,rsPOINT,rsPOINTSEQ,rsREADY,rsDT,rsVALUE,rsUNIT,rsTYPE};
			int[] widths = {50,90,80,80,90,40,80,40,40,110,70,40,90};
			fgMeters.Cols.Count = names.Length;
			fgMeters.Cols.Fixed = 0;
			fgMeters.Rows.Count = 1;
			fgMeters.Rows.Fixed = 1;
			for(int i = 0; i < names.Length; i++) {
				fgMeters.Cols[i].Name = names[i];
				fgMeters.Cols[i].Caption = captions[i];
				fgMeters.Cols[i].Width = widths[i];
			}
		}

		private void createTabGrids() {
			fgDetails = new C1.Win.C1FlexGrid.C1FlexGrid();
			fgDetails.Parent = tpDetails;
			fgDetails.Dock = DockStyle.Fill;
			fgDetails.AllowEditing = false;
			fgDetails.AllowSorting = AllowSortingEnum.None;
			fgDetails.SelectionMode = SelectionModeEnum.Row;
			fgDetails.Styles.Normal.Border.Color = SystemColors.ControlDark;
			fgDetails.Cols.Count = 2;
			fgDetails.Cols.Fixed = 1;
			fgDetails.Rows.Count = 1;
			fgDetails.Rows.Fixed = 1;
			fgDetails.Cols[0].Caption = rsDetailsName;
			fgDetails.Cols[0].Width = 120;
			fgDetails.Cols[1].Caption = rsDetailsValue;
			fgDetails.Cols[1].Width = 300;
			fgEvents = new C1.Win.C1FlexGrid.C1FlexGrid();
			fgEvents.Parent = tpEvents;
			fgEvents.Dock = DockStyle.Fill;
			fgEvents.AllowEditing = false;
			fgEvents.SelectionMode = SelectionModeEnum.Row;
			fgEvents.Styles.Normal.Border.Color = SystemColors.ControlDark;
			fgEvents.Cols.Count = 5;
			fgEvents.Cols.Fixed = 0;
			fgEvents.Rows.Count = 1;
			fgEvents.Rows.Fixed = 1;
			string[] captions = {rsEventsID_EVK,rsEventsID_EVN,rsEventsDT1,rsEventsDT2,rsEventsDESCR};
			int[] widths = {30,60,80,80,120};
			for(int i = 0; i < captions.Length; i++) {
				fgEvents.Cols[i].Caption = captions[i];
				fgEvents.Cols[i].Width = widths[i];
			}
			tbReadout = createTextBox(tpReadout);
			tbLog = createTextBox(tpLog);
		}

		private static TextBox createTextBox(TabPage aPage) {
			TextBox tb = new TextBox();
			tb.Parent = aPage;
			tb.Multiline = true;
			tb.ScrollBars = ScrollBars.Both;
			tb.Dock = DockStyle.Fill;
			tb.WordWrap = false;
			tb.ReadOnly = true;
			tb.Font = new Font(FontFamily.GenericMonospace,8,FontStyle.Regular);
			return tb;
		}

		#region Meters

		private void addMeter(object[] rdt_values,object[] pln_values) {
			SimpleRow row = findRow(rdt_values[DataManager.i_rdtID]);
			if(row == null) row = _DataSource.Append();
			row.Fill(rdt_values);
			row.Fill(pln_values,co_Pln);
		}

		private SimpleRow findRow(object aID) {
			SimpleRow[] rows = _DataSource.Select(0,aID,-1,false);
			return rows.Length == 0 ? null : rows[0];
		}

		private SimpleRow currentRow() {
			int row = fgMeters.Row-fgMeters.Rows.Fixed;
			if(row < 0 || row >= _DataSource.RowCount) return null;
			return _DataSource[row];
		}

		private void loadMeters() {
			Cursor.Current = Cursors.WaitCursor;
			try {
				_DataSource.Clear();
				dataManager.LoadOffRoutesMeters(_Channel,new AddOffRoutesMeter(addMeter));
			} catch (IOException ex) {
				UIUtils.ErrorBox(this,ex.Message);
			} finally {
				Cursor.Current = Cursors.Default;
			}
			refreshMeters();
		}

		private void refreshMeters() {
			string value = _CurrentFilterValue;
			paFilter.Visible = _CurrentFilter != 0;
			fgMeters.Top = paFilter.Visible ? paFilter.Height : 0;
			fgMeters.Height = tpMeters.ClientSize.Height-fgMeters.Top;
			laFilter.Text = _SiteFilters[_CurrentFilter].FilterName;
			for(int i = 0; i < miFilter.MenuItems.Count; i++) miFilter.MenuItems[i].Checked = i == _CurrentFilter;
			_SiteFilters[_CurrentFilter].FillFilterValues(cbFilter.Items);
			cbFilter.SelectedIndex = value == null ? 0 : Math.Max(cbFilter.Items.IndexOf(value),0);
			filterMeters();
		}

		private void filterMeters() {
			int count = _SiteFilters[_CurrentFilter].Filter(_CurrentFilterValue);
			laCount.Text = count.ToString();
			if(_SortColumn != null) _DataSource.Sort(_SortColumn,_SortDesc);
			fgMeters.Rows.Count = count+fgMeters.Rows.Fixed;
			if(fgMeters.Row < fgMeters.Rows.Fixed || fgMeters.Row >= fgMeters.Rows.Count) fgMeters.Row = count > 0 ? fgMeters.Rows.Fixed : -1;
			fgMeters.Invalidate();
			Text = _Caption+" - "+Channel.GetName(_Channel)+" - "+count.ToString();
			enableActions();
		}

		private void enableActions() {
			bool enabled = currentRow() != null;
			miEdit.Enabled = enabled;
			buEdit.Enabled = enabled;
			miReadSelected.Enabled = enabled && _Channel != Channel.Manual;
			miConfigMeter.Enabled = enabled;
			miCopyToRoute.Enabled = enabled;
			miDelete.Enabled = enabled;
			miRSSILevel.Enabled = enabled;
			miReadDataLogger.Enabled = enabled;
			miReadMonthlyValues.Enabled = enabled;
		}

		#endregion
		#region Reading and planning

		private void miRead_Click(object sender,EventArgs e) {
			if(_Channel == Channel.Manual) readManual(); else readOffRoute(null);
		}

		private void miReadSelected_Click(object sender,EventArgs e) {
			SimpleRow row = currentRow();
			if(row != null) readOffRoute((string)row[DataManager.i_rdtMTRCNF]);
		}

		/// <summary>
		/// Off-route reading through the channel's ReadingManager; every stored reading comes back
		/// through addReadMeter.
		/// </summary>
		private void readOffRoute(string aSelectedConfig) {
			checkDateTime();
			ReadingManager rm = readingManager;
			_SaveAll = false;
			Enabled = false;
			FoProgress.ProgressValue = 0;
			FoProgress.ProtocolAction = "";
			FoProgress.Show(this);
			try {
				rm.ReadOffRoute(aSelectedConfig,new AddOffRoutesMeter(addReadMeter));
			} catch (Exception ex) {
				UIUtils.ErrorBox(this,ex.Message);
			} finally {
				FoProgress.Hide();
				Enabled = true;
				_Log.Append(rm.Log);
			}
			refreshMeters();
			fgMeters.Focus();
		}

		/// <summary>
		/// A meter new to the table gets its plan from DiPlanningReadManual; after Save all the
		/// meters that follow take the route and read point given last.
		/// </summary>
		private void addReadMeter(object[] rdt_values,object[] pln_values) {
			if(findRow(rdt_values[DataManager.i_rdtID]) == null) {
				int row = dataManager.GetReadoutRow(false,_Channel,(int)rdt_values[DataManager.i_rdtID]);
				planMeter(rsEditingMeter,isScoutP(rdt_values) ? DiPlanningReadManual.DialogType.AddScoutP : DiPlanningReadManual.DialogType.AddAutomatic,rdt_values,pln_values,row);
			}
			addMeter(rdt_values,pln_values);
		}

		/// <summary>
		/// A manual reading of the Manual channel: a new meter with its value and plan.
		/// </summary>
		private void readManual() {
			checkDateTime();
			string section = DataManager.rdtOffRoute+"\\"+DataManager.rdtManual;
			object[] rdt_values = DataManager.Create_rdt_values();
			object[] pln_values = DataManager.Create_pln_values();
			rdt_values[DataManager.i_rdtID] = dataManager.GetOffRouteMaxID(_Channel)+1;
			rdt_values[DataManager.i_rdtDT] = DateTime.Now;
			rdt_values[DataManager.i_rdtRDRID] = dataManager.ReaderID;
			pln_values[DataManager.i_plnID] = rdt_values[DataManager.i_rdtID];
			pln_values[DataManager.i_plnROUTE] = (string)rdtConfig.GetValue(section,DataManager.rdtRouteName,typeof(string),ReadingManager.rsDefaultRoute);
			pln_values[DataManager.i_plnPOINT] = (string)rdtConfig.GetValue(section,DataManager.rdtPointName,typeof(string),ReadingManager.rsDefaultPoint);
			_SaveAll = false;
			if(!planMeter(rsManualReadout,DiPlanningReadManual.DialogType.Manual,rdt_values,pln_values,-1)) return;
			rdtConfig.SetValue(section,DataManager.rdtRouteName,pln_values[DataManager.i_plnROUTE]);
			rdtConfig.SetValue(section,DataManager.rdtPointName,pln_values[DataManager.i_plnPOINT]);
			rdtConfig.Save();
			addMeter(rdt_values,pln_values);
			refreshMeters();
		}

		private void miEdit_Click(object sender,EventArgs e) {
			SimpleRow r = currentRow();
			if(r == null) return;
			object[] rdt_values = DataManager.Create_rdt_values();
			object[] pln_values = DataManager.Create_pln_values();
			int row;
			rdt_values[DataManager.i_rdtID] = r[0];
			dataManager.LoadOffRoute(rdt_values,pln_values,out row);
			if(row == -1) return;
			pln_values[DataManager.i_plnID] = rdt_values[DataManager.i_rdtID];
			DiPlanningReadManual.DialogType type = DiPlanningReadManual.DialogType.EditAutomatic;
			if(_Channel == Channel.Manual) type = DiPlanningReadManual.DialogType.Manual;
			else if(isScoutP(rdt_values)) type = DiPlanningReadManual.DialogType.EditScoutP;
			_SaveAll = false;
			if(!planMeter(rsEditingMeter,type,rdt_values,pln_values,row)) return;
			addMeter(rdt_values,pln_values);
			refreshMeters();
		}

		/// <summary>
		/// Shows the planning dialog for a reading (row of reading.tx2, -1 for a new one) and stores
		/// the reading with its plan; false when cancelled or when the meter is there already.
		/// </summary>
		private bool planMeter(string aCaption,DiPlanningReadManual.DialogType aType,object[] rdt_values,object[] pln_values,int aRow) {
			DiPlanningReadManual.Params p = new DiPlanningReadManual.Params();
			p.Default();
			string template = (string)rdt_values[DataManager.i_rdtTEMPLATE];
			if(rdt_values[DataManager.i_rdtMTRCNF] != null) p.MeterType = readingManager.GetMeterTypeFromConfig((string)rdt_values[DataManager.i_rdtMTRCNF]);
			p.MeterID = (string)rdt_values[DataManager.i_rdtMTRID];
			p.FabNo = (string)rdt_values[DataManager.i_rdtFABNO];
			p.ValueNull = rdt_values[DataManager.i_rdtVALUE] == null;
			if(!p.ValueNull) p.Value = (double)rdt_values[DataManager.i_rdtVALUE];
			if(rdt_values[DataManager.i_rdtUNIT] != null) p.Unit = (string)rdt_values[DataManager.i_rdtUNIT];
			if(template != null && template != "") p.Comment = dataManager.LoadComment(template,false);
			p.RouteName = (string)pln_values[DataManager.i_plnROUTE];
			if(pln_values[DataManager.i_plnSEQ] != null) p.Seq = (short)pln_values[DataManager.i_plnSEQ];
			p.Point = (string)pln_values[DataManager.i_plnPOINT];
			if(pln_values[DataManager.i_plnPOINTSEQ] != null) p.PointSeq = (short)pln_values[DataManager.i_plnPOINTSEQ];
			p.SiteID = (string)pln_values[DataManager.i_plnSITEID];
			p.RouteReady = pln_values[DataManager.i_plnREADY] != null && (bool)pln_values[DataManager.i_plnREADY];
			p.EditRoute = aType == DiPlanningReadManual.DialogType.EditAutomatic || aType == DiPlanningReadManual.DialogType.EditScoutP;
			if(_SaveAll) {
				p.RouteName = _LastPlan.RouteName;
				p.Seq = dataManager.GetNextSeq(p.RouteName);
				p.Point = _LastPlan.Point;
				p.PointSeq = _LastPlan.PointSeq;
				p.RouteReady = _LastPlan.RouteReady && p.SiteID != null && p.SiteID != "";
			} else {
				if(!DiPlanningReadManual.Execute(aCaption,aType,_Channel,ref p)) return false;
				_SaveAll = p.SaveAll;
				_LastPlan = p;
			}
			rdt_values[DataManager.i_rdtMTRID] = p.MeterID;
			rdt_values[DataManager.i_rdtFABNO] = p.FabNo;
			if(aType == DiPlanningReadManual.DialogType.Manual) {
				string manName;
				short counterType;
				MeterType.GetManufacturerAndCounter(p.MeterType,out manName,out counterType);
				rdt_values[DataManager.i_rdtMAN] = manName;
				rdt_values[DataManager.i_rdtCOUNTER] = counterType;
				rdt_values[DataManager.i_rdtMTRCNF] = ReadingResultManual.GetConfigStr(p.MeterType);
				rdt_values[DataManager.i_rdtVALUE] = p.ValueNull ? null : (object)p.Value;
				rdt_values[DataManager.i_rdtUNIT] = p.Unit;
				rdt_values[DataManager.i_rdtMANUAL] = true;
			}
			if(!dataManager.CheckOffRoutesKey(_Channel,(string)rdt_values[DataManager.i_rdtMAN],Convert.ToInt16(rdt_values[DataManager.i_rdtCOUNTER]),p.MeterID,aRow)) {
				UIUtils.ErrorBox(this,rsMeterExists+": "+p.MeterID);
				return false;
			}
			MeterEventType eventType;
			Directory.CreateDirectory(dataManager.OffRouteDirPath);
			rdt_values[DataManager.i_rdtEVENT] = dataManager.StoreComment(ref template,false,p.Comment,out eventType);
			rdt_values[DataManager.i_rdtTEMPLATE] = template;
			rdt_values[DataManager.i_rdtSTATUS] = DataManager.GetStatus(rdt_values,eventType);
			pln_values[DataManager.i_plnREADY] = p.RouteReady;
			pln_values[DataManager.i_plnSITEID] = p.SiteID;
			pln_values[DataManager.i_plnROUTE] = p.RouteName;
			pln_values[DataManager.i_plnSEQ] = p.Seq;
			pln_values[DataManager.i_plnPOINT] = p.Point;
			pln_values[DataManager.i_plnPOINTSEQ] = p.PointSeq;
			dataManager.StoreOffRoute(rdt_values,pln_values,aRow);
			return true;
		}

		private bool isScoutP(object[] rdt_values) {
			if(_Channel != Channel.Scout || rdt_values[DataManager.i_rdtMTRCNF] == null) return false;
			short type = readingManager.GetMeterTypeFromConfig((string)rdt_values[DataManager.i_rdtMTRCNF]);
			return type == MeterType.ScoutP4 || type == MeterType.ScoutP2;
		}

		/// <summary>
		/// A clock behind the newest reading of the table is set anew (DiSetDateTime) before the
		/// next reading takes its date from it.
		/// </summary>
		private void checkDateTime() {
			DateTime newest = DateTime.MinValue;
			foreach(SimpleRow row in _DataSource.Select(-1,null,-1,false)) {
				if(row[DataManager.i_rdtDT] != null && (DateTime)row[DataManager.i_rdtDT] > newest) newest = (DateTime)row[DataManager.i_rdtDT];
			}
			if(DateTime.Now < newest) DiSetDateTime.Execute(newest);
		}

		private void miConfigMeter_Click(object sender,EventArgs e) {
			SimpleRow r = currentRow();
			if(r == null) return;
			object[] rdt_values = DataManager.Create_rdt_values();
			object[] pln_values = DataManager.Create_pln_values();
			int row;
			rdt_values[DataManager.i_rdtID] = r[0];
			dataManager.LoadOffRoute(rdt_values,pln_values,out row);
			string configStr = (string)rdt_values[DataManager.i_rdtMTRCNF];
			if(row == -1) return;
			ReadingManager rm = readingManager;
			if(!rm.Connect()) {
				if(rm.LicenseRequired) UIUtils.ErrorBox(this,rsLicenseRequired);
				rm.Disconnect();
				return;
			}
			bool configured;
			try {
				configured = rm.ConfigMeter(ref configStr);
			} finally {
				rm.Disconnect();
				_Log.Append(rm.Log);
			}
			if(!configured) return;
			rdt_values[DataManager.i_rdtMTRCNF] = configStr;
			pln_values[DataManager.i_plnID] = rdt_values[DataManager.i_rdtID];
			dataManager.StoreOffRoute(rdt_values,pln_values,row);
			addMeter(rdt_values,pln_values);
			fgMeters.Invalidate();
		}

		private void miCopyToRoute_Click(object sender,EventArgs e) {
			SimpleRow r = currentRow();
			if(r == null) return;
			try {
				bool copied = dataManager.CopyMeterToRoute(_Channel,(int)r[0]);
				UIUtils.InfoBox(this,rsCopiedMeters+": "+(copied ? "1" : "0"));
			} catch (Exception ex) {
				UIUtils.ErrorBox(this,ex.Message);
			}
		}

		private void miDelete_Click(object sender,EventArgs e) {
			SimpleRow r = currentRow();
			if(r == null || UIUtils.YesNoBox(this,rsDelConfirm,DialogResult.No) != DialogResult.Yes) return;
			dataManager.DeleteOffRoute((int)r[0]);
			_DataSource.Delete(0,r[0]);
			refreshMeters();
		}

		private void miDeleteAll_Click(object sender,EventArgs e) {
			if(UIUtils.YesNoBox(this,rsDelAllConfirm,DialogResult.No) != DialogResult.Yes) return;
			try {
				dataManager.DeleteOffRouteAll(_Channel);
			} catch (IOException ex) {
				UIUtils.ErrorBox(this,ex.Message);
			}
			loadMeters();
		}

		private void miRSSILevel_Click(object sender,EventArgs e) {
			SimpleRow r = currentRow();
			if(r == null) return;
			ConfigStr cnf = new ConfigStr((string)r[DataManager.i_rdtMTRCNF]);
			ReadingManager rm = readingManager;
			if(_Channel == Channel.AlrenoRF) dataManager.ReadingManagers.AlrenoRF.PrepareRSSILevelCheck(cnf[DataManager.csAlrenoRFEncKey]);
			if(!rm.Connect()) {
				if(rm.LicenseRequired) UIUtils.ErrorBox(this,rsLicenseRequired);
				rm.Disconnect();
				return;
			}
			try {
				if(_Channel == Channel.Scout) {
					FoRSSILevelCheck.Execute(dataManager.ProtocolScout,cnf[DataManager.csScoutAddress],cnf[DataManager.csScoutRepeater1],cnf[DataManager.csScoutRepeater2],cnf[DataManager.csScoutRepeater3],dataManager.LoadLastScoutAddresses());
				} else {
					FoRSSILevelAlrenoRF.Execute(cnf[DataManager.csAlrenoRFAddress]);
				}
			} finally {
				rm.Disconnect();
				_Log.Append(rm.Log);
			}
		}

		private void miReadDataLogger_Click(object sender,EventArgs e) {
			readStoredValues(true);
		}

		private void miReadMonthlyValues_Click(object sender,EventArgs e) {
			readStoredValues(false);
		}

		private void readStoredValues(bool aDataLogger) {
			SimpleRow r = currentRow();
			if(r == null) return;
			readingManager.ReadStoredValues(new ConfigStr((string)r[DataManager.i_rdtMTRCNF]),aDataLogger,false);
			_Log.Append(readingManager.Log);
		}

		/// <summary>
		/// Configuration of the meter aMeterAddress of the table (the reading managers' off-route
		/// readouts ask for it through ReadingManager.GetConfigByAddress); null when not there.
		/// </summary>
		private ConfigStr GetConfigByAddress(ReadingManager aReadingManager,string aMeterAddress,object aDetail) {
			foreach(SimpleRow row in _DataSource.Select(-1,null,-1,false)) {
				ConfigStr config = new ConfigStr((string)row[DataManager.i_rdtMTRCNF]);
				if(aReadingManager.IsThatConfig(config,aMeterAddress,aDetail)) return config;
			}
			return null;
		}

		/// <summary>
		/// Template of the stored readout of the AlrenoRF meter aAddress (DiLoggerReadOptionsAlrenoRF).
		/// </summary>
		internal string GetReadoutTemplateByAddress(AlrenoRFAddress aAddress) {
			for(int i = 0; i < _DataSource.RowCount; i++) {
				string aStr = new ConfigStr((string)_DataSource[i,DataManager.i_rdtMTRCNF])[DataManager.csAlrenoRFAddress];
				AlrenoRFAddress anAdd;
				if(aStr != null && AlrenoRFAddress.TryParse(aStr,out anAdd) && (uint)anAdd == (uint)aAddress) {
					object readout = _DataSource[i,DataManager.i_rdtREADOUT];
					if(readout == null || !(bool)readout) break;
					return (string)_DataSource[i,DataManager.i_rdtTEMPLATE];
				}
			}
			return null;
		}

		#endregion
		#region Tools

		private void miConnection_Click(object sender,EventArgs e) {
			readingManager.UpdateConnectionConfig(true);
		}

		private void miReadingOptions_Click(object sender,EventArgs e) {
			readingManager.UpdateOffRouteConfig(false,null);
		}

		private void miOffRouteOptions_Click(object sender,EventArgs e) {
			DiOffRouteOptions.Execute();
		}

		private void miCommunicationLog_Click(object sender,EventArgs e) {
			if(ReadingManager.LogDepth > 0) {
				DiCommunicationLog.Execute(_Log.ToString());
			} else {
				UIUtils.InfoBox(this,rsLogIsOff+". ("+rsIfYouNeedTheLog+')');
			}
		}

		#endregion
		#region Tabs

		private void loadDetail(SimpleRow r) {
			fgDetails.Rows.Count = fgDetails.Rows.Fixed;
			if(r == null) return;
			addDetail(rsMTRID,r[DataManager.i_rdtMTRID]);
			addDetail(rsFABNO,r[DataManager.i_rdtFABNO]);
			addDetail(rsTYPE,GetCellText(r,cnMTRTYPE));
			addDetail(rsMAN,r[DataManager.i_rdtMAN]);
			addDetail(rsCOUNTER,GetCellText(r,cnCOUNTER));
			addDetail(rsDT,r[DataManager.i_rdtDT]);
			addDetail(rsVALUE,r[DataManager.i_rdtVALUE] == null ? null : GetCellText(r,cnVALUE)+' '+r[DataManager.i_rdtUNIT]);
			addDetail(rsMANUAL,GetCellText(r,cnMANUAL));
			addDetail(rsRDRID,r[DataManager.i_rdtRDRID]);
			string template = (string)r[DataManager.i_rdtTEMPLATE];
			addDetail(rsCOMMENT,template == null || template == "" ? null : dataManager.LoadComment(template,false));
			addDetail(rsSITEID,r[co_Pln+DataManager.i_plnSITEID]);
			addDetail(rsROUTE,r[co_Pln+DataManager.i_plnROUTE]);
			addDetail(rsSEQ,r[co_Pln+DataManager.i_plnSEQ]);
			addDetail(rsGPS,r[co_Pln+DataManager.i_plnGPS]);
			addDetail(rsPOINT,r[co_Pln+DataManager.i_plnPOINT]);
			addDetail(rsPOINTSEQ,r[co_Pln+DataManager.i_plnPOINTSEQ]);
			addDetail(rsPOINTGPS,r[co_Pln+DataManager.i_plnPOINTGPS]);
			addDetail(rsREADY,GetCellText(r,cnREADY));
			addDetail(rsConfig,GetCellText(r,cnMTRCNF));
			ConfigStr cnf = new ConfigStr((string)r[DataManager.i_rdtMTRCNF]);
			switch(_Channel) {
				case Channel.MBus:
					addDetail(rsADDRESS,cnf[DataManager.csMBusAddress]);
					addDetail(rsMBusBAUD,cnf[DataManager.csMBusBaud]);
					break;
				case Channel.Scout:
					addDetail(rsADDRESS,cnf[DataManager.csScoutAddress]);
					addDetail(rsScoutINPUT,cnf[DataManager.csScoutInput]);
					addDetail(rsScoutREPEATER1,cnf[DataManager.csScoutRepeater1]);
					addDetail(rsScoutREPEATER2,cnf[DataManager.csScoutRepeater2]);
					addDetail(rsScoutREPEATER3,cnf[DataManager.csScoutRepeater3]);
					addDetail(rsScoutMBADDRESS,cnf[DataManager.csScoutMBAddress]);
					if(cnf[DataManager.csScoutMeterType] != null) addDetail(rsScoutMeterTYPE,MeterType.GetName(Int16.Parse(cnf[DataManager.csScoutMeterType])));
					break;
				case Channel.Flag:
					addDetail(rsADDRESS,cnf[DataManager.csFlagAddress]);
					break;
				case Channel.Ramar:
					addDetail(rsRamarADDRESS,cnf[DataManager.csRamarAddress]);
					break;
				case Channel.AlrenoRF:
					addDetail(rsADDRESS,cnf[DataManager.csAlrenoRFAddress]);
					break;
			}
		}

		private void addDetail(string aName,object aValue) {
			fgDetails.AddItem(new object[]{aName,aValue});
		}

		private void addEvent(Event aEvent) {
			fgEvents.AddItem(new object[]{EventKind.GetName((byte)aEvent.Kind),EventType.GetName((short)aEvent.Type),aEvent.Occurence,aEvent.Disappearance,aEvent.Description});
		}

		private void loadTab() {
			if(fgDetails == null) createTabGrids();
			SimpleRow r = currentRow();
			string template = r == null ? null : (string)r[DataManager.i_rdtTEMPLATE];
			TabPage t = tcMain.SelectedTab;
			try {
				if(t == tpDetails) {
					loadDetail(r);
				} else if(t == tpReadout) {
					tbReadout.Text = "";
					if(template == null || r[DataManager.i_rdtREADOUT] == null || !(bool)r[DataManager.i_rdtREADOUT]) return;
					ReadingResult readout = readingManager.CreateReadingResult();
					if(readout.LoadReadoutDetails(template,false)) tbReadout.Text = readout.GetFullReadoutInfo();
				} else if(t == tpEvents) {
					fgEvents.Rows.Count = fgEvents.Rows.Fixed;
					if(template != null && r[DataManager.i_rdtEVENT] != null && (bool)r[DataManager.i_rdtEVENT]) dataManager.DisplayEvents(template,false,new AddEvent(addEvent));
				} else if(t == tpLog) {
					string log = null;
					if(template != null && r[DataManager.i_rdtLOG] != null && (bool)r[DataManager.i_rdtLOG]) dataManager.LoadLog(template,false,out log);
					tbLog.Text = log;
				}
			} catch (FormatException ex) {
				UIUtils.ErrorBox(this,ex.Message);
			} catch (ArgumentException ex) {
				UIUtils.ErrorBox(this,ex.Message);
			} catch (IOException ex) {
				UIUtils.ErrorBox(this,ex.Message);
			}
		}

		#endregion
		#region Events handling

		private void fgMeters_OwnerDrawCell(object sender,OwnerDrawCellEventArgs e) {
			int row = e.Row-fgMeters.Rows.Fixed;
			if(row >= 0 && row < _DataSource.RowCount) e.Text = GetCellText(_DataSource[row],fgMeters.Cols[e.Col].Name);
		}

		private string GetCellText(SimpleRow aRow,string aColName) {
			object o = aColName == cnMTRTYPE ? null : aRow[aColName];
			if(aColName == cnSTATUS) return o == null ? "" : RdtStatus.GetName((byte)o);
			if(aColName == cnCOUNTER) return o == null ? "" : Counter.GetName((short)o);
			if(aColName == cnVALUE) return o == null ? "" : ((double)o).ToString("0.000");
			if(aColName == cnREADY || aColName == cnMANUAL) return o != null && (bool)o ? rsYes : rsNo;
			if(aColName == cnMTRCNF) return readingManager.GetConfigDescription((string)o);
			if(aColName == cnMTRTYPE) return MeterType.GetName(readingManager.GetMeterTypeFromConfig((string)aRow[cnMTRCNF]));
			return o == null ? "" : o.ToString();
		}

		private void fgMeters_BeforeSort(object sender,SortColEventArgs e) {
			string name = fgMeters.Cols[e.Col].Name;
			if(_DataSource.ColumnNames.IndexOf(name) == -1) {
				e.Cancel = true;
				return;
			}
			_SortColumn = name;
			_SortDesc = e.Order == SortFlags.Descending;
			_DataSource.Sort(_SortColumn,_SortDesc);
			fgMeters.Invalidate();
			e.Handled = true;
		}

		private void fgMeters_AfterSelChange(object sender,RangeEventArgs e) {
			enableActions();
		}

		private void tcMain_SelectedIndexChanged(object sender,EventArgs e) {
			if(tcMain.SelectedTab != tpMeters) loadTab();
		}

		private void cbFilter_SelectedIndexChanged(object sender,EventArgs e) {
			_CurrentFilterValue = cbFilter.Text;
			filterMeters();
		}

		private void miFilterItem_Click(object sender,EventArgs e) {
			_CurrentFilter = miFilter.MenuItems.IndexOf(sender as MenuItem);
			_CurrentFilterValue = null;
			refreshMeters();
		}

		private void FoPlanningTable_Load(object sender,EventArgs e) {
			FoProgress.Create(true);
			UIUtils.CenterParent(this,Owner);
			bool radio = _Channel == Channel.Scout || _Channel == Channel.AlrenoRF;
			miReadSelected.Visible = _Channel != Channel.Manual;
			miConfigMeter.Visible = radio || _Channel == Channel.Ramar;
			miRSSILevel.Visible = radio;
			miReadDataLogger.Visible = _Channel == Channel.AlrenoRF;
			miReadMonthlyValues.Visible = _Channel == Channel.AlrenoRF;
			miConnection.Visible = _Channel != Channel.Manual;
			GridUtils.LoadGridColWidths(config,Name,fgMeters);
			ReadingManager.LoadOffRouteConfig();
			loadMeters();
			fgMeters.Focus();
		}

		private void FoPlanningTable_Closing(object sender,System.ComponentModel.CancelEventArgs e) {
			GridUtils.SaveGridColWidths(config,Name,fgMeters);
			config.Save();
			FoProgress.Destroy();
		}

		private void FoPlanningTable_KeyDown(object sender,KeyEventArgs e) {
			if(e.KeyCode == Keys.D && e.Shift && e.Control) {
				miDelete_Click(sender,e);
			} else if(e.KeyCode == Keys.C && e.Shift && e.Control) {
				miDeleteAll_Click(sender,e);
			}
		}

		private void FoPlanningTable_KeyPress(object sender,KeyPressEventArgs e) {
			if(e.KeyChar == (char)Keys.Escape) {
				e.Handled = true;
				miClose_Click(sender,e);
			} else if(e.KeyChar == (char)Keys.Enter) {
				e.Handled = true;
				miRead_Click(sender,e);
			}
		}

		private void miClose_Click(object sender,EventArgs e) {
			DialogResult = DialogResult.OK;
		}

		#endregion

		#region Properties

		private DataManager dataManager { get { return DataManager.Instance; } }

		private ConfigurationFileXml config { get { return DataManager.Instance.Config; } }

		private ConfigurationFileXml rdtConfig { get { return DataManager.Instance.RdtConfig; } }

		private ReadingManager readingManager { get { return DataManager.Instance.ReadingManagers[_Channel]; } }

		public AccessLevel AccessLevel { set {
				miCommunicationLog.Enabled = value >= AccessLevel.Elementary;
				miConnection.Enabled = value >= AccessLevel.Extended;
				miReadingOptions.Enabled = value >= AccessLevel.Extended;
				miOffRouteOptions.Enabled = value >= AccessLevel.Extended;
			}
		}

		#endregion Properties

		#region Data members

		/// <summary>
		/// Filter on one column of the table (plan route, read point).
		/// </summary>
		internal class ColumnFilter : FoRouteTable.SiteFilter {
			private string _Name;
			public ColumnFilter(SimpleTable aTable,int aColIndex,string aName) : base(aTable,aColIndex) {
				_Name = aName;
			}
			public override string FilterName { get { return _Name; } }
			public override void FillFilterValues(ComboBox.ObjectCollection items) {
				items.Clear();
				items.Add(rsFilterAll);
				foreach(object o in _Table.DistinctValues(_ColIndex)) items.Add(o.ToString());
			}
		}

		public static FoPlanningTable Instance;
		private static ResourceManagerEx rm = new ResourceManagerEx("melroza.FoPlanningTable");

		private short _Channel;
		private string _Caption;
		private int _CurrentFilter = 0;
		private string _CurrentFilterValue;
		private string _SortColumn;
		private bool _SortDesc;
		private bool _SaveAll;
		private DiPlanningReadManual.Params _LastPlan;
		private FoRouteTable.SiteFilter[] _SiteFilters;
		private SimpleTable _DataSource;
		private StringBuilder _Log = new StringBuilder();

		private C1.Win.C1FlexGrid.C1FlexGrid fgMeters;
		private C1.Win.C1FlexGrid.C1FlexGrid fgDetails;
		private C1.Win.C1FlexGrid.C1FlexGrid fgEvents;
		private TextBox tbReadout;
		private TextBox tbLog;

		// the columns of the table: a reading (DataManager.i_rdt*), then its plan row from co_Pln on (i_pln*)
		private const int co_Pln = 16;

		internal static string
			cnSTATUS		= "STATUS",
			cnMAN			= "MAN",
			cnCOUNTER		= "COUNTER",
			cnMTRID			= "MTRID",
			cnFABNO			= "FABNO",
			cnMANUAL		= "MANUAL",
			cnMTRCNF		= "MTRCNF",
			cnDT			= "DT",
			cnVALUE			= "VALUE",
			cnUNIT			= "UNIT",
			cnREADY			= "READY",
			cnSITEID		= "SITEID",
			cnROUTE			= "ROUTE",
			cnSEQ			= "SEQ",
			cnPOINT			= "POINT",
			cnPOINTSEQ		= "POINTSEQ",
			cnMTRTYPE		= "MTRTYPE";

		private static string[] cnColumns = {"ID",cnSTATUS,cnMAN,cnCOUNTER,cnMTRID,cnFABNO,cnMANUAL,cnMTRCNF,cnDT,cnVALUE,cnUNIT,"RDRID","TEMPLATE","EVENT","READOUT","LOG",
			"PLNID",cnREADY,cnSITEID,cnROUTE,cnSEQ,"GPS",cnPOINT,cnPOINTSEQ,"POINTGPS"};
		private static Type[] ctColumns = {typeof(int),typeof(byte),typeof(string),typeof(short),typeof(string),typeof(string),typeof(bool),typeof(string),typeof(DateTime),typeof(double),typeof(string),typeof(int),typeof(string),typeof(bool),typeof(bool),typeof(bool),
			typeof(int),typeof(bool),typeof(string),typeof(string),typeof(short),typeof(string),typeof(string),typeof(short),typeof(string)};

		private static string rsSTATUS { get { return Resources.FoRouteTable_STATUS; } }
		private static string rsMTRID { get { return Resources.FoPlanningTable_MTRID; } }
		private static string rsFABNO { get { return Resources.FoPlanningTable_FABNO; } }
		private static string rsSITEID { get { return Resources.FoPlanningTable_SITEID; } }
		private static string rsTYPE { get { return Resources.FoPlanningTable_TYPE; } }
		private static string rsROUTE { get { return Resources.DataManager_Route; } }
		private static string rsREADY { get { return Resources.FoMain_RouteReady; } }
		private static string rsSEQ { get { return Resources.FoRouteTable_SEQ; } }
		private static string rsPOINT { get { return Resources.FoRouteTable_POINT; } }
		private static string rsPOINTSEQ { get { return Resources.FoRouteTable_POINTSEQ; } }
		private static string rsGPS { get { return Resources.FoPlanningTable_GPS; } }
		private static string rsPOINTGPS { get { return Resources.FoPlanningTable_POINTGPS; } }
		private static string rsDT { get { return Resources.FoRouteTable_RE_DT; } }
		private static string rsVALUE { get { return Resources.FoRouteTable_VALUE; } }
		private static string rsUNIT { get { return Resources.FoRouteTable_UNIT; } }
		private static string rsMAN { get { return Resources.FoRouteTable_MAN; } }
		private static string rsCOUNTER { get { return Resources.FoRouteTable_COUNTER; } }
		private static string rsMANUAL { get { return Resources.FoRouteTable_MANUAL; } }
		private static string rsRDRID { get { return Resources.FoRouteTable_RDRID; } }
		private static string rsCOMMENT { get { return Resources.FoRouteTable_COMMENT; } }
		private static string rsConfig { get { return Resources.FoRouteTable_DetConfig; } }
		private static string rsADDRESS { get { return Resources.FoPlanningTable_ADDRESS; } }
		private static string rsMBusBAUD { get { return Resources.FoPlanningTable_MBusBAUD; } }
		private static string rsScoutINPUT { get { return Resources.FoPlanningTable_ScoutINPUT; } }
		private static string rsScoutREPEATER1 { get { return Resources.FoPlanningTable_ScoutREPEATER1; } }
		private static string rsScoutREPEATER2 { get { return Resources.FoPlanningTable_ScoutREPEATER2; } }
		private static string rsScoutREPEATER3 { get { return Resources.FoPlanningTable_ScoutREPEATER3; } }
		private static string rsScoutMBADDRESS { get { return Resources.FoPlanningTable_ScoutMBADDRESS; } }
		private static string rsScoutMeterTYPE { get { return Resources.FoPlanningTable_ScoutMeterTYPE; } }
		private static string rsRamarADDRESS { get { return Resources.FoPlanningTable_RamarADDRESS; } }
		private static string rsDetailsName { get { return Resources.FoRouteTable_DetailsName; } }
		private static string rsDetailsValue { get { return Resources.FoRouteTable_DetailsValue; } }
		private static string rsEventsID_EVK { get { return Resources.FoPlanningTable_EventsID_EVK; } }
		private static string rsEventsID_EVN { get { return Resources.FoPlanningTable_EventsID_EVN; } }
		private static string rsEventsDT1 { get { return Resources.FoPlanningTable_EventsDT1; } }
		private static string rsEventsDT2 { get { return Resources.FoPlanningTable_EventsDT2; } }
		private static string rsEventsDESCR { get { return Resources.FoPlanningTable_EventsDESCR; } }
		private static string rsPointFilter { get { return Resources.FoRouteTable_PointFilter; } }
		private static string rsYes { get { return Resources.FoRouteTable_Yes; } }
		private static string rsNo { get { return Resources.FoRouteTable_No; } }
		private static string rsEditingMeter { get { return Resources.FoRouteTable_EditingMeter; } }
		private static string rsManualReadout { get { return Resources.ReadingManagerManual_ManualReadout; } }
		private static string rsMeterExists { get { return rm.GetString("rsMeterExists"); } }
		private static string rsDelConfirm { get { return Resources.FoRouteTable_DelConfirm; } }
		private static string rsDelAllConfirm { get { return rm.GetString("rsDelAllConfirm"); } }
		private static string rsCopiedMeters { get { return Resources.FoMain_CopiedMeters; } }
		private static string rsLogIsOff { get { return Resources.FoPlanningTable_LogIsOff; } }
		private static string rsIfYouNeedTheLog { get { return Resources.FoRouteTable_IfYouNeedTheLog; } }
		private static string rsLicenseRequired { get { return Resources.FoMain_LicenseRequired; } }

		#endregion
	}
}
