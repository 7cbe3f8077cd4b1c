using System;
using Core;

namespace DataProvider
{
     /// <summary>
     /// This is an abstract class defining the contract with all
     /// DataProvider implementations.
     /// </summary>
    
    public abstract class DataProvider
    {
        #region ++ class vars ++
        /// <summary>
        /// Holds the short message that ErrorMsg returns. It starts empty so callers can read it
        /// before any failure without checking for null.
        /// </summary>
        protected string m_sErrMsg;
        protected string m_sErrMsgVerbose;
        #endregion

        #region ++ constructor ++
        /// <summary>
        /// Both error fields start empty rather than null, so a provider that never fails still
        /// reports an empty message.
        /// </summary>
        public DataProvider()
        {
            m_sErrMsg = "";
            m_sErrMsgVerbose = "";
        }
        #endregion 

        #region ++ mandatory methods that must be implemented for successful operation ++

        /// <summary>
        /// Inserts a new object in the database. you can get the database ID of the inserted by a subsequent call to LastInsertID
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public abstract bool Insert( AcctObj.AcctObj obj );
        
        /// <summary>
        /// Update an existing object
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public abstract bool Update( AcctObj.AcctObj obj );

        /// <summary>
        /// Returns a list of all objects in the table
        /// </summary>
        /// <returns></returns>
        public abstract System.Collections.ArrayList SelectAll();
        
        /// <summary>
        /// Returns the object identified by the supplied id
        /// </summary>
        /// <param name="sID"></param>
        /// <returns></returns>
        public abstract AcctObj.AcctObj Select( string sID );

        /// <summary>
        /// Deletes an object
        /// </summary>
        /// <param name="sID"></param>
        /// <returns></returns>
        public abstract bool Delete( string sID );
        #endregion

        #region ++ optional methods with implementations that are not guaranteed to work
        /// <summary>
        /// returns the m_lastInsertID value which may or may not be set, depending
        /// on the db implementation and wether the db provider supports the concept 
        /// (e.g. Access does not)
        /// </summary>
        public string LastInsertID { get { return m_sLastInsertID; } }

        /// <summary>
        /// override this to peform any operation required right after the
        /// data has been translated, and before it has been returned to
        /// the caller application.
        
        /// it allows you to "transform" the data as needed.
        
        /// this implementation simply returns true
        /// </summary>
        /// <param name="arrList"></param>
        /// <returns></returns>
        public virtual bool PostProcess( System.Collections.ArrayList arrList )
        {
            // The base performs no transformation and never reports a failure. Overrides return
            // false to signal one.
            return true;
        }
        #endregion

        #region ++ class vars and class properties ++
        /// <summary>
        /// Each provider instance gets its own field list and field manager, because these
        /// initializers run per instance.
        /// </summary>
        protected System.Collections.ArrayList		m_FieldNames = new System.Collections.ArrayList();
        protected Core.DataFieldMgr					m_fieldMgr = new Core.DataFieldMgr();

        public Core.DataFieldMgr FieldMgr
        {
            set { m_fieldMgr = value; }
            get { return m_fieldMgr; }
        }

        /// <summary>
        /// Stays empty unless a derived Insert sets it, so an empty LastInsertID means no ID was
        /// recorded. It does not mean the insert failed.
        /// </summary>
        protected string					m_sLastInsertID = System.String.Empty;

        public string ErrorMsg
        {
            // Setting ErrorMsg also overwrites ErrorMsgVerbose. To keep a detailed message, set
            // ErrorMsg first and ErrorMsgVerbose after it.
            set 
            { 
                m_sErrMsg = value;
                m_sErrMsgVerbose = value;
            }
            get { return m_sErrMsg; } 
        }

        public string ErrorMsgVerbose
        {
            // Changes only the verbose text and leaves ErrorMsg as it was.
            set 
            {
                m_sErrMsgVerbose = value;
            }
            get { return m_sErrMsgVerbose; } 
        }
        #endregion
				
