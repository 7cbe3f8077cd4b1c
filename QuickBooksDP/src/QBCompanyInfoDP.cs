/*
 * Reads company details, host product details and a few preferences from the open QuickBooks
 * company file, sending a new request on the shared session's message set for each. GetCompanyInfo
 * is the only method that fills the cached fields: the company name, the company file name and the
 * CoInfo object. GetCompanyName and GetCoDataFileName call it only while their cached value is
 * still empty, and SelectAll calls it every time. GetCompanyAddress, UsesClasses, the two
 * preference properties and GetDetailedInfo each send their own query and cache nothing.
 * ProdDetails holds the product name, version parts and country that GetDetailedInfo returns.
 */
using System;
using System.Collections;
using System.Xml.XPath;

namespace QuickBooksDP
{
    public class QBCompanyInfoDP : DataProvider.CompanyInfoDP
    {
        /// <summary>
        /// Cached company file name, filled by GetCompanyInfo from the session manager; an empty
        /// string means it has not been loaded yet.
        /// </summary>
        protected string      m_sCoDataFileName = "";
        /// <summary>
        /// Cached company name; an empty string marks it as not loaded and causes the next
        /// GetCompanyName call to query QuickBooks.
        /// </summary>
        protected string      m_sCoName = "";
        /// <summary>
        /// A single CoInfo instance that GetCompanyInfo overwrites field by field on each
        /// successful call.
        /// </summary>
        protected AcctObj.CoInfo    m_coInfo = new AcctObj.CoInfo();

        public QBCompanyInfoDP() : base()
        {
        }

        public QBCompanyInfoDP(bool InitDP)  : base(InitDP)
        {
        }

        /// <summary>
        /// Loads lazily: a call made while the cache is empty sends a company query, and later
        /// calls return the cached name. If that query fails, the empty string is returned and
        /// ErrorMsg holds the reason.
        /// </summary>
        public override string GetCompanyName()
        {
            if ("" == m_sCoName )
                GetCompanyInfo();

            return m_sCoName;
        }

        /// <summary>
        /// Always queries the company again before returning a one-element list holding m_coInfo.
        /// The result of GetCompanyInfo is not checked, so after a failed query the list still
        /// holds m_coInfo with whatever values it had before.
        /// </summary>
        public override ArrayList SelectAll()
        {
            ArrayList al = new ArrayList();

            GetCompanyInfo();
            al.Add(m_coInfo);

            return al;
        }

