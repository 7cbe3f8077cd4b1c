/*
 * Moves credit memos between the program's Invoice objects and QuickBooks through QBFC request
 * sets taken from the shared QBSessionMgr instance. Insert builds a CreditMemoAdd from an Invoice.
 * When the ref number already exists, it first voids that memo or skips, depending on
 * m_bVoidOnUpdate. VoidTransaction looks the memo up with GetDetailedInvoiceID and sends a
 * CreditMemoMod that zeroes its lines. SelectAll and SelectByModTime query memos by modification
 * date and turn each result into an Invoice with ParseCreditMemo. A failed QuickBooks status is
 * reported through the return value and m_sErrMsg rather than by throwing, apart from the members
 * that throw outright.
 */
using System;
using System.Collections;
using AcctObj;
using Interop.QBFC6;
using MsgLog;

namespace QuickBooksDP
{
	/// <summary>
	/// Data provider for credit memos.
	/// </summary>
	public class QBCreditMemoDP : QBTxnDP
	{
        /**-----------------------------------------------------------------------------
		 * ctor() .
		 * 
		 * @param  none
		 * @return none
		 *------------------------------------------------------------------------------
		 */
        public QBCreditMemoDP() : base() { }

        /// <summary>
        /// InitDP is passed on to the base constructor, which decides what it controls.
        /// </summary>
        public QBCreditMemoDP(bool InitDP) : base(InitDP) { }

        /// <summary>
        /// Holds the TxnID QuickBooks gave the memo from the last successful Insert. A failed
        /// Insert leaves the earlier value in place.
        /// </summary>
        public string LastInsertID
        {
            get 
            {
                return m_sLastInsertID;
            }
        }

        /// <summary>
        /// Looks up a credit memo by ref number and returns what VoidTransaction needs to build a
        /// mod: the TxnID, the EditSequence, the customer full name and one QBLineItemDetail per
        /// item line. Only the first memo in the response is used, so a ref number shared by
        /// several memos yields whichever QuickBooks lists first. Returns null when the status is
        /// not success, with m_sErrMsg then set, or when the detail is not a credit memo list.
        /// </summary>
        private QBTxnID GetDetailedInvoiceID(string sInvNum)
        {
            QBTxnID txnID = new QBTxnID();
            QBSessionMgr session =  QBSessionMgr.Instance();
            IMsgSetRequest msgSet = session.GetLatestMsgSetRequest();
            ICreditMemoQuery invoiceQuery = msgSet.AppendCreditMemoQueryRq();

            // Line items have to be requested, since the loop below reads each line's TxnLineID,
            // quantity and rate.
            invoiceQuery.IncludeLineItems.SetValue(true);
            invoiceQuery.IncludeLinkedTxns.SetValue(true);
            invoiceQuery.ORTxnQuery.RefNumberList.Add(sInvNum);            

            IMsgSetResponse msgSetResponse = session.m_SessionManager.DoRequests(msgSet);
            IResponse clientResponse = msgSetResponse.ResponseList.GetAt(0);
            if (clientResponse.StatusCode != (int)ENStatusCode.scSuccess)
            {
                m_sErrMsg = String.Format("Error info: Detail={0}, Status={1}, Code={2}",
                    clientResponse.StatusMessage, Convert.ToString(clientResponse.StatusCode),
                    clientResponse.StatusSeverity);
                return null;
            }
            ICreditMemoRetList CreditMemoRetList = clientResponse.Detail as ICreditMemoRetList;
            if (CreditMemoRetList == null)
            {
                return null;
            }
            ICreditMemoRet CreditMemoRet = CreditMemoRetList.GetAt(0);
            // The EditSequence travels with the TxnID because QuickBooks accepts a mod only when
            // it carries the record's current edit sequence.
            txnID.m_id.m_sTxnID = CreditMemoRet.TxnID.GetValue();
            txnID.m_id.m_sEditSeq = CreditMemoRet.EditSequence.GetValue();

            txnID.m_id.m_sEntityName = CreditMemoRet.CustomerRef.FullName.GetValue();

            //Item Line
            for (int idx = 0; idx < CreditMemoRet.ORCreditMemoLineRetList.Count; idx++)
            {
                ICreditMemoLineRet lineItem = CreditMemoRet.ORCreditMemoLineRetList.GetAt(idx).CreditMemoLineRet;
                // A group line has no CreditMemoLineRet and is left out of the void.
                if (lineItem == null)
                {
                    continue;
                }
                QBLineItemDetail lineDetail = new QBLineItemDetail();
                // The line's TxnLineID is kept in m_sItemID, and VoidTransaction sends it back as
                // the TxnLineID of the matching line mod.
                lineDetail.m_sItemID = lineItem.TxnLineID.GetValue();

                // Quantity and rate are optional on a returned line, and a missing one leaves
                // whatever value QBLineItemDetail starts with. A zero quantity later makes the
                // void clear the rate instead of the amount.
                if (lineItem.Quantity != null)
                {
                    lineDetail.m_dQty = lineItem.Quantity.GetValue();
                }
                if (lineItem.ORRate != null && lineItem.ORRate.Rate != null)
                {
                    lineDetail.m_dRate = lineItem.ORRate.Rate.GetValue();
                }
                txnID.m_listItems.Add(lineDetail);
            }
            return txnID;
        }

