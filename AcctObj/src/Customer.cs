/*
 * Maps a customer record to and from lists of named DataField entries used for import and export.
 * GetDataFields builds the full list of names under a caller's prefix, taking the sales tax and
 * job groups from fresh nested objects and spelling out both addresses field by field.
 * UpdateFromFields looks values up by name, copies the non-empty ones into the members, passes the
 * two nested groups to the held ItemSalesTax and Job objects, and finally fills an empty FullName
 * from Name. ConvertToFields runs the other way, writing members into a list the caller supplies
 * and merging in what the nested objects write.
 */
using System.Collections.Generic;
using Core;

namespace AcctObj
{
    /// <summary>
    /// Customer record that lists its field names, fills itself from imported field values and
    /// writes its values back into field lists for export. Every string member starts as an empty
    /// string and IsActive starts as true, so an import that carries no value for a field leaves
    /// these defaults in place.
    /// </summary>
    public class Customer : AcctObj
    {
        #region Protected Variables

        /// <summary>
        /// The text members are not null on a new instance, so the properties and the export can
        /// hand them out without checks until a caller assigns null.
        /// </summary>
        protected string m_sName = "";
        protected string m_sCoName = "";
        protected string m_sSalutation = "";
        protected string m_sFirstName = "";
        protected string m_sMiddleName = "";
        protected string m_sLastName = "";
        protected string m_sSuffix = "";
        protected string m_sContact = "";
        protected string m_sAltContact = "";
        /// <summary>
        /// The import writes into these Address objects in place rather than replacing them, so an
        /// Address taken from AddrShip or AddrBill before an import shows the imported values.
        /// </summary>
        protected Address m_addrBill = new Address();
        protected Address m_addrShip = new Address();
        protected string m_sPhone = "";
        protected string m_sPhoneExt = "";
        protected string m_sMobilePhone = "";
        protected string m_sAltPhone = "";
        protected string m_sFax = "";
        protected string m_sEmail = "";
        /// <summary>
        /// The balance is kept as text; neither import nor export parses or formats it, so the
        /// string that arrives is the string written back out.
        /// </summary>
        protected string m_sBalance = "";
        protected string m_sNotes = "";
        protected bool m_bIsActive = true;
        protected ItemSalesTax m_ItemSalesTax = new ItemSalesTax();
        /// <summary>
        /// The field shares its type's name, so new Job() in GetDataFields builds a separate
        /// object, not this one.
        /// </summary>
        protected Job Job = new Job();
        protected string m_sAccountNum = "";
        /// <summary>
        /// The parent reference, the card details and the extension list are not read or written by
        /// the field list methods here, so an import leaves them as they were and the export does
        /// not include them.
        /// </summary>
        protected AcctObjRef m_refParent = new AcctObjRef();
        protected CreditCardInfo m_ccInfo = new CreditCardInfo();

        /// <summary>
        /// Kept in a list of its own; the field list methods below neither read nor write these
        /// entries.
        /// </summary>
        protected List<DataExtField> m_listExtFields = new List<DataExtField>();

        #endregion

        /**
         * Get a list of fieldnames from the object
         * */

