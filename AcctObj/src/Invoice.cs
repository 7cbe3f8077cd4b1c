using System;
using System.Collections.Generic;
using Core;

namespace AcctObj
{
    public class Invoice : AcctObj
    {
       
        public Invoice()
        {
            m_listItems.Clear();
            m_listTxns.Clear();
            return;
        }
        public override List<DataField> GetDataFields(String sPrefix)
        {
            List<DataField> list = new List<DataField>();

            list.Add(new DataField("Txn Date"));
            list.Add(new DataField("Date Created"));
            list.Add(new DataField("Reference Number"));
            list.Add(new DataField("PO Number"));
            list.Add(new DataField("Customer Message"));
            list.Add(new DataField("Is Paid"));
            list.Add(new DataField("Memo"));

            list.Add(new DataField("Is Printed"));
            list.Add(new DataField("Sales Tax Amount"));
            list.Add(new DataField("Subtotal"));
            list.Add(new DataField("Total Amount"));
            list.Add(new DataField("Other"));
            list.Add(new DataField("FOB"));

            
            
            String sSubPrefix = "Terms Ref" + DataField.FieldDelimiter;
            List<DataField> listDataFields = new AcctObjRef().GetDataFields(sSubPrefix);
            if (null != listDataFields)
            {
                list.AddRange(listDataFields);
            }

            sSubPrefix = "Customer" + DataField.FieldDelimiter;
            listDataFields = m_cust.GetDataFields(sSubPrefix);
            if (null != listDataFields)
            {
                list.AddRange(listDataFields);
            }
            
            sSubPrefix = "Line Item" + DataField.FieldDelimiter;
            listDataFields = new LineItem().GetDataFields(sSubPrefix);
            if (null != listDataFields)
            {
                list.AddRange(listDataFields);
            }

            sSubPrefix = "Linked Txns" + DataField.FieldDelimiter;
            listDataFields = new Transaction().GetDataFields(sSubPrefix);
            if (null != listDataFields)
            {
                list.AddRange(listDataFields);
            }

            sSubPrefix = "Ext Fields" + DataField.FieldDelimiter;
            listDataFields = new DataExtField().GetDataFields(sSubPrefix);
            if (null != listDataFields)
            {
                list.AddRange(listDataFields);
            }


            sSubPrefix = "Item Sales Tax" + DataField.FieldDelimiter;
            listDataFields = new ItemSalesTax().GetDataFields(sSubPrefix);
            if (null != listDataFields)
            {
                list.AddRange(listDataFields);
            }

            return list;
        }//GetDataFields
        public override void UpdateFromFields(List<DataField> dfList)
        {
            //Invoice
            DataField df = null;

            // Dates are optional: an empty cell keeps the current value, which defaults to
            // DateTime.Now.
            if (null != (df = GetDataField(dfList, "Txn Date")))
            {
                // A date that fails to parse is dropped without notice and the earlier value
                // stays.
                try
                {
                    if (String.Empty != df.Value.ToString())
                    {
                        TxnDate = DateTime.Parse(df.Value.ToString());
                    }
                }
                catch
                {
                }
            }

            if (null != (df = GetDataField(dfList, "Date Created")))
            {
                try
                {
                    if (String.Empty != df.Value.ToString())
                    {
                        m_dtCreated = DateTime.Parse(df.Value.ToString());
                    }
                }
                catch
                {
                }
            }
          
            // An empty Reference Number does overwrite the current value. PO Number, Memo and
            // Other below do not.
            if (null != (df = GetDataField(dfList, "Reference Number")))
            {
                RefNumber = df.Value.ToString();
            }
            // FOB is taken only while it is still empty, so across repeated calls the first
            // non-empty value read wins.
            if (null != (df = GetDataField(dfList, "FOB")))
            {
                if (string.Empty == FOB)
                {
                    FOB = df.Value.ToString();
                }
            }
            if (null != (df = GetDataField(dfList, "PO Number")))
            {
                if (String.Empty != df.Value.ToString()) m_sPONumber = df.Value.ToString();
            }
            if (null != (df = GetDataField(dfList, "Customer Message")))
            {
                m_sCustMessage = df.Value.ToString();
            }
            // An empty cell keeps the current flag. Unlike the dates, Boolean.Parse has no
            // try/catch, so any other text than "True" or "False" (in any case) throws out of
            // this method.
            if (null != (df = GetDataField(dfList, "Is Paid")))
            {
                if (String.Empty != df.Value.ToString()) m_bIsPaid = Boolean.Parse(df.Value.ToString());
            }
            if (null != (df = GetDataField(dfList, "Memo")))
            {
                if (String.Empty != df.Value.ToString()) m_sMemo = df.Value.ToString();
            }
            if (null != (df = GetDataField(dfList, "Is Printed")))
            {
                if (String.Empty != df.Value.ToString()) MarkAsPrinted = Boolean.Parse(df.Value.ToString());
            }
            // A bad Sales Tax Amount is ignored and the old amount kept. An empty Subtotal or Total
            // Amount below keeps the old amount too, but a bad one throws instead.
            if (null != (df = GetDataField(dfList, "Sales Tax Amount")))
            {
                try
                {
                    m_dSalesTax = Double.Parse(df.Value.ToString());
                }
                catch
                {
                }
            }
            if (null != (df = GetDataField(dfList, "Subtotal")))
            {
                if (String.Empty != df.Value.ToString()) m_dSubTotal = Double.Parse(df.Value.ToString());
            }
            // The value read here is never returned: TotalAmount is computed from SubTotal and
            // SalesTaxAmt.
            if (null != (df = GetDataField(dfList, "Total Amount")))
            {
                if (String.Empty != df.Value.ToString()) m_sTotalAmount = Double.Parse(df.Value.ToString());
            }
            if (null != (df = GetDataField(dfList, "Other")))
            {
                if (String.Empty != df.Value.ToString()) m_sOther = df.Value.ToString();
            }
            // Each nested section is handed only the fields under its own prefix, so names like
            // "ID" in different sections do not collide.
            List<DataField> fieldList = FilterFieldList(dfList, "Terms Ref");
            //Invoice.TermsRef
            TermsRef.UpdateFromFields(fieldList);

            // Each call builds at most one line item, so an invoice with several lines is filled
            // by calling this once per row. The item list grows with each call.
            fieldList = AcctObj.FilterFieldList(dfList, "Line Item");
            LineItem newItem = new LineItem();
            //Invoice.Items
            newItem.UpdateFromFields(fieldList);

            //verify the following fields exist before adding this item to our item list
            if ((String.Empty != newItem.Description)
                || (String.Empty != newItem.m_item.ID)
                || (String.Empty != newItem.m_item.FullName)
                || (String.Empty != newItem.m_item.Name))
            {
                // A row with no description and no item ID, full name or name is treated as having
                // no line item and is not added.
                m_listItems.Add(newItem);
            }

            fieldList = AcctObj.FilterFieldList(dfList, "Customer");
            //Invoice.Customer
            Cust.UpdateFromFields(fieldList);


            // Ext fields are read only when the row has at least one such column, so a missing
            // section adds no empty entry.
            fieldList = AcctObj.FilterFieldList(dfList, "Ext Fields");
            if(fieldList.Count>0)
            {
                //Create a temporary ext field object containing all the field information
                m_listExtFields.Add(new DataExtField());
                m_listExtFields[m_listExtFields.Count - 1].UpdateFromFields(fieldList);
            }

            fieldList = AcctObj.FilterFieldList(dfList, "Item Sales Tax");
            ItemSalesTax.UpdateFromFields(fieldList);
        }//UpdateFromFields
        /// <summary>
        /// Fills the values into the fields the caller's manager already holds. It does not create
        /// fields, so names missing from mgr.Fields are skipped. With no field list at all it
        /// returns null.
        /// </summary>
        public override List<DataField> ConvertToFields(DataFieldMgr mgr)
        {
            if (null == mgr.Fields)
            {
                return null;
            }

            DataField df = null;


            // A date still at DateTime.MinValue counts as unset, and the field keeps whatever it
            // held before.
            if(null != (df = GetDataField(mgr.Fields, "Txn Date")))
            {
                if (DateTime.MinValue != TxnDate)
                {
                    df.Value = TxnDate;
                }
            }
            if (null != (df = GetDataField(mgr.Fields, "Reference Number")))
            {
                df.Value = RefNumber;
            }
            if (null != (df = GetDataField(mgr.Fields, "FOB")))
            {
                df.Value = FOB;
            }
            if (null != (df = GetDataField(mgr.Fields, "Memo")))
            {
                df.Value = Memo;
            }
            if (null != (df = GetDataField(mgr.Fields, "Date Created")))
            {
                if (DateTime.MinValue != CreatedDate)
                {
                    df.Value = CreatedDate;
                }
            }

            if (null != (df = GetDataField(mgr.Fields, "PO Number")))
            {
                df.Value = PONumber;
            }
            if (null != (df = GetDataField(mgr.Fields, "Customer Message")))
            {
                df.Value = CustMessage;
            }
            if (null != (df = GetDataField(mgr.Fields, "Is Paid")))
            {
                df.Value = IsPaid;
            }
            if (null != (df = GetDataField(mgr.Fields, "Is Printed")))
            {
                df.Value = MarkAsPrinted;
            }
            if (null != (df = GetDataField(mgr.Fields, "Sales Tax Amount")))
            {
                df.Value = SalesTaxAmt;
            }
            if (null != (df = GetDataField(mgr.Fields, "Subtotal")))
            {
                df.Value = SubTotal;
            }
            if (null != (df = GetDataField(mgr.Fields, "Total Amount")))
            {
                df.Value = TotalAmount;
            }
            if (null != (df = GetDataField(mgr.Fields, "Other")))
            {
                df.Value = Other;
            }

            // Each nested section follows the same three steps: filter its fields out, let the
            // child object fill them, then merge them back under the same prefix. The next filter
            // reads the list that has already been merged.
            DataFieldMgr localFieldMgr = new DataFieldMgr();

            //Invoice.Customer.ConvertToFields
            localFieldMgr.Fields = FilterFieldList(mgr.Fields, "Customer");
            localFieldMgr.Fields = Cust.ConvertToFields(localFieldMgr);
            mgr.Fields = MergeFieldLists(mgr.Fields, localFieldMgr.Fields, "Customer");

            // Each customer field is copied, after the invoice's own custom fields, into a copy of
            // the custom field list as a DataExtField that holds the value as text, so the invoice
            // itself is left unchanged. A null value becomes an empty string.
            List<DataExtField> extFields = new List<DataExtField>(CustFieldsList);
            foreach(DataField cdf in localFieldMgr.Fields)
            {
                if(null == cdf)
                {
                    throw new Exception("df null");
                }
                DataExtField def = new DataExtField();
                if(null == def)
                {
                    throw new Exception("def null");
                }
                if(null == def.ID)
                {
                    throw new Exception("def.ID null");
                }
                if(null == cdf.ID)
                {
                    throw new Exception("df.ID null");
                }
                if (null != cdf.Value)
                {
                    def.Value = cdf.Value.ToString();
                }
                else
                {
                    def.Value = "";
                }
                extFields.Add(def);
            }

            // Only the first entry of that copy is written into the Ext Fields section.
            if (extFields.Count > 0)
            {
                localFieldMgr = new DataFieldMgr();
                localFieldMgr.Fields = FilterFieldList(mgr.Fields, "Ext Fields");
                localFieldMgr.Fields = extFields[0].ConvertToFields(localFieldMgr);
                mgr.Fields = MergeFieldLists(mgr.Fields, localFieldMgr.Fields, "Ext Fields");
            }

            localFieldMgr = new DataFieldMgr();
            localFieldMgr.Fields = FilterFieldList(mgr.Fields, "Item Sales Tax");
            localFieldMgr.Fields = ItemSalesTax.ConvertToFields(localFieldMgr);
            mgr.Fields = MergeFieldLists(mgr.Fields, localFieldMgr.Fields, "Item Sales Tax");

            localFieldMgr = new DataFieldMgr();
            localFieldMgr.Fields = FilterFieldList(mgr.Fields, "Terms Ref");
            localFieldMgr.Fields = TermsRef.ConvertToFields(localFieldMgr);
            mgr.Fields = MergeFieldLists(mgr.Fields, localFieldMgr.Fields, "Terms Ref");

            return mgr.Fields;
        }//ConvertToFields

