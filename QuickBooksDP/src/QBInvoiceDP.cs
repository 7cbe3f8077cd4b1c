/*
 * Reads, adds and voids QuickBooks invoices through the QBFC request/response interface,
 * converting between QBFC invoice records and the program's Invoice objects. Each query or change
 * gets the shared message set from the QBSessionMgr singleton, appends one invoice request, runs
 * DoRequests, and reads only the first response, treating a nonzero status as failure (the list
 * queries allow status 1). CreateInvoice is the single place where a returned IInvoiceRet becomes
 * an Invoice, and every select path goes through it. Insert checks for an existing reference
 * number first and may void that invoice before adding the new one, then writes custom fields
 * keyed to the new transaction ID.
 */
using System;
using System.Collections;

using Interop.QBFC6;

using AcctObj;
using MsgLog;

namespace QuickBooksDP
{
    /// <summary>
    /// Invoice-specific data provider; failures are reported through the inherited ErrorMsg, and
    /// the IsQBOE flag of m_session decides which fields are sent or read.
    /// </summary>
    public class QBInvoiceDP : QBTxnDP
    {
        public QBInvoiceDP()
        {
        }

        /// <summary>
        /// Passes the InitDP flag straight to the QBTxnDP constructor.
        /// </summary>
        public QBInvoiceDP(bool InitDP)
            : base( InitDP )
        {
        }

        /// <summary>
        /// Checks existence by the invoice's reference number, not its transaction ID, so obj is
        /// expected to be an Invoice with RefNumber set.
        /// </summary>
        public override bool Exists(AcctObj.AcctObj obj)
        {
            Invoice inv = obj as Invoice;
            return InvoiceExists(inv.RefNumber);
        }

        /// <summary>
        /// Runs a query filtered on the single reference number sInvNum; a status code of 0 is the
        /// only case that returns true, so any nonzero status, including an empty match, reads as
        /// not found.
        /// </summary>
        public bool InvoiceExists(string sInvNum)
        {
            bool bFound = false;

            // get an instance of the singleton object
            QBSessionMgr mgr = QBSessionMgr.Instance();
            IMsgSetRequest requestMsgSet = mgr.GetLatestMsgSetRequest();

            // Only the reference-number filter is set, so line items and linked transactions are
            // not requested; the query only needs to learn whether a match exists.
            IInvoiceQuery invQueryRq = requestMsgSet.AppendInvoiceQueryRq();
            invQueryRq.ORInvoiceQuery.RefNumberList.Add(sInvNum);

            // do request
            IMsgSetResponse responseMsgSet = mgr.m_SessionManager.DoRequests(requestMsgSet);

            IResponse response = responseMsgSet.ResponseList.GetAt(0);

            int iStatusCode = response.StatusCode;
            if (iStatusCode == 0)
            {
                ErrorMsg = string.Format("Error info: Detail={0}, Status={0}, Code={1}",
                                            response.Detail, System.Convert.ToString(response.StatusCode), response.StatusSeverity);
                bFound = true;
            }

            return bFound;
        }

        /// <summary>
        /// Collects what VoidTransaction needs to modify an invoice: its TxnID, its EditSequence
        /// (required by QuickBooks for any mod request), the customer full name, and each line's
        /// TxnLineID with its quantity and rate. Returns null when the query fails or matches
        /// nothing, so callers treat null as no such invoice.
        /// </summary>
        protected QBTxnID GetDetailedInvoiceID(string sInvNum)
        {
            QBTxnID txnID = new QBTxnID();

            // get an instance of the singleton object
            QBSessionMgr mgr = QBSessionMgr.Instance();
            IMsgSetRequest requestMsgSet = mgr.GetLatestMsgSetRequest();

            IInvoiceQuery invQueryRq = requestMsgSet.AppendInvoiceQueryRq();
            // Line items must be included here, otherwise ORInvoiceLineRetList would come back
            // empty and the void would leave every line amount untouched.
            invQueryRq.IncludeLineItems.SetValue(true);
            invQueryRq.IncludeLinkedTxns.SetValue(true);
            invQueryRq.ORInvoiceQuery.RefNumberList.Add(sInvNum);

            // do request
            IMsgSetResponse responseMsgSet = mgr.m_SessionManager.DoRequests(requestMsgSet);

            IResponse response = responseMsgSet.ResponseList.GetAt(0);

            int iStatusCode = response.StatusCode;
            if (iStatusCode != 0)
            {
                ErrorMsg = string.Format("Error info: Detail={0}, Status={1}, Code={2}",
                                            response.StatusMessage, System.Convert.ToString(response.StatusCode), response.StatusSeverity);
                return null;
            }
            // A successful query with no match has no IInvoiceRetList in Detail, which is handled
            // as not found.
            IInvoiceRetList retList = response.Detail as IInvoiceRetList;
            if (retList == null)
            {
                return null; 
            }
            // Only the first match is used; if the reference number matches several invoices, the
            // others are ignored.
            IInvoiceRet invRet = retList.GetAt(0);
            txnID.m_id.m_sTxnID = invRet.TxnID.GetValue();
            txnID.m_id.m_sEditSeq = invRet.EditSequence.GetValue();
            txnID.m_id.m_sEntityName = invRet.CustomerRef.FullName.GetValue();

            for (int i = 0; i < invRet.ORInvoiceLineRetList.Count; i++)
            {
                IInvoiceLineRet lineRet = invRet.ORInvoiceLineRetList.GetAt(i).InvoiceLineRet;
                // A group line has no InvoiceLineRet and is left out of the void.
                if (null == lineRet)
                    continue;
                QBLineItemDetail lineDetail = new QBLineItemDetail();
                lineDetail.m_sItemID   = lineRet.TxnLineID.GetValue();
                // Quantity and rate are optional on a line, so each is copied only when present;
                // otherwise the QBLineItemDetail keeps its own initial value, which
                // VoidTransaction then uses to pick how to zero the line.
                if( null != lineRet.Quantity )
                    lineDetail.m_dQty      = lineRet.Quantity.GetValue();
                if( null != lineRet.ORRate && null != lineRet.ORRate.Rate )
                    lineDetail.m_dRate     = lineRet.ORRate.Rate.GetValue();
                txnID.m_listItems.Add(lineDetail);
            }

            return txnID;
        }