        public override List<DataField> GetDataFields(string sPrefix)
        {
            // A new list is returned on each call; the entries carry names only, ordered as
            // customer fields, then the sales tax group, the job group, the shipping address and
            // the billing address.
            List<DataField> fieldList = new List<DataField>();

            //customer Fields
            fieldList.Add(new DataField(sPrefix + "Full Name"));
            // Each name is sPrefix followed directly by the text, with no separator added: with
            // sPrefix empty this entry is just Name, so a caller that wants a separator must end
            // sPrefix with it.
            fieldList.Add(new DataField(sPrefix + "Name"));
            fieldList.Add(new DataField(sPrefix + "ID"));
            fieldList.Add(new DataField(sPrefix + "Company Name"));
            fieldList.Add(new DataField(sPrefix + "Salutation"));
            fieldList.Add(new DataField(sPrefix + "First Name"));
            fieldList.Add(new DataField(sPrefix + "Middle Name"));
            fieldList.Add(new DataField(sPrefix + "Last Name"));
            fieldList.Add(new DataField(sPrefix + "Suffix"));
            fieldList.Add(new DataField(sPrefix + "Contact"));
            fieldList.Add(new DataField(sPrefix + "Alt Contact"));
            fieldList.Add(new DataField(sPrefix + "Phone"));
            fieldList.Add(new DataField(sPrefix + "Phone Ext"));
            fieldList.Add(new DataField(sPrefix + "Mobile Phone"));
            fieldList.Add(new DataField(sPrefix + "Alt Phone"));
            fieldList.Add(new DataField(sPrefix + "Fax"));
            fieldList.Add(new DataField(sPrefix + "E-mail"));
            fieldList.Add(new DataField(sPrefix + "Balance"));
            fieldList.Add(new DataField(sPrefix + "Notes"));
            fieldList.Add(new DataField(sPrefix + "Account Number"));
            // That makes 21 customer-level names before the nested groups begin.
            fieldList.Add(new DataField(sPrefix + "Is Active"));

            //ItemSalesTax Fields
            string sNewPrefix = sPrefix + "Item Sales Tax" + DataField.FieldDelimiter;
            // A fresh ItemSalesTax is used here only to learn its field names, so the result never
            // depends on this customer's own values.
            List<DataField> newFields = new ItemSalesTax().GetDataFields(sNewPrefix);

            // A nested group may return null for its names. In that case the group is left out
            // instead of failing on AddRange.
            if (null != newFields)
            {
                fieldList.AddRange(newFields);
            }

            //Job FIelds
            sNewPrefix = sPrefix + "Job" + DataField.FieldDelimiter;
            // Like the sales tax group, a throwaway Job supplies only the names, each starting
            // with "Job" plus the delimiter.
            newFields = new Job().GetDataFields(sNewPrefix);

            if (null != newFields)
            {
                fieldList.AddRange(newFields);
            }

            //shippingaddress fields
            sNewPrefix = sPrefix + "Shipping Address" + DataField.FieldDelimiter;
            // Each address adds nine names under its group prefix: with sPrefix empty, the city
            // entry is Shipping Address, then DataField.FieldDelimiter, then City.
            fieldList.Add(new DataField(sNewPrefix + "Address 1"));
            fieldList.Add(new DataField(sNewPrefix + "Address 2"));
            fieldList.Add(new DataField(sNewPrefix + "Address 3"));
            fieldList.Add(new DataField(sNewPrefix + "Address 4"));
            fieldList.Add(new DataField(sNewPrefix + "Address 5"));
            fieldList.Add(new DataField(sNewPrefix + "City"));
            fieldList.Add(new DataField(sNewPrefix + "State"));
            fieldList.Add(new DataField(sNewPrefix + "Zip Code"));
            fieldList.Add(new DataField(sNewPrefix + "Country"));

            //billingaddress fields
            sNewPrefix = sPrefix + "Billing Address" + DataField.FieldDelimiter;
            // The billing group repeats the shipping names exactly, so only the group prefix tells
            // the two apart and every lookup must include it.
            fieldList.Add(new DataField(sNewPrefix + "Address 1"));
            fieldList.Add(new DataField(sNewPrefix + "Address 2"));
            fieldList.Add(new DataField(sNewPrefix + "Address 3"));
            fieldList.Add(new DataField(sNewPrefix + "Address 4"));
            fieldList.Add(new DataField(sNewPrefix + "Address 5"));
            fieldList.Add(new DataField(sNewPrefix + "City"));
            fieldList.Add(new DataField(sNewPrefix + "State"));
            fieldList.Add(new DataField(sNewPrefix + "Zip Code"));
            fieldList.Add(new DataField(sNewPrefix + "Country"));

            // No member of this customer is read while building the list, so the names depend only
            // on sPrefix and the nested types.
            return fieldList;
        }


