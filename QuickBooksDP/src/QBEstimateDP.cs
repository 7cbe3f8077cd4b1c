/*
 * Reads, adds and voids estimates in QuickBooks through the QBFC6 session singleton, carrying them
 * in the shared Invoice object. Each call appends one estimate query, add or mod request to the
 * session's message set, sends it with DoRequests and reads only the first response, and estimates
 * are looked up by reference number. Select and SelectByModTime build Invoices from returned
 * estimates via CreateEstimate. VoidTransaction takes the old memo from Select and the transaction
 * ID, edit sequence and line IDs from GetDetailedEstimateID, then sends one mod that zeroes the
 * lines and renames the reference number. Insert records the new estimate's transaction ID and
 * reference number for later reads.
 */
using System;
using System.Data;
using System.Collections;

using AcctObj;
using Core;
using MsgLog;

namespace QuickBooksDP
{
	public class QBEstimateDP : QBTxnDP
	{
		/// <summary>
		/// constructor
		/// </summary>
        public QBEstimateDP()
        { }

        /// <summary>
        /// Passes InitDP to the QBTxnDP base, which also sets the field manager from an Invoice.
        /// </summary>
        public QBEstimateDP(bool InitDP) : base(InitDP)
		{ }

		// gets the list and line id
		protected QBTxnID GetDetailedEstimateID(string sInvNum)
		{
			// Queries by reference number with line items and linked transactions included. It
			// returns null on a non-zero status or when no estimate list comes back, and reads
			// only the first matching estimate.
			QBTxnID detailedID = new QBTxnID();

			// get list and edit seq of entry that matches this transaction's ref num
			QBSessionMgr mgr = QBSessionMgr.Instance();
			Interop.QBFC6.IMsgSetRequest msgRequest = mgr.GetLatestMsgSetRequest();
            Interop.QBFC6.IEstimateQuery qbInvoice = msgRequest.AppendEstimateQueryRq();

			qbInvoice.IncludeLineItems.SetValue(true);
			qbInvoice.IncludeLinkedTxns.SetValue(true);

			qbInvoice.ORTxnQuery.RefNumberList.Add(sInvNum);

			Interop.QBFC6.IMsgSetResponse ret = mgr.m_SessionManager.DoRequests(msgRequest);
			Interop.QBFC6.IResponse qResponse = ret.ResponseList.GetAt(0);
			int iStatusCode = qResponse.StatusCode;

			if(iStatusCode != 0)
			{
				ErrorMsg = string.Format("Error info: Detail={0}, Status={1}, Code={2}",
										   qResponse.StatusMessage,
										   Convert.ToString(qResponse.StatusCode),
										   qResponse.StatusSeverity);
				return null;
			}

			Interop.QBFC6.IEstimateRetList qList = qResponse.Detail as Interop.QBFC6.IEstimateRetList;
			if(null == qList)
			{
				// invoice does not exist
				return null;
			}

			Interop.QBFC6.IEstimateRet qInvRet = qList.GetAt(0);
			
			// The TxnID and EditSequence read here are handed back unchanged in VoidTransaction's
			// mod request, so the mod refers to the estimate just read.
			detailedID.m_id.m_sTxnID = qInvRet.TxnID.GetValue();
			detailedID.m_id.m_sEditSeq = qInvRet.EditSequence.GetValue();
			detailedID.m_id.m_sEntityName = qInvRet.CustomerRef.FullName.GetValue();

			for(int i = 0; i < qInvRet.OREstimateLineRetList.Count; ++i)
			{
				Interop.QBFC6.IEstimateLineRet qLineItem = qInvRet.OREstimateLineRetList.GetAt(i).EstimateLineRet;
				// A group line has no EstimateLineRet and is left out of the void.
				if(null == qLineItem)
				{
					continue;
				}
				QBLineItemDetail item = new QBLineItemDetail();

				item.m_sItemID = qLineItem.TxnLineID.GetValue();

				// A line without a quantity keeps m_dQty at 0, which makes VoidTransaction zero
				// its rate instead of its quantity and amount.
				if(null != qLineItem.Quantity)
				{
					item.m_dQty = qLineItem.Quantity.GetValue();
				}
				// The rate is read only when ORRate holds a Rate value; otherwise m_dRate stays 0.
				if(null != qLineItem.ORRate && null != qLineItem.ORRate.Rate)
				{
					item.m_dRate = qLineItem.ORRate.Rate.GetValue();
				}
				
				detailedID.m_listItems.Add(item);
			}

			return detailedID;
		}

