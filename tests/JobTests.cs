using System.IO;
using System.Xml;
using AcctObj;
using Core;
using Xunit;

namespace Tests
{
    /// <summary>The jobs of issue 8, each run through SyncForm as the program runs it.</summary>
    public class JobTests
    {
        static string CsvOut(string sDir, string sName, string sType, string sCo, string sOut, params string[] ids)
        {
            string sCfg = SyncTests.Op(sDir, sName, sType, "QuickBooks", sCo, "CSV", sOut, "SELECT ALL", "<DataFieldsMap>" + CoreTests.FieldMap(ids) + "</DataFieldsMap>");
            File.WriteAllText(sCfg, File.ReadAllText(sCfg).Replace("</CompanyName>", "</CompanyName><HeaderRow>True</HeaderRow>"));
            return sCfg;
        }

        [Fact]
        public void QuickBooksInvoicesAndChecksGoToCsv()
        {
            string sDir = CoreTests.NewDir();
            string sCo = SyncTests.SeededCompany(sDir);
            Check[] chks = new Check[2];
            for (int n = 0; n < 2; n++)
            {
                chks[n] = new Check();
                chks[n].ID = "K" + n;
                chks[n].RefNum = "50" + n;
                chks[n].AcctRef.FullName = "Checking";
                chks[n].PayeeEntityRef.FullName = "Acme";
                ItemLineItem line = new ItemLineItem();
                line.FullName = "Bolts";
                line.Description = "Part" + n;
                line.Quantity = 2;
                line.Cost = 3;
                chks[n].ItemLineItems.Add(line);
            }
            string sXml = SyncTests.WriteXml(Path.Combine(sDir, "chk.xml"), eOperationType.eCheck, chks);
            Assert.True(TestSyncForm.Run(sCo, SyncTests.Op(sDir, "checks", "Check", "Valtator XML", sXml, "QuickBooks", sCo, "SELECT ALL", "<SilentMode>True</SilentMode>")).Succeeded);
            string sOut = Path.Combine(sDir, "out");
            Directory.CreateDirectory(sOut);
            TestSyncForm form = TestSyncForm.Run(sCo,
                CsvOut(sDir, "invout", "Invoice", sCo, sOut, "Reference Number", "Customer:Full Name", "Line Item:Description"),
                CsvOut(sDir, "chkout", "Check", sCo, sOut, "Reference Num", "Payee:Full Name", "Item:Description"));
            Assert.True(form.Succeeded, form.GetProgressMessages());
            string[] inv = File.ReadAllLines(Assert.Single(Directory.GetFiles(sOut, "AF_EXP_invout_*")));
            Assert.Equal(new[] { "\"1\",\"2\",\"3\"", "\"1001\",\"Acme\",\"Bolts\"", "\"1001\",\"Acme\",\"Nuts\"", "\"1002\",\"Bolt\",\"Gears\"", "\"1002\",\"Bolt\",\"Pins\"" }, inv);
            string[] chk = File.ReadAllLines(Assert.Single(Directory.GetFiles(sOut, "AF_EXP_chkout_*")));
            Assert.Equal(new[] { "\"1\",\"2\",\"3\"", "\"500\",\"Acme\",\"Part0\"", "\"501\",\"Acme\",\"Part1\"" }, chk);
        }
    }
}
