/*
 * Moves class list entries between AcctObj objects and QBFC class requests: it adds a class by
 * full name, looks up a class's list ID and edit sequence, and lists classes by active status or
 * by modification window. Each working method takes the shared session singleton, gets its latest
 * request message set, appends one request, sends it with DoRequests and reads only the first
 * response. Failures come back as a false result or an empty list, with text left in ErrorMsg, and
 * for the list queries also in ErrorMsgVerbose, which is logged. Insert calls Exists first, so no
 * add request is sent when Exists returns true.
 */
using AcctObj;
using System;
using System.Collections;

namespace QuickBooksDP
{
    /// <summary>
    /// The parameterless SelectAll override returns active classes only, because it delegates to
    /// SelectAll(true).
    /// </summary>
    public class QBClassDP : QuickBooksDP
    {
        #region Constructors

        public QBClassDP()
        {
        }

        /// <summary>
        /// InitDP goes straight to the base constructor, and what it sets up is decided there.
        /// </summary>
        public QBClassDP(bool InitDP)
            : base(InitDP)
        {
        }
        #endregion

        #region Implemented Methods
        /// <summary>
        /// Function inserts a Class
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Insert(AcctObj.AcctObj obj)
        {
            // Starts as true, so an existing class or an accepted status returns success; only the
            // status check below sets it to false.
            bool bSuccess = true;

            // Check if it already exists, if it does we're good
            if (Exists(obj))
                return true;

            // Create instance of session
            QBSessionMgr QBSessionManager = QBSessionMgr.Instance();

            // The request is appended to whatever message set the session manager returns, and the
            // code treats response index 0 as this request's result.
            Interop.QBFC6.IMsgSetRequest requestMsgSet = QBSessionManager.GetLatestMsgSetRequest();

            // Create request
            Interop.QBFC6.IClassAdd QBClass = requestMsgSet.AppendClassAddRq();
            // Only obj.FullName goes into the add request; no other class field is sent.
            QBClass.Name.SetValue(obj.FullName);

            // Call get response from COM.
            Interop.QBFC6.IMsgSetResponse responseMsgSet = QBSessionManager.m_SessionManager.DoRequests(requestMsgSet);
            Interop.QBFC6.IResponse response = responseMsgSet.ResponseList.GetAt(0);
            int iStatusCode = response.StatusCode;

            // Status 0 and 3100 are both treated as success; any other code fills ErrorMsg and
            // makes Insert return false.
            if ((iStatusCode != 0) && (iStatusCode != 3100))
            {
                // This message packs detail, status code, severity and message into ErrorMsg;
                // unlike the list queries, nothing is written to ErrorMsgVerbose or the log.
                ErrorMsg = string.Format("Error info: Detail={0}, Status={1}, Code={2}, Message={3}",
                               response.Detail, Convert.ToString(response.StatusCode), response.StatusSeverity, response.StatusMessage);
                bSuccess = false;
            }

            return bSuccess;
        }

        /// <summary>
        /// Function is not implemented
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Update(AcctObj.AcctObj obj)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Function retrieves the Listid and edit sequence number for the given item
        /// </summary>
		/// <param name="obj"></param>
        /// <param name="sListID"></param>
        /// <param name="sEditSeq"></param>
        /// <returns></returns>
        public override bool GetID(AcctObj.AcctObj obj, out string sListID, out string sEditSeq)
        {
            bool bSuccess = false;
            // Both outputs start empty, so a caller gets empty strings for both whenever the query
            // does not succeed.
            sListID = "";
            sEditSeq = "";

            // Create instance of session
            QBSessionMgr QBSessionManager = QBSessionMgr.Instance();

            Interop.QBFC6.IMsgSetRequest requestMsgSet = QBSessionManager.GetLatestMsgSetRequest();

            // Create request
            Interop.QBFC6.IClassQuery QBClass = requestMsgSet.AppendClassQueryRq();

            // The query filters on the object's full name, so the match must be by full name
            // rather than by short name.
            QBClass.ORListQuery.FullNameList.Add(obj.FullName);

            Interop.QBFC6.IMsgSetResponse responseMsgSet = QBSessionManager.m_SessionManager.DoRequests(requestMsgSet);
            Interop.QBFC6.IResponse response = responseMsgSet.ResponseList.GetAt(0);

            int iStatusCode = response.StatusCode;
            // A nonzero status leaves both outputs empty and returns false, and ErrorMsg is not
            // set on this path.
            if (iStatusCode == 0)
            {
                // On status 0 the detail is cast to the class result list, and only its first
                // entry supplies the ListID and EditSequence.
                Interop.QBFC6.IClassRetList listItem = response.Detail as Interop.QBFC6.IClassRetList;
                // Get result and place into argumens for return
                Interop.QBFC6.IClassRet item = listItem.GetAt(0);
                sListID = item.ListID.GetValue();
                sEditSeq = item.EditSequence.GetValue();
                bSuccess = true;
            }

            return bSuccess;
        }

