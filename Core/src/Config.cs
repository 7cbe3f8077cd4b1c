/*
 * Holds one transfer job's settings: a source and destination endpoint, a field map, schedule
 * strings, run timestamps and flags. It also checks them before use and names the export file.
 * Validate asks the source and destination to validate themselves; they in turn ask their
 * DataLocation and LoginInfo. Every failure is gathered into one caller-supplied message, indented
 * one more tab per level by InsertTabs. GetExportFileName builds a timestamped path from the
 * destination's DataFilePath and this config's FileName. Setting DataDirectory copies the value
 * into whichever source and destination objects are assigned at that moment.
 */
using System;
using System.Collections.Generic;

namespace Core
{
	public class Config
	{
    #region Members

    #region Static Members

    /// <summary>
    /// A constant, so VersionNumber returns the same value for every instance.
    /// </summary>
    protected const string m_VersionNumber = "1.1";

    #endregion

    #region Protected Members
    protected string m_strFileName;
    protected eOperationType m_OpType;
    protected bool m_HasHeaderRow;
    protected ePeriodicChoice m_PeriodicChoice;
    protected int m_PeriodicValue;
    protected ePeriodicType m_PeriodicType;
    protected string m_ScheduleInterval;
    protected string m_ScheduleTime;
    /// <summary>
    /// The FieldsMap setter may replace this list with null; Validate treats null the same as an
    /// empty map.
    /// </summary>
    protected List<DataField> m_FieldsMap = new List<DataField>();
    /// <summary>
    /// Both timestamps stay DateTime.MinValue until a caller assigns them; nothing in this class
    /// updates them.
    /// </summary>
    protected DateTime m_LastRun = DateTime.MinValue;
    protected DateTime m_LastAttempt = DateTime.MinValue;
    /// <summary>
    /// Both endpoints start as new objects whose provider and location type are eNull, so
    /// GetExportFileName throws until the destination's location type is set.
    /// </summary>
    protected DataSourceDest m_DataSource = new DataSourceDest();
    protected DataSourceDest m_DataDestination = new DataSourceDest();
    protected string m_DataDirectory = "";
    protected Dictionary<string, string> m_ExternalFields = new Dictionary<string, string>();
    protected DataLog m_logData = new DataLog();

    protected bool m_bSilentMode;
    protected bool m_bUseIDMapping;
    protected bool m_bUseQBMerchantSvcs;
    protected bool m_bCheckUseForAllItems;
    /// <summary>
    /// Captures the moment this Config was constructed; SyncStartTime can overwrite it.
    /// </summary>
    protected DateTime m_raldaLioStart = DateTime.Now;


    #endregion

    #endregion

    #region Constructors
    public Config(){}
    #endregion

    #region Public Properties

    public bool SilentMode
    {
      get { return m_bSilentMode; }
      set { m_bSilentMode = value; }
    }

    public bool UseIDMapping
    {
      get { return m_bUseIDMapping; }
      set { m_bUseIDMapping = value; }
    }
    public bool UseQBMerchantSvcs
    {
      get { return m_bUseQBMerchantSvcs; }
      set { m_bUseQBMerchantSvcs = value; }
    }
    public string VersionNumber
    {
      get
      {
        return m_VersionNumber;
      }
    }

    public DataSourceDest DataSource
		{
			// A newly assigned source does not inherit DataDirectory; set DataDirectory again
			// after replacing either endpoint.
			set
			{
				m_DataSource=value;
			}
			get
			{
				return m_DataSource;
			}
		}

    public DataSourceDest DataDestination
		{
			set
			{
				m_DataDestination=value;
			}
			get
			{
        return m_DataDestination;
			}
		}

    public DateTime LastRun
		{
			set
			{
				m_LastRun=value;
			}
			get
			{
				return m_LastRun;
			}
		}

    public DateTime LastAttempted
        {
            set
            {
                m_LastAttempt = value;
            }
            get
            {
                return m_LastAttempt;
            }
        }

    public string ScheduleTime
		{
			set
			{
				m_ScheduleTime=value;
			}
			get
			{
				return m_ScheduleTime;
			}
		}

