/*
 * Tests sync operations that carry several record kinds between one XML data file and a company
 * file kept as XML, in both directions. The import tests build arrays of records and join them as
 * sections of a single SyncData document with OneFile. They then run one operation per record kind
 * against that same file, putting the archived file back before the next run, and finally query
 * the company document with XPath. The export test seeds the company document with extra
 * transactions and items, runs one export per job, and checks the text each export produces for
 * strings it must and must not contain. It ends by checking that an operation with empty select
 * conditions exports everything on its first run and only later changes after that.
 */
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using AcctObj;
using Core;
using Xunit;
using static Tests.SyncTests;

namespace Tests
{
    public class XmlJobTests
    {
        /// <summary>Writes each kind's section through the XML provider and joins them in one SyncData file.</summary>
        static string OneFile(string sFile, params object[] kinds)
        {
            // Collects the root element of every section, so the result holds one section per kind
            // in argument order.
            string sXml = "";
            // The arguments alternate between an operation type and its record array, which is why
            // the loop steps by two. An odd count throws at kinds[i + 1], and a misplaced argument
            // throws when it is cast.
            for (int i = 0; i < kinds.Length; i += 2)
            {
                XmlDocument doc = new XmlDocument();
                // Each section is parsed so that only its root element, and no XML declaration, is
                // appended to the combined text.
                doc.Load(WriteXml(sFile, (eOperationType)kinds[i], (AcctObj.AcctObj[])kinds[i + 1]));
                sXml += doc.DocumentElement.OuterXml;
            }
            // With no arguments the result is an empty SyncData element.
            return "<SyncData>" + sXml + "</SyncData>";
        }

