/*
 * Reads purchase orders from the data file; this provider is read-only, and Insert throws.
 * SelectAll loads the file, takes each PurchaseOrder element under a PurchaseOrders root, and
 * fills the order from its direct children. It hands the Vendor element to a VendorDP and builds
 * line items through ParseLineItems, which hands each line's Customer to a CustomerDP. Unlike the
 * base SelectAll(String), it reads only the file, never m_sXml, and uses no /SyncData prefix.
 */
using System;
using System.Xml;
using System.Collections;
using System.IO;
using System.Xml.XPath;
using System.Xml.Serialization;
using DataProvider;
using AcctObj;
using MsgLog;

namespace DradeTo
{
	public class PurchaseOrderDP : DradeTo
	{
		public override bool Insert(AcctObj.AcctObj obj)
		{
			throw new Exception("The method or operation is not implemented.");
		}
		
		public override ArrayList SelectAll() 
		{
			ArrayList arrRetList = new ArrayList();	
			System.IO.FileInfo fileInfo = 
				new System.IO.FileInfo(
				FileManager.Instance().DataFile);
			// A missing file returns null, not an empty list, so callers must check for null.
			if (!fileInfo.Exists)
				return null;
			
			XPathDocument myXPathDocument = null;
			using (XmlReader reader = XmlReader.Create(FileManager.Instance().DataFile))
				myXPathDocument = new XPathDocument(reader);
			XPathNavigator myXPathNavigator = 
				myXPathDocument.CreateNavigator();
			XPathNodeIterator iter = null;
			// Only the record element's casing has a fallback; the root must be spelled
			// PurchaseOrders.
			iter = myXPathNavigator.Select("/PurchaseOrders/PurchaseOrder");
			if (iter.Count == 0)
				iter = myXPathNavigator.Select("/PurchaseOrders/Purchaseorder");

			while (iter.MoveNext()) 
			{
				AcctObj.PurchaseOrder po = new PurchaseOrder();
				XPathNodeIterator fieldIter = 
					iter.Current.SelectDescendants(
					XPathNodeType.Element, false);
				while (fieldIter.MoveNext()) 
				{
					String sField = fieldIter.Current.Name;
					String sValue = fieldIter.Current.Value.Trim();
					// Vendor and line item children are read by their own parsers, not as the
					// order's fields.
					if (!IsOwnField(fieldIter, iter))
						continue;
					if ("ID" == sField)
						po.ID = sValue;
					else if ("PONumber" == sField)
						po.RefNumber = sValue;
					else if ("TxnDate" == sField) {
						try {
							po.TxnDate = DateTime.Parse(sValue);
						}
						catch {
							MsgLog.MsgLog.AddMessage(String.Format(
								"could not parse transaction date: '{0}'", sValue));  
						}
					}
					else if ("Memo" == sField)
						po.Memo = sValue;
					else if ("VendorMsg" == sField)
						po.VendorMsg = sValue;
					
					// This second if-chain is tested after the field chain, and it sees only
					// direct children because the filter above already skipped nested elements.
					if ("Vendor" == sField)  {
						VendorDP dp = new VendorDP();
						po.Vendor = (Vendor)dp.ParseData(fieldIter);
					}
					else if ("LineItems" == sField)
						po.LineItems = ParseLineItems(fieldIter);
				}	
				// Every matched element yields an order, even one with no recognized fields.
				arrRetList.Add(po);
			}	
			return arrRetList;
		}
		protected System.Collections.Generic.List<AcctObj.POLineItem> 
			ParseLineItems(XPathNodeIterator iter) 
		{
			System.Collections.Generic.List<AcctObj.POLineItem> _LineItemsList = 
				new System.Collections.Generic.List<AcctObj.POLineItem>();
			XPathNodeIterator lineItemIter, liFieldIter;
			// This finds LineItem elements at any depth. There is no check for empty ones here, so
			// an empty LineItem element adds a blank line.
			lineItemIter = iter.Current.SelectDescendants(
				"LineItem", String.Empty, false);
			while (lineItemIter.MoveNext()) 
			{
				liFieldIter = 
					lineItemIter.Current.SelectDescendants(
					XPathNodeType.Element , false);
				POLineItem item = new POLineItem();
				String xmlTag, value;
				while (liFieldIter.MoveNext()) 
				{
					xmlTag = liFieldIter.Current.Name;
					value = liFieldIter.Current.Value.Trim();
					if ("Customer" == xmlTag)  {
						CustomerDP dp = new CustomerDP();
						item.Customer = 
							(Customer)dp.ParseData(liFieldIter);
					}
					else if ("Quantity" == xmlTag)  {
						try {
							item.Qty = Convert.ToDouble(value);
						}
						catch(Exception ex) {
							// An unreadable quantity becomes 1 and is logged.
							item.Qty = 1;
							MsgLog.MsgLog.AddMessage(String.Format(
								"cannot convert quantity to double: data: {0}; exception details: {1}",
								value, ex.Message));
						}
					}
					else if ("Other1" == xmlTag) item.Other1 = value;
					else if ("Other2" == xmlTag) item.Other2 = value;
					else if ("Item" == xmlTag){
						XPathNodeIterator itemFieldIter = 
							liFieldIter.Current.SelectDescendants(XPathNodeType.Element , false);
						while (itemFieldIter.MoveNext()) {
							xmlTag = itemFieldIter.Current.Name;
							value = itemFieldIter.Current.Value.Trim();
							// The item's ID comes from the AcctID tag, not ID, and AppObjID fills
							// only AppObjID.
							if ("AcctID" == xmlTag)
								item.Item.ID = value;
							else if ("AppObjID" == xmlTag)
								item.Item.AppObjID = value;
							else if ("Name" == xmlTag) {
								item.Item.FullName = value;
								item.Item.Name = value;
							}
							else if ("Manufacturer" == xmlTag) item.Item.Manufacturer = value;
							else if ("Description" == xmlTag) item.Item.Description = value;
							else if ("Cost" == xmlTag) {
								try {
									item.Item.ItemCost = Convert.ToDouble(value);
								}
								catch(Exception ex) {
									// An unreadable cost or price becomes 0 and is logged; no line
									// amount is computed for purchase order lines.
									item.Item.ItemCost = 0;
									MsgLog.MsgLog.AddMessage(String.Format(
										"cannot convert istaxable to boolean: data: {0}; exception details: {1}",
										value, ex.Message));
								}
							}
							else if ("SalesPrice" == xmlTag) {
								try {
									item.Item.ItemPrice = Convert.ToDouble(value);
								}
								catch(Exception ex) {
									item.Item.ItemPrice = 0;
									MsgLog.MsgLog.AddMessage(String.Format(
										"cannot convert istaxable to boolean: data: {0}; exception details: {1}",
										value, ex.Message));
								}
							}
						}

					}
				}
				_LineItemsList.Add(item);	
			}
			return _LineItemsList;
		}
	}
}
