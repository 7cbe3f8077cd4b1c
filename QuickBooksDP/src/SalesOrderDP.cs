/*
 * Reads and writes sales orders through the QBFC SDK, converting between them and AcctObj.Invoice
 * objects. Each method that contacts the back end gets the shared QBSessionMgr singleton and its
 * latest request set, appends a single sales-order query, add or mod request, sends it with
 * DoRequests and reads only the first response. Lookups go by reference number, not TxnID.
 * Failures come back as false or null, with the response's message, status and severity written to
 * ErrorMsg. Insert checks for an existing order first and, when m_bVoidOnUpdate is set, voids it
 * through GetDetailedInvoiceID and VoidTransaction before adding; CreateSalesOrder turns each
 * returned order into an Invoice for the select methods.
 */
using System;
using System.Collections;
using Interop.QBFC6;

using AcctObj;
using Core;

namespace QuickBooksDP
{
	/// <summary>
	/// Summary description for SalesOrderDP.
	/// </summary>
	public class SalesOrderDP : QBTxnDP
	{

		/// <summary>
		/// Does nothing beyond the base class's parameterless constructor.
		/// </summary>
		public SalesOrderDP()
		{
		}

        /// <summary>
        /// Passes InitDP straight to the QBTxnDP constructor; this class adds no setup of its own.
        /// </summary>
        public SalesOrderDP(bool InitDP) : base(InitDP)
        {
        }

        /// <summary>
        /// obj is expected to be an Invoice. The check goes by its RefNumber, so two orders with
        /// different IDs but the same reference number count as the same order.
        /// </summary>
        public override bool Exists(AcctObj.AcctObj obj)
        {
            AcctObj.Invoice invoice = obj as AcctObj.Invoice;
            return SalesOrderExists(invoice.RefNumber);
        }

        /// <summary>
        /// Queries by reference number and treats status 0 as found; any other status, including a
        /// failed query, returns false. On a match, ErrorMsg is also filled with the response's
        /// Detail, status and severity.
        /// </summary>
        public bool SalesOrderExists(string sOrderNum)
        {
            bool bExists = false;
            QBSessionMgr sessionMgr = QBSessionMgr.Instance();
            IMsgSetRequest requestSet = sessionMgr.GetLatestMsgSetRequest();
            ISalesOrderQuery soQuery  = requestSet.AppendSalesOrderQueryRq();
            IORTxnQuery queryType = soQuery.ORTxnNoAccountQuery;
            queryType.RefNumberList.Add(sOrderNum);

            IMsgSetResponse response = sessionMgr.m_SessionManager.DoRequests(requestSet);
            // Only one request is appended, so its response is always the first entry in the list.
            IResponse retResponse = response.ResponseList.GetAt(0);            
            int nStatusCode = retResponse.StatusCode; //if 0, found

            if (0 == nStatusCode)
            {
                ErrorMsg = string.Format("Error info: Detail={0}, Status={1}, Code={2}",
                    retResponse.Detail, Convert.ToString(retResponse.StatusCode), retResponse.StatusSeverity
                    );
                bExists = true;
            }

            return bExists;
        }

