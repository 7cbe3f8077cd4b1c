/*
 * Reads and creates QuickBooks chart-of-accounts entries for the app's Account objects through the
 * shared QBSessionMgr instance. Each query or insert method builds one account request in a
 * message set from GetLatestMsgSetRequest, sends it with DoRequests and inspects only the first
 * response, so each call is a single round trip. Query results are copied field by field into new
 * Account objects, and SDK account types are translated by GetAccountTypeFromQBEnum, which Insert
 * also runs in reverse. Status errors surface through ErrorMsg with a false return or an empty
 * list. Update, Select and Delete throw.
 */
using System;
using System.Windows.Forms;
using Interop.QBFC6;
using System.Collections;

using AcctObj;

namespace QuickBooksDP
{
	public class QBAccountDP : QuickBooksDP
	{
		public QBAccountDP()
		{
			// base class constructor does all the work.
		}

		public QBAccountDP(bool InitDP) : base(InitDP)
		{
			// nothing to do here, base class constructor does all the work.
		}

		/// <summary>
		/// Adds a new account named m_sName of type m_eType, placed under the parent named by
		/// m_ParentRef.FullName when that name is non-empty. It returns false only when the status
		/// is neither 0 nor 3100; both of those count as success.
		/// </summary>
		public override bool Insert(AcctObj.AcctObj obj)
		{
			Account acct = obj as Account;
			bool retValue = true;

			QBSessionMgr sessMgr = QBSessionMgr.Instance();
					
			// Get the RequestMsgSet based on the correct QB Version
			IMsgSetRequest requestMsgSet = sessMgr.GetLatestMsgSetRequest();

			IAccountAdd accountAdd= requestMsgSet.AppendAccountAddRq();
			
			accountAdd.Name.SetValue(acct.m_sName);					
			if (string.Empty != acct.m_ParentRef.FullName)
			{
				accountAdd.ParentRef.FullName.SetValue(acct.m_ParentRef.FullName);
			}

			// AccountType is required: LongTermLiability is set directly, every other type through
			// the SDK type that GetAccountTypeFromQBEnum maps onto it.
			switch (acct.m_eType)
			{
				case Account.eAccountType.eLongTermLiability:
					accountAdd.AccountType.SetValue(ENAccountType.atLongTermLiability);
					break;

				default:
					// Example: for m_eType eBank, only atBank maps to eBank, so AccountType is set
					// to atBank. Every SDK value whose mapping equals m_eType is passed to
					// SetValue in enum order. If no value matches, AccountType is never set on the
					// request.
					foreach (ENAccountType qbType in Enum.GetValues(typeof(ENAccountType)))
						if (GetAccountTypeFromQBEnum(qbType) == acct.m_eType)
							accountAdd.AccountType.SetValue(qbType);
					break;
			}

			// The request set holds only the AccountAdd, so response 0 is its result.
			IMsgSetResponse responseMsgSet = sessMgr.m_SessionManager.DoRequests(requestMsgSet);
			IResponse response = responseMsgSet.ResponseList.GetAt(0);
			int nStatusCode = response.StatusCode;
			if ((0 != nStatusCode) && (3100 != nStatusCode))
			{
				// ErrorMsg is appended to here rather than replaced, so text from earlier failures
				// on this instance stays in front of this message.
				ErrorMsg += "Error info: Detail=" + response.Detail + ", Status=" + Convert.ToString(response.StatusCode) + ", Code=" + response.StatusSeverity + ", Message="+ response.StatusMessage;
				retValue =  false;
			}
			return retValue;
		}

		public override bool Update(AcctObj.AcctObj obj)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Retrieve the ListID and EditSequence for the given object (if it exists) from QuickBooks
		/// </summary>
		public override bool GetID(AcctObj.AcctObj obj, out string sListID, out string sEditSeq)
		{
			bool retValue = false;
			// Both out values start empty, so a caller that ignores a false return gets empty
			// strings rather than stale values.
			sListID = "";
			sEditSeq = "";

			Account acct = obj as Account;

			QBSessionMgr sessMgr = QBSessionMgr.Instance();
					
			// Get the RequestMsgSet based on the correct QB Version
			IMsgSetRequest requestMsgSet = sessMgr.GetLatestMsgSetRequest();

			IAccountQuery accountQuery = requestMsgSet.AppendAccountQueryRq();
			// The lookup matches on the account's FullName, not on m_sName.
			accountQuery.ORAccountListQuery.FullNameList.Add(acct.FullName);

			IMsgSetResponse responseMsgSet = sessMgr.m_SessionManager.DoRequests(requestMsgSet);
			IResponse response = responseMsgSet.ResponseList.GetAt(0);
			int nStatusCode = response.StatusCode;
			if (0 == nStatusCode)
			{
				IAccountRetList accountRetList;
				accountRetList = response.Detail as IAccountRetList;
				IAccountRet accountRet;
				// Only the first returned account supplies the ListID and EditSequence.
				accountRet = accountRetList.GetAt(0);
				
				sListID = accountRet.ListID.GetValue();
				sEditSeq = accountRet.EditSequence.GetValue();
				retValue = true;
			}

			return retValue;
		}