        /**
         * Update the object's data fields from a list of DataFields
         * */

        public override void UpdateFromFields(List<DataField> dfList)
        {
            // Each block below looks a name up and copies the value only when it is non-empty, so
            // a missing field or an empty value leaves the member as it was; the import can add or
            // overwrite text but cannot clear it. A field that is present with a null Value throws
            // NullReferenceException at ToString.
            DataField df = null;

            // Full Name is read first but can still be replaced at the end of the method when it
            // comes out empty.
            if (null != (df = GetDataField(dfList, "Full Name")))
            {
                if (string.Empty != df.Value.ToString())
                    this.FullName = df.Value.ToString();
            }

            // The test compares only with string.Empty, so a value made of spaces does replace the
            // stored name.
            if (null != (df = GetDataField(dfList, "Name")))
            {
                if (string.Empty != df.Value.ToString())
                    this.Name = df.Value.ToString();
            }

            if (null != (df = GetDataField(dfList, "ID")))
            {
                if (string.Empty != df.Value.ToString())
                    this.ID = df.Value.ToString();
            }

            if (null != (df = GetDataField(dfList, "Company Name")))
            {
                if (string.Empty != df.Value.ToString())
                    this.CoName = df.Value.ToString();
            }

            if (null != (df = GetDataField(dfList, "Salutation")))
            {
                if (string.Empty != df.Value.ToString())
                    this.Salutation = df.Value.ToString();
            }

            if (null != (df = GetDataField(dfList, "First Name")))
            {
                if (string.Empty != df.Value.ToString())
                    this.FirstName = df.Value.ToString();
            }

            if (null != (df = GetDataField(dfList, "Middle Name")))
            {
                if (string.Empty != df.Value.ToString())
                    this.MiddleName = df.Value.ToString();
            }

            if (null != (df = GetDataField(dfList, "Last Name")))
            {
                if (string.Empty != df.Value.ToString())
                    this.LastName = df.Value.ToString();
            }

            if (null != (df = GetDataField(dfList, "Suffix")))
            {
                if (string.Empty != df.Value.ToString())
                    this.Suffix = df.Value.ToString();
            }

            if (null != (df = GetDataField(dfList, "Contact")))
            {
                if (string.Empty != df.Value.ToString())
                    this.Contact = df.Value.ToString();
            }

            if (null != (df = GetDataField(dfList, "Alt Contact")))
            {
                if (string.Empty != df.Value.ToString())
                    this.AltContact = df.Value.ToString();
            }

            if (null != (df = GetDataField(dfList, "Phone")))
            {
                if (string.Empty != df.Value.ToString())
                    this.Phone = df.Value.ToString();
            }

            if (null != (df = GetDataField(dfList, "Phone Ext")))
            {
                if (string.Empty != df.Value.ToString())
                    this.PhoneExt = df.Value.ToString();
            }

            if (null != (df = GetDataField(dfList, "Mobile Phone")))
            {
                if (string.Empty != df.Value.ToString())
                    this.MobilePhone = df.Value.ToString();
            }

            if (null != (df = GetDataField(dfList, "Alt Phone")))
            {
                if (string.Empty != df.Value.ToString())
                    this.AltPhone = df.Value.ToString();
            }

            if (null != (df = GetDataField(dfList, "Fax")))
            {
                if (string.Empty != df.Value.ToString())
                    this.Fax = df.Value.ToString();
            }

            if (null != (df = GetDataField(dfList, "E-mail")))
            {
                if (string.Empty != df.Value.ToString())
                    this.Email = df.Value.ToString();
            }

            // The text is copied as given, with no check that it is a number.
            if (null != (df = GetDataField(dfList, "Balance")))
            {
                if (string.Empty != df.Value.ToString())
                    this.Balance = df.Value.ToString();
            }

            if (null != (df = GetDataField(dfList, "Notes")))
            {
                if (string.Empty != df.Value.ToString())
                    this.Notes = df.Value.ToString();
            }
            // Unlike the text fields, an empty Is Active value does not keep the current state: it
            // resets the customer to active. A non-empty value goes through bool.Parse, which
            // accepts only "true" or "false" (any case, with surrounding whitespace allowed).
            // Anything else, such as "Yes" or "1", throws FormatException and ends the import part
            // way through.
            if (null != (df = GetDataField(dfList, "Is Active")))
            {
                if (string.Empty != df.Value.ToString())
                {
                    this.IsActive = bool.Parse(df.Value.ToString());
                }
                else
                {
                    this.IsActive = true;
                }
            }
            // Account Number is read after Is Active, so a value that makes bool.Parse throw stops
            // the import before the account number, both addresses, the nested groups and the
            // FullName fallback are reached.
            if (null != (df = GetDataField(dfList, "Account Number")))
            {
                if (string.Empty != df.Value.ToString())
                    this.AccountNumber = df.Value.ToString();
            }

            //Shipping Address
            if (null != (df = GetDataField(dfList, "Shipping Address:Address 1")))
            {
                // These lookups spell the group separator as a literal colon, while GetDataFields
                // builds the same names with DataField.FieldDelimiter; the two must agree for
                // these blocks to find the listed fields.
                if (string.Empty != df.Value.ToString())
                {
                    // The value goes into the existing AddrShip object, so if a caller has set
                    // AddrShip to null, the first non-empty shipping value throws
                    // NullReferenceException.
                    AddrShip.Addr1 = df.Value.ToString();
                }
            }

            if (null != (df = GetDataField(dfList, "Shipping Address:Address 2")))
            {
                if (string.Empty != df.Value.ToString())
                    AddrShip.Addr2 = df.Value.ToString();
            }

            if (null != (df = GetDataField(dfList, "Shipping Address:Address 3")))
            {
                if (string.Empty != df.Value.ToString())
                    AddrShip.Addr3 = df.Value.ToString();
            }

            if (null != (df = GetDataField(dfList, "Shipping Address:Address 4")))
            {
                if (string.Empty != df.Value.ToString())
                    AddrShip.Addr4 = df.Value.ToString();
            }

            if (null != (df = GetDataField(dfList, "Shipping Address:Address 5")))
            {
                if (string.Empty != df.Value.ToString())
                    AddrShip.Addr5 = df.Value.ToString();
            }

            if (null != (df = GetDataField(dfList, "Shipping Address:City")))
            {
                if (string.Empty != df.Value.ToString())
                    AddrShip.City = df.Value.ToString();
            }

            if (null != (df = GetDataField(dfList, "Shipping Address:State")))
            {
                if (string.Empty != df.Value.ToString())
                    AddrShip.State = df.Value.ToString();
            }

            if (null != (df = GetDataField(dfList, "Shipping Address:Zip Code")))
            {
                if (string.Empty != df.Value.ToString())
                    AddrShip.Zip = df.Value.ToString();
            }

            if (null != (df = GetDataField(dfList, "Shipping Address:Country")))
            {
                if (string.Empty != df.Value.ToString())
                    AddrShip.Country = df.Value.ToString();
            }

            //Billing Address
            if (null != (df = GetDataField(dfList, "Billing Address:Address 1")))
            {
                // The billing blocks are independent of the shipping ones, so a list with only
                // billing fields leaves the shipping address unchanged.
                if (string.Empty != df.Value.ToString())
                    AddrBill.Addr1 = df.Value.ToString();
            }

            if (null != (df = GetDataField(dfList, "Billing Address:Address 2")))
            {
                if (string.Empty != df.Value.ToString())
                    AddrBill.Addr2 = df.Value.ToString();
            }

            if (null != (df = GetDataField(dfList, "Billing Address:Address 3")))
            {
                if (string.Empty != df.Value.ToString())
                    AddrBill.Addr3 = df.Value.ToString();
            }

            if (null != (df = GetDataField(dfList, "Billing Address:Address 4")))
            {
                if (string.Empty != df.Value.ToString())
                    AddrBill.Addr4 = df.Value.ToString();
            }

            if (null != (df = GetDataField(dfList, "Billing Address:Address 5")))
            {
                if (string.Empty != df.Value.ToString())
                    AddrBill.Addr5 = df.Value.ToString();
            }

            if (null != (df = GetDataField(dfList, "Billing Address:City")))
            {
                if (string.Empty != df.Value.ToString())
                    AddrBill.City = df.Value.ToString();
            }

            if (null != (df = GetDataField(dfList, "Billing Address:State")))
            {
                if (string.Empty != df.Value.ToString())
                    AddrBill.State = df.Value.ToString();
            }

            if (null != (df = GetDataField(dfList, "Billing Address:Zip Code")))
            {
                if (string.Empty != df.Value.ToString())
                    AddrBill.Zip = df.Value.ToString();
            }

            if (null != (df = GetDataField(dfList, "Billing Address:Country")))
            {
                if (string.Empty != df.Value.ToString())
                    AddrBill.Country = df.Value.ToString();
            }

            // Each nested object gets only the fields under its own group name. It runs after the
            // plain fields, and the Job step uses the Job instance held by this customer, so
            // replacing JobObj before the import changes which object is filled.
            List<DataField> newFieldList = FilterFieldList(dfList, "Item Sales Tax");
            // The group name is passed without a delimiter. ItemSalesTax.UpdateFromFields is
            // called even when the filtered list has no entries, and a null ItemSalesTax property
            // makes this line throw.
            this.ItemSalesTax.UpdateFromFields(newFieldList);

            newFieldList = FilterFieldList(dfList, "Job");
            this.Job.UpdateFromFields(newFieldList);

            // This runs last so that Name has already been imported when it becomes the fallback.
            // For example, with no Full Name field and Name "Smith", FullName ends up "Smith". If
            // Name is also empty, FullName stays empty.
            if (FullName == "")
            {
                FullName = Name;
            }
        }/**
         * Create a new list of datafields
         * */

