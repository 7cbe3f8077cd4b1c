/*
 * Adds QuickBooks time-tracking transactions from TimeEntry objects through the shared
 * QBSessionMgr session. Insert builds one TimeTrackingAdd request, preferring list IDs over full
 * names for each reference, and sends it. On success it records the new transaction ID in
 * m_sLastInsertID; on failure it fills ErrorMsg and ErrorMsgVerbose. InsertAll calls Insert for
 * every entry. Lookups, updates and selects are not supported: GetID always returns false and the
 * others throw.
 */
using System;
using System.Collections;
using Interop.QBFC6;
using AcctObj;
using MsgLog;
using DataProvider;

namespace QuickBooksDP
{
    public class TimeTrackingDP : QuickBooksDP
    {
        #region Constructors

        public TimeTrackingDP(bool InitDP) : base(InitDP) { }
        #endregion Constructors

        #region QuickBooksDP Members

        public override bool GetID(AcctObj.AcctObj obj, out string sListID, out string sEditSeq)
        {
            // No lookup is made; the outputs are empty and the result is always false.
            sListID = string.Empty;
            sEditSeq = string.Empty;
            return false;
        }

        /// <summary>
        /// Tries every entry and returns false if any insert failed; only the ErrorMsg of the last
        /// failure is kept.
        /// </summary>
        public override bool InsertAll(ArrayList arrList)
        {
            bool bRet = true;
            foreach (AcctObj.AcctObj entry in arrList) {
                if (!Insert(entry)) {
                    bRet = false;
                }
            }

            return bRet;
        }

        public override bool Insert(AcctObj.AcctObj obj)
        {
            // obj must be a TimeEntry; otherwise entry is null and the first field access throws.
            TimeEntry entry = obj as TimeEntry;

            bool bRet = true;
            QBSessionMgr SessionMgr = QBSessionMgr.Instance();
            IMsgSetRequest RequestMsgSet = SessionMgr.GetLatestMsgSetRequest();
            ITimeTrackingAdd TimeTracking = RequestMsgSet.AppendTimeTrackingAddRq();
            // Requests for qbXML 6 or later use the BillableStatus enum; older ones use the
            // IsBillable flag.
            if (6 <= SessionMgr.QBXMLMajorVer) {
                if (entry.IsBillable) {
                    TimeTracking.BillableStatus.SetValue(ENBillableStatus.bsBillable);
                } else {
                    TimeTracking.BillableStatus.SetValue(ENBillableStatus.bsNotBillable);
                }
            } else {
                TimeTracking.IsBillable.SetValue(entry.IsBillable);
            }

            TimeTracking.TxnDate.SetValue(entry.TxnDate);

            // The entity is referenced by ID when one is known, otherwise by entry.Name instead of
            // EntityRef.FullName.
            if (string.Empty != entry.EntityRef.ID) {
                TimeTracking.EntityRef.ListID.SetValue(entry.EntityRef.ID);
            } else {
                TimeTracking.EntityRef.FullName.SetValue(entry.Name);
            }

            // A job ID wins over the customer's own ID, which wins over its full name. If all
            // three are empty, no customer reference is sent.
            if (string.Empty != entry.Customer.JobObj.ID) {
                TimeTracking.CustomerRef.ListID.SetValue(entry.Customer.JobObj.ID);
            } else if (string.Empty != entry.Customer.ID) {
                TimeTracking.CustomerRef.ListID.SetValue(entry.Customer.ID);
            } else if (string.Empty != entry.Customer.FullName) {
                TimeTracking.CustomerRef.FullName.SetValue(entry.Customer.FullName);
            }

            if (string.Empty != entry.Notes) {
                TimeTracking.Notes.SetValue(entry.Notes);
            }

            // Service, class and payroll-item references follow the same rule: ID first, then full
            // name, else omitted.
            if (string.Empty != entry.Service.ID) {
                TimeTracking.ItemServiceRef.ListID.SetValue(entry.Service.ID);
            } else if (string.Empty != entry.Service.FullName) {
                TimeTracking.ItemServiceRef.FullName.SetValue(entry.Service.FullName);
            }

            if (string.Empty != entry.Class.ID) {
                TimeTracking.ClassRef.ListID.SetValue(entry.Class.ID);
            } else if (string.Empty != entry.Class.FullName) {
                TimeTracking.ClassRef.FullName.SetValue(entry.Class.FullName);
            }

            if (string.Empty != entry.PayrollItem.ID) {
                TimeTracking.PayrollItemWageRef.ListID.SetValue(entry.PayrollItem.ID);
            } else if (string.Empty != entry.PayrollItem.FullName) {
                TimeTracking.PayrollItemWageRef.FullName.SetValue(entry.PayrollItem.FullName);
            }

            // Duration is split into its hour, minute and second components; for example, 1 h 30
            // min gives (1, 30, 0, false). Hours excludes whole days, so a 26-hour TimeSpan sends
            // 2 hours.
            TimeTracking.Duration.SetValue((short)entry.Duration.Hours, (short)entry.Duration.Minutes, (short)entry.Duration.Seconds, entry.Duration.TotalSeconds < 0);

            IMsgSetResponse ResponseSet = SessionMgr.m_SessionManager.DoRequests(RequestMsgSet);

            IResponse Response = ResponseSet.ResponseList.GetAt(0);
            int nStatus = Response.StatusCode;
            if (3310 == nStatus) {
                // Error code "Payroll info of employee is in an indeterminate state..."
                base.ErrorMsgVerbose = String.Format("Time entry error 3310 - employees payroll is in indeterminate state");
                MsgLog.MsgLog.AddMessage(base.ErrorMsgVerbose);
                // The user-facing message names the employee by EntityRef.FullName even when the
                // request referenced the entity by ID.
                base.ErrorMsg = String.Format("Employee '{0}' has the checkbox 'Use time data to create paychecks' set to the unknown state. This should be set/cleared before processing time entries", entry.EntityRef.FullName);

                bRet = false;
            } else if (0 != nStatus) {
                base.ErrorMsgVerbose = String.Format("Error info: Detail={0}, Status={1}, Code={2}, Message={3}", Response.Detail, System.Convert.ToString(Response.StatusCode), Response.StatusSeverity, Response.StatusMessage);
                MsgLog.MsgLog.AddMessage(base.ErrorMsgVerbose);
                base.ErrorMsg = Response.StatusMessage;

                bRet = false;
            }

            // The transaction ID is read only on success, since Response.Detail is cast to
            // ITimeTrackingRet here.
            if (bRet) {
                ITimeTrackingRet TimeTrackingRet;
                TimeTrackingRet = (ITimeTrackingRet)Response.Detail;
                m_sLastInsertID = TimeTrackingRet.TxnID.GetValue();
            }

            return bRet;
        }

        public override bool Update(AcctObj.AcctObj obj)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override ArrayList SelectAll()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override AcctObj.AcctObj Select(string sID)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion QuickBooksDP Members
    }
}