        /// <summary>
        /// Queries sales orders by reference number with line items included and returns what a mod
        /// request needs: TxnID, EditSequence, the customer's full name, and each plain line's
        /// TxnLineID, quantity and rate. It returns null on a nonzero status or when Detail is not
        /// a sales-order list.
        /// </summary>
        private QBTxnID GetDetailedInvoiceID(string sInvNum)
        {
            QBTxnID qbTxnID = new QBTxnID();

            QBSessionMgr sessionMgr = QBSessionMgr.Instance();
            IMsgSetRequest requestSet = sessionMgr.GetLatestMsgSetRequest();
            ISalesOrderQuery invQuery  = requestSet.AppendSalesOrderQueryRq();

            // Without IncludeLineItems, ORSalesOrderLineRetList would come back empty, and
            // VoidTransaction would send a mod with no line changes.
            invQuery.IncludeLineItems.SetValue(true);
            invQuery.IncludeLinkedTxns.SetValue(true);
            IORTxnQuery queryType = invQuery.ORTxnNoAccountQuery;

            //use invoice number, not transaction id
            queryType.RefNumberList.Add(sInvNum);

            IMsgSetResponse response = sessionMgr.m_SessionManager.DoRequests(requestSet);
            IResponse retResponse = response.ResponseList.GetAt(0);            
            int nStatusCode = retResponse.StatusCode;
            if (0 != nStatusCode) //not an ISalesOrderRetList if status code != 0
            {
                ErrorMsg = string.Format("Error info: Detail={0}, Status={1}, Code={2}",
                    retResponse.StatusMessage, Convert.ToString(retResponse.StatusCode), retResponse.StatusSeverity
                    );
                return null;
            }

            ISalesOrderRetList invRetList = retResponse.Detail as ISalesOrderRetList;

            if (null == invRetList)
            { 
                return null;
            }

            // If several orders share the reference number, only the first one returned is used.
            ISalesOrderRet invRet = invRetList.GetAt(0);
            qbTxnID.m_id.m_sTxnID = invRet.TxnID.GetValue();
            // VoidTransaction sends this EditSequence back unchanged on its mod request, so it has
            // to be read in the same call as the TxnID.
            qbTxnID.m_id.m_sEditSeq = invRet.EditSequence.GetValue();
            qbTxnID.m_id.m_sEntityName = invRet.CustomerRef.FullName.GetValue();


            //line items  
            for (int i = 0; i < invRet.ORSalesOrderLineRetList.Count; i++)
            {
                ISalesOrderLineRet item = invRet.ORSalesOrderLineRetList.GetAt(i).SalesOrderLineRet;
                // A group line has no SalesOrderLineRet and is left out of the void.
                if (null == item)
                    continue;
                QBLineItemDetail detail = new QBLineItemDetail();
                // VoidTransaction sends TxnLineID back on each mod line to match it to the
                // existing line.
                detail.m_sItemID = item.TxnLineID.GetValue();
                // A line with no quantity leaves m_dQty at the QBLineItemDetail default, and
                // VoidTransaction treats 0.0 as having no quantity.
                if(null != item.Quantity)
                    detail.m_dQty = item.Quantity.GetValue();
                if ((null != item.ORRate) && (null != item.ORRate.Rate))
                    detail.m_dRate = item.ORRate.Rate.GetValue();

                // The list keeps the order the lines came back in. VoidTransaction walks it by
                // index to build one mod line per plain line.
                qbTxnID.m_listItems.Add(detail); //order of items list == item detail id list
            }

            return qbTxnID;
        }

        /// <summary>
        /// sTxnID is used as a reference number: Select and GetDetailedInvoiceID both match it
        /// against RefNumberList, and Insert passes invoice.RefNumber. The void keeps the order but
        /// zeroes every plain line, renames the reference number and prefixes the memo.
        /// </summary>
        public override bool VoidTransaction(string sTxnID)
        {
            bool bSuccess = true;
            // This is a separate query from the one below; it is used only to read the current
            // memo for the VOID prefix.
            Invoice invToVoid = Select(sTxnID) as Invoice;
            
            //we can't set items to 0 without sending an update request, and an update request requires TxnLineID's and TxnID         
            QBTxnID qbTxnID = GetDetailedInvoiceID(sTxnID);
            // GetDetailedInvoiceID returns null both when nothing matches and when the query
            // fails. Both cases return true here, so Insert goes ahead with its add.
            if (null == qbTxnID)
                return true; //nothing to void
            
            //build mod request
            QBSessionMgr sessionMgr = QBSessionMgr.Instance();
            IMsgSetRequest requestSet = sessionMgr.GetLatestMsgSetRequest();
            ISalesOrderMod invMod  = requestSet.AppendSalesOrderModRq();            
            // For example, reference 1001 becomes "1001-void". This moves the voided order off its
            // number, so the add that Insert sends next can use 1001.
            invMod.RefNumber.SetValue(string.Format("{0}-void", sTxnID));
            invMod.TxnID.SetValue(qbTxnID.m_id.m_sTxnID);
            invMod.EditSequence.SetValue(qbTxnID.m_id.m_sEditSeq);

            //line items --everything has to be specified on a line mod request as well
            //we set the qty and amount to 0 -- or we set the rate to 0, depending on what was present in the invoice
            //to begin with
            for (int i = 0; i < qbTxnID.m_listItems.Count; i++)
            {
                // One mod line is appended for each saved detail, in the same index order. The
                // TxnLineID set below ties each mod line to its original line.
                ISalesOrderLineMod line = invMod.ORSalesOrderLineModList.Append().SalesOrderLineMod;

                //if qty present, set it and the amount to 0, else set the rate to 0
                if (0.0 != qbTxnID.m_listItems[i].m_dQty)
                {
                    line.Amount.SetValue(0.0);
                    line.Quantity.SetValue(0.0);
                }
                else
                    line.ORRatePriceLevel.Rate.SetValue(0.0);
                
                line.TxnLineID.SetValue(qbTxnID.m_listItems[i].m_sItemID);
            }             
            
            //don't forget memo --but prepend void: to it
            string sMemo = string.Format("VOID: {0}", invToVoid.Memo);
            invMod.Memo.SetValue(sMemo);

            //add the request
            IMsgSetResponse response = sessionMgr.m_SessionManager.DoRequests(requestSet);
            IResponse retResponse = response.ResponseList.GetAt(0);           
            int nStatusCode = retResponse.StatusCode;
            // A rejected mod returns false with ErrorMsg set. Insert then stops without adding.
            if (0 != nStatusCode)
            {
                 ErrorMsg = string.Format("Error info: Detail={0}, Status={1}, Code={2}",
                    retResponse.StatusMessage, Convert.ToString(retResponse.StatusCode), retResponse.StatusSeverity
                    );
                bSuccess = false;
            }
            
            return bSuccess;            
	    }
		

