/*
 * Shows the meter sites of one route in a grid and lets the user read them singly or in bulk over
 * the configured channels. It also shows details, readout text, events and a communication log for
 * the selected site. All site data lives in one SimpleTable, `_DataSource`, filled through the
 * addSite callback; the sites grid stores only its row count and column layout and gets every
 * cell's text from GetCellText while painting, so sorting and filtering act on the table and then
 * resize or repaint the grid. Reading runs from miRead_Click or miReadAll_Click through
 * readChannel into a ReadingManager, which calls back prepareMeter, updateReadoutValues and
 * updateDoneCount, plus the static ReadingManager delegates hooked up in the constructor. Execute
 * reuses one static Instance, and FoRouteTable_Load must call loadConfig before loadSites because
 * loading applies the restored sort and filter.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Text;

using C1.Win.C1FlexGrid;
using SelmeVia;
using SelmeVia.Protocols.AlrenoRF;
using SelmeVia.Protocols.Scout;

namespace melroza
{

	/// <summary>
	/// Modal route window; one instance is kept in the static Instance field and reused by Execute,
	/// except on PocketPC where it is closed after each use.
	/// </summary>
	public class FoRouteTable : Form {

		/// <summary>
		/// Builds the sites grid in code instead of in InitializeComponent, wires its events and
		/// points the static ReadingManager lookups at this instance. It then creates the empty
		/// table, the grid columns and the Tools submenus. Rows are loaded later, in
		/// FoRouteTable_Load.
		/// </summary>
		public FoRouteTable() {
			_ProgMax = 10;
			// The wait indicator counts against `_ProgMax` (10 here); FoRouteTable_Load later
			// reports steps 5 to 8, and addSite can raise the maximum while many sites load.
			UIUtils.PleaseWaitProgress(1,_ProgMax);
			InitializeComponent();
			UIUtils.PleaseWaitProgress(3,_ProgMax);
			fgSites = new C1.Win.C1FlexGrid.C1FlexGrid();
			// Painting stays off while columns and rows are set up; FoRouteTable_Load turns Redraw
			// back on as its last step.
			fgSites.Redraw = false;
			fgSites.Name = "fgSites";
			fgSites.Parent = tpMeters;
			// Leaves room below the grid for the buttons (buStart height plus 8 pixels);
			// showFilter later moves the top and changes the height when the filter panel appears.
			fgSites.Bounds = 
				new Rectangle(0,0,tpMeters.ClientSize.Width,tpMeters.ClientSize.Height-buStart.Height-8);
			fgSites.Anchor = 
				AnchorStyles.Top|AnchorStyles.Bottom|AnchorStyles.Left|AnchorStyles.Right;
			fgSites.AllowEditing = false;
			// Owner drawing is required because the grid cells hold no values:
			// fgSites_OwnerDrawCell supplies each cell's text from `_DataSource` at paint time.
			fgSites.DrawMode = DrawModeEnum.OwnerDraw;
			fgSites.SelectionMode = SelectionModeEnum.Row;
			fgSites.Styles.Alternate.BackColor = Color.LightBlue;
			fgSites.Styles.Focus.ForeColor = System.Drawing.SystemColors.HighlightText;
			fgSites.Styles.Focus.BackColor = System.Drawing.SystemColors.Highlight;
			fgSites.Styles.Focus.Border.Color = Color.White;
			fgSites.Styles.Focus.Border.Style = BorderStyleEnum.Solid;
			fgSites.OwnerDrawCell += new OwnerDrawCellEventHandler(fgSites_OwnerDrawCell);
			fgSites.AfterSelChange += new RangeEventHandler(fgSites_AfterSelChange);
			// BeforeSort is hooked so that a header click sorts `_DataSource` instead of the
			// grid's own empty cells.
			fgSites.BeforeSort += new SortColEventHandler(fgSites_BeforeSort);
			FoHint.GetHintInfo += new GetHintInfoHandler(FoHint_GetHintInfo);
			// These delegates are static on ReadingManager, so a reading manager resolves sites,
			// configs and progress through whichever FoRouteTable was constructed last.
			ReadingManager.GetConfigByAddress = new GetConfigByAddress(GetConfigByAddress);
			ReadingManager.GetMeterSiteByAddress = new GetMeterSiteByAddress(GetMeterSiteByAddress);
			ReadingManager.GetMeterSite = new GetMeterSite(GetMeterSite);
			ReadingManager.UpdateRouteProgress = new UpdateRouteProgress(updateRouteProgress);
			ReadingManager.BeforeReadout = new UpdateReadingState(BeforeReadout);
			ReadingManager.AfterReadout = new UpdateReadingState(AfterReadout);
			// Wrapped once here so that BeforeReadout and AfterReadout can hand these delegates to
			// Invoke without allocating new ones for each meter.
			_BeforeReadout = new UpdateReadingState(DoBeforeReadout);
			_AfterReadout = new UpdateReadingState(DoAfterReadout);
			_Connected = false;
			_VisibleCount = 0;
			createDataSource();
			createSitesGrid();
			createToolsMenu();
			fgSites.Styles.Normal.Border.Color = SystemColors.ControlDark;
			// Holds the route's read points; addSite stores the index that Update returns in each
			// row's POINTINDEX column, and ComparePointSequence looks that index up here.
			_PointList = new RoutePointCollection("");
		}

		/// <summary>
		/// Supplies the hint text and screen position for the focused cell of the visible tab. The
		/// text comes from GetCellText on the sites grid, because that grid holds no values, and
		/// from the cell object on the details and events grids. The position is the cell's left
		/// and top, shifted by the grid's scroll position, moved 8 pixels right and 8 up, then
		/// converted to screen coordinates. On the readout and log pages, or for an empty cell, the
		/// text stays empty and the location stays Point.Empty.
		/// </summary>
		private void FoHint_GetHintInfo(out string aText, out Point aLocation) {

			aText = "";
			aLocation = Point.Empty;
			TabPage tp = tcMain.TabPages[tcMain.SelectedIndex];
			Point pt;
			if(tp == tpMeters) {
				aText = GetCellText(fgSites.Row,fgSites.Col);
				pt = new Point(fgSites.Cols[fgSites.Col].Left+fgSites.ScrollPosition.X+8,fgSites.Rows[fgSites.Row].Top+fgSites.ScrollPosition.Y-8);
				aLocation = fgSites.PointToScreen(pt);
			}
			else if(tp == tpDetails) {
				object o = fgDetails[fgDetails.Row,fgDetails.Col];
				if(o != null) {
					aText = o.ToString();
					pt = new Point(fgDetails.Cols[fgDetails.Col].Left+fgDetails.ScrollPosition.X+8,fgDetails.Rows[fgDetails.Row].Top+fgDetails.ScrollPosition.Y-8);
					aLocation = fgDetails.PointToScreen(pt);
				}
			}
			else if(tp == tpEvents) {
				object o = fgEvents[fgEvents.Row,fgEvents.Col];
				if(o != null) {
					aText = o.ToString();
					pt = new Point(fgEvents.Cols[fgEvents.Col].Left+fgEvents.ScrollPosition.X+8,fgEvents.Rows[fgEvents.Row].Top+fgEvents.ScrollPosition.Y-8);
					aLocation = fgEvents.PointToScreen(pt);
				}
			}
		}

		/// <summary>
		/// Entry point for opening a route: it creates the form on first use, loads the route's
		/// identity into it and into DataManager, shows it modally, and after it closes runs the
		/// optional backup.
		/// </summary>
		public static void Execute(short routeID,
							       string routeName,
								   AddRoute updateRoute)
		{
			// A full collection with finalizers drained is done before the form is created or
			// shown again.
			System.GC.Collect();
			System.GC.WaitForPendingFinalizers();
			if(Instance == null) {
				Instance = new melroza.FoRouteTable();
			}
			// The route ID goes to DataManager before ShowDialog, so the loading done in
			// FoRouteTable_Load runs against the route chosen here.
			DataManager.Instance.RouteID = routeID;
			Instance._RouteID = routeID;
			Instance._RouteName = routeName;
			Instance.UpdateRoute = updateRoute;
			// Cleared for each opening so that backupData only backs up when a readout changed
			// during this session.
			Instance._Changed = false;
			// The AccessLevel setter only enables or disables menus; it stores nothing.
			Instance.AccessLevel = DataManager.Instance.AccessLevel;
			FoHint.Owner = Instance.fgSites;
			// Blocks until the dialog closes, for example when miClose_Click sets DialogResult;
			// FoRouteTable_Closing saves the layout before control returns here.
			UIUtils.ShowDialog(Instance);
			if(BackupManager.BackupMode == BackupMode.AfterRouteClosing) {
				Instance.backupData();
			}
			// Only on PocketPC is the form closed and dropped, so the next Execute builds a fresh
			// one; elsewhere the hidden form, with its loaded table, is kept for reuse.
			if(SelmeVia.MobileDevicePlatform.Type == SelmeVia.MobileDevicePlatformType.PocketPC) {
				Instance.Close();
				Instance = null;
			}
		}

		/// <summary>
		/// Defines the columns of the site table. The numeric MeterSiteCol indexes used throughout
		/// address these columns by position, so the order has to stay aligned with them. addSite
		/// fills the site values from column 0 and the readout values from
		/// DataManager.SiteColumnCount. The declared types match the casts elsewhere: short for SEQ
		/// and CHANNEL, byte for STATUS, bool for the READOUT, EVENT, LOG and MANUAL flags.
		/// </summary>
		private void createDataSource() {
			_DataSource = new SimpleTable();
			_DataSource.AddColumn(cnID,typeof(int));
			_DataSource.AddColumn(cnMAN,typeof(string));
			_DataSource.AddColumn(cnCOUNTER,typeof(short));
			_DataSource.AddColumn(cnMTRID,typeof(string));
			_DataSource.AddColumn(cnFABNO,typeof(string));
			_DataSource.AddColumn(cnCHANNEL,typeof(short));
			_DataSource.AddColumn(cnMTRCNF,typeof(string));
			_DataSource.AddColumn(cnDT,typeof(DateTime));
			_DataSource.AddColumn(cnVALUE,typeof(double));
			_DataSource.AddColumn(cnUNIT,typeof(string));
			_DataSource.AddColumn(cnSITEID,typeof(string));
			_DataSource.AddColumn(cnCSTNAME,typeof(string));
			_DataSource.AddColumn(cnCSTNO,typeof(string));
			_DataSource.AddColumn(cnSTREET,typeof(string));
			_DataSource.AddColumn(cnSTREETNO1,typeof(string));
			_DataSource.AddColumn(cnSTREETNO2,typeof(string));
			_DataSource.AddColumn(cnLOCATION,typeof(string));
			_DataSource.AddColumn(cnSITERMK,typeof(string));
			_DataSource.AddColumn(cnADC,typeof(double));
			_DataSource.AddColumn(cnADC_DEV,typeof(double));
			_DataSource.AddColumn(cnSEQ,typeof(short));
			_DataSource.AddColumn(cnGPS,typeof(string));
			_DataSource.AddColumn(cnPOINT,typeof(string));
			_DataSource.AddColumn(cnPOINTSEQ,typeof(short));
			_DataSource.AddColumn(cnPOINTGPS,typeof(string));
			_DataSource.AddColumn(cnSITENO,typeof(string));
			_DataSource.AddColumn(cnID,typeof(int));
			_DataSource.AddColumn(cnSTATUS,typeof(byte));
			_DataSource.AddColumn(cnRE_MAN,typeof(string));
			_DataSource.AddColumn(cnRE_COUNTER,typeof(short));
			_DataSource.AddColumn(cnRE_MTRID,typeof(string));
			_DataSource.AddColumn(cnRE_FABNO,typeof(string));
			_DataSource.AddColumn(cnMANUAL,typeof(bool));
			_DataSource.AddColumn(cnRE_MTRCNF,typeof(string));
			_DataSource.AddColumn(cnRE_DT,typeof(DateTime));
			_DataSource.AddColumn(cnRE_VALUE,typeof(double));
			_DataSource.AddColumn(cnRE_UNIT,typeof(string));
			_DataSource.AddColumn(cnRDRID,typeof(int));
			_DataSource.AddColumn(cnTEMPLATE,typeof(string));
			_DataSource.AddColumn(cnEVENT,typeof(bool));
			_DataSource.AddColumn(cnREADOUT,typeof(bool));
			_DataSource.AddColumn(cnLOG,typeof(bool));
			// POINTINDEX is not loaded from storage; addSite computes it from `_PointList` for
			// point-sequence sorting.
			_DataSource.AddColumn(cnPOINTINDEX,typeof(int));
		}

		/// <summary>
		/// Lays out the 38 grid columns. Their names are the keys GetCellText uses to find the
		/// table column, or to pick a computed value. The widths are defaults in multiples of w;
		/// loadConfig later overrides widths and order from the saved configuration, and
		/// applyVisibleColumns decides which columns show.
		/// </summary>
		private void createSitesGrid() {
			// The count must equal the number of columns configured below, indexes 0 to 37.
			fgSites.Cols.Count = 38;
			// One fixed column keeps STATUS in view while scrolling sideways. The single fixed
			// header row is why grid row indexes and table row indexes differ by Rows.Fixed
			// throughout the form.
			fgSites.Cols.Fixed = 1;
			fgSites.Rows.Count = 1;
			fgSites.Rows.Fixed = 1;
			int w = 20; // default column width

			fgSites.Cols[0].Name = cnSTATUS;
			fgSites.Cols[0].Caption = rsSTATUS;
			fgSites.Cols[0].Width = w;

			fgSites.Cols[1].Name = cnSEQ;
			fgSites.Cols[1].Caption = rsSEQ;
			fgSites.Cols[1].Width = w;

			fgSites.Cols[2].Name = cnSTREET;
			fgSites.Cols[2].Caption = rsSTREET;
			fgSites.Cols[2].Width = 4*w;

			fgSites.Cols[3].Name = cnSTREETNO1;
			fgSites.Cols[3].Caption = rsSTREETNO1;
			fgSites.Cols[3].Width = w;

			fgSites.Cols[4].Name = cnSTREETNO2;
			fgSites.Cols[4].Caption = rsSTREETNO2;
			fgSites.Cols[4].Width = w;

			fgSites.Cols[5].Name = cnMTRID;
			fgSites.Cols[5].Caption = rsMTRID;
			fgSites.Cols[5].TextAlign = TextAlignEnum.CenterCenter;
			fgSites.Cols[5].Width = 4*w;

			fgSites.Cols[6].Name = cnFABNO;
			fgSites.Cols[6].Caption = rsFABNO;
			fgSites.Cols[6].TextAlign = TextAlignEnum.CenterCenter;
			fgSites.Cols[6].Width = 3*w;

			fgSites.Cols[7].Name = cnCSTNAME;
			fgSites.Cols[7].Caption = rsCSTNAME;
			fgSites.Cols[7].Width = 5*w;

			fgSites.Cols[8].Name = cnCSTNO;
			fgSites.Cols[8].Caption = rsCSTNO;
			fgSites.Cols[8].TextAlign = TextAlignEnum.CenterCenter;
			fgSites.Cols[8].Width = 3*w;

			fgSites.Cols[9].Name = cnLOCATION;
			fgSites.Cols[9].Caption = rsLOCATION;
			fgSites.Cols[9].Width = 6*w;

			fgSites.Cols[10].Name = cnSITEID;
			fgSites.Cols[10].Caption = rsSITEID;
			fgSites.Cols[10].TextAlign = TextAlignEnum.CenterCenter;
			fgSites.Cols[10].Width = 3*w;

			fgSites.Cols[11].Name = cnGPS;
			fgSites.Cols[11].Caption = rsGPS;
			fgSites.Cols[11].Width = 3*w;

			fgSites.Cols[12].Name = cnSITERMK;
			fgSites.Cols[12].Caption = rsSITERMK;
			fgSites.Cols[12].Width = 6*w;

			fgSites.Cols[13].Name = cnCHANNEL;
			fgSites.Cols[13].Caption = rsCHANNEL;
			fgSites.Cols[13].Width = 3*w;

			// COMMENT is not a table column: GetCellText loads it through LoadComment for each
			// painted cell, and fgSites_BeforeSort refuses to sort by it.
			fgSites.Cols[14].Name = cnCOMMENT;
			fgSites.Cols[14].Caption = rsCOMMENT;
			fgSites.Cols[14].Width = 6*w;

			fgSites.Cols[15].Name = cnPOINTSEQ;
			fgSites.Cols[15].Caption = rsPOINTSEQ;
			fgSites.Cols[15].Width = w;

			fgSites.Cols[16].Name = cnPOINT;
			fgSites.Cols[16].Caption = rsPOINT;
			fgSites.Cols[16].Width = 3*w;

			fgSites.Cols[17].Name = cnPOINTGPS;
			fgSites.Cols[17].Caption = rsPOINTGPS;
			fgSites.Cols[17].Width = w;

			fgSites.Cols[18].Name = cnDT;
			fgSites.Cols[18].Caption = rsDT;
			fgSites.Cols[18].Width = 5*w;

			fgSites.Cols[19].Name = cnVALUE;
			fgSites.Cols[19].Caption = rsVALUE;
			fgSites.Cols[19].Width = 3*w;

			fgSites.Cols[20].Name = cnUNIT;
			fgSites.Cols[20].Caption = rsUNIT;
			fgSites.Cols[20].Width = 2*w;

			fgSites.Cols[21].Name = cnADC;
			fgSites.Cols[21].Caption = rsADC;
			fgSites.Cols[21].Width = 3*w;

			fgSites.Cols[22].Name = cnADC_DEV;
			fgSites.Cols[22].Caption = rsADC_DEV;
			fgSites.Cols[22].Width = 3*w;

			fgSites.Cols[23].Name = cnMAN;
			fgSites.Cols[23].Caption = rsMAN;
			fgSites.Cols[23].TextAlign = TextAlignEnum.CenterCenter;
			fgSites.Cols[23].Width = 2*w;

			fgSites.Cols[24].Name = cnCOUNTER;
			fgSites.Cols[24].Caption = rsCOUNTER;
			fgSites.Cols[24].Width = 3*w;

			fgSites.Cols[25].Name = cnMTRCNF;
			fgSites.Cols[25].Caption = rsMTRCNF;
			fgSites.Cols[25].Width = 5*w;

			fgSites.Cols[26].Name = cnMANUAL;
			fgSites.Cols[26].Caption = rsMANUAL;
			fgSites.Cols[26].Width = 3*w;

			fgSites.Cols[27].Name = cnRE_MTRID;
			fgSites.Cols[27].Caption = rsRE_MTRID;
			fgSites.Cols[27].TextAlign = TextAlignEnum.CenterCenter;
			fgSites.Cols[27].Width = 4*w;

			fgSites.Cols[28].Name = cnRE_FABNO;
			fgSites.Cols[28].Caption = rsRE_FABNO;
			fgSites.Cols[28].TextAlign = TextAlignEnum.CenterCenter;
			fgSites.Cols[28].Width = 3*w;

			fgSites.Cols[29].Name = cnRE_DT;
			fgSites.Cols[29].Caption = rsRE_DT;
			fgSites.Cols[29].Width = 5*w;

			fgSites.Cols[30].Name = cnRE_VALUE;
			fgSites.Cols[30].Caption = rsRE_VALUE;
			fgSites.Cols[30].Width = 3*w;

			fgSites.Cols[31].Name = cnRE_UNIT;
			fgSites.Cols[31].Caption = rsRE_UNIT;
			fgSites.Cols[31].Width = 2*w;

			fgSites.Cols[32].Name = cnRE_MAN;
			fgSites.Cols[32].Caption = rsRE_MAN;
			fgSites.Cols[32].TextAlign = TextAlignEnum.CenterCenter;
			fgSites.Cols[32].Width = 2*w;

			fgSites.Cols[33].Name = cnRE_COUNTER;
			fgSites.Cols[33].Caption = rsRE_COUNTER;
			fgSites.Cols[33].Width = 3*w;

			fgSites.Cols[34].Name = cnRE_MTRCNF;
			fgSites.Cols[34].Caption = rsRE_MTRCNF;
			fgSites.Cols[34].Width = 5*w;

			fgSites.Cols[35].Name = cnRDRID;
			fgSites.Cols[35].Caption = rsRDRID;
			fgSites.Cols[35].Width = 2*w;

			// MTRTYPE is not a table column either: its text comes from the channel's reading
			// manager, and sortSites sorts it with CompareMeterType.
			fgSites.Cols[36].Name = cnMTRTYPE;
			fgSites.Cols[36].Caption = rsMTRTYPE;
			fgSites.Cols[36].Width = 3*w;

			fgSites.Cols[37].Name = cnSITENO;
			fgSites.Cols[37].Caption = rsSITENO;
			fgSites.Cols[37].Width = 3*w;
		}

		/// <summary>
		/// Created the first time the Details page is loaded. Column 0 holds captions and column 1
		/// holds values for the selected site. Rows 1 to 29 are fixed (see the co_Det constants),
		/// and loadDetail appends channel-specific rows from row 30. Saved column widths and row
		/// heights are reapplied from the configuration under this form's name.
		/// </summary>
		private void createDetailsGrid() {
			fgDetails = new C1.Win.C1FlexGrid.C1FlexGrid();
			fgDetails.Redraw = false;
			fgDetails.Name = "fgDetails";
			fgDetails.Parent = tpDetails;
			fgDetails.Dock = DockStyle.Fill;
			fgDetails.SelectionMode = SelectionModeEnum.Row;
			fgDetails.AllowEditing = false;
			fgDetails.AllowSorting = AllowSortingEnum.None;
			fgDetails.Resize += new EventHandler(fgDetails_Resize);
			fgDetails.AfterResizeColumn += new RowColEventHandler(fgDetails_AfterResizeColumn);
			fgDetails.Styles.Normal.Border.Color = SystemColors.ControlDark;
			fgDetails.Styles.Alternate.BackColor = Color.LightBlue;
			fgDetails.Styles.EmptyArea.BackColor = System.Drawing.SystemColors.AppWorkspace;
			fgDetails.Styles.Highlight.BackColor = System.Drawing.SystemColors.Highlight;
			fgDetails.Styles.Highlight.ForeColor = System.Drawing.SystemColors.HighlightText;
			fgDetails.Styles.Focus.BackColor = System.Drawing.SystemColors.Highlight;
			fgDetails.Styles.Focus.ForeColor = System.Drawing.SystemColors.HighlightText;
			GridUtils.LoadGridColWidths(config,this.Name,fgDetails);
			GridUtils.LoadGridRowHeights(config,this.Name,fgDetails);
			fgDetails.AfterResizeColumn += new RowColEventHandler(fgDetails_AfterResizeColumn);
			fgDetails.Resize += new EventHandler(fgDetails_Resize);
			// The word-wrap style on the value column lets long remarks, locations, configs and
			// comments wrap; the AutoSizeRow calls in loadDetail and fgDetails_Resize then grow
			// those rows.
			CellStyle style = fgDetails.Styles.Add("WordWrap");
			style.WordWrap = true;
			fgDetails.Cols.Count = 2;
			fgDetails.Cols.Fixed = 1;
			fgDetails.Rows.Count = 30;
			fgDetails.Rows.Fixed = 1;
			fgDetails.Cols[0].Name = cnDetailsName;
			fgDetails.Cols[0].Caption = rsDetailsName;
			fgDetails.Cols[0].Width = 60;
			fgDetails.Cols[1].Name = cnDetailsValue;
			fgDetails.Cols[1].Caption = rsDetailsValue;
			// The value column takes the remaining width less 20 pixels; fgDetails_Resize
			// recomputes this whenever the grid or the caption column changes size.
			fgDetails.Cols[1].Width = fgDetails.Width-fgDetails.Cols[1].Left-20;
			fgDetails.Cols[1].Style = style;
			fgDetails.Cols[1].TextAlign = TextAlignEnum.LeftCenter;
			// Captions for the fixed rows. Rows 11 to 15 form the previous-reading block under
			// rsExReading, and rows 16 to 23 form the current-reading block under rsReading; the
			// two-space prefix indents the entries of each block under its heading.
			fgDetails[1,0] = rsSEQ;
			fgDetails[2,0] = rsSTREET;
			fgDetails[3,0] = rsCSTNAME;
			fgDetails[4,0] = rsCSTNO;
			fgDetails[5,0] = rsSITEID;
			fgDetails[6,0] = rsSITENO;
			fgDetails[7,0] = rsSITERMK;
			fgDetails[8,0] = rsLOCATION;
			fgDetails[9,0] = rsCHANNEL;
			fgDetails[co_DetMTRTYPE,0] = rsMTRTYPE;
			fgDetails[co_DetDT,0] = rsExReading;
			fgDetails[co_DetVALUE,0] = "  "+rsDetailsValue;
			fgDetails[co_DetADC,0] = "  "+rsADC;
			fgDetails[co_DetMTRID,0] = "  "+rsMTRID;
			fgDetails[co_DetFABNO,0] = "  "+rsFABNO;
			fgDetails[16,0] = rsReading;
			fgDetails[co_DetRE_VALUE,0] = "  "+rsDetailsValue;
			fgDetails[co_DetBackVolume,0] = "  "+rsScoutBackwardVolume;
			fgDetails[co_DetRE_MTRID,0] = "  "+rsMTRID;
			fgDetails[co_DetRE_FABNO,0] = "  "+rsFABNO;
			fgDetails[co_DetCOMMENT,0] = "  "+rsCOMMENT;
			fgDetails[co_DetRDRID,0] = "  "+rsRDRID;
			fgDetails[co_DetMANUAL,0] = "  "+rsMANUAL;
			fgDetails[co_DetPOINT,0] = rsPOINT;
			fgDetails[co_DetPOINTSEQ,0] = rsPOINTSEQ;
			fgDetails[co_DetPOINTGPS,0] = rsPOINTGPS;
			fgDetails[co_DetGPS,0] = rsGPS;
			fgDetails[co_DetMTRCNF,0] = rsExConfig;
			fgDetails[co_DetRE_MTRCNF,0] = rsConfig;
		}

		/// <summary>
		/// Created the first time the Events page is loaded. It has five named columns and no fixed
		/// column; addEvent appends one row per event, and the user's header sort is recorded by
		/// fgEvents_AfterSort so saveConfig can keep it.
		/// </summary>
		private void createEventsGrid() {
			fgEvents = new C1.Win.C1FlexGrid.C1FlexGrid();
			fgEvents.Name = "fgEvents";
			fgEvents.Parent = tpEvents;
			fgEvents.Dock = DockStyle.Fill;
			fgEvents.AllowEditing = false;
			fgEvents.AllowSorting = AllowSortingEnum.None;
			fgEvents.SelectionMode = SelectionModeEnum.Row;
			fgEvents.Styles.Normal.Border.Color = SystemColors.ControlDark;
			fgEvents.Styles.Alternate.BackColor = Color.LightBlue;
			fgEvents.Styles.EmptyArea.BackColor = System.Drawing.SystemColors.AppWorkspace;
			fgEvents.Styles.Highlight.BackColor = System.Drawing.SystemColors.Highlight;
			fgEvents.Styles.Highlight.ForeColor = System.Drawing.SystemColors.HighlightText;
			fgEvents.Styles.Focus.BackColor = System.Drawing.SystemColors.Highlight;
			fgEvents.Styles.Focus.ForeColor = System.Drawing.SystemColors.HighlightText;
			GridUtils.LoadGridColWidths(config,this.Name,fgEvents);
			GridUtils.LoadGridRowHeights(config,this.Name,fgEvents);
			fgEvents.AfterSort += new SortColEventHandler(fgEvents_AfterSort);
			fgEvents.Cols.Count = 5;
			fgEvents.Cols.Fixed = 0;
			fgEvents.Rows.Count = 1;
			fgEvents.Rows.Fixed = 1;
			fgEvents.Cols[0].Name = cnEventsID_EVK;
			fgEvents.Cols[0].Caption = rsEventsID_EVK;
			fgEvents.Cols[0].Width = 30;
			fgEvents.Cols[1].Name = cnEventsID_EVN;
			fgEvents.Cols[1].Caption = rsEventsID_EVN;
			fgEvents.Cols[1].Width = 60;
			fgEvents.Cols[2].Name = cnEventsDT1;
			fgEvents.Cols[2].Caption = rsEventsDT1;
			fgEvents.Cols[2].Width = 80;
			fgEvents.Cols[3].Name = cnEventsDT2;
			fgEvents.Cols[3].Caption = rsEventsDT2;
			fgEvents.Cols[3].Width = 80;
			fgEvents.Cols[4].Name = cnEventsDESCR;
			fgEvents.Cols[4].Caption = rsEventsDESCR;
			fgEvents.Cols[4].Width = 120;
		}

		/// <summary>
		/// Builds the four site filters once, all over the same table, and adds one menu item per
		/// filter. A filter's position in `_SiteFilters` equals its item's position in miFilter,
		/// which miFilterItem_Click and ActivateUnreadFilter depend on. The initial check mark
		/// follows `_CurrentFilter` as restored by loadConfig.
		/// </summary>
		private void createFilters() {
			if(_SiteFilters != null) return;
			_SiteFilters = new SiteFilter[4];
			_SiteFilters[0] = new NoFilter(_DataSource);
			_SiteFilters[1] = new PointFilter(_DataSource);
			_SiteFilters[2] = new ChannelFilter(_DataSource);
			_SiteFilters[3] = new StatusFilter(_DataSource);
			for(int i = 0; i < _SiteFilters.Length; i++) {
				MenuItem mi = new MenuItem();
				mi.Text = _SiteFilters[i].FilterName;
				mi.Checked = i == _CurrentFilter;
				mi.Click += new EventHandler(miFilterItem_Click);
				miFilter.MenuItems.Add(mi);
			}
		}

		/// <summary>
		/// Looks at the first eight entries of Channel.List. Each supported, known channel gets a
		/// connection-settings item, and the MBus, Scout and AlrenoRF channels also get a
		/// reading-settings item. The item text is the only link back to the channel, so
		/// ChannelFromMenuItem must rebuild it in exactly this format.
		/// </summary>
		private void createToolsMenu() {
			for(int i = 0; i <= 7; i++) {
				if(Channel.List[i] != Channel.unKnown && dataManager.ReadingManagers.IsSupporterd(Channel.List[i])) {
					MenuItem mi = new MenuItem();
					mi.Text = Channel.GetShortName(Channel.List[i])+"...";
					mi.Click += new EventHandler(miConnectionConfig_Click);
					miConnection.MenuItems.Add(mi);
					if(Channel.List[i] == Channel.MBus || Channel.List[i] == Channel.Scout || Channel.List[i] == Channel.AlrenoRF) {
						mi = new MenuItem();
						mi.Text = Channel.GetShortName(Channel.List[i])+"...";
						mi.Click += new EventHandler(miReadingConfig_Click);
						miReading.MenuItems.Add(mi);
					}
				}
			}
		}

		/// <summary>
		/// Checks support before indexing ReadingManagers, which also turns away the -1 that
		/// ChannelFromMenuItem returns for unmatched text; the Manual channel has no connection
		/// settings and is skipped.
		/// </summary>
		private void miConnectionConfig_Click(object sender,EventArgs e) {
			short ch = ChannelFromMenuItem(sender as MenuItem);
			if(!dataManager.ReadingManagers.IsSupporterd(ch)) return;
			if(ch == Channel.Manual) return;
			dataManager.ReadingManagers[ch].UpdateConnectionConfig(false);
		}

		/// <summary>
		/// Items on this menu are created only for MBus, Scout and AlrenoRF channels that passed
		/// the support check in createToolsMenu.
		/// </summary>
		private void miReadingConfig_Click(object sender,EventArgs e) {
			short ch = ChannelFromMenuItem(sender as MenuItem);
			dataManager.ReadingManagers[ch].UpdateRouteConfig();
		}

		/// <summary>
		/// Maps an item back to its channel by rebuilding each candidate's "short name..." text and
		/// comparing it ordinally with the item's text. For example, an item reading "MBus..." (if
		/// that is the short name) returns Channel.MBus. Returns -1 when no name matches.
		/// </summary>
		private short ChannelFromMenuItem(MenuItem aItem) {
			string s = aItem.Text;
			for(int i = 0; i <= 7; i++) {
				if(String.Compare(s,Channel.GetShortName(Channel.List[i])+"...") == 0) {
					return Channel.List[i];
				}
			}
			return -1;
		}

		/// <summary>
		/// Restores the page switches, the grid layout, the visible columns, the sort keys and the
		/// filter choice from the configuration. It must run before loadSites, which sorts with
		/// `_SortColumn` and builds the filter menu from `_CurrentFilter`.
		/// </summary>
		private void loadConfig() {
			UIUtils.PleaseWaitProgress(5,_ProgMax);
			tcMain.SelectedIndex = 0;
			miTabDetails.Checked = (bool)config.GetValue(this.Name,ckTabDetails,typeof(bool),true);
			miTabReadout.Checked = (bool)config.GetValue(this.Name,ckTabReadout,typeof(bool),false);
			miTabEvents.Checked = (bool)config.GetValue(this.Name,ckTabEvents,typeof(bool),false);
			miTabLog.Checked = (bool)config.GetValue(this.Name,ckTabLog,typeof(bool),false);
			// Adds the optional tab pages according to the switches just read.
			refreshPages();
			UIUtils.PleaseWaitProgress(6,_ProgMax);
			GridUtils.LoadGridColWidths(config,this.Name,fgSites);
			GridUtils.LoadGridColOrder(config,this.Name,fgSites);
			ArrayList visibleColumns = new ArrayList();
			string visibleColumnsStr = (string)config.GetValue(this.Name,ckVisibleColumns,typeof(string),"");
			// An empty saved value means nothing was saved, so the default list is used; otherwise
			// the names are '|'-separated. For example, "STATUS|SEQ|STREET" yields three names.
			if(visibleColumnsStr == "") getDefaultVisibleColumns(visibleColumns); else {
				string[] words = visibleColumnsStr.Split('|');
				foreach (string word in words) {visibleColumns.Add(word);}
			}
			applyVisibleColumns(visibleColumns);
			UIUtils.PleaseWaitProgress(7,_ProgMax);
			// Sort settings live in a separate "FormName\fgSites" section. Defaults: sites by SEQ
			// ascending, events by DT1 descending.
			_SortColumn = (string)config.GetValue(Name+"\\"+fgSites.Name,ckSort,typeof(string),cnSEQ);
			_SortDesc = (bool)config.GetValue(Name+"\\"+fgSites.Name,ckSortDesc,typeof(bool),false);
			_SortColumnEvents = (string)config.GetValue(Name+"\\"+fgSites.Name,ckSortEvents,typeof(string),cnEventsDT1);
			_SortDescEvents = (bool)config.GetValue(Name+"\\"+fgSites.Name,ckSortDescEvents,typeof(bool),true);
			_CurrentFilter = (int)config.GetValue(this.Name,ckCurrentFilter,typeof(int),0);
			_CurrentFilterValue = (string)config.GetValue(this.Name,ckCurrentFilterValue,typeof(string),"");
		}

		/// <summary>
		/// Mirrors loadConfig and writes the file. The details and events grids are saved only if
		/// they were ever created. The wait cursor is reset in finally even if saving fails.
		/// </summary>
		private void saveConfig() {
			Cursor.Current = Cursors.WaitCursor;
			try {
				config.SetValue(this.Name,ckTabDetails,miTabDetails.Checked);
				config.SetValue(this.Name,ckTabReadout,miTabReadout.Checked);
				config.SetValue(this.Name,ckTabEvents,miTabEvents.Checked);
				config.SetValue(this.Name,ckTabLog,miTabLog.Checked);
				GridUtils.SaveGridColWidths(config,this.Name,fgSites);
				GridUtils.SaveGridColOrder(config,this.Name,fgSites);
				if(fgDetails != null) {
					GridUtils.SaveGridColWidths(config,this.Name,fgDetails);
					GridUtils.SaveGridRowHeights(config,this.Name,fgDetails);
				}
				if(fgEvents != null) {
					GridUtils.SaveGridColWidths(config,this.Name,fgEvents);
					GridUtils.SaveGridRowHeights(config,this.Name,fgEvents);
				}
				config.SetValue(Name+"\\"+fgSites.Name,ckSort,_SortColumn);
				config.SetValue(Name+"\\"+fgSites.Name,ckSortDesc,_SortDesc);
				config.SetValue(Name+"\\"+fgSites.Name,ckSortEvents,_SortColumnEvents);
				config.SetValue(Name+"\\"+fgSites.Name,ckSortDescEvents,_SortDescEvents);
				config.SetValue(Name,ckCurrentFilter,_CurrentFilter);
				config.SetValue(Name,ckCurrentFilterValue,_CurrentFilterValue);
				config.Save();

			} finally {
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Overwrites only the readout part of the row, starting at DataManager.SiteColumnCount,
		/// and leaves the site columns as loaded; Invalidate makes the owner-drawn grid repaint
		/// with the new values.
		/// </summary>
		private void fillReadoutValues(int row,object[] rdt_values) {
			SimpleRow rs = _DataSource[row];
			rs.Fill(rdt_values,DataManager.SiteColumnCount);
			fgSites.Invalidate();
		}

		/// <summary>
		/// Callback used by reading, editing and deleting to push a new readout into the table.
		/// readout[0] carries the site ID; a null ID is ignored. The selected row is tried first,
		/// since reading moves the selection to the meter being read; otherwise the table is
		/// scanned by ID. On a match, the row is refilled, the current tab page is reloaded so
		/// details stay in step, and `_Changed` is set for backupData.
		/// </summary>
		private void updateReadoutValues(object[] readout) {
			if(readout[0] == null) return;
			int row = fgSites.Row - fgSites.Rows.Fixed;
			if(row < 0 || !readout[0].Equals(_DataSource[row,MeterSiteCol.ID])) {
				row = -1;
				for(int i = 0; i < _DataSource.RowCount; i++) {
					if(readout[0].Equals(_DataSource[i,MeterSiteCol.ID])) {
						row = i;
						break;
					}
				}
			}
			if(row >= 0) {
				if(readout[0].Equals(_DataSource[row,MeterSiteCol.ID])) {
					fillReadoutValues(row,readout);
					this.tcMain_SelectedIndexChanged(fgSites,new EventArgs());
					_Changed = true;
				}
			}
		}

		/// <summary>
		/// Callback from LoadRouteSites, run once per site: appends a row, fills the site and
		/// readout parts, and stores the read-point index. Every 100 rows the progress maximum
		/// grows by 2 and the position is set one short of it, so the indicator keeps moving
		/// without reaching the end. For example, at 100 rows the maximum goes from 10 to 12 and
		/// the position to 11; at 200 rows the maximum is 14 and the position 13.
		/// </summary>
		private void addSite(object[] ste_values,object[] rdt_values) {
			SimpleRow row = _DataSource.Append();
			row.Fill(ste_values);
			row.Fill(rdt_values,DataManager.SiteColumnCount);
			row[MeterSiteCol.POINTINDEX] = _PointList.Update((string)ste_values[MeterSiteCol.POINT],ste_values[MeterSiteCol.POINTSEQ]);
			if(_DataSource.RowCount % 100 == 0) {
				_ProgMax +=2;
				UIUtils.PleaseWaitProgress(_ProgMax-1,_ProgMax);
			}
		}

		/// <summary>
		/// Reloads every site of the route into the table, sizes the grid to match, and publishes
		/// the done/total counts. It then applies the saved sort, builds the filters on first use
		/// and shows the filter panel. Selecting the saved filter value in cbFilter raises
		/// cbFilter_SelectedIndexChanged, which runs filterSites and resizes the grid to the
		/// visible rows.
		/// </summary>
		private void loadSites() {
			_DataSource.Clear();
			fgSites.Rows.Count = fgSites.Rows.Fixed;
			// `_Done` is passed by reference and receives the number of done sites from the load;
			// updateRoutes then reports it.
			dataManager.LoadRouteSites(new AddRouteSite(addSite),ref _Done);
			fgSites.Rows.Count = _DataSource.RowCount + fgSites.Rows.Fixed;
			updateRoutes();
			sortSites();
			createFilters();
			showFilter();
			// showFilter has just cleared and refilled the combo items, which leaves SelectedIndex
			// at -1, so any valid index set here raises the change event. A saved value that no
			// longer exists falls back to entry 0, the "all" entry.
			cbFilter.SelectedIndex = cbFilter.Items.IndexOf(_CurrentFilterValue);
			if(cbFilter.SelectedIndex == -1) cbFilter.SelectedIndex = 0;
		}

		/// <summary>
		/// The readout text box is created on first use, with a monospaced font and no wrapping so
		/// column-aligned readout text keeps its layout. It is cleared first, so a site without a
		/// stored readout shows an empty page.
		/// </summary>
		private void loadReadout(int row) {
			if(tbReadout == null) {
				tbReadout = new System.Windows.Forms.TextBox();
				tbReadout.Multiline = true;
				tbReadout.BorderStyle = BorderStyle.FixedSingle;
				tbReadout.ScrollBars = ScrollBars.Both;
				tbReadout.Dock = DockStyle.Fill;
				tbReadout.WordWrap = false;
				tbReadout.ReadOnly = true;
				tbReadout.Font = new Font(FontFamily.GenericMonospace,8,FontStyle.Regular);
				tbReadout.Parent = tpReadout;
			}
			tbReadout.Text = "";
			ReadingResult readout = getReadout(row);
			if(readout != null) {
				tbReadout.Text = readout.GetFullReadoutInfo();
			}
		}

		/// <summary>
		/// Loads the stored readout of a table row. It returns null unless the READOUT flag is true
		/// and TEMPLATE, CHANNEL and MANUAL are all set. Manual readings are loaded through the
		/// Channel.unKnown reading manager, and others through the row's channel. Format, argument
		/// and I/O errors are shown in a message box and give null; other exceptions propagate to
		/// the caller.
		/// </summary>
		private ReadingResult getReadout(int row) {
			if(row < 0) return null;
			if(_DataSource[row,MeterSiteCol.READOUT] == null || !(bool)_DataSource[row,MeterSiteCol.READOUT]) return null;
			if(_DataSource[row,MeterSiteCol.TEMPLATE] == null) return null;
			if(_DataSource[row,MeterSiteCol.CHANNEL] == null) return null;
			if(_DataSource[row,MeterSiteCol.MANUAL] == null) return null;
			short channel;
			if((bool)_DataSource[row,MeterSiteCol.MANUAL]) {
				channel = Channel.unKnown;
			} else {
				channel = (short)_DataSource[row,MeterSiteCol.CHANNEL];
			}
			if(!dataManager.ReadingManagers.IsSupporterd(channel)) return null;
			try {
				Cursor.Current = Cursors.WaitCursor;
				try {
					ReadingResult readout = dataManager.ReadingManagers[channel].CreateReadingResult();
					if(readout.LoadReadoutDetails((string)_DataSource[row,MeterSiteCol.TEMPLATE],true)) {
						return readout;
					}
				} finally {
					Cursor.Current = Cursors.Default;
				}
			} catch (System.FormatException ex) {
				UIUtils.ErrorBox(this,ex.Message);
			} catch (System.ArgumentException ex) {
				UIUtils.ErrorBox(this,ex.Message);
			} catch (System.IO.IOException ex) {
				UIUtils.ErrorBox(this,ex.Message);
			}
			return null;
		}

		/// <summary>
		/// Same pattern as loadReadout, for the communication log stored with a reading: the box is
		/// created once and cleared. The log is loaded only when the row's LOG flag is true and a
		/// template exists; I/O errors are shown and leave the box empty.
		/// </summary>
		private void loadLog(int row) {
			if(tbLog == null) {
				tbLog = new System.Windows.Forms.TextBox();
				tbLog.Multiline = true;
				tbLog.BorderStyle = BorderStyle.FixedSingle;
				tbLog.ScrollBars = ScrollBars.Both;
				tbLog.Dock = DockStyle.Fill;
				tbLog.Font = new Font("Courier New",8,FontStyle.Regular);
				tbLog.BorderStyle = BorderStyle.Fixed3D;
				tbLog.WordWrap = false;
				tbLog.ReadOnly = true;
				tbLog.Parent = tpLog;
			}
			tbLog.Text = "";
			if(row < 0) return;
			if(_DataSource[row,MeterSiteCol.LOG] == null || !(bool)_DataSource[row,MeterSiteCol.LOG]) return;
			if(_DataSource[row,MeterSiteCol.TEMPLATE] == null) return;
			try {
				Cursor.Current = Cursors.WaitCursor;
				try {
					string log;
					dataManager.LoadLog((string)_DataSource[row,MeterSiteCol.TEMPLATE],true,out log);
					tbLog.Text = log;
				} finally {
					Cursor.Current = Cursors.Default;
				}
			} catch (System.IO.IOException ex) {
				UIUtils.ErrorBox(this,ex.Message);
			}
		}

		/// <summary>
		/// Publishes the route totals in the rts_values layout also read by updateDoneCount: index
		/// 0 is the route ID, 1 the name, 2 the done count and 3 the site count. The values are
		/// stored through DataManager and then sent to the caller's UpdateRoute callback. The title
		/// shows name and progress, for example "North - 12/40".
		/// </summary>
		private void updateRoutes() {
			object[] rts_values = DataManager.Create_rts_values();
			rts_values[0] = _RouteID;
			rts_values[1] = _RouteName;
			rts_values[2] = (short)_Done;
			rts_values[3] = (short)total;
			dataManager.StoreRoute(rts_values,-1);
			if(UpdateRoute != null) UpdateRoute(rts_values);
			this.Text = _RouteName + " - " + _Done.ToString() + "/" + total.ToString();
		}

		/// <summary>
		/// Callback from DisplayEvents, run once per event: AddItem with an empty array appends a
		/// blank row, whose cells are then set by column name with the kind and type codes turned
		/// into names.
		/// </summary>
		private void addEvent(Event aEvent) {
			fgEvents.AddItem(new object[0]);
			int r = fgEvents.Rows.Count - 1;
			fgEvents[r,cnEventsID_EVK] = EventKind.GetName((byte)aEvent.Kind);
			fgEvents[r,cnEventsID_EVN] = EventType.GetName((short)aEvent.Type);
			fgEvents[r,cnEventsDT1] = aEvent.Occurence;
			fgEvents[r,cnEventsDT2] = aEvent.Disappearance;
			fgEvents[r,cnEventsDESCR] = aEvent.Description;
		}

		/// <summary>
		/// Fills the value column of the details grid for one table row. Values are cleared first,
		/// so a negative row leaves the page blank. Composite values are built along the way, such
		/// as the address and the value with its unit. The row count is cut back to the fixed 30
		/// rows before appending the rows that belong to the site's channel. Painting is suspended
		/// throughout and restored in finally.
		/// </summary>
		private void loadDetail(int row) {
			if(fgDetails == null) createDetailsGrid();
			Cursor.Current = Cursors.WaitCursor;
			try {
				fgDetails.Redraw = false;
				// Clears up to the current row count, which can still include channel rows left by
				// the previously shown site.
				for(int i = fgDetails.Rows.Fixed; i < fgDetails.Rows.Count; i++) fgDetails[i,1] = null;
				if(row >= 0) {
					fgDetails[1,1] = _DataSource[row,MeterSiteCol.SEQ];
					string aStr = null;
					// Address example: STREET "Main", STREETNO1 "5", STREETNO2 "A" gives "Main
					// 5/A"; with only STREETNO2 it gives "Main A"; with neither it gives "Main "
					// with a trailing space.
					if(_DataSource[row,MeterSiteCol.STREET] != null) {
						aStr = _DataSource[row,MeterSiteCol.STREET].ToString()+' ';
						if(_DataSource[row,MeterSiteCol.STREETNO1] != null) {
							aStr = aStr + _DataSource[row,MeterSiteCol.STREETNO1];
							if(_DataSource[row,MeterSiteCol.STREETNO2] != null) aStr = aStr + '/';
						}
						if(_DataSource[row,MeterSiteCol.STREETNO2] != null) {
							aStr = aStr + _DataSource[row,MeterSiteCol.STREETNO2];
						}
					}
					fgDetails[2,1] = aStr;
					fgDetails[3,1] = _DataSource[row,MeterSiteCol.CSTNAME];
					fgDetails[4,1] = _DataSource[row,MeterSiteCol.CSTNO];
					fgDetails[5,1] = _DataSource[row,MeterSiteCol.SITEID];
					fgDetails[6,1] = _DataSource[row,MeterSiteCol.SITENO];
					fgDetails[7,1] = _DataSource[row,MeterSiteCol.SITERMK];
					fgDetails[8,1] = _DataSource[row,MeterSiteCol.LOCATION];
					fgDetails[9,1] = GetChannelStr(row);
					fgDetails[co_DetMTRTYPE,1] = GetMtrtypeStr(_DataSource[row]);
					fgDetails[co_DetDT,1] = _DataSource[row,MeterSiteCol.DT];
					aStr = null;
					if(_DataSource[row,MeterSiteCol.VALUE] != null) {
						aStr = (_DataSource[row,MeterSiteCol.VALUE]).ToString()+' '+(_DataSource[row,MeterSiteCol.UNIT]);
					}
					fgDetails[co_DetVALUE,1] = aStr;
					aStr = null;
					if(_DataSource[row,MeterSiteCol.ADC] != null) {
						aStr = _DataSource[row,MeterSiteCol.ADC].ToString();
						if(_DataSource[row,MeterSiteCol.ADC_DEV] != null) {
							// Example: ADC 12.5 with deviation 0.3 gives "12.5 ± 0.3"; without a
							// deviation only "12.5" is shown.
							aStr = aStr + " "+'\u00B1' + " " + _DataSource[row,MeterSiteCol.ADC_DEV].ToString();
						}
					}
					fgDetails[co_DetADC,1] = aStr;
					fgDetails[co_DetMTRID,1] = _DataSource[row,MeterSiteCol.MTRID];
					fgDetails[co_DetFABNO,1] = _DataSource[row,MeterSiteCol.FABNO];
					fgDetails[16,1] = _DataSource[row,MeterSiteCol.RE_DT];
					aStr = null;
					if(_DataSource[row,MeterSiteCol.RE_VALUE] != null) {
						aStr = (_DataSource[row,MeterSiteCol.RE_VALUE]).ToString()+' '+(_DataSource[row,MeterSiteCol.RE_UNIT]);
					}
					fgDetails[co_DetRE_VALUE,1] = aStr;
					fgDetails[co_DetRE_MTRID,1] = _DataSource[row,MeterSiteCol.RE_MTRID];
					fgDetails[co_DetRE_FABNO,1] = _DataSource[row,MeterSiteCol.RE_FABNO];
					// The comment is loaded only for rows whose EVENT flag is set; load failures
					// are shown and leave the cell as it was after clearing.
					if(_DataSource[row,MeterSiteCol.EVENT] != null && (bool)_DataSource[row,MeterSiteCol.EVENT]) {
						try {
							fgDetails[co_DetCOMMENT,1] = dataManager.LoadComment((string)_DataSource[row,MeterSiteCol.TEMPLATE],true);
						} catch (System.FormatException ex) {
							UIUtils.ErrorBox(this,ex.Message);
						} catch (System.ArgumentException ex) {
							UIUtils.ErrorBox(this,ex.Message);
						} catch (System.IO.IOException ex) {
							UIUtils.ErrorBox(this,ex.Message);
						}
					} else {
						fgDetails[co_DetCOMMENT,1] = null;
					}
					fgDetails[co_DetRDRID,1] = _DataSource[row,MeterSiteCol.RDRID];
					fgDetails[co_DetMANUAL,1] = GetManualStr(row);
					fgDetails[co_DetPOINT,1] = _DataSource[row,MeterSiteCol.POINT];
					fgDetails[co_DetPOINTSEQ,1] = _DataSource[row,MeterSiteCol.POINTSEQ];
					fgDetails[co_DetPOINTGPS,1] = _DataSource[row,MeterSiteCol.POINTGPS];
					fgDetails[co_DetGPS,1] = _DataSource[row,MeterSiteCol.GPS];
					fgDetails[co_DetMTRCNF,1] = GetMtrcnfStr(row,MeterSiteCol.MTRCNF);
					fgDetails[co_DetRE_MTRCNF,1] = GetMtrcnfStr(row,MeterSiteCol.RE_MTRCNF);
					// The backward-volume row is hidden by default and made visible only for the
					// Scout meter types checked below.
					fgDetails.Rows[co_DetBackVolume].Visible = false;
					// Setting the count to co_DetDefRowCount drops any channel rows from the
					// previous site; the extra rows below all start at index 30, so only one
					// channel's block can be present at a time.
					fgDetails.Rows.Count = co_DetDefRowCount;
					if(_DataSource[row,MeterSiteCol.CHANNEL] != null) {
						// Parses the config in force for the row (see GetCurrentConfigStr); the
						// keys read below, such as "MBAdd" or "ScAdd", index into it.
						ConfigStr cnf = new ConfigStr(GetCurrentConfigStr(_DataSource[row]));
						short ch = (short)_DataSource[row,MeterSiteCol.CHANNEL];
						if(ch == Channel.MBus) {
							fgDetails.Rows.Count += 2;
							fgDetails[co_DetMBusADDRESS,0] = rsMBusADDRESS;
							fgDetails[co_DetMBusADDRESS,1] = cnf["MBAdd"];
							fgDetails[co_DetMBusBAUD,0] = rsMBusBAUD;
							fgDetails[co_DetMBusBAUD,1] = cnf["Baud"];
						}
						if(ch == Channel.Scout) {
							string aType = cnf["Type"];
							short aMeterType = 0;
							// A missing Type leaves the meter type 0. Because the surrounding try
							// has only a finally, a FormatException from Int16.Parse leaves
							// loadDetail after the cursor and Redraw are restored.
							if(aType != null) aMeterType = Int16.Parse(aType);
							string aScAdd = cnf["ScAdd"];
							// For these two Scout types the input number is appended to the
							// address, for example "1234" and input "2" give "1234/2".
							if(aMeterType == SelmeVia.MeterType.ScoutP4 || aMeterType == SelmeVia.MeterType.ScoutP2) {
								aScAdd = aScAdd + '/' + cnf["Input"];
							}
							// Adds rows 30 to 34: address, three repeaters and wake-up.
							fgDetails.Rows.Count += 5;
							fgDetails[co_DetScoutADDRESS,0] = rsADDRESS;
							fgDetails[co_DetScoutADDRESS,1] = aScAdd;
							fgDetails[co_DetScoutREPEATER1,0] = rsScoutREPEATER1;
							fgDetails[co_DetScoutREPEATER1,1] = cnf["R1"];
							fgDetails[co_DetScoutREPEATER2,0] = rsScoutREPEATER2;
							fgDetails[co_DetScoutREPEATER2,1] = cnf["R2"];
							fgDetails[co_DetScoutREPEATER3,0] = rsScoutREPEATER3;
							fgDetails[co_DetScoutREPEATER3,1] = cnf["R3"];
							fgDetails[co_DetScoutWAKEUP,0] = rsScoutWAKEUPlong;
							fgDetails[co_DetScoutWAKEUP,1] = cnf["WP"];
							// A Scout config that also carries an MBus address adds rows 35 and 36
							// for that address and its meter type name.
							if(cnf["MBAdd"] != null) {
								fgDetails.Rows.Count += 2;
								fgDetails[co_DetScoutMBADDRESS,0] = rsScoutMBADDRESS;
								fgDetails[co_DetScoutMBADDRESS,1] = cnf["MBAdd"];
								fgDetails[co_DetScoutMBTYPE,0] = rsScoutMBTYPE_STR;
								if(cnf["MeterType"] != null) {
									fgDetails[co_DetScoutMBTYPE,1] = MeterType.GetName(Int16.Parse(cnf["MeterType"]));
								}
							}
							// For these meter type codes, the stored readout is loaded to show the
							// backward volume. The row is made visible whenever the readout is a
							// Scout result, but the value is filled only when BackwardIndex is not
							// UInt32.MaxValue.
							if(aMeterType == 911 
							   || aMeterType == 913 
							   || aMeterType == 915 
							   || aMeterType == 917
							   || aMeterType == 921)
							{
								ReadingResult res = getReadout(row);
								if(res is ReadingResultScout) {
									ReadingResultScout s = (ReadingResultScout)res;
									if(s != null && s.BackwardIndex != UInt32.MaxValue) {
										fgDetails[co_DetBackVolume,1] = s.BackwardVolume;
									}
									fgDetails.Rows[co_DetBackVolume].Visible = true;
								}
							}
						}
						// The Flag and Ramar channels each add one address row at index 30,
						// reusing the co_DetScoutADDRESS index.
						if(ch == Channel.Flag) {
							fgDetails.Rows.Count += 1;
							fgDetails[co_DetScoutADDRESS,0] = rsADDRESS;
							fgDetails[co_DetScoutADDRESS,1] = cnf["FGAddr"];
						}
						if(ch == Channel.Ramar) {
							fgDetails.Rows.Count += 1;
							fgDetails[co_DetScoutADDRESS,0] = rsRamarADDRESS;
							fgDetails[co_DetScoutADDRESS,1] = cnf["RMAdd"];
						}
					}
				}
				// Resizes the word-wrapped rows to their new text: row 8 (location), row 7
				// (remark), both configs and the comment.
				fgDetails.AutoSizeRow(8);
				fgDetails.AutoSizeRow(7);
				fgDetails.AutoSizeRow(co_DetMTRCNF);
				fgDetails.AutoSizeRow(co_DetCOMMENT);
				fgDetails.AutoSizeRow(co_DetRE_MTRCNF);
			} finally {
				Cursor.Current = Cursors.Default;
				fgDetails.Redraw = true;
			}
		}

		/// <summary>
		/// Lazily creates the events grid and empties it. Events are listed only for rows with the
		/// EVENT flag and a template; after loading they are sorted by the saved events column.
		/// Format, argument and I/O errors are shown in a message box.
		/// </summary>
		private void loadEvents(int row) {
			if(fgEvents == null) createEventsGrid();
			fgEvents.Rows.Count = fgEvents.Rows.Fixed;
			if(row < 0) return;
			if(_DataSource[row,MeterSiteCol.EVENT] == null || !(bool)_DataSource[row,MeterSiteCol.EVENT]) return;
			if(_DataSource[row,MeterSiteCol.TEMPLATE] == null) return;
			try {
				Cursor.Current = Cursors.WaitCursor;
				try {
					dataManager.DisplayEvents((string)_DataSource[row,MeterSiteCol.TEMPLATE],true,new AddEvent(addEvent));
					sortEvents();
				} finally {
					Cursor.Current = Cursors.Default;
				}
			} catch (System.FormatException ex) {
				UIUtils.ErrorBox(this,ex.Message);
			} catch (System.ArgumentException ex) {
				UIUtils.ErrorBox(this,ex.Message);
			} catch (System.IO.IOException ex) {
				UIUtils.ErrorBox(this,ex.Message);
			}
		}

		/// <summary>
		/// Default column set used when no visible-column list was saved.
		/// </summary>
		private void getDefaultVisibleColumns(ArrayList result) {
			result.Clear();
			result.Add(cnSTATUS);
			result.Add(cnSEQ);
			result.Add(cnSTREET);
			result.Add(cnSTREETNO1);
			result.Add(cnSTREETNO2);
			result.Add(cnMTRID);
			result.Add(cnFABNO);
			result.Add(cnCSTNAME);
			result.Add(cnLOCATION);
			result.Add(cnSITEID);
			result.Add(cnCHANNEL);
			result.Add(cnCOMMENT);
			result.Add(cnPOINTSEQ);
			result.Add(cnPOINT);
		}

		/// <summary>
		/// Shows each named column exactly when its name is in the list. Names in the list that
		/// match no column are ignored, since only the columns written out here are checked.
		/// </summary>
		private void applyVisibleColumns(ArrayList visibleColumns) {
			fgSites.Cols[cnMAN].Visible = visibleColumns.IndexOf(cnMAN) == -1 ? false:true;
			fgSites.Cols[cnCOUNTER].Visible = visibleColumns.IndexOf(cnCOUNTER) == -1 ? false:true;
			fgSites.Cols[cnMTRID].Visible = visibleColumns.IndexOf(cnMTRID) == -1 ? false:true;
			fgSites.Cols[cnFABNO].Visible = visibleColumns.IndexOf(cnFABNO) == -1 ? false:true;
			fgSites.Cols[cnCHANNEL].Visible = visibleColumns.IndexOf(cnCHANNEL) == -1 ? false:true;
			fgSites.Cols[cnMTRCNF].Visible = visibleColumns.IndexOf(cnMTRCNF) == -1 ? false:true;
			fgSites.Cols[cnDT].Visible = visibleColumns.IndexOf(cnDT) == -1 ? false:true;
			fgSites.Cols[cnVALUE].Visible = visibleColumns.IndexOf(cnVALUE) == -1 ? false:true;
			fgSites.Cols[cnUNIT].Visible = visibleColumns.IndexOf(cnUNIT) == -1 ? false:true;
			fgSites.Cols[cnSITEID].Visible = visibleColumns.IndexOf(cnSITEID) == -1 ? false:true;
			fgSites.Cols[cnCSTNAME].Visible = visibleColumns.IndexOf(cnCSTNAME) == -1 ? false:true;
			fgSites.Cols[cnCSTNO].Visible = visibleColumns.IndexOf(cnCSTNO) == -1 ? false:true;
			fgSites.Cols[cnSTREET].Visible = visibleColumns.IndexOf(cnSTREET) == -1 ? false:true;
			fgSites.Cols[cnSTREETNO1].Visible = visibleColumns.IndexOf(cnSTREETNO1) == -1 ? false:true;
			fgSites.Cols[cnSTREETNO2].Visible = visibleColumns.IndexOf(cnSTREETNO2) == -1 ? false:true;
			fgSites.Cols[cnLOCATION].Visible = visibleColumns.IndexOf(cnLOCATION) == -1 ? false:true;
			fgSites.Cols[cnSITERMK].Visible = visibleColumns.IndexOf(cnSITERMK) == -1 ? false:true;
			fgSites.Cols[cnADC].Visible = visibleColumns.IndexOf(cnADC) == -1 ? false:true;
			fgSites.Cols[cnADC_DEV].Visible = visibleColumns.IndexOf(cnADC_DEV) == -1 ? false:true;
			fgSites.Cols[cnSEQ].Visible = visibleColumns.IndexOf(cnSEQ) == -1 ? false:true;
			fgSites.Cols[cnGPS].Visible = visibleColumns.IndexOf(cnGPS) == -1 ? false:true;
			fgSites.Cols[cnPOINT].Visible = visibleColumns.IndexOf(cnPOINT) == -1 ? false:true;
			fgSites.Cols[cnPOINTSEQ].Visible = visibleColumns.IndexOf(cnPOINTSEQ) == -1 ? false:true;
			fgSites.Cols[cnPOINTGPS].Visible = visibleColumns.IndexOf(cnPOINTGPS) == -1 ? false:true;
			// STATUS is shown regardless of the list; it is also absent from
			// getAllowVisibilityColumns, so the column chooser never offers to hide it.
			fgSites.Cols[cnSTATUS].Visible = true; // whatever user wants it have to be visible
			fgSites.Cols[cnRE_MAN].Visible = visibleColumns.IndexOf(cnRE_MAN) == -1 ? false:true;
			fgSites.Cols[cnRE_COUNTER].Visible = visibleColumns.IndexOf(cnRE_COUNTER) == -1 ? false:true;
			fgSites.Cols[cnRE_MTRID].Visible = visibleColumns.IndexOf(cnRE_MTRID) == -1 ? false:true;
			fgSites.Cols[cnRE_FABNO].Visible = visibleColumns.IndexOf(cnRE_FABNO) == -1 ? false:true;
			fgSites.Cols[cnMANUAL].Visible = visibleColumns.IndexOf(cnMANUAL) == -1 ? false:true;
			fgSites.Cols[cnRE_MTRCNF].Visible = visibleColumns.IndexOf(cnRE_MTRCNF) == -1 ? false:true;
			fgSites.Cols[cnRE_DT].Visible = visibleColumns.IndexOf(cnRE_DT) == -1 ? false:true;
			fgSites.Cols[cnRE_VALUE].Visible = visibleColumns.IndexOf(cnRE_VALUE) == -1 ? false:true;
			fgSites.Cols[cnRE_UNIT].Visible = visibleColumns.IndexOf(cnRE_UNIT) == -1 ? false:true;
			fgSites.Cols[cnRDRID].Visible = visibleColumns.IndexOf(cnRDRID) == -1 ? false:true;
			fgSites.Cols[cnMTRTYPE].Visible = visibleColumns.IndexOf(cnMTRTYPE) == -1 ? false:true;
			fgSites.Cols[cnCOMMENT].Visible = visibleColumns.IndexOf(cnCOMMENT) == -1 ? false:true;
			fgSites.Cols[cnSITENO].Visible = visibleColumns.IndexOf(cnSITENO) == -1 ? false:true;
		}

		/// <summary>
		/// Lists the columns the user may show or hide, as name to caption pairs, in the order
		/// DiSelectColumns displays them.
		/// </summary>
		private void getAllowVisibilityColumns(NameValueCollection result) {
			result.Clear();
			result.Add(cnSEQ,rsSEQ);
			result.Add(cnSTREET,rsSTREET);
			result.Add(cnSTREETNO1,rsSTREETNO1);
			result.Add(cnSTREETNO2,rsSTREETNO2);
			result.Add(cnCSTNAME,rsCSTNAME);
			result.Add(cnCSTNO,rsCSTNO);
			result.Add(cnSITEID,rsSITEID);
			result.Add(cnSITENO,rsSITENO);
			result.Add(cnSITERMK,rsSITERMK);
			result.Add(cnLOCATION,rsLOCATION);
			result.Add(cnCHANNEL,rsCHANNEL);
			result.Add(cnMTRTYPE,rsMTRTYPE);
			result.Add(cnDT,rsDT);
			result.Add(cnVALUE,rsVALUE);
			result.Add(cnUNIT,rsUNIT);
			result.Add(cnADC,rsADC);
			result.Add(cnADC_DEV,rsADC_DEV);
			result.Add(cnMTRID,rsMTRID);
			result.Add(cnFABNO,rsFABNO);
			result.Add(cnRE_DT,rsRE_DT);
			result.Add(cnRE_VALUE,rsRE_VALUE);
			result.Add(cnRE_UNIT,rsRE_UNIT);
			result.Add(cnRE_MTRID,rsRE_MTRID);
			result.Add(cnRE_FABNO,rsRE_FABNO);
			result.Add(cnCOMMENT,rsCOMMENT);
			result.Add(cnRDRID,rsRDRID);
			result.Add(cnPOINT,rsPOINT);
			result.Add(cnPOINTSEQ,rsPOINTSEQ);
			result.Add(cnPOINTGPS,rsPOINTGPS);
			result.Add(cnGPS,rsGPS);
			result.Add(cnMTRCNF,rsMTRCNF);
			result.Add(cnRE_MTRCNF,rsRE_MTRCNF);
			result.Add(cnMANUAL,rsMANUAL);
		}

		/// <summary>
		/// Gathers the names of visible columns in the grid's current order, STATUS included, as
		/// the starting choice for the column dialog.
		/// </summary>
		private void getCurrentVisibleColumns(ArrayList visibleColumns) {
			visibleColumns.Clear();
			for(int i = 0; i < fgSites.Cols.Count; i++) {
				if(fgSites.Cols[i].Visible) visibleColumns.Add(fgSites.Cols[i].Name);
			}
		}

		/// <summary>
		/// Joins the names with '|' and saves the file at once. For example, ["STATUS","SEQ"] is
		/// stored as "STATUS|SEQ"; an empty list stores "", which loadConfig reads as "use the
		/// defaults".
		/// </summary>
		private void setVisibleColumns(ArrayList visibleColumns) {
			string s = "";
			for(int i = 0; i < visibleColumns.Count; i++) {
				if(s != "") s = s+'|';
				s = s + (string)visibleColumns[i];
			}
			config.SetValue(this.Name,ckVisibleColumns,s);
			config.Save();
		}

		private void refreshPages() {
			// the meters page stays, selected: Mono's TabControl reads its selected page while a
			// removed page gives up the focus, which fails once no page is left
			tcMain.SelectedTab = tpMeters;
			while(tcMain.TabPages.Count > 1) tcMain.TabPages.RemoveAt(1);
			// The TabPage objects stay alive when removed, so they can be added back; they always
			// appear in the order Details, Readout, Events, Log.
			if(miTabDetails.Checked) tcMain.TabPages.Add(tpDetails);
			if(miTabReadout.Checked) tcMain.TabPages.Add(tpReadout);
			if(miTabEvents.Checked) tcMain.TabPages.Add(tpEvents);
			if(miTabLog.Checked) tcMain.TabPages.Add(tpLog);
		}

		/// <summary>
		/// The &amp;&amp; binds tighter than ||, so the sort runs when the table has rows and the
		/// column exists in it, or whenever the column is MTRTYPE, which is not a table column.
		/// POINTSEQ sorts by read-point order and then by SEQ; MTRTYPE sorts by the type name; any
		/// other table column sorts by its values.
		/// </summary>
		private void sortSites() {
			if(_DataSource.RowCount != 0 && _DataSource.ColumnNames.IndexOf(_SortColumn) != -1 || _SortColumn == cnMTRTYPE) {
				if(_SortColumn == cnPOINTSEQ) {
					_DataSource.Sort(new SortProc(ComparePointSequence),_SortDesc);
				} else if(_SortColumn == cnMTRTYPE) { 
					_DataSource.Sort(new SortProc(CompareMeterType),_SortDesc);
				} else {
					_DataSource.Sort(_SortColumn,_SortDesc);
				}
				fgSites.Invalidate();
			}
		}

		/// <summary>
		/// Sorts only when there are data rows and the saved column name exists in the events grid.
		/// </summary>
		private void sortEvents() {
			if(fgEvents.Rows.Count > fgEvents.Rows.Fixed && fgEvents.Cols[_SortColumnEvents] != null) {
				if(_SortDescEvents) {
					fgEvents.Sort(SortFlags.Descending,fgEvents.Cols[_SortColumnEvents].Index);
				} else {
					fgEvents.Sort(SortFlags.Ascending,fgEvents.Cols[_SortColumnEvents].Index);
				}
			}
		}

		/// <summary>
		/// The single-site actions need a data row selected. The data-logger and monthly-value
		/// reads also need the row's channel to be AlrenoRF; a null channel counts as -1. Read All
		/// depends only on how many rows the current filter leaves visible.
		/// </summary>
		private void enableActionsRow() {
			bool enabled = fgSites.Row >= fgSites.Rows.Fixed && fgSites.Row < fgSites.Rows.Count;
			short channel = enabled && _DataSource[fgSites.Row-fgSites.Rows.Fixed,MeterSiteCol.CHANNEL] != null ?  (short)_DataSource[fgSites.Row-fgSites.Rows.Fixed,MeterSiteCol.CHANNEL] : (short)-1;
			miRead.Enabled = enabled;
			buStart.Enabled = enabled;
			miEdit.Enabled = enabled;
			miReadAll.Enabled = _VisibleCount > 0;
			buReadAll.Enabled = miReadAll.Enabled;
			miReadDataLogger.Enabled = enabled && channel == Channel.AlrenoRF;
			miReadMonthlyValues.Enabled = enabled && channel == Channel.AlrenoRF;
		}

		/// <summary>
		/// Keeps the selection valid after filtering: -1 when no data rows remain, otherwise the
		/// first data row if the selection fell outside the data rows.
		/// </summary>
		private void selectSiteRow() {
			if(fgSites.Rows.Count == fgSites.Rows.Fixed) {
				fgSites.Row = -1;
			} else if(fgSites.Row < fgSites.Rows.Fixed || fgSites.Row >= fgSites.Rows.Count) {
				fgSites.Row = fgSites.Rows.Fixed;
			}
		}

		/// <summary>
		/// Filter 0 is the no-filter entry, which hides the panel and gives the grid the whole page
		/// height. Any other filter shows the panel above the grid. The combo is refilled with the
		/// active filter's values, which clears its selection.
		/// </summary>
		private void showFilter() {
			if(_CurrentFilter == 0) {
				paFilter.Visible = false;
				fgSites.Height = tpMeters.ClientRectangle.Height;
				fgSites.Top = 0;
			} else {
				paFilter.Visible = true;
				fgSites.Height = tpMeters.ClientRectangle.Height-paFilter.Height;
				fgSites.Top = paFilter.Height;
			}
			laFilter.Text = _SiteFilters[_CurrentFilter].FilterName;
			_SiteFilters[_CurrentFilter].FillFilterValues(cbFilter.Items);
		}

		/// <summary>
		/// Callback from reading, editing and deleting. The new route totals go to the caller
		/// first; the done count is then taken from index 2 and the title refreshed.
		/// </summary>
		private void updateDoneCount(object[] rts_values) {
			if(UpdateRoute != null) UpdateRoute(rts_values);
			_Done = (short)rts_values[2];
			this.Text = _RouteName + " - " + _Done.ToString() + "/" + total.ToString();
		}

		/// <summary>
		/// Reached through the static ReadingManager delegate. aProcCount meters were processed, of
		/// which aReadCount were read. The counters build up over one read action and are reset in
		/// miRead_Click and miReadAll_Click. Only error-free calls add to `_NoError`; the point
		/// progress bar moves only in read-point order. The last message is kept for the error box
		/// shown after a single read.
		/// </summary>
		private void updateRouteProgress(RouteReadingError error,string msg,int aReadCount,int aProcCount) {
			ReadingManager.routeMeterDone+=aProcCount;
			FoProgress.ProgressValue+=aProcCount;
			_DoneCount+=aProcCount;
			FoProgress.DoneCount = _DoneCount;
			if(_RouteReadingOrder == RouteReadingOrder.ByReadPointSequence) FoProgress.PointProgressValue+=aProcCount;
			if(error == RouteReadingError.Com) _ComError++;
			if(error == RouteReadingError.Protocol) _ProtocolError++;
			if(error == RouteReadingError.None) _NoError+=aReadCount;
			_ErrorMsg = msg;
		}

		/// <summary>
		/// Invoke runs DoBeforeReadout on the thread that owns the form and waits for it to finish,
		/// so the grid is only touched from that thread.
		/// </summary>
		private void BeforeReadout(ReadingManager aReadingManager,SimpleRow aMeterSite) {
			this.Invoke(_BeforeReadout,new object[]{aReadingManager,aMeterSite});
		}

		/// <summary>
		/// Shows the site's location on the progress form and, when the sites page is visible,
		/// selects the site's grid row. It scrolls only when the row is outside the visible range
		/// and keeps the horizontal position.
		/// </summary>
		private void DoBeforeReadout(ReadingManager aReadingManager,SimpleRow aMeterSite) {
			FoProgress.LocationRemark = (string)aMeterSite[MeterSiteCol.LOCATION];
			TabPage current = tcMain.TabPages[tcMain.SelectedIndex];
			if(current != tpMeters) return;
			for(int i = 0; i < _DataSource.RowCount;i ++) {
				if((int)_DataSource[i,MeterSiteCol.ID] == (int)aMeterSite[MeterSiteCol.ID]) {
				    int left = fgSites.LeftCol;
				    int row = i + fgSites.Rows.Fixed;
					if(row < fgSites.TopRow) {
						fgSites.TopRow = row;
						fgSites.LeftCol = left;
					} else if(row > fgSites.BottomRow) {
						// Puts the row at the bottom of the view. Example: TopRow 5 and BottomRow
						// 14 give a height of 9, so for row 20 TopRow becomes 11 and row 20
						// becomes the last visible row.
						int height = fgSites.BottomRow - fgSites.TopRow;
						fgSites.TopRow = row - height;
						fgSites.LeftCol = left;
					}
					fgSites.Row = row;
					fgSites.Refresh();
					break;
				}
			}
		}

		/// <summary>
		/// Same marshalling as BeforeReadout, for the step after each meter.
		/// </summary>
		private void AfterReadout(ReadingManager aReadingManager,SimpleRow aMeterSite) {
			this.Invoke(_AfterReadout,new object[]{aReadingManager,aMeterSite});
		}

		private void DoAfterReadout(ReadingManager aReadingManager,SimpleRow aMeterSite) {
			TabPage current = tcMain.TabPages[tcMain.SelectedIndex];
			if(current == tpMeters) fgSites.Refresh();
		}

		/// <summary>
		/// Resets the static route counters on ReadingManager and the progress form for cnt meters.
		/// withPoints turns on the per-point bar used in read-point order; the form is shown over
		/// UIUtils.CurrentForm.
		/// </summary>
		private void initProgress(int cnt,bool withPoints) {
			ReadingManager.routeMeterCount = cnt;
			ReadingManager.routeMeterDone = 0;

			FoProgress.ProgressMax = cnt;
			FoProgress.ProgressValue = 0;
			FoProgress.TotalCount = cnt;
			FoProgress.DoneCount = 0;
			FoProgress.ProtocolAction = "";
			FoProgress.WithPoints = withPoints;
			FoProgress.Show(UIUtils.CurrentForm);
		}

		private void doneProgress() {
			FoProgress.Hide();
		}

		/// <summary>
		/// Applies the active filter to the table and shows the visible count. The grid's row count
		/// is changed only when that count differs. For example, 40 sites filtered down to 12 set
		/// Rows.Count to 13 with the header row.
		/// </summary>
		private void filterSites() {
			int r = fgSites.Rows.Count-fgSites.Rows.Fixed;
			_VisibleCount = _SiteFilters[_CurrentFilter].Filter(_CurrentFilterValue);
			laCount.Text = _VisibleCount.ToString();
			if(_VisibleCount != r) {
				fgSites.Rows.Count = _VisibleCount + fgSites.Rows.Fixed;
				fgSites.Refresh();
			}
			selectSiteRow();
			enableActionsRow();
		}

		/// <summary>
		/// Reads the selected site alone. Counters and log are reset, the form is disabled, suspend
		/// is blocked during the read, and any exception is shown. Afterwards everything is
		/// re-enabled and a communication or protocol error is reported: the reading manager's last
		/// message is preferred, then the generic protocol text, then the communication text.
		/// </summary>
		private void miRead_Click(object sender,EventArgs e) {
			// Also called from the Enter key and the quick-find timer, so it checks the Enabled
			// state that enableActionsRow maintains.
			if(!miRead.Enabled) return;
			int row = fgSites.Row-fgSites.Rows.Fixed;
			if(row < 0) return;
			if(_DataSource[row,MeterSiteCol.ID] == null || _DataSource[row,MeterSiteCol.CHANNEL] == null) return;
			_DoneCount = 0;
			_ComError = 0;
			_ProtocolError = 0;
			_NoError = 0;
			_ErrorMsg = null;
			_Log = new StringBuilder();
			this.Enabled = false;
			short ch = (short)_DataSource[row,MeterSiteCol.CHANNEL];
			// No progress form is shown for Channel.unKnown; readChannel reads that channel
			// without a connection.
			if(ch != Channel.unKnown) initProgress(1,false);
			ReadingManager.InRouteReadout = true;
			ReadingManager.routeSingleReadout = true;
			FoProgress.RouteName = "";
			// prepareMeter looks meters up in `_ReadoutRows`, so the single selected row must be
			// placed there before reading.
			_ReadoutRows = new SimpleRow[]{_DataSource[row]};
			ReadingManager.LoadRouteConfig();
			MobilePowerManagement pwrMgr = new MobilePowerManagement();
			try {
				pwrMgr.DisableSuspend(true,true);
				// The ID column is reached here by name; elsewhere it is reached through
				// MeterSiteCol.ID.
				readChannel(ch,new int[]{(int)_DataSource[row,cnID]});
			} catch (Exception ex) {
				UIUtils.ErrorBox(this,ex.Message);
			}
			pwrMgr.DisableSuspend(false,false);
			if(ch != Channel.unKnown) doneProgress();
			this.Enabled = true;
			tcMain.Enabled = true;
			buStart.Enabled = true;
			buReadAll.Enabled = true;
			ReadingManager.InRouteReadout = false;
			string msg = "";
			if(_ComError + _ProtocolError > 0) {
				if(_ErrorMsg != null && _ErrorMsg != "") {
					msg = _ErrorMsg;
				} else if (_ProtocolError > 0){
					msg = rsProtocolError;
				} else {
					msg = rsCommunicationError;
				}
				UIUtils.ErrorBox(msg);
			}
			if(BackupManager.BackupMode == BackupMode.AfterEveryReading) backupData();
			fgSites.Focus();
		}

		/// <summary>
		/// Reads every untouched meter in the order getMeterList returns. Consecutive rows on the
		/// same channel are collected into one batch of IDs, so each channel is connected once per
		/// run. A batch is read when the channel changes, or at a read-point change when breaks
		/// between points are on; the last batch is read after the loop. Example: A(ch1,P1),
		/// B(ch1,P1), C(ch2,P1), D(ch2,P2) with breaks on reads [A,B] at C, then [C] at D, asks
		/// whether to continue with P2, and reads [D] at the end.
		/// </summary>
		private void miReadAll_Click(object sender,EventArgs e) {
			if(!miReadAll.Enabled) return;
			_DoneCount = 0;
			_ComError = 0;
			_ProtocolError = 0;
			_NoError = 0;
			_Log = new StringBuilder();
			this.Enabled = false;
			ReadingManager.InRouteReadout = true;
			ReadingManager.routeSingleReadout = false;
			ReadingManager.LoadRouteConfig();
			MobilePowerManagement pwrMgr = new MobilePowerManagement();
			pwrMgr.DisableSuspend(true,true);
			try {
				pwrMgr.DisableSuspend(true,true);
				short ch = -1;
				ArrayList ids = new ArrayList();
				_ReadoutRows = getMeterList();
				initProgress(_ReadoutRows.Length,_RouteReadingOrder == RouteReadingOrder.ByReadPointSequence);
				FoProgress.RouteName = _RouteName;
				bool error = false;
				if(_ReadoutRows.Length > 0) {
					// The first point is set here; during reading prepareMeter moves
					// `_CurrentPoint` along, so after a batch it names the point of the last meter
					// prepared.
					_CurrentPoint = (string)_ReadoutRows[0][MeterSiteCol.POINT];
					FoProgress.PointProgressMax = GetPointMeterCount(_ReadoutRows,_CurrentPoint);
					FoProgress.PointName = _CurrentPoint;
				}
				foreach(SimpleRow row in _ReadoutRows) {
					// TestTerminate lets the user stop the run; rows after that point stay unread.
					if(dataManager.Com != null && dataManager.Com.TestTerminate()) break;
					// A row whose status is no longer untouched is skipped and never added to a
					// batch.
					if(RdtStatus.IsUntouched(row[MeterSiteCol.STATUS])) {
						short channel = (short)row[MeterSiteCol.CHANNEL];
						if(ch == -1) ch = channel;
						if(ch != channel || (_BreakBetweenPoints && (string)row[MeterSiteCol.POINT] != _CurrentPoint)) {
							// readChannel returns false on an unsupported channel, a failed
							// connection or a license refusal, which ends the whole run.
							error = !readChannel(ch,(int[])ids.ToArray(typeof(int)));
							if(error) break;
							if((string)row[MeterSiteCol.POINT] != _CurrentPoint && _BreakBetweenPoints) {
								string msg = rsReadPointRead + " [" + _CurrentPoint + "] " + rsContinueWithNext + " [" + (string)row[MeterSiteCol.POINT] + ']'; 
								if(UIUtils.YesNoBox(this,msg,DialogResult.Yes) == DialogResult.No) {
									error = true;
									break;
								}
							}
							ch = channel;
							ids.Clear();
						}
						ids.Add((int)row[MeterSiteCol.ID]);
					}
				}
				if(!error) {
					if(dataManager.Com == null || !dataManager.Com.TestTerminate()) {
						// The completion sound plays only when the last batch succeeds and the run
						// was not terminated.
						if(readChannel(ch,(int[])ids.ToArray(typeof(int)))) SelmeVia.Sound.Play(DataManager.ReadAllWav);
					}
				}
			} catch (Exception ex) {
				UIUtils.ErrorBox(this,ex.Message);
			}
			pwrMgr.DisableSuspend(false,false);
			doneProgress();
			this.Enabled = true;
			tcMain.Enabled = true;
			buStart.Enabled = true;
			buReadAll.Enabled = true;
			ReadingManager.InRouteReadout = false;
			this.BringToFront();
			// Summary example: 40 rows listed, 35 processed and 33 read give "33/40" and "Errors:
			// 2".
			string msg2 = rsMetersRead+": "+_NoError.ToString()+"/"+_ReadoutRows.Length.ToString();
			if(_DoneCount-_NoError > 0) msg2 = msg2+"\n"+rsErrors+": "+(_DoneCount-_NoError).ToString();
			// Moving the selection to the first row and back raises a selection change again for
			// the current row, so enableActionsRow reruns on it.
			int row2 = fgSites.Row;
			fgSites.Row = fgSites.Rows.Fixed;
			fgSites.Row = row2;
			UIUtils.InfoBox(msg2);
			fgSites.Focus();
		}

		private void miReadDataLogger_Click(object sender,EventArgs e) {
			ReadStoredValues(true);
		}

		private void miReadMonthlyValues_Click(object sender,EventArgs e) {
			ReadStoredValues(false);
		}

		/// <summary>
		/// Reads the data-logger log (true) or the monthly values (false) of the selected site's
		/// meter. The progress form is recreated in the mode that takes a true argument for the
		/// call and put back to false in finally. The original MTRCNF config is passed, and the
		/// manager's log replaces `_Log`.
		/// </summary>
		private void ReadStoredValues(bool aDataLoggerLog) {
			int row = fgSites.Row-fgSites.Rows.Fixed;
			if(row < 0) return;
			FoProgress.Destroy();
			FoProgress.Create(true);
			try {
				_Log = new StringBuilder();
				short ch = (short)_DataSource[row,MeterSiteCol.CHANNEL];
				dataManager.ReadingManagers[ch].ReadStoredValues(new ConfigStr((string)_DataSource[row,MeterSiteCol.MTRCNF]),aDataLoggerLog,true);
				_Log.Append(dataManager.ReadingManagers[ch].Log);
			} finally {
				FoProgress.Destroy();
				FoProgress.Create(false);
			}
		}

		/// <summary>
		/// Counts the first run of consecutive rows whose point equals aCurrentPoint, starting at
		/// its first occurrence. Example: points P1, P1, P2, P2, P2, P1 give 3 for P2 and 2 for P1,
		/// because the trailing P1 is not part of the first run.
		/// </summary>
		private int GetPointMeterCount(SimpleRow[] aReadoutRows,string aCurrentPoint) {
			int result = 0;
			string point = null;
			foreach(SimpleRow row in aReadoutRows) {
				if(point == null) {
					if((string)row[MeterSiteCol.POINT] == aCurrentPoint) {
						point = aCurrentPoint;
						result = 1;
					}
				} else {
					if((string)row[MeterSiteCol.POINT] != point) break;
					result++;
				}
			}
			return result;
		}

		/// <summary>
		/// Builds the Read All list in the configured order: the table as displayed (current sort
		/// and filter), meter sequence, or read-point sequence by default. The break-between-points
		/// option is read only for the last of these. The list is then rotated so that reading
		/// starts at the selected site and wraps round to the sites before it.
		/// </summary>
		private SimpleRow[] getMeterList() {
			ConfigurationFileXml cfg = DataManager.Instance.RdtConfig;
			_RouteReadingOrder = (RouteReadingOrder)cfg.GetValue(DataManager.rdtRoute,DataManager.rdtReadingOrder,typeof(int),RouteReadingOrder.ByReadPointSequence);
			SimpleRow[] arr;
			switch(_RouteReadingOrder) {
			case RouteReadingOrder.ByRowOrderOnDisplay:
				_BreakBetweenPoints = false;
				arr = GetValidVisibleRows();
				break;
			case RouteReadingOrder.ByMeterSequence:
				_BreakBetweenPoints = false;
				arr = _DataSource.Select(new FilterProc(ValidMeterFilter),null,MeterSiteCol.SEQ,false);
				break;
			default:
				_BreakBetweenPoints = (bool)cfg.GetValue(DataManager.rdtRoute,DataManager.rdtBreakBetweenPoints,typeof(bool),true);
				arr = _DataSource.Select(new FilterProc(ValidMeterFilter),null,new SortProc(ComparePointSequence),false);
				break;
			}
			int id = (int)_DataSource[fgSites.Row-fgSites.Rows.Fixed,MeterSiteCol.ID];
			if(arr.Length > 0 && (int)arr[0][MeterSiteCol.ID] != id) {
				for(int i = 0; i < arr.Length; i++) {
					if((int)arr[i][MeterSiteCol.ID] == id) {
						// Rotation example: [A,B,C,D] with C selected (i = 2). tmp takes [A,B],
						// the tail shift gives [C,D,C,D], and copying tmp to the end gives
						// [C,D,A,B].
						SimpleRow[] tmp = new SimpleRow[i];
						Array.Copy(arr,0,tmp,0,i);
						Array.Copy(arr,i,arr,0,arr.Length-i);
						Array.Copy(tmp,0,arr,arr.Length-i,i);
						break;
					}
				}
			}
			return arr;
		}

		/// <summary>
		/// FilterProc used by Select: a row qualifies when it has a channel and an ID and is
		/// untouched; aValue is not consulted.
		/// </summary>
		private bool ValidMeterFilter(SimpleRow aRow,object aValue) {
			return aRow[MeterSiteCol.CHANNEL] != null && aRow[MeterSiteCol.ID] != null && RdtStatus.IsUntouched(aRow[MeterSiteCol.STATUS]);
		}

		/// <summary>
		/// Same test as ValidMeterFilter, applied in the table's current row order so Read All
		/// follows the display.
		/// </summary>
		private SimpleRow[] GetValidVisibleRows() {
			ArrayList r = new ArrayList();
			for(int i = 0; i < _DataSource.RowCount; i++) {
				SimpleRow row = _DataSource[i];
				if(row[MeterSiteCol.CHANNEL] != null && row[MeterSiteCol.ID] != null && RdtStatus.IsUntouched(row[MeterSiteCol.STATUS])) r.Add(row);
			}
			return (SimpleRow[])r.ToArray(typeof(SimpleRow));
		}

		/// <summary>
		/// Orders rows by the order value `_PointList` holds for their read points, then by SEQ
		/// within a point. Example: values 3 and 1 give 2, so the first row sorts after the second;
		/// equal points with SEQ 4 and 7 give -3. aDesc reverses the sign.
		/// </summary>
		private int ComparePointSequence(SimpleRow aRow1,SimpleRow aRow2,bool aDesc) {
			int result = _PointList[(int)aRow1[MeterSiteCol.POINTINDEX]] - _PointList[(int)aRow2[MeterSiteCol.POINTINDEX]];
			if(result == 0) result = (short)aRow1[MeterSiteCol.SEQ] - (short)aRow2[MeterSiteCol.SEQ];
			if(aDesc) return -result; else return result;
		}

		/// <summary>
		/// Compares the meter type names as text, the same strings the MTRTYPE column shows.
		/// </summary>
		private int CompareMeterType(SimpleRow aRow1,SimpleRow aRow2,bool aDesc) {
			int result = String.Compare(GetMtrtypeStr(aRow1),GetMtrtypeStr(aRow2));
			if(aDesc) return -result; else return result;
		}

		/// <summary>
		/// Reads one batch of site IDs on one channel. An empty batch succeeds at once, which also
		/// covers a run with no untouched rows, where ch stays -1. After an unlicensed failed
		/// connection, a multi-meter run asks whether to go on with the next channel (Yes returns
		/// true), while a single meter returns false. Any other failed connection also returns
		/// false, except for Channel.unKnown, which reads unconnected. The finally disconnects and
		/// appends the manager's log on every path past Connect, including the early returns inside
		/// the try.
		/// </summary>
		private bool readChannel(short channel,int[] ids) {
			if(ids.Length == 0) return true;
			if(!dataManager.ReadingManagers.IsSupporterd(channel)) {
				UIUtils.ErrorBox("Channel is not supported ("+channel.ToString()+").");
				return false;
			}
			_Connected = dataManager.ReadingManagers[channel].Connect();
			bool done = _Connected;
			try {
				if(!_Connected && dataManager.ReadingManagers[channel].LicenseRequired) {
					if(ids.Length > 1) {
						string s = rsLicenseRequired + ' ' + "Do You want to continue the reading using next channel? If You answer No, the reading will be terminated.";
						return UIUtils.YesNoBox(s,DialogResult.Yes) == DialogResult.Yes;
					} else {
						UIUtils.ErrorBox(rsLicenseRequired);
						return false;
					}
				} else if(_Connected || channel == Channel.unKnown) {
					// The three callbacks run once per meter: prepareMeter supplies the config and
					// expected values, updateReadoutValues stores the result, and updateDoneCount
					// publishes the new route totals.
					done = dataManager.ReadingManagers[channel].ReadRoute(ids,new PrepareRouteSite(prepareMeter),new UpdateRouteSite(updateReadoutValues),new AddRoute(updateDoneCount));
				}
			} finally {
				dataManager.ReadingManagers[channel].Disconnect();
				_Log.Append(dataManager.ReadingManagers[channel].Log);
			}
			return done;
		}

		/// <summary>
		/// Callback run before each meter is read. It looks the ID up in `_ReadoutRows` and returns
		/// the config in force, the site ID and the expected values for plausibility checks. It
		/// selects the meter's grid row at the top of the view and updates the progress form,
		/// including the per-point bar when the point changes in read-point order. An unknown ID
		/// leaves configStr and siteID empty and aPCheck null.
		/// </summary>
		private void prepareMeter(int id,out string configStr,out string siteID,out PlausibilityCheck aPCheck) {
			configStr = "";
			siteID = "";
			aPCheck = null;
			for(int i = 0; i < _ReadoutRows.Length; i++) {
				SimpleRow row = _ReadoutRows[i];
				if((int)row[MeterSiteCol.ID] == id) {
					configStr = GetCurrentConfigStr(row);
					siteID = (string)row[MeterSiteCol.SITEID];
					aPCheck = GetExpectedValues(row);
					for(int j=0; j < _DataSource.RowCount;j ++) {
						if((int)_DataSource[j,MeterSiteCol.ID] == id) {
							int left = fgSites.LeftCol;
							fgSites.Row = j + fgSites.Rows.Fixed;
							fgSites.TopRow = fgSites.Row;
							fgSites.LeftCol = left;
							break;
						}
					}
					FoProgress.LocationRemark = (string)row[MeterSiteCol.LOCATION];
					string currPoint = (string)row[MeterSiteCol.POINT];
					if(_RouteReadingOrder == RouteReadingOrder.ByReadPointSequence && currPoint != _CurrentPoint) {
						_CurrentPoint = currPoint;
						FoProgress.PointProgressMax = GetPointMeterCount(_ReadoutRows,_CurrentPoint);
						FoProgress.PointName = _CurrentPoint;
					}
					return;
				}
			}
		}

		/// <summary>
		/// Static ReadingManager lookup by table index; null at or past the end of the table.
		/// </summary>
		private SimpleRow GetMeterSite(int aRow) {
			if(aRow >= _DataSource.RowCount) return null;
			return _DataSource[aRow];
		}

		/// <summary>
		/// Scans the table for the row whose current config the reading manager accepts for this
		/// address, and caches that config in `_CurrentConfigStr` so GetConfigByAddress can answer
		/// the next question about the same meter without rescanning.
		/// </summary>
		private SimpleRow GetMeterSiteByAddress(ReadingManager aReadingManager,string aMeterAddress,object aDetail) {
			for(int i = 0; i < _DataSource.RowCount; i++) {
				SimpleRow row = _DataSource[i];
				ConfigStr config = new ConfigStr(GetCurrentConfigStr(row));
				if(aReadingManager.IsThatConfig(config,aMeterAddress,aDetail)) {
					_CurrentConfigStr = config;
					return row;
				}
			}
			return null;
		}

		/// <summary>
		/// Same scan without detail data: returns the matching row's ID and whether it is read, or
		/// -1 and false when no row matches.
		/// </summary>
		private int getRowIDByAddress(ReadingManager aReadingManager,string aMeterAddress,out bool aWasRead) {
			for(int i = 0; i < _DataSource.RowCount; i++) {
				SimpleRow row = _DataSource[i];
				ConfigStr config = new ConfigStr(GetCurrentConfigStr(row));
				if(aReadingManager.IsThatConfig(config,aMeterAddress,null)) {
					aWasRead = RdtStatus.IsRead(row[MeterSiteCol.STATUS]);
					return (int)row[MeterSiteCol.ID];
				}
			}
			aWasRead = false;
			return -1;
		}

		/// <summary>
		/// Tries the cached config first, so repeated requests for one meter do not rebuild a
		/// ConfigStr for every row; on a scan hit the cache is replaced, and null is returned when
		/// no row matches.
		/// </summary>
		private ConfigStr GetConfigByAddress(ReadingManager aReadingManager,string aMeterAddress,object aDetail) {
			if(_CurrentConfigStr != null && aReadingManager.IsThatConfig(_CurrentConfigStr,aMeterAddress,aDetail)) return _CurrentConfigStr;
			for(int i = 0; i < _DataSource.RowCount; i++) {
				SimpleRow row = _DataSource[i];
				ConfigStr config = new ConfigStr(GetCurrentConfigStr(row));
				if(aReadingManager.IsThatConfig(config,aMeterAddress,aDetail)) {
					_CurrentConfigStr = config;
					return config;
				}
			}
			return null;
		}

		/// <summary>
		/// Config in force for the row with this ID, or null when no row has it.
		/// </summary>
		private ConfigStr GetConfigByRowID(int aRowID) {
			for(int i = 0; i < _DataSource.RowCount; i++) {
				SimpleRow row = _DataSource[i];
				if((int)row[MeterSiteCol.ID] == aRowID) return new ConfigStr(GetCurrentConfigStr(row));
			}
			return null;
		}

		/// <summary>
		/// True when every row on the channel has a read status, and also when the channel has no
		/// rows at all.
		/// </summary>
		private bool IsChannelRead(short aChannel) {
			for(int i = 0; i < _DataSource.RowCount; i++) {
				SimpleRow row = _DataSource[i];
				if((short)row[MeterSiteCol.CHANNEL] == aChannel && !RdtStatus.IsRead(row[MeterSiteCol.STATUS])) return false;
			}
			return true;
		}

		/// <summary>
		/// Collects what the site last reported, for the reading manager to compare new readings
		/// with. Address example: "Main" with numbers 5 and A gives "Main 5/A", with only 5 gives
		/// "Main 5", with only A gives "Main A". LastValue stays NaN unless a non-NaN value exists,
		/// and unit and date are copied only together with it. ADC values are copied only when both
		/// ADC and deviation are present and not NaN.
		/// </summary>
		private PlausibilityCheck GetExpectedValues(SimpleRow aRow) {
			PlausibilityCheck result = new PlausibilityCheck();
			if(aRow[MeterSiteCol.STREET] != null) result.Address = (string)aRow[MeterSiteCol.STREET];
			if(aRow[MeterSiteCol.STREETNO1] != null && (string)aRow[MeterSiteCol.STREETNO1] != "" && aRow[MeterSiteCol.STREETNO2] != null && aRow[MeterSiteCol.STREETNO2].ToString() != "") { 
				result.Address += ' '+(string)aRow[MeterSiteCol.STREETNO1] + '/' + aRow[MeterSiteCol.STREETNO2].ToString();
			} else if(aRow[MeterSiteCol.STREETNO1] != null && (string)aRow[MeterSiteCol.STREETNO1] != "") {
				result.Address += ' '+(string)aRow[MeterSiteCol.STREETNO1];
			} else if(aRow[MeterSiteCol.STREETNO2] != null && aRow[MeterSiteCol.STREETNO2].ToString() != "") {
				result.Address += ' '+(string)aRow[MeterSiteCol.STREETNO2];
			}
			result.LastMeterID = (string)aRow[MeterSiteCol.MTRID];
			result.LastFabNo = (string)aRow[MeterSiteCol.FABNO];
			result.LastValue = Double.NaN;
			if(aRow[MeterSiteCol.VALUE] != null && !Double.IsNaN((double)aRow[MeterSiteCol.VALUE])) {
				result.LastValue = (double)aRow[MeterSiteCol.VALUE];
				result.LastUnit = (string)aRow[MeterSiteCol.UNIT];
				result.LastReadoutDate = aRow[MeterSiteCol.DT];
			}
			if(aRow[MeterSiteCol.ADC] != null && !Double.IsNaN((double)aRow[MeterSiteCol.ADC]) && aRow[MeterSiteCol.ADC_DEV] != null && !Double.IsNaN((double)aRow[MeterSiteCol.ADC_DEV])) {
				result.LastADC = (double)aRow[MeterSiteCol.ADC];
				result.LastADCDev = (double)aRow[MeterSiteCol.ADC_DEV];
			}
			result.LastType = GetMtrtype(aRow);
			return result;
		}

		/// <summary>
		/// Chooses which config describes the meter. The RE_MTRCNF recorded with the last reading
		/// is used when it is non-empty and the reading is flagged as not manual; otherwise,
		/// including when MANUAL is null, the planned MTRCNF is used. Example: RE_MTRCNF set with
		/// MANUAL false uses RE_MTRCNF; the same row with MANUAL true uses MTRCNF.
		/// </summary>
		private string GetCurrentConfigStr(SimpleRow aRow) {
			string result = (string)aRow[MeterSiteCol.RE_MTRCNF];
			if(result == null || result == "" || aRow[MeterSiteCol.MANUAL] == null || (bool)aRow[MeterSiteCol.MANUAL]) result = (string)aRow[MeterSiteCol.MTRCNF];
			return result;
		}

		/// <summary>
		/// Backs up only if a readout changed since the last backup, either just this route or
		/// everything according to BackupScope, then clears the flag.
		/// </summary>
		private void backupData() {
			if(_Changed) {
				if(BackupManager.BackupScope == BackupScope.CurrentRouteOnly) {
					BackupManager.CreateBackupRoute(_RouteName);
				} else {
					BackupManager.CreateBackup(_RouteName);
				}
				_Changed = false;
			}
		}
		/// <summary>
		/// Characters typed since the quick-find timer last fired. While it is non-empty, Space,
		/// 'A' and 'C' are treated as search text rather than shortcuts.
		/// </summary>
		private string _QuickFindPattern = "";

		/// <summary>
		/// Finds the first row whose planned config has an "SRFAdd" that parses to the same 32-bit
		/// value as aAddress. Its template is returned only if that row's READOUT flag is true; if
		/// not, the search stops there and returns null instead of looking at later rows.
		/// </summary>
		internal string GetReadoutTemplateByAddress(AlrenoRFAddress aAddress) {
			for(int i = 0; i < _DataSource.RowCount; i++) {
				ConfigStr cfg = new ConfigStr((string)_DataSource[i,cnMTRCNF]);
				string aStr = cfg["SRFAdd"];
				AlrenoRFAddress anAdd;
				if(aStr != null && AlrenoRFAddress.TryParse(aStr,out anAdd) && (uint)anAdd == (uint)aAddress) {
					object readout = _DataSource[i,cnREADOUT];
					if(readout == null || !(bool)readout) break;
					return (string)_DataSource[i,cnTEMPLATE];
				}
			}
			return null;
		}

		#region Events handling

		/// <summary>
		/// Header cells (rows below Rows.Fixed) keep their captions; data cells take their text
		/// from the table.
		/// </summary>
		private void fgSites_OwnerDrawCell(object sender, C1.Win.C1FlexGrid.OwnerDrawCellEventArgs e) {
			if(e.Row >= fgSites.Rows.Fixed) e.Text = GetCellText(e.Row,e.Col);
		}

		/// <summary>
		/// Turns a grid position into display text. The row index is shifted by the header count to
		/// reach the table row, then the column name picks either a computed value or the table
		/// value of the same name. VALUE and RE_VALUE use three decimals, for example 12.5 becomes
		/// "12.500" with the current culture's separator. Other values use ToString; the header row
		/// or a null value gives "".
		/// </summary>
		private string GetCellText(int aRow,int aCol) {
			aRow -= fgSites.Rows.Fixed;
			if(aRow >= 0) {
				C1.Win.C1FlexGrid.Column col = fgSites.Cols[aCol];
				string colName = col.Name;
				if(colName == cnSTATUS) return GetStatusStr(aRow);
				if(colName == cnCOUNTER) return GetCounterStr(aRow,MeterSiteCol.COUNTER);
				if(colName == cnCHANNEL) return GetChannelStr(aRow);
				if(colName == cnMTRCNF) return GetMtrcnfStr(aRow,MeterSiteCol.MTRCNF);
				if(colName == cnMTRTYPE) return GetMtrtypeStr(_DataSource[aRow]);
				if(colName == cnRE_COUNTER) return GetCounterStr(aRow,MeterSiteCol.RE_COUNTER);
				if(colName == cnMANUAL) return GetManualStr(aRow);
				if(colName == cnRE_MTRCNF) return GetMtrcnfStr(aRow,MeterSiteCol.RE_MTRCNF);
				// The comment is loaded from storage each time its cell is painted or searched,
				// not kept in the table.
				if(colName == cnCOMMENT) return dataManager.LoadComment((string)_DataSource[aRow,MeterSiteCol.TEMPLATE],true);
				if(colName == cnVALUE || colName == cnRE_VALUE) {
					if(_DataSource[aRow,colName] != null) return ((double)_DataSource[aRow,colName]).ToString("0.000");
				} else {
					object value = _DataSource[aRow,colName];
					if(value != null) return value.ToString();
				}
			}
			return "";
		}

		/// <summary>
		/// Status code as a display name, or null when no status is stored.
		/// </summary>
		private string GetStatusStr(int aRow) {
			object o = _DataSource[aRow,MeterSiteCol.STATUS];
			if(o == null) return null;
			return RdtStatus.GetName((byte)o);
		}

		/// <summary>
		/// Counter code as a display name, or null when unset.
		/// </summary>
		private string GetCounterStr(int aRow,int aColIndex) {
			object o = _DataSource[aRow,aColIndex];
			if(o == null) return null;
			return Counter.GetName((short)o);
		}

		/// <summary>
		/// Channel code as a display name, or null when the row has no channel.
		/// </summary>
		private string GetChannelStr(int aRow) {
			object o = _DataSource[aRow,MeterSiteCol.CHANNEL];
			if(o == null) return null;
			return Channel.GetName((short)o);
		}

		/// <summary>
		/// Description of the config in column aColIndex as given by the row's channel manager;
		/// null when the channel is missing or not supported.
		/// </summary>
		private string GetMtrcnfStr(int aRow,int aColIndex) {
			object o = _DataSource[aRow,MeterSiteCol.CHANNEL];
			if(o == null) return null;
			short ch = (short)o;
			if(!dataManager.ReadingManagers.IsSupporterd(ch)) return null;
			return dataManager.ReadingManagers[ch].GetConfigDescription((string)_DataSource[aRow,aColIndex]);
		}

		/// <summary>
		/// Meter type code from the config in force, as interpreted by the row's channel manager; 0
		/// when the channel is missing or not supported.
		/// </summary>
		private short GetMtrtype(SimpleRow aRow) {
			object o = aRow[MeterSiteCol.CHANNEL];
			if(o == null) return 0;
			short ch = (short)o;
			if(!dataManager.ReadingManagers.IsSupporterd(ch)) return 0;
			return dataManager.ReadingManagers[ch].GetMeterTypeFromConfig(GetCurrentConfigStr(aRow));
		}

		private string GetMtrtypeStr(SimpleRow aRow) {
			return MeterType.GetName(GetMtrtype(aRow));
		}

		private string GetManualStr(int aRow) {
			object o = _DataSource[aRow,MeterSiteCol.MANUAL];
			if(o == null) return null;
			if(!(bool)o) return rsNo;
			return rsYes;
		}

		#endregion Events handling

		/// <summary>
		/// Runs when the dialog is shown. It creates the progress form, fixes the height and
		/// centers the dialog on its owner. It restores settings before loading sites, so the sort
		/// and filter apply to the loaded rows. Finally it closes the wait indicator, loads the
		/// route reading and quick-find options, and lets the grid paint again.
		/// </summary>
		private void FoRouteTable_Load(object sender, EventArgs e) {
			FoProgress.Create(false);
			Height = 302;
			UIUtils.CenterParent(this,Owner);
			tcMain.SelectedIndex = 0;
			loadConfig();
			UIUtils.PleaseWaitProgress(8,_ProgMax);
			loadSites();
			UIUtils.PleaseWaitProgress(_ProgMax,_ProgMax);
			UIUtils.PleaseWaitHide();
			ReadingManager.LoadRouteConfig();
			QuickFindInit();
			fgSites.Focus();
			fgSites.Redraw = true;
		}

		/// <summary>
		/// Saves layout, sort and filter on every close, and destroys the progress form that
		/// FoRouteTable_Load creates.
		/// </summary>
		private void FoRouteTable_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			saveConfig();
			FoProgress.Destroy();
		}
		/// <summary>
		/// Key shortcuts: Ctrl+Shift+D deletes the selected site's reading, and Ctrl+Shift+C
		/// deletes every read reading of the route, each after a confirmation that defaults to No.
		/// Ctrl+Shift+S toggles muting and Ctrl+H shows the hint. KeyPreview is set in
		/// InitializeComponent, so the form sees these keys before the focused grid.
		/// </summary>
		private void FoRouteTable_KeyDown(object sender, KeyEventArgs e) {
			if(e.KeyCode == Keys.D && e.Shift && e.Control) {
				int row = fgSites.Row-fgSites.Rows.Fixed;
				if(row < 0) return;
				if(_DataSource[row,MeterSiteCol.ID] == null) return;
				if(UIUtils.YesNoBox(rsDelConfirm,DialogResult.No) == DialogResult.Yes) {
					ReadingManager.DeleteRouteReading(_RouteID,(int)_DataSource[row,MeterSiteCol.ID],new UpdateRouteSite(updateReadoutValues),new AddRoute(updateDoneCount));
				}
			} else if(e.KeyCode == Keys.C && e.Shift && e.Control) {
				if(UIUtils.YesNoBox(rsDelAllConfirm,DialogResult.No) == DialogResult.Yes) {
					// ReadMeterFilter picks rows with a read status; column 0 is the ID column,
					// the first one added in createDataSource.
					SimpleRow[] readout = _DataSource.Select(new FilterProc(ReadMeterFilter),null,-1,false);
					for(int i = 0; i < readout.Length; i++) ReadingManager.DeleteRouteReading(_RouteID,(int)readout[i][0],new UpdateRouteSite(updateReadoutValues),new AddRoute(updateDoneCount));
				}
			} else if(e.KeyCode == Keys.S && e.Shift && e.Control) {
				DataManager.Instance.Mute = !DataManager.Instance.Mute;
			} else if(e.KeyCode == Keys.H && e.Control) {
				FoHint.Show();
			}
		}

		/// <summary>
		/// Esc closes and Enter reads the selected site. Space toggles the details page, 'A' jumps
		/// to the next unread site and 'C' toggles the unread filter, but only when no quick-find
		/// pattern is pending; the letters match in upper case only. Any other printable character
		/// on the sites page, with the filter combo not focused, extends the quick-find pattern.
		/// </summary>
		private void FoRouteTable_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
			if(e.KeyChar == (char)Keys.Escape) {
				e.Handled = true;
				miClose_Click(sender,e);
			} else if(e.KeyChar == (char)Keys.Enter) {
				e.Handled = true;
				miRead_Click(sender,e);
			} else if(e.KeyChar == (char)Keys.Space && _QuickFindPattern == "") {
				e.Handled = true;
				ToggleDetails();
			} else if(e.KeyChar == 'A' && _QuickFindPattern == "") {
				e.Handled = true;
				QuickFindNonRead();
			} else if(e.KeyChar == 'C' && _QuickFindPattern == "") {
				e.Handled = true;
				ActivateUnreadFilter();
			} else {
				if(e.KeyChar >= (char)Keys.Space && (tcMain.TabPages[tcMain.SelectedIndex] == tpMeters) && !cbFilter.Focused) {
					e.Handled = true;
					QuickFind(e.KeyChar);
				}
			}
		}

		/// <summary>
		/// Loads the barcode-scanner options: the target column, the characters to strip ("#" by
		/// default), and whether a hit by scanner or by keyboard starts a reading at once.
		/// </summary>
		private void QuickFindInit() {
			ConfigurationFileXml cfg = DataManager.Instance.RdtConfig;
			_BCScannerTargetColumn = (BCSTargetColumn)(int)cfg.GetValue(DataManager.rdtRoute,DataManager.rdtLocOptTargetColumn,typeof(int),0);
			_BCScannerIgnoredChars = (string)cfg.GetValue(DataManager.rdtRoute,DataManager.rdtLocOptIgnoredChars,typeof(string),"#");
			_StartRdtOnBCScannerHit = (bool)cfg.GetValue(DataManager.rdtRoute,DataManager.rdtLocOptStartRdtScanner,typeof(bool),false);
			_StartRdtOnKeybordHit = (bool)cfg.GetValue(DataManager.rdtRoute,DataManager.rdtLocOptStartRdtKeyboard,typeof(bool),false);
		}

		/// <summary>
		/// Each character restarts the 600 ms timer, so the search runs 600 ms after the last key.
		/// The first character's tick count is kept as the start and the latest as the end, for
		/// tmQuickFind_Tick's speed estimate.
		/// </summary>
		private void QuickFind(char aChar) {
			tmQuickFind.Enabled = false;
			if(_QuickFindPattern == "") _QuickFindStartTime = Environment.TickCount;
			_QuickFindEndTime = Environment.TickCount;
			_QuickFindPattern += aChar;
			tmQuickFind.Enabled = true;
		}
		
		/// <summary>
		/// Decides who typed the pattern from the average gap between characters, (end - start) /
		/// (length - 1) in milliseconds; a single character counts as 1000. More than 10 ms is
		/// treated as typing and searched in the current column. 10 ms or less is treated as a
		/// scanner: ignored characters are stripped and the configured target column or columns are
		/// searched. Example: 8 characters in 35 ms average 5 ms, so a scanner; 3 characters in 400
		/// ms average 200 ms, so typing.
		/// </summary>
		private void tmQuickFind_Tick(object sender, EventArgs e) {
			bool startRdt = false;
			tmQuickFind.Enabled = false;
			int aMaxSpeed = 1000;
			if(_QuickFindPattern.Length > 1) aMaxSpeed = (_QuickFindEndTime-_QuickFindStartTime)/(_QuickFindPattern.Length-1);
			if(aMaxSpeed > 10) { // assume human
				if(DoQuickFind(_QuickFindPattern,fgSites.Col)) startRdt = _StartRdtOnKeybordHit;
			} else { // assume Barcode Scanner
				_QuickFindPattern = RemoveIgnoredChars(_QuickFindPattern);
				bool foundIt;
				string targetColName;
				switch(_BCScannerTargetColumn) {
					case BCSTargetColumn.MeterID:
						targetColName = rsRE_MTRID;
						// A scanned meter ID is first matched against the ID recorded at the last
						// reading, then against the planned ID.
						foundIt = DoQuickFind(_QuickFindPattern,GetTargetColumnIndex(cnRE_MTRID),GetTargetColumnIndex(cnMTRID));
						break;
					case BCSTargetColumn.FabNO:
						targetColName = rsFABNO;
						foundIt = DoQuickFind(_QuickFindPattern,GetTargetColumnIndex(cnRE_FABNO),GetTargetColumnIndex(cnFABNO));
						break;
					case BCSTargetColumn.MeterAddress:
						targetColName = rsMeterAddress;
						foundIt = DoQuickFindMeterAddress(_QuickFindPattern);
						break;
					case BCSTargetColumn.CustomerNO:
						targetColName = rsCSTNO;
						foundIt = DoQuickFind(_QuickFindPattern,GetTargetColumnIndex(cnCSTNO));
						break;
					case BCSTargetColumn.SiteNO:
						targetColName = rsSITENO;
						foundIt = DoQuickFind(_QuickFindPattern,GetTargetColumnIndex(cnSITENO));
						break;
					default:
						targetColName = rsSITEID;
						foundIt = DoQuickFind(_QuickFindPattern,GetTargetColumnIndex(cnSITEID));
						break;
				}
				if(!foundIt) UIUtils.ErrorBox(rsSiteNotFound+"\r\n"+targetColName+": "+_QuickFindPattern);
				startRdt = foundIt && _StartRdtOnBCScannerHit;
			}
			// Cleared before a read can start, so the next key begins a new pattern and the
			// single-key shortcuts work again.
			_QuickFindPattern = "";
			if(startRdt) miRead_Click(null,null);
		}

		/// <summary>
		/// Grid index of the column with this name, or -1 when absent.
		/// </summary>
		private int GetTargetColumnIndex(string aColumnName) {
			for(int i = 0; i < fgSites.Cols.Count; i++) {
				if(fgSites.Cols[i].Name == aColumnName) return i;
			}
			return -1;
		}

		/// <summary>
		/// Removes every occurrence of each ignored character. Example: ignored "#" turns "#12#34"
		/// into "1234".
		/// </summary>
		private string RemoveIgnoredChars(string aPattern) {
			char c;
			string s = _BCScannerIgnoredChars;
			for(int i = 0; i < s.Length; i++) {
				c = s[i];
				aPattern = aPattern.Replace(new string(c,1),"");
			}
			return aPattern;
		}

		/// <summary>
		/// Searches from the row after the selection to the end, then wraps to the first data row,
		/// so repeated searches for one pattern move through all matches in turn; the wrap search
		/// also covers the current row. Returns false and leaves the selection when nothing
		/// matches.
		/// </summary>
		private bool DoQuickFind(string aPatern,int aCol) {
			int row = QuickFindSeek(aPatern,aCol,fgSites.Row+1);
			if(row == -1) row = QuickFindSeek(aPatern,aCol,fgSites.Rows.Fixed);
			if(row == -1) return false;
			fgSites.Row = row;
			return true;
		}

		/// <summary>
		/// The second column is searched only when the first finds nothing anywhere.
		/// </summary>
		private bool DoQuickFind(string aPatern,int aColFirst,int aColSecond) {
			return DoQuickFind(aPatern,aColFirst) || DoQuickFind(aPatern,aColSecond);
		}

		/// <summary>
		/// Prefix match that ignores case under the current culture: "ab" matches "AB-12" but not
		/// "XAB".
		/// </summary>
		private int QuickFindSeek(string aPatern,int aCol,int aStartRow) {
			for(int i = aStartRow; i < fgSites.Rows.Count; i++) {
				string aValue = GetCellText(i,aCol);
				if(aValue != null && aValue.StartsWith(aPatern,StringComparison.CurrentCultureIgnoreCase)) return i;
			}
			return -1;
		}

		/// <summary>
		/// Same wrap-around search as DoQuickFind, matching meter addresses instead of cell text.
		/// </summary>
		private bool DoQuickFindMeterAddress(string aAddress) {
			int row = QuickFindSeekMeterAddress(aAddress,fgSites.Row+1);
			if(row == -1) row = QuickFindSeekMeterAddress(aAddress,fgSites.Rows.Fixed);
			if(row == -1) return false;
			fgSites.Row = row;
			return true;
		}

		private int QuickFindSeekMeterAddress(string aAddress,int aStartRow) {
			for(int i = aStartRow; i < fgSites.Rows.Count; i++) {
				if(CompareAddress(aAddress,i)) return i; // Rows colection contains fixed row; data table does not, we take this into account
			}
			return -1;
		}

		/// <summary>
		/// aRow - 1 turns the grid row into the table row. Scout addresses are compared as parsed
		/// ScoutAddress values and AlrenoRF addresses as 32-bit values, both from the planned
		/// config; other channels never match. Any exception, such as a missing channel or an
		/// unparsable address, counts as no match.
		/// </summary>
		private bool CompareAddress(string aAddress,int aRow) {
			try {
				ConfigStr cfg;
				switch((short)_DataSource[aRow-1,MeterSiteCol.CHANNEL]) {
					case Channel.Scout:
						cfg = new ConfigStr((string)_DataSource[aRow-1,MeterSiteCol.MTRCNF]);
						return ScoutAddress.Parse(cfg["ScAdd"]) == ScoutAddress.Parse(aAddress);
					case Channel.AlrenoRF:
						cfg = new ConfigStr((string)_DataSource[aRow-1,MeterSiteCol.MTRCNF]);
						return (uint)AlrenoRFAddress.Parse(cfg["SRFAdd"]) == (uint)AlrenoRFAddress.Parse(aAddress);
					default:
						return false;
				}
			} catch {
				return false;
			}
		}

		/// <summary>
		/// Column 0 shows the status name, so a prefix search for the "none" status text selects
		/// the next unread site after the current row.
		/// </summary>
		private void QuickFindNonRead() {
			DoQuickFind(RdtStatus.rsNone,0);
		}

		/// <summary>
		/// Switches between the sites page and the details page, using each page's TabIndex value
		/// as the index to select.
		/// </summary>
		private void ToggleDetails() {
			if(tcMain.TabPages[tcMain.SelectedIndex] == tpDetails) {
				tcMain.SelectedIndex = tpMeters.TabIndex;
			} else {
				tcMain.SelectedIndex = tpDetails.TabIndex;
			}
		}

		/// <summary>
		/// Toggles the status filter set to "none". When it is already active, the no-filter entry
		/// is restored with its "all" value; otherwise the status filter is chosen and "none"
		/// selected. Menu check marks follow the filter index, matching the layout built by
		/// createFilters.
		/// </summary>
		private void ActivateUnreadFilter() {
			int idx = -1;
			for(int i = 0; i < _SiteFilters.Length; i++) {
				if(_SiteFilters[i] is StatusFilter) {
					idx = i;
					break;
				}
			}
			miFilter.MenuItems[_CurrentFilter].Checked = false;
			if(_CurrentFilter == idx) {
				miFilter.MenuItems[0].Checked = true;
				_CurrentFilter = 0;
				showFilter();
				// Going through -1 makes the move to 0 a real change, so SelectedIndexChanged
				// fires and filterSites reapplies the filter.
				cbFilter.SelectedIndex = -1;
				cbFilter.SelectedIndex = 0;
			} else {
				miFilter.MenuItems[idx].Checked = true;
				_CurrentFilter = idx;
				showFilter();
				cbFilter.SelectedIndex = cbFilter.Items.IndexOf(RdtStatus.rsNone);
			}
		}

		/// <summary>
		/// Keeps the tab control 4 design pixels from the right edge and 2 above the buttons,
		/// scaled for the current DPI.
		/// </summary>
		private void FoRouteTable_Resize(object sender, System.EventArgs e) {
			tcMain.Width = this.ClientSize.Width-UIUtils.ScaleSize((int)4,CurrentAutoScaleDimensions.Width);
			tcMain.Height = buStart.Top-tcMain.Top-UIUtils.ScaleSize((int)2,CurrentAutoScaleDimensions.Height);
		}

		/// <summary>
		/// FilterProc selecting rows with a read status; aValue is not consulted.
		/// </summary>
		private bool ReadMeterFilter(SimpleRow aRow,object aValue) {
			return RdtStatus.IsRead(aRow[MeterSiteCol.STATUS]);
		}

		/// <summary>
		/// Fires while InitializeComponent adds tcMain to the form, reporting wait step 2.
		/// </summary>
		private void tcMain_ParentChanged(object sender, EventArgs e) {
			UIUtils.PleaseWaitProgress(2,_ProgMax);
		}

		/// <summary>
		/// Loads the newly selected page for the selected site and moves the hint owner and the
		/// focus to that page's control. updateReadoutValues also calls it to refresh the open page
		/// after a reading. It does nothing while the selection lies beyond the table's rows or no
		/// page is selected.
		/// </summary>
		private void tcMain_SelectedIndexChanged(object sender, EventArgs e) {
			if(fgSites.Row-fgSites.Rows.Fixed >= _DataSource.RowCount) return;
			if(tcMain.SelectedIndex == -1) return;
			TabPage t = tcMain.TabPages[tcMain.SelectedIndex];
			if(t == tpMeters) {
					FoHint.Owner = fgSites;
					fgSites.Focus();
			} else if(t == tpDetails) {
					loadDetail(fgSites.Row-fgSites.Rows.Fixed);
					FoHint.Owner = fgDetails;
					fgDetails.Focus();
			} else if(t == tpEvents) {
					loadEvents(fgSites.Row-fgSites.Rows.Fixed);
					FoHint.Owner = fgEvents;
					fgEvents.Focus();
			} else if(t == tpLog) {
					loadLog(fgSites.Row-fgSites.Rows.Fixed);
					tbLog.Focus();
			} else if(t == tpReadout) {
					loadReadout(fgSites.Row-fgSites.Rows.Fixed);
					tbReadout.Focus();
			}
		}

		/// <summary>
		/// The text is stored even before the filters exist, during loadSites, so saveConfig still
		/// keeps the chosen value; filtering itself waits for createFilters.
		/// </summary>
		private void cbFilter_SelectedIndexChanged(object sender, EventArgs e) {
			_CurrentFilterValue = cbFilter.Text;
			if(_SiteFilters == null) return;
			filterSites();
		}

		/// <summary>
		/// Replaces the grid's own sort with a table sort: the column and direction are recorded
		/// for saveConfig, and e.Handled stops the grid sorting its empty cells. COMMENT is refused
		/// because it is not a table column.
		/// </summary>
		private void fgSites_BeforeSort(object sender, SortColEventArgs e) {
			string cnm = fgSites.Cols[e.Col].Name;
			if(cnm == cnCOMMENT) {
				e.Cancel = true;
				return;
			}
			_SortColumn = fgSites.Cols[e.Col].Name;
			_SortDesc = e.Order == SortFlags.Descending;
			sortSites();
			e.Handled = true;
		}

		private void fgSites_AfterSelChange(object sender, RangeEventArgs e) {
			enableActionsRow();
		}

		/// <summary>
		/// Only a resize of the caption column changes the space left for the value column.
		/// </summary>
		private void fgDetails_AfterResizeColumn(object sender,RowColEventArgs e) {
			if(e.Col == 0) fgDetails_Resize(sender,null);
		}

		/// <summary>
		/// The value column takes the client width minus the caption column's right edge minus 14
		/// pixels, but only when at least 100 pixels remain. Example: client width 240 with the
		/// caption edge at 60 gives 166. The wrapped rows are then resized to the new width.
		/// </summary>
		private void fgDetails_Resize(object sender, System.EventArgs e) {
			int i = fgDetails.ClientSize.Width - fgDetails.Cols[0].Right;
			i = i - 14;
			if(i >= 100) fgDetails.Cols[1].Width = i;
			fgDetails.AutoSizeRow(8);
			fgDetails.AutoSizeRow(7);
			fgDetails.AutoSizeRow(co_DetMTRCNF);
			fgDetails.AutoSizeRow(co_DetCOMMENT);
			fgDetails.AutoSizeRow(co_DetRE_MTRCNF);
		}

		/// <summary>
		/// Records the user's events sort so saveConfig can keep it and sortEvents can reapply it.
		/// </summary>
		private void fgEvents_AfterSort(object sender,SortColEventArgs e) {
			_SortColumnEvents = fgEvents.Cols[e.Col].Name;
			_SortDescEvents = e.Order == SortFlags.Descending;
		}

		/// <summary>
		/// The clicked item's position is the filter index. After the panel is refreshed, the -1
		/// then 0 assignment forces SelectedIndexChanged, so the new filter starts at "all".
		/// </summary>
		private void miFilterItem_Click(object sender,EventArgs e) {
			_CurrentFilter = miFilter.MenuItems.IndexOf(sender as MenuItem);
			for(int i = 0; i < miFilter.MenuItems.Count; i++) miFilter.MenuItems[i].Checked = i == _CurrentFilter;
			showFilter();
			cbFilter.SelectedIndex = -1;
			cbFilter.SelectedIndex = 0;
		}

		/// <summary>
		/// Setting DialogResult closes the modal dialog; FoRouteTable_Closing then saves the
		/// settings.
		/// </summary>
		private void miClose_Click(object sender, System.EventArgs e) {
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Each page switch flips its check mark and rebuilds the page list; the marks are saved in
		/// saveConfig.
		/// </summary>
		private void miTabDetails_Click(object sender, System.EventArgs e) {
			miTabDetails.Checked = !miTabDetails.Checked;
			refreshPages();
		}

		private void miTabReadout_Click(object sender, System.EventArgs e) {
			miTabReadout.Checked = !miTabReadout.Checked;
			refreshPages();
		}

		private void miTabEvents_Click(object sender, System.EventArgs e) {
			miTabEvents.Checked = !miTabEvents.Checked;
			refreshPages();
		}

		private void miTabLog_Click(object sender, System.EventArgs e) {
			miTabLog.Checked = !miTabLog.Checked;
			refreshPages();
		}

		/// <summary>
		/// Opens the column chooser with the allowed columns and the currently visible ones; on
		/// confirmation the choice is applied and saved at once.
		/// </summary>
		private void miColumns_Click(object sender,EventArgs e) {
			NameValueCollection availableVisibleColumns = new NameValueCollection();
			getAllowVisibilityColumns(availableVisibleColumns);
			ArrayList visibleColumns = new ArrayList();
			getCurrentVisibleColumns(visibleColumns);
			if(DiSelectColumns.Execute(availableVisibleColumns,visibleColumns)) {
				applyVisibleColumns(visibleColumns);
				setVisibleColumns(visibleColumns);
			}
		}

		/// <summary>
		/// Lets the user edit the selected site's reading by hand through its channel's manager.
		/// The manager gets the expected values and the same update callbacks a reading uses, so
		/// the row and the route totals refresh the same way.
		/// </summary>
		private void miEdit_Click(object sender,EventArgs e) {
			int row = fgSites.Row-fgSites.Rows.Fixed;
			if(row < 0) return;
			if(_DataSource[row,MeterSiteCol.ID] == null) return;
			if(_DataSource[row,MeterSiteCol.CHANNEL] == null) return;
			short ch = (short)_DataSource[row,MeterSiteCol.CHANNEL];
			if(!dataManager.ReadingManagers.IsSupporterd(ch)) {
				UIUtils.ErrorBox("Channel is not supported ("+ch.ToString()+").");
				return;
			}
			PlausibilityCheck aPCheck = GetExpectedValues(_DataSource[row]);
			dataManager.ReadingManagers[ch].EditRoute(_RouteID,(int)_DataSource[row,MeterSiteCol.ID],aPCheck,new UpdateRouteSite(updateReadoutValues),new AddRoute(updateDoneCount));
		}

		/// <summary>
		/// The log collected during the last read action is shown only when ReadingManager.LogDepth
		/// is above zero; otherwise a note says logging is off.
		/// </summary>
		private void miCommunicationLog_Click(object sender,EventArgs e) {
			if(ReadingManager.LogDepth > 0) {
				DiCommunicationLog.Execute(_Log == null ? "" : _Log.ToString());
			} else {
				UIUtils.InfoBox(this,rsLogIsOff+". ("+rsIfYouNeedTheLog+')');
			}
		}

		private void miWalkByOptions_Click(object sender,EventArgs e) {
			DiWalkbyOptions.Execute();
		}

		private void miCreateNetworkFile_Click(object sender,EventArgs e) {
			DiNetworkFileCreate.Execute(this,_RouteName);
		}

		private void miCreateBackup_Click(object sender,EventArgs e) {
			BackupManager.CreateBackup();
		}

		private void miCreateBackupRoute_Click(object sender,EventArgs e) {
			BackupManager.CreateBackupRoute(_RouteName);
		}

		/// <summary>
		/// Quick-find options are reloaded only when the options dialog was confirmed.
		/// </summary>
		private void miLocateOptions_Click(object sender,EventArgs e) {
			if(DiLocateOptions.Execute(true)) QuickFindInit();
		}

		/// <summary>
		/// FoHint is static, so its event would keep pointing at this form after disposal; removing
		/// a new delegate works because delegates with the same target and method compare equal.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if(disposing) {
				FoHint.GetHintInfo -= new GetHintInfoHandler(FoHint_GetHintInfo);
			}
			if(disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Properties

		private DataManager dataManager { get { return DataManager.Instance; } }

		private ConfigurationFileXml config { get { return DataManager.Instance.Config; } }

		/// <summary>
		/// Rows the table currently exposes; after a filter this is the filtered count.
		/// </summary>
		private int total { get { return _DataSource.RowCount; } }

		/// <summary>
		/// Write-only: the Elementary level unlocks the view menus and log, and Extended unlocks
		/// the Tools settings.
		/// </summary>
		public AccessLevel AccessLevel { set {
				miColumns.Enabled = value >= AccessLevel.Elementary;
				miTabs.Enabled = value >= AccessLevel.Elementary;
				miCommunicationLog.Enabled = value >= AccessLevel.Elementary;
				miConnection.Enabled = value >= AccessLevel.Extended;
				miReading.Enabled = value >= AccessLevel.Extended;
				miReadSitesBy.Enabled = value >= AccessLevel.Extended;
			} 
		}

		#endregion Properties

		#region Data members

		/// <summary>
		/// Row indexes in the details grid; row 0 is the header. Rows 1 to 29 are present for every
		/// site and co_DetDefRowCount is their count. From index 30, each channel's extra rows
		/// reuse the same indexes, because loadDetail shows only one channel's block at a time.
		/// </summary>
		private const int
			co_DetSEQ = 1,
			co_DetSTREET = 2,
			co_DetCSTNAME = 3,
			co_DetCSTNO = 4,
			co_DetSITEID = 5,
			co_DetSITENO = 6,
			co_DetSITERMK = 7,
			co_DetLOCATION = 8,
			co_DetCHANNEL = 9,
			co_DetMTRTYPE = 10,
			co_DetDT = 11,
			co_DetVALUE = 12,
			co_DetADC = 13,
			co_DetMTRID = 14,
			co_DetFABNO = 15,
			co_DetRE_DT = 16,
			co_DetRE_VALUE = 17,
			co_DetBackVolume = 18,
			co_DetRE_MTRID = 19,
			co_DetRE_FABNO = 20,
			co_DetCOMMENT = 21,
			co_DetRDRID = 22,
			co_DetMANUAL = 23,
			co_DetPOINT = 24,
			co_DetPOINTSEQ = 25,
			co_DetPOINTGPS = 26,
			co_DetGPS = 27,
			co_DetMTRCNF = 28,
			co_DetRE_MTRCNF = 29,
			co_DetDefRowCount = 30,
			co_DetMBusADDRESS = 30,
			co_DetMBusBAUD = 31,
			co_DetScoutADDRESS = 30,
			co_DetScoutREPEATER1 = 31,
			co_DetScoutREPEATER2 = 32,
			co_DetScoutREPEATER3 = 33,
			co_DetScoutWAKEUP = 34,
			co_DetScoutMBADDRESS = 35,
			co_DetScoutMBTYPE = 36,

			co_DetFlagADDRESS = 30,
			co_DetRamarADDRESS = 30;

		/// <summary>
		/// Base for the site filters: each filter offers values for the combo and filters the
		/// shared table by one column, where -1 means no column.
		/// </summary>
		internal abstract class SiteFilter {

			protected SelmeVia.SimpleTable _Table;
			protected int _ColIndex;

			public SiteFilter(SelmeVia.SimpleTable aTable) {
				_Table = aTable;
				_ColIndex = -1;
			}

			public SiteFilter(SelmeVia.SimpleTable aTable,int aColIndex) {
				_Table = aTable;
				_ColIndex = aColIndex;
			}

			public abstract void FillFilterValues(ComboBox.ObjectCollection items);

			public abstract string FilterName { get; }

			protected string rsFilterAll { get { return Resources.FoRouteTable_FilterAll; } }

			/// <summary>
			/// Converts combo text to the value stored in the column; the base returns the text
			/// itself, which suits string columns such as POINT.
			/// </summary>
			protected virtual object getValue(string aValue) {return aValue;}

			/// <summary>
			/// The "all" entry clears the table filter with column -1 and a null value; any other
			/// text filters the table by the converted value. Returns the number of rows left
			/// visible.
			/// </summary>
			public virtual int Filter(string aValue) {
				int index;
				object value;
				if(aValue == rsFilterAll) {
					index = -1;
					value = null;
				} else {
					index = _ColIndex;
					value = getValue(aValue);
				}
				_Table.Filter(index,value);
				return _Table.RowCount;
			}
		}

		/// <summary>
		/// The no-filter entry: its only value is "all".
		/// </summary>
		internal class NoFilter : SiteFilter {
			public NoFilter(SelmeVia.SimpleTable aTable) : base(aTable){
			}
			public override string FilterName { get { return rsNoFilter; } }
			public override void FillFilterValues(ComboBox.ObjectCollection items) {
				items.Clear();
				items.Add(rsFilterAll);
			}
			private string rsNoFilter { get { return Resources.FoRouteTable_NoFilter; } }
		}

		/// <summary>
		/// Offers each distinct point name in the table, after the "all" entry.
		/// </summary>
		internal class PointFilter : SiteFilter {
			public PointFilter(SelmeVia.SimpleTable aTable) : base(aTable,MeterSiteCol.POINT){
			}
			public override string FilterName { get { return rsPointFilter; } }
			public override void FillFilterValues(ComboBox.ObjectCollection items) {
				items.Clear();
				items.Add(rsFilterAll);
				foreach(string s in _Table.DistinctValues(_ColIndex)) items.Add(s);
			}
			private string rsPointFilter { get { return Resources.FoRouteTable_PointFilter; } }
		}

		/// <summary>
		/// The combo shows channel names, and getValue parses the chosen name back into the channel
		/// code stored in the column.
		/// </summary>
		internal class ChannelFilter : SiteFilter {
			public ChannelFilter(SelmeVia.SimpleTable aTable) : base(aTable,MeterSiteCol.CHANNEL){
			}
			public override string FilterName { get { return rsChannelFilter; } }
			public override void FillFilterValues(ComboBox.ObjectCollection items) {
				items.Clear();
				items.Add(rsFilterAll);
				foreach(short s in _Table.DistinctValues(_ColIndex)) items.Add(Channel.GetName(s));
			}
			private string rsChannelFilter { get { return Resources.FoRouteTable_ChannelFilter; } }
			protected override object getValue(string aValue) {
				return Channel.Parse(aValue);
			}
		}

		/// <summary>
		/// Offers a fixed list of status choices. The position of the chosen text in that list
		/// selects the test in isFiltered, so FillFilterValues and isFiltered must keep the same
		/// order.
		/// </summary>
		internal class StatusFilter : SiteFilter {
			/// <summary>
			/// Set by FillFilterValues; Filter needs it, so showFilter must run before filterSites.
			/// </summary>
			private ComboBox.ObjectCollection _Items;
			public StatusFilter(SelmeVia.SimpleTable aTable) : base(aTable,MeterSiteCol.STATUS){
			}
			public override string FilterName { get { return rsStatusFilter; } }
			public override void FillFilterValues(ComboBox.ObjectCollection items) {
				items.Clear();
				items.Add(rsFilterAll);
				items.Add(RdtStatus.rsNone);
				items.Add(RdtStatus.rsComment);
				items.Add(RdtStatus.rsAlarm);
				items.Add(RdtStatus.rsOK);
				items.Add(RdtStatus.rsNone+" + "+RdtStatus.rsComment);
				items.Add(RdtStatus.rsNone+" + "+RdtStatus.rsAlarm);
				items.Add(RdtStatus.rsNone+" + "+RdtStatus.rsComment+" + "+RdtStatus.rsAlarm);
				_Items = items;
			}

			/// <summary>
			/// Position 1 keeps "none", 2 "comment", 3 "alarm", 4 "OK"; 5 to 7 combine "none" with
			/// the others, for example 5 keeps rows that are none or comment. Rows without a status
			/// are never kept.
			/// </summary>
			private bool isFiltered(SimpleRow aRow,object aValue) {
				object o = aRow[MeterSiteCol.STATUS];
				if(o == null) return false;
				byte value = (byte)o;
				switch((int)aValue) {
					case 1:
						return value == RdtStatus.None;
					case 2:
						return value == RdtStatus.Comment;
					case 3:
						return value == RdtStatus.Alarm;
					case 4:
						return value == RdtStatus.OK;
					case 5:
						return value == RdtStatus.None || value == RdtStatus.Comment;
					case 6:
						return value == RdtStatus.None || value == RdtStatus.Alarm;
					case 7:
						return value == RdtStatus.None || value == RdtStatus.Comment || value == RdtStatus.Alarm;
					default:
						return false;
				}
			}
			private string rsStatusFilter { get { return Resources.FoRouteTable_StatusFilter; } }
			/// <summary>
			/// Position 0 ("all") and -1 (text not in the list) pass a null procedure; any other
			/// position filters with isFiltered.
			/// </summary>
			public override int Filter(string aValue) {
				FilterProc proc;
				int i = _Items.IndexOf(aValue);
				if(i <= 0) {
					proc = null;
				} else {
					proc = new FilterProc(isFiltered);
				}
				_Table.Filter(proc,i);
				return _Table.RowCount;
			}
		}

		/// <summary>
		/// Built by createFilters; each index matches the item at the same position in miFilter.
		/// </summary>
		private  SiteFilter[] _SiteFilters = null;

		/// <summary>
		/// Done sites of the route, set by loading and by updateDoneCount.
		/// </summary>
		private int _Done = 0;
		private int _CurrentFilter = 0;
		private int _VisibleCount = 0;
		private short _RouteID = 0;
		/// <summary>
		/// Meters processed in the current read action; the meters read without error are in
		/// `_NoError`, and the failures by kind in `_ProtocolError` and `_ComError`.
		/// </summary>
		private int _DoneCount = 0;
		private int _NoError = 0;
		private int _ProtocolError = 0;
		private int _ComError = 0;

		private bool _Connected = false;
		private bool _SortDesc = false;
		private bool _SortDescEvents = false;
		private bool _Changed = false;
		/// <summary>
		/// Set by getMeterList; only read-point order can turn it on.
		/// </summary>
		private bool _BreakBetweenPoints = false;
		private bool _StartRdtOnKeybordHit = false;
		private bool _StartRdtOnBCScannerHit = false;

		private string _RouteName;
		private string _SortColumn;
		private string _SortColumnEvents;
		private string _CurrentFilterValue;
		private string _ErrorMsg = null;
		private string _CurrentPoint;
		private string _BCScannerIgnoredChars;

		/// <summary>
		/// Rows of the current read action, where prepareMeter looks up each meter.
		/// </summary>
		private SelmeVia.SimpleRow[] _ReadoutRows;

		private SelmeVia.SimpleTable _DataSource = null;

		/// <summary>
		/// Communication log of the last read action, built from each reading manager's log.
		/// </summary>
		private StringBuilder _Log = null;

		private RouteReadingOrder _RouteReadingOrder;
		private RoutePointCollection _PointList = null;

		private BCSTargetColumn _BCScannerTargetColumn;

		/// <summary>
		/// Current maximum of the wait indicator; addSite raises it while loading.
		/// </summary>
		private int _ProgMax;
		private UpdateReadingState _BeforeReadout;
		private UpdateReadingState _AfterReadout;

		private AddRoute UpdateRoute;
		/// <summary>
		/// Form reused by Execute.
		/// </summary>
		public static FoRouteTable Instance;
		/// <summary>
		/// Config of the meter last matched by address, checked first by GetConfigByAddress.
		/// </summary>
		private ConfigStr _CurrentConfigStr;
		/// <summary>
		/// Environment.TickCount values, in milliseconds, of the first and latest quick-find keys.
		/// </summary>
		private int _QuickFindStartTime;
		private int _QuickFindEndTime;
		#endregion

		private System.Windows.Forms.Button buReadAll;
		private System.Windows.Forms.Button buStart;

		private System.Windows.Forms.TabControl tcMain;
		private System.Windows.Forms.TabPage tpMeters;
		private C1.Win.C1FlexGrid.C1FlexGrid fgSites;
		private System.Windows.Forms.TabPage tpDetails;
		private C1.Win.C1FlexGrid.C1FlexGrid fgDetails;
		private System.Windows.Forms.TabPage tpReadout;
		private System.Windows.Forms.TabPage tpEvents;
		private C1.Win.C1FlexGrid.C1FlexGrid fgEvents;
		private System.Windows.Forms.TabPage tpLog;

		private System.Windows.Forms.Panel paFilter;
		private System.Windows.Forms.ComboBox cbFilter;
		private System.Windows.Forms.Label laFilter;
		private System.Windows.Forms.Label laCount;

		private System.Windows.Forms.MainMenu mmMain;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem miRead;
		private System.Windows.Forms.MenuItem miReadAll;
		private System.Windows.Forms.MenuItem miEdit;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem miClose;
		private System.Windows.Forms.MenuItem miView;
		private System.Windows.Forms.MenuItem miColumns;
		private System.Windows.Forms.MenuItem miTabs;
		private System.Windows.Forms.MenuItem miFilter;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem miCommunicationLog;
		private System.Windows.Forms.MenuItem miTools;
		private System.Windows.Forms.MenuItem miConnection;
		private System.Windows.Forms.MenuItem miReading;
		private System.Windows.Forms.MenuItem miTabDetails;
		private System.Windows.Forms.MenuItem miTabReadout;
		private System.Windows.Forms.MenuItem miTabEvents;
		private System.Windows.Forms.MenuItem miTabLog;
		private System.Windows.Forms.MenuItem miReadSitesBy;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem miCreateNetworkFile;
		private System.Windows.Forms.MenuItem miCreateBackupDatabase;
		private System.Windows.Forms.TextBox tbReadout;
		private System.Windows.Forms.TextBox tbLog;
		private System.Windows.Forms.Timer tmQuickFind;
		private System.Windows.Forms.MenuItem miCreateBackupRoute;
		private System.Windows.Forms.MenuItem miReadDataLogger;
		private System.Windows.Forms.MenuItem miReadMonthlyValues;
		private System.Windows.Forms.MenuItem miLocateOptions;

		/// <summary>
		/// Keys under which the layout, sort and filter settings are stored.
		/// </summary>
		private const string 
			ckTabDetails 		= "TabDetails",
			ckTabReadout 		= "TabReadout",
			ckTabEvents 		= "TabEvents",
			ckTabLog 			= "TabLog",
			ckVisibleColumns 	= "VisibleColumns",
			ckSort 				= "Sort",
			ckSortDesc 			= "SortDesc",
			ckSortEvents 		= "SortEvents",
			ckSortDescEvents 	= "SortDescEvents",
			ckCurrentFilter 	= "CurrentFilter",
			ckCurrentFilterValue= "CurrentFilterValue";

		/// <summary>
		/// Column names shared by the table and the sites grid; GetCellText relies on a grid column
		/// and its table column having the same name.
		/// </summary>
		internal static string
			cnID 				= "ID",
			cnMAN 				= "MAN",
			cnCOUNTER 			= "COUNTER",
			cnMTRID 			= "MTRID",
			cnFABNO 			= "FABNO",
			cnCHANNEL 			= "CHANNEL",
			cnMTRCNF 			= "MTRCNF",
			cnDT 				= "DT",
			cnVALUE 			= "VALUE",
			cnUNIT 				= "UNIT",
			cnSITEID 			= "SITEID",
			cnSITENO 			= "SITENO",
			cnCSTNAME 			= "CSTNAME",
			cnCSTNO 			= "CSTNO",
			cnSTREET 			= "STREET",
			cnSTREETNO1 		= "STREETNO1",
			cnSTREETNO2 		= "STREETNO2",
			cnLOCATION 			= "LOCATION",
			cnSITERMK 			= "SITERMK",
			cnADC 				= "ADC",
			cnADC_DEV 			= "ADC_DEV",
			cnGPS 				= "GPS",
			cnSEQ 				= "SEQ",
			cnPOINT 			= "POINT",
			cnPOINTSEQ 			= "POINTSEQ",
			cnPOINTGPS 			= "POINTGPS",
			cnPOINTINDEX		= "POINTINDEX",
			cnCOMMENT 			= "COMMENT",
			cnMTRTYPE 			= "MTRTYPE",
			cnSTATUS 			= "STATUS",
			cnRE_MAN 			= "RE_MAN",
			cnRE_COUNTER 		= "RE_COUNTER",
			cnRE_MTRID 			= "RE_MTRID",
			cnRE_FABNO 			= "RE_FABNO",
			cnMANUAL 			= "MANUAL",
			cnRE_MTRCNF 		= "RE_MTRCNF",
			cnRE_DT 			= "RE_DT",
			cnRE_VALUE 			= "RE_VALUE",
			cnRE_UNIT 			= "RE_UNIT",
			cnRDRID 			= "RDRID",
			cnTEMPLATE			= "TEMPLATE",
			cnEVENT				= "EVENT",
			cnREADOUT			= "READOUT",
			cnLOG				= "LOG";

		/// <summary>
		/// Column names of the details and events grids.
		/// </summary>
		private static string 
			cnDetailsName 		= "Name",
			cnDetailsValue 		= "Value",
			cnEventsID_EVK 		= "ID_EVK",
			cnEventsID_EVN 		= "ID_EVN",
			cnEventsDT1 		= "DT1",
			cnEventsDT2 		= "DT2",
			cnEventsDESCR 		= "DESCR";

		#region Resources
		/// <summary>
		/// Captions and messages are fetched from Resources on every access.
		/// </summary>
		private static string rsMAN { get { return Resources.FoRouteTable_MAN; } }
		private static string rsCOUNTER { get { return Resources.FoRouteTable_COUNTER; } }
		private static string rsMTRID { get { return Resources.FoRouteTable_MTRID; } }
		private static string rsFABNO { get { return Resources.FoRouteTable_FABNO; } }
		private static string rsCHANNEL { get { return Resources.FoRouteTable_CHANNEL; } }
		private static string rsMTRCNF { get { return Resources.FoRouteTable_MTRCNF; } }
		private static string rsDT { get { return Resources.FoRouteTable_DT; } }
		private static string rsVALUE { get { return Resources.FoRouteTable_VALUE; } }
		private static string rsUNIT { get { return Resources.FoRouteTable_UNIT; } }
		private static string rsSITEID { get { return Resources.FoRouteTable_SITEID; } }
		private static string rsSITENO { get { return Resources.FoRouteTable_SITENO; } }
		private static string rsCSTNAME { get { return Resources.FoRouteTable_CSTNAME; } }
		private static string rsCSTNO { get { return Resources.FoRouteTable_CSTNO; } }
		private static string rsSTREET { get { return Resources.FoRouteTable_STREET; } }
		private static string rsSTREETNO1 { get { return Resources.FoRouteTable_STREETNO1; } }
		private static string rsSTREETNO2 { get { return Resources.FoRouteTable_STREETNO2; } }
		private static string rsLOCATION { get { return Resources.FoRouteTable_LOCATION; } }
		private static string rsSITERMK { get { return Resources.FoRouteTable_SITERMK; } }
		private static string rsADC { get { return Resources.FoRouteTable_ADC; } }
		private static string rsADC_DEV { get { return Resources.FoRouteTable_ADC_DEV; } }
		private static string rsSEQ { get { return Resources.FoRouteTable_SEQ; } }
		private static string rsGPS { get { return Resources.FoPlanningTable_GPS; } }
		private static string rsPOINT { get { return Resources.FoRouteTable_POINT; } }
		private static string rsPOINTSEQ { get { return Resources.FoRouteTable_POINTSEQ; } }
		private static string rsPOINTGPS { get { return Resources.FoPlanningTable_POINTGPS; } }
		private static string rsSTATUS { get { return Resources.FoRouteTable_STATUS; } }
		private static string rsRE_MAN { get { return Resources.FoRouteTable_RE_MAN; } }
		private static string rsRE_COUNTER { get { return Resources.FoRouteTable_RE_COUNTER; } }
		private static string rsRE_MTRID { get { return Resources.FoRouteTable_RE_MTRID; } }
		private static string rsRE_FABNO { get { return Resources.FoRouteTable_RE_FABNO; } }
		private static string rsMANUAL { get { return Resources.FoRouteTable_MANUAL; } }
		private static string rsRE_MTRCNF { get { return Resources.FoRouteTable_RE_MTRCNF; } }
		private static string rsRE_DT { get { return Resources.FoRouteTable_RE_DT; } }
		private static string rsRE_VALUE { get { return Resources.FoRouteTable_RE_VALUE; } }
		private static string rsRE_UNIT { get { return Resources.FoRouteTable_RE_UNIT; } }
		private static string rsRDRID { get { return Resources.FoRouteTable_RDRID; } }
		private static string rsMTRTYPE { get { return Resources.FoRouteTable_MTRTYPE; } }

		private static string rsADDRESS { get { return Resources.FoPlanningTable_ADDRESS; } }
		private static string rsScoutInput { get { return Resources.FoPlanningTable_ScoutINPUT; } }
		private static string rsScoutWAKEUPlong { get { return Resources.FoRouteTable_ScoutWAKEUPlong; } }
		private static string rsScoutBackwardVolume { get { return Resources.FoPlanningTable_ScoutBackwardVolume; } }

		private static string rsDetailsName { get { return Resources.FoRouteTable_DetailsName; } }
		private static string rsDetailsValue { get { return Resources.FoRouteTable_DetailsValue; } }
		private static string rsCOMMENT { get { return Resources.FoRouteTable_COMMENT; } }
		private static string rsMBusADDRESS { get { return Resources.FoPlanningTable_ADDRESS; } }
		private static string rsMBusBAUD { get { return Resources.FoPlanningTable_MBusBAUD; } }
		private static string rsScoutREPEATER1 { get { return Resources.FoPlanningTable_ScoutREPEATER1; } }
		private static string rsScoutREPEATER2 { get { return Resources.FoPlanningTable_ScoutREPEATER2; } }
		private static string rsScoutREPEATER3 { get { return Resources.FoPlanningTable_ScoutREPEATER3; } }
		private static string rsScoutMBADDRESS { get { return Resources.FoPlanningTable_ScoutMBADDRESS; } }
		private static string rsScoutMBTYPE_STR { get { return Resources.FoPlanningTable_ScoutMeterTYPE; } }
		private static string rsRamarADDRESS { get { return Resources.FoPlanningTable_RamarADDRESS; } }
		private static string rsExReading { get { return Resources.FoRouteTable_ExReading; } }
		private static string rsReading { get { return Resources.FoRouteTable_Reading; } }
		private static string rsExConfig { get { return Resources.FoRouteTable_DetExConfig; } }
		private static string rsConfig { get { return Resources.FoRouteTable_DetConfig; } }

		private static string rsEventsID_EVK { get { return Resources.FoPlanningTable_EventsID_EVK; } }
		private static string rsEventsID_EVN { get { return Resources.FoPlanningTable_EventsID_EVN; } }
		private static string rsEventsDT1 { get { return Resources.FoPlanningTable_EventsDT1; } }
		private static string rsEventsDT2 { get { return Resources.FoPlanningTable_EventsDT2; } }
		private static string rsEventsDESCR { get { return Resources.FoPlanningTable_EventsDESCR; } }


		private static string rsYes { get { return Resources.FoRouteTable_Yes; } }
		private static string rsNo { get { return Resources.FoRouteTable_No; } }
		private static string rsEditingMeter { get { return Resources.FoRouteTable_EditingMeter; } }

		private static string rsCommunicationError { get { return Resources.FoRouteTable_CommunicationError; } }
		private static string rsProtocolError { get { return Resources.FoRouteTable_ProtocolError; } }

		private static string rsMetersRead { get { return Resources.FoRouteTable_MetersRead; } }
		private static string rsCommunicationErrors { get { return Resources.FoRouteTable_CommunicationErrors; } }
		private static string rsProtocolErrors { get { return Resources.FoRouteTable_ProtocolErrors; } }
		private static string rsErrors { get { return Resources.FoRouteTable_Errors; } }

		private static string rsDelConfirm { get { return Resources.FoRouteTable_DelConfirm; } }
		private static string rsDelAllConfirm { get { return Resources.FoRouteTable_DelAllConfirm; } }
		private static string rsReadPointRead { get { return Resources.FoRouteTable_ReadPointRead; } }
		private static string rsContinueWithNext { get { return Resources.FoRouteTable_ContinueWithNext; } }
		private static string rsIfYouNeedTheLog { get { return Resources.FoRouteTable_IfYouNeedTheLog; } }
		private static string rsLogIsOff { get { return Resources.FoPlanningTable_LogIsOff; } }

		private static string rsLicenseRequired { get { return Resources.FoMain_LicenseRequired; } }
		private static string rsSiteNotFound { get { return Resources.FoRouteTable_SiteNotFound; } }
		
		private static string rsMeterAddress { get { return Resources.DiLocateOptions_MeterAddress; } }
		#endregion		
		#region Windows Forms Designer code
		
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Designer layout: properties come from the form's resources. The quick-find timer
		/// interval is 600 ms, and KeyPreview lets the form's key handlers see keys before the
		/// focused control.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new SelmeVia.ComponentResourceManagerEx(typeof(FoRouteTable));
			this.buReadAll = new System.Windows.Forms.Button();
			this.buStart = new System.Windows.Forms.Button();
			this.tcMain = new System.Windows.Forms.TabControl();
			this.tpMeters = new System.Windows.Forms.TabPage();
			this.paFilter = new System.Windows.Forms.Panel();
			this.laCount = new System.Windows.Forms.Label();
			this.cbFilter = new System.Windows.Forms.ComboBox();
			this.laFilter = new System.Windows.Forms.Label();
			this.tpDetails = new System.Windows.Forms.TabPage();
			this.tpReadout = new System.Windows.Forms.TabPage();
			this.tpEvents = new System.Windows.Forms.TabPage();
			this.tpLog = new System.Windows.Forms.TabPage();
			this.mmMain = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.miRead = new System.Windows.Forms.MenuItem();
			this.miReadAll = new System.Windows.Forms.MenuItem();
			this.miReadDataLogger = new System.Windows.Forms.MenuItem();
			this.miReadMonthlyValues = new System.Windows.Forms.MenuItem();
			this.miEdit = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.miCreateNetworkFile = new System.Windows.Forms.MenuItem();
			this.miCreateBackupRoute = new System.Windows.Forms.MenuItem();
			this.miCreateBackupDatabase = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.miClose = new System.Windows.Forms.MenuItem();
			this.miView = new System.Windows.Forms.MenuItem();
			this.miColumns = new System.Windows.Forms.MenuItem();
			this.miTabs = new System.Windows.Forms.MenuItem();
			this.miTabDetails = new System.Windows.Forms.MenuItem();
			this.miTabReadout = new System.Windows.Forms.MenuItem();
			this.miTabEvents = new System.Windows.Forms.MenuItem();
			this.miTabLog = new System.Windows.Forms.MenuItem();
			this.miFilter = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.miCommunicationLog = new System.Windows.Forms.MenuItem();
			this.miTools = new System.Windows.Forms.MenuItem();
			this.miConnection = new System.Windows.Forms.MenuItem();
			this.miReading = new System.Windows.Forms.MenuItem();
			this.miReadSitesBy = new System.Windows.Forms.MenuItem();
			this.tmQuickFind = new System.Windows.Forms.Timer();
			this.miLocateOptions = new System.Windows.Forms.MenuItem();
			this.tcMain.SuspendLayout();
			this.tpMeters.SuspendLayout();
			this.paFilter.SuspendLayout();
			this.SuspendLayout();
			// 
			// buReadAll
			// 
			resources.ApplyResources(this.buReadAll, "buReadAll");
			this.buReadAll.Name = "buReadAll";
			this.buReadAll.Click += new System.EventHandler(this.miReadAll_Click);
			// 
			// buStart
			// 
			resources.ApplyResources(this.buStart, "buStart");
			this.buStart.Name = "buStart";
			this.buStart.Click += new System.EventHandler(this.miRead_Click);
			// 
			// tcMain
			// 
			this.tcMain.Controls.Add(this.tpMeters);
			this.tcMain.Controls.Add(this.tpDetails);
			this.tcMain.Controls.Add(this.tpReadout);
			this.tcMain.Controls.Add(this.tpEvents);
			this.tcMain.Controls.Add(this.tpLog);
			resources.ApplyResources(this.tcMain, "tcMain");
			this.tcMain.Name = "tcMain";
			this.tcMain.SelectedIndex = 0;
			this.tcMain.ParentChanged += new System.EventHandler(this.tcMain_ParentChanged);
			this.tcMain.SelectedIndexChanged += new System.EventHandler(this.tcMain_SelectedIndexChanged);
			// 
			// tpMeters
			// 
			this.tpMeters.Controls.Add(this.paFilter);
			resources.ApplyResources(this.tpMeters, "tpMeters");
			this.tpMeters.Name = "tpMeters";
			// 
			// paFilter
			// 
			this.paFilter.Controls.Add(this.laCount);
			this.paFilter.Controls.Add(this.cbFilter);
			this.paFilter.Controls.Add(this.laFilter);
			resources.ApplyResources(this.paFilter, "paFilter");
			this.paFilter.Name = "paFilter";
			// 
			// laCount
			// 
			resources.ApplyResources(this.laCount, "laCount");
			this.laCount.Name = "laCount";
			// 
			// cbFilter
			// 
			resources.ApplyResources(this.cbFilter, "cbFilter");
			this.cbFilter.Name = "cbFilter";
			this.cbFilter.SelectedIndexChanged += new System.EventHandler(this.cbFilter_SelectedIndexChanged);
			// 
			// laFilter
			// 
			resources.ApplyResources(this.laFilter, "laFilter");
			this.laFilter.Name = "laFilter";
			// 
			// tpDetails
			// 
			resources.ApplyResources(this.tpDetails, "tpDetails");
			this.tpDetails.Name = "tpDetails";
			// 
			// tpReadout
			// 
			resources.ApplyResources(this.tpReadout, "tpReadout");
			this.tpReadout.Name = "tpReadout";
			// 
			// tpEvents
			// 
			resources.ApplyResources(this.tpEvents, "tpEvents");
			this.tpEvents.Name = "tpEvents";
			// 
			// tpLog
			// 
			resources.ApplyResources(this.tpLog, "tpLog");
			this.tpLog.Name = "tpLog";
			// 
			// mmMain
			// 
			this.mmMain.MenuItems.Add(this.menuItem1);
			this.mmMain.MenuItems.Add(this.miView);
			this.mmMain.MenuItems.Add(this.miTools);
			// 
			// menuItem1
			// 
			this.menuItem1.MenuItems.Add(this.miRead);
			this.menuItem1.MenuItems.Add(this.miReadAll);
			this.menuItem1.MenuItems.Add(this.miReadDataLogger);
			this.menuItem1.MenuItems.Add(this.miReadMonthlyValues);
			this.menuItem1.MenuItems.Add(this.miEdit);
			this.menuItem1.MenuItems.Add(this.menuItem3);
			this.menuItem1.MenuItems.Add(this.miCreateNetworkFile);
			this.menuItem1.MenuItems.Add(this.miCreateBackupRoute);
			this.menuItem1.MenuItems.Add(this.miCreateBackupDatabase);
			this.menuItem1.MenuItems.Add(this.menuItem2);
			this.menuItem1.MenuItems.Add(this.miClose);
			resources.ApplyResources(this.menuItem1, "menuItem1");
			// 
			// miRead
			// 
			resources.ApplyResources(this.miRead, "miRead");
			this.miRead.Click += new System.EventHandler(this.miRead_Click);
			// 
			// miReadAll
			// 
			resources.ApplyResources(this.miReadAll, "miReadAll");
			this.miReadAll.Click += new System.EventHandler(this.miReadAll_Click);
			// 
			// miReadDataLogger
			// 
			resources.ApplyResources(this.miReadDataLogger, "miReadDataLogger");
			this.miReadDataLogger.Click += new System.EventHandler(this.miReadDataLogger_Click);
			// 
			// miReadMonthlyValues
			// 
			resources.ApplyResources(this.miReadMonthlyValues, "miReadMonthlyValues");
			this.miReadMonthlyValues.Click += new System.EventHandler(this.miReadMonthlyValues_Click);
			// 
			// miEdit
			// 
			resources.ApplyResources(this.miEdit, "miEdit");
			this.miEdit.Click += new System.EventHandler(this.miEdit_Click);
			// 
			// menuItem3
			// 
			resources.ApplyResources(this.menuItem3, "menuItem3");
			// 
			// miCreateNetworkFile
			// 
			resources.ApplyResources(this.miCreateNetworkFile, "miCreateNetworkFile");
			this.miCreateNetworkFile.Click += new System.EventHandler(this.miCreateNetworkFile_Click);
			// 
			// miCreateBackupRoute
			// 
			resources.ApplyResources(this.miCreateBackupRoute, "miCreateBackupRoute");
			this.miCreateBackupRoute.Click += new System.EventHandler(this.miCreateBackupRoute_Click);
			// 
			// miCreateBackupDatabase
			// 
			resources.ApplyResources(this.miCreateBackupDatabase, "miCreateBackupDatabase");
			this.miCreateBackupDatabase.Click += new System.EventHandler(this.miCreateBackup_Click);
			// 
			// menuItem2
			// 
			resources.ApplyResources(this.menuItem2, "menuItem2");
			// 
			// miClose
			// 
			resources.ApplyResources(this.miClose, "miClose");
			this.miClose.Click += new System.EventHandler(this.miClose_Click);
			// 
			// miView
			// 
			this.miView.MenuItems.Add(this.miColumns);
			this.miView.MenuItems.Add(this.miTabs);
			this.miView.MenuItems.Add(this.miFilter);
			this.miView.MenuItems.Add(this.menuItem6);
			this.miView.MenuItems.Add(this.miCommunicationLog);
			resources.ApplyResources(this.miView, "miView");
			// 
			// miColumns
			// 
			resources.ApplyResources(this.miColumns, "miColumns");
			this.miColumns.Click += new System.EventHandler(this.miColumns_Click);
			// 
			// miTabs
			// 
			this.miTabs.MenuItems.Add(this.miTabDetails);
			this.miTabs.MenuItems.Add(this.miTabReadout);
			this.miTabs.MenuItems.Add(this.miTabEvents);
			this.miTabs.MenuItems.Add(this.miTabLog);
			resources.ApplyResources(this.miTabs, "miTabs");
			// 
			// miTabDetails
			// 
			resources.ApplyResources(this.miTabDetails, "miTabDetails");
			this.miTabDetails.Click += new System.EventHandler(this.miTabDetails_Click);
			// 
			// miTabReadout
			// 
			resources.ApplyResources(this.miTabReadout, "miTabReadout");
			this.miTabReadout.Click += new System.EventHandler(this.miTabReadout_Click);
			// 
			// miTabEvents
			// 
			resources.ApplyResources(this.miTabEvents, "miTabEvents");
			this.miTabEvents.Click += new System.EventHandler(this.miTabEvents_Click);
			// 
			// miTabLog
			// 
			resources.ApplyResources(this.miTabLog, "miTabLog");
			this.miTabLog.Click += new System.EventHandler(this.miTabLog_Click);
			// 
			// miFilter
			// 
			resources.ApplyResources(this.miFilter, "miFilter");
			// 
			// menuItem6
			// 
			resources.ApplyResources(this.menuItem6, "menuItem6");
			// 
			// miCommunicationLog
			// 
			resources.ApplyResources(this.miCommunicationLog, "miCommunicationLog");
			this.miCommunicationLog.Click += new System.EventHandler(this.miCommunicationLog_Click);
			// 
			// miTools
			// 
			this.miTools.MenuItems.Add(this.miConnection);
			this.miTools.MenuItems.Add(this.miReading);
			this.miTools.MenuItems.Add(this.miReadSitesBy);
			this.miTools.MenuItems.Add(this.miLocateOptions);
			resources.ApplyResources(this.miTools, "miTools");
			// 
			// miConnection
			// 
			resources.ApplyResources(this.miConnection, "miConnection");
			// 
			// miReading
			// 
			resources.ApplyResources(this.miReading, "miReading");
			// 
			// miReadSitesBy
			// 
			resources.ApplyResources(this.miReadSitesBy, "miReadSitesBy");
			this.miReadSitesBy.Click += new System.EventHandler(this.miWalkByOptions_Click);
			// 
			// tmQuickFind
			// 
			this.tmQuickFind.Interval = 600;
			this.tmQuickFind.Tick += new System.EventHandler(this.tmQuickFind_Tick);
			// 
			// miLocateOptions
			// 
			resources.ApplyResources(this.miLocateOptions, "miLocateOptions");
			this.miLocateOptions.Click += new System.EventHandler(this.miLocateOptions_Click);
			// 
			// FoRouteTable
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.tcMain);
			this.Controls.Add(this.buReadAll);
			this.Controls.Add(this.buStart);
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.Menu = this.mmMain;
			this.MinimizeBox = false;
			this.Name = "FoRouteTable";
			this.Load += new System.EventHandler(this.FoRouteTable_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FoRouteTable_Closing);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FoRouteTable_KeyPress);
			this.Resize += new System.EventHandler(this.FoRouteTable_Resize);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FoRouteTable_KeyDown);
			this.tcMain.ResumeLayout(false);
			this.tpMeters.ResumeLayout(false);
			this.paFilter.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
