/*
 * Maps journal entries between AcctObj.JournalEntry objects and QBFC6 journal-entry add and query
 * requests. Each operation takes the request set from the QBSessionMgr singleton, appends one
 * request, sends it with DoRequests and reads only the first response in the list. Insert writes
 * the CreditList and then the DebitList as request lines. Select, SelectByModTime and SelectAll
 * ask for line items and pass each returned entry through CreateJournalEntry, which sorts the
 * lines back into those two lists. Status failures are reported through ErrorMsg and a false or
 * null result, so callers must check what comes back.
 */
using System;
using System.Collections;

namespace QuickBooksDP
{
    ///<summary>
    ///Journal entry data proxy with customized support methods.
    ///</summary>
    public class JournalEntryDP : QuickBooksDP
    {
        /// <summary>
        /// Both constructors take m_fieldMgr from a new JournalEntry; the bool overload also passes
        /// InitDP to the base constructor before doing so.
        /// </summary>
        public JournalEntryDP()
        {
            m_fieldMgr = new AcctObj.JournalEntry().FieldMgr; 
        }

        public JournalEntryDP(bool InitDP) : base(InitDP)
        {
            m_fieldMgr = new AcctObj.JournalEntry().FieldMgr; 
        }
        /// <summary>
        /// Gives the same answer on every call: both out values are empty strings, false is
        /// returned and the message is logged, so a duplicate check never finds an existing journal
        /// entry.
        /// </summary>
        public override bool GetID(AcctObj.AcctObj obj, out string sListID, out string sEditSeq)
        {
            MsgLog.MsgLog.AddMessage("Checking for duplicate journal entry does not yield any");
            sListID = string.Empty;
            sEditSeq = string.Empty;
            return false;
        }

        /// <summary>
        /// Builds one JournalEntryAdd request from the object and sends it at once. obj is expected
        /// to be an AcctObj.JournalEntry; for any other type the as-cast gives null and the first
        /// property read throws. Returns true on status 0 or 3100 and false on any other status,
        /// with the error text stored.
        /// </summary>
        public override bool Insert(AcctObj.AcctObj obj)
        {
            Boolean bStatus = true;

            AcctObj.JournalEntry jE = obj as AcctObj.JournalEntry;

            QBSessionMgr SessionMgr = QBSessionMgr.Instance();
            Interop.QBFC6.IMsgSetRequest QBReqSet = SessionMgr.GetLatestMsgSetRequest();
            //
            // Create a Journal Add request and
            // create an OR list.
            Interop.QBFC6.IJournalEntryAdd jeAddRq = QBReqSet.AppendJournalEntryAddRq();
            // DateTime.MinValue marks an unset date, so in that case no TxnDate is placed on the
            // request.
            if (DateTime.MinValue != jE.TxnDate)
                jeAddRq.TxnDate.SetValue(jE.TxnDate);
            // An empty reference number is left off the request rather than being sent as an empty
            // value.
            if (string.Empty != jE.RefNumber)
                jeAddRq.RefNumber.SetValue(jE.RefNumber);
            //
            // Create Journal lines
            //
            
            for (int i = 0; i < jE.CreditList.Count; i++)
            {
                // Every credit line is appended to ORJournalLineList before any debit line. Each
                // Append adds a new OR entry, and only its JournalCreditLine side is filled here.
                AcctObj.JournalEntryLine jeLine = jE.CreditList[i] as AcctObj.JournalEntryLine;
                Interop.QBFC6.IJournalCreditLine creditLine = jeAddRq.ORJournalLineList.Append().JournalCreditLine;
                // Amount is set on every line, zero included, while Memo is sent only when it is
                // non-empty.
                creditLine.Amount.SetValue(jeLine.Amount);
                if (string.Empty != jeLine.Memo)
                    creditLine.Memo.SetValue(jeLine.Memo);

                // For both the entity ref and the account ref, ListID takes priority over
                // FullName. For example, with ID "A1" and a name also set, only "A1" is sent; the
                // name is used only when the ID is empty, and with both empty the ref stays unset.
                if (string.Empty != jeLine.Entity.ID)
                    creditLine.EntityRef.ListID.SetValue(jeLine.Entity.ID);
                else if (string.Empty != jeLine.Entity.FullName)
                    creditLine.EntityRef.FullName.SetValue(jeLine.Entity.FullName);

                if (string.Empty != jeLine.Account.ID)
                    creditLine.AccountRef.ListID.SetValue(jeLine.Account.ID);
                else if (string.Empty != jeLine.Account.FullName)
                    creditLine.AccountRef.FullName.SetValue(jeLine.Account.FullName);

            }
            
            for (int i = 0; i < jE.DebitList.Count; i++)
            {
                // The debit loop copies the credit loop field for field, so a change to how lines
                // are filled must be made in both loops.
                AcctObj.JournalEntryLine jeLine = jE.DebitList[i] as AcctObj.JournalEntryLine;
                Interop.QBFC6.IJournalDebitLine debitLine = jeAddRq.ORJournalLineList.Append().JournalDebitLine;
                debitLine.Amount.SetValue(jeLine.Amount);
                if (string.Empty != jeLine.Memo)
                    debitLine.Memo.SetValue(jeLine.Memo);

                if (string.Empty != jeLine.Entity.ID)
                    debitLine.EntityRef.ListID.SetValue(jeLine.Entity.ID);
                else if (string.Empty != jeLine.Entity.FullName)
                    debitLine.EntityRef.FullName.SetValue(jeLine.Entity.FullName);

                if (string.Empty != jeLine.Account.ID)
                    debitLine.AccountRef.ListID.SetValue(jeLine.Account.ID);
                else if (string.Empty != jeLine.Account.FullName)
                    debitLine.AccountRef.FullName.SetValue(jeLine.Account.FullName);
            }

            
            // Only the first response is read, which is the one for the single add request
            // appended above.
            Interop.QBFC6.IMsgSetResponse QBRespSet = SessionMgr.m_SessionManager.DoRequests(QBReqSet);
            Interop.QBFC6.IResponse response = QBRespSet.ResponseList.GetAt(0);
            int iStatus = response.StatusCode;
            // Both 0 and 3100 count as success here. Any other code sets the error strings and
            // makes Insert return false.
            if (iStatus != 0 && iStatus != 3100)
            {
                // ErrorMsg keeps only the short status message, while ErrorMsgVerbose gathers the
                // detail, code, severity and message for logging.
                ErrorMsg = string.Format(response.StatusMessage);
                this.ErrorMsgVerbose = string.Format("Error info: Detail={0}, Status={1}, Code={2}, Message={3}", response.Detail, System.Convert.ToString(response.StatusCode), response.StatusSeverity, response.StatusMessage);
                bStatus = false;
            }
            return bStatus;
        }

