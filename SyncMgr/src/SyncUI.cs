using System;
using System.Collections;
using System.Windows.Forms;
using System.Threading;
using System.Reflection;

using Core;
using MsgLog;
using DataProvider;

namespace SyncMgr
{
	/// <summary>
	/// Callbacks used by the synchronization process to report progress and results to the user interface.
	/// </summary>
	public interface SyncUI
	{
		/// <summary>
		/// Contract between a sync run and its host. MasterThread and SyncThread call these from
		/// worker threads, never from the UI thread.
		/// </summary>
		void AddProgressMsg(string sMsg);
		string GetProgressMessages();
		void SyncSucceeded();
		void SyncFailed();
		bool CancelSync();
		void SetOperationID(int iID);
	}//SyncUI

	/// <summary>
	/// Default implementation of the SyncUI interface 
	/// Host applications should use this or call SyncMgr to avoid having to call lots of functions.
	/// 
	/// If the application will be collection selections from the user about what config files to run.
	/// Operation id is an alias associated with operation type in the application configuration.
	/// </summary>
	public class SyncForm : Form, SyncUI
	{

		#region protected members
		/// <summary>
		/// One SyncLogEntry per config file whose sync finished without an exception. MasterThread
		/// reads these to choose the type of the combined log entry.
		/// </summary>
		protected ArrayList			m_SyncLogEntries = new ArrayList();
		protected ArrayList			m_ConfigFiles	 = new ArrayList();
		protected string			m_sAppName		 = string.Empty;
		protected string			m_sDataDirectory = "";

		/// <summary>
		/// Result of the most recent SyncThread. MasterThread reads it right after Join, so each
		/// config file overwrites the previous file's value.
		/// </summary>
		protected bool				m_bSuccess;
		protected AppConfig			m_cfgApp		  = new AppConfig(); //holds application info from primary configuraion
		protected SyncMgrAF			m_syncMgrCustom		  = null;

		/// <summary>
		/// CancelSync returns this flag. Nothing in this class sets it.
		/// </summary>
		protected bool				m_bSyncCanceled = false;
		protected int				m_iOperationID	  = 0;

		#endregion

		#region public methods

		/// <summary>
		/// Constructor
		/// </summary>
		public SyncForm()
		{

		}

		/// <summary>
		/// Gets or sets the configuraion for the application using SyncUI; 
		/// </summary>
		public AppConfig AppConfig
		{
			get{return m_cfgApp;}
			set{m_cfgApp = value;}
		}

		public Form GetForm()
		{
			return this;
		}
		
		/// <summary>
		/// Adds a progress message to the UI
		/// </summary>
		/// <param name="sMsg"></param>
		public virtual void AddProgressMsg(string sMsg)
		{
			// MasterThread and SyncThread call this, so a subclass must override it or the sync
			// thread throws.
			throw new NotImplementedException("Method not implemented");
		}
		
		/// <summary>
		/// Retrieves the accumulated messages
		/// </summary>
		/// <returns></returns>
		public virtual string GetProgressMessages()
		{
			// Must be overridden. MasterThread stores its return value as the details of the
			// combined log entry.
			throw new NotImplementedException("Method not implemented");
		}

		/// <summary>
		/// Callback that signals to the UI that the synchronization has completed successfully.
		/// </summary>
		public virtual void SyncSucceeded()
		{
			throw new NotImplementedException("Method not implemented");
		}

		/// <summary>
		/// Callback used to signal to the UI that the synchronization failed.
		/// </summary>
		public virtual void SyncFailed()
		{
			throw new NotImplementedException("Method not implemented");
		}

		
		/// <summary>
		/// Called by the synchronization process to check whether the user wants to cancel
		/// the synchronization. We are using a default implementation, so simply return the 
		/// m_bSyncCanceled flag. If we were going to display a dialog asking the user whether
		/// he really wants to cancel, this would be the place to do it. 
		/// </summary>
		/// <returns></returns>
		public virtual bool CancelSync()
		{
			// Polled from the sync threads, not the UI thread.
			return m_bSyncCanceled;
		}
		
		/// <summary>
		/// Used to add the name of a config file to use for running a sync operation
		/// </summary>
		/// <param name="fileName"></param>
		public void AddConfigFile(string fileName)
		{
			m_ConfigFiles.Add(fileName);
		}