        /// <summary>
        /// The argument is used as a ref number, not a TxnID. It voids the memo in place: the memo
        /// stays, gets a new ref number and memo text, and has its lines zeroed. If
        /// GetDetailedInvoiceID finds nothing or its query fails, true is returned without sending
        /// anything, so a missing memo counts as success. Insert relies on this to clear an
        /// existing memo before adding its replacement.
        /// </summary>
        public override bool VoidTransaction(string sTxnID)
        {
            bool bSuccess = true;
            AcctObj.Invoice inv = Select(sTxnID) as AcctObj.Invoice;
            QBTxnID txnID = GetDetailedInvoiceID(sTxnID);
            if (null == txnID)
            {
                return true;
            }

            QBSessionMgr session = QBSessionMgr.Instance();
            IMsgSetRequest msgSet = session.GetLatestMsgSetRequest();
            ICreditMemoMod creditMemoMod = msgSet.AppendCreditMemoModRq();

            // Example: for sTxnID 1001 the memo's RefNumber becomes 1001-void, so the voided memo
            // no longer carries the original ref number.
            creditMemoMod.RefNumber.SetValue(String.Format("{0}-void", sTxnID));
            creditMemoMod.TxnID.SetValue(txnID.m_id.m_sTxnID);
            creditMemoMod.EditSequence.SetValue(txnID.m_id.m_sEditSeq);
            // One line mod is appended per stored line, in the same order, each tied to its
            // original by TxnLineID. A line with a quantity gets quantity and amount 0, and a line
            // with zero quantity gets only its rate set to 0. Example: a line of quantity 2 at
            // rate 15 goes out as quantity 0 and amount 0.
            for (int idx = 0; idx < txnID.m_listItems.Count; ++idx)
            {
                ICreditMemoLineMod lineMod = creditMemoMod.ORCreditMemoLineModList.Append().CreditMemoLineMod;
                if (0 != txnID.m_listItems[idx].m_dQty)
                {
                    lineMod.Amount.SetValue(0);
                    lineMod.Quantity.SetValue(0);
                }
                else
                {
                    lineMod.ORRatePriceLevel.Rate.SetValue(0.0);
                }
                lineMod.TxnLineID.SetValue(txnID.m_listItems[idx].m_sItemID);
            }
            // Example: a memo text of Spring return becomes VOID: Spring return.
            String sVoidedMemo = String.Format("VOID: {0}", inv.Memo);
            creditMemoMod.Memo.SetValue(sVoidedMemo);

            IMsgSetResponse msgSetResponse = session.m_SessionManager.DoRequests(msgSet);

            IResponse clientResponse = msgSetResponse.ResponseList.GetAt(0);
            // On failure, m_sErrMsg holds the status message, code and severity, and false is
            // returned.
            if (clientResponse.StatusCode != (int)ENStatusCode.scSuccess)
            {
                m_sErrMsg = String.Format("Error info: Detail={0}, Status={1}, Code={2}", 
                    clientResponse.StatusMessage,
                    Convert.ToString(clientResponse.StatusCode), 
                    clientResponse.StatusSeverity);
                bSuccess = false;
            }
            return bSuccess;
        }

