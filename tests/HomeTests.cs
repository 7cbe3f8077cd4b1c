/*
 * Drives the program's main window from tests. TestHome subclasses Home to expose its operation
 * list, find controls by name, press buttons and pump Windows messages until a condition holds.
 * Start builds it from the app config in a folder, as the program's start does. HomeTests writes
 * such configs with AppConfigFile and runs each test body on an STA thread through OnUiThread. The
 * tests cover the start, a manual sync and its history, saving the login from the Login dialog,
 * custom operations and the interval scheduler.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Core;
using RaldaLio;
using Xunit;

namespace Tests
{
    /// <summary>The main window, with what a user sees of it reachable from a test.</summary>
    public class TestHome : Home
    {
        /// <summary>
        /// Home's list of queued operation files. After SetOperationID(0) it holds only the files
        /// listed under ID 0, so other.cfg, with ID 1, is left out.
        /// </summary>
        public ArrayList ConfigFiles { get { return m_ConfigFiles; } }

        /// <summary>
        /// Searches nested child controls too. If no control has that name, indexing [0] throws and
        /// the test fails.
        /// </summary>
        public Control Find(string sName) { return Controls.Find(sName, true)[0]; }

        public string Progress { get { return Find("txtProgress").Text; } }

        /// <summary>Presses Sync and keeps the window's messages flowing until the run ends.</summary>
        public void Sync()
        {
            ((Button)Find("btnSync")).PerformClick();
            // m_bIsSyncRunning is Home's own flag. Await keeps messages flowing so the run's work
            // posted to the window can finish.
            Await(() => !m_bIsSyncRunning);
        }

        /// <summary>Keeps the window's messages flowing until the condition holds.</summary>
        public void Await(Func<bool> done)
        {
            // The 60-second cap keeps a hung run from stalling the test. On timeout the assert
            // fails, with the window's progress text as the message.
            DateTime end = DateTime.Now.AddSeconds(60);
            while (!done() && DateTime.Now < end)
            {
                // The test holds the UI thread, so without DoEvents the messages posted to the
                // window would never be handled and done() would never turn true.
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(done(), Progress);
        }

        /// <summary>Answers the Login dialog that Setup... opens.</summary>
        public void Setup(DialogResult result, string sUser, string sPassword, string sToken)
        {
            bool bAnswered = false;
            // A Windows Forms timer ticks on this UI thread even inside the Login dialog's modal
            // loop. That lets it fill in and close the dialog while PerformClick is blocked on it.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 50;
            timer.Tick += (s, e) =>
            {
                Login login = Application.OpenForms.OfType<Login>().FirstOrDefault();
                if (null == login)
                    return;
                // Stopping first keeps later ticks from answering again. Setting DialogResult
                // closes the modal dialog and lets PerformClick return.
                timer.Stop();
                bAnswered = true;
                login.Username = sUser;
                login.Password = sPassword;
                login.Token = sToken;
                login.DialogResult = result;
            };
            timer.Start();
            Button btnSettings = (Button)Find("btnSettings");
            Assert.True(btnSettings.Visible);
            btnSettings.PerformClick();
            // Fails when the click returned without any Login dialog having been shown.
            Assert.True(bAnswered);
        }

        /// <summary>Creates the window as the start does, from the app config in sDir, and shows it.</summary>
        public static TestHome Start(string sDir)
        {
            // Consts.AppConfigFile is loaded relative to the working directory, so the test folder
            // becomes the process's current directory.
            Directory.SetCurrentDirectory(sDir);
            AppConfig cfgApp = new AppConfig();
            cfgApp.Load(Consts.AppConfigFile);
            TestHome home = new TestHome();
            home.AppConfig = cfgApp;
            // Selects operation ID 0, whose listed files fill ConfigFiles.
            home.SetOperationID(0);
            home.CustomSyncMgr = new CustomSyncProcessor.CustomSyncMgr(home);
            home.Show();
            // Lets the newly shown window handle its first messages before the test touches its
            // controls.
            Application.DoEvents();
            return home;
        }
    }

    public class HomeTests
    {
        /// <summary>Runs a test's window work on its own STA thread, as the start runs the window.</summary>
        public static void OnUiThread(Action test)
        {
            Exception error = null;
            // Any exception, assertion failures included, is caught on the worker thread. It is
            // then rethrown on the test thread, wrapped with the same message, so xUnit reports
            // it.
            Thread thread = new Thread(() => { try { test(); } catch (Exception e) { error = e; } });
            // WinForms windows and modal dialogs need a single-threaded apartment.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (null != error)
                throw new Exception(error.Message, error);
        }

        /// <summary>An app config listing the given operation files under ID 0, and one under ID 1.</summary>
        public static string AppConfigFile(string sDir, bool bRequiresLogin, bool bSavedInConfigs, params string[] cfgFiles)
        {
            AppConfig app = new AppConfig();
            app.AppName = "Test Sync";
            // The GUID makes each run's title unique, so the history check finds this run's entry
            // and no earlier one.
            app.SyncTitle = "Test run " + Guid.NewGuid();
            app.EnableScheduler = true;
            app.RequiresLogin = bRequiresLogin;
            app.SyncInfoSavedInConfigs = bSavedInConfigs;
            // Each given file gets ID 0 and the extra other.cfg gets ID 1. A given file whose name
            // also ends in other.cfg would get ID 1 too.
            foreach (string sFile in cfgFiles.Concat(new[] { Path.Combine(sDir, "other.cfg") }))
            {
                OperationConfig oc = new OperationConfig();
                oc.ID = sFile.EndsWith("other.cfg") ? 1 : 0;
                oc.ConfigFile = sFile;
                app.SyncConfigFiles.Add(oc);
            }
            // other.cfg is written empty. It only has to exist, since ID 0 never runs it.
            File.WriteAllText(Path.Combine(sDir, "other.cfg"), "");
            app.Save(Path.Combine(sDir, Consts.AppConfigFile));
            // Returns the folder, because TestHome.Start takes a folder and loads the app config
            // from it.
            return sDir;
        }

        [Fact]
        public void StartShowsTheNameAndQueuesTheListedOperationFiles()
        {
            OnUiThread(() =>
            {
                string sDir = CoreTests.NewDir();
                string sCfg = SyncTests.Cfg(sDir, "a", "<Operation/>");
                using (TestHome home = TestHome.Start(AppConfigFile(sDir, false, false, sCfg)))
                {
                    Assert.Equal("Test Sync", home.Text);
                    Assert.Equal(new[] { sCfg }, home.ConfigFiles.Cast<string>().ToArray());
                    // EnableScheduler is true, so the interval box shows. RequiresLogin is false,
                    // so the settings button is hidden.
                    Assert.True(home.Find("cboInterval").Visible);
                    Assert.False(home.Find("btnSettings").Visible);
                }
            });
        }

        [Fact]
        public void SyncShowsProgressAndRecordsTheRunInSyncHistory()
        {
            OnUiThread(() =>
            {
                string sDir = CoreTests.NewDir();
                string sCo = SyncTests.NewCompany(sDir);
                File.WriteAllText(Path.Combine(sDir, "cust.csv"), "Name,Phone\r\nAcme,555-1\r\nBolt,555-2\r\n");
                string sCust = SyncTests.Cfg(sDir, "customers", string.Format(CoreTests.CustomerCfg, "Customer", Path.Combine(sDir, "cust.csv"), sCo, CoreTests.FieldMap("Name", "Phone")));
                using (TestHome home = TestHome.Start(AppConfigFile(sDir, false, false, sCust)))
                {
                    ((RaldaLio.QBSetupSingle)home.Find("qbSetupSingle1")).QBFileName = sCo;
                    home.Sync();
                    Assert.Contains(" - All customers processed correctly.", home.Progress);
                    Assert.Contains("SYNC COMPLETE", home.Progress);
                    Assert.Equal(2, SyncTests.Company(sCo).SelectNodes("//Customer").Count);
                    ListView history = home.Find("syncLogViewer1").Controls.OfType<ListView>().First();
                    // The history list's second column shows the run title. Matching the GUID
                    // title ties the entry to this run.
                    Assert.Contains(history.Items.Cast<ListViewItem>(), i => i.SubItems[1].Text == home.AppConfig.SyncTitle);
                }
            });
        }
    
        [Fact]
        public void SetupSavesTheLoginToTheAppConfigOrToEachOperationFile()
        {
            OnUiThread(() =>
            {
                string sDir = CoreTests.NewDir();
                string sCfg = SyncTests.Op(sDir, "a", "Customer", "Valtator XML", "in.xml", "QuickBooks", "co.qbw", "");
                string sApp = Path.Combine(AppConfigFile(sDir, true, false, sCfg), Consts.AppConfigFile);
                string sBefore = File.ReadAllText(sApp);
                using (TestHome home = TestHome.Start(sDir))
                {
                    // Cancel must leave the app config unchanged byte for byte.
                    home.Setup(DialogResult.Cancel, "u0", "p0", "t0");
                    Assert.Equal(sBefore, File.ReadAllText(sApp));
                    home.Setup(DialogResult.OK, "user1", "pass-1", "token-1");
                }
                // With SyncInfoSavedInConfigs false the login goes to the app config. There the
                // password does not appear as plain text, yet it loads back as pass-1.
                Assert.DoesNotContain("pass-1", File.ReadAllText(sApp));
                AppConfig back = new AppConfig();
                back.Load(sApp);
                Assert.Equal(new[] { "user1", "pass-1", "token-1" }, new[] { back.UserName, back.Password, back.Token });

                // Rewrites the app config with SyncInfoSavedInConfigs true, so Setup now writes
                // the login into each operation file.
                AppConfigFile(sDir, true, true, sCfg);
                using (TestHome home = TestHome.Start(sDir))
                    home.Setup(DialogResult.OK, "user2", "pass-2", "token-2");
                LoginInfo login = new ConfigManager().LoadConfigFile(sCfg).DataSource.DataLocation.LoginInfo;
                Assert.Equal(new[] { "user2", "pass-2", "token-2" }, new[] { login.UserName, login.Password, login.Token });
            });
        }

        [Fact]
        public void CustomOperationsRunThroughTheCustomProvider()
        {
            OnUiThread(() =>
            {
                string sDir = CoreTests.NewDir();
                AcctObj.Customer c = new AcctObj.Customer();
                c.Name = c.FullName = "Ann";
                // The same customer object is written twice into the source XML.
                string sXml = SyncTests.WriteXml(Path.Combine(sDir, "cust.xml"), eOperationType.eCustomer, c, c);
                string sToCustom = SyncTests.Op(sDir, "tocustom", "Customer", "Valtator XML", sXml, "Custom", "", "SELECT ALL");
                // A Custom-to-Custom operation. The window must still reach the custom step and
                // not report that no operation was selected.
                string sCustomType = SyncTests.Op(sDir, "customtype", "Custom", "Custom", "", "Custom", "", "SELECT ALL");
                using (TestHome home = TestHome.Start(AppConfigFile(sDir, false, true, sToCustom, sCustomType)))
                {
                    home.Sync();
                    Assert.Contains("All customers processed correctly.", home.Progress);
                    // A Custom operation reaches CustomSyncMgr, whose template defers to the standard
                    // engine; no provider creates a Custom record kind, so the run stops there.
                    Assert.Contains("Preparing system for custom", home.Progress);
                    Assert.DoesNotContain("no operation selected", home.Progress);
                }
            });
        }
    
        [Fact]
        public void ChoosingAnIntervalStartsASyncSecondsLater()
        {
            OnUiThread(() =>
            {
                string sDir = CoreTests.NewDir();
                string sCo = SyncTests.NewCompany(sDir);
                File.WriteAllText(Path.Combine(sDir, "cust.csv"), "Name\r\nAcme\r\n");
                string sCust = SyncTests.Cfg(sDir, "customers", string.Format(CoreTests.CustomerCfg, "Customer", Path.Combine(sDir, "cust.csv"), sCo, CoreTests.FieldMap("Name")));
                using (TestHome home = TestHome.Start(AppConfigFile(sDir, false, false, sCust)))
                {
                    ((RaldaLio.QBSetupSingle)home.Find("qbSetupSingle1")).QBFileName = sCo;
                    // Taken just before the choice, so the measured delay covers only the
                    // scheduler's start.
                    DateTime chosen = DateTime.Now;
                    ((ComboBox)home.Find("cboInterval")).SelectedItem = "Every 10 minutes";
                    home.Await(() => home.Progress.Contains("SYNC COMPLETE"));
                    Assert.InRange((DateTime.Now - chosen).TotalSeconds, 3, 30);
                    // Turns the scheduler off and clears the interval so no further sync starts
                    // while the window is disposed.
                    home.AppConfig.EnableScheduler = false;
                    ((ComboBox)home.Find("cboInterval")).SelectedItem = "";
                }
            });
        }
    }
}
