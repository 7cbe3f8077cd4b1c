/*
 * Creates the XML-file data providers for each kind of record and points the FileManager singleton
 * at the data file they share. Set DataFile before calling Initialize: the setter passes the path
 * to FileManager at once, and Initialize refuses an empty path and passes it again. Each Create
 * method returns a new provider on every call, so per-instance state such as the first-insert
 * flags in CustomerDP and InvoiceDP starts fresh with each one.
 */
using System;
using DataProvider;
using MsgLog;

namespace DradeTo
{
	/// <summary>
	/// Summary description for DradeToFactory.
	/// </summary>
	public class DradeToFactory : DataProvider.DPFactory
	{
		public string DataFile 
		{
			get{return m_sDataFile;}
			// FileManager is a singleton, so the last path set here is the one every provider
			// uses, including those created earlier.
			set
			{
				m_sDataFile = value;
				FileManager.Instance().DataFile = m_sDataFile;
			}
		}

		protected string m_sDataFile = "";

		public override bool Initialize()
		{
			// Only the empty string is checked, which is also the field's starting value.
			if(DataFile == "")
				throw new Exception("DataFile property must be set before calling Initialize()");

			// Initialize the FileManager
			FileManager.Instance().DataFile = DataFile;

			return true;
		}

		public override void Destroy()
		{
		}

		public override DataProvider.DataProvider CreateJournalEntryDP()
		{
			return new JournalEntryDP();
		}

		public override DataProvider.DataProvider CreateEmployeeDP()
		{
			return new EmployeeDP();
		}

		public override DataProvider.DataProvider CreatePaymentDP()
		{
			return new PaymentDP();
		}

		public override DataProvider.DataProvider CreateInvoiceDP()
		{
			return new InvoiceDP();
		}

		public override DataProvider.DataProvider CreateEstimateDP()
		{
			throw new System.Exception("The method or operation is not implemented.C");
		}

		public override DataProvider.DataProvider CreateCreditMemoDP()
		{
			return new CreditMemoDP();
		}

		public override DataProvider.DataProvider CreateCustomerDP()
		{
			// A new instance per call means its first Insert starts from an empty list and
			// overwrites the stored customers.
			return new CustomerDP();
		}

		public override DataProvider.DataProvider CreateSalesReceiptDP()
		{
			return new SalesReceiptDP();
		}

		public override DataProvider.DataProvider CreateItemSalesTaxDP()
		{
			return new ItemSalesTaxDP();
		}

		public override DataProvider.DataProvider CreateVendorDP()
		{
			return new VendorDP();
		}

		public override DataProvider.DataProvider CreateItemDP()
		{
			return new ItemDP();
		}

		public override DataProvider.DataProvider CreateSalesOrderDP()
		{
			return new SalesOrderDP();
		}

        public override DataProvider.DataProvider CreateExpenseDP()
        {
            return new ExpenseDP();
        }

        public override DataProvider.DataProvider CreateDepositDP()
        {
            return new DepositDP();
        }

		public override DataProvider.DataProvider CreateAccountDP()
		{
			return new AccountDP();
		}

		public override DataProvider.DataProvider CreatePurchaseOrderDP()
		{
			return new PurchaseOrderDP();
		}

		public override CompanyInfoDP GetCoInfoDP()
		{
			throw new System.Exception("The method or operation is not implemented.K");
		}

		public override DataProvider.DataProvider CreateCreditCardDP()
		{
			return new CreditCardDP();
		}

		public override DataProvider.DataProvider CreateCheckDP()
		{
			return new CheckDP();
		}

		public override DataProvider.DataProvider CreateVendorCreditDP()
		{
			return new VendorCreditDP();
		}

		public override DataProvider.DataProvider CreateCoInfoDP()
		{
			return new CoInfoDP();
		}

		public override DataProvider.DataProvider CreateTimeEntryDP()
		{
			return new TimeEntryDP();
		}
	}
}
