/*
 * Holds the application's settings in memory and stores them as one XML document. Load reads the
 * file into a string and walks it with a forward-only XmlTextReader. It branches on each element
 * name and fills the matching property. Save writes every property back in a fixed element order,
 * and Load's UserInterface and list parsing depend on that order. LicenseCode, Password and Token
 * pass through DESEncryptor.Encrypt on save and DESEncryptor.Decrypt on load. Save() without a
 * path writes only after Load has read an existing file and recorded its location.
 */
using System;
using System.Xml;
using System.Collections.Generic;

namespace Core
{
	//Used to represent the basecode config file
	public class AppConfig 
	{
		#region AccessSet
		public string AppID
		{
			get { return m_sAppID; }
			set { m_sAppID = value; }
		}
		public string LicenseCode
		{
			get { return m_sLicenseCode; }
			set { m_sLicenseCode = value; }
		}
		public bool UsingSampleData
		{
			get { return m_bUsingSampleData; }
			set { m_bUsingSampleData = value; }
		}
		public DateTime LastSyncAttempt
		{
			get { return m_dtLastSyncAttempt; }
			set { m_dtLastSyncAttempt = value; }
		}
		public DateTime LastSuccessfulSync
		{
			get { return m_dtLastSuccessfulSync; }
			set { m_dtLastSuccessfulSync = value; }
		}
		public DateTime InstallDate
		{
			get { return m_dtInstall; }
			set { m_dtInstall = value; }
		}
		public string UserName
		{
			get { return m_sUserName; }
			set { m_sUserName = value; }
		}
		public string Password
		{
			get { return m_sPassword; }
			set { m_sPassword = value; }
		}
		public string Token
		{
			get { return m_sToken; }
			set { m_sToken = value; }
		}
		public bool SyncInfoSavedInConfigs
		{
			get { return m_bSyncInfoSavedInConfigs; }
			set { m_bSyncInfoSavedInConfigs = value; }
		}
		public string DataFilePath
		{
			get { return m_sDataFile; }
			set { m_sDataFile = value; }
		}
		public string CoName
		{
			get { return m_sCoName; }
			set { m_sCoName = value; }
		}
		public string AppName
		{
			get { return m_sAppName; }
			set { m_sAppName = value; }
		}
		public string AppLogo
		{
			get { return m_sAppLogo; }
			set { m_sAppLogo = value; }
		}
		public string AppIcon
		{
			get { return m_sAppIcon; }
			set { m_sAppIcon = value; }
		}
		public bool EnableScheduler
		{
			get { return m_bEnableScheduler; }
			set { m_bEnableScheduler = value; }
		}
		public bool DisplayInTaskBar
		{
			get { return m_bDisplayInTaskBar; }
			set { m_bDisplayInTaskBar = value; }
		}
		public bool RequiresLogin
		{
			get { return m_bRequiresLogin; }
			set { m_bRequiresLogin = value; }
		}
		public List<Feature> FeatureList
		{
			get { return m_listFeatures; }
			set { m_listFeatures = value; }
		}
		public List<AppSpecificData> AppSpecificData
		{
			get { return m_listAppData; }
			set { m_listAppData = value; }
		}
		public string SyncTitle
		{
			get { return m_sSyncTitle; }
			set { m_sSyncTitle = value; }
		}
		public List<OperationConfig> SyncConfigFiles
		{
			get { return m_listConfigs; }
			set { m_listConfigs = value; }
		}
		#endregion

		#region Constructor
		public AppConfig( )
		{
		}
		#endregion

		#region Public methods

