/*
 * Reads payment terms and sales tax codes through QBFC6 queries and turns them into AcctObj.Term
 * and AcctObj.SalesTaxCode objects. TermsDP answers SelectAll by running a standard-terms query
 * and then a date-driven one, both appending to the shared m_arrList, so standard terms come
 * before date-driven ones. SalesTaxCodeDP lists codes by ID and name, and adds a code only when
 * Exists finds none. Each query takes the request set from the QBSessionMgr singleton, sends it
 * with DoRequests and reads only the first response.
 */
using System;
using System.Collections;

namespace QuickBooksDP
{
    ///<summary>
    ///TermsDP is a little different than others as there are no Add or Mod yet.
    ///</summary>
    public class TermsDP : QuickBooksDP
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

        /// <summary>
        /// Standard terms are added first, then date-driven ones, all into a new m_arrList, so
        /// each call returns each term once.
        /// </summary>
        public ArrayList SelectAll(Boolean bActiveOnly)
        {
            m_arrList = new ArrayList();
            // If the standard query fails, its error is logged and the date-driven query still
            // runs, so the list may hold only date-driven terms. If both fail, the list is empty
            // and ErrorMsg holds the second error.
            SelectAllStd(bActiveOnly);
            SelectAllDateDriven(bActiveOnly);
            return m_arrList;
        }

        /// <summary>
        /// Appends one Term per standard term to m_arrList. On any non-zero status, including an
        /// empty result, it logs the verbose error and returns without adding anything.
        /// </summary>
        protected void SelectAllStd(Boolean bActiveOnly)
        {
            QBSessionMgr SessionMgr = QBSessionMgr.Instance();
            Interop.QBFC6.IMsgSetRequest QBReqSet = SessionMgr.GetLatestMsgSetRequest();
            Interop.QBFC6.IStandardTermsQuery query = QBReqSet.AppendStandardTermsQueryRq();
            // When bActiveOnly is false, asAll is used, so inactive terms are returned as well.
            if (bActiveOnly)
                query.ORListQuery.ListFilter.ActiveStatus.SetValue(Interop.QBFC6.ENActiveStatus.asActiveOnly);
            else
                query.ORListQuery.ListFilter.ActiveStatus.SetValue(Interop.QBFC6.ENActiveStatus.asAll);

            Interop.QBFC6.IMsgSetResponse QBRespSet = SessionMgr.m_SessionManager.DoRequests(QBReqSet);
            Interop.QBFC6.IResponse response = QBRespSet.ResponseList.GetAt(0);
            int iStatus = response.StatusCode;
            if (iStatus != 0)
            {
                this.ErrorMsg = string.Format("{0}", response.StatusMessage);
                // ErrorMsg holds only the status message, while the verbose form adds the detail,
                // code and severity and also goes to the message log.
                this.ErrorMsgVerbose = string.Format("Error info: Detail={0}, Status={1}, Code={2}", response.Detail, System.Convert.ToString(response.StatusCode), response.StatusSeverity);
                MsgLog.MsgLog.AddMessage(this.ErrorMsgVerbose);
                return;
            }
            Interop.QBFC6.IStandardTermsRetList orTermsList = response.Detail as Interop.QBFC6.IStandardTermsRetList;
            for (int i = 0; i < orTermsList.Count; i++)
            {
                Interop.QBFC6.IStandardTermsRet ret = orTermsList.GetAt(i);
                // Each term is tagged eStandard so that callers know to read DueInDays rather than
                // DayDue.
                AcctObj.Term t = new AcctObj.Term();
                t.TermType = AcctObj.Term.eTermType.eStandard;
                if (null != ret.ListID)
                    t.ID = ret.ListID.GetValue();
                if (null != ret.Name)
                    t.FullName = ret.Name.GetValue();
                // Standard terms fill DiscountDay and DueInDays, while date-driven ones fill
                // DayDue and DueNextMonthDays, both sharing DiscountDay and DiscountPercent.
                // TermType tells which set applies.
                if (null != ret.StdDiscountDays)
                    t.DiscountDay = ret.StdDiscountDays.GetValue();
                if (null != ret.StdDueDays)
                    t.DueInDays = ret.StdDueDays.GetValue();
                if (null != ret.DiscountPct)
                    t.DiscountPercent = ret.DiscountPct.GetValue();
                m_arrList.Add(t);
            }
        }

