/*
 * Wraps QuickBooks item-list operations made through the QBFC SDK: adding items of five kinds,
 * changing existing ones, looking up an item's ListID, EditSequence and kind, and reading changed
 * items back into Item objects. Every operation takes the same path: get the session manager
 * singleton, append one query, add or mod request to the message set from GetLatestMsgSetRequest,
 * send it with DoRequests, and read the status and detail of the first response. Insert normalises
 * the item's name and then dispatches on ItemType to a type-specific method. Those methods first
 * pass each colon-separated parent path back into Insert and only then add the leaf, so one call
 * can add a whole branch, ancestors first. Results reach callers as a bool or list return plus the
 * inherited ErrorMsg, ErrorMsgVerbose and m_sLastInsertID fields, which each call overwrites.
 */
using System;
using System.Collections;

using Interop.QBFC6;

using DataProvider;
using AcctObj;

namespace QuickBooksDP
{
    /// <summary>
    /// QuickBooks Item Inventory wrapper class
    /// </summary>
    public class QBItemDP : QuickBooksDP
    {
        #region Constructors

        /// <summary>
        /// constructor
        /// </summary>
        public QBItemDP() : base()
        {
        }

        /// <summary>
        /// constructor
        /// </summary>
        public QBItemDP(bool InitDP) : base(InitDP)
        {
        }
       
        #endregion

        #region Insert
        
        /// <summary>
        /// Insert an item whose type must be specified 100% correctly
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Insert(AcctObj.AcctObj obj)
        {
            // Insert changes the caller's Item in place before dispatching. A blank Name is filled
            // from FullName and then from Description, and a Name that is still blank fails with
            // ErrorMsg set. A Name over 31 characters with no colon is cut to its first 31, so a
            // 40-character name keeps characters 0 through 30. Colon paths are left whole because
            // the type-specific inserts split them into parent and leaf. The return value is the
            // type-specific method's result.
            bool bResult = false;
            // The cast gives null when obj is not an Item, and the next line then throws, so
            // callers must pass an Item.
            var item = obj as Item;
            var eType = item.ItemType;

            // String == compares by value, so this matches an empty Name. The same test is
            // repeated after each fallback, so the chain stops at the first source that is not
            // empty.
            if (string.Empty == item.Name)
            {
                MsgLog.MsgLog.AddMessage("item name was blank; set by full name");
                item.Name = item.FullName; 
            }

            // Reached only when FullName was also empty.
            if (string.Empty == item.Name)
            {
                MsgLog.MsgLog.AddMessage("item name is still blank. Use description");
                item.Name = item.Description;
            }

            // No source supplied a name. Returning here means no request is sent, and
            // m_sLastInsertID keeps the value from the previous insert.
            if (string.Empty == item.Name)
            {
                MsgLog.MsgLog.AddMessage("item name is blank. cannot create.");
                ErrorMsg = "Attempting to create an item that has no name. All items must be named.";
                return false;
            }

            // Truncate items that may be too long
            if ((item.Name.Length > 31) && (item.Name.Contains(":") == false))
                item.Name = item.Name.Substring(0, 31);

            // The type-specific methods call back into Insert for each parent path, so one call
            // here can send several add requests, with parents before children.
            switch (eType)
            {
                case eItemType.eNonInventoryPart:
                    bResult = InsertNonInventoryPart(item);
                    break;
                case eItemType.eOtherCharge:
                    bResult = InsertOtherChargeItem(item);
                    break;
                case eItemType.eService:
                    bResult = InsertServiceItem(item);
                    break;
                case eItemType.eInventoryPart:
                    bResult = InsertInventoryItem(item);
                    break;
                case eItemType.eDiscount:
                    bResult = InsertDiscountItem(item);
                    break;
                default:
                    // Any other ItemType throws instead of returning false. This includes
                    // eInventoryAssembly, which GetID and SelectByModTime can report.
                    throw(new Exception("Not implemented -- must call item specific insert fxn"));
            }
            
            return bResult;
        }

        /// <summary>
        /// Discount items are now supported in V 6.0 SDK of QBFC
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        protected bool InsertDiscountItem(AcctObj.AcctObj obj)
        {
            // Like the other type-specific inserts, this returns true on success with the new
            // record's ListID in m_sLastInsertID. On failure it returns false with ErrorMsg and
            // ErrorMsgVerbose set from the QuickBooks response.
            Item item = obj as Item;
            bool bRetValue = true;

            // The log shows FullName, although the hierarchy below is taken from Name.
            MsgLog.MsgLog.AddMessage(string.Format("adding item '{0}'", item.FullName));

            //
            // check for hierarchy
            int iPos = item.Name.IndexOf(':');

            Item parentItem;
            // sParent stays empty for a flat name. The request-building code below uses that to
            // choose between a plain Name and a Name plus ParentRef.
            string sParent = "";
            if (-1 != iPos)
            {
                // The parent is built with new Item(item) and given the path prefix as its Name.
                // For Name "Promos:Spring:Ten", sParent is "Promos:Spring", and Insert on that
                // first inserts "Promos", so ancestors are added top down. The return value of
                // Insert is not used, so the child's request is sent whatever the parent's add
                // returned.
                parentItem = new Item(item);
                sParent = item.Name.Substring(0, item.Name.LastIndexOf(':'));
                parentItem.Name = sParent;
                Insert(parentItem);
            }

            //
            // insert an item
            //
            QBSessionMgr SessionMgr = QBSessionMgr.Instance();
            // The add is appended to the message set handed out by the shared session manager. The
            // response is later read at index 0, which relies on this add being the first request
            // in that set.
            IMsgSetRequest msgset = SessionMgr.GetLatestMsgSetRequest();

            IItemDiscountAdd oItem = msgset.AppendItemDiscountAddRq();

            if (sParent != "")
            {
                // Only the text after the last colon goes in Name, and the path goes in ParentRef,
                // so "Promos:Spring:Ten" is added as "Ten" under "Promos:Spring".
                oItem.Name.SetValue(item.Name.Substring(item.Name.LastIndexOf(':') + 1));
                oItem.ParentRef.FullName.SetValue(sParent);
            }
            else
                oItem.Name.SetValue(item.Name);
            // The discount's account is always taken from IncomeAccount, and it is set even when
            // that name is empty.
            oItem.AccountRef.FullName.SetValue(item.IncomeAccount.FullName);
            oItem.ItemDesc.SetValue(item.Description);
            // The tax code reference is set only when a code is named. An empty name leaves the
            // element out of the request.
            if ("" != item.SalesTaxCode.FullName)
                oItem.SalesTaxCodeRef.FullName.SetValue(item.SalesTaxCode.FullName);
   
            // DoRequests sends the whole message set in one round trip. Exceptions it raises are
            // not caught in this method and reach the caller.
            IMsgSetResponse msgsetResponse = SessionMgr.m_SessionManager.DoRequests(msgset);
            IResponse response = msgsetResponse.ResponseList.GetAt(0);
            // A status of 0 is success. Any non-zero status is treated as failure here, whatever
            // its severity.
            int iStatusCode = response.StatusCode;
            if (iStatusCode != 0)
            {
                // ErrorMsg holds only the status message. ErrorMsgVerbose adds detail, code and
                // severity, and it is the version written to the log.
                ErrorMsg = string.Format("{0}", response.StatusMessage);
                ErrorMsgVerbose = string.Format(
                                    "Error info: Detail={0}, Status={1}, Code={2}, Message={3}",
                                    response.Detail,
                                    Convert.ToString(response.StatusCode),
                                    response.StatusSeverity,
                                    response.StatusMessage);
                MsgLog.MsgLog.AddMessage(ErrorMsgVerbose);
                bRetValue = false;
            }

            if (bRetValue)
            {
                // On success Detail holds the returned discount record. Its ListID becomes
                // m_sLastInsertID for callers that need the new record's identifier.
                IItemDiscountRet ret = response.Detail as IItemDiscountRet;
                m_sLastInsertID = ret.ListID.GetValue();
            }

            return bRetValue;
        }