        public override bool Update(AcctObj.AcctObj obj)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Looks the entry up by reference number rather than by transaction ID, because sID is
        /// added to RefNumberList. Any non-zero status returns null, including status 1 when
        /// nothing matches. When several entries share the number, only the first one is mapped.
        /// </summary>
        public override AcctObj.AcctObj Select(string sID)
        {
            AcctObj.AcctObj obj = new AcctObj.JournalEntry();
            QBSessionMgr SessionMgr = QBSessionMgr.Instance();
            Interop.QBFC6.IMsgSetRequest QBReqSet = SessionMgr.GetLatestMsgSetRequest();
            Interop.QBFC6.IJournalEntryQuery jeQuery = QBReqSet.AppendJournalEntryQueryRq();
            // Line items are requested so that CreateJournalEntry has credit and debit lines to
            // copy.
            jeQuery.IncludeLineItems.SetValue(true);
            jeQuery.ORTxnQuery.RefNumberList.Add(sID);
            Interop.QBFC6.IMsgSetResponse QBRespSet = SessionMgr.m_SessionManager.DoRequests(QBReqSet);
            Interop.QBFC6.IResponse response = QBRespSet.ResponseList.GetAt(0);
            int iStatus = response.StatusCode;
            if (iStatus != 0)
            {
                ErrorMsg = string.Format("Error info: Detail={0}, Status={1}, Code={2}", response.StatusMessage, System.Convert.ToString(response.StatusCode), response.StatusSeverity);
                return null;
            }
            // The as-cast gives null when Detail is not a journal entry list. In that case null is
            // returned and ErrorMsg is left unchanged.
            Interop.QBFC6.IJournalEntryRetList detail = response.Detail as Interop.QBFC6.IJournalEntryRetList;
            if (null == detail)
                return null;
            return CreateJournalEntry(detail.GetAt(0));
        }