        /// <summary>
        /// Runs the same request-and-error flow as SelectAllStd, but for date-driven terms. Each
        /// term is tagged eDateDriven and filled from the day-of-month fields.
        /// </summary>
        protected void SelectAllDateDriven(Boolean bActiveOnly)
        {
            QBSessionMgr SessionMgr = QBSessionMgr.Instance();
            Interop.QBFC6.IMsgSetRequest QBReqSet = SessionMgr.GetLatestMsgSetRequest();
            Interop.QBFC6.IDateDrivenTermsQuery query = QBReqSet.AppendDateDrivenTermsQueryRq();
            if (bActiveOnly)
                query.ORListQuery.ListFilter.ActiveStatus.SetValue(Interop.QBFC6.ENActiveStatus.asActiveOnly);
            else
                query.ORListQuery.ListFilter.ActiveStatus.SetValue(Interop.QBFC6.ENActiveStatus.asAll);

            Interop.QBFC6.IMsgSetResponse QBRespSet = SessionMgr.m_SessionManager.DoRequests(QBReqSet);
            Interop.QBFC6.IResponse response = QBRespSet.ResponseList.GetAt(0);
            int iStatus = response.StatusCode;
            if (iStatus != 0)
            {
                base.ErrorMsg = string.Format("{0}", response.StatusMessage);
                this.ErrorMsgVerbose = string.Format("Error info: Detail={0}, Status={1}, Code={2}", response.Detail, System.Convert.ToString(response.StatusCode), response.StatusSeverity);
                MsgLog.MsgLog.AddMessage(this.ErrorMsgVerbose);
                return;
            }
            Interop.QBFC6.IDateDrivenTermsRetList orDdTermsList = response.Detail as Interop.QBFC6.IDateDrivenTermsRetList;
            for (int i = 0; i < orDdTermsList.Count; i++)
            {
                Interop.QBFC6.IDateDrivenTermsRet ret = orDdTermsList.GetAt(i);
                AcctObj.Term t = new AcctObj.Term();
                t.TermType = AcctObj.Term.eTermType.eDateDriven;
                if (null != ret.ListID)
                    t.ID = ret.ListID.GetValue();
                if (null != ret.Name)
                    t.FullName = ret.Name.GetValue();
                // DayOfMonthDue goes into DayDue, while DiscountDayOfMonth goes into the
                // DiscountDay field that standard terms fill from StdDiscountDays.
                if (null != ret.DayOfMonthDue)
                    t.DayDue = ret.DayOfMonthDue.GetValue();
                if (null != ret.DueNextMonthDays)
                    t.DueNextMonthDays = ret.DueNextMonthDays.GetValue();
                if (null != ret.DiscountDayOfMonth)
                    t.DiscountDay = ret.DiscountDayOfMonth.GetValue();
                if (null != ret.DiscountPct)
                    t.DiscountPercent = ret.DiscountPct.GetValue();
                m_arrList.Add(t);
            }
        }

        /// <summary>
        /// The parameterless override returns active terms only.
        /// </summary>
        public override ArrayList SelectAll()
        {
            return SelectAll(true);
        }

