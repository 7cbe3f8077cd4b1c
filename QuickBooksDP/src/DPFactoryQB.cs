/*
 * Acts as the QuickBooks factory behind the DPFactory contract. Initialize opens a connection
 * through the QBSessionMgr singleton and, for desktop sessions, fills in the company file and name
 * from the open company. Each Create or Get method then returns a new data provider built on that
 * shared session. Destroy closes the connection and discards the singleton. CoFile, CoName,
 * AppName and IsQBOE must be set before Initialize, because they are passed to OpenConnection and
 * decide which checks run.
 */
using System;
using DataProvider;
using Interop.QBFC6;
using AcctObj;
using MsgLog;

namespace QuickBooksDP
{
    public class DPFactoryQB : DPFactory
    {
        #region Member Variables
        /// <summary>
        /// Company file path handed to OpenConnection. On a desktop session, if this or CoName is
        /// empty, Initialize overwrites it with the file name reported by the connected company.
        /// </summary>
        protected string m_sCoFile = string.Empty;
        protected string m_sCoName = string.Empty;
        protected string m_sAppName = string.Empty;
        /// <summary>
        /// Selects the QBOE mode of OpenConnection. When true, Initialize skips the company lookup
        /// and the blank-name and blank-app-name checks entirely.
        /// </summary>
        protected bool m_bIsQBOE = false;
        #endregion

        public DPFactoryQB() : base() { }

        #region Exposed Properties

        public string CoFile
        {
            get { return m_sCoFile; }
            set { m_sCoFile = value; }
        }


        public string CoName
        {
            get { return m_sCoName; }
            set { m_sCoName = value; }
        }


        public string AppName
        {
            get { return m_sAppName; }
            set { m_sAppName = value; }
        }


        public bool IsQBOE
        {
            get { return m_bIsQBOE; }
            set { m_bIsQBOE = value; }
        }
        #endregion

        #region DPFactory Members

