/*
 * Runs one synchronization between a configured source and destination data provider, reporting
 * progress through a SyncUI and recording the outcome in a sync log entry and ErrorList.
 * SyncMgrAF.RunSync resolves the source path, builds or reuses the two DPFactory objects from the
 * Core.Config, initializes them and looks up QB company details. It then calls SyncData, destroys
 * the factories, reports the result, archives consumed input files and saves the last sync date.
 * SyncData creates the providers, reads records through SelectDataFromSrc, validates each one,
 * updates or inserts it at the destination, then calls PostProcess. FileManager.Instance() is
 * shared state that is pointed at source and destination files in turn, and derived managers
 * replace the providers, the selection or the whole record loop.
 */
using System;
using MsgLog;
using DataLog;
using Core;
using QuickBooksDP;
using DradeTo;
using DelimitedFileDP;
using DataProvider;
using DataMgr;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using AcctObj;


namespace SyncMgr
{
	/// <summary>
	/// Base for the sync managers: holds the UI used for progress and cancel checks, the company
	/// name and file found during a run, and ErrorList, whose count decides success in
	/// SyncMgrAF.RunSync.
	/// </summary>
	public abstract class SyncMgr
	{
		/// <summary>
		/// Set at construction. Used for progress messages and the cancel check, and at the end of
		/// a run to collect the progress text for the log entry.
		/// </summary>
		protected SyncUI m_frmUI;
		/// <summary>
		/// Filled by RunSync only when QB company details are found; otherwise stays empty.
		/// </summary>
		protected string m_sCoFileName = string.Empty;
		protected string m_sCoName = string.Empty;
		/// <summary>
		/// Lower-case singular operation name, set by RunSync from the config's OpType and used in
		/// per-record messages.
		/// </summary>
		protected string m_sSyncType;
		/// <summary>
		/// Plural operation name; most messages call ToLower on it before showing it.
		/// </summary>
		protected string m_sSyncTypePlural;
        /// <summary>
        /// Set when the UI reports a cancel during the record loop; RunSync then reports the cancel
        /// and skips both the success and the error summaries.
        /// </summary>
        protected bool m_bUserCancelledSync;
        /// <summary>
        /// One Error per failed record or caught exception. RunSync does not clear it, so entries
        /// left from an earlier run on the same instance still count against the next one.
        /// </summary>
        public ArrayList ErrorList = new ArrayList();

		public SyncMgr( SyncUI frmUI )
		{
			m_frmUI = frmUI;
		}

		/// <summary>
		/// Runs a whole synchronization and returns true on success.
		/// </summary>
		public abstract bool RunSync();
		
		/// <summary>
		/// Hook that SyncData calls after the record loop with every retrieved object, including
		/// those that failed.
		/// </summary>
		public virtual bool PostProcess( ArrayList arrListObj )
		{
			return true;
		}
		
		/// <summary>
		/// RunSync overwrites the backing field from the config's OpType, so a value set here
		/// before RunSync does not survive the run.
		/// </summary>
		public string SyncType
		{
			get
			{
				return m_sSyncType;
			}

			set
			{
				m_sSyncType = value;
			}
		}

		public string CompanyName
		{
			get
			{
				return m_sCoName;
			}
		}

		public string CompanyFileName
		{
			get
			{
				return m_sCoFileName;
			}
		}
	}

	/// <summary>
	/// Runs the full sync for any operation type and chooses factory classes by the provider enums
	/// in the config. Derived managers change behaviour by overriding SyncData or
	/// SelectDataFromSrc.
	/// </summary>
	public class SyncMgrAF : SyncMgr
	{
		protected string m_sPackage = string.Empty;
		protected string m_sAppName = string.Empty;
		/// <summary>
		/// When either factory is set through SetCustomSourceDPFactory or SetCustomDestDPFactory
		/// before RunSync, that side is not built from the config, but it is still initialized and
		/// destroyed like a built one.
		/// </summary>
		protected DPFactory m_dpFactoryDest;
		protected DPFactory m_dpFactorySrc;
		/// <summary>
		/// Created by SyncData from the factories unless a derived manager has already assigned
		/// them.
		/// </summary>
		protected DataProvider.DataProvider 	m_dpDest;
		protected DataProvider.DataProvider		m_dpSrc;
    	/// <summary>
    	/// Number of records retrieved in the current run; drives the progress step size and the
    	/// final summary.
    	/// </summary>
    	protected int							m_iTotalRecords;

        /// <summary>
        /// Must be assigned through Config before RunSync. The run writes back SyncStartTime,
        /// LastRun and the data file paths, and may clear SelectConditions.
        /// </summary>
        protected Core.Config               m_config;
		/// <summary>
		/// Input files whose records were read, collected by the XML folder branch of
		/// SelectDataFromSrc and moved to the archive folder after a successful run.
		/// </summary>
		protected List<string>				m_listDataFiles;

        protected ConfigManager m_configMgr = 
            new ConfigManager();
        /// <summary>
        /// Created fresh by each RunSync. It is left as an info entry marked "Unsuccessful" unless
        /// the run finishes with no cancel and no errors.
        /// </summary>
        protected SyncLogEntry m_SyncLogEntry;

		public SyncMgrAF( SyncUI frm ) : base( frm )
		{
			m_listDataFiles= new List<string>();
		}

		/// <summary>
		/// Must be called before RunSync to take effect; RunSync keeps any non-null factory.
		/// </summary>
		public void SetCustomSourceDPFactory( DPFactory dpFac )
		{
			m_dpFactorySrc = dpFac;
		}
	
		public void SetCustomDestDPFactory( DPFactory dpFac )
		{
			m_dpFactoryDest = dpFac;
		}
		
