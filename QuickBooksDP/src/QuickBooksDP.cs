/*
 * Base for QuickBooks data providers built on a QBFC session. The constructors take the
 * QBSessionMgr singleton and, unless told not to, its request message set. PerformRequests sends
 * that set and keeps the response, which GetXmlResponse can return as XML; PerformXmlRequest does
 * the same for a raw XML request. Exists is defined through the abstract GetID, so a subclass
 * supplies the lookup and inherits the existence test.
 */
using System;
using System.Collections;

using DataProvider;
using AcctObj;

using Interop.QBFC6;

namespace QuickBooksDP
{
	public abstract class QuickBooksDP : DataProvider.DataProvider
	{
        /// <summary>
        /// Shared session singleton, set by both constructors.
        /// </summary>
        protected QBSessionMgr m_session;
        /// <summary>
        /// Request set sent by PerformRequests. It is null when the bool constructor got false, so
        /// PerformRequests needs a provider built with InitDP true.
        /// </summary>
        protected IMsgSetRequest    m_requestMsgSet;
        /// <summary>
        /// Response from the last PerformRequests or PerformXmlRequest, kept for GetXmlResponse; it
        /// is null before either runs.
        /// </summary>
        protected IMsgSetResponse m_responseMsgSet;

		#region Constructor and Destructor
		public QuickBooksDP()
		{
            m_session = QBSessionMgr.Instance();
            m_requestMsgSet = m_session.GetLatestMsgSetRequest();
		}

        public QuickBooksDP(bool InitDP)
		{
            m_session = QBSessionMgr.Instance();
            if (InitDP)
                m_requestMsgSet = m_session.GetLatestMsgSetRequest();
		}
		
		#endregion
						
        public abstract bool GetID(AcctObj.AcctObj obj, out string sListID, out string sEditSeq);
		
        #region DataProvider methods
        /// <summary>
        /// Returns true exactly when GetID succeeds; the ID and edit sequence it returns are
        /// discarded.
        /// </summary>
        public override bool Exists(AcctObj.AcctObj obj)
        {
            bool exists = false;
            string sListID, sEditSeq;
            if (GetID(obj, out sListID, out sEditSeq))
                exists = true;

            return exists;
        }

        public override bool Delete(string sID)
        {
            throw new System.Exception("The method or operation is not implemented.");
        }
		
        public virtual ArrayList SelectByModTime(DateTime dtStart, DateTime dtEnd, bool bActiveOnly)
        {
            throw new NotImplementedException("base select all modified not implemented");
        }
        #endregion
		
        #region utility methods

        /// <summary>
        /// Copies FullName and ListID onto a QBFC reference, each only when it is non-null and
        /// non-empty. A null acctObj leaves the reference untouched, and an object with both values
        /// set sends both.
        /// </summary>
        protected void SetRefValue(IQBBaseRef qbRef, AcctObj.AcctObj acctObj)
        {
            if (acctObj == null)
                return;

            if (acctObj.FullName != null && "" != acctObj.FullName)
                qbRef.FullName.SetValue(acctObj.FullName);
            
            if (acctObj.ID != null && "" != acctObj.ID)
                qbRef.ListID.SetValue(acctObj.ID);
        }

        protected bool PerformRequests()
        {
            bool success = true;
            try
            {
                // roeStop makes QuickBooks stop processing the set at the first failing request.
                // Only the first response's status decides the result.
                m_requestMsgSet.Attributes.OnError = ENRqOnError.roeStop;
                m_responseMsgSet = m_session.m_SessionManager.DoRequests(m_requestMsgSet);
                IResponse response = m_responseMsgSet.ResponseList.GetAt(0);
                int statusCode = response.StatusCode;
                if (statusCode != 0)
                {
                    base.ErrorMsg = string.Format("Detail={0}", response.StatusMessage);
                    ErrorMsgVerbose = string.Format("Detail={0}, Status={1}, Code={2}", response.StatusMessage, Convert.ToString(response.StatusCode), response.StatusSeverity);
                    success = false;
                }
            }
            catch (System.Exception e)
            {					
                // Exceptions record their message and are then rethrown, so a caller sees the
                // exception rather than false.
                base.ErrorMsg = e.Message;
                success = false;
                throw e;				
            }
            return success;
        }
		
        /// <summary>
        /// Returns an empty string until a request has been performed.
        /// </summary>
        public string GetXmlResponse()
        {
            if (m_responseMsgSet != null)
                return m_responseMsgSet.ToXMLString();

            return string.Empty;
        }
        /// <summary>
        /// Sends a caller-built XML request directly through the session and reports errors the
        /// same way as PerformRequests.
        /// </summary>
        public bool PerformXmlRequest(string sXml)
        {
            bool success = true;
            try
            {
                m_requestMsgSet.Attributes.OnError = ENRqOnError.roeStop;

                m_responseMsgSet = m_session.m_SessionManager.DoRequestsFromXMLString(sXml);
            
                IResponse response = m_responseMsgSet.ResponseList.GetAt(0);
                int statusCode = response.StatusCode;
                if (statusCode != 0)
                {
                    base.ErrorMsg = string.Format("Detail={0}", response.StatusMessage);
                    ErrorMsgVerbose = string.Format("Detail={0}, Status={1}, Code={2}", response.StatusMessage, Convert.ToString(response.StatusCode), response.StatusSeverity);
                    success = false;
                }
            }
            catch (System.Exception e)
            {					
                base.ErrorMsg = e.Message;
                success = false;
                throw e;
            }
            return success;
        }

        #endregion
	}
}
