/*
 * Updates the name and descriptions of an existing service item in QuickBooks. Update resolves the
 * item's list ID and edit sequence through the inherited GetID, fills an ItemServiceMod request on
 * the shared session's message set, and sends it. It reports the result as a bool, with ErrorMsg,
 * ErrorMsgVerbose and the message log holding the details when it fails.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using AcctObj;

namespace QuickBooksDP
{
    public class ItemServiceDP : QBItemDP
    {
        public override bool Update(AcctObj.AcctObj obj)
        {
            bool bSuccess = true;
            AcctObj.Item item = obj as AcctObj.Item;

            string  sListID, sEditSeq;
            // Returns before any request is built when the item cannot be found, so nothing is
            // sent for an unknown item.
            if ( !GetID(item, out sListID, out sEditSeq) )
            {
                ErrorMsg = "Item does not exist in QuickBooks";
                return false;
            }

            QBSessionMgr                sessMgr  = QBSessionMgr.Instance();
            Interop.QBFC6.IMsgSetRequest  req      = sessMgr.GetLatestMsgSetRequest();

            Interop.QBFC6.IItemServiceMod itemMod = req.AppendItemServiceModRq();

            itemMod.ListID.SetValue(sListID);
            itemMod.EditSequence.SetValue(sEditSeq);

            // An empty Name is left unset, so the mod carries no name change and the item keeps
            // its current name; any other value renames it.
            if ("" != item.Name)
                itemMod.Name.SetValue(item.Name);

            // Description is sent to both the purchase and the sales side whether or not it is
            // empty.
            itemMod.ORSalesPurchaseMod.SalesAndPurchaseMod.PurchaseDesc.SetValue(item.Description);
            itemMod.ORSalesPurchaseMod.SalesAndPurchaseMod.SalesDesc.SetValue(item.Description);

            try
            {
                Interop.QBFC6.IMsgSetResponse resp     = sessMgr.m_SessionManager.DoRequests(req);
                Interop.QBFC6.IResponse       response = resp.ResponseList.GetAt(0);

                int code = response.StatusCode;
                // Any nonzero status fails the update, warnings included. An exception from the
                // send is caught below and also yields false.
                if ( 0 != code ) //0=Success, anything else means error
                {
                    ErrorMsg = string.Format("{0}", response.StatusMessage);

                    ErrorMsgVerbose = string.Format(
                        "Error info: Detail={0}, Status={1}, Code={2}, Message={3}",
                        response.Detail, Convert.ToString(response.StatusCode),
                        response.StatusSeverity, response.StatusMessage);

                    MsgLog.MsgLog.AddMessage(ErrorMsgVerbose);
                    bSuccess = false;
                }
            }
            catch (Exception ex)
            {
                ErrorMsg = String.Format("Exception thrown: message={0}", ex.Message);
                bSuccess = false;
            }

            return bSuccess;
        }

        public override ArrayList SelectAll()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override AcctObj.AcctObj Select(string sID)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
