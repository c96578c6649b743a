using System.Windows.Forms;

namespace melroza
{
	partial class FoPlanningTable
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new SelmeVia.ComponentResourceManagerEx(typeof(FoPlanningTable));
			this.buRead = new System.Windows.Forms.Button();
			this.buEdit = new System.Windows.Forms.Button();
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
			this.miReadSelected = new System.Windows.Forms.MenuItem();
			this.miEdit = new System.Windows.Forms.MenuItem();
			this.miConfigMeter = new System.Windows.Forms.MenuItem();
			this.miRSSILevel = new System.Windows.Forms.MenuItem();
			this.miReadDataLogger = new System.Windows.Forms.MenuItem();
			this.miReadMonthlyValues = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.miCopyToRoute = new System.Windows.Forms.MenuItem();
			this.miDelete = new System.Windows.Forms.MenuItem();
			this.miDeleteAll = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.miClose = new System.Windows.Forms.MenuItem();
			this.miView = new System.Windows.Forms.MenuItem();
			this.miFilter = new System.Windows.Forms.MenuItem();
			this.miCommunicationLog = new System.Windows.Forms.MenuItem();
			this.miTools = new System.Windows.Forms.MenuItem();
			this.miConnection = new System.Windows.Forms.MenuItem();
			this.miReadingOptions = new System.Windows.Forms.MenuItem();
			this.miOffRouteOptions = new System.Windows.Forms.MenuItem();
			this.tcMain.SuspendLayout();
			this.tpMeters.SuspendLayout();
			this.paFilter.SuspendLayout();
			this.SuspendLayout();
			// 
			// buRead
			// 
			resources.ApplyResources(this.buRead, "buRead");
			this.buRead.Name = "buRead";
			this.buRead.Click += new System.EventHandler(this.miRead_Click);
			// 
			// buEdit
			// 
			resources.ApplyResources(this.buEdit, "buEdit");
			this.buEdit.Name = "buEdit";
			this.buEdit.Click += new System.EventHandler(this.miEdit_Click);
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
			this.cbFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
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
			this.menuItem1.MenuItems.Add(this.miReadSelected);
			this.menuItem1.MenuItems.Add(this.miEdit);
			this.menuItem1.MenuItems.Add(this.miConfigMeter);
			this.menuItem1.MenuItems.Add(this.miRSSILevel);
			this.menuItem1.MenuItems.Add(this.miReadDataLogger);
			this.menuItem1.MenuItems.Add(this.miReadMonthlyValues);
			this.menuItem1.MenuItems.Add(this.menuItem2);
			this.menuItem1.MenuItems.Add(this.miCopyToRoute);
			this.menuItem1.MenuItems.Add(this.miDelete);
			this.menuItem1.MenuItems.Add(this.miDeleteAll);
			this.menuItem1.MenuItems.Add(this.menuItem3);
			this.menuItem1.MenuItems.Add(this.miClose);
			resources.ApplyResources(this.menuItem1, "menuItem1");
			// 
			// miRead
			// 
			resources.ApplyResources(this.miRead, "miRead");
			this.miRead.Click += new System.EventHandler(this.miRead_Click);
			// 
			// miReadSelected
			// 
			resources.ApplyResources(this.miReadSelected, "miReadSelected");
			this.miReadSelected.Click += new System.EventHandler(this.miReadSelected_Click);
			// 
			// miEdit
			// 
			resources.ApplyResources(this.miEdit, "miEdit");
			this.miEdit.Click += new System.EventHandler(this.miEdit_Click);
			// 
			// miConfigMeter
			// 
			resources.ApplyResources(this.miConfigMeter, "miConfigMeter");
			this.miConfigMeter.Click += new System.EventHandler(this.miConfigMeter_Click);
			// 
			// miRSSILevel
			// 
			resources.ApplyResources(this.miRSSILevel, "miRSSILevel");
			this.miRSSILevel.Click += new System.EventHandler(this.miRSSILevel_Click);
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
			// menuItem2
			// 
			resources.ApplyResources(this.menuItem2, "menuItem2");
			// 
			// miCopyToRoute
			// 
			resources.ApplyResources(this.miCopyToRoute, "miCopyToRoute");
			this.miCopyToRoute.Click += new System.EventHandler(this.miCopyToRoute_Click);
			// 
			// miDelete
			// 
			resources.ApplyResources(this.miDelete, "miDelete");
			this.miDelete.Click += new System.EventHandler(this.miDelete_Click);
			// 
			// miDeleteAll
			// 
			resources.ApplyResources(this.miDeleteAll, "miDeleteAll");
			this.miDeleteAll.Click += new System.EventHandler(this.miDeleteAll_Click);
			// 
			// menuItem3
			// 
			resources.ApplyResources(this.menuItem3, "menuItem3");
			// 
			// miClose
			// 
			resources.ApplyResources(this.miClose, "miClose");
			this.miClose.Click += new System.EventHandler(this.miClose_Click);
			// 
			// miView
			// 
			this.miView.MenuItems.Add(this.miFilter);
			this.miView.MenuItems.Add(this.miCommunicationLog);
			resources.ApplyResources(this.miView, "miView");
			// 
			// miFilter
			// 
			resources.ApplyResources(this.miFilter, "miFilter");
			// 
			// miCommunicationLog
			// 
			resources.ApplyResources(this.miCommunicationLog, "miCommunicationLog");
			this.miCommunicationLog.Click += new System.EventHandler(this.miCommunicationLog_Click);
			// 
			// miTools
			// 
			this.miTools.MenuItems.Add(this.miConnection);
			this.miTools.MenuItems.Add(this.miReadingOptions);
			this.miTools.MenuItems.Add(this.miOffRouteOptions);
			resources.ApplyResources(this.miTools, "miTools");
			// 
			// miConnection
			// 
			resources.ApplyResources(this.miConnection, "miConnection");
			this.miConnection.Click += new System.EventHandler(this.miConnection_Click);
			// 
			// miReadingOptions
			// 
			resources.ApplyResources(this.miReadingOptions, "miReadingOptions");
			this.miReadingOptions.Click += new System.EventHandler(this.miReadingOptions_Click);
			// 
			// miOffRouteOptions
			// 
			resources.ApplyResources(this.miOffRouteOptions, "miOffRouteOptions");
			this.miOffRouteOptions.Click += new System.EventHandler(this.miOffRouteOptions_Click);
			// 
			// FoPlanningTable
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.tcMain);
			this.Controls.Add(this.buEdit);
			this.Controls.Add(this.buRead);
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.Menu = this.mmMain;
			this.MinimizeBox = false;
			this.Name = "FoPlanningTable";
			this.Load += new System.EventHandler(this.FoPlanningTable_Load);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.FoPlanningTable_Closing);
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FoPlanningTable_KeyDown);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FoPlanningTable_KeyPress);
			this.tcMain.ResumeLayout(false);
			this.tpMeters.ResumeLayout(false);
			this.paFilter.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Button buRead;
		private System.Windows.Forms.Button buEdit;
		private System.Windows.Forms.TabControl tcMain;
		private System.Windows.Forms.TabPage tpMeters;
		private System.Windows.Forms.Panel paFilter;
		private System.Windows.Forms.Label laCount;
		private System.Windows.Forms.ComboBox cbFilter;
		private System.Windows.Forms.Label laFilter;
		private System.Windows.Forms.TabPage tpDetails;
		private System.Windows.Forms.TabPage tpReadout;
		private System.Windows.Forms.TabPage tpEvents;
		private System.Windows.Forms.TabPage tpLog;
		private System.Windows.Forms.MainMenu mmMain;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem miRead;
		private System.Windows.Forms.MenuItem miReadSelected;
		private System.Windows.Forms.MenuItem miEdit;
		private System.Windows.Forms.MenuItem miConfigMeter;
		private System.Windows.Forms.MenuItem miRSSILevel;
		private System.Windows.Forms.MenuItem miReadDataLogger;
		private System.Windows.Forms.MenuItem miReadMonthlyValues;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.MenuItem miCopyToRoute;
		private System.Windows.Forms.MenuItem miDelete;
		private System.Windows.Forms.MenuItem miDeleteAll;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem miClose;
		private System.Windows.Forms.MenuItem miView;
		private System.Windows.Forms.MenuItem miFilter;
		private System.Windows.Forms.MenuItem miCommunicationLog;
		private System.Windows.Forms.MenuItem miTools;
		private System.Windows.Forms.MenuItem miConnection;
		private System.Windows.Forms.MenuItem miReadingOptions;
		private System.Windows.Forms.MenuItem miOffRouteOptions;
	}
}
