/*
 * Represents an invoice as a flat set of named data fields, so it can be filled from field lists
 * and written back to them. GetDataFields lists the invoice's own field names, then prefixed names
 * for its terms, customer, line item, linked transaction, custom field and item sales tax
 * sections. UpdateFromFields reads one list of values into the invoice and appends at most one
 * line item and one custom field per call, so several lists can build up one invoice.
 * ConvertToFields writes the invoice's values into the fields a DataFieldMgr already holds, then
 * merges each section back under its prefix.
 */
using System;
using System.Collections.Generic;
using Core;

namespace AcctObj
{
    /// <summary>
    /// Most properties read and write a protected field directly. TotalAmount is computed instead,
    /// ShippingAddr forwards to the customer, and Terms forwards to the TermsRef field.
    /// </summary>
    public class Invoice : AcctObj
    {
       
        /// <summary>
        /// Both lists already start empty from their initializers, so a new invoice has no line
        /// items and no linked transactions.
        /// </summary>
        public Invoice()
        {
            m_listItems.Clear();
            m_listTxns.Clear();
            return;
        }
        /// <summary>
        /// The sPrefix argument is ignored, so the result is the same for any prefix. Own names
        /// come without a prefix, and each section gets its section name plus
        /// DataField.FieldDelimiter as its prefix.
        /// </summary>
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
            // Throwaway instances supply most sections' names. Only the customer section asks this
            // invoice's own m_cust.
            List<DataField> listDataFields = new AcctObjRef().GetDataFields(sSubPrefix);
            // A section that returns null adds nothing, and the names gathered so far are kept.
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
        /// <summary>
        /// Each own field is applied only when the list contains it, so a list without that column
        /// leaves the current value as it is. After that, each section is handed the sublist
        /// filtered by its prefix.
        /// </summary>
        public override void UpdateFromFields(List<DataField> dfList)
        {
            //Invoice
            DataField df = null;

            // An empty cell keeps the current date. An unparsable one is swallowed by the catch.
            // Either way the construction-time DateTime.Now default can survive.
            if (null != (df = GetDataField(dfList, "Txn Date")))
            {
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
          
            // Unlike most text fields, Reference Number is assigned even when the cell is empty,
            // so an empty cell clears it. Customer Message below works the same way.
            if (null != (df = GetDataField(dfList, "Reference Number")))
            {
                RefNumber = df.Value.ToString();
            }
            // FOB is taken only while the invoice has none yet. Once a non-empty FOB is set, later
            // lists cannot change it.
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
                // Parsed the same way as Is Paid, so the same inputs throw here.
                if (String.Empty != df.Value.ToString()) MarkAsPrinted = Boolean.Parse(df.Value.ToString());
            }
            // A bad Sales Tax Amount is ignored and the old amount kept. An empty Subtotal or Total
            // Amount below keeps the old amount too, but a bad one throws instead.
            if (null != (df = GetDataField(dfList, "Sales Tax Amount")))
            {
                try
                {
                    // An empty cell also fails Double.Parse and lands in the catch. Parsing
                    // follows the current culture's number format.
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
            if (null != (df = GetDataField(dfList, "Total Amount")))
            {
                // The parsed value is stored in m_dTotalAmount. The TotalAmount property and
                // ConvertToFields use SubTotal plus SalesTaxAmt instead.
                if (String.Empty != df.Value.ToString()) m_dTotalAmount = Double.Parse(df.Value.ToString());
            }
            if (null != (df = GetDataField(dfList, "Other")))
            {
                if (String.Empty != df.Value.ToString()) m_sOther = df.Value.ToString();
            }
            // TermsRef, the customer and the item sales tax are updated in place from their
            // sublists. Line items and custom fields get new objects appended instead.
            List<DataField> fieldList = FilterFieldList(dfList, "Terms Ref");
            //Invoice.TermsRef
            TermsRef.UpdateFromFields(fieldList);

            fieldList = AcctObj.FilterFieldList(dfList, "Line Item");
            // A fresh LineItem is built on every call and kept only if it names something. A list
            // whose line item section is blank adds no item, and each other list adds one item, in
            // call order.
            LineItem newItem = new LineItem();
            //Invoice.Items
            newItem.UpdateFromFields(fieldList);

            //verify the following fields exist before adding this item to our item list
            if ((String.Empty != newItem.Description)
                || (String.Empty != newItem.m_item.ID)
                || (String.Empty != newItem.m_item.FullName)
                || (String.Empty != newItem.m_item.Name))
            {
                m_listItems.Add(newItem);
            }

            fieldList = AcctObj.FilterFieldList(dfList, "Customer");
            //Invoice.Customer
            Cust.UpdateFromFields(fieldList);


            fieldList = AcctObj.FilterFieldList(dfList, "Ext Fields");
            // The count check looks only at whether Ext Fields entries exist, not at their values.
            // So every call whose list has that section grows CustFieldsList by one, even when all
            // its values are empty.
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
        /// Values are written into the DataField objects that mgr.Fields already holds. Own names
        /// missing from that list are skipped and never created. A null field list returns null
        /// before any work is done.
        /// </summary>
        public override List<DataField> ConvertToFields(DataFieldMgr mgr)
        {
            if (null == mgr.Fields)
            {
                return null;
            }

            DataField df = null;


            if(null != (df = GetDataField(mgr.Fields, "Txn Date")))
            {
                // DateTime.MinValue counts as no date, so the field keeps whatever value it
                // already had.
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
                // Writes the computed total: a SubTotal of 100 and a SalesTaxAmt of 8.25 give
                // 108.25 here, whatever Total Amount was read in.
                df.Value = TotalAmount;
            }
            if (null != (df = GetDataField(mgr.Fields, "Other")))
            {
                df.Value = Other;
            }

            // Each section follows three steps: filter mgr.Fields by its prefix, let the section
            // object fill that sublist, then merge it back under the same prefix before the next
            // section is filtered. No step here writes the Line Item or Linked Txns sections.
            DataFieldMgr localFieldMgr = new DataFieldMgr();

            //Invoice.Customer.ConvertToFields
            localFieldMgr.Fields = FilterFieldList(mgr.Fields, "Customer");
            localFieldMgr.Fields = Cust.ConvertToFields(localFieldMgr);
            mgr.Fields = MergeFieldLists(mgr.Fields, localFieldMgr.Fields, "Customer");

            // Each customer field is copied, after the invoice's own custom fields, into a copy of
            // the custom field list as a DataExtField that holds the value as text, so the invoice
            // itself is left unchanged. A null value becomes an empty string.
            List<DataExtField> extFields = new List<DataExtField>(CustFieldsList);
            // A null entry or a null ID in the customer's returned list stops the whole conversion
            // with an exception. Own fields are already written into mgr.Fields by then.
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
                // When the invoice has custom fields, extFields[0] is the first of them, and the
                // customer copies added after them are not written. When it has none, extFields[0]
                // is the copy of the first customer field.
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

            // The merged list is returned, and mgr.Fields refers to the same list.
            return mgr.Fields;
        }//ConvertToFields

        /// <summary>
        /// UpdateFromFields and ConvertToFields both act on whichever object is set here.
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
        /// <summary>
        /// UpdateFromFields adds to whatever list is set here, so that list must not be null when a
        /// line item is read in.
        /// </summary>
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
        /// <summary>
        /// Neither UpdateFromFields nor ConvertToFields fills or reads this list. Only
        /// GetDataFields lists the Linked Txns names.
        /// </summary>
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
        /// <summary>
        /// UpdateFromFields appends to this list, and ConvertToFields exports its first entry.
        /// ConvertToFields works on a copy, so the customer entries it adds never land in this
        /// list.
        /// </summary>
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
        /// <summary>
        /// Terms and the protected TermsRef field are the same reference. Both field methods use
        /// TermsRef directly.
        /// </summary>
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
        /// <summary>
        /// Starts at construction time. ConvertToFields skips writing it only when it equals
        /// DateTime.MinValue.
        /// </summary>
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
        /// <summary>
        /// Defaults to eQBAdd. None of the field methods reads or changes it.
        /// </summary>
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
        /// <summary>
        /// Neither UpdateFromFields nor ConvertToFields reads or writes this balance.
        /// </summary>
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
        /// Read-only and recomputed on every read, so a change to SubTotal or SalesTaxAmt shows at
        /// once: 250 plus 20 gives 270.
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
        /// <summary>
        /// Starts false, and nothing in this class changes it except the setter.
        /// </summary>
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
        /// The address lives on the customer, so replacing Cust changes what this returns, and a
        /// null Cust makes both accessors throw.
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
        /// <summary>
        /// UpdateFromFields sets this only while it is empty. ConvertToFields always writes it.
        /// </summary>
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
        /// <summary>
        /// Class, ShippingFee, HandlingFee, SpecialInstructions, DueDate, ShippingMethod and
        /// DateShipped are plain stored values. None of them is listed by GetDataFields or handled
        /// by the two field methods.
        /// </summary>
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
        /// GetDataFields takes its Customer names from this instance, and UpdateFromFields fills it
        /// in place.
        /// </summary>
        protected Customer m_cust = new Customer();
        /// <summary>
        /// Both dates start at construction time, so ConvertToFields writes that time unless a list
        /// has supplied another date.
        /// </summary>
        protected DateTime m_dtTxnDate = DateTime.Now;
        protected DateTime m_dtCreated = DateTime.Now;
        /// <summary>
        /// The due date starts at DateTime.MinValue, as the ship date does below.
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
        /// <summary>
        /// Only UpdateFromFields writes this field, and nothing in this class reads it.
        /// </summary>
        protected Double m_dTotalAmount = 0.00;
        protected String m_sOther = "";
        /// <summary>
        /// The constructor clears these lists again right after they are created here.
        /// </summary>
        protected List<LineItem> m_listItems = new List<LineItem>();
        protected List<Transaction> m_listTxns = new List<Transaction>();
        protected List<DataExtField> m_listExtFields = new List<DataExtField>();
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
}
