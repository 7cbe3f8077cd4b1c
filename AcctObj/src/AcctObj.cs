/*
 * Base for accounting records that move between objects and flat lists of DataField entries keyed
 * by string IDs. The constructor asks the virtual GetDataFields for the type's field layout and
 * stores it in FieldMgr. Subclasses fill an object from a list through UpdateFromFields and write
 * its values back through ConvertToFields. Nested objects use IDs of the form group,
 * FieldDelimiter, name: FilterFieldList cuts one group out with the prefix removed so a child can
 * read it, and MergeFieldLists copies the child's values back under the full IDs.
 */
using System;
using System.Collections.Generic;
using Core;

namespace AcctObj
{
    public abstract class AcctObj
    {
    #region Members
        protected Core.eOperationType    m_eOpType;

        public List<Core.DataField> GetDataFields()
        {
            return GetDataFields("");
        }

        /// <summary>
        /// Returns null here, so a type that does not override it ends up with a null
        /// FieldMgr.Fields.
        /// </summary>
        public virtual List<Core.DataField> GetDataFields(string sPrefix)
        {
            return null;
        }
        protected string m_sID = "";
        protected string m_sExternalID = "";
        protected string m_sFullName = "";
        protected bool m_bIsNew = false;
        protected bool m_bIsDirty = false;
        protected string m_sAppObjID = ""; // Application ID
        protected bool m_bProcessed = false;
        protected DateTime m_dtLastModified = DateTime.MinValue;
        public Core.DataFieldMgr FieldMgr = new DataFieldMgr();
    #endregion

    #region Constructor
        public AcctObj()
        {
            // This runs the derived override before the derived constructor body. Derived field
            // initializers have already run, so members they set are usable inside the override.
            FieldMgr.Fields = GetDataFields();
        }
    #endregion

    #region Methods
        public virtual void UpdateFromFields(List<Core.DataField> dfList)
        {
        }

        public static List<DataField> FilterFieldList(List<DataField> dfList, string sPrefix)
        {
            List<DataField> retList = new List<DataField>();
            foreach (DataField df in dfList)
            {
                // Only members of this group match. An ID of Customer, FieldDelimiter, City comes
                // back as City, and IDs nested deeper keep the rest of their path.
                if (df.ID.StartsWith(sPrefix + DataField.FieldDelimiter))
                {
                    string sID = df.ID.Remove(0, (sPrefix + DataField.FieldDelimiter).Length);
                    // The result holds new DataField objects rather than the originals, so writes
                    // to them never reach dfList; MergeFieldLists carries such writes back.
                    DataField NewField = new DataField(sID, df.Value);
                    NewField.Name = df.Name;
                    retList.Add(NewField);
                }
            }
            return retList;
        }

        /// <summary>
        /// Each subfield value is copied onto every original field whose ID is prefix, delimiter
        /// and subfield ID. Subfields with no match are ignored, and lstOrig is changed in place
        /// and returned.
        /// </summary>
        public static List<DataField> MergeFieldLists(
            List<DataField> lstOrig, List<DataField> lstSubfield, string prefix)
        {
            prefix += DataField.FieldDelimiter;
            string sFullID = "";
            for(int i=0; i<lstSubfield.Count; i++)
            {
                sFullID = prefix + lstSubfield[i].ID;
                for (int j = 0; j < lstOrig.Count; j++)
                {
                    if (lstOrig[j].ID == sFullID)
                    {
                        lstOrig[j].Value = lstSubfield[i].Value;
                    }
                }
            }
            
            return lstOrig;
        }

        public virtual List<Core.DataField> ConvertToFields(Core.DataFieldMgr mgr)
        {
            return null;
        }

        /// <summary>
        /// Linear search by exact ID: the first match wins, and null means no field has that ID.
        /// </summary>
        public Core.DataField GetDataField(List<Core.DataField> fields, string sID)
        {
            foreach (DataField field in fields)
            {
                if (sID == field.ID)
                {
                    return field;
                }
            }

            return null;
        }

    #endregion

        #region Properties       

        public string FullName
        {
            get { return m_sFullName; }
            set { m_sFullName = value; }
        }

        public string ID
        {
            get { return m_sID; }
            set { m_sID = value; }
        }

        public string AppObjID
        {
            get { return m_sAppObjID; }
            set { m_sAppObjID = value; }
        }

        public bool IsNew
        {
            get { return m_bIsNew; }
            set { m_bIsNew = value; }
        }

        public bool IsDirty
        {
            get { return m_bIsDirty; }
            set { m_bIsDirty = value; }
        }

        public string ExternalID
        {
            get { return m_sExternalID; }
            set { m_sExternalID = value; }
        }

        public eOperationType Type
        {
            get { return m_eOpType; }
            set { m_eOpType = value; }
        }

        public bool Processed
        {
            get { return m_bProcessed; }
            set { m_bProcessed = value; }
        }
        public DateTime LastModifiedDateTime
        {
            get { return m_dtLastModified; }
            set { m_dtLastModified = value; }
        }
        #endregion
    }
}
