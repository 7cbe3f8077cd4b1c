/*
 * Reads and writes QuickBooks checks through QBFC. Each operation takes a request set from the
 * QBSessionMgr singleton, appends one check query or add, sends it with DoRequests, and inspects
 * only the first response's status code. SelectByModTime runs the query with line items and turns
 * each returned check into an AcctObj.Check through ParseCheck, which uses the line parsers
 * inherited from APTxn. Insert goes the other way through the CreateQB line builders. Existence is
 * decided by reference number, and Update only logs a skip message.
 */
using System;
using System.Collections;

using DataProvider;
using AcctObj;
using MsgLog;
using Interop.QBFC6;

namespace QuickBooksDP
{
	internal class QBCheckDP : APTxn
	{
        public QBCheckDP(bool bInitDP) : base(bInitDP)
        {
            // The field manager comes from a freshly constructed Check, so this provider describes
            // the same fields as the Check type.
            m_fieldMgr = new AcctObj.Check().FieldMgr;
        }
            

		/// <summary>
		/// Looking up a single check by ID is not supported and always throws.
		/// </summary>
		public override AcctObj.AcctObj Select(string sID) 
		{
			throw new System.Exception("The method or operation is not implemented.");
		}
        public override bool InsertAll(ArrayList arrList)
        {
            throw new System.NotImplementedException("The method or operation is not implemented");
        }
        /// <summary>
        /// Overrides the base GetID-based test: a check exists when a query on its RefNum succeeds,
        /// not on its TxnID.
        /// </summary>
        public override bool Exists(AcctObj.AcctObj obj)
        {
            AcctObj.Check ck = obj as AcctObj.Check;
            return CheckExists(ck.RefNum);
        }
        #region Check-specific utility methods
        /// <summary>
        /// Queries checks by reference number. A zero status counts as existing and also writes the
        /// response details into ErrorMsg. Any non-zero status leaves exists false and ErrorMsg
        /// untouched.
        /// </summary>
        protected bool CheckExists(string sRefNum)
        {
            bool exists = false;           

            QBSessionMgr session = QBSessionMgr.Instance();
            IMsgSetRequest requestMsgSet = session.GetLatestMsgSetRequest();
            
            ICheckQuery checkQuery = requestMsgSet.AppendCheckQueryRq();
 
            checkQuery.ORTxnQuery.RefNumberList.Add(sRefNum);
            
            IMsgSetResponse responseMsgSet = session.m_SessionManager.DoRequests(requestMsgSet);
            // DoRequests returns one response per appended request; with a single query in the
            // set, index 0 is its answer.
            IResponse response = responseMsgSet.ResponseList.GetAt(0);
            int statusCode = response.StatusCode;
            if (statusCode == 0)
            {
                base.ErrorMsg = string.Format("Error info: Detail={0}, Status={1}, Code={2}", response.Detail, System.Convert.ToString(response.StatusCode), response.StatusSeverity);
                exists = true;
            }

            return exists;
        }

        /// <summary>
        /// The TxnID searched for is obj's ID. Success takes the first returned check's ID and edit
        /// sequence.
        /// </summary>
        public override bool GetID(AcctObj.AcctObj obj, out string sListID, out string sEditSeq)
        {
            // Both outputs start empty and stay empty on every failure path, so callers can still
            // read them after a false result.
            bool success = true; //start out hoping
            sListID = "";
            sEditSeq = "";
            
            Check ck = obj as Check;
            QBSessionMgr session = QBSessionMgr.Instance();
            IMsgSetRequest requestMsgSet = session.GetLatestMsgSetRequest();
            
            ICheckQuery checkQueryRq = requestMsgSet.AppendCheckQueryRq();
            checkQueryRq.IncludeLineItems.SetValue(true);
            checkQueryRq.ORTxnQuery.TxnIDList.Add(ck.ID);

            IMsgSetResponse responseMsgSet = session.m_SessionManager.DoRequests(requestMsgSet);
            IResponse response = responseMsgSet.ResponseList.GetAt(0);
            int statusCode = response.StatusCode;
            // A non-zero status returns false and puts StatusMessage into ErrorMsg.
            if (statusCode != 0)
            {
                base.ErrorMsg = string.Format("Error info: Detail={0}, Status={1}, Code={2}", response.StatusMessage, Convert.ToString(response.StatusCode), response.StatusSeverity);
                return false;
            }

            // A Detail that is not a check list also counts as failure, but ErrorMsg is not set in
            // that case.
            ICheckRetList rets = response.Detail as ICheckRetList;
            if (rets == null)
                return false;

            // Only the first returned check is used, since the query names a single TxnID.
            sListID = rets.GetAt(0).TxnID.GetValue();
            sEditSeq = rets.GetAt(0).EditSequence.GetValue();
        
            return success;            
        }
        
