/*
 * Sends one general summary report query to QuickBooks through the shared session manager and
 * writes the report to the message log. Select ignores its ID argument and always asks for Profit
 * and Loss by Class, with active columns and non-zero rows only. It returns null both on error and
 * on success, so the result is seen only in the log. The other overrides throw an Exception.
 */
using System;
using System.Collections;
using System.Resources;
using System.Windows.Forms;
using Interop.QBFC6;
using AcctObj;

namespace QuickBooksDP
{
	public class ReportDP : QuickBooksDP
	{
		/// <summary>
		/// Builds the query on the session manager's latest request set, sends it, and reads only
		/// the first response. On failure it sets ErrorMsg and ErrorMsgVerbose and logs the verbose
		/// text.
		/// </summary>
		public override AcctObj.AcctObj Select(string sID)
		{
			QBSessionMgr qbSessionMgr = QBSessionMgr.Instance();
			IMsgSetRequest reqSet = qbSessionMgr.GetLatestMsgSetRequest();

			IGeneralSummaryReportQuery qbQuery = reqSet.AppendGeneralSummaryReportQueryRq();
			qbQuery.GeneralSummaryReportType.SetValue(ENGeneralSummaryReportType.gsrtProfitAndLossByClass); 
			qbQuery.ReturnColumns.SetValue(ENReturnColumns.rcActiveOnly);
			qbQuery.ReturnRows.SetValue(ENReturnRows.rrNonZero);
			// roeContinue tells QuickBooks to keep processing the other requests in the set if one
			// fails. Only the first response is examined below.
			reqSet.Attributes.OnError = ENRqOnError.roeContinue;
			
			// Send the request and retrieve response.
			IMsgSetResponse resSet = qbSessionMgr.m_SessionManager.DoRequests(reqSet);

			IResponse response = resSet.ResponseList.GetAt(0);

			if(response.StatusCode != 0)
			{
				ErrorMsg = string.Format("{0}", response.StatusMessage);
				ErrorMsgVerbose = string.Format("Error info: Detail={0}, Status={0}, Code={1}", response.Detail, System.Convert.ToString(response.StatusCode), response.StatusSeverity);
				MsgLog.MsgLog.AddMessage(ErrorMsgVerbose);
				return null;
			}

			ENResponseType type = response.Type.GetValue();
			response.Detail.Type.GetValue();
			// The response detail is cast to IReportRet, and its ToString text is what goes to the
			// message log.
			IReportRet ret = response.Detail as IReportRet;
			string sOut = ret.ToString();
			MsgLog.MsgLog.AddMessage(sOut);
			return null;
		}

		public override bool GetID(AcctObj.AcctObj obj, out string sListID, out string sEditSeq)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public override bool Insert(AcctObj.AcctObj obj)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public override ArrayList SelectAll()
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public override bool Update(AcctObj.AcctObj obj)
		{
			throw new Exception("The method or operation is not implemented.");
		}
	}
}
