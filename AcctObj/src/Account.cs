/*
 * Holds an account's name, a type from a fixed enumeration, a parent reference, balance text, an
 * active flag and three text properties, and fills a caller's export field list from the account.
 */
using System;
using System.Collections.Generic;
using Core;

namespace AcctObj
{
    public class Account : AcctObj
    {
        /// <summary>
        /// eNone comes first, so it has the value 0 and is what an eAccountType holds when nothing
        /// else was assigned.
        /// </summary>
        public enum eAccountType
        {
            eNone, eAccountsPayable, eAccountsReceivable, eBank, eCostOfGoodsSold, eCreditCard,
            eEquity, eExpense, eFixedAsset, eIncome, eLongTermLiability, eOtherAsset, eOtherCurrentAsset,
            eOtherCurrentLiability, eOtherExpense, eOtherIncome, eNonPosting
        }

        public String m_sName = "";
        public AcctObjRef m_ParentRef = new AcctObjRef();
        public String m_sBalance = "";
        public Boolean m_bIsActive = true;
        public eAccountType m_eType = eAccountType.eNone;
        /// <summary>
        /// These three start as String.Empty and are read and written only through the properties
        /// below.
        /// </summary>
        protected String m_sAcctNumber = String.Empty;
        protected String m_sBankNumber = String.Empty;
        protected String m_sDescription = String.Empty;

        /// <summary>
        /// Only ID and Full Name are exported. Every other account value is left out of the field
        /// list.
        /// </summary>
        public override List<DataField> ConvertToFields(DataFieldMgr mgr)
        {
            // A null field list gives back null rather than an empty list, and a null mgr throws
            // NullReferenceException here.
            if (null == mgr.Fields)
            {
                return null;
            }

            DataField df = null;

            // Values are written into entries already in the caller's list, so the returned list
            // is that same object, and a name the list lacks is skipped.
            if (null != (df = GetDataField(mgr.Fields, "ID")))
            {
                df.Value = ID;
            }
            if (null != (df = GetDataField(mgr.Fields, "Full Name")))
            {
                df.Value = FullName;
            }
            return mgr.Fields;
        }

        public String AccountNumber
        {
            get
            {
                return m_sAcctNumber;
            }
            set
            {
                m_sAcctNumber = value;
            }
        }
        public String BankNumber
        {
            get
            {
                return m_sBankNumber;
            }
            set
            {
                m_sBankNumber = value;
            }
        }
        public String Description
        {
            get
            {
                return m_sDescription;
            }
            set
            {
                m_sDescription = value;
            }
        }
    }//end class Account
}