        /// <summary>
        /// Insert a non inventory part
        /// </summary>
        /// <param name="obj"></param>
        protected bool InsertNonInventoryPart(AcctObj.AcctObj obj)
        {
            // When this is reached through Insert, Name has already been filled and trimmed. A
            // direct call from a subclass skips those steps.
            Item item = obj as Item;
            bool bRetValue = true;

            // As in the discount insert, the logged FullName may differ from the Name used for the
            // hierarchy.
            MsgLog.MsgLog.AddMessage(string.Format("adding item '{0}'", item.FullName));

            //
            // check for : hierarchy
            int iPos = item.Name.IndexOf(':');

            Item parentItem;
            // An empty sParent marks a top-level item.
            string sParent = "";
            if (-1 != iPos)
            {
                // Same parent-first recursion as the discount insert. For Name
                // "Tools:Drills:Cordless", "Tools:Drills" is passed to Insert before this request
                // is built, and that call in turn adds "Tools". The result of the parent insert is
                // not checked.
                parentItem = new Item(item);
                sParent = item.Name.Substring(0, item.Name.LastIndexOf(':'));
                parentItem.Name = sParent;
                Insert(parentItem);
            }

            //
            // insert an item
            //
            QBSessionMgr SessionMgr = QBSessionMgr.Instance();
            // The request shares the session manager's current message set, and its response is
            // read at index 0.
            IMsgSetRequest msgset = SessionMgr.GetLatestMsgSetRequest();

            IItemNonInventoryAdd oItem = msgset.AppendItemNonInventoryAddRq();

            //if it has a parent, set that first
            if (sParent != "")
            {
                // For a path name only the final segment is sent as Name, with the prefix as
                // ParentRef.
                oItem.Name.SetValue(item.Name.Substring(item.Name.LastIndexOf(':') + 1));
                oItem.ParentRef.FullName.SetValue(sParent);
            }
            else
                oItem.Name.SetValue(item.Name);

            // ORSalesPurchase is a choice of two blocks, and only one is filled. A named income
            // account selects SalesAndPurchase, which carries both the expense account from
            // ExpAcctRef and the income account. Otherwise SalesOrPurchase is used, with
            // ExpAcctRef as its only account.
            if ("" != item.IncomeAccount.FullName)
            {
                // The same Description is used for both the purchase and the sales text.
                oItem.ORSalesPurchase.SalesAndPurchase.PurchaseDesc.SetValue(item.Description);
                oItem.ORSalesPurchase.SalesAndPurchase.ExpenseAccountRef.FullName.SetValue(item.ExpAcctRef);

                oItem.ORSalesPurchase.SalesAndPurchase.SalesDesc.SetValue(item.Description);
                oItem.ORSalesPurchase.SalesAndPurchase.IncomeAccountRef.FullName.SetValue(item.IncomeAccount.FullName);
                // A zero cost is left out of the request instead of being sent as 0.0. The sales
                // price is always sent, even when it is zero.
                if (item.ItemCost != 0.0)
                    oItem.ORSalesPurchase.SalesAndPurchase.PurchaseCost.SetValue(item.ItemCost);
                oItem.ORSalesPurchase.SalesAndPurchase.SalesPrice.SetValue(item.ItemPrice);
            }
            else
            {
                // Without an income account the item has a single account taken from ExpAcctRef,
                // and the price is sent as a flat Price.
                oItem.ORSalesPurchase.SalesOrPurchase.AccountRef.FullName.SetValue(item.ExpAcctRef);
                oItem.ORSalesPurchase.SalesOrPurchase.Desc.SetValue(item.Description);
                oItem.ORSalesPurchase.SalesOrPurchase.ORPrice.Price.SetValue(item.ItemPrice);
            }
            // The tax code is added only when one is named.
            if ("" != item.SalesTaxCode.FullName)
                oItem.SalesTaxCodeRef.FullName.SetValue(item.SalesTaxCode.FullName);

            // Same single send and first-response status check as the other inserts. Exceptions
            // are not caught here.
            IMsgSetResponse msgsetResponse = SessionMgr.m_SessionManager.DoRequests(msgset);
            IResponse response = msgsetResponse.ResponseList.GetAt(0);
            int iStatusCode = response.StatusCode;
            // Any non-zero status fails the insert and fills both error fields.
            if (iStatusCode != 0)
            {
                ErrorMsg = string.Format("{0}", response.StatusMessage);
                ErrorMsgVerbose = string.Format(
                                    "Error info: Detail={0}, Status={1}, Code={2}, Message={3}",
                                    response.Detail,
                                    Convert.ToString(response.StatusCode),
                                    response.StatusSeverity,
                                    response.StatusMessage);
                MsgLog.MsgLog.AddMessage(ErrorMsgVerbose);
                bRetValue = false;
            }

            if (bRetValue)
            {
                // The ListID of the created non-inventory record becomes m_sLastInsertID.
                IItemNonInventoryRet ret = response.Detail as IItemNonInventoryRet;
                m_sLastInsertID = ret.ListID.GetValue();
            }

            return bRetValue;
        }

        /// <summary>
        /// Insert an Inventory part
        /// </summary>
        /// <param name="obj"></param>
        protected bool InsertInventoryItem(AcctObj.AcctObj obj)
        {
            // Unlike the other inserts, the inventory insert takes its hierarchy from FullName and
            // not from Name.
            Item item = obj as Item;
            bool bRetValue = true;

            // The logged FullName here is also the source of the parent path.
            MsgLog.MsgLog.AddMessage(string.Format("adding item '{0}'", item.FullName));

            //
            // check for : hierarchy
            int iPos = item.FullName.IndexOf(':');

            // parentItem is used only for the recursive insert of the path prefix.
            Item parentItem;
            string sParent = "";
            if (-1 != iPos)
            {
                parentItem = new Item(item);
                // The parent is named by the FullName prefix, and takes it as its own FullName so
                // that its ancestors are inserted before it: for FullName "Parts:Bolts:Hex",
                // "Parts" is inserted first, then "Parts:Bolts".
                sParent = item.FullName.Substring(0, item.FullName.LastIndexOf(':'));
                parentItem.Name = sParent;
                parentItem.FullName = sParent;
                // The parent's Description is cleared, so the parent's add carries empty purchase
                // and sales descriptions instead of the child's text.
                parentItem.Description = "";
                // The parent's result is not checked, so the child's add follows in either case.
                Insert(parentItem);
            }

            //
            // insert an item
            //
            QBSessionMgr SessionMgr = QBSessionMgr.Instance();
            // Appended to the shared message set, and its response is read at index 0.
            IMsgSetRequest msgset = SessionMgr.GetLatestMsgSetRequest();

            IItemInventoryAdd oItem = msgset.AppendItemInventoryAddRq();

            //if it has a parent, set that first
            if (sParent != "")
            {
                // The leaf comes from Name, not FullName. If Name has no colon, LastIndexOf gives
                // -1, and -1 + 1 = 0 selects the whole Name. So Name "Hex" with FullName
                // "Parts:Bolts:Hex" is added as "Hex" under "Parts:Bolts".
                oItem.Name.SetValue(item.Name.Substring(item.Name.LastIndexOf(':') + 1));
                oItem.ParentRef.FullName.SetValue(sParent);
            }
            else
                oItem.Name.SetValue(item.Name);

            // Both descriptions take the same text. Cost and price are always sent, even when
            // zero, unlike the non-inventory insert, which leaves out a zero cost.
            oItem.PurchaseDesc.SetValue(item.Description);
            oItem.SalesDesc.SetValue(item.Description);
            // The income account is set from IncomeAccount without an emptiness check.
            oItem.IncomeAccountRef.FullName.SetValue(item.IncomeAccount.FullName);
            oItem.PurchaseCost.SetValue(item.ItemCost);
            oItem.SalesPrice.SetValue(item.ItemPrice);
            // A blank COGS account falls back to the fixed account name "Cost of Goods Sold", and
            // a blank asset account falls back to "Inventory Asset" below.
            if ("" == item.COGSAcct.FullName)
                oItem.COGSAccountRef.FullName.SetValue("Cost of Goods Sold");
            else
                oItem.COGSAccountRef.FullName.SetValue(item.COGSAcct.FullName);
            if ("" == item.AssetAcct.FullName)
                oItem.AssetAccountRef.FullName.SetValue("Inventory Asset");
            else
                oItem.AssetAccountRef.FullName.SetValue(item.AssetAcct.FullName);
            // The tax code is sent only when named.
            if ("" != item.SalesTaxCode.FullName)
                oItem.SalesTaxCodeRef.FullName.SetValue(item.SalesTaxCode.FullName); 

            // Same send and status check as the other inserts.
            IMsgSetResponse msgsetResponse = SessionMgr.m_SessionManager.DoRequests(msgset);
            IResponse response = msgsetResponse.ResponseList.GetAt(0);
            int iStatusCode = response.StatusCode;
            // A non-zero status fills ErrorMsg and ErrorMsgVerbose and logs the verbose text.
            if (iStatusCode != 0)
            {
                ErrorMsg = string.Format("{0}", response.StatusMessage);
                ErrorMsgVerbose = string.Format(
                                    "Error info: Detail={0}, Status={1}, Code={2}, Message={3}",
                                    response.Detail,
                                    Convert.ToString(response.StatusCode),
                                    response.StatusSeverity,
                                    response.StatusMessage);
                MsgLog.MsgLog.AddMessage(ErrorMsgVerbose);
                bRetValue = false;
            }

            if (bRetValue)
            {
                // The new inventory record's ListID becomes m_sLastInsertID.
                IItemInventoryRet ret = response.Detail as IItemInventoryRet;
                m_sLastInsertID = ret.ListID.GetValue();
            }

            return bRetValue;
        }