		/// <summary>
		/// Null until RunSync has started.
		/// </summary>
		public SyncLogEntry SyncLogEntry
		{
			get
			{
				return m_SyncLogEntry;
			}
		}

		public Core.Config Config
		{
			get
			{
				return m_config;
			}
			
			set
			{
				m_config = value;
			}
		}

		public string AppName
		{
			get
			{
				return m_sAppName;
			}
			
			set
			{
				m_sAppName = value;
			}
		}

        /// <summary>
        /// Created by RunSync only when data logging is enabled; the payments manager adds each
        /// processed payment to it.
        /// </summary>
        protected DataLog.DataLog m_logData;
        /// <summary>
        /// Order matters. The source path is resolved and checked, the factories are built and
        /// initialized, QB company details are read, SyncData runs, the factories are destroyed,
        /// and the result is reported before archiving and UpdateLastSyncDate. Returns false for a
        /// missing source, a failed initialization, a cancel, an exception or any recorded error.
        /// </summary>
        public override bool RunSync()
        {
            bool bRet = true;
            MsgLog.MsgLog.AddMessage("starting sync operation");

            // keep track of when the operation is starting
			m_config.SyncStartTime = System.DateTime.Now;

            // figure out what type we are performing
            m_sSyncType = EnumStr.eOperationTypeToString(
                m_config.OpType).ToLower();
            // The lower-case singular name is used inside sentences, and this plural is lowered
            // again wherever it is shown.
            m_sSyncTypePlural = EnumStr.eOperationTypeToStringPlural(
                m_config.OpType);

            // log a sync entry and start filling in the information
            m_SyncLogEntry = new MsgLog.SyncLogEntry();
            m_SyncLogEntry.EntryTypeString = String.Format("{0} sync",
                m_sSyncType);
			m_SyncLogEntry.Type = SyncLogEntry.eLogEntryType.eInfo;
			// Starts as failed, so every early return leaves the entry marked "Unsuccessful".
			m_SyncLogEntry.Summary = "Unsuccessful";
            
            // For an FTP source the file is downloaded first, and its local name replaces
            // DataFilePath before its existence is checked and the source factory
            // reads from it.
            string sSourceFile = m_config.DataSource.DataFilePath;
            // sSourceFile keeps the remote FTP name, so it can be restored before the config is
            // saved at the end.
            if(Core.eDataLocationType.FTP == 
                m_config.DataSource.DataLocation.DataLocationType)
            {
                m_config.DataSource.DataFilePath = 
                    m_configMgr.GetDownloadedFtpFilename(
                        m_config.DataSource, m_config.DataDirectory);
            }

            // check to see if the source data exists
			if(    String.Empty != m_config.DataSource.DataFilePath
                && false == File.Exists( m_config.DataSource.DataFilePath )
                && false == System.IO.Directory.Exists(
                    m_config.DataSource.DataLocation.DataFilePath) )
			{
				// Reached only when the path is non-empty, is not an existing file, and
				// DataLocation.DataFilePath is not an existing directory; an empty path passes the
				// check. Returning here skips UpdateLastSyncDate.
				m_frmUI.AddProgressMsg( string.Format( 
					"The source data does not exist. Expected location: {0}",
					m_config.DataSource.DataFilePath ) );
				MsgLog.MsgLog.AddMessage( string.Format(
					"Source data does not exist; file: {0}",
					m_config.DataSource.DataFilePath ) );
				return false;
			}

            // A destination provider other than these three leaves the factory null.
            if (null == m_dpFactoryDest)
            {
			    if (m_config.DataDestination.DataProvider ==
                    eDataProvider.eQuickBooks 
                    || m_config.DataDestination.DataProvider ==
                        eDataProvider.eQBOE)
			    {
				    // The QB factory takes the app name and the destination path as its company
				    // file; eQBOE additionally sets IsQBOE.
				    m_dpFactoryDest = new DPFactoryQB();
				    ((DPFactoryQB)m_dpFactoryDest).AppName = m_sAppName;
				    ((DPFactoryQB)m_dpFactoryDest).CoFile = 
					    m_config.DataDestination.DataFilePath;
				    m_sPackage = "QuickBooks";
                    if (eDataProvider.eQBOE ==
                        m_config.DataDestination.DataProvider)
                    {
                        ((DPFactoryQB)m_dpFactoryDest).IsQBOE = true;
                    }
			    }
			    else if (m_config.DataDestination.DataProvider == eDataProvider.eDRARITECXml)
			    {
				    // The export file name is stored both in the shared FileManager and in the
				    // factory, and its folder is created if missing so the writer can open it
				    // later.
				    m_dpFactoryDest = new DradeToFactory();

				    FileManager.Instance().DataFile = 
					    m_config.GetExportFileName();
				    ((DradeToFactory)m_dpFactoryDest).DataFile = 
					    m_config.GetExportFileName();

					string sPath = Path.GetDirectoryName( FileManager.Instance().DataFile );
					if( false == Directory.Exists( sPath ) )
					{
						Directory.CreateDirectory( sPath );
					}
                }
                else if (m_config.DataDestination.DataProvider ==
                    eDataProvider.eCSV)
                {
					// have to set the data file manager to the dest
					// location so we know where the output file is.
                    FileManager.Instance().DataFile = 
						Config.DataDestination.DataLocation.DataFilePath;
                    // The StreamWriter opens the export file now, replacing any existing file of
                    // that name. It is closed in RunSync's finally block after SyncData.
                    m_dpFactoryDest = new DelimitedDPFactory();
                    ((DelimitedDPFactory)m_dpFactoryDest).HasHeaderRow =
                        m_config.DataDestination.DataLocation.HeaderRow;
                    ((DelimitedDPFactory)m_dpFactoryDest).DataFieldsMap =
                        m_config.FieldsMap;
                    ((DelimitedDPFactory)m_dpFactoryDest).TextWriter =
                        new StreamWriter(m_config.GetExportFileName());
                }
            }

            // The source factory is built here only when no custom one was set.
            if (null == m_dpFactorySrc)
            {
                // we could be dealing with text or XML files for input
                if (m_config.DataSource.DataProvider == eDataProvider.eCSV
                    || m_config.DataSource.DataProvider == eDataProvider.eDRARITECXml)
                {
                    FileManager.Instance().DataFile =
                        m_config.DataSource.DataFilePath;
                    // IsSource marks the FileManager's current file as input for the file-based
                    // providers.
                    FileManager.Instance().IsSource = true;
                    if (m_config.DataSource.DataProvider ==
                        eDataProvider.eCSV)
                    {
                        // The StreamReader opens the source file immediately, so reading starts
                        // from an already open stream rather than a path.
                        m_dpFactorySrc = new DelimitedDPFactory();
                        ((DelimitedDPFactory)m_dpFactorySrc).DataFieldsMap =
                            m_config.FieldsMap;
                        ((DelimitedDPFactory)m_dpFactorySrc).HasHeaderRow =
                            m_config.DataSource.DataLocation.HeaderRow;
                        ((DelimitedDPFactory)m_dpFactorySrc).TextReader =
                            new StreamReader(m_config.DataSource.DataFilePath);
                    }
                    else if (m_config.DataSource.DataProvider ==
                        eDataProvider.eDRARITECXml)
                    {
                        // DataLocation.DataFilePath may be a folder; SelectDataFromSrc then points
                        // the factory's DataFile at each matching file in turn.
                        m_dpFactorySrc = new DradeToFactory();
                        ((DradeToFactory)m_dpFactorySrc).DataFile =
                            m_config.DataSource.DataLocation.DataFilePath;
                    }
                }
                else if (m_config.DataSource.DataProvider ==
                    eDataProvider.eQuickBooks
                    || m_config.DataSource.DataProvider ==
                        eDataProvider.eQBOE)
                {
                    m_dpFactorySrc = new DPFactoryQB();
                    ((DPFactoryQB)m_dpFactorySrc).AppName = m_sAppName;
                    ((DPFactoryQB)m_dpFactorySrc).CoFile = 
                        m_config.DataSource.DataFilePath;
                    if (eDataProvider.eQBOE ==
                        m_config.DataSource.DataProvider)
                    {
                        ((DPFactoryQB)m_dpFactorySrc).IsQBOE = true;
                    }
                }
                else if (eDataProvider.eFreshBooks == 
                    m_config.DataSource.DataProvider)
                {
                    m_dpFactorySrc = new FreshBooksDP.DPFactory();
                }

                // For ExportSalesReceipts only a source factory built here is initialized. The
                // general initialize step below and the destroy in the finally block are both
                // skipped for that type.
                if (eOperationType.ExportSalesReceipts == m_config.OpType
                    && null != m_dpFactorySrc)
                {
                    m_dpFactorySrc.Initialize(m_config);
                }
            }

            // Each factory is initialized before the company info lookup and SyncData. If either
            // fails both factories are destroyed, closing a delimited file's reader and writer,
            // and the run ends early with no sync log result written.
            if (eOperationType.ExportSalesReceipts != m_config.OpType)
            {
                // The FileManager points at the destination path while the factories initialize.
                FileManager.Instance().DataFile = 
                    Config.DataDestination.DataLocation.DataFilePath;
                // Only an eQuickBooks destination is named in this message; every other
                // destination gets the generic text.
                if (eDataProvider.eQuickBooks ==
                    m_config.DataDestination.DataProvider)
                {
                    m_frmUI.AddProgressMsg(
                        String.Format("Preparing {0} for {1}",
                        EnumStr.eDataProviderToString(
                        m_config.DataDestination.DataProvider),
                        m_sSyncTypePlural.ToLower()));
                }
                else
                {
                    m_frmUI.AddProgressMsg(String.Format(
                        "Preparing system for {0}",
                        m_sSyncTypePlural.ToLower()));
                }

                // The destination is initialized first, so a failing destination stops the run
                // before the source is touched.
                if (
                    false == m_dpFactoryDest.Initialize(m_config))
                {
                    m_frmUI.AddProgressMsg(
                        String.Format("Unable to initialize {0} correctly." +
                        " Please try again.", EnumStr.eDataProviderToString(
                        m_config.DataDestination.DataProvider)));
                    m_dpFactoryDest.Destroy();
                    m_dpFactorySrc.Destroy();
                    return false;
                }
                MsgLog.MsgLog.AddMessage(String.Format(
                    "{0} initialized properly", EnumStr.eDataProviderToString(
                    m_config.DataDestination.DataProvider)));
                if (
                    false == m_dpFactorySrc.Initialize(m_config))
                {
                    m_frmUI.AddProgressMsg(
                        String.Format("Unable to initialize {0} correctly." +
                        " Please try again.", EnumStr.eDataProviderToString(
                        m_config.DataSource.DataProvider)));
                    m_dpFactoryDest.Destroy();
                    m_dpFactorySrc.Destroy();
                    return false;
                }
                MsgLog.MsgLog.AddMessage(String.Format(
                    "{0} initialized properly", EnumStr.eDataProviderToString(
                    m_config.DataSource.DataProvider)));
                MsgLog.MsgLog.AddMessage(String.Format(
                    "data factories initialized properly"));
            }
            
            // if we have a QB file then we want to make sure that we will be
            // able to get the company file name associated with it.
            if (eDataProvider.eQuickBooks == m_config.DataSource.DataProvider
                || eDataProvider.eQuickBooks ==
                    m_config.DataDestination.DataProvider)
            {
                // Runs when eQuickBooks is on either side; eQBOE is not included. If no product
                // details come back, the company name and the paths stay unchanged.
                QBCompanyInfoDP dpCoInfo = new QBCompanyInfoDP();
                ProdDetails prodDetails = dpCoInfo.GetDetailedInfo();
                if (null != prodDetails)
                {
                    MsgLog.MsgLog.AddMessage(String.Format(
                        "QB Dest details: Ver={0}.{1}; Edition: {2}; Country: {3}",
                        prodDetails.MajorVer, prodDetails.MinorVer,
                        prodDetails.ProductName, prodDetails.Country));
                    m_sCoName = dpCoInfo.GetCompanyName();
                    m_sCoFileName = dpCoInfo.GetCoDataFileName();
                    // When both sides are eQuickBooks, only the source path is replaced because of
                    // the else-if.
                    if(eDataProvider.eQuickBooks
                        == m_config.DataSource.DataProvider)
                    {
                        m_config.DataSource.DataFilePath = m_sCoFileName;
                    }
                    else if(eDataProvider.eQuickBooks
                        == m_config.DataDestination.DataProvider)
                    {
                        m_config.DataDestination.DataFilePath = m_sCoFileName;
                    }
                }
            }

            // open up the data logging file if we can
            if (m_config.DataLog.IsEnabled)
            {
                // The data log is opened only when enabled, with its folder taken from the config.
                m_logData = new CSVDataLog();
                m_logData.LogFolder = m_config.DataLog.Location;
            }

            // A false result from SyncData without a cancel leaves bRet true at this point;
            // success is then decided by ErrorList. An exception escaping SyncData adds one Error.
            try
            {
                if (false == SyncData())
                {
                    if (true == m_bUserCancelledSync)
                    {
                        m_frmUI.AddProgressMsg("");
                        m_frmUI.AddProgressMsg(
                            "User cancelled synchronization process.");
                        bRet = false;
                    }
                }
            }
            catch (Exception e)
            {
                string sErrMsg = String.Format("An error occured during" + 
                    " the synchronization process. Details: {0}", e.Message);
                m_frmUI.AddProgressMsg(sErrMsg);
                MsgLog.MsgLog.AddMessage(sErrMsg);
                Error err = new Error();
                err.Details = e.Message;
                ErrorList.Add(err);
                bRet = false;
            }
            finally
            {
				// The factories are torn down whether SyncData succeeded or threw, except for
				// ExportSalesReceipts. A CSV destination's writer is closed first so its output is
				// flushed before Destroy.
				if( eOperationType.ExportSalesReceipts != m_config.OpType )
				{
					if (m_config.DataDestination.DataProvider ==
						eDataProvider.eCSV)
					{
						((DelimitedDPFactory)m_dpFactoryDest).TextWriter.Close();
					}
					m_dpFactoryDest.Destroy();
					m_dpFactorySrc.Destroy();
				}
            }
            // A cancel skips both summaries and archiving, but still reaches the log details and
            // UpdateLastSyncDate below.
            if (false == m_bUserCancelledSync)
            {
                if (0 == ErrorList.Count)
                {
                    // With zero records and no errors, the run still counts as successful and only
                    // a blank line is shown.
                    if (0 < m_iTotalRecords)
                    {
                        m_frmUI.AddProgressMsg(String.Format(
                            "All {0} processed correctly.\r\n",
                            m_sSyncTypePlural.ToLower()));
                    }
                    else
                    {
                        m_frmUI.AddProgressMsg(String.Empty);
                    }
                    bRet = true;
                    // LastRun takes the start time, not the finish time, so records changed during
                    // this run fall inside the next incremental selection in SelectDataFromSrc.
                    m_config.LastRun = m_config.SyncStartTime;
					m_SyncLogEntry.Type = SyncLogEntry.eLogEntryType.eSuccessOp;
					m_SyncLogEntry.Summary = "Successful";

                    // Input files are archived only for an XML source or a CSV source whose
                    // location type is Directory.
                    if ((eDataProvider.eDRARITECXml == m_config.DataSource.DataProvider)
                        || (m_config.DataSource.DataProvider ==
                            eDataProvider.eCSV
                            && eDataLocationType.Directory ==
                            m_config.DataSource.DataLocation.DataLocationType))
                    {
                        // When no files were collected, the configured path itself is archived,
                        // but only if it names an existing file.
                        if (0 == m_listDataFiles.Count
							&& File.Exists(m_config.DataSource.DataLocation.DataFilePath))
                        {
                            m_listDataFiles.Add(
                                m_config.DataSource.DataLocation.DataFilePath);
                        }

                        foreach (string sDataFile in m_listDataFiles)
                        {
                            FileInfo info = new FileInfo(sDataFile);
                            string sNewPath;
                            string sDate = DateTime.Now.ToString("yyyyMMddhhmmss");
                            string sArchiveFolder =
                                m_config.DataSource.DataLocation.ArchiveFolder;

                            // The archived name keeps the base name, appends a timestamp and keeps
                            // the extension, e.g. "C:\in\orders.xml" with archive folder "done"
                            // becomes "C:\in\done\orders_20240105031522.xml". The hour format "hh"
                            // is 12-hour with no AM/PM marker, so runs twelve hours apart in the
                            // same second produce the same name. A file name with no dot keeps
                            // its whole name before the timestamp.
                            sNewPath = Path.Combine(info.DirectoryName, sArchiveFolder, String.Format("{0}_{1}{2}",
                            Path.GetFileNameWithoutExtension(info.Name),
                            sDate, info.Extension));
                            // The archive subfolder sits beside each input file and is created on
                            // first use.
                            info = new FileInfo(sNewPath);
                            if (false == info.Directory.Exists)
                            {
                                System.IO.Directory.CreateDirectory(info.DirectoryName);
                            }

                            // Only a file that is already gone is ignored here; any other failure
                            // of the move propagates out of RunSync.
                            try
                            {
                                File.Move(sDataFile, sNewPath);
                            }
                            catch (FileNotFoundException)
                            {
                                // does not exist so we can move on
                            }
                        }

                    }
                }
                else // there were some errors so we will return false
                {
					// ErrorList can exceed the record count, for example when an exception caught
					// by RunSync adds one entry on top of the per-record errors. Example: 10
					// records with 3 errors gives "3 of 10 ... had errors".
					if( 0 == m_iTotalRecords 
						|| ErrorList.Count > m_iTotalRecords )
                    {
                        m_frmUI.AddProgressMsg(String.Format(
                            "There were errors entering {0}." +
                            " Please try again.\r\n", m_sSyncTypePlural.ToLower()));
                    }
                    else
                    {
                        m_frmUI.AddProgressMsg(String.Format(
                            "{0} of {1} {2} had errors and were not processed."
                            + " Please correct the errors and try again.\r\n",
                            ErrorList.Count, m_iTotalRecords,
                            m_sSyncTypePlural.ToLower()));
                    }
                    bRet = false;
                }
            }

            // Taken after the summaries, so the log details include the final message.
            m_SyncLogEntry.Details = m_frmUI.GetProgressMessages();

            // update the last sync date; an FTP source keeps its remote name
            if(Core.eDataLocationType.FTP ==
                m_config.DataSource.DataLocation.DataLocationType)
                m_config.DataSource.DataFilePath = sSourceFile;
            // Every path that reaches here saves the result, including a cancel; the early returns
            // above do not.
            ConfigManager configMgr = new ConfigManager();
            configMgr.UpdateLastSyncDate(m_config, bRet);
            
			return bRet;
		}

