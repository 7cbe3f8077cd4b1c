/*
 * Holds card details for one payment and moves them to and from lists of named DataField entries.
 * GetDataFields names the fields and adds a caller's prefix to each. UpdateFromFields copies
 * values from a list into the properties, and ConvertToFields writes the properties back into a
 * DataFieldMgr's field list. Both transfer methods look fields up by their unprefixed names and
 * act only on the fields they find, so a partial list reads or fills just those entries.
 */
using System;
using System.Collections.Generic;
using Core;



namespace AcctObj
{
    /// <summary>
    /// Card details for a payment. All fields are unprefixed here; Payment nests them under
    /// "CreditCardInfo".
    /// </summary>
    public class CreditCardTxnInfo : AcctObj
    {
        protected string m_sCreditCardNum;
        protected int m_iExpMonth;
        protected int m_iExpYear;
        protected string m_sNameOnCard;
        protected string m_sCCAddress;
        protected string m_sCCPostalCode;
        protected string m_sCommercialCardCode;
        protected eTxnMode m_eTxnMode;
        protected bool m_bCCNumIsEncrypted;

        #region Enumerators
        /// <summary>
        /// TransactionMode is stored as these member names, so renaming a member changes the text
        /// ConvertToFields writes and stops UpdateFromFields from matching text already stored.
        /// </summary>
        public enum eTxnMode
        {
            eCardNotPresent,
            eCardPresent
        }
        #endregion



        /// <summary>
        /// Builds a new list of nine fields on each call, with the prefix joined to each name with
        /// no separator, so sPrefix "Card" gives "CardCreditCardNumber".
        /// </summary>
        public override List<Core.DataField> GetDataFields(string sPrefix)
        {
            List<Core.DataField> dfList = new List<Core.DataField>();
            dfList.Add(new DataField(sPrefix + "CreditCardNumber"));
            dfList.Add(new DataField(sPrefix + "ExpirationMonth"));
            dfList.Add(new DataField(sPrefix + "ExpirationYear"));
            dfList.Add(new DataField(sPrefix + "NameOnCard"));
            dfList.Add(new DataField(sPrefix + "CreditCardAddress"));
            dfList.Add(new DataField(sPrefix + "CreditCardPostalCode"));
            // Listed as a field, but neither UpdateFromFields nor ConvertToFields reads or writes
            // "CreditCardCode".
            dfList.Add(new DataField(sPrefix + "CreditCardCode"));
            dfList.Add(new DataField(sPrefix + "CommercialCardCode"));
            dfList.Add(new DataField(sPrefix + "TransactionMode"));

            return dfList;
        }


        /// <summary>
        /// Any property whose field is missing from the list keeps its current value. Outside the
        /// two try blocks, a present field with a null Value throws when ToString is called, and
        /// properties set before that field stay changed.
        /// </summary>
        public override void UpdateFromFields(List<Core.DataField> dfList)
        {
            DataField df = null;
            
            if (null != (df = GetDataField(dfList, "CreditCardNumber")))
            {
                CreditCardNum = df.Value.ToString();
            }

            // A month that does not parse is ignored and the old value kept; no range check is
            // made, so 0 or 13 are accepted.
            if (null != (df = GetDataField(dfList, "ExpirationMonth")))
            {
                try
                {
                    // Convert.ToInt32 parses the text, so "07" gives 7, while "Jul" throws
                    // FormatException, which the empty catch swallows.
                    ExpirationMonth = Convert.ToInt32(df.Value.ToString());
                }
                catch { }
            }

            if (null != (df = GetDataField(dfList, "ExpirationYear")))
            {
                try
                {
                    // The number is kept as written, so "25" stays 25 and is not widened to a
                    // four-digit year.
                    ExpirationYear = Convert.ToInt32(df.Value.ToString());
                }
                catch { }
            }

            if (null != (df = GetDataField(dfList, "NameOnCard")))
            {
                NameOnCard = df.Value.ToString();
            }

            if (null != (df = GetDataField(dfList, "CreditCardAddress")))
            {
                CCAddress = df.Value.ToString();
            }

            if (null != (df = GetDataField(dfList, "CreditCardPostalCode")))
            {
                CCPostalCode = df.Value.ToString();
            }

            if (null != (df = GetDataField(dfList, "CommercialCardCode")))
            {
                CommercialCardCode = df.Value.ToString();
            }

            // Only the exact text "eCardNotPresent" selects card-not-present; any other value,
            // including an empty string, gives eCardPresent.
            if (null != (df = GetDataField(dfList, "TransactionMode")))
            {
                if (eTxnMode.eCardNotPresent.ToString() == df.Value.ToString())
                    TxnMode = eTxnMode.eCardNotPresent;
                else
                    TxnMode = eTxnMode.eCardPresent;
            }
        }


