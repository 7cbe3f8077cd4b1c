/*
 * Renames and re-describes an inventory part item that already exists in QuickBooks. Update gets
 * the item's ListID and edit sequence from GetID, builds one ItemInventoryMod in the session's
 * request set and sends it. The outcome comes back as true or false, with the reason in m_sErrMsg.
 * The select members throw.
 */
using System;
using System.Collections;
using Interop.QBFC6;
using AcctObj;

namespace QuickBooksDP
{
	/// <summary>
	/// Data provider for inventory part items.
	/// </summary>
	public class ItemInventoryPartDP : QBItemDP
	{
		public override bool Update(AcctObj.AcctObj obj)
		{			
			bool bSuccess = true;
			AcctObj.Item item = obj as Item;

            string sListID, sEditSeq;
            // GetID supplies the ListID and EditSequence the mod must carry; if it reports false,
            // nothing is sent.
            if (!GetID(item, out sListID, out sEditSeq))
            {
                m_sErrMsg = "Item does not exist in QuickBooks";
                return false;
            }
			//Create QB Session
            QBSessionMgr qmgr = QBSessionMgr.Instance();

            IMsgSetRequest msgSet = qmgr.GetLatestMsgSetRequest();
            IItemInventoryMod invMod = msgSet.AppendItemInventoryModRq();
            invMod.ListID.SetValue(sListID);
            invMod.EditSequence.SetValue(sEditSeq);
            invMod.Name.SetValue(item.Name);
            // The one Description fills both the purchase and the sales description, so an update
            // replaces both.
            invMod.PurchaseDesc.SetValue(item.Description);
            invMod.SalesDesc.SetValue(item.Description);
            // Exceptions from the SDK call are caught, and their message is placed in m_sErrMsg
            // instead of being thrown.
            try
            {
                IMsgSetResponse msgSetResponse = qmgr.m_SessionManager.DoRequests(msgSet);

                //Check status of request
 
                IResponse clientResponse = msgSetResponse.ResponseList.GetAt(0);
                // Only the first response is read. A non-success status puts the short message in
                // m_sErrMsg and the detailed one in m_sErrMsgVerbose and the log.
                if (clientResponse.StatusCode != (int)ENStatusCode.scSuccess)
                {
                    m_sErrMsg = string.Format("{0}",
                        clientResponse.StatusMessage);
                    m_sErrMsgVerbose = string.Format("Error info: Detail={0}, Status={1}, Code={2}, Message={3}",
                        clientResponse.Detail,
                        Convert.ToString(clientResponse.StatusCode),
                        clientResponse.StatusSeverity,
                        clientResponse.StatusMessage);
                    MsgLog.MsgLog.AddMessage(m_sErrMsgVerbose);
                    bSuccess = false;
                }
            }
            catch (Exception qbEx)
            {
                m_sErrMsg = 
                    String.Format("Exception thrown: message={0}",
                    qbEx.Message);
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
