/*
 * Converts TxnSummary records between objects and XML under /TxnSummaries/TxnSummary. ParseData
 * fills one TxnSummary from a matched node's child elements, and InsertAll writes a list of them
 * under a TxnSummaries root with the same tag names. Dates are not written in one format: TxnDate
 * loses its time of day, while TimeCreated and TimeModified keep it. Both kinds are read back by
 * Convert.ToDateTime with the current culture.
 */
using System;
using System.Collections;
using System.Xml;
using System.Xml.XPath;
using AcctObj;

namespace DradeTo
{
	/// <summary>
	/// Writes transaction summaries (from QuickBooksDP.QBTxnSummaryDP) under
	/// /TxnSummaries/TxnSummary, and reads them back for the next single Insert.
	/// </summary>
	public class TxnSummaryDP : DradeTo
	{
		public override ArrayList SelectAll()
		{
			return base.SelectAll("/TxnSummaries/TxnSummary");
		}

		public override AcctObj.AcctObj ParseData(XPathNodeIterator iter)
		{
			TxnSummary txn = new TxnSummary();
			// Only direct element children are visited, and tags with no branch below are ignored.
			XPathNodeIterator children = iter.Current.SelectChildren(XPathNodeType.Element);
			while (children.MoveNext())
			{
				string sTag = children.Current.Name;
				string sVal = children.Current.Value.Trim();
				// The string fields and both references come before the empty-value test, so an
				// empty reference element still reaches ParseReference. After the test, an empty
				// date or amount keeps its default instead of making Convert throw. Text that is
				// not empty but does not parse under the current culture still throws.
				if ("ID" == sTag)
					txn.ID = sVal;
				else if ("LineID" == sTag)
					txn.LineID = sVal;
				else if ("Type" == sTag)
					txn.Type = sVal;
				else if ("RefNumber" == sTag)
					txn.RefNumber = sVal;
				else if ("Memo" == sTag)
					txn.Memo = sVal;
				else if ("AccountRef" == sTag)
					txn.AcctRef = base.ParseReference(children);
				else if ("EntityRef" == sTag)
					txn.EntityRef = base.ParseReference(children);
				else if ("" == sVal)
					continue;
				else if ("TxnDate" == sTag)
					txn.TxnDate = Convert.ToDateTime(sVal);
				else if ("Amount" == sTag)
					txn.Amount = Convert.ToDouble(sVal);
				else if ("TimeCreated" == sTag)
					txn.TimeCreated = Convert.ToDateTime(sVal);
				else if ("TimeModified" == sTag)
					txn.TimeModified = Convert.ToDateTime(sVal);
			}
			return txn;
		}

		/// <summary>
		/// The elements must close in the order they were opened. The method always returns true
		/// once it has finished writing.
		/// </summary>
		public override bool InsertAll(ArrayList arrList)
		{
			XmlTextWriter writer = base.CreateXmlTextWriter();
			if (m_bInsertXmlStartEndDocTags)
			{
				writer.WriteStartDocument();
				writer.WriteComment("Transaction summaries");
			}
			writer.WriteStartElement("TxnSummaries");
			foreach (TxnSummary txn in arrList)
			{
				writer.WriteStartElement("TxnSummary");
				WriteLeafElement(writer, "ID", txn.ID);
				WriteLeafElement(writer, "LineID", txn.LineID);
				WriteLeafElement(writer, "Type", txn.Type);
				// Only the short date is written, so a TxnDate carrying a time of day reads back
				// at midnight.
				WriteLeafElement(writer, "TxnDate", txn.TxnDate.ToShortDateString());
				WriteLeafElement(writer, "RefNumber", txn.RefNumber);
				WriteLeafElement(writer, "Amount", txn.Amount.ToString());
				WriteLeafElement(writer, "Memo", txn.Memo);
				// The tag is AccountRef, while the field is AcctRef. ParseData matches the tag
				// name, so the two must stay in step.
				WriteReference(writer, "AccountRef", txn.AcctRef);
				WriteReference(writer, "EntityRef", txn.EntityRef);
				// The full ToString keeps the time of day, unlike TxnDate above.
				// Convert.ToDateTime can read it back under the same culture.
				WriteLeafElement(writer, "TimeCreated", txn.TimeCreated.ToString());
				WriteLeafElement(writer, "TimeModified", txn.TimeModified.ToString());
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
