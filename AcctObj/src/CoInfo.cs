/*
 * Holds a company's identity and contact details: display and legal names, a postal address,
 * phone, fax, email, web address and two tax identifiers. These are plain properties over
 * protected fields that derived classes can also reach directly. Nothing here validates or formats
 * a value, and this class defines no field-list conversion of its own.
 */
namespace AcctObj
{
    public class CoInfo : AcctObj
    {
        protected string m_sCoName = string.Empty;
        protected string m_sLegalCoName = string.Empty;
        /// <summary>
        /// Starts as an empty Address so Address can be used without first assigning it. The setter
        /// accepts any replacement, including null.
        /// </summary>
        protected Address m_address = new Address();

        protected string m_sPhone = string.Empty;
        protected string m_sFax = string.Empty;
        protected string m_sEmail = string.Empty;
        protected string m_sWebUrl = string.Empty;

        /// <summary>
        /// Both tax identifiers are kept as free text. Nothing here checks their format or requires
        /// that only one of them be set.
        /// </summary>
        protected string m_sEIN = string.Empty;
        protected string m_sSSN = string.Empty;

        #region Properties

        public string CoName
        {
            get { return m_sCoName; }
            set { m_sCoName = value; }
        }
        public string LegalName
        {
            get { return m_sLegalCoName; }
            set { m_sLegalCoName = value; }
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
        public string Fax
        {
            get { return m_sFax; }
            set { m_sFax = value; }
        }
        public string Email
        {
            get { return m_sEmail; }
            set { m_sEmail = value; }
        }
        public string WebUrl
        {
            get { return m_sWebUrl; }
            set { m_sWebUrl = value; }
        }
        public string EIN
        {
            get { return m_sEIN; }
            set { m_sEIN = value; }
        }
        public string SSN
        {
            get { return m_sSSN; }
            set { m_sSSN = value; }
        }

        #endregion

    }
}