        /// <summary>
        /// Voids by editing rather than deleting: sTxnID is used as a reference number, the invoice
        /// is renamed with a -void suffix, each regular line is driven to zero, and the memo is
        /// prefixed with VOID. Returns true when no matching invoice is found, and false only when
        /// the mod request itself fails.
        /// </summary>
        public override bool VoidTransaction(string sTxnID)
        {
            bool bSuccess = true;

            // Select is called first only to read the existing memo, which is reused in the VOID
            // memo further down.
            Invoice inv = Select(sTxnID) as Invoice;

            // The detailed lookup supplies the TxnID and EditSequence; without the current
            // EditSequence the mod request would be rejected.
            QBTxnID txnID = GetDetailedInvoiceID(sTxnID);
            if (txnID == null)
            {
                return true; // invoice doesn't exist...nothing to do
            }

            QBSessionMgr mgr = QBSessionMgr.Instance();
            IMsgSetRequest requestMsgSet = mgr.GetLatestMsgSetRequest();
            IInvoiceMod invModRq = requestMsgSet.AppendInvoiceModRq();
            // The new reference number is cut to 11 characters; for example INV-20001 becomes
            // INV-20001-void (14 characters) and is sent as INV-20001-v.
            string sRefNumb = string.Format("{0}-void", sTxnID);
            if (11 < sRefNumb.Length)
            {
                sRefNumb = sRefNumb.Substring(0, 11);
            }
            invModRq.RefNumber.SetValue(sRefNumb);
            invModRq.TxnID.SetValue(txnID.m_id.m_sTxnID);
            invModRq.EditSequence.SetValue(txnID.m_id.m_sEditSeq);
            // Each line is addressed by its TxnLineID, so only lines collected by
            // GetDetailedInvoiceID are changed; group lines skipped there keep their amounts.
            for (int i = 0; i < txnID.m_listItems.Count; i++)
            {
                IInvoiceLineMod invItemMod = invModRq.ORInvoiceLineModList.Append().InvoiceLineMod;

                // A line with a quantity is zeroed by setting both amount and quantity to 0; a
                // line without one, such as a fixed-amount line, is zeroed through its rate
                // instead.
                if (0d != txnID.m_listItems[i].m_dQty)
                {
                    invItemMod.Amount.SetValue(0d);
                    invItemMod.Quantity.SetValue(0d);
                }
                else
                {
                    invItemMod.ORRatePriceLevel.Rate.SetValue(0d);
                }
                invItemMod.TxnLineID.SetValue(txnID.m_listItems[i].m_sItemID);
            }
            // The memo is built from the Invoice that Select returned, so the text keeps the
            // original memo after the VOID: prefix.
            string sMemo = string.Format("VOID: {0}", inv.Memo);
            invModRq.Memo.SetValue(sMemo);

            // do request
            IMsgSetResponse responseMsgSet = mgr.m_SessionManager.DoRequests(requestMsgSet);

            IResponse response = responseMsgSet.ResponseList.GetAt(0);

            int iStatusCode = response.StatusCode;
            // A failed void is both stored in ErrorMsg and written to the message log, so Insert
            // can stop with this message.
            if (iStatusCode != 0)
            {
                ErrorMsg = string.Format("Error info: Detail={0}, Status={1}, Code={2}",
                                            response.StatusMessage, System.Convert.ToString(response.StatusCode), response.StatusSeverity);
                MsgLog.MsgLog.AddMessage(ErrorMsg);
                bSuccess = false;
            }

            return bSuccess;
        }

        /// <summary>
        /// The extra flag is ignored and the call is forwarded to the two-argument overload.
        /// </summary>
        public override ArrayList SelectByModTime(DateTime dtStart, DateTime dtEnd, bool dummyVar)
        {
            return SelectByModTime( dtStart, dtEnd );
        }

        /// <summary>
        /// Returns every invoice modified between dtStart and dtEnd, each converted by
        /// CreateInvoice with IsNew set; returns null on an error status and an empty list when
        /// nothing matched.
        /// </summary>
        public override ArrayList SelectByModTime(DateTime dtStart, DateTime dtEnd)
        {
            // Status codes below 2 are accepted, so an informational status such as an empty
            // result does not count as failure here, unlike the reference-number lookups, which
            // require 0.
            const int QB_ERROR_CODE = 2;

            ArrayList arrInvoices = new ArrayList();

            QBSessionMgr mgr = QBSessionMgr.Instance();
            IMsgSetRequest requestMsgSet = mgr.GetLatestMsgSetRequest();

            IInvoiceQuery invQueryRq = requestMsgSet.AppendInvoiceQueryRq();
            invQueryRq.IncludeLineItems.SetValue(true);
            invQueryRq.IncludeLinkedTxns.SetValue(true);
            // The range filters on modification time, so invoices created earlier but edited
            // inside the window are returned as well.
            invQueryRq.ORInvoiceQuery.InvoiceFilter.ORDateRangeFilter.ModifiedDateRangeFilter.FromModifiedDate.SetValue(dtStart, false);
            invQueryRq.ORInvoiceQuery.InvoiceFilter.ORDateRangeFilter.ModifiedDateRangeFilter.ToModifiedDate.SetValue(dtEnd, false);

            // do request
            IMsgSetResponse responseMsgSet = mgr.m_SessionManager.DoRequests(requestMsgSet);

            IResponse response = responseMsgSet.ResponseList.GetAt(0);

            int iStatusCode = response.StatusCode;
            if (iStatusCode >= QB_ERROR_CODE)
            {
                ErrorMsg = string.Format("Error info: Detail={0}, Status={1}, Code={2}",
                        response.StatusMessage, System.Convert.ToString(response.StatusCode), response.StatusSeverity);
                return null;
            }
            // With no IInvoiceRetList in Detail the result is an empty list, not null, so callers
            // can tell no data from an error.
            IInvoiceRetList retList = response.Detail as IInvoiceRetList;
            if (retList == null)
            {
                return arrInvoices; // no invoices exist
            }
            for (int i = 0; i < retList.Count; i++)
            {
                IInvoiceRet invRet = retList.GetAt(i);
                Invoice newInv = CreateInvoice(invRet);
                // IsNew separates invoices created after dtStart from older invoices that were
                // only modified in the window; a creation time equal to dtStart counts as not new,
                // and when TimeCreated is absent IsNew keeps the Invoice default.
                if (null != invRet.TimeCreated)
                {
                    DateTime dtCreated = invRet.TimeCreated.GetValue();
                    if (dtCreated > dtStart)
                    {
                        newInv.IsNew = true;
                    }
                    else
                    {
                        newInv.IsNew = false;
                    }
                }
                arrInvoices.Add(newInv);
            }

            return arrInvoices;
        }