        [Fact]
        public void CustomersInvoicesPaymentsChecksAndJournalEntriesGoFromOneXmlFileToQuickBooks()
        {
            string sDir = CoreTests.NewDir();
            string sCo = NewCompany(sDir);
            // Acme is in the company by name, written by hand; the file's customers carry IDs of another company.
            File.WriteAllText(sCo, "<QBCompany><Company><CompanyName>Test Co</CompanyName></Company><PaymentMethod><ListID>PM1</ListID><Name>Visa</Name></PaymentMethod>" +
                "<Customer><Name>Acme</Name></Customer></QBCompany>");
            Customer[] custs = new Customer[2];
            Invoice[] invs = new Invoice[2];
            Payment[] pays = new Payment[2];
            Check[] chks = new Check[2];
            JournalEntry[] jes = new JournalEntry[2];
            for (int n = 0; n < 2; n++)
            {
                string sName = n == 0 ? "Acme" : "Bolt";
                // The IDs Q0 and Q1 are not in the company file, so the first customer can only be
                // matched by name.
                custs[n] = new Customer { ID = "Q" + n, ExternalID = "C" + n };
                custs[n].Name = custs[n].FullName = sName;
                // The reference numbers come out as 2000 and 2001.
                invs[n] = new Invoice { ExternalID = "I" + n, RefNumber = "200" + n };
                invs[n].Cust.FullName = sName;
                for (int j = 0; j < 2; j++)
                    invs[n].ItemsList.Add(new LineItem { Description = "d" + j, Quantity = 1, Rate = 5 });
                // The totals are 10 and 11, and the check on the second customer's payment looks
                // for 11.
                pays[n] = new Payment { ID = "P" + n, TotalAmount = 10 + n };
                pays[n].Customer.Name = pays[n].Customer.FullName = sName;
                // The method is named Visa here and carries no ID; the check below expects it
                // resolved to PM1 from the company file.
                pays[n].PaymentMethodRef.FullName = "Visa";
                chks[n] = new Check { ID = "K" + n, RefNum = "50" + n, Amount = 25 };
                chks[n].AcctRef.FullName = "Checking";
                chks[n].PayeeEntityRef.FullName = sName;
                // The single expense line matches the check's Amount of 25.
                chks[n].ExpenseLineItems.Add(new ExpenseLineItem { Amount = 25 });
                jes[n] = new JournalEntry { ID = "J" + n, RefNumber = "J" + n };
                for (int j = 0; j < 2; j++)
                {
                    // Each entry gets one credit line to Sales and one debit line to Checking,
                    // both 7, so credits and debits balance.
                    JournalEntryLine line = new JournalEntryLine { Amount = 7 };
                    line.Account.FullName = j == 0 ? "Sales" : "Checking";
                    (j == 0 ? jes[n].CreditList : jes[n].DebitList).Add(line);
                }
            }
            // sXml and the path given to OneFile are the same file, which the writer and then the
            // runs both use.
            string sXml = Path.Combine(sDir, "all.xml"), sAll = OneFile(Path.Combine(sDir, "all.xml"), eOperationType.eCustomer, custs, eOperationType.eInvoice, invs,
                eOperationType.ePayment, pays, eOperationType.eCheck, chks, eOperationType.eJournalEntry, jes);
            // These names pick the operation type for each run, in the same order as the file's
            // sections.
            string[] ops = { "Customer", "Invoice", "Payment", "Check", "Journal Entry" };
            // The card data is read encrypted; the writer leaves it out.
            File.WriteAllText(sXml, sAll.Replace("</Payment>", "<CreditCardTxnInfo><CreditCardNumber>" + DESEncryptor.Encrypt("4111111111111111") +
                "</CreditCardNumber><ExpirationMonth>12</ExpirationMonth><ExpirationYear>2030</ExpirationYear></CreditCardTxnInfo></Payment>"));
            // A run archives its source file, so the file is put back after each operation.
            foreach (string sOp in ops)
            {
                // Every run reads the whole combined file and takes only its own kind's section.
                // The extra settings are passed through with their names as they stand.
                TestSyncForm form = TestSyncForm.Run(sCo, Op(sDir, "op", sOp, "Valtator XML", sXml, "QuickBooks", sCo, "SELECT ALL",
                    "<SilentMode>True</SilentMode><UseQBerchantSvcs>True</UseQBerchantSvcs>"));
                // On failure the progress messages are shown as the assertion message.
                Assert.True(form.Succeeded, form.GetProgressMessages());
                // Only one file can be in the archive here, because each archived file is moved
                // back before the next run.
                File.Move(Directory.GetFiles(Path.Combine(sDir, "archive"))[0], sXml);
            }
            XmlDocument co = Company(sCo);
            // A count of 2 rather than 3 shows that the first file customer was merged into the
            // hand-written one.
            Assert.Equal(2, co.SelectNodes("//Customer").Count);
            // Both customers end up with a card number, which can only come from the card data
            // added to each payment.
            Assert.Equal(2, co.SelectNodes("//Customer[CreditCardInfo/CreditCardNumber]").Count);
            Assert.Equal(2, co.SelectNodes("//Invoice").Count);
            Assert.NotNull(co.SelectSingleNode("//ReceivePayment[CustomerRef/FullName='Bolt'][TotalAmount='11'][PaymentMethodRef/ListID='PM1']"));
            Assert.Equal(2, co.SelectNodes("//Check").Count);
            Assert.Equal(2, co.SelectNodes("//JournalEntry").Count);
        }