        /// <summary>
        /// Builds one CheckAdd request from the Check, sends it and, on success, stores the new
        /// TxnID in m_sLastInsertID. Account and payee prefer ListID and fall back to FullName; if
        /// both are empty, the reference is left out.
        /// </summary>
        public override bool Insert(AcctObj.AcctObj obj)
        {
            bool success = true;
           
            AcctObj.Check ck = obj as AcctObj.Check;
            
            MsgLog.MsgLog.AddMessage(string.Format("adding Check # '{0}'",ck.RefNum));

            QBSessionMgr session = QBSessionMgr.Instance();
            IMsgSetRequest requestMsgSet = session.GetLatestMsgSetRequest();
            
            ICheckAdd checkAddRq = requestMsgSet.AppendCheckAddRq();
            if ("" != ck.AcctRef.ID)
                checkAddRq.AccountRef.ListID.SetValue(ck.AcctRef.ID);
            else if ("" != ck.AcctRef.FullName)
                checkAddRq.AccountRef.FullName.SetValue(ck.AcctRef.FullName);

            if ("" != ck.Memo)
                checkAddRq.Memo.SetValue(ck.Memo);
            
            // A check with a reference number is sent with that number and not queued for
            // printing. A check with an empty RefNum is flagged IsToBePrinted instead.
            if ("" != ck.RefNum)
            {
                checkAddRq.RefNumber.SetValue(ck.RefNum);
                checkAddRq.IsToBePrinted.SetValue(false);
            }
            else
                checkAddRq.IsToBePrinted.SetValue(true);
            
            // DateTime.MinValue marks a date that was never set, and the TxnDate element is then
            // omitted.
            if (DateTime.MinValue != ck.TxnDate)
                checkAddRq.TxnDate.SetValue(ck.TxnDate);
            
            if ("" != ck.PayeeEntityRef.ID)
                checkAddRq.PayeeEntityRef.ListID.SetValue(ck.PayeeEntityRef.ID);
            else if ("" != ck.PayeeEntityRef.FullName)
                checkAddRq.PayeeEntityRef.FullName.SetValue(ck.PayeeEntityRef.FullName);

            // Item lines are appended before expense lines. Each Append creates the request line
            // that the APTxn builder then fills.
            foreach (ItemLineItem li in ck.ItemLineItems)
            {
                IItemLineAdd itemAdd = checkAddRq.ORItemLineAddList.Append().ItemLineAdd;
                this.CreateQBItemLineItem(ref itemAdd, li);                
            }

            foreach (ExpenseLineItem li in ck.ExpenseLineItems)
            {
                IExpenseLineAdd itemAdd = checkAddRq.ExpenseLineAddList.Append();
                this.CreateQBExpLineItem(ref itemAdd, li);                
            }
   
            IMsgSetResponse responseMsgSet = session.m_SessionManager.DoRequests(requestMsgSet);
            IResponse response = responseMsgSet.ResponseList.GetAt(0);
            int statusCode = response.StatusCode;
            // Only the first response is read because this request set carries the single CheckAdd
            // appended above. Failures are logged as well as stored in ErrorMsg.
            if (statusCode != 0)
            {
                base.ErrorMsg = string.Format("An error occured creating the check -- Error info: Detail={0}, Status={1}, Code={2}", response.StatusMessage, Convert.ToString(response.StatusCode), response.StatusSeverity);
                MsgLog.MsgLog.AddMessage(base.ErrorMsg);
                success = false;
            }
            if (success)
            {
                // On success Detail is the added check, and its TxnID is kept for callers after
                // Insert.
                ICheckRet checkRet = response.Detail as ICheckRet; 
                m_sLastInsertID = checkRet.TxnID.GetValue();
            }
            return success;            
        }        
        /// <summary>
        /// Makes no request. It logs that the check number already exists and reports success, so
        /// an update call leaves QuickBooks unchanged.
        /// </summary>
        public override bool Update(AcctObj.AcctObj obj)
        {
            AcctObj.Check ck = obj as AcctObj.Check;
            bool success = true;
            MsgLog.MsgLog.AddMessage(string.Format("Check number {0} already exists. Skipping.",ck.RefNum));
            return success;
        }
        #endregion
                    
