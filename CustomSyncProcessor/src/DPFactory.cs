/*
 * Factory for the custom data providers. Initialize(Config) stores the login user name, password
 * and token from the configured data location. Each supported Create method builds a new provider,
 * passes those three values to its Initialize, and returns it. Invoice, customer and time-entry
 * providers are built this way. Call Initialize(Config) before any Create method, or the providers
 * receive empty credentials.
 */
using System;
using DataProvider;
using Core;

namespace CustomSyncProcessor
{
	public class DPFactory:DataProvider.DPFactory
	{
		protected string m_sUserName = string.Empty;
		protected string m_sPassword = string.Empty;
		protected string m_sToken    = string.Empty;

		/// <summary>
		/// Always reports success. The values are stored as given, so empty entries in the config
		/// reach the providers as empty strings.
		/// </summary>
		public override bool Initialize(Core.Config cfg)
		{
			m_sUserName = cfg.DataSource.DataLocation.LoginInfo.UserName;
			m_sPassword = cfg.DataSource.DataLocation.LoginInfo.Password;
			m_sToken    = cfg.DataSource.DataLocation.LoginInfo.Token;
			return true;
		}

		/// <summary>
		/// This overload sets nothing, so if only it is called the credentials keep their empty
		/// defaults.
		/// </summary>
		public override bool Initialize()
		{
			return true;
		}

		public override void Destroy()
		{
		}

		public override DataProvider.DataProvider CreateInvoiceDP()
		{
			// Every call returns a fresh instance. Providers share nothing except the credential
			// strings passed in from the most recent Initialize(Config).
			InvoiceDP objDP = new InvoiceDP();
			objDP.Initialize( m_sUserName, m_sPassword, m_sToken );
			return objDP;
		}

		public override DataProvider.DataProvider CreateEstimateDP()
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public override DataProvider.DataProvider CreateCustomerDP()
		{
			CustomerDP objDP = new CustomerDP();
			objDP.Initialize( m_sUserName, m_sPassword, m_sToken );
			return objDP;
		}

		public override DataProvider.DataProvider CreateItemDP()
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public override DataProvider.CompanyInfoDP GetCoInfoDP()
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public override DataProvider.DataProvider CreateCreditMemoDP()
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public override DataProvider.DataProvider CreateExpenseDP()
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public override DataProvider.DataProvider CreateVendorDP()
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public override DataProvider.DataProvider CreateDepositDP()
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public override DataProvider.DataProvider CreateAccountDP()
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public override DataProvider.DataProvider CreatePurchaseOrderDP()
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public override DataProvider.DataProvider CreateEmployeeDP()
		{
			throw new System.Exception("The method or operation is not implemented.");
		}

		public override DataProvider.DataProvider CreateTimeEntryDP()
		{
			// Same pattern as the invoice and customer providers: a new instance holding the
			// credentials from the last Initialize(Config) call.
			TimeEntryDP objDP = new TimeEntryDP();
			objDP.Initialize( m_sUserName, m_sPassword, m_sToken );
			return objDP;
		}
	}
}
