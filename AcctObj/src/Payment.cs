/*
 * Maps a customer payment to and from flat DataField lists, including three nested groups: the
 * payment method reference, the customer and the credit card details. GetDataFields lays out the
 * payment's own fields and appends each child's layout under its group name. UpdateFromFields
 * reads the own fields and hands each group, with its prefix stripped, to the child.
 * ConvertToFields lets each child fill a stripped copy of its group and merges the values back.
 * The group names must match across all three methods for values to round-trip.
 */
using System;
using System.Collections.Generic;
using Core;

namespace AcctObj
{
    public class Payment : AcctObj
    {
        #region Members
        /// <summary>
        /// These members are public and also reachable through the properties below.
        /// </summary>
        public string m_sRefNumber = "";
        public string m_sMemo = "";
        public double m_dTotalAmt = 0.0;
        public int m_iTxnNumber = 0;
        public string m_sTxnID = "";
        /// <summary>
        /// Starts at construction time; a Txn Date field that cannot be parsed leaves it as it is.
        /// </summary>
        public DateTime m_dtTxnDate = DateTime.Now;
        public Customer m_cust = new Customer();
        #endregion

        #region Protected members

        protected List<Transaction> m_listTxns = new List<Transaction>();
        protected double m_dUnAppliedAmt = 0.0;
        protected AcctObjRef m_refPayMethod = new AcctObjRef();
        protected CreditCardTxnInfo m_ccTxnInfo = new CreditCardTxnInfo();

        #endregion

        #region Constructor
        public Payment()
        {
            // This is set after the base constructor has already built the field layout.
            Type = eOperationType.ePayment;
        }
        #endregion

        /// <summary>
        /// Runs from the base constructor. That works because m_cust and m_ccTxnInfo get their
        /// values from field initializers, which run before the base constructor. Group prefixes do
        /// not start with sPrefix, so they match the bare group names the other two methods filter
        /// on.
        /// </summary>
        public override List<Core.DataField> GetDataFields(string sPrefix)
        {
            List<Core.DataField> dfList = new List<Core.DataField>();
            dfList.Add(new DataField(sPrefix + "ID"));
            dfList.Add(new DataField(sPrefix + "Reference Number"));
            dfList.Add(new DataField(sPrefix + "Memo"));
            dfList.Add(new DataField(sPrefix + "Total Amount"));
            dfList.Add(new DataField(sPrefix + "Txn Date"));

            string sNewPrefix = String.Empty;
            List<DataField> DerivedList = null;
            sNewPrefix = "Payment Method" + DataField.FieldDelimiter;
            DerivedList = new AcctObjRef().GetDataFields(sNewPrefix);
            // A child type that keeps the base GetDataFields returns null, so each group is
            // checked before AddRange.
            if (null != DerivedList)
            {
                dfList.AddRange(DerivedList);
            }

            sNewPrefix = "Customer" + DataField.FieldDelimiter;
            DerivedList = m_cust.GetDataFields(sNewPrefix);
            if (null != DerivedList)
            {
                dfList.AddRange(DerivedList);
            }

            sNewPrefix = "CreditCardInfo" + DataField.FieldDelimiter;
            DerivedList = m_ccTxnInfo.GetDataFields(sNewPrefix);
            if (null != DerivedList)
            {
                dfList.AddRange(DerivedList);
            }

            return dfList;
        }