        /// <summary>
        /// Builds and sends a single InvoiceAdd from an Invoice. Empty strings and
        /// DateTime.MinValue mean not set, so those fields are left out of the request. On success
        /// the new TxnID and RefNumber are kept in m_sLastInsertID and m_sLastInsertedRefNumber,
        /// and custom fields are written afterwards.
        /// </summary>
        public override bool Insert(AcctObj.AcctObj obj)
        {
            bool bSuccess = true;

            Invoice inv = obj as Invoice;

            MsgLog.MsgLog.AddMessage(string.Format("adding invoice for '{0}'", inv.Cust.FullName));

            QBSessionMgr mgr = QBSessionMgr.Instance();
            IMsgSetRequest requestMsgSet = mgr.GetLatestMsgSetRequest();

            // handle duplicates...
            if ("" != inv.RefNumber && InvoiceExists(inv.RefNumber))
            {
                // With m_bVoidOnUpdate the existing invoice under the same reference number is
                // voided and a new one is still added; otherwise the duplicate is logged and the
                // insert returns false with the warning as ErrorMsg.
                if (m_bVoidOnUpdate)
                {
                    // A failed void stops the insert, with the void's ErrorMsg.
                    if (!VoidTransaction(inv.RefNumber))
                    {
                        // m_sLastInsertID is cleared on both early exits so a caller does not pick
                        // up the ID of an earlier insert.
                        m_sLastInsertID = string.Empty;
                        return false;
                    }
                }
                else
                {
                    string sWarning = string.Format("Invoice {0} for {1} already exists...skipping insertion", inv.RefNumber, inv.Cust.FullName);
                    MsgLog.MsgLog.AddMessage(sWarning);
                    this.ErrorMsg = sWarning;
                    m_sLastInsertID = string.Empty;
                    return false;
                }
            }

            // The customer reference is chosen by priority: ListID, then FullName, then a job name
            // combined with the customer name, then the plain name; if all are empty, no customer
            // reference is set.
            IInvoiceAdd invAddRq = requestMsgSet.AppendInvoiceAddRq();

            // if we have the customer's ID then we use it
            if (!inv.Cust.ID.Equals(""))
            {
                invAddRq.CustomerRef.ListID.SetValue(inv.Cust.ID);
            }
            // if we don't have the customer's ID, but do have their full name then we use that...
            else if ( !inv.Cust.FullName.Equals(""))
            {
                invAddRq.CustomerRef.FullName.SetValue(inv.Cust.FullName);
            }
            else if ( !inv.Cust.JobName.Equals("") ) // if we don't have a fullname, but have a jobName as well as name then we have to concat 'em
            {
                // The job reference follows the parent:job form; for example Name Parent and
                // JobName Job1 give Parent:Job1, and an empty Name sends the job name alone.
                if (string.Empty == inv.Cust.Name)
                {
                    invAddRq.CustomerRef.FullName.SetValue(inv.Cust.JobName);
                }
                else
                {
                    invAddRq.CustomerRef.FullName.SetValue(string.Format("{0}:{1}", inv.Cust.Name, inv.Cust.JobName));
                }
            }
            else if (string.Empty != inv.Cust.Name)
            {
                invAddRq.CustomerRef.FullName.SetValue(inv.Cust.Name);
            }
            if (!inv.TxnDate.Equals("")) // if we pass in the date, then add it
            {
                invAddRq.TxnDate.SetValue(inv.TxnDate);
            }
            // DateTime.MinValue marks an unset due date, so no DueDate is sent and QuickBooks is
            // left to fill it in.
            if (DateTime.MinValue != inv.DueDate)
            {
                invAddRq.DueDate.SetValue(inv.DueDate);
            }
            if (!inv.RefNumber.Equals(""))
            {
                invAddRq.RefNumber.SetValue(inv.RefNumber);
            }

            // there are some fields we can't send to QBOE...
            if (!m_session.IsQBOE)
            {
                // PONumber is sent only to desktop QuickBooks, never to QBOE.
                if (!inv.PONumber.Equals(""))
                {
                    invAddRq.PONumber.SetValue(inv.PONumber);
                }
            }

            // message to customer
            if ("" != inv.CustMessage)
            {
                invAddRq.CustomerMsgRef.FullName.SetValue(inv.CustMessage);
            }

			// The sales tax item comes from the customer record, not the invoice, and is left out
			// for QBOE.
			if( !m_session.IsQBOE && "" != inv.Cust.ItemSalesTax.FullName )
				invAddRq.ItemSalesTaxRef.FullName.SetValue(inv.Cust.ItemSalesTax.FullName);

			if ("" != inv.Memo)
            {
                invAddRq.Memo.SetValue(inv.Memo);
            }

            // Terms follow the same rule as the customer: a ListID wins over a FullName, and
            // neither is sent when both are empty.
            if (string.Empty != inv.Terms.ID)
            {
                invAddRq.TermsRef.ListID.SetValue(inv.Terms.ID);
            }
            else if (string.Empty != inv.Terms.FullName)
            {
                invAddRq.TermsRef.FullName.SetValue(inv.Terms.FullName);
            }
            // Each shipping address part is sent only when non-empty, so a partial address leaves
            // the other parts unset in the request.
            if( string.Empty != inv.ShippingAddr.Addr1 )
                invAddRq.ShipAddress.Addr1.SetValue(inv.ShippingAddr.Addr1);
            if( string.Empty != inv.ShippingAddr.Addr2 )
                invAddRq.ShipAddress.Addr2.SetValue(inv.ShippingAddr.Addr2);
            if( string.Empty != inv.ShippingAddr.Addr3 )
                invAddRq.ShipAddress.Addr3.SetValue(inv.ShippingAddr.Addr3);
            if (string.Empty != inv.ShippingAddr.Addr4)
                invAddRq.ShipAddress.Addr4.SetValue(inv.ShippingAddr.Addr4);
            if (string.Empty != inv.ShippingAddr.Addr5)
                invAddRq.ShipAddress.Addr5.SetValue(inv.ShippingAddr.Addr5);
            if (string.Empty != inv.ShippingAddr.City)
                invAddRq.ShipAddress.City.SetValue(inv.ShippingAddr.City);
            if (string.Empty != inv.ShippingAddr.State)
                invAddRq.ShipAddress.State.SetValue(inv.ShippingAddr.State);
            if (string.Empty != inv.ShippingAddr.Zip)
                invAddRq.ShipAddress.PostalCode.SetValue(inv.ShippingAddr.Zip);
            if (string.Empty != inv.ShippingAddr.Country)
                invAddRq.ShipAddress.Country.SetValue(inv.ShippingAddr.Country);
            // the 'other_1' field isn't supported by QBOE
            if (!m_session.IsQBOE && string.Empty != inv.Other)
            {
                string sOther = inv.Other;
                // The Other value is cut to its first 29 characters; a 35-character value loses
                // its last 6.
                if (29 < sOther.Length)
                {
                    sOther = inv.Other.Substring(0, 29);
                }
                invAddRq.Other.SetValue(sOther);
            }
            if (!m_session.IsQBOE && string.Empty != inv.FOB)
            {
                // QB doesn't seem to like FOB's that are too long
                string sFOB = inv.FOB;
                // FOB is cut to 13 characters; for example a 20-character value keeps only its
                // first 13.
                if (13 < sFOB.Length)
                {
                    sFOB = inv.FOB.Substring(0, 13);
                }
                invAddRq.FOB.SetValue(sFOB);
            }
            // If tracking Class, make sure Class exists first...
            if (string.Empty != inv.Class.FullName)
            {
                QBClassDP classDP = new QBClassDP();
                classDP.Insert(inv.Class);
                invAddRq.ClassRef.FullName.SetValue(inv.Class.FullName);
            }
            // The print flag is the inverse of MarkAsPrinted: an invoice already marked as printed
            // is not queued for printing.
            invAddRq.IsToBePrinted.SetValue(!inv.MarkAsPrinted);

            for (int i = 0; i < inv.ItemsList.Count; i++)
            {
                AcctObj.LineItem itemLine = inv.ItemsList[i];
                IInvoiceLineAdd lineAdd = invAddRq.ORInvoiceLineAddList.Append().InvoiceLineAdd;

                // if we know the ID of the item then we specify it as the way to insert
                if ("" != itemLine.m_item.ID)
                {
                    // A known item ListID is used in preference to any name.
                    lineAdd.ItemRef.ListID.SetValue(itemLine.m_item.ID);
                }
                else
                {
                    // Without an ID the item is referenced by FullName, falling back to the short
                    // Name when FullName is empty.
                    string sItemName = itemLine.m_item.FullName;
                    if ("" == sItemName)
                    {
                        sItemName = itemLine.m_item.Name;
                    }
                    lineAdd.ItemRef.FullName.SetValue(sItemName);
                }
                if (itemLine.m_sItemDesc != "")
                {
                    lineAdd.Desc.SetValue(itemLine.m_sItemDesc);
                }
                if (DateTime.MinValue != itemLine.ServiceDate)
                {
                    lineAdd.ServiceDate.SetValue(itemLine.ServiceDate);
                }

                // if tracking 'classes', then write it...
                if (string.Empty != itemLine.Class.FullName)
                {
                    lineAdd.ClassRef.FullName.SetValue(itemLine.Class.FullName);
                }

                // if a rate is provided, then we'll send it to QB...otherwise we'll grab the price of the item
                double dRateToSend = 0d;
                // A rate of -1 means no rate was given, and the item's own price is used instead.
                if (-1d == itemLine.m_dRate)
                {
                    dRateToSend = itemLine.m_item.ItemPrice;
                }
                else
                {
                    dRateToSend = itemLine.m_dRate;
                }
                // if we didn't call this because of a zero value rate then write the rate, otherwise define
                // the rate percentage...
                if (0d != dRateToSend || 0d == itemLine.RatePercent)
                {
                    // A rate is sent whenever it is nonzero or no percentage is set; only a zero
                    // rate with a nonzero RatePercent sends the percentage. Example: m_dRate -1,
                    // item price 0 and RatePercent 10 give dRateToSend 0, so RatePercent 10 is
                    // sent instead of a rate.
                    lineAdd.ORRatePriceLevel.Rate.SetValue(dRateToSend);
                }
                else
                {
                    lineAdd.ORRatePriceLevel.RatePercent.SetValue(itemLine.RatePercent);
                }

                // Quantity wins over amount: a nonzero quantity is sent as is, a zero quantity
                // with a positive Amount sends the amount, and a zero quantity with zero or
                // negative Amount sends neither.
                if (0d != itemLine.m_dQuantity)
                {
                    lineAdd.Quantity.SetValue(itemLine.m_dQuantity);
                }
                else if (0d == itemLine.m_dQuantity && 0d < itemLine.Amount)
                {
                    lineAdd.Amount.SetValue(itemLine.Amount);
                }

				// The sales tax code is taken from the item, not the line, and is sent only when
				// it has a name.
				if( "" != itemLine.m_item.SalesTaxCode.FullName )
                    lineAdd.SalesTaxCodeRef.FullName.SetValue(itemLine.m_item.SalesTaxCode.FullName);

                // Each line builds its own QBClassDP and passes the class to Insert before the
                // request refers to the class by full name.
                if (string.Empty != itemLine.Class.FullName)
                {
                    QBClassDP classDP = new QBClassDP();
                    // will insert or update...
                    classDP.Insert(itemLine.Class);
                    lineAdd.ClassRef.FullName.SetValue(itemLine.Class.FullName);
                }
                if (string.Empty != itemLine.ExtField.FullName)
                {
                    string sVal = itemLine.ExtField.Value;
                    // The data extension value is cut to 30 characters before it is attached to
                    // the line.
                    if (30 < sVal.Length)
                    {
                        sVal = sVal.Substring(0, 30);
                    }
                    IDataExt ext = lineAdd.DataExtList.Append();
                    ext.DataExtName.SetValue(itemLine.ExtField.FullName);
                    ext.DataExtValue.SetValue(sVal);
                    ext.OwnerID.SetValue("0");
                }
            }
            // hack - if there are freight charges we have to create dummy service items...
            if (0d != inv.ShippingFee)
            {
                IInvoiceLineAdd lineAdd = invAddRq.ORInvoiceLineAddList.Append().InvoiceLineAdd;
                lineAdd.ItemRef.FullName.SetValue("");
                lineAdd.Amount.SetValue(inv.ShippingFee);
            }
            if (0d != inv.HandlingFee)
            {
                IInvoiceLineAdd lineAdd = invAddRq.ORInvoiceLineAddList.Append().InvoiceLineAdd;
                lineAdd.ItemRef.FullName.SetValue("");
                lineAdd.Amount.SetValue(inv.HandlingFee);
            }

            // do request
            IMsgSetResponse responseMsgSet = mgr.m_SessionManager.DoRequests(requestMsgSet);

            IResponse response = responseMsgSet.ResponseList.GetAt(0);

            int iStatusCode = response.StatusCode;
            // Any nonzero status fails the whole add; the message is kept in ErrorMsg and also
            // logged.
            if (iStatusCode != 0)
            {
                ErrorMsg = string.Format("An error occured importing invoice -- Error info: Detail={0}, Status={1}, Code={2}",
                                            response.StatusMessage, System.Convert.ToString(response.StatusCode), response.StatusSeverity);
                MsgLog.MsgLog.AddMessage(ErrorMsg);
                bSuccess = false;
            }
            if (bSuccess)
            {
                // On success Detail holds the added invoice; its TxnID and the reference number
                // QuickBooks assigned are kept for callers and for the custom fields below.
                IInvoiceRet invRet = response.Detail as IInvoiceRet;
                this.m_sLastInsertID = invRet.TxnID.GetValue();
                this.m_sLastInsertedRefNumber = invRet.RefNumber.GetValue();
            }

            // Custom fields are written after a successful add because each one is keyed to the
            // transaction ID that the add returns.
            if( bSuccess && 0 < inv.CustFieldsList.Count )
            {
                // The caller's DataExtField objects are changed in place: each gets the new
                // transaction ID and the transaction type before CustomFieldDP.Update writes it.
                foreach( DataExtField field in inv.CustFieldsList )
                {
                    CustomFieldDP fieldDP = new CustomFieldDP();
                    field.ID = m_sLastInsertID;
                    field.Type = DataExtField.eExtFieldType.eTxn;
                    fieldDP.Update(field);
                }
            }

            return bSuccess;
        }