        /// <summary>
        ///  Returns the most up to date list and edit sequence for the 
        ///  listed object
        /// </summary>
        /// <param name="obj">invoice</param>
        /// <param name="sListID">[out] unique ID for this record</param>
        /// <param name="sEditSeq">[out] most recent edit sequence</param>
        /// <returns></returns>
        public override bool GetID(AcctObj.AcctObj obj, out string sListID, out string sEditSeq)
		{ 
			// Both out values are set to empty strings first, so they are defined on every false
			// return.
			bool bSuccess = true;
			sListID = "";
			sEditSeq = "";
            // An obj that is not an Invoice is replaced by a new Invoice, so the query then uses
            // whatever RefNumber a new Invoice starts with.
            Invoice inv = (obj as Invoice) ?? new Invoice();

			QBSessionMgr sessionMgr= QBSessionMgr.Instance();
			IMsgSetRequest requestSet=sessionMgr.GetLatestMsgSetRequest();
			ISalesOrderQuery invQuery=requestSet.AppendSalesOrderQueryRq();
			invQuery.IncludeLineItems.SetValue(true);
			invQuery.IncludeLinkedTxns.SetValue(true);

            invQuery.ORTxnNoAccountQuery.RefNumberList.Add(inv.RefNumber); // set refnum we want to query

            IMsgSetResponse response=sessionMgr.m_SessionManager.DoRequests(requestSet);
            IResponse retResponse=response.ResponseList.GetAt(0);
            int nStatusCode = retResponse.StatusCode;

			if (0 != nStatusCode)
			{
				ErrorMsg=string.Format("Error info: Detail={0}, Status={1}, Code={2}",
                    retResponse.StatusMessage,Convert.ToString(retResponse.StatusCode),retResponse.StatusSeverity
					);
				return false;
			}

            ISalesOrderRetList invRetList = retResponse.Detail as ISalesOrderRetList;

			if (null==invRetList)
			{ 
				return false;
			}

            // sListID receives the first match's TxnID; sEditSeq receives that same order's
            // EditSequence.
            sListID= invRetList.GetAt(0).TxnID.GetValue();
            sEditSeq= invRetList.GetAt(0).EditSequence.GetValue();
            return bSuccess;
		}			

