/*
 * Maps Invoice objects to and from QuickBooks sales receipts through QBFC6 requests built on the
 * shared QBSessionMgr's latest request set. Each method sends its request set and reads only the
 * first response, and failures are recorded in ErrorMsg. Insert checks ReceiptExists for the
 * invoice's reference number. When it finds a match it either stops or calls VoidTransaction.
 * VoidTransaction combines Select, which supplies the memo, with GetDetailedReceiptID, which
 * supplies the TxnID, edit sequence and line IDs, then sends a modify request that zeroes every
 * line. All reads go through CreateSalesReceipt, which turns a returned receipt into an Invoice.
 */
using System;
using System.Collections;

using AcctObj;
using System.Windows.Forms;

namespace QuickBooksDP
{
	/// <summary>
	/// Sales receipts are carried in the program as Invoice objects, both when writing and when
	/// reading.
	/// </summary>
	public class SalesReceiptDP : QBTxnDP
    {
		public SalesReceiptDP()
		{
		}
        public SalesReceiptDP(bool InitDP) : base(InitDP)
        {
        }

        /// <summary>
        /// The object is cast to Invoice, and the check runs on its RefNumber alone.
        /// </summary>
        public override bool Exists(AcctObj.AcctObj obj)
        {
            Invoice inv = obj as AcctObj.Invoice;
            return ReceiptExists(inv.RefNumber);
        }

        /// <summary>
        /// Looks a receipt up by reference number. It returns true only when the first response has
        /// status 0. Any non-zero status, including a query that matched nothing, gives false.
        /// </summary>
        public bool ReceiptExists(string sNum)
        {
            bool bRet = false;
            QBSessionMgr qbSessionMgr = QBSessionMgr.Instance();
            Interop.QBFC6.IMsgSetRequest reqSet = qbSessionMgr.GetLatestMsgSetRequest();

            Interop.QBFC6.ISalesReceiptQuery qbQuery = reqSet.AppendSalesReceiptQueryRq();
            qbQuery.ORTxnQuery.RefNumberList.Add(sNum);

            // Send the request and retrieve response.
            Interop.QBFC6.IMsgSetResponse resSet = qbSessionMgr.m_SessionManager.DoRequests(reqSet);

            Interop.QBFC6.IResponse response = resSet.ResponseList.GetAt(0);

            if (response.StatusCode == 0)
            {
                ErrorMsg = string.Format("Error info: Detail={0}, Status={0}, Code={1}", response.Detail, System.Convert.ToString(response.StatusCode), response.StatusSeverity);
                bRet = true;
            }

            return bRet;
        }