        /// <summary>
        /// Returns the entries whose modified time falls between dtStart and dtEnd, with their
        /// lines. An empty list means status 1, meaning no match. Null means some other error
        /// status, with ErrorMsg set, or a Detail that is not a journal entry list.
        /// </summary>
        public override System.Collections.ArrayList SelectByModTime(DateTime dtStart, DateTime dtEnd, Boolean bActiveOnly)
        {
            ArrayList list = new ArrayList();
            QBSessionMgr SessionMgr = QBSessionMgr.Instance();
            Interop.QBFC6.IMsgSetRequest QBReqSet = SessionMgr.GetLatestMsgSetRequest();
            Interop.QBFC6.IJournalEntryQuery jeQuery = QBReqSet.AppendJournalEntryQueryRq();
            jeQuery.IncludeLineItems.SetValue(true);
            jeQuery.ORTxnQuery.TxnFilter.ORDateRangeFilter.ModifiedDateRangeFilter.FromModifiedDate.SetValue(dtStart,false);
            jeQuery.ORTxnQuery.TxnFilter.ORDateRangeFilter.ModifiedDateRangeFilter.ToModifiedDate.SetValue(dtEnd,false);
            Interop.QBFC6.IMsgSetResponse QBRespSet = SessionMgr.m_SessionManager.DoRequests(QBReqSet);
            Interop.QBFC6.IResponse response = QBRespSet.ResponseList.GetAt(0);
            int iStatus = response.StatusCode;
            if (iStatus != 0)
            {
                // Status 1 indicates no results were returned.
                if (1 == iStatus)
                    return list;
                ErrorMsg = string.Format("Error info: Detail={0}, Status={1}, Code={2}", response.StatusMessage, System.Convert.ToString(response.StatusCode), response.StatusSeverity);
                return null;
            }
            Interop.QBFC6.IJournalEntryRetList detail = response.Detail as Interop.QBFC6.IJournalEntryRetList;
            if (null == detail)
                return null;
            // Each returned entry is mapped and appended in response order.
            for (int i = 0; i < detail.Count; i++)
            {
                AcctObj.JournalEntry obj = CreateJournalEntry(detail.GetAt(i));
                list.Add(obj);
            }
            return list;
        }

        /// <summary>
        /// Follows the same flow as SelectByModTime, but no date filter is set on the query. The
        /// result is again an empty list on status 1, null on any other error, and otherwise one
        /// JournalEntry per returned entry.
        /// </summary>
        public override ArrayList SelectAll()
        {
            ArrayList list = new ArrayList();
            QBSessionMgr SessionMgr = QBSessionMgr.Instance();
            Interop.QBFC6.IMsgSetRequest QBReqSet = SessionMgr.GetLatestMsgSetRequest();
            Interop.QBFC6.IJournalEntryQuery jeQuery = QBReqSet.AppendJournalEntryQueryRq();
            jeQuery.IncludeLineItems.SetValue(true);
            Interop.QBFC6.IMsgSetResponse QBRespSet = SessionMgr.m_SessionManager.DoRequests(QBReqSet);
            Interop.QBFC6.IResponse response = QBRespSet.ResponseList.GetAt(0);
            int iStatus = response.StatusCode;
            if (iStatus != 0)
            {
                // Status 1 indicates no results were returned.
                if (1 == iStatus)
                    return list;
                ErrorMsg = string.Format("Error info: Detail={0}, Status={1}, Code={2}", response.StatusMessage, System.Convert.ToString(response.StatusCode), response.StatusSeverity);
                return null;
            }
            Interop.QBFC6.IJournalEntryRetList detail = response.Detail as Interop.QBFC6.IJournalEntryRetList;
            if (null == detail)
                return null;
            for (int i = 0; i < detail.Count; i++)
            {
                AcctObj.JournalEntry obj = CreateJournalEntry(detail.GetAt(i));
                list.Add(obj);
            }
            return list;
        }
        
