/*
 * Sync manager built on SyncMgrAF that hands the UI form to the base constructor and leaves the
 * sync run and the source selection to the base class unchanged.
 */
using SyncMgr;
using System.Collections;

namespace CustomSyncProcessor
{
	/// <summary>
	/// Summary description for CustomSyncMgr.
	/// </summary>
	public class CustomSyncMgr:SyncMgrAF
	{
		public CustomSyncMgr(SyncMgr.SyncUI frm):base(frm)
		{
		}

		public override bool SyncData()
		{
			return base.SyncData ();
		}

		public override ArrayList SelectDataFromSrc()
		{
			return base.SelectDataFromSrc();
		}
	}
}
