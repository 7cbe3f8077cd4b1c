/*
 * Reads and writes company information as XML, with one CoInfo element per object under a
 * CompanyData root. ParseData matches elements by tag name and passes the Address element to
 * AddrXmlParser. InsertAll writes the same tags, in a fixed order, to either a string (m_sXml) or
 * the data file that FileManager names. SelectAll points the base class at the CoInfo elements, so
 * what InsertAll writes can be read back.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Xml.XPath;
using System.Text;

using DataProvider;
using AcctObj;

namespace DradeTo
{
    /// <summary>
    /// Summary description for CoInfoDP.
    /// </summary>
    public class CoInfoDP : DradeTo
    {
        #region Public Methods ****************

        public override AcctObj.AcctObj ParseData(XPathNodeIterator iter)
        {
            CoInfo info = new CoInfo();

            string sTag = "";
            string sVal = "";

            // SelectDescendants visits every element at any depth in document order, including the
            // elements nested inside Address. Tags that are not matched are ignored, and a later
            // match overwrites an earlier one.
            XPathNodeIterator children =
                iter.Current.SelectDescendants(XPathNodeType.Element, false);

            while (children.MoveNext())
            {
                sTag = children.Current.Name;
                sVal = children.Current.Value.Trim();

                if (sTag == "CoName")
                    info.CoName = sVal;
                else if (sTag == "CoLegalName")
                    info.LegalName = sVal;
                else if ("Address" == sTag)
                {
                    XPathNodeIterator addrIter =
                        children.Current.SelectDescendants(XPathNodeType.Element, false);

                    // A local variable is needed here because a property cannot be passed by ref.
                    Address addr = info.Address;
                    AddrXmlParser.PopulateAddr(addrIter,
                                               ref addr);
                }
                else if (sTag == "Phone")
                    info.Phone = sVal;
                else if (sTag == "Fax")
                    info.Fax = sVal;
                else if (sTag == "Email")
                    info.Email = sVal;
                else if (sTag == "WebUrl")
                    info.WebUrl = sVal;
                else if (sTag == "EIN")
                    info.EIN = sVal;
                else if (sTag == "SSN")
                    info.SSN = sVal;
            }

            return info;
        }

        public override bool InsertAll(ArrayList arrList)
        {
            bool ret = true;

            XmlTextWriter writer = null;
            StringWriter strWriter = null;

            if( m_bSaveAsString )
            {
                // The declaration reports UTF-8 to match the file path, rather than a plain
                // StringWriter's UTF-16.
                strWriter = new StringWriterWithEncoding(System.Text.Encoding.UTF8);
                writer = new XmlTextWriter(strWriter);
            } 
            else
            {
                // open the file, clean all the data 
                writer =  new XmlTextWriter( FileManager.Instance().DataFile, Encoding.UTF8 );
                writer.Formatting = Formatting.Indented;	
            }
            
            if( m_bInsertXmlStartEndDocTags )
            {
                writer.WriteStartDocument();
                writer.WriteComment("Co Info");
            }

            writer.WriteStartElement("CompanyData");

            for (int i = 0; i < arrList.Count; i++)
            {
                // Every item must be a CoInfo; for any other object the cast gives null, and the
                // following writes throw NullReferenceException.
                CoInfo info = arrList[i] as CoInfo;

                writer.WriteStartElement("CoInfo");

                writer.WriteStartElement("CoName");
                writer.WriteString(info.CoName);
                writer.WriteEndElement();

                writer.WriteStartElement("CoLegalName");
                writer.WriteString(info.LegalName);
                writer.WriteEndElement();

                writer.WriteStartElement("Address");

                // The Address start and end elements around this call wrap whatever WriteAddrXml
                // writes, which gives the nested layout that ParseData reads back with
                // PopulateAddr.
                AddrXmlParser.WriteAddrXml(writer,
                                           info.Address);

                writer.WriteEndElement();

                writer.WriteStartElement("Phone");
                writer.WriteString(info.Phone);
                writer.WriteEndElement();

                writer.WriteStartElement("Fax");
                writer.WriteString(info.Fax);
                writer.WriteEndElement();

                writer.WriteStartElement("Email");
                writer.WriteString(info.Email);
                writer.WriteEndElement();

                writer.WriteStartElement("WebUrl");
                writer.WriteString(info.WebUrl);
                writer.WriteEndElement();

                writer.WriteStartElement("EIN");
                writer.WriteString(info.EIN);
                writer.WriteEndElement();

                writer.WriteStartElement("SSN");
                writer.WriteString(info.SSN);
                writer.WriteEndElement();

                writer.WriteEndElement();
            }

            // CompanyData is never ended by its own call: WriteEndDocument ends it, or Close does
            // when the flag is false.
            if( m_bInsertXmlStartEndDocTags )
                writer.WriteEndDocument();

            writer.Close();

            if( null != strWriter )
            {
                m_sXml = strWriter.ToString();
            }

            // ret is never set to false, so failures show up only as exceptions.
            return ret;
        }

        public override ArrayList SelectAll()
        {
            // The path matches the CompanyData and CoInfo elements that InsertAll writes.
            return SelectAll("/CompanyData/CoInfo");
        } 
        #endregion
    }
}
