/*
 * Holds one line of a customer statement: its date, description, job name and amount, each a plain
 * property over a protected field.
 */
using System;

namespace AcctObj {
    public class StatementTransaction {
        public DateTime TxnDate {
            get { return m_dt; } set { m_dt = value; }
        }
        public String Description {
            get { return m_sDesc; } set {  m_sDesc = value; }
        }
        public double Amount {
            get { return m_dAmount; } set { m_dAmount = value; }
        }
        public String JobName
        {
            get { return m_sJobName; } set { m_sJobName = value; }
        }

        // the date of the transaction
        protected DateTime m_dt = DateTime.Today;
        /// <summary>
        /// Strings start empty and the date starts at today, so a new transaction has no null text.
        /// </summary>
        protected String m_sJobName = string.Empty;
        protected String m_sDesc = string.Empty;
        protected double m_dAmount = 0;
    }
}
