#region Using declarations

using System;
using System.Collections;
using MsgLog;
using DataProvider;
using AcctObj;

#endregion

namespace FreshBooksDP
{
    /// <summary>
    /// TimeEntry Data Provider.
    /// </summary>
    public class TimeEntryDP : FreshBooksDP
    {
        #region DataProvider Overrides
        /// <summary>
        /// There is no full listing; callers get an empty list.
        /// </summary>
        public override ArrayList SelectAll()
        {
            return new ArrayList();
        }
        public override bool UpdateSyncStatus(AcctObj.AcctObj obj)
        {
            return true;
        }
        /// <summary>
        /// Post process after select completes.
        /// </summary>
        /// <param name="arrListObj">Array list of AcctObj returned by the select method.</param>
        /// <returns>True if successful.</returns>
        override public bool PostProcess(ArrayList arrListObj)
        {
            return true;
        }
		#endregion
    }
}