        /// <summary>
        /// Returns all invoices by running the modification-time query from a fixed early start
        /// date up to the current time.
        /// </summary>
        public override ArrayList SelectAll()
        {
            return SelectByModTime(DateTime.Parse("1/1/1985"), DateTime.Now);
        }

        /// <summary>
        /// Finds an invoice by its reference number and returns its TxnID and EditSequence through
        /// the out parameters, which stay empty strings whenever false is returned.
        /// </summary>
        public override bool GetID(AcctObj.AcctObj obj, out string sListID, out string sEditSeq)
        {
            bool bSuccess = true;

            sListID = "";
            sEditSeq = "";

            // An object that is not an Invoice is replaced by a new Invoice, so the query then
            // runs with that new object's RefNumber.
            Invoice inv = obj as Invoice ?? new Invoice();

            QBSessionMgr mgr = QBSessionMgr.Instance();
            IMsgSetRequest requestMsgSet = mgr.GetLatestMsgSetRequest();

            IInvoiceQuery invQueryRq = requestMsgSet.AppendInvoiceQueryRq();
            invQueryRq.IncludeLineItems.SetValue(true);
            invQueryRq.IncludeLinkedTxns.SetValue(true);

            invQueryRq.ORInvoiceQuery.RefNumberList.Add(inv.RefNumber);

            // do request
            IMsgSetResponse responseMsgSet = mgr.m_SessionManager.DoRequests(requestMsgSet);

            IResponse response = responseMsgSet.ResponseList.GetAt(0);

            int iStatusCode = response.StatusCode;
            if (iStatusCode != 0)
            {
                ErrorMsg = string.Format("Error info: Detail={0}, Status={1}, Code={2}",
                                            response.StatusMessage, System.Convert.ToString(response.StatusCode), response.StatusSeverity);
                return false;
            }
            IInvoiceRetList retList = response.Detail as IInvoiceRetList;
            if (retList == null)
                return false; // invoice isn't in QB

            // Only the first matching invoice supplies the IDs.
            sListID = retList.GetAt(0).TxnID.GetValue();
            sEditSeq = retList.GetAt(0).EditSequence.GetValue();

            return bSuccess;
        }

