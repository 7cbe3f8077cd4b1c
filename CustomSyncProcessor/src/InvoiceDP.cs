/*
 * Invoice provider that reports every insert and sync-status update as successful and returns an
 * empty list from SelectAll, keeping the rest of CustomDP's behaviour.
 */
using AcctObj;
using System.Collections;

namespace CustomSyncProcessor
{
	/// <summary>
	/// Summary description for InvoiceDP.
	/// </summary>
	public class InvoiceDP:CustomDP
	{
		public override bool Insert(AcctObj.AcctObj obj)
		{
			return true;
		}

		public override ArrayList SelectAll()
		{
			return new ArrayList();
		}
		public override bool UpdateSyncStatus(AcctObj.AcctObj obj)
		{
			return true;
		}
	}
}
