using System.IO;
using System.Text;
using System.Threading;
using System.Xml;
using SyncMgr;
using Xunit;

namespace Tests
{
    /// <summary>Runs operation files through SyncForm as Home does, recording the progress messages.</summary>
    public class TestSyncForm : SyncForm
    {
        public StringBuilder Progress = new StringBuilder();
        public ManualResetEvent Done = new ManualResetEvent(false);
        public bool Succeeded;

        public override void AddProgressMsg(string sMsg) { lock (Progress) Progress.AppendLine(sMsg); }
        public override string GetProgressMessages() { lock (Progress) return Progress.ToString(); }
        public override void SyncSucceeded() { Succeeded = true; Done.Set(); }
        public override void SyncFailed() { Done.Set(); }

        /// <summary>The company file is given as Home gives it, from the QuickBooks settings into the app config.</summary>
        public static TestSyncForm Run(string sCompany, params string[] cfgFiles)
        {
            TestSyncForm form = new TestSyncForm();
            form.AppConfig.DataFilePath = sCompany;
            form.AppConfig.CoName = "Test Co";
            form.m_sAppName = "RaldaLio Test";
            foreach (string sFile in cfgFiles)
                form.AddConfigFile(sFile);
            form.RunSync();
            Assert.True(form.Done.WaitOne(120000), "the sync did not finish");
            return form;
        }
    }

    public class SyncTests
    {
        public static string NewCompany(string sDir)
        {
            string sCo = Path.Combine(sDir, "company.qbw");
            File.WriteAllText(sCo, "<QBCompany><Company><CompanyName>Test Co</CompanyName></Company></QBCompany>");
            return sCo;
        }

        public static XmlDocument Company(string sCo)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(sCo);
            return doc;
        }

        public static string Cfg(string sDir, string sName, string sXml)
        {
            string sFile = Path.Combine(sDir, sName + ".cfg");
            File.WriteAllText(sFile, sXml);
            return sFile;
        }

        [Fact]
        public void CsvCustomersAndInvoicesGoToQuickBooks()
        {
            string sDir = CoreTests.NewDir();
            string sCo = NewCompany(sDir);
            File.WriteAllText(Path.Combine(sDir, "cust.csv"), "Name,Phone\r\nAcme,555-1\r\nBolt,555-2\r\n");
            File.WriteAllText(Path.Combine(sDir, "inv.csv"), "Ref,Cust,Desc,Qty,Rate\r\n1001,Acme,Bolts,2,3.5\r\n1001,Acme,Nuts,1,4\r\n1002,Bolt,Gears,5,10\r\n1002,Bolt,Pins,3,1\r\n");
            string sCust = Cfg(sDir, "customers", string.Format(CoreTests.CustomerCfg, "Customer", Path.Combine(sDir, "cust.csv"), sCo, CoreTests.FieldMap("Name", "Phone")));
            string sInv = Cfg(sDir, "invoices", string.Format(CoreTests.CustomerCfg, "Invoice", Path.Combine(sDir, "inv.csv"), sCo,
                CoreTests.FieldMap("Reference Number", "Customer:Full Name", "Line Item:Description", "Line Item:Quantity", "Line Item:Rate")));

            TestSyncForm form = TestSyncForm.Run(sCo, sCust, sInv);
            Assert.True(form.Succeeded, form.GetProgressMessages());
            XmlDocument co = Company(sCo);
            Assert.Equal(2, co.SelectNodes("//Customer").Count);
            Assert.Equal(2, co.SelectNodes("//Invoice").Count);
            Assert.NotNull(co.SelectSingleNode("//Invoice[RefNumber='1002']/CustomerRef[FullName='Bolt']"));
            Assert.Equal(2, co.SelectNodes("//Invoice[RefNumber='1002']//InvoiceLineRet").Count);
        }
    }
}