        /// <summary>
        /// Queries by reference number with line items included. It returns null on a non-zero
        /// status or when no receipt list comes back. Otherwise it fills a QBTxnID from the first
        /// matching receipt only. VoidTransaction needs the TxnID and EditSequence for its modify
        /// request and the TxnLineIDs to target each line.
        /// </summary>
        protected QBTxnID GetDetailedReceiptID(string sInvNum)
        {
            QBTxnID txnId = new QBTxnID();
            QBSessionMgr qbSessionMgr = QBSessionMgr.Instance();
            Interop.QBFC6.IMsgSetRequest reqSet = qbSessionMgr.GetLatestMsgSetRequest();

            Interop.QBFC6.ISalesReceiptQuery qbQuery = reqSet.AppendSalesReceiptQueryRq();
            qbQuery.IncludeLineItems.SetValue(true);
            qbQuery.ORTxnQuery.RefNumberList.Add(sInvNum);

            // Send the request and retrieve response.
            Interop.QBFC6.IMsgSetResponse resSet = qbSessionMgr.m_SessionManager.DoRequests(reqSet);

            Interop.QBFC6.IResponse response = resSet.ResponseList.GetAt(0);

            if (response.StatusCode != 0)
            {
                ErrorMsg = string.Format("Error info: Detail={0}, Status={1}, Code={2}", response.StatusMessage, System.Convert.ToString(response.StatusCode), response.StatusSeverity);
                return null;
            }
            Interop.QBFC6.ISalesReceiptRetList salesReceiptRetList = response.Detail as Interop.QBFC6.ISalesReceiptRetList;
            if (salesReceiptRetList == null)
                return null;
            // When several receipts share the reference number, only the first is used.
            Interop.QBFC6.ISalesReceiptRet salesReceiptRet = salesReceiptRetList.GetAt(0);
            txnId.m_id.m_sTxnID = salesReceiptRet.TxnID.GetValue();
            txnId.m_id.m_sEditSeq = salesReceiptRet.EditSequence.GetValue();
            txnId.m_id.m_sEntityName = salesReceiptRet.CustomerRef.FullName.GetValue();

            //Now grab the line items
            for (int i = 0; i < salesReceiptRet.ORSalesReceiptLineRetList.Count; i++)
            {
                Interop.QBFC6.ISalesReceiptLineRet salesReceiptLineRet = salesReceiptRet.ORSalesReceiptLineRetList.GetAt(i).SalesReceiptLineRet;
                // A group line has no SalesReceiptLineRet and is left out of the void.
                if (null == salesReceiptLineRet)
                    continue;
                QBLineItemDetail lineItem = new QBLineItemDetail();
                lineItem.m_sItemID = salesReceiptLineRet.TxnLineID.GetValue();
                // A line without a quantity keeps QBLineItemDetail's starting m_dQty. That value
                // decides which field VoidTransaction zeroes for the line.
                if (null != salesReceiptLineRet.Quantity)
                    lineItem.m_dQty = salesReceiptLineRet.Quantity.GetValue();
                if (null != salesReceiptLineRet.ORRate && null != salesReceiptLineRet.ORRate.Rate)
                    lineItem.m_dRate = salesReceiptLineRet.ORRate.Rate.GetValue();
                txnId.m_listItems.Add(lineItem);
            }
            return txnId;
        }

        /// <summary>
        /// The argument is used as a reference number in both lookups below, not as a TxnID. Insert
        /// passes inv.RefNumber here. It returns false only when the modify request fails.
        /// </summary>
        public override bool VoidTransaction(string sTxnID)
        {
            bool bRet = true;
            // Select is called only to get the memo, which is reused below with a "VOID: " prefix.
            Invoice inv = Select(sTxnID) as Invoice;
            QBTxnID txnId = GetDetailedReceiptID(sTxnID);
            // No matching receipt is treated as nothing to void, so Insert goes on to add the new
            // receipt.
            if (null == txnId)
                return true;

            QBSessionMgr qbSessionMgr = QBSessionMgr.Instance();
            Interop.QBFC6.IMsgSetRequest reqSet = qbSessionMgr.GetLatestMsgSetRequest();

            // The voided receipt gets a new reference number so the original one is free for the
            // receipt that replaces it. For example, "INV-1042" becomes "INV-1042-void" (13
            // characters), which is cut to the first 11 characters: "INV-1042-vo".
            string sRefNum = string.Format("{0}-void", sTxnID);
            if (11 < sRefNum.Length)
                sRefNum = sRefNum.Substring(0, 11);
            Interop.QBFC6.ISalesReceiptMod qbQuery = reqSet.AppendSalesReceiptModRq();
            qbQuery.RefNumber.SetValue(sRefNum);
            // The modify request must carry the receipt's current EditSequence, which was just
            // fetched by GetDetailedReceiptID.
            qbQuery.TxnID.SetValue(txnId.m_id.m_sTxnID);
            qbQuery.EditSequence.SetValue(txnId.m_id.m_sEditSeq);

            //Setting the quantity or rate to 0 seems to work in clearing up any discrepancies
            for (int i = 0; i < txnId.m_listItems.Count; i++)
            {
                Interop.QBFC6.ISalesReceiptLineMod receiptLineMod = qbQuery.ORSalesReceiptLineModList.Append().SalesReceiptLineMod;
                // A line with a quantity has both Amount and Quantity set to 0. A line without one
                // has its Rate set to 0 instead. Either way the line total becomes zero.
                if(0 != txnId.m_listItems[i].m_dQty)
                {
                    receiptLineMod.Amount.SetValue(0);
                    receiptLineMod.Quantity.SetValue(0);
                }
                else
                    receiptLineMod.ORRatePriceLevel.Rate.SetValue(0);
                // TxnLineID ties each modify line to the existing receipt line collected by
                // GetDetailedReceiptID.
                receiptLineMod.TxnLineID.SetValue(txnId.m_listItems[i].m_sItemID);
            }
            string sMemo = string.Format("VOID: {0}", inv.Memo);
            qbQuery.Memo.SetValue(sMemo);

            Interop.QBFC6.IMsgSetResponse resSet = qbSessionMgr.m_SessionManager.DoRequests(reqSet);
            Interop.QBFC6.IResponse response = resSet.ResponseList.GetAt(0);

            if (response.StatusCode != 0)
            {
                ErrorMsg = string.Format("Error info: Detail={0}, Status={1}, Code={2}", response.StatusMessage, System.Convert.ToString(response.StatusCode), response.StatusSeverity);
                MsgLog.MsgLog.AddMessage(response.StatusMessage);
                bRet = false;
            }
            return bRet;
        }