    public string ScheduleInterval
		{
			set
			{
				m_ScheduleInterval=value;
			}
			get
			{
				return m_ScheduleInterval;
			}
		}

    public string FileName
		{
			set
			{
				m_strFileName = value;
			}
			get
			{
        return m_strFileName;
			}
		}

    public eOperationType OpType
		{
			set
			{
				m_OpType = value;
			}
			get
			{
        return m_OpType;
			}
		}

    public List<DataField> FieldsMap
		{
			set
			{
				m_FieldsMap = value;
			}
			get
			{
				return m_FieldsMap;
			}
		}
    public string DataDirectory
    {
      set
      {
        m_DataDirectory = value;
        // Pushed into the endpoint objects current now; a later DataSource or DataDestination
        // assignment brings in an object whose DataDirectory is not updated.
        m_DataDestination.DataDirectory = value;
        m_DataSource.DataDirectory = value;
      }
      get
      {
        return m_DataDirectory;
      }
    }
    public DateTime SyncStartTime
    {
      get { return m_raldaLioStart; }
      set { m_raldaLioStart = value; }
    }
    public Dictionary<string,string> ExternalFields
    {
     get { return m_ExternalFields; }
     set { m_ExternalFields = value; }
    }
    public DataLog DataLog
    {
      set { m_logData = value; }
      get { return m_logData; }
    }
    public bool CheckUseForAllItems
    {
      get { return m_bCheckUseForAllItems; }
      set { m_bCheckUseForAllItems = value; }
    }
   

    #endregion

    #region Public Static Methods

    //utility method for logging multi-line strings
    //in an ordered fashion
    public static string InsertTabs(string sSource)
    {
        string output = "";
        // The NewLine delimiter makes SplitString split on "\r" and drop a leading "\n". For
        // example, "a\r\nb" becomes "\ta\r\n\tb\r\n", and a trailing newline adds a final line
        // holding only a tab.
        string[] rows = DataFieldMgr.SplitString(sSource, Environment.NewLine);
        for (int i = 0; i < rows.Length; i++)
        {
            output += "\t" + rows[i] + Environment.NewLine;
        }
        return output;
    }

    #endregion

    #region Public Methods
    /// <summary>
    /// Messages are appended with +=, never cleared, so callers pass an empty string to get only
    /// this run's errors.
    /// </summary>
    public bool Validate(ref string sErrMsg)
		{
			bool bValid = true;
      string sSrcErrMsg = "";
      string sDestErrMsg = "";

      //if we're in custom mode we don't need to validate anything,
      //we assume they have the credentials to operate on
      if( eOperationType.eCustom == OpType )
      {
        // Custom operations return valid before any check, including the endpoints and the field
        // map.
        return true;  
      }

      // Source and destination are both checked even when the first fails, so the message lists
      // every problem.
      if( false == DataSource.Validate( ref sSrcErrMsg ) )
      {
        sErrMsg += "Data Source:" + Environment.NewLine;
        sErrMsg += InsertTabs( sSrcErrMsg );
        bValid = false;
      }

      if( false == DataDestination.Validate( ref sDestErrMsg ) )
      {
        sErrMsg += "Data Destination:" + Environment.NewLine;
        sErrMsg += InsertTabs( sDestErrMsg );
        bValid = false;
      }

			//only need to validate fields mapping if one of the sources is csv
      if( eDataProvider.eCSV == DataSource.DataProvider ||
        eDataProvider.eCSV == DataDestination.DataProvider )
			{
        string sFieldsMapErrMsg = "";

		    // An empty or null map is reported on its own; the required-fields check runs only
		    // when the map has entries.
		    if( ( m_FieldsMap == null ) || ( 0 == m_FieldsMap.Count ) )
        {
          sErrMsg += "The data file must be mapped to properly import/export data.";
          sErrMsg += Environment.NewLine;
          bValid = false;
        }
        else if( !DataFieldMgr.CheckRequiredFields( FieldsMap, OpType, ref sFieldsMapErrMsg ) )
        {
            sErrMsg += "Missing required fields in fields map:";
            sErrMsg += Environment.NewLine;
            sErrMsg += InsertTabs( sFieldsMapErrMsg );
            bValid = false;
        }
			}

			return bValid;
		}