		/// <summary>
		/// Creates the providers, selects the records, then validates and writes each record to the
		/// destination. Returns false when a record throws or the user cancels. Records that fail
		/// validation, update or insert only add to ErrorList.
		/// </summary>
		public virtual bool SyncData()
		{
			bool bRet = true;

			// Providers that a derived manager has already set are kept.
			if( null == m_dpDest )
				m_dpDest = m_dpFactoryDest.CreateDP( m_config.OpType );
			if( null == m_dpSrc )
				m_dpSrc = m_dpFactorySrc.CreateDP( m_config.OpType );

			m_frmUI.AddProgressMsg( String.Format(
				"Retrieving {0}.  Please wait.", m_sSyncTypePlural.ToLower()));
            // The same FieldsMap is applied to a CSV source and to a CSV destination, together
            // with each side's own header-row setting.
            if (eDataProvider.eCSV == m_config.DataSource.DataProvider)
            {
                // The shared FileManager points at one file at a time, so it is set to the source
                // file before selection and to the destination file after it.
                FileManager.Instance().DataFile = 
					m_config.DataSource.DataLocation.DataFilePath;
                ((DelimitedDP)m_dpSrc).HasHeaderRow =
                    m_config.DataSource.DataLocation.HeaderRow;
                ((DelimitedDP)m_dpSrc).FieldMgr.Fields =
                    m_config.FieldsMap;
            }
            if(eDataProvider.eCSV == m_config.DataDestination.DataProvider)
            {
                ((DelimitedDP)m_dpDest).HasHeaderRow =
                    m_config.DataDestination.DataLocation.HeaderRow;
                ((DelimitedDP)m_dpDest).FieldMgr.Fields =
                    m_config.FieldsMap;
            }

            ArrayList retrievedObjs = SelectDataFromSrc();

            // With the records read, FileManager points at the destination; an XML destination
            // writes to the file it names.
            if(eDataProvider.eCSV == m_config.DataDestination.DataProvider)
				FileManager.Instance().DataFile = 
					m_config.DataDestination.DataLocation.DataFilePath;
            else if(eDataProvider.eDRARITECXml == m_config.DataDestination.DataProvider)
                FileManager.Instance().DataFile =
                    ((DradeToFactory)m_dpFactoryDest).DataFile;

			// The total includes records that later fail validation.
			m_iTotalRecords = retrievedObjs.Count;

			m_frmUI.AddProgressMsg(
				String.Format("Found {0} {1} to process",
				retrievedObjs.Count, m_sSyncTypePlural.ToLower()));

            // Progress step: under 15 records each record gets its own message; 15–49 uses steps
            // of 5, 50–199 steps of 10, and 200 or more steps of 20.
            int iMod = 1;
            if (15 <= m_iTotalRecords)
                iMod = 5;
            if (50 <= m_iTotalRecords)
                iMod = 10;
            if (200 <= m_iTotalRecords)
                iMod = 20;

            DataValidator dataValidator = new DataValidator(
                m_config, m_dpFactoryDest, m_frmUI);
            
            for( int i = 0; i < retrievedObjs.Count; i++ )
			{
				try
				{
					// A retrieved item that is not an AcctObj becomes null here and is passed to
					// Validate as such.
					AcctObj.AcctObj obj  = retrievedObjs[i] as AcctObj.AcctObj;

					// Validate takes the object by ref and may replace it. Records that fail
					// validation are skipped and counted as errors, so they are tried again.
					if (false == dataValidator.Validate(ref obj))
					{
						Error err = new Error();
						err.Details = string.Empty;
						ErrorList.Add( err );
						continue; // skip to the next
					}

                    // Example with 17 records and a step of 5: i=0 prints "1-5", i=5 prints
                    // "6-10", and i=15 computes 20, which is capped to 17 and prints "16-17". The
                    // message is skipped when the record at that index fails validation.
                    if (1 < iMod && 0 == i % iMod)
                    {
                        int iEndRange = (i / iMod * iMod) + iMod;
                        if (iEndRange > m_iTotalRecords)
                            iEndRange = m_iTotalRecords;
                        m_frmUI.AddProgressMsg(
                            String.Format("Processing {0} {1}-{2}",
                            m_sSyncTypePlural.ToLower(), i + 1, iEndRange));
                    }

					// The destination's Exists check alone decides between update and insert.
					if( true == m_dpDest.Exists( obj ) )
					{
                        if (1 == iMod)
                        {
                            m_frmUI.AddProgressMsg(String.Format(
                                "Updating {0} information", m_sSyncType.ToLower()));
                        }

						// A failed update is reported and added to ErrorList, so the run ends as
						// unsuccessful and LastRun stays put.
						if( false == m_dpDest.Update( obj ) )
						{
							m_frmUI.AddProgressMsg(
								String.Format("Could not update the information" +
								" for {0}. {1}. Details: {2}",
								m_sSyncType.ToLower(), obj.FullName,
								m_dpDest.ErrorMsg ) );
							Error err = new Error();
							err.Details = string.Empty; // already added this
							ErrorList.Add( err );
						}
					}
					else
					{
                        if (1 == iMod)
                        {
                            m_frmUI.AddProgressMsg(String.Format(
                                "Creating {0}", m_sSyncType.ToLower(),
                                EnumStr.eDataProviderToString(
                                    m_config.DataDestination.DataProvider)));
                        }
						// After a successful insert, LastInsertID fills ID if it is empty,
						// otherwise ExternalID if that is empty. Example: ID "" becomes the new
						// ID; if both are already set, neither changes.
						if( false == m_dpDest.Insert( obj ) )
						{
							m_frmUI.AddProgressMsg(
								String.Format("Could not create the {0} {1}. " +
								"Details: {2}.",
								m_sSyncType.ToLower(),
								obj.FullName, m_dpDest.ErrorMsg ) );
							Error err = new Error();
							err.Details = string.Empty; // already added this
							ErrorList.Add( err );
                        }
                        else
                        {
                            obj.Processed = true;
                            string sId = m_dpDest.LastInsertID;

                            // store local and remote id
                            if (string.Empty == obj.ID)
                            {
                                obj.ID = sId;
                            }
                            else if (string.Empty == obj.ExternalID)
                            {
                                obj.ExternalID = sId;
                            }

                            // A mapping is stored only after an insert, never after an update, and
                            // only when both IDs are non-empty. It is filed under the operation
                            // type's name.
                            if (m_config.UseIDMapping &&
                                string.Empty != obj.ID && string.Empty != obj.ExternalID)
                            {
                                IDMapper mapper = new IDMapper(
                                    EnumStr.eOperationTypeToString(
                                    m_config.OpType));
                                mapper.AddItem(new IDMap(obj.ID, obj.ExternalID));
                            }
                        }
					}
				}
				catch( Exception e )
				{
                    // The exception is reported and counted, and bRet becomes false. The continue
                    // below skips the cancel check for this record.
                    string sMessage = String.Format("An error occured" +
                        " during the synchronization. Details: {0}", e.Message);
                    m_frmUI.AddProgressMsg( sMessage );
                    MsgLog.MsgLog.AddMessage(sMessage);
					Error err = new Error();
                    err.Details = e.Message;
					ErrorList.Add( err );
					bRet = false;
					continue;
				}
                // The cancel is checked after each record that neither failed validation nor
                // threw. Returning here skips the "Mod12" reset and PostProcess.
                if (m_frmUI.CancelSync())
                {
                    m_bUserCancelledSync = true;
                    return false;
                }
			}

            if ("Mod12" == Config.DataSource.SelectConditions)
            {
                // don't want to store mod12 as the selection conditions
                // because that would mean that every run after we ran the
                // wizard would be mod12.
                Config.DataSource.SelectConditions = "";
            }
            
			// Its result does not change bRet.
			PostProcess( retrievedObjs );
			return bRet;
		}
		
