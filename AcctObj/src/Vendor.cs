/*
 * Maps a vendor record to and from a flat list of named DataField entries. GetDataFields builds
 * the list of names, with the address parts grouped under an Address entry. UpdateFromFields reads
 * values out of such a list into the properties, and ConvertToFields writes the properties back
 * into a manager's existing list. Each field is matched by name and skipped when it is absent, so
 * a partial list changes only what it contains. All three methods use the same names, so a name
 * added or renamed in one must be mirrored in the other two.
 */
using System.Collections.Generic;
using Core;

namespace AcctObj
{
	public class Vendor : AcctObj
	{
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
		/// Starts as a new Address so the Addr.* assignments in UpdateFromFields have an object to
		/// write into.
		/// </summary>
		protected Address m_addr = new Address();
		protected string m_sPhone = "";
		protected string m_sPhoneExt = "";
		protected string m_sMobilePhone = "";
		protected string m_sAltPhone = "";
		protected string m_sFax = "";
		protected string m_sEmail = "";
		/// <summary>
		/// Balance is text and is copied to and from fields unchanged, with no numeric parsing or
		/// formatting.
		/// </summary>
		protected string m_sBalance = "";
		protected string m_sNotes = "";
		protected bool m_bIsActive = true;
		/// <summary>
		/// TermsID is not among the data field names, so none of the three field methods exports or
		/// imports it.
		/// </summary>
		protected string m_sTermsID = "";
		protected string m_sAccountNum = "";
		
		/// <summary>
		/// Builds a fresh list on each call, prepending sPrefix verbatim to every name with no
		/// separator added, so a prefix of "V" gives "VFull Name".
		/// </summary>
		public override List<DataField> GetDataFields(string sPrefix)
		{
			List<DataField> dfList = new List<DataField>();
			// "Full Name" and "ID" have no backing field in this class; the other methods reach
			// them through FullName and ID, which are not declared here.
			dfList.Add(new DataField(sPrefix + "Full Name"));
			dfList.Add(new DataField(sPrefix + "Name"));
			dfList.Add(new DataField(sPrefix + "ID"));
			dfList.Add(new DataField(sPrefix + "Company Name"));
			dfList.Add(new DataField(sPrefix + "Salutation"));
			dfList.Add(new DataField(sPrefix + "First Name"));
			dfList.Add(new DataField(sPrefix + "Middle Name"));
			dfList.Add(new DataField(sPrefix + "Last Name"));
			dfList.Add(new DataField(sPrefix + "Suffix"));
			dfList.Add(new DataField(sPrefix + "Contact"));
			dfList.Add(new DataField(sPrefix + "Alt Contact"));
			dfList.Add(new DataField(sPrefix + "Phone"));
			dfList.Add(new DataField(sPrefix + "Phone Ext"));
			dfList.Add(new DataField(sPrefix + "Mobile Phone"));
			dfList.Add(new DataField(sPrefix + "Alt Phone"));
			dfList.Add(new DataField(sPrefix + "Fax"));
			dfList.Add(new DataField(sPrefix + "E-mail"));
			dfList.Add(new DataField(sPrefix + "Balance"));
			dfList.Add(new DataField(sPrefix + "Notes"));
			dfList.Add(new DataField(sPrefix + "Is Active"));
			dfList.Add(new DataField(sPrefix + "Account Number"));

			// The address names join "Address" and DataField.FieldDelimiter before the part name,
			// while the other two methods look them up with the literal text "Address:".
			string sBase = sPrefix + "Address" + DataField.FieldDelimiter;
			dfList.Add(new DataField(sBase + "Address 1"));
			dfList.Add(new DataField(sBase + "Address 2"));
			dfList.Add(new DataField(sBase + "Address 3"));
			dfList.Add(new DataField(sBase + "Address 4"));
			dfList.Add(new DataField(sBase + "Address 5"));
			dfList.Add(new DataField(sBase + "City"));
			dfList.Add(new DataField(sBase + "State"));
			dfList.Add(new DataField(sBase + "Zip Code"));
			dfList.Add(new DataField(sBase + "Country"));

			return dfList;
		}

