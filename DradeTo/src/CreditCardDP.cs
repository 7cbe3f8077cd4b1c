/*
 * Reads and writes credit card entries as XML in the same element layout as checks, under a
 * CreditCardEntries root with one CreditCardEntry per entry. ParseData fills a CreditCardEntry
 * from an element's children by tag name, handing nested references and line-item lists to base
 * parsers. InsertAll writes a list back out. Unlike CheckDP, ParseData has no empty-value cases
 * for IsCharge and TxnDate, and the payee reference is written through the base WriteReference
 * helper.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.Collections;

using AcctObj;

namespace DradeTo
{
	/// <summary>
	/// Summary description for CreditCardDP.
	/// </summary>
	class CreditCardDP : APTxn
	{
		public override ArrayList SelectAll()
		{
			return base.SelectAll("/CreditCardEntries/CreditCardEntry");
		}

        public override AcctObj.AcctObj ParseData(XPathNodeIterator iter)
        {
            CreditCardEntry cc = new CreditCardEntry();

            XPathNodeIterator children =
                iter.Current.SelectChildren(XPathNodeType.Element);

            string sTag = "";
            string sVal = "";

            while (children.MoveNext())
            {
                sTag = children.Current.Name;
                // Value is the trimmed text of the element and all its descendants; container tags
                // take their data from the iterator instead.
                sVal = children.Current.Value.Trim();

                if ("ID" == sTag)
                {
                    cc.ID = sVal;
                }
                else if("AppObjID" == sTag)
                {
                    cc.AppObjID = sVal;
                }
                else if ("TxnNumber" == sTag)
                {
                    cc.TxnNum = sVal;
                }
                else if ("IsCharge" == sTag)
                {
                    // IsCharge must hold a boolean string such as "True"; an empty one makes
                    // Convert.ToBoolean throw FormatException out of ParseData.
                    cc.IsCharge = Convert.ToBoolean(sVal);
                }
                else if ("AccountRef" == sTag)
                {
                    // The iterator is passed positioned on the AccountRef element.
                    cc.AcctRef = base.ParseReference(children);
                }
                else if ("PayeeEntityRef" == sTag)
                {
                    cc.PayeeEntityRef = base.ParseReference(children);
                }
                else if ("TxnDate" == sTag)
                {
                    // Convert.ToDateTime parses with the current culture and throws
                    // FormatException on an empty or unreadable date.
                    cc.TxnDate = Convert.ToDateTime(sVal);
                }
                else if ("RefNumber" == sTag)
                {
                    cc.RefNum = sVal;
                }
                else if ("Memo" == sTag)
                {
                    cc.Memo = sVal;
                }
                else if ("ItemLineItems" == sTag)
                {
                    cc.ItemLineItems = base.ParseItemLineItems(children);
                }
                else if ("ExpLineItems" == sTag)
                {
                    cc.ExpenseLineItems = base.ParseExpenseLineItems(children);
                }
            }

            return cc;
        }

        public override bool InsertAll(ArrayList arrList)
        {
            bool ret = true;

            XmlTextWriter writer = base.CreateXmlTextWriter();

            if (base.m_bInsertXmlStartEndDocTags)
            {
                writer.WriteStartDocument();
                writer.WriteComment("CreditCardEntries");
            }

            writer.WriteStartElement("CreditCardEntries");

            for (int i = 0; i < arrList.Count; i++)
            {
                // Each entry must be a CreditCardEntry; any other type gives null, and the next
                // line that reads it throws NullReferenceException.
                CreditCardEntry ccEntry = arrList[i] as CreditCardEntry;
                writer.WriteStartElement("CreditCardEntry");

                base.WriteLeafElement(writer,
                                      "ID",
                                      ccEntry.ID);

                base.WriteLeafElement(writer,
                                      "AppObjID",
                                      ccEntry.AppObjID);

                base.WriteLeafElement(writer,
                                      "TxnNumber",
                                      ccEntry.TxnNum);

                base.WriteLeafElement(writer,
                                      "IsCharge",
                                      Convert.ToString(ccEntry.IsCharge));

                // The account reference is written inline as ID and FullName children, while the
                // payee goes through WriteReference with its element name.
                writer.WriteStartElement("AccountRef");
                base.WriteLeafElement(writer,
                                      "ID",
                                      ccEntry.AcctRef.ID);

                base.WriteLeafElement(writer,
                                      "FullName",
                                      ccEntry.AcctRef.FullName);

                writer.WriteEndElement();

                base.WriteReference(writer, "PayeeEntityRef", ccEntry.PayeeEntityRef);

                // Short date in the current culture, read back by ParseData under the same
                // culture.
                base.WriteLeafElement(writer,
                                      "TxnDate",
                                      ccEntry.TxnDate.ToShortDateString());

                base.WriteLeafElement(writer,
                                      "RefNumber",
                                      ccEntry.RefNum);

                base.WriteLeafElement(writer,
                                      "Memo",
                                      ccEntry.Memo);

                // Expense lines come before item lines; reading matches them by tag, so the order
                // does not matter on the way back.
                writer.WriteStartElement("ExpLineItems");

                foreach (ExpenseLineItem item in ccEntry.ExpenseLineItems)
                {
                    base.InsertExpenseLineItem(writer,
                                               item);
                }

                writer.WriteEndElement();

                writer.WriteStartElement("ItemLineItems");

                foreach (ItemLineItem item in ccEntry.ItemLineItems)
                {
                    base.InsertItemLineItem(writer,
                                            item);
                }

                writer.WriteEndElement();

                writer.WriteEndElement();
            }

            writer.WriteEndElement();

            // Closes anything left open and ends the document, whether or not the declaration was
            // written.
            writer.WriteEndDocument();
            CloseXmlTextWriter(writer);

            // ret stays true, so a call that does not throw always reports success.
            return ret;
        }
	}
}
