/*
 * Reads invoices, or estimates when ProcessEstimates is set, from FreshBooks for a modification
 * window. SelectByModTime builds a list request, FreshBooksDP.ProcessRequest sends it, and
 * ParseTxns turns each record in the reply into an Invoice. ParseTxns walks every element under a
 * record and maps known names onto the invoice, its customer and the billing address. When it
 * reaches lines, it hands its own iterator to ParseLineItems by reference so both stay on the same
 * element. Drafts are dropped, and a nonzero discount becomes an extra line item.
 */
#region Using declarations

using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.XPath;
using MsgLog;
using DataProvider;
using AcctObj;

#endregion

namespace FreshBooksDP
{
    /// <summary>
    /// Invoice Data Provider.
    /// </summary>
    public class InvoiceDP : FreshBooksDP
    {
        #region DataProvider Overrides
        public override bool Insert(AcctObj.AcctObj obj)
        {
            return true;
        }
        public override ArrayList SelectAll()
        {
            return new ArrayList();
        }
        public override bool UpdateSyncStatus(AcctObj.AcctObj obj)
        {
            return true;
        }

        /// <summary>
        /// The single flag m_bProcessEstimates picks both the API object and the field filtered on:
        /// invoices filter on updated, estimates on date.
        /// </summary>
        override public ArrayList SelectByModTime(DateTime dtStart, DateTime dtEnd)
        {
            //  1 build request
            string sType = "invoice";
            string sModTimeField = "updated";

            if (m_bProcessEstimates)
            {
                sType = "estimate";
                sModTimeField = "date";
            }

            // For an estimate the format gives method estimate.list with date_from and date_to
            // elements; for an invoice it gives invoice.list with updated_from and updated_to. The
            // end is moved one day forward, so an end at midnight reaches midnight of the next
            // day.
            string sRequest = string.Format(
                        @"<?xml version='1.0' encoding='UTF-8'?><request method='{2}.list'><{3}_from>{0}</{3}_from><{3}_to>{1}</{3}_to></request>",
                        dtStart.ToString("yyyy-MM-dd HH:mm:ss"), dtEnd.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss"), sType, sModTimeField);

            //  2. request and parse
            return ParseTxns(ProcessRequest(sRequest));
        }
		#endregion

        /// <summary>
        /// Expects the iterator ProcessRequest returns, with Current on the element that holds the
        /// records. A null iterator gives an empty list.
        /// </summary>
        protected ArrayList ParseTxns(XPathNodeIterator iter)
        {
            ArrayList arrRetVal = new ArrayList();
            if (null == iter)
            {
                return arrRetVal;
            }
                        
            string sType = "invoice";            

            if (m_bProcessEstimates)
            {
                sType = "estimate";
            }

            //  go to the first txn
            iter.Current.MoveToFirstChild();
            // Steps Current over the sibling records. Any element whose name is not the expected
            // type is skipped, and continue in a do-while still runs the MoveToNext condition.
            do
            {
                if (sType != iter.Current.Name)
                {
                    continue;
                }

                Invoice inv = new Invoice();

                // Visits every element below the record in document order, including the ones
                // nested under lines; this is why ParseLineItems has to advance this iterator past
                // them.
                XPathNodeIterator itInvLines    = iter.Current.SelectDescendants(XPathNodeType.Element, false);
                
                double dDiscount = 0;
                while (itInvLines.MoveNext())
                {
                    //  move to next line item
                    string sLabel = itInvLines.Current.Name;
                    string sValue = itInvLines.Current.Value.Trim();

                    if (string.Format(@"number") == sLabel)
                    {
                        inv.RefNumber = sValue;
                    }
                    else if (string.Format(@"{0}_id", sType) == sLabel)
                    {
                        // The id element name follows the type: invoice_id for invoices and
                        // estimate_id for estimates.
                        inv.ExternalID = sValue;
                    }
                    else if (@"po_number" == sLabel)
                    {
                        inv.PONumber = sValue;
                    }
                    else if (string.Format(@"date") == sLabel)
                    {
                        // Unlike amount and discount, this conversion is not wrapped, so a date
                        // that cannot be converted throws out of ParseTxns.
                        inv.TxnDate = Convert.ToDateTime(sValue);
                    }
                    else if (@"terms" == sLabel)
                    {
                        inv.Terms.FullName = sValue;
                    }
                    else if (@"client_id" == sLabel)
                    {
                        inv.Cust.ExternalID = sValue;
                    }
                    else if (@"organization" == sLabel)
                    {
                        // The organization fills both the company name and the customer name.
                        inv.Cust.CoName = sValue;
                        inv.Cust.Name = sValue;
                    }
                    else if (@"first_name" == sLabel)
                    {
                        inv.Cust.FirstName = sValue;
                    }
                    else if (@"last_name" == sLabel)
                    {
                        inv.Cust.LastName = sValue;
                    }
                    else if (@"p_street1" == sLabel)
                    {
                        inv.Cust.AddrBill.Addr1 = sValue;
                    }
                    else if (@"p_street2" == sLabel)
                    {
                        inv.Cust.AddrBill.Addr2 = sValue;
                    }
                    else if (@"p_city" == sLabel)
                    {
                        inv.Cust.AddrBill.City = sValue;
                    }
                    else if (@"p_state" == sLabel)
                    {
                        inv.Cust.AddrBill.State = sValue;
                    }
                    else if (@"p_country" == sLabel)
                    {
                        inv.Cust.AddrBill.Country = sValue;
                    }
                    else if (@"p_code" == sLabel)
                    {
                        inv.Cust.AddrBill.Zip = sValue;
                    }
                    else if (@"status" == sLabel)
                    {
                        // Only the value draft drops the record. break stops reading its remaining
                        // elements, and setting inv to null makes the check after the loop skip
                        // the record.
                        if ("draft" == sValue)
                        {
                            inv = null;
                            break;
                        }
                    }
                    else if (@"amount" == sLabel)
                    {
                        try
                        {
                            // A value that cannot be converted leaves SubTotal as it was, and
                            // nothing is logged.
                            inv.SubTotal = Convert.ToDouble(sValue);
                        }
                        catch
                        {
                        }
                    }
                    else if (@"notes" == sLabel)
                    {
                        inv.Memo = sValue;
                    }
                    else if (@"discount" == sLabel)
                    {
                        try
                        {
                            // A discount that cannot be converted leaves dDiscount at 0, so no
                            // discount line is added.
                            dDiscount = Convert.ToDouble(sValue);
                        }
                        catch
                        {
                        }
                    }
                    else if (@"lines" == sLabel)
                    {
                        // The iterator is passed by ref and comes back on the last element inside
                        // "lines", so the outer loop goes on with the elements after "lines".
                        inv.ItemsList = ParseLineItems(ref itInvLines);
                    }
                    else
                    {
                        //  ignore all other elements
                    }                    
                }

                // A draft is not passed on; continue goes to the MoveToNext condition.
                if (null == inv)
                {
                    continue;
                }

                // The discount is used as given for both Rate and Amount. For example, a discount
                // of 10 adds a Discount line with rate 10 and amount 10, not taxable, after any
                // parsed lines.
                if (0 != dDiscount)
                {
                    //  build a discount line item
                    LineItem li = new LineItem();
                    li.m_item.FullName = "Discount";
                    li.Rate = dDiscount;
                    li.Amount = dDiscount;
                    li.IsTaxable = false;
                    inv.ItemsList.Add(li);
                }

                arrRetVal.Add(inv);
            } while (iter.Current.MoveToNext());
            
            return arrRetVal;
        }

        /// <summary>
        /// Parse line items.
        /// </summary>
        /// <param name="iter">Xpath node iterator.</param>
        /// <returns>Line item list.</returns>
        protected List<LineItem> ParseLineItems(ref XPathNodeIterator iter)
        {
            List<LineItem> arrRetVal = new List<LineItem>();
            // itc visits all elements under lines: each line element, then each field inside it. A
            // field element has no element children, so the inner loop sets nothing on the
            // LineItem made for it.
            XPathNodeIterator itc = iter.Current.SelectDescendants(XPathNodeType.Element, false);
            while (itc.MoveNext())
            {
                iter.MoveNext(); // keeps the caller's iterator in step with itc
                LineItem new_li = new LineItem();
                XPathNodeIterator itc_nested = itc.Current.SelectDescendants(XPathNodeType.Element, false);
                while (itc_nested.MoveNext())
                {
                    string sLabel = itc_nested.Current.Name;
                    string sValue = itc_nested.Current.Value.Trim();

                    // The name fills the line's FullName and both names of its item.
                    if ((@"name") == sLabel)
                    {
                        new_li.FullName = sValue;
                        new_li.m_item.FullName = sValue;
                        new_li.m_item.Name = sValue;
                    }
                    else if (@"description" == sLabel)
                    {
                        new_li.m_sItemDesc = sValue;
                    }
                    else if (@"unit_cost" == sLabel)
                    {
                        try
                        {
                            // A unit_cost that cannot be converted sets the rate to 0 and logs the
                            // bad value; a bad quantity below falls back to 1 instead.
                            new_li.m_dRate = Convert.ToDouble(sValue);
                        }
                        catch (Exception e)
                        {
                            new_li.m_dRate = 0;
                            MsgLog.MsgLog.AddMessage(string.Format("cannot convert rate to double: data: {0}; exception details: {1}", sValue, e.Message));
                        }
                    }
                    else if (@"quantity" == sLabel)
                    {
                        try
                        {
                            new_li.m_dQuantity = Convert.ToDouble(sValue);
                        }
                        catch (Exception e)
                        {
                            new_li.m_dQuantity = 1;
                            MsgLog.MsgLog.AddMessage(string.Format("cannot convert quantity to double: data: {0}; exception details: {1}", sValue, e.Message));
                        }
                    }
                    else if (@"tax1_name" == sLabel)
                    {
                        // An empty tax name is passed over; taxability comes only from
                        // tax1_percent.
                        if (string.Empty == sValue)
                        {
                            continue;
                        }
                    }
                    else if ((@"tax1_percent" == sLabel) && (string.Empty != sValue))
                    {
                        try
                        {
                            double dTax = Convert.ToDouble(sValue);
                            // A positive percent such as 8.5 marks the line and its item taxable,
                            // with sales tax code Tax; 0 or a negative value gives Non. A percent
                            // that cannot be converted is logged and leaves both unchanged.
                            if (0 < dTax)
                            {
                                new_li.IsTaxable = true;
                                new_li.m_item.IsTaxable = true;
                            }
                            else
                            {
                                new_li.IsTaxable = false;
                                new_li.m_item.IsTaxable = false;
                            }
                            //  give item's sales tax same name
                            string sTax = "";
                            if (new_li.IsTaxable)
                            {
                                sTax = "Tax";
                            }
                            else
                            {
                                sTax = "Non";
                            }
                            new_li.m_item.SalesTaxCode.FullName = sTax;
                        }
                        catch (Exception e)
                        {
                            MsgLog.MsgLog.AddMessage(string.Format("cannot convert tax rate properly: data: {0}; exception details: {1}", sValue, e.Message));
                        }
                    }
                }

                //  make sure at least one field is set
                if ((string.Empty != new_li.Description) || (string.Empty != new_li.m_item.Name))
                {
                    // An entry is kept only when Description or the item Name is non-empty. The
                    // entries created for field elements get no name from the inner loop, so this
                    // check decides whether they are kept.
                    arrRetVal.Add(new_li);
                }
            }
            return arrRetVal;
        }


        #region Properties

        /// <summary>
        /// Set by DPFactory.CreateEstimateDP. SelectByModTime and ParseTxns read it on each call,
        /// so it has to be set before them, and it governs both the request and the parsing.
        /// </summary>
        public bool ProcessEstimates
        {
            get { return m_bProcessEstimates; }
            set { m_bProcessEstimates = value; }
        }
       
        #endregion

        #region Protected Members
        /// <summary>
        /// False by default, so a new InvoiceDP handles invoices.
        /// </summary>
        protected bool m_bProcessEstimates;
        #endregion

    }
}
