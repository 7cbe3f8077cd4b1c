using AcctObj;

namespace CustomSyncProcessor
{
	/// <summary>
	/// Summary description for CustomerDP.
	/// </summary>
	public class CustomerDP:CustomDP
	{
		/// <summary>
		/// Accepts every customer without storing it; Select and SelectAll still throw.
		/// </summary>
		public override bool Insert(AcctObj.AcctObj obj)
		{
			return true;
		}
		public override bool UpdateSyncStatus(AcctObj.AcctObj obj)
		{
			return true;
		}
	}
}
