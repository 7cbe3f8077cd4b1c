using System;
using System.Collections.Generic;

using System.Collections;

namespace AcctObj
{
    /// <summary>
    /// Statement for one customer, dated today unless set, with its transactions and amounts due by
    /// due-date bucket.
    /// </summary>
    public class Statement
    {
        public Customer Customer {
			get { return m_cust; } set { m_cust = value; }
		}
        public DateTime StatementDate {
            get { return m_dtStatement; } set { m_dtStatement = value; }
        }
		/// <summary>
		/// The list is untyped, so its elements carry no type check when added.
		/// </summary>
		public ArrayList TxnList {
			get { return m_arrTxnList; } set { m_arrTxnList = value; }
		}
        

		// the customer to which the statement is directed
		protected Customer m_cust = new Customer();

        // the date of the statement
        protected DateTime m_dtStatement = DateTime.Today;

		// an array of transactions
		protected ArrayList m_arrTxnList = new ArrayList();

        protected double m_dAmtDue = 0;

        /// <summary>
        /// Buckets that were never added are absent from the dictionary and are not present as
        /// zero.
        /// </summary>
        public Dictionary<eStatementDueDates, double> DueAmount = new Dictionary<eStatementDueDates, double>();

    }
}
