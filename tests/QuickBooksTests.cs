/*
 * Exercises DPFactoryQB against a company file held as plain XML. Each test writes a fresh file,
 * opens a factory on it, gets typed providers from CreateDP, and checks inserts, lookups and
 * reads, often by opening the file again after Destroy. Open must succeed before any CreateDP is
 * called. Destroy comes at the end so that the next Open of the same file starts from what was
 * saved. Missing records and duplicates are expected to come back as false, null or an ErrorMsg,
 * not as exceptions.
 */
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
        /// <summary>
        /// Each call makes its own temp folder, so tests never share a company file; the file names
        /// the company Test Co, which callers check through CoName.
        /// </summary>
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
            // Initialize must report success before CreateDP is used; a failure here stops the
            // test at once.
            Assert.True(f.Initialize());
            return f;
        }

        [Fact]
        public void CustomersAndInvoiceAreKeptInTheCompanyFile()
        {
            string sFile = NewCompanyFile();
            // The window starts one minute back, so the customers inserted below fall inside the
            // SelectByModTime range.
            DateTime dtStart = DateTime.Now.AddMinutes(-1);
            DPFactoryQB f = Open(sFile);
            Assert.Equal("Test Co", f.CoName);
            DataProvider.DataProvider custDP = f.CreateDP(eOperationType.eCustomer);
            Customer cust = new Customer { Name = "Acme" };
            Assert.True(custDP.Insert(cust));
            // Setting FullName with a colon makes a job under Acme, which is found later by that
            // same full name.
            Customer job = new Customer { FullName = "Acme:Roof" };
            Assert.True(custDP.Insert(job));
            Assert.True(custDP.Exists(new Customer { FullName = "Acme:Roof" }));
            ArrayList custs = ((QuickBooksDP.QuickBooksDP)custDP).SelectByModTime(dtStart, DateTime.Now, true);
            // Both records come back in insert order: the parent Acme first, then the job
            // Acme:Roof.
            Assert.Equal(new[] { "Acme", "Acme:Roof" }, new[] { ((Customer)custs[0]).FullName, ((Customer)custs[1]).FullName });

            DataProvider.DataProvider invDP = f.CreateDP(eOperationType.eInvoice);
            Invoice inv = new Invoice { RefNumber = "1001" };
            inv.Cust.FullName = "Acme:Roof";
            // One line carries only an Amount and the other a quantity and a rate (2 times 12.5),
            // so both kinds of pricing are checked after reopening.
            LineItem line1 = new LineItem { Amount = 150 };
            line1.m_item.FullName = "Labor";
            LineItem line2 = new LineItem { m_dQuantity = 2, m_dRate = 12.5 };
            line2.m_item.FullName = "Nails";
            inv.ItemsList.Add(line1);
            inv.ItemsList.Add(line2);
            Assert.True(invDP.Insert(inv));
            Assert.NotEqual("", invDP.LastInsertID);
            // Destroy followed by a fresh Open proves the records were kept in the file, not only
            // in memory.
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
            // Lookups of absent records answer false or null instead of throwing.
            Assert.False(custDP.Exists(new Customer { Name = "Nobody" }));
            Assert.Null(custDP.Select("NOPE-1"));

            DataProvider.DataProvider invDP = f.CreateDP(eOperationType.eInvoice);
            Invoice inv = new Invoice { RefNumber = "7" };
            inv.Cust.FullName = "Nobody";
            Assert.True(invDP.Insert(inv));
            // Inserting the same reference number a second time fails and leaves the reason in
            // ErrorMsg.
            Assert.False(invDP.Insert(inv));
            Assert.Contains("already exists", invDP.ErrorMsg);
            f.Destroy();

            // Assert.Throws matches only the exact Exception type, and its message must name the
            // missing file.
            Exception ex = Assert.Throws<Exception>(() => Open(sFile + ".missing"));
            Assert.Contains("co.xml.missing", ex.Message);
        }

        [Fact]
        public void InsertsKeepAccountTypesItemParentsAndAppliedInvoices()
        {
            DPFactoryQB f = Open(NewCompanyFile());
            DataProvider.DataProvider acctDP = f.CreateDP(eOperationType.eAccount), itemDP = f.CreateDP(eOperationType.eItem);
            Assert.True(acctDP.Insert(new Account { m_sName = "Savings", m_eType = Account.eAccountType.eBank }));
            // The account type given on insert is the one that is read back.
            Assert.Equal(Account.eAccountType.eBank, ((Account)acctDP.SelectAll()[0]).m_eType);
            // the inventory part's ancestors are made one level at a time
            Assert.True(itemDP.Insert(new Item { FullName = "Parts:Bolts:Hex", ItemType = eItemType.eInventoryPart }));
            // The top-level ancestor Parts now exists as an item of its own.
            Assert.True(itemDP.Exists(new Item { FullName = "Parts" }));
            DataProvider.DataProvider invDP = f.CreateDP(eOperationType.eInvoice), payDP = f.CreateDP(eOperationType.ePayment);
            Invoice inv = new Invoice { RefNumber = "1001" };
            inv.Cust.FullName = "Acme";
            Assert.True(invDP.Insert(inv));
            Payment pay = new Payment { TotalAmount = 10 };
            pay.Customer.FullName = "Acme";
            // The payment applies 10 to invoice 1001, using the ID that the invoice insert
            // reported.
            pay.TxnList.Add(new Transaction("1001", invDP.LastInsertID, 10));
            Assert.True(payDP.Insert(pay));
            // The applied transaction keeps that invoice ID when the payment is read back.
            Assert.Equal(invDP.LastInsertID, ((Payment)payDP.SelectAll()[0]).TxnList[0].ID);
            f.Destroy();
        }

        [Fact]
        public void LookupsFindTheRecordsTheyAreGiven()
        {
            string sFile = NewCompanyFile();
            // The file is rewritten with one record of each kind that the lookups below need, and
            // each lookup reads its own element.
            File.WriteAllText(sFile, "<QBCompany><Company><CompanyName>Test Co</CompanyName></Company>" +
                "<Customer><Name>Acme</Name></Customer><Check><TxnID>K1</TxnID><TxnDate>2024-01-02</TxnDate></Check>" +
                "<Estimate><TxnID>E1</TxnID><RefNumber>7</RefNumber><TxnDate>2024-01-02</TxnDate></Estimate><SalesReceipt><TxnID>R1</TxnID><RefNumber>8</RefNumber><TxnDate>2024-01-02</TxnDate></SalesReceipt>" +
                "<CreditCardCredit><RefNumber>C1</RefNumber><TxnDate>2024-01-02</TxnDate></CreditCardCredit>" +
                "<SalesRep><Initial>JS</Initial><SalesRepEntityRef><FullName>John Smith</FullName></SalesRepEntityRef></SalesRep><StandardTerms><Name>Net 30</Name></StandardTerms></QBCompany>");
            DPFactoryQB f = Open(sFile);
            string sID, sEditSeq;
            // The check is found by TxnID K1; the estimate and the sales receipt are found by
            // RefNumber and must each return their own TxnID.
            Assert.True(((QuickBooksDP.QuickBooksDP)f.CreateDP(eOperationType.eCheck)).GetID(new Check { ID = "K1" }, out sID, out sEditSeq));
            Assert.True(((QuickBooksDP.QuickBooksDP)f.CreateDP(eOperationType.eEstimate)).GetID(new Invoice { RefNumber = "7" }, out sID, out sEditSeq) && sID == "E1");
            Assert.True(((QuickBooksDP.QuickBooksDP)f.CreateDP(eOperationType.eSalesReceipt)).GetID(new Invoice { RefNumber = "8" }, out sID, out sEditSeq) && sID == "R1");
            // credits are read when no charge changed
            Assert.Single(f.CreateDP(eOperationType.eCreditCardEntry).SelectAll());
            // Acme exists in the file only as a Customer, yet this Exists call with true reports
            // it.
            Assert.True(((QBVendorDP)f.CreateDP(eOperationType.eVendor)).Exists(new Vendor { Name = "Acme" }, true));
            // SalesRepDP is built directly rather than through the factory, and its FullName is
            // expected to be the Initial value JS rather than the entity's full name.
            Assert.Equal("JS", ((AcctObjRef)new SalesRepDP().SelectAll()[0]).FullName);
            TermsDP termsDP = new TermsDP();
            termsDP.SelectAll();
            // The second SelectAll still yields one term, so repeated reads must not add to the
            // list.
            Assert.Single(termsDP.SelectAll());
            f.Destroy();
        }

        [Fact]
        public void GroupLinesAreSkippedAndVoidsKeepTheMemo()
        {
            string sFile = NewCompanyFile();
            // Each sales form and order has one plain line and one group line.
            string sCo = "<Customer><Name>Acme</Name></Customer><ItemService><Name>Labor</Name></ItemService>";
            // Each sales form gets RefNumber 7, a memo, and a plain line of 2 times 5 of Labor
            // beside a group line for Kit.
            foreach (string k in new[] { "SalesOrder", "SalesReceipt", "CreditMemo", "Estimate", "Invoice", "PurchaseOrder" })
                sCo += string.Format("<{0}><RefNumber>7</RefNumber><TxnDate>2024-01-04</TxnDate><CustomerRef><FullName>Acme</FullName></CustomerRef><Memo>Ship Friday</Memo><OR{0}LineRetList>" +
                    "<OR{0}LineRet><{0}LineRet><TxnLineID>L1</TxnLineID><ItemRef><FullName>Labor</FullName></ItemRef><Quantity>2</Quantity><ORRate><Rate>5</Rate></ORRate><Rate>5</Rate></{0}LineRet></OR{0}LineRet>" +
                    "<OR{0}LineRet><{0}LineGroupRet><TxnLineID>L2</TxnLineID><ItemGroupRef><FullName>Kit</FullName></ItemGroupRef></{0}LineGroupRet></OR{0}LineRet></OR{0}LineRetList></{0}>", k);
            // The item-line forms get RefNumber 8 and the same pair of a plain line and a group
            // line under ORItemLineRetList.
            foreach (string k in new[] { "CreditCardCharge", "CreditCardCredit", "Check", "Bill", "VendorCredit" })
                sCo += string.Format("<{0}><RefNumber>8</RefNumber><ORItemLineRetList><ORItemLineRet><ItemLineRet><ItemRef><FullName>Labor</FullName></ItemRef></ItemLineRet></ORItemLineRet>" +
                    "<ORItemLineRet><ItemGroupLineRet><ItemGroupRef><FullName>Kit</FullName></ItemGroupRef></ItemGroupLineRet></ORItemLineRet></ORItemLineRetList></{0}>", k);
            // The records go just before the closing root tag, so the Company element stays first.
            File.WriteAllText(sFile, File.ReadAllText(sFile).Replace("</QBCompany>", sCo + "</QBCompany>"));
            DPFactoryQB f = Open(sFile);
            // Each form yields one record whose line list holds only the plain line; the Kit group
            // line is skipped.
            foreach (eOperationType t in new[] { eOperationType.eSalesOrder, eOperationType.eSalesReceipt, eOperationType.eCreditMemo, eOperationType.eInvoice })
                Assert.Single(((Invoice)Assert.Single(f.CreateDP(t).SelectAll())).ItemsList);
            QuickBooksDP.QuickBooksDP estDP = (QuickBooksDP.QuickBooksDP)f.CreateDP(eOperationType.eEstimate);
            // Estimates are read here through SelectByModTime over the last day instead of
            // SelectAll.
            Assert.Single(((Invoice)Assert.Single(estDP.SelectByModTime(DateTime.Now.AddDays(-1), DateTime.Now))).ItemsList);
            Assert.Single(((PurchaseOrder)Assert.Single(f.CreateDP(eOperationType.ePurchaseOrder).SelectAll())).LineItems);
            // Every entry returned must hold only its plain item line.
            foreach (CreditCardEntry cc in f.CreateDP(eOperationType.eCreditCardEntry).SelectAll())
                Assert.Single(cc.ItemLineItems);
            Assert.Single(((Check)Assert.Single(((QuickBooksDP.QuickBooksDP)f.CreateDP(eOperationType.eCheck)).SelectByModTime(DateTime.Now.AddDays(-1), DateTime.Now, false))).ItemLineItems);
            Assert.Single(((Expense)Assert.Single(f.CreateDP(eOperationType.eExpense).SelectAll())).ItemLineItems);
            Assert.Single(((VendorCredit)Assert.Single(f.CreateDP(eOperationType.eVendorCredit).SelectAll())).ItemLineItems);
            // A void keeps the memo after its prefix.
            foreach (eOperationType t in new[] { eOperationType.eSalesOrder, eOperationType.eSalesReceipt, eOperationType.eEstimate, eOperationType.eInvoice })
            {
                QBTxnDP dp = (QBTxnDP)f.CreateDP(t);
                // The operation type is the assertion message, so a failure names the provider
                // that could not void.
                Assert.True(dp.VoidTransaction("7"), t.ToString());
                // The voided record is found under its reference plus -void, with VOID: in front
                // of the original memo.
                Assert.Equal("VOID: Ship Friday", ((Invoice)dp.Select("7-void")).Memo);
            }
            f.Destroy();
        }

        [Fact]
        public void PaymentsNamedByIdOrJobAreFoundAndAssembliesKeepTheirKind()
        {
            string sFile = NewCompanyFile();
            // Acme has ListID C1 and Roof is a job under Acme, so one payment names its customer
            // by ID and the other by name and job.
            File.WriteAllText(sFile, File.ReadAllText(sFile).Replace("</QBCompany>", "<Customer><ListID>C1</ListID><Name>Acme</Name></Customer>" +
                "<Customer><Name>Roof</Name><ParentRef><FullName>Acme</FullName></ParentRef></Customer><ItemInventoryAssembly><Name>Kit</Name></ItemInventoryAssembly></QBCompany>"));
            DPFactoryQB f = Open(sFile);
            DataProvider.DataProvider payDP = f.CreateDP(eOperationType.ePayment);
            Payment byId = new Payment { TotalAmount = 25, TxnDate = new DateTime(2024, 1, 5) };
            byId.m_sRefNumber = "501";
            byId.Cust.ID = "C1";
            Payment byJob = new Payment { TotalAmount = 30, TxnDate = new DateTime(2024, 1, 5) };
            byJob.m_sRefNumber = "502";
            byJob.Cust.Name = "Acme";
            byJob.Cust.JobName = "Roof";
            foreach (Payment pay in new[] { byId, byJob })
            {
                // ErrorMsg is passed as the failure message, so a failed insert shows why it
                // failed.
                Assert.True(payDP.Insert(pay), payDP.ErrorMsg);
                // The second insert of each payment is refused as a duplicate.
                Assert.False(payDP.Insert(pay));
                Assert.Contains("already exists", payDP.ErrorMsg);
            }
            string sID, sSeq;
            eItemType eType;
            // This GetID overload also returns the item's kind; Kit was stored as
            // ItemInventoryAssembly and must read back as eInventoryAssembly.
            Assert.True(((QBItemDP)f.CreateDP(eOperationType.eItem)).GetID(new Item { FullName = "Kit" }, out sID, out sSeq, out eType));
            Assert.Equal(eItemType.eInventoryAssembly, eType);
            f.Destroy();
        }
    }
}