        [Fact]
        public void SalesReceiptsCreditMemosBillsDepositsAndEmployeesGoFromXmlToQuickBooks()
        {
            string sDir = CoreTests.NewDir();
            string sCo = NewCompany(sDir);
            Invoice[] receipts = new Invoice[2], memos = new Invoice[2];
            Expense[] bills = new Expense[2];
            Deposit[] deps = new Deposit[2];
            Employee[] emps = new Employee[2];
            for (int n = 0; n < 2; n++)
            {
                string sName = n == 0 ? "Acme" : "Bolt";
                // Receipts and memos are both Invoice objects; the operation type passed to
                // OneFile decides which section each is written to.
                receipts[n] = new Invoice { RefNumber = "R" + n };
                memos[n] = new Invoice { RefNumber = "M" + n };
                foreach (Invoice inv in new[] { receipts[n], memos[n] })
                {
                    inv.Cust.FullName = sName;
                    for (int j = 0; j < 2; j++)
                        inv.ItemsList.Add(new LineItem { Description = "d" + j, Quantity = 1, Rate = 5 });
                }
                bills[n] = new Expense { RefNumber = "B" + n };
                bills[n].VendorRef.FullName = "Supply";
                bills[n].ExpenseLineItems.Add(new ExpenseLineItem { Amount = 9 });
                bills[n].ExpenseLineItems[0].AcctRef.FullName = "Repairs";
                deps[n] = new Deposit { Memo = "dep" + n };
                deps[n].DepositToAcctRef.FullName = "Checking";
                for (int j = 0; j < 2; j++)
                {
                    // The amounts are 1, 2, 11 and 12, all distinct, so a duplicated, lost or
                    // moved deposit line changes the asserted list.
                    deps[n].LineItems.Add(new DepositLineItem { Amount = 10 * n + j + 1 });
                    deps[n].LineItems[j].AccountRef.FullName = "Sales";
                }
                // Each employee's Name in the company is checked as first and last name joined by
                // a space.
                emps[n] = new Employee { FirstName = sName, LastName = "Smith" };
            }
            string sXml = Path.Combine(sDir, "all.xml");
            File.WriteAllText(sXml, OneFile(sXml, eOperationType.eSalesReceipt, receipts, eOperationType.eCreditMemo, memos,
                eOperationType.eExpense, bills, eOperationType.eDeposit, deps, eOperationType.eEmployee, emps));
            foreach (string sOp in new[] { "Sales Receipt", "Credit Memo", "Expense", "Deposit", "Employee" })
            {
                TestSyncForm form = TestSyncForm.Run(sCo, Op(sDir, "op", sOp, "Valtator XML", sXml, "QuickBooks", sCo, "SELECT ALL"));
                Assert.True(form.Succeeded, form.GetProgressMessages());
                // A run can report success and still log a failed record, so the messages are also
                // scanned.
                Assert.DoesNotContain("Could not", form.GetProgressMessages());
                File.Move(Directory.GetFiles(Path.Combine(sDir, "archive"))[0], sXml);
            }
            XmlDocument co = Company(sCo);
            // Exactly two lines under the second customer's receipt show that the lines stay
            // attached to their own receipt.
            Assert.Equal(2, co.SelectNodes("//SalesReceipt[CustomerRef/FullName='Bolt']//SalesReceiptLineRet").Count);
            Assert.Equal(2, co.SelectNodes("//CreditMemo[CustomerRef/FullName='Bolt']//CreditMemoLineRet").Count);
            Assert.Equal(2, co.SelectNodes("//Bill").Count);
            // each deposit once, with its own lines
            Assert.Equal(new[] { "1", "2", "11", "12" }, co.SelectNodes("//Deposit//DepositLineRet/Amount").Cast<XmlNode>().Select(x => x.InnerText));
            // The order of this list follows the order the employees were written to the file.
            Assert.Equal(new[] { "Acme Smith", "Bolt Smith" }, co.SelectNodes("//Employee/Name").Cast<XmlNode>().Select(x => x.InnerText));
        }

        /// <summary>Runs an export operation file; returns the one AF_EXP_ file it wrote, set aside so the next run's stands alone.</summary>
        static string Export(string sCo, string sCfg)
        {
            // The run's result is checked before looking for its output.
            TestSyncForm form = TestSyncForm.Run(sCo, sCfg);
            Assert.True(form.Succeeded, form.GetProgressMessages());
            // Output is looked for in the cfg path with its extension removed. Assert.Single fails
            // on zero files as well as on more than one.
            string sFile = Assert.Single(Directory.GetFiles(Path.ChangeExtension(sCfg, null), "AF_EXP_*.xml"));
            // Renaming the file to .done takes it out of the AF_EXP_ pattern, so the next run on
            // the same folder finds only its own output.
            File.Move(sFile, sFile + ".done");
            return File.ReadAllText(sFile + ".done");
        }

        static string ExportOp(string sDir, string sCo, string sName, string sType, string sSelect)
        {
            // The export target is a fresh folder named after the operation under the test folder.
            // CreateDirectory returns the existing folder if it is already there.
            return Op(sDir, sName, sType, "QuickBooks", sCo, "Valtator XML", Directory.CreateDirectory(Path.Combine(sDir, sName)).FullName, sSelect);
        }