		public override bool Insert(AcctObj.AcctObj obj)
		{
			bool bSuccess = true;
			// obj must be an Invoice; its customer's FullName is logged before anything is sent.
			AcctObj.Invoice invoice = obj as AcctObj.Invoice;
            MsgLog.MsgLog.AddMessage(string.Format("adding sales order for '{0}'", invoice.Cust.FullName));

			QBSessionMgr sessionMgr= QBSessionMgr.Instance();
			IMsgSetRequest requestSet=sessionMgr.GetLatestMsgSetRequest();
            
            //check if record already exists
            string sErrMsg;
            // An empty RefNumber skips the duplicate check, and the add below then goes out with
            // no RefNumber set.
            if((invoice.RefNumber != "") && SalesOrderExists(invoice.RefNumber))
            {
                // With m_bVoidOnUpdate set, the existing order is voided and renamed, then the add
                // below goes ahead under the same reference number; a failed void stops the insert
                // with the void's ErrorMsg. Without it, the insert stops with an error message.
                if (m_bVoidOnUpdate)
                {
                    if (!VoidTransaction(invoice.RefNumber))
                        return false;
                }
                else
                {
                    sErrMsg = string.Format("Sales order {0} for {1} already exists...skipping insertion", 
                    invoice.RefNumber, invoice.Cust.FullName);
                    MsgLog.MsgLog.AddMessage(sErrMsg);
                    ErrorMsg = sErrMsg;
                    return false;
                }
            }

			// The add is appended to the request set fetched at the start of Insert, after the
			// existence check and any void have sent their own requests.
			ISalesOrderAdd invAdd=requestSet.AppendSalesOrderAddRq();
						
            //if we have the customer id, opt for it, otherwise, append
            //the job name if present, and just use the name otherwise
			if (!invoice.Cust.ID.Equals(""))
				invAdd.CustomerRef.ListID.SetValue(invoice.Cust.ID);
	        else if (!invoice.Cust.JobName.Equals(""))
                invAdd.CustomerRef.FullName.SetValue(
                            string.Format("{0}:{1}", invoice.Cust.Name, invoice.Cust.JobName)
                        );
            else
                invAdd.CustomerRef.FullName.SetValue(invoice.Cust.Name); 

			if (!invoice.TxnDate.Equals(""))
				invAdd.TxnDate.SetValue(invoice.TxnDate);

			// Each optional header field is set only when it is non-empty, so unset fields are
			// left out of the request instead of being sent as empty strings.
			if (!invoice.RefNumber.Equals(""))
				invAdd.RefNumber.SetValue(invoice.RefNumber);

			if (!invoice.PONumber.Equals(""))
				invAdd.PONumber.SetValue(invoice.PONumber);
			
			if ("" != invoice.CustMessage)
				invAdd.CustomerMsgRef.FullName.SetValue(invoice.CustMessage);

			//set terms by id if id exists -- else just use name
            if (string.Empty != invoice.Terms.ID)
                invAdd.TermsRef.ListID.SetValue(invoice.Terms.ID);
            else if (string.Empty != invoice.Terms.FullName)
                invAdd.TermsRef.FullName.SetValue(invoice.Terms.FullName);
			
            //for checks, and credit cards
            if (string.Empty != invoice.Other)
                invAdd.Other.SetValue(invoice.Other);

            if (string.Empty != invoice.Memo)
                invAdd.Memo.SetValue(invoice.Memo);

            //set shipping if present
            if (string.Empty != invoice.ShippingAddr.Addr1)
                invAdd.ShipAddress.Addr1.SetValue(invoice.ShippingAddr.Addr1);                
            if (string.Empty != invoice.ShippingAddr.Addr2)
                invAdd.ShipAddress.Addr2.SetValue(invoice.ShippingAddr.Addr2);               
            if (string.Empty != invoice.ShippingAddr.Addr3)
                invAdd.ShipAddress.Addr3.SetValue(invoice.ShippingAddr.Addr3);
            if (string.Empty != invoice.ShippingAddr.Addr4)
                invAdd.ShipAddress.Addr4.SetValue(invoice.ShippingAddr.Addr4);               
            if (string.Empty != invoice.ShippingAddr.Addr5)
                invAdd.ShipAddress.Addr5.SetValue(invoice.ShippingAddr.Addr5);                
            if (string.Empty != invoice.ShippingAddr.City)
                invAdd.ShipAddress.City.SetValue(invoice.ShippingAddr.City);                
            if (string.Empty != invoice.ShippingAddr.State)
                invAdd.ShipAddress.State.SetValue(invoice.ShippingAddr.State);                
            if (string.Empty != invoice.ShippingAddr.Zip)
                invAdd.ShipAddress.PostalCode.SetValue(invoice.ShippingAddr.Zip);                
            if (string.Empty != invoice.ShippingAddr.Country)
                invAdd.ShipAddress.Country.SetValue(invoice.ShippingAddr.Country);
						
			//Set custom fields --> skip for now, custom fields are exported per transaction type
			for (int i =0; i < invoice.CustFieldsList.Count; i++)
			{
				
			}
            
			// One SalesOrderLineAdd is appended per LineItem, keeping the list order.
			for(int i =0;i < invoice.ItemsList.Count;i++)
			{
                AcctObj.LineItem item = invoice.ItemsList[i];
                ISalesOrderLineAdd salesLineAdd = invAdd.ORSalesOrderLineAddList.Append().SalesOrderLineAdd;
                
                //first try to lookup the item by id from qb, then by name
                if ("" != item.m_item.ID)
                    salesLineAdd.ItemRef.ListID.SetValue(item.m_item.ID);
                else
                {
                    string sName = item.m_item.FullName;
                    if ("" == sName)
                        sName = item.m_item.Name;

                    salesLineAdd.ItemRef.FullName.SetValue(sName);
                }

                if (item.m_sItemDesc != "")
                    salesLineAdd.Desc.SetValue(item.m_sItemDesc);

                //we use the rate from the LineItem unless it is -1, then the item price is used
                //the amount is only set with a quantity, because we can have line items in QB without quantites
                double dRate = 0.0;
                // For example, m_dRate -1.0 with an ItemPrice of 12.5 sends rate 12.5; any other
                // value, including 0.0, is sent as given.
                if (-1.0 == item.m_dRate)
                    dRate = item.m_item.ItemPrice;
                else
                    dRate = item.m_dRate;

                salesLineAdd.ORRatePriceLevel.Rate.SetValue(dRate);
                // Rounded to two places: rate 0.333 with quantity 3 gives 0.999, which becomes
                // 1.0. With quantity 0 the result is 0 and is not sent.
                double dAmountToBill = Math.Round(dRate*item.m_dQuantity, 2);

                //if qty is 0, just let the Rate be set (and therefore amount)
                if (0.0 != item.m_dQuantity)
                {
                    salesLineAdd.Quantity.SetValue(item.m_dQuantity);
                    salesLineAdd.Amount.SetValue(dAmountToBill);
                }
                                
                
                //item.m_item.SalesTaxCode has fullname
                if ("" != item.m_item.SalesTaxCode.FullName)
                    salesLineAdd.SalesTaxCodeRef.FullName.SetValue(item.m_item.SalesTaxCode.FullName);               
			}



            // Special instructions go in as an extra final line that carries only a description,
            // with no item, rate or quantity.
            if (string.Empty != invoice.SpecialInstructions)
            {
                ISalesOrderLineAdd salesLineAdd = invAdd.ORSalesOrderLineAddList.Append().SalesOrderLineAdd;
                salesLineAdd.Desc.SetValue(invoice.SpecialInstructions);
            }        

			IMsgSetResponse response=sessionMgr.m_SessionManager.DoRequests(requestSet);
            IResponse retResponse=response.ResponseList.GetAt(0);
            int nStatusCode = retResponse.StatusCode;

			// On failure, the message is logged, stored in ErrorMsg, and m_sLastInsertID keeps its
			// previous value.
			if (0 != nStatusCode)
			{
                ErrorMsg = string.Format("An error occured importing invoice -- Error info: Detail={0}, Status={1}, Code={2}",
                    retResponse.StatusMessage, Convert.ToString(retResponse.StatusCode), retResponse.StatusSeverity
					);
			    
                MsgLog.MsgLog.AddMessage(ErrorMsg);
                bSuccess = false;
            }

            //set new info of non errorneous
            if (bSuccess)
            {
                MsgLog.MsgLog.AddMessage(string.Format("Successfully added sales order {0} to QB",invoice.RefNumber));
                // A successful add returns the new order as Detail. Its TxnID and the reference
                // number it was saved under are kept for LastInvoiceInsertID and later lookups.
                ISalesOrderRet ret = retResponse.Detail as ISalesOrderRet;
                m_sLastInsertID = ret.TxnID.GetValue();
                m_sLastInsertedRefNumber = ret.RefNumber.GetValue();
            }

            return bSuccess;

        }