        /// <summary>
        /// Insert a service item
        /// </summary>
        /// <param name="obj"></param>
        protected bool InsertServiceItem(AcctObj.AcctObj obj)
        {
            // The service insert uses Name for its hierarchy, as the discount, non-inventory and
            // other-charge inserts do.
            Item item = obj as Item;
            bool bRetValue = true;

            // The logged value is FullName.
            MsgLog.MsgLog.AddMessage(string.Format("adding item '{0}'", item.FullName));

            //
            // check for : hierarchy
            int iPos = item.Name.IndexOf(':');

            // parentItem carries the prefix for the recursive insert.
            Item parentItem;
            string sParent = "";
            if (-1 != iPos)
            {
                // For Name "Labor:Install:Onsite", "Labor:Install" is inserted first, and that
                // call adds "Labor" before itself. The parent's result is ignored.
                parentItem = new Item(item);
                sParent = item.Name.Substring(0, item.Name.LastIndexOf(':'));
                parentItem.Name = sParent;
                Insert(parentItem);
            }

            //
            // insert an item
            //
            QBSessionMgr SessionMgr = QBSessionMgr.Instance();
            // The shared message set receives the service add, and its response is read at index
            // 0.
            IMsgSetRequest msgset = SessionMgr.GetLatestMsgSetRequest();

            IItemServiceAdd oItem = msgset.AppendItemServiceAddRq();

            //if it has a parent, set that first
            if (sParent != "")
            {
                // Path names are split into a leaf Name and a ParentRef prefix.
                oItem.Name.SetValue(item.Name.Substring(item.Name.LastIndexOf(':') + 1));
                oItem.ParentRef.FullName.SetValue(sParent);
            }
            else
                oItem.Name.SetValue(item.Name);

            // There are three possible account layouts. With both an income account and
            // ExpAcctRef, SalesAndPurchase is filled with both accounts, cost and price. With only
            // an income account, SalesOrPurchase uses the income account. With no income account,
            // SalesOrPurchase uses ExpAcctRef.
            if (("" != item.IncomeAccount.FullName))
            {
                // tricky. In this case it seems like you either "have" everything you need, or you don't...
                if (string.Empty != item.ExpAcctRef)
                {
                    oItem.ORSalesPurchase.SalesAndPurchase.PurchaseDesc.SetValue(item.Description);
                    oItem.ORSalesPurchase.SalesAndPurchase.ExpenseAccountRef.FullName.SetValue(item.ExpAcctRef);

                    oItem.ORSalesPurchase.SalesAndPurchase.SalesDesc.SetValue(item.Description);
                    oItem.ORSalesPurchase.SalesAndPurchase.IncomeAccountRef.FullName.SetValue(item.IncomeAccount.FullName);
                    // Here the cost is sent even when zero, unlike the non-inventory and
                    // other-charge inserts.
                    oItem.ORSalesPurchase.SalesAndPurchase.PurchaseCost.SetValue(item.ItemCost);
                    oItem.ORSalesPurchase.SalesAndPurchase.SalesPrice.SetValue(item.ItemPrice);
                }
                else
                {
                    // With no expense account, the income account becomes the item's single
                    // account.
                    oItem.ORSalesPurchase.SalesOrPurchase.AccountRef.FullName.SetValue(item.IncomeAccount.FullName);
                    oItem.ORSalesPurchase.SalesOrPurchase.Desc.SetValue(item.Description);
                    oItem.ORSalesPurchase.SalesOrPurchase.ORPrice.Price.SetValue(item.ItemPrice);
                }
            }
            else
            {
                // Every item without an income account takes this branch, and ExpAcctRef is sent
                // as it stands.
                oItem.ORSalesPurchase.SalesOrPurchase.AccountRef.FullName.SetValue(item.ExpAcctRef);
                oItem.ORSalesPurchase.SalesOrPurchase.Desc.SetValue(item.Description);
                oItem.ORSalesPurchase.SalesOrPurchase.ORPrice.Price.SetValue(item.ItemPrice);
            }
             
             // The tax code is sent only when named.
             if ("" != item.SalesTaxCode.FullName)
                oItem.SalesTaxCodeRef.FullName.SetValue(item.SalesTaxCode.FullName);

            // Same send and first-response status check as the other inserts.
            IMsgSetResponse msgsetResponse = SessionMgr.m_SessionManager.DoRequests(msgset);
            IResponse response = msgsetResponse.ResponseList.GetAt(0);
            int iStatusCode = response.StatusCode;
            // Failure fills both error fields and logs the verbose text.
            if (iStatusCode != 0)
            {
                ErrorMsg = string.Format("{0}", response.StatusMessage);
                ErrorMsgVerbose = string.Format(
                                    "Error info: Detail={0}, Status={1}, Code={2}, Message={3}",
                                    response.Detail,
                                    Convert.ToString(response.StatusCode),
                                    response.StatusSeverity,
                                    response.StatusMessage);
                MsgLog.MsgLog.AddMessage(ErrorMsgVerbose);
                bRetValue = false;
            }

            if (bRetValue)
            {
                // The new service record's ListID becomes m_sLastInsertID.
                IItemServiceRet ret = response.Detail as IItemServiceRet;
                m_sLastInsertID = ret.ListID.GetValue();
            }

            return bRetValue;
        }