        public override void UpdateFromFields(List<Core.DataField> dfList)
        {
            DataField df = null;
            List<DataField> dfs;
            if (null != (df = GetDataField(dfList, "ID")))
            {
                ID = df.Value.ToString();
            }
            
            if (null != (df = GetDataField(dfList, "Reference Number")))
            {
                m_sRefNumber = df.Value.ToString();
            }
            
            if (null != (df = GetDataField(dfList, "Memo")))
            {
                m_sMemo = df.Value.ToString();
            }
            
            if (null != (df = GetDataField(dfList, "Total Amount")))
            {
                // An empty or non-numeric total keeps the previous value.
                double dTotalAmt;
                if (Double.TryParse(df.Value.ToString(), out dTotalAmt))
                {
                    m_dTotalAmt = dTotalAmt;
                }
            }

            if (null != (df = GetDataField(dfList, "Txn Date")))
            {
                try
                {
                    // Any conversion failure is swallowed, so a bad date keeps the previous
                    // transaction date.
                    m_dtTxnDate = Convert.ToDateTime(df.Value.ToString());
                }
                catch { }
            }

            // For example, Customer, delimiter, Full Name reaches m_cust as Full Name. A group
            // with no entries is passed on as an empty list.
            dfs = FilterFieldList(dfList, "Payment Method");
            PaymentMethodRef.UpdateFromFields(dfs);

            dfs = FilterFieldList(dfList, "Customer");
            m_cust.UpdateFromFields(dfs);

            dfs = FilterFieldList(dfList, "CreditCardInfo");
            m_ccTxnInfo.UpdateFromFields(dfs);
        }


        /// <summary>
        /// Writes the payment's own values into mgr.Fields in place before handling the groups, and
        /// returns the same list, or null when mgr.Fields is null.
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
            
            if (null != (df = GetDataField(mgr.Fields, "Memo")))
            {
                df.Value = m_sMemo;
            }
            
            if (null != (df = GetDataField(mgr.Fields, "Txn Date")))
            {
                df.Value = m_dtTxnDate;
            }
            
            if (null != (df = GetDataField(mgr.Fields, "Total Amount")))
            {
                df.Value = m_dTotalAmt;
            }

            // FilterFieldList returns copies, so each child's writes land only in tempMgr, and
            // MergeFieldLists copies them back into mgr.Fields by full ID. tempMgr is reused, with
            // each group starting from a fresh filtered list.
            DataFieldMgr tempMgr = new DataFieldMgr();
            tempMgr.Fields = FilterFieldList(mgr.Fields, "Payment Method");
            tempMgr.Fields = PaymentMethodRef.ConvertToFields(tempMgr);
            mgr.Fields = MergeFieldLists(mgr.Fields, tempMgr.Fields, "Payment Method");

            tempMgr.Fields = FilterFieldList(mgr.Fields, "Customer");
            tempMgr.Fields = m_cust.ConvertToFields(tempMgr);
            mgr.Fields = MergeFieldLists(mgr.Fields, tempMgr.Fields, "Customer");

            tempMgr.Fields = FilterFieldList(mgr.Fields, "CreditCardInfo");
            tempMgr.Fields = m_ccTxnInfo.ConvertToFields(tempMgr);
            mgr.Fields = MergeFieldLists(mgr.Fields, tempMgr.Fields, "CreditCardInfo");

            return mgr.Fields;
        }

        #region Properties

        public double UnAppliedAmt
        {
            get { return m_dUnAppliedAmt; }
            set { m_dUnAppliedAmt = value; }
        }
        /// <summary>
        /// Customer and Cust are two names for the same m_cust.
        /// </summary>
        public Customer Customer
        {
            get { return m_cust; }
            set { m_cust = value; }
        }

        public System.DateTime TxnDate
        {
            get { return m_dtTxnDate; }
            set { m_dtTxnDate = value; }
        }

        public AcctObjRef PaymentMethodRef
        {
            get { return m_refPayMethod; }
            set { m_refPayMethod = value; }
        }

        public string TxnID
        {
            get { return m_sTxnID; }
            set { m_sTxnID = value; }
        }

        public double TotalAmount
        {
            get { return m_dTotalAmt; }
            set { m_dTotalAmt = value; }
        }

        public string Memo
        {
            get { return m_sMemo; }
            set { m_sMemo = value; }
        }

        public int TxnNumber
        {
            get { return m_iTxnNumber; }
            set { m_iTxnNumber = value; }
        }

        public CreditCardTxnInfo CCTxnInfo
        {
            get { return m_ccTxnInfo; }
            set { m_ccTxnInfo = value; }
        }

        /// <summary>
        /// Transactions in this list are not part of the field layout.
        /// </summary>
        public List<Transaction> TxnList
        {
            get { return m_listTxns; }
            set { m_listTxns = value; }
        }

        public Customer Cust
        {
            get { return m_cust; }
            set { m_cust = value; }
        }

        #endregion

    }
}