        /// <summary>
        /// Checks by ref number only. The object must be an AcctObj.Invoice, which is how this
        /// provider represents a credit memo.
        /// </summary>
        public override bool Exists(AcctObj.AcctObj obj)
        {
            return CreditMemoExists((obj as AcctObj.Invoice).RefNumber);
        }

        /// <summary>
        /// Sends a credit memo query filtered to the one ref number and takes the result from the
        /// status code: scSuccess gives true and any other status gives false.
        /// </summary>
        public bool CreditMemoExists(string sRefNum)
        {
            bool bExists = false;

            QBSessionMgr session = QBSessionMgr.Instance();
            IMsgSetRequest msgSet = session.GetLatestMsgSetRequest();
            ICreditMemoQuery memoQuery = msgSet.AppendCreditMemoQueryRq();

            memoQuery.ORTxnQuery.RefNumberList.Add(sRefNum);

            IMsgSetResponse msgSetResponse = session.m_SessionManager.DoRequests(msgSet);
            IResponse clientResponse = msgSetResponse.ResponseList.GetAt(0);
            // On success this also writes the response detail into m_sErrMsg, even though
            // nothing failed.
            if (clientResponse.StatusCode == (int)ENStatusCode.scSuccess)
            {
                m_sErrMsg = String.Format("Error info: Detail={0}, Status={1}, Code={2}",
                    clientResponse.Detail,
                    Convert.ToString(clientResponse.StatusCode),
                    clientResponse.StatusSeverity);
                bExists = true;
            }
            return bExists;
        }