		/// <summary>
		/// Returns active and inactive accounts alike. SelectAllActive is the active-only variant.
		/// </summary>
		public override ArrayList SelectAll()
		{
			return SelectAll(false);
		}

		public ArrayList SelectAllActive()
		{
			return SelectAll(true);
		}

		/// <summary>
		/// Shared by SelectAll and SelectAllActive. The flag picks the ActiveStatus filter:
		/// asActiveOnly for true, asAll for false.
		/// </summary>
		protected ArrayList SelectAll(bool bActiveOnly)
		{
			//create the arraylist to return
			ArrayList arrList = new ArrayList();

			//get the sessionmanager object
			QBSessionMgr sessMgr = QBSessionMgr.Instance();

			// Get the RequestMsgSet based on the correct QB Version
			IMsgSetRequest requestMsgSet = sessMgr.GetLatestMsgSetRequest();

			IAccountQuery accountQuery = requestMsgSet.AppendAccountQueryRq();

			if (bActiveOnly)
			{
				accountQuery.ORAccountListQuery.AccountListFilter.ActiveStatus.SetValue(ENActiveStatus.asActiveOnly);
			}
			else
			{
				accountQuery.ORAccountListQuery.AccountListFilter.ActiveStatus.SetValue(ENActiveStatus.asAll);
			}

			IMsgSetResponse responseMsgSet = sessMgr.m_SessionManager.DoRequests(requestMsgSet);
			IResponse response = responseMsgSet.ResponseList.GetAt(0);

			int nStatusCode = response.StatusCode;
			// On a nonzero status the error is logged and an empty list is returned, so ErrorMsg
			// is the only way to tell a failure from an empty result.
			if (0 != nStatusCode)
			{
				this.ErrorMsg = string.Format("Error info: Detail={0}, Status={1}, Code={2}", response.Detail, Convert.ToString(response.StatusCode), response.StatusSeverity);
				MsgLog.MsgLog.AddMessage(this.ErrorMsg);
				return arrList;
			}

			IAccountRetList accountRetList;
			accountRetList = response.Detail as IAccountRetList;
			for (int i = 0; i < accountRetList.Count; i++)
			{
				IAccountRet accountRet;
				accountRet = accountRetList.GetAt(i);

				//create a new account object to return
				Account acct = new Account();
				// Each element is copied only when the response contains it; missing ones leave
				// the new Account's defaults. This method copies AccountNumber, BankNumber and
				// Desc, but not IsActive or ParentRef, which SelectByModTime copies instead.
				if (null != accountRet.ListID)
				{
					acct.ID = accountRet.ListID.GetValue();
				}

				if (null != accountRet.FullName)
				{
					acct.FullName = accountRet.FullName.GetValue();
				}

				if (null != accountRet.Name)
				{
					acct.m_sName = accountRet.Name.GetValue();
				}

				if (null != accountRet.AccountType)
				{
					// SDK types outside the mapping come back as eNone.
					acct.m_eType = GetAccountTypeFromQBEnum(accountRet.AccountType.GetValue());
				}

				if (null != accountRet.Balance)
				{
					// The balance is kept as the SDK's string form and is not parsed into a
					// number.
					acct.m_sBalance = accountRet.Balance.GetAsString();
				}

				if (null != accountRet.AccountNumber)
				{
					acct.AccountNumber = accountRet.AccountNumber.GetValue();
				}

				if (null != accountRet.BankNumber)
				{	
					acct.BankNumber = accountRet.BankNumber.GetValue();
				}

				if (null != accountRet.Desc)
				{
					acct.Description = accountRet.Desc.GetValue();
				}

				
				arrList.Add(acct);

			}
			return arrList;
		}

