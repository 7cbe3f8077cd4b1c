/*
 * Writes payments to XML, either into the data file or into a string kept in m_sXml, and reads
 * them back. InsertAll writes one Payment element per list item with its customer, payment method
 * reference and applied transactions. SelectAll passes the base an XPath that matches what
 * InsertAll writes. ParseData matches each child element by name and hands nested blocks to
 * CustomerDP, ParseTxnList and ParseCCTxnInfo. Most numeric and date fields that fail to parse are
 * logged and keep the value the Payment constructor gave them, so a bad field does not stop the
 * read.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Xml.XPath;
using System.Text;

using DataProvider;
using AcctObj;

namespace DradeTo
{
    /// <summary>
    /// Summary description for PaymentDP.
    /// </summary>
    class PaymentDP : DradeTo
    {
        #region Public Methods *******************
        
        public override bool InsertAll(System.Collections.ArrayList arrList)
        {
            bool ret = true;

            XmlTextWriter writer = null;
            StringWriter strWriter = null;

            // m_bSaveAsString picks the target: a UTF-8 string buffer for m_sXml, or the shared
            // data file, whose earlier content is replaced.
            if( m_bSaveAsString )
            {
                strWriter = new StringWriterWithEncoding(System.Text.Encoding.UTF8);
                writer = new XmlTextWriter(strWriter);
            } 
            else
            {
                // open the file, clean all the data 
                writer =  new XmlTextWriter( FileManager.Instance().DataFile, Encoding.UTF8 );
                // Only file output is indented; string output has no added whitespace.
                writer.Formatting = Formatting.Indented;	
            }

            // With this flag off, no XML declaration or comment is written, so the output can be
            // embedded in a larger document.
            if( m_bInsertXmlStartEndDocTags )
            {
                writer.WriteStartDocument();
                writer.WriteComment("Payment records");
            }

            writer.WriteStartElement("Payments");

            // Every item must be a Payment; the "as" cast gives null for any other type, and the
            // first member access on it throws.
            for(int i=0; i<arrList.Count; i++)
            {
                Payment payment = arrList[i] as Payment;

                writer.WriteStartElement("Payment");

                writer.WriteStartElement("ID");
                    writer.WriteString(payment.ID);
                writer.WriteEndElement();

                // WriteElementString writes the same start-text-end element as the ID block above
                // it, in a single call.
                writer.WriteElementString("AppObjID", payment.AppObjID);
                writer.WriteElementString("Memo", payment.Memo);
                writer.WriteElementString("TotalAmount", payment.TotalAmount.ToString());
                writer.WriteElementString("TxnNumber", payment.TxnNumber.ToString());
                writer.WriteElementString("TxnID", payment.TxnID);
                // TxnDate is written with the culture's full date-and-time format, and ParseData
                // reads it back with DateTime.Parse, so both must run under the same culture to
                // round-trip.
                writer.WriteElementString("TxnDate", payment.TxnDate.ToString());

                writer.WriteStartElement("Customer");
                    writer.WriteStartElement("ID");
                        writer.WriteString(payment.Customer.ID);
                    writer.WriteEndElement();

                    writer.WriteStartElement("FullName");
                        writer.WriteString(payment.Customer.FullName);
                    writer.WriteEndElement();
                writer.WriteEndElement();

                WriteReference(writer, "PaymentMethodRef", payment.PaymentMethodRef);

                // An empty TxnList still writes an empty TxnList element, which ParseTxnList reads
                // as an empty list.
                writer.WriteStartElement("TxnList");
                foreach (Transaction txn in payment.TxnList)
                {
                    writer.WriteStartElement("Transaction");
                    writer.WriteElementString("TxnID", txn.ID);
                    writer.WriteElementString("TxnAppObjID", txn.ExternalID);
                    // The Transaction's m_dAmount goes to Amount and m_sRefNumber goes to
                    // TxnNumber, the two names ParseTxnList maps back.
                    writer.WriteElementString("Amount", txn.m_dAmount.ToString());
                    writer.WriteElementString("TxnNumber", txn.m_sRefNumber);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();

                writer.WriteEndElement();
            }

            writer.WriteEndElement();

            if( m_bInsertXmlStartEndDocTags )
            {
                writer.WriteEndDocument();
            }
            writer.Close();

            // strWriter is set only in string mode. It is read after Close so that all output has
            // been flushed into it.
            if( null != strWriter )
            {
                m_sXml = strWriter.ToString();
            }

            return ret;
        }

        public override ArrayList SelectAll()
        {
            return SelectAll("/Payments/Payment");
        }

        public override AcctObj.AcctObj ParseData(XPathNodeIterator iter)
        {
            Payment payment = new Payment();

            string sTag = "";
            string sVal = "";

            XPathNodeIterator children = iter.Current.SelectChildren(XPathNodeType.Element);

            // Elements with names not checked below are skipped without any error.
            while(children.MoveNext())
            {
                sTag = children.Current.Name;
                // Value is the text of the element and all its descendants, trimmed. It is used
                // only for leaf fields; nested blocks are walked separately.
                sVal = children.Current.Value.Trim();
                
                if("ID" == sTag)
                {
                    payment.ID = sVal;
                }
                else if("AppObjID" == sTag)
                {
                    payment.AppObjID = sVal;
                }
                else if("PaymentMethodRef" == sTag)
                {
                    // SelectDescendants without self visits elements at any depth below
                    // PaymentMethodRef, so an ID or FullName nested deeper would also be assigned.
                    XPathNodeIterator refChildren = children.Current.SelectDescendants(XPathNodeType.Element, false);
                    while (refChildren.MoveNext())
                    {
                        // The inner loop reuses sTag and sVal, but the outer loop reassigns both
                        // before its next comparison.
                        sTag = refChildren.Current.Name;
                        sVal = refChildren.Current.Value.Trim();

                        if ("ID" == sTag)
                        {
                            payment.PaymentMethodRef.ID = sVal;
                        }
                        else if ("FullName" == sTag)
                        {
                            payment.PaymentMethodRef.FullName = sVal;
                        }
                    }
                }
                else if("Memo" == sTag)
                {
                    payment.Memo = sVal;
                }
                else if("TotalAmount" == sTag)
                {
                    // Only FormatException is caught. An empty value also raises it and is logged,
                    // but an OverflowException propagates out of ParseData.
                    try 
                    {
                        payment.TotalAmount = Convert.ToDouble(sVal);
                    }
                    catch (System.FormatException) 
                    {
                        MsgLog.MsgLog.AddMessage(
                            string.Format("Payment TotalAmount field threw an exception. Payment: {0}; value:{1}",
                                          payment.FullName,
                                          sVal));
                    }
                }
                else if("TxnID" == sTag)
                {
                    payment.TxnID = sVal; 
                }
                else if("TxnNumber" == sTag)
                {
                    try 
                    {
                        // Int32.Parse throws OverflowException for values beyond the int range;
                        // that exception is not caught here.
                        payment.TxnNumber = Int32.Parse(sVal);
                    }
                    catch (System.FormatException) 
                    {
                        MsgLog.MsgLog.AddMessage(
                            string.Format("Payment TxnNumber field threw an exception. Payment: {0}; value:{1}",
                                          payment.FullName,
                                          sVal));
                    }
                }
                else if("TxnDate" == sTag)
                {
                    try 
                    {
                        payment.TxnDate = DateTime.Parse(sVal);
                    }
                    catch (System.FormatException) 
                    {
                        MsgLog.MsgLog.AddMessage(
                            string.Format("Payment TxnDate field threw an exception. Payment: {0}; value:{1}",
                                          payment.FullName,
                                          sVal));
                    }
                }
                else if("Customer" == sTag)
                {
                    CustomerDP custDP = new CustomerDP();

                    // The iterator, positioned on the Customer element, is handed to CustomerDP,
                    // which reads that element's children into a Customer.
                    payment.Customer = (Customer)custDP.ParseData(children);
                }
                else if("CreditCardTxnInfo" == sTag)
                {
                    // Runs only when the input has a CreditCardTxnInfo element.
                    payment.CCTxnInfo = ParseCCTxnInfo(children);
                }
                else if( "TxnList" == sTag )
                {
                    payment.TxnList = ParseTxnList(children);
                }
            }

            return payment;
        }
		
        #endregion

        #region Protected/Privates Methods **********

        /// <summary>
        /// Parses xml in the format:
        ///<TxnList>
        ///    <Transaction>
        ///        <TxnID>1A-1195746292</TxnID>
        ///        <TxnAppObjID></TxnAppObjID>
        ///        <Amount>121.7600</Amount>
        ///        <AppliedAmount>0.0000</AppliedAmount>
        ///        <TxnNumber>1</TxnNumber>
        ///    </Transaction>
        ///</TxnList>
        ///
        /// </summary>
        protected List<Transaction> ParseTxnList( XPathNodeIterator iter )
        {
            List<Transaction> txnList = new List<Transaction>();
            Transaction txn = null;

            // Descendants arrive in document order, so each field element is assigned to the most
            // recent Transaction before it. For example, in T1(TxnID a) T2(TxnID b), "a" goes to
            // the first transaction and "b" to the second.
            XPathNodeIterator txnChildren = iter.Current.SelectDescendants(XPathNodeType.Element, false);

            while(txnChildren.MoveNext())
            {
                string sTag = txnChildren.Current.Name;
                string sVal = txnChildren.Current.Value.Trim();

                // A new Transaction is added to the list as soon as its start is seen, and the
                // elements that follow fill it in.
                if( "Transaction" == sTag )
                {
                    txn = new Transaction();
                    txnList.Add(txn);
                }
                else if( null == txn )
                {
                    // Field elements that come before any Transaction have no target and are
                    // skipped.
                    continue;
                }
                else if( "TxnNumber" == sTag )
                {
                    txn.m_sRefNumber = sVal;
                }
                else if( "TxnID" == sTag )
                {
                    txn.ID = sVal;
                }
                else if( "TxnAppObjID" == sTag )
                {
                    txn.ExternalID = sVal;
                }
                else if( "Amount" == sTag )
                {
                    // A malformed Amount is dropped silently, leaving the transaction's default
                    // amount. Unlike the other parse failures, it is not logged.
                    try 
                    {
                        txn.m_dAmount = Convert.ToDouble(sVal);
                    } 
                    catch (Exception ) 
                    {}
                }
            }

            return txnList;
        }

        /// <summary>
        /// Populates a credit card transaction information from xml in this format:
        /// <CreditCardTxnInfo>
               /// <CreditCardTxnInputCode>KeyedOnly</CreditCardTxnInputCode>
               /// <ExpirationMonth>9</ExpirationMonth>
               /// <ExpirationYear>2010</ExpirationYear>
               /// <NameOnCard>Card Holder</NameOnCard>
               /// <CreditCardAddress>Street Address</CreditCardAddress>
               /// <CreditCardPostalCode>Postal Code</CreditCardPostalCode>
               /// <TransactionMode>CardNotPresent</TransactionMode>
        /// </CreditCardTxnInfo>
        /// </summary>
        protected CreditCardTxnInfo ParseCCTxnInfo(XPathNodeIterator iter)
        {
            CreditCardTxnInfo info = new CreditCardTxnInfo();

            // Descendants are read at any depth, so fields are matched by name alone. Elements not
            // listed, such as CreditCardTxnInputCode, are ignored.
            XPathNodeIterator ccTxnInfoIter = iter.Current.SelectDescendants(XPathNodeType.Element, false);

            while(ccTxnInfoIter.MoveNext())
            {
                string sTag = ccTxnInfoIter.Current.Name;
                string sVal = ccTxnInfoIter.Current.Value.Trim();

                if( "CreditCardNumber" == sTag )
                {
                    // The log entry is written before Decrypt runs. Exceptions from Decrypt are
                    // not caught and end the whole parse.
                    MsgLog.MsgLog.AddMessage("decrypting credit card number");

                    info.CreditCardNum = Core.DESEncryptor.Decrypt(sVal);
                }
                else if( "ExpirationMonth" == sTag )
                {
                    try 
                    {
                        // Convert.ToInt32 gives 0 for a null string but throws on empty or
                        // non-numeric text. That exception is logged, and the month keeps its
                        // default.
                        info.ExpirationMonth = Convert.ToInt32(sVal);
                    }
                    catch (Exception ex)
                    {
                        MsgLog.MsgLog.AddMessage(
                            string.Format("Cannot parse exp. month - '{0}'; Details: {1}",
                                          sVal, 
                                          ex.Message));
                    }
                }
                else if( "ExpirationYear" == sTag )
                {
                    try 
                    {
                        info.ExpirationYear = Convert.ToInt32(sVal);
                    } 
                    catch (Exception ex) 
                    {
                        MsgLog.MsgLog.AddMessage(
                            string.Format("Cannot parse exp. year - '{0}'; Details: {1}",
                                          sVal,
                                          ex.Message));
                    }
                }
                else if( "NameOnCard" == sTag )
                {
                    info.NameOnCard = sVal;
                }
                else if( "CreditCardAddress" == sTag )
                {
                    info.CCAddress = sVal;
                }
                else if( "CreditCardPostalCode" == sTag )
                {
                    info.CCPostalCode = sVal;
                }
                else if( "CommercialCardCode" == sTag )
                {
                    info.CommercialCardCode = sVal;
                }
                else if( "TransactionMode" == sTag && "CardPresent" == sVal )
                {
                    info.TxnMode = CreditCardTxnInfo.eTxnMode.eCardPresent;
                }
            }

            return info;
        }
        #endregion
    }
}