        /// <summary>
        /// A single sales tax code for the whole invoice, filled from the "Item Sales Tax" section.
        /// </summary>
        public ItemSalesTax ItemSalesTax//a single item sales tax code
        {
            get
            {
                return m_ItemSalesTax;
            }
            set
            {
                m_ItemSalesTax = value;
            }
        }
        public List<LineItem> ItemsList//multiple line items on the invoice
        {
            get
            {
                return m_listItems;
            }
            set
            {
                m_listItems = value;
            }
        }
        public List<Transaction> TxnsList//multiple linked transactions
        {
            get
            {
                return m_listTxns;
            }
            set
            {
                m_listTxns = value;
            }
        }
        public List<DataExtField> CustFieldsList//multiple custom fields
        {
            get
            {
                return m_listExtFields;
            }
            set
            {
                m_listExtFields = value;
            }
        }

        public String Memo
        {
            get
            {
                return m_sMemo;
            }
            set
            {
                m_sMemo = value;
            }
        }
        public AcctObjRef Terms
        {
            get
            {
                return TermsRef;
            }
            set
            {
                TermsRef = value;
            }
        }
        public String RefNumber
        {
            get
            {
                return m_sRefNumber;
            }
            set
            {
                m_sRefNumber = value;
            }
        }
        public String PONumber
        {
            get
            {
                return m_sPONumber;
            }
            set
            {
                m_sPONumber = value;
            }
        }
        public String CustMessage
        {
            get
            {
                return m_sCustMessage;
            }
            set
            {
                m_sCustMessage = value;
            }
        }
        public Boolean IsPaid
        {
            get
            {
                return m_bIsPaid;
            }
            set
            {
                m_bIsPaid = value;
            }
        }
        public DateTime CreatedDate
        {
            get
            {
                return m_dtCreated;
            }
            set
            {
                m_dtCreated = value;
            }
        }
        public DateTime TxnDate
        {
            get
            {
                return m_dtTxnDate;
            }
            set
            {
                m_dtTxnDate = value;
            }
        }
        public Customer Cust
        {
            get
            {
                return m_cust;
            }
            set
            {
                m_cust = value;
            }
        }
        public Boolean MarkAsPrinted
        {
            get
            {
                return m_bMarkAsPrinted;
            }
            set
            {
                m_bMarkAsPrinted = value;
            }
        }
        public Core.eOperationType OpType
        {
            get
            {
                return m_OpType;
            }
            set
            {
                m_OpType = value;
            }
        }
        public Double SalesTaxAmt
        {
            get
            {
                return m_dSalesTax;
            }
            set
            {
                m_dSalesTax = value;
            }
        }
        public Double SubTotal
        {
            get
            {
                return m_dSubTotal;
            }
            set
            {
                m_dSubTotal = value;
            }
        }
        public Double BalanceRemaining
        {
            get
            {
                return m_dBalanceRemaining;
            }
            set
            {
                m_dBalanceRemaining = value;
            }
        }
        /// <summary>
        /// Derived, with no setter. For example, SubTotal 100.00 plus SalesTaxAmt 8.25 gives
        /// 108.25, whatever was read from "Total Amount".
        /// </summary>
        public Double TotalAmount
        {
            get
            {
                return (SubTotal + SalesTaxAmt);
            }
        }
        public String Other
        {
            get
            {
                return m_sOther;
            }
            set
            {
                m_sOther = value;
            }
        }
        public Boolean IsOpen
        {
            get
            {
                return m_bIsOpen;
            }
            set
            {
                m_bIsOpen = value;
            }
        }
        /// <summary>
        /// This has no storage of its own. It reads and writes the customer's ship address, so
        /// replacing Cust also changes it.
        /// </summary>
        public Address ShippingAddr
        {
            get
            {
                return Cust.AddrShip;
            }
            set
            {
                Cust.AddrShip = value;
            }
        }
        public String FOB
        {
            get
            {
                return m_sFOB;
            }
            set
            {
                m_sFOB = value;
            }
        }
        public AcctObjRef Class
        {
            get
            {
                return m_refClass;
            }
            set
            {
                m_refClass = value;
            }
        }
        public Double ShippingFee
        {
            get
            {
                return m_dShippingFee;
            }
            set
            {
                m_dShippingFee = value;
            }
        }
        public Double HandlingFee
        {
            get
            {
                return m_dHandlingFee;
            }
            set
            {
                m_dHandlingFee = value;
            }
        }
        public String SpecialInstructions
        {
            get
            {
                return m_sSpecialInstructions;
            }
            set
            {
                m_sSpecialInstructions = value;
            }
        }
        public DateTime DueDate
        {
            get
            {
                return m_dtDueDate;
            }
            set
            {
                m_dtDueDate = value;
            }
        }
        public AcctObjRef ShippingMethod
        {
            get
            {
                return m_refShipMethod;
            }
            set
            {
                m_refShipMethod = value;
            }
        }
        public DateTime DateShipped
        {
            get
            {
                return m_dtShipDate;
            }
            set
            {
                m_dtShipDate = value;
            }
        }
       

