using System;
using System.Collections;
using System.IO;
using AcctObj;
using Core;
using QuickBooksDP;
using Xunit;

namespace Tests
{
    public class QuickBooksTests
    {
        static string NewCompanyFile()
        {
            string sDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(sDir);
            string sFile = Path.Combine(sDir, "co.xml");
            File.WriteAllText(sFile, "<QBCompany><Company><CompanyName>Test Co</CompanyName></Company></QBCompany>");
            return sFile;
        }

        static DPFactoryQB Open(string sFile)
        {
            DPFactoryQB f = new DPFactoryQB();
            f.AppName = "RaldaLio";
            f.CoFile = sFile;
            Assert.True(f.Initialize());
            return f;
        }

        [Fact]
        public void CustomersAndInvoiceAreKeptInTheCompanyFile()
        {
            string sFile = NewCompanyFile();
            DateTime dtStart = DateTime.Now.AddMinutes(-1);
            DPFactoryQB f = Open(sFile);
            Assert.Equal("Test Co", f.CoName);
            DataProvider.DataProvider custDP = f.CreateDP(eOperationType.eCustomer);
            Customer cust = new Customer { Name = "Acme" };
            Assert.True(custDP.Insert(cust));
            Customer job = new Customer { FullName = "Acme:Roof" };
            Assert.True(custDP.Insert(job));
            Assert.True(custDP.Exists(new Customer { FullName = "Acme:Roof" }));
            ArrayList custs = ((QuickBooksDP.QuickBooksDP)custDP).SelectByModTime(dtStart, DateTime.Now, true);
            Assert.Equal(new[] { "Acme", "Acme:Roof" }, new[] { ((Customer)custs[0]).FullName, ((Customer)custs[1]).FullName });

            DataProvider.DataProvider invDP = f.CreateDP(eOperationType.eInvoice);
            Invoice inv = new Invoice { RefNumber = "1001" };
            inv.Cust.FullName = "Acme:Roof";
            LineItem line1 = new LineItem { Amount = 150 };
            line1.m_item.FullName = "Labor";
            LineItem line2 = new LineItem { m_dQuantity = 2, m_dRate = 12.5 };
            line2.m_item.FullName = "Nails";
            inv.ItemsList.Add(line1);
            inv.ItemsList.Add(line2);
            Assert.True(invDP.Insert(inv));
            Assert.NotEqual("", invDP.LastInsertID);
            f.Destroy();

            f = Open(sFile);
            Assert.True(f.CreateDP(eOperationType.eCustomer).Exists(new Customer { Name = "Acme" }));
            Invoice back = (Invoice)f.CreateDP(eOperationType.eInvoice).SelectAll()[0];
            Assert.Equal("1001", back.RefNumber);
            Assert.Equal("Acme:Roof", back.Cust.FullName);
            Assert.Equal(150, back.ItemsList[0].Amount);
            Assert.Equal(new[] { 2, 12.5 }, new[] { back.ItemsList[1].m_dQuantity, back.ItemsList[1].m_dRate });
            f.Destroy();
        }

        [Fact]
        public void MissingRecordsAndFilesAreReportedNotThrown()
        {
            string sFile = NewCompanyFile();
            DPFactoryQB f = Open(sFile);
            DataProvider.DataProvider custDP = f.CreateDP(eOperationType.eCustomer);
            Assert.False(custDP.Exists(new Customer { Name = "Nobody" }));
            Assert.Null(custDP.Select("NOPE-1"));

            DataProvider.DataProvider invDP = f.CreateDP(eOperationType.eInvoice);
            Invoice inv = new Invoice { RefNumber = "7" };
            inv.Cust.FullName = "Nobody";
            Assert.True(invDP.Insert(inv));
            Assert.False(invDP.Insert(inv));
            Assert.Contains("already exists", invDP.ErrorMsg);
            f.Destroy();

            Exception ex = Assert.Throws<Exception>(() => Open(sFile + ".missing"));
            Assert.Contains("co.xml.missing", ex.Message);
        }

