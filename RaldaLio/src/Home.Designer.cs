namespace RaldaLio
{
    partial class Home
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.qbSetupSingle1 = new QBSetupSingle();
            this.btnSettings = new System.Windows.Forms.Button();
            this.lblSchTime = new System.Windows.Forms.Label();
            this.dtSch = new System.Windows.Forms.DateTimePicker();
            this.cboInterval = new System.Windows.Forms.ComboBox();
            this.lblSchInt = new System.Windows.Forms.Label();
            this.btnSync = new System.Windows.Forms.Button();
            this.pictureLogo = new System.Windows.Forms.PictureBox();
            this.notifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuTaskBar = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.restorePCSynchronizerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tcLogViewers = new System.Windows.Forms.TabControl();
            this.tpProcessHistory = new System.Windows.Forms.TabPage();
            this.syncLogViewer1 = new MsgLog.SyncLogViewer();
            this.tpSyncLog = new System.Windows.Forms.TabPage();
            this.txtProgress = new System.Windows.Forms.TextBox();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureLogo)).BeginInit();
            this.contextMenuTaskBar.SuspendLayout();
            this.tcLogViewers.SuspendLayout();
            this.tpProcessHistory.SuspendLayout();
            this.tpSyncLog.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.Controls.Add(this.qbSetupSingle1);
            this.groupBox1.Controls.Add(this.btnSettings);
            this.groupBox1.Controls.Add(this.lblSchTime);
            this.groupBox1.Controls.Add(this.dtSch);
            this.groupBox1.Controls.Add(this.cboInterval);
            this.groupBox1.Controls.Add(this.lblSchInt);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(464, 165);
            this.groupBox1.TabIndex = 9;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Settings";
            // 
            // qbSetupSingle1
            // 
            this.qbSetupSingle1.Location = new System.Drawing.Point(7, 20);
            this.qbSetupSingle1.Name = "qbSetupSingle1";
            this.qbSetupSingle1.QBCompanyName = "";
            this.qbSetupSingle1.QBFileName = "";
            this.qbSetupSingle1.Size = new System.Drawing.Size(451, 92);
            this.qbSetupSingle1.TabIndex = 8;
            // 
            // btnSettings
            // 
            this.btnSettings.Location = new System.Drawing.Point(365, 129);
            this.btnSettings.Name = "btnSettings";
            this.btnSettings.Size = new System.Drawing.Size(93, 23);
            this.btnSettings.TabIndex = 7;
            this.btnSettings.Text = "Setup...";
            this.btnSettings.UseVisualStyleBackColor = true;
            this.btnSettings.Visible = false;
            this.btnSettings.Click += new System.EventHandler(this.btnSettings_Click);
            // 
            // lblSchTime
            // 
            this.lblSchTime.AutoSize = true;
            this.lblSchTime.Location = new System.Drawing.Point(194, 115);
            this.lblSchTime.Name = "lblSchTime";
            this.lblSchTime.Size = new System.Drawing.Size(81, 13);
            this.lblSchTime.TabIndex = 6;
            this.lblSchTime.Text = "Time Schedule:";
            // 
            // dtSch
            // 
            this.dtSch.CustomFormat = "hh:mm tt";
            this.dtSch.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtSch.Location = new System.Drawing.Point(197, 132);
            this.dtSch.Name = "dtSch";
            this.dtSch.ShowUpDown = true;
            this.dtSch.Size = new System.Drawing.Size(79, 20);
            this.dtSch.TabIndex = 3;
            this.dtSch.Value = new System.DateTime(2006, 12, 3, 5, 0, 0, 0);
            this.dtSch.ValueChanged += new System.EventHandler(this.dtSch_ValueChanged);
            // 
            // cboInterval
            // 
            this.cboInterval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboInterval.FormattingEnabled = true;
            this.cboInterval.Items.AddRange(new object[] {
            "",
            "Every 10 minutes",
            "Every 30 minutes",
            "Every 1 hour",
            "Every 4 hours",
            "Once per day"});
            this.cboInterval.Location = new System.Drawing.Point(26, 131);
            this.cboInterval.Name = "cboInterval";
            this.cboInterval.Size = new System.Drawing.Size(133, 21);
            this.cboInterval.TabIndex = 2;
            this.cboInterval.SelectedIndexChanged += new System.EventHandler(this.cboInterval_SelectedIndexChanged);
            // 
            // lblSchInt
            // 
            this.lblSchInt.AutoSize = true;
            this.lblSchInt.Location = new System.Drawing.Point(23, 115);
            this.lblSchInt.Name = "lblSchInt";
            this.lblSchInt.Size = new System.Drawing.Size(123, 13);
            this.lblSchInt.TabIndex = 3;
            this.lblSchInt.Text = "Synchronization Interval:";
            // 
            // btnSync
            // 
            this.btnSync.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSync.BackColor = System.Drawing.Color.White;
            this.btnSync.Image = global::RaldaLio.Properties.Resources.Sync;
            this.btnSync.Location = new System.Drawing.Point(532, 111);
            this.btnSync.Name = "btnSync";
            this.btnSync.Size = new System.Drawing.Size(75, 66);
            this.btnSync.TabIndex = 0;
            this.btnSync.UseVisualStyleBackColor = false;
            this.btnSync.Click += new System.EventHandler(this.btnSync_Click);
            this.btnSync.KeyDown += new System.Windows.Forms.KeyEventHandler(this.btnSync_KeyDown);
            // 
            // pictureLogo
            // 
            this.pictureLogo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureLogo.Location = new System.Drawing.Point(495, 17);
            this.pictureLogo.Name = "pictureLogo";
            this.pictureLogo.Size = new System.Drawing.Size(150, 80);
            this.pictureLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureLogo.TabIndex = 13;
            this.pictureLogo.TabStop = false;
            // 
            // notifyIcon
            // 
            this.notifyIcon.ContextMenuStrip = this.contextMenuTaskBar;
            this.notifyIcon.Text = "QuariVex Autofy";
            this.notifyIcon.Visible = true;
            // 
            // contextMenuTaskBar
            // 
            this.contextMenuTaskBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.restorePCSynchronizerToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.contextMenuTaskBar.Name = "contextMenuTaskBar";
            this.contextMenuTaskBar.Size = new System.Drawing.Size(160, 48);
            // 
            // restorePCSynchronizerToolStripMenuItem
            // 
            this.restorePCSynchronizerToolStripMenuItem.Name = "restorePCSynchronizerToolStripMenuItem";
            this.restorePCSynchronizerToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
            this.restorePCSynchronizerToolStripMenuItem.Text = "Restore Autofy";
            this.restorePCSynchronizerToolStripMenuItem.Click += new System.EventHandler(this.restorePCSynchronizerToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(159, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // tcLogViewers
            // 
            this.tcLogViewers.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tcLogViewers.Controls.Add(this.tpProcessHistory);
            this.tcLogViewers.Controls.Add(this.tpSyncLog);
            this.tcLogViewers.Location = new System.Drawing.Point(12, 192);
            this.tcLogViewers.Name = "tcLogViewers";
            this.tcLogViewers.SelectedIndex = 0;
            this.tcLogViewers.Size = new System.Drawing.Size(633, 334);
            this.tcLogViewers.TabIndex = 14;
            // 
            // tpProcessHistory
            // 
            this.tpProcessHistory.BackColor = System.Drawing.Color.White;
            this.tpProcessHistory.Controls.Add(this.syncLogViewer1);
            this.tpProcessHistory.Location = new System.Drawing.Point(4, 22);
            this.tpProcessHistory.Name = "tpProcessHistory";
            this.tpProcessHistory.Padding = new System.Windows.Forms.Padding(3);
            this.tpProcessHistory.Size = new System.Drawing.Size(625, 308);
            this.tpProcessHistory.TabIndex = 0;
            this.tpProcessHistory.Text = "Sync History";
            // 
            // syncLogViewer1
            // 
            this.syncLogViewer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.syncLogViewer1.BackColor = System.Drawing.Color.Transparent;
            this.syncLogViewer1.Location = new System.Drawing.Point(3, 3);
            this.syncLogViewer1.Name = "syncLogViewer1";
            this.syncLogViewer1.Size = new System.Drawing.Size(607, 291);
            this.syncLogViewer1.TabIndex = 0;
            // 
            // tpSyncLog
            // 
            this.tpSyncLog.BackColor = System.Drawing.Color.White;
            this.tpSyncLog.Controls.Add(this.txtProgress);
            this.tpSyncLog.Location = new System.Drawing.Point(4, 22);
            this.tpSyncLog.Name = "tpSyncLog";
            this.tpSyncLog.Padding = new System.Windows.Forms.Padding(3);
            this.tpSyncLog.Size = new System.Drawing.Size(625, 308);
            this.tpSyncLog.TabIndex = 1;
            this.tpSyncLog.Text = "Current Sync Progress";
            // 
            // txtProgress
            // 
            this.txtProgress.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtProgress.Location = new System.Drawing.Point(3, 3);
            this.txtProgress.Multiline = true;
            this.txtProgress.Name = "txtProgress";
            this.txtProgress.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtProgress.Size = new System.Drawing.Size(619, 302);
            this.txtProgress.TabIndex = 0;
            this.txtProgress.Text = "No synchronization in progress.";
            // 
            // Home
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(657, 538);
            this.Controls.Add(this.pictureLogo);
            this.Controls.Add(this.btnSync);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.tcLogViewers);
            this.MaximizeBox = false;
            this.Name = "Home";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Autofy";
            this.Load += new System.EventHandler(this.Home_Load);
            this.Resize += new System.EventHandler(this.Form_Resize);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Home_FormClosed);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureLogo)).EndInit();
            this.contextMenuTaskBar.ResumeLayout(false);
            this.tcLogViewers.ResumeLayout(false);
            this.tpProcessHistory.ResumeLayout(false);
            this.tpSyncLog.ResumeLayout(false);
            this.tpSyncLog.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button btnSync;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label lblSchTime;
        private System.Windows.Forms.DateTimePicker dtSch;
        private System.Windows.Forms.ComboBox cboInterval;
        private System.Windows.Forms.Label lblSchInt;
        private System.Windows.Forms.PictureBox pictureLogo;
        private System.Windows.Forms.NotifyIcon notifyIcon;
        private System.Windows.Forms.ContextMenuStrip contextMenuTaskBar;
        private System.Windows.Forms.ToolStripMenuItem restorePCSynchronizerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.Button btnSettings;
        private System.Windows.Forms.TabControl tcLogViewers;
        private System.Windows.Forms.TabPage tpProcessHistory;
        private MsgLog.SyncLogViewer syncLogViewer1;
        private System.Windows.Forms.TabPage tpSyncLog;
        public System.Windows.Forms.TextBox txtProgress;
        private QBSetupSingle qbSetupSingle1;
    }
}