        /// <summary>
        /// The date defaults are captured when the object is built, so a record read with no date
        /// column gets the time of construction.
        /// </summary>
        protected Customer m_cust = new Customer();
        protected DateTime m_dtTxnDate = DateTime.Now;
        protected DateTime m_dtCreated = DateTime.Now;
        /// <summary>
        /// DateTime.MinValue is the "unset" marker for these dates.
        /// </summary>
        protected DateTime m_dtDueDate = DateTime.MinValue;
        protected String m_sRefNumber = "";
        protected String m_sPONumber = "";
        protected String m_sCustMessage = "";
        protected Boolean m_bIsPaid = false;
        protected String m_sMemo = "";
        protected AcctObjRef TermsRef = new AcctObjRef();
        protected Boolean m_bIsOpen = false;
        protected Boolean m_bMarkAsPrinted = false;
        protected Double m_dSalesTax = 0.00;
        protected Double m_dSubTotal = 0.00;
        protected Double m_dBalanceRemaining = 0.00;
        protected Double m_sTotalAmount = 0.00;
        protected String m_sOther = "";
        protected List<LineItem> m_listItems = new List<LineItem>();
        protected List<Transaction> m_listTxns = new List<Transaction>();
        protected List<DataExtField> m_listExtFields = new List<DataExtField>();
        /// <summary>
        /// New invoices default to the add operation.
        /// </summary>
        protected Core.eOperationType m_OpType = Core.eOperationType.eQBAdd;
        protected ItemSalesTax m_ItemSalesTax = new ItemSalesTax();