		// voids the transaction by blaring 0's out for all line items and amounts.
		public override bool VoidTransaction(string sTxnID)
		{
			// sTxnID is used as a reference number: both Select and GetDetailedEstimateID search
			// by it. Returns true when no estimate matches and false only when the mod request
			// gets a non-zero status.
			bool bRet = true;

			// use ref number to void current instead of updating.
			Invoice inv = Select(sTxnID) as Invoice;

			// For reference number 1042 the mod sets RefNumber to 1042-void and Memo to "VOID: "
			// followed by the old memo taken from Select.
			QBTxnID detailedID = GetDetailedEstimateID(sTxnID);
			if(null == detailedID)
			{
				// invoice does not exist
				return true;
			}

			QBSessionMgr mgr = QBSessionMgr.Instance();
			Interop.QBFC6.IMsgSetRequest msgRequest = mgr.GetLatestMsgSetRequest();
            
            Interop.QBFC6.IEstimateMod qbModify = msgRequest.AppendEstimateModRq();

			// section to make modifications for void:
			// * throw -void at end of ref number
			// * set line items' qty and amount to 0 (tax always = 0, even if derived from items)
			// * set memo to VOID: <old value>
			qbModify.RefNumber.SetValue(string.Format("{0}-void", sTxnID));
			qbModify.TxnID.SetValue(detailedID.m_id.m_sTxnID);
			qbModify.EditSequence.SetValue(detailedID.m_id.m_sEditSeq);

			for(int i = 0; i < detailedID.m_listItems.Count; ++i)
			{
                Interop.QBFC6.IEstimateLineMod item = qbModify.OREstimateLineModList.Append().EstimateLineMod;

				// Lines read with a non-zero quantity are sent with quantity and amount 0; lines
				// read with quantity 0 get their rate set to 0 instead. For example, a line read
				// as Qty 2, Rate 5 goes out as Qty 0, Amount 0 with its rate untouched.
				if(0.0 != detailedID.m_listItems[i].m_dQty)
				{
					item.Amount.SetValue(0.0);
					item.Quantity.SetValue(0.0);
				}
				else
				{
					item.ORRate.Rate.SetValue(0.0);
				}
				
				// TxnLineID ties each mod line to the existing line it came from, in the order
				// GetDetailedEstimateID read them.
				item.TxnLineID.SetValue(detailedID.m_listItems[i].m_sItemID);
			}

			// set the memo
			string sNewMemo = string.Format("VOID: {0}", inv.Memo);
			qbModify.Memo.SetValue(sNewMemo);

			Interop.QBFC6.IMsgSetResponse ret = mgr.m_SessionManager.DoRequests(msgRequest);
			Interop.QBFC6.IResponse qResponse = ret.ResponseList.GetAt(0);
			int iStatusCode = qResponse.StatusCode;

			// A failed mod is written to MsgLog as well as stored in ErrorMsg.
			if(iStatusCode != 0)
			{
				ErrorMsg = string.Format("Error info: Detail={0}, Status={1}, Code={2}",
										   qResponse.StatusMessage,
										   Convert.ToString(qResponse.StatusCode),
										   qResponse.StatusSeverity);
				MsgLog.MsgLog.AddMessage(ErrorMsg);
				bRet = false;
			}

			return bRet;
		}
		
		/// <summary>
		/// Checks if an estimate already exists by comparing reference numbers.
		/// </summary>
		/// <param name="obj">the object we're checking for</param>
		/// <returns>true if an invoice with the same ref number is found, false otherwise</returns>
		public override bool Exists(AcctObj.AcctObj obj)
		{
			// obj is treated as an Invoice, and existence is judged only by its RefNumber.
			Invoice inv = obj as Invoice;
			return this.EstimateExists(inv.RefNumber);
		}