		/// <summary>
		/// Returns null when the query fails, an empty list when Detail holds no sales-order list,
		/// and otherwise one Invoice per returned order, built by CreateSalesOrder.
		/// </summary>
		public ArrayList SelectByTxnDate(DateTime dtStart, DateTime dtEnd)
		{
			ArrayList itemList = new ArrayList();

			QBSessionMgr sessionMgr= QBSessionMgr.Instance();
			IMsgSetRequest requestSet=sessionMgr.GetLatestMsgSetRequest();

			ISalesOrderQuery invQuery=requestSet.AppendSalesOrderQueryRq();
			invQuery.IncludeLineItems.SetValue(true);
			invQuery.IncludeLinkedTxns.SetValue(true);

			IORTxnQuery queryType=invQuery.ORTxnNoAccountQuery;
			queryType.TxnFilterNoAccount.ORDateRangeFilter.TxnDateRangeFilter.ORTxnDateRangeFilter.TxnDateFilter.FromTxnDate.SetValue(dtStart);
			queryType.TxnFilterNoAccount.ORDateRangeFilter.TxnDateRangeFilter.ORTxnDateRangeFilter.TxnDateFilter.ToTxnDate.SetValue(dtEnd);

			IMsgSetResponse response=sessionMgr.m_SessionManager.DoRequests(requestSet);
            IResponse retResponse=response.ResponseList.GetAt(0);            
            int nStatusCode = retResponse.StatusCode;
            // Statuses 0 and 1 both continue; only 2 and above count as errors here. A result
            // without a list then falls through to the empty-list return.
            if (2 <= nStatusCode)
			{
				ErrorMsg=string.Format("Error info: Detail={0}, Status={1}, Code={2}",
					retResponse.StatusMessage,Convert.ToString(retResponse.StatusCode),retResponse.StatusSeverity
					);
				return null;
			}

            ISalesOrderRetList invRetList = retResponse.Detail as ISalesOrderRetList;

			if (null==invRetList)
			{
				return itemList;
			}

			for (int i=0;i<invRetList.Count;i++)
			{
				Interop.QBFC6.ISalesOrderRet invRet=invRetList.GetAt(i);
                AcctObj.Invoice invoice = CreateSalesOrder(invRet);
                itemList.Add(invoice);
			}

			return itemList;
		}

