/*
 * Plain data holders for a deposit transaction. A Deposit header names the account that receives
 * the money and has a memo, a date and a list of DepositLineItem rows. Each row holds a
 * ReceivedFrom reference, an account, a payment method, a class, a check number and an amount.
 * Every reference and list field starts as a fresh empty object, so a new instance has no null
 * members until a setter assigns one. Getters hand out the live objects, so editing
 * DepositToAcctRef.ID or adding to LineItems changes this deposit directly.
 */
using System;
using System.Collections.Generic;
using Core;

namespace AcctObj
{
    /// <summary>
    /// Holds the header only. The deposited amounts are in LineItems.
    /// </summary>
    public class Deposit : AcctObj//a header defining what account gets the deposit
    {
        /// <summary>
        /// The setter replaces this object rather than copying into it, so two deposits given the
        /// same AcctObjRef share it.
        /// </summary>
        protected AcctObjRef m_DepositToAcctRef = new AcctObjRef();
        protected String m_sMemo = "";
        /// <summary>
        /// DateTime.Today, so the default date has no time of day.
        /// </summary>
        protected DateTime m_dtTxnDate = DateTime.Today;
        /// <summary>
        /// The header has no amount field of its own; each line's Amount carries the money.
        /// </summary>
        protected List<DepositLineItem> m_arrLineItems = new List<DepositLineItem>();

        public AcctObjRef DepositToAcctRef
        {
            get
            {
                return m_DepositToAcctRef;

            }
            set
            {
                m_DepositToAcctRef = value;
            }
        }
        

        public String Memo
        {
            get
            {
                return m_sMemo;
            }
            set
            {
                m_sMemo = value;
            }
        }
        public DateTime TxnDate
        {
            get
            {
                return m_dtTxnDate;
            }
            set
            {
                m_dtTxnDate = value;
            }
        }

        /// <summary>
        /// The setter keeps the caller's list itself, so later changes to that list show up here.
        /// </summary>
        public List<DepositLineItem> LineItems
        {
            get
            {
                return m_arrLineItems;
            }
            set
            {
                m_arrLineItems = value;
            }
        }
    }//end class Deposit
    /// <summary>
    /// Does not derive from AcctObj, so it has no field mapping of its own.
    /// </summary>
    public class DepositLineItem
    {
        /// <summary>
        /// Each line starts with its own AcctObjRef instances, so lines share a reference object
        /// only when a setter assigns the same one.
        /// </summary>
        protected AcctObjRef m_ReceivedFromRef = new AcctObjRef();
        protected AcctObjRef m_AccountRef = new AcctObjRef();
        protected String m_sMemo = "";
        protected String m_sCheckNum = "";
        protected AcctObjRef m_PaymentMethodRef = new AcctObjRef();
        protected AcctObjRef m_ClassRef = new AcctObjRef();
        /// <summary>
        /// Amount is a Double, so summing cent values can leave binary rounding remainders, e.g.
        /// 0.1 + 0.2 gives 0.30000000000000004.
        /// </summary>
        protected Double m_dAmount = 0.00;

        public AcctObjRef ReceivedFrom
        {
            get
            {
                return m_ReceivedFromRef;
            }
            set
            {
                m_ReceivedFromRef = value;
            }
        }
        public AcctObjRef AccountRef
        {
            get
            {
                return m_AccountRef;
            }
            set
            {
                m_AccountRef = value;
            }
        }
        public String Memo
        {
            get
            {
                return m_sMemo;
            }
            set
            {
                m_sMemo = value;
            }
        }
        public String CheckNum
        {
            get
            {
                return m_sCheckNum;
            }
            set
            {
                m_sCheckNum = value;
            }
        }
        public AcctObjRef PaymentMethodRef
        {
            get
            {
                return m_PaymentMethodRef;
            }
            set
            {
                m_PaymentMethodRef = value;
            }
        }
        public AcctObjRef ClassRef
        {
            get
            {
                return m_ClassRef;
            }
            set
            {
                m_ClassRef = value;
            }
        }
        public Double Amount
        {
            get
            {
                return m_dAmount;
            }
            set
            {
                m_dAmount = value;
            }
        }
    }//end class DepositLineItem
}