		/// <summary>
		/// Is called by the sync thread before running the sync.  Meant to be overridden to specify 
		/// Custom data providers that would extend those built-in to the program. 
		/// </summary>
		/// <param name="syncMgr">reference to the sync manager that will run the operation</param>
		public virtual void SetupCustomDataProviders(SyncMgrAF syncMgr)
		{
		}//SetupCustomDataProviders
		

		/// <summary>
		/// Runs the synchronization process by spawning a thread and initializing the processing.
		/// </summary>
		public void RunSync()
		{
			// Returns as soon as the thread starts. A failure to start is only logged, and no
			// SyncFailed callback is raised.
			try
			{
				//spawn a separate thread to handle the actual processing
				Thread workerThread = new Thread(new ThreadStart(MasterThread));
				// configure the thread to run in the appropriate (single threaded) mode
				workerThread.SetApartmentState(ApartmentState.STA);
				workerThread.Start();  

			}
			catch(Exception e)
			{
				MsgLog.MsgLog.AddMessage(string.Format("Exception in SyncMgr.RunSync. Details: {0}", e.Message));
			}
		}//RunSync
		#endregion

		/// <summary>
		/// Runs the synchronization process by spawning a thread and initializing the processing.
		/// Master thread runs each of the config files associated with this sync operation in turn,
		/// passing the relevant params to the sync thread. 
		/// </summary>
		protected void MasterThread()
		{
			bool bSuccess = true;
			// Stamped before any file runs. It is copied to LastSuccessfulSync only when every
			// file succeeds.
			m_cfgApp.LastSyncAttempt = DateTime.Now;

			AddProgressMsg(string.Format("Starting synchronization process"));
			// Each file gets its own STA thread, which is joined before the next one starts, so
			// files run strictly one after another in list order. With no config files, the run is
			// logged and reported as a success.
			for(int i = 0; i<m_ConfigFiles.Count; i++)
			{
				//Path to the actual operation we wish to peform
				Thread workerThread = new Thread(new ParameterizedThreadStart(SyncThread));
				// configure the thread to run in the appropriate (single threaded) mode
				workerThread.SetApartmentState(ApartmentState.STA);
				workerThread.Start(m_ConfigFiles[i]);
			
				workerThread.Join();
				// One failing file marks the whole run failed, but the remaining files still run.
				if(!m_bSuccess)
				{
					bSuccess = false;
				}
			}

			//Create a single log entry for the program
			SyncLogEntry entry = new SyncLogEntry();
			// Starts as MultiSync and falls back to SingleSync if any collected entry is not
			// MultiSync. With no collected entries it stays MultiSync.
			entry.Type				= SyncLogEntry.eLogEntryType.MultiSync;
			entry.EntryTypeString	= m_cfgApp.SyncTitle;
			for(int i=0; i<m_SyncLogEntries.Count; i++)
			{
				SyncLogEntry sle = m_SyncLogEntries[i] as SyncLogEntry;
				
				if(sle.Type != SyncLogEntry.eLogEntryType.MultiSync)
				{
					entry.Type = SyncLogEntry.eLogEntryType.SingleSync;
				}
			}//for
			// Uses everything the host accumulated, including messages from every file in this
			// run.
			entry.Details = GetProgressMessages();
			entry.Summary = bSuccess ? "Successful" : "Unsuccessful";
			SyncLogMgr.AddMessage(entry);


			if(bSuccess)
			{
				// Only the attempt time of a fully successful run becomes the last successful
				// sync.
				m_cfgApp.LastSuccessfulSync = m_cfgApp.LastSyncAttempt;
				AddProgressMsg(string.Format("SYNC COMPLETE\r\n"));

				SyncSucceeded();
			}
			else
			{
				AddProgressMsg(string.Format("ERROR DURING SYNC: the synchronization did not complete properly. Please re-run the synchronization.\r\n"));
				SyncFailed();
			}//else
			
			//save the app config
			m_cfgApp.Save();
		}//MasterThread