		/// <summary>
		/// Rewrites the file that Load last read. It does nothing if Load was never given an
		/// existing file, because m_sFileLoc is set only on that path.
		/// </summary>
		public void Save( )
		{
			if( String.Empty != m_sFileLoc )
			{
				Save( m_sFileLoc );
			}
		}
		/// <summary>
		/// Overwrites sFile with UTF-8, indented XML. The element order here must match what Load
		/// expects: inside UserInterface and each list item, Load steps forward with
		/// ReadToFollowing, so reordering or dropping a child element changes what gets loaded.
		/// Dates are written with ToString() and read back with Convert.ToDateTime, both under the
		/// current culture.
		/// </summary>
		public void Save( string sFile )
		{
			XmlTextWriter tw = null;
			tw = new XmlTextWriter( sFile, System.Text.Encoding.UTF8 );
			tw.Formatting = Formatting.Indented;
			tw.WriteStartDocument( );
			tw.WriteStartElement( "AppConfig" );

			tw.WriteStartElement( "AppID" );
			tw.WriteString( this.AppID );
			tw.WriteEndElement( );

			tw.WriteStartElement( "LicenseCode" );
			// LicenseCode, Password and Token are the only values written through DESEncryptor;
			// Load decrypts exactly these three elements.
			tw.WriteString( DESEncryptor.Encrypt( this.LicenseCode ) );
			tw.WriteEndElement( );

			tw.WriteStartElement( "UsingSampleData" );
			tw.WriteString( this.UsingSampleData.ToString( ) );
			tw.WriteEndElement( );

			tw.WriteStartElement( "LastSyncAttempt" );
			tw.WriteString( this.LastSyncAttempt.ToString( ) );
			tw.WriteEndElement( );

			tw.WriteStartElement( "LastSuccessfulSync" );
			tw.WriteString( this.LastSuccessfulSync.ToString( ) );
			tw.WriteEndElement( );

			tw.WriteStartElement( "InstallDate" );
			tw.WriteString( this.InstallDate.ToString( ) );
			tw.WriteEndElement( );

			tw.WriteStartElement( "UserName" );
			tw.WriteString( this.UserName );
			tw.WriteEndElement( );

			tw.WriteStartElement( "Password" );
			tw.WriteString( DESEncryptor.Encrypt( this.Password ) );
			tw.WriteEndElement( );

			tw.WriteStartElement( "Token" );
			tw.WriteString( DESEncryptor.Encrypt( this.Token ) );
			tw.WriteEndElement( );

			tw.WriteStartElement( "SyncInfoSavedInConfigs" );
			tw.WriteString( this.SyncInfoSavedInConfigs.ToString( ) );
			tw.WriteEndElement( );

			tw.WriteStartElement( "DataFilePath" );
			tw.WriteString( DataFilePath );
			tw.WriteEndElement( );

			tw.WriteStartElement( "CoName" );
			tw.WriteString( this.CoName );
			tw.WriteEndElement( );

			tw.WriteStartElement( "UserInterface" );
				tw.WriteStartElement( "AppName" );
				tw.WriteString( this.AppName );
				tw.WriteEndElement( );
				tw.WriteStartElement( "Logo" );
				tw.WriteString( this.AppLogo );
				tw.WriteEndElement( );
				tw.WriteStartElement( "Icon" );
				tw.WriteString( this.AppIcon );
				tw.WriteEndElement( );
				tw.WriteStartElement( "DisplayForm" );
				// DisplayForm is always written empty, and Load reads past its contents without
				// keeping them.
				tw.WriteString( "" );
				tw.WriteEndElement( );
				tw.WriteStartElement( "EnableScheduler" );
				tw.WriteString( this.EnableScheduler.ToString( ) );
				tw.WriteEndElement( );
				tw.WriteStartElement( "DisplayInTaskBar" );
				tw.WriteString( this.DisplayInTaskBar.ToString( ) );
				tw.WriteEndElement( );
				tw.WriteStartElement( "RequiresLogin" );
				tw.WriteString( this.RequiresLogin.ToString( ) );
				tw.WriteEndElement( );
			tw.WriteEndElement( );

			tw.WriteStartElement( "SyncConfigs" );
			tw.WriteStartElement( "SyncTitle" );
			tw.WriteString( this.SyncTitle );
			tw.WriteEndElement( );
			// Each SyncConfig holds an ID and a File path, written as stored. Load expands the
			// [%UserAppDataPath%] token and makes bare names absolute, so after a load-save round
			// trip the file holds the expanded paths.
			for( int i = 0; i < m_listConfigs.Count; i++ )
			{
				tw.WriteStartElement( "SyncConfig" );
				tw.WriteStartElement( "ID" );
				tw.WriteString( m_listConfigs[i].ID.ToString( ) );
				tw.WriteEndElement( );
				tw.WriteStartElement( "File" );
				tw.WriteString( m_listConfigs[i].ConfigFile );
				tw.WriteEndElement( );
				tw.WriteEndElement( );
			}
			// The placeholder keeps SyncConfigs non-empty; on load its blank File stops the parse
			// loop without adding an entry.
			if( m_listConfigs.Count == 0 )		//Unexpected!
			{
				tw.WriteStartElement( "SyncConfig" );
				tw.WriteStartElement( "ID" );
				tw.WriteString( "" );
				tw.WriteEndElement( );
				tw.WriteStartElement( "File" );
				tw.WriteString( "" );
				tw.WriteEndElement( );
				tw.WriteEndElement( );
			}
			tw.WriteEndElement( );

			tw.WriteStartElement( "Features" );
			for( int i = 0; i < m_listFeatures.Count; i++ )
			{
				tw.WriteStartElement( "Feature" );
				tw.WriteStartElement( "Name" );
				tw.WriteString( m_listFeatures[i].FeatureName );
				tw.WriteEndElement( );
				tw.WriteStartElement( "IsEnabled" );
				tw.WriteString( m_listFeatures[i].IsEnabled.ToString( ) );
				tw.WriteEndElement( );
				// A null Value is written as an empty element. After Load, Value holds the element
				// text as a string, whatever type it had when saved.
				string sVal = string.Empty;
				if( null != m_listFeatures[i].Value )
				{
					sVal = m_listFeatures[i].Value.ToString( );
				}
				tw.WriteStartElement( "Value" );
				tw.WriteString( sVal );
				tw.WriteEndElement( );
				tw.WriteEndElement( );
			}
			// The placeholder Feature has an empty Name, which Load skips, and an empty IsEnabled,
			// which Load leaves unparsed.
			if( m_listFeatures.Count == 0 )		//Unexpected!
			{
				tw.WriteStartElement( "Feature" );
				tw.WriteStartElement( "Name" );
				tw.WriteString( "" );
				tw.WriteEndElement( );
				tw.WriteStartElement( "IsEnabled" );
				tw.WriteString( "" );
				tw.WriteEndElement( );
				tw.WriteStartElement( "Value" );
				tw.WriteString( "" );
				tw.WriteEndElement( );
				tw.WriteEndElement( );
			}
			tw.WriteEndElement( );

			tw.WriteStartElement( "ExtFields" );
			for( int i = 0; i < m_listAppData.Count; i++ )
			{
				tw.WriteStartElement( "ExtField" );
				tw.WriteStartElement( "Name" );
				tw.WriteString( this.AppSpecificData[i].Name );
				tw.WriteEndElement( );
				tw.WriteStartElement( "Value" );
				tw.WriteString( null != this.AppSpecificData[i].Value ? this.AppSpecificData[i].Value.ToString( ) : string.Empty );
				tw.WriteEndElement( );
				tw.WriteEndElement( );
			}
			// The placeholder ExtField has an empty Name, so Load does not add it.
			if( m_listAppData.Count == 0 )		//Unexpected!
			{
				tw.WriteStartElement( "ExtField" );
				tw.WriteStartElement( "Name" );
				tw.WriteString( "" );
				tw.WriteEndElement( );
				tw.WriteStartElement( "Value" );
				tw.WriteString( "" );
				tw.WriteEndElement( );
				tw.WriteEndElement( );
			}
			tw.WriteEndElement( );

			tw.WriteEndDocument( );
			tw.Close( );
		}
		/// <summary>
		/// A missing file is not an error: Load sets SyncInfoSavedInConfigs, logs the path and
		/// returns with every other property unchanged and m_sFileLoc still empty. Otherwise only
		/// elements named in a branch below are handled. In most branches a value that fails to
		/// convert is logged or ignored, and the property keeps its previous value.
		/// </summary>
		public void Load( string sFile )
		{
			System.IO.FileInfo fi = new System.IO.FileInfo( sFile );
			if( false == fi.Exists )
			{
				//If there is no config file, for backwards compatibility, report it.
				m_bSyncInfoSavedInConfigs = true;
				MsgLog.MsgLog.AddMessage( string.Format("No config file. Location: {0}", sFile) );
				return;
			}

			m_sFileLoc = sFile;
			string sContents = string.Empty;
			// The whole file is read and its handle closed before parsing, so the XML reader works
			// on an in-memory string.
			System.IO.StreamReader sr = System.IO.File.OpenText( sFile );
			sContents = sr.ReadToEnd();
			sr.Close();

			System.IO.StringReader txtread = new System.IO.StringReader( sContents );
			XmlTextReader xr = new XmlTextReader( txtread );
			// A null XmlResolver stops the reader from fetching external resources named in the
			// document.
			xr.XmlResolver = null;
			// Indentation written by Save produces no nodes, so each Read() after a start tag
			// reaches that element's text or end tag directly.
			xr.WhitespaceHandling = WhitespaceHandling.None;

			string sNodeName = string.Empty;
			string sVal = string.Empty;
			while( xr.Read( ) )
			{
				bool bGood = false;
				// Only start tags set sNodeName; text, end tags and other nodes fall through. Each
				// element is therefore handled once, when the loop reaches its start.
				if( XmlNodeType.Element == xr.NodeType )
				{
					sNodeName = xr.Name;
					sVal = string.Empty;
					bGood = true;
				}

				if( bGood )
				{
					if( "AppID" == sNodeName )
					{
						// Read() moves from the start tag to the text node, whose Value is the
						// element's text.
						xr.Read( );
						sVal = xr.Value.ToString( );
						this.AppID = sVal;
					}
					else if( "LicenseCode" == sNodeName )
					{
						xr.Read( );
						sVal = DESEncryptor.Decrypt( xr.Value.ToString( ) );
						this.LicenseCode = sVal;
					}
					else if( "UsingSampleData" == sNodeName )
					{
						try
						{
							// Read() sits inside the try, so a bad value is logged together with
							// the text that was read, and UsingSampleData keeps its previous
							// value.
							xr.Read( );
							sVal = xr.Value.ToString( );
							this.UsingSampleData = Convert.ToBoolean( sVal );
						}
						catch( Exception ex )
						{
							MsgLog.MsgLog.AddMessage( string.Format( "Setting using sample data; Val: '{0}'; Error: {1}"
								, sVal, ex.Message ) );
						}
					}
					else if( "LastSyncAttempt" == sNodeName )
					{
						try
						{
							xr.Read( );
							sVal = xr.Value.ToString( );
							this.LastSyncAttempt = Convert.ToDateTime( sVal );
						}
						catch( Exception ex )
						{
							MsgLog.MsgLog.AddMessage( string.Format( "Setting last sync attempt; Date: {0}; Error: {1}"
								, sVal, ex.Message ) );
						}
					}
					else if( "LastSuccessfulSync" == sNodeName )
					{
						try
						{
							xr.Read( );
							sVal = xr.Value.ToString( );
							this.LastSuccessfulSync = Convert.ToDateTime( sVal );
						}
						catch( Exception ex )
						{
							MsgLog.MsgLog.AddMessage( string.Format( "Setting last successful sync; Date: {0}; Error: {1}"
								, sVal, ex.Message ) );
						}
					}
					else if( "InstallDate" == sNodeName )
					{
						try
						{
							xr.Read( );
							sVal = xr.Value.ToString( );
							this.InstallDate = Convert.ToDateTime( sVal );
						}
						catch( Exception ex )
						{
							MsgLog.MsgLog.AddMessage( string.Format( "Setting install date; Date: {0}; Error: {1}"
								, sVal, ex.Message ) );
						}
					}
					else if( "UserName" == sNodeName )
					{
						// On a self-closing <UserName/>, Read() would step onto the next node
						// instead of any text; the check leaves the property unchanged.
						if( false == xr.IsEmptyElement )
						{
							xr.Read( );
							sVal = xr.Value.ToString( );
							this.UserName = sVal;
						}
					}
					else if( "Password" == sNodeName )
					{
						if( false == xr.IsEmptyElement )
						{
							xr.Read( );
							try
							{
								sVal = DESEncryptor.Decrypt( xr.Value.ToString( ) );
								this.Password = sVal;
							}
							catch( Exception ex )
							{
								MsgLog.MsgLog.AddMessage( string.Format( "error decrypting password. Details: {0}", ex.Message ) );
							}
						}
					}
					else if( "Token" == sNodeName )
					{
						if( false == xr.IsEmptyElement )
						{
							xr.Read( );
							try
							{
								sVal = DESEncryptor.Decrypt( xr.Value.ToString( ) );
								this.Token = sVal;
							}
							catch( Exception ex )
							{
								MsgLog.MsgLog.AddMessage( string.Format( "error decrypting token. Details: {0}", ex.Message ) );
							}
						}
					}
					else if( "SyncInfoSavedInConfigs" == sNodeName )
					{
						xr.Read( );
						sVal = xr.Value.ToString( );
						try
						{
							SyncInfoSavedInConfigs = Convert.ToBoolean( sVal );
						}
						catch{ }
					}
					else if( "DataFilePath" == sNodeName )
					{
						xr.Read( );
						sVal = xr.Value.ToString( );
						this.DataFilePath = sVal;
					}
					else if( "CoName" == sNodeName )
					{
						xr.Read( );
						sVal = xr.Value.ToString( );
						this.CoName = sVal;
					}
					else if( "UserInterface" == sNodeName )
					{
						// Children are read in exactly the order Save writes them. ReadToFollowing
						// only moves forward, so a missing or moved element would send the search
						// into later elements.
						xr.ReadToDescendant( "AppName" );
						xr.Read( );
						this.AppName = xr.Value.ToString( );

						xr.ReadToFollowing( "Logo" );
						if( false == xr.IsEmptyElement )
						{
							xr.Read( );
							this.AppLogo = xr.Value.ToString( );
						}
						xr.ReadToFollowing( "Icon" );
						if( false == xr.IsEmptyElement )
						{
							xr.Read( );
							this.AppIcon = xr.Value.ToString( );
						}
						xr.ReadToFollowing( "DisplayForm" );
						if( false == xr.IsEmptyElement )
						{
							// DisplayForm's text is read past and discarded.
							xr.Read( );
						}
						xr.ReadToFollowing( "EnableScheduler" );
						if( false == xr.IsEmptyElement )
						{
							xr.Read( );
							try
							{
								EnableScheduler = Convert.ToBoolean( xr.Value.ToString( ) );
							}
							catch{ }
						}
						xr.ReadToFollowing( "DisplayInTaskBar" );
						if( false == xr.IsEmptyElement )
						{
							xr.Read( );
							try
							{
								DisplayInTaskBar = Convert.ToBoolean( xr.Value.ToString( ) );
							}
							catch{ }
						}
						xr.ReadToFollowing( "RequiresLogin" );
						if( false == xr.IsEmptyElement )
						{
							xr.Read( );
							try
							{
								RequiresLogin = Convert.ToBoolean( xr.Value.ToString( ) );
							}
							catch{ }
						}
					}
					else if( "SyncConfigs" == sNodeName )
					{
						// Clearing makes a load replace the sync entries rather than add to them;
						// Features and ExtFields below are appended to the existing lists instead.
						SyncConfigFiles.Clear( );

						xr.ReadToDescendant( "SyncTitle" );
						if( false == xr.IsEmptyElement )
						{
							xr.Read( );
							SyncTitle = xr.Value.ToString( );
						}

						do
						{
							// One pass per SyncConfig. ID text that is not an integer is ignored,
							// and oc.ID keeps the value a new OperationConfig starts with.
							OperationConfig oc = new OperationConfig();
							xr.ReadToFollowing( "ID" );
							if( false == xr.IsEmptyElement )
							{
								xr.Read( );
								try
								{
									oc.ID = Convert.ToInt32( xr.Value.ToString( ) );
								}
								catch{ }
							}
							xr.ReadToFollowing( "File" );
							if( false == xr.IsEmptyElement )
							{
								xr.Read( );
								oc.ConfigFile = xr.Value.ToString( );
							}
							// Example: "[%UserAppDataPath%]sync.xml" becomes
							// Application.UserAppDataPath, then a directory separator, then
							// "sync.xml".
							oc.ConfigFile = oc.ConfigFile.Replace( "[%UserAppDataPath%]", System.Windows.Forms.Application.UserAppDataPath + System.IO.Path.DirectorySeparatorChar );
							// A blank File, such as Save's placeholder, ends the whole SyncConfigs
							// loop, so no later entries are read.
							if( string.Empty == oc.ConfigFile )		//Don't add blank paths
							{
								break;
							}
							// If nothing exists at the configured path but a file of the same name
							// exists relative to the current directory, that file is copied to the
							// configured path.
							if( false == System.IO.File.Exists( oc.ConfigFile ) && System.IO.File.Exists( System.IO.Path.GetFileName( oc.ConfigFile ) ) )
							{
								//Try copying it to that location.
								System.IO.File.Copy( System.IO.Path.GetFileName( oc.ConfigFile ), oc.ConfigFile );
							}
							// A value with no directory separator, such as "sync.xml", is resolved
							// against the executing assembly's folder, giving that folder plus
							// "sync.xml".
							if( false == oc.ConfigFile.Contains( System.IO.Path.DirectorySeparatorChar.ToString( ) ) )		//If the configfile isn't a fully-qualified path
							{
								oc.ConfigFile = System.IO.Path.Combine( System.IO.Path.GetDirectoryName( System.Reflection.Assembly.GetExecutingAssembly( ).Location ), oc.ConfigFile );
							}
							SyncConfigFiles.Add( oc );
							// Checks the current node before reading on, then advances to this
							// item's </SyncConfig>. ReadToNextSibling then starts from that end
							// tag and either finds the next item or returns false at
							// </SyncConfigs>.
							do
							{
								if(	( "SyncConfig" == xr.Name )&&( XmlNodeType.EndElement == xr.NodeType ) )
								{
									break;
								}
							} while( true == xr.Read( ) );
						}
						while( xr.ReadToNextSibling( "SyncConfig" ) );
					}
					else if( "Features" == sNodeName )
					{
						// Same per-item pattern as SyncConfigs: read the children in saved order,
						// then skip to </Feature> before looking for the next sibling.
						do
						{
							Feature f = new Feature();
							xr.ReadToDescendant( "Name" );
							if( false == xr.IsEmptyElement )
							{
								xr.Read( );
								f.FeatureName = xr.Value.ToString( );
							}
							xr.ReadToFollowing( "IsEnabled" );
							if( false == xr.IsEmptyElement )
							{
								xr.Read( );
								// An empty IsEnabled, as in Save's placeholder, is not converted,
								// so the Feature keeps its default of enabled.
								if( string.Empty != xr.Value )
								{
									f.IsEnabled = Convert.ToBoolean( xr.Value.ToString( ) );
								}
							}
							xr.ReadToFollowing( "Value" );
							if( false == xr.IsEmptyElement )
							{
								xr.Read( );
								f.Value = xr.Value.ToString( );
							}
							// Features with an empty name are dropped; duplicate names are all
							// kept, and GetFeature returns the first.
							if( string.Empty != f.FeatureName )
							{
								this.FeatureList.Add( f );
							}

							do
							{
								if(	( "Feature" == xr.Name )&&( XmlNodeType.EndElement == xr.NodeType ) )
								{
									break;
								}
							} while( true == xr.Read( ) );
						}
						while( xr.ReadToNextSibling( "Feature" ) );
					}
					else if( "ExtFields" == sNodeName )
					{
						do
						{
							AppSpecificData ad = new AppSpecificData();
							xr.ReadToDescendant( "Name" );
							if( false == xr.IsEmptyElement )
							{
								xr.Read( );
								ad.Name = xr.Value.ToString( );
							}
							xr.ReadToFollowing( "Value" );
							if( false == xr.IsEmptyElement )
							{
								xr.Read( );
								ad.Value = xr.Value.ToString( );
							}
							// Entries without a name, such as Save's placeholder, are dropped.
							if( string.Empty != ad.Name )
							{
								this.AppSpecificData.Add( ad );
							}

							do
							{
								if(	( "ExtField" == xr.Name )&&( XmlNodeType.EndElement == xr.NodeType ) )
								{
									break;
								}
							} while( true == xr.Read( ) );
						}
						while( xr.ReadToNextSibling( "ExtField" ) );
					}
				}
			}
			xr.Close( );
		}
		/// <summary>
		/// Scans FeatureList in order and returns the first feature whose name matches exactly
		/// (case-sensitive), or null when none does.
		/// </summary>
		public Feature GetFeature( string sName )
		{
			foreach( Feature feature in this.FeatureList )
			{
				if( sName == feature.FeatureName )
				{
					return feature;
				}
			}

			return null;
		}

