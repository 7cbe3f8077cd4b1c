/*
 * Reads and adds customer-message list entries in QuickBooks through the QBFC6 session singleton.
 * Each operation takes the message set request from QBSessionMgr, appends one add or query
 * request, sends it with DoRequests and reads only the first response in the list. Insert sends a
 * message's FullName as its name. GetID looks a message up by full name and returns its list ID
 * and edit sequence. SelectAll turns query results into AcctObjRef objects, while Update, Select
 * and Delete throw.
 */
using System;
using System.Collections;

using AcctObj;

namespace QuickBooksDP
{
	/// <summary>
	/// Customer message data provider.  Allows import of custom messages used in transactions.
	/// </summary>
	public class CustomerMsgDP : QuickBooksDP
	{
		public CustomerMsgDP()
		{
		}

		/// <summary>
		/// When Exists reports the object, returns true without sending anything; otherwise sends
		/// one CustomerMsgAdd carrying the whole FullName.
		/// </summary>
		public override bool Insert(AcctObj.AcctObj obj)
		{
			AcctObjRef or = obj as AcctObjRef;
			bool bRet = true;

			if(Exists(obj))
			{
				// can't have duplicate items in QB
				return true;
			}

			QBSessionMgr mgr = QBSessionMgr.Instance();
			Interop.QBFC6.IMsgSetRequest msgRequest = mgr.GetLatestMsgSetRequest();
			Interop.QBFC6.ICustomerMsgAdd qbCustMsg = msgRequest.AppendCustomerMsgAddRq();

			// send the entire string as the name
			qbCustMsg.Name.SetValue( or.FullName );

			// submit request
			Interop.QBFC6.IMsgSetResponse ret = mgr.m_SessionManager.DoRequests(msgRequest);
			Interop.QBFC6.IResponse qResponse = ret.ResponseList.GetAt(0);
			int iStatusCode = qResponse.StatusCode;

			// Status 0 and 3100 both count as success; any other code fills ErrorMsg with the
			// response detail, status, severity and message and makes the result false.
			if(iStatusCode != 0 && 3100 != iStatusCode)
			{
				ErrorMsg = string.Format("Error info: Detail={0}, Status={1}, Code={2}, Message={3}",
										   qResponse.Detail,
										   Convert.ToString(qResponse.StatusCode),
										   qResponse.StatusSeverity,
										   qResponse.StatusMessage);
				bRet = false;
			}

			return bRet;
		}

		public override bool Update(AcctObj.AcctObj obj)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Both out values start empty and are filled only when the query by FullName returns
		/// status 0, from the first message in the returned list; any other status returns false
		/// with them still empty.
		/// </summary>
		public override bool GetID(AcctObj.AcctObj obj, out string sListID, out string sEditSeq)
		{
			bool bRet = false;
			AcctObjRef aor = obj as AcctObjRef;
			sListID = "";
			sEditSeq = "";

			QBSessionMgr mgr = QBSessionMgr.Instance();
			Interop.QBFC6.IMsgSetRequest msgRequest = mgr.GetLatestMsgSetRequest();

            Interop.QBFC6.ICustomerMsgQuery CustQuery = msgRequest.AppendCustomerMsgQueryRq();
			CustQuery.ORListQuery.FullNameList.Add(aor.FullName);

			// submit request
			Interop.QBFC6.IMsgSetResponse ret = mgr.m_SessionManager.DoRequests(msgRequest);
			Interop.QBFC6.IResponse qResponse = ret.ResponseList.GetAt(0);
			int iStatusCode = qResponse.StatusCode;

			if(iStatusCode == 0)
			{
				Interop.QBFC6.ICustomerMsgRetList qcmRetList = qResponse.Detail as Interop.QBFC6.ICustomerMsgRetList;
				Interop.QBFC6.ICustomerMsgRet qcmRet = qcmRetList.GetAt(0);
				sListID = qcmRet.ListID.GetValue();
				sEditSeq = qcmRet.EditSequence.GetValue();
				bRet = true;
			}

			return bRet;
		}

		/// <summary>
		/// bActiveOnly picks the ActiveOnly filter, otherwise All. On a non-zero status it returns
		/// an empty list, with the status message in ErrorMsg and the detail, status and severity
		/// in ErrorMsgVerbose, which is also logged.
		/// </summary>
		public ArrayList SelectAll(bool bActiveOnly)
		{
			ArrayList list = new ArrayList();

			QBSessionMgr mgr = QBSessionMgr.Instance();
			Interop.QBFC6.IMsgSetRequest msgRequest = mgr.GetLatestMsgSetRequest();

            Interop.QBFC6.ICustomerMsgQuery CustQuery = msgRequest.AppendCustomerMsgQueryRq();
            if (bActiveOnly)
                CustQuery.ORListQuery.ListFilter.ActiveStatus.SetValue(Interop.QBFC6.ENActiveStatus.asActiveOnly);
            else
                CustQuery.ORListQuery.ListFilter.ActiveStatus.SetValue(Interop.QBFC6.ENActiveStatus.asAll);

			// submit request
			Interop.QBFC6.IMsgSetResponse ret = mgr.m_SessionManager.DoRequests(msgRequest);
			Interop.QBFC6.IResponse qResponse = ret.ResponseList.GetAt(0);
			int iStatusCode = qResponse.StatusCode;

			if(iStatusCode != 0)
			{
                ErrorMsg = string.Format("{0}",qResponse.StatusMessage);
                
                ErrorMsgVerbose = string.Format("Error info: Detail={0}, Status={1}, Code={2}",
                                                   qResponse.Detail,
                                                   Convert.ToString(qResponse.StatusCode),
                                                   qResponse.StatusSeverity);
                MsgLog.MsgLog.AddMessage(ErrorMsgVerbose);
				return list;
			}

			Interop.QBFC6.ICustomerMsgRetList qcmRetList = qResponse.Detail as Interop.QBFC6.ICustomerMsgRetList;
			for(int i = 0; i < qcmRetList.Count; ++i)
			{
				Interop.QBFC6.ICustomerMsgRet qcmRet = qcmRetList.GetAt(i);
				AcctObjRef aor = new AcctObjRef();
				// ListID and Name are copied only when the response holds them, so an absent one
				// leaves that field of the new AcctObjRef at its default.
				if(null != qcmRet.ListID)
				{
					aor.ID = qcmRet.ListID.GetValue();
				}
				if(null != qcmRet.Name)
				{
					aor.FullName = qcmRet.Name.GetValue();
				}
				list.Add(aor);
			}

			return list;
		}

		/// <summary>
		/// The parameterless overload returns active messages only.
		/// </summary>
		public override ArrayList SelectAll()
		{
			return this.SelectAll(true);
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
