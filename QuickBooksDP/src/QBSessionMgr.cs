using System;
using Interop.QBFC6;

namespace QuickBooksDP
{
    /// <summary>
    /// The one session with the QuickBooks company file, shared by every provider. Each call to
    /// GetLatestMsgSetRequest gives a fresh, empty request set.
    /// </summary>
    public class QBSessionMgr
    {
        private static QBSessionMgr m_instance;
        public QBSessionManager m_SessionManager = new QBSessionManager();
        protected string m_sErrorMsg = "";
        protected bool m_bIsQBOE = false;

        public static QBSessionMgr Instance()
        {
            if (m_instance == null)
                m_instance = new QBSessionMgr();
            return m_instance;
        }

        public static void DestroyInstance()
        {
            m_instance = null;
        }

        /// <summary>
        /// Opens the session on the company file; false, with ErrorMsg set, when it cannot.
        /// </summary>
        public bool OpenConnection(string coFile, string appName, bool isQBOE)
        {
            m_bIsQBOE = isQBOE;
            try
            {
                m_SessionManager.OpenCompanyFile(coFile);
            }
            catch (Exception ex)
            {
                m_sErrorMsg = String.Format("{0} could not open the company file \"{1}\": {2}", appName, coFile, ex.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Ends the session; the company file keeps what the session wrote.
        /// </summary>
        public void CloseConnection()
        {
            m_SessionManager.CloseCompanyFile();
        }

        public IMsgSetRequest GetLatestMsgSetRequest()
        {
            return m_SessionManager.CreateMsgSetRequest();
        }

        public string ErrorMsg
        {
            get { return m_sErrorMsg; }
        }

        public bool IsQBOE
        {
            get { return m_bIsQBOE; }
        }

        public int QBXMLMajorVer
        {
            get { return 6; }
        }
    }
}