		/// <summary>
		/// Conditions are tested in order: the 12-month transaction-date string, then an XML
		/// source, then "Mod12", then any condition other than "SELECT ALL" as an incremental read,
		/// and finally SelectAll.
		/// </summary>
		public virtual ArrayList SelectDataFromSrc()
        {
            ArrayList arrayObj = new ArrayList();
			// This test comes before the provider checks, so this condition wins for any source,
			// and the source provider is cast to QBInvoiceDP.
			if (m_config.DataSource.SelectConditions ==
                "TXN_DATE WITHIN 12 MONTHS")
            {
                DateTime endDateTime = System.DateTime.Now;
                DateTime startDateTime = endDateTime.AddMonths(-12);
                QBInvoiceDP localDP = (QBInvoiceDP)m_dpSrc;
                arrayObj = localDP.SelectByTxnDate(
                    startDateTime, System.DateTime.Now);
            }
            else if (eDataProvider.eDRARITECXml == m_config.DataSource.DataProvider)
            {
                // FileInfo.Extension includes the leading dot and is compared with DataFileExt as
                // an exact string. Each match repoints the factory's DataFile and reads it with
                // the same provider.
                if (Directory.Exists(
                    m_config.DataSource.DataLocation.DataFilePath))
                {
                    DirectoryInfo folder = new DirectoryInfo(
                        m_config.DataSource.DataLocation.DataFilePath);
                    FileInfo[] files = folder.GetFiles();
                    foreach (FileInfo file in files)
                    {
                        if (file.Extension ==
                            m_config.DataSource.DataLocation.DataFileExt)
                        {
                            ((DradeToFactory)m_dpFactorySrc).DataFile =
                                file.FullName;
                            try
                            {
                                ArrayList tempArray = m_dpSrc.SelectAll();
                                if (null != tempArray && 0 < tempArray.Count)
                                {
                                    arrayObj.AddRange(tempArray);
                                    // Only files that produced records are collected for
                                    // archiving. A file that throws is only logged and does not
                                    // add to ErrorList.
                                    m_listDataFiles.Add(file.FullName);
                                }
                            }
                            catch (Exception ex)
                            {
                                MsgLog.MsgLog.AddMessage(
                                    string.Format("Exception reading file" +
                                    " '{0}'. Details: {1}",
                                    file.FullName, ex.Message));
                            }
                        }
                    }
                }
                else
                {
                    // A path that is not an existing folder is read as one file.
                    return m_dpSrc.SelectAll();
                }
            }
            else if ("Mod12" == Config.DataSource.SelectConditions)
            {
                // The window starts at midnight today minus twelve months. QB sources use the
                // overload whose third argument is false.
                DateTime modTime = DateTime.Today.AddMonths(-12);
                if (m_config.DataSource.DataProvider ==
                    eDataProvider.eQuickBooks)
                    return ((QuickBooksDP.QuickBooksDP)m_dpSrc).
                        SelectByModTime(modTime, DateTime.Now, false);
                return m_dpSrc.SelectByModTime(modTime, DateTime.Now);
            }
            else if ("SELECT ALL" != Config.DataSource.SelectConditions)
            {
                // Parses as 1 January 1985 under either day-month order. A LastRun of MinValue
                // means no successful run, so everything modified since that date is read.
                DateTime modTime = DateTime.Parse("1/1/1985");
                
                if (DateTime.MinValue != m_config.LastRun)
                    modTime = m_config.LastRun;

                if (m_config.DataSource.DataProvider ==
                    eDataProvider.eQuickBooks)
                    return ((QuickBooksDP.QuickBooksDP)m_dpSrc).
                        SelectByModTime(modTime, DateTime.Now, false);
                return m_dpSrc.SelectByModTime(modTime, DateTime.Now);
            }
            else
            {
                return m_dpSrc.SelectAll();
            }

            // Reached only by the 12-month transaction-date branch and the XML folder branch.
            return arrayObj;
		}
		
