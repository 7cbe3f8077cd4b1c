/*
 * Plain data holder for a dated transfer of an amount, with a memo, between two referenced
 * entities; it adds no field layout, so its FieldMgr.Fields stays null.
 */
using System;

namespace AcctObj
{
    public class AcctTransfer : AcctObj
    {
        /// <summary>
        /// Has no initializer, so it starts as DateTime.MinValue.
        /// </summary>
        protected DateTime m_dtDate;
        public DateTime Date
        {
            get { return m_dtDate; }
            set { m_dtDate = value; }
        }

        public double Amount
        {
            get { return m_dAmount; }
            set { m_dAmount = value; }
        }

        public string Memo
        {
            get { return m_sMemo; }
            set { m_sMemo = value; }
        }

        public AcctObjRef FromEntityRef
        {
            get { return m_FromEntityRef; }
            set { m_FromEntityRef = value; }
        }

        public AcctObjRef ToEntityRef
        {
            get { return m_ToEntityRef; }
            set { m_ToEntityRef = value; }
        }
        protected double m_dAmount = 0.0;
        protected string m_sMemo = "";
        /// <summary>
        /// Both references stay null until assigned.
        /// </summary>
        protected AcctObjRef m_FromEntityRef = null;
        protected AcctObjRef m_ToEntityRef = null;
    }
}
