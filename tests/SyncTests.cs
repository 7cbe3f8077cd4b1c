/*
 * Drives whole sync runs from end to end. Helpers write a plain-XML company file, operation and
 * config files, and XML source files. TestSyncForm feeds the config files to SyncForm.RunSync and
 * blocks until success or failure is signalled, after which each test reads the company file or
 * the output folders to check what arrived. Tests that need a user's answer start a polling thread
 * with AnswerDialogs before the run, then set a flag afterwards and join the thread. SeededCompany
 * itself runs a CSV import, so later runs build on its customers Acme and Bolt and its invoices
 * 1001 and 1002.
 */
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using AcctObj;
using Core;
using DradeTo;
using SyncMgr;
using Xunit;

// Providers share singletons (FileManager, QBSessionMgr), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Runs operation files through SyncForm as Home does, recording the progress messages.</summary>
    public class TestSyncForm : SyncForm
    {
        /// <summary>
        /// Appends and reads both lock Progress, so the text is never read while it is being
        /// appended.
        /// </summary>
        public StringBuilder Progress = new StringBuilder();
        /// <summary>
        /// Both SyncSucceeded and SyncFailed set this event; Run waits on it, and Succeeded tells
        /// which of the two happened.
        /// </summary>
        public ManualResetEvent Done = new ManualResetEvent(false);
        public bool Succeeded;

        public override void AddProgressMsg(string sMsg) { lock (Progress) Progress.AppendLine(sMsg); }
        public override string GetProgressMessages() { lock (Progress) return Progress.ToString(); }
        public override void SyncSucceeded() { Succeeded = true; Done.Set(); }
        public override void SyncFailed() { Done.Set(); }

        /// <summary>The company file is given as Home gives it, from the QuickBooks settings into the app config.</summary>
        public static TestSyncForm Run(string sCompany, params string[] cfgFiles)
        {
            // A fresh form is used, so no progress text or result carries over from another run.
            return Run(new TestSyncForm(), sCompany, cfgFiles);
        }

        public static TestSyncForm Run(TestSyncForm form, string sCompany, params string[] cfgFiles)
        {
            // Clearing the log, the event and the result lets the same form be run again without
            // old state leaking in.
            form.Progress.Clear();
            form.Done.Reset();
            form.Succeeded = false;
            // The company path and name go into AppConfig before the config files are added and
            // the sync starts.
            form.AppConfig.DataFilePath = sCompany;
            form.AppConfig.CoName = "Test Co";
            form.m_sAppName = "RaldaLio Test";
            foreach (string sFile in cfgFiles)
                form.AddConfigFile(sFile);
            form.RunSync();
            // Waits at most 120000 ms, which is two minutes; a hung run fails here instead of
            // blocking the suite.
            Assert.True(form.Done.WaitOne(120000), "the sync did not finish");
            return form;
        }
    }

    public class SyncTests
    {
        public static string NewCompany(string sDir)
        {
            // The file has a .qbw name but holds XML, which Company can load back.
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

        /// <summary>
        /// Writes sXml to sName.cfg in sDir and returns that path for the run.
        /// </summary>
        public static string Cfg(string sDir, string sName, string sXml)
        {
            string sFile = Path.Combine(sDir, sName + ".cfg");
            File.WriteAllText(sFile, sXml);
            return sFile;
        }

        /// <summary>An operation file; sExtra holds further elements of the operation.</summary>
        public static string Op(string sDir, string sName, string sType, string sSrc, string sSrcPath, string sDest, string sDestPath,
            string sSelect, string sExtra = "")
        {
            // The placeholders are: {0} the type, {1} and {2} the source provider and path, {3}
            // and {4} the destination provider and path, {6} the select conditions, and {7} extra
            // elements placed right after OperationType; the source archive folder is always
            // archive.
            return Cfg(sDir, sName, string.Format("<Operation><Version>1.1</Version><OperationType>{0}</OperationType>{7}" +
                "<DataSource><DataProvider>{1}</DataProvider><DataLocation><LocationType>Local</LocationType><DataFilePath>{2}</DataFilePath>" +
                "<DataFileExt>.xml</DataFileExt><ArchiveFolder>archive</ArchiveFolder></DataLocation><SelectConditions>{6}</SelectConditions></DataSource>" +
                "<DataDestination><DataProvider>{3}</DataProvider><DataLocation><LocationType>Local</LocationType><DataFilePath>{4}</DataFilePath>" +
                "<CompanyName>Test Co</CompanyName></DataLocation></DataDestination></Operation>",
                sType, sSrc, sSrcPath, sDest, sDestPath, sName, sSelect, sExtra));
        }

        /// <summary>A company with customers Acme and Bolt and invoices 1001 and 1002, imported from CSV.</summary>
        public static string SeededCompany(string sDir)
        {
            string sCo = NewCompany(sDir);
            File.WriteAllText(Path.Combine(sDir, "cust.csv"), "Name,Phone\r\nAcme,555-1\r\nBolt,555-2\r\n");
            // Two CSV rows share each reference, so the import should make two invoices with two
            // lines each.
            File.WriteAllText(Path.Combine(sDir, "inv.csv"), "Ref,Cust,Desc,Qty,Rate\r\n1001,Acme,Bolts,2,3.5\r\n1001,Acme,Nuts,1,4\r\n1002,Bolt,Gears,5,10\r\n1002,Bolt,Pins,3,1\r\n");
            // The customers config is passed first, ahead of the invoices that name its customers.
            string sCust = Cfg(sDir, "customers", string.Format(CoreTests.CustomerCfg, "Customer", Path.Combine(sDir, "cust.csv"), sCo, CoreTests.FieldMap("Name", "Phone")));
            string sInv = Cfg(sDir, "invoices", string.Format(CoreTests.CustomerCfg, "Invoice", Path.Combine(sDir, "inv.csv"), sCo,
                CoreTests.FieldMap("Reference Number", "Customer:Full Name", "Line Item:Description", "Line Item:Quantity", "Line Item:Rate")));
            TestSyncForm form = TestSyncForm.Run(sCo, sCust, sInv);
            // The progress messages become the failure text, so a failed seed shows what the run
            // reported.
            Assert.True(form.Succeeded, form.GetProgressMessages());
            return sCo;
        }

        [Fact]
        public void CsvCustomersAndInvoicesGoToQuickBooks()
        {
            string sDir = CoreTests.NewDir();
            string sCo = SeededCompany(sDir);
            File.WriteAllText(Path.Combine(sDir, "jobs.csv"), "Name,Job\r\nAcme,Roof\r\nCarl,Deck\r\n");
            // Acme:Roof adds a job under an existing customer, while Carl:Deck names a parent that
            // does not exist yet.
            TestSyncForm form = TestSyncForm.Run(sCo, Cfg(sDir, "jobs", string.Format(CoreTests.CustomerCfg, "Customer", Path.Combine(sDir, "jobs.csv"), sCo,
                CoreTests.FieldMap("Name", "Job:Full Name"))));
            Assert.True(form.Succeeded, form.GetProgressMessages());
            XmlDocument co = Company(sCo);
            // There are five customers: Acme and Bolt from the seed, plus Acme:Roof, Carl and
            // Carl:Deck, so the missing parent Carl was created.
            Assert.Equal(5, co.SelectNodes("//Customer").Count);
            Assert.NotNull(co.SelectSingleNode("//Customer[FullName='Acme:Roof'][ParentRef/FullName='Acme']"));
            Assert.NotNull(co.SelectSingleNode("//Customer[FullName='Carl:Deck'][ParentRef/FullName='Carl']"));
            Assert.Equal(2, co.SelectNodes("//Invoice").Count);
            Assert.NotNull(co.SelectSingleNode("//Invoice[RefNumber='1002']/CustomerRef[FullName='Bolt']"));
            // Both CSV rows for 1002 became lines of that one invoice.
            Assert.Equal(2, co.SelectNodes("//Invoice[RefNumber='1002']//InvoiceLineRet").Count);
        }
    
        [Fact]
        public void QuickBooksInvoicesGoToAnXmlExportFile()
        {
            string sDir = CoreTests.NewDir();
            string sCo = SeededCompany(sDir);
            string sOut = Path.Combine(sDir, "out");
            Directory.CreateDirectory(sOut);
            TestSyncForm form = TestSyncForm.Run(sCo, Op(sDir, "export", "Invoice", "QuickBooks", sCo, "Valtator XML", sOut, "SELECT ALL"));
            Assert.True(form.Succeeded, form.GetProgressMessages());
            // The export file name begins with AF_EXP_ followed by the operation name, and only
            // one such file is expected.
            string[] files = Directory.GetFiles(sOut, "AF_EXP_export_*.xml");
            Assert.Single(files);
            string sXml = File.ReadAllText(files[0]);
            Assert.Contains("1001", sXml);
            Assert.Contains("Gears", sXml);
            // The export's invoices go on to a CSV file, and CSV customers to an XML file, the CSV file kept.
            string sMap = "<DataFieldsMap>" + CoreTests.FieldMap("Reference Number", "Line Item:Description") + "</DataFieldsMap>", sCsvOut = Path.Combine(sDir, "csvout");
            Directory.CreateDirectory(sCsvOut);
            form = TestSyncForm.Run(sCo, Op(sDir, "tocsv", "Invoice", "Valtator XML", files[0], "CSV", sCsvOut, "SELECT ALL", sMap));
            Assert.True(form.Succeeded, form.GetProgressMessages());
            // There is one quoted row per invoice line, in source order, with no header row.
            Assert.Equal(new[] { "\"1001\",\"Bolts\"", "\"1001\",\"Nuts\"", "\"1002\",\"Gears\"", "\"1002\",\"Pins\"" }, File.ReadAllLines(Assert.Single(Directory.GetFiles(sCsvOut))));
            // The file has a single line, Cole and a phone number, with no header row.
            File.WriteAllText(Path.Combine(sDir, "cole.csv"), "Cole,555-3\r\n");
            form = TestSyncForm.Run(sCo, Op(sDir, "toxml", "Customer", "CSV", Path.Combine(sDir, "cole.csv"), "Valtator XML", sOut, "SELECT ALL",
                "<DataFieldsMap>" + CoreTests.FieldMap("Name", "Phone") + "</DataFieldsMap>"));
            Assert.True(form.Succeeded, form.GetProgressMessages());
            // The CSV source is left unchanged, byte for byte, after the run.
            Assert.Equal("Cole,555-3\r\n", File.ReadAllText(Path.Combine(sDir, "cole.csv")));
            Assert.Contains("<Name>Cole</Name>", File.ReadAllText(Assert.Single(Directory.GetFiles(sOut, "AF_EXP_toxml_*.xml"))));
        }

    
        /// <summary>Writes records to an XML file through the XML provider, as an export does.</summary>
        public static string WriteXml(string sFile, eOperationType eOp, params AcctObj.AcctObj[] objs)
        {
            // Each call makes and initializes its own factory on sFile before creating the
            // provider, so every write stands alone.
            DradeToFactory factory = new DradeToFactory();
            factory.DataFile = sFile;
            factory.Initialize();
            DataProvider.DataProvider dp = factory.CreateDP(eOp);
            foreach (AcctObj.AcctObj obj in objs)
                Assert.True(dp.Insert(obj));
            return sFile;
        }

        [Fact]
        public void PaymentsGoFromXmlToQuickBooks()
        {
            string sDir = CoreTests.NewDir();
            string sCo = SeededCompany(sDir);
            Payment[] pays = new Payment[2];
            for (int n = 0; n < 2; n++)
            {
                pays[n] = new Payment();
                pays[n].ID = "P" + n;
                pays[n].TotalAmount = 10 + n;
                pays[n].Customer = new Customer();
                // P0 pays 10 for Acme and P1 pays 11 for Bolt; both customers come from the seed.
                pays[n].Customer.FullName = n == 0 ? "Acme" : "Bolt";
                pays[n].Customer.Name = pays[n].Customer.FullName;
            }
            string sXml = WriteXml(Path.Combine(sDir, "pay.xml"), eOperationType.ePayment, pays);
            TestSyncForm form = TestSyncForm.Run(sCo, Op(sDir, "payments", "Payment", "Valtator XML", sXml, "QuickBooks", sCo, "SELECT ALL"));
            Assert.True(form.Succeeded, form.GetProgressMessages());
            XmlDocument co = Company(sCo);
            Assert.Equal(2, co.SelectNodes("//ReceivePayment").Count);
            // Bolt's payment is P1, whose amount is 10 + 1 = 11.
            Assert.NotNull(co.SelectSingleNode("//ReceivePayment[CustomerRef/FullName='Bolt'][TotalAmount='11']"));
        }

        [Fact]
        public void XmlSourceFolderFilesAreArchivedAfterSuccess()
        {
            string sDir = CoreTests.NewDir();
            string sCo = NewCompany(sDir);
            string sIn = Path.Combine(sDir, "in");
            Directory.CreateDirectory(sIn);
            // Each customer goes into its own file in the in folder, so the source path given to
            // the run is a folder.
            foreach (string sName in new[] { "Ann", "Bob" })
            {
                Customer c = new Customer();
                c.ExternalID = "X" + sName;
                c.Name = c.FullName = sName;
                WriteXml(Path.Combine(sIn, sName + ".xml"), eOperationType.eCustomer, c);
            }
            TestSyncForm form = TestSyncForm.Run(sCo, Op(sDir, "folder", "Customer", "Valtator XML", sIn, "QuickBooks", sCo, "SELECT ALL"));
            Assert.True(form.Succeeded, form.GetProgressMessages());
            Assert.Equal(2, Company(sCo).SelectNodes("//Customer").Count);
            // After success the source folder is emptied and both files sit in its archive
            // subfolder.
            Assert.Empty(Directory.GetFiles(sIn));
            Assert.Equal(2, Directory.GetFiles(Path.Combine(sIn, "archive")).Length);
            // A single source file whose name has no extension.
            Customer cal = new Customer();
            cal.ExternalID = "XCal";
            cal.Name = cal.FullName = "Cal";
            // The single file has no extension; after the run it is expected to be gone from sDir
            // and archived under sDir/archive with a name starting single_.
            string sSingle = WriteXml(Path.Combine(sDir, "single"), eOperationType.eCustomer, cal);
            form = TestSyncForm.Run(sCo, Op(sDir, "single", "Customer", "Valtator XML", sSingle, "QuickBooks", sCo, "SELECT ALL"));
            Assert.True(form.Succeeded, form.GetProgressMessages());
            Assert.False(File.Exists(sSingle));
            Assert.Single(Directory.GetFiles(Path.Combine(sDir, "archive"), "single_*"));
        }

        [Fact]
        public void CheckWithUnknownPayeeGoesToQuickBooksInSilentModeAndIsSkippedWhenCancelled()
        {
            string sDir = CoreTests.NewDir();
            string sCo = NewCompany(sDir);
            Check chk = new Check();
            chk.ID = "K1";
            chk.RefNum = "501";
            chk.Amount = 25;
            chk.AcctRef.FullName = "Checking";
            // Nobody is not in the company, so sending the check needs a payee that does not
            // exist.
            chk.PayeeEntityRef.FullName = "Nobody";
            ExpenseLineItem line = new ExpenseLineItem();
            line.Amount = 25;
            chk.ExpenseLineItems.Add(line);
            string sXml = WriteXml(Path.Combine(sDir, "chk.xml"), eOperationType.eCheck, chk);
            // With SilentMode set to True, the check arrives without any dialog being answered.
            TestSyncForm form = TestSyncForm.Run(sCo, Op(sDir, "checks", "Check", "Valtator XML", sXml, "QuickBooks", sCo, "SELECT ALL", "<SilentMode>True</SilentMode>"));
            Assert.True(form.Succeeded, form.GetProgressMessages());
            Assert.NotNull(Company(sCo).SelectSingleNode("//Check[RefNumber='501']"));
            // Out of silent mode, the user cancels the payee's name dialog: the check is not sent.
            chk.RefNum = "502";
            sXml = WriteXml(Path.Combine(sDir, "chk2.xml"), eOperationType.eCheck, chk);
            int nAsked = 0;
            bool bDone = false;
            // The user thread starts before the run, so it is already polling when the name dialog
            // opens.
            Thread user = AnswerDialogs<DesktopWidgets.FrmNameQuickAdd>(() => bDone, dlg => { nAsked++; dlg.DialogResult = DialogResult.Cancel; });
            // SilentMode set to False lets the run show the payee name dialog.
            form = TestSyncForm.Run(sCo, Op(sDir, "checks2", "Check", "Valtator XML", sXml, "QuickBooks", sCo, "SELECT ALL", "<SilentMode>False</SilentMode>"));
            // The flag is set only after Run returns; Join then waits for the polling loop to
            // notice it.
            bDone = true;
            user.Join();
            // Cancelling leaves the run unsuccessful and keeps check 502 out of the company file.
            Assert.False(form.Succeeded, form.GetProgressMessages());
            Assert.Equal(1, nAsked);
            Assert.Null(Company(sCo).SelectSingleNode("//Check[RefNumber='502']"));
        }

        /// <summary>The user: answers each new dialog of type T that the run shows, on the dialog's thread, until done.</summary>
        static Thread AnswerDialogs<T>(System.Func<bool> done, System.Action<Form> answer) where T : Form
        {
            // Polls every 50 ms; the thread is not a background thread, so the caller must set
            // done and then join it.
            Thread user = new Thread(() =>
            {
                Form last = null;
                while (!done())
                {
                    Thread.Sleep(50);
                    Form dlg;
                    // OpenForms can change while it is being enumerated, which throws
                    // InvalidOperationException; that pass is skipped and tried again.
                    try { dlg = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f is T && f != last && f.Visible); }
                    catch (System.InvalidOperationException) { continue; }
                    // Only a visible T that differs from the last one answered counts, so no
                    // dialog is answered twice.
                    if (null == dlg)
                        continue;
                    last = dlg;
                    // Invoke runs the answer on the thread that owns the dialog, as Windows Forms
                    // requires for control access, and blocks until the answer finishes.
                    dlg.Invoke((System.Action)(() => answer(dlg)));
                }
            });
            user.Start();
            return user;
        }

        [Fact]
        public void TimeEntriesForANewEmployeeAskForItsNameOnce()
        {
            string sDir = CoreTests.NewDir();
            string sCo = NewCompany(sDir);
            // The company is rewritten with Acme and Labor, so only the employee Cal Doe is
            // missing.
            File.WriteAllText(sCo, "<QBCompany><Company><CompanyName>Test Co</CompanyName></Company><Customer><Name>Acme</Name></Customer><ItemService><Name>Labor</Name></ItemService></QBCompany>");
            string sXml = Path.Combine(sDir, "te.xml"), sEntry = "<TimeEntry><ExternalID>T{0}</ExternalID><EntityRef><FullName>Cal Doe</FullName></EntityRef>" +
                "<CustomerRef><Name>Acme</Name><FullName>Acme</FullName></CustomerRef><ItemServiceRef><FullName>Labor</FullName></ItemServiceRef></TimeEntry>";
            // Two entries, T0 and T1, name the same unknown Cal Doe.
            File.WriteAllText(sXml, "<TimeEntries>" + string.Format(sEntry, 0) + string.Format(sEntry, 1) + "</TimeEntries>");
            // The user answers each name dialog the run opens: add it as an employee.
            int nAsked = 0;
            bool bDone = false;
            Thread user = AnswerDialogs<DesktopWidgets.FrmNameQuickAdd>(() => bDone, dlg =>
            {
                nAsked++;
                // Choosing the Employee option and then OK adds the name as an employee.
                dlg.Controls.OfType<RadioButton>().First(r => r.Text == "Employee").Checked = true;
                dlg.DialogResult = DialogResult.OK;
            });
            TestSyncForm form = TestSyncForm.Run(sCo, Op(sDir, "time", "Time Entry", "Valtator XML", sXml, "QuickBooks", sCo, "SELECT ALL", "<SilentMode>False</SilentMode>"));
            bDone = true;
            user.Join();
            Assert.True(form.Succeeded, form.GetProgressMessages());
            // One dialog serves two entries: once Cal Doe is added, the second entry finds it.
            Assert.Equal(1, nAsked);
            XmlDocument co = Company(sCo);
            string sEmp = co.SelectSingleNode("//Employee[Name='Cal Doe']/ListID").InnerText;
            // Both time records refer to the new employee by its ListID.
            Assert.Equal(2, co.SelectNodes("//TimeTracking[EntityRef/ListID='" + sEmp + "']").Count);
        }

        [Fact]
        public void TimeEntriesWithMissingItemsAreSkippedWhenCancelledAndMappedWhenCreated()
        {
            string sDir = CoreTests.NewDir();
            string sCo = NewCompany(sDir);
            // Cal Doe exists as an employee, but none of the service items named by the entries
            // exist.
            File.WriteAllText(sCo, "<QBCompany><Company><CompanyName>Test Co</CompanyName></Company><Customer><Name>Acme</Name></Customer>" +
                "<Employee><FirstName>Cal</FirstName><LastName>Doe</LastName></Employee></QBCompany>");
            // Item.AFMap lives beside the DataMgr assembly; deleting it starts the run with no
            // item mappings, so the final file holds only what this run wrote.
            string sMap = Path.Combine(Path.GetDirectoryName(typeof(DataMgr.IDMapper).Assembly.Location), "Item.AFMap");
            File.Delete(sMap);
            string sXml = Path.Combine(sDir, "te.xml"), sEntries = "";
            foreach (string sItem in new[] { "Mowing", "Raking", "Weeding" })
                sEntries += "<TimeEntry><ExternalID>T" + sItem + "</ExternalID><EntityRef><FullName>Cal Doe</FullName></EntityRef><CustomerRef><Name>Acme</Name><FullName>Acme</FullName></CustomerRef>" +
                    "<ItemServiceRef><ExternalID>X" + sItem + "</ExternalID><FullName>" + sItem + "</FullName></ItemServiceRef></TimeEntry>";
            File.WriteAllText(sXml, "<TimeEntries>" + sEntries + "</TimeEntries>");
            // The user cancels the first missing item, then creates the second with its settings kept for all items.
            int nAsked = 0;
            bool bDone = false;
            Thread user = AnswerDialogs<DesktopWidgets.ItemDetailsDlg>(() => bDone, dlg =>
            {
                // nAsked is compared before it is incremented, so the first dialog (nAsked 0) is
                // cancelled and the second gets the checkbox and OK.
                if (0 == nAsked++)
                    dlg.DialogResult = DialogResult.Cancel;
                else
                {
                    dlg.Controls.OfType<CheckBox>().First().Checked = true;
                    // PerformClick goes through the OK button's own handler instead of only
                    // setting DialogResult.
                    dlg.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick();
                }
            });
            TestSyncForm form = TestSyncForm.Run(sCo, Op(sDir, "time", "Time Entry", "Valtator XML", sXml, "QuickBooks", sCo, "SELECT ALL",
                "<SilentMode>False</SilentMode><UseIDMapping>True</UseIDMapping>"));
            bDone = true;
            user.Join();
            // Mowing was skipped, so the run does not succeed, yet the other two entries still
            // arrive.
            Assert.False(form.Succeeded, form.GetProgressMessages());
            // Only two dialogs appear: Weeding reuses the settings kept from the Raking dialog.
            Assert.Equal(2, nAsked);
            XmlDocument co = Company(sCo);
            Assert.Equal(new[] { "Raking", "Weeding" }, co.SelectNodes("//TimeTracking/ItemServiceRef/FullName").Cast<XmlNode>().Select(n => n.InnerText));
            // Each map line is the new item's ListID followed by its ExternalID, in creation
            // order.
            Assert.Equal(new[] { co.SelectSingleNode("//*[Name='Raking']/ListID").InnerText + ",XRaking",
                co.SelectSingleNode("//*[Name='Weeding']/ListID").InnerText + ",XWeeding" }, File.ReadAllLines(sMap));
        }
    }
}
