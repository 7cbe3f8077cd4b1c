/*
 * Runs the main window of the synchronizer: company and file settings, a schedule picker, a sync
 * button and two log tabs, with sync runs started by the button or by the schedule timer.
 * ProcessSync marks a run as active and calls the inherited RunSync. Progress and the final result
 * come back through the overridden callbacks, which use Invoke to get onto the UI thread. On a
 * result they clear the running flag, log the progress text, restart the timer and refresh the
 * history list. Picking an interval or time saves it in the per-user registry and rebuilds the
 * timer's jobs in SetupTimer.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Schedule;
using MsgLog;
using SyncMgr;
using Core;
using DataProvider;
using System.Diagnostics;
using Microsoft.Win32;
using CustomSyncProcessor;
using RaldaLio.Properties;


namespace RaldaLio
{
	public partial class Home : SyncForm
    {
        /// <summary>
        /// Blocks a second run while one is in progress; set only by ProcessSync and cleared only
        /// by SetSyncFailed or SetSyncSuccessful, so a run that never reports back leaves syncing
        /// blocked.
        /// </summary>
        protected bool m_bIsSyncRunning;
        /// <summary>
        /// One timer per window; SetupTimer clears and re-adds its jobs, and the result callbacks
        /// start it again after each run.
        /// </summary>
        private ScheduleTimer m_TickTimer = new ScheduleTimer();
        /// <summary>
        /// Its ToString text is what SetSyncSuccessful stores as LastSuccessfulSync.
        /// </summary>
        protected DateTime m_raldaLioStart;

        public Home()
        {
            InitializeComponent();
            // Only the error event is wired here; tick handlers are attached per job in
            // SetupTimer.
            m_TickTimer.Error += new ExceptionEventHandler(_TickTimer_Error);            
        }

        private void Home_Load(object sender, EventArgs e)
		{
            // With a configured name, the title, tray tooltip and restore menu text all use it;
            // otherwise the designer texts stay.
            if ( String.Empty != m_cfgApp.AppName )
            {
                m_sAppName = m_cfgApp.AppName;
                this.Text = m_cfgApp.AppName;
                notifyIcon.Text = m_cfgApp.AppName;
                contextMenuTaskBar.Items["restorePCSynchronizerToolStripMenuItem"].Text =
                    String.Format("Restore {0}", m_cfgApp.AppName);
            }

            // Both image files are looked up by relative path, so they are found in the process's
            // current directory.
            if (File.Exists("Logo.png"))
            {
                pictureLogo.Image = Image.FromFile("Logo.png");
            }

            if (File.Exists("AppIcon.ico"))
            {
                Icon icon = new Icon("AppIcon.ico");
                this.notifyIcon.Icon = icon;
                this.Icon = icon;
            }
            else
            {
                // Without an icon file the tray icon reuses the form's own icon.
                this.notifyIcon.Icon = this.Icon;
            }

            if ( !m_cfgApp.DisplayInTaskBar )
            {
                this.notifyIcon.Visible = false;
            }

            if ( m_cfgApp.EnableScheduler )
            {
                this.lblSchTime.Visible = true;
                this.lblSchInt.Visible = true;
                this.cboInterval.Visible = true;
                this.dtSch.Visible = true;
            }
            else
            {
                this.lblSchTime.Visible = false;
                this.lblSchInt.Visible = false;
                this.cboInterval.Visible = false;
                this.dtSch.Visible = false;
            }

            // The Setup... button opens the login dialog only where the app requires a login.
            btnSettings.Visible = m_cfgApp.RequiresLogin;

            // The setup control is filled only after LoadOperationConfigs, so it shows the
            // m_cfgApp values as they stand after that call.
            LoadOperationConfigs();
            qbSetupSingle1.QBCompanyName = m_cfgApp.CoName;
            qbSetupSingle1.QBFileName = m_cfgApp.DataFilePath;
            qbSetupSingle1.AppName = m_cfgApp.AppName;
 		}

		private void btnSync_Click(object sender, EventArgs e)
		{
            ProcessSync();
        }

        private void ProcessSync()
        {
            // A click or tick during a run does nothing.
            if (m_bIsSyncRunning)
                return;

            m_bIsSyncRunning = true;

            txtProgress.Text = "";

            tcLogViewers.SelectedTab = tpSyncLog;

            // The button shows the Stop image while running; the result callbacks put the Sync
            // image back.
            btnSync.Image = Resources.Stop;

            string sUserName = String.Empty;

            // When sync info lives in the app config, the file and company typed into the setup
            // control are copied into it before the run.
            if (!m_cfgApp.SyncInfoSavedInConfigs)
            {
                sUserName = m_cfgApp.UserName;
                m_cfgApp.DataFilePath = qbSetupSingle1.QBFileName;
                m_cfgApp.CoName = qbSetupSingle1.QBCompanyName;
            }
            else
            {
                ConfigManager cm = new ConfigManager();
                // This branch needs at least one entry in m_ConfigFiles, since it reads the first.
                Config cfg = cm.LoadConfigFile(m_ConfigFiles[0].ToString());

                sUserName = cfg.DataSource.DataLocation.LoginInfo.UserName;
            }

            txtProgress.Clear();

            RunSync();            
        }

        
        #region Login Stuff
        protected DialogResult StoreLoginInfo()
        {
            Login frm = new Login();
            frm.Username = m_cfgApp.UserName;
            frm.Password = m_cfgApp.Password;
            frm.Token = m_cfgApp.Token;

            // Any result other than Cancel is treated as acceptance and saved.
            if (DialogResult.Cancel == frm.ShowDialog())
                return DialogResult.Cancel;

            if (!m_cfgApp.SyncInfoSavedInConfigs)
            {
                m_cfgApp.UserName = frm.Username;
                m_cfgApp.Password = frm.Password;
                m_cfgApp.Token = frm.Token;
                m_cfgApp.Save(Consts.AppConfigFile);

            }
            else
            {
                ConfigManager cm = new ConfigManager();

                // The same credentials are written into every operation config file, each loaded
                // and saved in turn.
                foreach (string sConfigFile in m_ConfigFiles)
                {
                    Config cfg = cm.LoadConfigFile(sConfigFile);

                    cfg.DataSource.DataLocation.LoginInfo.UserName = frm.Username;
                    cfg.DataSource.DataLocation.LoginInfo.Password = frm.Password;
                    cfg.DataSource.DataLocation.LoginInfo.Token = frm.Token;

                    cm.SaveConfigFile(sConfigFile, cfg);
                }
            }

            return DialogResult.OK;
        }
        #endregion

        #region Sync Related Functions

        public override void SetupCustomDataProviders(SyncMgrAF syncMgr)
        {
            CustomSyncProcessor.DPFactory dpf = new CustomSyncProcessor.DPFactory();
            // A single factory serves both sides; it is handed over only for a side whose provider
            // is eCustom, so with neither it is built but unused.
            dpf.Initialize(syncMgr.Config);

            if (syncMgr.Config.DataSource.DataProvider == eDataProvider.eCustom)
            {
                syncMgr.SetCustomSourceDPFactory(dpf);
            }

            if (syncMgr.Config.DataDestination.DataProvider == eDataProvider.eCustom)
            {
                syncMgr.SetCustomDestDPFactory(dpf);
            }         
        }



        public override string GetProgressMessages()
        {
            return this.txtProgress.Text;
        }

        protected void WriteLogInfo()
        {
            // The separator lines keep each run's progress text apart in the message log.
            string sLogInfo = string.Format("{0}\r\n\r\n=================\r\n",
                    this.txtProgress.Text);
            
            MsgLog.MsgLog.AddMessage(sLogInfo);    
        }

        #region Thread functions
        public delegate void SyncCompletedCallback();

        public override void SyncSucceeded()
        {            
            // Invoke runs SetSyncSuccessful on the thread that owns the button and waits for it to
            // finish.
            btnSync.Invoke(new SyncCompletedCallback(this.SetSyncSuccessful));
        }

        public override void SyncFailed()
        {
            btnSync.Invoke(new SyncCompletedCallback(this.SetSyncFailed));
        }


        protected void SetSyncFailed()
        {
            m_bIsSyncRunning = false;

            WriteLogInfo();
            
            btnSync.Image = Resources.Sync;
            btnSync.Enabled = true;

            //-- Restart timer
            m_TickTimer.Start();

            syncLogViewer1.RefreshList();
        }

        protected void SetSyncSuccessful()
        {
            m_bIsSyncRunning = false;

            RegistryKey rKey = Application.UserAppDataRegistry;
            // The registry key can be null, in which case the timestamp is not saved.
            if (rKey != null)
                rKey.SetValue("LastSuccessfulSync", m_raldaLioStart.ToString());

            WriteLogInfo();

            btnSync.Image = Resources.Sync;
            btnSync.Enabled = true;
            //-- Restart timer
            m_TickTimer.Start();

            syncLogViewer1.RefreshList();
        }

        #endregion

        #endregion

        #region Events

        public delegate void UpdateProgressLabelCallback(string text);

        private delegate void TickHandler(DateTime tick);

        public override void AddProgressMsg(string sMsg)
        {
            // Marshals onto the UI thread so the text box is changed only by its owner thread.
            txtProgress.Invoke(new UpdateProgressLabelCallback(this.UpdateProgressLabel), new object[] { sMsg });	
        }

        protected void UpdateProgressLabel(string sMsg)
        {
            // Replaces the whole text with old text plus one line, e.g. "10:15:02 AM - Connecting"
            // and a line break in an en-US culture.
            txtProgress.Text = txtProgress.Text + DateTime.Now.ToLongTimeString() + " - " + sMsg + "\r\n";
            
            // Update repaints at once; moving the caret to the end and scrolling keeps the newest
            // line in view.
            txtProgress.Update();
            txtProgress.SelectionStart = txtProgress.Text.Length;
            txtProgress.ScrollToCaret();
        }

        private void cboInterval_SelectedIndexChanged(object sender, EventArgs e)
        {
            string sSelected;
                        
            sSelected = cboInterval.SelectedItem.ToString();

            // The time picker matters only for the daily choice, so it is hidden for the other
            // intervals.
            if ( "Once per day" == sSelected)
            {
                lblSchTime.Visible = true;
                dtSch.Visible = true;
            }
            else 
            {
                lblSchTime.Visible = false;
                dtSch.Visible = false;
            }

            RegistryKey rKey = Application.UserAppDataRegistry;
            if (rKey != null)
                rKey.SetValue("Interval", cboInterval.Text);

            SetupTimer();
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void Home_FormClosed(object sender, FormClosedEventArgs e)
        {
            // The tray icon goes with the window, so the program can end.
            notifyIcon.Visible = false;
        }

        private void Form_Resize(object sender, EventArgs e)
        {
            if (FormWindowState.Minimized == this.WindowState)
            {
                if (m_cfgApp.DisplayInTaskBar)
                {
                    // When the tray icon is in use, a minimized window leaves the taskbar and is
                    // restored through the tray menu.
                    this.ShowInTaskbar = false;
                }
                else
                {
                    this.ShowInTaskbar = true;
                }
            }
        }

        private void restorePCSynchronizerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Puts the window back in the taskbar that Form_Resize may have removed it from.
            this.ShowInTaskbar = true;
            this.WindowState = FormWindowState.Normal;
        }

        private void dtSch_ValueChanged(object sender, EventArgs e)
        {
            RegistryKey rKey = Application.UserAppDataRegistry;
            // An empty picker text is not saved, but the timer is still rebuilt.
            if ( rKey != null && "" != dtSch.Text )
                rKey.SetValue("Time", dtSch.Text);

            SetupTimer();
        }

        private void btnSettings_Click(object sender, EventArgs e)
        {
            // The dialog's result is ignored here; saving happens inside StoreLoginInfo.
            StoreLoginInfo();
        }

        /// <summary>
        /// Runs on the schedule timer's thread, not the UI thread, so ProcessSync, which works on
        /// the window's controls, is handed to the UI thread. The lock keeps two timer ticks from
        /// entering ProcessSync at the same time.
        /// </summary>
        private void _TickTimer_Elapsed(DateTime EventTime)
        {            
            // Need to lock because elapsed event handler is called 
            // in other thread
            lock (this)
            {
                // Invoke waits until ProcessSync has run, so the lock is held that long; a tick
                // arriving during a run stops at the m_bIsSyncRunning check.
                Invoke(new MethodInvoker(ProcessSync));
            }
    
        }

         private void _TickTimer_Error(object sender, Schedule.ExceptionEventArgs e)
        {
            // The timer's errors are shown in a message box.
            MessageBox.Show(e.Error.Message, "Synchronization Error");
        }
         
         protected void SetupTimer()
         {
             // Jobs are cleared first so a new choice replaces the old schedule instead of adding
             // to it; with the scheduler off the timer is left empty.
             m_TickTimer.ClearJobs();

             if (!m_cfgApp.EnableScheduler)
                 return;

             string sInterval;

             sInterval = cboInterval.Text;

             bool bSchedule = false;

             if ("Once per day" == sInterval)
             {
                 // The picker text is in hh:mm tt form, so "05:00 PM" parses to today at 17:00 and
                 // the daily job gets TimeSpan 17:00:00.
                 DateTime dt = DateTime.Parse(dtSch.Text);
                 m_TickTimer.AddJob(new ScheduledTime(EventTimeBase.Daily, 
                        new TimeSpan(dt.Hour, dt.Minute, dt.Second)), 
                    new TickHandler(_TickTimer_Elapsed));

                 bSchedule = true;
             }
             else if ("Every 10 minutes" == sInterval)
             {
                 // Each interval job is given a start four seconds from now and its period; e.g.
                 // "Every 30 minutes" picked at 10:00:00 gets a start of 10:00:04.
                 m_TickTimer.AddJob(new SimpleInterval(DateTime.Now + TimeSpan.FromSeconds(4), TimeSpan.FromMinutes(10)),
                     new TickHandler(_TickTimer_Elapsed));

                 bSchedule = true;
             }
             else if ("Every 30 minutes" == sInterval)
             {
                 m_TickTimer.AddJob(new SimpleInterval(DateTime.Now + TimeSpan.FromSeconds(4), TimeSpan.FromMinutes(30)),
                     new TickHandler(_TickTimer_Elapsed));

                 bSchedule = true;
             }
             else if ("Every 1 hour" == sInterval)
             {
                 m_TickTimer.AddJob(new SimpleInterval(DateTime.Now + TimeSpan.FromSeconds(4), TimeSpan.FromHours(1)),
                     new TickHandler(_TickTimer_Elapsed));

                 bSchedule = true;
             }
             else if ("Every 4 hours" == sInterval)
             {
                 m_TickTimer.AddJob(new SimpleInterval(DateTime.Now + TimeSpan.FromSeconds(4), TimeSpan.FromHours(4)),
                     new TickHandler(_TickTimer_Elapsed));

                 bSchedule = true;
             }
             // The blank first combo entry matches no branch, so no job is added and the timer is
             // not started.
             if (bSchedule)
                 m_TickTimer.Start();

         }

         private void btnSync_KeyDown(object sender, KeyEventArgs e)
         {
             if (e.Control && e.KeyCode == Keys.S)
             {
                 // Ctrl+S with the sync button focused opens the per-user application data folder
                 // through the shell.
                 Process.Start(Application.UserAppDataPath);
             }
         }

         #endregion
    }
}
