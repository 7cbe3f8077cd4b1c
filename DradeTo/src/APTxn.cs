/*
 * Abstract base for accounts-payable providers that turns expense and item line items into XML and
 * back. The two Insert methods each write one ExpLineItem or ItemLineItem element, with nested ID
 * and FullName pairs for the account or item, customer and class references. The Parse methods
 * take an iterator positioned on a list element, walk its child elements, pass each matching child
 * to a per-item parser, and collect the results in a new list. The per-item parsers fill a fresh
 * object by element name and skip names they don't know, so the element names in the writers must
 * match the case labels in the parsers.
 */
using System;
using System.Xml;
using System.Xml.XPath;
using System.Collections.Generic;
using DataProvider;
using AcctObj;

namespace DradeTo
{
	/// <summary>
	/// Provider fortransactions related to Accounts Payable
	/// </summary>
	public abstract class APTxn : DradeTo
	{
		protected APTxn()
		{
		}
		
		/// <summary>
		/// Write the xml for the ExpenseLineItem to the XmlTextWriter
		/// </summary>
		/// <param name="writer">XmlTextWriter</param>
		/// <param name="li">ExpenseLineItem</param>
		public void InsertExpenseLineItem(XmlTextWriter writer,ExpenseLineItem li)
		{
			// ParseExpenseLineItems only collects children named ExpLineItem, so renaming this
			// element drops every written expense line on read.
			writer.WriteStartElement("ExpLineItem");

			// AcctRef, CustomerRef and ClassRef are dereferenced without checks, so a null
			// reference on the line item throws here and leaves the element half written.
			writer.WriteStartElement("AccountRef");
			this.WriteLeafElement(writer,"ID",li.AcctRef.ID);
			this.WriteLeafElement(writer,"FullName",li.AcctRef.FullName);
			writer.WriteEndElement();

			// Amount goes out as double.ToString and is read back with double.Parse, both using
			// the current culture.
			this.WriteLeafElement(writer,"Amount",li.Amount.ToString());
			this.WriteLeafElement(writer,"Memo",li.Memo);
            
			writer.WriteStartElement("CustomerRef");
			this.WriteLeafElement(writer,"ID",li.CustomerRef.ID);
			this.WriteLeafElement(writer,"FullName",li.CustomerRef.FullName);
			writer.WriteEndElement();
        
			// bool.ToString gives "True" or "False", and Boolean.Parse in ParseExpenseLineItem
			// accepts both, so this value round-trips.
			writer.WriteElementString("IsBillable",li.IsBillable.ToString());

			writer.WriteStartElement("ClassRef");
			this.WriteLeafElement(writer,"ID",li.ClassRef.ID);
			this.WriteLeafElement(writer,"FullName",li.ClassRef.FullName);
			writer.WriteEndElement();

			writer.WriteEndElement();
		}

		/// <summary>
		/// The iterator must be on the list element itself. Children with any other name are
		/// skipped, and an empty list element gives an empty list rather than null.
		/// </summary>
		public List<ItemLineItem> ParseItemLineItems(XPathNodeIterator iter)
		{
			List <ItemLineItem> lineItems = new List<ItemLineItem>();
            // Children only, so each ItemLineItem is parsed once with its own nested elements.
            XPathNodeIterator listItemsIter = iter.Current.SelectChildren(XPathNodeType.Element);

			string key   = "";
			string value = "";
            
			// Move on to the next element
			while(listItemsIter.MoveNext())
			{
				key   = listItemsIter.Current.Name;
				value = listItemsIter.Current.Value.Trim();
                
				if(key == "ItemLineItem")
				{
                    lineItems.Add(ParseItemLineItem(listItemsIter));                        
				}

			}

            return lineItems;
		}

        /// <summary>
        /// Starts from a new ItemLineItem, so missing elements keep its defaults. A repeated
        /// element overwrites the earlier value, because the last one read wins.
        /// </summary>
        ItemLineItem ParseItemLineItem(XPathNodeIterator iter)
        {
            ItemLineItem lineitem = new ItemLineItem();
            XPathNodeIterator listItemsIter = iter.Current.SelectChildren(XPathNodeType.Element);

            string key = "";
            string value = "";

            while (listItemsIter.MoveNext())
            {
                key = listItemsIter.Current.Name;
                value = listItemsIter.Current.Value.Trim();

                switch (key)
                {
                    // ItemRef's ID and FullName are copied into the existing object, while
                    // CustomerRef and ClassRef below replace their objects outright.
                    case "ItemRef":
                        AcctObjRef itemRef = ParseReference(listItemsIter);
                        lineitem.ItemRef.ID = itemRef.ID;
                        lineitem.ItemRef.FullName = itemRef.FullName;
                        break;
                    case "Description":
                        lineitem.Description = value;
                        break;
                    case "Quantity":
                        // A missing or non-numeric Quantity or Cost throws and aborts the whole
                        // parse.
                        lineitem.Quantity = double.Parse(value);
                        break;
                    case "Cost":
                        lineitem.Cost = double.Parse(value);
                        break;
                    case "CustomerRef":
                        lineitem.CustomerRef = ParseReference(listItemsIter);
                        break;
                    case "IsBillable":
                        // Boolean.Parse ignores case and surrounding whitespace but throws on
                        // values such as "1" or "yes", which aborts the whole parse.
                        lineitem.IsBillable = Boolean.Parse(value);
                        break;
                    case "ClassRef":
                        lineitem.ClassRef = ParseReference(listItemsIter);
                        break;
                    
                }
            }

            return lineitem;
        }

