/*
 * Maps a job record to and from flat DataField lists. GetDataFields lays out five top-level fields
 * plus shipping and billing address groups. UpdateFromFields reads the top-level values into the
 * object, and ConvertToFields writes them back into a manager's list. Both look up bare names such
 * as Start Date, so they expect a list without an outer prefix.
 */
using System;
using System.Collections.Generic;
using Core;

namespace AcctObj
{
    public class Job : AcctObj
    {
        #region Member    

        protected string m_sJobName = string.Empty; 
        protected AcctObjRef m_refCustType = new AcctObjRef();
        protected string m_sDesc = string.Empty;
        /// <summary>
        /// Neither date has an initializer, so both start as DateTime.MinValue, which
        /// ConvertToFields treats as unset.
        /// </summary>
        protected DateTime m_dtStart, m_dtEnd;
        protected AcctObjRef m_refJobType = new AcctObjRef();
        
        #endregion

        #region Methods
        /// <summary>
        /// With an empty prefix this yields 23 fields: 5 top-level ones and 9 for each address
        /// group, for example Shipping Address, delimiter, City.
        /// </summary>
        public override List<Core.DataField> GetDataFields(string sPrefix)
        {
            List<Core.DataField> dfList = new List<Core.DataField>();
            dfList.Add(new DataField(sPrefix + "Full Name"));
            dfList.Add(new DataField(sPrefix + "ID"));
            dfList.Add(new DataField(sPrefix + "Start Date"));
            dfList.Add(new DataField(sPrefix + "End Date"));
            dfList.Add(new DataField(sPrefix + "Description"));

            string sNewPrefix = string.Empty;
            sNewPrefix = sPrefix + "Shipping Address" + DataField.FieldDelimiter;
            dfList.Add(new DataField(sNewPrefix + "Address 1"));
            dfList.Add(new DataField(sNewPrefix + "Address 2"));
            dfList.Add(new DataField(sNewPrefix + "Address 3"));
            dfList.Add(new DataField(sNewPrefix + "Address 4"));
            dfList.Add(new DataField(sNewPrefix + "Address 5"));
            dfList.Add(new DataField(sNewPrefix + "City"));
            dfList.Add(new DataField(sNewPrefix + "State"));
            dfList.Add(new DataField(sNewPrefix + "Zip Code"));
            dfList.Add(new DataField(sNewPrefix + "Country"));

            sNewPrefix = sPrefix + "Billing Address" + DataField.FieldDelimiter;
            dfList.Add(new DataField(sNewPrefix + "Address 1"));
            dfList.Add(new DataField(sNewPrefix + "Address 2"));
            dfList.Add(new DataField(sNewPrefix + "Address 3"));
            dfList.Add(new DataField(sNewPrefix + "Address 4"));
            dfList.Add(new DataField(sNewPrefix + "Address 5"));
            dfList.Add(new DataField(sNewPrefix + "City"));
            dfList.Add(new DataField(sNewPrefix + "State"));
            dfList.Add(new DataField(sNewPrefix + "Zip Code"));
            dfList.Add(new DataField(sNewPrefix + "Country"));

            return dfList;
        }


        /// <summary>
        /// Only the five top-level fields are read. Address group entries in dfList are left alone,
        /// and any field missing from the list keeps its current value.
        /// </summary>
        public override void UpdateFromFields(List<Core.DataField> dfList)
        {
            DataField df = null;
            
            // Lookups go through GetDataField, so each name is matched exactly and only the first
            // matching entry counts.
            if (null != (df = GetDataField(dfList, "Full Name")))
            {
                FullName = df.Value.ToString();
            }
            
            if (null != (df = GetDataField(dfList, "ID")))
            {
                ID = df.Value.ToString();
            }
            
            if (null != (df = GetDataField(dfList, "Start Date")))
            {
                // An empty date string leaves the date unchanged. Non-empty text that
                // DateTime.Parse cannot read throws FormatException out of this method.
                if (string.Empty != df.Value.ToString())
                {
                    StartDate = DateTime.Parse(df.Value.ToString());
                }
            }
            
            if (null != (df = GetDataField(dfList, "End Date")))
            {
                if (string.Empty != df.Value.ToString())
                {
                    EndDate = DateTime.Parse(df.Value.ToString());
                }
            }
            if (null != (df = GetDataField(dfList, "Description")))
            {
                Description = df.Value.ToString();
            } 
        }


        /// <summary>
        /// Writes into mgr.Fields in place and returns that same list, or returns null when the
        /// manager has no list.
        /// </summary>
        public override List<Core.DataField> ConvertToFields(Core.DataFieldMgr mgr)
        {
            if (null == mgr.Fields)
            {
                return null;
            }

            DataField df = null;
            if (null != (df = GetDataField(mgr.Fields, "Full Name")))
            {
                df.Value = FullName;
            }
            
            if (null != (df = GetDataField(mgr.Fields, "ID")))
            {
                df.Value = ID;
            }
            if (null != (df = GetDataField(mgr.Fields, "Start Date")))
            {
                // A date still at DateTime.MinValue is not written, so that field keeps whatever
                // value it already held.
                if (DateTime.MinValue != StartDate)
                {
                    df.Value = StartDate;
                }
            }
            
            if (null != (df = GetDataField(mgr.Fields, "End Date")))
            {
                if (DateTime.MinValue != EndDate)
                {
                    df.Value = EndDate;
                }
            }
            if (null != (df = GetDataField(mgr.Fields, "Description")))
            {
                df.Value = Description;
            } 
            
            return mgr.Fields;
        }

        /// <summary>
        /// By the time this runs, the base constructor has already stored the 23-field layout in
        /// FieldMgr.
        /// </summary>
        public Job()
        {

        }
        #endregion

        #region Properties

        public System.String JobName
        {
            get { return m_sJobName; } 
            set { m_sJobName = value; }
        }

        public DateTime StartDate
        {
            get { return m_dtStart; }
            set { m_dtStart = value; }
        }

        public DateTime EndDate
        {
            get { return m_dtEnd; }
            set { m_dtEnd = value; }
        }

        public System.String Description
        {
            get { return m_sDesc; }
            set { m_sDesc = value; }
        }

        public AcctObjRef JobType
        {
            get { return m_refJobType; }
            set { m_refJobType = value; }
        }
        #endregion
    }
}