        /// <summary>
        /// Insert an other charge item
        /// </summary>
        /// <param name="obj"></param>
        protected bool InsertOtherChargeItem(AcctObj.AcctObj obj)
        {
            // The other-charge insert follows the same name, parent and response steps as the
            // service insert and differs only in how accounts are chosen.
            Item item = obj as Item;
            bool bRetValue = true;

            MsgLog.MsgLog.AddMessage(string.Format("adding item '{0}'", item.FullName));

            //
            // check for : hierarchy
            int iPos = item.Name.IndexOf(':');

            Item parentItem;
            string sParent = "";
            // A colon anywhere in Name triggers the parent insert for everything before the last
            // colon.
            if (-1 != iPos)
            {
                // The parent's Name is the prefix, and its insert result is not used.
                parentItem = new Item(item);
                sParent = item.Name.Substring(0, item.Name.LastIndexOf(':'));
                parentItem.Name = sParent;
                Insert(parentItem);
            }

            //
            // insert an item
            //
            QBSessionMgr SessionMgr = QBSessionMgr.Instance();
            // The request joins the shared message set, and its response is read at index 0.
            IMsgSetRequest msgset = SessionMgr.GetLatestMsgSetRequest();

            IItemOtherChargeAdd oItem = msgset.AppendItemOtherChargeAddRq();

            //if it has a parent, set that first
            if (sParent != "")
            {
                // Leaf Name plus ParentRef for path names, as in the other inserts.
                oItem.Name.SetValue(item.Name.Substring(item.Name.LastIndexOf(':') + 1));
                oItem.ParentRef.FullName.SetValue(sParent);
            }
            else
                oItem.Name.SetValue(item.Name);

            // SalesAndPurchase needs both accounts. When either one is missing, the single-account
            // form is used instead.
            if ((string.Empty != item.IncomeAccount.FullName) && (string.Empty != item.ExpAcctRef))
            {
                oItem.ORSalesPurchase.SalesAndPurchase.PurchaseDesc.SetValue(item.Description);
                oItem.ORSalesPurchase.SalesAndPurchase.ExpenseAccountRef.FullName.SetValue(item.ExpAcctRef);

                oItem.ORSalesPurchase.SalesAndPurchase.SalesDesc.SetValue(item.Description);
                oItem.ORSalesPurchase.SalesAndPurchase.IncomeAccountRef.FullName.SetValue(item.IncomeAccount.FullName);
                // As with non-inventory parts, a zero cost is left out while the sales price is
                // always sent.
                if (item.ItemCost != 0.0)
                    oItem.ORSalesPurchase.SalesAndPurchase.PurchaseCost.SetValue(item.ItemCost);
                oItem.ORSalesPurchase.SalesAndPurchase.SalesPrice.SetValue(item.ItemPrice);
            }
            else
            {
                // ExpAcctRef is preferred as the single account, with the income account as a
                // fallback. An empty ExpAcctRef with income account "Fees" gives AccountRef
                // "Fees".
                string sAccount = item.ExpAcctRef;
                if (string.Empty == sAccount)
                    sAccount = item.IncomeAccount.FullName;
                oItem.ORSalesPurchase.SalesOrPurchase.AccountRef.FullName.SetValue(sAccount);
                oItem.ORSalesPurchase.SalesOrPurchase.Desc.SetValue(item.Description);
                oItem.ORSalesPurchase.SalesOrPurchase.ORPrice.Price.SetValue(item.ItemPrice);
            }

            // The tax code is sent only when named.
            if ("" != item.SalesTaxCode.FullName)
                oItem.SalesTaxCodeRef.FullName.SetValue(item.SalesTaxCode.FullName);

            // Same send and status check as the other inserts. Exceptions reach the caller.
            IMsgSetResponse msgsetResponse = SessionMgr.m_SessionManager.DoRequests(msgset);
            IResponse response = msgsetResponse.ResponseList.GetAt(0);
            int iStatusCode = response.StatusCode;
            if (iStatusCode != 0)
            {
                ErrorMsg = string.Format("{0}", response.StatusMessage);
                ErrorMsgVerbose = string.Format(
                                    "Error info: Detail={0}, Status={1}, Code={2}, Message={3}",
                                    response.Detail,
                                    Convert.ToString(response.StatusCode),
                                    response.StatusSeverity,
                                    response.StatusMessage);
                MsgLog.MsgLog.AddMessage(ErrorMsgVerbose);
                bRetValue = false;
            }

            if (bRetValue)
            {
                // The new other-charge record's ListID becomes m_sLastInsertID.
                IItemOtherChargeRet ret = response.Detail as IItemOtherChargeRet;
                m_sLastInsertID = ret.ListID.GetValue();
            }

            return bRetValue;
        }
        #endregion

        #region Update

        /// <summary>
        /// Update
        /// </summary>
        /// <param name="obj"></param>
        public override bool Update(AcctObj.AcctObj obj)
        {
            // Update returns false when the item is not found. Otherwise it returns the result of
            // the handler for the item's stored kind.
            bool bRetValue = false;

            Item item = obj as Item;
            // A blank Name is replaced by the last segment of obj.FullName, so "Parts:Bolts:Hex"
            // gives "Hex", and a FullName with no colon is used whole. This changes the caller's
            // Item.
            if (string.Empty == item.Name)
            {
                // use the leaf of the path as the item name
                string[] sPath = obj.FullName.Split(':');
                item.Name = sPath[sPath.Length-1];
            }

            string sListID = "";
            string sEditSeq = "";

            eItemType eType;

            // GetID finds the existing record and reports its kind, and it may shorten the
            // caller's FullName or Name on the way. When the record is not found or the query
            // fails, no change is sent, and ErrorMsg is not set by that lookup.
            bool bExists = GetID(obj, out sListID, out sEditSeq, out eType);
            if (bExists)
            {
                // Dispatch uses the kind stored in QuickBooks, not item.ItemType. An item whose
                // ItemType disagrees with the stored record is handled according to the stored
                // kind.
                switch (eType)
                {
                    case eItemType.eNonInventoryPart:
                        // Non-inventory parts are changed by the method below. Every other kind is
                        // passed to a newly created instance of a separate provider class.
                        bRetValue = UpdateNonInventoryItem(obj);
                        break;
                    case eItemType.eOtherCharge:
                        ItemOtherChargeDP ocDP = new ItemOtherChargeDP();
                        bRetValue = ocDP.Update(obj);
                        break;
                    case eItemType.eService:
                        ItemServiceDP srDP = new ItemServiceDP();
                        bRetValue = srDP.Update(obj);
                        break;
                    case eItemType.eInventoryPart:
                        ItemInventoryPartDP ipDP = new ItemInventoryPartDP();
                        bRetValue = ipDP.Update(obj);
                        break;
                    case eItemType.eDiscount:
                        ItemDiscountDP dcDP = new ItemDiscountDP();
                        bRetValue = dcDP.Update(obj);
                        break;
                    default:
                        // Assemblies and any other kind throw here, even though GetID can report
                        // eInventoryAssembly.
                        throw(new Exception("Not implemented -- must call item specific update fxn"));
                }
            }

            return bRetValue;
        }

        /// <summary>
        /// Update a non-inventory item
        /// </summary>
        /// <param name="obj"></param>
        protected bool UpdateNonInventoryItem(AcctObj.AcctObj obj)
        {
            // This changes a non-inventory part's Name and both descriptions. It returns false
            // when the part is missing, when the status is non-zero, or when the send throws.
            bool bRetValue = true;

            Item item = obj as Item;

            string sListID = "";
            string sEditSeq = "";
            // This second lookup runs even when called from Update. The EditSequence used is
            // therefore the one read just before the mod is built.
            bool bExists = GetID(item, out sListID, out sEditSeq);
            if (!bExists)
            {
                // Only ErrorMsg is set on this path, so ErrorMsgVerbose keeps its previous value.
                ErrorMsg = "Item does not exist in QuickBooks";
                return false;
            }

            QBSessionMgr SessionMgr = QBSessionMgr.Instance();
            IMsgSetRequest msgset = SessionMgr.GetLatestMsgSetRequest();

            IItemNonInventoryMod oItem = msgset.AppendItemNonInventoryModRq();

            // ListID selects the record, and EditSequence must match the current value in
            // QuickBooks. If the record changed after the lookup, the mod is rejected and reported
            // through the status check below.
            oItem.ListID.SetValue(sListID);
            oItem.EditSequence.SetValue(sEditSeq);
            // Only Name and the two descriptions are included in the mod. Prices, accounts and tax
            // code are not part of the request.
            oItem.Name.SetValue(item.Name);
            oItem.ORSalesPurchaseMod.SalesAndPurchaseMod.PurchaseDesc.SetValue(item.Description);
            oItem.ORSalesPurchaseMod.SalesAndPurchaseMod.SalesDesc.SetValue(item.Description);

            // Unlike the inserts, this send is wrapped in a try. An exception from DoRequests
            // comes back as false with ErrorMsg set, and ErrorMsgVerbose is not updated on that
            // path.
            try
            {
                IMsgSetResponse msgsetResponse = SessionMgr.m_SessionManager.DoRequests(msgset);
                IResponse response = msgsetResponse.ResponseList.GetAt(0);
                int iStatusCode = response.StatusCode;
                if (iStatusCode != 0)
                {
                    ErrorMsg = string.Format("{0}", response.StatusMessage);
                    ErrorMsgVerbose = string.Format(
                        "Error info: Detail={0}, Status={1}, Code={2}, Message={3}",
                        response.Detail,
                        Convert.ToString(response.StatusCode),
                        response.StatusSeverity,
                        response.StatusMessage);
                    MsgLog.MsgLog.AddMessage(ErrorMsgVerbose);
                    bRetValue = false;
                }
            }
            catch (Exception e)
            {
                // QBFC throws exceptions
                ErrorMsg = string.Format("Exception thrown: message={0}", e.Message);
                bRetValue = false;
            }

            return bRetValue;
        }

