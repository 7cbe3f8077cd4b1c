/*
 * Only SelectAll and SelectByModTime do any work here; every other override throws an Exception.
 * SelectByModTime sends the session manager's current request set as it stands, without adding a
 * query or using its dates, and reads only the first response. It returns an empty list on both
 * paths, so callers get no transfer records. A failure only sets ErrorMsg and ErrorMsgVerbose and
 * logs the verbose text.
 */
using System;
using System.Collections;
using AcctObj;
using System.Windows.Forms;

namespace QuickBooksDP
{
	internal class QBAcctTransferDP : QuickBooksDP
	{
        public override bool GetID(AcctObj.AcctObj obj, out string sListID, out string sEditSeq)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override bool Insert(AcctObj.AcctObj obj)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override bool Update(AcctObj.AcctObj obj)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override AcctObj.AcctObj Select(string sID)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override ArrayList SelectAll()
        {
            // The range runs from the start of 1985 to now. "1/1/1985" parses to the same date
            // whether the culture reads month or day first.
            return SelectByModTime(System.DateTime.Parse("1/1/1985"), System.DateTime.Now, false);
        }

        public override ArrayList SelectByModTime(System.DateTime dtStart, System.DateTime dtEnd, bool bActiveOnly)
        {
            ArrayList list = new ArrayList();
            QBSessionMgr qbSessionMgr = QBSessionMgr.Instance();
            Interop.QBFC6.IMsgSetRequest reqSet = qbSessionMgr.GetLatestMsgSetRequest();
            Interop.QBFC6.IMsgSetResponse resSet = qbSessionMgr.m_SessionManager.DoRequests(reqSet);
            Interop.QBFC6.IResponse response = resSet.ResponseList.GetAt(0);

            // On a non-zero status the error is recorded, but the caller still receives the same
            // empty list as on success.
            if (response.StatusCode != 0)
            {
                ErrorMsg = string.Format("{0}", response.StatusMessage);
                ErrorMsgVerbose = string.Format("Error info: Detail={0}, Status={0}, Code={1}", response.Detail, System.Convert.ToString(response.StatusCode), response.StatusSeverity);
                MsgLog.MsgLog.AddMessage(ErrorMsgVerbose);
                return list;
            }

            return list;
        }
	}

	
}
