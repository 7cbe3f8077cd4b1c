using System;
using System.Collections.Generic;
using Core;

namespace AcctObj {
    /// <summary>
    /// Expense line that maps itself to and from named data fields; the account, customer and class
    /// links are each handled under their own field prefix.
    /// </summary>
    public class ExpenseLineItem : AcctObj {
        public double Amount {
            get { return m_dAmount; } 
            set { m_dAmount = value; }
        }

        public String Memo {
            get { return m_sMemo; } 
            set { m_sMemo = value; }
        }

        public bool IsBillable {
            get { return m_bIsBillable; } 
            set { m_bIsBillable = value; }
        }

        public AcctObjRef AcctRef {
            get { return m_AcctRef; } 
            set { m_AcctRef = value; }
        }

        public AcctObjRef CustomerRef {
            get { return m_CustomerRef; } 
            set { m_CustomerRef = value; }
        }

        public AcctObjRef ClassRef {
            get { return m_refClass; }
            set { m_refClass = value; }
        }

        protected String m_sMemo = "";
        protected bool   m_bIsBillable = false;

        protected AcctObjRef m_AcctRef = new AcctObjRef();
        protected AcctObjRef m_CustomerRef = new AcctObjRef();
        protected Double m_dAmount = 0.00;

        protected AcctObjRef m_refClass = new AcctObjRef();

        /// <summary>
        /// Every name starts with sPrefix; each linked reference adds its own fields under
        /// "Customer", "Account" or "Class" plus the delimiter, e.g. "Customer" + delimiter + a
        /// reference field name.
        /// </summary>
        public override List<DataField> GetDataFields(String sPrefix) {
            List<DataField> dfList = new List<DataField>();

            // Add all my direct data fields
            dfList.Add(new DataField(sPrefix + "Amount"));
            dfList.Add(new DataField(sPrefix + "Memo"));
            dfList.Add(new DataField(sPrefix + "Is Billable"));

            // Add customer
            String sField = sPrefix + "Customer" + DataField.FieldDelimiter;
            // A fresh reference supplies only the field names, so this list never depends on the
            // current values.
            List<DataField> dataRefFieldList = new AcctObjRef().GetDataFields(sField);
            if (null != dataRefFieldList) {
                dfList.AddRange(dataRefFieldList);
            }
            // Add Account
            sField = sPrefix + "Account" + DataField.FieldDelimiter;
            dataRefFieldList = new AcctObjRef().GetDataFields(sField);
            if (null != dataRefFieldList) {
                dfList.AddRange(dataRefFieldList);
            }

            // Add Class
            sField = sPrefix + "Class" + DataField.FieldDelimiter;
            dataRefFieldList = new AcctObjRef().GetDataFields(sField);
            if (null != dataRefFieldList) {
                dfList.AddRange(dataRefFieldList);
            }

            return dfList;
        }

        /// <summary>
        /// Update our values given the dataField list.  Pick off the ones that pertain to the fields
        /// we are in charge of.  Pass sub-lists to sub-objects
        /// </summary>
        /// <param name="dfList">List of Data Fields.  These fields will be 'mgr-style', for example with a prefix such as "Customer" + DataField.FieldDelimiter
        ///     and an optional prefix for EACH fields.</param>
        public override void UpdateFromFields(List<DataField>   dfList) {
            DataField df = null;
            // A value that does not convert to a number is swallowed and Amount keeps its previous
            // value.
            if (null != (df = GetDataField(dfList, "Amount"))) {
                try {
                    Amount = Convert.ToDouble(df.Value);
                }
                catch { };
            }
            if (null != (df = GetDataField(dfList, "Memo"))) {
                Memo = df.Value.ToString();
            }
            if (null != (df = GetDataField(dfList, "Is Billable"))) {
                // An empty value leaves IsBillable unchanged; any other text must parse as a
                // Boolean or Parse throws.
                if ("" != df.Value.ToString()) {
                    IsBillable = Boolean.Parse(df.Value.ToString());
                }
            }
            // Each reference receives only the fields filtered under its own prefix, so a linked
            // object never sees another's fields.
            List<DataField> filteredList = FilterFieldList(dfList, "Account");
            AcctRef.UpdateFromFields(filteredList);

            // filter out list for the customer
            filteredList = FilterFieldList(dfList, "Customer");


            CustomerRef.UpdateFromFields(filteredList);

            // filter out list for the class
            filteredList = FilterFieldList(dfList, "Class");

            ClassRef.UpdateFromFields(filteredList);
   }

        /// <summary>
        /// Convert the data items to the appropriate fields in the given mgr
        /// </summary>
        /// <param name="mgr"></param>
        public override List<DataField> ConvertToFields(DataFieldMgr mgr) {
            // With no fields there is nothing to fill, and null goes back to the caller instead of
            // a list.
            if (null == mgr.Fields) {
                return null;
            }

            DataField df = null;
            // Only fields that are already present get values; absent fields are not added.
            if (null != (df = GetDataField(mgr.Fields, "Amount"))) {
                df.Value = Amount;
            }
            if (null != (df = GetDataField(mgr.Fields, "Memo"))) {
                df.Value = Memo;
            }
            if (null != (df = GetDataField(mgr.Fields, "Is Billable"))) {
                df.Value = IsBillable;
            }

            // filter out our list and pass it on
            DataFieldMgr sub_mgr = new DataFieldMgr();
            // Each reference fills its own filtered sub-list, and the result is merged back into
            // mgr.Fields under the same prefix so later filters see the updated list.
            sub_mgr.Fields = FilterFieldList(mgr.Fields, "Account");
            sub_mgr.Fields = AcctRef.ConvertToFields(sub_mgr);
            mgr.Fields = MergeFieldLists(mgr.Fields, sub_mgr.Fields, "Account");

            // filter out list for the customer
            sub_mgr = new DataFieldMgr();
            sub_mgr.Fields = FilterFieldList(mgr.Fields, "Customer");
            sub_mgr.Fields = CustomerRef.ConvertToFields(sub_mgr);
            mgr.Fields = MergeFieldLists(mgr.Fields, sub_mgr.Fields, "Customer");

            sub_mgr = new DataFieldMgr();
            sub_mgr.Fields = FilterFieldList(mgr.Fields, "Class");
            sub_mgr.Fields = ClassRef.ConvertToFields(sub_mgr);
            mgr.Fields = MergeFieldLists(mgr.Fields, sub_mgr.Fields, "Class");

            return mgr.Fields;
        }
    }
}
