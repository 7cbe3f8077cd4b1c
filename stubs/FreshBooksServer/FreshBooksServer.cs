// Stand-in for the FreshBooks service: answers the invoice.list, estimate.list and payment.list
// calls that FreshBooksDP posts, from the records in an XML data file.
// Usage: mono FreshBooksServer.exe <port> <data file>
// Data file: <data><token>T</token><invoices><invoice>..</invoice></invoices>
//            <estimates><estimate>..</estimate></estimates><payments><payment>..</payment></payments></data>
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace FreshBooksServer
{
    public class Server
    {
        HttpListener m_listener = new HttpListener();
        XElement m_data;

        public Server(int iPort, string sDataFile)
        {
            m_data = XElement.Load(sDataFile);
            m_listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", iPort));
        }

        public void Start()
        {
            m_listener.Start();
            new Thread(Run) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            m_listener.Close();
        }

        void Run()
        {
            while (m_listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = m_listener.GetContext(); }
                catch (Exception) { return; }
                string sBody = new StreamReader(ctx.Request.InputStream, Encoding.UTF8).ReadToEnd();
                byte[] buff = Encoding.UTF8.GetBytes(Answer(ctx.Request.Headers["Authorization"], sBody).ToString());
                ctx.Response.ContentType = "text/xml";
                ctx.Response.ContentLength64 = buff.Length;
                ctx.Response.OutputStream.Write(buff, 0, buff.Length);
                ctx.Response.Close();
            }
        }

        // The Basic user name is the token; each <x_from>/<x_to> filter bounds the record's <x> date.
        XElement Answer(string sAuth, string sBody)
        {
            string sUser = string.Empty;
            if (null != sAuth && sAuth.StartsWith("Basic "))
                sUser = Encoding.ASCII.GetString(Convert.FromBase64String(sAuth.Substring(6))).Split(':')[0];
            if (sUser != (string)m_data.Element("token"))
                return Fail("Authentication failed.");

            XElement req = XElement.Parse(sBody);
            string sMethod = (string)req.Attribute("method");
            if (!new[] { "invoice.list", "estimate.list", "payment.list" }.Contains(sMethod))
                return Fail("Unknown method " + sMethod);

            string sType = sMethod.Split('.')[0];
            IEnumerable<XElement> recs = m_data.Elements(sType + "s").Elements(sType).ToList();
            foreach (XElement filter in req.Elements())
            {
                string sName = filter.Name.LocalName;
                int i = sName.LastIndexOf('_');
                string sField = sName.Substring(0, i);
                bool bFrom = "_from" == sName.Substring(i);
                DateTime dt = ParseDate(filter.Value);
                recs = recs.Where(r => null != r.Element(sField) &&
                    (bFrom ? ParseDate(r.Element(sField).Value) >= dt : ParseDate(r.Element(sField).Value) <= dt)).ToList();
            }
            // The list element carries no page, pages, per_page or total attributes and contains
            // every match. The real service returns matches one page at a time and reports the
            // paging in those attributes.
            return new XElement("response", new XAttribute("status", "ok"), new XElement(sType + "s", recs));
        }

        static DateTime ParseDate(string s)
        {
            return DateTime.Parse(s, CultureInfo.InvariantCulture);
        }

        static XElement Fail(string sError)
        {
            return new XElement("response", new XAttribute("status", "fail"), new XElement("error", sError));
        }

        static void Main(string[] args)
        {
            new Server(int.Parse(args[0]), args[1]).Start();
            Console.WriteLine("FreshBooks stand-in listening on http://127.0.0.1:{0}/", args[0]);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
