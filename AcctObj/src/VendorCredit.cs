/*
 * Holds a vendor credit as plain state: the vendor reference, date, reference number, memo, and
 * separate expense and item line lists, with no checks or derived values.
 */
using System;
using System.Collections.Generic;
using Core;

namespace AcctObj {
    public class VendorCredit : AcctObj {
        public String RefNum {
            get { return m_sRefNum; }
            set { m_sRefNum = value; }
        }

        public String Memo {
            get { return m_sMemo; }
            set { m_sMemo = value; }
        }

        public DateTime TxnDate {
            get { return m_dtTxnDate; }
            set { m_dtTxnDate = value; }
        }

        public AcctObjRef VendorRef {
            get { return m_VendorRef; }
            set { m_VendorRef = value; }
        }

        public List<ExpenseLineItem> ExpenseLineItems {
            get { return m_ExpenseLineItems; }
            set { m_ExpenseLineItems = value; }
        }

        public List<ItemLineItem> ItemLineItems {
            get { return m_ItemLineItems; }
            set { m_ItemLineItems = value; }
        }

        protected String m_sRefNum = "";
        protected String m_sMemo = "";
        /// <summary>
        /// new DateTime() leaves the date at DateTime.MinValue until a caller sets it.
        /// </summary>
        protected DateTime m_dtTxnDate = new DateTime();
        protected AcctObjRef m_VendorRef = new AcctObjRef();
        /// <summary>
        /// Unlike the other fields, these lists are private, so subclasses reach them only through
        /// the properties, whose getters return the list itself.
        /// </summary>
        private List<ExpenseLineItem> m_ExpenseLineItems = new List<ExpenseLineItem>();
        private List<ItemLineItem> m_ItemLineItems = new List<ItemLineItem>();
    }
}