		/// <summary>
		/// Returns a display label for an SDK account type. Values not listed give an empty string,
		/// and the cost-of-goods type is shortened to COGS.
		/// </summary>
		protected string GetAcctTypeAsString(ENAccountType eType)
		{
			string retValue = "";

			switch (eType)
			{
				case ENAccountType.atAccountsPayable:
					retValue = "Accounts Payable";
					break;

				case ENAccountType.atAccountsReceivable:
					retValue = "Accounts Receivable";
					break;
				
				case ENAccountType.atBank:
					retValue = "Bank";
					break;

				case ENAccountType.atCostOfGoodsSold:
					retValue = "COGS";
					break;
				
				case ENAccountType.atCreditCard:
					retValue = "Creadit Card";
					break;

				case ENAccountType.atEquity:
					retValue = "Equity";
					break;

				case ENAccountType.atExpense:
					retValue = "Expense";
					break;

				case ENAccountType.atFixedAsset:
					retValue = "Fixed Asset";
					break;

				case ENAccountType.atIncome:
					retValue = "Income";
					break;

				case ENAccountType.atLongTermLiability:
					retValue = "Long Term Liability";
					break;

				case ENAccountType.atNonPosting:
					retValue = "Non Posting";
					break;

				case ENAccountType.atOtherAsset:
					retValue = "Other Asset";
					break;
				
				case ENAccountType.atOtherCurrentAsset:
					retValue = "Other Current Asset";
					break;

				case ENAccountType.atOtherCurrentLiability:
					retValue = "Other Current Liability";
					break;

				case ENAccountType.atOtherExpense:
					retValue = "Other Expense";
					break;

				case ENAccountType.atOtherIncome:
					retValue = "Other Income";
					break;

				default:
					retValue = "";
					break;
			}

			return retValue;
		}

		public override AcctObj.AcctObj Select(string sID)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public override bool Delete(string sID)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Returns the accounts that match the FromModifiedDate/ToModifiedDate filter built from
		/// dtStart and dtEnd. When bActiveOnly is true, it also limits them to active accounts.
		/// </summary>
		public override ArrayList SelectByModTime(DateTime dtStart, DateTime dtEnd, bool bActiveOnly)
		{
			//create the arraylist to return
			ArrayList arrList = new ArrayList();

			//get the sessionmanager object
			QBSessionMgr sessMgr = QBSessionMgr.Instance();

			// Get the RequestMsgSet based on the correct QB Version
			IMsgSetRequest requestMsgSet = sessMgr.GetLatestMsgSetRequest();

			IAccountQuery accountQuery = requestMsgSet.AppendAccountQueryRq();
			accountQuery.ORAccountListQuery.AccountListFilter.FromModifiedDate.SetValue(dtStart, false);
			accountQuery.ORAccountListQuery.AccountListFilter.ToModifiedDate.SetValue(dtEnd, false);

			if (bActiveOnly)
			{
				accountQuery.ORAccountListQuery.AccountListFilter.ActiveStatus.SetValue(ENActiveStatus.asActiveOnly);
			}
			else
			{
				accountQuery.ORAccountListQuery.AccountListFilter.ActiveStatus.SetValue(ENActiveStatus.asAll);
			}

			IMsgSetResponse responseMsgSet = sessMgr.m_SessionManager.DoRequests(requestMsgSet);
			IResponse response = responseMsgSet.ResponseList.GetAt(0);

			int nStatusCode = response.StatusCode;
			// Unlike SelectAll, an error here only sets ErrorMsg and is not written to the message
			// log. The empty list is returned either way.
			if (0 != nStatusCode)
			{
				this.ErrorMsg = string.Format("Error info: Detail={0}, Status={1}, Code={2}", response.Detail, Convert.ToString(response.StatusCode), response.StatusSeverity);
				return arrList;
			}

			IAccountRetList accountRetList;
			accountRetList = response.Detail as IAccountRetList;

			for (int i = 0; i < accountRetList.Count; i++)
			{
				IAccountRet accountRet;
				accountRet = accountRetList.GetAt(i);

				//create a new account object to return
				Account acct = new Account();
				if (null != accountRet.ListID)
				{
					acct.ID = accountRet.ListID.GetValue();
				}

				if (null != accountRet.FullName)
				{
					acct.FullName = accountRet.FullName.GetValue();
				}

				if (null != accountRet.Name)
				{
					acct.m_sName = accountRet.Name.GetValue();
				}

				if (null != accountRet.AccountType)
				{
					acct.m_eType = GetAccountTypeFromQBEnum(accountRet.AccountType.GetValue());
				}

				if (null != accountRet.Balance)
				{
					acct.m_sBalance = accountRet.Balance.GetAsString();
				}

				// This query copies IsActive and the parent reference, which SelectAll does not,
				// but skips AccountNumber, BankNumber and Desc.
				if (null != accountRet.IsActive)
				{
					acct.m_bIsActive = accountRet.IsActive.GetValue();
				}

				if (null != accountRet.ParentRef)
				{
					// The parent's ListID and FullName go into m_ParentRef, the same field Insert
					// reads the parent's FullName from.
					acct.m_ParentRef.ID = accountRet.ParentRef.ListID.GetValue();
					acct.m_ParentRef.FullName = accountRet.ParentRef.FullName.GetValue();
				}
				
				arrList.Add(acct);

			}
			return arrList;
		}

