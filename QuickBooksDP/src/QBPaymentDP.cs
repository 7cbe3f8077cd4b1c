/*
 * Reads and writes QuickBooks received-payment transactions through QBFC, using the same pattern
 * for every request: one request is appended to the set from QBSessionMgr, sent with DoRequests,
 * and judged by the first response's status code. Insert calls Exists first and skips any payment
 * already present with the same ref number, customer and transaction date. It then either
 * auto-applies the payment or applies it to the transactions listed on it. Update calls GetID for
 * the TxnID and edit sequence, then resends the applied amounts. The query methods convert each
 * returned record with CreatePayment, which also collects the applied-to transactions.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using Interop.QBFC6;

using AcctObj;
using MsgLog;

namespace QuickBooksDP
{
	public class QBPaymentDP : QuickBooksDP
	{
        /// <summary>
        /// The InitDP flag is passed unchanged to the QuickBooksDP base constructor.
        /// </summary>
        public QBPaymentDP(bool InitDP) : base(InitDP)
        {
        }

        /// <summary>
        /// bActiveOnly is ignored; the call is forwarded to the two-argument overload.
        /// </summary>
        public override ArrayList SelectByModTime(System.DateTime dtStart, System.DateTime dtEnd, bool bActiveOnly)
        {
            return this.SelectByModTime(dtStart, dtEnd);
        }

		/// <summary>
		/// Returns the payments modified between dtStart and dtEnd. On any non-zero status it
		/// returns null rather than an empty list, with ErrorMsg holding the message, code and
		/// severity.
		/// </summary>
		public override ArrayList SelectByModTime(System.DateTime dtStart, System.DateTime dtEnd)
		{
			ArrayList payList = new ArrayList();
            QBSessionMgr sessionMgr = QBSessionMgr.Instance();
            IMsgSetRequest requestSet = sessionMgr.GetLatestMsgSetRequest();
			IReceivePaymentQuery payQ = requestSet.AppendReceivePaymentQueryRq();
            // Line items are requested only when IsQBOE is false.
            if (!this.m_session.IsQBOE)
            {
                payQ.IncludeLineItems.SetValue(true);
            }
			payQ.ORTxnQuery.TxnFilter.ORDateRangeFilter.ModifiedDateRangeFilter.FromModifiedDate.SetValue(dtStart, true);
			payQ.ORTxnQuery.TxnFilter.ORDateRangeFilter.ModifiedDateRangeFilter.ToModifiedDate.SetValue(dtEnd, true);

			IMsgSetResponse responseSet = sessionMgr.m_SessionManager.DoRequests(requestSet);
			IResponse response = responseSet.ResponseList.GetAt(0);
			int statusCode = response.StatusCode;
			if (statusCode != 0)
			{
				this.ErrorMsg = String.Format("Error info: Detail={0}, Status={1}, Code={2}",
					response.StatusMessage, Convert.ToString(response.StatusCode), response.StatusSeverity);
				return null;
			}

			IReceivePaymentRetList payRetList = response.Detail as IReceivePaymentRetList;
			for (int i=0; i<payRetList.Count; i++)
			{
				IReceivePaymentRet rPayRet = payRetList.GetAt(i);
				payList.Add(this.CreatePayment(rPayRet));
			}
			return payList;
		}

		/// <summary>
		/// Casts to Payment and uses the typed overload; any other AcctObj throws
		/// InvalidCastException.
		/// </summary>
		public override bool Exists(AcctObj.AcctObj obj)
		{
			return this.Exists((Payment)obj);
		}
		/// <summary>
		/// A payment counts as existing when a payment with the same ref number, customer
		/// and transaction date is found; any non-zero status, including "nothing found", is read
		/// as "does not exist".
		/// </summary>
		public bool Exists(AcctObj.Payment pay)
		{
			bool bExists = true;
			// A payment with an empty ref number is never reported as existing, so Insert always
			// adds it without a duplicate check.
			if (String.Empty == pay.m_sRefNumber)
			{
				return false;
			}

            QBSessionMgr sessionMgr = QBSessionMgr.Instance();
            IMsgSetRequest requestSet = sessionMgr.GetLatestMsgSetRequest();
			IReceivePaymentQuery payQ = requestSet.AppendReceivePaymentQueryRq();
			// From and To are both the payment's own date, which narrows the query to that single
			// transaction date.
			payQ.ORTxnQuery.TxnFilter.ORDateRangeFilter.TxnDateRangeFilter.ORTxnDateRangeFilter.TxnDateFilter.FromTxnDate.SetValue(pay.m_dtTxnDate);
			payQ.ORTxnQuery.TxnFilter.ORDateRangeFilter.TxnDateRangeFilter.ORTxnDateRangeFilter.TxnDateFilter.ToTxnDate.SetValue(pay.m_dtTxnDate);
			// The customer is matched the way Insert names it: by ID, else full name, name:job or name.
			if (String.Empty != pay.m_cust.ID)
				payQ.ORTxnQuery.TxnFilter.EntityFilter.OREntityFilter.ListIDList.Add(pay.m_cust.ID);
			else
				payQ.ORTxnQuery.TxnFilter.EntityFilter.OREntityFilter.FullNameList.Add("" != pay.Cust.FullName ? pay.Cust.FullName
					: "" == pay.Cust.JobName ? pay.Cust.Name : "" == pay.Cust.Name ? pay.Cust.JobName : String.Format("{0}:{1}", pay.Cust.Name, pay.Cust.JobName));
			// The date, customer and ref number filters all apply together, so a payment only
			// counts as a duplicate when all three match.
			payQ.ORTxnQuery.RefNumberList.Add(pay.m_sRefNumber);

			IMsgSetResponse responseSet = sessionMgr.m_SessionManager.DoRequests(requestSet);
			IResponse response = responseSet.ResponseList.GetAt(0);
			int statusCode = response.StatusCode;
			if (statusCode != 0)
			{
				bExists = false;
			}
			return bExists;
		}
		/// <summary>
		/// Auto-apply is chosen only when the payment lists no transactions. For example, a payment
		/// with two TxnList entries is inserted with bAutoApplyPayment false and applied to exactly
		/// those two transactions.
		/// </summary>
		public override bool Insert(AcctObj.AcctObj obj)
		{
			bool bAutoApplyPayment = true;
			Payment pay = obj as Payment;
			if (pay.TxnList.Count > 0)
			{
				bAutoApplyPayment = false;
			}
            return this.Insert(obj, bAutoApplyPayment);
		}

		/// <summary>
		/// Adds the payment unless Exists reports a match; in that case it returns false with
		/// ErrorMsg set, and nothing is sent to QuickBooks.
		/// </summary>
		public bool Insert(AcctObj.AcctObj obj, bool bAutoApplyPayment)
		{
			Payment pay = obj as Payment;
			bool bSucceed = true;

			// check for duplicate, if found, skip
			if (this.Exists(pay))
			{
				this.ErrorMsg = String.Format("Payment {0} already exists. Skipping.", pay.m_sRefNumber);
				bSucceed = false;
			}
			else
			{
                QBSessionMgr sessionMgr = QBSessionMgr.Instance();
                IMsgSetRequest requestSet = sessionMgr.GetLatestMsgSetRequest();
				IReceivePaymentAdd payAdd = requestSet.AppendReceivePaymentAddRq();

                // The customer reference is taken from the first non-empty source: ListID, then
                // FullName, then the job name, then Name. For example, with ID and FullName empty,
                // Name "Acme" and JobName "Roof", the reference becomes "Acme:Roof". If all four
                // are empty, no customer is set.
                if(String.Empty != pay.m_cust.ID)
                    payAdd.CustomerRef.ListID.SetValue(pay.m_cust.ID);
					else if (pay.Cust.FullName != "")
					{
						payAdd.CustomerRef.FullName.SetValue(pay.m_cust.FullName);
					}
					else if (pay.Cust.JobName != "")
					{
                        if (String.Empty == pay.Cust.Name){
						    payAdd.CustomerRef.FullName.SetValue(pay.Cust.JobName);
                        }else {
						    payAdd.CustomerRef.FullName.SetValue(String.Format("{0}:{1}", pay.Cust.Name, pay.Cust.JobName));
                        }

					}
                    else if (String.Empty != pay.Cust.Name)
                    {
						payAdd.CustomerRef.FullName.SetValue(pay.m_cust.Name);
                    }
				// set the transaction date
				payAdd.TxnDate.SetValue(pay.m_dtTxnDate);
				// set the refnumber
				if (String.Empty != pay.m_sRefNumber)
				{
					payAdd.RefNumber.SetValue(pay.m_sRefNumber);
				}
				// set the payment method
				if (String.Empty != pay.PaymentMethodRef.ID)
				{
					payAdd.PaymentMethodRef.ListID.SetValue(pay.PaymentMethodRef.ID);
				}
				else if (String.Empty != pay.PaymentMethodRef.FullName)
				{
					payAdd.PaymentMethodRef.FullName.SetValue(pay.PaymentMethodRef.FullName);
				}
				if (String.Empty != pay.m_sMemo)
				{
					payAdd.Memo.SetValue(pay.m_sMemo);
				}
				// A total of exactly 0.0 is left unset rather than sent as zero.
				if (0.0 != pay.m_dTotalAmt)
				{
					payAdd.TotalAmount.SetValue(pay.m_dTotalAmt);
				}

				// For auto-apply, IsAutoApply is set only when IsQBOE is false. Otherwise only a
				// log message is written, and the payment is added without any apply instruction.
				if (bAutoApplyPayment)
				{
                    if (!m_session.IsQBOE){
					    payAdd.ORApplyPayment.IsAutoApply.SetValue(true);
                    } else {
                        MsgLog.MsgLog.AddMessage("auto-apply payment set, but running QBOE");
                    }
				}
				else
				{
					// Each TxnList entry becomes one applied-to line carrying its amount; for
					// example, entries of 40.00 and 60.00 apply 100.00 of the payment.
					for (int j=0; j<pay.TxnList.Count; j++)
					{
						IAppliedToTxnAdd appliedToTxn = payAdd.ORApplyPayment.AppliedToTxnAddList.Append();
						Transaction txn = pay.TxnList[j];
						appliedToTxn.PaymentAmount.SetValue(txn.m_dAmount);
						// The applied-to TxnID is taken from each transaction's ID, as in Update.
						appliedToTxn.TxnID.SetValue(txn.ID);
					}
				}
				IMsgSetResponse responseSet = sessionMgr.m_SessionManager.DoRequests(requestSet);
				IResponse response = responseSet.ResponseList.GetAt(0);
				int statusCode = response.StatusCode;
				// On failure the method returns false at once; ErrorMsg names the customer's full
				// name and ErrorMsgVerbose holds the details.
				if (statusCode != 0)
				{
					this.ErrorMsg = String.Format("Payment insertion failed for {0}. Details: {1}", pay.m_cust.FullName, response.StatusMessage);
					this.ErrorMsgVerbose = String.Format("Error info: Detail={0}, Status={1}, Code={2}, Message={3}",
						response.Detail, Convert.ToString(response.StatusCode), response.StatusSeverity, response.StatusMessage);
					return false;
				}
				// On success, ErrorMsgVerbose holds the confirmation text, which is also logged.
				this.ErrorMsgVerbose = String.Format("Payment {0} successfully entered into QuickBooks.", pay.m_sRefNumber);
                MsgLog.MsgLog.AddMessage(this.ErrorMsgVerbose);
			}
			return bSucceed;
		}

		/// <summary>
		/// Maps a QBFC payment record to a Payment. TxnID is stored in both ID and m_sTxnID, and
		/// UnusedPayment goes to UnAppliedAmt. The payment method is copied only when its FullName
		/// is present. Each applied-to record becomes a Transaction with its ref number, ID and
		/// amount.
		/// </summary>
		protected Payment CreatePayment(IReceivePaymentRet payRet)
		{
			Payment pay = new Payment();

			if (null != payRet.TxnID)				pay.ID = payRet.TxnID.GetValue();
			if (null != payRet.CustomerRef)			pay.m_cust.ID = payRet.CustomerRef.ListID.GetValue();
			if (null != payRet.CustomerRef.FullName)pay.m_cust.FullName = payRet.CustomerRef.FullName.GetValue();
			if (null != payRet.RefNumber)			pay.m_sRefNumber = payRet.RefNumber.GetValue();
			if (null != payRet.PaymentMethodRef)
			{
				if (null != payRet.PaymentMethodRef.FullName)
				{
					pay.PaymentMethodRef.FullName = payRet.PaymentMethodRef.FullName.GetValue();
					pay.PaymentMethodRef.ID = payRet.PaymentMethodRef.ListID.GetValue();
				}
			}
			if (null != payRet.Memo)				pay.m_sMemo = payRet.Memo.GetValue();
			if (null != payRet.TotalAmount)			pay.m_dTotalAmt = payRet.TotalAmount.GetValue();
			if (null != payRet.UnusedPayment)		pay.UnAppliedAmt = payRet.UnusedPayment.GetValue();
			if (null != payRet.TxnNumber)			pay.m_iTxnNumber = payRet.TxnNumber.GetValue();
			if (null != payRet.TxnID)				pay.m_sTxnID = payRet.TxnID.GetValue();
			if (null != payRet.TxnDate)				pay.m_dtTxnDate = payRet.TxnDate.GetValue();

			IAppliedToTxnRetList atRetList = payRet.AppliedToTxnRetList;
			if (null != atRetList)
			{
				for (int j=0; j<atRetList.Count; j++)
				{
					IAppliedToTxnRet atRet = atRetList.GetAt(j);
					Transaction txn = new Transaction();
					if (null != atRet.RefNumber)	txn.m_sRefNumber = atRet.RefNumber.GetValue();
					if (null != atRet.TxnID)		txn.ID = atRet.TxnID.GetValue();
					if (null != atRet.Amount)		txn.m_dAmount = atRet.Amount.GetValue();
					pay.TxnList.Add(txn);
				}
			}
			return pay;
		}

		/// <summary>
		/// Select all unapplied payments of a customer from QuickBooks
		/// </summary>
		/// <returns>An ArrayList of Payment objects.</returns>
		public ArrayList SelectAllUnappliedCustomerPayments(System.String sListID)
		{
			// Queries every payment of the customer with ListID sListID, with no date filter, and
			// keeps only those with unused money left.
			ArrayList payList = new ArrayList();
            QBSessionMgr sessionMgr = QBSessionMgr.Instance();
            IMsgSetRequest requestSet = sessionMgr.GetLatestMsgSetRequest();
			IReceivePaymentQuery payQ = requestSet.AppendReceivePaymentQueryRq();
			
			// Include line items
			payQ.IncludeLineItems.SetValue(true);
			// add the listid for the customer
			payQ.ORTxnQuery.TxnFilter.EntityFilter.OREntityFilter.ListIDList.Add(sListID);

			IMsgSetResponse responseSet = sessionMgr.m_SessionManager.DoRequests(requestSet);
			IResponse response = responseSet.ResponseList.GetAt(0);
			int statusCode = response.StatusCode;
			
			// no payments in QuickBooks
			if (1 == statusCode)
			{
				ErrorMsg = String.Format("No payments found for this customer");
				return payList;
			}
			if (statusCode != 0)
			{
				this.ErrorMsg = String.Format("Error info: Detail={0}, Status={1}, Code={2}",
					response.Detail, Convert.ToString(response.StatusCode), response.StatusSeverity);
				return payList;
			}

			IReceivePaymentRetList payRetList = response.Detail as IReceivePaymentRetList;
			for (int i=0; i<payRetList.Count; i++)
			{
				IReceivePaymentRet rPayRet = payRetList.GetAt(i);
				// is part of the payment still unused?
				if ((null != rPayRet.UnusedPayment) && (0 < rPayRet.UnusedPayment.GetValue()))
				{
					payList.Add(this.CreatePayment(rPayRet));
				}
			}
			return payList;
		}

		/// <summary>
		/// Delegates to the two-argument SelectByModTime from 1 January 1985 to now, so like that
		/// method it returns null on error.
		/// </summary>
		public override ArrayList SelectAll()
		{
			System.DateTime dtStart = System.DateTime.Parse("1/1/1985");
			return this.SelectByModTime(dtStart, System.DateTime.Now);
		}

		/// <summary>
		/// Looks the payment up by obj.ID as a TxnID. sListID receives that same TxnID back, and
		/// sEditSeq the edit sequence that Update needs. On a non-zero status, both stay empty and
		/// the result is false.
		/// </summary>
		public override bool GetID(AcctObj.AcctObj obj, out string sListID, out string sEditSeq)
		{
			bool bSucceed = false;
			sListID = "";
			sEditSeq = "";

            QBSessionMgr sessionMgr = QBSessionMgr.Instance();
            IMsgSetRequest requestSet = sessionMgr.GetLatestMsgSetRequest();
			IReceivePaymentQuery payQ = requestSet.AppendReceivePaymentQueryRq();
			payQ.ORTxnQuery.TxnIDList.Add(obj.ID);
			IMsgSetResponse responseSet = sessionMgr.m_SessionManager.DoRequests(requestSet);
			IResponse response = responseSet.ResponseList.GetAt(0);
			int statusCode = response.StatusCode;
			if (statusCode == 0)
			{
				IReceivePaymentRetList payRetList = response.Detail as IReceivePaymentRetList;
				IReceivePaymentRet payRet = payRetList.GetAt(0);
				sListID = payRet.TxnID.GetValue();
				sEditSeq = payRet.EditSequence.GetValue();
				bSucceed = true;
			}
			return bSucceed;
		}

		public override AcctObj.AcctObj Select(string sID)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Rewrites the applied-to list of an existing payment, sending each TxnList entry's
		/// amount. TxnID and EditSequence come from GetID; if GetID finds nothing, both are sent as
		/// empty strings.
		/// </summary>
		public override bool Update(AcctObj.AcctObj obj)
		{
			Payment pay = obj as Payment;
			bool bSucceed = true;

            QBSessionMgr sessionMgr = QBSessionMgr.Instance();
            IMsgSetRequest requestSet = sessionMgr.GetLatestMsgSetRequest();
			IReceivePaymentMod payModRq = requestSet.AppendReceivePaymentModRq();
			string sListID, sEditSeq;
			this.GetID(pay, out sListID, out sEditSeq);
			payModRq.TxnID.SetValue(sListID);
			payModRq.EditSequence.SetValue(sEditSeq);

            // Each applied transaction is referenced by its ID here, as in Insert.
            for (int i = 0; i < pay.TxnList.Count; i++)
            {
                Transaction txn = pay.TxnList[i];
                IAppliedToTxnMod atTxn = payModRq.AppliedToTxnModList.Append();
                atTxn.TxnID.SetValue(txn.ID);
                atTxn.PaymentAmount.SetValue(txn.m_dAmount);
            }

			IMsgSetResponse responseSet = sessionMgr.m_SessionManager.DoRequests(requestSet);
			IResponse response = responseSet.ResponseList.GetAt(0);
			int statusCode = response.StatusCode;
			// A non-zero status returns false, with the details in ErrorMsg only.
			if (statusCode != 0)
			{
				this.ErrorMsg = String.Format("Error info: Detail={0}, Status={1}, Code={2}",
					response.Detail, Convert.ToString(response.StatusCode), response.StatusSeverity);
				return false;
			}
			return bSucceed;
		}
	}
}
