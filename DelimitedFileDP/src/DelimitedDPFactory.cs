/*
 * Creates delimited-file data providers and gives each one a different part of the configuration
 * held on the factory: the shared TextReader and TextWriter, the field map and the header-row
 * flag. Invoices, estimates, sales orders and sales receipts all get a fully configured InvoiceDP,
 * and journal entries and payments also take the map as their field list. Customers, accounts,
 * purchase orders and checks get only the writer, while the item, terms, tax-code and
 * CreateAcctObjDP providers get nothing. Every provider shares the same reader and writer objects,
 * so Destroy closes them for all providers at once.
 */
using System;
using System.Collections.Generic;
using DataProvider;
using System.IO;
using Core;

namespace DelimitedFileDP
{
    public class DelimitedDPFactory:DPFactory
    {
        protected System.Collections.Generic.List<DataField> m_DataFieldsMap;
        protected TextReader m_TextReader;
        protected TextWriter m_TextWriter;
        protected bool m_bHasHeaderRow;

        public TextReader TextReader
        {
            get { return m_TextReader; }
            set { m_TextReader = value; }
        }

        public TextWriter TextWriter
        {
            get { return m_TextWriter; }
            set { m_TextWriter = value; }
        }

        public List<DataField> DataFieldsMap
        {
            get { return m_DataFieldsMap; }
            set { m_DataFieldsMap = value; }
        }

        public bool HasHeaderRow
        {
            get { return m_bHasHeaderRow; }
            set { m_bHasHeaderRow = value; }
        }


        #region DPFactory Members

        public override bool Initialize()
        {
            return true;
        }

        /// <summary>
        /// Closes the shared reader and writer if they are set; providers created earlier still
        /// hold them, so call this only once those providers are done.
        /// </summary>
        public override void Destroy()
        {
            if (m_TextReader != null)
            {
                m_TextReader.Close();
            }

            if (m_TextWriter != null)
            {
                m_TextWriter.Close();
            }
        }

        public override DataProvider.DataProvider CreateInvoiceDP()
        {
            InvoiceDP idp = new InvoiceDP();
            // The values are copied into the provider at creation, so a later change to the
            // factory's properties does not reach providers already made.
            idp.TextWriter = m_TextWriter;
            idp.TextReader = m_TextReader;
            idp.FieldMap = m_DataFieldsMap;
            idp.HasHeaderRow = m_bHasHeaderRow;
            return idp;
        }

        /// <summary>
        /// Estimates reuse the invoice provider and its row format.
        /// </summary>
        public override DataProvider.DataProvider CreateEstimateDP()
        {
            return CreateInvoiceDP();
        }

        public override DataProvider.DataProvider CreateCustomerDP()
        {
            CustomerDP dp = new CustomerDP();
            dp.TextWriter = m_TextWriter;
            return dp;
        }

        public override DataProvider.DataProvider CreateItemDP()
        {
            return new ItemDP();
        }


        public override CompanyInfoDP GetCoInfoDP()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override DataProvider.DataProvider CreateCreditMemoDP()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override DataProvider.DataProvider CreateExpenseDP()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override DataProvider.DataProvider CreateVendorDP()
        {
            return null;
        }

        public override DataProvider.DataProvider CreateDepositDP()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public override DataProvider.DataProvider CreateAccountDP()
        {
            AcctObjDP dp = new AcctObjDP();
            dp.TextWriter = m_TextWriter;
            return dp;
        }

        public override DataProvider.DataProvider CreatePurchaseOrderDP()
        {
            PurchaseOrderDP dp = new PurchaseOrderDP();
            dp.TextWriter = m_TextWriter;
            return dp;
        }

        public DataProvider.DataProvider CreateTermsDP()
        {
            return new TermsDP();
        }

        public DataProvider.DataProvider CreateSalesTaxCodeDP()
        {
            return new SalesTaxCodeDP();
        }

        public DataProvider.DataProvider CreateItemSalesTaxCodeDP()
        {
            return new ItemSalesTaxCodeDP();
        }

        public DataProvider.DataProvider CreateAcctObjDP()
        {
            return new AcctObjDP();
        }

        public override DataProvider.DataProvider CreateSalesOrderDP()
        {
            return CreateInvoiceDP();
        }

        public override DataProvider.DataProvider CreateSalesReceiptDP()
        {
            return CreateInvoiceDP();
        }

        public override DataProvider.DataProvider CreateJournalEntryDP()
        {
            JournalEntryDP delimitedDP = new JournalEntryDP();
            delimitedDP.TextWriter = m_TextWriter;
            delimitedDP.TextReader = m_TextReader;
            delimitedDP.FieldMap = m_DataFieldsMap;
            // Replaces the field list that the JournalEntryDP constructor took from JournalEntry,
            // so header, rows and reading follow the caller's map.
            delimitedDP.FieldMgr.Fields = m_DataFieldsMap;
            delimitedDP.HasHeaderRow = m_bHasHeaderRow;
            return delimitedDP;
        }

        public override DataProvider.DataProvider CreateCheckDP()
        {
            CheckDP checkDP = new CheckDP();
            checkDP.TextWriter = m_TextWriter;
            return checkDP;
        }

        public override DataProvider.DataProvider CreatePaymentDP()
        {
            PaymentDP paymentDP = new PaymentDP();
            paymentDP.TextWriter = m_TextWriter;
            paymentDP.TextReader = m_TextReader;
            // Without a map, FieldMap and the field list both come from Payment's own
            // GetDataFields, each from a separate Payment instance.
            if (m_DataFieldsMap != null)
            {
                paymentDP.FieldMap = m_DataFieldsMap;
                paymentDP.FieldMgr.Fields = m_DataFieldsMap;
            }
            else {
                paymentDP.FieldMap = new AcctObj.Payment().GetDataFields();
                paymentDP.FieldMgr.Fields = new AcctObj.Payment().GetDataFields();
            }
            paymentDP.HasHeaderRow = m_bHasHeaderRow;
            return paymentDP;
        }
        #endregion
        protected string m_sDataFile = string.Empty;



    }
}
