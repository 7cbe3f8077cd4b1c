/*
 * Describes an employee for payroll: name parts, address, three phone numbers, email, an active
 * flag, a flag for using time data in payroll, and a list of payroll item references. All values
 * are plain properties with no validation. The payroll list is the only collection. It grows
 * through AddPayrollItem, or when callers change the list that PayrollItems returns.
 */
using System.Collections;
using Core;

namespace AcctObj
{
    public class Employee : AcctObj
    {
        protected string m_sFirstName = string.Empty;
        protected string m_sMiddleName = string.Empty;
        protected string m_sLastName = string.Empty;
        protected string m_sSuffix = string.Empty;
        protected string m_sSalutation = string.Empty;
        protected Address m_address = new Address();
        protected string m_sPhone = string.Empty;
        protected string m_sMobilePhone = string.Empty;
        protected string m_sAltPhone = string.Empty;
        protected string m_sEmail = string.Empty;
        /// <summary>
        /// New employees count as active until IsActive is cleared.
        /// </summary>
        protected bool m_bIsActive = true;
        /// <summary>
        /// Defaults to false, so the flag is off until it is set explicitly.
        /// </summary>
        protected bool m_bUseTimeDataForPayroll = false;

        // payroll items for the employee
        protected ArrayList m_arrPayrollItems = new ArrayList();

        #region Properties

        public string FirstName
        {
            get { return m_sFirstName; }
            set { m_sFirstName = value; }
        }
        public string MiddleName
        {
            get { return m_sMiddleName; }
            set { m_sMiddleName = value; }
        }
        public string LastName
        {
            get { return m_sLastName; }
            set { m_sLastName = value; }
        }
        public string Suffix
        {
            get { return m_sSuffix; }
            set { m_sSuffix = value; }
        }
        public string Salutation
        {
            get { return m_sSalutation; }
            set { m_sSalutation = value; }
        }
        public Address Address
        {
            get { return m_address; }
            set { m_address = value; }
        }
        public string Phone
        {
            get { return m_sPhone; }
            set { m_sPhone = value; }
        }
        public string MobilePhone
        {
            get { return m_sMobilePhone; }
            set { m_sMobilePhone = value; }
        }
        public string AltPhone
        {
            get { return m_sAltPhone; }
            set { m_sAltPhone = value; }
        }
        public string Email
        {
            get { return m_sEmail; }
            set { m_sEmail = value; }
        }

        public bool IsActive
        {
            get { return m_bIsActive; }
            set { m_bIsActive = value; }
        }
        public bool UseTimeDataForPayroll
        {
            get { return m_bUseTimeDataForPayroll; }
            set { m_bUseTimeDataForPayroll = value; }
        }

        /// <summary>
        /// Returns the list object itself rather than a copy, so callers that add or remove entries
        /// change this employee's list. There is no public setter. ArrayList is untyped, so entries
        /// come back as object and must be cast to AcctObjRef when read.
        /// </summary>
        public ArrayList PayrollItems
        {
            get { return m_arrPayrollItems; }
        }

        // Add a payroll item to the list
        public void AddPayrollItem(AcctObjRef payItem )
        {
            // Appends without checking for null or duplicates, so adding the same reference twice
            // leaves two entries.
            m_arrPayrollItems.Add(payItem);
        }

        #endregion

    }
}
