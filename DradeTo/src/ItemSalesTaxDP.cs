/*
 * Converts sales tax items between objects and XML in the same way as the other readers. SelectAll
 * selects /ItemSalesTaxes/ItemSalesTax through the inherited SelectAll, and ParseData fills one
 * ItemSalesTax from the child elements of a matched node. InsertAll writes the list back under an
 * ItemSalesTaxes root using the same tag names, so ParseData and InsertAll must change together.
 */
using System;
using System.Collections;
using System.Xml;
using System.Xml.XPath;
using AcctObj;

namespace DradeTo
{
	/// <summary>
	/// Reads and writes sales tax items under /ItemSalesTaxes/ItemSalesTax.
	/// </summary>
	public class ItemSalesTaxDP : DradeTo
	{
		public override ArrayList SelectAll()
		{
			return base.SelectAll("/ItemSalesTaxes/ItemSalesTax");
		}

		public override AcctObj.AcctObj ParseData(XPathNodeIterator iter)
		{
			ItemSalesTax tax = new ItemSalesTax();
			// Only direct element children are read. Any tag with no branch below, such as a Name
			// element, is ignored.
			XPathNodeIterator children = iter.Current.SelectChildren(XPathNodeType.Element);
			while (children.MoveNext())
			{
				string sTag = children.Current.Name;
				string sVal = children.Current.Value.Trim();
				if ("ID" == sTag)
					tax.ID = sVal;
				else if ("ExternalID" == sTag)
					tax.ExternalID = sVal;
				else if ("FullName" == sTag)
					tax.FullName = sVal;
				else if ("Description" == sTag)
					tax.Description = sVal;
				else if ("TaxRate" == sTag && "" != sVal)
					tax.TaxRate = Convert.ToDouble(sVal);
				else if ("VendorRef" == sTag)
					tax.m_refVendor = base.ParseReference(children);
			}
			return tax;
		}

		/// <summary>
		/// The returned value is always true. Closing the writer goes through the inherited
		/// CloseXmlTextWriter after the root element and the optional document end are written.
		/// </summary>
		public override bool InsertAll(ArrayList arrList)
		{
			XmlTextWriter writer = base.CreateXmlTextWriter();
			if (m_bInsertXmlStartEndDocTags)
			{
				writer.WriteStartDocument();
				writer.WriteComment("Sales tax item records");
			}
			writer.WriteStartElement("ItemSalesTaxes");
			foreach (ItemSalesTax tax in arrList)
			{
				writer.WriteStartElement("ItemSalesTax");
				WriteLeafElement(writer, "ID", tax.ID);
				WriteLeafElement(writer, "ExternalID", tax.ExternalID);
				WriteLeafElement(writer, "FullName", tax.FullName);
				WriteLeafElement(writer, "Description", tax.Description);
				// The rate is formatted with the current culture, which matches how ParseData
				// reads it back.
				WriteLeafElement(writer, "TaxRate", tax.TaxRate.ToString());
				// The vendor reference goes out under the VendorRef tag, which is the tag
				// ParseData reads back into m_refVendor.
				WriteReference(writer, "VendorRef", tax.m_refVendor);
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
