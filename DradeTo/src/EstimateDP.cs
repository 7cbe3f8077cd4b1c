using System.Xml.XPath;
using System.Collections;

namespace DradeTo
{
	/// <summary>
	/// Summary description for EstimateDP.
	/// </summary>
	public class EstimateDP : CustomerTxnDP
	{
		/// <summary>
		/// Read-only here: no InsertAll override for estimates.
		/// </summary>
		public EstimateDP():base()
		{
		}

		public override ArrayList SelectAll()
		{
			return SelectAll(TxnType.eEstimate);
        }
	}
}
