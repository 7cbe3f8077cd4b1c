/*
 * Pushes edits of a discount item to QuickBooks. Update first gets the item's ListID and
 * EditSequence through GetID, then builds one discount-item modify request in the session
 * manager's latest message set. It sends the request and reads the status of the first response.
 * On any failure Update returns false and sets ErrorMsg; a nonzero status also fills
 * ErrorMsgVerbose and writes to the message log. SelectAll and Select throw.
 */
using System;
using Interop.QBFC6;
using MsgLog;

using AcctObj;

namespace QuickBooksDP
{
    /// <summary>
    /// Summary description for ItemDiscountDP.
    /// </summary>
    public class ItemDiscountDP : QBItemDP
    {
        #region QuickBooksDP overrides

        public override bool Update(AcctObj.AcctObj obj)
        {
            bool retValue = true;

            Item item = obj as Item;

            string sListID, sEditSeq;
            // GetID fills both out values, which the modify request needs. When GetID returns
            // false, no request is built and Update stops with ErrorMsg set.
            if (false == GetID(item, out sListID, out sEditSeq))
            {
                this.ErrorMsg = "Item does not exist in QuickBooks";
                return false;
            }


            // get references to the sessionmanager
            QBSessionMgr sessMgr = QBSessionMgr.Instance();

            // Get the RequestMsgSet based on the correct QB Version
            IMsgSetRequest requestMsgSet = sessMgr.GetLatestMsgSetRequest();

            // build a request message for the discount item modify
            IItemDiscountMod itemMod = requestMsgSet.AppendItemDiscountModRq();

            itemMod.ListID.SetValue(sListID);			        //The QuickBooks ListID
            itemMod.EditSequence.SetValue(sEditSeq);			//Must be exact or you will get an error

            // Name is always sent. The description is added only when it differs from the empty
            // string, so an empty Description puts no description element in the request.
            itemMod.Name.SetValue(item.Name);

            if (string.Empty != item.Description)
            {
                itemMod.ItemDesc.SetValue(item.Description);
            }

            try
            {
                // Only one request was appended to the set, so the first response entry is the
                // result of this modify.
                IMsgSetResponse responseMsgSet = sessMgr.m_SessionManager.DoRequests(requestMsgSet);
                IResponse response = responseMsgSet.ResponseList.GetAt(0);
                int nStatusCode = response.StatusCode;
                if (0 != nStatusCode)
                {
                    this.ErrorMsg = string.Format("{0}", response.StatusMessage);
                    this.ErrorMsgVerbose = string.Format("Error info: Detail={0}, Status={1}, Code={2}, Message={3}", response.Detail,
                        Convert.ToString(response.StatusCode), response.StatusSeverity, response.StatusMessage);
                    MsgLog.MsgLog.AddMessage(this.ErrorMsgVerbose);
                    retValue = false;
                }
            }
            catch (Exception e)
            {
                // An exception from the SDK call becomes a false return with only ErrorMsg set.
                // Unlike a nonzero status, it is not written to the message log and
                // ErrorMsgVerbose is left as it was.
                this.ErrorMsg = string.Format("Exception thrown: message={0}", e.Message);
                retValue = false;
            }

            return retValue;
        }

        public override System.Collections.ArrayList SelectAll()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override AcctObj.AcctObj Select(string sID)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
    }
}
