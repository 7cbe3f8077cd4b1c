/*
 * Base provider that talks to the FreshBooks XML API. Initialize stores the credentials and fixes
 * the endpoint address. ProcessRequest posts an XML request there and returns an iterator over the
 * reply, which subclasses such as InvoiceDP and PaymentDP parse into objects. Initialize has to be
 * called before ProcessRequest, since until then the address still holds the unformatted template.
 * A reply whose status is fail is turned into an exception carrying ErrorMsg, so callers get an
 * error rather than an empty result.
 */
#region Using declarations

using System;
using System.Collections;
using System.Text;
using System.IO;
using System.Xml.XPath;
using System.Net;
using MsgLog;
using DataProvider;
using AcctObj;

#endregion

namespace FreshBooksDP
{
    /// <summary>
    /// Data Provider for FreshBooks.
    /// </summary>
    public class FreshBooksDP : DataProvider.DataProvider
    {
        #region Protected Members
        protected string m_sUserName = string.Empty;
        protected string m_sPassword = string.Empty;
        protected string m_sToken = string.Empty;
        /// <summary>
        /// The {0} placeholder takes the account user name as the subdomain, and Initialize fills
        /// it in once.
        /// </summary>
        protected string m_sUri = @"https://{0}.freshbooks.com/api/2.1/xml-in";

        protected const string m_sUserAgent = @"ObnoVan";
        #endregion

        #region Public Methods
        /// <summary>
        /// DPFactory calls this right after construction, passing the values it read from the
        /// configuration.
        /// </summary>
        public void Initialize(string sUser, string sPass, string sToken, string sServer)
        {
            m_sUserName = sUser;
            m_sPassword = sPass;
            m_sToken = sToken;

            // This overwrites the field itself, so a second call finds no placeholder left and
            // keeps the first account's address. A set server address replaces it whole.
            m_sUri = string.IsNullOrEmpty(sServer) ? string.Format(m_sUri, m_sUserName) : sServer;
        }
        #endregion

        #region Protected Methods

        protected XPathNodeIterator ProcessRequest(string sRequest)
        {
            //  1. create a request stream
            HttpWebRequest request = WebRequest.Create(m_sUri) as HttpWebRequest;
            request.AllowAutoRedirect = false;
            request.UserAgent = m_sUserAgent;
            request.Method = "POST";
            request.ContentType = "application/x-www-form-urlencoded";

            ASCIIEncoding ae = new ASCIIEncoding();
            // The Basic credentials use m_sPassword as the user part and the fixed X as the
            // password part, encoded as ASCII and then Base64; m_sUserName is not sent.
            request.Headers.Add(String.Format("Authorization: Basic {0}", Convert.ToBase64String(ae.GetBytes(m_sPassword + @":X"))));

            byte[] buff = Encoding.UTF8.GetBytes(sRequest);
            // ContentLength is the UTF-8 byte count, which is larger than the string length when
            // the request holds non-ASCII characters. It is set before the request stream is
            // opened.
            request.ContentLength = buff.Length;

            using (Stream sw = request.GetRequestStream())
            {
                sw.Write(buff, 0, buff.Length);
            }

            //  2. process the request made
            XPathDocument doc;
            using (HttpWebResponse resp = request.GetResponse() as HttpWebResponse)
            {
                // The whole reply is read into the XPathDocument while the response is open, so
                // the navigator below still works after the using block disposes the response.
                doc = new XPathDocument(resp.GetResponseStream());
            }
            XPathNavigator nav = doc.CreateNavigator();
            // Moves from the document root to the top response element, whose status attribute
            // tells success from failure.
            nav.MoveToFirstChild();
            string sStatus = nav.GetAttribute("status", "");
            // A "fail" status sets ErrorMsg, logs both the request and the error body, and throws
            // it, so the sync reports a failed run rather than no records.
            if ("fail" == sStatus)
            {
                //  error response
                nav.MoveToFirstChild();
                ErrorMsg = string.Format("Data request to FreshBooks failed. Please try again. Details: {0}", nav.InnerXml);
                MsgLog.MsgLog.AddMessage(string.Format("response from api failed. Request: {0}. Response: {1}", sRequest, nav.InnerXml));
             
                throw new Exception(ErrorMsg);
            }
            
            //  return a simple iterator
            XPathNodeIterator iter = nav.SelectDescendants(XPathNodeType.Element, false);
            iter.MoveNext();
            return iter;
        }

        #endregion

        #region DataProvider Overrides
        override public bool UpdateSyncStatus(AcctObj.AcctObj obj)
        {
            return true;
        }

        override public bool Exists(AcctObj.AcctObj obj)
        {
            return false;
        }
        override public bool Delete(string sID)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        override public bool Insert(AcctObj.AcctObj obj)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        override public bool Update(AcctObj.AcctObj obj)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        override public AcctObj.AcctObj Select(string sID)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        override public ArrayList SelectAll()
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion


    }
}
