/*
 * Moves purchase orders between AcctObj objects and QuickBooks through the QBFC message-set API.
 * Each operation takes the shared QBSessionMgr singleton, appends one request to its latest
 * message set, sends it with DoRequests and reads the first response, treating status code 0 as
 * success. Insert and UpdateLineItem copy object fields into add and mod requests, falling back to
 * the line's catalog item for name, description and rate. SelectByModTime runs a date-filtered
 * query and hands each returned order to ParsePO, which builds the AcctObj objects. UpdateLineItem
 * relies on GetID to supply the transaction ID and edit sequence before its mod request is sent.
 */
using System;
using System.Collections;
using System.Xml.XPath;
using Interop.QBFC6;
using AcctObj;
using Core;
using MsgLog;


namespace QuickBooksDP
{
	/// <summary>
	/// Summary description for QBPurchaseOrderDP.
	/// </summary>
	public class QBPurchaseOrderDP : QuickBooksDP
	{
		/// <summary>
		/// Both constructors take the field manager from a throwaway PurchaseOrder, so this
		/// provider shares the field layout of the object type it handles.
		/// </summary>
		public QBPurchaseOrderDP()
		{

			this.m_fieldMgr = new AcctObj.PurchaseOrder().FieldMgr;
		}
		/// <summary>
		/// Same as the default constructor, but also passes InitDP on to the base provider.
		/// </summary>
		public QBPurchaseOrderDP ( bool InitDP ) : base ( InitDP )
		{
			this.m_fieldMgr = new AcctObj.PurchaseOrder().FieldMgr;
		}

		public override bool GetID ( AcctObj.AcctObj obj, out string sListID, out string sEditSeq )
		{
			bool bRet = false;

			AcctObj.PurchaseOrder po = (AcctObj.PurchaseOrder) obj;

			// The outs are cleared first, so a failed query returns false with both set to empty
			// strings.
			sListID = "";
			sEditSeq = "";

			QBSessionMgr sessMgr = QBSessionMgr.Instance();
			IMsgSetRequest requestMsgSet = sessMgr.GetLatestMsgSetRequest();
			IPurchaseOrderQuery poQuery = requestMsgSet.AppendPurchaseOrderQueryRq();            
			// The order is looked up by reference number alone; if several orders match, only the
			// first one returned is used.
			poQuery.ORTxnQuery.RefNumberList.Add(po.RefNumber);

			IMsgSetResponse responseMsgSet = sessMgr.m_SessionManager.DoRequests(requestMsgSet);
			// Only one request was appended, so its response is read at index 0.
			IResponse response = responseMsgSet.ResponseList.GetAt(0);

			if ( response.StatusCode == 0 ) // no error
			{
				IPurchaseOrderRetList poRetList = response.Detail as IPurchaseOrderRetList;
				IPurchaseOrderRet poRet = poRetList.GetAt(0);

				sListID = poRet.TxnID.GetValue();
				sEditSeq = poRet.EditSequence.GetValue();

				bRet = true;
			}
			return bRet;
		}

