#pragma warning disable 1591

using System;
using System.Windows.Forms;

namespace com.streamchecker
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Net.Sockets.TcpListener tcpListener;
        private System.Timers.Timer timer;
        private License license;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem viewLogsToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutStreamCheckerToolStripMenuItem;


        public License License
        {
            get { return license; }
            set { license = value; }
        }

        public MainForm()
        {
            InitializeComponent();
            this.timer = new System.Timers.Timer(Constants.TIMER_SOCKET_CHECK);
            this.timer.Elapsed += new System.Timers.ElapsedEventHandler(OnTimer);
            this.timer.Start();
            Int32 port = Convert.ToInt32(System.Configuration.ConfigurationSettings.AppSettings.Get(Constants.CONFIG_PORT));
            try
            {
                this.tcpListener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Any, port);
                this.tcpListener.Start();
            }
            catch (Exception e)
            {
                service.LogService.logError("Unable to bind to port " + port, e);
                System.Windows.Forms.MessageBox.Show("Unable to bind StreamChecker to port " + port + ".  Please check if another process is already listening to that port.");
                this.tcpListener.Stop();
                this.tcpListener = null;
                Close();
            }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.tcpListener != null)
            {
                this.tcpListener.Stop();
            }
            this.Close();
        }

        protected void OnTimer(Object source, System.Timers.ElapsedEventArgs e)
        {
            while (this.tcpListener != null && this.tcpListener.Pending())
            {
                System.Net.Sockets.Socket s = this.tcpListener.AcceptSocket();
                Worker worker = new Worker(ref s);
                System.Threading.Thread t = new System.Threading.Thread(new System.Threading.ThreadStart(worker.Run));
                t.SetApartmentState(System.Threading.ApartmentState.STA);
                t.Start();
            }
        }

        private void viewLogsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                string assemblyFullName = System.Reflection.Assembly.GetExecutingAssembly().Location;
                string assemblyPath = System.IO.Path.GetDirectoryName(assemblyFullName);
                System.Diagnostics.Process.Start(assemblyPath + System.IO.Path.DirectorySeparatorChar + System.Configuration.ConfigurationSettings.AppSettings.Get(Constants.CONFIG_LOGFILE));
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Unable to open log file." + System.Configuration.ConfigurationSettings.AppSettings.Get(Constants.CONFIG_LOGFILE));
                service.LogService.logError("Unable to open log file", ex);
            }
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            this.Hide();
            Visible = false;
            notifyIcon1.ShowBalloonTip(Constants.TIMEOUT_BALLOON, Properties.Resources.WELCOME_MSG_TITLE, Properties.Resources.WELCOME_MSG_TEXT, ToolTipIcon.Info);
        }

        private void aboutStreamCheckerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string registrationInformation;
            if (this.license.LicenseType.Equals("EVALUATION"))
            {
                registrationInformation = "\r\n\r\nThis copy is an evaluation copy registered to:\r\n" + this.license.Name + "\r\n" + this.license.Company + "\r\n" + this.license.Email + "\r\nValid until " + this.license.ExpireTime.ToShortDateString();
            }
            else
            {
                registrationInformation = "\r\n\r\nThis copy is registered to:\r\n" + this.license.Name + "\r\n" + this.license.Company + "\r\n" + this.license.Email + "\r\nNumber of Licenses: " + this.license.LicenseCount;
            }
            System.Windows.Forms.MessageBox.Show(Constants.HELP_ABOUT + registrationInformation, "Registration Information", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }


        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.viewLogsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.aboutStreamCheckerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenuStrip = this.contextMenuStrip1;
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "StreamChecker";
            this.notifyIcon1.Visible = true;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewLogsToolStripMenuItem,
            this.toolStripSeparator1,
            this.aboutStreamCheckerToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(191, 76);
            // 
            // viewLogsToolStripMenuItem
            // 
            this.viewLogsToolStripMenuItem.Image = global::com.streamchecker.Properties.Resources.Gif_History;
            this.viewLogsToolStripMenuItem.Name = "viewLogsToolStripMenuItem";
            this.viewLogsToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.viewLogsToolStripMenuItem.Text = "View &Logs";
            this.viewLogsToolStripMenuItem.Click += new System.EventHandler(this.viewLogsToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(187, 6);
            // 
            // aboutStreamCheckerToolStripMenuItem
            // 
            this.aboutStreamCheckerToolStripMenuItem.Image = global::com.streamchecker.Properties.Resources.Icon_Info;
            this.aboutStreamCheckerToolStripMenuItem.Name = "aboutStreamCheckerToolStripMenuItem";
            this.aboutStreamCheckerToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.aboutStreamCheckerToolStripMenuItem.Text = "&About StreamChecker";
            this.aboutStreamCheckerToolStripMenuItem.Click += new System.EventHandler(this.aboutStreamCheckerToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Image = global::com.streamchecker.Properties.Resources.Gif_Exit;
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(190, 22);
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(144, 57);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }

}
#pragma warning restore 1591