        /// <summary>
        /// This retrieves data stored in the CompanyRet section of requests to QuickBooks
        /// Remember that a CompanyRet section is returned in many requests to QuickBooks (i.e. BillQueryRq)
        /// </summary>
        protected bool GetCompanyInfo()
        {
            QBSessionMgr                sessMgr = QBSessionMgr.Instance();
            Interop.QBFC6.IMsgSetRequest  msgReq  = sessMgr.GetLatestMsgSetRequest();

            //--------- We are asking for data from CompanyRet section ---------
            msgReq.AppendCompanyQueryRq();

            Interop.QBFC6.IMsgSetResponse msgResp = sessMgr.m_SessionManager.DoRequests(msgReq);
            Interop.QBFC6.IResponse       response = msgResp.ResponseList.GetAt(0);
            
            int code = response.StatusCode;
            if ( 0 != code ) //0=Success, anything else means error
            {
                ErrorMsg = string.Format("Error info: Detail={0}, Status={0}, Code={1}",
                   response.Detail, Convert.ToString(response.StatusCode),
                   response.StatusSeverity);

                return false;
            }

            // No null check follows this cast, so a success status is taken to mean that Detail is
            // an ICompanyRet.
            Interop.QBFC6.ICompanyRet companyInfo = response.Detail as Interop.QBFC6.ICompanyRet;

            // CompanyName is read without the presence check that the optional fields below get.
            m_sCoName = companyInfo.CompanyName.GetValue();

            // The file name comes from the session manager, not from the company response.
            m_sCoDataFileName = sessMgr.m_SessionManager.GetCurrentCompanyFileName();

            m_coInfo.CoName       = m_sCoName;

            // Each optional field is copied only when present. Because m_coInfo is reused, an
            // absent field keeps the value from an earlier call or the CoInfo default.
            if( null != companyInfo.LegalCompanyName )
                m_coInfo.LegalName    = companyInfo.LegalCompanyName.GetValue();

            if( null != companyInfo.Phone )
                m_coInfo.Phone        = companyInfo.Phone.GetValue();

            if(null != companyInfo.Fax )
                m_coInfo.Fax          = companyInfo.Fax.GetValue();

            if(null != companyInfo.Email )
                m_coInfo.Email        = companyInfo.Email.GetValue();

            if(null != companyInfo.CompanyWebSite )
                m_coInfo.WebUrl       = companyInfo.CompanyWebSite.GetValue();

            if(null != companyInfo.EIN )
                m_coInfo.EIN          = companyInfo.EIN.GetValue();
            
            if(null != companyInfo.SSN )
                m_coInfo.SSN          = companyInfo.SSN.GetValue();
            
            if (null != companyInfo.Address)
            {
                if(null != companyInfo.Address.Addr1 )
                    m_coInfo.Address.Addr1 = companyInfo.Address.Addr1.GetValue();

                if(null != companyInfo.Address.Addr2 )
                    m_coInfo.Address.Addr2 = companyInfo.Address.Addr2.GetValue();

                if(null != companyInfo.Address.Addr3 )
                    m_coInfo.Address.Addr3 = companyInfo.Address.Addr3.GetValue();
 
                if(null != companyInfo.Address.City )
                    m_coInfo.Address.City  = companyInfo.Address.City.GetValue();
                   
                if(null != companyInfo.Address.State )
                        m_coInfo.Address.State = companyInfo.Address.State.GetValue();

                if(null != companyInfo.Address.PostalCode )
                        m_coInfo.Address.Zip   = companyInfo.Address.PostalCode.GetValue();
                
                if(null != companyInfo.Address.Country )
                    m_coInfo.Address.Country  = companyInfo.Address.Country.GetValue();
            }

            return true;
        }

        /// <summary>
        /// Builds a multi-line address from a fresh company query and leaves the cached fields
        /// untouched. For example, with the name requested, Addr1 "1 Main St", no Addr2, City
        /// "Springfield", State "IL" and PostalCode "62701", the result is the name, a CRLF, "1
        /// Main St", a CRLF, then "Springfield, IL  62701", with two spaces before the postal code
        /// and no trailing line break.
        /// </summary>
        public override string GetCompanyAddress(bool bIncludeCoName)
        {
            string   sCompanyInfo = "";

            QBSessionMgr                sessMgr = QBSessionMgr.Instance();
            Interop.QBFC6.IMsgSetRequest  msgReq  = sessMgr.GetLatestMsgSetRequest();

            msgReq.AppendCompanyQueryRq();

            Interop.QBFC6.IMsgSetResponse msgResp = sessMgr.m_SessionManager.DoRequests(msgReq);
            Interop.QBFC6.IResponse       response = msgResp.ResponseList.GetAt(0);
            
            int code = response.StatusCode;
            if ( 0 != code ) //0=Success, anything else means error
            {
                ErrorMsg = string.Format("Error info: Detail={0}, Status={0}, Code={1}",
                   response.Detail, Convert.ToString(response.StatusCode),
                   response.StatusSeverity);

                // An error also returns the empty string, so only ErrorMsg tells a failed query
                // apart from an empty result.
                return "";
            }

            Interop.QBFC6.ICompanyRet companyInfo = response.Detail as Interop.QBFC6.ICompanyRet;

            if (bIncludeCoName)
                sCompanyInfo = companyInfo.CompanyName.GetValue() + "\r\n";

            // As in GetCompanyInfo, the address and each of its lines are optional; a missing
            // City, State or PostalCode is left blank.
            if (null == companyInfo.Address)
                return sCompanyInfo;

            if (null != companyInfo.Address.Addr1)
                sCompanyInfo = sCompanyInfo + companyInfo.Address.Addr1.GetValue() + "\r\n";

            if (null != companyInfo.Address.Addr2)
                sCompanyInfo = sCompanyInfo + companyInfo.Address.Addr2.GetValue() + "\r\n";

            // The city line is appended whenever an address exists. With City, State and
            // PostalCode all missing, it comes out as a comma, a space and two more spaces.
            sCompanyInfo = sCompanyInfo + String.Format("{0}, {1}  {2}",
                                        null == companyInfo.Address.City ? "" : companyInfo.Address.City.GetValue(),
                                        null == companyInfo.Address.State ? "" : companyInfo.Address.State.GetValue(),
                                        null == companyInfo.Address.PostalCode ? "" : companyInfo.Address.PostalCode.GetValue());

            return sCompanyInfo;
        }

