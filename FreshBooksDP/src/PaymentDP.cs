/*
 * Reads payments changed within a date window. SelectByModTime sends a payment.list request
 * filtered on updated through FreshBooksDP.ProcessRequest. ParseTxns turns each payment element in
 * the reply into a Payment with its id, date, amount, method, memo and client id. Unlike InvoiceDP
 * there is no draft filter, so every payment element becomes one Payment. SelectAll returns an
 * empty list, and UpdateSyncStatus reports success without doing anything.
 */
#region Using declarations

using System;
using System.Collections;
using System.Xml.XPath;
using MsgLog;
using DataProvider;
using AcctObj;

#endregion

namespace FreshBooksDP
{
    /// <summary>
    /// Payment Data Provider.
    /// </summary>
    public class PaymentDP : FreshBooksDP
    {
        #region DataProvider Overrides
        public override ArrayList SelectAll()
        {
            return new ArrayList();
        }
        public override bool UpdateSyncStatus(AcctObj.AcctObj obj)
        {
            return true;
        }
        /// <summary>
        /// Selects payments updated within the given date range.
        /// </summary>
        /// <param name="dtStart">Start of the range.</param>
        /// <param name="dtEnd">End of the range.</param>
        /// <returns>List of parsed transactions.</returns>
        public override ArrayList SelectByModTime(DateTime dtStart, DateTime dtEnd)
        {
            //  1 build request
            string sRequest = string.Format(@"<?xml version='1.0' encoding='UTF-8'?><request method='payment.list'><updated_from>{0}</updated_from><updated_to>{1}</updated_to></request>",
            dtStart.ToString("yyyy-MM-dd HH:mm:ss"), dtEnd.AddDays(1).ToString("yyyy-MM-dd HH:mm:ss"));

            //  2. request and parse
            // The end date was moved one day forward, so a range ending at midnight of a day asks
            // for records up to midnight of the next day.
            return ParseTxns(ProcessRequest(sRequest));
        }
		#endregion

        /// <summary>
        /// Walks the reply the same way as InvoiceDP.ParseTxns: Current starts on the element that
        /// holds the records, MoveToFirstChild steps to the first one, and MoveToNext moves across
        /// the siblings. A null iterator gives an empty list.
        /// </summary>
        protected ArrayList ParseTxns(XPathNodeIterator iter)
        {
            ArrayList arrRetVal = new ArrayList();
            if (null == iter)
            {
                return arrRetVal;
            }
                        
            //  go to the first txn
            iter.Current.MoveToFirstChild();
            do
            {
                // Sibling elements not named payment are skipped; continue still runs the
                // MoveToNext condition of the do-while.
                if (@"payment" != iter.Current.Name)
                {
                    continue;
                }

                Payment p = new Payment();

                XPathNodeIterator itPaymentLines = iter.Current.SelectDescendants(XPathNodeType.Element, false);
                DateTime dt = DateTime.Now;
                while (itPaymentLines.MoveNext())
                {
                    //  move to next line item
                    string sLabel = itPaymentLines.Current.Name;
                    string sValue = itPaymentLines.Current.Value.Trim();

                    if (@"payment_id" == sLabel)
                    {
                        p.ExternalID = sValue;
                    }
                    else if (@"invoice_id" == sLabel)
                    {
                    }
                    else if (@"date" == sLabel)
                    {
                        try
                        {
                            // DateTime.Parse follows the current culture. A value it rejects is
                            // logged and replaced by today's date, so the payment is still
                            // returned.
                            p.TxnDate = System.DateTime.Parse(sValue);
                        }
                        catch
                        {
                            MsgLog.MsgLog.AddMessage(string.Format("payment date invalid: '{0}'", sValue));
                            p.TxnDate = System.DateTime.Today;
                        }
                    }
                    else if (@"amount" == sLabel)
                    {
                        // This conversion is not wrapped, so an amount that cannot be converted
                        // throws out of ParseTxns and no payments are returned.
                        p.TotalAmount = Convert.ToDouble(sValue);
                    }
                    else if (@"type" == sLabel)
                    {
                        // The payment type text becomes the full name of the payment method.
                        p.PaymentMethodRef.FullName = sValue;
                    }
                    else if (@"notes" == sLabel)
                    {
                        p.Memo = sValue;
                    }
                    else if (@"client_id" == sLabel)
                    {
                        // Links the payment to a customer by its FreshBooks client id, the same
                        // value InvoiceDP stores in Cust.ExternalID.
                        p.Customer.ExternalID = sValue;
                    }
                    else if (@"updated" == sLabel)
                    {
                        try
                        {
                            dt = System.DateTime.Parse(sValue);                            
                        }
                        catch
                        {
                            MsgLog.MsgLog.AddMessage(string.Format("payment updated date invalid: '{0}'", sValue));
                        }
                                               
                    }
                    else
                    {
                        //  ignore all other elements
                    }                    
                }

                // The Payment is added with whatever fields were found; for any element the record
                // lacks, it keeps the Payment default.
                arrRetVal.Add(p);
            } while (iter.Current.MoveToNext());
            
            return arrRetVal;
        }
    }
}
