/*
 * Queries statement charges whose transaction date falls in a given range and turns each returned
 * charge into a StatementCharge. The query is appended to the message set taken from the
 * QBSessionMgr singleton and sent through its session manager with DoRequests. Only the first
 * entry of the response list is read, because exactly one query was appended.
 */
using System;
using System.Collections;
using AcctObj;

namespace QuickBooksDP
{
    public class ChargeDP : QuickBooksDP
    {
        public override bool Insert(AcctObj.AcctObj obj)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override AcctObj.AcctObj Select(string sID)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override ArrayList SelectAll()
        {
            throw new Exception("The method or operation is not implemented.");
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
        /// Returns an ArrayList of StatementCharge objects. It returns an empty list when the
        /// response holds no charge list, and null on an error status. Callers must tell null apart
        /// from an empty list and read ErrorMsg in the null case.
        /// </summary>
        public ArrayList SelectByTxnDate(DateTime dtStart, DateTime dtEnd)
        {
            ArrayList al = new ArrayList();

            QBSessionMgr                sessMgr  = QBSessionMgr.Instance();
            Interop.QBFC6.IMsgSetRequest  req      = sessMgr.GetLatestMsgSetRequest();

            Interop.QBFC6.IChargeQuery chargeQuery = req.AppendChargeQueryRq();

            // Both bounds are set on the TxnDateFilter branch of the nested OR filters, so charges
            // are selected by transaction date and not by modification date.
            chargeQuery.ORChargeTxnQuery.ChargeFilter.ORDateRangeFilter.TxnDateRangeFilter.ORTxnDateRangeFilter.TxnDateFilter.FromTxnDate.SetValue(dtStart);
            chargeQuery.ORChargeTxnQuery.ChargeFilter.ORDateRangeFilter.TxnDateRangeFilter.ORTxnDateRangeFilter.TxnDateFilter.ToTxnDate.SetValue(dtEnd);

            Interop.QBFC6.IMsgSetResponse resp     = sessMgr.m_SessionManager.DoRequests(req);
            Interop.QBFC6.IResponse       response = resp.ResponseList.GetAt(0);

            int code = response.StatusCode;
            // A status of 1 passes this test, so a response that carries only a warning is still
            // parsed as results.
            if (2 <= code) //0=Success, 1=Warning, 2=Error
            {
                ErrorMsg = string.Format("Error info: Detail={0}, Status={1}, Code={2}",
                   response.StatusMessage, Convert.ToString(response.StatusCode),
                   response.StatusSeverity);

                return null;
            }

            // The as-cast yields null when Detail is absent or of another type, and that case is
            // returned as an empty list rather than as an error.
            Interop.QBFC6.IChargeRetList retList = response.Detail as Interop.QBFC6.IChargeRetList;
            if (null == retList)
                return al;

            for (int i = 0; i < retList.Count; i++)
            {
                Interop.QBFC6.IChargeRet charge = retList.GetAt(i);

                StatementCharge statCharge = new StatementCharge();

                // Each optional field is copied only when QuickBooks returned it; a missing field
                // keeps whatever value the new StatementCharge already had.
                if (null != charge.CustomerRef)
                {
                    // Customer is assigned through rather than replaced, so the new
                    // StatementCharge must already hold a Customer object; ItemRef below relies on
                    // the same.
                    statCharge.Customer.ID = charge.CustomerRef.ListID.GetValue();
                    statCharge.Customer.FullName = charge.CustomerRef.FullName.GetValue();
                }

                if (null != charge.RefNumber)
                    statCharge.RefNumber = charge.RefNumber.GetValue();

                if (null != charge.Desc)
                    statCharge.Desc = charge.Desc.GetValue();

                if (null != charge.Amount)
                    statCharge.Amount = charge.Amount.GetValue();

                if (null != charge.TxnDate)
                    statCharge.TxnDate = charge.TxnDate.GetValue();

                if (null != charge.ItemRef)
                {
                    statCharge.ItemRef.ID = charge.ItemRef.ListID.GetValue();
                    statCharge.ItemRef.FullName = charge.ItemRef.FullName.GetValue();
                }

                al.Add(statCharge);
            }

            return al;
        }
    }
}