		/// <summary>
		/// Copies into a new Invoice only the fields present on the returned order; each optional
		/// part is null-checked, so missing parts keep the Invoice defaults. The result is marked
		/// eImport.
		/// </summary>
		protected AcctObj.Invoice CreateSalesOrder(ISalesOrderRet invRet)
		{            
            AcctObj.Invoice invoice = new Invoice();
			invoice.OpType = eOperationType.eImport;
            if (null!=invRet.TxnID)
            {
                // The Invoice ID holds the TxnID, while Select and the other lookups in this class
                // match on RefNumber.
                invoice.ID = invRet.TxnID.GetValue();
            }

			if (null!=invRet.CustomerRef)
			{
                if (null != invRet.CustomerRef.FullName)
                {    
                    // Both Name and FullName take the reference's full name, so a job reference
                    // such as "Smith:Kitchen" lands whole in Name, and JobName is not set.
                    invoice.Cust.Name = invRet.CustomerRef.FullName.GetValue();
                    invoice.Cust.FullName = invRet.CustomerRef.FullName.GetValue();
                }
                if (null != invRet.CustomerRef.ListID)
                {
                    invoice.Cust.ID = invRet.CustomerRef.ListID.GetValue();

                }
            }

            if (null != invRet.BillAddress)
            {
                // Only Addr1, Addr2, City, State and PostalCode are copied from the billing
                // address.
                if (null != invRet.BillAddress.Addr1)
                     invoice.Cust.AddrBill.Addr1 = invRet.BillAddress.Addr1.GetValue();
                if (null != invRet.BillAddress.Addr2)
                     invoice.Cust.AddrBill.Addr2 = invRet.BillAddress.Addr2.GetValue();
                if (null != invRet.BillAddress.City)
                     invoice.Cust.AddrBill.City = invRet.BillAddress.City.GetValue();
                if (null != invRet.BillAddress.State)
                     invoice.Cust.AddrBill.State = invRet.BillAddress.State.GetValue();
                if (null != invRet.BillAddress.PostalCode)
                     invoice.Cust.AddrBill.Zip = invRet.BillAddress.PostalCode.GetValue();
            }

			if (null!=invRet.RefNumber)
			{
                invoice.RefNumber = invRet.RefNumber.GetValue();
            }
			
			if (null!=invRet.PONumber)
			{
                invoice.PONumber = invRet.PONumber.GetValue();
            }
			
			if (null!=invRet.TxnDate)
			{
                invoice.TxnDate = invRet.TxnDate.GetValue();
            }

			if (null!=invRet.CustomerMsgRef && null != invRet.CustomerMsgRef.FullName)
			{
                invoice.CustMessage = invRet.CustomerMsgRef.FullName.GetValue();
            }

            
            if (null != invRet.SalesTaxTotal)
            {
                invoice.SalesTaxAmt = invRet.SalesTaxTotal.GetValue();
            }

            if (null != invRet.Subtotal)
            {
                invoice.SubTotal = invRet.Subtotal.GetValue();
            }

            if (null != invRet.Other)
            {
                invoice.Other = invRet.Other.GetValue();
            }

            if (null != invRet.Memo)
            {
                invoice.Memo = invRet.Memo.GetValue();
            }
             

            IORSalesOrderLineRetList retList = invRet.ORSalesOrderLineRetList;
			if (null!=retList)
			{
				for (int i=0;i < retList.Count;i++)
				{
					// Indexing through invRet again returns the same list held in retList.
					ISalesOrderLineRet item = invRet.ORSalesOrderLineRetList.GetAt(i).SalesOrderLineRet;
                    // A group line has no SalesOrderLineRet and is skipped.
                    if (null == item)
                        continue;

                    LineItem lItem = new LineItem();
                    
                    //for logging look up
                    if (null != item.ItemRef)
                    {
                        if (null != item.ItemRef.FullName)
                        {
                            lItem.m_item.FullName = item.ItemRef.FullName.GetValue();
                        }
                        if (null != item.ItemRef.ListID)
                        {
                            lItem.m_item.ID = item.ItemRef.ListID.GetValue();
                        }
                    }

                    if (null != item.Desc)
                    {
                        lItem.m_item.Description = item.Desc.GetValue();
                        lItem.m_sItemDesc = item.Desc.GetValue();
                    }
                        
                    if (null != item.Quantity)
                    {
                        lItem.m_dQuantity = item.Quantity.GetValue();
                    }

                    //put the rate in if the rate is present
                    if ((null != item.ORRate) && (null != item.ORRate.Rate))
                    {
                        // The per-unit rate goes into both ItemPrice and m_dRate. A line read with
                        // a rate therefore never carries the -1.0 that Insert treats as "use the
                        // item price".
                        lItem.m_item.ItemPrice = item.ORRate.Rate.GetValue(); //this is per unit
                        lItem.m_dRate = item.ORRate.Rate.GetValue(); //this is per unit
                    }
 
                    invoice.ItemsList.Add(lItem);
				}
			}


            //get linked transactions, e.g., payments, credits etc.
            ILinkedTxnList lnkTxnList = invRet.LinkedTxnList;
            if (null != lnkTxnList)
            {
                for (int i = 0; i < lnkTxnList.Count; i++)
                {
                    ILinkedTxn pmt = lnkTxnList.GetAt(i);

                    Transaction tx = new Transaction();
               
                    if (null != pmt.RefNumber)
                    {
                        tx.m_sRefNumber = pmt.RefNumber.GetValue();
                    }
                    if (null != pmt.Amount)
                    {
                        tx.m_dAmount = pmt.Amount.GetValue();                        
                    }
                }
            }


			return invoice;
		}