        /// <summary>
        /// Follows the same lazy pattern as GetCompanyName and shares the one company query, so
        /// calling either method fills both caches.
        /// </summary>
        public string GetCoDataFileName()
        {
            if ( "" == m_sCoDataFileName )
                GetCompanyInfo();

            return m_sCoDataFileName;
        }

        /// <summary>
        /// Sends a preferences query on every call and reads the class-tracking flag from the
        /// accounting preferences. The method returns false both when class tracking is off and
        /// when the query fails; ErrorMsg is set only on failure.
        /// </summary>
        public bool UsesClasses()
        {
            QBSessionMgr                sessMgr = QBSessionMgr.Instance();
            Interop.QBFC6.IMsgSetRequest  msgReq  = sessMgr.GetLatestMsgSetRequest();

            msgReq.AppendPreferencesQueryRq();

            Interop.QBFC6.IMsgSetResponse msgResp = sessMgr.m_SessionManager.DoRequests(msgReq);
            Interop.QBFC6.IResponse       response = msgResp.ResponseList.GetAt(0);
            
            int code = response.StatusCode;
            if ( 0 != code ) //0=Success, anything else means error
            {
                ErrorMsg = string.Format("Error info: Detail={0}, Status={0}, Code={1}",
                   response.Detail, Convert.ToString(response.StatusCode),
                   response.StatusSeverity);

                return false;
            }

            Interop.QBFC6.IPreferencesRet prefs = response.Detail as Interop.QBFC6.IPreferencesRet;

            return prefs.AccountingPreferences.IsUsingClassTracking.GetValue();
        }

        /// <summary>
        /// Returns the inventory flag from the purchases and vendors preferences, so purchase
        /// orders count as enabled whenever inventory is in use. Each get sends a new request, and
        /// a failed query reads as false.
        /// </summary>
        public bool POsEnabled
        {
            get
            {
                QBSessionMgr                sessMgr = QBSessionMgr.Instance();
                Interop.QBFC6.IMsgSetRequest  msgReq  = sessMgr.GetLatestMsgSetRequest();

                msgReq.AppendPreferencesQueryRq();

                Interop.QBFC6.IMsgSetResponse msgResp = sessMgr.m_SessionManager.DoRequests(msgReq);
                Interop.QBFC6.IResponse       response = msgResp.ResponseList.GetAt(0);
            
                int code = response.StatusCode;
                if ( 0 != code ) //0=Success, anything else means error
                {
                    ErrorMsg = string.Format("Error info: Detail={0}, Status={0}, Code={1}",
                        response.Detail, Convert.ToString(response.StatusCode),
                        response.StatusSeverity);

                    return false;
                }

                Interop.QBFC6.IPreferencesRet prefs = response.Detail as Interop.QBFC6.IPreferencesRet;

                return prefs.PurchasesAndVendorsPreferences.IsUsingInventory.GetValue();
            }
        }