        /// <summary>
        /// Adds one credit memo built from an Invoice, with its customer, date, ref and PO numbers,
        /// customer message, sales tax item and one line per ItemsList entry. An Invoice with a
        /// blank RefNumber skips the existence check and is always sent. On success the new TxnID
        /// and RefNumber are stored; on a failed status m_sErrMsg is set and logged and false is
        /// returned. An exception thrown by DoRequests is not caught here.
        /// </summary>
        public override bool Insert(AcctObj.AcctObj obj)
		{			
            bool bInserted = true;
            AcctObj.Invoice inv = obj as AcctObj.Invoice;

            //Log the current action
            MsgLog.MsgLog.AddMessage(String.Format("adding credit memo for '{0}'", inv.Cust.FullName));

			//Create QB Session
            QBSessionMgr session = QBSessionMgr.Instance();
            IMsgSetRequest msgSet = session.GetLatestMsgSetRequest();
            //Check for existence of credit memo, then void or skip
            if (inv.RefNumber != "" &&
                CreditMemoExists(inv.RefNumber) == true)
            {
                // A failed void stops the insert, with the void's error message.
                if (m_bVoidOnUpdate == true)
                {
                    // With m_bVoidOnUpdate set, the existing memo is voided first and the new one
                    // is then added alongside it.
                    if (VoidTransaction(inv.RefNumber) == false)
                    {
                        return false;
                    }
                }
                else
                {                  
                    string sErrMsg = String.Format("Credit memo {0} for {1} already exists...skipping insertion",
                        inv.RefNumber, inv.Cust.FullName);
                    MsgLog.MsgLog.AddMessage(sErrMsg);
                    m_sErrMsg = sErrMsg;                   
                    // Returns false without sending anything, and m_sErrMsg holds the skip
                    // reason.
                    return false;
                }
            }
            //Add a credit memo
            ICreditMemoAdd qbmAdd = msgSet.AppendCreditMemoAddRq();
            //Set field value for CustomerRef
            if (!inv.Cust.ID.Equals(""))
            {
                // The customer reference is chosen in order: the ListID when known, else
                // Name:JobName for a job, else FullName, falling back to Name when FullName is
                // blank. Example: Name Smith with JobName Kitchen and no ID sends FullName
                // Smith:Kitchen.
                qbmAdd.CustomerRef.ListID.SetValue(inv.Cust.ID);
            }            
            else if (!inv.Cust.JobName.Equals(""))
            {
                qbmAdd.CustomerRef.FullName.SetValue(
                    string.Format("{0}:{1}", inv.Cust.Name, inv.Cust.JobName));
            }
            else
            {
                qbmAdd.CustomerRef.FullName.SetValue("" != inv.Cust.FullName ? inv.Cust.FullName : inv.Cust.Name);
            }
            // Set field value for TxnDate
            if (!inv.TxnDate.Equals(""))
            {
                qbmAdd.TxnDate.SetValue(inv.TxnDate);
            }
            // Set field value for RefNumber
            if (!inv.RefNumber.Equals(""))
                qbmAdd.RefNumber.SetValue(inv.RefNumber);
            // Set field value for PONumber
            if (!inv.PONumber.Equals(""))
                qbmAdd.PONumber.SetValue(inv.PONumber);
            // Set field value for CustomerMsgRef
            if ("" != inv.CustMessage)
            {
                // This is a reference by FullName, so the text names an existing customer message
                // entry rather than being free text.
                qbmAdd.CustomerMsgRef.FullName.SetValue(inv.CustMessage);
            }

            if ("" != inv.Cust.ItemSalesTax.FullName)
            {
                // The sales tax item comes from the customer record, not from the Invoice's own
                // ItemSalesTax, which ParseCreditMemo fills.
                qbmAdd.ItemSalesTaxRef.FullName.SetValue(inv.Cust.ItemSalesTax.FullName);
            }
            //Item Line
            for (int idx = 0; idx < inv.ItemsList.Count; ++idx)
            {
                AcctObj.LineItem itemLine = inv.ItemsList[idx];
                ICreditMemoLineAdd CreditMemoLineAdd = qbmAdd.ORCreditMemoLineAddList.Append().CreditMemoLineAdd;
                if ("" != itemLine.m_item.ID)
                {
                    CreditMemoLineAdd.ItemRef.ListID.SetValue(itemLine.m_item.ID);
                }
                else
                {
                    string sFullName = itemLine.m_item.FullName;
                    if ("" == sFullName)
                    {
                        sFullName = itemLine.m_item.Name;
                    }
                    CreditMemoLineAdd.ItemRef.FullName.SetValue(sFullName);
                }
                //Description
                if (itemLine.m_sItemDesc != "")
                {
                    CreditMemoLineAdd.Desc.SetValue(itemLine.m_sItemDesc);
                }
                //Service date
                if (DateTime.MinValue != itemLine.ServiceDate)
                {
                    // DateTime.MinValue is treated as no service date, so such lines send none.
                    CreditMemoLineAdd.ServiceDate.SetValue(itemLine.ServiceDate);
                }

                //Quantity, Amount and Rate
                double dRate = 0;
                // A rate of -1 means the line has no rate of its own, and the item's ItemPrice is
                // used instead. Any other value, including 0, is sent as given.
                if (-1 == itemLine.m_dRate)
                {
                    dRate = itemLine.m_item.ItemPrice;
                }
                else
                {
                    dRate = itemLine.m_dRate;
                }

                CreditMemoLineAdd.ORRatePriceLevel.Rate.SetValue(dRate);

                // The amount is rate times quantity, rounded to two decimals with Math.Round's
                // default round-half-to-even rule. Example: rate 10.125 and quantity 2 give 20.25;
                // rate 0.125 and quantity 1 give 0.12, not 0.13.
                double dAmount = Math.Round(dRate * itemLine.m_dQuantity, 2);

                // A non-zero quantity, negative included, sends the quantity and the computed
                // amount. With zero quantity a positive Amount is sent on its own. A zero or
                // negative Amount sends neither, leaving only the rate.
                if (0 != itemLine.m_dQuantity)
                {
                    CreditMemoLineAdd.Quantity.SetValue(itemLine.m_dQuantity);
                    CreditMemoLineAdd.Amount.SetValue(dAmount);
                }
                else if (0 == itemLine.m_dQuantity && 0 < itemLine.Amount)
                {
                    CreditMemoLineAdd.Amount.SetValue(itemLine.Amount);
                }

                // The sales tax code is taken from the line's item.
                if ("" != itemLine.m_item.SalesTaxCode.FullName)
                {
                    CreditMemoLineAdd.SalesTaxCodeRef.FullName.SetValue(itemLine.m_item.SalesTaxCode.FullName);
                }
            }

            //Send request to QB
            IMsgSetResponse msgSetResponse = session.m_SessionManager.DoRequests(msgSet);

            //Check status of request
            IResponse clientResponse = msgSetResponse.ResponseList.GetAt(0);
            if (clientResponse.StatusCode != (int)ENStatusCode.scSuccess)
            {
                m_sErrMsg = String.Format("An error occured importing credit memo -- Error info: Detail={0}, Status={1}, Code={2}",
                    clientResponse.StatusMessage,
                    Convert.ToString(clientResponse.StatusCode),
                    clientResponse.StatusSeverity);
                MsgLog.MsgLog.AddMessage(m_sErrMsg);
                bInserted = false;
            }
            if (bInserted)
            {
                // On success the detail is a single ICreditMemoRet for the added memo. Its TxnID
                // feeds LastInsertID, and its RefNumber is kept in m_sLastInsertedRefNumber.
                ICreditMemoRet creditMemoRet = clientResponse.Detail as ICreditMemoRet;
                m_sLastInsertID = creditMemoRet.TxnID.GetValue();
                m_sLastInsertedRefNumber = creditMemoRet.RefNumber.GetValue();
            }
			return bInserted;
		}