		public override bool Insert(AcctObj.AcctObj obj)
		{
			bool bRet = true;
	
			AcctObj.PurchaseOrder po = obj as AcctObj.PurchaseOrder;

			MsgLog.MsgLog.AddMessage(String.Format("adding PO for '{0}'",po.Vendor.FullName));

			// An order with no lines is rejected before any request is built; it returns false but
			// sets no ErrorMsg.
			if ( po.LineItems.Count == 0 )
			{
				MsgLog.MsgLog.AddMessage(String.Format("PO has 0 line items -- skipping"));
				return false; // dont add
			}

			QBSessionMgr sessMgr = QBSessionMgr.Instance();
			IMsgSetRequest requestMsgSet = sessMgr.GetLatestMsgSetRequest();

			IPurchaseOrderAdd poAdd = requestMsgSet.AppendPurchaseOrderAddRq();

			// An empty string means the field is unset, so such fields are left out of the request
			// entirely.
			if ( !po.Vendor.FullName.Equals("") )
				poAdd.VendorRef.FullName.SetValue(po.Vendor.FullName);
			if ( !po.TxnDate.Equals("") )
				poAdd.TxnDate.SetValue(po.TxnDate);
			if ( !po.RefNumber.Equals("") )
				poAdd.RefNumber.SetValue(po.RefNumber);
			if ( !po.Memo.Equals("") )
				poAdd.Memo.SetValue(po.Memo);
			if ( !po.VendorMsg.Equals("") )
				poAdd.VendorMsg.SetValue( po.VendorMsg );

			for ( int i = 0; i < po.LineItems.Count; i++ )
			{
				AcctObj.POLineItem item = po.LineItems[i] as AcctObj.POLineItem;
				IPurchaseOrderLineAdd lineItemAdd = poAdd.ORPurchaseOrderLineAddList.Append().PurchaseOrderLineAdd;

				if ( !item.Customer.FullName.Equals("") )
					lineItemAdd.CustomerRef.FullName.SetValue(item.Customer.FullName);
				// If the line's item has no FullName, its short Name is sent in the FullName slot
				// instead.
				if ( !item.Item.FullName.Equals("") )
					lineItemAdd.ItemRef.FullName.SetValue(item.Item.FullName);
				else
				{
					MsgLog.MsgLog.AddMessage("Purchase Order line item: No FullName found, using Name");
					lineItemAdd.ItemRef.FullName.SetValue(item.Item.Name);
				}
				lineItemAdd.Quantity.SetValue(item.Qty);
				// The description falls back to the catalog item's own description; if both are
				// empty, no Desc is sent.
				if ( string.Empty == item.Description )
				{
					if ( !item.Item.Description.Equals("") )
						lineItemAdd.Desc.SetValue(item.Item.Description);
				}
				else
					lineItemAdd.Desc.SetValue(item.Description);

				// A rate of zero counts as unset: Rate 0 with ItemCost 4.50 sends 4.50, while Rate
				// 3 sends 3. A zero rate therefore can't be sent through this path.
				if ( 0 == item.Rate )
					lineItemAdd.Rate.SetValue(item.Item.ItemCost);
				else
					lineItemAdd.Rate.SetValue(item.Rate);
			}
			
			// do the request
			IMsgSetResponse responseMsgSet = sessMgr.m_SessionManager.DoRequests(requestMsgSet);
			IResponse response = responseMsgSet.ResponseList.GetAt(0);

			// On failure the status message, code and severity are kept in ErrorMsg and logged,
			// and false is returned.
			if ( response.StatusCode != 0 ) // 0 code means no errors, otherwise get error
			{
				this.ErrorMsg = String.Format("An error occured importing PO -- Error info: Detail={0}, Status={1}, Code={2}",
					response.StatusMessage,Convert.ToString(response.StatusCode),response.StatusSeverity);

				MsgLog.MsgLog.AddMessage(this.ErrorMsg);
				bRet = false;
			}
			
			return bRet;
		}

