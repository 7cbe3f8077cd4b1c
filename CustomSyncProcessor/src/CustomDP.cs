/*
 * Base provider for the custom sync processor. It holds the user name, password and token given to
 * Initialize, and answers the sync-status and existence checks with fixed results. The invoice,
 * customer and time-entry providers derive from it and override only what they handle.
 */
using System;
using System.Collections;
using AcctObj;
using DataProvider;

namespace CustomSyncProcessor
{
	/// <summary>
	/// Summary description for CustomDP.
	/// </summary>
	public class CustomDP:DataProvider.DataProvider
	{
		protected string m_sUserName = string.Empty;
		protected string m_sPassword = string.Empty;
		protected string m_sToken    = string.Empty;
        protected string m_sUri = "";

		/// <summary>
		/// The factory calls this right after construction. Until it is called, all three
		/// credentials stay empty strings.
		/// </summary>
		public void Initialize( string sUser, string sPass, string sToken )
		{
			m_sUserName = sUser;
			m_sPassword = sPass;
			m_sToken    = sToken;
		}

		/// <summary>
		/// Reports success for every object without recording anything, so a caller's sync step
		/// never fails here.
		/// </summary>
		public override bool UpdateSyncStatus(AcctObj.AcctObj obj)
		{
			return true;
		}

		/// <summary>
		/// Returns false for every object, so callers treat each record as not yet present at the
		/// destination.
		/// </summary>
		public override bool Exists(AcctObj.AcctObj obj)
		{
			return false;
		}

		public override bool Delete(string sID)
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public override bool Insert(AcctObj.AcctObj obj)
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public override bool Update(AcctObj.AcctObj obj)
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public override AcctObj.AcctObj Select(string sID)
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public override System.Collections.ArrayList SelectAll()
		{
			throw new System.Exception("The method or operation is not implemented.");
		}
	}
}