        /// <summary>
        /// Decides by presence alone: sales tax counts as enabled when the response includes a
        /// SalesTaxPreferences block, and none of its values are read.
        /// </summary>
        public bool SalesTaxEnabled
        {
            get
            {
                QBSessionMgr                sessMgr = QBSessionMgr.Instance();
                Interop.QBFC6.IMsgSetRequest  msgReq  = sessMgr.GetLatestMsgSetRequest();

                msgReq.AppendPreferencesQueryRq();

                Interop.QBFC6.IMsgSetResponse msgResp = sessMgr.m_SessionManager.DoRequests(msgReq);
                Interop.QBFC6.IResponse       response = msgResp.ResponseList.GetAt(0);
           
                int code = response.StatusCode;
                if ( 0 != code ) //0=Success, anything else means error
                {
                    ErrorMsg = string.Format("Error info: Detail={0}, Status={0}, Code={1}",
                        response.Detail, Convert.ToString(response.StatusCode),
                        response.StatusSeverity);

                    return false;
                }

                Interop.QBFC6.IPreferencesRet prefs = response.Detail as Interop.QBFC6.IPreferencesRet;

                return (null != prefs.SalesTaxPreferences);
            }
        }

        /// <summary>
        /// Sends a host query and copies the product name, major and minor version, and country
        /// into a new ProdDetails. It returns null on error, so callers must check the result
        /// before using it.
        /// </summary>
        public ProdDetails GetDetailedInfo()
        {
            ProdDetails      pd = new ProdDetails();

            QBSessionMgr                SessMgr  = QBSessionMgr.Instance();
            Interop.QBFC6.IMsgSetRequest  req      = SessMgr.GetLatestMsgSetRequest();
            req.AppendHostQueryRq();

            Interop.QBFC6.IMsgSetResponse resp     = SessMgr.m_SessionManager.DoRequests(req);
            Interop.QBFC6.IResponse       response = resp.ResponseList.GetAt(0);
            
            int code = response.StatusCode;
            if ( 0 != code ) //0=Success, anything else means error
            {
                ErrorMsg = string.Format("Error info: Detail={0}, Status={0}, Code={1}",
                    response.Detail, Convert.ToString(response.StatusCode),
                    response.StatusSeverity);

                return null;
            }

            Interop.QBFC6.IHostRet     hostDetails = response.Detail as Interop.QBFC6.IHostRet;

            pd.ProductName = hostDetails.ProductName.GetValue();
            pd.MajorVer    = hostDetails.MajorVersion.GetValue();
            pd.MinorVer    = hostDetails.MinorVersion.GetValue();
            pd.Country     = hostDetails.Country.GetValue();

            return pd;
        }
    }

    /// <summary>
    /// Holds the host product details; all four values start as empty strings rather than null.
    /// </summary>
    public class ProdDetails
    {
        protected string m_sProdName  = string.Empty;
        protected string m_sMajorVer  = string.Empty;
        protected string m_sMinorVer  = string.Empty;
        protected string m_sCountry   = string.Empty;



        public string ProductName
        {
            get { return m_sProdName;  }
            set { m_sProdName = value; }
        }

        public string MajorVer
        {
            get { return m_sMajorVer;  }
            set { m_sMajorVer = value; }
        }

        public string MinorVer
        {
            get { return m_sMinorVer;  }
            set { m_sMinorVer = value; }
        }
        
        public string Country
        {
            get { return m_sCountry;   }
            set { m_sCountry = value;  }
        }
        
        /// <summary>
        /// Looks for the substring "Pro" in the product name with a case-sensitive match, so a
        /// product name that is still empty gives false.
        /// </summary>
        public bool IsQBProEdition()
        {
            return m_sProdName.Contains("Pro");
        }
    }
}