		#endregion

		#region Data Members
		/// <summary>
		/// Set only when Load finds an existing file; Save() uses it and writes nothing while it is
		/// empty.
		/// </summary>
		private string m_sFileLoc = string.Empty;
		protected string m_sAppID = string.Empty;
		protected string m_sLicenseCode = string.Empty;
		protected bool m_bUsingSampleData = false;
		/// <summary>
		/// Each date stays DateTime.MinValue until it is assigned or parsed by Load.
		/// </summary>
		protected DateTime m_dtLastSyncAttempt = DateTime.MinValue;
		protected DateTime m_dtLastSuccessfulSync = DateTime.MinValue;
		protected DateTime m_dtInstall = DateTime.MinValue;
		protected string m_sUserName = string.Empty;
		protected string m_sPassword = string.Empty;
		protected string m_sToken = string.Empty;
		protected bool m_bSyncInfoSavedInConfigs = false;
		protected string m_sDataFile = string.Empty;
		protected string m_sCoName = string.Empty;
		protected string m_sAppName = string.Empty;
		protected string m_sAppLogo = string.Empty;
		protected string m_sAppIcon = string.Empty;
		protected bool m_bEnableScheduler = false;
		/// <summary>
		/// The only boolean setting here that starts true.
		/// </summary>
		protected bool m_bDisplayInTaskBar = true;
		protected bool m_bRequiresLogin = false;
		/// <summary>
		/// The lists are created here; Load clears or appends to these same instances rather than
		/// replacing them.
		/// </summary>
		protected List<Feature> m_listFeatures = new List<Feature>();
		protected List<AppSpecificData> m_listAppData = new List<AppSpecificData>();
		protected List<OperationConfig> m_listConfigs = new List<OperationConfig>();
		protected string m_sSyncTitle = string.Empty;
		#endregion
	}