        //following fields used for Sales Orders
        protected String m_sFOB = String.Empty;
        protected AcctObjRef m_refClass = new AcctObjRef();
        protected double m_dShippingFee = 0;
        protected double m_dHandlingFee = 0;
        protected AcctObjRef m_refShipMethod = new AcctObjRef();
        protected DateTime m_dtShipDate = DateTime.MinValue;
        protected String m_sSpecialInstructions = String.Empty;
        
    }

    /// <summary>
    /// A check record. Unlike Invoice, its field names carry the caller's prefix, and its nested
    /// sections are built under that same prefix.
    /// </summary>
    public class Check : AcctObj
    {
        protected String m_sTxnNumber = "";
        protected Boolean m_bIsCharge = false;
        protected AcctObjRef m_AcctRef = new AcctObjRef();
        protected AcctObjRef m_PayeeEntityRef = new AcctObjRef();
        protected String m_sRefNum = "";
        protected String m_sMemo = "";
        /// <summary>
        /// Left at default(DateTime), which is DateTime.MinValue, until a date is read.
        /// </summary>
        protected DateTime m_dtTxn;
        protected List<ExpenseLineItem> m_ExpenseLineItems = new List<ExpenseLineItem>();
        protected List<ItemLineItem> m_ItemLineItems = new List<ItemLineItem>();
        protected Double m_dAmount = 0.00;

