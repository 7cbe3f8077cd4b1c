/*
 * Models a purchase order (date, reference number, memo, vendor message, a vendor and a list of
 * line items) with conversions to and from named DataField lists. Field names cover the header,
 * the vendor under a "Vendor" prefix and one line item under a "Line Item" prefix.
 * UpdateFromFields reads one row of fields: it sets the header, updates the vendor and appends a
 * new line item. Calling it once per row therefore builds up a multi-line order. ConvertToFields
 * writes only the header and vendor values.
 */
using System;
using System.Collections.Generic;
using Core;

namespace AcctObj
{
    public class PurchaseOrder : AcctObj
    {
        /// <summary>
        /// A new order is dated today at midnight until TxnDate is set.
        /// </summary>
        protected DateTime m_dtTxnDate = DateTime.Today;
        protected string m_sRefNumber = "";
        protected string m_sMemo = "";
        protected string m_sVendorMsg = "";

        protected Vendor m_vendor = new Vendor();
        protected List<POLineItem> m_listItems = new List<POLineItem>() ;

        public override List<DataField> GetDataFields(string sPrefix)
        {
            List<DataField> fieldList = new List<DataField>();

            fieldList.Add(new DataField(sPrefix + "Txn Date"));
            fieldList.Add(new DataField(sPrefix + "Reference Number"));
            fieldList.Add(new DataField(sPrefix + "Memo"));
            fieldList.Add(new DataField(sPrefix + "Vendor Message"));

            // do the vendor fields
            //
            string sPref = "Vendor" + DataField.FieldDelimiter;
            // Vendor and line-item names are built without sPrefix, so they begin with "Vendor" or
            // "Line Item" plus the delimiter whatever prefix the caller passes. The header names
            // do carry the prefix.
            List<DataField> dfList = m_vendor.GetDataFields(sPref);
            if (null != dfList)
            {
                fieldList.AddRange(dfList);
            }

            sPref = "Line Item" + DataField.FieldDelimiter;
            // A fresh POLineItem supplies the line-item names, since the order may hold no lines
            // yet.
            List<DataField> dfList2 = new POLineItem().GetDataFields(sPref);
            if (null != dfList2)
            {
                fieldList.AddRange(dfList2);
            }

            return fieldList;
        }

        public override void UpdateFromFields(List<DataField> dfList)
        {
            DataField df = null;

            if (null != (df = GetDataField(dfList, "Txn Date")))
            {
                // Unlike most fields, the date is parsed without an empty check. A present but
                // empty or unreadable "Txn Date" throws and stops the update before the vendor and
                // line item are read.
                TxnDate = DateTime.Parse(df.Value.ToString());
            }

            if (null != (df = GetDataField(dfList, "Reference Number")))
            {
                RefNumber = df.Value.ToString();
            }

            if (null != (df = GetDataField(dfList, "Memo")))
            {
                Memo = df.Value.ToString();
            }

            if (null != (df = GetDataField(dfList, "Vendor Message")))
            {
                VendorMsg = df.Value.ToString();
            }

            List<DataField> dfListVendor = AcctObj.FilterFieldList(dfList, "Vendor");
            // The vendor is updated in place, so a later row overwrites vendor values set by an
            // earlier one.
            Vendor.UpdateFromFields(dfListVendor);

            List<DataField> dfListLineItem = AcctObj.FilterFieldList(dfList, "Line Item");
            // A new line is created on every call, even when all the "Line Item" fields are empty,
            // and is appended after any existing lines.
            POLineItem lineItem = new POLineItem();
            lineItem.UpdateFromFields(dfListLineItem);

            LineItems.Add(lineItem);
        }

        public override List<DataField> ConvertToFields(DataFieldMgr mgr)
        {
            if (null == mgr.Fields)
            {
                return null;
            }

            DataField df = null;

            if (null != (df = GetDataField(mgr.Fields, "Txn Date")))
            {
                // TxnDate starts as today, so this is skipped only when a caller has set it to
                // MinValue.
                if (DateTime.MinValue != TxnDate)
                {
                    df.Value = TxnDate;
                }
            }

            if (null != (df = GetDataField(mgr.Fields, "Reference Number")))
            {
                df.Value = RefNumber;
            }

            if (null != (df = GetDataField(mgr.Fields, "Memo")))
            {
                df.Value = Memo;
            }

            if (null != (df = GetDataField(mgr.Fields, "Vendor Message")))
            {
                df.Value = VendorMsg;
            }

            // Only the vendor subset is converted and merged back. LineItems are not written into
            // the list.
            DataFieldMgr tmpMgr = new DataFieldMgr();
            tmpMgr.Fields = FilterFieldList(mgr.Fields, "Vendor");
            tmpMgr.Fields = m_vendor.ConvertToFields(tmpMgr);

            mgr.Fields = MergeFieldLists(mgr.Fields, tmpMgr.Fields, "Vendor");

            return mgr.Fields;
        }

        #region Properties

        public DateTime TxnDate
        {
            get { return m_dtTxnDate; }
            set { m_dtTxnDate = value; }
        }

        public string RefNumber
        {
            get { return m_sRefNumber; }
            set { m_sRefNumber = value; }
        }

        public string Memo
        {
            get { return m_sMemo; }
            set { m_sMemo = value; }
        }

        public string VendorMsg
        {
            get { return m_sVendorMsg; }
            set { m_sVendorMsg = value; }
        }

        public Vendor Vendor
        {
            get { return m_vendor; }
            set { m_vendor = value; }
        }

        /// <summary>
        /// The setter replaces the whole list, and later UpdateFromFields calls append to the new
        /// list.
        /// </summary>
        public List<POLineItem> LineItems
        {
            get { return m_listItems; }
            set { m_listItems = value; }
        }
        #endregion
    }
}
