/*
 * Converts Item records between objects and XML. SelectAll passes the /Items/Item path to the
 * inherited SelectAll. ParseData builds one Item from the child elements of the current matched
 * node. InsertAll writes a list of Item objects as one Items element, using the child names that
 * ParseData looks for, so a tag renamed in one method must be renamed in the other.
 */
using System;
using System.Collections;
using System.Xml;
using System.Xml.XPath;
using AcctObj;

namespace DradeTo
{
	/// <summary>
	/// Reads and writes items under /Items/Item; TimeEntryDP reads its ItemServiceRef through
	/// ParseData.
	/// </summary>
	public class ItemDP : DradeTo
	{
		/// <summary>
		/// The path is absolute, so only Item elements directly under a root element named Items
		/// are selected.
		/// </summary>
		public override ArrayList SelectAll()
		{
			return base.SelectAll("/Items/Item");
		}

		public override AcctObj.AcctObj ParseData(XPathNodeIterator iter)
		{
			Item item = new Item();
			// Only direct element children are visited. Text, comments and deeper nesting are not,
			// and a child whose tag matches no branch below is skipped silently.
			XPathNodeIterator children = iter.Current.SelectChildren(XPathNodeType.Element);
			while (children.MoveNext())
			{
				string sTag = children.Current.Name;
				// Value is the joined text of the element and all its descendants. Reference
				// elements are therefore not read from sVal but passed to ParseReference with the
				// iterator still positioned on them.
				string sVal = children.Current.Value.Trim();
				if ("ID" == sTag)
					item.ID = sVal;
				else if ("ExternalID" == sTag)
					item.ExternalID = sVal;
				else if ("Name" == sTag)
					item.Name = sVal;
				else if ("FullName" == sTag)
					item.FullName = sVal;
				else if ("Description" == sTag)
					item.Description = sVal;
				else if ("Manufacturer" == sTag)
					item.Manufacturer = sVal;
				else if ("SalesTaxCodeRef" == sTag)
					item.SalesTaxCode = base.ParseReference(children);
				else if ("" == sVal)
					continue;
				else if ("IsActive" == sTag)
					item.IsActive = Convert.ToBoolean(sVal);
				else if ("ItemType" == sTag)
					item.ItemType = (eItemType)Enum.Parse(typeof(eItemType), sVal);
				else if ("Cost" == sTag)
					item.ItemCost = Convert.ToDouble(sVal);
				else if ("SalesPrice" == sTag)
					item.ItemPrice = Convert.ToDouble(sVal);
				else if ("QuantityOnHand" == sTag)
					item.QuantityOnHand = Convert.ToDouble(sVal);
				else if ("IsTaxable" == sTag)
					item.IsTaxable = Convert.ToBoolean(sVal);
			}
			return item;
		}

		/// <summary>
		/// The start and end elements must stay paired in this order, or the writer throws or
		/// produces unbalanced XML. The method returns true whenever it gets to the end.
		/// </summary>
		public override bool InsertAll(ArrayList arrList)
		{
			XmlTextWriter writer = base.CreateXmlTextWriter();
			// The XML declaration and the leading comment are written only when this inherited
			// flag is set. The same flag decides WriteEndDocument below.
			if (m_bInsertXmlStartEndDocTags)
			{
				writer.WriteStartDocument();
				writer.WriteComment("Item records");
			}
			writer.WriteStartElement("Items");
			foreach (Item item in arrList)
			{
				writer.WriteStartElement("Item");
				WriteLeafElement(writer, "ID", item.ID);
				WriteLeafElement(writer, "ExternalID", item.ExternalID);
				WriteLeafElement(writer, "Name", item.Name);
				WriteLeafElement(writer, "FullName", item.FullName);
				// bool.ToString gives True or False, which Convert.ToBoolean reads back.
				WriteLeafElement(writer, "IsActive", item.IsActive.ToString());
				// The enum's name is written, which Enum.Parse in ParseData turns back into the
				// same value.
				WriteLeafElement(writer, "ItemType", item.ItemType.ToString());
				WriteLeafElement(writer, "Description", item.Description);
				WriteLeafElement(writer, "Manufacturer", item.Manufacturer);
				// These numbers are formatted with the current culture, and ParseData reads them
				// with the current culture too. A file therefore reads back as written only under
				// the same culture settings.
				WriteLeafElement(writer, "Cost", item.ItemCost.ToString());
				WriteLeafElement(writer, "SalesPrice", item.ItemPrice.ToString());
				WriteLeafElement(writer, "QuantityOnHand", item.QuantityOnHand.ToString());
				WriteLeafElement(writer, "IsTaxable", item.IsTaxable.ToString());
				WriteReference(writer, "SalesTaxCodeRef", item.SalesTaxCode);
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