        /// <summary>
        /// Adds a sales receipt built from an Invoice. When the reference number is already in use,
        /// it either voids the old receipt first (m_bVoidOnUpdate; a failed void returns false) or
        /// logs the duplicate and returns false. On success the new TxnID and RefNumber are stored.
        /// </summary>
        public override bool Insert(AcctObj.AcctObj obj)
        {
            bool bRet = true;
            Invoice inv = obj as AcctObj.Invoice;
            // The customer name is logged before any request is sent, so the log shows the attempt
            // even if it later fails.
            MsgLog.MsgLog.AddMessage(string.Format("adding invoice for '{0}'", inv.Cust.FullName));

            QBSessionMgr qbSessionMgr = QBSessionMgr.Instance();
            Interop.QBFC6.IMsgSetRequest reqSet = qbSessionMgr.GetLatestMsgSetRequest();

            //If the ref number isn't blank, check for duplicates
            string sErrMsg;
            // An empty reference number skips the duplicate check entirely, and the receipt is
            // added without one.
            if ("" != inv.RefNumber && ReceiptExists(inv.RefNumber))
            {
                if (m_bVoidOnUpdate)
                {
                    // After a successful void, control falls through and a new receipt is added
                    // under the same reference number.
                    if (!VoidTransaction(inv.RefNumber))
                        return false;
                }
                else
                {
                    sErrMsg = string.Format("Invoice {0} for {1} already exists...skipping insertion",
                        inv.RefNumber, inv.Cust.FullName);
                    MsgLog.MsgLog.AddMessage(sErrMsg);
                    ErrorMsg = sErrMsg;
                    return false;
                }
            }
            Interop.QBFC6.ISalesReceiptAdd qbQuery = reqSet.AppendSalesReceiptAddRq();
            // A ListID identifies the customer directly. Without one, a job is addressed as
            // "Name:JobName", for example "Acme" and "Roof" give "Acme:Roof". Otherwise FullName
            // is used, or Name when FullName is empty.
            if (!inv.Cust.ID.Equals(""))
            {
                qbQuery.CustomerRef.ListID.SetValue(inv.Cust.ID);
            }
            else
            {
                if (!inv.Cust.JobName.Equals(""))
                    qbQuery.CustomerRef.FullName.SetValue(string.Format("{0}:{1}", inv.Cust.Name, inv.Cust.JobName));
                else
                    qbQuery.CustomerRef.FullName.SetValue("" != inv.Cust.FullName ? inv.Cust.FullName : inv.Cust.Name);
            }

            if (!inv.TxnDate.Equals(""))
            {
                qbQuery.TxnDate.SetValue(inv.TxnDate);
            }

            if (!inv.RefNumber.Equals(""))
            {
                qbQuery.RefNumber.SetValue(inv.RefNumber);
            }
            if ("" != inv.CustMessage)
            {
                qbQuery.CustomerMsgRef.FullName.SetValue(inv.CustMessage);
            }
            if ("" != inv.Cust.ItemSalesTax.FullName)
            {
                qbQuery.ItemSalesTaxRef.FullName.SetValue(inv.Cust.ItemSalesTax.FullName);
            }
            
            if (string.Empty != inv.Other)
                qbQuery.Other.SetValue(inv.Other);
           
            if (String.Empty != inv.ShippingAddr.Addr1)
            {
                qbQuery.ShipAddress.Addr1.SetValue(inv.ShippingAddr.Addr1);
            }
            if (String.Empty != inv.ShippingAddr.Addr2)
            {
                qbQuery.ShipAddress.Addr2.SetValue(inv.ShippingAddr.Addr2);
            }
            if (String.Empty != inv.ShippingAddr.Addr3)
            {
                qbQuery.ShipAddress.Addr3.SetValue(inv.ShippingAddr.Addr3);
            }
            if (String.Empty != inv.ShippingAddr.Addr4)
            {
                qbQuery.ShipAddress.Addr4.SetValue(inv.ShippingAddr.Addr4);
            }
            if (string.Empty != inv.ShippingAddr.Addr5)
            {
                qbQuery.ShipAddress.Addr5.SetValue(inv.ShippingAddr.Addr5);
            }
            if (String.Empty != inv.ShippingAddr.City)
            {
                qbQuery.ShipAddress.City.SetValue(inv.ShippingAddr.City);
            }
            if (String.Empty != inv.ShippingAddr.State)
            {
                qbQuery.ShipAddress.State.SetValue(inv.ShippingAddr.State);
            }
            if (String.Empty != inv.ShippingAddr.Zip)
            {
                qbQuery.ShipAddress.PostalCode.SetValue(inv.ShippingAddr.Zip);
            }
            if (String.Empty != inv.ShippingAddr.Country)
            {
                qbQuery.ShipAddress.Country.SetValue(inv.ShippingAddr.Country);
            }
            // DateTime.MinValue marks an unset ship date, so ShipDate is sent only for a later
            // value.
            if (System.DateTime.MinValue < inv.DateShipped)
            {
                qbQuery.ShipDate.SetValue(inv.DateShipped);
            }
           
            // A shipping method ListID takes precedence; FullName is used only when the ID is
            // empty.
            if(String.Empty != inv.ShippingMethod.ID)
            {
                qbQuery.ShipMethodRef.ListID.SetValue(inv.ShippingMethod.ID);
            }
            else if (String.Empty != inv.ShippingMethod.FullName)
            {
                qbQuery.ShipMethodRef.FullName.SetValue(inv.ShippingMethod.FullName);
            }
           
            //set custom fields
            for (int i = 0; i < inv.CustFieldsList.Count; i++)
            {
            }

            // One receipt line is appended for each invoice line, in the same order.
            for (int i = 0; i < inv.ItemsList.Count; i++)
            {
                LineItem li = inv.ItemsList[i];
                Interop.QBFC6.ISalesReceiptLineAdd qbLineItem = qbQuery.ORSalesReceiptLineAddList.Append().SalesReceiptLineAdd;

                // The item is referenced by ListID when there is one. Otherwise it is referenced
                // by FullName, falling back to Name when FullName is empty.
                if ("" != li.m_item.ID)
                {
                    qbLineItem.ItemRef.ListID.SetValue(li.m_item.ID);
                }
                else
                {
                    string sItemFullName = li.m_item.FullName;
                    if("" == sItemFullName)
                        sItemFullName = li.m_item.Name;
                    qbLineItem.ItemRef.FullName.SetValue(sItemFullName);
                }
                if ("" != li.m_sItemDesc)
                {
                    qbLineItem.Desc.SetValue(li.m_sItemDesc);
                }
                if (System.DateTime.MinValue != li.ServiceDate)
                {
                    qbLineItem.ServiceDate.SetValue(li.ServiceDate);
                }
                if (String.Empty != li.Class.FullName)
                {
                    qbLineItem.ClassRef.FullName.SetValue(li.Class.FullName);
                }
                double dRate = 0;

                // A rate of -1.0 means no rate was given for the line, and the item's own price is
                // used instead.
                if (-1.0 == li.m_dRate)
                    dRate = li.m_item.ItemPrice;
                else
                    dRate = li.m_dRate;
                qbLineItem.ORRatePriceLevel.Rate.SetValue(dRate);

                // The amount is rate times quantity, rounded to 2 places. For example, 2.333 × 3 =
                // 6.999, which becomes 7.00.
                double dAmount = System.Math.Round(dRate * li.m_dQuantity, 2);
                // A non-zero quantity sends both Quantity and the computed Amount. A zero quantity
                // sends li.Amount only when it is positive. Otherwise only the rate is sent.
                if (0.0 != li.m_dQuantity)
                {
                    qbLineItem.Quantity.SetValue(li.m_dQuantity);
                    qbLineItem.Amount.SetValue(dAmount);
                }
                else if (0.0 == li.m_dQuantity && 0.0 < li.Amount)
                    qbLineItem.Amount.SetValue(li.Amount);

                if ("" != li.m_item.SalesTaxCode.FullName)
                {
                    qbLineItem.SalesTaxCodeRef.FullName.SetValue(li.m_item.SalesTaxCode.FullName);
                }
            }
            
            Interop.QBFC6.IMsgSetResponse resSet = qbSessionMgr.m_SessionManager.DoRequests(reqSet);
            Interop.QBFC6.IResponse response = resSet.ResponseList.GetAt(0);

            if (response.StatusCode != 0)
            {
                ErrorMsg = string.Format("An error occured importing invoice -- Error info: Detail={0}, Status={1}, Code={2}", response.StatusMessage, System.Convert.ToString(response.StatusCode), response.StatusSeverity);
                MsgLog.MsgLog.AddMessage(ErrorMsg);
                bRet = false;
            }
            // After a successful add, the TxnID and RefNumber that QuickBooks assigned are kept
            // for the caller. The ID is exposed through LastInvoiceInsertID.
            if (bRet)
            {
                Interop.QBFC6.ISalesReceiptRet salesReceiptRet = response.Detail as Interop.QBFC6.ISalesReceiptRet;
                this.m_sLastInsertID = salesReceiptRet.TxnID.GetValue();
                m_sLastInsertedRefNumber = salesReceiptRet.RefNumber.GetValue();
            }

            return bRet;
        }

