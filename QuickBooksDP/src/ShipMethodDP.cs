/*
 * Lists the shipping methods defined in QuickBooks as AcctObjRef pairs of list ID and name.
 * SelectAll with a flag sends a ship method query through the shared session, filtered to active
 * methods only or to all methods. The parameterless SelectAll forwards to it and asks for active
 * methods only.
 */
using System;
using System.Collections;

using AcctObj;

namespace QuickBooksDP
{
    public class ShipMethodDP : QuickBooksDP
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
        /// Returns one AcctObjRef per returned method, in response order. On a nonzero status it
        /// returns the empty list and records the message in ErrorMsg, ErrorMsgVerbose and the
        /// message log, so an empty result alone does not show whether the query failed.
        /// </summary>
        public ArrayList SelectAll(bool bActiveOnly)
        {
            ArrayList                   al       = new ArrayList();
            QBSessionMgr                sessMgr  = QBSessionMgr.Instance();
            Interop.QBFC6.IMsgSetRequest  req      = sessMgr.GetLatestMsgSetRequest();

            Interop.QBFC6.IShipMethodQuery query = req.AppendShipMethodQueryRq();

            // asAll returns inactive methods as well as active ones.
            if (bActiveOnly)
                query.ORListQuery.ListFilter.ActiveStatus.SetValue(Interop.QBFC6.ENActiveStatus.asActiveOnly);
            else
                query.ORListQuery.ListFilter.ActiveStatus.SetValue(Interop.QBFC6.ENActiveStatus.asAll);

            Interop.QBFC6.IMsgSetResponse resp = sessMgr.m_SessionManager.DoRequests(req);
            Interop.QBFC6.IResponse response = resp.ResponseList.GetAt(0);

            int code = response.StatusCode;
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

            Interop.QBFC6.IShipMethodRetList retList = response.Detail as Interop.QBFC6.IShipMethodRetList;

            for ( int i = 0; i < retList.Count; i++)
            {
                Interop.QBFC6.IShipMethodRet sm = retList.GetAt(i);

                AcctObjRef aor = new AcctObjRef();
                
                // A missing ListID or Name leaves that part of the reference at the default of the
                // new AcctObjRef.
                if ( null != sm.ListID )
                    aor.ID = sm.ListID.GetValue();

                if( null != sm.Name )
                    aor.FullName = sm.Name.GetValue();

                al.Add(aor);
            }

            return al;
        }

        public override ArrayList SelectAll()
        {
            return SelectAll(true); //retrieves only active ship methods
        }
    }
}
