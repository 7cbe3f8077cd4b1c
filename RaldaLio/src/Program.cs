using System;
using System.IO;
using System.Windows.Forms;
using Core;

namespace RaldaLio
{
    static class Program
    {
        /// <summary>
        /// Runs the main window on the app config; an argument selects the operation ID whose
        /// operation files it runs.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);

            AppConfig cfgApp = new AppConfig();
            cfgApp.Load(Consts.AppConfigFile);

            Home home = new Home();
            home.AppConfig = cfgApp;
            home.SetOperationID(0 < args.Length ? Convert.ToInt32(args[0]) : 0);
            home.CustomSyncMgr = new CustomSyncProcessor.CustomSyncMgr(home);
            Application.Run(home);
        }
    }
}