		// checks DB for an estimate by ref num
		public bool EstimateExists(string sRefNum)
		{
			// Returns true only when the query by reference number returns status 0. ErrorMsg is
			// filled with the response details in that case too, and the result list itself is not
			// examined.
			bool bRet = false;

			QBSessionMgr mgr = QBSessionMgr.Instance();
			Interop.QBFC6.IMsgSetRequest msgRequest = mgr.GetLatestMsgSetRequest();
            
            Interop.QBFC6.IEstimateQuery qbInvoice = msgRequest.AppendEstimateQueryRq();

			qbInvoice.ORTxnQuery.RefNumberList.Add(sRefNum);

			Interop.QBFC6.IMsgSetResponse ret = mgr.m_SessionManager.DoRequests(msgRequest);
			Interop.QBFC6.IResponse qResponse = ret.ResponseList.GetAt(0);
			int iStatusCode = qResponse.StatusCode;

			if(iStatusCode == 0)
			{
				ErrorMsg = string.Format("Error info: Detail={0}, Status={1}, Code={2}",
										   qResponse.Detail,
										   Convert.ToString(qResponse.StatusCode),
										   qResponse.StatusSeverity);
				bRet = true;
			}

			return bRet;
		}

        /// <summary>
        /// unused for now
        /// </summary>
        public override ArrayList SelectByModTime(DateTime dtStart, DateTime dtEnd, bool dummyVar)
        {
            // The third argument is ignored; this forwards to the two-argument overload.
            return SelectByModTime(dtStart, dtEnd);
        }
        /// <summary>
        /// Selects all Estimate objects that have been added within or modified within
        /// the given time frame.
        /// </summary>
        public override ArrayList SelectByModTime(DateTime dtStart, DateTime dtEnd)
		{
			// Returns null when the status code is 2 or more and an empty list when no estimate
			// list comes back. Otherwise it returns one Invoice per returned estimate, built by
			// CreateEstimate.
			ArrayList list = new ArrayList();

			// query for all added/modified objects over the given time range
			QBSessionMgr mgr = QBSessionMgr.Instance();
			Interop.QBFC6.IMsgSetRequest msgRequest = mgr.GetLatestMsgSetRequest();
            
            Interop.QBFC6.IEstimateQuery qbInvoice = msgRequest.AppendEstimateQueryRq();

			qbInvoice.IncludeLineItems.SetValue(true);
			qbInvoice.IncludeLinkedTxns.SetValue(true);

			// Filters on modified date, with dtStart as the lower bound and dtEnd as the upper
			// bound.
			qbInvoice.ORTxnQuery.TxnFilter.ORDateRangeFilter.ModifiedDateRangeFilter.FromModifiedDate.SetValue(dtStart, false);
			qbInvoice.ORTxnQuery.TxnFilter.ORDateRangeFilter.ModifiedDateRangeFilter.ToModifiedDate.SetValue(dtEnd, false);

			Interop.QBFC6.IMsgSetResponse ret = mgr.m_SessionManager.DoRequests(msgRequest);
			Interop.QBFC6.IResponse qResponse = ret.ResponseList.GetAt(0);
			int iStatusCode = qResponse.StatusCode;

			// Status 0 and 1 both fall through to reading the list; only codes of 2 and above are
			// treated as failure.
			if(iStatusCode >= 2)
			{
				ErrorMsg = string.Format("Error info: Detail={0}, Status={1}, Code={2}",
										   qResponse.StatusMessage,
										   Convert.ToString(qResponse.StatusCode),
										   qResponse.StatusSeverity);
				return null;
			}

			// even when error, the ret list is still retrieved
			Interop.QBFC6.IEstimateRetList qList = qResponse.Detail as Interop.QBFC6.IEstimateRetList;
			if(null == qList)
			{
				// no invoices
				return list;
			}

			for(int i = 0; i < qList.Count; ++i)
			{
				Interop.QBFC6.IEstimateRet qInvRet = qList.GetAt(i);
				Invoice inv = CreateEstimate(qInvRet);

				// add the new object
				list.Add(inv);
			}

			return list;
		}