		/// <summary>
		/// Looks up each name without any prefix; a name that is not found leaves its property
		/// unchanged. Every value goes through Value.ToString(), so a matched field whose Value is
		/// null throws NullReferenceException partway through, and the properties set before it
		/// stay changed.
		/// </summary>
		public override void UpdateFromFields(List<DataField> dfList)
		{
			DataField df = null;
			if (null != (df = GetDataField(dfList, "Full Name")))
			{
				FullName = df.Value.ToString();
			}
			if (null != (df = GetDataField(dfList, "Name")))
			{
				Name = df.Value.ToString();
			}
			if (null != (df = GetDataField(dfList, "ID")))
			{
				ID = df.Value.ToString();
			}
			if (null != (df = GetDataField(dfList, "Company Name")))
			{
				CoName = df.Value.ToString();
			}
			if (null != (df = GetDataField(dfList, "Salutation")))
			{
				Salutation = df.Value.ToString();
			}
			if (null != (df = GetDataField(dfList, "First Name")))
			{
				FirstName = df.Value.ToString();
			}
			if (null != (df = GetDataField(dfList, "Middle Name")))
			{
				MiddleName = df.Value.ToString();
			}
			if (null != (df = GetDataField(dfList, "Last Name")))
			{
				LastName = df.Value.ToString();
			}
			if (null != (df = GetDataField(dfList, "Suffix")))
			{
				Suffix = df.Value.ToString();
			}
			if (null != (df = GetDataField(dfList, "Contact")))
			{
				Contact = df.Value.ToString();
			}
			if (null != (df = GetDataField(dfList, "Alt Contact")))
			{
				AltContact = df.Value.ToString();
			}
			if (null != (df = GetDataField(dfList, "Phone")))
			{
				Phone = df.Value.ToString();
			}
			if (null != (df = GetDataField(dfList, "Phone Ext")))
			{
				PhoneExt = df.Value.ToString();
			}
			if (null != (df = GetDataField(dfList, "Mobile Phone")))
			{
				MobilePhone = df.Value.ToString();
			}
			if (null != (df = GetDataField(dfList, "Alt Phone")))
			{
				AltPhone = df.Value.ToString();
			}
			if (null != (df = GetDataField(dfList, "Fax")))
			{
				Fax = df.Value.ToString();
			}
			if (null != (df = GetDataField(dfList, "E-mail")))
			{
				Email = df.Value.ToString();
			}
			if (null != (df = GetDataField(dfList, "Balance")))
			{
				Balance = df.Value.ToString();
			}
			if (null != (df = GetDataField(dfList, "Notes")))
			{
				Notes = df.Value.ToString();
			}
			if (null != (df = GetDataField(dfList, "Is Active")))
			{
				// bool.Parse accepts only "True" or "False", ignoring case and surrounding
				// whitespace. Any other text throws FormatException, which leaves the earlier
				// properties updated and the later ones, including every address part, untouched.
				IsActive = bool.Parse(df.Value.ToString());
			}
			if (null != (df = GetDataField(dfList, "Account Number")))
			{
				AccountNumber = df.Value.ToString();
			}
			// Addr must be non-null here and in ConvertToFields, because both dereference it for
			// every matched address field.
			if (null != (df = GetDataField(dfList, "Address:Address 1")))
			{
				Addr.Addr1 = df.Value.ToString();
			}
			if (null != (df = GetDataField(dfList, "Address:Address 2")))
			{
				Addr.Addr2 = df.Value.ToString();
			}
			if (null != (df = GetDataField(dfList, "Address:Address 3")))
			{
				Addr.Addr3 = df.Value.ToString();
			}
			if (null != (df = GetDataField(dfList, "Address:Address 4")))
			{
				Addr.Addr4 = df.Value.ToString();
			}
			if (null != (df = GetDataField(dfList, "Address:Address 5")))
			{
				Addr.Addr5 = df.Value.ToString();
			}
			if (null != (df = GetDataField(dfList, "Address:City")))
			{
				Addr.City = df.Value.ToString();
			}
			if (null != (df = GetDataField(dfList, "Address:State")))
			{
				Addr.State = df.Value.ToString();
			}
			if (null != (df = GetDataField(dfList, "Address:Zip Code")))
			{
				Addr.Zip = df.Value.ToString();
			}
			if (null != (df = GetDataField(dfList, "Address:Country")))
			{
				Addr.Country = df.Value.ToString();
			}
			// Runs last so it sees the Name just imported: if the list has only Name "Acme" and
			// FullName is still "", FullName becomes "Acme".
			if (FullName == "")
			{
				FullName = Name;
			}
		}