        /// <summary>
        /// Open the connection to QuickBooks
        /// </summary>
        public override bool Initialize()
        {
            QBCompanyInfoDP QBCoDP;

            try {
                // The connection is opened before any validation, so a blank AppName is still
                // passed to OpenConnection and only rejected afterwards. A false result becomes
                // InitFailed so the catch below can swap in the session manager's own error text.
                if (!QBSessionMgr.Instance().OpenConnection(m_sCoFile, m_sAppName, m_bIsQBOE)) {
                    throw new InitFailed();
                }

                if (false == m_bIsQBOE) {
                    // If either value is missing, both are replaced, even one the caller supplied.
                    // For example, CoName set and CoFile blank ends with CoName taken from
                    // QuickBooks instead of the caller's string.
                    if (("" == m_sCoName) || ("" == m_sCoFile)) {
                        QBCoDP = new QBCompanyInfoDP();
                        m_sCoFile = QBCoDP.GetCoDataFileName();
                        m_sCoName = QBCoDP.GetCompanyName();

                        // Still blank after querying the open company means the session could not
                        // report it, so initialization fails with false.
                        if (("" == m_sCoName) || ("" == m_sCoFile)) {
                            MsgLog.MsgLog.AddMessage(@"Error: DBFactoryQB.Initialize called w/ at least 1 of 
                                                m_sCoName or m_sCoFile set to a blank string");
                            return false;
                        }
                    }

                    // Checked only for desktop sessions, and only after the connection is already
                    // open.
                    if ("" == m_sAppName) {
                        MsgLog.MsgLog.AddMessage(@"Error: DBFactoryQB.Initialize called w/ m_sAppName set to a 
                                                blank string");
                        return false;
                    }
                }
            } catch (InitFailed initEx) {
                // The replacement exception is thrown from inside a catch clause, so the general
                // catch below does not handle it. Callers see an exception when the connection
                // cannot open, but get false for any other failure.
                MsgLog.MsgLog.AddMessage(String.Format("init failed exception thrown - details: {0}", initEx.Message));
                // Return the QB session mgr err message, rather than the default init failed message (which doesn't contain as much info in this scenario)
                throw new Exception(QBSessionMgr.Instance().ErrorMsg);
            } catch (Exception ex) {
                MsgLog.MsgLog.AddMessage(ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Close the connection to QuickBooks
        /// </summary>
        public override void Destroy()
        {
            // CloseConnection runs on the current instance before DestroyInstance discards it.
            QBSessionMgr.Instance().CloseConnection();
            QBSessionMgr.DestroyInstance();
        }

        /// <summary>
        /// Create a journal entry dataprovider for adding journal entries
        /// </summary>
        public override DataProvider.DataProvider CreateJournalEntryDP()
        {
            // Each Create method builds a new provider per call, passing the inherited InitDP
            // value unchanged. Nothing is cached, so two calls give two independent providers.
            return new JournalEntryDP(InitDP);
        }

        public override DataProvider.DataProvider CreateItemSalesTaxDP()
        {
            return new QBItemSalesTaxDP(InitDP);
        }

        public override DataProvider.DataProvider CreateInvoiceDP()
        {
            QBInvoiceDP invDP = new QBInvoiceDP(InitDP);
            // Invoice providers from this factory are always created with VoidOnUpdate turned off.
            invDP.VoidOnUpdate = false;

            return invDP;
        }

        public override DataProvider.DataProvider CreatePaymentDP()
        {
            return new QBPaymentDP(InitDP);
        }

        public override DataProvider.DataProvider CreateEstimateDP()
        {
            return new QBEstimateDP(InitDP);
        }

        public override DataProvider.DataProvider CreateClassDP()
        {
            return new QBClassDP(InitDP);
        }

        public override DataProvider.DataProvider CreateCustomerDP()
        {
            return new QBCustomerDP(InitDP);
        }

        public override DataProvider.DataProvider CreateItemDP()
        {
            return new QBItemDP(InitDP);
        }

        public override CompanyInfoDP GetCoInfoDP()
        {
            return new QBCompanyInfoDP(InitDP);
        }

        public override DataProvider.DataProvider CreateCreditMemoDP()
        {
            return new QBCreditMemoDP(InitDP);
        }

        public override DataProvider.DataProvider CreateExpenseDP()
        {
            return new QBExpenseDP(InitDP);
        }

        public override DataProvider.DataProvider CreateVendorDP()
        {
            return new QBVendorDP(InitDP);
        }

        public override DataProvider.DataProvider CreateDepositDP()
        {
            return new QBDepositDP(InitDP);
        }

        public override DataProvider.DataProvider CreateAccountDP()
        {
            return new QBAccountDP(InitDP);
        }

        public override DataProvider.DataProvider CreatePurchaseOrderDP()
        {
            return new QBPurchaseOrderDP(InitDP);
        }

        public override DataProvider.DataProvider CreateTimeEntryDP()
        {
            return new TimeTrackingDP(InitDP);
        }

        /// <summary>
        /// Declared without override, so this method is reachable only through a DPFactoryQB
        /// reference, not through the DPFactory contract.
        /// </summary>
        public DataProvider.DataProvider CreateEntityDP()
        {
            return new EntityDP(InitDP);
        }

        public override DataProvider.DataProvider CreateEmployeeDP()
        {
            return new QBEmployeeDP(InitDP);
        }

        public override DataProvider.DataProvider CreateSalesOrderDP()
        {
            return new SalesOrderDP(InitDP);
        }

        public override DataProvider.DataProvider CreateSalesReceiptDP()
        {
            return new SalesReceiptDP(InitDP);
        }

        public override DataProvider.DataProvider CreateCreditCardDP()
        {
            return new QBCreditCardDP(InitDP);
        }

        public override DataProvider.DataProvider CreateCheckDP()
        {
            return new QBCheckDP(InitDP);
        }

        public override DataProvider.DataProvider CreateVendorCreditDP()
        {
            return new VendorCreditDP(InitDP);
        }
        public override DataProvider.DataProvider CreateCoInfoDP()
        {
            // Unlike GetCoInfoDP above, this builds the company-info provider with its
            // parameterless constructor instead of passing InitDP.
            return new QBCompanyInfoDP();
        }
        #endregion
    }
}