        public string LastInvoiceInsertID
        {
            get
            {
                return this.m_sLastInsertID;
            }
        }
        
        /// <summary>
        /// Covers every receipt modified from the start of 1985 until now. "1/1/1985" reads the
        /// same whether the culture puts month or day first.
        /// </summary>
        public override ArrayList SelectAll()
        {
            return SelectByModTime(System.DateTime.Parse("1/1/1985"), System.DateTime.Now, false);
        }

        /// <summary>
        /// Queries receipts, with line items, whose modified date falls between dtStart and dtEnd,
        /// and converts each one with CreateSalesReceipt.
        /// </summary>
        public override ArrayList SelectByModTime(System.DateTime dtStart, System.DateTime dtEnd, bool bActiveOnly)
        {
            ArrayList list = new ArrayList();
            QBSessionMgr qbSessionMgr = QBSessionMgr.Instance();
            Interop.QBFC6.IMsgSetRequest reqSet = qbSessionMgr.GetLatestMsgSetRequest();

            Interop.QBFC6.ISalesReceiptQuery qbQuery = reqSet.AppendSalesReceiptQueryRq();
            qbQuery.IncludeLineItems.SetValue(true);


            qbQuery.ORTxnQuery.TxnFilter.ORDateRangeFilter.ModifiedDateRangeFilter.FromModifiedDate.SetValue(dtStart, false);
            qbQuery.ORTxnQuery.TxnFilter.ORDateRangeFilter.ModifiedDateRangeFilter.ToModifiedDate.SetValue(dtEnd, false);

            Interop.QBFC6.IMsgSetResponse resSet = qbSessionMgr.m_SessionManager.DoRequests(reqSet);
            Interop.QBFC6.IResponse response = resSet.ResponseList.GetAt(0);
            // Only statuses of 2 or higher count as errors here, so status 1 does not make this
            // method return null. On error it returns null, while a missing receipt list returns
            // an empty list, so callers can tell the two apart.
            if (2 <= response.StatusCode)
            {
                ErrorMsg = string.Format("Error info: Detail={0}, Status={1}, Code={2}", response.StatusMessage, System.Convert.ToString(response.StatusCode), response.StatusSeverity);
                return null;
            }
            Interop.QBFC6.ISalesReceiptRetList salesReceiptRetList = response.Detail as Interop.QBFC6.ISalesReceiptRetList;
            if (null == salesReceiptRetList)
                return list;
            for (int i = 0; i < salesReceiptRetList.Count; i++)
            {
                Interop.QBFC6.ISalesReceiptRet salesReceiptRet = salesReceiptRetList.GetAt(i);
                Invoice invRecord = CreateSalesReceipt(salesReceiptRet);
                list.Add(invRecord);
            }

            return list;
        }

