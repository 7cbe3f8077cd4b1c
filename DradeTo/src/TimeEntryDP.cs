/*
 * Converts time entries between AcctObj TimeEntry objects and an XML document rooted at
 * TimeEntries, with one TimeEntry element per record. InsertAll writes the whole list in one pass,
 * either to the data file named by FileManager or, when m_bSaveAsString is set, to the m_sXml
 * string. SelectAll passes the /TimeEntries/TimeEntry path to the base class's SelectAll.
 * ParseData reads one TimeEntry element back; it hands the customer, class and service references
 * to the CustomerDP, ClassDP and ItemDP parsers and decodes the other fields itself. Inserting a
 * single record is not supported and throws.
 */
using System;
using System.Xml;
using System.Collections;
using System.Xml.XPath;

using DataProvider;
using AcctObj;

namespace DradeTo
{
	/// <summary>
	/// Summary description for TimeEntryDP.
	/// </summary>
	public class TimeEntryDP : DradeTo
	{
		public TimeEntryDP() {}

		/// <summary>
		/// Inserting a single record always throws, so callers must write time entries through
		/// InsertAll.
		/// </summary>
		public override bool Insert(AcctObj.AcctObj obj)
		{
            throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Writes the whole collection in one pass, so the output holds exactly the entries in
		/// arrList. Fields are written in a fixed order, but ParseData matches them back by tag
		/// name rather than by position. The method returns true whenever it finishes, and any
		/// writer error comes out as an exception.
		/// </summary>
		public override bool InsertAll(ArrayList arrList)
		{
            bool ret = true;

            System.Xml.XmlTextWriter writer = null;
            System.IO.StringWriter strWriter = null;

            // In string mode the XML is built in memory by a writer constructed with UTF-8, and
            // the text is copied to m_sXml only after the writer is closed.
            if( m_bSaveAsString )
            {
                strWriter = new StringWriterWithEncoding(System.Text.Encoding.UTF8);
                writer = new XmlTextWriter(strWriter);
            } 
            else
            {
                // open the file, clean all the data 
                writer =  new XmlTextWriter( FileManager.Instance().DataFile, System.Text.Encoding.UTF8 );
                // Only file output is indented; string output is written without indentation.
                writer.Formatting = Formatting.Indented;	
            }
			
            // With this flag off, the output has no XML declaration or comment, only the
            // TimeEntries element; the WriteEndDocument call below depends on the same flag.
            if( m_bInsertXmlStartEndDocTags )
            {
                writer.WriteStartDocument();
                writer.WriteComment("Time entry records");
            }

            writer.WriteStartElement("TimeEntries");

            for(int i=0; i<arrList.Count; i++)
            {
                TimeEntry entryRecord = arrList[i] as TimeEntry;

                writer.WriteStartElement("TimeEntry");

                    writer.WriteStartElement("ExternalID");
                        writer.WriteString(entryRecord.ExternalID);
                    writer.WriteEndElement();

                    writer.WriteStartElement("TxnDate");
                        // The date is written in the current culture's short date format, and
                        // ParseData reads it back with DateTime.Parse under that same culture.
                        writer.WriteString(entryRecord.TxnDate.ToShortDateString());
                    writer.WriteEndElement();

                    // The entity, customer, service and class references are each written as an
                    // element with ID and FullName children, which is the layout their parsers
                    // read back.
                    writer.WriteStartElement("EntityRef");
                        writer.WriteStartElement("ID");
                            writer.WriteString(entryRecord.EntityRef.ID);
                        writer.WriteEndElement();

                        writer.WriteStartElement("FullName");
                            writer.WriteString(entryRecord.EntityRef.FullName);
                        writer.WriteEndElement();
                    writer.WriteEndElement();

                    writer.WriteStartElement("CustomerRef");
                        writer.WriteStartElement("ID");
                            writer.WriteString(entryRecord.Customer.ID);
                        writer.WriteEndElement();

                        writer.WriteStartElement("FullName");
                            writer.WriteString(entryRecord.Customer.FullName);
                        writer.WriteEndElement();
                    writer.WriteEndElement();

                    writer.WriteStartElement("ItemServiceRef");
                        writer.WriteStartElement("ID");
                            writer.WriteString(entryRecord.Service.ID);
                        writer.WriteEndElement();

                        writer.WriteStartElement("FullName");
                            writer.WriteString(entryRecord.Service.FullName);
                        writer.WriteEndElement();
                    writer.WriteEndElement();

                    // The duration is split into separate Hours, Minutes and Seconds elements, and
                    // ParseData rebuilds a TimeSpan from these three; a duration of 1:30:15 is
                    // written as 1, 30 and 15.
                    writer.WriteStartElement("Duration");

                        writer.WriteStartElement("Hours");
                            writer.WriteString(entryRecord.Duration.Hours.ToString());
                        writer.WriteEndElement();

                        writer.WriteStartElement("Minutes");
                            writer.WriteString(entryRecord.Duration.Minutes.ToString());
                        writer.WriteEndElement();

                        writer.WriteStartElement("Seconds");
                            writer.WriteString(entryRecord.Duration.Seconds.ToString());
                        writer.WriteEndElement();
                    writer.WriteEndElement();

                    writer.WriteStartElement("ClassRef");
                        writer.WriteStartElement("ID");
                            writer.WriteString(entryRecord.Class.ID);
                        writer.WriteEndElement();

                        writer.WriteStartElement("FullName");
                            writer.WriteString(entryRecord.Class.FullName);
                        writer.WriteEndElement();
                    writer.WriteEndElement();

                    writer.WriteStartElement("Notes");
                        writer.WriteString(entryRecord.Notes);
                    writer.WriteEndElement();

                    writer.WriteStartElement("IsBillable");
                        // Boolean.ToString gives "True" or "False", and Boolean.Parse in ParseData
                        // accepts both.
                        writer.WriteString(entryRecord.IsBillable.ToString());
                    writer.WriteEndElement();

                    writer.WriteStartElement("IsEmployee");
                        writer.WriteString(entryRecord.IsEmployee.ToString());
                    writer.WriteEndElement();

                writer.WriteEndElement();
            }

            writer.WriteEndElement();
            if( m_bInsertXmlStartEndDocTags )
                writer.WriteEndDocument();
            // Closing the writer flushes it, so the string below is read only after every element
            // has been written out.
            writer.Close();
			
            if( null != strWriter )
            {
                m_sXml = strWriter.ToString();
            }
			
            return ret;
		}

		/// <summary>
		/// Hands the base SelectAll the XPath that matches the elements InsertAll writes.
		/// </summary>
		public override ArrayList SelectAll()
		{
            return base.SelectAll("/TimeEntries/TimeEntry");
		}

		/// <summary>
		/// Builds one TimeEntry from the element the iterator is on, choosing the action by each
		/// child's tag name. An unknown tag is logged and thrown, which stops the parse. A bad date
		/// or duration is logged, but the entry is still returned. A bad boolean is logged and then
		/// rethrown.
		/// </summary>
		public override AcctObj.AcctObj ParseData(XPathNodeIterator iter)
		{
            TimeEntry entry = new TimeEntry();
            XPathNodeIterator children = iter.Current.SelectChildren(XPathNodeType.Element);
            while(children.MoveNext())
            {
                string sTag = children.Current.Name;
                string sVal = children.Current.Value.Trim();
                // AppObjID and ExternalID both set ExternalID, so if both are present the later
                // one wins.
                if("AppObjID" == sTag || "ExternalID" == sTag)
                {
                    entry.ExternalID = sVal;
                }
                else if("CustomerRef" == sTag)
                {
                    // The CustomerDP parser receives the child iterator while it is positioned on
                    // the CustomerRef element.
                    CustomerDP custDP = new CustomerDP();
                    entry.Customer = (Customer) custDP.ParseData(children);
                }
                else if("PayrollItemRef" == sTag)
                {
                    // not implemented
                }
                else if("EntityRef" == sTag)
                {
                    // EntityRef is read from all of its descendant elements, so ID and FullName
                    // are matched at any depth beneath it and any other descendants are ignored.
                    string sTagDec = "";
                    string sValDec = "";
                    XPathNodeIterator childrenDec = 
                                        children.Current.SelectDescendants(XPathNodeType.Element, false);
                    while(childrenDec.MoveNext())
                    {
                        sTagDec = childrenDec.Current.Name;
                        sValDec = childrenDec.Current.Value.Trim();
                        if("ID" == sTagDec)
                        {
                            entry.EntityRef.ID = sValDec;
                        }
                        else if("FullName" == sTagDec)
                        {
                            entry.EntityRef.FullName = sValDec;
                        }
                    }
                }
                else if("ClassRef" == sTag)
                {
                    ClassDP classDP = new ClassDP();
                    entry.Class = (Class) classDP.ParseData(children);
                }
                else if("Duration" == sTag)
                {
                    string sValDec = "";
                    XPathNodeIterator childrenDec = 
                                        children.Current.SelectDescendants(XPathNodeType.Element, false);
                    // Components missing from the XML stay 0; for example, Hours 2 and Minutes 15
                    // with no Seconds element give 2:15:00.
                    int hours = 0;
                    int mins = 0;
                    int secs = 0;
                    while(childrenDec.MoveNext())
                    {
                        string sTagDec = childrenDec.Current.Name;
                        sValDec = childrenDec.Current.Value.Trim();
                        try
                        {
                            if("Hours" == sTagDec)
                            {
                                hours = int.Parse(sValDec);
                            }
                            else if("Minutes" == sTagDec)
                            {
                                mins = int.Parse(sValDec);	
                            }
                            else if("Seconds" == sTagDec)
                            {
                                secs = int.Parse(sValDec);
                            }
                        }
                        catch (System.Exception exp) 
                        {
                            // A component that cannot be parsed is logged and keeps its earlier
                            // value, and the remaining components are still read.
                            string sMsg = "invalid integer found in xml for TimeEntry.Duration: "
                                          + sVal + "; Details: " + exp.Message;
                            MsgLog.MsgLog.AddMessage(sMsg);
                        }
                    }

                    entry.Duration = new System.TimeSpan(hours, mins, secs);
                }
                else if("IsBillable" == sTag)
                {
                    try
                    {	
                        // An empty value leaves IsBillable at its default instead of being passed
                        // to Boolean.Parse.
                        if(string.Empty != sVal)
                        {
                            entry.IsBillable = Boolean.Parse(sVal);
                        }
                    }
                    catch(Exception exp)
                    {
                        string sMsg = "invalid boolean value in xml for TimeEntry.IsBillable: " 
                                        + sVal;
                        MsgLog.MsgLog.AddMessage(sMsg);
                        // Unlike the date and duration fields, an invalid boolean is logged and
                        // then rethrown, which ends the parse of this entry.
                        throw exp;
                    }
                }
                else if("IsEmployee" == sTag)
                {
                    try
                    {
                        if(string.Empty != sVal)
                        {
                            entry.IsEmployee = Boolean.Parse(sVal);
                        }	
                    }
                    catch(Exception exp)
                    {
                        string sMsg = "invalid boolean value in xml for TimeEntry.IsEmployee: "
                                        + sVal;
                        MsgLog.MsgLog.AddMessage(sMsg);
                        throw exp;
                    }
                }
                else if("Name" == sTag)
                {
                    entry.Name = sVal;
                }
                else if("Notes" == sTag)
                {
                    entry.Notes = sVal;
                }
                else if("ItemServiceRef" == sTag)
                {
                    ItemDP itemDP = new ItemDP();
                    entry.Service = (Item) itemDP.ParseData(children);
                }
                else if("TxnDate" == sTag)
                {
                    try
                    {
                        // A date that fails to parse is only logged, and TxnDate keeps the value
                        // the new TimeEntry started with.
                        entry.TxnDate = DateTime.Parse(sVal);
                    }
                    catch(Exception )
                    {
                        string sMsg = "invalid DateTime value in xml for TimeEntry.TxnDate: "
                                      + sVal;
                        MsgLog.MsgLog.AddMessage(sMsg);
            
                    }
                }
                else
                {
                    // Any tag not listed above is logged and thrown as an exception, so a single
                    // unexpected element rejects the whole entry.
                    string sMsg = "invalid field found when parsing time entry xml: '"
                                   + sTag + "', '" + sVal + "'";

                    MsgLog.MsgLog.AddMessage(sMsg );
                    throw new Exception(sMsg);
                }
            }

            return entry;
		}
	}
}
