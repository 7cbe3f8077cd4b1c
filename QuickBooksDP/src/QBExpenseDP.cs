/*
 * Reads and writes vendor bills in QuickBooks as Expense objects over the shared session. Insert
 * first calls BillExists with the reference number and refuses a duplicate. It then builds a
 * BillAdd request whose item and expense lines are filled by the inherited CreateQBItemLineItem
 * and CreateQBExpLineItem. SelectAll and SelectByModTime query bills by modification date, with
 * line items and linked transactions included, and CreateExpense turns each returned bill into an
 * Expense through the inherited line parsers. GetBillTotal looks up a bill by reference number and
 * returns its amount due.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using AcctObj;

namespace QuickBooksDP
{
    public class QBExpenseDP : APTxn
    {
        public QBExpenseDP(bool InitDP)
            : base(InitDP)
        {
        }

        /// <summary>
        /// Treats obj as an Expense and delegates to BillExists, so it decides by reference number
        /// alone.
        /// </summary>
        public override bool Exists(AcctObj.AcctObj obj)
        {
            return BillExists(obj as AcctObj.Expense);
        }

        /// <summary>
        /// Sends a bill query by reference number and returns true only on a status of 0; any
        /// nonzero status yields false.
        /// </summary>
        public bool BillExists(AcctObj.Expense exp)
        {
            bool bExists = false;
            QBSessionMgr sessMgr = QBSessionMgr.Instance();
            Interop.QBFC6.IMsgSetRequest req = sessMgr.GetLatestMsgSetRequest();

            Interop.QBFC6.IBillQuery billQuery = req.AppendBillQueryRq();

            // The filter holds only the reference number and no vendor, so a bill from any vendor
            // with the same number matches.
            billQuery.ORBillQuery.RefNumberList.Add(exp.RefNumber);

            Interop.QBFC6.IMsgSetResponse resp = sessMgr.m_SessionManager.DoRequests(req);
            Interop.QBFC6.IResponse response = resp.ResponseList.GetAt(0);

            int code = response.StatusCode;
            if (0 == code) //0=Success, anything else means error
            {
                ErrorMsg = string.Format("Error info: Detail={0}, Status={0}, Code={1}",
                    response.Detail, Convert.ToString(response.StatusCode),
                    response.StatusSeverity);

                bExists = true;
            }

            return bExists;
        }

        /// <summary>
        /// Returns the AmountDue of the first bill that matches the reference number, or 0 on a
        /// nonzero status. A result of 0 therefore looks the same for a failed query and for a bill
        /// with nothing due.
        /// </summary>
        public double GetBillTotal(AcctObj.Expense exp)
        {
            double dTotal = 0;
            QBSessionMgr sessMgr = QBSessionMgr.Instance();
            Interop.QBFC6.IMsgSetRequest req = sessMgr.GetLatestMsgSetRequest();

            Interop.QBFC6.IBillQuery billQuery = req.AppendBillQueryRq();

            billQuery.ORBillQuery.RefNumberList.Add(exp.RefNumber);

            Interop.QBFC6.IMsgSetResponse resp = sessMgr.m_SessionManager.DoRequests(req);
            Interop.QBFC6.IResponse response = resp.ResponseList.GetAt(0);

            int code = response.StatusCode;
            if (0 != code) //0=Success, anything else means error
            {
                ErrorMsg = string.Format("Error info: Detail={0}, Status={0}, Code={1}",
                    response.Detail, Convert.ToString(response.StatusCode),
                    response.StatusSeverity);

                return 0;
            }

            Interop.QBFC6.IBillRetList ret = response.Detail as Interop.QBFC6.IBillRetList;
            // Only the first match is read when several bills share the reference number.
            Interop.QBFC6.IBillRet billret = ret.GetAt(0);

            dTotal = billret.AmountDue.GetValue();

            return dTotal;
        }

        /// <summary>
        /// Returns false without sending an add when a bill with the same reference number already
        /// exists, and leaves the reason in ErrorMsg.
        /// </summary>
        public override bool Insert(AcctObj.AcctObj obj)
        {
            AcctObj.Expense exp = obj as AcctObj.Expense;
            bool bSuccess = true;

            QBSessionMgr sessMgr = QBSessionMgr.Instance();
            Interop.QBFC6.IMsgSetRequest req = sessMgr.GetLatestMsgSetRequest();

            if (BillExists(exp))
            {
                ErrorMsg = string.Format("Bill {0} for {1} already exists...skipping insertion", exp.RefNumber, exp.VendorRef.FullName);

                return false;
            }

            Interop.QBFC6.IBillAdd billAdd = req.AppendBillAddRq();

            // Set field values
            billAdd.Memo.SetValue(exp.Memo);
            billAdd.RefNumber.SetValue(exp.RefNumber);
            // The vendor is matched by full name only; the ID in VendorRef is not sent.
            billAdd.VendorRef.FullName.SetValue(exp.VendorRef.FullName);

            Interop.QBFC6.IItemLineAdd ilAdd;
            // Item lines are appended before expense lines. Each Append adds an empty line, which
            // the helper then fills through its ref parameter.
            foreach (ItemLineItem ili in exp.ItemLineItems)
            {
                ilAdd = billAdd.ORItemLineAddList.Append().ItemLineAdd;
                CreateQBItemLineItem(ref ilAdd, ili);
            }

            Interop.QBFC6.IExpenseLineAdd elAdd;
            foreach (ExpenseLineItem el in exp.ExpenseLineItems)
            {
                elAdd = billAdd.ExpenseLineAddList.Append();
                CreateQBExpLineItem(ref elAdd, el);
            }

            // Do the request and check for errors
            Interop.QBFC6.IMsgSetResponse resp = sessMgr.m_SessionManager.DoRequests(req);
            Interop.QBFC6.IResponse response = resp.ResponseList.GetAt(0);
            int code = response.StatusCode;
            // Any nonzero status, warnings included, is reported as the bill not being entered.
            if (0 != code)
            {
                ErrorMsg = String.Format(
                    "Error info: bill not entered for {0} -- Detail={1}, Status={2}, Code={3}",
                    exp.VendorRef.FullName,
                    response.StatusMessage,
                    Convert.ToString(response.StatusCode),
                    response.StatusSeverity);

                bSuccess = false;
            }

            return bSuccess;
        }

        public override bool Update(AcctObj.AcctObj obj)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override bool GetID(AcctObj.AcctObj obj, out string sListID, out string sEditSeq)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Covers every bill by using a modified-date window from 1 January 1985 up to the current
        /// time.
        /// </summary>
        public override ArrayList SelectAll()
        {
            return SelectByModTime(new DateTime(1985, 1, 1), DateTime.Now, false);
        }

        /// <summary>
        /// Returns an Expense for each bill modified between the two dates. On error it returns the
        /// empty list, and ErrorMsg, ErrorMsgVerbose and the message log carry the detail.
        /// </summary>
        public override ArrayList SelectByModTime(DateTime dtStart, DateTime dtEnd, bool bActiveOnly)
        {
            ArrayList al = new ArrayList();
            QBSessionMgr sessMgr = QBSessionMgr.Instance();
            Interop.QBFC6.IMsgSetRequest req = sessMgr.GetLatestMsgSetRequest();

            Interop.QBFC6.IBillQuery billQuery = req.AppendBillQueryRq();

            // Both flags are needed: without line items the line lists that CreateExpense reads
            // are not included in the response.
            billQuery.IncludeLineItems.SetValue(true);
            billQuery.IncludeLinkedTxns.SetValue(true);

            billQuery.ORBillQuery.BillFilter.ORDateRangeFilter.ModifiedDateRangeFilter.FromModifiedDate.SetValue(dtStart, false);
            billQuery.ORBillQuery.BillFilter.ORDateRangeFilter.ModifiedDateRangeFilter.ToModifiedDate.SetValue(dtEnd, false);

            Interop.QBFC6.IMsgSetResponse resp = sessMgr.m_SessionManager.DoRequests(req);
            Interop.QBFC6.IResponse response = resp.ResponseList.GetAt(0); int code = response.StatusCode;
            if (0 != code) //0=Success, anything else means error
            {
                ErrorMsg = string.Format("{0}", response.StatusMessage);

                ErrorMsgVerbose = string.Format(
                    "Error info: Detail={0}, Status={0}, Code={1}",
                    response.Detail, Convert.ToString(response.StatusCode),
                    response.StatusSeverity);

                MsgLog.MsgLog.AddMessage(ErrorMsgVerbose);
                return al;
            }

            Interop.QBFC6.IBillRetList retList = response.Detail as Interop.QBFC6.IBillRetList;

            for (int i = 0; i < retList.Count; i++)
            {
                Interop.QBFC6.IBillRet billRet = retList.GetAt(i);

                Expense exp = CreateExpense(billRet);
                al.Add(exp);
            }

            return al;
        }

        /// <summary>
        /// Maps one returned bill onto a new Expense, copying only the fields that are present. It
        /// then appends each expense line and each item line in response order.
        /// </summary>
        protected Expense CreateExpense(Interop.QBFC6.IBillRet billRet)
        {
            Expense exp = new Expense();

            if (null != billRet.TxnID)
                exp.ID = billRet.TxnID.GetValue();

            if (null != billRet.RefNumber)
            {
                exp.RefNumber = billRet.RefNumber.GetValue();
                if (exp.RefNumber == "RefNumber")
                    throw new Exception();
            }

            if (null != billRet.Memo)
                exp.Memo = billRet.Memo.GetValue();

            if (null != billRet.TxnDate)
                exp.TxnDate = billRet.TxnDate.GetValue();

            // VendorRef on the new Expense is assigned through, so it must already exist on a
            // fresh Expense; the line lists below are used the same way.
            if (null != billRet.VendorRef)
            {
                exp.VendorRef.ID = billRet.VendorRef.ListID.GetValue();
                exp.VendorRef.FullName = billRet.VendorRef.FullName.GetValue();
            }

            if (null != billRet.ExpenseLineRetList)
            {
                for (int i = 0; i < billRet.ExpenseLineRetList.Count; i++)
                {
                    Interop.QBFC6.IExpenseLineRet el = billRet.ExpenseLineRetList.GetAt(i);

                    ExpenseLineItem eli = ParseExpenseLineItem(el);

                    exp.ExpenseLineItems.Add(eli);
                }
            }

            if (null != billRet.ORItemLineRetList)
            {
                for (int i = 0; i < billRet.ORItemLineRetList.Count; i++)
                {
                    Interop.QBFC6.IORItemLineRet itemRet = billRet.ORItemLineRetList.GetAt(i);

                    // Only the ItemLineRet branch of each OR entry is parsed; a group line has
                    // none and is skipped.
                    if (null == itemRet.ItemLineRet)
                        continue;
                    ItemLineItem ili = ParseItemLineItem(itemRet.ItemLineRet);

                    exp.ItemLineItems.Add(ili);
                }
            }

            return exp;
        }

        public override AcctObj.AcctObj Select(string sID)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override bool Delete(string sID)
        {
            throw new Exception("The method or operation is not implemented.");
        }

    }
}