        /// <summary>
        /// Returns null when the manager has no field list. Otherwise it sets values on the
        /// manager's own DataField objects and returns that same list, leaving any field it doesn't
        /// name as it was.
        /// </summary>
        public override List<Core.DataField> ConvertToFields(Core.DataFieldMgr mgr)
        {
            if (null == mgr.Fields)
            {
                return null;
            }

            DataField df = null;
            if (null != (df = GetDataField(mgr.Fields, "CreditCardNumber")))
            {
                df.Value = CreditCardNum;
            }
            if (null != (df = GetDataField(mgr.Fields, "ExpirationMonth")))
            {
                // Month and year go in as int values; UpdateFromFields turns them back into text
                // and parses them, so they survive a round trip.
                df.Value = ExpirationMonth;
            }
            if (null != (df = GetDataField(mgr.Fields, "ExpirationYear")))
            {
                df.Value = ExpirationYear;
            }
            if (null != (df = GetDataField(mgr.Fields, "NameOnCard")))
            {
                df.Value = NameOnCard;
            }
            if (null != (df = GetDataField(mgr.Fields, "CreditCardAddress")))
            {
                df.Value = CCAddress;
            }
            if (null != (df = GetDataField(mgr.Fields, "CreditCardPostalCode")))
            {
                df.Value = CCPostalCode;
            }
            if (null != (df = GetDataField(mgr.Fields, "CommercialCardCode")))
            {
                df.Value = CommercialCardCode;
            }
            if (null != (df = GetDataField(mgr.Fields, "TransactionMode")))
            {
                // Written as the enum name so UpdateFromFields can match it back.
                df.Value = TxnMode.ToString();
            }

            return mgr.Fields;
        }

        /// <summary>
        /// The default mode is card-not-present, but UpdateFromFields maps unrecognised mode text
        /// to card-present. A list without a TransactionMode field therefore leaves this default,
        /// while one with unknown text switches to card-present.
        /// </summary>
        public CreditCardTxnInfo()
        {
            m_sCreditCardNum = string.Empty;
            m_iExpMonth = 0;
            // Year defaults to 2000, the same year as Consts.DefaultDate; the month default of 0
            // is not a valid month.
            m_iExpYear = Consts.DefaultDate.Year;
            m_sNameOnCard = string.Empty;
            m_sCCAddress = string.Empty;
            m_sCCPostalCode = string.Empty;
            m_sCommercialCardCode = string.Empty;
            m_eTxnMode = eTxnMode.eCardNotPresent;
            m_bCCNumIsEncrypted = true;
        }


        public string CreditCardNum
        {
            get { return m_sCreditCardNum; }
            set { m_sCreditCardNum = value; }
        }

        public int ExpirationMonth
        {
            get { return m_iExpMonth; }
            set { m_iExpMonth = value; }
        }

        public int ExpirationYear
        {
            get { return m_iExpYear; }
            set { m_iExpYear = value; }
        }

        public string NameOnCard
        {
            get { return m_sNameOnCard; }
            set { m_sNameOnCard = value; }
        }

        public string CCAddress
        {
            get { return m_sCCAddress; }
            set { m_sCCAddress = value; }
        }


        public string CCPostalCode
        {
            get { return m_sCCPostalCode; }
            set { m_sCCPostalCode = value; }
        }

        public string CommercialCardCode
        {
            get { return m_sCommercialCardCode; }
            set { m_sCommercialCardCode = value; }
        }

        public eTxnMode TxnMode
        {
            get { return m_eTxnMode; }
            set { m_eTxnMode = value; }
        }

    }
}
