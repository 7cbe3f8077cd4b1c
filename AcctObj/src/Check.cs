/*
 * Maps a check record to and from flat lists of named data fields and holds its header values, two
 * account references and its expense and item lines. GetDataFields builds the column names: six
 * header names under the caller's prefix, then the names of each nested section. UpdateFromFields
 * reads header values by bare name, hands the Bank Account and Payee columns to the two
 * references, and may append one expense line and one item line per call. ConvertToFields goes the
 * other way: it fills values into a column list that already exists, one section at a time. The
 * names "Bank Account", "Payee", "Expense" and "Item" must match across all three methods, or a
 * section's columns are never found.
 */
using System;
using System.Collections.Generic;
using Core;

namespace AcctObj
{
    /// <summary>
    /// A check record. Unlike Invoice, its field names carry the caller's prefix, and its nested
    /// sections are built under that same prefix.
    /// </summary>
    public class Check : AcctObj
    {
        protected String m_sTxnNumber = "";
        protected Boolean m_bIsCharge = false;
        /// <summary>
        /// Both references are created up front, so UpdateFromFields and ConvertToFields can call
        /// into them with no null check; setting either property to null makes those calls throw.
        /// </summary>
        protected AcctObjRef m_AcctRef = new AcctObjRef();
        protected AcctObjRef m_PayeeEntityRef = new AcctObjRef();
        protected String m_sRefNum = "";
        protected String m_sMemo = "";
        /// <summary>
        /// Left at default(DateTime), which is DateTime.MinValue, until a date is read.
        /// </summary>
        protected DateTime m_dtTxn;
        /// <summary>
        /// Lines build up over repeated UpdateFromFields calls, and nothing in this class clears
        /// the two lists.
        /// </summary>
        protected List<ExpenseLineItem> m_ExpenseLineItems = new List<ExpenseLineItem>();
        protected List<ItemLineItem> m_ItemLineItems = new List<ItemLineItem>();
        /// <summary>
        /// Stays 0.00 until a non-empty Amount column is read.
        /// </summary>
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
        /// <summary>
        /// The setter replaces the list that UpdateFromFields appends to, so lines added to the old
        /// list are no longer held by this check.
        /// </summary>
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
            // Header names come first, then the sections in a fixed order: Bank Account, Payee,
            // Expense, Item. For example, with sPrefix "Chk" the first six names are "ChkID",
            // "ChkAmount", "ChkIsCharge", "ChkTxn Date", "ChkReference Num" and "ChkMemo".
            List<DataField> list = new List<DataField>();
            list.Add(new DataField(sPrefix + "ID"));
            list.Add(new DataField(sPrefix + "Amount"));
            list.Add(new DataField(sPrefix + "IsCharge"));
            list.Add(new DataField(sPrefix + "Txn Date"));
            list.Add(new DataField(sPrefix + "Reference Num"));
            list.Add(new DataField(sPrefix + "Memo"));

            String sSubPrefix = sPrefix + "Bank Account" + DataField.FieldDelimiter;
            // A new blank reference is used only for its column names, so the names never depend
            // on this check's own values.
            List<DataField> listDataFields = new AcctObjRef().GetDataFields(sSubPrefix);
            // A section that returns null is skipped, because List.AddRange throws on a null
            // argument.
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

            // A column that is absent leaves its property unchanged, so a partial field list
            // updates only the values it names.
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
            // Unlike Amount and Txn Date, an empty Reference Num or Memo is taken as a value and
            // overwrites the current text.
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
                    // DateTime.Parse uses the current culture's date formats, so the same text can
                    // read as a different date under another culture.
                    TxnDate = DateTime.Parse(df.Value.ToString());
                }
            }
            // The references are updated in place rather than replaced, and they get only the
            // columns that FilterFieldList returns for their section name.
            List<DataField> fieldList = FilterFieldList(dfList, "Bank Account");
            AcctRef.UpdateFromFields(fieldList);
            
            fieldList = FilterFieldList(dfList, "Payee");
            PayeeEntityRef.UpdateFromFields(fieldList);

            // Each call appends at most one expense line and one item line, and only when that
            // section has columns. Several lines come from several calls.
            fieldList = FilterFieldList(dfList, "Expense");
            ExpenseLineItem expenseItem = new ExpenseLineItem();
            // When no Expense columns are present, no empty line is added.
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
            // When there is no column list, nothing is written and the caller gets null rather
            // than an empty list.
            if (null == mgr.Fields)
            {
                return null;
            }

            DataField df = null;

            // Only columns already present in mgr.Fields get a value; this method fills a given
            // column list and adds no columns of its own.
            if (null != (df = GetDataField(mgr.Fields, "ID")))
            {
                df.Value = ID;
            }
            if (null != (df = GetDataField(mgr.Fields, "Amount")))
            {
                // The Double, the Boolean and the DateTime below are stored as they are; none of
                // them is turned into text here.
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
            // Each section goes through the same three steps: filter its columns, let the
            // reference fill them, then merge them back. Because mgr.Fields is replaced by the
            // merged list before the Payee step, Payee filters a list that already holds the bank
            // account values.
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
}
