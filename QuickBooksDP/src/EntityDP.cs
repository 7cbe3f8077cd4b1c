/*
 * Reads the QuickBooks entity list (customers, vendors, other names and employees) through the
 * shared session and turns entries into lightweight references. SelectAll sends one entity query
 * filtered by active status and maps each returned record to an AcctObjRef holding its ListID and
 * name; the parameterless overload asks for active entities only. GetID looks up one entity by
 * full name and reports its ListID and edit sequence. Insert, Update and Select throw.
 */
using System;
using System.Collections;
using Interop.QBFC6;
using AcctObj;
using MsgLog;

namespace QuickBooksDP
{
	public class EntityDP : QuickBooksDP
	{
        #region Construction
        public EntityDP() {}
        public EntityDP(bool InitDP) : base(InitDP){}
        #endregion

        #region Select
        public override ArrayList SelectAll()
		{
			return SelectAll(true);
		}

		public ArrayList SelectAll(bool bActiveOnly)
		{
			ArrayList arrObjs = new ArrayList();
			QBSessionMgr sessionMgr = QBSessionMgr.Instance();
			IMsgSetRequest  requestMsgSet = sessionMgr.GetLatestMsgSetRequest();
		
			IEntityQuery EntityQuery = requestMsgSet.AppendEntityQueryRq();
			if (bActiveOnly)
				EntityQuery.ORListQuery.ListFilter.ActiveStatus.SetValue(ENActiveStatus.asActiveOnly);
			else
				EntityQuery.ORListQuery.ListFilter.ActiveStatus.SetValue(ENActiveStatus.asAll);

			IMsgSetResponse responseMsgSet = sessionMgr.m_SessionManager.DoRequests(requestMsgSet);

			// Verify status code
			IResponse response = responseMsgSet.ResponseList.GetAt(0);
			int statusCode = response.StatusCode;
			// On a non-zero status the error is stored in ErrorMsg and logged, and an empty list
			// is returned. ErrorMsg is therefore what separates a failed query from one with no
			// matches.
			if (statusCode != 0)
			{
				ErrorMsg = string.Format("Error info: Detail={0}, Status={1}, Code={2}", response.Detail, Convert.ToString(response.StatusCode), response.StatusSeverity);
				MsgLog.MsgLog.AddMessage(ErrorMsg);
				return arrObjs;
			}
		
			IOREntityRetList EntityRetList = response.Detail as IOREntityRetList;
			for (int i=0; i<EntityRetList.Count; i++)
			{
				// ortype tells which record kind this entry holds, and it drives the switch below.
				ENOREntityRet value = EntityRetList.GetAt(i).ortype;
				
				IOREntityRet EntityRet = EntityRetList.GetAt(i);
				AcctObjRef objRef = new AcctObjRef();

				// Customers contribute FullName, while other names and vendors contribute Name.
				// Any other ortype, such as an employee, matches no case, so an AcctObjRef with
				// its default ID and name is still added.
				switch (value)
				{
					case ENOREntityRet.orCustomer:
						ICustomerRet customer = EntityRet.CustomerRet;
						objRef.ID = customer.ListID.GetValue();
						objRef.FullName = customer.FullName.GetValue();
						break;
					case ENOREntityRet.orOtherName:
						IOtherNameRet otherName = EntityRet.OtherNameRet;
						objRef.ID = otherName.ListID.GetValue();
						objRef.FullName = otherName.Name.GetValue();
						break;
					case ENOREntityRet.orVendor:
						IVendorRet vendor = EntityRet.VendorRet;
						objRef.ID = vendor.ListID.GetValue();
						objRef.FullName = vendor.Name.GetValue();
						break;
				}

				arrObjs.Add(objRef);
			}

			return arrObjs;
		}
        #endregion

        public override bool GetID(AcctObj.AcctObj obj, out string sListID, out string sEditSeq)
		{
			// Both outputs start empty so that every early return leaves them defined.
			bool bSuccess = true;
			sListID = "";
			sEditSeq = "";

			QBSessionMgr sessionMgr = QBSessionMgr.Instance();
			IMsgSetRequest  requestMsgSet = sessionMgr.GetLatestMsgSetRequest();
		
			IEntityQuery EntityQuery = requestMsgSet.AppendEntityQueryRq();
			// Filtering by obj.FullName makes the first returned entity the one whose ListID and
			// EditSequence are reported.
			EntityQuery.ORListQuery.FullNameList.Add(obj.FullName);
			IMsgSetResponse responseMsgSet = sessionMgr.m_SessionManager.DoRequests(requestMsgSet);

			// Verify status code
			IResponse response = responseMsgSet.ResponseList.GetAt(0);
			int statusCode = response.StatusCode;
			// A non-zero status returns false with ErrorMsg set. A response whose Detail is not an
			// entity list returns false without setting ErrorMsg.
			if (statusCode != 0)
			{
				ErrorMsg = string.Format("Error info: Detail={0}, Status={1}, Code={2}", response.StatusMessage, Convert.ToString(response.StatusCode), response.StatusSeverity);
				return false;
			}
			
			IOREntityRetList EntityRetList = response.Detail as IOREntityRetList;
            if (EntityRetList == null)
                return false;

            // Only the first entity is read. Its record kinds are tried in the order customer,
            // employee, other name, vendor. If none is present, the outputs are reset to empty and
            // false is returned.
            if (EntityRetList.GetAt(0).CustomerRet != null)
			{
				sListID = EntityRetList.GetAt(0).CustomerRet.ListID.GetValue();
				sEditSeq = EntityRetList.GetAt(0).CustomerRet.EditSequence.GetValue();
			}
			else if (EntityRetList.GetAt(0).EmployeeRet != null)
			{
				sListID = EntityRetList.GetAt(0).EmployeeRet.ListID.GetValue();
				sEditSeq = EntityRetList.GetAt(0).EmployeeRet.EditSequence.GetValue();
			}
			else if (EntityRetList.GetAt(0).OtherNameRet != null)
			{
				sListID = EntityRetList.GetAt(0).OtherNameRet.ListID.GetValue();
				sEditSeq = EntityRetList.GetAt(0).OtherNameRet.EditSequence.GetValue();
			}
			else if (EntityRetList.GetAt(0).VendorRet != null)
			{
				sListID = EntityRetList.GetAt(0).VendorRet.ListID.GetValue();
				sEditSeq = EntityRetList.GetAt(0).VendorRet.EditSequence.GetValue();
			}
			else
			{
				sListID = "";
				sEditSeq = "";
				bSuccess = false;
			}

			return bSuccess;
		}

		public override bool Insert(AcctObj.AcctObj obj)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public override bool Update(AcctObj.AcctObj obj)
		{
			throw new Exception("The method or operation is not implemented.");
		}


		public override AcctObj.AcctObj Select(string sID)
		{
			throw new Exception("The method or operation is not implemented.");
		}
	}
}