        public string LastInvoiceInsertID
        {
            get 
            { 
                                // Holds the TxnID from the last successful Insert on this
                                // instance; a failed Insert leaves it unchanged.
                                return m_sLastInsertID; 
            }
        }
        
        public override bool Update(AcctObj.AcctObj obj)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override ArrayList SelectAll()
        {
            // Covers every order from a fixed early start date to now, and shares
            // SelectByTxnDate's null-on-error and empty-list results.
            return SelectByTxnDate( DateTime.Parse("1/1/1985"), DateTime.Now);
        }

        //
        // ** special cases for selecting full data record for an order are API restrictions **
        //
        //	You cannot use TxnID in query filters to retrieve new and modified transactions 
        //
        //  Added 6/15 with some objects being updated: Estimates, Orders, Bills, Chargest,Checks, 
        //  Credit Cards, Credit Memos, Purchase Orders, Sales receipts, Sales Tax payments,
        //  Estimates, Invoices, journal, enteries
        public override AcctObj.AcctObj Select(string sID)
        {
            QBSessionMgr sessionMgr = QBSessionMgr.Instance();
            IMsgSetRequest requestSet = sessionMgr.GetLatestMsgSetRequest();
            ISalesOrderQuery invQuery = requestSet.AppendSalesOrderQueryRq();

            invQuery.IncludeLineItems.SetValue(true);
            invQuery.IncludeLinkedTxns.SetValue(true);
            
            IORTxnQuery queryType = invQuery.ORTxnNoAccountQuery;
            queryType.RefNumberList.Add(sID);
            
            // The response is kept in m_responseMsgSet on the instance, and each Select call
            // replaces it.
            m_responseMsgSet = sessionMgr.m_SessionManager.DoRequests(requestSet);
            IResponse retResponse = m_responseMsgSet.ResponseList.GetAt(0);
            int nStatusCode= retResponse.StatusCode;
            if (0 != nStatusCode)
            {
                ErrorMsg=string.Format("Error info: Detail={0}, Status={1}, Code={2}",
                    retResponse.StatusMessage,Convert.ToString(retResponse.StatusCode),retResponse.StatusSeverity
                    );
                return null;
            }

            ISalesOrderRetList invRetList = retResponse.Detail as ISalesOrderRetList;

            if (null == invRetList)
            {
                return null;
            }

            ISalesOrderRet invRet = invRetList.GetAt(0);
            return CreateSalesOrder(invRet);
        }

