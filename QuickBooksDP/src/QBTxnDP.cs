/*
 * Serves as the abstract base for transaction data providers. Both constructors take the field
 * manager from a new Invoice, and the class holds a void-on-update flag and the last inserted
 * reference number. Subclasses must supply VoidTransaction. The nested QBTxnID combines a QBID
 * with a list of QBLineItemDetail, carrying the IDs, edit sequence and line details a void reads
 * before modifying.
 */
using System.Collections.Generic;

using AcctObj;

namespace QuickBooksDP
{
	public abstract class QBTxnDP : QuickBooksDP
	{
		protected bool m_bVoidOnUpdate;
        protected string m_sLastInsertedRefNumber = string.Empty;

		public QBTxnDP() 
		{
            m_fieldMgr = new Invoice().FieldMgr;
		}

        public QBTxnDP(bool InitDP) : base(InitDP)
        {
            m_fieldMgr = new Invoice().FieldMgr;
        }

		public bool VoidOnUpdate
		{
			get
			{
				return m_bVoidOnUpdate;
			}
			set
			{
				m_bVoidOnUpdate = value;
			}
		}
        
        public string LastInsertedRefNumber
        {
            get
            {
                return m_sLastInsertedRefNumber;
            }
        }
		
		/// <summary>
		/// QBEstimateDP implements this by treating sTxnID as a reference number.
		/// </summary>
		public abstract bool VoidTransaction(string sTxnID);
		#region subtypes

		protected class QBID
		{
			public string m_sEntityName = "";
			public string m_sTxnID = "";
			public string m_sEditSeq = "";
		}

		protected class QBLineItemDetail
		{
			public double m_dQty;
			public double m_dRate;
			public string m_sItemID = "";
		}

		protected class QBTxnID
		{
			public QBID m_id = new QBID();
			public List<QBLineItemDetail> m_listItems = new List<QBLineItemDetail>();
		}
		#endregion // subtypes
	}
}
