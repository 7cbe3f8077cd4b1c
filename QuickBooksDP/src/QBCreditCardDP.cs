/*
 * Reads QuickBooks credit card charges and credits whose modified date falls in a range, through
 * QBFC queries sent over the shared QBSessionMgr session, and turns each result into a
 * CreditCardEntry. SelectByModTime sends the charge query, then the credit query, and passes each
 * returned transaction to one of two parse methods, which copy the header fields and line lists.
 * Errors are reported through ErrorMsg and ErrorMsgVerbose and logged rather than thrown. Lookup,
 * update and single insert throw, and batch inserts go to the base class.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Interop.QBFC6;

using AcctObj;

namespace QuickBooksDP
{
    /// <summary>
    /// Summary description for QBCreditCardDP.
    /// </summary>
    public class QBCreditCardDP : APTxn
    {
        /// <summary>
        /// The base class with the initDP flag sets up the data provider.
        /// </summary>
        public QBCreditCardDP(bool initDP)
            : base(initDP)
        {
            // nothing else to do, base class will take care of everything.
        }


        #region QuickBooksDP overrides

        /// <summary>
        /// GetID, Update and Select all throw instead of returning false, so a caller that reaches
        /// them gets an exception.
        /// </summary>
        public override bool GetID(AcctObj.AcctObj obj, out string sListID, out string sEditSeq)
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

        /// <summary>
        /// The Insert method is disabled for this class, use InsertAll instead.
        /// </summary>
        public override bool Insert(AcctObj.AcctObj obj)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Inserts go through the base InsertAll as a batch.
        /// </summary>
        public override bool InsertAll(System.Collections.ArrayList arrList)
        {
            // The batch goes to the base class unchanged; nothing specific to charges or credits
            // happens here first.
            return base.InsertAll(arrList);
        }

    
        #region new methods (QBD 2005)

        /// <summary>
        /// Sends two requests, charges first and then credits, and returns both in one list. If the
        /// credit query fails, the charges already read are still returned with ErrorMsg set, so a
        /// non-empty list does not mean success.
        /// </summary>
        public override ArrayList SelectByModTime(DateTime dtStart, DateTime dtEnd, bool bActiveOnly)
        {
            // Results from both queries collect in this one list, charges first, so its order is
            // all charges and then all credits.
            ArrayList arrList = new ArrayList();
            QBSessionMgr sessMgr = QBSessionMgr.Instance();

            // Only the response at index 0 is read after sending, so the charge query must be the
            // request whose answer comes back first in the set.
            IMsgSetRequest requestMsgSet = sessMgr.GetLatestMsgSetRequest();


            ICreditCardChargeQuery chargeQuery = requestMsgSet.AppendCreditCardChargeQueryRq();
            // Line items are asked for because the parse methods copy ExpenseLineRetList and
            // ORItemLineRetList; these lists are null when line items are not included in the
            // query.
            chargeQuery.IncludeLineItems.SetValue(true);
            chargeQuery.ORTxnQuery.TxnFilter.ORDateRangeFilter.ModifiedDateRangeFilter.FromModifiedDate.SetValue(dtStart, false);
            chargeQuery.ORTxnQuery.TxnFilter.ORDateRangeFilter.ModifiedDateRangeFilter.ToModifiedDate.SetValue(dtEnd, false);

            // The request is sent synchronously through the m_SessionManager of the QBSessionMgr
            // singleton, the same session the credit query uses below.
            IMsgSetResponse responseMsgSet = sessMgr.m_SessionManager.DoRequests(requestMsgSet);
            IResponse response = responseMsgSet.ResponseList.GetAt(0);

            int nStatusCode = response.StatusCode;
            // Status 1 means no charges matched; the credits are still read.
            if (0 != nStatusCode && 1 != nStatusCode)
            {
                this.ErrorMsg = string.Format("{0}", response.StatusMessage);
                // ErrorMsg gets the short status message for the user. ErrorMsgVerbose holds the
                // full detail and is the one logged.
                this.ErrorMsgVerbose = string.Format("Error info: Detail={0}, Status={1}, Code={2}", response.Detail, Convert.ToString(response.StatusCode), response.StatusSeverity);
                MsgLog.MsgLog.AddMessage(ErrorMsgVerbose);
                // On a charge failure the credit query never runs, and the caller gets an empty
                // list with ErrorMsg set.
                return arrList;
            }

            ICreditCardChargeRetList chargeRetList;
            // The as cast gives null when Detail is missing or of another type; the loop condition
            // then stops before any GetAt call, and the list stays empty.
            chargeRetList = response.Detail as ICreditCardChargeRetList;
            for (int i = 0; null != chargeRetList && i < chargeRetList.Count; i++)
            {
                ICreditCardChargeRet chargeRet;
                chargeRet = chargeRetList.GetAt(i);
                // Each charge is parsed with IsCharge set to true, which is how a caller tells
                // charges from credits in the merged list.
                arrList.Add(ParseCreditCardCharge(chargeRet));
            }
            // now do the credit request

            requestMsgSet = sessMgr.GetLatestMsgSetRequest();

            // The credit query uses the same modified-date window and the same line-item setting
            // as the charge query, so both halves cover the same period.
            ICreditCardCreditQuery creditQuery = requestMsgSet.AppendCreditCardCreditQueryRq();
            creditQuery.IncludeLineItems.SetValue(true);
            creditQuery.ORTxnQuery.TxnFilter.ORDateRangeFilter.ModifiedDateRangeFilter.FromModifiedDate.SetValue(dtStart, false);
            creditQuery.ORTxnQuery.TxnFilter.ORDateRangeFilter.ModifiedDateRangeFilter.ToModifiedDate.SetValue(dtEnd, false);

            responseMsgSet = sessMgr.m_SessionManager.DoRequests(requestMsgSet);
            response = responseMsgSet.ResponseList.GetAt(0);

            nStatusCode = response.StatusCode;
            // Here every nonzero status takes the error path, status 1 included, and the charges
            // already collected are what gets returned.
            if (0 != nStatusCode)
            {
                this.ErrorMsg = string.Format("{0}", response.StatusMessage);
                this.ErrorMsgVerbose = string.Format("Error info: Detail={0}, Status={1}, Code={2}", response.Detail, Convert.ToString(response.StatusCode), response.StatusSeverity);
                MsgLog.MsgLog.AddMessage(ErrorMsgVerbose);
                return arrList;
            }

            ICreditCardCreditRetList creditRetList;
            creditRetList = response.Detail as ICreditCardCreditRetList;
            // Credits are added after all charges, each with IsCharge left at its default.
            for (int i = 0; i < creditRetList.Count; i++)
            {
                ICreditCardCreditRet creditRet;
                creditRet = creditRetList.GetAt(i);
                arrList.Add(ParseCreditCardCredit(creditRet));
            }

            return arrList;
        }

        /// <summary>
        /// Turns a credit into a CreditCardEntry with IsCharge left at its default. Both expense
        /// lines and item lines are copied.
        /// </summary>
        protected CreditCardEntry ParseCreditCardCredit(ICreditCardCreditRet creditRet)
        {
            // Each field is copied only when its QBFC property is non-null; an absent field keeps
            // the CreditCardEntry default.
            CreditCardEntry ccEntry = new CreditCardEntry();

            if (null != creditRet.TxnID)
            {
                ccEntry.ID = creditRet.TxnID.GetValue();
            }

            if (null != creditRet.TxnNumber)
            {
                // TxnNumber comes back as a number and is stored as text, so 42 becomes "42".
                ccEntry.TxnNum = creditRet.TxnNumber.GetValue().ToString();
            }

            if (null != creditRet.TxnDate)
            {
                ccEntry.TxnDate = creditRet.TxnDate.GetValue();
            }

            if (null != creditRet.RefNumber)
            {
                ccEntry.RefNum = creditRet.RefNumber.GetValue();
            }

            if (null != creditRet.AccountRef)
            {
                // Both ListID and FullName are read once AccountRef is present, filling the
                // existing AcctRef object of the entry.
                ccEntry.AcctRef.ID = creditRet.AccountRef.ListID.GetValue();
                ccEntry.AcctRef.FullName = creditRet.AccountRef.FullName.GetValue();
            }

            if (null != creditRet.PayeeEntityRef)
            {
                // The payee reference fills PayeeEntityRef the same way, with its ID and full
                // name.
                ccEntry.PayeeEntityRef.ID = creditRet.PayeeEntityRef.ListID.GetValue();
                ccEntry.PayeeEntityRef.FullName = creditRet.PayeeEntityRef.FullName.GetValue();
            }

            if (null != creditRet.Memo)
            {
                ccEntry.Memo = creditRet.Memo.GetValue();
            }

            if (null != creditRet.ExpenseLineRetList)
            {
                for (int i = 0; i < creditRet.ExpenseLineRetList.Count; i++)
                {
                    IExpenseLineRet expRet = creditRet.ExpenseLineRetList.GetAt(i);
                    // Each expense line is converted by the inherited ParseExpenseLineItem and
                    // kept in the order QuickBooks returned it.
                    ExpenseLineItem expLine = ParseExpenseLineItem(expRet);
                    ccEntry.ExpenseLineItems.Add(expLine);
                }
            }

            if (null != creditRet.ORItemLineRetList)
            {
                for (int i = 0; i < creditRet.ORItemLineRetList.Count; i++)
                {
                    IORItemLineRet itemRet = creditRet.ORItemLineRetList.GetAt(i);
                    // Only ItemLineRet is parsed. A group line has none and is skipped.
                    if (null == itemRet.ItemLineRet)
                        continue;
                    // The item line is converted by the inherited ParseItemLineItem and appended
                    // to ItemLineItems, separate from the expense lines.
                    ItemLineItem itemLine = ParseItemLineItem(itemRet.ItemLineRet);
                    ccEntry.ItemLineItems.Add(itemLine);
                }
            }

            // The entry is returned with IsCharge unset; SelectByModTime relies on that to mark it
            // as a credit.
            return ccEntry;
        }

        /// <summary>
        /// Turns a charge into a CreditCardEntry with IsCharge set. Both expense lines and item
        /// lines are copied.
        /// </summary>
        protected CreditCardEntry ParseCreditCardCharge(ICreditCardChargeRet chargeRet)
        {
            // Built the same way as in ParseCreditCardCredit, field by field, with null properties
            // skipped.
            CreditCardEntry ccEntry = new CreditCardEntry();

            // This flag is the only difference between a parsed charge and a parsed credit.
            ccEntry.IsCharge = true;

            if (null != chargeRet.TxnID)
            {
                ccEntry.ID = chargeRet.TxnID.GetValue();
            }

            if (null != chargeRet.TxnNumber)
            {
                // TxnNumber is turned into text here as well, for example 7 becomes "7".
                ccEntry.TxnNum = chargeRet.TxnNumber.GetValue().ToString();
            }

            if (null != chargeRet.TxnDate)
            {
                ccEntry.TxnDate = chargeRet.TxnDate.GetValue();
            }

            if (null != chargeRet.RefNumber)
            {
                ccEntry.RefNum = chargeRet.RefNumber.GetValue();
            }

            if (null != chargeRet.AccountRef)
            {
                // ListID and FullName are both copied into AcctRef once AccountRef is non-null.
                ccEntry.AcctRef.ID = chargeRet.AccountRef.ListID.GetValue();
                ccEntry.AcctRef.FullName = chargeRet.AccountRef.FullName.GetValue();
            }

            if (null != chargeRet.PayeeEntityRef)
            {
                ccEntry.PayeeEntityRef.ID = chargeRet.PayeeEntityRef.ListID.GetValue();
                ccEntry.PayeeEntityRef.FullName = chargeRet.PayeeEntityRef.FullName.GetValue();
            }

            if (null != chargeRet.Memo)
            {
                ccEntry.Memo = chargeRet.Memo.GetValue();
            }

            // Item lines are read before expense lines here, the reverse of the credit parser;
            // since each kind goes into its own list, the stored order within each list is
            // unaffected.
            if (null != chargeRet.ORItemLineRetList)
            {
                for (int i = 0; i < chargeRet.ORItemLineRetList.Count; i++)
                {
                    IORItemLineRet itemRet = chargeRet.ORItemLineRetList.GetAt(i);
                    // A group line has no ItemLineRet and is skipped.
                    if (null == itemRet.ItemLineRet)
                        continue;
                    ccEntry.ItemLineItems.Add(ParseItemLineItem(itemRet.ItemLineRet));
                }
            }

            if (null != chargeRet.ExpenseLineRetList)
            {
                for (int i = 0; i < chargeRet.ExpenseLineRetList.Count; i++)
                {
                    IExpenseLineRet expRet = chargeRet.ExpenseLineRetList.GetAt(i);
                    // Expense lines use the same inherited helper as for credits, so both kinds of
                    // entry carry expense lines in the same form.
                    ExpenseLineItem expLine = ParseExpenseLineItem(expRet);
                    ccEntry.ExpenseLineItems.Add(expLine);
                }
            }


            // The returned entry always has IsCharge true, whether or not any lines were found.
            return ccEntry;
        }

        #endregion  //new methods (QBD 2005)

        #endregion  //QuickBooksDP overrides

    }
}
