/*
 * Creates item receipts in QuickBooks from Expense objects. Insert fills one item-receipt add
 * request through the session singleton with vendor, memo, reference number and date. It then adds
 * one item line per ItemLineItem, carrying item, description, quantity, cost, customer, billable
 * status and class. It sends the request and turns a non-zero status on the first response into an
 * ErrorMsg and a false result. Exists returns false, and the remaining operations throw.
 */
using System;
using System.Collections;
using AcctObj;
using Interop.QBFC6;

namespace QuickBooksDP
{
	public class ItemReceiptDP : QuickBooksDP
	{
		public ItemReceiptDP() {}


		public override bool Exists(AcctObj.AcctObj obj)
		{
			return false;
		}


		public override bool Insert(AcctObj.AcctObj obj)
		{
			// obj must be an Expense; any other type makes ap null, and the first member access
			// throws.
			Expense ap = obj as Expense;

			bool bSuccess = true;
			QBSessionMgr sessionMgr = QBSessionMgr.Instance();
			IMsgSetRequest requestMsgSet = sessionMgr.GetLatestMsgSetRequest();

			// Exists returns false in this class, so this branch runs only when a derived class
			// overrides Exists.
			if (Exists(ap))
			{
				ErrorMsg = String.Format("Bill {0} for {1} already exists...skipping insertion", ap.RefNumber, ap.VendorRef.FullName);
				return false;
			}

			IItemReceiptAdd billAdd = requestMsgSet.AppendItemReceiptAddRq();

			// Each reference below prefers the ListID when one is known and falls back to the full
			// name.
			if (string.Empty != ap.VendorRef.ID)
			{
				billAdd.VendorRef.ListID.SetValue(ap.VendorRef.ID);
			}
			else
			{
				billAdd.VendorRef.FullName.SetValue(ap.VendorRef.FullName);
			}

			// The memo and reference number are left out of the request when they are empty.
			if (string.Empty != ap.Memo)
			{
				billAdd.Memo.SetValue(ap.Memo);
			}

			if (string.Empty != ap.RefNumber)
			{
				billAdd.RefNumber.SetValue(ap.RefNumber);
			}

			billAdd.TxnDate.SetValue(ap.TxnDate);

			for (int i = 0; i < ap.ItemLineItems.Count; i++)
			{
				IORItemLineAdd itemAdd = billAdd.ORItemLineAddList.Append();
				ItemLineItem item = ap.ItemLineItems[i];

				// When the item has an ItemRef ID, both the ListID and the ItemRef name are sent.
				// Without an ID, the line item's own FullName is used, not ItemRef.FullName.
				if (string.Empty != item.ItemRef.ID)
				{
					itemAdd.ItemLineAdd.ItemRef.ListID.SetValue(item.ItemRef.ID);
					itemAdd.ItemLineAdd.ItemRef.FullName.SetValue(item.ItemRef.FullName);
				}
				else
				{
					itemAdd.ItemLineAdd.ItemRef.FullName.SetValue(item.FullName);
				}

				if (string.Empty != item.Description)
				{
					itemAdd.ItemLineAdd.Desc.SetValue(item.Description);
				}

				itemAdd.ItemLineAdd.Quantity.SetValue(item.Quantity);
				itemAdd.ItemLineAdd.Cost.SetValue(item.Cost);

				// Customer and class references are left out entirely when both their ID and name
				// are empty.
				if (string.Empty != item.CustomerRef.ID)
				{
					itemAdd.ItemLineAdd.CustomerRef.ListID.SetValue(item.CustomerRef.ID);
				}
				else if (string.Empty != item.CustomerRef.FullName)
				{
					itemAdd.ItemLineAdd.CustomerRef.FullName.SetValue(item.CustomerRef.FullName);
				}

				// Billable status is always set explicitly, whichever way the flag points.
				if (!item.IsBillable)
				{
					itemAdd.ItemLineAdd.BillableStatus.SetValue(ENBillableStatus.bsNotBillable);
				}
				else
				{
					itemAdd.ItemLineAdd.BillableStatus.SetValue(ENBillableStatus.bsBillable);
				}

				if (string.Empty != item.ClassRef.ID)
				{
					itemAdd.ItemLineAdd.ClassRef.ListID.SetValue(item.ClassRef.ID);
				}
				else if (string.Empty != item.ClassRef.FullName)
				{
					itemAdd.ItemLineAdd.ClassRef.FullName.SetValue(item.ClassRef.FullName);
				}
			}

			// Submit request and get response
			IMsgSetResponse responseMsgSet = sessionMgr.m_SessionManager.DoRequests(requestMsgSet);

			// Verify status code
			IResponse response = responseMsgSet.ResponseList.GetAt(0);
			int statusCode = response.StatusCode;
			if (statusCode != 0)
			{
				// The message names the vendor, then the status message, code and severity of the
				// first response.
				ErrorMsg = String.Format("Error info: bill not entered for {0} -- Detail={1}, Status={2}, Code={3}", ap.VendorRef.FullName, response.StatusMessage, Convert.ToString(response.StatusCode), response.StatusSeverity);
				bSuccess = false;
			}

			return bSuccess;
		}


		public override bool Update(AcctObj.AcctObj obj)
		{
			throw new Exception("The method or operation is not implemented.");
		}



		public override bool GetID(AcctObj.AcctObj obj, out string sListID, out string sEditSeq)
		{
			throw new Exception("The method or operation is not implemented.");
		}


		public override ArrayList SelectAll()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public override AcctObj.AcctObj Select(string sID)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public override bool Delete(string sID)
		{
			throw new Exception("The method or operation is not implemented.");
		}
	}
}
