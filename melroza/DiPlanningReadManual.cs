/*
 * Edits one meter reading and its route placement in a modal dialog. Execute builds the form, sets
 * it up for the given DialogType, copies a Params record into the controls, and on OK copies the
 * controls back into the same record. The readout tab holds meter ID, fabrication number, type,
 * value, unit and comment; the route tab holds route name and sequence, read point and sequence,
 * site ID and a route-ready flag. Changing the meter type reloads the unit list and can hide the
 * route tab, and editing route or point text refreshes the suggested sequences through
 * DataManager. A close with OK is refused until validate passes.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using SelmeVia;

namespace melroza {
	public class DiPlanningReadManual : System.Windows.Forms.Form {
		/// <summary>
		/// Chooses which fields adjustDialog leaves editable and whether Save All is offered.
		/// </summary>
		public enum DialogType {
			Manual			=0,		// リーダー手入力モード
			AddAutomatic	=1,		// リーダー自動計上
			AddScoutP		=2,		// スカウターP新規読み込み
			EditAutomatic	=3,		// リーダー自動計上値編集
			EditScoutP		=4		// スカウターP更新読み込み
	}
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabControl tcMain;
		private System.Windows.Forms.TabPage tabReadout;
		private System.Windows.Forms.Label laFabricationNO;
		private System.Windows.Forms.Label laMeterID;
		private System.Windows.Forms.Label laTimeStamp;
		private System.Windows.Forms.TabPage tabRoute;
		private System.Windows.Forms.TextBox tbValue;
		private System.Windows.Forms.Label laUnit;
		private System.Windows.Forms.TextBox tbFabricationNO;
		private System.Windows.Forms.TextBox tbMeterID;
		private System.Windows.Forms.ComboBox cbUnit;
		private System.Windows.Forms.TextBox tbComment;
		private System.Windows.Forms.Label laComment;
		private System.Windows.Forms.Button buSave;
		private System.Windows.Forms.Button buCancel;
		private System.Windows.Forms.Button buSaveAll;
		private System.Windows.Forms.Label laReadPoint;
		private System.Windows.Forms.Label laRouteName;
		private System.Windows.Forms.TextBox tbSiteID;
		private System.Windows.Forms.Label laSiteID;
		private System.Windows.Forms.ComboBox cbType;
		private System.Windows.Forms.ComboBox cbRouteName;
		private System.Windows.Forms.ComboBox cbReadPoint;
		/// <summary>
		/// Meter type codes in the same order as cbType's items, so a combo index maps straight to
		/// a code and back.
		/// </summary>
		private System.Collections.ArrayList meterTypes;
		private System.Windows.Forms.NumericUpDown nudSeq;
		private System.Windows.Forms.CheckBox chbRouteReady;
		private System.Windows.Forms.Label laRouteSeq;
		private System.Windows.Forms.Label laMeterType;
		private System.Windows.Forms.NumericUpDown nudPointSeq;
		private System.Windows.Forms.Label laPointSeq;
		/// <summary>
		/// Set by the button that closed the dialog and copied to Params.SaveAll.
		/// </summary>
		private bool saveAll;
		private DialogType dialogType;
		private string currentUnit;
		/// <summary>
		/// True for every channel except Scout; when false, the read point is required and its
		/// sequence is filled in.
		/// </summary>
		private bool pointOptional;
		private short meterType;
		/// <summary>
		/// When nonzero, replaces the selected type both for the unit lookup and for deciding
		/// whether the route tab is shown.
		/// </summary>
		private short conMeterType;
		/// <summary>
		/// Medium used when the type lookup returns medium 0.
		/// </summary>
		private short defMedium;

		/// <summary>
		/// Set by each route name change and cleared once cbReadPoint reloads its list on focus, so
		/// the point list is fetched at most once per route change.
		/// </summary>
		private bool routeChanged;

		private SelmeVia.ConfigurationFileXml rdtConfig = DataManager.Instance.RdtConfig;

		/// <summary>
		/// Form の Dispose をオーバーライドしてコンポーネントのクリーンアップを行います。
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing && components != null ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows フォーム デザイナ で生成されたコード 
		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManagerEx(typeof(DiPlanningReadManual));
			this.tcMain = new System.Windows.Forms.TabControl();
			this.tabReadout = new System.Windows.Forms.TabPage();
			this.cbType = new System.Windows.Forms.ComboBox();
			this.laMeterType = new System.Windows.Forms.Label();
			this.tbComment = new System.Windows.Forms.TextBox();
			this.laComment = new System.Windows.Forms.Label();
			this.cbUnit = new System.Windows.Forms.ComboBox();
			this.tbValue = new System.Windows.Forms.TextBox();
			this.laUnit = new System.Windows.Forms.Label();
			this.tbFabricationNO = new System.Windows.Forms.TextBox();
			this.tbMeterID = new System.Windows.Forms.TextBox();
			this.laFabricationNO = new System.Windows.Forms.Label();
			this.laMeterID = new System.Windows.Forms.Label();
			this.laTimeStamp = new System.Windows.Forms.Label();
			this.tabRoute = new System.Windows.Forms.TabPage();
			this.laPointSeq = new System.Windows.Forms.Label();
			this.nudPointSeq = new System.Windows.Forms.NumericUpDown();
			this.laRouteSeq = new System.Windows.Forms.Label();
			this.chbRouteReady = new System.Windows.Forms.CheckBox();
			this.nudSeq = new System.Windows.Forms.NumericUpDown();
			this.cbReadPoint = new System.Windows.Forms.ComboBox();
			this.cbRouteName = new System.Windows.Forms.ComboBox();
			this.tbSiteID = new System.Windows.Forms.TextBox();
			this.laSiteID = new System.Windows.Forms.Label();
			this.laReadPoint = new System.Windows.Forms.Label();
			this.laRouteName = new System.Windows.Forms.Label();
			this.buSave = new System.Windows.Forms.Button();
			this.buCancel = new System.Windows.Forms.Button();
			this.buSaveAll = new System.Windows.Forms.Button();
			this.tcMain.SuspendLayout();
			this.tabReadout.SuspendLayout();
			this.tabRoute.SuspendLayout();
			this.SuspendLayout();
			// 
			// tcMain
			// 
			resources.ApplyResources(this.tcMain, "tcMain");
			this.tcMain.Controls.Add(this.tabReadout);
			this.tcMain.Controls.Add(this.tabRoute);
			this.tcMain.Name = "tcMain";
			this.tcMain.SelectedIndex = 0;
			// 
			// tabReadout
			// 
			this.tabReadout.Controls.Add(this.cbType);
			this.tabReadout.Controls.Add(this.laMeterType);
			this.tabReadout.Controls.Add(this.tbComment);
			this.tabReadout.Controls.Add(this.laComment);
			this.tabReadout.Controls.Add(this.cbUnit);
			this.tabReadout.Controls.Add(this.tbValue);
			this.tabReadout.Controls.Add(this.laUnit);
			this.tabReadout.Controls.Add(this.tbFabricationNO);
			this.tabReadout.Controls.Add(this.tbMeterID);
			this.tabReadout.Controls.Add(this.laFabricationNO);
			this.tabReadout.Controls.Add(this.laMeterID);
			this.tabReadout.Controls.Add(this.laTimeStamp);
			resources.ApplyResources(this.tabReadout, "tabReadout");
			this.tabReadout.Name = "tabReadout";
			this.tabReadout.Resize += new System.EventHandler(this.tabReadout_Resize);
			// 
			// cbType
			// 
			resources.ApplyResources(this.cbType, "cbType");
			this.cbType.Name = "cbType";
			this.cbType.SelectedIndexChanged += new System.EventHandler(this.cbType_SelectedIndexChanged);
			// 
			// laMeterType
			// 
			resources.ApplyResources(this.laMeterType, "laMeterType");
			this.laMeterType.Name = "laMeterType";
			// 
			// tbComment
			// 
			resources.ApplyResources(this.tbComment, "tbComment");
			this.tbComment.Name = "tbComment";
			// 
			// laComment
			// 
			resources.ApplyResources(this.laComment, "laComment");
			this.laComment.Name = "laComment";
			// 
			// cbUnit
			// 
			resources.ApplyResources(this.cbUnit, "cbUnit");
			this.cbUnit.Name = "cbUnit";
			// 
			// tbValue
			// 
			resources.ApplyResources(this.tbValue, "tbValue");
			this.tbValue.Name = "tbValue";
			// 
			// laUnit
			// 
			resources.ApplyResources(this.laUnit, "laUnit");
			this.laUnit.Name = "laUnit";
			// 
			// tbFabricationNO
			// 
			resources.ApplyResources(this.tbFabricationNO, "tbFabricationNO");
			this.tbFabricationNO.Name = "tbFabricationNO";
			// 
			// tbMeterID
			// 
			resources.ApplyResources(this.tbMeterID, "tbMeterID");
			this.tbMeterID.Name = "tbMeterID";
			// 
			// laFabricationNO
			// 
			resources.ApplyResources(this.laFabricationNO, "laFabricationNO");
			this.laFabricationNO.Name = "laFabricationNO";
			// 
			// laMeterID
			// 
			resources.ApplyResources(this.laMeterID, "laMeterID");
			this.laMeterID.Name = "laMeterID";
			// 
			// laTimeStamp
			// 
			resources.ApplyResources(this.laTimeStamp, "laTimeStamp");
			this.laTimeStamp.Name = "laTimeStamp";
			// 
			// tabRoute
			// 
			this.tabRoute.Controls.Add(this.laPointSeq);
			this.tabRoute.Controls.Add(this.nudPointSeq);
			this.tabRoute.Controls.Add(this.laRouteSeq);
			this.tabRoute.Controls.Add(this.chbRouteReady);
			this.tabRoute.Controls.Add(this.nudSeq);
			this.tabRoute.Controls.Add(this.cbReadPoint);
			this.tabRoute.Controls.Add(this.cbRouteName);
			this.tabRoute.Controls.Add(this.tbSiteID);
			this.tabRoute.Controls.Add(this.laSiteID);
			this.tabRoute.Controls.Add(this.laReadPoint);
			this.tabRoute.Controls.Add(this.laRouteName);
			resources.ApplyResources(this.tabRoute, "tabRoute");
			this.tabRoute.Name = "tabRoute";
			this.tabRoute.Resize += new System.EventHandler(this.tabRoute_Resize);
			// 
			// laPointSeq
			// 
			resources.ApplyResources(this.laPointSeq, "laPointSeq");
			this.laPointSeq.Name = "laPointSeq";
			// 
			// nudPointSeq
			// 
			resources.ApplyResources(this.nudPointSeq, "nudPointSeq");
			this.nudPointSeq.Maximum = new decimal(new int[] {
																 32767,
																 0,
																 0,
																 0});
			this.nudPointSeq.Minimum = new decimal(new int[] {
																 1,
																 0,
																 0,
																 0});
			this.nudPointSeq.Name = "nudPointSeq";
			this.nudPointSeq.Value = new decimal(new int[] {
															   1,
															   0,
															   0,
															   0});
			// 
			// laRouteSeq
			// 
			resources.ApplyResources(this.laRouteSeq, "laRouteSeq");
			this.laRouteSeq.Name = "laRouteSeq";
			// 
			// chbRouteReady
			// 
			resources.ApplyResources(this.chbRouteReady, "chbRouteReady");
			this.chbRouteReady.Name = "chbRouteReady";
			// 
			// nudSeq
			// 
			resources.ApplyResources(this.nudSeq, "nudSeq");
			this.nudSeq.Maximum = new decimal(new int[] {
															32767,
															0,
															0,
															0});
			this.nudSeq.Minimum = new decimal(new int[] {
															1,
															0,
															0,
															0});
			this.nudSeq.Name = "nudSeq";
			this.nudSeq.Value = new decimal(new int[] {
														  1,
														  0,
														  0,
														  0});
			this.nudSeq.ValueChanged += new System.EventHandler(this.RouteInfoChanged);
			// 
			// cbReadPoint
			// 
			this.cbReadPoint.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
			resources.ApplyResources(this.cbReadPoint, "cbReadPoint");
			this.cbReadPoint.Name = "cbReadPoint";
			this.cbReadPoint.SelectedIndexChanged += new System.EventHandler(this.cbReadPoint_TextChanged);
			this.cbReadPoint.GotFocus += new System.EventHandler(this.cbReadPoint_GotFocus);
			this.cbReadPoint.TextChanged += new System.EventHandler(this.cbReadPoint_TextChanged);
			// 
			// cbRouteName
			// 
			this.cbRouteName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
			resources.ApplyResources(this.cbRouteName, "cbRouteName");
			this.cbRouteName.Name = "cbRouteName";
			this.cbRouteName.SelectedIndexChanged += new System.EventHandler(this.cbRouteName_TextChanged);
			this.cbRouteName.TextChanged += new System.EventHandler(this.cbRouteName_TextChanged);
			// 
			// tbSiteID
			// 
			this.tbSiteID.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			resources.ApplyResources(this.tbSiteID, "tbSiteID");
			this.tbSiteID.Name = "tbSiteID";
			this.tbSiteID.TextChanged += new System.EventHandler(this.RouteInfoChanged);
			// 
			// laSiteID
			// 
			resources.ApplyResources(this.laSiteID, "laSiteID");
			this.laSiteID.Name = "laSiteID";
			// 
			// laReadPoint
			// 
			resources.ApplyResources(this.laReadPoint, "laReadPoint");
			this.laReadPoint.Name = "laReadPoint";
			// 
			// laRouteName
			// 
			resources.ApplyResources(this.laRouteName, "laRouteName");
			this.laRouteName.Name = "laRouteName";
			// 
			// buSave
			// 
			resources.ApplyResources(this.buSave, "buSave");
			this.buSave.Name = "buSave";
			this.buSave.Click += new System.EventHandler(this.buSave_Click);
			// 
			// buCancel
			// 
			resources.ApplyResources(this.buCancel, "buCancel");
			this.buCancel.Name = "buCancel";
			this.buCancel.Click += new System.EventHandler(this.buCancel_Click);
			// 
			// buSaveAll
			// 
			resources.ApplyResources(this.buSaveAll, "buSaveAll");
			this.buSaveAll.Name = "buSaveAll";
			this.buSaveAll.Click += new System.EventHandler(this.buSaveAll_Click);
			// 
			// DiPlanningReadManual
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.buSaveAll);
			this.Controls.Add(this.buCancel);
			this.Controls.Add(this.buSave);
			this.Controls.Add(this.tcMain);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DiPlanningReadManual";
			this.Load += new System.EventHandler(this.FoPlanningReadManual_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.DiPlanningReadManual_Closing);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DiPlanningReadManual_KeyPress);
			this.tcMain.ResumeLayout(false);
			this.tabReadout.ResumeLayout(false);
			this.tabRoute.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		static private string rsNoValue { get { return Resources.DiPlanningReadManual_NoValue; } }
		static private string rsInvalidValue { get { return Resources.DiPlanningReadManual_InvalidValue; } }
		static private string rsValue { get { return Resources.DiPlanningReadManual_Value; } }

		public DiPlanningReadManual(short channel) {
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();

			// On PocketPC the dialog gets an empty menu, the tab control spans the client width,
			// and the sequence spinners are lined up with their combo boxes further down.
			if(MobileDevicePlatform.Type == MobileDevicePlatformType.PocketPC) {
				this.Menu = new MainMenu();
				tcMain.Left = 0;
				tcMain.Width = this.ClientSize.Width;
				tbSiteID.BorderStyle = BorderStyle.FixedSingle;
			}
			saveAll = false;
			pointOptional = (channel != Channel.Scout);

			meterTypes = new ArrayList();
			MeterType.GetList(channel, meterTypes);
			// Adds one display name per code, keeping cbType indexes aligned with meterTypes.
			for(int i = 0; i < meterTypes.Count; i ++) {
				cbType.Items.Add(MeterType.GetName((short)meterTypes[i]));
			}
			cbType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;

			tcMain.SelectedIndex = 0;
			if(MobileDevicePlatform.Type == MobileDevicePlatformType.PocketPC) {
				nudSeq.Top = cbRouteName.Top;
				nudSeq.Height = cbRouteName.Height;
				nudPointSeq.Top = cbReadPoint.Top;
				nudPointSeq.Height = cbReadPoint.Height;
			}
		}
		/// <summary>
		/// Carries values in and out of Execute; fillValues reads it, and getValues rewrites it
		/// only when the user confirms.
		/// </summary>
		public struct Params {
			public string MeterID;
			public string FabNo;
			public short MeterType;
			public bool ValueNull;
			public double Value;
			public string Unit;
			public string Comment;
			public string RouteName;
			public short Seq;
			public string GPS;
			public string Point;
			public short PointSeq;
			public string PointGPS;
			public string SiteID;
			public bool RouteReady;
			public bool SaveAll;
			public short ConMeterType;
			public short DefMedium;
			public bool EditRoute;
			/// <summary>
			/// Resets only the listed fields; IDs, texts, Value, PointSeq and the remaining flags
			/// keep what they held.
			/// </summary>
			public void Default() {
				ValueNull = true;
				Unit = "";
				SaveAll = false;
				MeterType = 256;
				Seq = 0;
				RouteReady = false;
				ConMeterType = 0;
			}
		}
		/// <summary>
		/// Returns true and overwrites p only on OK; on cancel p stays as passed, and the dialog is
		/// disposed in both cases. defMedium and currentUnit are set before fillValues because
		/// selecting the meter type there fires cbType_SelectedIndexChanged, which reads both.
		/// </summary>
		static public bool Execute(string caption, DialogType type, short channel, ref Params p) {
			DiPlanningReadManual dlg = new DiPlanningReadManual(channel);
			dlg.adjustDialog(caption, type);
			dlg.defMedium = p.DefMedium;
			dlg.currentUnit = p.Unit;
			dlg.fillValues(p, channel);
			bool result = false;
			if(UIUtils.ShowDialog(dlg) == DialogResult.OK) {
				dlg.getValues(ref p);
				result = true;
			}
			dlg.Dispose();
			return result;
		}
		private void adjustDialog(string caption, DialogType type) {
			this.Text = caption;
			this.dialogType = type;
			// Manual, AddScoutP and EditScoutP keep meter ID and fabrication number editable; the
			// two automatic modes lock them.
			switch(type) {
			case DialogType.Manual:
				break;
			case DialogType.AddScoutP:
				break;
			case DialogType.EditScoutP:
				break;
			default:
				tbMeterID.Enabled = false;
				tbFabricationNO.Enabled = false;
				break;
			}
			// Every mode other than Manual locks type, value and unit.
			if(type != DialogType.Manual) {
				cbType.Enabled = false;
				tbValue.Enabled = false;
				cbUnit.Enabled = false;
			}
			// Save All is shown only for AddAutomatic and AddScoutP; otherwise the tab control is
			// stretched down to the Save button's bottom and Save and Cancel move up into Save
			// All's row.
			if(type != DialogType.AddAutomatic && type != DialogType.AddScoutP) {
				buSaveAll.Visible = false;
				tcMain.Height = buSave.Bottom - tcMain.Top;
				buSave.Top = buSaveAll.Top;
				buCancel.Top = buSaveAll.Top;
			}
		}
		/// <summary>
		/// p arrives by value, so sequences computed here reach the caller only through the
		/// spinners that getValues reads later.
		/// </summary>
		private void fillValues(Params p, short channel) {
			// Stored before the type is selected, so the change handler fired by the next lines
			// already sees it.
			this.conMeterType = p.ConMeterType;
			tbMeterID.Text = p.MeterID;
			tbFabricationNO.Text = p.FabNo;
			// IndexOf gives -1 for a type not in the list, leaving no selection.
			cbType.SelectedIndex = meterTypes.IndexOf(p.MeterType);
			this.meterType = p.MeterType;
			// With no value, Manual mode keeps the given unit text, while other modes clear the
			// unit selection.
			if(p.ValueNull) {
				tbValue.Text = "";
				if(dialogType == DialogType.Manual) {
					cbUnit.Text = p.Unit;
				}
				else {
					cbUnit.SelectedIndex = -1;
				}
			}
			else {
				tbValue.Text = p.Value.ToString("0.000");
				cbUnit.Text = p.Unit;
			}
			tbComment.Text = p.Comment;
			ArrayList routeNames = new ArrayList();
			DataManager.Instance.GetRouteNames(routeNames, channel);
			// With no known routes, the drop-down holds just the incoming name.
			if(routeNames.Count == 0) {
				cbRouteName.Items.Add(p.RouteName);
			}
			else {
				foreach(string name in routeNames) {
					cbRouteName.Items.Add(name);
				}
			}
			cbRouteName.Text = p.RouteName;
			// A zero sequence means none is assigned; DataManager.GetNextSeq supplies one for the
			// route.
			if(p.Seq == 0) {
				p.Seq = DataManager.Instance.GetNextSeq(p.RouteName);
			}
			nudSeq.Value = (decimal)p.Seq;
			if(!pointOptional) {
				if(p.PointSeq == 0) {
					p.PointSeq = DataManager.Instance.GetPointSeq(p.RouteName, p.Point);
				}
				nudPointSeq.Value = (decimal)p.PointSeq;
			}
			cbReadPoint.Text = p.Point;
			tbSiteID.Text = p.SiteID;
			// Setting the route, point and site texts above fires handlers that check
			// chbRouteReady; these lines replace that state with p's flag, enabled only when
			// validatePlanning passes.
			chbRouteReady.Enabled = validatePlanning();
			chbRouteReady.Checked = chbRouteReady.Enabled && p.RouteReady;
			if(p.EditRoute) {
				tcMain.SelectedIndex = tcMain.TabPages.IndexOf(tabRoute);
			}
		}
		/// <summary>
		/// Reached only after validate passed in Closing, so double.Parse sees text that validate
		/// already accepted. An empty value field maps to ValueNull rather than zero.
		/// </summary>
		private void getValues(ref Params p) {
			p.MeterID = tbMeterID.Text;
			p.FabNo = tbFabricationNO.Text;
			// No selected type is returned as code 0.
			if(cbType.SelectedIndex == -1)
				p.MeterType = 0;
			else
				p.MeterType = (short)meterTypes[cbType.SelectedIndex];
			if(tbValue.Text == null || tbValue.Text == "") {
				p.ValueNull = true;
			}
			else {
				p.ValueNull = false;
				p.Value = double.Parse(tbValue.Text);
			}
			p.Unit = cbUnit.Text;
			p.Comment = tbComment.Text;
			p.RouteName = cbRouteName.Text;
			p.Seq = (short)nudSeq.Value;
			// Route name and point are cut to 64 characters and site ID to 41; for example, a
			// 70-character route name keeps its first 64.
			if(p.RouteName.Length > 64) {
				p.RouteName = p.RouteName.Substring(0, 64);
			}
			p.Point = cbReadPoint.Text;
			if(p.Point.Length > 64) {
				p.Point = p.Point.Substring(0, 64);
			}
			p.PointSeq = (short)nudPointSeq.Value;
			p.SiteID = tbSiteID.Text;
			if(p.SiteID.Length > 41) {
				p.SiteID = p.SiteID.Substring(0, 41);
			}
			p.RouteReady = chbRouteReady.Checked;
			p.SaveAll = saveAll;

			// 入力した経路名と経路順序が他のメータにも使われてたら直して
			DataManager.Instance.UpdateRoutePointList(
				cbRouteName.Text, (short)nudSeq.Value,
				cbReadPoint.Text, (short)nudPointSeq.Value);
		}
		/// <summary>
		/// Stops at the first failure, shows an error built from the field's label and focuses that
		/// field. Meter ID must not be blank, a type must be selected, a value if given must parse
		/// as a double, and the route name must not be blank. A blank value is allowed.
		/// </summary>
		private bool validate() {
			if(tbMeterID.Text.Trim() == "") {
				UIUtils.ErrorBox(this, rsNoValue + ' ' + laMeterID.Text);
				tbMeterID.Focus();
				return false;
			}
			if(cbType.SelectedIndex == -1) {
				UIUtils.ErrorBox(this, rsNoValue + ' ' + laMeterType.Text);
				cbType.Focus();
				return false;
			}
			if(tbValue.Text.Trim() != "") {
				try {
					double.Parse(tbValue.Text);
				}
				catch(FormatException) {
					UIUtils.ErrorBox(this, rsInvalidValue);
					tbValue.Focus();
					return false;
				}
				catch(OverflowException) {
					UIUtils.ErrorBox(this, rsInvalidValue);
					tbValue.Focus();
					return false;
				}
				// A unit is required alongside a value, except for types 919 and 920, the same
				// types that drop the route tab in cbType_SelectedIndexChanged.
				if(cbUnit.Text.Trim() == "" && (short)meterTypes[cbType.SelectedIndex] != 919 && (short)meterTypes[cbType.SelectedIndex] != 920) {
					UIUtils.ErrorBox(this, rsNoValue + ' ' + laUnit.Text);
					cbUnit.Focus();
					return false;
				}
			}
			if(cbRouteName.Text.Trim() == "") {
				UIUtils.ErrorBox(this, rsNoValue + ' ' + laRouteName.Text);
				cbRouteName.Focus();
				return false;
			}
			return true;
		}

		/// <summary>
		/// 全入れと経路登録完了チェックボックスのチェックを行う
		/// </summary>
		public bool validatePlanning() {
			if(cbRouteName.Text == null || cbRouteName.Text == "") return false;
			// The read point counts only when pointOptional is false.
			if(!pointOptional) {
				if(cbReadPoint.Text == null || cbReadPoint.Text == "") return false;
			}
			if(tbSiteID.Text == null || tbSiteID.Text == "") return false;
			return true;
		}

		/// <summary>
		/// Clearing the type empties the unit list. Otherwise the unit list is rebuilt from the
		/// medium of the type (or of conMeterType when set), and a default unit is filled in only
		/// if the dialog opened with an empty unit, so a unit passed in is not replaced.
		/// </summary>
		private void cbType_SelectedIndexChanged(object sender, System.EventArgs e) {
			if(cbType.SelectedIndex == -1) {
				cbUnit.Items.Clear();
				return;
			}
			short medium;
			string maker;
			short meterType = (short)meterTypes[cbType.SelectedIndex];
			if(conMeterType != 0) {
				meterType = conMeterType;
			}
			MeterType.GetManufacturerAndCounter(meterType, out maker, out medium);
			if(medium == 0)	// ソフトパルスなどは0が返されるので修正
				medium = defMedium;
			cbUnit.Items.Clear();
			foreach(string name in Unit.GetUnitList(medium)) {
				cbUnit.Items.Add(name);
			}
			if(currentUnit == "") {
				cbUnit.Text = DataManager.UnitSet.GetUnitByCounterID(medium);
			}

			// 漏えい音の場合は探査機の経路/入力地点がなくなる
			int iTabRoute = tcMain.TabPages.IndexOf(tabRoute);
			// Re-adding appends the route tab again when the type moves away from 919 or 920.
			if((meterType == 919) || (meterType == 920)) {
				if(iTabRoute != -1) {
					tcMain.TabPages.RemoveAt(iTabRoute);
				}
			}
			else {
				if(iTabRoute == -1) {
					tcMain.TabPages.Add(tabRoute);
				}
			}
		}

		/// <summary>
		/// Also runs for Save All, which does not validate on its own, so any OK close is blocked
		/// until validate passes; Cancel closes without checks.
		/// </summary>
		private void DiPlanningReadManual_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			if(DialogResult == DialogResult.OK) {
				e.Cancel = !validate();
			}
		}

		private void buSave_Click(object sender, System.EventArgs e) {
			saveAll = false;
			if(validate())
				DialogResult = DialogResult.OK;
		}

		private void buCancel_Click(object sender, System.EventArgs e) {
			DialogResult = DialogResult.Cancel;
		}

		private void buSaveAll_Click(object sender, System.EventArgs e) {
			saveAll = true;
			DialogResult = DialogResult.OK;
		}

		/// <summary>
		/// Focuses the first enabled entry field: meter ID, else comment.
		/// </summary>
		private void FoPlanningReadManual_Load(object sender, System.EventArgs e) {
			UIUtils.CenterParent(this, this.Owner);
			if(tbMeterID.Enabled) {
				tbMeterID.Focus();
			}
			else if(tbComment.Enabled) {
				tbComment.Focus();
			}
		}

		/// <summary>
		/// KeyPreview is on, so Escape and Enter reach here from any control and act as Cancel and
		/// Save.
		/// </summary>
		private void DiPlanningReadManual_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
			if(e.KeyChar == '\x1B') {
				e.Handled = true;
				this.buCancel_Click(sender, e);
			}
			else if(e.KeyChar == '\r') {
				e.Handled = true;
				this.buSave_Click(sender, e);
			}
		}

		/// <summary>
		/// Enables and also checks chbRouteReady whenever validatePlanning passes, so any route
		/// edit sets the box again even if the user had unchecked it.
		/// </summary>
		private void RouteInfoChanged(object sender, System.EventArgs e) {
			bool ok = validatePlanning();
			chbRouteReady.Enabled = ok;
			chbRouteReady.Checked = ok;
		}

		/// <summary>
		/// Also wired to SelectedIndexChanged. Once the form is visible, every change requests a
		/// new route sequence; while fillValues runs, the incoming sequence is kept unless the
		/// spinner reads zero. The handler then chains to the point handler, since the point
		/// sequence depends on the route.
		/// </summary>
		private void cbRouteName_TextChanged(object sender, System.EventArgs e) {
			routeChanged = true;
			if(this.Visible || nudSeq.Value == 0) {
				nudSeq.Value = DataManager.Instance.GetNextSeq(cbRouteName.Text);
			}
			this.cbReadPoint_TextChanged(sender, e);
		}

		/// <summary>
		/// Same visibility rule for the point sequence, looked up by route and point text;
		/// afterwards route readiness is rechecked.
		/// </summary>
		private void cbReadPoint_TextChanged(object sender, System.EventArgs e) {
			if(this.Visible || nudPointSeq.Value == 0) {
				nudPointSeq.Value = DataManager.Instance.GetPointSeq(cbRouteName.Text, cbReadPoint.Text);
			}
			RouteInfoChanged(sender, e);
		}

		/// <summary>
		/// Reloads point suggestions only after a route change; when the route has no points, the
		/// list holds just the current text.
		/// </summary>
		private void cbReadPoint_GotFocus(object sender, System.EventArgs e) {
			if(routeChanged) {
				cbReadPoint.Items.Clear();
				ArrayList points = new ArrayList();
				DataManager.Instance.GetPointNames(cbRouteName.Text, points);
				if(points.Count == 0) {
					cbReadPoint.Items.Add(cbReadPoint.Text);
				}
				else {
					foreach(string point in points) {
						cbReadPoint.Items.Add(point);
					}
				}
				routeChanged = false;
			}
		}

		/// <summary>
		/// Stretches readout fields to the tab width, using tbValue.Left as the margin. For
		/// example, with width 240, margin 8 and unit combo width 60, tbValue becomes 240-60-24 =
		/// 156 wide and cbUnit moves to left 172, leaving equal margins; laUnit keeps its offset
		/// from cbUnit.
		/// </summary>
		private void tabReadout_Resize(object sender, System.EventArgs e) {
			int nWidth = this.tabReadout.ClientSize.Width;
			int nSide = tbValue.Left;
			int nUnitMargin = this.laUnit.Left - this.cbUnit.Left;

			tbMeterID.Width = nWidth - tbMeterID.Left - nSide;
			tbFabricationNO.Width = nWidth - tbFabricationNO.Left - nSide;
			cbType.Width = nWidth - cbType.Left - nSide;
			tbValue.Width = nWidth - cbUnit.Width - 3 * nSide;
			cbUnit.Left = nWidth - cbUnit.Width - nSide;
			laUnit.Left = cbUnit.Left + nUnitMargin;
			tbComment.Width = nWidth - 2 * nSide;
			tbComment.Height = tabReadout.ClientSize.Height - tbComment.Top - nSide;
		}

		/// <summary>
		/// Same rule for the route tab with cbRouteName.Left as the margin: each combo shares its
		/// row with a spinner pinned to the right edge, and the site ID spans the width between
		/// margins.
		/// </summary>
		private void tabRoute_Resize(object sender, System.EventArgs e) {
			int nWidth = this.tabRoute.ClientSize.Width;
			int nSide = cbRouteName.Left;

			laRouteSeq.Left = nWidth - laRouteSeq.Width - nSide;
			cbRouteName.Width = nWidth - nudSeq.Width - 3 * nSide;
			nudSeq.Left = nWidth - nudSeq.Width - nSide;

			laPointSeq.Left = nWidth - laPointSeq.Width - nSide;
			cbReadPoint.Width = nWidth - nudPointSeq.Width - 3 * nSide;
			nudPointSeq.Left = nWidth - nudPointSeq.Width - nSide;

			tbSiteID.Width = nWidth - 2 * nSide;
		}
	}
}
