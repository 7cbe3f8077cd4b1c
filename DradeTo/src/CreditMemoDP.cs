/*
 * Stores credit memos by passing TxnType.eCreditMemo to the inherited CustomerTxnDP InsertAll and
 * SelectAll overloads, so they share that class's transaction code.
 */
using System.Collections;
using System.Xml.XPath;
using DataProvider;
using AcctObj;

namespace DradeTo
{
	/// <summary>
	/// Summary description for CreditMemoDP.
	/// </summary>
	public class CreditMemoDP : CustomerTxnDP
	{
		public CreditMemoDP()
		{
		}
		#region Overridden Methods
		public override bool InsertAll(ArrayList arrList)
		{
			return InsertAll(arrList,TxnType.eCreditMemo);
		}

		public override ArrayList SelectAll()
		{
			return SelectAll(TxnType.eCreditMemo);
        }
        #endregion
	}
}
