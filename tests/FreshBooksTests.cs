/*
 * Runs the FreshBooks data providers against a local FreshBooksServer.Server loaded with the fixed
 * Data XML, and checks the records they return. The constructor writes Data to a temp file, takes
 * a free loopback port, starts the server there and builds the xml-in address. xUnit builds a new
 * instance for each test, so each test gets its own server, and Dispose stops it. Dp builds a
 * Config that points a DPFactory at that address and creates a provider for one operation type.
 * Select then asks it for everything modified from 1985 to now.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Net.Sockets;
using AcctObj;
using Core;
using Xunit;

namespace Tests
{
    public class FreshBooksTests : IDisposable
    {
        /// <summary>
        /// Invoice FB1 is a draft and FB2 is sent, and the invoice test expects only FB2 back. FB2
        /// has one line of 4 × 10 and a discount of 10, which comes back as a separate Discount
        /// item. The token value matches Dp's default password, and "bad" fails authentication.
        /// </summary>
        const string Data = @"<data><token>tok</token><invoices>
<invoice><invoice_id>1</invoice_id><number>FB1</number><status>draft</status><updated>2020-01-02</updated><date>2020-01-02</date>
 <lines><line><name>Draft</name><unit_cost>1</unit_cost></line></lines></invoice>
<invoice><invoice_id>2</invoice_id><number>FB2</number><client_id>7</client_id><organization>Acme</organization><status>sent</status>
 <updated>2020-01-03</updated><date>2020-01-03</date><amount>36</amount><discount>10</discount>
 <lines><line><name>Mowing</name><description>Yard</description><unit_cost>10</unit_cost><quantity>4</quantity></line></lines><notes>Thanks</notes></invoice>
</invoices><estimates><estimate><estimate_id>5</estimate_id><number>E1</number><date>2020-01-04</date></estimate></estimates>
<payments><payment><payment_id>8</payment_id><amount>20.5</amount><type>Check</type><updated>2020-01-05</updated></payment>
<payment><payment_id>9</payment_id><amount>15.25</amount><type>Cash</type><updated>2020-01-06</updated></payment></payments></data>";

        FreshBooksServer.Server m_server;
        string m_sUri;

        public FreshBooksTests()
        {
            string sFile = Path.GetTempFileName();
            File.WriteAllText(sFile, Data);
            // Binding port 0 makes the OS choose a free port. The listener is stopped again so the
            // server can bind that port itself.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int iPort = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            m_server = new FreshBooksServer.Server(iPort, sFile);
            m_server.Start();
            m_sUri = string.Format("http://127.0.0.1:{0}/api/2.1/xml-in", iPort);
        }

        public void Dispose()
        {
            m_server.Stop();
        }

        // As SyncMgr does: factory from the Config, DP by operation type, select since 1/1/1985.
        DataProvider.DataProvider Dp(eOperationType op, string sToken = "tok")
        {
            Config cfg = new Config();
            cfg.DataSource.DataProvider = eDataProvider.eFreshBooks;
            cfg.DataSource.DataLocation.LoginInfo.UserName = "acct";
            // The password field carries the token that the server checks against the token
            // element in Data.
            cfg.DataSource.DataLocation.LoginInfo.Password = sToken;
            cfg.DataSource.DataLocation.LoginInfo.Server = m_sUri;
            FreshBooksDP.DPFactory fac = new FreshBooksDP.DPFactory();
            fac.Initialize(cfg);
            return fac.CreateDP(op);
        }

        static ArrayList Select(DataProvider.DataProvider dp)
        {
            return dp.SelectByModTime(DateTime.Parse("1/1/1985"), DateTime.Now);
        }

        [Fact]
        public void InvoicesGiveTheSentInvoiceWithLinesDiscountAndCustomer()
        {
            // Assert.Single means only one of the two invoices comes back, and the RefNumber check
            // shows it is FB2, so the draft one is dropped.
            Invoice inv = (Invoice)Assert.Single(Select(Dp(eOperationType.eInvoice)));
            Assert.Equal("FB2", inv.RefNumber);
            Assert.Equal("Acme", inv.Cust.Name);
            Assert.Equal("7", inv.Cust.ExternalID);
            Assert.Equal("Thanks", inv.Memo);
            // The one Mowing line plus a Discount line made from the discount element. Its Amount
            // of 10 equals that element.
            Assert.Equal(2, inv.ItemsList.Count);
            Assert.Equal("Mowing", inv.ItemsList[0].FullName);
            Assert.Equal(4, inv.ItemsList[0].m_dQuantity);
            Assert.Equal("Discount", inv.ItemsList[1].m_item.FullName);
            Assert.Equal(10, inv.ItemsList[1].Amount);
        }

        [Fact]
        public void EstimatesGiveTheEstimate()
        {
            Invoice est = (Invoice)Assert.Single(Select(Dp(eOperationType.eEstimate)));
            Assert.Equal("5", est.ExternalID);
            Assert.Equal("E1", est.RefNumber);
        }

        [Fact]
        public void PaymentsGiveBothPaymentsWithAmounts()
        {
            // Both payments come back in Data's order, 8 then 9, so list[1] is the Cash payment of
            // 15.25.
            ArrayList list = Select(Dp(eOperationType.ePayment));
            Assert.Equal(2, list.Count);
            Assert.Equal(20.5, ((Payment)list[0]).TotalAmount);
            Assert.Equal("Cash", ((Payment)list[1]).PaymentMethodRef.FullName);
            Assert.Equal(15.25, ((Payment)list[1]).TotalAmount);
        }

        [Fact]
        public void WrongTokenGivesNoRecordsAndAnErrorMessage()
        {
            DataProvider.DataProvider dp = Dp(eOperationType.eInvoice, "bad");
            // A bad token makes the select throw, not return an empty list. The message carries
            // the authentication error.
            Exception e = Assert.ThrowsAny<Exception>(() => Select(dp));
            Assert.Contains("Authentication failed", e.Message);
        }
    }
}