		/// <summary>
		/// Builds a mod request that changes a single line, identified by item.ID, on an existing
		/// order; GetID must succeed first or nothing is sent.
		/// </summary>
		public bool UpdateLineItem(AcctObj.POLineItem item)
		{
			bool bRet = true;
	
			QBSessionMgr sessMgr = QBSessionMgr.Instance();
			IMsgSetRequest requestMsgSet = sessMgr.GetLatestMsgSetRequest();

			IPurchaseOrderMod poMod = requestMsgSet.AppendPurchaseOrderModRq();

            // the one line to modify
            IORPurchaseOrderLineMod purchaseOrderLineMod = poMod.ORPurchaseOrderLineModList.Append();

            string sTxnID = "";
            string sEditSeq = "";

            if ( !GetID(item, out sTxnID, out sEditSeq) )
            {
                return false;
            }

            // GetID gives the order's TxnID and EditSequence; the line is named by its own ID.
            poMod.TxnID.SetValue(sTxnID);
            poMod.EditSequence.SetValue(sEditSeq);
            // The line being changed is named by item.ID, sent as its TxnLineID.
            purchaseOrderLineMod.PurchaseOrderLineMod.TxnLineID.SetValue(item.ID);

            // Customer, item name, description and rate follow the same fallback rules as Insert.
            if (!item.Customer.FullName.Equals(""))
                purchaseOrderLineMod.PurchaseOrderLineMod.CustomerRef.FullName.SetValue(item.Customer.FullName);
			if ( !item.Item.FullName.Equals("") )
                purchaseOrderLineMod.PurchaseOrderLineMod.ItemRef.FullName.SetValue(item.Item.FullName);
			else
			{
				MsgLog.MsgLog.AddMessage("Purchase Order line item: No FullName found, using Name");
				purchaseOrderLineMod.PurchaseOrderLineMod.ItemRef.FullName.SetValue(item.Item.Name);
			}
			purchaseOrderLineMod.PurchaseOrderLineMod.Quantity.SetValue(item.Qty);
			if ( string.Empty == item.Description )
			{
				if ( !item.Item.Description.Equals("") )
                    purchaseOrderLineMod.PurchaseOrderLineMod.Desc.SetValue(item.Item.Description);
			}
			else
                purchaseOrderLineMod.PurchaseOrderLineMod.Desc.SetValue(item.Description);

			if ( 0 == item.Rate )
                purchaseOrderLineMod.PurchaseOrderLineMod.Rate.SetValue(item.Item.ItemCost);
			else
                purchaseOrderLineMod.PurchaseOrderLineMod.Rate.SetValue(item.Rate);

             // do the request
			IMsgSetResponse responseMsgSet = sessMgr.m_SessionManager.DoRequests(requestMsgSet);
			IResponse response = responseMsgSet.ResponseList.GetAt(0);

			if ( response.StatusCode != 0 ) // 0 code means no errors, otherwise get error
			{
				this.ErrorMsg = String.Format("An error occured updating PO line item -- Error info: Detail={0}, Status={1}, Code={2}",
					response.StatusMessage,Convert.ToString(response.StatusCode),response.StatusSeverity);

				MsgLog.MsgLog.AddMessage(this.ErrorMsg);
				bRet = false;
			}
			return bRet;
		}

		public override bool Update(AcctObj.AcctObj obj)
		{
			return true;
		}

		public override ArrayList SelectAll()
		{
			// The early fixed start date makes the modified-date range reach back far enough to
			// cover all orders up to now.
			return SelectByModTime(DateTime.Parse("1/1/1985"),DateTime.Now,false);
		}

		public override AcctObj.AcctObj Select(string sID)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public override ArrayList SelectByModTime(DateTime dtStart, DateTime dtEnd, bool bActiveOnly)
		{
			ArrayList poList = new ArrayList();

			QBSessionMgr sessMgr = QBSessionMgr.Instance();
			IMsgSetRequest requestMsgSet = sessMgr.GetLatestMsgSetRequest();

			IPurchaseOrderQuery query = requestMsgSet.AppendPurchaseOrderQueryRq();
			query.ORTxnQuery.TxnFilter.ORDateRangeFilter.ModifiedDateRangeFilter.FromModifiedDate.SetValue(dtStart,false);
			query.ORTxnQuery.TxnFilter.ORDateRangeFilter.ModifiedDateRangeFilter.ToModifiedDate.SetValue(dtEnd, false);
			// Line items must be requested here, otherwise ParsePO would find no lines to copy.
			query.IncludeLineItems.SetValue(true);

			IMsgSetResponse responseMsgSet = sessMgr.m_SessionManager.DoRequests(requestMsgSet);
			IResponse response = responseMsgSet.ResponseList.GetAt(0);

			// On error, ErrorMsg gets the short status message and ErrorMsgVerbose the detail,
			// which is logged. The caller still receives an empty list, the same result as a query
			// with no matches, so only ErrorMsg tells the two apart.
			if ( response.StatusCode != 0 )
			{
				this.ErrorMsg = String.Format("{0}", response.StatusMessage);
				this.ErrorMsgVerbose = String.Format("Error info: Detail={0}, Status={1}, Code={2}",
					response.Detail,Convert.ToString(response.StatusCode),response.StatusSeverity);

				MsgLog.MsgLog.AddMessage(this.ErrorMsgVerbose);
				return poList;
			}

			IPurchaseOrderRetList poRetList = response.Detail as IPurchaseOrderRetList;

			// iterate
			for ( int i = 0; i < poRetList.Count; i++ )
			{
				IPurchaseOrderRet poRet = poRetList.GetAt(i);

				// Each returned order is converted in turn, keeping the order in which the
				// response lists them.
				poList.Add(ParsePO(poRet));
			}
			return poList;
		}