        /// <summary>
        /// Copies only the fields that are present in the returned receipt. A receipt without a
        /// TxnID gives an Invoice that is left just as its constructor made it.
        /// </summary>
        protected Invoice CreateSalesReceipt(Interop.QBFC6.ISalesReceiptRet srRet)
        {
            Invoice inv = new Invoice();
            if (null != srRet.TxnID)
            {
                inv.ID = srRet.TxnID.GetValue();
                if (null != srRet.RefNumber)
                    inv.RefNumber = srRet.RefNumber.GetValue();
                // TxnDate is read without a presence check, unlike the fields around it.
                inv.TxnDate = srRet.TxnDate.GetValue();
                if (null != srRet.CustomerRef.FullName)
                    inv.Cust.FullName = srRet.CustomerRef.FullName.GetValue();
                if (null != srRet.CustomerRef.ListID)
                    inv.Cust.ID = srRet.CustomerRef.ListID.GetValue();
                if (null != srRet.Memo)
                    inv.Memo = srRet.Memo.GetValue();

                Interop.QBFC6.IORSalesReceiptLineRetList itemsList = srRet.ORSalesReceiptLineRetList;
                //OK before going to the first element of the list we need to check it's not NULL
                //If certain payment options aren't used, we have to take it out of the resulting list
                //i.e. if they didnt divide payments into different items according to tax/shipping rules for example
                if (null != itemsList)
                {
                    for (int i = 0; i < itemsList.Count; i++)
                    {
                        // A group line has no SalesReceiptLineRet and is left out of the Invoice's
                        // items.
                        Interop.QBFC6.ISalesReceiptLineRet srli = itemsList.GetAt(i).SalesReceiptLineRet;
                        // A group line has no SalesReceiptLineRet and is skipped.
                        if (null == srli)
                            continue;
                        LineItem li = new LineItem();

                        //Only get the Item Name if it's there...probably a better way to handle this....
                        if (null != srli.ItemRef)
                        {
                            if (null != srli.ItemRef.FullName)
                                li.m_item.FullName = srli.ItemRef.FullName.GetValue();
                            if (null != srli.ItemRef.ListID)
                                li.m_item.ID = srli.ItemRef.ListID.GetValue();
                        }
                        if (null != srli.Desc)
                            li.m_sItemDesc = srli.Desc.GetValue();
                        // Quantity and rate are copied together, and only when both are present. A
                        // line with a quantity but no rate keeps LineItem's starting values for
                        // both.
                        if (null != srli.Quantity && null != srli.ORRate && null != srli.ORRate.Rate)
                        {
                            li.m_dQuantity = srli.Quantity.GetValue();
                            li.m_dRate = srli.ORRate.Rate.GetValue();
                        }
                        // Amount is copied on its own, so lines that are priced by amount alone
                        // still carry their total.
                        if (null != srli.Amount)
                            li.Amount = srli.Amount.GetValue();
                        inv.ItemsList.Add(li);
                    }
                }
            }
            return inv;
        }