	/// <summary>
	/// Used to hold feature names and whether or not they are enabled.
	/// </summary>
	public class Feature
	{
		#region AccessSet
		public string FeatureName
		{
			get { return m_sFeatureName; }
			set { m_sFeatureName = value; }
		}
		public bool IsEnabled
		{
			get { return m_bEnabled; }
			set { m_bEnabled = value; }
		}
		/// <summary>
		/// Can hold any object when set in code; Save writes its ToString(), and Load puts back a
		/// string.
		/// </summary>
		public object Value
		{
			get { return m_oValue; }
			set { m_oValue = value; }
		}
		#endregion

		#region DataMembers
		protected string m_sFeatureName = string.Empty;
		/// <summary>
		/// A new feature starts enabled, so a loaded feature stays enabled unless its IsEnabled
		/// text says otherwise.
		/// </summary>
		protected bool m_bEnabled = true;
		protected object m_oValue = null;
		#endregion
	}

	/// <summary>
	/// A name/value pair stored as an ExtField element; Value is written via ToString() and comes
	/// back from Load as a string.
	/// </summary>
	public class AppSpecificData
	{
		#region AccessSet
		public string Name
		{
			get { return m_sName; }
			set { m_sName = value; }
		}
		public object Value
		{
			get { return m_oVal; }
			set { m_oVal = value; }
		}
		#endregion

		#region DataMembers
		protected string m_sName = string.Empty;
		protected object m_oVal = null;
		#endregion
	}
}