		/// <summary>
		/// Thread function that performs the synchronization. 
		/// </summary>
		/// <remarks>
		/// Thread is syncrhonized with "this" so that only one sync process can run at any
		/// time. 
		/// </remarks>
		/// <param name="objConfigFile">name of the configfile used for this process</param>
		protected void SyncThread(object objConfigFile)
		{
			string sConfigFile = (string)objConfigFile;
			
			//	lock other threads out so that only one instance of synchronization can run at a time
			lock(this)
			{
				bool bSuccess = true;

				//Load in the config:
				ConfigManager   cfgMgr = new ConfigManager(); 
				Config			cfg    = null;
				// An operation file that cannot be read fails this file, like an invalid one,
				// instead of ending the thread.
				try
				{
					cfg = cfgMgr.LoadConfigFile(sConfigFile);
				}
				catch(Exception ex)
				{
					AddProgressMsg("Invalid synchronization configuration:" + Environment.NewLine + ex.Message);
					MsgLog.MsgLog.AddMessage("Invalid Config:" + Environment.NewLine + ex.Message);
					m_bSuccess = false;
					return;
				}//catch
				
				//Apply the per-user options 
				if (!m_cfgApp.SyncInfoSavedInConfigs)
				{
					cfg.DataSource.DataLocation.LoginInfo.UserName	= m_cfgApp.UserName;
					cfg.DataSource.DataLocation.LoginInfo.Password	= m_cfgApp.Password;
					cfg.DataSource.DataLocation.LoginInfo.Token		= m_cfgApp.Token;
				
					cfg.DataDestination.DataLocation.LoginInfo.UserName = m_cfgApp.UserName;
					cfg.DataDestination.DataLocation.LoginInfo.Password = m_cfgApp.Password;
					cfg.DataDestination.DataLocation.LoginInfo.Token    = m_cfgApp.Token;


					if(cfg.DataDestination.DataProvider == eDataProvider.eQuickBooks)
					{
						cfg.DataDestination.DataFilePath = m_cfgApp.DataFilePath;
					}//if

					else if(cfg.DataSource.DataProvider == eDataProvider.eQuickBooks)
					{
						cfg.DataSource.DataFilePath = m_cfgApp.DataFilePath;
					}//else if
				}//if


				// Validate the config and show errors if there are any
				string sErrorMsg = "";
				// Validation runs after the overrides, so it checks the credentials and paths that
				// will actually be used.
				if(!cfg.Validate(ref sErrorMsg))
				{
					//Display this message for all providers. 
					DataSourceDest invalidDSD = null;
					if(cfg.DataDestination.DataProvider == eDataProvider.eQuickBooks)
					{
						invalidDSD = cfg.DataDestination;
					}//if
					
					else if(cfg.DataSource.DataProvider == eDataProvider.eQuickBooks)
					{
						invalidDSD = cfg.DataSource;
					}//else if
					
					if(invalidDSD != null)
					{
						// Extra hint only when the QuickBooks side has an empty file path or
						// company name. The general error text follows in every case.
						if(""==invalidDSD.DataLocation.DataFilePath || ""==invalidDSD.DataLocation.CompanyName)
						{
							AddProgressMsg("No QuickBooks connection is defined.");
						}//if
					}
					AddProgressMsg("Invalid synchronization configuration:" + Environment.NewLine + sErrorMsg);
					MsgLog.MsgLog.AddMessage("Invalid Config:" + Environment.NewLine + sErrorMsg);
					bSuccess = false;
					// The file is recorded as failed before returning. This early return adds no
					// SyncLogEntry.
					m_bSuccess = false;
					return;
				}//if

				try
				{
					//BEGIN THREAD

					//
					// Determine which operation type we're performing 
					// 
					SyncMgrAF syncMgr = null;

					switch(cfg.OpType)
					{
						//
						// SYNC TRANSACTIONs
						//
					case eOperationType.eTimeEntries:
					case eOperationType.eInvoice:
					case eOperationType.eSalesReceipt:
					case eOperationType.eSalesOrder:
					case eOperationType.eEstimate:
					case eOperationType.eCreditMemo:
					case eOperationType.eJournalEntry:
					case eOperationType.eDeposit:
					case eOperationType.eCreditCardEntry:
					case eOperationType.eExpense:
					case eOperationType.eVendorCredit:
						syncMgr = new SyncMgrTxns(this);
						break;

						//
						//Sync Payments
						//
					case eOperationType.ePayment:
						syncMgr = new SyncMgrPayments(this);
						break;

						//
						//Sync POs
						//
					case eOperationType.ePurchaseOrder:
						syncMgr = new SyncMgrPOs(this);
						break;

						//
						//Sync Summary transactions
						//
					case eOperationType.eTxnSummary:
						syncMgr = new SyncMgrTxnSummary(this);
						break;

						//
						//Sync checks
						//
					case eOperationType.eCheck:
						syncMgr = new SyncMgrChecks(this);
						break;

						//
						// SYNC ITEMs
						//
					case eOperationType.eItem:
						syncMgr = new SyncMgrItem(this);
						break;

						//
						//  SYNC "everything else" 
						//
					case eOperationType.eEmployee:
					case eOperationType.eCustomer:
					case eOperationType.eVendor:
					case eOperationType.eAccount:
					case eOperationType.eSalesTaxItem:
					case eOperationType.eCoInfo:
						syncMgr = new SyncMgrAF(this);
						break;

						//
						// Custom sync
						//
					case eOperationType.eCustom:
						// Uses CustomSyncMgr. If that is null, syncMgr stays null and the throw
						// below reports the file as failed.
						if(null != m_syncMgrCustom)
						{
							syncMgr = m_syncMgrCustom;
						}//if
						break;
					}//switch

					//
					// Start the sync, unless the operation type was illegal. 
					//
					if(null == syncMgr)
					{
						// Any operation type not listed above also ends here and is caught below
						// as a failed sync.
						throw new Exception("no operation selected");
					}//if

					// AppName and Config are assigned before SetupCustomDataProviders, so an
					// override can read the config.
					syncMgr.AppName = m_sAppName;
					syncMgr.Config = cfg;
					SetupCustomDataProviders(syncMgr);
					bSuccess = syncMgr.RunSync();
					
					// Added even when RunSync returns false. It is skipped only when an exception
					// is thrown.
					m_SyncLogEntries.Add(syncMgr.SyncLogEntry);

					// retrieve information to store in the company history list; an operation
					// that opened no company keeps the app's
					if(String.Empty != syncMgr.CompanyFileName)
					{
						m_cfgApp.CoName			= syncMgr.CompanyName;
						m_cfgApp.DataFilePath	= syncMgr.CompanyFileName;
					}

				}//try 

				catch(Exception ex)
				{
					// The exception text is appended directly after the sentence, with no
					// separator.
					this.AddProgressMsg(string.Format("An error occured while performing the synchronization. Please try again.{0}", ex.Message));
					MsgLog.MsgLog.AddMessage(string.Format("exception happened in sync thread -- {0}", ex.Message));
					bSuccess = false;
					m_bSuccess = false;
				}//catch

				if(bSuccess)
				{
					MsgLog.MsgLog.AddMessage("sync completed successfully");
					m_bSuccess = true;
				}//if
				else
				{
					MsgLog.MsgLog.AddMessage("sync failed");
					m_bSuccess = false;
				}//else
			}//lock
			//
			//		END THREAD
			//
		}//Thread

