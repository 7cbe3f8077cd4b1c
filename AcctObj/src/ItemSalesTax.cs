using System;
using System.Collections.Generic;
using Core;

namespace AcctObj
{
    /// <summary>
    /// Sales-tax item that maps its ID, name, rate, description and vendor reference to and from
    /// named data fields.
    /// </summary>
    public class ItemSalesTax : AcctObj
    {
        /// <summary>
        /// The vendor reference's field names sit under "Vendor Ref" plus the delimiter after
        /// sPrefix.
        /// </summary>
        public override List<DataField> GetDataFields(String sPrefix)
        {
            List<DataField> dfList = new List<DataField>();

            // Add all my direct data fields
            dfList.Add(new DataField(sPrefix + "ID"));
            dfList.Add(new DataField(sPrefix + "Full Name"));
            dfList.Add(new DataField(sPrefix + "Tax Rate"));
            dfList.Add(new DataField(sPrefix + "Description"));

            // Add entity
            String sField = sPrefix + "Vendor Ref" + DataField.FieldDelimiter;
            List<DataField> dfListRef = new AcctObjRef().GetDataFields(sField);
            if (null != dfListRef)
            {
                dfList.AddRange(dfListRef);
            }


            return dfList;
        }

        /// <summary>
        /// Update our values given the dataField list.  Pick off the ones that pertain to the fields
        /// we are in charge of.  Pass sub-lists to sub-objects
        /// </summary>
        /// <param name="dfList">List of Data Fields.  These fields will be 'mgr-style', for example with a prefix such as "Customer" + DataField.FieldDelimiter
        ///     and an optional prefix for EACH fields.</param>
        public override void UpdateFromFields(List<DataField> dfList)
        {
            DataField df = null;
            if (null != (df = GetDataField(dfList, "ID")))
            {
                this.ID = df.Value.ToString();
            }
            if (null != (df = GetDataField(dfList, "Full Name")))
            {
                this.FullName = df.Value.ToString();
            }
            // An empty rate leaves the current rate in place; other text that is not numeric makes
            // Convert throw, since there is no catch here.
            if (null != (df = GetDataField(dfList, "Tax Rate")))
            {
                if (df.Value.ToString() != "")
                {
                    m_dTaxRate = Convert.ToDouble(df.Value.ToString());
                }
            }
            if (null != (df = GetDataField(dfList, "Description")))
            {
                this.Description = df.Value.ToString();
            }

            // filter out list for the vendor
            List<DataField> filteredList = FilterFieldList(dfList, "Vendor Ref");

            m_refVendor.UpdateFromFields(filteredList);
        }

        /// <summary>
        /// Convert the data items to the appropriate fields in the given mgr
        /// </summary>
        /// <param name="mgr"></param>
        public override List<DataField> ConvertToFields(DataFieldMgr mgr)
        {
            // With no fields there is nothing to fill, and null goes back to the caller.
            if (null == mgr.Fields)
            {
                return null;
            }

            DataField df;
            df = null;
            // Only fields that are already present are written; missing names are skipped.
            if (null != (df = GetDataField(mgr.Fields, "ID")))
            {
                df.Value = this.ID;
            }
            if (null != (df = GetDataField(mgr.Fields, "Full Name")))
            {
                df.Value = this.FullName;
            }
            if (null != (df = GetDataField(mgr.Fields, "Tax Rate")))
            {
                df.Value = m_dTaxRate;
            }
            if (null != (df = GetDataField(mgr.Fields, "Description")))
            {
                df.Value = this.Description;
            }

            // filter out list for the vendor
            DataFieldMgr mgrSub = new DataFieldMgr();
            // The vendor reference fills its filtered sub-list, which is then merged back under
            // the same prefix.
            mgrSub.Fields = FilterFieldList(mgr.Fields, "Vendor Ref");
            mgrSub.Fields = m_refVendor.ConvertToFields(mgrSub);
            mgr.Fields = MergeFieldLists(mgr.Fields, mgrSub.Fields, "Vendor Ref");

            return mgr.Fields;
        }

        public double TaxRate { get { return m_dTaxRate; } set { m_dTaxRate = value; } }
        public String Description { get { return m_sDescription; } set { m_sDescription = value; } }

        protected double m_dTaxRate = 0;
        protected String m_sDescription = String.Empty;
        /// <summary>
        /// Public field rather than a property, so callers may replace or null it directly, and
        /// UpdateFromFields and ConvertToFields then use whatever it holds.
        /// </summary>
        public AcctObjRef m_refVendor = new AcctObjRef();
    }
}