        #region utility methods
        /// <summary>
        /// Queries checks whose modification date lies between dtStart and dtEnd, includes their
        /// line items, and parses each one into a Check.
        /// </summary>
        public override ArrayList SelectByModTime(DateTime dtStart, DateTime dtEnd, bool bActiveOnly)
        {
            ArrayList al = new ArrayList();

            QBSessionMgr session = QBSessionMgr.Instance();
            IMsgSetRequest requestMsgSet = session.GetLatestMsgSetRequest();
            ICheckQuery checkQueryRq = requestMsgSet.AppendCheckQueryRq();
            checkQueryRq.ORTxnQuery.TxnFilter.ORDateRangeFilter.ModifiedDateRangeFilter.FromModifiedDate.SetValue(dtStart, false);
            checkQueryRq.ORTxnQuery.TxnFilter.ORDateRangeFilter.ModifiedDateRangeFilter.ToModifiedDate.SetValue(dtEnd, false);

            checkQueryRq.IncludeLineItems.SetValue(true);

            IMsgSetResponse responseMsgSet = session.m_SessionManager.DoRequests(requestMsgSet);
            IResponse response = responseMsgSet.ResponseList.GetAt(0);
            int statusCode = response.StatusCode;
            // On failure the list comes back empty, just like a query that matched nothing, so
            // callers must check ErrorMsg to tell the two apart. The verbose text is also logged.
            if (statusCode != 0)
            {
                base.ErrorMsg = string.Format("{0}",response.StatusMessage);
                ErrorMsgVerbose = string.Format("Error info: Detail={0}, Status={1}, Code={2}", response.Detail, System.Convert.ToString(response.StatusCode), response.StatusSeverity);
                MsgLog.MsgLog.AddMessage(ErrorMsgVerbose);
                return al;
            }            
            ICheckRetList retList = response.Detail as ICheckRetList;
            
            // Checks are added in the order the response lists them.
            for (int i=0; i < retList.Count; i++) 
            {
                ICheckRet checkRet = retList.GetAt(i);
                al.Add(this.ParseCheck(checkRet));
            }

            return al;
        }
        #endregion

        /// <summary>
        /// Converts one check response into a Check, copying each element only when it is present.
        /// TxnNumber is numeric in the response and is stored as a string, so 42 becomes "42".
        /// </summary>
        protected Check ParseCheck (ICheckRet checkRet)
        {
            Check chk = new Check();

            if (checkRet.TxnID != null)
            {
                chk.ID = checkRet.TxnID.GetValue();
            }
            if (checkRet.AccountRef != null)
            {
                chk.AcctRef.ID = checkRet.AccountRef.ListID.GetValue();
                chk.AcctRef.FullName = checkRet.AccountRef.FullName.GetValue();
            }
            if (checkRet.Memo != null)
            {
                chk.Memo = checkRet.Memo.GetValue();
            }
            if (checkRet.PayeeEntityRef != null)
            {
                chk.PayeeEntityRef.ID = checkRet.PayeeEntityRef.ListID.GetValue();
                chk.PayeeEntityRef.FullName = checkRet.PayeeEntityRef.FullName.GetValue();
            }
            if (checkRet.TxnNumber != null)
            {
                chk.TxnNum = checkRet.TxnNumber.GetValue().ToString();
            }
            if (checkRet.RefNumber != null)
            {
                chk.RefNum = checkRet.RefNumber.GetValue();
            }
            if (checkRet.TxnDate != null)
            {
                chk.TxnDate = checkRet.TxnDate.GetValue();
            }
            if (checkRet.Amount != null)
            {    
                chk.Amount = checkRet.Amount.GetValue();    
            }

            // Item lines and expense lines come from separate response lists and go into separate
            // collections on the Check.
            if (checkRet.ORItemLineRetList != null)
            {
                for (int i=0; i < checkRet.ORItemLineRetList.Count; i++) 
                {
                    IORItemLineRet itemRet = checkRet.ORItemLineRetList.GetAt(i);
                    // A group line has no ItemLineRet and is skipped.
                    if (null == itemRet.ItemLineRet)
                        continue;
                    chk.ItemLineItems.Add(this.ParseItemLineItem(itemRet.ItemLineRet));
                }
            }

            if (checkRet.ExpenseLineRetList != null)
            {
                for (int i=0; i < checkRet.ExpenseLineRetList.Count; i++) 
                {
                    IExpenseLineRet expRet = checkRet.ExpenseLineRetList.GetAt(i);
                    chk.ExpenseLineItems.Add(this.ParseExpenseLineItem(expRet));
                }
            }

            return chk;
        }
    }
}