        /// <summary>
        /// Function selects all the items in the database for the given classes
        /// </summary>
		/// <param name="bActiveOnly"></param>        
        public ArrayList SelectAll(bool bActiveOnly)
        {
            // An empty list comes back both when the query fails and when nothing matches; only
            // the error fields tell the two apart.
            ArrayList listRetVal = new ArrayList();

            QBSessionMgr QBSessionManager = QBSessionMgr.Instance();

            Interop.QBFC6.IMsgSetRequest requestMsgSet = QBSessionManager.GetLatestMsgSetRequest();
            Interop.QBFC6.IClassQuery query = requestMsgSet.AppendClassQueryRq();

            // True limits the query to active classes; false asks for all classes, active and
            // inactive.
            if (bActiveOnly)
                query.ORListQuery.ListFilter.ActiveStatus.SetValue(Interop.QBFC6.ENActiveStatus.asActiveOnly);
            else
                query.ORListQuery.ListFilter.ActiveStatus.SetValue(Interop.QBFC6.ENActiveStatus.asAll);

            Interop.QBFC6.IMsgSetResponse responseMsgSet = QBSessionManager.m_SessionManager.DoRequests(requestMsgSet);
            Interop.QBFC6.IResponse response = responseMsgSet.ResponseList.GetAt(0);
            int iStatusCode = response.StatusCode;
            if (iStatusCode != 0)
            {
                // ErrorMsg gets only the status message, while ErrorMsgVerbose adds detail, code
                // and severity, and only the verbose text goes to MsgLog.
                ErrorMsg = string.Format("{0}", response.StatusMessage);
                ErrorMsgVerbose = string.Format("Error info: Detail={0}, Status={1}, Code={2}", response.Detail,
                                            Convert.ToString(response.StatusCode), response.StatusSeverity);
                MsgLog.MsgLog.AddMessage(ErrorMsgVerbose);
                return listRetVal;
            }

            Interop.QBFC6.IClassRetList listItems = response.Detail as Interop.QBFC6.IClassRetList;

            // Each returned entry becomes a new Class, and a field is copied only when its value
            // is non-null, so missing values keep the Class defaults.
            for (int i = 0; i < listItems.Count; i++)
            {
                Interop.QBFC6.IClassRet item = listItems.GetAt(i);
                Class retObject = new Class();
                if (null != item.ListID)
                    retObject.ID = item.ListID.GetValue();
                // Here FullName is filled from the entry's short Name, whereas SelectByModTime
                // lets the entry's FullName take precedence.
                if (null != item.Name)
                    retObject.FullName = item.Name.GetValue();
                if (null != item.IsActive)
                    retObject.IsActive = item.IsActive.GetValue();
                listRetVal.Add(retObject);
            }

            return listRetVal;
        }

        /// <summary>
        /// Function selects all the items in the database for the given classes
        /// </summary>
        public override ArrayList SelectAll()
        {
            // Defaults to active classes only.
            return SelectAll(true);
        }

        /// <summary>
        /// Select elements by last change date/time
        /// </summary>
        /// <param name="dtStart">Minimum change date</param>
        /// <param name="dtEnd">Maximum change date</param>
		/// <param name="bActiveOnly">Search only for active classes?</param>
        /// <returns></returns>
        public override ArrayList SelectByModTime(DateTime dtStart, DateTime dtEnd, bool bActiveOnly)
        {
            ArrayList listRetVal = new ArrayList();

            QBSessionMgr QBSessionManager = QBSessionMgr.Instance();

            Interop.QBFC6.IMsgSetRequest requestMsgSet = QBSessionManager.GetLatestMsgSetRequest();
            Interop.QBFC6.IClassQuery query = requestMsgSet.AppendClassQueryRq();

            // Both date bounds sit on the same list filter as the active status below, so the
            // query applies the date window and the active filter together.
            query.ORListQuery.ListFilter.FromModifiedDate.SetValue(dtStart, false);
            query.ORListQuery.ListFilter.ToModifiedDate.SetValue(dtEnd, false);

            if (bActiveOnly)
                query.ORListQuery.ListFilter.ActiveStatus.SetValue(Interop.QBFC6.ENActiveStatus.asActiveOnly);
            else
                query.ORListQuery.ListFilter.ActiveStatus.SetValue(Interop.QBFC6.ENActiveStatus.asAll);

            Interop.QBFC6.IMsgSetResponse responseMsgSet = QBSessionManager.m_SessionManager.DoRequests(requestMsgSet);
            Interop.QBFC6.IResponse response = responseMsgSet.ResponseList.GetAt(0);
            int iStatusCode = response.StatusCode;
            if (iStatusCode != 0)
            {
                ErrorMsg = string.Format("{0}", response.StatusMessage);
                ErrorMsgVerbose = string.Format("Error info: Detail={0}, Status={1}, Code={2}", response.Detail,
                                            Convert.ToString(response.StatusCode), response.StatusSeverity);
                MsgLog.MsgLog.AddMessage(ErrorMsgVerbose);
                // Same failure handling as SelectAll: the error fields are set, the verbose text
                // is logged and an empty list is returned.
                return listRetVal;
            }

            Interop.QBFC6.IClassRetList listItems = response.Detail as Interop.QBFC6.IClassRetList;

            for (int i = 0; i < listItems.Count; i++)
            {

                Interop.QBFC6.IClassRet item = listItems.GetAt(i);
                Class retObject = new Class();
                // Name is written first and then replaced by FullName whenever that is present, so
                // the short name survives only when FullName is null.
                if (null != item.Name)
                    retObject.FullName = item.Name.GetValue();
                if (null != item.IsActive)
                    retObject.IsActive = item.IsActive.GetValue();
                if (null != item.FullName)
                    retObject.FullName = item.FullName.GetValue();
                // The ID is copied last here, but the order does not matter because no other step
                // writes ID.
                if (null != item.ListID)
                    retObject.ID = item.ListID.GetValue();
                listRetVal.Add(retObject);
            }
            return listRetVal;
        }

        /// <summary>
        /// Function is not implemented
        /// </summary>
        /// <param name="sID"></param>
        /// <returns></returns>
        public override AcctObj.AcctObj Select(string sID)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Function is not implemented
        /// </summary>
        /// <param name="sID"></param>
        /// <returns></returns>
        public override bool Delete(string sID)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}