		/// <summary>
		/// An estimate whose non-empty RefNumber already exists is not sent: Insert returns false,
		/// puts the skip message in ErrorMsg and clears m_sLastInsertID. An empty RefNumber skips
		/// that check and goes straight to the add.
		/// </summary>
		public override bool Insert(AcctObj.AcctObj obj)
		{
			bool bRet = true;
			Invoice inv = obj as Invoice;

			MsgLog.MsgLog.AddMessage(string.Format("adding invoice for '{0}'", inv.Cust.FullName));

			QBSessionMgr mgr = QBSessionMgr.Instance();
			Interop.QBFC6.IMsgSetRequest msgRequest = mgr.GetLatestMsgSetRequest();

			// summary:
			//  check if already exists, analyze error
			//  insert as specified

			if("" != inv.RefNumber && EstimateExists(inv.RefNumber))
			{
				string sMsg = string.Format("Estimate {0} for {1} already exists...skipping insertion", inv.RefNumber, inv.Cust.FullName);
				ErrorMsg = sMsg;
				m_sLastInsertID = string.Empty;
				return false;
			}

			// else, insert
            Interop.QBFC6.IEstimateAdd addRq = msgRequest.AppendEstimateAddRq();

			// (entity) customer reference
			if(!inv.Cust.JobName.Equals(""))
			{
				// With a job name the customer is sent as Name:JobName, so Name A and JobName B
				// give A:B; without a job name, only Name is sent.
				addRq.CustomerRef.FullName.SetValue(string.Format("{0}:{1}", inv.Cust.Name, inv.Cust.JobName));
			}
			else
			{
				addRq.CustomerRef.FullName.SetValue(inv.Cust.Name);
			}

			// Header fields (date, reference number, PO number, customer message, sales tax item,
			// Other) are each set only when non-empty, so empty ones are left out of the add
			// request.
			if(!inv.TxnDate.Equals(""))
			{
				addRq.TxnDate.SetValue(inv.TxnDate);
			}
			if(!inv.RefNumber.Equals(""))
			{
				addRq.RefNumber.SetValue(inv.RefNumber);
			}
			if(!inv.PONumber.Equals(""))
			{
				addRq.PONumber.SetValue(inv.PONumber);
			}
			if("" != inv.CustMessage)
			{
				addRq.CustomerMsgRef.FullName.SetValue(inv.CustMessage);
			}
			// tax code and percent are in a group
			if("" != inv.Cust.ItemSalesTax.FullName)
			{
				addRq.ItemSalesTaxRef.FullName.SetValue(inv.Cust.ItemSalesTax.FullName);
			}

            if (string.Empty != inv.Other)
            {
                addRq.Other.SetValue(inv.Other);
            }            

			// add all information for line items
			for(int i = 0; i < inv.ItemsList.Count; ++i)
			{
				LineItem li = inv.ItemsList[i];
                Interop.QBFC6.IEstimateLineAdd qLineItem = addRq.OREstimateLineAddList.Append().EstimateLineAdd;

				// item name
				if("" != li.m_item.ID)
				{
					qLineItem.ItemRef.ListID.SetValue(li.m_item.ID);
				}
				else
				{
					string sItemName = li.m_item.FullName;
					if("" == sItemName)
					{
						sItemName = li.m_item.Name;
					}

					qLineItem.ItemRef.FullName.SetValue(sItemName);
				}

				// item description
				// set this to true to override the item's description
				if(li.m_sItemDesc != "")
				{
					qLineItem.Desc.SetValue(li.m_sItemDesc);
				}

				// get rate & amount (if applicable)
				double dRate = 0.0;

				// A line rate of -1.0 means the item's ItemPrice is used as the rate.
				if( -1.0 == li.m_dRate )
				{
					dRate = li.m_item.ItemPrice;
				}
				else
				{
					dRate = li.m_dRate;
				}
				// The amount uses the unrounded rate, and only then is the rate itself rounded.
				// Rate 10.126 with quantity 2 gives amount 20.25 and rate 10.13, so the amount
				// need not equal the rounded rate times the quantity.
				double dAmt = System.Math.Round(dRate * li.m_dQuantity, 2);
				dRate = System.Math.Round(dRate, 2);

				// With zero quantity only the rate is sent; quantity and amount are left out of
				// that line.
				if(li.m_dQuantity != 0.0)
				{
					qLineItem.Quantity.SetValue(li.m_dQuantity);
					qLineItem.Amount.SetValue(dAmt);
				}
				qLineItem.ORRate.Rate.SetValue(dRate);

				// item tax code: use this item's tax code
				if("" != li.m_item.SalesTaxCode.FullName)
				{
					// Each line's sales tax code comes from its item, and only when the item has
					// one.
					qLineItem.SalesTaxCodeRef.FullName.SetValue(li.m_item.SalesTaxCode.FullName);
				}
			}

			Interop.QBFC6.IMsgSetResponse ret = mgr.m_SessionManager.DoRequests(msgRequest);
			Interop.QBFC6.IResponse qResponse = ret.ResponseList.GetAt(0);
			int iStatusCode = qResponse.StatusCode;

			// Any non-zero status is a failure, stored in ErrorMsg and written to MsgLog.
			if(iStatusCode != 0)
			{
				ErrorMsg = string.Format("An error occured importing estimate -- Error info: Detail={0}, Status={1}, Code={2}",
										   qResponse.StatusMessage,
										   Convert.ToString(qResponse.StatusCode),
										   qResponse.StatusSeverity );
				MsgLog.MsgLog.AddMessage(ErrorMsg);
				bRet = false;
			}

			if(bRet)
			{
				// On success the response detail is the added estimate. Its TxnID and RefNumber
				// become m_sLastInsertID and LastInsertedRefNumber; these are set only on this
				// path.
				Interop.QBFC6.IEstimateRet qInvRet = qResponse.Detail as Interop.QBFC6.IEstimateRet;
				m_sLastInsertID = qInvRet.TxnID.GetValue();
                m_sLastInsertedRefNumber = qInvRet.RefNumber.GetValue();
			}

			return bRet;
		}