		/// <summary>
		/// Writes into the manager's existing field list in place rather than building a new one,
		/// so only names already in mgr.Fields get values and the rest are skipped. A null
		/// mgr.Fields gives null back, while a null mgr throws before that check.
		/// </summary>
		public override List<DataField> ConvertToFields(DataFieldMgr mgr)
		{
			if (null == mgr.Fields)
			{
				return null;
			}
			else
			{
				DataField df = null;
				if (null != (df = GetDataField(mgr.Fields, "Full Name")))
				{
					df.Value = FullName;
				}
				if (null != (df = GetDataField(mgr.Fields, "Name")))
				{
					df.Value = Name;
				}
				if (null != (df = GetDataField(mgr.Fields, "ID")))
				{
					df.Value = ID;
				}
				if (null != (df = GetDataField(mgr.Fields, "Company Name")))
				{
					df.Value = CoName;
				}
				if (null != (df = GetDataField(mgr.Fields, "Salutation")))
				{
					df.Value = Salutation;
				}
				if (null != (df = GetDataField(mgr.Fields, "First Name")))
				{
					df.Value = FirstName;
				}
				if (null != (df = GetDataField(mgr.Fields, "Middle Name")))
				{
					df.Value = MiddleName;
				}
				if (null != (df = GetDataField(mgr.Fields, "Last Name")))
				{
					df.Value = LastName;
				}
				if (null != (df = GetDataField(mgr.Fields, "Suffix")))
				{
					df.Value = Suffix;
				}
				if (null != (df = GetDataField(mgr.Fields, "Contact")))
				{
					df.Value = Contact;
				}
				if (null != (df = GetDataField(mgr.Fields, "Alt Contact")))
				{
					df.Value = AltContact;
				}
				if (null != (df = GetDataField(mgr.Fields, "Phone")))
				{
					df.Value = Phone;
				}
				if (null != (df = GetDataField(mgr.Fields, "Phone Ext")))
				{
					df.Value = PhoneExt;
				}
				if (null != (df = GetDataField(mgr.Fields, "Mobile Phone")))
				{
					df.Value = MobilePhone;
				}
				if (null != (df = GetDataField(mgr.Fields, "Alt Phone")))
				{
					df.Value = AltPhone;
				}
				if (null != (df = GetDataField(mgr.Fields, "Fax")))
				{
					df.Value = Fax;
				}
				if (null != (df = GetDataField(mgr.Fields, "E-mail")))
				{
					df.Value = Email;
				}
				if (null != (df = GetDataField(mgr.Fields, "Balance")))
				{
					df.Value = Balance;
				}
				if (null != (df = GetDataField(mgr.Fields, "Notes")))
				{
					df.Value = Notes;
				}
				if (null != (df = GetDataField(mgr.Fields, "Is Active")))
				{
					// Stores the bool itself rather than text; its ToString is "True" or "False",
					// which bool.Parse in UpdateFromFields reads back.
					df.Value = IsActive;
				}
				if (null != (df = GetDataField(mgr.Fields, "Account Number")))
				{
					df.Value = AccountNumber;
				}
				if (null != (df = GetDataField(mgr.Fields, "Address:Address 1")))
				{
					df.Value = Addr.Addr1;
				}
				if (null != (df = GetDataField(mgr.Fields, "Address:Address 2")))
				{
					df.Value = Addr.Addr2;
				}
				if (null != (df = GetDataField(mgr.Fields, "Address:Address 3")))
				{
					df.Value = Addr.Addr3;
				}
				if (null != (df = GetDataField(mgr.Fields, "Address:Address 4")))
				{
					df.Value = Addr.Addr4;
				}
				if (null != (df = GetDataField(mgr.Fields, "Address:Address 5")))
				{
					df.Value = Addr.Addr5;
				}
				if (null != (df = GetDataField(mgr.Fields, "Address:City")))
				{
					df.Value = Addr.City;
				}
				if (null != (df = GetDataField(mgr.Fields, "Address:State")))
				{
					df.Value = Addr.State;
				}
				if (null != (df = GetDataField(mgr.Fields, "Address:Zip Code")))
				{
					df.Value = Addr.Zip;
				}
				if (null != (df = GetDataField(mgr.Fields, "Address:Country")))
				{
					df.Value = Addr.Country;
				}
				// Returns mgr.Fields itself, so the caller and the manager see the same updated
				// entries.
				return mgr.Fields;
			}
		}

		public string TermsID
		{
			get { return m_sTermsID; }
			set { m_sTermsID = value; }
		}
		/// <summary>
		/// Defaults to true, so a vendor imported from a list with no "Is Active" field counts as
		/// active.
		/// </summary>
		public bool IsActive
		{
			get { return m_bIsActive; }
			set { m_bIsActive = value; }
		}
		public string Notes
		{
			get { return m_sNotes; }
			set { m_sNotes = value; }
		}
		public string Balance
		{
			get { return m_sBalance; }
			set { m_sBalance = value; }
		}
		public string Email
		{
			get { return m_sEmail; }
			set { m_sEmail = value; }
		}
		public string Fax
		{
			get { return m_sFax; }
			set { m_sFax = value; }
		}
		public string Phone
		{
			get { return m_sPhone; }
			set { m_sPhone = value; }
		}
		public string PhoneExt
		{
			get { return m_sPhoneExt; }
			set { m_sPhoneExt = value; }
		}
		public string AltPhone
		{
			get { return m_sAltPhone; }
			set { m_sAltPhone = value; }
		}
		public string MobilePhone
		{
			get { return m_sMobilePhone; }
			set { m_sMobilePhone = value; }
		}		
		/// <summary>
		/// The setter accepts any Address, including null, and replaces the instance that the field
		/// methods read and write.
		/// </summary>
		public Address Addr
		{
			get { return m_addr; }
			set { m_addr = value; }
		}
		public string Contact
		{
			get { return m_sContact; }
			set { m_sContact = value; }
		}
		public string AltContact
		{
			get { return m_sAltContact; }
			set { m_sAltContact = value; }
		}
		public string AccountNumber
		{
			get { return m_sAccountNum; }
			set { m_sAccountNum = value; }
		}
		public string Name
		{
			get { return m_sName; }
			set { m_sName = value; }
		}
		public string CoName
		{
			get { return m_sCoName; }
			set { m_sCoName = value; }
		}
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
	}
}