        public override List<DataField> ConvertToFields(DataFieldMgr mgr)
        {
            // With no list to fill nothing is exported and null goes back to the caller instead of
            // a new list; a null mgr throws here instead.
            if (null == mgr.Fields)
                return null;

            // The top-level blocks only assign into entries already in mgr.Fields; a name the
            // caller did not include is skipped and nothing is added.
            DataField df = null;

            if (null != (df = GetDataField(mgr.Fields, "Full Name")))
            {
                // Every export value is written as is, empty strings included, unlike the import,
                // which skips empty values.
                df.Value = this.FullName;
            }

            if (null != (df = GetDataField(mgr.Fields, "Name")))
            {
                // Name is exported as stored, with no fallback from FullName; that fallback runs
                // only in the other direction, on import.
                df.Value = this.Name;
            }

            if (null != (df = GetDataField(mgr.Fields, "ID")))
            {
                df.Value = this.ID;
            }

            if (null != (df = GetDataField(mgr.Fields, "Company Name")))
            {
                df.Value = this.CoName;
            }

            if (null != (df = GetDataField(mgr.Fields, "Salutation")))
            {
                df.Value = this.Salutation;
            }

            if (null != (df = GetDataField(mgr.Fields, "First Name")))
            {
                df.Value = this.FirstName;
            }

            if (null != (df = GetDataField(mgr.Fields, "Middle Name")))
            {
                df.Value = this.MiddleName;
            }

            if (null != (df = GetDataField(mgr.Fields, "Last Name")))
            {
                df.Value = this.LastName;
            }

            if (null != (df = GetDataField(mgr.Fields, "Suffix")))
            {
                df.Value = this.Suffix;
            }

            if (null != (df = GetDataField(mgr.Fields, "Contact")))
            {
                df.Value = this.Contact;
            }

            if (null != (df = GetDataField(mgr.Fields, "Alt Contact")))
            {
                df.Value = this.AltContact;
            }

            if (null != (df = GetDataField(mgr.Fields, "Phone")))
            {
                df.Value = this.Phone;
            }

            if (null != (df = GetDataField(mgr.Fields, "Phone Ext")))
            {
                df.Value = this.PhoneExt;
            }

            if (null != (df = GetDataField(mgr.Fields, "Mobile Phone")))
            {
                df.Value = this.MobilePhone;
            }

            if (null != (df = GetDataField(mgr.Fields, "Alt Phone")))
            {
                df.Value = this.AltPhone;
            }

            if (null != (df = GetDataField(mgr.Fields, "Fax")))
            {
                df.Value = this.Fax;
            }

            if (null != (df = GetDataField(mgr.Fields, "E-mail")))
            {
                df.Value = this.Email;
            }

            if (null != (df = GetDataField(mgr.Fields, "Balance")))
            {
                df.Value = this.Balance;
            }

            if (null != (df = GetDataField(mgr.Fields, "Notes")))
            {
                df.Value = this.Notes;
            }
            if (null != (df = GetDataField(mgr.Fields, "Is Active")))
            {
                // This is stored as a bool, not a string. A consumer that turns it into text gets
                // "True" or "False", which bool.Parse on import reads back.
                df.Value = this.IsActive;
            }
            if (null != (df = GetDataField(mgr.Fields, "Account Number")))
            {
                df.Value = this.AccountNumber;
            }
            //Shipping Address
            if (null != (df = GetDataField(mgr.Fields, "Shipping Address:Address 1")))
            {
                // This reads through AddrShip, so a null shipping address throws here whenever the
                // list holds a shipping field.
                df.Value = AddrShip.Addr1;
            }

            if (null != (df = GetDataField(mgr.Fields, "Shipping Address:Address 2")))
            {
                df.Value = AddrShip.Addr2;
            }

            if (null != (df = GetDataField(mgr.Fields, "Shipping Address:Address 3")))
            {
                df.Value = AddrShip.Addr3;
            }

            if (null != (df = GetDataField(mgr.Fields, "Shipping Address:Address 4")))
            {
                df.Value = AddrShip.Addr4;
            }

            if (null != (df = GetDataField(mgr.Fields, "Shipping Address:Address 5")))
            {
                df.Value = AddrShip.Addr5;
            }

            if (null != (df = GetDataField(mgr.Fields, "Shipping Address:City")))
            {
                df.Value = AddrShip.City;
            }

            if (null != (df = GetDataField(mgr.Fields, "Shipping Address:State")))
            {
                df.Value = AddrShip.State;
            }

            if (null != (df = GetDataField(mgr.Fields, "Shipping Address:Zip Code")))
            {
                df.Value = AddrShip.Zip;
            }

            if (null != (df = GetDataField(mgr.Fields, "Shipping Address:Country")))
            {
                df.Value = AddrShip.Country;
            }

            //Billing Address
            if (null != (df = GetDataField(mgr.Fields, "Billing Address:Address 1")))
            {
                df.Value = AddrBill.Addr1;
            }

            if (null != (df = GetDataField(mgr.Fields, "Billing Address:Address 2")))
            {
                df.Value = AddrBill.Addr2;
            }

            if (null != (df = GetDataField(mgr.Fields, "Billing Address:Address 3")))
            {
                df.Value = AddrBill.Addr3;
            }

            if (null != (df = GetDataField(mgr.Fields, "Billing Address:Address 4")))
            {
                df.Value = AddrBill.Addr4;
            }

            if (null != (df = GetDataField(mgr.Fields, "Billing Address:Address 5")))
            {
                df.Value = AddrBill.Addr5;
            }

            if (null != (df = GetDataField(mgr.Fields, "Billing Address:City")))
            {
                df.Value = AddrBill.City;
            }

            if (null != (df = GetDataField(mgr.Fields, "Billing Address:State")))
            {
                df.Value = AddrBill.State;
            }

            if (null != (df = GetDataField(mgr.Fields, "Billing Address:Zip Code")))
            {
                df.Value = AddrBill.Zip;
            }

            if (null != (df = GetDataField(mgr.Fields, "Billing Address:Country")))
            {
                df.Value = AddrBill.Country;
            }

            //Item Sales Tax
            DataFieldMgr subMgr = new DataFieldMgr();
            // The nested group is exported through its own DataFieldMgr: the filtered entries go
            // in, ItemSalesTax writes into them, and the list it returns replaces subMgr.Fields
            // before the merge.
            subMgr.Fields = FilterFieldList(mgr.Fields, "Item Sales Tax");
            subMgr.Fields = this.ItemSalesTax.ConvertToFields(subMgr);

            //Merge the subitem
            mgr.Fields = MergeFieldLists(mgr.Fields, subMgr.Fields, "Item Sales Tax");

            //Job Fields
            subMgr = new DataFieldMgr();
            // This filter reads mgr.Fields after the sales tax merge has replaced it, so the Job
            // step must stay second. Moving it ahead would have it work on the list as it stood
            // before that merge.
            subMgr.Fields = FilterFieldList(mgr.Fields, "Job");
            subMgr.Fields = this.Job.ConvertToFields(subMgr);

            //Merge the subitem
            mgr.Fields = MergeFieldLists(mgr.Fields, subMgr.Fields, "Job");

            // mgr.Fields now holds whatever the last merge returned, so the caller's manager and
            // the return value refer to the same list, which is not necessarily the list that was
            // passed in.
            return mgr.Fields;
        }