        /// <summary>
        /// Covers every memo modified from 1 January 1985 up to now, through SelectByModTime with
        /// bActiveOnly false.
        /// </summary>
        public override ArrayList SelectAll()
        {
            return SelectByModTime(DateTime.Parse("1/1/1985"), DateTime.Now, false);
        }

        /// <summary>
        /// Queries credit memos whose modification time falls between dtStart and dtEnd, with line
        /// items included. It returns one Invoice per memo as built by ParseCreditMemo, in the
        /// order QuickBooks lists them.
        /// </summary>
        public override ArrayList SelectByModTime(DateTime dtStart, DateTime dtEnd, bool bActiveOnly)
        {
            ArrayList al = new ArrayList();

            QBSessionMgr session = QBSessionMgr.Instance();
            IMsgSetRequest msgSet = session.GetLatestMsgSetRequest();
            ICreditMemoQuery CreditMemoQuery = msgSet.AppendCreditMemoQueryRq();

            CreditMemoQuery.ORTxnQuery.TxnFilter.ORDateRangeFilter.ModifiedDateRangeFilter.
                FromModifiedDate.SetValue(dtStart, false);
            CreditMemoQuery.ORTxnQuery.TxnFilter.ORDateRangeFilter.ModifiedDateRangeFilter.
                ToModifiedDate.SetValue(dtEnd, false);

            //Set attributes
            //Since we get the whole transaction from QB

            //Call Request
            CreditMemoQuery.IncludeLineItems.SetValue(true);
            IMsgSetResponse msgSetResponse = session.m_SessionManager.DoRequests(msgSet);

            IResponse clientResponse = msgSetResponse.ResponseList.GetAt(0);
            if (clientResponse.StatusCode != (int) ENStatusCode.scSuccess)
            {
                m_sErrMsg = string.Format("{0}", 
                    clientResponse.StatusMessage);
                m_sErrMsgVerbose = string.Format("Error info: Detail={0}, Status={1}, Code={2}",
                    clientResponse.Detail,
                    Convert.ToString(clientResponse.StatusCode),
                    clientResponse.StatusSeverity);
                MsgLog.MsgLog.AddMessage(m_sErrMsgVerbose);
                // On failure an empty list is returned, and the cause is left in m_sErrMsg and
                // m_sErrMsgVerbose.
                return al;
            }
            ICreditMemoRetList CreditMemoRetList = clientResponse.Detail as ICreditMemoRetList;
            for (int idx = 0; idx < CreditMemoRetList.Count; ++idx)
            {
                ICreditMemoRet CreditMemoRet = CreditMemoRetList.GetAt(idx);
                al.Add(ParseCreditMemo(CreditMemoRet));
            }
            return al;            
        }

