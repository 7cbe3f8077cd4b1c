using AcctObj;
using System.Collections;

namespace CustomSyncProcessor
{
	/// <summary>
	/// Summary description for InvoiceDP.
	/// </summary>
	public class InvoiceDP:CustomDP
	{
		/// <summary>
		/// Reports success for every invoice without storing it.
		/// </summary>
		public override bool Insert(AcctObj.AcctObj obj)
		{
			bool bRet = true;
			return bRet;
		}

		/// <summary>
		/// Returns a new empty list on each call, so no invoices come from this source.
		/// </summary>
		public override ArrayList SelectAll()
		{
			ArrayList arrObj = new ArrayList();
			return arrObj;
		}
		public override bool UpdateSyncStatus(AcctObj.AcctObj obj)
		{
			bool bRet = true;
			return bRet;
		}
	}
}