        #region Public Properties

        public AcctObjRef ParentRef
        {
            get
            {
                return m_refParent;
            }
            set
            {
                m_refParent = value;
            }
        }

        /// <summary>
        /// Exposes the same Job instance that UpdateFromFields and ConvertToFields use. A new Job
        /// set here is the one filled and exported afterwards.
        /// </summary>
        public Job JobObj
        {
            get
            {
                return Job;
            }
            set
            {
                Job = value;
            }
        }

        /// <summary>
        /// UpdateFromFields and ConvertToFields call into whatever object this holds without a null
        /// check, so assigning null makes both throw once they reach the sales tax step.
        /// </summary>
        public ItemSalesTax ItemSalesTax
        {
            get
            {
                return m_ItemSalesTax;
            }
            set
            {
                m_ItemSalesTax = value;
            }
        }

        public bool IsActive
        {
            get
            {
                return m_bIsActive;
            }
            set
            {
                m_bIsActive = value;
            }
        }

        public string Notes
        {
            get
            {
                return m_sNotes;
            }
            set
            {
                m_sNotes = value;
            }
        }

        public string Balance
        {
            get
            {
                return m_sBalance;
            }
            set
            {
                m_sBalance = value;
            }
        }

        public string Email
        {
            get
            {
                return m_sEmail;
            }
            set
            {
                m_sEmail = value;
            }
        }

