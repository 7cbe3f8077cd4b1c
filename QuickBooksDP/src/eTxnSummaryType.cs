/*
 * Names six transaction summary kinds; the members take the default values zero through five.
 */
namespace QuickBooksDP
{
	/// <summary>
	/// Transaction Types
	/// </summary>
    public enum eTxnSummaryType 
    {
        eRefundCreditCard,
        eBillPaymentCreditCard,
        eCharge,
        eLiabilityAdjustment,
        eSalesTaxPaymentCheck,
        eAccountTransfers
        
    }
}