        /// <summary>
        /// Shared by both queries and made anew by each SelectAll call; callers get this same list
        /// object back.
        /// </summary>
        protected ArrayList m_arrList = new ArrayList();
    }

    //
    // Get the taxable or non-taxable only as sales tax code objects
    //
    public class SalesTaxCodeDP : QuickBooksDP
    {
        public SalesTaxCodeDP()
        {
        }
        public override bool GetID(AcctObj.AcctObj obj, out string sListID, out string sEditSeq)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Adds a sales tax code built from FullName and IsTaxable. When Exists already finds the
        /// code, it returns true and sends no request. Status 0 or 3100 counts as success; any
        /// other code sets ErrorMsg and returns false.
        /// </summary>
        public override bool Insert(AcctObj.AcctObj obj)
        {
            AcctObj.SalesTaxCode stCode = obj as AcctObj.SalesTaxCode;
            Boolean bStatus = true;
            // Do not add it if one exits already
            if (Exists(obj))
                return true;
            QBSessionMgr SessionMgr = QBSessionMgr.Instance();
            Interop.QBFC6.IMsgSetRequest QBReqSet = SessionMgr.GetLatestMsgSetRequest();
            Interop.QBFC6.ISalesTaxCodeAdd addRq = QBReqSet.AppendSalesTaxCodeAddRq();
            // The name and the taxable flag are the only fields placed on the add request.
            addRq.Name.SetValue(stCode.FullName);
            addRq.IsTaxable.SetValue(stCode.IsTaxable);

            Interop.QBFC6.IMsgSetResponse QBRespSet = SessionMgr.m_SessionManager.DoRequests(QBReqSet);
            Interop.QBFC6.IResponse response = QBRespSet.ResponseList.GetAt(0);
            int iStatus = response.StatusCode;
            // As in JournalEntryDP.Insert, status 3100 is accepted alongside 0.
            if (iStatus != 0 && iStatus != 3100)
            {
                ErrorMsg = string.Format("Error info: Detail={0}, Status={1}, Code={2}, Message={3}", response.Detail, System.Convert.ToString(response.StatusCode), response.StatusSeverity, response.StatusMessage);
                bStatus = false;
            }
            return bStatus;
        }

        public override bool Update(AcctObj.AcctObj obj)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Lists sales tax codes with their ID and name. Any non-zero status, including an empty
        /// result, returns the empty list with ErrorMsg set rather than null.
        /// </summary>
        public override ArrayList SelectAll()
        {
            ArrayList list = new ArrayList();
            QBSessionMgr SessionMgr = QBSessionMgr.Instance();
            Interop.QBFC6.IMsgSetRequest QBReqSet = SessionMgr.GetLatestMsgSetRequest();
            // No filter is set on the query, so whatever the response holds is mapped.
            Interop.QBFC6.ISalesTaxCodeQuery query = QBReqSet.AppendSalesTaxCodeQueryRq();
            Interop.QBFC6.IMsgSetResponse QBRespSet = SessionMgr.m_SessionManager.DoRequests(QBReqSet);
            Interop.QBFC6.IResponse response = QBRespSet.ResponseList.GetAt(0);
            int iStatus = response.StatusCode;
            if (iStatus != 0)
            {
                this.ErrorMsg = string.Format("Error info: Detail={0}, Status={1}, Code={2}", response.Detail, System.Convert.ToString(response.StatusCode), response.StatusSeverity);
                return list;
            }
            Interop.QBFC6.ISalesTaxCodeRetList stcList = response.Detail as Interop.QBFC6.ISalesTaxCodeRetList;
            // Each returned code becomes one SalesTaxCode, in response order, and ID and name are
            // copied only when present.
            for (int i = 0; i < stcList.Count; i++)
            {
                Interop.QBFC6.ISalesTaxCodeRet ret = stcList.GetAt(i);
                AcctObj.SalesTaxCode stCode = new AcctObj.SalesTaxCode();
                if (null != ret.ListID)
                    stCode.ID = ret.ListID.GetValue();
                if (null != ret.Name)
                    stCode.FullName = ret.Name.GetValue();
                
                list.Add(stCode);
            }
            return list;

        }

        public override AcctObj.AcctObj Select(string sID)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
