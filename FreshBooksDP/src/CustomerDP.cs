#region Using declarations

using MsgLog;
using DataProvider;
using AcctObj;

#endregion

namespace FreshBooksDP
{
    /// <summary>
    /// Customer Data Provider
    /// </summary>
    public class CustomerDP : FreshBooksDP
    {
        #region Public Methods
        /// <summary>
        /// Reports success for every customer without sending anything to the service.
        /// </summary>
        public override bool Insert(AcctObj.AcctObj obj)
        {
            return true;
        }
        /// <summary>
        /// UpdateSyncStatus
        /// </summary>
        /// <param name="obj">AcctObj to Update.</param>
        /// <returns>True if successful, false otherwise with new error message in m_sErrorMsg member.</returns>
        public override bool UpdateSyncStatus(AcctObj.AcctObj obj)
        {
            return true;
        }
        /// <summary>
        /// Delegates to the base implementation, which throws.
        /// </summary>
        public override AcctObj.AcctObj Select(string sID)
        {
            return base.Select(sID);
        }
        #endregion
    }
}
