/*
 * Extends a line item with its own description, cost, billable flag and customer reference, and
 * maps them to and from lists of named DataField values. GetDataFields starts from the base line
 * item's field names and appends its own. UpdateFromFields and ConvertToFields first let the base
 * class handle its fields, then handle this class's fields. Customer fields are passed to the
 * customer reference under the "CustomerRef" prefix.
 */
using System;
using System.Collections.Generic;
using Core;

namespace AcctObj
{
    public class ItemLineItem : LineItem
    {
        /// <summary>
        /// This description is separate from the base line item's Description, and both are read
        /// from the same "Description" field. Code that holds the object as a LineItem sees the
        /// base description, not this one.
        /// </summary>
        protected string m_sDescription = "";
        protected double m_dCost = 0.0;
        protected AcctObjRef m_CustomerRef = new AcctObjRef();
        protected bool m_bIsBillable = false;

        #region Properties

        public string Description
        {
            get { return m_sDescription; }
            set { m_sDescription = value; }
        }

        public bool IsBillable
        {
            get { return m_bIsBillable; }
            set { m_bIsBillable = value; }
        }
        public double Cost
        {
            get { return m_dCost; }
            set { m_dCost = value; }
        }
        public AcctObjRef CustomerRef
        {
            get { return m_CustomerRef; }
            set { m_CustomerRef = value; }
        }

        /// <summary>
        /// ItemRef and ClassRef expose the base class's item and class fields under other names.
        /// Setting them changes what the base field methods read and write.
        /// </summary>
        public Item ItemRef
        {
            get { return m_item; }
            set { m_item = value; }
        }
        public AcctObjRef ClassRef
        {
            get { return m_refClass; }
            set { m_refClass = value; }
        }

        #endregion

        public override List<DataField> GetDataFields(string sPrefix)
        {
            List<DataField> fieldList = new List<DataField>();

            // A fresh LineItem supplies the base field names, so the list does not depend on this
            // object's state.
            fieldList.AddRange(new LineItem().GetDataFields(sPrefix));

            fieldList.Add(new DataField(sPrefix + "TxnID"));
            fieldList.Add(new DataField(sPrefix + "Description"));
            fieldList.Add(new DataField(sPrefix + "IsBillable"));
            fieldList.Add(new DataField(sPrefix + "Cost"));

            // Customer names nest under the caller's prefix plus "CustomerRef" and the delimiter.
            // For example, an empty prefix gives names that begin with "CustomerRef" followed by
            // the delimiter.
            string sPref = sPrefix + "CustomerRef" + DataField.FieldDelimiter;
            List<DataField> pFields = new AcctObjRef().GetDataFields(sPref);

            if (null != pFields)
            {
                fieldList.AddRange(pFields);
            }

            return fieldList;
        }

        public override void UpdateFromFields(List<DataField> dfList)
        {
            // The base call reads quantity, rate, description, date, tax flag, amount and the
            // class, item and custom-field subsets before the fields below are applied.
            base.UpdateFromFields(dfList);
            DataField df = null;

            if (null != (df = GetDataField(dfList, "Description")))
            {
                Description = df.Value.ToString();
            }

            if (null != (df = GetDataField(dfList, "IsBillable")))
            {
                // An empty value leaves the flag unchanged. Any text other than true or false (in
                // any letter case) makes bool.Parse throw.
                if ("" != df.Value.ToString())
                {
                    IsBillable = bool.Parse(df.Value.ToString());
                }
            }

            if (null != (df = GetDataField(dfList, "Cost")))
            {
                if ("" != df.Value.ToString())
                {
                    // Uses Double.Parse with the current culture's default number styles. A
                    // currency symbol, as in "$12", therefore throws here, although the base class
                    // accepts one for Rate and Amount.
                    Cost = Double.Parse(df.Value.ToString());
                }
            }

            List<DataField> listData = AcctObj.FilterFieldList(dfList, "CustomerRef");
            this.CustomerRef.UpdateFromFields(listData);
        }

        public override List<DataField> ConvertToFields(DataFieldMgr mgr)
        {
            if (null == mgr.Fields)
            {
                return (null);
            }

            // The base runs first and writes its own description into "Description". The
            // assignment below then overwrites it with this class's Description, so this order
            // decides which value the field ends up holding.
            mgr.Fields = base.ConvertToFields(mgr);
            DataField df = null;

            if (null != (df = GetDataField(mgr.Fields, "Description")))
            {
                df.Value = Description;
            }

            if (null != (df = GetDataField(mgr.Fields, "IsBillable")))
            {
                df.Value = IsBillable;
            }

            if (null != (df = GetDataField(mgr.Fields, "Cost")))
            {
                df.Value = Cost;
            }

            // The customer reference fills the fields picked out by the "CustomerRef" prefix, and
            // the merge puts its values back under that prefix.
            DataFieldMgr subMgr = new DataFieldMgr();
            subMgr.Fields = AcctObj.FilterFieldList(mgr.Fields, "CustomerRef");
            subMgr.Fields = CustomerRef.ConvertToFields(subMgr);

            mgr.Fields = AcctObj.MergeFieldLists(mgr.Fields, subMgr.Fields, "CustomerRef");

            return (mgr.Fields);
        }

    }
}
