/*
 * Runs end-to-end jobs through TestSyncForm against test QuickBooks company files. Afterwards it
 * checks the company XML, the exported CSV files, the ID map and the data log. CsvOut and FbOp
 * derive operation configs from SyncTests.Op by text replacement, and FreshBooks starts a local
 * FreshBooksServer on a free port. Fails runs a form that must fail and checks both the progress
 * text and SyncLogMgr's history. The error test keeps a form across calls: it fixes the cause,
 * then calls Run again with only the company.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using AcctObj;
using Core;
using MsgLog;
using Xunit;

namespace Tests
{
    /// <summary>Jobs between QuickBooks, CSV, XML and FreshBooks, each run through SyncForm as the program runs it.</summary>
    public class JobTests
    {
        /// <summary>
        /// Makes an export of sType records from the company into folder sOut as CSV, with one
        /// column per given field id. The Replace adds HeaderRow after CompanyName; the tests
        /// expect the first line to be the quoted column numbers, "1","2",… .
        /// </summary>
        static string CsvOut(string sDir, string sName, string sType, string sCo, string sOut, params string[] ids)
        {
            string sCfg = SyncTests.Op(sDir, sName, sType, "QuickBooks", sCo, "CSV", sOut, "SELECT ALL", "<DataFieldsMap>" + CoreTests.FieldMap(ids) + "</DataFieldsMap>");
            File.WriteAllText(sCfg, File.ReadAllText(sCfg).Replace("</CompanyName>", "</CompanyName><HeaderRow>True</HeaderRow>"));
            return sCfg;
        }

        [Fact]
        public void QuickBooksInvoicesAndChecksWithItemLinesGoToCsv()
        {
            string sDir = CoreTests.NewDir();
            string sCo = SyncTests.SeededCompany(sDir);
            // Two checks, K0 and K1, with refs 500 and 501, each with one Bolts item line of
            // quantity 2 and cost 3 and a description of Part0 or Part1.
            Check[] chks = new Check[2];
            for (int n = 0; n < 2; n++)
            {
                chks[n] = new Check();
                chks[n].ID = "K" + n;
                chks[n].RefNum = "50" + n;
                chks[n].AcctRef.FullName = "Checking";
                chks[n].PayeeEntityRef.FullName = "Acme";
                ItemLineItem line = new ItemLineItem();
                line.ItemRef.FullName = "Bolts";
                line.Description = "Part" + n;
                line.Quantity = 2;
                line.Cost = 3;
                chks[n].ItemLineItems.Add(line);
            }
            string sXml = SyncTests.WriteXml(Path.Combine(sDir, "chk.xml"), eOperationType.eCheck, chks);
            // Checks from XML and from CSV whose item lines name their item by full name.
            string sCsv = Path.Combine(sDir, "chk.csv");
            // Checks 7001 and 7002 each take two rows, one per item line. Rows sharing a Ref make
            // one check with two lines, which the XPath below checks for 7002's Nails box line.
            File.WriteAllText(sCsv, "Ref,Date,Payee,Bank,Item,Qty\r\n7001,2024-02-01,Bolt,Checking,Plywood sheets,3\r\n7001,2024-02-01,Bolt,Checking,Nails box,1\r\n" +
                "7002,2024-02-02,Bolt,Checking,Plywood sheets,3\r\n7002,2024-02-02,Bolt,Checking,Nails box,1\r\n");
            // One run imports both sources: the XML checks in silent mode, then the CSV checks
            // through colon-separated field paths such as Item:Item:Full Name.
            Assert.True(TestSyncForm.Run(sCo, SyncTests.Op(sDir, "checks", "Check", "Valtator XML", sXml, "QuickBooks", sCo, "SELECT ALL", "<SilentMode>True</SilentMode>"),
                SyncTests.Cfg(sDir, "chkin", string.Format(CoreTests.CustomerCfg, "Check", sCsv, sCo,
                CoreTests.FieldMap("Reference Num", "Txn Date", "Payee:Full Name", "Bank Account:Full Name", "Item:Item:Full Name", "Item:Quantity")))).Succeeded);
            Assert.NotNull(SyncTests.Company(sCo).SelectSingleNode("//Check[RefNumber='7002']//ItemLineRet[ItemRef/FullName='Nails box'][Quantity='1']"));
            string sOut = Path.Combine(sDir, "out");
            Directory.CreateDirectory(sOut);
            // Exports invoices and checks in one run to the same folder. Each export file is named
            // AF_EXP_ followed by its operation name, which the Directory.GetFiles patterns below
            // rely on.
            TestSyncForm form = TestSyncForm.Run(sCo,
                CsvOut(sDir, "invout", "Invoice", sCo, sOut, "Reference Number", "Customer:Full Name", "Line Item:Description"),
                CsvOut(sDir, "chkout", "Check", sCo, sOut, "Reference Num", "Payee:Full Name", "Item:Description", "Item:Item:Full Name", "Item:Quantity"));
            Assert.True(form.Succeeded, form.GetProgressMessages());
            string[] inv = File.ReadAllLines(Assert.Single(Directory.GetFiles(sOut, "AF_EXP_invout_*")));
            // The header, then one row per invoice line: invoices 1001 for Acme and 1002 for Bolt
            // each have two lines.
            Assert.Equal(new[] { "\"1\",\"2\",\"3\"", "\"1001\",\"Acme\",\"Bolts\"", "\"1001\",\"Acme\",\"Nuts\"", "\"1002\",\"Bolt\",\"Gears\"", "\"1002\",\"Bolt\",\"Pins\"" }, inv);
            string[] chk = File.ReadAllLines(Assert.Single(Directory.GetFiles(sOut, "AF_EXP_chkout_*")));
            // The XML checks keep their Part0 and Part1 descriptions. The CSV checks were given
            // none, so that column is empty for 7001 and 7002.
            Assert.Equal(new[] { "\"1\",\"2\",\"3\",\"4\",\"5\"", "\"500\",\"Acme\",\"Part0\",\"Bolts\",\"2\"", "\"501\",\"Acme\",\"Part1\",\"Bolts\",\"2\"",
                "\"7001\",\"Bolt\",\"\",\"Plywood sheets\",\"3\"", "\"7001\",\"Bolt\",\"\",\"Nails box\",\"1\"",
                "\"7002\",\"Bolt\",\"\",\"Plywood sheets\",\"3\"", "\"7002\",\"Bolt\",\"\",\"Nails box\",\"1\"" }, chk);
        }

        [Fact]
        public void XmlItemUnderAMissingParentGoesToQuickBooks()
        {
            string sDir = CoreTests.NewDir();
            string sCo = SyncTests.NewCompany(sDir);
            // FullName Parts:Bolt names a parent, Parts, that the new company does not have.
            Item item = new Item { Name = "Bolt", FullName = "Parts:Bolt", ItemType = eItemType.eInventoryPart, ItemCost = 2, ItemPrice = 3 };
            string sXml = SyncTests.WriteXml(Path.Combine(sDir, "items.xml"), eOperationType.eItem, item);
            TestSyncForm form = TestSyncForm.Run(sCo, SyncTests.Op(sDir, "items", "Item", "Valtator XML", sXml, "QuickBooks", sCo, "SELECT ALL", "<SilentMode>True</SilentMode>"));
            Assert.True(form.Succeeded, form.GetProgressMessages());
            // The missing parent is made as a copy of the item, with its price and its cost.
            Assert.NotNull(SyncTests.Company(sCo).SelectSingleNode("//ItemInventory[FullName='Parts'][SalesPrice='3'][PurchaseCost='2']"));
        }

        /// <summary>Starts the FreshBooks stand-in on a free port with the given data; gives its address.</summary>
        public static string FreshBooks(string sDir, string sData, out FreshBooksServer.Server server)
        {
            string sFile = Path.Combine(sDir, "fb.xml");
            // Wraps sData with the token tok. FbOp's runs must give it as the password.
            File.WriteAllText(sFile, "<data><token>tok</token>" + sData + "</data>");
            // Port 0 gets a free port from the OS, released again for the server to bind.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int iPort = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            server = new FreshBooksServer.Server(iPort, sFile);
            server.Start();
            return string.Format("http://127.0.0.1:{0}/api/2.1/xml-in", iPort);
        }

        static string FbOp(string sDir, string sType, string sCo, string sUri)
        {
            // A FreshBooks source has no data file or select text. SilentMode is added to the
            // operation.
            string sCfg = SyncTests.Op(sDir, "fb" + sType, sType, "FreshBooks", "", "QuickBooks", sCo, "", "<SilentMode>True</SilentMode>");
            // Adds a LoginInfo with only the server address. The user and password come from the
            // form's AppConfig, as set before Run.
            File.WriteAllText(sCfg, File.ReadAllText(sCfg).Replace("<DataFilePath></DataFilePath>", "<DataFilePath></DataFilePath><LoginInfo><Server>" + sUri + "</Server></LoginInfo>"));
            return sCfg;
        }

        [Fact]
        public void FreshBooksInvoicesEstimatesAndPaymentsGoToQuickBooks()
        {
            string sDir = CoreTests.NewDir();
            string sCo = SyncTests.SeededCompany(sDir);
            FreshBooksServer.Server server;
            string sUri = FreshBooks(sDir, "<invoices>" +
                "<invoice><invoice_id>1</invoice_id><number>FB1</number><client_id>7</client_id><organization>Acme</organization><status>sent</status><updated>2020-01-02</updated><date>2020-01-02</date><discount>5</discount><lines><line><name>Mowing</name><unit_cost>10</unit_cost><quantity>2</quantity></line></lines></invoice>" +
                "<invoice><invoice_id>2</invoice_id><number>FB2</number><client_id>8</client_id><organization>Bolt</organization><status>paid</status><updated>2020-01-03</updated><date>2020-01-03</date><lines><line><name>Raking</name><unit_cost>5</unit_cost><quantity>3</quantity></line></lines></invoice>" +
                "</invoices><estimates>" +
                "<estimate><estimate_id>5</estimate_id><number>E1</number><organization>Acme</organization><date>2020-01-04</date><lines><line><name>Mowing</name><unit_cost>10</unit_cost><quantity>1</quantity></line></lines></estimate>" +
                "<estimate><estimate_id>6</estimate_id><number>E2</number><organization>Bolt</organization><date>2020-01-04</date><lines><line><name>Raking</name><unit_cost>5</unit_cost><quantity>1</quantity></line></lines></estimate>" +
                "</estimates><payments>" +
                "<payment><payment_id>8</payment_id><client_id>7</client_id><amount>20.5</amount><type>Check</type><updated>2020-01-05</updated></payment>" +
                "<payment><payment_id>9</payment_id><client_id>8</client_id><amount>15.25</amount><type>Cash</type><updated>2020-01-06</updated></payment></payments>", out server);
            try
            {
                TestSyncForm form = new TestSyncForm();
                form.AppConfig.UserName = "acct";
                form.AppConfig.Password = "tok";
                // Three operations in one run, each creating its own provider against the same
                // server.
                TestSyncForm.Run(form, sCo, FbOp(sDir, "Invoice", sCo, sUri), FbOp(sDir, "Estimate", sCo, sUri), FbOp(sDir, "Payment", sCo, sUri));
                Assert.True(form.Succeeded, form.GetProgressMessages());
                XmlDocument co = SyncTests.Company(sCo);
                // FB2 has status paid and still arrives, with its organization Bolt as the
                // customer.
                Assert.NotNull(co.SelectSingleNode("//Invoice[RefNumber='FB2']/CustomerRef[FullName='Bolt']"));
                // FB1's discount of 5 arrives as its own invoice line on the Discount item.
                Assert.NotNull(co.SelectSingleNode("//Invoice[RefNumber='FB1']//InvoiceLineRet[ItemRef/FullName='Discount']"));
                Assert.Equal(2, co.SelectNodes("//Estimate").Count);
                Assert.NotNull(co.SelectSingleNode("//ReceivePayment[TotalAmount='15.25']"));
                Assert.Equal(2, co.SelectNodes("//ReceivePayment").Count);
            }
            finally { server.Stop(); }
        }

        [Fact]
        public void InsertedIdsAreMappedAndPaymentsAreDataLogged()
        {
            string sDir = CoreTests.NewDir();
            string sCo = SyncTests.NewCompany(sDir);
            // The ID map sits beside DataMgr's assembly as Customer.AFMap. Deleting it first means
            // the read below sees only this run's lines.
            string sMap = Path.Combine(Path.GetDirectoryName(typeof(DataMgr.IDMapper).Assembly.Location), "Customer.AFMap");
            File.Delete(sMap);
            Customer[] custs = new Customer[2];
            Payment[] pays = new Payment[2];
            for (int n = 0; n < 2; n++)
            {
                custs[n] = new Customer();
                custs[n].ExternalID = "C" + n;
                custs[n].Name = custs[n].FullName = "Cust" + n;
                pays[n] = new Payment();
                pays[n].ExternalID = "P" + n;
                // Payment amounts are 10 and 11, for Cust0 and Cust1.
                pays[n].TotalAmount = 10 + n;
                pays[n].Customer.Name = pays[n].Customer.FullName = "Cust" + n;
            }
            string sCust = SyncTests.Op(sDir, "idmap", "Customer", "Valtator XML", SyncTests.WriteXml(Path.Combine(sDir, "c.xml"), eOperationType.eCustomer, custs),
                "QuickBooks", sCo, "SELECT ALL", "<UseIDMapping>True</UseIDMapping>");
            string sLog = Path.Combine(sDir, "log");
            Directory.CreateDirectory(sLog);
            string sPay = SyncTests.Op(sDir, "paylog", "Payment", "Valtator XML", SyncTests.WriteXml(Path.Combine(sDir, "p.xml"), eOperationType.ePayment, pays),
                "QuickBooks", sCo, "SELECT ALL", "<DataLog><IsEnabled>True</IsEnabled><Location>" + sLog + "</Location></DataLog>");
            // A data log that cannot be written does not fail payments that were created.
            string sPayNoLog = SyncTests.Op(sDir, "paynolog", "Payment", "Valtator XML", SyncTests.WriteXml(Path.Combine(sDir, "p2.xml"), eOperationType.ePayment, pays),
                "QuickBooks", sCo, "SELECT ALL", "<DataLog><IsEnabled>True</IsEnabled><Location>" + Path.Combine(sDir, "nolog") + "</Location></DataLog>");
            // The customer operation uses ID mapping to create Cust0 and Cust1. Each payment
            // operation then adds both payments.
            TestSyncForm form = TestSyncForm.Run(sCo, sCust, sPay, sPayNoLog);
            Assert.True(form.Succeeded, form.GetProgressMessages());
            // Four payments: two from paylog and two from paynolog, whose log folder was never
            // created.
            Assert.Equal(4, SyncTests.Company(sCo).SelectNodes("//ReceivePayment").Count);
            XmlDocument co = SyncTests.Company(sCo);
            string[] map = File.ReadAllLines(sMap);
            // Each map line is the company's ListID, a comma, then the external ID, in insert
            // order.
            Assert.Equal(new[] { co.SelectSingleNode("//Customer[Name='Cust0']/ListID").InnerText + ",C0",
                co.SelectSingleNode("//Customer[Name='Cust1']/ListID").InnerText + ",C1" }, map);
            string[] data = File.ReadAllLines(Assert.Single(Directory.GetFiles(sLog, "*.csv")));
            // Three lines, with the second payment, of 11 for Cust1, on the last one. Its first
            // three columns are empty and its fourth holds the amount.
            Assert.Equal(3, data.Length);
            Assert.StartsWith("\"\",\"\",\"\",\"11\",", data[2]);
            Assert.Contains("\"Cust1\"", data[2]);
        }

        /// <summary>Runs the form's operations, expects a failed run reported with sMsg in the progress and the history.</summary>
        static void Fails(TestSyncForm form, string sCo, string sMsg, params string[] cfgFiles)
        {
            // Only history entries from this run or later may match, so earlier failures in the
            // shared log cannot pass the check.
            System.DateTime dtStart = System.DateTime.Now;
            TestSyncForm.Run(form, sCo, cfgFiles);
            Assert.False(form.Succeeded);
            Assert.True(form.GetProgressMessages().Contains(sMsg), form.GetProgressMessages());
            Assert.Contains(SyncLogMgr.GetEntries(), e => e.Summary == "Unsuccessful" && e.Details.Contains(sMsg) && e.EntryDateTime >= dtStart);
        }

        [Fact]
        public void ErrorsEndAsFailedRunsAndALaterRunSucceeds()
        {
            string sDir = CoreTests.NewDir();
            string sCo = SyncTests.NewCompany(sDir);
            Customer c = new Customer();
            c.ExternalID = "X1";
            c.Name = c.FullName = "Ann";
            string sXml = Path.Combine(sDir, "in.xml");
            TestSyncForm form = new TestSyncForm();
            // The next operation of the same Sync still reaches the company, which the app keeps.
            File.WriteAllText(Path.Combine(sDir, "d.csv"), "Name\r\nDan\r\n");
            // in.xml does not exist yet, so the first operation fails. The second operation, dan,
            // still runs and adds Dan.
            Fails(form, sCo, "The source data does not exist", SyncTests.Op(sDir, "cust", "Customer", "Valtator XML", sXml, "QuickBooks", sCo, "SELECT ALL"),
                SyncTests.Cfg(sDir, "dan", string.Format(CoreTests.CustomerCfg, "Customer", Path.Combine(sDir, "d.csv"), sCo, CoreTests.FieldMap("Name"))));
            Assert.NotNull(SyncTests.Company(sCo).SelectSingleNode("//Customer[Name='Dan']"));
            // The form keeps the company path in its AppConfig after the failed run.
            Assert.Equal(sCo, form.AppConfig.DataFilePath);
            SyncTests.WriteXml(sXml, eOperationType.eCustomer, c);
            // Called with no operation files and the same form, after in.xml has been written.
            Assert.True(TestSyncForm.Run(form, sCo).Succeeded, form.GetProgressMessages());

            form = new TestSyncForm();
            string sCsv = Path.Combine(sDir, "c.csv");
            File.WriteAllText(sCsv, "Name\r\nBob\r\nCal\r\n");
            // An empty field map makes the operation fail validation.
            string sCfg = SyncTests.Cfg(sDir, "csv", string.Format(CoreTests.CustomerCfg, "Customer", sCsv, sCo, ""));
            Fails(form, sCo, "Invalid synchronization configuration", sCfg);
            // Overwrites csv.cfg in place with a Name map. Run is then called with no operation
            // files, on the same form.
            SyncTests.Cfg(sDir, "csv", string.Format(CoreTests.CustomerCfg, "Customer", sCsv, sCo, CoreTests.FieldMap("Name")));
            Assert.True(TestSyncForm.Run(form, sCo).Succeeded, form.GetProgressMessages());

            // An empty company file alone passes validation; the message comes with a failed validation.
            form = new TestSyncForm();
            sCfg = SyncTests.Cfg(sDir, "csv2", string.Format(CoreTests.CustomerCfg, "Customer", sCsv, sCo, ""));
            // An empty company path with a valid map would pass. With the map still empty,
            // validation fails and this message is added.
            Fails(form, "", "No QuickBooks connection is defined.", sCfg);
            SyncTests.Cfg(sDir, "csv2", string.Format(CoreTests.CustomerCfg, "Customer", sCsv, sCo, CoreTests.FieldMap("Name")));
            Assert.True(TestSyncForm.Run(form, sCo).Succeeded, form.GetProgressMessages());

            // An operation file that is not well-formed XML.
            Fails(new TestSyncForm(), sCo, "Invalid synchronization configuration", SyncTests.Cfg(sDir, "amp", File.ReadAllText(sCfg).Replace(sCsv, "R&D.csv")));
            // A company file that cannot be opened, in a folder whose name has braces.
            Fails(new TestSyncForm(), Path.Combine(sDir, "{Books}", "company.qbw"), "could not open the company file", sCfg);
            // A company that QuickBooks cannot initialize leaves the CSV export file closed.
            string sNameless = Path.Combine(sDir, "nameless.qbw"), sOut = Directory.CreateDirectory(Path.Combine(sDir, "out")).FullName;
            // A QBCompany element with no content, which QuickBooks fails to initialize.
            File.WriteAllText(sNameless, "<QBCompany />");
            Fails(new TestSyncForm(), sNameless, "Unable to initialize QuickBooks correctly", CsvOut(sDir, "nameless", "Invoice", sNameless, sOut, "Reference Number"));
            // Opening with FileShare.None succeeds only if no handle to the export file is still
            // open.
            using (new FileStream(Assert.Single(Directory.GetFiles(sOut)), FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }

            FreshBooksServer.Server server;
            string sUri = FreshBooks(sDir, "<invoices><invoice><invoice_id>1</invoice_id><number>FB1</number><organization>Ann</organization><status>sent</status><updated>2020-01-02</updated><lines><line><name>Mowing</name><unit_cost>10</unit_cost><quantity>2</quantity></line></lines></invoice></invoices>", out server);
            try
            {
                form = new TestSyncForm();
                // A wrong password gives an authentication failure. Changing it back to tok lets
                // the rerun fetch FB1.
                form.AppConfig.Password = "bad";
                Fails(form, sCo, "Authentication failed", FbOp(sDir, "Invoice", sCo, sUri));
                form.AppConfig.Password = "tok";
                Assert.True(TestSyncForm.Run(form, sCo).Succeeded, form.GetProgressMessages());
            }
            finally { server.Stop(); }
            // FB1 exists only because the run with the right token succeeded.
            Assert.NotNull(SyncTests.Company(sCo).SelectSingleNode("//Invoice[RefNumber='FB1']"));
        }
    }
}