        /// <summary>
        /// Copies every present field of a returned IInvoiceRet into a new Invoice; each QBFC field
        /// is checked for null before GetValue because optional fields are absent from the
        /// response.
        /// </summary>
        protected Invoice CreateInvoice(IInvoiceRet invRet)
        {
            Invoice inv = new Invoice();

            if (null != invRet.TxnID)
            {
                inv.ID = invRet.TxnID.GetValue();
            }

            if (null != invRet.CustomerRef)
            {
                if ( null != invRet.CustomerRef.FullName )
                {
                    // The customer's full name fills both Name and FullName as a placeholder in
                    // case no ListID follows.
                    inv.Cust.Name = invRet.CustomerRef.FullName.GetValue();
                    inv.Cust.FullName = invRet.CustomerRef.FullName.GetValue();
                }
                if( null != invRet.CustomerRef.ListID )
                {
                    inv.Cust.ID = invRet.CustomerRef.ListID.GetValue();
                    QBCustomerDP custDP = new QBCustomerDP();
                    // When a ListID is present the placeholder customer is replaced by the full
                    // record from QBCustomerDP.Select, so the names set just above are overwritten
                    // by that record.
                    inv.Cust = custDP.Select(inv.Cust.ID) as Customer;
                }
            }
            // Billing and shipping addresses are written onto the customer object, after the
            // replacement above, so the invoice's own addresses win over those on the customer
            // record.
            if( null != invRet.BillAddress )
            {
                if (null != invRet.BillAddress.Addr1)
                    inv.Cust.AddrBill.Addr1 = invRet.BillAddress.Addr1.GetValue();
                if (null != invRet.BillAddress.Addr2)
                    inv.Cust.AddrBill.Addr2 = invRet.BillAddress.Addr2.GetValue();
                if (null != invRet.BillAddress.Addr3)
                    inv.Cust.AddrBill.Addr3 = invRet.BillAddress.Addr3.GetValue();
                if (null != invRet.BillAddress.Addr4)
                    inv.Cust.AddrBill.Addr4 = invRet.BillAddress.Addr4.GetValue();
                if (null != invRet.BillAddress.Addr5)
                    inv.Cust.AddrBill.Addr5 = invRet.BillAddress.Addr5.GetValue();
                if (null != invRet.BillAddress.City)
                    inv.Cust.AddrBill.City = invRet.BillAddress.City.GetValue();
                if (null != invRet.BillAddress.State)
                    inv.Cust.AddrBill.State = invRet.BillAddress.State.GetValue();
                if (null != invRet.BillAddress.PostalCode)
                    inv.Cust.AddrBill.Zip = invRet.BillAddress.PostalCode.GetValue();
            }
            if( null != invRet.ShipAddress )
            {
                if (null != invRet.ShipAddress.Addr1)
                    inv.Cust.AddrShip.Addr1 = invRet.ShipAddress.Addr1.GetValue();
                if (null != invRet.ShipAddress.Addr2)
                    inv.Cust.AddrShip.Addr2 = invRet.ShipAddress.Addr2.GetValue();
                if (null != invRet.ShipAddress.Addr3)
                    inv.Cust.AddrShip.Addr3 = invRet.ShipAddress.Addr3.GetValue();
                if (null != invRet.ShipAddress.Addr4)
                    inv.Cust.AddrShip.Addr4 = invRet.ShipAddress.Addr4.GetValue();
                if (null != invRet.ShipAddress.Addr5)
                    inv.Cust.AddrShip.Addr5 = invRet.ShipAddress.Addr5.GetValue();
                if (null != invRet.ShipAddress.City)
                    inv.Cust.AddrShip.City = invRet.ShipAddress.City.GetValue();
                if (null != invRet.ShipAddress.State)
                    inv.Cust.AddrShip.State = invRet.ShipAddress.State.GetValue();
                if (null != invRet.ShipAddress.PostalCode)
                    inv.Cust.AddrShip.Zip = invRet.ShipAddress.PostalCode.GetValue();
            }


            if (null != invRet.RefNumber)
            {
                inv.RefNumber = invRet.RefNumber.GetValue();
            }
            if (null != invRet.PONumber)
            {
                inv.PONumber = invRet.PONumber.GetValue();
            }
            if (null != invRet.TxnDate)
            {
                inv.TxnDate = invRet.TxnDate.GetValue();
            }
            if (null != invRet.IsPaid)
            {
                inv.IsPaid = invRet.IsPaid.GetValue();
            }
            // some fields aren't supported by QBOE.
            if (!m_session.IsQBOE && null != invRet.CustomerMsgRef && null != invRet.CustomerMsgRef.FullName)
            {
                // The customer message is read only for desktop QuickBooks, matching Insert, which
                // also writes it to QBOE.
                inv.CustMessage = invRet.CustomerMsgRef.FullName.GetValue();
            }
            if (null != invRet.SalesTaxTotal)
            {
                inv.SalesTaxAmt = invRet.SalesTaxTotal.GetValue();
            }
            if (null != invRet.Subtotal)
            {
                inv.SubTotal = invRet.Subtotal.GetValue();
            }
            if (null != invRet.BalanceRemaining)
            {
                inv.BalanceRemaining = invRet.BalanceRemaining.GetValue();
            }
            if (null != invRet.Other)
            {
                inv.Other = invRet.Other.GetValue();
            }
            if (null != invRet.Memo)
            {
                inv.Memo = invRet.Memo.GetValue();
            }
            // Terms and sales tax references copy both ListID and FullName, and the tax rate is
            // taken only together with the tax item.
            if (null != invRet.TermsRef)
            {
                inv.Terms.ID = invRet.TermsRef.ListID.GetValue();
                inv.Terms.FullName = invRet.TermsRef.FullName.GetValue();
            }
            if (null != invRet.ItemSalesTaxRef)
            {
                inv.ItemSalesTax.ID = invRet.ItemSalesTaxRef.ListID.GetValue();
                inv.ItemSalesTax.FullName = invRet.ItemSalesTaxRef.FullName.GetValue();
                if (null != invRet.SalesTaxPercentage)
                {
                    inv.ItemSalesTax.TaxRate = invRet.SalesTaxPercentage.GetValue();
                }
            }
            // Only regular lines are converted; each LineItem gets the item reference, class,
            // description, quantity, rate and amount that are present.
            IORInvoiceLineRetList invLineList = invRet.ORInvoiceLineRetList;
            if (null != invLineList)
            {
                for (int i = 0; i < invLineList.Count; i++)
                {
                    IInvoiceLineRet invLineRet = invLineList.GetAt(i).InvoiceLineRet;
                    // A group line has no InvoiceLineRet and is skipped.
                    if (null == invLineRet)
                        continue;
                    LineItem lineItem = new LineItem();
                    if (null != invLineRet.ItemRef)
                    {
                        if (null != invLineRet.ItemRef.FullName)
                        {
                            string sTemp = invLineRet.ItemRef.FullName.GetValue();
                            lineItem.m_item.FullName = sTemp;
                            if ("" != lineItem.m_item.FullName)
                            {
                                try
                                {
                                    // Name is the part after the last colon of the full name, so
                                    // Hardware:Bolts gives Bolts; with no colon LastIndexOf
                                    // returns -1, the start index becomes 0 and the whole string
                                    // is kept.
                                    lineItem.m_item.Name = sTemp.Substring(sTemp.LastIndexOf(':') + 1);
                                }
                                catch (System.Exception)
                                {
                                }
                            }
                            lineItem.FullName = invLineRet.ItemRef.FullName.GetValue();
                        }
                        if (null != invLineRet.ItemRef.ListID)
                        {
                            lineItem.m_item.ID = invLineRet.ItemRef.ListID.GetValue();
                        }
                    }
                    if (null != invLineRet.ClassRef)
                    {
                        lineItem.Class.ID = invLineRet.ClassRef.ListID.GetValue();
                        lineItem.Class.FullName = invLineRet.ClassRef.FullName.GetValue();
                    }
                    if (null != invLineRet.Desc)
                    {
                        lineItem.m_item.Description = invLineRet.Desc.GetValue();
                        lineItem.m_sItemDesc = invLineRet.Desc.GetValue();
                    }
                    if (null != invLineRet.Quantity)
                    {
                        lineItem.m_dQuantity = invLineRet.Quantity.GetValue();
                    }
                    // The returned rate is stored both as the item price and as the line rate, so
                    // a LineItem read back never carries the -1 marker that Insert treats as use
                    // the item price.
                    if (null != invLineRet.ORRate && null != invLineRet.ORRate.Rate)
                    {
                        lineItem.m_item.ItemPrice = invLineRet.ORRate.Rate.GetValue();
                        lineItem.m_dRate = invLineRet.ORRate.Rate.GetValue();
                    }
                    if (null != invLineRet.Amount)
                    {
                        lineItem.Amount = invLineRet.Amount.GetValue();
                    }
                    inv.ItemsList.Add(lineItem);
                }
            }
            if (null != invRet.LinkedTxnList)
            {
                ILinkedTxnList linkList = invRet.LinkedTxnList;
                for (int i = 0; i < linkList.Count; i++)
                {
                    ILinkedTxn link = linkList.GetAt(i);
                    Transaction trans = new Transaction();
                    if (null != link.RefNumber)
                        trans.m_sRefNumber = link.RefNumber.GetValue();
                    if( null != link.Amount )
                        trans.m_dAmount = link.Amount.GetValue();
                }
            }
            return inv;
        }