        public Check()
        {
            // Each check is tagged with its record kind.
            Type = eOperationType.eCheck;
        }

        public Double Amount
        {
            get
            {
                return m_dAmount;
            }
            set
            {
                m_dAmount = value;
            }
        }
        public String TxnNum
        {
            get
            {
                return m_sTxnNumber;
            }
            set
            {
                m_sTxnNumber = value;
            }
        }
        public Boolean IsCharge
        {
            get
            {
                return m_bIsCharge;
            }
            set
            {
                m_bIsCharge = value;
            }
        }
        public DateTime TxnDate
        {
            get
            {
                return m_dtTxn;
            }
            set
            {
                m_dtTxn = value;
            }
        }
        public String RefNum
        {
            get
            {
                return m_sRefNum;
            }
            set
            {
                m_sRefNum = value;
            }
        }
        public String Memo
        {
            get
            {
                return m_sMemo;
            }
            set
            {
                m_sMemo = value;
            }
        }

        public AcctObjRef AcctRef
        {
            get
            {
                return m_AcctRef;
            }
            set
            {
                m_AcctRef = value;
            }
        }
        public AcctObjRef PayeeEntityRef
        {
            get
            {
                return m_PayeeEntityRef;
            }
            set
            {
                m_PayeeEntityRef = value;
            }
        }
        public List<ExpenseLineItem> ExpenseLineItems
        {
            get
            {
                return m_ExpenseLineItems;
            }
            set
            {
                m_ExpenseLineItems = value;
            }
        }
        public List<ItemLineItem> ItemLineItems
        {
            get
            {
                return m_ItemLineItems;
            }
            set
            {
                m_ItemLineItems = value;
            }
        }

