/*
 * Round-trips accounting records through the XML providers. Records are inserted with one
 * factory's provider and read back with SelectAll through a second factory on the same file. This
 * covers customers, invoices, sales orders, payments, checks, journal entries, items and more.
 * Further tests check that a second run into a file keeps only its own records, that SaveAsString
 * keeps everything in Xml and writes no file, that SyncData-wrapped and bare files in a folder are
 * both read, and the element layout that TxnSummaryDP writes. Because all these providers share
 * the FileManager singleton's data file, the class sits in the "FileManager" collection, so xUnit
 * does not run its tests in parallel with other tests in that collection.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Xml;
using AcctObj;
using Core;
using DradeTo;
using Xunit;

namespace Tests
{
    // The XML providers share FileManager's one data file.
    [Collection("FileManager")]
    public class DradeToTests
    {
        /// <summary>
        /// This only builds a unique path; the file itself is not created here.
        /// </summary>
        static string NewFile()
        {
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
        }

        // As SyncMgr exports: one Insert per record into the destination factory's DP; then, as
        // SyncMgr imports, SelectAll through a source factory on the same file.
        static ArrayList WriteThenRead(eOperationType eOp, params AcctObj.AcctObj[] objs)
        {
            string sFile = NewFile();
            DradeToFactory dest = new DradeToFactory { DataFile = sFile };
            // Both factories are initialized before CreateDP. The second factory shares nothing
            // with the first except the file path, so every record read back has to come through
            // the file.
            dest.Initialize();
            DataProvider.DataProvider dp = dest.CreateDP(eOp);
            foreach (AcctObj.AcctObj obj in objs)
                Assert.True(dp.Insert(obj));
            DradeToFactory src = new DradeToFactory { DataFile = sFile };
            src.Initialize();
            ArrayList back = src.CreateDP(eOp).SelectAll();
            // An equal count means no record was dropped or duplicated on the way through the
            // file.
            Assert.Equal(objs.Length, back.Count);
            return back;
        }

        static Invoice NewInvoice(int n)
        {
            // Each ID gets a distinct prefix (QB, WEB, QC, WC, QI, SKU), so the asserts can tell
            // which ID ended up in which field after the round trip.
            Invoice inv = new Invoice { ID = "QB" + n, ExternalID = "WEB" + n, RefNumber = "R" + n };
            inv.Cust = new Customer { ID = "QC" + n, ExternalID = "WC" + n, Name = "Cust" + n, FullName = "Cust" + n };
            // A 0.1 rate on the subtotal of 50 gives the sales tax of 5 checked further down.
            inv.ItemSalesTax.TaxRate = 0.1;
            for (int j = 1; j <= 2; j++)
            {
                // Line j has quantity j and rate 10 × j, so the lines are 1 × 10 and 2 × 20.
                LineItem li = new LineItem { m_sItemDesc = "Line" + j, m_dQuantity = j, m_dRate = 10 * j };
                li.m_item = new Item { ID = "QI" + j, ExternalID = "SKU" + j, FullName = "Part" + j, ItemPrice = 10 * j };
                inv.ItemsList.Add(li);
            }
            return inv;
        }

        [Fact]
        public void CustomersInvoicesAndSalesOrdersKeepIDsNamesAndLines()
        {
            ArrayList custs = WriteThenRead(eOperationType.eCustomer,
                new Customer { ID = "C1", ExternalID = "X1", Name = "Ann", FullName = "Ann", Notes = "n1" },
                new Customer { ID = "C2", ExternalID = "X2", Name = "Bob", FullName = "Bob", Notes = "n2" });
            for (int i = 0; i < 2; i++)
            {
                Customer c = (Customer)custs[i];
                // Customers come back with ID and ExternalID in their original places; the
                // invoices below instead swap them.
                Assert.Equal(new[] { "C" + (i + 1), "X" + (i + 1), "n" + (i + 1) }, new[] { c.ID, c.ExternalID, c.Notes });
            }
            Assert.Equal("Bob", ((Customer)custs[1]).Name);

            foreach (eOperationType eOp in new[] { eOperationType.eInvoice, eOperationType.eSalesOrder })
            {
                // The same two invoices are run through the invoice provider and the sales order
                // provider, and both are expected to give back the same fields.
                ArrayList invs = WriteThenRead(eOp, NewInvoice(1), NewInvoice(2));
                // The file is a source now: its ID tag (the external ID) becomes the record's ID.
                for (int n = 1; n <= 2; n++)
                {
                    Invoice inv = (Invoice)invs[n - 1];
                    Assert.Equal(new[] { "WEB" + n, "QB" + n, "R" + n, "WC" + n, "QC" + n, "Cust" + n },
                        new[] { inv.ID, inv.ExternalID, inv.RefNumber, inv.Cust.ID, inv.Cust.ExternalID, inv.Cust.FullName });
                    Assert.Equal(2, inv.ItemsList.Count);
                    // The swap also applies to the nested customer and item: the line item's ID
                    // becomes SKU2 and its ExternalID becomes QI2.
                    Assert.Equal(new[] { "SKU2", "QI2", "Part2" },
                        new[] { inv.ItemsList[1].m_item.ID, inv.ItemsList[1].m_item.ExternalID, inv.ItemsList[1].m_item.FullName });
                    Assert.Equal(2, inv.ItemsList[1].m_dQuantity);
                    Assert.Equal(20, inv.ItemsList[1].m_dRate);
                    // Each line's amount is quantity times rate: 1 x 10 + 2 x 20.
                    Assert.Equal(50, inv.SubTotal, 6);
                    // 10% of the 50 subtotal is 5; both sums are compared to 6 decimal places to
                    // allow for floating-point rounding.
                    Assert.Equal(5, inv.SalesTaxAmt, 6);
                }
            }
        }

        [Fact]
        public void PaymentsKeepTheirIDsCustomersAndBothLinkedInvoices()
        {
            Payment[] pays = new Payment[2];
            for (int n = 0; n < 2; n++)
            {
                pays[n] = new Payment { ID = "P" + n, TotalAmount = 30 + n, TxnNumber = n };
                pays[n].Customer = new Customer { ID = "C" + n, FullName = "Cust" + n };
                pays[n].PaymentMethodRef.ID = "M" + n;
                // The asserts below read these Transaction arguments as reference number, ID and
                // amount, in that order.
                pays[n].TxnList.Add(new Transaction("INV-A" + n, "A" + n, 10));
                pays[n].TxnList.Add(new Transaction("INV-B" + n, "B" + n, 20 + n));
            }
            ArrayList back = WriteThenRead(eOperationType.ePayment, pays);
            for (int n = 0; n < 2; n++)
            {
                Payment p = (Payment)back[n];
                // Unlike invoices, a payment keeps its own ID and its customer's ID in place.
                Assert.Equal(new[] { "P" + n, "C" + n, "Cust" + n, "M" + n }, new[] { p.ID, p.Customer.ID, p.Customer.FullName, p.PaymentMethodRef.ID });
                Assert.Equal(30 + n, p.TotalAmount);
                Assert.Equal(2, p.TxnList.Count);
                Assert.Equal(new[] { "A" + n, "B" + n }, new[] { p.TxnList[0].ID, p.TxnList[1].ID });
                Assert.Equal("INV-B" + n, p.TxnList[1].m_sRefNumber);
                Assert.Equal(20 + n, p.TxnList[1].m_dAmount);
            }
        }

        [Fact]
        public void ChecksAndJournalEntriesKeepIDsLinesAndRefs()
        {
            Check[] checks = new Check[2];
            JournalEntry[] jes = new JournalEntry[2];
            for (int n = 0; n < 2; n++)
            {
                // A check carries both ID and AppObjID, and both must come back unchanged, as must
                // the account's FullName.
                checks[n] = new Check { ID = "K" + n, AppObjID = "QK" + n, Memo = "m" + n, RefNum = "100" + n };
                checks[n].AcctRef.FullName = "Bank" + n;
                checks[n].ExpenseLineItems.Add(new ExpenseLineItem { Amount = 5 + n, Memo = "e" + n, IsBillable = true });
                ItemLineItem li = new ItemLineItem { Quantity = 2, Cost = 3 + n };
                li.ItemRef.ID = "I" + n;
                checks[n].ItemLineItems.Add(li);

                jes[n] = new JournalEntry { ID = "J" + n, ExternalID = "QJ" + n };
                for (int j = 0; j < 2; j++)
                {
                    JournalEntryLine jel = new JournalEntryLine { Amount = 7 + j, Memo = "l" + j };
                    jel.Entity.ID = "E" + j;
                    (j == 0 ? jes[n].CreditList : jes[n].DebitList).Add(jel);
                }
            }
            ArrayList backChecks = WriteThenRead(eOperationType.eCheck, checks);
            ArrayList backJes = WriteThenRead(eOperationType.eJournalEntry, jes);
            for (int n = 0; n < 2; n++)
            {
                Check c = (Check)backChecks[n];
                Assert.Equal(new[] { "K" + n, "QK" + n, "m" + n, "100" + n, "Bank" + n }, new[] { c.ID, c.AppObjID, c.Memo, c.RefNum, c.AcctRef.FullName });
                Assert.Equal(5 + n, c.ExpenseLineItems[0].Amount);
                Assert.True(c.ExpenseLineItems[0].IsBillable);
                Assert.Equal("I" + n, c.ItemLineItems[0].ItemRef.ID);
                Assert.Equal(3 + n, c.ItemLineItems[0].Cost);

                JournalEntry je = (JournalEntry)backJes[n];
                Assert.Equal(new[] { "J" + n, "QJ" + n }, new[] { je.ID, je.ExternalID });
                JournalEntryLine debit = (JournalEntryLine)je.DebitList[0];
                Assert.Equal(new object[] { 1, 1, 8.0, "l1", "E1" },
                    new object[] { je.CreditList.Count, je.DebitList.Count, debit.Amount, debit.Memo, debit.Entity.ID });
            }
        }

        [Fact]
        public void CompanyInfoEmployeesCardEntriesAndPurchaseOrdersKeepTheirFields()
        {
            // A single company record is enough to check that LegalName survives alongside CoName.
            Assert.Equal("Demo LLC", ((CoInfo)WriteThenRead(eOperationType.eCoInfo, new CoInfo { CoName = "Demo", LegalName = "Demo LLC" })[0]).LegalName);
            ArrayList emps = WriteThenRead(eOperationType.eEmployee, new Employee { FirstName = "Ann", Suffix = "Jr" }, new Employee { FirstName = "Bob", Suffix = "Sr" });
            // The suffixes must come back in insert order: Jr, then Sr.
            Assert.Equal(new[] { "Jr", "Sr" }, emps.Cast<Employee>().Select(e => e.Suffix));
            CreditCardEntry cc = new CreditCardEntry { Memo = "cc" };
            cc.ItemLineItems.Add(new ItemLineItem { Quantity = 2, Cost = 3 });
            cc.ItemLineItems[0].ItemRef.ID = "I1";
            cc = (CreditCardEntry)WriteThenRead(eOperationType.eCreditCardEntry, cc)[0];
            Assert.Equal("I1", cc.ItemLineItems[0].ItemRef.ID);
            // The vendor and the line's customer carry IDs of their own, after the order's.
            string sFile = NewFile();
            File.WriteAllText(sFile, "<PurchaseOrders><PurchaseOrder><ID>PO1</ID><PONumber>7</PONumber><Vendor><ID>V1</ID><Name>Supply</Name></Vendor>"
                + "<LineItems><LineItem><Customer><ID>C1</ID><Name>Ann</Name></Customer><Quantity>2</Quantity></LineItem></LineItems></PurchaseOrder></PurchaseOrders>");
            // PONumber in the file becomes RefNumber. This factory is never initialized before
            // CreateDP, and neither are the ones at the second-run and SaveAsString tests.
            PurchaseOrder po = (PurchaseOrder)new DradeToFactory { DataFile = sFile }.CreateDP(eOperationType.ePurchaseOrder).SelectAll()[0];
            Assert.Equal(new[] { "PO1", "7", "V1", "C1" }, new[] { po.ID, po.RefNumber, po.Vendor.ID, po.LineItems[0].Customer.ID });
        }

        [Fact]
        public void ASecondRunIntoTheSameFileHoldsOnlyItsOwnRecords()
        {
            // As a second Sync in one session: a new factory and DP write the same file again.
            foreach (object[] job in new[] {
                new object[] { eOperationType.eCustomer, new Customer { Name = "Ann", FullName = "Ann" }, new Customer { Name = "Bob", FullName = "Bob" } },
                new object[] { eOperationType.eEmployee, new Employee { FirstName = "Ann" }, new Employee { FirstName = "Bob" } },
                new object[] { eOperationType.eInvoice, NewInvoice(1), NewInvoice(2) } })
            {
                // Each job is the operation type followed by the records to insert, and each job
                // gets its own fresh file.
                string sFile = NewFile();
                for (int run = 0; run < 2; run++)
                {
                    DataProvider.DataProvider dp = new DradeToFactory { DataFile = sFile }.CreateDP((eOperationType)job[0]);
                    for (int i = 1; i < job.Length; i++)
                        Assert.True(dp.Insert((AcctObj.AcctObj)job[i]));
                    // The count stays at 2 after the second run, not 4, so the second run's
                    // inserts replace what the first run left in the file rather than adding to
                    // it.
                    Assert.Equal(2, dp.SelectAll().Count);
                }
            }
        }

        [Fact]
        public void DepositsAndChecksSavedAsStringAreKeptInXml()
        {
            // Saving as a string: each Insert's XML is kept in Xml, which the next Insert and SelectAll read; no file is written.
            string sFile = NewFile();
            DradeToFactory f = new DradeToFactory { DataFile = sFile };
            // One factory gives two providers; their inserts are interleaved and must not mix into
            // each other's records.
            DradeTo.DradeTo deps = (DradeTo.DradeTo)f.CreateDP(eOperationType.eDeposit), chks = (DradeTo.DradeTo)f.CreateDP(eOperationType.eCheck);
            deps.SaveAsString = chks.SaveAsString = true;
            for (int n = 0; n < 2; n++)
            {
                Assert.True(deps.Insert(new Deposit { Memo = "dep" + n }));
                Assert.True(chks.Insert(new Check { Memo = "chk" + n }));
            }
            Assert.Equal(new[] { "dep0", "dep1" }, deps.SelectAll().Cast<Deposit>().Select(d => d.Memo));
            Assert.Equal(new[] { "chk0", "chk1" }, chks.SelectAll().Cast<Check>().Select(c => c.Memo));
            Assert.Contains("<Memo>dep1</Memo>", deps.Xml);
            // The data file must not exist at all, which shows that SaveAsString kept every insert
            // off the disk.
            Assert.False(File.Exists(sFile));
        }

        [Fact]
        public void SyncDataWrappedFilesOfAFolderReadWithTheirOwnFields()
        {
            // As SyncMgr reads a folder source: the factory is pointed at each file in turn.
            string sDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(sDir);
            // a.xml wraps accounts, credit card entries and customers under a SyncData root, while
            // b.xml has a bare Accounts root; both layouts must be read.
            File.WriteAllText(Path.Combine(sDir, "a.xml"), "<SyncData><Accounts><Account><ID>A1</ID><AccountNumber>11</AccountNumber></Account></Accounts>"
                + "<CreditCardEntries><CreditCardEntry><ID>CC1</ID><IsCharge>true</IsCharge><AccountRef><ID>A9</ID></AccountRef><TxnDate>1/2/2024</TxnDate>"
                + "<Memo>own</Memo><ExpLineItems><ExpLineItem><Amount>4</Amount><Memo>line</Memo><AccountRef><ID>A8</ID></AccountRef></ExpLineItem></ExpLineItems></CreditCardEntry></CreditCardEntries>"
                + "<Customers><Customer><ID>C1</ID><Name>Ann</Name><ExtFields><ExtField><Name>Color</Name><Value>red</Value></ExtField></ExtFields></Customer></Customers></SyncData>");
            File.WriteAllText(Path.Combine(sDir, "b.xml"), "<Accounts><Account><ID>A2</ID></Account></Accounts>");
            // The provider is created once, and only the factory's DataFile changes before each
            // SelectAll, so each read uses the file the factory names at that moment. Sorting the
            // paths reads a.xml before b.xml, which puts A1 ahead of A2.
            DradeToFactory src = new DradeToFactory { DataFile = sDir };
            DataProvider.DataProvider accounts = src.CreateDP(eOperationType.eAccount);
            ArrayList all = new ArrayList();
            foreach (string sFile in Directory.GetFiles(sDir, "*.xml").OrderBy(f => f))
            {
                src.DataFile = sFile;
                all.AddRange(accounts.SelectAll());
            }
            Assert.Equal(new[] { "A1", "11", "A2" }, new[] { ((Account)all[0]).ID, ((Account)all[0]).AccountNumber, ((Account)all[1]).ID });

            src.DataFile = Path.Combine(sDir, "a.xml");
            CreditCardEntry cc = (CreditCardEntry)src.CreateDP(eOperationType.eCreditCardEntry).SelectAll()[0];
            // The entry's own AccountRef (A9) and its expense line's AccountRef (A8) must each
            // land in the right place, with neither confused with the Account records in the same
            // file.
            Assert.Equal(new[] { "CC1", "A9", "own", "A8" }, new[] { cc.ID, cc.AcctRef.ID, cc.Memo, cc.ExpenseLineItems[0].AcctRef.ID });
            Customer cust = (Customer)src.CreateDP(eOperationType.eCustomer).SelectAll()[0];
            // The customer's ExtField elements come back as ExtFieldsList entries whose Value
            // holds the element's Value text.
            Assert.Equal(new[] { "C1", "Ann", "red" }, new[] { cust.ID, cust.Name, cust.ExtFieldsList[0].Value.ToString() });
        }

        [Fact]
        public void ItemsWrittenThroughTheItemDPReadBack()
        {
            // Items keep ID and ExternalID in place through the round trip, and ItemPrice and
            // IsTaxable survive as well.
            ArrayList back = WriteThenRead(eOperationType.eItem,
                new Item { ID = "I1", ExternalID = "S1", Name = "Bolt", FullName = "Parts:Bolt", ItemPrice = 2.5, IsTaxable = true },
                new Item { ID = "I2", ExternalID = "S2", Name = "Nut", FullName = "Parts:Nut", ItemPrice = 1 });
            Item item = (Item)back[0];
            Assert.Equal(new[] { "I1", "S1", "Bolt", "Parts:Bolt" }, new[] { item.ID, item.ExternalID, item.Name, item.FullName });
            Assert.Equal(2.5, item.ItemPrice);
            Assert.True(item.IsTaxable);
            Assert.Equal("Parts:Nut", ((Item)back[1]).FullName);
        }

        [Fact]
        public void TxnSummariesGiveTheExpectedElements()
        {
            // TxnSummaryDP is built directly rather than through a factory; the test then loads
            // the path set on the FileManager singleton, which is the file the inserts are
            // expected to write.
            DataProvider.FileManager.Instance().DataFile = NewFile();
            TxnSummaryDP dp = new TxnSummaryDP();
            for (int n = 0; n < 2; n++)
            {
                TxnSummary txn = new TxnSummary { ID = "T" + n, LineID = "L" + n, Type = "Check", RefNumber = "R" + n, Amount = 12.5 + n, Memo = "m" + n };
                txn.AcctRef.FullName = "Bank";
                txn.EntityRef.ID = "V" + n;
                Assert.True(dp.Insert(txn));
            }
            XmlDocument doc = new XmlDocument();
            doc.Load(DataProvider.FileManager.Instance().DataFile);
            // The root is TxnSummaries, with one TxnSummary per Insert in insert order, so recs[1]
            // is the record with n = 1.
            XmlNodeList recs = doc.SelectNodes("/TxnSummaries/TxnSummary");
            Assert.Equal(2, recs.Count);
            XmlNode rec = recs[1];
            // Amount 12.5 + 1 is written as "13.5". The account and entity references are written
            // as nested AccountRef/FullName and EntityRef/ID elements.
            Assert.Equal(new[] { "T1", "L1", "Check", "R1", "13.5", "m1", "Bank", "V1" },
                new[] { "ID", "LineID", "Type", "RefNumber", "Amount", "Memo", "AccountRef/FullName", "EntityRef/ID" }
                    .Select(s => rec.SelectSingleNode(s).InnerText).ToArray());
            // A TxnDate element must be present even though no date was set on any summary.
            Assert.NotNull(rec.SelectSingleNode("TxnDate"));
        }
    }
}
