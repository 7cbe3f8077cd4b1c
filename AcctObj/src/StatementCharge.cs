/*
 * Holds a customer statement charge: description, customer, transaction date, amount, an item
 * reference and a reference number. It is a plain set of properties with no field-list conversion
 * or validation of its own.
 */
using System;

namespace AcctObj
{
    public class StatementCharge : AcctObj
    {
        protected string m_sDesc = string.Empty;

        public string Desc
        {
            get { return m_sDesc; }
            set { m_sDesc = value; }
        }

        protected Customer m_cust = new Customer();
        /// <summary>
        /// The date starts as MinValue, so a charge whose TxnDate was never set can be told apart
        /// by that value.
        /// </summary>
        protected DateTime m_dtTxn = DateTime.MinValue;
        protected double m_dAmount = 0.0;

        /// <summary>
        /// Starts as an empty reference that can be replaced through ItemRef.
        /// </summary>
        protected AcctObjRef m_refItem = new AcctObjRef();
        protected string m_sRefNumber = string.Empty;

        public string RefNumber
        {
            get { return m_sRefNumber; }
            set { m_sRefNumber = value; }
        }

        public Customer Customer
        {
            get { return m_cust; }
            set { m_cust = value; }
        }

        public DateTime TxnDate
        {
            get { return m_dtTxn; }
            set { m_dtTxn = value; }
        }

        public double Amount
        {
            get { return m_dAmount; }
            set { m_dAmount = value; }
        }

        public AcctObjRef ItemRef
        {
            get { return m_refItem; }
            set { m_refItem = value; }
        }
    }
}