        #endregion

        #region Select
        
        /// <summary>
        /// Get all the items of all the types
        /// </summary>
        /// <param name="obj">the item to look up, by QBID, full name or name</param>
        /// <param name="sListID"></param>
        /// <param name="sEditSeq"></param>
        /// <returns></returns>
        public override bool GetID(AcctObj.AcctObj obj, out string sListID, out string sEditSeq)
        {
            // This wrapper is for callers that don't need the kind. Its result and side effects
            // are those of the four-argument overload.
            eItemType eDummy;

            return GetID(obj, out sListID, out sEditSeq, out eDummy);
        }

        /// <summary>
        /// Get all the items of all the types, and return the item type too
        /// </summary>
        /// <param name="obj">the item to look up, by QBID, full name or name</param>
        /// <param name="sListID"></param>
        /// <param name="sEditSeq"></param>
        /// <returns></returns>
        public bool GetID(AcctObj.AcctObj obj, out string sListID, out string sEditSeq, out eItemType eType)
        {
            // GetID returns true only when the first returned entry is one of the six kinds
            // handled below. Otherwise it returns false with the default outputs.
            bool bRetValue = false;

            Item item = obj as Item;

            // Callers receive these defaults whenever the lookup fails: empty ListID, empty
            // EditSequence and eNonInventoryPart.
            sListID = "";
            sEditSeq = "";
            eType = eItemType.eNonInventoryPart;

            QBSessionMgr SessionMgr = QBSessionMgr.Instance();
            IMsgSetRequest msgset = SessionMgr.GetLatestMsgSetRequest();

            IItemQuery oItem = msgset.AppendItemQueryRq();
            // The lookup key is chosen in order: ID if set, otherwise FullName, otherwise Name.
            // Only one key goes into the query.
            if (string.Empty != item.ID)
                oItem.ORListQuery.ListIDList.Add(item.ID);
            else if (string.Empty != item.FullName)
            {
                // FullName and Name are shortened in place to fit a 31-character limit, so the
                // caller's Item holds the shortened value afterwards.
                if (item.FullName.Contains(":") == true)
                {
                    // The measured tail includes the colon itself. For "Parts:" followed by a
                    // 40-character leaf, the tail is 41 long. Cutting at the colon's index plus 31
                    // (5 + 31 = 36) keeps "Parts:" and the first 30 characters of the leaf.
                    if (item.FullName.Substring(item.FullName.LastIndexOf(":")).Length > 31)
                        item.FullName = item.FullName.Substring(0, item.FullName.LastIndexOf(":") + 31);
                }
                else if (item.FullName.Length > 31)
                    item.FullName = item.FullName.Substring(0, 31);

                oItem.ORListQuery.FullNameList.Add(item.FullName);
            }
            else
            {
                // Name is shortened to 31 characters and then queried as a full name.
                if (item.Name.Length > 31)
                    item.Name = item.Name.Substring(0, 31);
                oItem.ORListQuery.FullNameList.Add(item.Name);
            }

            // Exceptions from DoRequests are not caught here and reach the caller.
            IMsgSetResponse msgsetResponse = SessionMgr.m_SessionManager.DoRequests(msgset);
            IResponse response = msgsetResponse.ResponseList.GetAt(0);
            int iStatusCode = response.StatusCode;
            // Any non-zero status, including one that only reports no match, returns false with
            // the default outputs and without setting ErrorMsg.
            if (iStatusCode != 0)
                return false;

            // Only the first entry of the returned list is examined, since the query carries a
            // single key.
            IORItemRetList ret = response.Detail as IORItemRetList;

            ENORItemRet type = ret.GetAt(0).ortype;
            IORItemRet ite = ret.GetAt(0);
            // Each handled kind copies its ListID and EditSequence to the outputs and sets eType
            // to match. Assemblies are recognised here, although Insert and Update throw for them.
            switch(type)
            {
                case ENORItemRet.orirItemNonInventoryRet:
                    IItemNonInventoryRet oItemRet = ite.ItemNonInventoryRet;
                    sListID = oItemRet.ListID.GetValue();
                    sEditSeq = oItemRet.EditSequence.GetValue();
                    eType = eItemType.eNonInventoryPart;
                    break;
                case ENORItemRet.orirItemOtherChargeRet:
                    IItemOtherChargeRet otherChargeRet = ite.ItemOtherChargeRet;
                    sListID = otherChargeRet.ListID.GetValue();
                    sEditSeq = otherChargeRet.EditSequence.GetValue();
                    eType = eItemType.eOtherCharge;
                    break;
                case ENORItemRet.orirItemServiceRet:
                    IItemServiceRet oItemSret = ite.ItemServiceRet;
                    sListID = oItemSret.ListID.GetValue();
                    sEditSeq = oItemSret.EditSequence.GetValue();
                    eType = eItemType.eService;
                    break;
                case ENORItemRet.orirItemInventoryRet:
                    IItemInventoryRet oItemIRet = ite.ItemInventoryRet;
                    sListID = oItemIRet.ListID.GetValue();
                    sEditSeq = oItemIRet.EditSequence.GetValue();
                    eType = eItemType.eInventoryPart;
                    break;
                case ENORItemRet.orirItemDiscountRet:
                    IItemDiscountRet oItemDRet = ite.ItemDiscountRet;
                    sListID = oItemDRet.ListID.GetValue();
                    sEditSeq = oItemDRet.EditSequence.GetValue();
                    eType = eItemType.eDiscount;
                    break;
                case ENORItemRet.orirItemInventoryAssemblyRet:
                    IItemInventoryAssemblyRet oItemAssemblyRet = ite.ItemInventoryAssemblyRet;
                    sListID = oItemAssemblyRet.ListID.GetValue();
                    sEditSeq = oItemAssemblyRet.EditSequence.GetValue();
                    eType = eItemType.eInventoryAssembly;
                    break;
                default:
                    // Kinds not listed return false, and the outputs keep their defaults.
                    return false;
            }

            bRetValue = true;

            return bRetValue;
        }
        /// <summary>
        /// Select a single item (not supported)
        /// </summary>
        /// <param name="sID"></param>
        /// <returns></returns>
        public override AcctObj.AcctObj Select(string sID)
        {
            // Select throws for every ID.
            throw(new Exception("The method or operation is not implemented."));
        }

        /// <summary>
        /// Select all active items
        /// </summary>
        /// <returns></returns>
        public override ArrayList SelectAll()
        {
            // SelectAll is a modification-time query from 1 January 1990 up to the current local
            // time, limited to active items. Its result follows SelectByModTime, including null on
            // failure.
            return this.SelectByModTime(DateTime.Parse("1/1/1990"), System.DateTime.Now, true);
        }
        