        /// <summary>
        /// Queries sales receipts by the reference number of the receipt passed in.
        /// </summary>
        public override bool GetID(AcctObj.AcctObj obj, out string sListID, out string sEditSeq)
        {
            // Both out values start empty, and they stay empty on every false return.
            bool bRet = true;
            sListID = "";
            sEditSeq = "";
            Invoice inv = obj as Invoice;
            QBSessionMgr qbSessionMgr = QBSessionMgr.Instance();
            Interop.QBFC6.IMsgSetRequest reqSet = qbSessionMgr.GetLatestMsgSetRequest();

            Interop.QBFC6.ISalesReceiptQuery qbQuery = reqSet.AppendSalesReceiptQueryRq();
            qbQuery.IncludeLineItems.SetValue(true);
            // The lookup uses only the invoice's RefNumber.
            qbQuery.ORTxnQuery.RefNumberList.Add(inv.RefNumber);

            // Send the request and retrieve response.
            Interop.QBFC6.IMsgSetResponse resSet = qbSessionMgr.m_SessionManager.DoRequests(reqSet);

            Interop.QBFC6.IResponse response = resSet.ResponseList.GetAt(0);

            if (response.StatusCode != 0)
            {
                ErrorMsg = string.Format("Error info: Detail={0}, Status={1}, Code={2}", response.StatusMessage, System.Convert.ToString(response.StatusCode), response.StatusSeverity);
                return false;
            }
            Interop.QBFC6.ISalesReceiptRetList salesReceiptRetList = response.Detail as Interop.QBFC6.ISalesReceiptRetList;
            if (salesReceiptRetList == null)
                return false;
            // When several receipts match, the first one's TxnID is returned as sListID, together
            // with its EditSequence.
            sListID = salesReceiptRetList.GetAt(0).TxnID.GetValue();
            sEditSeq = salesReceiptRetList.GetAt(0).EditSequence.GetValue();

            return bRet;
        }

