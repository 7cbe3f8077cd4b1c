using System.Collections;
using DataProvider;

namespace DradeTo
{
    /// <summary>
    /// Summary description for InvoiceDP.
    /// </summary>
    public class InvoiceDP : CustomerTxnDP
    {
        /// <summary>
        /// Per instance, as in the base Insert: the first Insert of each run starts from an empty
        /// list and replaces the invoices in the file.
        /// </summary>
        protected bool m_bFirstInsert = true;

        public InvoiceDP()
        {
        }
        #region Overridden Methods
        public override ArrayList SelectAll()
        {
            return SelectAll(CustomerTxnDP.TxnType.eInvoice);
        }

        public override bool InsertAll(ArrayList arrList)
        {
            return InsertAll(arrList,TxnType.eInvoice);
        }
        public override bool Insert(AcctObj.AcctObj obj)
        {
            ArrayList arrList = null;
            if(m_bFirstInsert == true)
            {
                m_bFirstInsert = false;
                arrList = new ArrayList();
            }
            else
            {
                // Later inserts reload all invoices, append, and rewrite the whole set.
                arrList = this.SelectAllWritten();
            }   

            // Insert the item to the ArrayList
            arrList.Add(obj);

            return InsertAll(arrList);
        }
        #endregion
    }
}
