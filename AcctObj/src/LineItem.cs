/*
 * Represents one line of a transaction (quantity, rate, description, service date, tax flag,
 * amount, a class reference, an item and custom fields) and converts it to and from lists of named
 * DataField values. GetDataFields lists the names, nesting class, item and custom-field names
 * under their own prefixes. UpdateFromFields parses matching values into the object, and
 * ConvertToFields writes the object's values into a list the caller supplies. The three nested
 * parts handle their own fields: this class filters the list by prefix, passes the subset to the
 * part, and merges the result back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Core;

namespace AcctObj
{
    public class LineItem : AcctObj
    {
        /// <summary>
        /// RatePercent and IsBackOrdered are kept only as properties. None of the three field
        /// methods reads or writes them.
        /// </summary>
        protected double m_dRatePercent = 0.0;
        /// <summary>
        /// MinValue marks an unset service date, and ConvertToFields skips writing the date while
        /// it holds this value.
        /// </summary>
        protected DateTime m_dtSvcDate = DateTime.MinValue;
        protected bool m_bIsTaxable = false;
        protected AcctObjRef m_refClass = new AcctObjRef();
        protected double m_dAmount = 0.0;

        // indicates whether or not this item has been backordered
        protected bool m_bIsBackOrdered = false;

        // these are fields from the Item
        //
        public Item m_item = new Item();
        /// <summary>
        /// Backs both the Description property and the "Description" field.
        /// </summary>
        public string m_sItemDesc = "";
        public double m_dQuantity = 0.0;
        public double m_dRate = -1.0;     // negative number means it hasn't been initialized
        /// <summary>
        /// Holds custom field values, which are read and written under the "Custom Field" prefix.
        /// </summary>
        protected DataExtField m_extField = new DataExtField();
  
        public override List<DataField> GetDataFields(string sPrefix)
        {
            List<DataField> fieldList = new List<DataField>();

            // Each name is the prefix plus a label, so the prefix "Line" gives "LineQuantity". The
            // spaces in "Service Date" and "Is Taxable" must match exactly in the other two
            // methods.
            fieldList.Add(new DataField(sPrefix + "Quantity"));
            fieldList.Add(new DataField(sPrefix + "Rate"));
            fieldList.Add(new DataField(sPrefix + "Description"));
            fieldList.Add(new DataField(sPrefix + "Service Date"));
            fieldList.Add(new DataField(sPrefix + "Is Taxable"));
            fieldList.Add(new DataField(sPrefix + "Amount"));

            // do the class fields..
            //
            string sClassPrefix = sPrefix + "Class" + DataField.FieldDelimiter;
            // A fresh reference, item and custom-field object supply the nested names, so the list
            // does not depend on this line's current values.
            List<DataField> classFields = new AcctObjRef().GetDataFields(sClassPrefix); ;
            if (null != classFields)
            {
                fieldList.AddRange(classFields);
            }

            // item fields...
            //
            string sItemPrefix = sPrefix + "Item" + DataField.FieldDelimiter;
            List<DataField> itemFields = new Item().GetDataFields(sItemPrefix);
            if (null != itemFields)
            {
                fieldList.AddRange(itemFields);
            }

            // custom fields...
            sItemPrefix = sPrefix + "Custom Field" + DataField.FieldDelimiter;
            List<DataField> extFields = new DataExtField().GetDataFields(sItemPrefix);
            if (null != extFields)
            {
                fieldList.AddRange(extFields);
            }

            return fieldList;
        }

        public override void UpdateFromFields(List<DataField> dfList)
        {
            DataField df = null;

            // An empty Quantity keeps the current value. Default styles accept thousands
            // separators but throw on a currency symbol or on other text.
            if (null != (df = GetDataField(dfList, "Quantity")))
            {
                if ("" != df.Value.ToString())
                {
                    m_dQuantity = Double.Parse(df.Value.ToString());
                }
            }

            if (null != (df = GetDataField(dfList, "Rate"))) 
            {
                if ("" != df.Value.ToString())
                {
                    // Rate and Amount accept currency symbols, thousands separators and a leading
                    // sign, so "$1,250.50" gives 1250.5 and "-1" (an unset rate) gives -1.
                    m_dRate = Double.Parse(df.Value.ToString().Trim(), System.Globalization.NumberStyles.AllowDecimalPoint
                                | System.Globalization.NumberStyles.AllowThousands
                                | System.Globalization.NumberStyles.AllowCurrencySymbol
                                | System.Globalization.NumberStyles.AllowLeadingSign);

                }
            }

            // Description is taken as it stands, so an empty string clears it. The numeric fields,
            // by contrast, skip empty values.
            if (null != (df = GetDataField(dfList, "Description"))) 
            {
                m_sItemDesc = df.Value.ToString();
            }
            if (null != (df = GetDataField(dfList, "Service Date"))) 
            {
                // Any parse failure is swallowed, so an unreadable date leaves ServiceDate
                // unchanged and the rest of the update continues. The other fields throw instead.
                try
                {
                    if ("" != df.Value.ToString())
                    {
                        ServiceDate = DateTime.Parse(df.Value.ToString());
                    }
                }
                catch { }
            }

            if (null != (df = GetDataField(dfList, "Is Taxable"))) 
            {
                if ("" != df.Value.ToString())
                {
                    // Only true or false parse, in any letter case and with surrounding spaces.
                    // Any other text throws and stops the update.
                    m_bIsTaxable = bool.Parse(df.Value.ToString()); 
                }
            }

            if (null != (df = GetDataField(dfList, "Amount"))) 
            {
                if ("" != df.Value.ToString())
                {
                    // Unlike Rate, this text is not trimmed, and the styles do not allow
                    // surrounding white space. So " 5" throws here, while the same text parses as
                    // Rate.
                    m_dAmount = Double.Parse(df.Value.ToString(), System.Globalization.NumberStyles.AllowDecimalPoint
                                | System.Globalization.NumberStyles.AllowThousands
                                | System.Globalization.NumberStyles.AllowCurrencySymbol
                                | System.Globalization.NumberStyles.AllowLeadingSign);
                }
            }

            // now update for subpieces...
            //
            List<DataField> listData = AcctObj.FilterFieldList(dfList, "Class");
            // Each nested part is updated from the fields its prefix selects, after this line's
            // own values are set.
            this.m_refClass.UpdateFromFields(listData);

            listData = AcctObj.FilterFieldList(dfList, "Item");
            this.m_item.UpdateFromFields(listData);

            listData = AcctObj.FilterFieldList(dfList, "Custom Field");
            this.m_extField.UpdateFromFields(listData);
        }

        public override List<DataField> ConvertToFields(DataFieldMgr mgr)
        {
            // Without a field list there is nothing to fill, and null is returned rather than a
            // new list.
            if (null == mgr.Fields) {
                return (null);
            }

            DataField df = null;

            if (null != (df = GetDataField(mgr.Fields, "Quantity"))) 
            {
                df.Value = m_dQuantity;
            }

            if (null != (df = GetDataField(mgr.Fields, "Rate"))) 
            {
                df.Value = m_dRate;
            }

            if (null != (df = GetDataField(mgr.Fields, "Description"))) 
            {
                df.Value = m_sItemDesc;
            }

            if (null != (df = GetDataField(mgr.Fields, "Service Date"))) 
            {
                // The date is written only when set. Otherwise the field keeps whatever value the
                // caller's list already held.
                if (DateTime.MinValue != m_dtSvcDate)
                {
                    df.Value = m_dtSvcDate;
                }
            }

            if (null != (df = GetDataField(mgr.Fields, "Is Taxable"))) 
            {
                df.Value = m_bIsTaxable; 
            }

            if (null != (df = GetDataField(mgr.Fields, "Amount"))) 
            {
                df.Value = m_dAmount;
            }

            // now update subpieces
            //

            DataFieldMgr subMgr = new DataFieldMgr();
            // Each part is converted from its subset through a fresh DataFieldMgr and merged back
            // before the next part is filtered. Later filters therefore see values that earlier
            // merges wrote.
            subMgr.Fields = AcctObj.FilterFieldList(mgr.Fields, "Class");
            subMgr.Fields = m_refClass.ConvertToFields(subMgr);

            // merge...
            mgr.Fields = AcctObj.MergeFieldLists(mgr.Fields, subMgr.Fields, "Class");

            subMgr = new DataFieldMgr();
            subMgr.Fields = AcctObj.FilterFieldList(mgr.Fields, "Item");
            subMgr.Fields = m_item.ConvertToFields(subMgr);

            // merge...
            mgr.Fields = AcctObj.MergeFieldLists(mgr.Fields, subMgr.Fields, "Item");

            subMgr = new DataFieldMgr();
            subMgr.Fields = AcctObj.FilterFieldList(mgr.Fields, "Custom Field");
            subMgr.Fields = m_extField.ConvertToFields(subMgr);
            
            // merge...
            mgr.Fields = AcctObj.MergeFieldLists(mgr.Fields, subMgr.Fields, "Custom Field");
            
            // The returned list is also left in mgr.Fields.
            return (mgr.Fields);
        }

        #region Properties

        /// <summary>
        /// There is no check here, so setting DateTime.MinValue makes the date count as unset in
        /// ConvertToFields.
        /// </summary>
        public DateTime ServiceDate
        {
            get { return m_dtSvcDate; }
            set { m_dtSvcDate = value; }
        }

        public bool IsTaxable
        {
            get { return m_bIsTaxable; }
            set { m_bIsTaxable = value; }
        }

        public AcctObjRef Class
        {
            get { return m_refClass; }
            set { m_refClass = value; }
        }

        public double Amount
        {
            get { return m_dAmount; }
            set { m_dAmount = value; }
        }

        public bool IsBackOrdered
        {
            get { return m_bIsBackOrdered; }
            set { m_bIsBackOrdered = value; }
        }

        public double RatePercent
        {
            get { return m_dRatePercent; }
            set { m_dRatePercent = value; }
        }

        public string Description
        {
            get { return m_sItemDesc; }
            set { m_sItemDesc = value; }
        }

        public double Quantity
        {
            get { return m_dQuantity; }
            set { m_dQuantity = value; }
        }
        public double Rate
        {
            get { return m_dRate; }
            set { m_dRate = value; }
        }
        /// <summary>
        /// Replacing ExtField changes which object the "Custom Field" subset is read into and
        /// written from.
        /// </summary>
        public DataExtField ExtField
        {
            get { return m_extField; }
            set { m_extField = value; }
        }
        #endregion
    }
}