        public override bool Update(AcctObj.AcctObj obj)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// sID is matched as a reference number, not a TxnID. It returns null on a non-zero status
        /// or an empty result, and otherwise converts the first match.
        /// </summary>
        public override AcctObj.AcctObj Select(string sID)
        {
            QBSessionMgr qbSessionMgr = QBSessionMgr.Instance();
            Interop.QBFC6.IMsgSetRequest reqSet = qbSessionMgr.GetLatestMsgSetRequest();

            Interop.QBFC6.ISalesReceiptQuery qbQueryInv = reqSet.AppendSalesReceiptQueryRq();
            qbQueryInv.IncludeLineItems.SetValue(true);
            qbQueryInv.IncludeLineItems.SetValue(true);
            qbQueryInv.ORTxnQuery.RefNumberList.Add(sID);

            // Send the request and retrieve response.
            Interop.QBFC6.IMsgSetResponse resSet = qbSessionMgr.m_SessionManager.DoRequests(reqSet);

            Interop.QBFC6.IResponse response = resSet.ResponseList.GetAt(0);

            if (response.StatusCode != 0)
            {
                ErrorMsg = string.Format("Error info: Detail={0}, Status={1}, Code={2}", response.StatusMessage, System.Convert.ToString(response.StatusCode), response.StatusSeverity);
                MsgLog.MsgLog.AddMessage(response.StatusMessage);
                return null;
            }
            Interop.QBFC6.ISalesReceiptRetList salesReceiptList = response.Detail as Interop.QBFC6.ISalesReceiptRetList;
            if (salesReceiptList == null)
                return null;
            return CreateSalesReceipt(salesReceiptList.GetAt(0));
        }
    }
}
