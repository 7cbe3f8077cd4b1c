using System.Collections;

namespace DradeTo
{
	/// <summary>
	/// Reads and writes sales orders under /SalesOrders/SalesOrder.
	/// </summary>
	public class SalesOrderDP : CustomerTxnDP
	{
		public override bool InsertAll(ArrayList arrList)
		{
			return InsertAll(arrList, TxnType.eSalesOrder);
		}

		public override ArrayList SelectAll()
		{
			return SelectAll(TxnType.eSalesOrder);
		}
	}
}
