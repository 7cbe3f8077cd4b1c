/*
 * Reads and writes account records as XML. InsertAll writes an Accounts element with one Account
 * child per object. SelectAll gives the base class the XPath to those same Account elements, and
 * ParseData turns each element back into an Account. The tag names in ParseData and InsertAll must
 * stay in step, or a saved list will not read back fully. Output goes either to a string kept in
 * m_sXml or to the data file that FileManager names, as m_bSaveAsString decides.
 */
using System;
using System.Collections;
using System.Xml;
using System.Xml.XPath;
using System.Text;
using System.IO;

using DataProvider;
using AcctObj;

namespace DradeTo
{
    /// <summary>
    /// Summary description for AccountDP.
    /// </summary>
    public class AccountDP : DradeTo
    {
        #region Public Methods *******************

        public override ArrayList SelectAll()
        {
            return base.SelectAll("/Accounts/Account");
        }

        public override AcctObj.AcctObj ParseData(XPathNodeIterator iter)
        {
            Account acct = new Account();
            string sTag = "";
            string sVal = "";
            
            XPathNodeIterator children = 
                        iter.Current.SelectChildren(XPathNodeType.Element);

            // Only direct child elements are visited. Tags that are not matched are ignored, a
            // repeated tag overwrites the earlier value, and every value is trimmed.
            while(children.MoveNext())
            {
                sTag = children.Current.Name;
                sVal = children.Current.Value.Trim();

                if("ID" == sTag)
                {
                    acct.ID = sVal; 
                }
                else if("AppObjID" == sTag)
                {
                    acct.AppObjID = sVal;
                }
                else if("Name" == sTag)
                {
                    acct.m_sName = sVal; 
                }
                else if("FullName" == sTag)
                {
                    acct.FullName = sVal;
                }
                else if("AccountNumber" == sTag)
                {
                    acct.AccountNumber = sVal;
                }
                else if("BankNumber" == sTag)
                {
                    acct.BankNumber = sVal;
                }
                else if("Description" == sTag)
                {
                    acct.Description = sVal;
                }
                else if("ParentRef" == sTag)
                {
                    // The iterator is passed while it sits on the ParentRef element, so
                    // ParseReference can read the nested ID and FullName that InsertAll writes
                    // inside it.
                    acct.m_ParentRef = base.ParseReference(children);
                }
                else if("Balance" == sTag)
                {
                    acct.m_sBalance = sVal;
                }
                else if("IsActive" == sTag)
                {
                    // An empty value keeps the default. bool.Parse accepts only "True" or "False"
                    // in any case and throws FormatException otherwise; InsertAll writes
                    // bool.ToString(), which gives exactly those words.
                    if( "" != sVal )
                    {
                        acct.m_bIsActive = bool.Parse(sVal);
                    }
                }
                else if("AccountType" == sTag)
                {
                    if( "" != sVal )
                    {
                        // Enum.Parse expects the member name that InsertAll writes with
                        // ToString(); a name that is not a member throws ArgumentException.
                        acct.m_eType = (Account.eAccountType) Enum.Parse(typeof(Account.eAccountType), sVal);
                    }
                }
            }

            return acct;
        }

        public override bool InsertAll(ArrayList arrList)
        {
            bool ret = true;

            XmlTextWriter writer = null;
            StringWriter strWriter = null;

            if( m_bSaveAsString )
            {
                // StringWriterWithEncoding makes the XML declaration say UTF-8 rather than the
                // UTF-16 a plain StringWriter reports. Output in this mode is not indented.
                strWriter = new StringWriterWithEncoding(System.Text.Encoding.UTF8);
                writer = new XmlTextWriter(strWriter);
            } 
            else
            {
                // open the file, clean all the data 
                writer =  new XmlTextWriter( FileManager.Instance().DataFile, Encoding.UTF8 );
                writer.Formatting = Formatting.Indented;	
            }

            // When the flag is false, the output has neither an XML declaration nor the leading
            // comment.
            if( m_bInsertXmlStartEndDocTags )
            {
                writer.WriteStartDocument();
                writer.WriteComment("Account records");
            }
            writer.WriteStartElement("Accounts");		
			
            for(int i=0; i<arrList.Count; i++)
            {
                // Every item must be an Account; for any other object the cast gives null, and the
                // next line throws NullReferenceException.
                Account acct = arrList[i] as Account;
                
                writer.WriteStartElement("Account");
					
                writer.WriteElementString("ID", acct.ID);
                writer.WriteElementString("AppObjID", acct.AppObjID);
                writer.WriteElementString("Name", acct.m_sName);
                writer.WriteElementString("FullName", acct.FullName);
                writer.WriteElementString("AccountNumber", acct.AccountNumber);
                writer.WriteElementString("BankNumber", acct.BankNumber);
                writer.WriteElementString("Description", acct.Description);

                writer.WriteStartElement("ParentRef");
                    // m_ParentRef must not be null; an account with no parent still writes an
                    // empty ParentRef element.
                    writer.WriteElementString("ID", acct.m_ParentRef.ID);
                    writer.WriteElementString("FullName", acct.m_ParentRef.FullName);
                writer.WriteEndElement();

                writer.WriteElementString("Balance", acct.m_sBalance);
                writer.WriteElementString("IsActive", acct.m_bIsActive.ToString());
                writer.WriteElementString("AccountType", acct.m_eType.ToString());

                writer.WriteEndElement();
            }
            
            writer.WriteEndElement();
            if( m_bInsertXmlStartEndDocTags )
                writer.WriteEndDocument();
            // Close ends any elements left open and flushes the writer, so it must run before
            // strWriter is read; otherwise m_sXml may be incomplete.
            writer.Close();

            if( null != strWriter )
            {
                m_sXml = strWriter.ToString();
            }

            // ret is never set to false, so failures show up only as exceptions.
            return ret;			
        }
        #endregion
    }
}
