/*
 * Enumerations shared across Core that name operation kinds, data providers, data-location kinds
 * and scheduling choices; each includes an eNull member.
 */
#region Custom Enums

namespace Core
{
	#region eOperation
	public enum eOperationType
	{
		eNull,
		eInvoice,
		eSalesReceipt,
		eSalesOrder,
		eEstimate,
		eCreditMemo,
		eJournalEntry,
		ePayment,
		ePurchaseOrder,
		eDeposit,
		eCreditCardEntry,
		eEmployee,
		eCustomer,
		eVendor,
		eSalesTaxItem,
		eExpense,
		eTxnSummary,
		eCheck,
		eItem,
		eVendorCredit,
		eAccount,
		eCustom,
		eCoInfo,
		eTimeEntries,
		eQBAdd,
		eModify,
		eImport,
		ExportSalesReceipts,
	}
	#endregion

	#region eDataProvider
	/// <summary>
	/// Members number from zero in declaration order, so eNull is 3 here but 0 in eOperationType
	/// and 2 in ePeriodicType.
	/// </summary>
	public enum eDataProvider
	{
		eQuickBooks,
		eCSV,
		eDRARITECXml,
		eNull,
		eCustom,
		eFreshBooks,
		eQBOE
	}
	#endregion

	#region eDataLocationType
	public enum eDataLocationType
	{
		FTP,
		Local,
		URL,
		eNull,
		Directory
	}
	#endregion

	#region ePeriodicType
	public enum ePeriodicType
	{
		SingleRun,
		Periodic,
		eNull,
	}
	#endregion

	#region ePeriodicChoice
	public enum ePeriodicChoice
	{
		Month,
		Week,
		Day,
		eNull,
	}
	#endregion
}
#endregion