        [Fact]
        public void InsertsKeepAccountTypesItemParentsAndAppliedInvoices()
        {
            DPFactoryQB f = Open(NewCompanyFile());
            DataProvider.DataProvider acctDP = f.CreateDP(eOperationType.eAccount), itemDP = f.CreateDP(eOperationType.eItem);
            Assert.True(acctDP.Insert(new Account { m_sName = "Savings", m_eType = Account.eAccountType.eBank }));
            Assert.Equal(Account.eAccountType.eBank, ((Account)acctDP.SelectAll()[0]).m_eType);
            // the inventory part's ancestors are made one level at a time
            Assert.True(itemDP.Insert(new Item { FullName = "Parts:Bolts:Hex", ItemType = eItemType.eInventoryPart }));
            Assert.True(itemDP.Exists(new Item { FullName = "Parts" }));
            DataProvider.DataProvider invDP = f.CreateDP(eOperationType.eInvoice), payDP = f.CreateDP(eOperationType.ePayment);
            Invoice inv = new Invoice { RefNumber = "1001" };
            inv.Cust.FullName = "Acme";
            Assert.True(invDP.Insert(inv));
            Payment pay = new Payment { TotalAmount = 10 };
            pay.Customer.FullName = "Acme";
            pay.TxnList.Add(new Transaction("1001", invDP.LastInsertID, 10));
            Assert.True(payDP.Insert(pay));
            Assert.Equal(invDP.LastInsertID, ((Payment)payDP.SelectAll()[0]).TxnList[0].ID);
            f.Destroy();
        }

        [Fact]
        public void LookupsFindTheRecordsTheyAreGiven()
        {
            string sFile = NewCompanyFile();
            File.WriteAllText(sFile, "<QBCompany><Company><CompanyName>Test Co</CompanyName></Company>" +
                "<Customer><Name>Acme</Name></Customer><Check><TxnID>K1</TxnID><TxnDate>2024-01-02</TxnDate></Check>" +
                "<Estimate><TxnID>E1</TxnID><RefNumber>7</RefNumber><TxnDate>2024-01-02</TxnDate></Estimate><SalesReceipt><TxnID>R1</TxnID><RefNumber>8</RefNumber><TxnDate>2024-01-02</TxnDate></SalesReceipt>" +
                "<CreditCardCredit><RefNumber>C1</RefNumber><TxnDate>2024-01-02</TxnDate></CreditCardCredit>" +
                "<SalesRep><Initial>JS</Initial><SalesRepEntityRef><FullName>John Smith</FullName></SalesRepEntityRef></SalesRep><StandardTerms><Name>Net 30</Name></StandardTerms></QBCompany>");
            DPFactoryQB f = Open(sFile);
            string sID, sEditSeq;
            Assert.True(((QuickBooksDP.QuickBooksDP)f.CreateDP(eOperationType.eCheck)).GetID(new Check { ID = "K1" }, out sID, out sEditSeq));
            Assert.True(((QuickBooksDP.QuickBooksDP)f.CreateDP(eOperationType.eEstimate)).GetID(new Invoice { RefNumber = "7" }, out sID, out sEditSeq) && sID == "E1");
            Assert.True(((QuickBooksDP.QuickBooksDP)f.CreateDP(eOperationType.eSalesReceipt)).GetID(new Invoice { RefNumber = "8" }, out sID, out sEditSeq) && sID == "R1");
            // credits are read when no charge changed
            Assert.Single(f.CreateDP(eOperationType.eCreditCardEntry).SelectAll());
            Assert.True(((QBVendorDP)f.CreateDP(eOperationType.eVendor)).Exists(new Vendor { Name = "Acme" }, true));
            Assert.Equal("JS", ((AcctObjRef)new SalesRepDP().SelectAll()[0]).FullName);
            TermsDP termsDP = new TermsDP();
            termsDP.SelectAll();
            Assert.Single(termsDP.SelectAll());
            f.Destroy();
        }
    }
}
