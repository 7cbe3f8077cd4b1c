/*
 * Maps one transaction line, made of an ID, a reference number and an amount, to and from a flat
 * DataField list with those three names.
 */
using System;
using System.Collections.Generic;
using Core;

namespace AcctObj
{
    public class Transaction : AcctObj
    {
        #region Members
        public string m_sRefNumber = String.Empty;
        public double m_dAmount = 0.0;
        #endregion

        #region Constructor
        public Transaction()
        {

        }

        /// <summary>
        /// Sets the members directly, after the base constructor has already stored the three-field
        /// layout in FieldMgr.
        /// </summary>
        public Transaction(string sRefNum, string sID, double dAmt)
        {
            m_sRefNumber = sRefNum;
            m_sID = sID;
            m_dAmount = dAmt;
        }

        #endregion

        /// <summary>
        /// The names are bare, so with an empty prefix they match what UpdateFromFields and
        /// ConvertToFields look up.
        /// </summary>
        public override List<Core.DataField> GetDataFields(string sPrefix)
        {
            List<Core.DataField> dfList = new List<Core.DataField>();
            dfList.Add(new DataField(sPrefix + "ID"));
            dfList.Add(new DataField(sPrefix + "Reference Number"));
            dfList.Add(new DataField(sPrefix + "Amount"));

            return dfList;
        }


        public override void UpdateFromFields(List<Core.DataField> dfList)
        {
            DataField df = null;
            if (null != (df = GetDataField(dfList, "ID")))
            {
                ID = df.Value.ToString();
            }
            
            if (null != (df = GetDataField(dfList, "Reference Number")))
            {
                m_sRefNumber = df.Value.ToString();
            }
            
            if (null != (df = GetDataField(dfList, "Amount")))
            {
                m_dAmount = Convert.ToDouble(df.Value.ToString());
            }
        }


        /// <summary>
        /// Writes into mgr.Fields in place and returns that list. A null list gives null, and names
        /// not in the list are skipped.
        /// </summary>
        public override List<Core.DataField> ConvertToFields(Core.DataFieldMgr mgr)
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
            
            if (null != (df = GetDataField(mgr.Fields, "Reference Number")))
            {
                df.Value = m_sRefNumber;
            }

            if (null != (df = GetDataField(mgr.Fields, "Amount")))
            {
                df.Value = m_dAmount;
            }

            return mgr.Fields;
        }
    }
}
