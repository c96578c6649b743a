/*
 * Runs the main window. On construction it fills the channel list, and on load it restores the
 * saved channel choice and shows the assembly title and version. On its first activation it sets
 * the access level from configuration and may ask for a logon. Menu items and buttons each open a
 * dialog or run an action, and the AccessLevel setter enables or disables the administrative ones.
 * Channel IDs and list positions are translated in both directions because one ID is left out of
 * the list, and the selected channel is written back to configuration when the form closes.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SelmeVia;

namespace melroza
{
	public partial class FoMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Configuration key for the selected channel ID, stored under the form's Name as section.
		/// </summary>
		private static string ckChannelType = "Channel";
		/// <summary>
		/// Each rs property reads its localized resource string at the moment it is used.
		/// </summary>
		private static string rsRoutesCreated { get{  return global::melroza.Resources.FoMain_RoutesCreated;}}
		private static string rsOffRouteMeters{get{ return global::melroza.Resources.FoMain_OffRouteMeters;}	}
		private static string rsNotRouteReady{get{ return global::melroza.Resources.FoMain_NotRouteReady;}}
		private static string rsRouteReady{get{ return global::melroza.Resources.FoMain_RouteReady;}}
		private static string rsUpdated{get{ return global::melroza.Resources.FoMain_Updated;}}
		private static string rsCopiedMeters{get{ return global::melroza.Resources.FoMain_CopiedMeters;}}
		private static string rsLicenseInfoMissing{get{ return global::melroza.Resources.FoMain_LicenseInfoMissing;}}
		private static string rsTrialExpired{get{ return global::melroza.Resources.FoMain_TrialExpired;}}
		private static string rsTrialVersion{get{ return global::melroza.Resources.FoMain_TrialVersion;}}
		private static string rsReinstallHH{get{ return global::melroza.Resources.FoMain_ReinstallHH;}}
		private static string rsAddLicences{get{ return global::melroza.Resources.FoMain_AddLicences;}}
		private static string rsRemainingDays{get{ return global::melroza.Resources.FoMain_RemainingDays;}}
		private static string rsLicenseRequired{get{ return global::melroza.Resources.FoMain_LicenseRequired;}}
      
		/// <summary>
		/// Write-only: each control is enabled by comparing value with one of two thresholds, and
		/// nothing is stored, so the setter has to be called again whenever the level changes.
		/// </summary>
		public AccessLevel AccessLevel
		{
			set
			{
				this.buRoutePlanning.Enabled = (value >= AccessLevel.Administrator);
				this.cbChannelType.Enabled = (value >= AccessLevel.Administrator);
				this.miRoutePlanning.Enabled = (value >= AccessLevel.Administrator);
				this.miMakeRoutes.Enabled = (value >= AccessLevel.Administrator);
				this.miGeneralOptions.Enabled = (value >= AccessLevel.Supervisor);
				this.miNetworkFileOptions.Enabled = (value >= AccessLevel.Supervisor);
				this.miBackupOptions.Enabled = (value >= AccessLevel.Supervisor);
				this.miMailConfiguration.Enabled = (value >= AccessLevel.Supervisor);
				this.miLogonOptions.Enabled = (value >= AccessLevel.Supervisor);
			}
		}		
    
		public FoMain()
		{
			InitializeComponent();
			// The designer-built grid is disposed at once and is not used anywhere else in this
			// class.
			this.fgInit.Dispose();

			// The created object is not kept here; the rest of the form reaches it through
			// DataManager.Instance.
			new DataManager();
	
			this.cbChannelType.DropDownStyle = ComboBoxStyle.DropDownList;

			// Adds list positions 0 to 7 except 6, giving seven items whose order ChannelIDToIndex
			// and IndexToChannelID depend on.
			for(int li=0; li < 8; li++ )
		{		
				if( li!=6 ) this.cbChannelType.Items.Add( Channel.GetName( Channel.List[li] ) );
			}
		}
		private DataManager dataManager
		{
			get
			{
				return DataManager.Instance;
			}
		}
		internal string info
		{
			set
			{
				this.laProgramInfo.Text = value;
			}
		}
		private void loadConfig()
		{
			Cursor.Current = Cursors.WaitCursor;

			try
			{
				// The stored value is a channel ID, defaulting to 0, and is converted to a list
				// position before selection.
				cbChannelType.SelectedIndex = ChannelIDToIndex((short)this.dataManager.Config.GetValue(this.Name, ckChannelType, typeof(short), (short)0));
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// IDs from 7 up move down one place to close the gap left by the skipped ID, e.g. ID 7
		/// gives position 6, while ID 3 stays 3.
		/// </summary>
		private int ChannelIDToIndex(short aChannelID)
		{
			int li = aChannelID;

			if( aChannelID >= 7 ) li--;

			return li;
		}
		/// <summary>
		/// Inverse of ChannelIDToIndex: position 6 gives ID 7, position 5 stays 5.
		/// </summary>
		private short IndexToChannelID(int aIndex)
		{
			short ls = (short)aIndex;

			if( ls >= 6 ) ls++;
	
			return ls;
		}	

		private void saveConfig()
		{
			Cursor.Current = Cursors.WaitCursor;

			try
			{					
				// The channel ID, not the list position, is written, and Save persists it.
				this.dataManager.Config.SetValue( this.Name, ckChannelType, IndexToChannelID( cbChannelType.SelectedIndex ));
				this.dataManager.Config.Save();
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}
		private void Fo_Main_Load(object sender, System.EventArgs e)
		{
			// The saved channel is restored before the title and version are shown.
			loadConfig();

			System.Reflection.Assembly ltAssmbly = System.Reflection.Assembly.GetExecutingAssembly();
			System.Reflection.AssemblyTitleAttribute ltAttribut = (System.Reflection.AssemblyTitleAttribute)System.Reflection.AssemblyTitleAttribute.GetCustomAttribute(ltAssmbly,
				typeof(System.Reflection.AssemblyTitleAttribute)); 
			System.Reflection.AssemblyName ltAssemblyName = ltAssmbly.GetName();

			this.laProgramInfo.Text = ltAttribut.Title + "  " + ltAssemblyName.Version.ToString();
			this.Text = ltAttribut.Title;

			CenterScreen();
			DataManager.RefreshChannel();
		}
		private void CenterScreen()
		{
			int li;
			Rectangle lr = Screen.PrimaryScreen.WorkingArea;

			li = (lr.Width - this.Width) / 2;			
			if( li < 0 ) li = 0;
			int li2 = Screen.PrimaryScreen.WorkingArea.Height;
			// A working-area height of exactly 320 is used as 302 before centering; negative
			// offsets are clamped to 0 so the form never starts above or left of the screen.
			if( li2 == 320 ) li2 = 302;
			li2 = (li2 - this.Height) / 2;			
			if( li2 < 0 ) li2 = 0;

			this.Location = new Point( li, li2 );
		}

		/// <summary>
		/// _InActivate blocks re-entry while DoEvents or the logon dialog reactivates the form;
		/// _FirstActivation makes the access-level setup and logon run only once.
		/// </summary>
		private bool _InActivate;
		private bool _FirstActivation;
		private void FoMain_Activated(object sender, System.EventArgs e)
		{
			if( this._InActivate ) return;
			this._InActivate = true;

			try
			{
				if( !this._FirstActivation )
				{
					this._FirstActivation = true;
					Application.DoEvents();

					ConfigurationFileXml lcRdtConfig = DataManager.Instance.RdtConfig;
					// Falls back to User when no default level is configured.
					DataManager.Instance.AccessLevel = (AccessLevel)lcRdtConfig.GetValue( null, DataManager.rdtDefaultAccessLevel, typeof(Int32), (Int32)AccessLevel.User );
					// Defaults to true; the level is lowered to Reader first, so a failed or
					// cancelled logon leaves Reader instead of the configured default.
					if( (Boolean)lcRdtConfig.GetValue( null, DataManager.rdtLogonOnStart, typeof(Boolean), true ) )
					{
						DataManager.Instance.AccessLevel = AccessLevel.Reader;
						if( !DiLogon.Execute() ) return;
					}
				}
								
			}
			catch( Exception e1 )
			{
				// Any exception during setup is shown, and the finally block still clears the
				// re-entry guard.
				SelmeVia.UIUtils.ErrorBox( this, e1.Message );
			}
			finally
			{
				_InActivate = false;
			}
		}

		private void miRoutePlanning_Click(object sender, System.EventArgs e)
		{
		// The selected list position is turned back into a channel ID before indexing
		// Channel.List.
		short ls = (short)Channel.List[IndexToChannelID( this.cbChannelType.SelectedIndex )];
			if( !this.dataManager.ReadingManagers.IsSupporterd( ls ) )
			{
				SelmeVia.UIUtils.ErrorBox( this, "Channel is not supported." );
				return;
			}

			Application.DoEvents();								 
			try
			{					 
				// Keeps a second planning table from being opened while one is already running.
				if( inRoutePlaning ) return;
				inRoutePlaning = true;
				FoPlanningTable.Execute( Channel.List[IndexToChannelID( this.cbChannelType.SelectedIndex )] );
			}
			finally
			{
				inRoutePlaning = false;
			}
		}

		private void buOffRoute_Click(object sender, System.EventArgs e)
		{
			miRoutePlanning_Click( sender, e );
		}

		private void miExit_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
        
		private void FoMain_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Character 27 is Escape; KeyPreview lets the form see it before its controls, and
			// closing runs FoMain_Closing, which saves the channel.
			if (e.KeyChar == (char)27)
			{
				e.Handled = true;
				miExit_Click(sender, e);
			}			
		}

		private bool inRoutePlaning	= false;

		private void miRoutes_Click(object sender, System.EventArgs e)
		{
			FoRoutes.Execute();
		}

		/// <summary>
		/// The button forwards to the menu handler; the designer also wires miRoutes to this
		/// method.
		/// </summary>
		private void buRoutes_Click(object sender, System.EventArgs e)
		{
			miRoutes_Click( sender, e );
		}

		private void FoMain_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// Saves on every close; the close is never cancelled here.
			this.saveConfig();
		}

		private void miSaveExchange_Click(object sender, System.EventArgs e)
		{
			DiNetworkFileCreate.Execute( this, null );
		}

		private void miReceiveExchange_Click(object sender, System.EventArgs e)
		{			
			DiReceiveNetworkFiles.Execute( );
		}

		private void miOpenExchange_Click(object sender, System.EventArgs e)
		{			
			DiNetworkFileOpen.Execute( this, null );
		}

		private void miMakeRoutes_Click(object sender, System.EventArgs e)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				try
				{
					int li_OffRouteMeters, 
						li_RouteReady, 
						li_Updated, 
						li_CopiedCount;

					// The four counts come back through out parameters.
					this.dataManager.MakeRoutes( out li_OffRouteMeters, out li_RouteReady, out li_Updated, out li_CopiedCount );

					// The not-route-ready figure is derived, e.g. 10 off-route meters with 4
					// route-ready gives 6.
					string ls = FoMain.rsOffRouteMeters +":  " + li_OffRouteMeters.ToString() + "\r\n"
								+ FoMain.rsNotRouteReady + ":  " + (li_OffRouteMeters - li_RouteReady).ToString() + "\r\n"
								+ FoMain.rsRouteReady +":  " + li_RouteReady.ToString() + "\r\n" 
								+ FoMain.rsUpdated +":  " + li_Updated.ToString() + "\r\n"
								+ FoMain.rsCopiedMeters +":  " + li_CopiedCount.ToString();

					SelmeVia.UIUtils.InfoBox( this, ls );
				}
				finally
				{
					// The wait cursor is restored before any catch block shows its message.
					Cursor.Current = Cursors.Default;
				}
			}
			catch ( ArgumentException ae )
			{
				// Only argument, format and I/O exceptions are reported; other exception types
				// propagate out of the handler.
				SelmeVia.UIUtils.ErrorBox( ae.Message );
			}
			catch ( FormatException fe )
			{
				SelmeVia.UIUtils.ErrorBox( fe.Message );
			}
			catch ( System.IO.IOException ioe )
			{
				SelmeVia.UIUtils.ErrorBox( ioe.Message );
			}
		}

		private void miBackupOptions_Click(object sender, System.EventArgs e)
		{
			DiBackupOptions.Execute();
		}

		private void miNetworkFileOptions_Click(object sender, System.EventArgs e)
		{
			DiNetworkFileOptions.Execute();
		}

		private void miMailConfiguration_Click(object sender, System.EventArgs e)
		{
			DiMailOptions.Execute();
		}

		private void miCreateBackup_Click(object sender, System.EventArgs e)
		{	
			// Creates a backup directly, without opening an options dialog.
			BackupManager.CreateBackup();
		}

		private void miRestoreBackup_Click(object sender, System.EventArgs e)
		{
			DiBackupRestore.Execute();
		}

		private void miGeneralOptions_Click(object sender, System.EventArgs e)
		{
			DiGeneralOptions.Execute();
		}

		private void miLogonOptions_Click(object sender, System.EventArgs e)
		{
			DiLogonOptions.Execute();
		}

		private void miLogon_Click(object sender, System.EventArgs e)
		{
			// Lets the user log on again from the menu; the result is not checked here.
			DiLogon.Execute();
		}
	}
}