		/// <summary>
		/// The counterpart of ParseItemLineItem. Every element name written here except Amount has
		/// a matching case there, so Description, Quantity, Cost, the three references and
		/// IsBillable survive a round trip.
		/// </summary>
		public void InsertItemLineItem(XmlTextWriter writer,ItemLineItem li)
		{
			writer.WriteStartElement("ItemLineItem");

			writer.WriteStartElement("ItemRef");
			writer.WriteElementString("ID", li.ItemRef.ID);
			writer.WriteElementString("FullName", li.ItemRef.FullName);
			writer.WriteEndElement();

			writer.WriteElementString("Description", li.Description);
            writer.WriteElementString("Quantity", li.Quantity.ToString());
            writer.WriteElementString("Cost", li.Cost.ToString());
            // Amount is derived as Quantity times Cost, e.g. 3 × 2.5 gives 7.5; it is not read
            // back.
            writer.WriteElementString("Amount", (li.Quantity*li.Cost).ToString());

			writer.WriteStartElement("CustomerRef");
			writer.WriteElementString("ID", li.CustomerRef.ID);
			writer.WriteElementString("FullName", li.CustomerRef.FullName);
			writer.WriteEndElement();

			writer.WriteElementString("IsBillable",li.IsBillable.ToString());

			writer.WriteStartElement("ClassRef");
			writer.WriteElementString("ID", li.ClassRef.ID);
			writer.WriteElementString("FullName", li.ClassRef.FullName);
			writer.WriteEndElement();

			writer.WriteEndElement();
		}



        /// <summary>
        /// Walks the list the same way as ParseItemLineItems, but keyed on ExpLineItem, the element
        /// name InsertExpenseLineItem writes.
        /// </summary>
        public List<ExpenseLineItem> ParseExpenseLineItems(XPathNodeIterator iter)
        {
            List< ExpenseLineItem > lineItems = new List< ExpenseLineItem >();
            XPathNodeIterator listItemsIter = iter.Current.SelectChildren(XPathNodeType.Element);

            string key   = "";
            string value = "";
            
            // Move on to the next element
            while(listItemsIter.MoveNext())
            {
                key   = listItemsIter.Current.Name;
                value = listItemsIter.Current.Value.Trim();
                
                if(key == "ExpLineItem")
                {
                    lineItems.Add(  ParseExpenseLineItem(listItemsIter) );   
                }
            }

            return lineItems;
        }

        /// <summary>
        /// Builds each expense line from the children of the current ExpLineItem element. Unknown
        /// names are skipped, and a repeated name overwrites the earlier value.
        /// </summary>
        ExpenseLineItem ParseExpenseLineItem(XPathNodeIterator iter)
        {
            ExpenseLineItem lineitem = new ExpenseLineItem();
            XPathNodeIterator listItemsIter = iter.Current.SelectChildren(XPathNodeType.Element);

            string key = "";
            string value = "";

            while (listItemsIter.MoveNext())
            {
                key = listItemsIter.Current.Name;
                value = listItemsIter.Current.Value.Trim();

                switch (key)
                {
                    case "AccountRef":
                        lineitem.AcctRef = ParseReference(listItemsIter);
                        break;
                    // An empty or non-numeric Amount makes double.Parse throw, so one bad line
                    // fails the whole ParseExpenseLineItems call, not just that line.
                    case "Amount":
                        lineitem.Amount = double.Parse(value);
                        break;
                    case "Memo":
                        lineitem.Memo = value;
                        break;
                    case "CustomerRef":
                        lineitem.CustomerRef = ParseReference(listItemsIter);
                        break;
                    case "IsBillable":
                        lineitem.IsBillable = Boolean.Parse(value);
                        break;
                    case "ClassRef":
                        lineitem.ClassRef = ParseReference(listItemsIter);
                        break;
                }
            }

            return lineitem;
        }
	}
}
