/*
 * Reads and writes Check transactions as XML. SelectAll hands the /Checks/Check path to the base
 * reader. ParseData builds one Check from the element an iterator is positioned on, walking its
 * child elements by tag name, trimming text values and handing nested references and line-item
 * lists to base parsers. InsertAll writes every Check in a list under one Checks root: references
 * become nested ID and FullName pairs, and both line-item lists follow the header values.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.Collections;

using AcctObj;

namespace DradeTo
{
	/// <summary>
	/// Summary description for CheckDP.
	/// </summary>
	internal class CheckDP : APTxn
	{
		public override ArrayList SelectAll()
		{
			return base.SelectAll("/Checks/Check");
		}

        public override AcctObj.AcctObj ParseData(XPathNodeIterator iter)
        {
            Check check = new Check();

            string sTag = "";
            string sVal = "";

            // Only element children are visited, so text or comments directly inside a Check are
            // ignored, as are tags not named below.
            XPathNodeIterator children =
                iter.Current.SelectChildren(XPathNodeType.Element);

            while (children.MoveNext())
            {
                sTag = children.Current.Name;
                // An element's Value joins the text of all its descendants, so for container tags
                // such as AccountRef this string goes unused.
                sVal = children.Current.Value.Trim();

                if ("ID" == sTag)
                {
                    check.ID = sVal;
                }
                else if ("AppObjID" == sTag)
                {
                    check.AppObjID = sVal;
                }
                else if ("TxnNumber" == sTag)
                {
                    check.TxnNum = sVal;
                }
                else if ("IsCharge" == sTag)
                {
                    // An empty IsCharge means false. Any other text must be a boolean string such
                    // as "True", or Convert.ToBoolean throws FormatException.
                    if ("" != sVal)
                    {
                        check.IsCharge = Convert.ToBoolean(sVal);
                    }
                    else
                    {
                        check.IsCharge = false;
                    }
                }
                else if ("AccountRef" == sTag)
                {
                    // The child iterator is passed positioned on the AccountRef element itself.
                    check.AcctRef = base.ParseReference(children);
                }
                else if ("PayeeEntityRef" == sTag)
                {
                    check.PayeeEntityRef = base.ParseReference(children);
                }
                else if ("TxnDate" == sTag)
                {
                    // An empty TxnDate leaves the date the new Check starts with.
                    if ("" != sVal)
                    {
                    	check.TxnDate = Convert.ToDateTime(sVal);
                    }
                }
                else if ("RefNumber" == sTag)
                {
                    check.RefNum = sVal;
                }
                else if ("Memo" == sTag)
                {
                    check.Memo = sVal;
                }
                else if ("ItemLineItems" == sTag)
                {
                    check.ItemLineItems = base.ParseItemLineItems(children);
                }
                else if ("ExpLineItems" == sTag)
                {
                    check.ExpenseLineItems = base.ParseExpenseLineItems(children);
                }
            }

            return check;
        }

        public override bool InsertAll(ArrayList arrList)
        {
            bool ret = true;

            XmlTextWriter writer = base.CreateXmlTextWriter();

            // The flag decides only whether the XML declaration and a leading comment are written;
            // the Checks root is written either way.
            if (base.m_bInsertXmlStartEndDocTags)
            {
                writer.WriteStartDocument();
                writer.WriteComment("Checks");
            }

            writer.WriteStartElement("Checks");

            for (int i = 0; i < arrList.Count; i++)
            {
                // Every list entry must be a Check; any other type gives null here, and the next
                // property access throws NullReferenceException.
                Check check = arrList[i] as Check;
                writer.WriteStartElement("Check");

                base.WriteLeafElement(writer,
                                      "ID",
                                      check.ID);

                base.WriteLeafElement(writer,
                                      "AppObjID",
                                      check.AppObjID);

                base.WriteLeafElement(writer,
                                      "TxnNumber",
                                      check.TxnNum);

                // Convert.ToString writes "True" or "False", which ParseData reads back with
                // Convert.ToBoolean.
                base.WriteLeafElement(writer,
                                      "IsCharge",
                                      Convert.ToString(check.IsCharge));

                writer.WriteStartElement("AccountRef");

                base.WriteLeafElement(writer,
                                      "ID",
                                      check.AcctRef.ID);

                base.WriteLeafElement(writer,
                                      "FullName",
                                      check.AcctRef.FullName);

                writer.WriteEndElement();

                writer.WriteStartElement("PayeeEntityRef");

                base.WriteLeafElement(writer,
                                      "ID",
                                      check.PayeeEntityRef.ID);

                base.WriteLeafElement(writer,
                                      "FullName",
                                      check.PayeeEntityRef.FullName);

                writer.WriteEndElement();

                // The date is written with the current culture's short pattern and no time.
                // ParseData reads it with Convert.ToDateTime, so a round trip expects the same
                // culture.
                base.WriteLeafElement(writer,
                                      "TxnDate",
                                      check.TxnDate.ToShortDateString());

                base.WriteLeafElement(writer,
                                      "RefNumber",
                                      check.RefNum);

                base.WriteLeafElement(writer,
                                      "Memo",
                                      check.Memo);

                // Expense lines are written before item lines; ParseData picks each list by tag
                // name, so either order reads back.
                writer.WriteStartElement("ExpLineItems");

                foreach (ExpenseLineItem item in check.ExpenseLineItems)
                {
                    base.InsertExpenseLineItem(writer,
                                               item);
                }

                writer.WriteEndElement();

                writer.WriteStartElement("ItemLineItems");

                foreach (ItemLineItem item in check.ItemLineItems)
                {
                    base.InsertItemLineItem(writer,
                                            item);
                }

                writer.WriteEndElement();

                // Closes this Check; the Checks root is closed once after the loop.
                writer.WriteEndElement();
            }

            writer.WriteEndElement();

            // WriteEndDocument runs even when no start-document was written; it closes any
            // still-open elements.
            writer.WriteEndDocument();
            CloseXmlTextWriter(writer);

            // ret is never changed, so the method returns true whenever it returns.
            return ret;
        }
	}
}