		public override ArrayList SelectAll()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Queries estimates by the reference number of the estimate passed in.
		/// </summary>
		public override bool GetID(AcctObj.AcctObj obj, out string sListID, out string sEditSeq)
		{
			// Looks up by the Invoice's RefNumber and puts the first match's TxnID in sListID and
			// its EditSequence in sEditSeq. Both stay empty and false is returned on a non-zero
			// status or when no list comes back.
			bool bRet = true;
			sListID = "";
			sEditSeq = "";

			Invoice inv = obj as Invoice;

			// get list and edit seq of entry that matches this transaction's ref num
			QBSessionMgr mgr = QBSessionMgr.Instance();
			Interop.QBFC6.IMsgSetRequest msgRequest = mgr.GetLatestMsgSetRequest();

            Interop.QBFC6.IEstimateQuery qbInvoice = msgRequest.AppendEstimateQueryRq();

			qbInvoice.IncludeLineItems.SetValue(true);
			qbInvoice.IncludeLinkedTxns.SetValue(true);

			qbInvoice.ORTxnQuery.RefNumberList.Add(inv.RefNumber);

			Interop.QBFC6.IMsgSetResponse ret = mgr.m_SessionManager.DoRequests(msgRequest);
			Interop.QBFC6.IResponse qResponse = ret.ResponseList.GetAt(0);
			int iStatusCode = qResponse.StatusCode;

			if(iStatusCode != 0)
			{
				ErrorMsg = string.Format("Error info: Detail={0}, Status={1}, Code={2}",
										   qResponse.StatusMessage,
										   Convert.ToString(qResponse.StatusCode),
										   qResponse.StatusSeverity);
				return false;
			}

			Interop.QBFC6.IEstimateRetList qList = qResponse.Detail as Interop.QBFC6.IEstimateRetList;
			if(null == qList)
			{
				// invoice does not exist
				return false;
			}

			// a valid list is returned in the request.
			sListID = qList.GetAt(0).TxnID.GetValue();
			sEditSeq = qList.GetAt(0).EditSequence.GetValue();

			return bRet;
		}

		public override bool Update(AcctObj.AcctObj obj)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// sID is matched as a reference number. Returns null on a non-zero status or when no
		/// estimate matches, otherwise the first match converted by CreateEstimate.
		/// </summary>
		public override AcctObj.AcctObj Select(string sID)
		{
			// query for invoice with the given ID
			QBSessionMgr mgr = QBSessionMgr.Instance();
			Interop.QBFC6.IMsgSetRequest msgRequest = mgr.GetLatestMsgSetRequest();

            Interop.QBFC6.IEstimateQuery qbInvoice = msgRequest.AppendEstimateQueryRq();

			qbInvoice.IncludeLineItems.SetValue(true);
			qbInvoice.IncludeLinkedTxns.SetValue(true);
			qbInvoice.ORTxnQuery.RefNumberList.Add(sID);

			Interop.QBFC6.IMsgSetResponse ret = mgr.m_SessionManager.DoRequests(msgRequest);
			Interop.QBFC6.IResponse qResponse = ret.ResponseList.GetAt(0);
			int iStatusCode = qResponse.StatusCode;

			if(iStatusCode != 0)
			{
				ErrorMsg = string.Format("Error info: Detail={0}, Status={1}, Code={2}",
										   qResponse.StatusMessage,
										   Convert.ToString(qResponse.StatusCode),
										   qResponse.StatusSeverity);
				return null;
			}

			Interop.QBFC6.IEstimateRetList qList = qResponse.Detail as Interop.QBFC6.IEstimateRetList;
			if(null == qList)
			{
				// invoice does not exist
				return null;
			}

            return CreateEstimate(qList.GetAt(0));
		}

