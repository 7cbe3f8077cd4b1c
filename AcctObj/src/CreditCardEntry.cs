/*
 * Holds a credit card transaction as plain state: the card account reference, a payee reference,
 * date, reference number, memo, and separate item and expense line lists. Each property reads and
 * writes its protected field directly, with no checks or derived values.
 */
using System;
using System.Collections.Generic;
using Core;

namespace AcctObj {
    public class CreditCardEntry : AcctObj {
        public String TxnNum {
            get { return m_sTxnNum; }
            set { m_sTxnNum = value; }
        }

        /// <summary>
        /// Defaults to false, and nothing here derives it from the line items.
        /// </summary>
        public bool IsCharge {
            get { return m_bIsCharge; }
            set { m_bIsCharge = value; }
        }

        public AcctObjRef AcctRef {
            get { return m_AcctRef; }
            set { m_AcctRef = value; }
        }

        public AcctObjRef PayeeEntityRef {
            get { return m_PayeeEntityRef; }
            set { m_PayeeEntityRef = value; }
        }

        public DateTime TxnDate {
            get { return m_dtTxnDate; }
            set { m_dtTxnDate = value; }
        }

        public String RefNum {
            get { return m_sRefNum; }
            set { m_sRefNum = value; }
        }

        public String Memo {
            get { return m_sMemo; }
            set { m_sMemo = value; }
        }

        /// <summary>
        /// The getter returns the stored list itself, so callers add lines in place, and the setter
        /// accepts any list, including null.
        /// </summary>
        public List<ItemLineItem> ItemLineItems {
            get { return m_lstItemLineItems; }
            set { m_lstItemLineItems = value; }
        }

        public List<ExpenseLineItem> ExpenseLineItems {
            get { return m_lstExpenseLineItems; }
            set { m_lstExpenseLineItems = value; }
        }

        protected String m_sTxnNum = "";
        protected bool m_bIsCharge = false;

        // Credit Card Account
        protected AcctObjRef m_AcctRef = new AcctObjRef();

        // This is the name list that is tied to this charge.
        protected AcctObjRef m_PayeeEntityRef = new AcctObjRef();

        /// <summary>
        /// new DateTime() is DateTime.MinValue, so an unset date reads as that value rather than
        /// today.
        /// </summary>
        protected DateTime m_dtTxnDate = new DateTime();
        protected String m_sRefNum = "";
        protected String m_sMemo = "";
        /// <summary>
        /// Both line lists start empty rather than null.
        /// </summary>
        protected List<ItemLineItem> m_lstItemLineItems = new List<ItemLineItem>();
        protected List<ExpenseLineItem> m_lstExpenseLineItems = new List<ExpenseLineItem>();
    }
}