        /// <summary>
        /// Runs the source's post-processing first, then the destination's. When both exist, the
        /// destination's result is returned.
        /// </summary>
        public override bool PostProcess( ArrayList arrListObj )
		{
			bool bRet = true;
			
			if( null != m_dpSrc )
				bRet = m_dpSrc.PostProcess( arrListObj );
			
			if( null != m_dpDest )
				bRet = m_dpDest.PostProcess( arrListObj );

			return bRet;
		}
	}

	/// <summary>
	/// Supports only a QB source with an XML destination and supplies its own providers. Because
	/// they are non-null, base SyncData keeps them instead of creating new ones.
	/// </summary>
	public class SyncMgrTxnSummary : SyncMgrAF
	{
		public SyncMgrTxnSummary( SyncUI frm ) : base( frm )
		{
		}
		
		public override bool SyncData()
		{
			// set up the initial values
			if( eDataProvider.eQuickBooks != m_config.DataSource.DataProvider
				|| eDataProvider.eDRARITECXml != m_config.DataDestination.DataProvider )
			{
				throw new Exception( "TxnSummary is only supported for QB to XML" );
			}
			
			// Assigned before calling the base method, so the base does not call the factories'
			// CreateDP.
			m_dpSrc = new QuickBooksDP.QBTxnSummaryDP();
			m_dpDest = new DradeTo.TxnSummaryDP();
			
			// do the rest of the work for sync data here
			return base.SyncData();
		}
	}