        /// <summary>
        /// Every name starts with sPrefix. Sub-sections add their own name and the delimiter after
        /// it, for example sPrefix + "Payee" + delimiter + the field name.
        /// </summary>
        public override List<DataField> GetDataFields(String sPrefix)
        {
            List<DataField> list = new List<DataField>();
            list.Add(new DataField(sPrefix + "ID"));
            list.Add(new DataField(sPrefix + "Amount"));
            list.Add(new DataField(sPrefix + "IsCharge"));
            list.Add(new DataField(sPrefix + "Txn Date"));
            list.Add(new DataField(sPrefix + "Reference Num"));
            list.Add(new DataField(sPrefix + "Memo"));

            String sSubPrefix = sPrefix + "Bank Account" + DataField.FieldDelimiter;
            List<DataField> listDataFields = new AcctObjRef().GetDataFields(sSubPrefix);
            if (null != listDataFields)
            {
                list.AddRange(listDataFields);
            }

            sSubPrefix = sPrefix + "Payee" + DataField.FieldDelimiter;
            listDataFields = new AcctObjRef().GetDataFields(sSubPrefix);
            if (null != listDataFields)
            {
                list.AddRange(listDataFields);
            }

            sSubPrefix = sPrefix + "Expense" + DataField.FieldDelimiter;
            listDataFields = new ExpenseLineItem().GetDataFields(sSubPrefix);
            if (null != listDataFields)
            {
                list.AddRange(listDataFields);
            }
            sSubPrefix = sPrefix + "Item" + DataField.FieldDelimiter;
            listDataFields = new ItemLineItem().GetDataFields(sSubPrefix);
            if (null != listDataFields)
            {
                list.AddRange(listDataFields);
            }
            return list;
        }
        /// <summary>
        /// Look-ups use the bare names, so dfList must already hold only this check's fields.
        /// </summary>
        public override void UpdateFromFields(List<DataField> dfList)
        {
            //Check
            DataField df = null;

            if (null != (df = GetDataField(dfList, "ID")))
            {
                ID = df.Value.ToString();
            }
            // An empty Amount or Txn Date keeps the current value. Non-empty text that does not
            // parse throws, because neither parse is wrapped in a try/catch.
            if (null != (df = GetDataField(dfList, "Amount")))
            {
                if ("" != df.Value.ToString())
                {
                    Amount = Double.Parse(df.Value.ToString());
                }
            }
            if (null != (df = GetDataField(dfList, "Reference Num")))
            {
                RefNum = df.Value.ToString();
            }
            if (null != (df = GetDataField(dfList, "Memo")))
            {
                Memo = df.Value.ToString();
            }
            if (null != (df = GetDataField(dfList, "Txn Date")))
            {
                if ("" != df.Value.ToString())
                {
                    TxnDate = DateTime.Parse(df.Value.ToString());
                }
            }
            List<DataField> fieldList = FilterFieldList(dfList, "Bank Account");
            AcctRef.UpdateFromFields(fieldList);
            
            fieldList = FilterFieldList(dfList, "Payee");
            PayeeEntityRef.UpdateFromFields(fieldList);

            // Each call appends at most one expense line and one item line, and only when that
            // section has columns. Several lines come from several calls.
            fieldList = FilterFieldList(dfList, "Expense");
            ExpenseLineItem expenseItem = new ExpenseLineItem();
            if (fieldList.Count > 0)
            {
                expenseItem.UpdateFromFields(fieldList);
                m_ExpenseLineItems.Add(expenseItem);
            }

            fieldList = FilterFieldList(dfList, "Item");
            ItemLineItem item = new ItemLineItem();
            if (fieldList.Count > 0)
            {
                item.UpdateFromFields(fieldList);
                m_ItemLineItems.Add(item);
            }
        }//UpdateFromFields
        /// <summary>
        /// Writes only the header values and the Bank Account and Payee sections. Expense and item
        /// lines are not exported here.
        /// </summary>
        public override List<DataField> ConvertToFields(DataFieldMgr mgr)
        {
            if (null == mgr.Fields)
            {
                return null;
            }

            DataField df = null;

            if (null != (df = GetDataField(mgr.Fields, "ID")))
            {
                df.Value = ID;
            }
            if (null != (df = GetDataField(mgr.Fields, "Amount")))
            {
                df.Value = Amount;
            }
            if (null != (df = GetDataField(mgr.Fields, "IsCharge")))
            {
                df.Value = IsCharge;
            }
            // Unlike Invoice, the date is written even when it is still DateTime.MinValue.
            if (null != (df = GetDataField(mgr.Fields, "Txn Date")))
            {
                df.Value = TxnDate;
            }
            if (null != (df = GetDataField(mgr.Fields, "Reference Num")))
            {
                df.Value = RefNum;
            }
            if (null != (df = GetDataField(mgr.Fields, "Memo")))
            {
                df.Value = Memo;
            }
            DataFieldMgr localFieldMgr = new DataFieldMgr();
            //Check.Account
            localFieldMgr.Fields = FilterFieldList(mgr.Fields, "Bank Account");
            localFieldMgr.Fields = AcctRef.ConvertToFields(localFieldMgr);
            mgr.Fields = MergeFieldLists(mgr.Fields, localFieldMgr.Fields, "Bank Account");
            //Check.Payee
            localFieldMgr = new DataFieldMgr();
            localFieldMgr.Fields = FilterFieldList(mgr.Fields, "Payee");
            localFieldMgr.Fields = PayeeEntityRef.ConvertToFields(localFieldMgr);
            mgr.Fields = MergeFieldLists(mgr.Fields, localFieldMgr.Fields, "Payee");

            return mgr.Fields;
        }//ConvertToFields
    }//class Check

