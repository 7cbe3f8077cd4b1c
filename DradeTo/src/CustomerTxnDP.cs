/*
 * Reads and writes customer transactions (invoices, estimates, sales orders, credit memos and
 * sales receipts) as XML, either to the data file named by FileManager or to an in-memory string
 * kept in m_sXml. InsertAll(list, type) serializes every record under a root named after the type.
 * SelectAll(type) picks the matching XPath so that the base SelectAll(String) can call ParseData
 * on each record element, which in turn uses a CustomerDP and ParseLineItems. Insert appends one
 * record by reading back what was already written, swapping IDs so they round-trip, and rewriting
 * the whole set. SalesReceiptDP binds both directions to the sales receipt type.
 */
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
	/// <summary>
	/// Fixes the transaction type for both selecting and inserting, so the inherited Insert, which
	/// calls the one-argument SelectAll and InsertAll, works for sales receipts.
	/// </summary>
	class SalesReceiptDP : CustomerTxnDP 
	{
		public SalesReceiptDP() : base()
		{
		}
	
		public override ArrayList SelectAll()
		{
			return (this.SelectAll(CustomerTxnDP.TxnType.eSalesReceipt));
		}
		
		public override bool InsertAll(ArrayList arrList)
		{
			return (this.InsertAll(arrList, 
				CustomerTxnDP.TxnType.eSalesReceipt));
		}
	}

	/// <summary>
	/// The one-argument SelectAll throws on this class, so Insert works only through subclasses
	/// that override SelectAll and InsertAll to name a type, as SalesReceiptDP does.
	/// </summary>
	public abstract class CustomerTxnDP : DradeTo 
	{ 
		public enum TxnType { eInvoice, eCreditMemo, eEstimate, eSalesReceipt, eSalesOrder};

		private StringBuilder m_sBuilder = new StringBuilder();

		// returns the last posted XML doc for customertxndp
		public System.Xml.XmlDocument GetXml()
		{
			System.Xml.XmlDocument doc = new XmlDocument();
			// A null resolver keeps LoadXml from fetching external DTDs or entities.
			doc.XmlResolver = null;
			// Only in string mode is there text to load; in file mode the returned document is
			// empty.
			if (m_bSaveAsString)
			{
				doc.LoadXml(m_sXml);
			}
			return doc;
		}
		
		
		public override bool Insert(AcctObj.AcctObj obj) 
		{
			// The first call in a session starts an empty list because the target is being written
			// fresh. Later calls reread every record written so far, append obj and rewrite them
			// all, so each call costs a full read and write. _InsertAllFirstTime is per instance,
			// so a new provider starts a new session.
			ArrayList arrList = new ArrayList();
			if (_InsertAllFirstTime)
				_InsertAllFirstTime = false;
			else 
				arrList = this.SelectAllWritten();

			arrList.Add(obj);
			return (this.InsertAll(arrList));
		}
		
		public override bool InsertAll(ArrayList arrList) 
		{ 
			return base.InsertAll(arrList); 
		}

		/// <summary>
		/// The file keeps ExternalID under ID and ID under AppObjID (for the record, its customer
		/// and its items), and ParseData reads them the other way round, as a source. Records read
		/// back to be rewritten take the IDs back the way they were written.
		/// </summary>
		protected ArrayList SelectAllWritten()
		{
			// This dispatches to the subclass override, which calls SelectAll(TxnType); on this
			// class it would throw.
			ArrayList arrList = this.SelectAll();
			foreach (Invoice invoice in arrList)
			{
				SwapIDs(invoice);
				SwapIDs(invoice.Cust);
				foreach (LineItem li in invoice.ItemsList)
					SwapIDs(li.m_item);
			}
			return arrList;
		}

		static void SwapIDs(AcctObj.AcctObj obj)
		{
			// For example, ID "A" with ExternalID "B" becomes ID "B" with ExternalID "A".
			String sID = obj.ID;
			obj.ID = obj.ExternalID;
			obj.ExternalID = sID;
		}
		
		public bool InsertAll(ArrayList arrList, TxnType eType)
		{

			bool ret = true;
			//build XmlTextWriter
			XmlTextWriter writer = null;
			StringWriter sw = null;

			// In string mode the XML goes to a UTF-8 StringWriter and is copied into m_sXml after
			// Close; otherwise the data file is overwritten with indented output.
			if (this.SaveAsString)
			{
				sw = new StringWriterWithEncoding(System.Text.Encoding.UTF8);
				
				writer = new XmlTextWriter(sw);
			} 
			else 
			{
				writer = new XmlTextWriter(FileManager.Instance().DataFile,
					System.Text.Encoding.UTF8);
				writer.Formatting = Formatting.Indented;
			}

			//We will enter the comment and start element outside of the loop
			//long enough to find out how many records there is
			String sParentTxn = ""; 

			// The display name feeds the header comment. With spaces removed it names each record
			// element and, with "s" added, the root: "Sales Order" gives SalesOrder elements
			// inside SalesOrders, the same path SelectAll(TxnType) queries.
			if (eType == TxnType.eInvoice)
				sParentTxn = "Invoice";
			else if (eType == TxnType.eEstimate)
    				sParentTxn = "Estimate";
			else if (eType == TxnType.eSalesOrder)
				sParentTxn = "Sales Order";
			else if (eType == TxnType.eSalesReceipt)
				sParentTxn = "Sales Receipt";
			else if (eType == TxnType.eCreditMemo)
				sParentTxn = "Credit Memo";//has tags as CreditMemos/CreditMemo

			String sParentTxnNoSpace = sParentTxn.Replace(" ", "");

			writer.WriteStartDocument();
			// The header comment records the count, so three invoices give "Exported Invoices -
			// 3".
			writer.WriteComment(String.Concat("Exported ", sParentTxn, 
				"s - ", String.Format("{0}", arrList.Count)));
			// No SyncData wrapper is written, so SelectAll(String) finds these records through its
			// fallback path without the /SyncData prefix.
			writer.WriteStartElement(String.Concat(sParentTxnNoSpace, "s"));

			Invoice invoice;
			Customer cust;
			for (int i = 0; i < arrList.Count; i++)
			{
				invoice = (arrList[i] as Invoice);
				writer.WriteStartElement(sParentTxnNoSpace);

				//ID = Web POS Record ID
				writer.WriteStartElement("ID");
				// The ID tag carries ExternalID and AppObjID carries ID. ParseData reads them back
				// the other way round; Insert swaps them back through SelectAllWritten.
				writer.WriteString(invoice.ExternalID);
				writer.WriteEndElement();

				//AppObjID = QB Txn ID if QBWC
				writer.WriteStartElement("AppObjID");
				writer.WriteString(invoice.ID);
				writer.WriteEndElement();

				//TxnDate
				writer.WriteStartElement("TxnDate");
				// Dates are written with ToShortDateString in the current culture and read back
				// with DateTime.Parse, so a round trip relies on the same culture on both sides.
				writer.WriteString(invoice.TxnDate.ToShortDateString());
				writer.WriteEndElement();

				//DateCreated
				writer.WriteStartElement("DateCreated");
				writer.WriteString(invoice.CreatedDate.ToShortDateString());
				writer.WriteEndElement();

				//Other
				writer.WriteStartElement("Other");
				writer.WriteString(invoice.Other);
				writer.WriteEndElement();

				//FOB
				writer.WriteStartElement("FOB");
				writer.WriteString(invoice.FOB);
				writer.WriteEndElement();

				//TermsRef
				writer.WriteStartElement("TermsRef");
				writer.WriteStartElement("ID");
				writer.WriteString(invoice.Terms.ID);
				writer.WriteEndElement();
				writer.WriteStartElement("FullName");
				writer.WriteString(invoice.Terms.FullName);
				writer.WriteEndElement();
				writer.WriteEndElement();

				//Invoice Num
				if (TxnType.eEstimate == eType || 
					eType == TxnType.eInvoice)
					writer.WriteStartElement("InvoiceNum");
				else 
					writer.WriteStartElement("ReferenceNum");

				// The element just opened is InvoiceNum for invoices and estimates and
				// ReferenceNum for the other types; ParseData maps both tags to RefNumber.
				writer.WriteString(invoice.RefNumber);
				writer.WriteEndElement();

				//PONumber
				writer.WriteStartElement("PONumber");
				writer.WriteString(invoice.PONumber);
				writer.WriteEndElement();


				//Memo
				writer.WriteStartElement("Memo");
				writer.WriteString(invoice.Memo);
				writer.WriteEndElement();

				//Instructions
				writer.WriteStartElement("SpecialInstructions");
				writer.WriteString(invoice.SpecialInstructions);
				writer.WriteEndElement();


				// The customer's ID and ExternalID are written crossed like the record's.
				// ShipAddress is written inside Customer from the invoice's ShippingAddr, not from
				// the customer's own addresses.
				cust = invoice.Cust;     

				//Customer
				writer.WriteStartElement("Customer");

				writer.WriteStartElement("ID");
				writer.WriteString(cust.ExternalID);
				writer.WriteEndElement();

				writer.WriteStartElement("ExternalID");
				writer.WriteString(cust.ID);
				writer.WriteEndElement();

				writer.WriteStartElement("FullName");
				writer.WriteString(cust.FullName);
				writer.WriteEndElement();

				writer.WriteStartElement("IsActive");
				writer.WriteString(cust.IsActive.ToString());
				writer.WriteEndElement();

				writer.WriteStartElement("Name");
				writer.WriteString(cust.Name);
				writer.WriteEndElement();

				writer.WriteStartElement("CompanyName");
				writer.WriteString(cust.CoName);
				writer.WriteEndElement();

				writer.WriteStartElement("Salutation");
				writer.WriteString(cust.Salutation);
				writer.WriteEndElement();

				writer.WriteStartElement("FirstName");
				writer.WriteString(cust.FirstName);
				writer.WriteEndElement();

				writer.WriteStartElement("MiddleName");
				writer.WriteString(cust.MiddleName);
				writer.WriteEndElement();

				writer.WriteStartElement("LastName");
				writer.WriteString(cust.LastName);
				writer.WriteEndElement();

				writer.WriteStartElement("Suffix");
				writer.WriteString(cust.Suffix);
				writer.WriteEndElement();

				writer.WriteStartElement("BillAddress");
				AddrXmlParser.WriteAddrXml(writer, cust.AddrBill);
				writer.WriteEndElement();

				//ShipAddress
				writer.WriteStartElement("ShipAddress");
				AddrXmlParser.WriteAddrXml(writer, invoice.ShippingAddr);
				writer.WriteEndElement();

				//Phone
				writer.WriteStartElement("Phone");
				writer.WriteString(cust.Phone);
				writer.WriteEndElement();

				//Mobile
				writer.WriteStartElement("Mobile");
				writer.WriteString(cust.MobilePhone);
				writer.WriteEndElement();

				//Alt Phone
				writer.WriteStartElement("AltPhone");
				writer.WriteString(cust.AltPhone);
				writer.WriteEndElement();

				//Email
				writer.WriteStartElement("Email");
				writer.WriteString(cust.Email);
				writer.WriteEndElement();

				//Contact
				writer.WriteStartElement("Contact");
				writer.WriteString(cust.Contact);
				writer.WriteEndElement();

				//AltContact
				writer.WriteStartElement("AltContact");
				writer.WriteString(cust.AltContact);
				writer.WriteEndElement();

				//Account Number
				writer.WriteStartElement("AccountNumber");
				writer.WriteString(cust.AccountNumber);
				writer.WriteEndElement();

				writer.WriteStartElement("ParentRef");
				writer.WriteStartElement("FullName");
				writer.WriteString(cust.ParentRef.FullName);
				writer.WriteEndElement();
				writer.WriteStartElement("ID");
				writer.WriteString(cust.ParentRef.ID);
				writer.WriteEndElement();
				// TaxRate is written inside Customer/ParentRef although it comes from the
				// invoice's sales tax item; ParseData exempts TaxRate from its own-children filter
				// so it is found there.
				writer.WriteStartElement("TaxRate");
				writer.WriteString(invoice.ItemSalesTax.TaxRate.ToString());
				writer.WriteEndElement();
				writer.WriteEndElement();


				//End of customer
				writer.WriteEndElement();


				//Line Items For the Invoices
				writer.WriteStartElement("LineItems");
				// Each LineItem holds its line fields first and Item last. ParseLineItems relies
				// on this order when it computes Amount from Quantity and Rate on reaching
				// SalesPrice.
				for (int j = 0; j < invoice.ItemsList.Count; j++) 
				{
					writer.WriteStartElement("LineItem");

					//Description
					writer.WriteStartElement("InvDesc");
					writer.WriteString(invoice.ItemsList[j].m_sItemDesc);
					writer.WriteEndElement();

					//Quantity
					writer.WriteStartElement("Quantity");
					writer.WriteString(System.Convert.ToString(invoice.ItemsList[j].m_dQuantity));
					writer.WriteEndElement();

					//Rate   			
					writer.WriteStartElement("Rate");
					writer.WriteString(
						System.Convert.ToString(invoice.ItemsList[j].m_dRate));
					writer.WriteEndElement();



					//ServiceDate
					writer.WriteStartElement("ServiceDate");
					String sServiceDate = String.Empty;
					// DateTime.MinValue stands for no service date and is written as an empty
					// element, which ParseLineItems skips.
					if (DateTime.MinValue != invoice.ItemsList[j].ServiceDate)
						sServiceDate = Convert.ToString(invoice.ItemsList[j].ServiceDate);
					writer.WriteString(sServiceDate);
					writer.WriteEndElement();


					//IsTaxable
					writer.WriteStartElement("IsTaxable");
					writer.WriteString(
						Convert.ToString(invoice.ItemsList[j].IsTaxable));
					writer.WriteEndElement();

					//Item
					writer.WriteStartElement("Item");

					// Item IDs are crossed too: the ID tag carries ExternalID and the AppObjID tag
					// carries ID.
					writer.WriteStartElement("ID");
					writer.WriteString(invoice.ItemsList[j].m_item.ExternalID);
					writer.WriteEndElement();

					writer.WriteStartElement("AppObjID");
					writer.WriteString(invoice.ItemsList[j].m_item.ID);
					writer.WriteEndElement();

					writer.WriteStartElement("Name");
					writer.WriteString(invoice.ItemsList[j].m_item.FullName);
					writer.WriteEndElement();

					writer.WriteStartElement("Description");
					writer.WriteString(invoice.ItemsList[j].m_item.Description);
					writer.WriteEndElement();

					writer.WriteStartElement("Cost");
					writer.WriteString(Convert.ToString(
						invoice.ItemsList[j].m_item.ItemCost));
					writer.WriteEndElement();

					writer.WriteStartElement("SalesPrice");
					writer.WriteString(
						Convert.ToString(invoice.ItemsList[j].m_item.ItemPrice));
					writer.WriteEndElement();


					writer.WriteEndElement(); //item

					writer.WriteEndElement(); //line item element
				}

				//end of LineItems
				writer.WriteEndElement();

				////end of Invoices element
				writer.WriteEndElement();

			}//for (int i=0; i < arrList->Count; i++)

			//end element that is named after first ancestor
			writer.WriteEndElement();
			writer.WriteEndDocument();
			// Close comes before sw is read so all buffered output is in the string; sw is null in
			// file mode.
			writer.Close();
			if (sw != null)
				m_sXml = sw.ToString();

			return ret;
		}
		/// <summary>
		/// Builds one Invoice from a record element; the same class represents all five transaction
		/// types. Returns null for a record with no line items, which SelectAll(String) then leaves
		/// out of its list.
		/// </summary>
		public override AcctObj.AcctObj ParseData(XPathNodeIterator iter) 
		{
			AcctObj.Invoice invoice = new AcctObj.Invoice();

			// Every descendant element is visited, including those nested under Customer and
			// LineItems, but only TaxRate and JobName are taken from nested elements; the
			// record's other fields come from its own children.
			XPathNodeIterator fieldIter = 
                iter.Current.SelectDescendants(
                	XPathNodeType.Element, false);
			String xmlTag, value;
            String sJobName = "";
            while (fieldIter.MoveNext()) 
            {
                xmlTag = fieldIter.Current.Name;
                value = fieldIter.Current.Value.Trim();
                if ("TaxRate" != xmlTag && "JobName" != xmlTag && !IsOwnField(fieldIter, iter))
                    continue;

                // Customer
                if ("Customer" == xmlTag || "customer" == xmlTag) 
                {
                    CustomerDP dp = new CustomerDP();
		               
                    // CustomerDP parses the Customer subtree itself. The invoice then takes its
                    // shipping address from the parsed customer's AddrShip, since the writer nests
                    // ShipAddress inside Customer.
                    invoice.Cust = (Customer)dp.ParseData(fieldIter);
                    invoice.ShippingAddr = invoice.Cust.AddrShip;
                }
                else if ("AppObjID" == xmlTag) 
                {
                    // The AppObjID tag fills ExternalID and the ID tag fills ID, the reverse of
                    // how InsertAll writes them; in each case only the first nonempty value is
                    // kept.
                    if (invoice.ExternalID == null || invoice.ExternalID == "")
                        invoice.ExternalID = value;
                } 
                else if ("ID" == xmlTag) 
                {
                    if (invoice.ID == null || invoice.ID == "")
                        invoice.ID = value;
                }//Txn Date
                else if ("TxnDate" == xmlTag) 
                {
                    try { 
                        // An empty date is skipped and leaves TxnDate as it was; unparsable text
                        // is logged, not thrown.
                        if ("" != value) 
                            invoice.TxnDate = DateTime.Parse(value); 
                    }
                    catch {
                        MsgLog.MsgLog.AddMessage(String.Format(
                            "could not parse transaction date: '{0}'", 
                            value));  
                    }
                }
                else if ("PONumber" == xmlTag) invoice.PONumber = value;
                else if ("Other" == xmlTag) invoice.Other = value; 
                else if ("FOB" == xmlTag) invoice.FOB = value; 
                else if ("TermsRef" == xmlTag) 
                    invoice.Terms = ParseReference(fieldIter);

                //DateCreated
                else if ("DateCreated" == xmlTag) {
                    // Unlike TxnDate, an empty DateCreated reaches DateTime.Parse, which throws;
                    // the failure is logged.
                    try { invoice.CreatedDate = DateTime.Parse(value); }
                    catch {
                        MsgLog.MsgLog.AddMessage(String.Format(
                            "could not parse transaction date: '{0}'", 
                            value));  
                    }
                }
                //Sales Estimate Num
                else if ("InvoiceNum" == xmlTag) invoice.RefNumber = value;
                //Sales Order, Credit Memo, Sales Receipt Num
                else if ("ReferenceNum" == xmlTag) invoice.RefNumber = value;
                //Memo
                else if ("Memo"  == xmlTag) invoice.Memo = value;
                //Special Instructions
                else if ("SpecialInstructions"  == xmlTag) 
                    invoice.SpecialInstructions = value;

                //JobName
                else if ("JobName" == xmlTag) 
                {
                    // Held until after the loop, so it lands on the customer whichever order
                    // JobName and Customer appear in.
                    sJobName = value;
                }
                //Class
                else if ("Class" == xmlTag) invoice.Class.FullName = value;
                else if ("ExtFields" == xmlTag) 
                {
                    // The main loop also visits these nested elements but skips them as not own
                    // fields, so extension fields are read only here.
                    XPathNodeIterator extFldsList = 
                        fieldIter.Current.SelectDescendants(
                            XPathNodeType.Element , false);
                    invoice.CustFieldsList = 
                        ExtFieldsParser.PopulateExtFieldList(extFldsList, DataExtField.eExtFieldType.eTxn);
                }
                
                //TaxRate
                else if ("TaxRate" == xmlTag) 
                {
                    try 
                    { 
                        // An empty value keeps the current rate. Since TaxRate is matched at any
                        // depth, the last one in document order wins, and its text also becomes
                        // the tax item's FullName.
                        if (String.Empty != value) 
                        { 
                            // The rate is taken as a fraction: with a subtotal of 100 and a rate
                            // of 0.08, SalesTaxAmt becomes 8.
                            invoice.ItemSalesTax.TaxRate = Convert.ToDouble(value);
                            invoice.ItemSalesTax.FullName = value;
                        }
                    }
                    catch {
                        MsgLog.MsgLog.AddMessage(String.Format("could not parse tax rate: '{0}'",  value));  
                    }

                }
                else if ("LineItems" == xmlTag) 
                {
                    // ParseLineItems receives the LineItems element and finds LineItem elements
                    // below it. For example, lines with Amount 10 and 12 give a subtotal of 22.
                    invoice.ItemsList = ParseLineItems(fieldIter);
                    double dSubTotal = 0.0f;
                    for (int i = 0; i < invoice.ItemsList.Count; i++) {
                        // The subtotal sums each line's Amount, which the line parser sets to
                        // quantity times rate.
                        dSubTotal += invoice.ItemsList[i].Amount;
                    }
                    invoice.SubTotal = dSubTotal;
                }
            }
            // This is computed after the loop because TaxRate, nested in Customer, and LineItems
            // can come in either order. For example, a subtotal of 22 at a rate of 0.08 gives
            // 1.76.
            invoice.SalesTaxAmt =
                    invoice.ItemSalesTax.TaxRate * invoice.SubTotal;
            if ("" != sJobName)
                invoice.Cust.JobName = sJobName;
            if (0 == invoice.ItemsList.Count)
                return null;
            return invoice;
        }
        protected bool ValidateData(Invoice inv) 
        {
            return true;
        }

        public override ArrayList SelectAll() 
        {
            // Callers must pick a type through SelectAll(TxnType) or a subclass override.
            throw new Exception("CustomerTxnDP does not select in this way");
        }

        public ArrayList SelectAll(TxnType eType) 
        {
            String sSelect = String.Empty;
            // The paths use the root and record names that InsertAll writes. SelectAll(String)
            // tries each path first under /SyncData, then as given, then lowercased.
            if (eType == TxnType.eInvoice)
                sSelect = "/Invoices/Invoice";
            else if (eType == TxnType.eEstimate)
                sSelect = "/Estimates/Estimate";
            else if (eType == TxnType.eSalesOrder)
                sSelect = "/SalesOrders/SalesOrder";
            else if (eType == TxnType.eCreditMemo)
                sSelect = "/CreditMemos/CreditMemo";
            else if (eType == TxnType.eSalesReceipt)
                sSelect = "/SalesReceipts/SalesReceipt";
            else
            {
                // Reached only with a TxnType value outside the five named ones, such as one cast
                // from an integer; it is logged before throwing.
                DataProvider.Error err = new DataProvider.Error();
                err.Details = "improper TxnType passed to CustTxnDP";
                MsgLog.MsgLog.AddMessage(err.Details);
                throw new System.Exception(err.Details);
            }
            return SelectAll(sSelect);
        }		


        protected System.Collections.Generic.List<AcctObj.LineItem>
            ParseLineItems(XPathNodeIterator iter) 
        {
            System.Collections.Generic.List<AcctObj.LineItem> _LineItemsList = 
                new System.Collections.Generic.List<AcctObj.LineItem>();
            XPathNodeIterator lineItemIter, liFieldIter;
            // Selecting by name finds LineItem elements at any depth below iter, not only its
            // direct children.
            lineItemIter = 
                iter.Current.SelectDescendants("LineItem", String.Empty, false);
            while (lineItemIter.MoveNext()) 
            {
                liFieldIter = 
                    lineItemIter.Current.SelectDescendants(XPathNodeType.Element , false);
                // An empty LineItem element is skipped and adds nothing to the list.
                if (lineItemIter.Current.HasChildren == false)
                    continue;
                AcctObj.LineItem item = new AcctObj.LineItem();
                String xmlTag, value;
                // The walk covers all descendants, so Item's children pass through this chain too.
                // None of their names match a line-level branch, so only the Item branch handles
                // them.
                while (liFieldIter.MoveNext()) 
                {
                    xmlTag = liFieldIter.Current.Name;
                    value = liFieldIter.Current.Value.Trim();

                    if ("InvDesc" == xmlTag) item.m_sItemDesc = value;
                    else if ("Quantity" == xmlTag)  
                    {
                        try 
                        {
                            item.m_dQuantity = Convert.ToDouble(value);
                        }
                        catch(Exception ex) 
                        {
                            // An unreadable quantity becomes 1 and is logged.
                            item.m_dQuantity = 1;
                            MsgLog.MsgLog.AddMessage(String.Format(
                                "cannot convert quantity to double: data: {0}; exception details: {1}",
                                value, ex.Message));
                        }
                    }
                    else if ("Rate" == xmlTag)  
                    { 
                        try 
                        {
                            item.m_dRate = Convert.ToDouble(value);
                        }
                        catch(Exception ex) 
                        {
                            // An unreadable rate becomes 0. Because 0 is not the -1 marker, Amount
                            // then comes out as 0 rather than falling back to the item's price.
                            item.m_dRate = 0;
                            MsgLog.MsgLog.AddMessage(String.Format(
                                "cannot convert rate to double: data: '{0}'; exception details: {1}",
                                value, ex.Message));
                        }
                    }
                    else if ("RatePercent" == xmlTag)  
                    { 
                        try 
                        {
                            // InsertAll writes no RatePercent element, so this value comes only
                            // from files produced elsewhere.
                            item.RatePercent = Convert.ToDouble(value);
                        }
                        catch(Exception ex) 
                        {
                            item.RatePercent = 0;
                            MsgLog.MsgLog.AddMessage(String.Format(
                                "cannot convert rate percent to double: data: '{0}'; exception details: {1}",
                                value, ex.Message));
                        }
                    }
                    else if ("ServiceDate" == xmlTag) 
                    {
                        try 
                        {
                            if (string.Empty != value)
                                item.ServiceDate = DateTime.Parse(value);
                        }
                        catch(Exception ex) 
                        {
                            MsgLog.MsgLog.AddMessage(String.Format(
                                "cannot convert service date to date: data: {0}; exception details: {1}",
                                value, ex.Message));
                        }
                    }
                    else if ("IsTaxable" == xmlTag) 
                    {
                        try 
                        {
                            // Convert.ToBoolean accepts "True" or "False" in any case, as
                            // InsertAll writes them. The flag goes on both the line and its item,
                            // and the item's sales tax code is named Tax or Non. Unreadable text
                            // is logged and leaves all three unchanged.
                            item.IsTaxable = Convert.ToBoolean(value);
                            item.m_item.IsTaxable = Convert.ToBoolean (value);
                            String sFullName = "";
                            if (item.IsTaxable) 
                                sFullName = "Tax"; 
                            else 
                                sFullName = "Non";
                            item.m_item.SalesTaxCode.FullName = sFullName;
                        }
                        catch(Exception ex) 
                        {
                            MsgLog.MsgLog.AddMessage(String.Format(
                                "cannot convert istaxable to boolean: data: {0}; exception details: {1}",
                                value, ex.Message));
                        }
                    }
                    else if ("Class" == xmlTag) item.Class.FullName = value;
                    else if ("Item" == xmlTag)
                    {
                        XPathNodeIterator itemFieldIter = 
                            liFieldIter.Current.SelectDescendants(XPathNodeType.Element , false);
                        while (itemFieldIter.MoveNext()) 
                        {
                            // xmlTag and value are reused here; the outer loop reassigns them on
                            // its next step.
                            xmlTag = itemFieldIter.Current.Name;
                            value = itemFieldIter.Current.Value.Trim();
                            if ("ID" == xmlTag)
                                item.m_item.ID = value;
                            else if ("ExternalID" == xmlTag || "AppObjID" == xmlTag) 
                            {
                                // ExternalID and AppObjID tags both fill the same two fields, so
                                // whichever comes later overwrites the earlier one.
                                item.m_item.AppObjID = value;
                                item.m_item.ExternalID = value;
                            }
                            else if ("Name" == xmlTag) 
                            {
                                // For example, "Parts: Bolt" becomes "Parts:Bolt".
                                value = value.Replace(": ",":");
                                item.m_item.FullName = value;
                                item.m_item.Name = value;
                            }
                            else if ("Manufacturer" == xmlTag) item.m_item.Manufacturer = value;
                            else if ("Description" == xmlTag) item.m_item.Description = value;
                            else if ("Cost" == xmlTag) 
                            {
                                try 
                                {
                                    item.m_item.ItemCost = Convert.ToDouble(value);
                                }
                                catch(Exception ex) 
                                {
                                    item.m_item.ItemCost = 0;
                                    MsgLog.MsgLog.AddMessage(String.Format(
                                        "cannot convert istaxable to boolean: data: {0}; exception details: {1}",
                                        value, ex.Message));
                                }
                            }
                            else if ("SalesPrice" == xmlTag) 
                            {
                                try 
                                {
                                    // For example, Quantity 3 with Rate 5 gives Amount 15, and
                                    // Rate -1 with SalesPrice 4 gives 12. Quantity and Rate come
                                    // before Item in the order InsertAll writes, so they are
                                    // already set here.
                                    item.m_item.ItemPrice = Convert.ToDouble(value);
                                    // Amount is quantity times rate, the item's price standing in
                                    // for an unset rate (-1); it is only filled when SalesPrice is
                                    // present.
                                    item.Amount = item.m_dQuantity * (-1d == item.m_dRate ? item.m_item.ItemPrice : item.m_dRate);
                                }
                                catch(Exception ex) 
                                {
                                    item.m_item.ItemPrice = 0;
                                    MsgLog.MsgLog.AddMessage(String.Format(
                                        "cannot convert istaxable to boolean: data: {0}; exception details: {1}",
                                        value, ex.Message));
                                }
                            }
                        }
                    }
                }
                // Every line with children is added, even one without an Item or SalesPrice, whose
                // Amount is then not set by this parser.
                _LineItemsList.Add(item);	
            }
            return _LineItemsList;
        }
	}
}