	/// <summary>
	/// Adds no behaviour and runs as SyncMgrAF.
	/// </summary>
	public class SyncMgrTxns : SyncMgrAF
	{
		public SyncMgrTxns( SyncUI frm ) : base( frm )
		{
		}
	}

	public class SyncMgrChecks : SyncMgrAF
	{
		public SyncMgrChecks( SyncUI frm ) : base( frm )
		{
		}
	}

	/// <summary>
	/// Replaces the whole record loop. There is no validation, no cancel check, no ID mapping and
	/// no PostProcess call. For QB destinations each payment's customer is saved and its payment
	/// method is resolved first.
	/// </summary>
	public class SyncMgrPayments : SyncMgrAF
	{
		public SyncMgrPayments( SyncUI frm ) : base( frm )
		{
		}

		public override bool SyncData ()
		{
			// setup the data providers
			bool bRet = true;
			// These are always created through CreatePaymentDP, replacing any providers already
			// set.
			m_dpSrc = m_dpFactorySrc.CreatePaymentDP();
			m_dpDest = m_dpFactoryDest.CreatePaymentDP();
			
			m_frmUI.AddProgressMsg( String.Format(
				"Retrieving {0}.  Please wait.", EnumStr.eOperationTypeToStringPlural(m_config.OpType))); 
			ArrayList payments = SelectDataFromSrc();
			// A null selection counts as success with nothing processed and leaves the record
			// total unchanged.
			if( null == payments )
			{
				return true;
			}

			m_iTotalRecords = payments.Count;
			m_frmUI.AddProgressMsg( String.Format(
				"Processing {0} {1}(s)", payments.Count,  m_sSyncType ) ); 

			// get the payment methods, so we can set the payment type IDs correctly
			// must be via id not name
			ArrayList payMethArray = null;
            // Payment methods are loaded only for an eQuickBooks destination, not eQBOE. A failed
            // load is logged and leaves payMethArray null, so method IDs stay as they came.
            if (eDataProvider.eQuickBooks == m_config.DataDestination.DataProvider)
            {
                PaymentMethodDP dpPayMeth = new PaymentMethodDP();
                try
                {
                    payMethArray = dpPayMeth.SelectAll(true);
                }
                catch (Exception e)
                {
                    MsgLog.MsgLog.AddMessage(e);
                }
            }

			for( int i = 0; i < payments.Count; i++ )
			{
				try
				{
					Payment obj = (Payment)payments[i];
                    if (eDataProvider.eQuickBooks == m_config.DataDestination.DataProvider
                        || eDataProvider.eQBOE == m_config.DataDestination.DataProvider)
                    {
                        // A payment with a card number copies its card details and payment method
                        // onto the customer before the customer is saved below.
                        if (string.Empty != obj.CCTxnInfo.CreditCardNum)
                        {
                            obj.Customer.CCInfo.CCInfo = obj.CCTxnInfo;
                            obj.Customer.CCInfo.PaymentType = obj.PaymentMethodRef;
                            m_frmUI.AddProgressMsg(String.Format(
                                "Attaching credit card information to customer record"));
                        }
                        DataProvider.DataProvider customerDP =
                            m_dpFactoryDest.CreateCustomerDP();
                        if (customerDP.Exists(obj.Customer))
                        {
                            customerDP.Update(obj.Customer);
                        }
                        else
                        {
                            customerDP.Insert(obj.Customer);
                        }
                        string sPayMethFullName = obj.PaymentMethodRef.FullName;
                        if (string.Empty != sPayMethFullName && null != payMethArray)
                        {
                            for (int iPayMethi = 0; iPayMethi < payMethArray.Count; iPayMethi++)
                            {
                                AcctObjRef aObjPayMeth = payMethArray[iPayMethi] as AcctObjRef;
                                // With duplicate full names the last match wins. The method's ID
                                // goes into the payment's method reference.
                                if (sPayMethFullName == aObjPayMeth.FullName)
                                {
                                    obj.PaymentMethodRef.ID = aObjPayMeth.ID;
                                }
                            }
                        }
                    }

                    // The payment is written only when merchant services are enabled or it carries
                    // no card number. Otherwise it is only marked processed and data-logged.
                    // Example: a card payment with UseQBMerchantSvcs off is never sent to the
                    // destination.
                    if (m_config.UseQBMerchantSvcs
                        || string.Empty == obj.CCTxnInfo.CreditCardNum)
                    {
                        if (m_dpDest.Exists(obj))
                        {
                            m_frmUI.AddProgressMsg(String.Format(
                                "processing payment information"));

                            if (false == m_dpDest.Update(obj))
                            {
                                m_frmUI.AddProgressMsg(
                                    String.Format("Could not update the information for payment {0}. Details: {1}", obj.FullName, m_dpDest.ErrorMsg));
                                Error err = new Error();
                                err.Details = string.Empty; // already added this
                                ErrorList.Add(err);
                                bRet = false;
                            }
                        }
                        else
                        {
                            m_frmUI.AddProgressMsg(String.Format(
                                "Creating payment for {1}: {0:c}",
                                obj.TotalAmount,
                                obj.Cust.Name));

                            // On success the payment is data-logged and the source's sync status
                            // is updated. A failed status update adds an Error but leaves bRet
                            // true.
                            if (false == m_dpDest.Insert(obj))
                            {
                                m_frmUI.AddProgressMsg(
                                    String.Format(
                                    "Could not create the payment {0}. Details: {1}." +
                                    "\nCannot create the {2}",
                                    obj.FullName, m_dpDest.ErrorMsg, m_sSyncType));
                                Error err = new Error();
                                err.Details = string.Empty; // already added this
                                ErrorList.Add(err);
                                bRet = false;
                            }
                            else
                            {
                                obj.Processed = true;
                                if (m_config.DataLog.IsEnabled)
                                {
                                    m_logData.AddDataObj(obj);
                                }
                                if (false == m_dpSrc.UpdateSyncStatus(obj))
                                {
                                    Error err = new Error();
                                    err.Details = string.Empty; // already added this
                                    ErrorList.Add(err);
                                }
                            }
                        }
                    }
                    else
                    {
                        obj.Processed = true;
                        if (m_config.DataLog.IsEnabled)
                        {
                            m_logData.AddDataObj(obj);
                        }
                    }
				}
				catch( Exception e )
				{
                    // Unlike the base loop, an exception here lets the loop carry on with the next
                    // payment.
                    string sMessage = String.Format("An error occured" +
                        " during the synchronization. Details: {0}", e.Message);
                    m_frmUI.AddProgressMsg( sMessage );
                    MsgLog.MsgLog.AddMessage(sMessage);
					Error err = new Error();
                    err.Details = e.Message;
					ErrorList.Add( err );
					bRet = false;
				}
			}
			return bRet;
		}
	}

	public class SyncMgrPOs : SyncMgrAF
	{
		public SyncMgrPOs( SyncUI frm ) : base( frm )
		{
		}
	}

	/// <summary>
	/// Adds a "PRODUCTS_ONLY" selection for QB sources and otherwise falls back to the base
	/// selection.
	/// </summary>
	public class SyncMgrItem : SyncMgrAF
	{
		public SyncMgrItem( SyncUI frm ) : base( frm )
		{
		}

        public override ArrayList SelectDataFromSrc()
        {
            // Incremental from LastRun, or from 1 January 1985 when there has been no successful
            // run, using the QB overload with true as its third argument.
            if ("PRODUCTS_ONLY" == m_config.DataSource.SelectConditions
                && eDataProvider.eQuickBooks == m_config.DataSource.DataProvider)
            {
                DateTime modTime = DateTime.Parse("1/1/1985");

                if (DateTime.MinValue != m_config.LastRun)
                    modTime = m_config.LastRun;

                return ((QuickBooksDP.QuickBooksDP)m_dpSrc).
                    SelectByModTime(modTime, DateTime.Now, true);
            }
            return base.SelectDataFromSrc();
        }
	}
}
