/*
 * Converts VendorCredit objects to and from XML rooted at VendorCredits, with one VendorCredit
 * element per credit. ParseData matches each child element by its tag and passes references and
 * line-item containers to the shared APTxn parsers. InsertAll writes the same tags through the
 * base writer helpers, so reading and writing stay paired by name. Unknown tags are skipped
 * silently when reading.
 */
using System;
using System.Collections;
using System.Xml;
using System.Xml.XPath;
using AcctObj;

namespace DradeTo
{
	/// <summary>
	/// Reads and writes vendor credits under /VendorCredits/VendorCredit, with the line items of
	/// the other accounts payable providers.
	/// </summary>
	internal class VendorCreditDP : APTxn
	{
		public override ArrayList SelectAll()
		{
			return base.SelectAll("/VendorCredits/VendorCredit");
		}

		public override AcctObj.AcctObj ParseData(XPathNodeIterator iter)
		{
			VendorCredit credit = new VendorCredit();
			// Children are matched by name, so their order does not matter and unlisted tags are
			// skipped without error; an empty TxnDate leaves the date at its default.
			XPathNodeIterator children = iter.Current.SelectChildren(XPathNodeType.Element);
			while (children.MoveNext())
			{
				string sTag = children.Current.Name;
				string sVal = children.Current.Value.Trim();
				if ("ID" == sTag)
					credit.ID = sVal;
				else if ("AppObjID" == sTag)
					credit.AppObjID = sVal;
				else if ("VendorRef" == sTag)
					credit.VendorRef = base.ParseReference(children);
				else if ("TxnDate" == sTag && "" != sVal)
					credit.TxnDate = Convert.ToDateTime(sVal);
				else if ("RefNumber" == sTag)
					credit.RefNum = sVal;
				else if ("Memo" == sTag)
					credit.Memo = sVal;
				else if ("ExpLineItems" == sTag)
					credit.ExpenseLineItems = base.ParseExpenseLineItems(children);
				else if ("ItemLineItems" == sTag)
					credit.ItemLineItems = base.ParseItemLineItems(children);
			}
			return credit;
		}

		public override bool InsertAll(ArrayList arrList)
		{
			XmlTextWriter writer = base.CreateXmlTextWriter();
			if (m_bInsertXmlStartEndDocTags)
			{
				writer.WriteStartDocument();
				writer.WriteComment("Vendor credits");
			}
			writer.WriteStartElement("VendorCredits");
			// The foreach loop casts each element to VendorCredit, so an element of any other type
			// throws InvalidCastException.
			foreach (VendorCredit credit in arrList)
			{
				writer.WriteStartElement("VendorCredit");
				WriteLeafElement(writer, "ID", credit.ID);
				WriteLeafElement(writer, "AppObjID", credit.AppObjID);
				WriteReference(writer, "VendorRef", credit.VendorRef);
				WriteLeafElement(writer, "TxnDate", credit.TxnDate.ToShortDateString());
				WriteLeafElement(writer, "RefNumber", credit.RefNum);
				WriteLeafElement(writer, "Memo", credit.Memo);
				// Both line-item container elements are written even when they are empty, so every
				// credit has an ExpLineItems element and an ItemLineItems element for ParseData to
				// read.
				writer.WriteStartElement("ExpLineItems");
				foreach (ExpenseLineItem li in credit.ExpenseLineItems)
					InsertExpenseLineItem(writer, li);
				writer.WriteEndElement();
				writer.WriteStartElement("ItemLineItems");
				foreach (ItemLineItem li in credit.ItemLineItems)
					InsertItemLineItem(writer, li);
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
			if (m_bInsertXmlStartEndDocTags)
				writer.WriteEndDocument();
			CloseXmlTextWriter(writer);
			return true;
		}
	}
}
