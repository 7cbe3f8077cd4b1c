/*
 * Time-entry provider that returns an empty list from SelectAll and reports success for
 * sync-status updates and for PostProcess on any list.
 */
using AcctObj;
using System.Collections;

namespace CustomSyncProcessor
{
	/// <summary>
	/// Summary description for TimeEntryDP.
	/// </summary>
	public class TimeEntryDP:CustomDP
	{
		public override ArrayList SelectAll()
		{
			return new ArrayList();
		}
		public override bool UpdateSyncStatus(AcctObj.AcctObj obj)
		{
			return true;
		}
		public override bool PostProcess(ArrayList arrListObj)
		{
			return true;
		}
	}
}