        /// <summary>
        /// Selects all items that have changed in the given ModTime ranges
        /// </summary>
        /// <param name="dtStart"></param>
        /// <param name="dtEnd"></param>
        /// <returns></returns>  
        public override ArrayList SelectByModTime(DateTime dtStart, DateTime dtEnd, bool bActiveOnly)
        {
            // The result is an empty list when nothing matches, and null when the query fails or
            // throws. Callers must check for null separately from an empty list.
            ArrayList arList = new ArrayList();

            IResponse response = null;

            try
            {
                QBSessionMgr SessionMgr = QBSessionMgr.Instance();
                // The query goes into the shared message set, and its response is read at index 0.
                IMsgSetRequest msgset = SessionMgr.GetLatestMsgSetRequest();
                // support no return element
                IItemQuery oItem = msgset.AppendItemQueryRq();
                // only return items modified in date range
                oItem.ORListQuery.ListFilter.FromModifiedDate.SetValue(dtStart, false);
                // Both ends of the range are sent as filters, so only records modified between
                // dtStart and dtEnd are returned.
                oItem.ORListQuery.ListFilter.ToModifiedDate.SetValue(dtEnd, false);
                // OwnerID 0 asks QuickBooks to include the public custom fields. They arrive in
                // each entry's DataExtRetList, which is copied into ExtFields below.
                oItem.OwnerIDList.Add("0");
                // bActiveOnly selects between active records only and both active and inactive
                // ones.
                if (bActiveOnly)
                    oItem.ORListQuery.ListFilter.ActiveStatus.SetValue(ENActiveStatus.asActiveOnly);
                else
                    oItem.ORListQuery.ListFilter.ActiveStatus.SetValue(ENActiveStatus.asAll);

                IMsgSetResponse msgsetResponse = SessionMgr.m_SessionManager.DoRequests(msgset);
                response = msgsetResponse.ResponseList.GetAt(0);
                int iStatusCode = response.StatusCode;
                // Only statuses above 1 count as errors. Statuses 0 and 1 both fall through, and a
                // response without an item list then yields the empty list below.
                if (iStatusCode > 1)
                {
                    // some return non-zero status to indicate error, others simply indicate no matches
                    ErrorMsg = string.Format("{0}", response.StatusMessage);
                    ErrorMsgVerbose = string.Format(
                                        "Error info: Detail={0}, Status={1}, Code={2}, Message={3}",
                                        response.Detail,
                                        Convert.ToString(response.StatusCode),
                                        response.StatusSeverity,
                                        response.StatusMessage);
                    MsgLog.MsgLog.AddMessage(ErrorMsgVerbose);
                    return null;
                }
            }
            catch (Exception e)
            {
                // QBFC throws exceptions
                ErrorMsg = e.Message;
                // On an exception only ErrorMsg is set, and null is returned.
                return null;
            }

            // A Detail that is not an item list, as when nothing matched, ends the method with the
            // empty list.
            IORItemRetList ret = response.Detail as IORItemRetList;
            if (ret == null)
                return arList; // nothing found!

            // Each entry is mapped onto a new Item according to its kind, and Name and FullName
            // both receive the full path.
            for(int i = 0; i < ret.Count; i++)
            {
                ENORItemRet type = ret.GetAt(i).ortype;
                IORItemRet ite = ret.GetAt(i);
                // A fresh Item per entry means fields not set by the matching case keep the values
                // new Item() gives them.
                Item newItem = new Item();
                switch(type)
                {
                    case ENORItemRet.orirItemInventoryRet:
                        IItemInventoryRet ipret = ite.ItemInventoryRet;
                        newItem.ItemType = eItemType.eInventoryPart;
                        newItem.ID = ipret.ListID.GetValue();
                        // Name receives the full colon path, not only the leaf, and matches
                        // FullName.
                        newItem.Name = ipret.FullName.GetValue();
                        newItem.FullName = ipret.FullName.GetValue();
                        newItem.IsActive = ipret.IsActive.GetValue();
                        // Optional references and values missing from the response come back null,
                        // so each is checked before GetValue.
                        if (null != ipret.ParentRef)
                        {
                            newItem.Parent.ID = ipret.ParentRef.ListID.GetValue();
                            newItem.Parent.FullName = ipret.ParentRef.FullName.GetValue();
                        }
                        if (null != ipret.SalesTaxCodeRef)
                        {
                            newItem.SalesTaxCode.ID = ipret.SalesTaxCodeRef.ListID.GetValue();
                            newItem.SalesTaxCode.FullName = ipret.SalesTaxCodeRef.FullName.GetValue();
                        }
                        if (null != ipret.COGSAccountRef)
                        {
                            newItem.COGSAcct.ID = ipret.COGSAccountRef.ListID.GetValue();
                            newItem.COGSAcct.FullName = ipret.COGSAccountRef.FullName.GetValue();
                        }
                        // The sales description is used as the item's Description.
                        if (null != ipret.SalesDesc)
                            newItem.Description = ipret.SalesDesc.GetValue();
                        if (null != ipret.SalesPrice)
                            newItem.ItemPrice = ipret.SalesPrice.GetValue();
                        if (null != ipret.QuantityOnHand)
                            newItem.QuantityOnHand = ipret.QuantityOnHand.GetValue();
                        if (null != ipret.PurchaseCost)
                            newItem.ItemCost = ipret.PurchaseCost.GetValue();
                        if (null != ipret.PrefVendorRef)
                        {
                            newItem.PreferredVendor.FullName = ipret.PrefVendorRef.FullName.GetValue();
                            newItem.PreferredVendor.ID = ipret.PrefVendorRef.ListID.GetValue();
                        }

                        // IsTaxable is set only when the tax code's name is exactly "Tax". Any
                        // other code leaves the default.
                        if ((null != ipret.SalesTaxCodeRef) && ("Tax" == ipret.SalesTaxCodeRef.FullName.GetValue()))
                            newItem.IsTaxable = true;

                        // IsNew is true when the item was created after dtStart, so within a range
                        // it separates items created in the range from older ones that were only
                        // modified. When TimeCreated is absent, IsNew keeps its default.
                        if (null != ipret.TimeCreated)
                        {
                            DateTime ct = ipret.TimeCreated.GetValue();
                            if (ct > dtStart)
                                newItem.IsNew = true;
                            else
                                newItem.IsNew = false;
                        }

                        // Each custom field becomes a DataExtField name/value pair in ExtFields.
                        if (ipret.DataExtRetList != null)
                        {
                            for (int eri=0; eri < ipret.DataExtRetList.Count; eri++)
                            {
                                DataExtField df = new DataExtField();
                                df.FullName = ipret.DataExtRetList.GetAt(eri).DataExtName.GetValue();
                                df.Value = ipret.DataExtRetList.GetAt(eri).DataExtValue.GetValue();
                                newItem.ExtFields.Add(df);
                            }
                        }

                        break;
                    case ENORItemRet.orirItemNonInventoryRet:
                        // Non-inventory parts carry accounts and prices inside ORSalesPurchase
                        // instead of at the top level.
                        IItemNonInventoryRet nipret = ite.ItemNonInventoryRet;
                        newItem.ItemType = eItemType.eNonInventoryPart;
                        newItem.ID = nipret.ListID.GetValue();
                        newItem.Name = nipret.FullName.GetValue();
                        newItem.FullName = nipret.FullName.GetValue();
                        newItem.IsActive = nipret.IsActive.GetValue();
                        // For this kind the tax flag is set inside the tax code check, with the
                        // same exact match on "Tax".
                        if (null != nipret.SalesTaxCodeRef)
                        {
                            if ("Tax" == nipret.SalesTaxCodeRef.FullName.GetValue())
                                newItem.IsTaxable = true;
                            newItem.SalesTaxCode.ID = nipret.SalesTaxCodeRef.ListID.GetValue();
                            newItem.SalesTaxCode.FullName = nipret.SalesTaxCodeRef.FullName.GetValue();
                        }
                        if (null != nipret.ParentRef)
                        {
                            newItem.Parent.ID = nipret.ParentRef.ListID.GetValue();
                            newItem.Parent.FullName = nipret.ParentRef.FullName.GetValue();
                        }

                        // This mirrors the choice made on insert. SalesAndPurchase supplies
                        // description, price, cost and vendor, while SalesOrPurchase supplies only
                        // the description and a flat price.
                        if (null != nipret.ORSalesPurchase)
                        {
                            if (null != nipret.ORSalesPurchase.SalesAndPurchase)
                            {
                                if (null != nipret.ORSalesPurchase.SalesAndPurchase.SalesDesc)
                                    newItem.Description = nipret.ORSalesPurchase.SalesAndPurchase.SalesDesc.GetValue();
                                if (null != nipret.ORSalesPurchase.SalesAndPurchase.SalesPrice)
                                    newItem.ItemPrice = nipret.ORSalesPurchase.SalesAndPurchase.SalesPrice.GetValue();
                                if (null != nipret.ORSalesPurchase.SalesAndPurchase.PurchaseCost)
                                    newItem.ItemCost = nipret.ORSalesPurchase.SalesAndPurchase.PurchaseCost.GetValue();
                                if (null != nipret.ORSalesPurchase.SalesAndPurchase.PrefVendorRef)
                                {
                                    newItem.PreferredVendor.FullName = nipret.ORSalesPurchase.SalesAndPurchase.PrefVendorRef.FullName.GetValue();
                                    newItem.PreferredVendor.ID = nipret.ORSalesPurchase.SalesAndPurchase.PrefVendorRef.ListID.GetValue();
                                }
                            }
                            else if(null != nipret.ORSalesPurchase.SalesOrPurchase)
                            {
                                if (null != nipret.ORSalesPurchase.SalesOrPurchase.Desc)
                                    newItem.Description = nipret.ORSalesPurchase.SalesOrPurchase.Desc.GetValue();
                                if (null != nipret.ORSalesPurchase.SalesOrPurchase.ORPrice)
                                {
                                    // ORPrice is itself a choice, so Price is checked. When Price
                                    // is absent, ItemPrice keeps its default.
                                    if(null != nipret.ORSalesPurchase.SalesOrPurchase.ORPrice.Price)
                                        newItem.ItemPrice = nipret.ORSalesPurchase.SalesOrPurchase.ORPrice.Price.GetValue();
                                }
                            }
                        }

                        if (null != nipret.DataExtRetList)
                        {
                            for (int eri=0; eri < nipret.DataExtRetList.Count; eri++)
                            {
                                DataExtField df = new DataExtField();
                                df.FullName = nipret.DataExtRetList.GetAt(eri).DataExtName.GetValue();
                                df.Value = nipret.DataExtRetList.GetAt(eri).DataExtValue.GetValue();
                                newItem.ExtFields.Add(df);
                            }
                        }

                        break;
                    // Service items are read the same way as non-inventory parts, with no quantity
                    // or IsNew.
                    case ENORItemRet.orirItemServiceRet:
                        IItemServiceRet orsret = ite.ItemServiceRet;
                        newItem.ItemType = eItemType.eService;
                        newItem.ID = orsret.ListID.GetValue();
                        newItem.Name = orsret.FullName.GetValue();
                        newItem.FullName = orsret.FullName.GetValue();
                        newItem.IsActive = orsret.IsActive.GetValue();
                        if (null != orsret.ParentRef)
                        {
                            newItem.Parent.ID = orsret.ParentRef.ListID.GetValue();
                            newItem.Parent.FullName = orsret.ParentRef.FullName.GetValue();
                        }
                        if (null != orsret.SalesTaxCodeRef)
                        {
                            if ("Tax" == orsret.SalesTaxCodeRef.FullName.GetValue())
                                newItem.IsTaxable = true;
                            newItem.SalesTaxCode.ID = orsret.SalesTaxCodeRef.ListID.GetValue();
                            newItem.SalesTaxCode.FullName = orsret.SalesTaxCodeRef.FullName.GetValue();
                        }
                        // Both branches of ORSalesPurchase are handled exactly as for
                        // non-inventory parts.
                        if (null != orsret.ORSalesPurchase)
                        {
                            if (null != orsret.ORSalesPurchase.SalesAndPurchase)
                            {
                                if (null != orsret.ORSalesPurchase.SalesAndPurchase.SalesDesc)
                                    newItem.Description = orsret.ORSalesPurchase.SalesAndPurchase.SalesDesc.GetValue();
                                if (null != orsret.ORSalesPurchase.SalesAndPurchase.SalesPrice)
                                    newItem.ItemPrice = orsret.ORSalesPurchase.SalesAndPurchase.SalesPrice.GetValue();
                                if (null != orsret.ORSalesPurchase.SalesAndPurchase.PurchaseCost)
                                    newItem.ItemCost = orsret.ORSalesPurchase.SalesAndPurchase.PurchaseCost.GetValue();
                                if (null != orsret.ORSalesPurchase.SalesAndPurchase.PrefVendorRef)
                                {
                                    newItem.PreferredVendor.FullName = orsret.ORSalesPurchase.SalesAndPurchase.PrefVendorRef.FullName.GetValue();
                                    newItem.PreferredVendor.ID = orsret.ORSalesPurchase.SalesAndPurchase.PrefVendorRef.ListID.GetValue();
                                }
                            }
                            else if(null != orsret.ORSalesPurchase.SalesOrPurchase)
                            {
                                if (null != orsret.ORSalesPurchase.SalesOrPurchase.Desc)
                                    newItem.Description = orsret.ORSalesPurchase.SalesOrPurchase.Desc.GetValue();
                                if (null != orsret.ORSalesPurchase.SalesOrPurchase.ORPrice)
                                {
                                    if(null != orsret.ORSalesPurchase.SalesOrPurchase.ORPrice.Price)
                                        newItem.ItemPrice = orsret.ORSalesPurchase.SalesOrPurchase.ORPrice.Price.GetValue();
                                }
                            }
                        }

                        // Custom fields are copied into ExtFields as for the other kinds.
                        if (orsret.DataExtRetList != null)
                        {
                            for (int eri=0; eri < orsret.DataExtRetList.Count; eri++)
                            {
                                DataExtField df = new DataExtField();
                                df.FullName = orsret.DataExtRetList.GetAt(eri).DataExtName.GetValue();
                                df.Value = orsret.DataExtRetList.GetAt(eri).DataExtValue.GetValue();
                                newItem.ExtFields.Add(df);
                            }
                        }
                        break;

                    // Other-charge items use the same ORSalesPurchase mapping as services and
                    // non-inventory parts.
                    case ENORItemRet.orirItemOtherChargeRet:
                        IItemOtherChargeRet orcret = ite.ItemOtherChargeRet;
                        newItem.ItemType = eItemType.eOtherCharge;
                        newItem.ID = orcret.ListID.GetValue();
                        newItem.Name = orcret.FullName.GetValue();
                        newItem.FullName = orcret.FullName.GetValue();
                        newItem.IsActive = orcret.IsActive.GetValue();
                        if (null != orcret.SalesTaxCodeRef)
                        {
                            if ("Tax" == orcret.SalesTaxCodeRef.FullName.GetValue())
                                newItem.IsTaxable = true;
                            newItem.SalesTaxCode.ID = orcret.SalesTaxCodeRef.ListID.GetValue();
                            newItem.SalesTaxCode.FullName = orcret.SalesTaxCodeRef.FullName.GetValue();
                        }

                        if (null != orcret.ParentRef)
                        {
                            newItem.Parent.ID = orcret.ParentRef.ListID.GetValue();
                            newItem.Parent.FullName = orcret.ParentRef.FullName.GetValue();
                        }

                        // Cost and vendor are available only in the SalesAndPurchase form.
                        if (null != orcret.ORSalesPurchase)
                        {
                            if (null != orcret.ORSalesPurchase.SalesAndPurchase)
                            {
                                if (null != orcret.ORSalesPurchase.SalesAndPurchase.SalesDesc)
                                    newItem.Description = orcret.ORSalesPurchase.SalesAndPurchase.SalesDesc.GetValue();
                                if (null != orcret.ORSalesPurchase.SalesAndPurchase.SalesPrice)
                                    newItem.ItemPrice = orcret.ORSalesPurchase.SalesAndPurchase.SalesPrice.GetValue();
                                if (null != orcret.ORSalesPurchase.SalesAndPurchase.PurchaseCost)
                                    newItem.ItemCost = orcret.ORSalesPurchase.SalesAndPurchase.PurchaseCost.GetValue();
                                if (null != orcret.ORSalesPurchase.SalesAndPurchase.PrefVendorRef)
                                {
                                    newItem.PreferredVendor.FullName = orcret.ORSalesPurchase.SalesAndPurchase.PrefVendorRef.FullName.GetValue();
                                    newItem.PreferredVendor.ID = orcret.ORSalesPurchase.SalesAndPurchase.PrefVendorRef.ListID.GetValue();
                                }
                            }
                            else if(null != orcret.ORSalesPurchase.SalesOrPurchase)
                            {
                                if (null != orcret.ORSalesPurchase.SalesOrPurchase.Desc)
                                    newItem.Description = orcret.ORSalesPurchase.SalesOrPurchase.Desc.GetValue();
                                if (null != orcret.ORSalesPurchase.SalesOrPurchase.ORPrice)
                                {
                                    if(null != orcret.ORSalesPurchase.SalesOrPurchase.ORPrice.Price)
                                        newItem.ItemPrice = orcret.ORSalesPurchase.SalesOrPurchase.ORPrice.Price.GetValue();
                                }
                            }
                        }

                        // Custom fields are copied as name/value pairs.
                        if (null != orcret.DataExtRetList)
                        {
                            for (int eri=0; eri < orcret.DataExtRetList.Count; eri++)
                            {
                                DataExtField df = new DataExtField();
                                df.FullName = orcret.DataExtRetList.GetAt(eri).DataExtName.GetValue();
                                df.Value = orcret.DataExtRetList.GetAt(eri).DataExtValue.GetValue();
                                newItem.ExtFields.Add(df);
                            }
                        }

                        break;
                    // Assemblies are read like inventory parts, including quantity and COGS
                    // account, but IsNew is not set for them.
                    case ENORItemRet.orirItemInventoryAssemblyRet:
                        IItemInventoryAssemblyRet oiaret = ite.ItemInventoryAssemblyRet;
                        newItem.ItemType = eItemType.eInventoryAssembly;
                        newItem.ID = oiaret.ListID.GetValue();
                        newItem.Name = oiaret.FullName.GetValue();
                        newItem.FullName = oiaret.FullName.GetValue();
                        newItem.IsActive = oiaret.IsActive.GetValue();
                        if (null != oiaret.ParentRef)
                        {
                            newItem.Parent.ID = oiaret.ParentRef.ListID.GetValue();
                            newItem.Parent.FullName = oiaret.ParentRef.FullName.GetValue();
                        }
                        if (null != oiaret.SalesTaxCodeRef)
                        {
                            newItem.SalesTaxCode.ID = oiaret.SalesTaxCodeRef.ListID.GetValue();
                            newItem.SalesTaxCode.FullName = oiaret.SalesTaxCodeRef.FullName.GetValue();
                        }
                        if (null != oiaret.COGSAccountRef)
                        {
                            newItem.COGSAcct.ID = oiaret.COGSAccountRef.ListID.GetValue();
                            newItem.COGSAcct.FullName = oiaret.COGSAccountRef.FullName.GetValue();
                        }
                        if (null != oiaret.SalesDesc)
                            newItem.Description = oiaret.SalesDesc.GetValue();
                        if (null != oiaret.SalesPrice)
                            newItem.ItemPrice = oiaret.SalesPrice.GetValue();
                        if (null != oiaret.QuantityOnHand)
                            newItem.QuantityOnHand = oiaret.QuantityOnHand.GetValue();
                        if (null != oiaret.PurchaseCost)
                            newItem.ItemCost = oiaret.PurchaseCost.GetValue();
                        if (null != oiaret.PrefVendorRef)
                        {
                            newItem.PreferredVendor.FullName = oiaret.PrefVendorRef.FullName.GetValue();
                            newItem.PreferredVendor.ID = oiaret.PrefVendorRef.ListID.GetValue();
                        }

                        // Same exact "Tax" match as for inventory parts.
                        if ((null != oiaret.SalesTaxCodeRef) && ("Tax" == oiaret.SalesTaxCodeRef.FullName.GetValue()))
                            newItem.IsTaxable = true;

                        // Custom fields are copied as for the other kinds.
                        if (oiaret.DataExtRetList != null)
                        {
                            for (int eri=0; eri < oiaret.DataExtRetList.Count; eri++)
                            {
                                DataExtField df = new DataExtField();
                                df.FullName = oiaret.DataExtRetList.GetAt(eri).DataExtName.GetValue();
                                df.Value = oiaret.DataExtRetList.GetAt(eri).DataExtValue.GetValue();
                                newItem.ExtFields.Add(df);
                            }
                        }

                        break;
                }

                // Only entries with a non-empty Name are added. Kinds the switch doesn't handle,
                // such as discount items, keep whatever Name new Item() gave them.
                if ("" != newItem.Name)
                    arList.Add(newItem);

            }

            return arList;

        }
        #endregion