        /// <summary>
        /// Despite the name, sID is used as a reference number; the first matching invoice is
        /// converted by CreateInvoice, and null is returned on an error status or when nothing
        /// matches.
        /// </summary>
        public override AcctObj.AcctObj Select(string sID)
        {
            QBSessionMgr mgr = QBSessionMgr.Instance();
            IMsgSetRequest requestMsgSet = mgr.GetLatestMsgSetRequest();

            IInvoiceQuery invQueryRq = requestMsgSet.AppendInvoiceQueryRq();
            invQueryRq.IncludeLineItems.SetValue(true);
            invQueryRq.IncludeLinkedTxns.SetValue(true);
            invQueryRq.ORInvoiceQuery.RefNumberList.Add(sID);

            // do request
            IMsgSetResponse responseMsgSet = mgr.m_SessionManager.DoRequests(requestMsgSet);

            IResponse response = responseMsgSet.ResponseList.GetAt(0);

            int iStatusCode = response.StatusCode;
            if (iStatusCode != 0)
            {
                ErrorMsg = string.Format("Error info: Detail={0}, Status={1}, Code={2}",
                                            response.StatusMessage, System.Convert.ToString(response.StatusCode), response.StatusSeverity);
                return null;
            }
            IInvoiceRetList retList = response.Detail as IInvoiceRetList;
            if (retList == null)
                return null; // invoice isn't in QB
            IInvoiceRet invRet = retList.GetAt(0);

            return CreateInvoice(invRet);
        }

