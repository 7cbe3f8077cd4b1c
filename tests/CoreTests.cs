/*
 * Checks that operation and app configuration files keep their settings through a save and a load,
 * and that the delimited-file provider reads and writes customers, invoices and purchase orders.
 * Each test works in its own fresh temp folder from NewDir. CustomerCfg, FieldMap and Map build
 * the inputs. In those inputs every mapped field's Name is its 1-based column number, so column
 * order decides which value lands in which field. CreateDelimitedDP sets the data file on
 * FileManager.Instance() before asking the factory for a provider, and only then applies the
 * header-row flag and the field map.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using AcctObj;
using Core;
using DataProvider;
using DelimitedFileDP;
using Xunit;

namespace Tests
{
    public class CoreTests
    {
        /// <summary>
        /// The GUID in "N" format is 32 hex digits with no hyphens, so every call gives a folder no
        /// other test uses; the folders are not deleted afterwards.
        /// </summary>
        public static string NewDir()
        {
            string sDir = Path.Combine(Path.GetTempPath(), "raldalio-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sDir);
            return sDir;
        }

        /// <summary>
        /// A string.Format template: {0} is the OperationType text, {1} the source DataFilePath,
        /// {2} the destination DataFilePath and {3} the DataFieldsMap contents, for example from
        /// FieldMap. The source is CSV with a header row and SELECT ALL.
        /// </summary>
        public const string CustomerCfg =
            "<Operation><Version>1.1</Version><OperationType>{0}</OperationType>" +
            "<DataSource><DataProvider>CSV</DataProvider><DataLocation><LocationType>Local</LocationType>" +
            "<DataFilePath>{1}</DataFilePath><HeaderRow>True</HeaderRow></DataLocation>" +
            "<SelectConditions>SELECT ALL</SelectConditions></DataSource>" +
            "<DataDestination><DataProvider>QuickBooks</DataProvider><DataLocation><LocationType>Local</LocationType>" +
            "<DataFilePath>{2}</DataFilePath><CompanyName>Test Co</CompanyName></DataLocation></DataDestination>" +
            "<DataFieldsMap>{3}</DataFieldsMap></Operation>";

        /// <summary>
        /// For ("Full Name", "Job:Full Name") this gives two DataField elements named "1" and "2",
        /// the column position of each field counted from 1.
        /// </summary>
        public static string FieldMap(params string[] ids)
        {
            string s = "";
            for (int i = 0; i < ids.Length; i++)
                s += string.Format("<DataField><ID>{0}</ID><Name>{1}</Name></DataField>", ids[i], i + 1);
            return s;
        }

        [Fact]
        public void OperationFileSavedAndLoadedKeepsItsSettings()
        {
            string sDir = NewDir();
            string sCfg = Path.Combine(sDir, "customers.cfg");
            // The template has no placeholder for extra fields, so the ExtFields block is spliced
            // in by replacing the closing Operation tag; it lands as the last child of Operation.
            File.WriteAllText(sCfg, string.Format(CustomerCfg, "Customer", "in.csv", "co.qbw", FieldMap("Full Name", "Job:Full Name")).Replace(
                "</Operation>", "<ExtFields><ExtField><Name>Region</Name><Value>North</Value></ExtField></ExtFields></Operation>"));
            ConfigManager mgr = new ConfigManager();
            Config cfg = mgr.LoadConfigFile(sCfg);
            // DataDirectory is expected to be the folder of the loaded file with a trailing
            // separator, not the path of the file itself.
            Assert.Equal(sDir + Path.DirectorySeparatorChar, cfg.DataDirectory);
            string sCopy = Path.Combine(sDir, "copy.cfg");
            // Saving to a second file and loading that copy means every assert below checks what
            // survives a write and a re-read, not just the first parse.
            mgr.SaveConfigFile(sCopy, cfg);
            cfg = mgr.LoadConfigFile(sCopy);

            Assert.Equal(eOperationType.eCustomer, cfg.OpType);
            Assert.Equal(eDataProvider.eCSV, cfg.DataSource.DataProvider);
            Assert.Equal(eDataProvider.eQuickBooks, cfg.DataDestination.DataProvider);
            Assert.Equal(eDataLocationType.Local, cfg.DataSource.DataLocation.DataLocationType);
            Assert.Equal("in.csv", cfg.DataSource.DataFilePath);
            Assert.True(cfg.DataSource.DataLocation.HeaderRow);
            Assert.Equal("Test Co", cfg.DataDestination.DataLocation.CompanyName);
            Assert.Equal("SELECT ALL", cfg.DataSource.SelectConditions);
            // ConvertAll keeps list order, so the field IDs must come back in the order they were
            // written.
            Assert.Equal(new[] { "Full Name", "Job:Full Name" }, cfg.FieldsMap.ConvertAll(f => f.ID).ToArray());
            Assert.Equal("2", cfg.FieldsMap[1].Name);
            Assert.Equal("North", cfg.ExternalFields["Region"]);
        }

        [Fact]
        public void AppConfigKeepsCredentialsEncryptedAndItsOperationFiles()
        {
            string sDir = NewDir();
            string sOp = Path.Combine(sDir, "op.cfg");
            // This operation file is written empty; only its path is checked, never its contents.
            File.WriteAllText(sOp, "");
            string sFile = Path.Combine(sDir, "app.config");
            AppConfig app = new AppConfig();
            app.AppName = "Test";
            app.UserName = "user";
            app.Password = "secret-pass";
            app.Token = "secret-token";
            OperationConfig oc = new OperationConfig();
            oc.ID = 2;
            oc.ConfigFile = sOp;
            app.SyncConfigFiles.Add(oc);
            // An operation file not (yet) there is listed all the same.
            oc = new OperationConfig();
            oc.ID = 3;
            oc.ConfigFile = Path.Combine(sDir, "later.cfg");
            app.SyncConfigFiles.Add(oc);
            app.Save(sFile);

            string sText = File.ReadAllText(sFile);
            // Both the password and the token values contain this substring, so neither may appear
            // as plain text in the saved file; the Load below must still give both back unchanged.
            Assert.DoesNotContain("secret", sText);

            AppConfig back = new AppConfig();
            back.Load(sFile);
            Assert.Equal("Test", back.AppName);
            Assert.Equal("user", back.UserName);
            Assert.Equal("secret-pass", back.Password);
            Assert.Equal("secret-token", back.Token);
            // Both entries must come back in their saved order, including the one whose file does
            // not exist.
            Assert.Equal(2, back.SyncConfigFiles.Count);
            Assert.Equal(2, back.SyncConfigFiles[0].ID);
            Assert.Equal(sOp, back.SyncConfigFiles[0].ConfigFile);
            Assert.Equal(Path.Combine(sDir, "later.cfg"), back.SyncConfigFiles[1].ConfigFile);
        }

        // Wires a delimited provider as SyncMgr.SyncData does for a delimited source or destination.
        public static DelimitedDP CreateDelimitedDP(DelimitedDPFactory factory, eOperationType type, string sFile, List<DataField> map)
        {
            // The data file is set on the FileManager singleton first; CreateDP is called only
            // after that. HasHeaderRow and the field map are applied to the provider the factory
            // returns.
            FileManager.Instance().DataFile = sFile;
            DelimitedDP dp = (DelimitedDP)factory.CreateDP(type);
            dp.HasHeaderRow = true;
            dp.FieldMgr.Fields = map;
            return dp;
        }

        /// <summary>
        /// This builds the same fields as FieldMap, but as DataField objects: each Name is i + 1 as
        /// text, so ("Full Name", "Phone") maps column 1 to Full Name and column 2 to Phone.
        /// </summary>
        public static List<DataField> Map(params string[] ids)
        {
            List<DataField> map = new List<DataField>();
            for (int i = 0; i < ids.Length; i++)
            {
                DataField df = new DataField(ids[i]);
                df.Name = (i + 1).ToString();
                map.Add(df);
            }
            return map;
        }

        [Fact]
        public void DelimitedFileWithHeaderRowGivesCustomersAndInvoices()
        {
            string sDir = NewDir();
            string sCust = Path.Combine(sDir, "cust.csv");
            // Every value is quoted and lines end in CRLF; FullName coming back as Bolt, with no
            // quotes, shows the quotes are removed when read.
            File.WriteAllText(sCust, "\"Name\",\"Phone\"\r\n\"Acme\",\"555-1\"\r\n\"Bolt\",\"555-2\"\r\n");
            // The file has three lines; the header line is skipped, which leaves two customers.
            ArrayList custs = CreateDelimitedDP(new DelimitedDPFactory(), eOperationType.eCustomer, sCust, Map("Full Name", "Phone")).SelectAll();
            Assert.Equal(2, custs.Count);
            Assert.Equal("Bolt", ((Customer)custs[1]).FullName);
            Assert.Equal("555-2", ((Customer)custs[1]).Phone);

            string sInv = Path.Combine(sDir, "inv.csv");
            // Four rows carry only two reference numbers (1001 twice, then 1002 twice), and they
            // must give two invoices of two line items each.
            File.WriteAllText(sInv, "Ref,Cust,Desc,Qty,Rate\r\n" +
                "1001,Acme,Bolts,2,3.5\r\n1001,Acme,Nuts,1,4\r\n1002,Bolt,Gears,5,10\r\n1002,Bolt,Pins,3,1\r\n");
            ArrayList invs = CreateDelimitedDP(new DelimitedDPFactory(), eOperationType.eInvoice, sInv,
                Map("Reference Number", "Customer:Full Name", "Line Item:Description", "Line Item:Quantity", "Line Item:Rate")).SelectAll();
            Assert.Equal(2, invs.Count);
            Invoice inv = (Invoice)invs[1];
            Assert.Equal("1002", inv.RefNumber);
            Assert.Equal("Bolt", inv.Cust.FullName);
            Assert.Equal(2, inv.ItemsList.Count);
            Assert.Equal("Pins", inv.ItemsList[1].Description);
            // The Qty cell "3" must come back as the number 3 on the second line of invoice 1002.
            Assert.Equal(3, inv.ItemsList[1].Quantity);

            // A discount line with a negative amount and an unset (-1) rate, and empty flag and total cells.
            File.WriteAllText(sInv, "Ref,Cust,Desc,Rate,Amount,Paid,Printed,Sub,Total\r\n1003,Acme,Discount,-1,-5,,,,\r\n");
            inv = (Invoice)Assert.Single(CreateDelimitedDP(new DelimitedDPFactory(), eOperationType.eInvoice, sInv,
                Map("Reference Number", "Customer:Full Name", "Line Item:Description", "Line Item:Rate", "Line Item:Amount",
                "Is Paid", "Is Printed", "Subtotal", "Total Amount")).SelectAll());
            // The -1 rate and the -5 amount are kept exactly as given.
            Assert.Equal(-1, inv.ItemsList[0].Rate);
            Assert.Equal(-5, inv.ItemsList[0].Amount);

            // A purchase order line with blank quantity and rate keeps one unit.
            string sPO = Path.Combine(sDir, "po.csv");
            File.WriteAllText(sPO, "Ref,Vendor,Desc,Qty,Rate\r\nP1,Bolt,Screws,,\r\n");
            PurchaseOrder po = (PurchaseOrder)Assert.Single(CreateDelimitedDP(new DelimitedDPFactory(), eOperationType.ePurchaseOrder, sPO,
                Map("Reference Number", "Vendor:Full Name", "Line Item:Description", "Line Item:Quantity", "Line Item:Rate")).SelectAll());
            Assert.Equal(1, po.LineItems[0].Qty);
        }

        [Fact]
        public void DelimitedFileWithLineFeedEndsOrNoDataRows()
        {
            string sDir = NewDir();
            string sCust = Path.Combine(sDir, "cust.csv");
            // Lines end with LF only and are not quoted; the results must match the CRLF, quoted
            // case above.
            File.WriteAllText(sCust, "Name,Phone\nAcme,555-1\nBolt,555-2\n");
            ArrayList custs = CreateDelimitedDP(new DelimitedDPFactory(), eOperationType.eCustomer, sCust, Map("Full Name", "Phone")).SelectAll();
            Assert.Equal(2, custs.Count);
            Assert.Equal("Bolt", ((Customer)custs[1]).FullName);
            Assert.Equal("555-2", ((Customer)custs[1]).Phone);

            // A file with only its header row, or an empty one, gives no invoices and no journal entries.
            string sInv = Path.Combine(sDir, "inv.csv");
            // Both the header-only file and the empty file must give an empty list from the
            // invoice provider and from the journal entry provider.
            foreach (string sData in new[] { "Ref,Cust,Desc\r\n", "" })
            {
                File.WriteAllText(sInv, sData);
                Assert.Empty(CreateDelimitedDP(new DelimitedDPFactory(), eOperationType.eInvoice, sInv,
                    Map("Reference Number", "Customer:Full Name", "Line Item:Description")).SelectAll());
                Assert.Empty(CreateDelimitedDP(new DelimitedDPFactory(), eOperationType.eJournalEntry, sInv, Map("Reference Number")).SelectAll());
            }
        }

        [Fact]
        public void CustomersWrittenToDelimitedFileOrOnlyToOutput()
        {
            string sOut = Path.Combine(NewDir(), "out.csv");
            Customer cust = new Customer();
            cust.FullName = "Acme";
            cust.Phone = "555-1";
            DelimitedDPFactory factory = new DelimitedDPFactory();
            using (StreamWriter sw = new StreamWriter(sOut))
            {
                // Setting the factory's TextWriter sends the provider's output to the
                // StreamWriter; the using block disposes the writer, which writes the data out
                // before the file is read below.
                factory.TextWriter = sw;
                Assert.True(CreateDelimitedDP(factory, eOperationType.eCustomer, sOut, Map("Full Name", "Phone")).Insert(cust));
            }
            // The header row holds the map's Names ("1", "2"), not the source column titles, and
            // every value, header included, is written in double quotes.
            Assert.Equal(new[] { "\"1\",\"2\"", "\"Acme\",\"555-1\"" }, File.ReadAllLines(sOut));

            // With SaveToString and no writer the row goes only to Output, header row or not.
            DelimitedDP dp = CreateDelimitedDP(new DelimitedDPFactory(), eOperationType.eCustomer, sOut, Map("Full Name", "Phone"));
            dp.SaveToString = true;
            Assert.True(dp.Insert(cust));
            // Output must hold exactly the quoted data row: no header row and no trailing line
            // break.
            Assert.Equal("\"Acme\",\"555-1\"", dp.Output);
        }

        [Fact]
        public void InvoicesWrittenToDelimitedFileGiveTheMappedColumns()
        {
            string sOut = Path.Combine(NewDir(), "out.csv");
            List<DataField> map = Map("Reference Number", "Customer:Full Name", "Line Item:Description");
            // Renaming the first field to Ref shows that each header cell comes from the field's
            // Name.
            map[0].Name = "Ref";
            DelimitedDPFactory factory = new DelimitedDPFactory();
            using (StreamWriter sw = new StreamWriter(sOut))
            {
                factory.TextWriter = sw;
                DelimitedDP dp = CreateDelimitedDP(factory, eOperationType.eInvoice, sOut, map);
                // One provider writes both invoices, so the header row appears once, before the
                // first invoice's rows.
                foreach (string sRef in new[] { "7", "8" })
                {
                    Invoice inv = new Invoice();
                    inv.RefNumber = sRef;
                    inv.Cust.FullName = "Cust" + sRef;
                    foreach (string sDesc in new[] { "a", "b" })
                    {
                        LineItem li = new LineItem();
                        li.Description = sDesc + sRef;
                        inv.ItemsList.Add(li);
                    }
                    // Each invoice gives one row per line item, and the reference number and
                    // customer are repeated on every row.
                    dp.Insert(inv);
                    // Writing leaves the invoice's custom fields as they were.
                    Assert.Empty(inv.CustFieldsList);
                }
            }
            Assert.Equal(new[] { "\"Ref\",\"2\",\"3\"", "\"7\",\"Cust7\",\"a7\"", "\"7\",\"Cust7\",\"b7\"",
                "\"8\",\"Cust8\",\"a8\"", "\"8\",\"Cust8\",\"b8\"" }, File.ReadAllLines(sOut));
        }
    }
}