    /// <summary>
    /// Holds the header only. The deposited amounts are in LineItems.
    /// </summary>
    public class Deposit : AcctObj//a header defining what account gets the deposit
    {
        protected AcctObjRef m_DepositToAcctRef = new AcctObjRef();
        protected String m_sMemo = "";
        /// <summary>
        /// DateTime.Today, so the default date has no time of day.
        /// </summary>
        protected DateTime m_dtTxnDate = DateTime.Today;
        protected List<DepositLineItem> m_arrLineItems = new List<DepositLineItem>();

        public AcctObjRef DepositToAcctRef
        {
            get
            {
                return m_DepositToAcctRef;

            }
            set
            {
                m_DepositToAcctRef = value;
            }
        }
        

        public String Memo
        {
            get
            {
                return m_sMemo;
            }
            set
            {
                m_sMemo = value;
            }
        }
        public DateTime TxnDate
        {
            get
            {
                return m_dtTxnDate;
            }
            set
            {
                m_dtTxnDate = value;
            }
        }

        public List<DepositLineItem> LineItems
        {
            get
            {
                return m_arrLineItems;
            }
            set
            {
                m_arrLineItems = value;
            }
        }
    }//end class Deposit
    /// <summary>
    /// Does not derive from AcctObj, so it has no field mapping of its own.
    /// </summary>
    public class DepositLineItem
    {
        protected AcctObjRef m_ReceivedFromRef = new AcctObjRef();
        protected AcctObjRef m_AccountRef = new AcctObjRef();
        protected String m_sMemo = "";
        protected String m_sCheckNum = "";
        protected AcctObjRef m_PaymentMethodRef = new AcctObjRef();
        protected AcctObjRef m_ClassRef = new AcctObjRef();
        protected Double m_dAmount = 0.00;

        public AcctObjRef ReceivedFrom
        {
            get
            {
                return m_ReceivedFromRef;
            }
            set
            {
                m_ReceivedFromRef = value;
            }
        }
        public AcctObjRef AccountRef
        {
            get
            {
                return m_AccountRef;
            }
            set
            {
                m_AccountRef = value;
            }
        }
        public String Memo
        {
            get
            {
                return m_sMemo;
            }
            set
            {
                m_sMemo = value;
            }
        }
        public String CheckNum
        {
            get
            {
                return m_sCheckNum;
            }
            set
            {
                m_sCheckNum = value;
            }
        }
        public AcctObjRef PaymentMethodRef
        {
            get
            {
                return m_PaymentMethodRef;
            }
            set
            {
                m_PaymentMethodRef = value;
            }
        }
        public AcctObjRef ClassRef
        {
            get
            {
                return m_ClassRef;
            }
            set
            {
                m_ClassRef = value;
            }
        }
        public Double Amount
        {
            get
            {
                return m_dAmount;
            }
            set
            {
                m_dAmount = value;
            }
        }
    }//end class DepositLineItem

    /// <summary>
    /// A custom name/value pair attached to a record. Its "Name" column maps to FullName, not to a
    /// separate name.
    /// </summary>
    public class DataExtField:AcctObj
    {
        public enum eExtFieldType{eTxn, eListData};
        protected String m_sValue = "";
        /// <summary>
        /// Defaults to list data rather than transaction data.
        /// </summary>
        protected eExtFieldType m_eType = eExtFieldType.eListData;
        protected Boolean m_bValIsConst = false;

        public String Value
        {
            get
            {
                return m_sValue;
            }
            set
            {
                m_sValue = value;
            }
        }
        public Boolean ValIsConst
        {
            get
            {
                return m_bValIsConst;
            }
            set
            {
                m_bValIsConst = value;
            }
        }
        public eExtFieldType Type
        {
            get
            {
                return m_eType;
            }
            set
            {
                m_eType = value;
            }
        }
        public DataExtField()
        {
            return;
        }

