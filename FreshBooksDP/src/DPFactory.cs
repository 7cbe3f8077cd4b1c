/*
 * Builds FreshBooks data providers for the sync. Initialize(Core.Config) copies the login user
 * name, password and server from the data source settings into the fields. Each working Create
 * method then makes a provider and passes those values to its Initialize before returning it.
 * Invoices, estimates, payments, customers and time entries have providers, and estimates share
 * InvoiceDP with ProcessEstimates switched on. Providers copy the fields when they are created, so
 * Initialize(Core.Config) has to run first; a provider made earlier keeps the empty defaults, and
 * FreshBooksDP.Initialize then builds its address from an empty user name.
 */
#region Using declarations

using System;
using MsgLog;
using DataProvider;
using AcctObj;

#endregion

namespace FreshBooksDP
{
	/// <summary>
	/// DataProvider Factory
	/// </summary>
	public class DPFactory : DataProvider.DPFactory
	{		
		#region Protected Members
        /// <summary>
        /// Shared by every provider this factory creates; each Create method passes all four to the
        /// new provider's Initialize in the order user name, password, token, server.
        /// </summary>
        protected string m_sUserName = string.Empty;
        protected string m_sPassword = string.Empty;
        protected string m_sToken =  string.Empty;
        protected string m_sServer = string.Empty;
		#endregion
		
		#region Constructor

        public DPFactory() { }

        #endregion

        #region Public Methods
        /// <summary>
        /// Reads only the LoginInfo block of the data source; the parameterless Initialize loads
        /// nothing, so this overload is the one that fills the fields. It returns true without
        /// checking whether any value is empty.
        /// </summary>
        public override bool Initialize(Core.Config cfg)
        {
            m_sUserName = cfg.DataSource.DataLocation.LoginInfo.UserName;
            m_sPassword = cfg.DataSource.DataLocation.LoginInfo.Password;
            // An empty server is allowed: FreshBooksDP.Initialize then builds the account address
            // from the user name instead.
            m_sServer = cfg.DataSource.DataLocation.LoginInfo.Server;

            return true;
        }
        /// <summary>
        /// Inits provider factory.
        /// </summary>
        /// <returns>True if successful, false otherwise. In latter case,
        /// error message is avaialble in m_sErrorMsg.</returns>
        public override bool Initialize()
        {
            return true;
        }
        /// <summary>
        /// Closes provider factory.
        /// </summary>
        public override void Destroy()
        {
        }

        public override DataProvider.DataProvider CreateInvoiceDP()
        {
            InvoiceDP dp = new InvoiceDP();
            dp.Initialize(m_sUserName, m_sPassword, m_sToken, m_sServer);

            return dp;
        }

        /// <summary>
        /// Uses the same provider class as CreateInvoiceDP. Setting ProcessEstimates after
        /// Initialize makes SelectByModTime call estimate.list filtered on date, and makes
        /// ParseTxns read estimate elements and estimate_id.
        /// </summary>
        public override DataProvider.DataProvider CreateEstimateDP()
        {
            InvoiceDP dp = new InvoiceDP();
            dp.Initialize(m_sUserName, m_sPassword, m_sToken, m_sServer);
            dp.ProcessEstimates = true;

            return dp;
        }
 
        public override DataProvider.DataProvider CreatePaymentDP()
        {
            PaymentDP dp = new PaymentDP();
            dp.Initialize(m_sUserName, m_sPassword, m_sToken, m_sServer);

            return dp;
        }

        public override DataProvider.DataProvider CreateCustomerDP()
        {
            CustomerDP dp = new CustomerDP();
            dp.Initialize(m_sUserName, m_sPassword, m_sToken, m_sServer);

            return dp;
        }

        public override DataProvider.DataProvider CreateItemDP()
        {
            throw new Exception("The method or operation is not implemented.");
        }
        public override DataProvider.CompanyInfoDP GetCoInfoDP()
        {
            throw new Exception("The method or operation is not implemented.");
        }
        public override DataProvider.DataProvider CreateCreditMemoDP()
        {
            throw new Exception("The method or operation is not implemented.");
        }
        public override DataProvider.DataProvider CreateExpenseDP()
        {
            throw new Exception("The method or operation is not implemented.");
        }
        public override DataProvider.DataProvider CreateVendorDP()
        {
            throw new Exception("The method or operation is not implemented.");
        }
        public override DataProvider.DataProvider CreateDepositDP()
        {
            throw new Exception("The method or operation is not implemented.");
        }
        public override DataProvider.DataProvider CreateAccountDP()
        {
            throw new Exception("The method or operation is not implemented.");
        }
        public override DataProvider.DataProvider CreatePurchaseOrderDP()
        {
            throw new Exception("The method or operation is not implemented.");
        }
        public override DataProvider.DataProvider CreateEmployeeDP()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion
        #region Overriden Methods

        public override DataProvider.DataProvider CreateTimeEntryDP()
        {            
            TimeEntryDP dp = new TimeEntryDP();
            dp.Initialize(m_sUserName, m_sPassword, m_sToken, m_sServer);

            return dp;
        }
        #endregion
    }
}