    /// <summary>
    /// Returns the destination path unchanged unless it is empty or an existing directory; in those
    /// cases a new timestamped file name inside that folder is returned.
    /// </summary>
    public string GetExportFileName()
    {
      if( ( eDataLocationType.FTP == DataDestination.DataLocation.DataLocationType ) ||
        ( eDataLocationType.Local == DataDestination.DataLocation.DataLocationType ) )
      {
        string sDir = "";
        sDir = DataDestination.DataFilePath;
        // A non-empty path that does not exist, or an existing file, falls through to be returned
        // as is.
        if( string.Empty == sDir || System.IO.File.Exists( sDir ) || System.IO.Directory.Exists( sDir ) )
        {
          if( string.Empty == sDir ||
            ( System.IO.FileAttributes.Directory == ( System.IO.FileAttributes.Directory & System.IO.File.GetAttributes( sDir ) ) ) )
          {
				    string sFileName;
            System.IO.FileInfo fi;
            if( string.Empty == sDir )
            {
              // With no destination path, the export goes beside the config file; FileInfo
              // resolves a relative FileName against the current directory.
              fi = new System.IO.FileInfo( FileName );
              sDir = fi.Directory.FullName;
            }

            // Strips as many trailing characters as ConfigManager.FileExtension has without
            // checking they match; a FileName shorter than that makes Substring throw
            // ArgumentOutOfRangeException.
            string sFileBase = FileName.Substring(0, FileName.Length - ConfigManager.FileExtension.Length );
            // With no separator in the name, LastIndexOf gives -1 and the whole base is kept.
            int iLastFileIndex = sFileBase.LastIndexOf( System.IO.Path.DirectorySeparatorChar );
            string sLastFile = sFileBase.Substring( iLastFileIndex + 1 );
            // For a base of "jobs\Orders", this gives folder\AF_EXP_Orders_ followed by the
            // four-digit year.
            sFileName = System.IO.Path.Combine( sDir, "AF_EXP_" + sLastFile + "_" + DateTime.Now.Year );
            // Month 3 and day 7 give "0307", so the date part reads yyyyMMdd.
            sFileName += GetTwoDigitIntegerString( DateTime.Now.Month ) + GetTwoDigitIntegerString( DateTime.Now.Day );
            // DateTime.Now is read on each use, so the parts can come from different moments.
            sFileName += "_" + DateTime.Now.ToString( "HHmmss" );

				    // Only CSV and eDRARITECXml destinations get an extension; any other provider
				    // throws here.
				    if( eDataProvider.eCSV == DataDestination.DataProvider ) //csv file
				    {
					    sFileName += ".csv";
				    }
				    else if( eDataProvider.eDRARITECXml == DataDestination.DataProvider ) //xml file
				    {
					    sFileName += ".xml";
				    }
            else
            {
				      throw new Exception( "GetExportFileName called with Destination data provider of eQuickBooks or eNull");
					  }
            // The built name is returned through sDir, the same variable as the unchanged-path
            // case.
            sDir = sFileName;
			    }
        }
        return sDir;
      }
      else
      {
        // Location types other than FTP and Local cannot produce an export file name.
        throw new Exception( "GetExportFileName called with Destination data location type of eURL or eNull" );
      }
    }

		#endregion

    #region Protected Help Methods
    /// <summary>
    /// Pads 1–9 with a leading zero and returns 10–99 unchanged; anything else, such as 0 or 100,
    /// gives an empty string.
    /// </summary>
    protected string GetTwoDigitIntegerString( int i )
    {
      if( i > 0 && i < 10 )
      {
        return "0" + i.ToString();
      }
      else if( i >= 10 && i < 100 )
      {
        return i.ToString();
      }
      else
        return "";
    }
    #endregion
  }
}