        public override List<DataField> GetDataFields(String sPrefix)
        {
            List<DataField> list = new List<DataField>();
            list.Add(new DataField(sPrefix + "ID"));
            list.Add(new DataField(sPrefix + "Name"));
            list.Add(new DataField(sPrefix + "Value"));
            return list;
        }
        /// <summary>
        /// A missing column leaves that property as it was. A present but empty column sets it to
        /// an empty string.
        /// </summary>
        public override void UpdateFromFields(List<DataField> dfList)
        {
            DataField df = null;
            if (null != (df = GetDataField(dfList, "ID")))
            {
                ID = df.Value.ToString();
            }
            if (null != (df = GetDataField(dfList, "Name")))
            {
                FullName = df.Value.ToString();
            }
            if (null != (df = GetDataField(dfList, "Value")))
            {
                Value = df.Value.ToString();
            }
        }//UpdateFromFields
        public override List<DataField> ConvertToFields(DataFieldMgr mgr)
        {
            if (null == mgr.Fields)
            {
                return null;
            }

            DataField df = null;
            if (null != (df = GetDataField(mgr.Fields, "ID")))
            {
                df.Value = ID;
            }
            if (null != (df = GetDataField(mgr.Fields, "Name")))
            {
                df.Value = FullName;
            }
            if (null != (df = GetDataField(mgr.Fields, "Value")))
            {
                df.Value = Value;
            }
            return mgr.Fields;
        }//ConvertToFields
    }//end class DataExtField

    public class SalesTaxCode : AcctObj
    {
        protected Boolean m_bIsTaxable = false;

        public SalesTaxCode()
        {
        }
        public Boolean IsTaxable
        {
            get
            {
                return m_bIsTaxable;
            }
            set
            {
                m_bIsTaxable = value;
            }
        }
    }//end class SalesTaxCode

    public class Account : AcctObj
    {
        public enum eAccountType
        {
            eNone, eAccountsPayable, eAccountsReceivable, eBank, eCostOfGoodsSold, eCreditCard,
            eEquity, eExpense, eFixedAsset, eIncome, eLongTermLiability, eOtherAsset, eOtherCurrentAsset,
            eOtherCurrentLiability, eOtherExpense, eOtherIncome, eNonPosting
        }

        public String m_sName = "";
        public AcctObjRef m_ParentRef = new AcctObjRef();
        public String m_sBalance = "";
        public Boolean m_bIsActive = true;
        public eAccountType m_eType = eAccountType.eNone;
        protected String m_sAcctNumber = String.Empty;
        protected String m_sBankNumber = String.Empty;
        protected String m_sDescription = String.Empty;

        /// <summary>
        /// Only ID and Full Name are exported. Every other account value is left out of the field
        /// list.
        /// </summary>
        public override List<DataField> ConvertToFields(DataFieldMgr mgr)
        {
            if (null == mgr.Fields)
            {
                return null;
            }

            DataField df = null;

            if (null != (df = GetDataField(mgr.Fields, "ID")))
            {
                df.Value = ID;
            }
            if (null != (df = GetDataField(mgr.Fields, "Full Name")))
            {
                df.Value = FullName;
            }
            return mgr.Fields;
        }

        public String AccountNumber
        {
            get
            {
                return m_sAcctNumber;
            }
            set
            {
                m_sAcctNumber = value;
            }
        }
        public String BankNumber
        {
            get
            {
                return m_sBankNumber;
            }
            set
            {
                m_sBankNumber = value;
            }
        }
        public String Description
        {
            get
            {
                return m_sDescription;
            }
            set
            {
                m_sDescription = value;
            }
        }
    }//end class Account

    /// <summary>
    /// A plain holder of name and contact values, with no field mapping beyond what AcctObj
    /// provides.
    /// </summary>
    public class OtherName : AcctObj
    {
        public String m_sName = "";
        public String m_sCoName = "";
        public String m_sContact = "";
        public String m_sAddr1 = "";
        public String m_sAddr2 = "";
        public String m_sAddr3 = "";
        public String m_sCity = "";
        public String m_sState = "";
        public String m_sZip = "";
        public String m_sPhone = "";
        public String m_sMobilePhone = "";
        public String m_sAltPhone = "";
        public String m_sFax = "";
        public String m_sEmail = "";
        public String m_sAccountNum = "";
        public Boolean m_bIsActive = true;
    }//end class OtherName
}