         /// <summary>
         /// Copies one returned journal entry into a new AcctObj.JournalEntry. Each optional field
         /// is read only when its QBFC object is non-null, so missing fields keep the defaults of
         /// the new JournalEntry. Each OR line goes into CreditList or DebitList depending on which
         /// side is present, and response order is kept within each list.
         /// </summary>
         protected AcctObj.JournalEntry CreateJournalEntry(Interop.QBFC6.IJournalEntryRet jeRet)
        {
            AcctObj.JournalEntry jE = new AcctObj.JournalEntry();
            if (null != jeRet.TxnID)
                jE.ID = jeRet.TxnID.GetValue();
            if (null != jeRet.TxnDate)
                jE.TxnDate = jeRet.TxnDate.GetValue();
            if (null != jeRet.RefNumber)
                jE.RefNumber = jeRet.RefNumber.GetValue();
            if (null != jeRet.ORJournalLineList)
            {
                for (int i = 0; i < jeRet.ORJournalLineList.Count; i++)
                {
                    Interop.QBFC6.IORJournalLine orJournal = jeRet.ORJournalLineList.GetAt(i);
					if (null != orJournal.JournalCreditLine)
                    {
                        AcctObj.JournalEntryLine jeLine = new AcctObj.JournalEntryLine();
                        if (null != orJournal.JournalCreditLine.Amount)
                            jeLine.Amount = orJournal.JournalCreditLine.Amount.GetValue();
                        if (null != orJournal.JournalCreditLine.Memo)
                            jeLine.Memo = orJournal.JournalCreditLine.Memo.GetValue();
                        // For the class, account and entity refs, FullName and ListID are both
                        // copied whenever the ref itself is present.
                        if (null != orJournal.JournalCreditLine.ClassRef)
                        {
                            jeLine.Class.FullName = orJournal.JournalCreditLine.ClassRef.FullName.GetValue();
                            jeLine.Class.ID = orJournal.JournalCreditLine.ClassRef.ListID.GetValue();
                        }
                        if (null != orJournal.JournalCreditLine.AccountRef)
                        {
                            jeLine.Account.FullName = orJournal.JournalCreditLine.AccountRef.FullName.GetValue();
                            jeLine.Account.ID = orJournal.JournalCreditLine.AccountRef.ListID.GetValue();
                        }
                        if (null != orJournal.JournalCreditLine.EntityRef)
                        {
                            jeLine.Entity.FullName = orJournal.JournalCreditLine.EntityRef.FullName.GetValue();
                            jeLine.Entity.ID = orJournal.JournalCreditLine.EntityRef.ListID.GetValue();
                        }
                        if (null != orJournal.JournalCreditLine.BillableStatus)
                        {
                            // Only bsBillable maps to true and every other status maps to false.
                            // With no status at all, IsBillable keeps its default.
                            Interop.QBFC6.ENBillableStatus bs = orJournal.JournalCreditLine.BillableStatus.GetValue();
                            if (bs == Interop.QBFC6.ENBillableStatus.bsBillable)
                                jeLine.IsBillable = true;
                            else
                                jeLine.IsBillable = false;
                        }
                        jE.CreditList.Add(jeLine);
                    }
                    // The debit side is checked separately from the credit side and fills
                    // DebitList in the same way.
                    if (null != orJournal.JournalDebitLine)
                    {
                        AcctObj.JournalEntryLine jeLine = new AcctObj.JournalEntryLine();
                        if (null != orJournal.JournalDebitLine.Amount)
                            jeLine.Amount = orJournal.JournalDebitLine.Amount.GetValue();
                        if (null != orJournal.JournalDebitLine.Memo)
                            jeLine.Memo = orJournal.JournalDebitLine.Memo.GetValue();
                        if (null != orJournal.JournalDebitLine.ClassRef)
                        {
                            jeLine.Class.FullName = orJournal.JournalDebitLine.ClassRef.FullName.GetValue();
                            jeLine.Class.ID = orJournal.JournalDebitLine.ClassRef.ListID.GetValue();
                        }
                        if (null != orJournal.JournalDebitLine.AccountRef)
                        {
                            jeLine.Account.FullName = orJournal.JournalDebitLine.AccountRef.FullName.GetValue();
                            jeLine.Account.ID = orJournal.JournalDebitLine.AccountRef.ListID.GetValue();
                        }
                        if (null != orJournal.JournalDebitLine.EntityRef)
                        {
                            jeLine.Entity.FullName = orJournal.JournalDebitLine.EntityRef.FullName.GetValue();
                            jeLine.Entity.ID = orJournal.JournalDebitLine.EntityRef.ListID.GetValue();
                        }
                        if (null != orJournal.JournalDebitLine.BillableStatus)
                        {
                            Interop.QBFC6.ENBillableStatus bs = orJournal.JournalDebitLine.BillableStatus.GetValue();
                            if (bs == Interop.QBFC6.ENBillableStatus.bsBillable)
                                jeLine.IsBillable = true;
                            else
                                jeLine.IsBillable = false;
                        }
                        jE.DebitList.Add(jeLine);
                    }
                }
            }
            return jE;
        }
         
   }
}