		/// <summary>
		/// Maps SDK account types onto the app's Account.eAccountType. Unlisted values become
		/// eNone, so new SDK types never throw.
		/// </summary>
		protected Account.eAccountType GetAccountTypeFromQBEnum(ENAccountType qbType)
		{
			// Insert passes every SDK value through this switch to find the one for an Account
			// type, so adding or changing a case here also changes what Insert sends.
			Account.eAccountType retValue = Account.eAccountType.eNone;

			switch (qbType)
			{
				case ENAccountType.atAccountsPayable:
					retValue = Account.eAccountType.eAccountsPayable;
					break;

				case ENAccountType.atAccountsReceivable:
					retValue = Account.eAccountType.eAccountsReceivable;
					break;
				
				case ENAccountType.atBank:
					retValue = Account.eAccountType.eBank;
					break;

				case ENAccountType.atCostOfGoodsSold:
					retValue = Account.eAccountType.eCostOfGoodsSold;
					break;
				
				case ENAccountType.atCreditCard:
					retValue = Account.eAccountType.eCreditCard;
					break;

				case ENAccountType.atEquity:
					retValue = Account.eAccountType.eEquity;
					break;

				case ENAccountType.atExpense:
					retValue = Account.eAccountType.eExpense;
					break;

				case ENAccountType.atFixedAsset:
					retValue = Account.eAccountType.eFixedAsset;
					break;

				case ENAccountType.atIncome:
					retValue = Account.eAccountType.eIncome;
					break;

				case ENAccountType.atLongTermLiability:
					retValue = Account.eAccountType.eLongTermLiability;
					break;

				case ENAccountType.atNonPosting:
					retValue = Account.eAccountType.eNonPosting;
					break;

				case ENAccountType.atOtherAsset:
					retValue = Account.eAccountType.eOtherAsset;
					break;
				
				case ENAccountType.atOtherCurrentAsset:
					retValue = Account.eAccountType.eOtherCurrentAsset;
					break;

				case ENAccountType.atOtherCurrentLiability:
					retValue = Account.eAccountType.eOtherCurrentLiability;
					break;

				case ENAccountType.atOtherExpense:
					retValue = Account.eAccountType.eOtherExpense;
					break;

				case ENAccountType.atOtherIncome:
					retValue = Account.eAccountType.eOtherIncome;
					break;

				default:
					retValue = Account.eAccountType.eNone;
					break;
			}

			return retValue;
		}

		/// <summary>
		/// Lists accounts of SDK type atBank only. No ActiveStatus filter is set, and each result
		/// carries just ID, FullName, type and balance.
		/// </summary>
		public ArrayList SelectBankAccounts()
		{
			//create the arraylist to return
			ArrayList arrList = new ArrayList();

			//get the sessionmanager object
			QBSessionMgr sessMgr = QBSessionMgr.Instance();

			// Get the RequestMsgSet based on the correct QB Version
			IMsgSetRequest requestMsgSet = sessMgr.GetLatestMsgSetRequest();

			IAccountQuery accountQuery = requestMsgSet.AppendAccountQueryRq();

			accountQuery.ORAccountListQuery.AccountListFilter.AccountTypeList.Add(ENAccountType.atBank);

			IMsgSetResponse responseMsgSet = sessMgr.m_SessionManager.DoRequests(requestMsgSet);
			IResponse response = responseMsgSet.ResponseList.GetAt(0);

			int nStatusCode = response.StatusCode;
			// A failed query sets ErrorMsg without logging and returns the empty list.
			if (0 != nStatusCode)
			{
				this.ErrorMsg = string.Format("Error info: Detail={0}, Status={1}, Code={2}", response.Detail, Convert.ToString(response.StatusCode), response.StatusSeverity);
				return arrList;
			}

			IAccountRetList accountRetList;
			accountRetList = response.Detail as IAccountRetList;
			for (int i = 0; i < accountRetList.Count; i++)
			{
				IAccountRet accountRet;
				accountRet = accountRetList.GetAt(i);

				//create a new account object to return
				Account acct = new Account();
				if (null != accountRet.ListID)
				{
					acct.ID = accountRet.ListID.GetValue();
				}

				if (null != accountRet.FullName)
				{
					acct.FullName = accountRet.FullName.GetValue();
				}

				if (null != accountRet.AccountType)
				{
					acct.m_eType = GetAccountTypeFromQBEnum(accountRet.AccountType.GetValue());
				}

				if (null != accountRet.Balance)
				{
					acct.m_sBalance = accountRet.Balance.GetAsString();
				}
				
				arrList.Add(acct);

			}
			return arrList;

		}
	}
}
