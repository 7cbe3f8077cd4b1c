/*
 * Plain data holder summarizing one transaction line: account and entity references, amount, memo,
 * reference number, timestamps, transaction date, line ID and a type name. It defines no field
 * layout, so its FieldMgr.Fields stays null.
 */
using System;

namespace AcctObj
{
    public class TxnSummary : AcctObj
    {
        #region Member    
        /// <summary>
        /// Both references start as new AcctObjRef instances rather than null.
        /// </summary>
        protected AcctObjRef m_AcctRef = new AcctObjRef();
        public AcctObjRef AcctRef
        {
            get { return m_AcctRef; }
            set { m_AcctRef = value; }
        }

        protected double m_dAmount = 0.0;
        public double Amount
        {
            get { return m_dAmount; }
            set { m_dAmount = value; }
        }

        protected AcctObjRef m_EntityRef = new AcctObjRef();
        public AcctObjRef EntityRef
        {
            get { return m_EntityRef; }
            set { m_EntityRef = value; }
        }

        protected string m_sMemo = "";
        public string Memo
        {
            get { return m_sMemo; }
            set { m_sMemo = value; }
        }

        protected string m_sRefNumber = "";
        public string RefNumber
        {
            get { return m_sRefNumber; }
            set { m_sRefNumber = value; }
        }

        /// <summary>
        /// new DateTime() equals DateTime.MinValue; the same holds for the two dates below.
        /// </summary>
        protected DateTime m_dtTimeCreated = new DateTime();
        public DateTime TimeCreated
        {
            get { return m_dtTimeCreated; }
            set { m_dtTimeCreated = value; }
        }

        protected DateTime m_dtTimeModified = new DateTime();
        public DateTime TimeModified
        {
            get { return m_dtTimeModified; }
            set { m_dtTimeModified = value; }
        }

        protected DateTime m_dtTxnDate = new DateTime();
        public DateTime TxnDate
        {
            get { return m_dtTxnDate; }
            set { m_dtTxnDate = value; }
        }

        protected string m_sLineID = "";
        public string LineID
        {
            get { return m_sLineID; }
            set { m_sLineID = value; }
        }
        protected string m_sType = "";
        /// <summary>
        /// This string Type hides the inherited eOperationType Type. Code using a TxnSummary
        /// reference sees the string, while code using an AcctObj reference sees the base property.
        /// </summary>
        public string Type
        {
            get { return m_sType; }
            set { m_sType = value; }
        }
        #endregion
    }
}