        /// <summary>
        /// Select sales orders based on array list of refernece numbers
        /// </summary>
        /// <param name="arrRefNumberList">list of reference objects to use for filtering the query</param>
        /// <remarks>Empty list to obtain all elements</remarks>
        /// <returns>ArrayList of Invoice object from the QB accounting model</returns>
        public ArrayList Select(ArrayList arrRefNumberList)
        {
            ArrayList itemList = new ArrayList();

            QBSessionMgr sessionMgr = QBSessionMgr.Instance();
            IMsgSetRequest requestSet = sessionMgr.GetLatestMsgSetRequest();

            ISalesOrderQuery invQuery = requestSet.AppendSalesOrderQueryRq();
            invQuery.IncludeLineItems.SetValue(true);
            invQuery.IncludeLinkedTxns.SetValue(true);

            IORTxnQuery queryType = invQuery.ORTxnNoAccountQuery;

            int nNumRefNumbers = arrRefNumberList.Count;
            for (int i = 0; i < nNumRefNumbers; i++)
            {
                // Each entry is added as a reference-number filter; several entries return every
                // order that matches any of them.
                string sID = arrRefNumberList[i] as string;
                queryType.RefNumberList.Add(sID);
            }

            m_responseMsgSet = sessionMgr.m_SessionManager.DoRequests(requestSet);
            IResponse retResponse = m_responseMsgSet.ResponseList.GetAt(0);
            int nStatusCode = retResponse.StatusCode;
            // Unlike SelectByTxnDate, any nonzero status, including 1, returns null here instead
            // of a list.
            if (0 != nStatusCode)
            {
                ErrorMsg=string.Format("Error info: Detail={0}, Status={1}, Code={2}",
                    retResponse.StatusMessage,Convert.ToString(retResponse.StatusCode),retResponse.StatusSeverity
                    );
                return null;
            }

            ISalesOrderRetList invRetList = retResponse.Detail as ISalesOrderRetList;

            if (null == invRetList)
            {
                return itemList;
            }

            // Each returned order becomes one Invoice through CreateSalesOrder, in the order the
            // response lists them.
            for (int i = 0; i < invRetList.Count; i++)
            {
                Interop.QBFC6.ISalesOrderRet invRet = invRetList.GetAt(i);
                AcctObj.Invoice inv = CreateSalesOrder(invRet);
                itemList.Add(inv);
            }

            return itemList;
        }
    }
}