        /// <summary>
        /// Wraps the Insert call in a loop, taking an array of items to add. By default, 
        /// this function iterates through the list of items passed in here and calls
        /// Insert to do the actual inserting. It also handles an error at any point by bubbling
        /// it back. This should be overridden in specific derived classes to provide 
        /// optimizations based on the datasource that would allow
        /// for faster performance.
        /// </summary>
        /// <param name="arrList">Array List of objects to insert (must be well formed)</param>
        /// <returns></returns>
        public virtual bool InsertAll( System.Collections.ArrayList arrList )
        {
            // Stops at the first failed Insert. Items before it stay inserted and nothing is
            // rolled back. An item that is not an AcctObj reaches Insert as null.
            for ( int i = 0; i < arrList.Count; i++ )
            {
                if ( !Insert( arrList[i] as AcctObj.AcctObj ) )
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Wraps the Update call in a loop, taking an array of items to update. By default, 
        /// this function iterates through the list of items passed in here and calls
        /// Update to do the actual updating. It also handles an error at any point by bubbling
        /// it back. This should be overridden in specific derived classes to provide 
        /// optimizations based on the datasource that would allow
        /// for faster performance.
        /// </summary>
        /// <param name="arrList">Array List of objects to update(must be well formed)</param>
        /// <returns></returns>
        public virtual bool UpdateAll( System.Collections.ArrayList arrList )
        {
            // Stops at the first Update that returns false, with no rollback of earlier items. An
            // item that is not an AcctObj is passed to Update as null.
            for ( int i = 0; i < arrList.Count; i++ )
            {
                try
                {
                    if ( !Update( arrList[i] as AcctObj.AcctObj ) )
                        return false;
                }
                catch ( Exception ia )
                {
                    // The index is zero-based. For example, a failure on the third of 5 items logs
                    // "Error in item 2 of 5".
                    MsgLog.MsgLog.AddMessage( string.Format( "Error in item {0} of {1}", i, arrList.Count ) );
                    // Rethrowing the caught variable resets the exception's stack trace to this
                    // line.
                    throw ia;
                }
            }

            return true;
        }

        /// <summary>
        /// This is the function that will return a list of all the items that were modified between the 2 given dates.
        /// Mainly used in the data sync manager modes to get a list of all items that were modified in the given range
        /// and have to be synchronized in the opposite database
        /// </summary>
        /// <param name="dtStart"></param>
        /// <param name="dtEnd"></param>
        /// <returns></returns>
        public virtual System.Collections.ArrayList SelectByModTime( DateTime dtStart, DateTime dtEnd )
        {
            // Providers used for date-range syncing must override this, because the base always
            // throws.
            throw new NotImplementedException( "select by mod time not implemented" );
        }

        /// <summary>
        /// Provides just a quick way of checking if an object (as defined via the provided obj
        /// argument) exists.
        /// It * MUST * work with null objects. e.g. Exists( null ) should work, as well as 
        /// Exists( someobj, null, null, null).
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public virtual bool Exists( AcctObj.AcctObj obj )
        {
            // The base always throws, so any caller of Exists needs a derived override.
            throw new System.Exception( "exists fxn not implemented" );
        }


		/// <summary>
		/// Updates the ESS field for the specified AcctObj object
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public virtual bool UpdateSyncStatus( AcctObj.AcctObj obj )
		{
			// The base does nothing and reports success, so providers without a sync-status field
			// can ignore it.
			return true;
		}

		public virtual string GetIDFromExternalID( string sExtID )
		{
			// null base
			MsgLog.MsgLog.AddMessage("base GetIDFromExternalID called");
			// The message is logged before the throw, so the call shows in the log even if the
			// caller catches the exception.
			throw new System.NotImplementedException("base GetIDFromExternalID called");
		}
    }
    
    /// <summary>
    /// This is an abstract class defining the contract with all
    /// CompanyInfoDP implementations.
    /// </summary>
    public abstract class CompanyInfoDP : DataProvider
    {
        #region Abstract methods to be implemented
        /// <summary>This function will used to retrieve the current company
        /// name
        /// </summary>
        /// <returns></returns>
        public abstract string GetCompanyName();

        /// <summary>This function will used to retrieve the current company address
        /// </summary>
        /// <returns></returns>
        public abstract string GetCompanyAddress(bool bIncludeCoName);
		#endregion


        #region Constructor
        public CompanyInfoDP() : base()
        {
            // nothing
        }

        /// <summary>
        /// Unlike the parameterless constructor, this one does no setup of its own, and the InitDP
        /// argument is ignored.
        /// </summary>
        public CompanyInfoDP( bool InitDP )
        {
            // empty so we can do late binding in the case we may be called from remoting.DataProviderProxy
        }
        #endregion

        #region Methods not needed for CompanyInfo
		/// <summary>
		/// Company-info providers support only reads through GetCompanyName and GetCompanyAddress.
		/// Every record operation below always throws.
		/// </summary>
		public override bool Insert( AcctObj.AcctObj obj )
		{
            throw new System.Exception("The method or operation is not implemented.");
		}

		public override bool Update( AcctObj.AcctObj obj )
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public override AcctObj.AcctObj Select( string sID )
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public override bool Delete( string sID )
		{
			throw new System.Exception("The method or operation is not implemented.");
		}
		#endregion
    }
}
