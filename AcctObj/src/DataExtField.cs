/*
 * Holds one custom name/value pair and maps it to and from a flat list of DataField columns named
 * ID, Name and Value. GetDataFields builds that column list under a prefix the caller gives.
 * UpdateFromFields copies whichever of those columns are present into the object. ConvertToFields
 * writes the object back into the columns a DataFieldMgr already holds. Type and ValIsConst are
 * not among the mapped columns, so a round trip through fields keeps whatever code set on them.
 */
using System;
using System.Collections.Generic;
using Core;

namespace AcctObj
{
    /// <summary>
    /// A custom name/value pair attached to a record. Its "Name" column maps to FullName, not to a
    /// separate name.
    /// </summary>
    public class DataExtField:AcctObj
    {
        /// <summary>
        /// eTxn and eListData only label the field; nothing in this class branches on them.
        /// </summary>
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

        /// <summary>
        /// Each column name is the prefix plus the bare name, e.g. prefix "Ext1 " gives "Ext1 ID",
        /// "Ext1 Name" and "Ext1 Value"; the update and convert methods look columns up by the bare
        /// names.
        /// </summary>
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
        /// <summary>
        /// Fills the manager's existing columns in place and returns that same list, not a copy.
        /// Columns the manager lacks are skipped, and a null Fields list gives null.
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
}
