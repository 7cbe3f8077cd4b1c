/*
 * Reads and writes customer records in the shared XML data file as one Customers element with a
 * Customer child per record. InsertAll serializes a whole list, either to FileManager's data file
 * or, when m_bSaveAsString is set, into m_sXml. Insert builds on it by rereading the stored
 * records and rewriting them all with the new one appended. SelectAll gives the base class the
 * path /Customers/Customer, and ParseData builds one Customer from such an element, reading the
 * tags InsertAll writes plus the extra tags AppObjID, JobName, TaxRate and ExtFields.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using DataProvider;
using AcctObj;

namespace DradeTo
{
	/// <summary>
	/// Summary description for CustomerDP.
	/// </summary>
	public class CustomerDP : DradeTo
	{
		
		/// <summary>
		/// Per instance, as in the base Insert: the first Insert of each run starts from an empty
		/// list, so that insert overwrites whatever customers the data file held.
		/// </summary>
		protected bool firstInsert = true;		

		public CustomerDP() : base()
		{
		}

		#region -- Overridden Methods --

		public override bool Update(AcctObj.AcctObj obj)
		{
			return true;
		}

		public override bool Insert(AcctObj.AcctObj obj)
		{
			ArrayList arrList = null;
			if(firstInsert)
			{
				firstInsert = false;
				arrList = new ArrayList();
			}
			else
			{
				// Later calls reread the records already stored, so every Insert rewrites the
				// whole file with one more customer; n inserts cost n full writes.
				arrList = this.SelectAll();
			}   

			// Insert the item to the ArrayList
			arrList.Add(obj);

			return InsertAll(arrList);
		}

		public override ArrayList SelectAll()
		{
			// The path matches the layout InsertAll writes: a Customers root holding Customer
			// elements.
			return SelectAll("/Customers/Customer");
		}
		
		/// <summary> 
		/// Insert all Customers into $DATA enviroment file
		/// </summary>
		/// <param name="arrList"></param> 
		/// <returns></returns>
		public override bool InsertAll(ArrayList arrList)
		{
			// Nothing in this method sets it to false; a writer failure surfaces as an exception
			// instead.
			bool bRetVal = true;

			// Step 1: Declare the writer
			XmlTextWriter writer = null;
			StringWriter sw = null;

			// String mode builds the XML in memory without indentation and publishes it in m_sXml
			// at the end; file mode writes straight to the FileManager data file, indented.
			if(m_bSaveAsString  == true)
			{
				sw = new StringWriterWithEncoding(System.Text.Encoding.UTF8);
				writer = new XmlTextWriter(sw);	
			}
			else
			{
				// Step 2: create the XmlTextWriter writer
				writer = new XmlTextWriter(FileManager.Instance().DataFile,System.Text.Encoding.UTF8);
				
				// Step 3: Set its indentation
				writer.Formatting = Formatting.Indented;
			}

			// Step 4: write some elements to it
			if(m_bInsertXmlStartEndDocTags == true)
			{
				// With the flag off only the Customers element is produced, with no XML
				// declaration or comment before it.
				writer.WriteStartDocument();
				writer.WriteComment("Customer records");
			}

			writer.WriteStartElement("Customers");

			// An empty list still writes an empty Customers element, which replaces everything the
			// file held. Each entry must be a Customer: anything else becomes null and the first
			// property read throws.
			for(int i = 0;i < arrList.Count;i++)
			{
				Customer customer =  arrList[i] as Customer;               
				
				// write Customer Element
				writer.WriteStartElement("Customer");

				// write the id & Name of the Customer
				writer.WriteStartElement("ID");
				writer.WriteString(customer.ID);
				writer.WriteEndElement();

				writer.WriteStartElement("ExternalID");
				writer.WriteString(customer.ExternalID);
				writer.WriteEndElement();

				writer.WriteStartElement("FullName");
				writer.WriteString(customer.FullName);
				writer.WriteEndElement();

				writer.WriteStartElement("IsActive");
				// bool.ToString gives "True" or "False", which Convert.ToBoolean in ParseData
				// reads back.
				writer.WriteString(customer.IsActive.ToString());
				writer.WriteEndElement();

				writer.WriteStartElement("Name");
				writer.WriteString(customer.Name);
				writer.WriteEndElement();

				writer.WriteStartElement("CompanyName");
				writer.WriteString(customer.CoName);
				writer.WriteEndElement();

				writer.WriteStartElement("Salutation");
				writer.WriteString(customer.Salutation);
				writer.WriteEndElement();

				writer.WriteStartElement("FirstName");
				writer.WriteString(customer.FirstName);
				writer.WriteEndElement();

				writer.WriteStartElement("MiddleName");
				writer.WriteString(customer.MiddleName);
				writer.WriteEndElement();

				writer.WriteStartElement("LastName");
				writer.WriteString(customer.LastName);
				writer.WriteEndElement();
			
				writer.WriteStartElement("Suffix");
				writer.WriteString(customer.Suffix);
				writer.WriteEndElement();

				writer.WriteStartElement("BillAddress");
				// The address fields go inside this wrapper element, in the form
				// AddrXmlParser.PopulateAddr reads in ParseData.
				AddrXmlParser.WriteAddrXml(writer,customer.AddrBill);
				writer.WriteEndElement();

				writer.WriteStartElement("ShipAddress");
				AddrXmlParser.WriteAddrXml(writer,customer.AddrShip);
				writer.WriteEndElement();

				writer.WriteStartElement("Phone");
				writer.WriteString(customer.Phone);
				writer.WriteEndElement();

				writer.WriteStartElement("Mobile");
				writer.WriteString(customer.MobilePhone);
				writer.WriteEndElement(); 

				writer.WriteStartElement("AltPhone");
				writer.WriteString(customer.AltPhone);
				writer.WriteEndElement();

				writer.WriteStartElement("Email");
				writer.WriteString(customer.Email);
				writer.WriteEndElement();

				writer.WriteStartElement("Contact");
				writer.WriteString(customer.Contact);
				writer.WriteEndElement();

				writer.WriteStartElement("AltContact");
				writer.WriteString(customer.AltContact);
				writer.WriteEndElement();
				
				writer.WriteStartElement("AccountNumber");
				writer.WriteString(customer.AccountNumber);
				writer.WriteEndElement();

				writer.WriteStartElement("Balance");
				writer.WriteString(customer.Balance);
				writer.WriteEndElement();

				writer.WriteStartElement("Notes");
				writer.WriteString(customer.Notes);
				writer.WriteEndElement();

				// ParentRef is written with FullName before ID; ParseData reads either order.
				writer.WriteStartElement("ParentRef");
    
				writer.WriteStartElement("FullName");
				writer.WriteString(customer.ParentRef.FullName);
				writer.WriteEndElement();

				writer.WriteStartElement("ID");
				writer.WriteString(customer.ParentRef.ID);
				writer.WriteEndElement();

				writer.WriteEndElement();

				writer.WriteEndElement();       
			}

			writer.WriteEndElement();
			if(m_bInsertXmlStartEndDocTags == true)
			{
				writer.WriteEndDocument();
			}

			// Closing flushes the writer, so it must come before sw.ToString; otherwise m_sXml
			// could miss the closing tags.
			writer.Close();

			if(sw != null)
			{
				// m_sXml changes only in string mode; file mode leaves its earlier value.
				m_sXml = sw.ToString();
			}

			return bRetVal;
		}

		public override AcctObj.AcctObj ParseData(XPathNodeIterator iter)
		{
			Customer customer = new Customer();
			// Collected during the loop and combined with Name after it, since JobName may appear
			// before or after Name.
			string jobName = "";

			// Step 1 : Iterate through the fields of an acct entity
			XPathNodeIterator descList = iter.Current.SelectDescendants(XPathNodeType.Element,false);
			while(descList.MoveNext())
			{
				string key   = descList.Current.Name;
				string value = descList.Current.Value.Trim();

				// Nested elements (ExtFields/ExtField/Name, address parts) are read by their own
				// branches below, never as the customer's fields.
				if(!IsOwnField(descList, iter))
				{
					continue;
				}

				// check for each tag
				if(key == "ID")
				{
					// Sets the ID only while it still equals string.Empty, so if two ID elements
					// pass the filter the first one wins.
					if(string.Empty == customer.ID)
					{
						customer.ID = value;
					}
				}
				else if(key == "ExternalID" || key == "AppObjID")
				{
					// ExternalID and AppObjID fill the same property; whichever comes first is
					// kept.
					if(string.Empty == customer.ExternalID)
					{
						customer.ExternalID = value;
					}
				}
				else if(key == "Name")
				{
					customer.Name     = value;
				}
				else if(key == "FullName")
				{
					customer.FullName = value;
				}
				else if(key == "CompanyName")
				{
					customer.CoName   = value;
				}
				else if(key == "Salutation")
				{
					customer.Salutation  = value;
				}
				else if(key == "FirstName")
				{
					customer.FirstName   = value;
				}
				else if(key == "MiddleName")
				{
					customer.MiddleName  = value;
				}
				else if(key == "LastName")
				{
					customer.LastName    = value;
				}
				else if(key == "Suffix")
				{
					customer.Suffix      = value;
				}
				else if(key == "Phone")
				{
					customer.Phone       = value;
				}
				else if(key == "Mobile")
				{
					customer.MobilePhone = value;
				}
				else if(key == "AltPhone")
				{
					customer.AltPhone    = value;
				}
				else if(key == "Email")
				{
					customer.Email       = value;
				}
				else if(key == "Contact")
				{
					customer.Contact     = value;
				}
				else if(key == "AltContact")
				{
					customer.AltContact  = value; 
				}
				else if(key == "JobName")
				{
					jobName = value; 
				}
				else if(key == "AccountNumber")
				{
					customer.AccountNumber = value; 
				}
				else if(key == "Balance")
				{
					customer.Balance = value; 
				}
				else if(key == "Notes")
				{
					customer.Notes = value; 
				}
				else if(key == "IsActive")
				{
					// Convert.ToBoolean accepts only "true" or "false" in any case; "1", "yes" or
					// an empty value throw and are ignored, leaving IsActive as it was.
					try
					{
						customer.IsActive = Convert.ToBoolean(value);
					}
					catch
					{}
				}
				else if(key == "TaxRate")
				{
					try
					{
						// An empty rate is skipped. A value such as "8.25" sets TaxRate to 8.25
						// and also uses the text "8.25" as the tax's FullName; the number is
						// parsed with the current culture.
						if(value != string.Empty)
						{
							customer.ItemSalesTax.TaxRate = Convert.ToDouble(value);
							customer.ItemSalesTax.FullName = value;
						}
					}
					catch
					{ 
						// On a bad value the failure is logged and both tax fields are reset, so
						// no half-set tax is kept.
						MsgLog.MsgLog.AddMessage(string.Format("could not parse tax rate: '{0}'",value));
						customer.ItemSalesTax.TaxRate = 0.0;
						customer.ItemSalesTax.FullName = "";
					}
				}
				else if(key == "ParentRef")
				{
					XPathNodeIterator parentRefList = descList.Current.SelectDescendants(XPathNodeType.Element,false);
					while(parentRefList.MoveNext())
					{
						key   = parentRefList.Current.Name;
						value = parentRefList.Current.Value.Trim();

						if(key == "ID")
						{
							customer.ParentRef.ID = value;
						}
						else if(key == "FullName")
						{
							customer.ParentRef.FullName =  value;
						}
						// Advances the outer iterator once for each nested element, so it stops on
						// ParentRef's last descendant and the outer loop resumes at the element
						// after ParentRef, never rereading its ID or FullName as the customer's.
						descList.MoveNext();
					}
				}
				else if(key == "ExtFields")
				{
					// Step 2: Iterate through the ext fields of Customer entity
					XPathNodeIterator extFldsList = descList.Current.SelectDescendants(XPathNodeType.Element,false);

					// Parse ExtFieldList
					customer.ExtFieldsList = ExtFieldsParser.PopulateExtFieldList(extFldsList,DataExtField.eExtFieldType.eListData);
				}
				else if(key == "BillAddress")
				{
					// Step 3: Iterate through the ext fields of Address entity for Bill Address
					XPathNodeIterator addrBillList = descList.Current.SelectDescendants(XPathNodeType.Element,false);

					// Parse AddB
					AcctObj.Address addrb = customer.AddrBill;
					AddrXmlParser.PopulateAddr(addrBillList,ref addrb);
				}
				else if(key == "ShipAddress")
				{   
					// Step 4: Iterate through the ext fields of Address entity for Ship Address
					XPathNodeIterator addrShipList = descList.Current.SelectDescendants(XPathNodeType.Element,false);

					// Parse AddS
					AcctObj.Address addrs = customer.AddrShip;
					AddrXmlParser.PopulateAddr(addrShipList,ref addrs);
				}
			}

			// FullName is derived only when no FullName element was read. Name "Acme" with JobName
			// "Roof" gives "Acme:Roof" and sets JobName; an empty Name gives "Roof"; an empty
			// JobName, or one equal to Name, gives FullName = Name.
			if(string.Empty == customer.FullName)
			{
				if(	jobName != customer.Name &&
					string.Empty != jobName.Trim() )
				{
					if(string.Empty == customer.Name)
					{
						customer.FullName = jobName;
					}
					else
					{
						customer.FullName = string.Format("{0}:{1}",customer.Name,jobName);
						customer.JobName  = jobName;
					}
				}
				else
				{
					customer.FullName = customer.Name;
				}
			}

			return customer;
		}
		#endregion
	}
}