		/// <summary>
		/// Load the configuration files that are registered under this UI's operation ID
		/// (must be called after the AppConfig property has been set)
		/// </summary>
		protected void LoadOperationConfigs()
		{
			// Directory of the executing assembly, with a trailing separator, used to resolve
			// relative config file names.
			string sLocalDir = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + System.IO.Path.DirectorySeparatorChar;
				
			foreach(OperationConfig op in m_cfgApp.SyncConfigFiles)
			{
				string configFileIt = op.ConfigFile;
				// Only entries matching the operation ID are queued, so SetOperationID and
				// AppConfig must be set first.
				if(m_iOperationID == op.ID)
				{
				
					// A path that does not exist as given is retried relative to the executable's
					// directory before being rejected.
					if (!System.IO.File.Exists(configFileIt))
					{
						//try a config file that is local to our executable path
						configFileIt = sLocalDir + configFileIt;
					}
					
					if(System.IO.File.Exists(configFileIt))
					{
						this.AddConfigFile(configFileIt);
					}//if 
					else
					{
						MsgLog.MsgLog.AddMessage(string.Format("Cannot find config file: {0}",configFileIt));
					}
				}//if
				else
				{
					// Entries for other operation IDs are skipped. Each skip is logged.
					MsgLog.MsgLog.AddMessage(string.Format("cfg not loaded: ID={0}; Op File: '{1}'", op.ID, op.ConfigFile));
				}//else
			}//foreach
		}
		

		/// <summary>
		/// Gets/sets the custom sysnc manager
		/// </summary>
		public SyncMgrAF CustomSyncMgr
		{
			get{return m_syncMgrCustom;}
			set{m_syncMgrCustom = value;}
		}


		/// <summary>
		/// Sets the numeric type for the operation which we will perform 
		/// (see configurator2.config)
		/// </summary>
		/// <param name="iID">id value from config file</param>
		public void SetOperationID(int iID)
		{
			// Selects which entries LoadOperationConfigs queues. Set it before calling
			// LoadOperationConfigs.
			m_iOperationID = iID;
		}//SetOperationID

	}//SyncForm_class
	

}//namespace