        public string Fax
        {
            get
            {
                return m_sFax;
            }
            set
            {
                m_sFax = value;
            }
        }

        public string AltPhone
        {
            get
            {
                return m_sAltPhone;
            }
            set
            {
                m_sAltPhone = value;
            }
        }

        public string MobilePhone
        {
            get
            {
                return m_sMobilePhone;
            }
            set
            {
                m_sMobilePhone = value;
            }
        }

        public string PhoneExt
        {
            get
            {
                return m_sPhoneExt;
            }
            set
            {
                m_sPhoneExt = value;
            }
        }

        /// <summary>
        /// Assigning a new Address here changes which object later imports fill and later exports
        /// read.
        /// </summary>
        public Address AddrShip
        {
            get
            {
                return m_addrShip;
            }
            set
            {
                m_addrShip = value;
            }
        }

        public Address AddrBill
        {
            get
            {
                return m_addrBill;
            }
            set
            {
                m_addrBill = value;
            }
        }

        public string Phone
        {
            get
            {
                return m_sPhone;
            }
            set
            {
                m_sPhone = value;
            }
        }

        /// <summary>
        /// Name is the fallback for FullName at the end of UpdateFromFields, so a Name set before
        /// an import without a Full Name value decides the resulting FullName.
        /// </summary>
        public string Name
        {
            get
            {
                return m_sName;
            }
            set
            {
                m_sName = value;
            }
        }

