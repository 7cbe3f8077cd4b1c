/*
 * Fetches vendor credits from QuickBooks through the QBFC session, filtered by last-modified date,
 * and turns each into a VendorCredit carrying its expense and item lines. SelectAll hands off to
 * SelectByModTime, and the other DataProvider members throw. SelectByModTime builds one query on
 * the session's request set, sends it with DoRequests and reads only the first response. Line
 * conversion is left to ParseExpenseLineItem and ParseItemLineItem, which this class inherits.
 */
using System;
using System.Collections;

using DataProvider;
using AcctObj;
using Interop.QBFC6;

namespace QuickBooksDP
{
	/// <summary>
	/// Read-only provider for vendor credits. Only the date-range query is implemented.
	/// </summary>
	public class VendorCreditDP : APTxn
	{
		/// <summary>
		/// Keeps no state of its own and passes bInitDP straight to the APTxn constructor.
		/// </summary>
		public VendorCreditDP(bool bInitDP) : base(bInitDP)
		{
		}
      
        #region DataProvider methods
        /// <summary>
        /// Throws a plain System.Exception, as do Select, Update and GetID, so generic callers must
        /// catch it rather than test for false or null.
        /// </summary>
        public override bool Insert(AcctObj.AcctObj obj)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public override AcctObj.AcctObj Select(string sID) 
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Month and day in the start date are both 1, so the string parses to the same date
        /// whether the culture reads month or day first.
        /// </summary>
        public override ArrayList SelectAll()
        {
            // Unlike APTxn.SelectAll, this passes false for bActiveOnly, although the query below
            // ignores that flag.
            return SelectByModTime(DateTime.Parse("1/1/1985"), DateTime.Now, false);
        }
        public override bool Update(AcctObj.AcctObj obj)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }

        public override bool GetID(AcctObj.AcctObj obj, out string sListID, out string sEditSeq)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }
        
        /// <summary>
        /// Uses its own fresh request set from the session rather than m_requestMsgSet. bActiveOnly
        /// is not applied.
        /// </summary>
        public override ArrayList SelectByModTime(DateTime dtStart, DateTime dtEnd, bool bActiveOnly)
        {
            ArrayList al = new ArrayList();
            
            QBSessionMgr session = QBSessionMgr.Instance();
            // The vendor credit query is appended to this set and sent as one batch.
            IMsgSetRequest requestMsgSet = session.GetLatestMsgSetRequest();
            
            IVendorCreditQuery qbVendorCreditQuery = requestMsgSet.AppendVendorCreditQueryRq();
            qbVendorCreditQuery.ORTxnQuery.TxnFilter.ORDateRangeFilter.ModifiedDateRangeFilter.FromModifiedDate.SetValue(dtStart, false);
            qbVendorCreditQuery.ORTxnQuery.TxnFilter.ORDateRangeFilter.ModifiedDateRangeFilter.ToModifiedDate.SetValue(dtEnd, false);
            // Without line items in the response, ExpenseLineRetList and ORItemLineRetList come
            // back null and every credit would be returned with no lines.
            qbVendorCreditQuery.IncludeLineItems.SetValue(true);
            
             IMsgSetResponse responseMsgSet = session.m_SessionManager.DoRequests(requestMsgSet);
            // Only one request was appended, so the first response is the only one to read.
            IResponse response = responseMsgSet.ResponseList.GetAt(0);
            int statusCode = response.StatusCode;
            // Status 1 is let through as a non-error. Only codes of 2 and above return null, so
            // callers must tell null (failure) apart from an empty list.
            if (statusCode >= 2)
            {
                // The message holds the status text, the numeric code and the severity, and
                // callers read it through ErrorMsg after a null return.
                base.ErrorMsg = string.Format("Error info: Detail={0}, Status={1}, Code={2}", response.StatusMessage, Convert.ToString(response.StatusCode), response.StatusSeverity);
                return null;
            }

            // A response with no detail, such as no matches, yields an empty list.
            IVendorCreditRetList qbVendorCreditRetList = response.Detail as IVendorCreditRetList;
            if (qbVendorCreditRetList == null)
                return al;
                
            for (int i=0; i < qbVendorCreditRetList.Count; i++) 
            {
                IVendorCreditRet qbVendorCreditRet = qbVendorCreditRetList.GetAt(i);

                VendorCredit vendorCredit = new VendorCredit();
                    
                // Optional fields missing from a returned credit are null, so each is checked, and
                // an absent one leaves the VendorCredit default in place.
                if (qbVendorCreditRet.TxnID != null)
                    vendorCredit.ID = qbVendorCreditRet.TxnID.GetValue();
                
                if (qbVendorCreditRet.RefNumber != null)
                    vendorCredit.RefNum = qbVendorCreditRet.RefNumber.GetValue();
                
                if (qbVendorCreditRet.Memo != null)
                    vendorCredit.Memo = qbVendorCreditRet.Memo.GetValue();
                
                if (qbVendorCreditRet.TxnDate != null)
                    vendorCredit.TxnDate = qbVendorCreditRet.TxnDate.GetValue();
                
                if (qbVendorCreditRet.VendorRef != null)
                {
                    // Both values are written into the VendorRef object the new credit already
                    // holds.
                    vendorCredit.VendorRef.ID = qbVendorCreditRet.VendorRef.ListID.GetValue();
                    vendorCredit.VendorRef.FullName = qbVendorCreditRet.VendorRef.FullName.GetValue();
                }
                
                if (qbVendorCreditRet.ExpenseLineRetList != null)
                {
                    for (int j = 0; j < qbVendorCreditRet.ExpenseLineRetList.Count; j++) 
                    {
                        IExpenseLineRet expenseLineRet = qbVendorCreditRet.ExpenseLineRetList.GetAt(j);
                        // Lines are added in the order QuickBooks returns them.
                        vendorCredit.ExpenseLineItems.Add(ParseExpenseLineItem(expenseLineRet));
                    }
                }
                
                if (qbVendorCreditRet.ORItemLineRetList != null)
                {
                    for (int k = 0; k < qbVendorCreditRet.ORItemLineRetList.Count; k++) 
                    {
                        IORItemLineRet orItemLineRet = qbVendorCreditRet.ORItemLineRetList.GetAt(k);
                        // Each OR entry is read as ItemLineRet; a group line has none and is
                        // skipped.
                        if (orItemLineRet.ItemLineRet == null)
                            continue;
                        // Only plain item lines are kept, so a credit made only of group lines
                        // ends up with an empty ItemLineItems.
                        vendorCredit.ItemLineItems.Add(ParseItemLineItem(orItemLineRet.ItemLineRet));
                    }
                }
                
                // The list keeps the order of the response, one entry per returned credit.
                al.Add(vendorCredit);                
            }            
            return al;
        }
        #endregion
    }
}
