/*
 * Lists QuickBooks sales reps as AcctObjRef references through the shared session. SelectAll(bool)
 * sends one sales-rep query filtered by active status. It turns each returned rep into a reference
 * holding its ListID and initials; the parameterless overload asks for active reps only. The other
 * data-provider operations throw.
 */
using System;
using System.Collections;
using Interop.QBFC6;
using AcctObj;
using MsgLog;

namespace QuickBooksDP
{
	public class SalesRepDP : QuickBooksDP
	{
		#region IDataProvider Members
		
		public override bool GetID(AcctObj.AcctObj obj, out string sListID, out string sEditSeq)
		{
			throw new Exception("The method or operation is not implemented.");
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

		#region Select
		public ArrayList SelectAll(bool bActiveOnly)
		{
			ArrayList arrObjs = new ArrayList();
			QBSessionMgr sessionMgr = QBSessionMgr.Instance();
			IMsgSetRequest  requestMsgSet = sessionMgr.GetLatestMsgSetRequest();
		
			ISalesRepQuery salesRepQuery = requestMsgSet.AppendSalesRepQueryRq();
			// Passing false for bActiveOnly widens the filter to all reps, inactive ones included.
			if (bActiveOnly)
				salesRepQuery.ORListQuery.ListFilter.ActiveStatus.SetValue(ENActiveStatus.asActiveOnly);
			else
				salesRepQuery.ORListQuery.ListFilter.ActiveStatus.SetValue(ENActiveStatus.asAll);

			IMsgSetResponse responseMsgSet = sessionMgr.m_SessionManager.DoRequests(requestMsgSet);

			// Verify status code
			IResponse response = responseMsgSet.ResponseList.GetAt(0);
			int statusCode = response.StatusCode;
			// A non-zero status leaves the short message in ErrorMsg, logs the verbose form and
			// returns an empty list, the same shape as a query that finds no reps.
			if (statusCode != 0)
			{
				ErrorMsg = "" + response.StatusMessage;
				ErrorMsgVerbose = "" + string.Format("Error info: Detail={0}, Status={1}, Code={2}", response.Detail, Convert.ToString(response.StatusCode), response.StatusSeverity);
				MsgLog.MsgLog.AddMessage(ErrorMsgVerbose);
				return arrObjs;
			}
		
			// The ListID and the initials that name the rep in references are both the rep's own.
			ISalesRepRetList salesRepRet = response.Detail as ISalesRepRetList;
			for (int i=0; i<salesRepRet.Count; i++)
			{
				ISalesRepRet salesRep = salesRepRet.GetAt(i);
				AcctObjRef objRef = new AcctObjRef();
				// Missing ListID or initials leave that field at its AcctObjRef default, and the
				// rep is still added.
				if (salesRep.ListID != null)
					objRef.ID = salesRep.ListID.GetValue();
				if (salesRep.Initial != null)
					objRef.FullName = salesRep.Initial.GetValue();

				arrObjs.Add(objRef);
			}

			return arrObjs;
		}

		/// <summary>
		/// Defaults to active reps only.
		/// </summary>
		public override ArrayList SelectAll()
		{
			return SelectAll(true);
		}
		#endregion		
		#endregion

		public SalesRepDP()
		{
		}
	}
}
