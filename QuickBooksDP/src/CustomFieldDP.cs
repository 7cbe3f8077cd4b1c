/*
 * Writes one custom field (data extension) value back to QuickBooks through the shared session.
 * Update casts the object to DataExtField and builds a single modify request from its name, value
 * and ID. It sends the request and reads the status of the first response. The field's Type
 * decides whether the value is tied to an item-receipt transaction or to a customer list entry.
 * Delete defers to the base class, and the other data-provider operations throw.
 */
using System;
using System.Collections;
using AcctObj;
using Interop.QBFC6;

namespace QuickBooksDP
{
	public class CustomFieldDP : QuickBooksDP
	{
		public override bool Update(AcctObj.AcctObj obj)
		{
			// obj must be a DataExtField; any other type leaves mf null, and the first member
			// access below throws NullReferenceException.
			DataExtField mf = obj as DataExtField;

			bool bSuccess = true;
			
			// get latest version of request
			QBSessionMgr sessionMgr = QBSessionMgr.Instance();
			// The modify request is appended to whatever set GetLatestMsgSetRequest returns from
			// the session singleton.
			IMsgSetRequest requestMsgSet = sessionMgr.GetLatestMsgSetRequest();

			// modify data extension request
			IDataExtMod DataExtModRq = requestMsgSet.AppendDataExtModRq();			
			DataExtModRq.DataExtName.SetValue(mf.FullName);
			DataExtModRq.DataExtValue.SetValue(mf.Value);
			// The owner ID is fixed at "0" for every update, whatever the field.
			DataExtModRq.OwnerID.SetValue("0");

			// set transaction or list-based extension info
			if (mf.Type == DataExtField.eExtFieldType.eTxn)
			{
				// A transaction field ties the value to an item receipt by TxnID. Every other Type
				// falls to the else branch and ties it to a customer by ListID, so mf.ID must be
				// the matching kind of identifier.
				DataExtModRq.ORListTxn.TxnDataExt.TxnDataExtType.SetValue(ENTxnDataExtType.tdetItemReceipt);
				DataExtModRq.ORListTxn.TxnDataExt.TxnID.SetValue(mf.ID);
			}
			else
			{
				DataExtModRq.ORListTxn.ListDataExt.ListDataExtType.SetValue(ENListDataExtType.ldetCustomer);
				DataExtModRq.ORListTxn.ListDataExt.ListObjRef.ListID.SetValue(mf.ID);
			}

			IMsgSetResponse responseMsgSet = sessionMgr.m_SessionManager.DoRequests(requestMsgSet);

			// Verify status code - modify data extension must be 0 or 3100 (if data extension already exists)
			IResponse response = responseMsgSet.ResponseList.GetAt(0);
			// Only the first response is read, matching the single request appended above.
			int statusCode = response.StatusCode;
			// 3100 is accepted as success here, so a failed check on an already-existing value is
			// not reported.
			if ((statusCode != 0)&&(3100 != statusCode))
			{
				ErrorMsg = String.Format("Error info: Detail={0}, Status={1}, Code={2}, Message={3}", response.Detail, Convert.ToString(response.StatusCode), response.StatusSeverity, response.StatusMessage);
				bSuccess = false;
			}

			return bSuccess;
		}

		public override bool Delete(string sID)
		{
			return base.Delete (sID);
		}

		#region not-implemented members of QuickBooksDP
		
		public override bool GetID(AcctObj.AcctObj obj, out string sListID, out string sEditSeq)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public override bool Insert(AcctObj.AcctObj obj)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public override AcctObj.AcctObj Select(string sID)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public override ArrayList SelectAll()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public CustomFieldDP()
		{
		}
		#endregion
	}
}