        /// <summary>
        /// Parse the QB credit memo ref into an Invoice object
        /// </summary>
        /// <param name="creditMemoRet"></param>
        /// <returns></returns>
        protected Invoice ParseCreditMemo(ICreditMemoRet creditMemoRet)
        {
            // Each optional QBFC field is copied only when present, so an absent value leaves the
            // Invoice's default. The customer's FullName fills both Cust.Name and Cust.FullName,
            // so a job memo for Smith:Kitchen yields Name Smith:Kitchen rather than Smith.
            Invoice inv = new Invoice();

            if (creditMemoRet.TxnID != null) inv.ID = creditMemoRet.TxnID.GetValue();
            if (creditMemoRet.CustomerRef != null)
            {
                if (creditMemoRet.CustomerRef.FullName != null)
                {
                    inv.Cust.Name = creditMemoRet.CustomerRef.FullName.GetValue();
                    inv.Cust.FullName = creditMemoRet.CustomerRef.FullName.GetValue();                    
                }
                if (creditMemoRet.CustomerRef.ListID != null)
                {
                    inv.Cust.ID = creditMemoRet.CustomerRef.ListID.GetValue();    
                }
            }
            if (creditMemoRet.BillAddress != null)
            {
                if (creditMemoRet.BillAddress.Addr1 != null)
                    inv.Cust.AddrBill.Addr1 = creditMemoRet.BillAddress.Addr1.GetValue();
                if (creditMemoRet.BillAddress.Addr2 != null)
                    inv.Cust.AddrBill.Addr2 = creditMemoRet.BillAddress.Addr2.GetValue();
                if (creditMemoRet.BillAddress.Addr3 != null)
                    inv.Cust.AddrBill.Addr3 = creditMemoRet.BillAddress.Addr3.GetValue();
                if (creditMemoRet.BillAddress.Addr4 != null)
                    inv.Cust.AddrBill.Addr4 = creditMemoRet.BillAddress.Addr4.GetValue();
                if (creditMemoRet.BillAddress.Addr5 != null)
                    inv.Cust.AddrBill.Addr5 = creditMemoRet.BillAddress.Addr5.GetValue();
                if (creditMemoRet.BillAddress.City != null)
                    inv.Cust.AddrBill.City = creditMemoRet.BillAddress.City.GetValue();
                if (creditMemoRet.BillAddress.State != null)
                    inv.Cust.AddrBill.State = creditMemoRet.BillAddress.State.GetValue();
                if (creditMemoRet.BillAddress.PostalCode != null)
                    inv.Cust.AddrBill.Zip = creditMemoRet.BillAddress.PostalCode.GetValue();
            }
            if (creditMemoRet.ShipAddress != null)
            {
                if (creditMemoRet.ShipAddress.Addr1 != null)
                    inv.Cust.AddrShip.Addr1 = creditMemoRet.ShipAddress.Addr1.GetValue();
                if (creditMemoRet.ShipAddress.Addr2 != null)
                    inv.Cust.AddrShip.Addr2 = creditMemoRet.ShipAddress.Addr2.GetValue();
                if (creditMemoRet.ShipAddress.Addr3 != null)
                    inv.Cust.AddrShip.Addr3 = creditMemoRet.ShipAddress.Addr3.GetValue();
                if (creditMemoRet.ShipAddress.Addr4 != null)
                    inv.Cust.AddrShip.Addr4 = creditMemoRet.ShipAddress.Addr4.GetValue();
                if (creditMemoRet.ShipAddress.Addr5 != null)
                    inv.Cust.AddrShip.Addr5 = creditMemoRet.ShipAddress.Addr5.GetValue();
                if (creditMemoRet.ShipAddress.City != null)
                    inv.Cust.AddrShip.City = creditMemoRet.ShipAddress.City.GetValue();
                if (creditMemoRet.ShipAddress.State != null)
                    inv.Cust.AddrShip.State = creditMemoRet.ShipAddress.State.GetValue();
                if (creditMemoRet.ShipAddress.PostalCode != null)
                    inv.Cust.AddrShip.Zip = creditMemoRet.ShipAddress.PostalCode.GetValue();
            }
            if (creditMemoRet.RefNumber != null) inv.RefNumber = creditMemoRet.RefNumber.GetValue();
            if (creditMemoRet.PONumber != null) inv.PONumber = creditMemoRet.PONumber.GetValue();
            if (creditMemoRet.TxnDate != null) inv.TxnDate = creditMemoRet.TxnDate.GetValue();
            if (creditMemoRet.CustomerMsgRef != null && creditMemoRet.CustomerMsgRef.FullName != null)
                inv.CustMessage = creditMemoRet.CustomerMsgRef.FullName.GetValue();
            if (creditMemoRet.SalesTaxTotal != null) inv.SalesTaxAmt = creditMemoRet.SalesTaxTotal.GetValue();
            if (creditMemoRet.Subtotal != null) inv.SubTotal = creditMemoRet.Subtotal.GetValue();
            if (creditMemoRet.Other != null) inv.Other = creditMemoRet.Other.GetValue();

            if (creditMemoRet.TermsRef != null)
            {
                inv.Terms.ID = creditMemoRet.TermsRef.ListID.GetValue();
                inv.Terms.FullName = creditMemoRet.TermsRef.FullName.GetValue();
            }

            // The tax rate is read only when a sales tax item is present, and SalesTaxPercentage
            // is itself optional.
            if (creditMemoRet.ItemSalesTaxRef != null)
            {
                inv.ItemSalesTax.ID = creditMemoRet.ItemSalesTaxRef.ListID.GetValue();
                inv.ItemSalesTax.FullName = creditMemoRet.ItemSalesTaxRef.FullName.GetValue();
                if (creditMemoRet.SalesTaxPercentage != null)
                {
                    inv.ItemSalesTax.TaxRate = creditMemoRet.SalesTaxPercentage.GetValue();
                }
            }
                        
            AcctObj.LineItem aoItem;
            IORCreditMemoLineRetList CreditMemoLineRetList = creditMemoRet.ORCreditMemoLineRetList;
            string sFullName;
            if ( CreditMemoLineRetList != null)
            {
                for (int idx = 0; idx < CreditMemoLineRetList.Count; ++idx)
                {
                    ICreditMemoLineRet CreditMemoLineRet = CreditMemoLineRetList.GetAt(idx).CreditMemoLineRet;
                    // A group line has no CreditMemoLineRet and is skipped.
                    if (CreditMemoLineRet == null)
                    {
                        continue;
                    }
                    aoItem = new AcctObj.LineItem();
                    if (CreditMemoLineRet.ItemRef != null)
                    {
                        if (CreditMemoLineRet.ItemRef.FullName != null)
                        {
                            sFullName = CreditMemoLineRet.ItemRef.FullName.GetValue();
                            aoItem.m_item.FullName = sFullName;
                            //this field has been causing some confusion.
                            if (aoItem.m_item.FullName != "")
                            {
                                try
                                {
                                    // The item's short Name is the text after the last colon of
                                    // the full name. Example: Parts:Bolts:Hex gives Hex. A name
                                    // with no colon gives LastIndexOf -1, a start of 0, and so the
                                    // whole name.
                                    aoItem.m_item.Name = sFullName.Substring(sFullName.LastIndexOf(':') + 1);
                                }
                                catch (Exception)
                                {

                                }
                            }
                            aoItem.FullName = CreditMemoLineRet.ItemRef.FullName.GetValue();
                        }
                        if (CreditMemoLineRet.ItemRef.ListID != null)
                        {
                            aoItem.m_item.ID = CreditMemoLineRet.ItemRef.ListID.GetValue();
                        }
                    }
                    if (CreditMemoLineRet.ClassRef != null)
                    {
                        aoItem.Class.ID = CreditMemoLineRet.ClassRef.ListID.GetValue();
                        aoItem.Class.FullName = CreditMemoLineRet.ClassRef.FullName.GetValue();
                    }
                    if (CreditMemoLineRet.Desc != null)
                    {
                        aoItem.m_item.Description = CreditMemoLineRet.Desc.GetValue();
                        aoItem.m_sItemDesc = CreditMemoLineRet.Desc.GetValue();
                    }
                    if (CreditMemoLineRet.Quantity != null) aoItem.m_dQuantity = CreditMemoLineRet.Quantity.GetValue();
                    if (CreditMemoLineRet.ORRate != null && CreditMemoLineRet.ORRate.Rate != null)
                    {
                        // The rate goes to both m_item.ItemPrice and m_dRate, so Insert sends this
                        // rate back whether it reads m_dRate or falls back to the price.
                        aoItem.m_item.ItemPrice = CreditMemoLineRet.ORRate.Rate.GetValue();
                        aoItem.m_dRate = CreditMemoLineRet.ORRate.Rate.GetValue();
                    }
                    if (CreditMemoLineRet.ServiceDate != null) aoItem.ServiceDate = CreditMemoLineRet.ServiceDate.GetValue();
                    if (CreditMemoLineRet.Amount != null) aoItem.Amount = CreditMemoLineRet.Amount.GetValue();
                    // Because group lines are skipped, an index into ItemsList need not match the
                    // line's position in the returned list.
                    inv.ItemsList.Add(aoItem);
                }
            }

            ILinkedTxnList LinkedTxnList = creditMemoRet.LinkedTxnList;
            if (LinkedTxnList != null)
            {
                for (int idx = 0; idx < LinkedTxnList.Count; ++idx)
                {
                    ILinkedTxn LinkedTxn = LinkedTxnList.GetAt(idx);
                    AcctObj.Transaction pmt = new AcctObj.Transaction();
                    if (LinkedTxn.RefNumber != null) pmt.m_sRefNumber = LinkedTxn.RefNumber.GetValue();
                    if (LinkedTxn.Amount != null)
                    {
                        pmt.m_dAmount = LinkedTxn.Amount.GetValue();
                    }
                }
            }
            return inv;
        }

        public override bool GetID(AcctObj.AcctObj obj, out string sListID, out string sEditSeq)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override AcctObj.AcctObj Select(string sID)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override bool Update(AcctObj.AcctObj obj)
        {
            throw new Exception("The method or operation is not implemented.");
        }
    }
}