        [Fact]
        public void CustomersInvoicesPaymentsItemsSummariesAndChangesGoFromQuickBooksToXml()
        {
            string sDir = CoreTests.NewDir();
            string sCo = SeededCompany(sDir);
            XmlDocument co = Company(sCo);
            // Each string lacks its outer angle brackets, which the loop adds. A TimeModified
            // element is inserted before the last closing tag, so it becomes the record's final
            // child; for example "Charge>…</Charge" becomes
            // "<Charge>…<TimeModified>…</TimeModified></Charge>". The two services differ in
            // IsActive, and the item jobs expect the inactive one to be left out.
            foreach (string s in new[] { "ReceivePayment><TxnID>T1</TxnID><CustomerRef><FullName>Acme</FullName></CustomerRef><TotalAmount>7</TotalAmount><TxnDate>2024-01-02</TxnDate></ReceivePayment",
                "ReceivePayment><TxnID>T2</TxnID><CustomerRef><FullName>Bolt</FullName></CustomerRef><TotalAmount>9</TotalAmount><TxnDate>2024-01-03</TxnDate></ReceivePayment",
                "Charge><TxnID>H1</TxnID><CustomerRef><FullName>Acme</FullName></CustomerRef><Amount>5</Amount><TxnDate>2024-01-04</TxnDate></Charge",
                "Charge><TxnID>H2</TxnID><CustomerRef><FullName>Bolt</FullName></CustomerRef><Amount>6</Amount><TxnDate>2024-01-04</TxnDate></Charge",
                "ItemService><ListID>S1</ListID><Name>Labor</Name><FullName>Labor</FullName><IsActive>true</IsActive></ItemService",
                "ItemService><ListID>S2</ListID><Name>Old</Name><FullName>Old</FullName><IsActive>false</IsActive></ItemService",
                "Deposit><TxnDate>2024-01-04</TxnDate><Memo>DepA</Memo><DepositLineRetList><DepositLineRet><Amount>5</Amount></DepositLineRet></DepositLineRetList></Deposit",
                "Deposit><TxnDate>2024-01-04</TxnDate><Memo>DepB</Memo><DepositLineRetList><DepositLineRet><Amount>6</Amount></DepositLineRet></DepositLineRetList></Deposit" })
                co.DocumentElement.InnerXml += "<" + s.Insert(s.LastIndexOf("</"), "<TimeModified>2024-01-05T00:00:00</TimeModified>") + ">";
            // Two sales receipts, sales orders, credit card charges and credits, each with two lines that name their item.
            foreach (string sKind in new[] { "SalesReceipt", "SalesOrder", "CreditCardCharge", "CreditCardCredit" })
                for (int n = 0; n < 2; n++)
                {
                    // Card kinds use plain ItemLineRet lines and an AccountRef. The other kinds
                    // use a line element named after the kind, with a rate, and a CustomerRef.
                    bool bCard = sKind.StartsWith("CreditCard");
                    string sLines = "";
                    for (int j = 0; j < 2; j++)
                        sLines += string.Format(bCard ? "<ORItemLineRet><ItemLineRet><ItemRef><FullName>{0}</FullName></ItemRef><Desc>{1}</Desc><Quantity>1</Quantity></ItemLineRet></ORItemLineRet>"
                            : "<OR{2}LineRet><{2}LineRet><ItemRef><FullName>{0}</FullName></ItemRef><Desc>{1}</Desc><Quantity>1</Quantity><ORRate><Rate>4</Rate></ORRate></{2}LineRet></OR{2}LineRet>",
                            j == 0 ? "Labor" : "Parts", sKind + n + "-" + j, sKind);
                    // The TxnID is the kind followed by the record number, for example
                    // SalesOrder1, and the RefNumber is the record number.
                    co.DocumentElement.InnerXml += string.Format("<{0}><TxnID>{0}{1}</TxnID><RefNumber>{1}</RefNumber><TxnDate>2024-01-04</TxnDate>{2}<{3}>{4}</{3}>" +
                        "<TimeModified>2024-01-05T00:00:00</TimeModified></{0}>", sKind, n, bCard ? "<AccountRef><FullName>Visa</FullName></AccountRef>" : "<CustomerRef><FullName>Acme</FullName></CustomerRef>",
                        bCard ? "ORItemLineRetList" : "OR" + sKind + "LineRetList", sLines);
                }
            // The Invoice job expects this account number to appear in its export.
            co.SelectSingleNode("//Customer[Name='Acme']").InnerXml += "<AccountNumber>AN-1</AccountNumber>";
            // The runs read the company from disk, so the seeded document must be saved first.
            co.Save(sCo);
            // The sales receipt export is expected to carry this customer ListID as its
            // ExternalID.
            string sAcme = co.SelectSingleNode("//Customer[Name='Acme']/ListID").InnerText;
            // operation type, select conditions, texts the export holds, a text it must not hold
            string[][] jobs = { new[] { "Customer", "SELECT ALL", "<FullName>Acme", "<FullName>Bolt", "<Name>Cole" },
                new[] { "Invoice", "SELECT ALL", "<InvoiceNum>1001", "Gears", "<AccountNumber>AN-1", "@" }, new[] { "Payment", "SELECT ALL", "<TxnID>T1", "<TotalAmount>9", "@" },
                new[] { "Item", "SELECT ALL", "Labor", "Labor", "Old" }, new[] { "Item", "PRODUCTS_ONLY", "Labor", "Labor", "Old" },
                new[] { "Transaction Summary", "SELECT ALL", "<ID>H1", "<ID>H2", "T1" },
                new[] { "Sales Receipt", "SELECT ALL", "<ExternalID>" + sAcme, "<Name>Labor", "<Name>Parts", "@" },
                new[] { "Sales Order", "SELECT ALL", "<Name>Labor", "<Name>Parts", "@" },
                new[] { "Deposit", "SELECT ALL", "<Memo>DepA", "<Memo>DepB", "@" },
                new[] { "Credit Card Entry", "SELECT ALL", "CreditCardCharge0-0", "CreditCardCharge1-1", "CreditCardCredit0-0", "CreditCardCredit1-1", "@" } };
            // In each job row, item 0 is the operation type and item 1 the select conditions. The
            // items in between must appear in the export and the last one must not. Cole is
            // forbidden in the first Customer job because that customer is only added later.
            for (int i = 0; i < jobs.Length; i++)
            {
                // Every job gets its own folder and cfg name, op0, op1 and so on, so the outputs
                // of different jobs never mix.
                string sXml = Export(sCo, ExportOp(sDir, sCo, "op" + i, jobs[i][0], jobs[i][1]));
                for (int j = 2; j < jobs[i].Length - 1; j++)
                    Assert.True(sXml.Contains(jobs[i][j]), jobs[i][j] + " not in " + sXml);
                Assert.False(sXml.Contains(jobs[i][jobs[i].Length - 1]), sXml);
            }
            // With empty select conditions the first run takes all, the next only what changed since (LastRun in the .cfg).
            string sInc = ExportOp(sDir, sCo, "changes", "Customer", "");
            // Each pause of over a second keeps a run's time apart from the changes before and
            // after it when they are compared with LastRun.
            Thread.Sleep(1100);
            // The first run with empty conditions exports all customers, including the unchanged
            // second one.
            Assert.Contains("<FullName>Bolt", Export(sCo, sInc));
            Thread.Sleep(1100);
            // This CSV holds one new customer to be added between the two incremental runs.
            File.WriteAllText(Path.Combine(sDir, "cust.csv"), "Name,Phone\r\nCole,555-3\r\n");
            // Runs the customers.cfg operation in the test folder, which must bring the CSV
            // customer into the company.
            Assert.True(TestSyncForm.Run(sCo, Path.Combine(sDir, "customers.cfg")).Succeeded);
            string sChanged = Export(sCo, sInc);
            // The second incremental run must hold the newly added customer and not the unchanged
            // one.
            Assert.True(sChanged.Contains("<FullName>Cole") && !sChanged.Contains("Bolt"), sChanged);
        }
    }
}