        #region Delete
        /// <summary>
        /// Delete
        /// </summary>
        /// <param name="sID"></param>
        public override bool Delete(string sID)
        {
            // Delete throws for every ID.
            throw(new Exception("The method or operation is not implemented."));
        }

        #endregion

        #region misc helpers

        /// <summary>
        /// Gets Qty On Hand
        /// </summary>
        /// <param name="sID"></param>
        public double GetQtyOnHand(string sID)
        {
            // Returns the quantity on hand for an inventory part, -1 when the query fails, throws
            // or finds nothing, and 0 for any other kind.
            double dRetValue = 0;
            IResponse response = null;

            try
            {
                QBSessionMgr SessionMgr = QBSessionMgr.Instance();
                IMsgSetRequest msgset = SessionMgr.GetLatestMsgSetRequest();
                // support no return element
                IItemQuery oItem = msgset.AppendItemQueryRq();
                // The lookup is by ListID only.
                oItem.ORListQuery.ListIDList.Add(sID);

                IMsgSetResponse msgsetResponse = SessionMgr.m_SessionManager.DoRequests(msgset);
                response = msgsetResponse.ResponseList.GetAt(0);
                int iStatusCode = response.StatusCode;
                // The same threshold as SelectByModTime applies: statuses 0 and 1 pass, and higher
                // ones return -1 with the error fields set.
                if (iStatusCode > 1)
                {
                    // some return non-zero status to indicate error, others simply indicate no matches
                    ErrorMsg = string.Format("{0}", response.StatusMessage);
                    ErrorMsgVerbose = string.Format(
                                        "Error info: Detail={0}, Status={1}, Code={2}, Message={3}",
                                        response.Detail,
                                        Convert.ToString(response.StatusCode),
                                        response.StatusSeverity,
                                        response.StatusMessage);
                    MsgLog.MsgLog.AddMessage(ErrorMsgVerbose);
                    return -1;
                }
            }
            catch (Exception e)
            {
                // QBFC throws exceptions
                ErrorMsg = e.Message;
                // On an exception only ErrorMsg is set.
                return -1;
            }

            IORItemRetList ret = response.Detail as IORItemRetList;
            // With no item list, -1 is returned, just as for a failed query.
            if (ret == null)
                return -1; // nothing found, shouldn't happen since ID should be valid

            // Only the first entry is read. Only inventory parts set a value, so assemblies and
            // every other kind return 0.
            ENORItemRet type = ret.GetAt(0).ortype;
            switch(type)
            {
                case ENORItemRet.orirItemInventoryRet:
                    IItemInventoryRet iirret = ret.GetAt(0).ItemInventoryRet;
                    dRetValue = iirret.QuantityOnHand.GetValue();
                    break;
            }

            return dRetValue;
        }
        #endregion
    }
}
