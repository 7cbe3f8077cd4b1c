/*
 * Stores employee records as XML, either in the shared data file named by FileManager or, when
 * m_bSaveAsString is set, in the m_sXml string. Insert builds the full list, fresh on the first
 * call and otherwise read back through SelectAll, appends the new employee and passes the list to
 * InsertAll, which rewrites the whole Employees document. SelectAll passes the
 * "/Employees/Employee" path to the base SelectAll, and ParseData turns one matched element into
 * an Employee by matching the names of the elements below it. The element names InsertAll writes
 * and the keys ParseData matches must stay in step for a record to round-trip.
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
    /// Summary description for EmployeeDP.
    /// </summary>
    public class EmployeeDP : DradeTo
    {   
        /// <summary>
        /// Per instance, as in the base Insert: the first Insert of each run writes a fresh list,
        /// replacing the employees already in the file.
        /// </summary>
        protected bool m_bFirstInsert = true;

        public EmployeeDP()
        {
        }
        #region Overridden Methods
        /// <summary>
        /// Each call rewrites the whole document rather than appending in place. For example, three
        /// calls with A, B and C write [A], then [A, B], then [A, B, C], and the records are
        /// re-read from storage before each later write.
        /// </summary>
        public override bool Insert(AcctObj.AcctObj obj)
        {
            ArrayList arrList = null;
            if(m_bFirstInsert == true)
            {
                m_bFirstInsert = false;
                arrList = new ArrayList();
            }
            else
            {
                // Earlier inserts of this instance come back through SelectAll, not from memory.
                arrList = this.SelectAll();
            }   

            // Insert the item to the ArrayList
            arrList.Add(obj);

            return InsertAll(arrList);
        }
        /// <summary>
        /// Writes arrList as the complete Employees document, replacing what the target held
        /// before. An empty list still writes an empty Employees element. bRetVal is never changed,
        /// so the result is true unless a write throws.
        /// </summary>
        public override bool InsertAll(ArrayList arrList)
        {
            bool bRetVal = true;

            // Step 1: Declare the writer
            XmlTextWriter writer = null;
            StringWriter sw = null;

            // In string mode the file is not touched: the text collects in sw and is copied to
            // m_sXml after Close. No Formatting is set on this branch, so the string is not
            // indented.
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
            
            // With this flag off the output is a bare Employees element with no XML declaration or
            // comment.
            if(m_bInsertXmlStartEndDocTags == true)
            {
                writer.WriteStartDocument();
                writer.WriteComment("Employee records");
            }

            writer.WriteStartElement("Employees");

            for(int i = 0;i < arrList.Count;i++)
            {
                // Every item must be an Employee, because any other type leaves emp null and
                // reading emp.ID below throws.
                Employee emp = arrList[i] as Employee;
                
                // write Employee Element
                writer.WriteStartElement("Employee");
                writer.WriteStartElement("ID");
                writer.WriteString(emp.ID);
                writer.WriteEndElement();

                writer.WriteStartElement("Name");
                // Written under "Name", which ParseData reads back into FullName.
                writer.WriteString(emp.FullName);
                writer.WriteEndElement();

                writer.WriteStartElement("Salutation");
                writer.WriteString(emp.Salutation);
                writer.WriteEndElement();

                writer.WriteStartElement("FirstName");
                writer.WriteString(emp.FirstName);
                writer.WriteEndElement();

                writer.WriteStartElement("MiddleName");
                writer.WriteString(emp.MiddleName);
                writer.WriteEndElement();

                writer.WriteStartElement("LastName");
                writer.WriteString(emp.LastName);
                writer.WriteEndElement();

                writer.WriteStartElement("Suffix");
                writer.WriteString(emp.Suffix);
                writer.WriteEndElement();

                // Address fields go straight under Employee with no wrapper, which is why
                // ParseData matches Addr1, City and so on directly.
                AddrXmlParser.WriteAddrXml(writer,emp.Address);

                writer.WriteStartElement("Phone");
                writer.WriteString(emp.Phone);
                writer.WriteEndElement();

                writer.WriteStartElement("Mobile");
                writer.WriteString(emp.MobilePhone);
                writer.WriteEndElement();

                writer.WriteStartElement("AltPhone");
                writer.WriteString(emp.AltPhone);
                writer.WriteEndElement();

                writer.WriteStartElement("Email");
                writer.WriteString(emp.Email);
                writer.WriteEndElement();

                writer.WriteStartElement("IsActive");
                // bool.ToString gives "True" or "False", which Convert.ToBoolean in ParseData
                // reads back.
                writer.WriteString(emp.IsActive.ToString());
                writer.WriteEndElement();
                
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
            
            if(m_bInsertXmlStartEndDocTags == true)
            {
                writer.WriteEndDocument();
            }
            // Close flushes the writer and, in file mode, releases the data file. sw is read only
            // after this point, so m_sXml holds the finished document.
            writer.Close();

            if(sw != null)
            {
                m_sXml = sw.ToString();
            }

            return bRetVal;
        }
        public override ArrayList SelectAll()
        {
            return SelectAll("/Employees/Employee");
        }
        /// <summary>
        /// iter.Current is one Employee element. Every element below it, at any depth, is visited
        /// in document order, and names that match no branch are skipped. Values are trimmed, so
        /// leading and trailing spaces in stored fields are lost.
        /// </summary>
        public override AcctObj.AcctObj ParseData(XPathNodeIterator iter)
        {
            AcctObj.Employee emp = new AcctObj.Employee();

            XPathNodeIterator descList = iter.Current.SelectDescendants(XPathNodeType.Element,false);
            while(descList.MoveNext())
            {
                string key   = descList.Current.Name;
                string value = descList.Current.Value.Trim();

                // check for each tag
                if(key == "ID")
                {
                    emp.ID = value;
                }
                else if(key == "AppObjID")
                {
                    // Unlike customers, a later ID or AppObjID replaces an earlier one.
                    emp.ExternalID = value;
                }
                else if(key == "Name")
                {
                    emp.FullName = value;
                }
                else if(key == "Salutation")
                {
                    emp.Salutation  = value;
                }
                else if(key == "FirstName")
                {
                    emp.FirstName   = value;
                }
                else if(key == "MiddleName")
                {
                    emp.MiddleName  = value;
                }
                else if(key == "LastName")
                {
                    emp.LastName    = value;
                }
                else if(key == "Suffix")
                {
                    emp.Suffix      = value;
                }
                else if(key == "Phone")
                {
                    emp.Phone       = value;
                }
                else if(key == "Mobile")
                {
                    emp.MobilePhone = value;
                }
                else if(key == "AltPhone")
                {
                    emp.AltPhone    = value;
                }
                else if(key == "Email")
                {
                    emp.Email       = value;
                }
                else if(key == "IsActive")
                {
                    // Convert.ToBoolean accepts "true" or "false" in any letter case. Any other
                    // text leaves IsActive as the new Employee had it, and the rest of the record
                    // is still read.
                    try
                    {
                        emp.IsActive = Convert.ToBoolean(value);
                    }
                    catch
                    {}
                }
                else if(key == "Addr1")
                {
                    // Address tags are matched at any depth, so they are found whether or not the
                    // address fields are wrapped in another element.
                    emp.Address.Addr1 = value;
                }
                else if(key == "Addr2")
                {
                    emp.Address.Addr2 = value;
                }
                else if(key == "Addr3")
                {
                    emp.Address.Addr3 = value;
                }
                else if(key == "Addr4")
                {
                    emp.Address.Addr4 = value;
                }
                else if(key == "Addr5")
                {
                    emp.Address.Addr5 = value;
                }
                else if(key == "City")
                {
                    emp.Address.City = value;
                }
                else if(key == "State")
                {
                    emp.Address.State = value;
                }
                else if(key == "Country")
                {
                    emp.Address.Country = value;
                }
                else if(key == "PostalCode")
                {
                    // The element named PostalCode fills Zip. For the address to round-trip,
                    // WriteAddrXml must write the same names matched here.
                    emp.Address.Zip = value;
                }
            }
            
            // With no "Name" element FullName is built from the name parts; with no middle name it
            // holds two spaces, e.g. "Ann  Lee".
            if(emp.FullName == "")
            {
                emp.FullName = emp.FirstName + " " + emp.MiddleName + " " + emp.LastName;
            }

            return emp;
        }
        #endregion
    }
}
