using System;
using System.Drawing;
using System.Windows.Forms;
using AlphaType=System.Char;
using NumericType=System.Double;
using DateTimeType=System.DateTime;
using CurrencyType=System.Double;
using SelmeVia;

namespace melroza
{
	/// <summary>
	/// Dialog box for Network File Creation.
	/// </summary>
	public class DiNetworkFileCreate : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.Panel paRoutes;
		private System.Windows.Forms.CheckBox chbDeleteAfter;
		private System.Windows.Forms.Button buOK;
		private System.Windows.Forms.Button buCancel;
		private System.Windows.Forms.ComboBox cbNetworkFile;
		private System.Windows.Forms.Label laDestination;
		private System.Windows.Forms.Button buUnselectAll;
		private System.Windows.Forms.Button buSelectAll;
		private System.Windows.Forms.CheckBox chbEMail;

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new SelmeVia.ComponentResourceManagerEx(typeof(DiNetworkFileCreate));
			this.paRoutes = new System.Windows.Forms.Panel();
			this.chbDeleteAfter = new System.Windows.Forms.CheckBox();
			this.buOK = new System.Windows.Forms.Button();
			this.buCancel = new System.Windows.Forms.Button();
			this.cbNetworkFile = new System.Windows.Forms.ComboBox();
			this.laDestination = new System.Windows.Forms.Label();
			this.buUnselectAll = new System.Windows.Forms.Button();
			this.buSelectAll = new System.Windows.Forms.Button();
			this.chbEMail = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// paRoutes
			// 
			resources.ApplyResources(this.paRoutes, "paRoutes");
			this.paRoutes.BackColor = System.Drawing.SystemColors.Window;
			this.paRoutes.Name = "paRoutes";
			// 
			// chbDeleteAfter
			// 
			resources.ApplyResources(this.chbDeleteAfter, "chbDeleteAfter");
			this.chbDeleteAfter.Name = "chbDeleteAfter";
			// 
			// buOK
			// 
			resources.ApplyResources(this.buOK, "buOK");
			this.buOK.Name = "buOK";
			this.buOK.Click += new System.EventHandler(this.buOK_Click);
			// 
			// buCancel
			// 
			resources.ApplyResources(this.buCancel, "buCancel");
			this.buCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buCancel.Name = "buCancel";
			// 
			// cbNetworkFile
			// 
			this.cbNetworkFile.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
			resources.ApplyResources(this.cbNetworkFile, "cbNetworkFile");
			this.cbNetworkFile.Name = "cbNetworkFile";
			// 
			// laDestination
			// 
			resources.ApplyResources(this.laDestination, "laDestination");
			this.laDestination.Name = "laDestination";
			// 
			// buUnselectAll
			// 
			resources.ApplyResources(this.buUnselectAll, "buUnselectAll");
			this.buUnselectAll.Name = "buUnselectAll";
			this.buUnselectAll.Click += new System.EventHandler(this.buSelectAll_Click);
			// 
			// buSelectAll
			// 
			resources.ApplyResources(this.buSelectAll, "buSelectAll");
			this.buSelectAll.Name = "buSelectAll";
			this.buSelectAll.Click += new System.EventHandler(this.buSelectAll_Click);
			// 
			// chbEMail
			// 
			resources.ApplyResources(this.chbEMail, "chbEMail");
			this.chbEMail.Name = "chbEMail";
			// 
			// DiNetworkFileCreate
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			resources.ApplyResources(this, "$this");
			this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
			this.Controls.Add(this.chbEMail);
			this.Controls.Add(this.buUnselectAll);
			this.Controls.Add(this.buSelectAll);
			this.Controls.Add(this.cbNetworkFile);
			this.Controls.Add(this.laDestination);
			this.Controls.Add(this.buCancel);
			this.Controls.Add(this.buOK);
			this.Controls.Add(this.chbDeleteAfter);
			this.Controls.Add(this.paRoutes);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DiNetworkFileCreate";
			this.Load += new System.EventHandler(this.DiNetworkFileCreate_Load);
			this.Paint += new System.Windows.Forms.PaintEventHandler(this.DiNetworkFileCreate_Paint);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DiNetworkFileCreate_KeyPress);
			this.ResumeLayout(false);
		}
		#endregion Windows Form Designer generated code

		#region NLS Support
		static private string rsNoFileName
		{
			get{ return Resources.DiNetworkFileCreate_NoFileName; }
		}
		static private string rsAreYouSureDelete
		{
			get{ return Resources.DiNetworkFileCreate_AreYouSureDelete; }
		}
		static private string rsSetMailParameters
		{
			get{ return Resources.DiNetworkFileCreate_SetMailParameters; }
		}
		static private string rsDefaultSettings
		{
			get{ return Resources.DiNetworkFileCreate_DefaultSettings; }
		}
		#endregion NLS Support

		#region Properties
		private string FileName
		{
			get
			{
				string fileName = cbNetworkFile.Text.Trim();
				string fileNameReturn = fileName;
				// Add the path, if any is present and not absolute.
				string dir = System.IO.Path.GetDirectoryName( fileName );
				if ( dir == null || dir == "" )
				{
					fileNameReturn = System.IO.Path.Combine( melroza.NetworkFile.NetworkFileDir, fileName );
				}
				// Append the default extension, if not present
				if ( System.IO.Path.GetExtension( fileName ) == "" )
				{
					fileNameReturn = System.IO.Path.ChangeExtension( fileNameReturn, melroza.NetworkFile.ExtNetworkFile );
				}
				return fileNameReturn;
			}
		}
		#endregion Properties

		#region Construction/Destruction
		public DiNetworkFileCreate()
		{
			InitializeComponent();

			if ( MobileDevicePlatform.Type == MobileDevicePlatformType.PocketPC )
				Menu = new MainMenu();
		}
		#endregion

		#region Execution

		private void DiNetworkFileCreate_Load( object sender, System.EventArgs e )
		{
			UIUtils.CenterParent( this, this.Owner );
		}

		static public void Execute( Form aParent, string aRouteName )
		{
			DiNetworkFileCreate dlg = new DiNetworkFileCreate();
			try
			{
				dlg.LoadValues( aRouteName );
				if ( UIUtils.ShowDialog( dlg ) == DialogResult.OK )
					dlg.CreateNetworkFile();
			}
			finally
			{
				dlg.Dispose();
			}
		}
		#endregion Execution

		#region LoadValues
		private int _Top;
		private bool _InSelectAll;
		private string _RouteName;

		private void LoadValues( string aRouteName )
		{
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				_RouteName = aRouteName;
				// Load the last file names.
				foreach ( string fileName in melroza.DataManager.Instance.LoadStringListFromConfig( melroza.DataManager.cfLastNetworkFiles ) )
					cbNetworkFile.Items.Add( fileName );
				// The option delete after transmit is enabled only, if the NF is long term.
				chbDeleteAfter.Enabled = aRouteName == null;
				// Suggest the route name as NF name for new long therm NFs.
				if ( aRouteName != null )
					cbNetworkFile.Text = aRouteName + melroza.NetworkFile.ExtNetworkFile;
				// Load the routes into the checklist.
				_Top = 2;
				melroza.DataManager.Instance.LoadRoutes( new melroza.AddRoute( addRoute ) );

			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		private void addRoute( object[] route )
		{
			CheckBox chb = new CheckBox();
			chb.Parent = paRoutes;
			chb.Top = _Top;
			chb.Left = 5;
			if ( MobileDevicePlatform.Type == MobileDevicePlatformType.PocketPC )
			{
				chb.Width = paRoutes.Width - UIUtils.ScaleSize( 20, this.AutoScaleDimensions.Width );
			}
			else
			{
				chb.Width = paRoutes.Width - 24;
			}
			chb.Height = UIUtils.ScaleSize( 17, this.AutoScaleDimensions.Height );
			chb.Text = (string)route[1];
			chb.Tag = route[0];
			chb.Checked = String.Compare( (string)route[1], _RouteName, true ) == 0;
			chb.CheckStateChanged += new EventHandler( this.chb_CheckStateChanged );
			_Top += chb.Height;
		}

		private void chb_CheckStateChanged( object sender, System.EventArgs e )
		{
			if ( ((CheckBox)sender).CheckState == CheckState.Checked &&
				!_InSelectAll &&
				cbNetworkFile.Text.Trim() == "" )
				cbNetworkFile.Text = ((CheckBox)sender).Text + melroza.NetworkFile.ExtNetworkFile;
		}
		#endregion LoadValues

		#region Selected Routes

		public string[] SelectedRouteNames
		{
			get
			{
				System.Collections.ArrayList list = new System.Collections.ArrayList();
				foreach ( CheckBox chb in paRoutes.Controls )
				{
					if ( chb.Checked )
						list.Add( chb.Text );
				}
				if ( list.Count == 0 )
					return null;
				else
					return (string[])list.ToArray( typeof(string) );
			}
		}

		public short[] SelectedRouteIDs
		{
			get
			{
				System.Collections.ArrayList list = new System.Collections.ArrayList();
				foreach ( CheckBox chb in paRoutes.Controls )
				{
					if ( chb.Checked )
						list.Add( chb.Tag );
				}
				if ( list.Count == 0 )
					return null;
				else
					return (short[])list.ToArray( typeof(short) );
			}
		}
		#endregion Selected Routes

		#region Select All / Unselect All
		private void buSelectAll_Click(object sender, System.EventArgs e)
		{
			bool check = sender == buSelectAll;
			_InSelectAll = true;
			foreach ( CheckBox chb in paRoutes.Controls )
				chb.Checked = check;
			_InSelectAll = false;
		}

        #endregion Select All / Unselect All

		#region Drawing of Border
		private void DiNetworkFileCreate_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			Pen borderPen = new Pen( Color.Black, 1 );
			e.Graphics.DrawRectangle( borderPen, paRoutes.Left-1, paRoutes.Top-1, paRoutes.Width+1,
				paRoutes.ClientSize.Height+1 );
			borderPen.Dispose();
		}
        #endregion Drawing of Border

		#region Keypress

		private void DiNetworkFileCreate_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if ( e.KeyChar == '\r' )
			{
				buOK_Click( null, null );
				return;
			}
			if ( e.KeyChar == (char)(int)Keys.Escape )
			{
				DialogResult = DialogResult.Cancel;
				return;
			}
		}

		private void buOK_Click(object sender, System.EventArgs e)
		{
			if ( cbNetworkFile.Text.Trim() == "" )
			{
				UIUtils.ErrorBox( this, rsNoFileName );
				cbNetworkFile.Focus();
				return;
			}
			if ( chbDeleteAfter.Checked &&
				UIUtils.YesNoBox( this, rsAreYouSureDelete, DialogResult.No ) != DialogResult.Yes )
				return;
			DialogResult = DialogResult.OK;
		}
		#endregion Keypress

		#region Create the Network File

		private void CreateNetworkFile()
		{
			string[] routes = SelectedRouteNames;
			if ( routes != null )
			{
				NetworkFile nf = new NetworkFile();
				nf.Progress +=new NetworkFileProgressProc(this.FileProgress);
				UIUtils.PleaseWaitShow( this.Owner, true );
				string errorMessage = null;
				try
				{
					string fileName = FileName;
					string fileNameForStoring = System.IO.Path.GetFileName( FileName );
					nf.Create( fileName, routes, NetworkFileType.HandheldToPC, false );
					// Store the file also as last network files
					melroza.DataManager.Instance.StoreStringListValueToConfig( melroza.DataManager.cfLastNetworkFiles, fileNameForStoring, 10 );
					// Send the file by e-mail
					bool deleteAfter = true;
					if ( this.chbEMail.Checked )
					{
						deleteAfter = SendNetworkFile( fileName );
					}
					// Delete the routes in the DB if requested.
					if ( deleteAfter && chbDeleteAfter.Checked )
					{
						short[] routeIds = SelectedRouteIDs;
						foreach (short routeId in routeIds)
						{
							melroza.DataManager.Instance.DeleteRoute( routeId );
						}
					}
				}
				catch ( System.IO.IOException exception )
				{
					errorMessage = exception.Message;
				}
				catch ( MailBee.MailBeeException exception )
				{
					errorMessage = exception.Message;
				}
				catch ( EMailException exception )
				{
					errorMessage = exception.Message;
				}
				catch ( Exception exception )
				{
					errorMessage = exception.Message;
				}
				UIUtils.PleaseWaitHide();
				if ( errorMessage != null )
					UIUtils.ErrorBox( errorMessage );
			}
		}

		/// <summary>
		/// Send an existing Network File via an Email
		/// </summary>
		/// <param name="aFileName">Filename with path of existing Network File</param>
		/// <returns>true when Network File was successfully send</returns>
		private bool SendNetworkFile( string aFileName )
		{
			string smtpServer = null;
			string destEMailAddress = null;
			string returnEMailAddress = null;
			string userName = null;
			string password = null;
			var cfg = melroza.DataManager.Instance.RdtConfig;
			string error;
			while ( true )
			{
				smtpServer = (string)cfg.GetValue( null, melroza.DataManager.rdtSMTPServer, typeof(string) );
				destEMailAddress = (string)cfg.GetValue( null, melroza.DataManager.rdtDestEMailAddress, typeof(string) );
				returnEMailAddress = (string)cfg.GetValue( null, melroza.DataManager.rdtReturnEMailAddress, typeof(string) );
				userName = (string)cfg.GetValue( null, melroza.DataManager.rdtMailUserName, typeof(string) );
				password = (string)cfg.GetValue( null, melroza.DataManager.rdtMailPassword, typeof(string) );
				error = null;
				if ( smtpServer == null || smtpServer == "" )
					error = MailManager.rsSMTPServerNotSet;
				else if ( destEMailAddress == null || destEMailAddress == "" )
					error = MailManager.rsDestEMailNotSet;
				else if ( returnEMailAddress == null || returnEMailAddress == "" )
					error = MailManager.rsReturnEMailNotSet;
				if ( error != null )
				{
					UIUtils.PleaseWaitHide();
					UIUtils.ErrorBox( error + ' ' + rsSetMailParameters );
					if ( DiMailOptions.Execute() )
						continue;
					return false;
				}
				if ( String.Compare( smtpServer, melroza.NetworkFile.defSMTPServer, true ) == 0 &&
					String.Compare( userName, melroza.NetworkFile.defEMailUserName, true ) == 0 )
				{
					switch ( UIUtils.YesNoCancelBox( rsDefaultSettings, DialogResult.No ) )
					{
						case DialogResult.Yes:
							break;
						case DialogResult.No:
							UIUtils.PleaseWaitHide();
							if ( DiMailOptions.Execute() )
								continue;
							return false;
						default:
							return false;
					}
				}
				break;
			}
			UIUtils.PleaseWaitShow( this.Owner, true );
			// Send the file
			var mm = new MailManager();
			mm.SMTPServer = smtpServer;
			mm.DestEMailAddress = destEMailAddress;
			mm.ReturnEMailAddress = returnEMailAddress;
			mm.UserName = userName;
			mm.Password = password;
			mm.Progress += new MailManagerProgressProc( SendMailProgress );			
			mm.SendFile( "Net File H2N", aFileName, System.IO.Path.GetFileName( aFileName ) );
			return true;
		}
		private void FileProgress( string aFileName, int aPosition, int aMax )
		{
			UIUtils.PleaseWaitProgress( aPosition, aMax );
		}
		private void SendFileProgress( string aFileName, int aPosition, int aMax )
		{
			UIUtils.PleaseWaitProgress( (500 * aPosition + aMax/2) / aMax, 1000 );
		}

		private void SendMailProgress( int aPosition, int aMax )
		{
			UIUtils.PleaseWaitProgress( (500 * aPosition + aMax / 2) / aMax + 500, 1000 );
		}

		#endregion Create the Network File
	}
}