        public override bool Update(AcctObj.AcctObj obj)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Uses today's date as the cut-off for the overload below.
        /// </summary>
        public ArrayList SelectWithOutstandingBalance()
        {
            return SelectWithOutstandingBalance(DateTime.Today);
        }

        /// <summary>
        /// Returns unpaid invoices whose transaction date is on or before dtThru, with the same
        /// status handling as SelectByModTime: null for status 2 or more, an empty list when
        /// nothing matched.
        /// </summary>
        public ArrayList SelectWithOutstandingBalance(DateTime dtThru)
        {
            ArrayList arrInvoices = new ArrayList();

            QBSessionMgr mgr = QBSessionMgr.Instance();
            IMsgSetRequest requestMsgSet = mgr.GetLatestMsgSetRequest();

            IInvoiceQuery invQueryRq = requestMsgSet.AppendInvoiceQueryRq();
            invQueryRq.IncludeLineItems.SetValue(true);
            invQueryRq.IncludeLinkedTxns.SetValue(true);

            // The not-paid filter and the transaction-date upper bound are applied together, so
            // unpaid invoices dated after dtThru are left out.
            invQueryRq.ORInvoiceQuery.InvoiceFilter.PaidStatus.SetValue(ENPaidStatus.psNotPaidOnly);
            invQueryRq.ORInvoiceQuery.InvoiceFilter.ORDateRangeFilter.TxnDateRangeFilter.ORTxnDateRangeFilter.TxnDateFilter.ToTxnDate.SetValue(dtThru);

            // do request
            IMsgSetResponse responseMsgSet = mgr.m_SessionManager.DoRequests(requestMsgSet);

            IResponse response = responseMsgSet.ResponseList.GetAt(0);

            int iStatusCode = response.StatusCode;
            if (iStatusCode >= 2)
            {
                ErrorMsg = string.Format("Error info: Detail={0}, Status={1}, Code={2}",
                            response.StatusMessage, System.Convert.ToString(response.StatusCode), response.StatusSeverity);
                return null;
            }
            IInvoiceRetList retList = response.Detail as IInvoiceRetList;
            if (retList == null)
            {
                return arrInvoices; // no invoices exist
            }

            for (int i = 0; i < retList.Count; i++)
            {
                IInvoiceRet invRet = retList.GetAt(i);

                Invoice newInv = CreateInvoice(invRet);

                arrInvoices.Add(newInv);
            }

            return arrInvoices;
        }

