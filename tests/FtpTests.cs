/*
 * Checks that a customer CSV fetched over FTP is synced into a test company on each run, each time
 * from the file as it now stands on the server. StartVsftpd writes a minimal vsftpd config for
 * anonymous access on a free loopback port, starts the daemon in the foreground and polls until it
 * accepts connections. The test rewrites a local-file operation config into an FTP one, runs it,
 * replaces the server file and reruns the saved config. Last, it checks that FTPMgr reports
 * failure when the download target cannot be written.
 */
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Tests
{
    public class FtpTests
    {
        /// <summary>Serves sRoot anonymously from vsftpd (Debian package) on 127.0.0.1; returns its port.</summary>
        static int StartVsftpd(string sDir, string sRoot, out Process proc)
        {
            // Port 0 lets the OS pick a free port, which is released again for vsftpd to bind.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int nPort = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            Directory.CreateDirectory(Path.Combine(sDir, "empty"));
            string sConf = Path.Combine(sDir, "vsftpd.conf");
            // background=NO keeps the daemon in the started process, so Kill in the test stops it.
            // secure_chroot_dir must point at an existing empty folder, made just above.
            File.WriteAllText(sConf, string.Format("listen=YES\nlisten_address=127.0.0.1\nlisten_port={0}\nbackground=NO\n" +
                "anonymous_enable=YES\nno_anon_password=YES\nanon_root={1}\nlocal_enable=NO\nsecure_chroot_dir={2}\nseccomp_sandbox=NO\n",
                nPort, sRoot, Path.Combine(sDir, "empty")));
            proc = Process.Start(new ProcessStartInfo("/usr/sbin/vsftpd", sConf) { UseShellExecute = false });
            // Tries up to 50 times, 100 ms apart, so about five seconds. The port is returned even
            // if it never answered, and the sync then fails.
            for (int n = 0; n < 50; n++, Thread.Sleep(100))
                try { new TcpClient("127.0.0.1", nPort).Close(); break; } catch (SocketException) { }
            return nPort;
        }

        [Fact]
        public void FtpCsvCustomersGoToQuickBooksOnEachRun()
        {
            string sDir = CoreTests.NewDir();
            string sRoot = Path.Combine(sDir, "ftproot");
            Directory.CreateDirectory(sRoot);
            File.WriteAllText(Path.Combine(sRoot, "cust.csv"), "Name,Phone\r\nAcme,555-1\r\nBolt,555-2\r\n");
            string sCo = SyncTests.NewCompany(sDir);
            Process ftpd;
            int nPort = StartVsftpd(sDir, sRoot, out ftpd);
            try
            {
                // Swaps the Local location for an FTP LoginInfo with an empty user and password,
                // to match the anonymous, no-password server.
                string sCfg = string.Format(CoreTests.CustomerCfg, "Customer", "cust.csv", sCo, CoreTests.FieldMap("Name", "Phone")).Replace(
                    "<LocationType>Local</LocationType><DataFilePath>cust.csv", string.Format("<LocationType>FTP</LocationType><LoginInfo>" +
                    "<Server>ftp://127.0.0.1:{0}/</Server><Username/><Password/></LoginInfo><DataFilePath>cust.csv", nPort));
                TestSyncForm form = TestSyncForm.Run(sCo, SyncTests.Cfg(sDir, "ftp", sCfg));
                Assert.True(form.Succeeded, form.GetProgressMessages());
                // The same operation file runs again, from the server's file as it is now.
                File.WriteAllText(Path.Combine(sRoot, "cust.csv"), "Name,Phone\r\nCole,555-3\r\n");
                // Reruns the ftp.cfg written by the first run's Cfg call, with no config rebuilt.
                form = TestSyncForm.Run(sCo, Path.Combine(sDir, "ftp.cfg"));
                Assert.True(form.Succeeded, form.GetProgressMessages());
                // A download that cannot be saved is a failure.
                DataMgr.FTPMgr ftp = new DataMgr.FTPMgr();
                ftp.URL = string.Format("ftp://127.0.0.1:{0}/", nPort);
                // The folder "none" is never created, so saving the download must fail.
                Assert.Equal(DataMgr.FTPMgr.RetCode.eFailure, ftp.GetTextFile("cust.csv", Path.Combine(sDir, "none", "ftp.csv")));
            }
            finally { ftpd.Kill(); }
            Assert.True(File.Exists(Path.Combine(sDir, "ftp.csv")));
            // Bolt comes only from the first file and Cole only from the second, so both runs
            // reached the company.
            Assert.NotNull(SyncTests.Company(sCo).SelectSingleNode("//Customer[Name='Bolt'][Phone='555-2']"));
            Assert.NotNull(SyncTests.Company(sCo).SelectSingleNode("//Customer[Name='Cole'][Phone='555-3']"));
        }
    }
}
