using System;
using System.Xml;
using System.Collections;
using System.IO;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Text;
using DataProvider;
using AcctObj;
using MsgLog;


namespace DradeTo
{
////////////////////////////////////////////////////////////////////
// DradeTo - generic wrapper around Xml reading/writing
////////////////////////////////////////////////////////////////////
public abstract class DradeTo : DataProvider.DataProvider
{
	// should this DRARITEC Xml Data Provider save its data as a string or
	// write the current values to the data file? If we return the data as string,
	// the data file will not be written too
	protected bool m_bSaveAsString;
	/// <summary>
	/// Non-empty Xml takes precedence over the data file in SelectAll; it must be cleared to read
	/// from the file again.
	/// </summary>
	protected String m_sXml = "";
	protected bool m_bInsertXmlStartEndDocTags = true;

	public String Xml {
		get { return m_sXml; }
		set { m_sXml = value; }
	}

	public bool SaveAsString {
		get { return m_bSaveAsString; }
		set { m_bSaveAsString = value; }
	}

	public bool InsertStartEndDocTags {
		get { return m_bInsertXmlStartEndDocTags; }
		set { m_bInsertXmlStartEndDocTags = value; }
	}


protected bool _InsertAllFirstTime = true;
public DradeTo()
{
}
	

//public DataProvider virtual functions
public override bool Update(AcctObj.AcctObj obj) {
	throw new Exception("The method or operation is not implemented.");
}

public override AcctObj.AcctObj Select(String sID)
{
	throw new Exception("The method or operation is not implemented.");
}	
	
public override bool Delete(String sID)
{
	throw new Exception("The method or operation is not implemented.");
}	
	
	
//insert single override for xml data provider
//we track if we are calling insert for the first time within an export session
//if so, we don't select all as we just created a new file for this export session
//if we are not calling this for the first time, we need to select all in order
//to keep the records already written
public override bool Insert(AcctObj.AcctObj obj)
{
	// The first Insert starts from an empty list because the data file is rewritten from scratch;
	// later calls re-read what earlier calls wrote, so each Insert rewrites every record and the
	// cost grows with the count.
	ArrayList arrList = null;
	if (_InsertAllFirstTime)
	{
		_InsertAllFirstTime = false;
		arrList = new ArrayList();
	}
	else
		arrList = this.SelectAll();
	
	arrList.Add(obj);
	return (this.InsertAll(arrList));
}
	
//select the records matching the given path from the xml string or the data file
public ArrayList SelectAll(String sSelect)
{
	ArrayList arrRetList = new ArrayList();	
	arrRetList.Clear();
	XPathDocument myXPathDocument = null;
	// Reading falls back to the data file only when no XML string has been set.
	if (!String.Empty.Equals(m_sXml))
	{
		myXPathDocument = new XPathDocument(XmlReader.Create(new StringReader(m_sXml)));
	}
	else
	{
		// An empty data file name or a missing file yields an empty list rather than an error.
		if (String.Empty == FileManager.Instance().DataFile)
			return arrRetList;

		System.IO.FileInfo fileInfo = new System.IO.FileInfo(FileManager.Instance().DataFile);

		//no need to bark about not finding the file
		if (!fileInfo.Exists)
			return(arrRetList);
		using (XmlReader reader = XmlReader.Create(FileManager.Instance().DataFile))
			myXPathDocument = new XPathDocument(reader);
	}
	XPathNavigator myXPathNavigator = 
		       myXPathDocument.CreateNavigator();
	// The path is tried first under a SyncData root, then as given, then lowercased; for
	// "/Invoices/Invoice" the third attempt is "/invoices/invoice". Each retry runs only if the
	// previous one matched nothing.
	String sXPath = String.Format("/SyncData{0}", sSelect);
	XPathNodeIterator iter = myXPathNavigator.Select(sXPath);
	if (iter.Count == 0)
	{
		myXPathNavigator.MoveToRoot();
		iter = myXPathNavigator.Select(sSelect);
	}


	if (iter.Count == 0) {
		myXPathNavigator.MoveToRoot();
		iter = myXPathNavigator.Select(sSelect.ToLower());
	}
	while (iter.MoveNext())
	{
		// Subclasses return null for records they reject, and such records are skipped.
		AcctObj.AcctObj acctObj = this.ParseData(iter);
		if (acctObj != null)
			arrRetList.Add(acctObj);
	}
	return arrRetList;
}
	virtual public AcctObj.AcctObj ParseData(XPathNodeIterator iter) {
				throw new Exception("The method or operation is not implemented.");
			}
	
// the in-memory writer of the last CreateXmlTextWriter when saving as a string, else null;
// CloseXmlTextWriter keeps its text in m_sXml
protected StringWriter m_swXml;

public XmlTextWriter CreateXmlTextWriter()
{
    StringWriter sw = null;
    XmlTextWriter writer = null;
	
	if (m_bSaveAsString)
	{
		// A plain StringWriter would report UTF-16 in the XML declaration; this writer keeps the
		// declaration in step with UTF-8.
		sw = new StringWriterWithEncoding(System.Text.Encoding.UTF8);
		writer = new XmlTextWriter(sw);
	} 
	else 
	{
		// Writing to the file truncates it, so any records not passed to the same write are lost.
		writer = new XmlTextWriter(FileManager.Instance().DataFile, System.Text.Encoding.UTF8);
		writer.Formatting = Formatting.Indented;
	}
	m_swXml = sw;
    return writer;
}

// closes a writer from CreateXmlTextWriter, keeping its text in m_sXml when saving as a string
public void CloseXmlTextWriter(XmlTextWriter writer)
{
	writer.Close();
	if (null != m_swXml)
		m_sXml = m_swXml.ToString();
}

public void WriteLeafElement(XmlTextWriter writer, String name, String value)
{
	writer.WriteStartElement(name);
    writer.WriteString(value);
    writer.WriteEndElement();
}

// writes a reference in the form ParseReference reads: <name><ID/><FullName/></name>
public void WriteReference(XmlTextWriter writer, String name, AcctObjRef objRef)
{
	writer.WriteStartElement(name);
	WriteLeafElement(writer, "ID", objRef.ID);
	WriteLeafElement(writer, "FullName", objRef.FullName);
	writer.WriteEndElement();
}


////////////////////////////////////////////////////////////////////
// GetNode - either return the Node specified in the Xml File or
//      a new empty one
////////////////////////////////////////////////////////////////////
protected XmlDocument m_xmlDoc;

protected void GetXmlDocument()
{
	// The document is loaded once and cached; later file changes are not seen.
	if (m_xmlDoc == null)
	{
		String sFileName = FileManager.Instance().DataFile;
		FileInfo fileInfo = new System.IO.FileInfo(sFileName);
		m_xmlDoc = new XmlDocument();
		// A null resolver stops the load from fetching external entities or DTDs.
		m_xmlDoc.XmlResolver = null;
		if (!fileInfo.Exists)
		{
			//there is no file, so we should just create one
			fileInfo.Create().Close();
			return;
		}
		m_xmlDoc.Load(sFileName);
	}
}		

protected XmlNode GetNode(String sNodeName, bool bCreate)
{
	GetXmlDocument();
	XmlNodeList nodeList = 
           m_xmlDoc.GetElementsByTagName(sNodeName);
	XmlNode node = null;
	if (nodeList.Count == 0) 
	{
		if (bCreate)
		{
			// The created node is not attached to the document; the caller has to insert it.
			node = m_xmlDoc.CreateNode(
				System.Xml.XmlNodeType.Element, 
				sNodeName, 
				m_xmlDoc.NamespaceURI);	
		}
		else
			return null;
	}
	else
		node = nodeList[0]; 
	return node;
}		

public override bool Exists(AcctObj.AcctObj obj)
{
	//xml data provider doesn't support an exists type
	return false;
}


// true when the element at field is a direct child of the record element at record, for
// parsers that walk all descendants but must take the record's fields from its own children
protected static bool IsOwnField(XPathNodeIterator field, XPathNodeIterator record)
{
	XPathNavigator parent = field.Current.Clone();
	return parent.MoveToParent() && parent.IsSamePosition(record.Current);
}

// called on CustRef, TermsRef in invoice and CustRef, PriceLevelRef in Cust
public AcctObjRef ParseReference(XPathNodeIterator iter)
    {
        AcctObjRef obj = new AcctObjRef();
        // Only direct child elements are read, and tags other than ID and FullName are ignored.
        XPathNodeIterator descIter = iter.Current.SelectChildren(XPathNodeType.Element);
        String sXmlTag = "";
        String sValue = "";

        while (descIter.MoveNext())
        {
            sXmlTag = descIter.Current.Name;
            sValue = descIter.Current.Value.Trim();

            if ("ID" == sXmlTag)
                obj.ID = sValue;
            else if ("FullName" == sXmlTag)
                obj.FullName = sValue;
        }
        return obj;
    }


}
}