        public string CoName
        {
            get
            {
                return m_sCoName;
            }
            set
            {
                m_sCoName = value;
            }
        }

        public string FirstName
        {
            get
            {
                return m_sFirstName;
            }
            set
            {
                m_sFirstName = value;
            }
        }

        public string MiddleName
        {
            get
            {
                return m_sMiddleName;
            }
            set
            {
                m_sMiddleName = value;
            }
        }

        public string LastName
        {
            get
            {
                return m_sLastName;
            }
            set
            {
                m_sLastName = value;
            }
        }

        public string Suffix
        {
            get
            {
                return m_sSuffix;
            }
            set
            {
                m_sSuffix = value;
            }
        }

        public string Salutation
        {
            get
            {
                return m_sSalutation;
            }
            set
            {
                m_sSalutation = value;
            }
        }

        public string Contact
        {
            get
            {
                return m_sContact;
            }
            set
            {
                m_sContact = value;
            }
        }

        public string AltContact
        {
            get
            {
                return m_sAltContact;
            }
            set
            {
                m_sAltContact = value;
            }
        }

        /// <summary>
        /// Reads and writes the FullName of the current Job object. It is not a separate stored
        /// value, so setting JobObj changes what this returns.
        /// </summary>
        public string JobName
        {
            get
            {
                // When JobObj has been set to null, reading or writing this throws
                // NullReferenceException.
                return Job.FullName;
            }
            set
            {
                Job.FullName = value;
            }
        }

