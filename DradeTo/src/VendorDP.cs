/*
 * Stores vendor records as XML in the shared data file from FileManager or, with m_bSaveAsString
 * set, in m_sXml. VendorDP overrides no Insert, so single inserts use the inherited one. InsertAll
 * rewrites the whole Vendors document each time it runs. SelectAll passes "/Vendors/Vendor" to the
 * base SelectAll, and ParseData rebuilds one Vendor from a matched element, handing the nested
 * Address block to AddrXmlParser.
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
    /// Summary description for VendorDP.
    /// </summary>
    public class VendorDP : DradeTo
    {   
        /// <summary>
        /// Same layout as the customer writer: the root name must match the "/Vendors/Vendor" path
        /// in SelectAll.
        /// </summary>
        public override bool InsertAll(ArrayList arrList)
        {
            // This flag is never set to false, so the method returns true unless a write throws.
            bool bRetVal = true;

            // Step 1: Declare the writer
            XmlTextWriter writer = null;
            StringWriter sw = null;

            // In string mode the data file is left alone: the text builds up in sw, unindented,
            // and reaches m_sXml only after the writer is closed.
            if (m_bSaveAsString == true)
            {
                sw = new StringWriterWithEncoding(System.Text.Encoding.UTF8);
                writer = new XmlTextWriter(sw);
            }
            else
            {
                // Step 2: create the XmlTextWriter writer
                writer = new XmlTextWriter(FileManager.Instance().DataFile, System.Text.Encoding.UTF8);

                // Step 3: Set its indentation
                writer.Formatting = Formatting.Indented;
            }

            // With this flag off the output is a bare Vendors element with no declaration or
            // comment.
            if (m_bInsertXmlStartEndDocTags == true)
            {
                writer.WriteStartDocument();
                writer.WriteComment("Vendor records");
            }
            writer.WriteStartElement("Vendors");

            for (int i = 0; i < arrList.Count; i++)
            {
                // Every item must be a Vendor, because any other type leaves vendor null and
                // reading vendor.ID below throws.
                Vendor vendor = arrList[i] as Vendor;

                // write Vendor Element
                writer.WriteStartElement("Vendor");
                writer.WriteStartElement("ID");
                writer.WriteString(vendor.ID);
                writer.WriteEndElement();

                writer.WriteStartElement("Name");
                writer.WriteString(vendor.Name);
                writer.WriteEndElement();

                writer.WriteStartElement("IsActive");
                writer.WriteString(vendor.IsActive.ToString());
                writer.WriteEndElement();

                // CoName is stored under CompanyName, the key ParseData maps back to CoName.
                writer.WriteStartElement("CompanyName");
                writer.WriteString(vendor.CoName);
                writer.WriteEndElement();

                writer.WriteStartElement("Salutation");
                writer.WriteString(vendor.Salutation);
                writer.WriteEndElement();

                writer.WriteStartElement("FirstName");
                writer.WriteString(vendor.FirstName);
                writer.WriteEndElement();

                writer.WriteStartElement("MiddleName");
                writer.WriteString(vendor.MiddleName);
                writer.WriteEndElement();

                writer.WriteStartElement("LastName");
                writer.WriteString(vendor.LastName);
                writer.WriteEndElement();

                writer.WriteStartElement("Suffix");
                writer.WriteString(vendor.Suffix);
                writer.WriteEndElement();

                // The wrapper name "Address" is the key ParseData uses to hand the block to the
                // address parser.
                writer.WriteStartElement("Address");
                // WriteAddrXml writes its fields inside the open Address element, and the
                // WriteEndElement below closes it. Without that pairing the later fields would
                // land inside the address block.
                AddrXmlParser.WriteAddrXml(writer, vendor.Addr);
                writer.WriteEndElement();

                writer.WriteStartElement("Phone");
                writer.WriteString(vendor.Phone);
                writer.WriteEndElement();

                writer.WriteStartElement("Mobile");
                writer.WriteString(vendor.MobilePhone);
                writer.WriteEndElement();

                writer.WriteStartElement("AltPhone");
                writer.WriteString(vendor.AltPhone);
                writer.WriteEndElement();

                writer.WriteStartElement("Email");
                writer.WriteString(vendor.Email);
                writer.WriteEndElement();

                writer.WriteStartElement("Contact");
                writer.WriteString(vendor.Contact);
                writer.WriteEndElement();

                writer.WriteStartElement("AltContact");
                writer.WriteString(vendor.AltContact);
                writer.WriteEndElement();

                writer.WriteStartElement("AccountNumber");
                writer.WriteString(vendor.AccountNumber);
                writer.WriteEndElement();

                // Closes this Vendor; the WriteEndElement after the loop closes Vendors.
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
            if (m_bInsertXmlStartEndDocTags == true)
            {
                writer.WriteEndDocument();
            }

            // Close flushes everything written so far, so sw holds the full document only after
            // this call.
            writer.Close();

            if (sw != null)
            {
                m_sXml = sw.ToString();
            }

            return bRetVal;
        }
        public override ArrayList SelectAll()
        {
            return SelectAll("/Vendors/Vendor");
        }
        /// <summary>
        /// iter.Current is one Vendor element, and each element below it is visited in document
        /// order at any depth. Names that match no branch are skipped, and values are trimmed
        /// before use.
        /// </summary>
        public override AcctObj.AcctObj ParseData(XPathNodeIterator iter)
        {
            AcctObj.Vendor vendor = new AcctObj.Vendor();

            XPathNodeIterator descList = iter.Current.SelectDescendants(XPathNodeType.Element, false);
            while (descList.MoveNext())
            {
                string key = descList.Current.Name;
                // An element's Value joins the text of all its descendants. For Address that is
                // every address field run together, which is why the Address branch ignores value.
                string value = descList.Current.Value.Trim();

                // check for each tag
                if (key == "ID")
                {
                    // Address children are also visited as descendants; a nested element named ID,
                    // Phone or the like would overwrite the vendor's own field.
                    vendor.ID = value;
                }
                else if (key == "Name")
                {
                    vendor.Name = value;
                }
                else if (key == "FullName")
                {
                    // Read when present, even though InsertAll writes no FullName element, so a
                    // file that carries one keeps its value.
                    vendor.FullName = value;
                }
                else if (key == "CompanyName")
                {
                    vendor.CoName = value;
                }
                else if (key == "Salutation")
                {
                    vendor.Salutation = value;
                }
                else if (key == "FirstName")
                {
                    vendor.FirstName = value;
                }
                else if (key == "MiddleName")
                {
                    vendor.MiddleName = value;
                }
                else if (key == "LastName")
                {
                    vendor.LastName = value;
                }
                else if (key == "Suffix")
                {
                    vendor.Suffix = value;
                }
                else if (key == "Phone")
                {
                    vendor.Phone = value;
                }
                else if (key == "Mobile")
                {
                    vendor.MobilePhone = value;
                }
                else if (key == "AltPhone")
                {
                    vendor.AltPhone = value;
                }
                else if (key == "Email")
                {
                    vendor.Email = value;
                }
                else if (key == "Contact")
                {
                    vendor.Contact = value;
                }
                else if (key == "AltContact")
                {
                    vendor.AltContact = value;
                }
                else if (key == "AccountNumber")
                {
                    vendor.AccountNumber = value;
                }
                else if (key == "IsActive")
                {
                    // Text other than true or false, in any letter case, leaves IsActive as the
                    // new Vendor had it instead of dropping the record.
                    try
                    {
                        vendor.IsActive = Convert.ToBoolean(value);
                    }
                    catch
                    { }
                }
                else if (key == "Address")
                {
                    // addrIter covers only the Address element's descendants. The outer loop then
                    // goes on into those same children, where names that match no vendor key fall
                    // through.
                    XPathNodeIterator addrIter = descList.Current.SelectDescendants(XPathNodeType.Element, false);
                    AcctObj.Address addr = vendor.Addr;
                    // The Address object is passed by ref; any replacement made by the parser is
                    // not stored back into vendor.Addr.
                    AddrXmlParser.PopulateAddr(addrIter, ref addr);
                }
            }
           
            // FullName is never written, so on read it is taken from Name.
            if (vendor.FullName == "")
            {
                vendor.FullName = vendor.Name;
            }
            return vendor;
        }
    }
}
