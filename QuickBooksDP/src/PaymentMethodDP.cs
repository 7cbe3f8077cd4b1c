/*
 * Reads payment methods from the open company file through the QBSessionMgr singleton.
 * SelectAll(bool) appends one payment-method query to the session manager's latest request set,
 * sends it, and turns each returned record into an AcctObjRef that goes into an ArrayList. The
 * parameterless overload passes true, and errors are reported through the inherited ErrorMsg and
 * ErrorMsgVerbose fields.
 */
using System;
using System.Collections;
using Interop.QBFC6;
using AcctObj;
using MsgLog;
using DataProvider;

namespace QuickBooksDP
{
    /// <summary>
    /// Data provider that can only list payment methods; every other member throws.
    /// </summary>
    public class PaymentMethodDP : QuickBooksDP
    {
        #region Public Methods

        /// <summary>
        /// Each method comes back as an AcctObjRef holding ID and name, not as a full record. A
        /// failed query logs the error and returns an empty list.
        /// </summary>
        public System.Collections.ArrayList SelectAll(bool bActiveOnly) {
            ArrayList PaymentMethodList = new ArrayList();

            QBSessionMgr SessionMgr = QBSessionMgr.Instance();
            IMsgSetRequest RequestMsgSet = SessionMgr.GetLatestMsgSetRequest();
            // The query is appended to whatever set GetLatestMsgSetRequest returns, and the
            // response is later read at index 0 on the assumption that it belongs to this query.
            IPaymentMethodQuery PaymentMethodQuery = RequestMsgSet.AppendPaymentMethodQueryRq();

            // True limits the list to active methods; false asks for active and inactive ones
            // together.
            if (bActiveOnly) {
                PaymentMethodQuery.ORListQuery.ListFilter.ActiveStatus.SetValue(ENActiveStatus.asActiveOnly);
            } else {
                PaymentMethodQuery.ORListQuery.ListFilter.ActiveStatus.SetValue(ENActiveStatus.asAll);
            }

            IMsgSetResponse ResponseSet = SessionMgr.m_SessionManager.DoRequests(RequestMsgSet);

            // Only the first response is checked. Any nonzero status counts as failure, and what
            // was collected so far is an empty list.
            IResponse Response = ResponseSet.ResponseList.GetAt(0);
            int nStatus = Response.StatusCode;
            if (nStatus != 0) {
                base.ErrorMsg = String.Format("{0}", Response.StatusMessage);
                base.ErrorMsgVerbose = String.Format("Error info: Detail={0}, Status={1}, Code={2}", Response.Detail, System.Convert.ToString(Response.StatusCode), Response.StatusSeverity);
                MsgLog.MsgLog.AddMessage(base.ErrorMsgVerbose);
                return PaymentMethodList;
            }

            // The cast to a return list happens only after a zero status has been confirmed.
            IPaymentMethodRetList PaymentMethodRetList = (IPaymentMethodRetList)Response.Detail;
            for (int i = 0; i < PaymentMethodRetList.Count; i++) {
                IPaymentMethodRet PaymentMethodRet = PaymentMethodRetList.GetAt(i);

                AcctObjRef PaymentMethod = new AcctObjRef();
                // Fields absent from the response leave the AcctObjRef defaults in place.
                if (PaymentMethodRet.ListID != null)
                    PaymentMethod.ID = PaymentMethodRet.ListID.GetValue();
                if (PaymentMethodRet.Name != null)
                    PaymentMethod.FullName = PaymentMethodRet.Name.GetValue();

                PaymentMethodList.Add(PaymentMethod);
            }

            return PaymentMethodList;
        }
        /// <summary>
        /// Defaults to active payment methods only.
        /// </summary>
        public override ArrayList SelectAll()
        {
            return SelectAll(true);
        }

        public override AcctObj.AcctObj Select(string sID)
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

        public override bool GetID(AcctObj.AcctObj obj, out string sListID, out string sEditSeq)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion Publc Members

    }
}
