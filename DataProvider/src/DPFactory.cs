/*
 * Maps an operation type to a concrete DataProvider, with derived factories supplying the per-type
 * creators. CreateDP switches on eOperationType and hands off to exactly one Create*DP method. The
 * abstract creators must be written by every concrete factory. The virtual ones throw unless a
 * derived factory overrides them. Initialize(Config) by default ignores the config and calls the
 * parameterless Initialize.
 */
using System;
using Core;

namespace DataProvider
{
	abstract public class DPFactory
	{
		/// <summary>
		/// Defaults to true and is only stored and exposed through InitDP; nothing in this class
		/// reads it.
		/// </summary>
		protected bool		m_bInitDP = true;
		public bool InitDP { get { return m_bInitDP; } set { m_bInitDP = value; } }

		public DPFactory()
		{
		}

		/// <summary>
		/// Override this to use values from cfg; the base version discards cfg and returns whatever
		/// the derived Initialize() returns.
		/// </summary>
		public virtual bool Initialize( Core.Config cfg )
		{
			return Initialize();
		}


		/// <summary>
		/// The following 2 fxns must be implemented by a derived 
		/// DataProvider implementation, in order to be correct
		/// </summary>
		/// <returns></returns>
		public abstract bool Initialize(  );
		public abstract void Destroy();

		/// <summary>
		/// Create various provider types. DPs must be overridden, if the object
		/// to create is supported in the datasource being used.
		/// </summary>
		/// <returns></returns>
		public DataProvider CreateDP( eOperationType eOp )
		{
			DataProvider dp = null;
			// Exceptions raised by a creator pass through unchanged. For example, eCheck on a
			// factory that does not override CreateCheckDP throws NotImplementedException with the
			// text "DPFactory.CreateCheckDP()".
			switch( eOp )
			{
				case eOperationType.eAccount:
					dp = CreateAccountDP();
					break;
				case eOperationType.eCheck:
					dp = CreateCheckDP();
					break;
				case eOperationType.eCreditCardEntry:
					dp = CreateCreditCardDP();
					break;
				case eOperationType.eCreditMemo:
					dp = CreateCreditMemoDP();
					break;
				case eOperationType.eCustomer:
					dp = CreateCustomerDP();
					break;
                case eOperationType.eDeposit:
                    dp = CreateDepositDP();
                    break;
				case eOperationType.eEmployee:
					dp = CreateEmployeeDP();
					break;
				case eOperationType.eEstimate:
					dp = CreateEstimateDP();
					break;
				case eOperationType.eExpense:
					dp = CreateExpenseDP();
					break;
				case eOperationType.eInvoice:
					dp = CreateInvoiceDP();
					break;
				case eOperationType.eItem:
					dp = CreateItemDP();
					break;
				case eOperationType.eJournalEntry:
					dp = CreateJournalEntryDP();
					break;
				case eOperationType.ePayment:
					dp = CreatePaymentDP();
					break;
				case eOperationType.ePurchaseOrder:
					dp = CreatePurchaseOrderDP();
					break;
				case eOperationType.eSalesOrder:
					dp = CreateSalesOrderDP();
					break;
				case eOperationType.eSalesReceipt:
					dp = CreateSalesReceiptDP();
					break;
				// The enum name and the creator name differ here: eSalesTaxItem is served by
				// CreateItemSalesTaxDP.
				case eOperationType.eSalesTaxItem:
					dp = CreateItemSalesTaxDP();
					break;
				case eOperationType.eVendor:
					dp = CreateVendorDP();
					break;
				case eOperationType.eVendorCredit:
					dp = CreateVendorCreditDP();
					break;
				// eCoInfo is routed to the virtual CreateCoInfoDP, not to the abstract
				// GetCoInfoDP. A factory that only implements GetCoInfoDP therefore still throws
				// here.
				case eOperationType.eCoInfo:
					dp = CreateCoInfoDP();
					break;
                case eOperationType.eTimeEntries:
                    dp = CreateTimeEntryDP();
                    break;
				case eOperationType.eNull:
				// eNull and any value not listed above are logged and then thrown, so callers
				// never receive null for an unsupported type.
				default:
					string sMsg = string.Format( "trying to create dp of type: {0} via CreateDP", EnumStr.eOperationTypeToString( eOp ) );
					MsgLog.MsgLog.AddMessage( sMsg );
					throw new Exception(sMsg); 
			}
			// The creator's result is returned as produced, with no null check.
			return dp;
		}

        /// <summary>
        /// The creators from here through CreateJournalEntryDP throw a plain Exception, while the
        /// later ones throw NotImplementedException. A caller catching only NotImplementedException
        /// will miss the first group.
        /// </summary>
        public virtual DataProvider CreateTimeEntryDP()
        {
			throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// No eOperationType case in CreateDP leads here, so only direct calls reach this creator.
        /// </summary>
        public virtual DataProvider CreateClassDP()
        {
			throw new Exception("The method or operation is not implemented.");
        }

        public virtual DataProvider CreateEmployeeDP()
        {
			throw new Exception("The method or operation is not implemented.");
        }
        public virtual DataProvider CreateItemSalesTaxDP()
        {
			throw new Exception("The method or operation is not implemented.");
        }

        public virtual DataProvider CreateSalesOrderDP()
        {
			throw new Exception("The method or operation is not implemented.");
        }

        public virtual DataProvider CreateSalesReceiptDP()
        {
			throw new Exception("The method or operation is not implemented.");
        }

        public virtual DataProvider CreatePaymentDP()
        {
			throw new Exception("The method or operation is not implemented.");
        }

        public virtual DataProvider CreateJournalEntryDP()
        {
			throw new Exception("The method or operation is not implemented.");
        }

        public virtual DataProvider CreateCreditCardDP()
        {
            throw new NotImplementedException( "DPFactory.CreateCreditCardDP" );
        }

        public virtual DataProvider CreateCheckDP()
        {
            throw new NotImplementedException("DPFactory.CreateCheckDP()");
        }

        public virtual DataProvider CreateVendorCreditDP()
		{
			throw new NotImplementedException( "DPFactory.CreateVendorCreditDP()" );
		}

        public virtual DataProvider CreateCoInfoDP()
        {
			throw new NotImplementedException( "DPFactory.CreateCoInfoDP()" );
        }

		/// <summary>
		/// The following fxns must be implemented by any derived DataProvider implementation,
		/// in order to be correct
		/// </summary>
		/// <returns></returns>
		abstract public DataProvider CreateInvoiceDP();

		/// <summary>
		/// Each abstract creator below is dispatched from CreateDP and must return a working
		/// provider for its type.
		/// </summary>
		abstract public DataProvider CreateEstimateDP();

		abstract public DataProvider CreateCreditMemoDP();

        abstract public DataProvider CreateCustomerDP();
		
        abstract public DataProvider CreateVendorDP();

        abstract public DataProvider CreateItemDP();

        abstract public DataProvider CreateExpenseDP();

        abstract public DataProvider CreateDepositDP();

        abstract public DataProvider CreateAccountDP();

        abstract public DataProvider CreatePurchaseOrderDP();

        /// <summary>
        /// Returns the provider typed as CompanyInfoDP, so GetCompanyName and GetCompanyAddress are
        /// available without a cast; CreateDP never calls it.
        /// </summary>
        abstract public CompanyInfoDP GetCoInfoDP();
	}
}