        /// <summary>
        /// Maps a returned estimate into an Invoice marked eModify. Each field is copied only when
        /// the response holds it, so absent ones keep the Invoice's defaults.
        /// </summary>
        protected Invoice CreateEstimate(Interop.QBFC6.IEstimateRet invRet)
        {
            Invoice inv = new Invoice();
            inv.OpType = eOperationType.eModify;

            if (null != invRet.TxnID)
            {
                inv.ID = invRet.TxnID.GetValue();
            }
            if (null != invRet.CustomerRef && null != invRet.CustomerRef.FullName)
            {
                // The whole customer reference goes into Cust.Name, so a Name:JobName value like
                // the one Insert builds is not split back into name and job.
                inv.Cust.Name = invRet.CustomerRef.FullName.GetValue();
            }
            if (null != invRet.BillAddress)
            {
                if (null != invRet.BillAddress.Addr1)
                {
                    inv.Cust.AddrBill.Addr1 = invRet.BillAddress.Addr1.GetValue();
                }
                if (null != invRet.BillAddress.Addr2)
                {
                    inv.Cust.AddrBill.Addr2 = invRet.BillAddress.Addr2.GetValue();
                }
                if (null != invRet.BillAddress.City)
                {
                    inv.Cust.AddrBill.City = invRet.BillAddress.City.GetValue();
                }
                if (null != invRet.BillAddress.State)
                {
                    inv.Cust.AddrBill.State = invRet.BillAddress.State.GetValue();
                }
                if (null != invRet.BillAddress.PostalCode)
                {
                    inv.Cust.AddrBill.Zip = invRet.BillAddress.PostalCode.GetValue();
                }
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
            if (null != invRet.CustomerMsgRef && null != invRet.CustomerMsgRef.FullName)
            {
                inv.CustMessage = invRet.CustomerMsgRef.FullName.GetValue();
            }
            if (null != invRet.Memo)
            {
                inv.Memo = invRet.Memo.GetValue();
            }

            Interop.QBFC6.IOREstimateLineRetList estimateLineRetList = invRet.OREstimateLineRetList;
            if (null != estimateLineRetList)
            {
                for (int i = 0; i < estimateLineRetList.Count; ++i)
                {
                    Interop.QBFC6.IEstimateLineRet qEstimateLineRet = estimateLineRetList.GetAt(i).EstimateLineRet;
                    // A group line has no EstimateLineRet and is skipped.
                    if (null == qEstimateLineRet)
                    {
                        continue;
                    }
                    LineItem item = new LineItem();

                    // The item's full name goes into m_item.Name and the line rate into
                    // m_item.ItemPrice, not into the line's own rate field.
                    if (null != qEstimateLineRet.ItemRef && null != qEstimateLineRet.ItemRef.FullName)
                    {
                        item.m_item.Name = qEstimateLineRet.ItemRef.FullName.GetValue();
                    }
                    if (null != qEstimateLineRet.Desc)
                    {
                        item.m_item.Description = qEstimateLineRet.Desc.GetValue();
                    }
                    if (null != qEstimateLineRet.Quantity)
                    {
                        item.m_dQuantity = qEstimateLineRet.Quantity.GetValue();
                    }
                    if (null != qEstimateLineRet.ORRate && null != qEstimateLineRet.ORRate.Rate)
                    {
                        item.m_item.ItemPrice = qEstimateLineRet.ORRate.Rate.GetValue();
                    }

                    inv.ItemsList.Add(item);
                }
            }

            Interop.QBFC6.ILinkedTxnList qTxns = invRet.LinkedTxnList;

            if (null != qTxns)
            {
                for (int i = 0; i < qTxns.Count; ++i)
                {
                    Interop.QBFC6.ILinkedTxn qLinkedTxn = qTxns.GetAt(i);

                    Transaction tx = new Transaction();

                    if (null != qLinkedTxn.RefNumber)
                    {
                        tx.m_sRefNumber = qLinkedTxn.RefNumber.GetValue();
                    }
                    if (null != qLinkedTxn.Amount)
                    {
                        tx.m_dAmount = qLinkedTxn.Amount.GetValue();
                    }

                }
            }

            return inv;
        }
	}
}