		protected AcctObj.PurchaseOrder ParsePO ( IPurchaseOrderRet poRet )
		{
			AcctObj.PurchaseOrder po = new AcctObj.PurchaseOrder();

			// Optional fields come back null when absent; each one is checked, so a missing field
			// keeps the PurchaseOrder default.
			if ( null != poRet.TxnDate )
				po.TxnDate = poRet.TxnDate.GetValue();
			if ( null != poRet.RefNumber )
				po.RefNumber = poRet.RefNumber.GetValue();
			if ( null != poRet.Memo )
				po.Memo = poRet.Memo.GetValue();
			if ( null != poRet.VendorMsg )
				po.VendorMsg = poRet.VendorMsg.GetValue();
			if ( null != poRet.VendorRef )
			{
				po.Vendor.FullName = poRet.VendorRef.FullName.GetValue();
				po.Vendor.ID = poRet.VendorRef.ListID.GetValue();

				QBVendorDP vendDP = new QBVendorDP();
				// The vendor is replaced by the record QBVendorDP.Select returns for the ListID,
				// so the FullName and ID copied just above are overwritten by that result.
				po.Vendor = vendDP.Select(po.Vendor.ID) as Vendor;
			}

			// can refer to multiple different line item types
			// but they should all be ORPurchaseOrderLineRet according to spec
			for ( int i = 0; i < poRet.ORPurchaseOrderLineRetList.Count; i++ )
			{
				// Each entry of the list can hold either a plain line or a group line, so the
				// plain line is read out of its wrapper.
				IPurchaseOrderLineRet itemRet = poRet.ORPurchaseOrderLineRetList.GetAt(i).PurchaseOrderLineRet;
				// A group line has no PurchaseOrderLineRet and is skipped.
				if ( null == itemRet )
					continue;

				POLineItem item = new POLineItem();

				if ( null != itemRet.Quantity )
					item.Qty = itemRet.Quantity.GetValue();

				if ( null != itemRet.Rate ) 
					item.Rate = itemRet.Rate.GetValue();

				if ( null != itemRet.Desc )
					item.Description = itemRet.Desc.GetValue();

				if ( null != itemRet.CustomerRef )
				{
					item.Customer.FullName = itemRet.CustomerRef.FullName.GetValue();
					item.Customer.ID = itemRet.CustomerRef.ListID.GetValue();
				}

				// Customer and item references are each copied as both FullName and ListID when
				// present.
				if ( null != itemRet.ItemRef )
				{
					item.Item.FullName = itemRet.ItemRef.FullName.GetValue();
					item.Item.ID = itemRet.ItemRef.ListID.GetValue();

					// this is a bit of a slothful approach, but lets just
					// reselect the item in order to get the ItemType
					QBItemDP itemDP = new QBItemDP();
					string sListID;
					string sEditSeq;
					eItemType eType;

					itemDP.GetID(item.Item,out sListID, out sEditSeq, out eType);

					item.Item.ItemType = eType;
				}
				po.LineItems.Add(item);
			}

			return po;
		}

	}
}
