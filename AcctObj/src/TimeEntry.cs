/*
 * Records a time entry: date, customer, notes, service item, billable flag, duration, class, the
 * entity who did the work, a payroll item, and whether that entity is an employee. The constructor
 * tags the instance with the time-entries operation type in the base class. The other members are
 * plain properties. Name has no field of its own and reads and writes through the entity
 * reference.
 */
using System;

using Core;
namespace AcctObj
{
    public class TimeEntry : AcctObj
    {
        /// <summary>
        /// Defaults to the current date and time of creation, not midnight.
        /// </summary>
        protected DateTime m_dtTxnDate = DateTime.Now;
        protected Customer m_cust = new Customer();
        protected string m_sNotes = "";
        protected Item m_itemService = new Item();
        protected bool m_bBillable = false;
        /// <summary>
        /// Duration is zero until it is set.
        /// </summary>
        protected TimeSpan m_tsDuration = new TimeSpan(0,0,0);

        protected Class m_class = new Class();

        protected AcctObjRef m_refEntity = new AcctObjRef();
        protected AcctObjRef m_refPayrollItem = new AcctObjRef();

        /// <summary>
        /// Stored only as a flag. Nothing in this class ties it to EntityRef.
        /// </summary>
        protected bool m_bIsEmployee = false;

        public TimeEntry()
        {
            // Each entry is tagged with its record kind.
            base.m_eOpType = eOperationType.eTimeEntries;
        }

        public Class Class
        {
            get { return m_class; }
            set { m_class = value; }
        }

        public DateTime TxnDate
        {
            get { return m_dtTxnDate; }
            set { m_dtTxnDate = value; }
        }

        public Customer Customer
        {
            get { return m_cust; }
            set { m_cust = value; }
        }

        public string Notes
        {
            get { return m_sNotes; }
            set { m_sNotes = value; }
        }

        /// <summary>
        /// Name is the entity reference's FullName. Replacing EntityRef changes Name, and setting
        /// Name changes the object that EntityRef returns.
        /// </summary>
        public string Name
        {
            get { return m_refEntity.FullName; }
            set { m_refEntity.FullName = value; }
        }
        public Item Service
        {
            get { return m_itemService; }
            set { m_itemService = value; }
        }
        public bool IsBillable
        {
            get { return m_bBillable; }
            set { m_bBillable = value; }
        }

        public TimeSpan Duration
        {
            get { return m_tsDuration; }
            set { m_tsDuration = value; }
        }
        public AcctObjRef EntityRef
        {
            get { return m_refEntity; }
            set { m_refEntity = value; }
        }
        public bool IsEmployee
        {
            get { return m_bIsEmployee; }
            set { m_bIsEmployee = value; }
        }
        public AcctObjRef PayrollItem
        {
            get { return m_refPayrollItem; }
            set { m_refPayrollItem = value; }
        }
    }
}
