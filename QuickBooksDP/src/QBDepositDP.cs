/*
 * Adds deposits to QuickBooks and reads them back as Deposit objects. Insert works on the instance
 * fields m_session and m_requestMsgSet: it refreshes the request set, appends one deposit-add
 * request with a line per deposit line item, and relies on PerformRequests to send it and report
 * failure through ErrorMsg. SelectAll and SelectByModTime use the session singleton directly. They
 * query deposits modified within a date range, with line items included, and build each result
 * through ParseDeposit and ParseDepositLineItem. Update, GetID, Select and Delete throw.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Interop.QBFC6;
using AcctObj;
using MsgLog;

namespace QuickBooksDP
{
	public class QBDepositDP : QuickBooksDP
	{
		#region Constructors
		public QBDepositDP() {}

		public QBDepositDP(bool InitDP) : base(InitDP){}
		#endregion

		#region IDataProvider Members
		
		/// <summary>
		/// A deposit has no number to look it up by, so it is always added.
		/// </summary>
		public override bool Exists(AcctObj.AcctObj obj)
		{
			return false;
		}

		public override bool Insert(AcctObj.AcctObj obj)
		{
			// obj must be a Deposit; otherwise deposit is null, and the first member access
			// throws.
			Deposit deposit = obj as Deposit;

			// m_requestMsgSet is replaced on each call before the deposit-add request is appended
			// to it.
			m_requestMsgSet = m_session.GetLatestMsgSetRequest();
			IDepositAdd DepositAdd = m_requestMsgSet.AppendDepositAddRq();			
			
			SetRefValue(DepositAdd.DepositToAccountRef, deposit.DepositToAcctRef);

			// The account full name is read back from the request after SetRefValue. A blank name
			// throws before any request is sent.
			if (DepositAdd.DepositToAccountRef.FullName.GetValue() == "" )
			{
				throw new Exception("Deposit name is blank");
			}

			// Set deposit fields
			DepositAdd.TxnDate.SetValue(deposit.TxnDate);		
			DepositAdd.Memo.SetValue(deposit.Memo);

			// Memo and check number are set unconditionally, so empty values are still sent as-is;
			// a received-from, payment method or class reference is sent only when it is named.
			for (int i=0; i<deposit.LineItems.Count; i++)
			{
				IDepositLineAdd lineAdd	= DepositAdd.DepositLineAddList.Append();
				if ("" != deposit.LineItems[i].ReceivedFrom.FullName)
					lineAdd.ORDepositLineAdd.DepositInfo.EntityRef.FullName.SetValue(deposit.LineItems[i].ReceivedFrom.FullName);
				// Each line's account, by full name, and its amount are always sent, even when
				// that full name is empty.
				lineAdd.ORDepositLineAdd.DepositInfo.AccountRef.FullName.SetValue(deposit.LineItems[i].AccountRef.FullName);
				lineAdd.ORDepositLineAdd.DepositInfo.Memo.SetValue(deposit.LineItems[i].Memo);
				lineAdd.ORDepositLineAdd.DepositInfo.CheckNumber.SetValue(deposit.LineItems[i].CheckNum);
				if ("" != deposit.LineItems[i].PaymentMethodRef.FullName)
					lineAdd.ORDepositLineAdd.DepositInfo.PaymentMethodRef.FullName.SetValue(deposit.LineItems[i].PaymentMethodRef.FullName);
				if ("" != deposit.LineItems[i].ClassRef.FullName)
					lineAdd.ORDepositLineAdd.DepositInfo.ClassRef.FullName.SetValue(deposit.LineItems[i].ClassRef.FullName);
				lineAdd.ORDepositLineAdd.DepositInfo.Amount.SetValue(deposit.LineItems[i].Amount);
			}

			// On failure, the ErrorMsg held after PerformRequests is wrapped with a deposit
			// prefix, so a message X becomes "Error info: Deposit not entered -- X".
			if (!PerformRequests())
			{
				ErrorMsg = String.Format("Error info: Deposit not entered -- {0}", ErrorMsg);
				return false;
			}

			return true;
		}

		public override bool Update(AcctObj.AcctObj obj)
		{
			throw new Exception("The method or operation is not implemented.");
		}


		public override bool GetID(AcctObj.AcctObj obj, out string sListID, out string sEditSeq)
		{
			throw new Exception("The method or operation is not implemented.");
		}


		#region Select

		public override ArrayList SelectAll()
		{
			// Covers deposits modified from the start of 1985 up to the current time, with
			// bActiveOnly passed as false.
			return SelectByModTime(DateTime.Parse("1/1/1985"), System.DateTime.Now, false);
		}
		
		public override ArrayList SelectByModTime(DateTime dtStart, DateTime dtEnd, bool bActiveOnly)
		{
			ArrayList arrObjs = new ArrayList();
			QBSessionMgr sessionMgr = QBSessionMgr.Instance();
			IMsgSetRequest  requestMsgSet = sessionMgr.GetLatestMsgSetRequest();
		
			IDepositQuery DepositQuery = requestMsgSet.AppendDepositQueryRq();
			// The range filters on modification time, not transaction date, so a deposit dated
			// earlier but edited inside the range is still returned.
			DepositQuery.ORDepositQuery.DepositFilter.ORDateRangeFilter.ModifiedDateRangeFilter.FromModifiedDate.SetValue(dtStart, false);
			DepositQuery.ORDepositQuery.DepositFilter.ORDateRangeFilter.ModifiedDateRangeFilter.ToModifiedDate.SetValue(dtEnd, false);
			// Without line items in the response, ParseDeposit's null check on DepositLineRetList
			// leaves LineItems empty.
			DepositQuery.IncludeLineItems.SetValue(true);

			IMsgSetResponse responseMsgSet = sessionMgr.m_SessionManager.DoRequests(requestMsgSet);

			// Verify status code
			IResponse response = responseMsgSet.ResponseList.GetAt(0);
			int statusCode = response.StatusCode;
			// ErrorMsg gets the short status message, and ErrorMsgVerbose gets the detailed form,
			// which is also logged. An empty list is returned.
			if (statusCode != 0)
			{
				ErrorMsg = "" + response.StatusMessage;
				ErrorMsgVerbose = "" + string.Format("Error info: Detail={0}, Status={1}, Code={2}", response.Detail, Convert.ToString(response.StatusCode), response.StatusSeverity);
				MsgLog.MsgLog.AddMessage(ErrorMsgVerbose);
				return arrObjs;
			}
		
			IDepositRetList DepositRetList = response.Detail as IDepositRetList;
			for (int i=0; i<DepositRetList.Count; i++)
			{
				IDepositRet depositRet = DepositRetList.GetAt(i);
				arrObjs.Add(ParseDeposit(depositRet));
			}

			return arrObjs;
		}

		/// <summary>
		/// Each field is copied only when the response carries it, so missing parts keep whatever a
		/// new Deposit starts with.
		/// </summary>
		protected Deposit ParseDeposit(IDepositRet depositRet)
		{
			Deposit deposit = new Deposit();

			// parse all fields and return a new Deposit object

			// store deposit account
			if (depositRet.DepositToAccountRef != null)
			{
				deposit.DepositToAcctRef.ID = depositRet.DepositToAccountRef.ListID.GetValue();
				deposit.DepositToAcctRef.FullName = depositRet.DepositToAccountRef.FullName.GetValue();
			}

			if (depositRet.TxnDate != null)
				deposit.TxnDate = depositRet.TxnDate.GetValue();
			if (depositRet.Memo != null)
				deposit.Memo = depositRet.Memo.GetValue();

			if (depositRet.DepositLineRetList != null)
			{
				for (int i=0; i<depositRet.DepositLineRetList.Count; i++)
				{
					IDepositLineRet depositLineRet = depositRet.DepositLineRetList.GetAt(i);
					// Each line is parsed by ParseDepositLineItem and appended in response order.
					deposit.LineItems.Add(ParseDepositLineItem(depositLineRet));
				}
			}

			return deposit;
		}
		
		/// <summary>
		/// Uses the same null-guarded copying as ParseDeposit. Account, class and payment method
		/// references each bring both ListID and full name.
		/// </summary>
		protected DepositLineItem ParseDepositLineItem(IDepositLineRet lineItemRet)
		{
			DepositLineItem lineItem = new DepositLineItem();

			if (lineItemRet.AccountRef != null)
			{
				lineItem.AccountRef.ID = lineItemRet.AccountRef.ListID.GetValue();
				lineItem.AccountRef.FullName = lineItemRet.AccountRef.FullName.GetValue();
			}
			if (lineItemRet.Amount != null)
				lineItem.Amount = lineItemRet.Amount.GetValue();
			if (lineItemRet.CheckNumber != null)
				lineItem.CheckNum = lineItemRet.CheckNumber.GetValue();
			if (lineItemRet.ClassRef != null)
			{
				lineItem.ClassRef.ID = lineItemRet.ClassRef.ListID.GetValue();
				lineItem.ClassRef.FullName = lineItemRet.ClassRef.FullName.GetValue();
			}
			if (lineItemRet.Memo != null)
				lineItem.Memo = lineItemRet.Memo.GetValue();
			if (lineItemRet.PaymentMethodRef != null)
			{
				lineItem.PaymentMethodRef.ID = lineItemRet.PaymentMethodRef.ListID.GetValue();
				lineItem.PaymentMethodRef.FullName = lineItemRet.PaymentMethodRef.FullName.GetValue();
			}

			return lineItem;
		}

		public override AcctObj.AcctObj Select(string sID)
		{
			throw new Exception("The method or operation is not implemented.");
		}
		#endregion

		public override bool Delete(string sID)
		{
			throw new Exception("The method or operation is not implemented.");
		}
		#endregion
	}
}
