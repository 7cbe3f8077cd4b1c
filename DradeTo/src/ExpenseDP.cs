/*
 * Converts expenses between in-memory Expense objects and XML Expense elements under an Expenses
 * root. References, line items and the writer itself are handled by helpers of the base class.
 * Reading builds one Expense per selected node from its child elements, and writing emits the same
 * element names, so the output has the shape the reader expects.
 */
using System;
using System.Collections;
using System.Xml;
using System.Xml.XPath;
using AcctObj;

namespace DradeTo
{
	/// <summary>
	/// Reads and writes expenses under /Expenses/Expense, with the line items of the other
	/// accounts payable providers.
	/// </summary>
	internal class ExpenseDP : APTxn
	{
		public override ArrayList SelectAll()
		{
			return base.SelectAll("/Expenses/Expense");
		}

		public override AcctObj.AcctObj ParseData(XPathNodeIterator iter)
		{
			Expense exp = new Expense();
			// Child order does not matter; tags that match none of the names below are ignored.
			XPathNodeIterator children = iter.Current.SelectChildren(XPathNodeType.Element);
			while (children.MoveNext())
			{
				string sTag = children.Current.Name;
				string sVal = children.Current.Value.Trim();
				if ("ID" == sTag)
					exp.ID = sVal;
				else if ("AppObjID" == sTag)
					exp.AppObjID = sVal;
				else if ("VendorRef" == sTag)
					exp.VendorRef = base.ParseReference(children);
				else if ("TxnDate" == sTag && "" != sVal)
					exp.TxnDate = Convert.ToDateTime(sVal);
				else if ("RefNumber" == sTag)
					exp.RefNumber = sVal;
				else if ("Memo" == sTag)
					exp.Memo = sVal;
				else if ("ExpLineItems" == sTag)
					exp.ExpenseLineItems = base.ParseExpenseLineItems(children);
				else if ("ItemLineItems" == sTag)
					exp.ItemLineItems = base.ParseItemLineItems(children);
			}
			return exp;
		}

		public override bool InsertAll(ArrayList arrList)
		{
			XmlTextWriter writer = base.CreateXmlTextWriter();
			// The flag only decides whether the XML declaration and header comment wrap the
			// Expenses root.
			if (m_bInsertXmlStartEndDocTags)
			{
				writer.WriteStartDocument();
				writer.WriteComment("Expenses");
			}
			writer.WriteStartElement("Expenses");
			foreach (Expense exp in arrList)
			{
				writer.WriteStartElement("Expense");
				WriteLeafElement(writer, "ID", exp.ID);
				WriteLeafElement(writer, "AppObjID", exp.AppObjID);
				WriteReference(writer, "VendorRef", exp.VendorRef);
				// The short date string follows the current culture, as does Convert.ToDateTime
				// when the file is parsed.
				WriteLeafElement(writer, "TxnDate", exp.TxnDate.ToShortDateString());
				WriteLeafElement(writer, "RefNumber", exp.RefNumber);
				WriteLeafElement(writer, "Memo", exp.Memo);
				// Both line-item containers are written even when empty, matching the two tags the
				// parser looks for.
				writer.WriteStartElement("ExpLineItems");
				foreach (ExpenseLineItem li in exp.ExpenseLineItems)
					InsertExpenseLineItem(writer, li);
				writer.WriteEndElement();
				writer.WriteStartElement("ItemLineItems");
				foreach (ItemLineItem li in exp.ItemLineItems)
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