        /// <summary>
        /// Returns invoices whose transaction date lies between dtStart and dtEnd, converted by
        /// CreateInvoice, with null on a status of 2 or more and an empty list on no match.
        /// </summary>
        public ArrayList SelectByTxnDate(DateTime dtStart, DateTime dtEnd)
        {
            ArrayList arrInvoices = new ArrayList();

            QBSessionMgr mgr = QBSessionMgr.Instance();
            IMsgSetRequest requestMsgSet = mgr.GetLatestMsgSetRequest();

            IInvoiceQuery invQueryRq = requestMsgSet.AppendInvoiceQueryRq();
            // some values needed for QuickBooks..not needed for QBOE
            if (!m_session.IsQBOE)
            {
                // Line items and linked transactions are requested only for desktop QuickBooks, so
                // invoices read from QBOE here come back without line items.
                invQueryRq.IncludeLineItems.SetValue(true);
                invQueryRq.IncludeLinkedTxns.SetValue(true);
            }

            invQueryRq.ORInvoiceQuery.InvoiceFilter.ORDateRangeFilter.TxnDateRangeFilter.ORTxnDateRangeFilter.TxnDateFilter.FromTxnDate.SetValue(dtStart);
            invQueryRq.ORInvoiceQuery.InvoiceFilter.ORDateRangeFilter.TxnDateRangeFilter.ORTxnDateRangeFilter.TxnDateFilter.ToTxnDate.SetValue(dtEnd);

            // do request
            IMsgSetResponse responseMsgSet = mgr.m_SessionManager.DoRequests(requestMsgSet);

            IResponse response = responseMsgSet.ResponseList.GetAt(0);

            int iStatusCode = response.StatusCode;
            if (iStatusCode >= 2)
            {
                ErrorMsg = string.Format("Error info: Detail={0}, Status={1}, Code={2}",
                            response.StatusMessage, System.Convert.ToString(response.StatusCode), response.StatusSeverity);
                return null;
            }
            IInvoiceRetList retList = response.Detail as IInvoiceRetList;
            if (retList == null)
            {
                return arrInvoices; // no invoices exist
            }

            for (int i = 0; i < retList.Count; i++)
            {
                IInvoiceRet invRet = retList.GetAt(i);

                Invoice newInv = CreateInvoice(invRet);

                arrInvoices.Add(newInv);
            }

            return arrInvoices;
        }

        /// <summary>
        /// Fetches several invoices in one query by adding every reference number in
        /// arrRefNumberList to the same filter; unlike the date queries, any nonzero status returns
        /// null.
        /// </summary>
        public ArrayList Select(ArrayList arrRefNumberList)
        {
            ArrayList arrInvoices = new ArrayList();

            QBSessionMgr mgr = QBSessionMgr.Instance();
            IMsgSetRequest requestMsgSet = mgr.GetLatestMsgSetRequest();

            IInvoiceQuery invQueryRq = requestMsgSet.AppendInvoiceQueryRq();
            invQueryRq.IncludeLineItems.SetValue(true);
            invQueryRq.IncludeLinkedTxns.SetValue(true);

            for (int i = 0; i < arrRefNumberList.Count; i++)
            {
                // Entries that are not strings become null through the as cast and are still added
                // to the filter.
                string sRef = arrRefNumberList[i] as string;
                invQueryRq.ORInvoiceQuery.RefNumberList.Add(sRef);
            }

            // do request
            m_responseMsgSet = mgr.m_SessionManager.DoRequests(requestMsgSet);

            // The response set is kept in the inherited m_responseMsgSet field rather than a
            // local, so it stays reachable after the call.
            IResponse response = m_responseMsgSet.ResponseList.GetAt(0);

            int iStatusCode = response.StatusCode;
            if (iStatusCode != 0)
            {
                ErrorMsg = string.Format("Error info: Detail={0}, Status={1}, Code={2}",
                                        response.StatusMessage, System.Convert.ToString(response.StatusCode), response.StatusSeverity);
                return null;
            }
            IInvoiceRetList retList = response.Detail as IInvoiceRetList;
            if (retList == null)
            {
                return arrInvoices; // no invoices exist
            }

            for (int i = 0; i < retList.Count; i++)
            {
                IInvoiceRet invRet = retList.GetAt(i);

                Invoice newInv = CreateInvoice(invRet);

                arrInvoices.Add(newInv);
            }

            return arrInvoices;
        }

        public override bool Delete(string sID)
        {
            bool bSuccess = true;
            QBSessionMgr mgr = QBSessionMgr.Instance();
            IMsgSetRequest requestMsgSet = mgr.GetLatestMsgSetRequest();
            ITxnDel txnDelRq = requestMsgSet.AppendTxnDelRq();
            txnDelRq.TxnDelType.SetValue(ENTxnDelType.tdtInvoice);

            return bSuccess;
        }
    }
}