        public string AccountNumber
        {
            get
            {
                return m_sAccountNum;
            }
            set
            {
                m_sAccountNum = value;
            }
        }

        public CreditCardInfo CCInfo
        {
            get
            {
                return m_ccInfo;
            }
            set
            {
                m_ccInfo = value;
            }
        }

        public List<DataExtField> ExtFieldsList
        {
            get
            {
                return m_listExtFields;
            }
            set
            {
                m_listExtFields = value;
            }
        }

        #endregion
    }


    /// <summary>
    /// Holds card transaction details and a reference to a payment type. Each starts as a new,
    /// empty instance, so the getters return a non-null object unless a caller sets null.
    /// </summary>
    public class CreditCardInfo
    {
        /// <summary>
        /// Both members are created along with the CreditCardInfo, and a Customer creates its
        /// CreditCardInfo up front, so CCInfo.CCInfo on a new customer reaches an object without
        /// any setup.
        /// </summary>
        protected CreditCardTxnInfo m_ccInfo = new CreditCardTxnInfo();
        public CreditCardTxnInfo CCInfo
        {
            get
            {
                return m_ccInfo;
            }
            set
            {
                m_ccInfo = value;
            }
        }

        protected AcctObjRef m_refPaymentType = new AcctObjRef();

        public AcctObjRef PaymentType
        {
            get
            {
                return m_refPaymentType;
            }
            set
            {
                m_refPaymentType = value;
            }
        }
    }
}
