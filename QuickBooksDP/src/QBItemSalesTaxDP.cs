/*
 * Reads and adds QuickBooks sales-tax items through the shared QBSessionMgr session. Each method
 * appends one request to the session's latest message set, sends it with DoRequests and reads only
 * the first response. GetID looks an item up by full name, Insert adds one unless Exists already
 * finds it, and SelectAll maps the returned items into ItemSalesTax objects. Update and Select are
 * not supported and throw.
 */
using System;
using System.Collections;
using Interop.QBFC6;
using AcctObj;
using MsgLog;
using DataProvider;

namespace QuickBooksDP
{
    public class QBItemSalesTaxDP : QuickBooksDP
    {
        public QBItemSalesTaxDP() : base() { }

        public QBItemSalesTaxDP(bool InitDP) : base(InitDP) { }

        public override bool GetID(AcctObj.AcctObj obj, out string sListID, out string sEditSeq)
        {
            bool Result = false;

            // obj must be an ItemSalesTax; any other type leaves tax null, and the FullName access
            // below throws.
            ItemSalesTax tax = obj as ItemSalesTax;
            // Outputs start empty, so a failed lookup returns false with an empty ID and edit
            // sequence.
            sListID = sEditSeq = "";

            QBSessionMgr SessionMgr = QBSessionMgr.Instance();
            IMsgSetRequest RequestMsgSet = SessionMgr.GetLatestMsgSetRequest();
            IItemSalesTaxQuery ItemSalesTax = RequestMsgSet.AppendItemSalesTaxQueryRq();
            ItemSalesTax.ORListQuery.FullNameList.Add(tax.FullName);

            IMsgSetResponse ResponseSet = SessionMgr.m_SessionManager.DoRequests(RequestMsgSet);

            IResponse Response = ResponseSet.ResponseList.GetAt(0);
            if (Response.StatusCode == 0) {
                IItemSalesTaxRetList TaxRetList = (IItemSalesTaxRetList)Response.Detail;
                // Only the first match is used, since the query filters by a single full name.
                IItemSalesTaxRet TaxRet = TaxRetList.GetAt(0);
                sListID = TaxRet.ListID.GetValue();
                sEditSeq = TaxRet.EditSequence.GetValue();
                Result = true;
            }
            return Result;
        }

        public override bool Insert(AcctObj.AcctObj obj)
        {
            bool bRet = true;

            ItemSalesTax tax = obj as ItemSalesTax;
            // Exists is the inherited check. An item already present counts as a successful
            // insert, and no request is sent.
            if (Exists(obj)) {
                // Exit if tax exists
                return true;
            }

            QBSessionMgr SessionMgr = QBSessionMgr.Instance();
            IMsgSetRequest RequestMsgSet = SessionMgr.GetLatestMsgSetRequest();
            IItemSalesTaxAdd ItemSalesTax = RequestMsgSet.AppendItemSalesTaxAddRq();

            // The item's FullName is written as the Name of the new item, and the vendor is
            // referenced by full name, not by ID.
            ItemSalesTax.Name.SetValue(tax.FullName);
            ItemSalesTax.TaxRate.SetValue(tax.TaxRate);
            ItemSalesTax.TaxVendorRef.FullName.SetValue(tax.m_refVendor.FullName);

            IMsgSetResponse ResponseSet = SessionMgr.m_SessionManager.DoRequests(RequestMsgSet);

            IResponse Response = ResponseSet.ResponseList.GetAt(0);
            int nStatus = Response.StatusCode;
            // Status 3100 is accepted alongside 0, so that result also returns true without
            // setting ErrorMsg.
            if (nStatus != 0 && 3100 != nStatus) {
                base.ErrorMsg = String.Format("Error info: Detail={0}, Status={1}, Code={2}, Message={3}", Response.Detail, System.Convert.ToString(Response.StatusCode), Response.StatusSeverity, Response.StatusMessage);
                MsgLog.MsgLog.AddMessage(base.ErrorMsg);
                bRet = false;
            } 

            return bRet;
        }

        public override bool Update(AcctObj.AcctObj obj)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override AcctObj.AcctObj Select(string sID)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public ArrayList SelectAll(bool bActiveOnly)
        {
            ArrayList TaxList = new ArrayList();

            QBSessionMgr SessionMgr = QBSessionMgr.Instance();
            IMsgSetRequest RequestMsgSet = SessionMgr.GetLatestMsgSetRequest();
            IItemSalesTaxQuery ItemSalesTax = RequestMsgSet.AppendItemSalesTaxQueryRq();

            if (bActiveOnly) {
                ItemSalesTax.ORListQuery.ListFilter.ActiveStatus.SetValue(ENActiveStatus.asActiveOnly);
            } else {
                ItemSalesTax.ORListQuery.ListFilter.ActiveStatus.SetValue(ENActiveStatus.asAll);
            }

            IMsgSetResponse ResponseSet = SessionMgr.m_SessionManager.DoRequests(RequestMsgSet);


            IResponse Response = ResponseSet.ResponseList.GetAt(0);
            int nStatus = Response.StatusCode;
            // On failure the empty list is returned, so callers must look at ErrorMsg to tell a
            // failed query from one with no items.
            if (nStatus != 0) {
                base.ErrorMsg = String.Format("{0}", Response.StatusMessage);
                base.ErrorMsgVerbose = String.Format("Error info: Detail={0}, Status={1}, Code={2}", Response.Detail, System.Convert.ToString(Response.StatusCode), Response.StatusSeverity);
                MsgLog.MsgLog.AddMessage(base.ErrorMsgVerbose);
                return TaxList;
            }

            // Retrieve list of sales tax items.
            IItemSalesTaxRetList SalesTaxRet = (IItemSalesTaxRetList)Response.Detail;
            for (int i=0; i < SalesTaxRet.Count; i++) {
                IItemSalesTaxRet Tax = SalesTaxRet.GetAt(i);

                ItemSalesTax AcctTax = new ItemSalesTax();
                // Each field is copied only when QuickBooks returned it; absent fields keep the
                // ItemSalesTax defaults.
                if (Tax.ListID != null)
                    AcctTax.ID = Tax.ListID.GetValue();
                if (Tax.Name != null)
                    AcctTax.FullName = Tax.Name.GetValue();
                if (Tax.ItemDesc != null)
                    AcctTax.Description = Tax.ItemDesc.GetValue();
                if (Tax.TaxRate != null)
                    AcctTax.TaxRate = Tax.TaxRate.GetValue();

                TaxList.Add(AcctTax);
            }

            return TaxList;
        }

        public override ArrayList SelectAll()
        {
            // Defaults to active items only.
            return SelectAll(true);
        }
    }
}
