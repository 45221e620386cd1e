#pragma warning disable 1591

using System;
using System.Windows.Forms;

namespace com.streamchecker
{
    partial class WmpForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WmpForm));
            this.axWindowsMediaPlayer1 = new AxWMPLib.AxWindowsMediaPlayer();
            ((System.ComponentModel.ISupportInitialize)(this.axWindowsMediaPlayer1)).BeginInit();
            this.SuspendLayout();
            // 
            // axWindowsMediaPlayer1
            // 
            this.axWindowsMediaPlayer1.Enabled = true;
            this.axWindowsMediaPlayer1.Location = new System.Drawing.Point(12, 12);
            this.axWindowsMediaPlayer1.Name = "axWindowsMediaPlayer1";
            this.axWindowsMediaPlayer1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axWindowsMediaPlayer1.OcxState")));
            this.axWindowsMediaPlayer1.Size = new System.Drawing.Size(237, 166);
            this.axWindowsMediaPlayer1.TabIndex = 0;
            this.axWindowsMediaPlayer1.EndOfStream += new AxWMPLib._WMPOCXEvents_EndOfStreamEventHandler(this.axWindowsMediaPlayer1_EndOfStream);
            this.axWindowsMediaPlayer1.Enter += new System.EventHandler(this.axWindowsMediaPlayer1_Enter);
            this.axWindowsMediaPlayer1.StatusChange += new System.EventHandler(this.axWindowsMediaPlayer1_StatusChange);
            this.axWindowsMediaPlayer1.ErrorEvent += new System.EventHandler(this.axWindowsMediaPlayer1_ErrorEvent);
            this.axWindowsMediaPlayer1.Buffering += new AxWMPLib._WMPOCXEvents_BufferingEventHandler(this.axWindowsMediaPlayer1_Buffering);
            this.axWindowsMediaPlayer1.MediaError += new AxWMPLib._WMPOCXEvents_MediaErrorEventHandler(this.axWindowsMediaPlayer1_MediaError);
            // 
            // WmpForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(268, 190);
            this.Controls.Add(this.axWindowsMediaPlayer1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "WmpForm";
            this.Text = "StreamChecker - ";
            this.Load += new System.EventHandler(this.WmpForm_Load);
            this.Shown += new System.EventHandler(this.WmpForm_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WmpForm_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.axWindowsMediaPlayer1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        public AxWMPLib.AxWindowsMediaPlayer axWindowsMediaPlayer1;
        private System.Timers.Timer testTimer;
        private System.Timers.Timer statisticsTimer;
        private System.Diagnostics.Stopwatch stopWatch;
        private static int STATISTICS_SAMPLING_RATE = 5000;
        private string resultMessage;
        private int resultCode;
        private bool done;
        private int testDuration;
        private double streamStartupTime;
        private string url;
        private model.Statistics statistics = new model.Statistics();
        private int maxBufferCount;
        private int currentBufferCount;
        private bool processing;
        private System.DateTime requestStarted;

        public string ResultMessage
        {
            get { return resultMessage; }
            set { resultMessage = value; }
        }

        public int ResultCode
        {
            get { return resultCode; }
            set { resultCode = value; }
        }

        public bool Done
        {
            get { return done; }
            set { done = value; }
        }

        public int TestDuration
        {
            get { return testDuration; }
            set { testDuration = value; }
        }

        public string Url
        {
            get { return url; }
            set { url = value; }
        }

        public int MaxBufferCount
        {
            get { return maxBufferCount; }
            set { maxBufferCount = value; }
        }

        public WmpForm(int testDuration)
        {
            InitializeComponent();
            this.streamStartupTime = -1;
            this.done = false;
            this.testDuration = testDuration;
        }

        public void play(string url)
        {
            this.url = url;
            axWindowsMediaPlayer1.URL = url;
            requestStarted = DateTime.Now;
        }


        private void WmpForm_Shown(object sender, EventArgs e)
        {
            if (testDuration > 0)
            {
                this.stopWatch = new System.Diagnostics.Stopwatch();
                this.stopWatch.Start();
                this.testTimer = new System.Timers.Timer(testDuration * 1000);
                this.testTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnTestTimer);
                this.testTimer.Start();
                this.statisticsTimer = new System.Timers.Timer(STATISTICS_SAMPLING_RATE);
                this.statisticsTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnStatisticsTimer);
                this.statisticsTimer.AutoReset = true;
                this.statisticsTimer.Start();
            }
        }

        protected void OnTestTimer(Object source, System.Timers.ElapsedEventArgs e)
        {
            processResult("");
        }

        protected void OnStatisticsTimer(Object source, System.Timers.ElapsedEventArgs e)
        {
            //only gather the data if we aren't within 10 seconds of shutting down
            if (this.testTimer != null && this.testTimer.Enabled)
            {
                if (((testDuration * 1000) - stopWatch.ElapsedMilliseconds) < 10000)
                {
                    return;
                }
                statistics.gatherData(axWindowsMediaPlayer1);
            }
        }

        private void processResult(string otherInformation)
        {
            lock (this)
            {
                if (processing)
                {
                    return;
                }

                processing = true;
            }

            if (this.testTimer != null)
            {
                this.testTimer.Stop();
                this.testTimer = null;
            }
            if (this.stopWatch != null)
            {
                this.stopWatch.Stop();
                this.stopWatch = null;
            }
            if (this.statisticsTimer != null)
            {
                this.statisticsTimer.Stop();
                this.statisticsTimer = null;
            }

            if (axWindowsMediaPlayer1.playState == WMPLib.WMPPlayState.wmppsPlaying || axWindowsMediaPlayer1.playState == WMPLib.WMPPlayState.wmppsMediaEnded)
            {
                service.LogService.logDebug("Player is still playing or has ended, will return OK status.");
                WMPLib.IWMPNetwork network = axWindowsMediaPlayer1.network;

                resultCode = Constants.HTTP_RESPONSE_CODE_OK;
                resultMessage = String.Format("{0}" +
                " StartupTime: [{1}];" +
                " ReceptionQuality: [{2}];" +
                " BufferingCount: [{3}];" +
                " BufferingTime: [{4}];" +
                " CurrentBitRate: [{5}];" +
                " MinimumBitRate: [{6}];" +
                " MaximumBitRate: [{7}];" +
                " FramesSkipped: [{8}];" +
                " EncodedFrameRate: [{9}];" +
                " MinimumActualFrameRate: [{10}];" +
                " MaximumActualFrameRate: [{11}];" +
                " MinimumBandwidthInUse: [{12}];" +
                " MaximumBandwidthInUse: [{13}];" +
                " PacketsLost: [{14}];" +
                " PacketsReceived: [{15}];" +
                "PacketsRecovered: [{16}]",
                Constants.HTTP_RESPONSE_MESSAGE_OK,
                streamStartupTime,
                statistics.ReceptionQuality,
                statistics.BufferingCount,
                statistics.BufferingTime,
                statistics.CurrentBitRate,
                statistics.MinimumBitRate,
                statistics.MaximumBitRate,
                statistics.FramesSkipped,
                statistics.EncodedFrameRate,
                statistics.MinimumActualFrameRate,
                statistics.MaximumActualFrameRate,
                statistics.MinimumBandwidthInUse,
                statistics.MaximumBandwidthInUse,
                statistics.PacketsLost,
                statistics.PacketsReceived,
                statistics.PacketsRecovered);
                service.LogService.logResult(resultCode, url, streamStartupTime, network.sourceProtocol, "", statistics);
            }
            else
            {
                service.LogService.logDebug("Player is not playing, will return failure status.");
                resultCode = Constants.HTTP_RESPONSE_CODE_SERVER_ERROR;
                resultMessage = Constants.HTTP_RESPONSE_MESSAGE_SERVER_ERROR;
                resultMessage += "; Status: " + axWindowsMediaPlayer1.status;
                resultMessage += "; " + otherInformation;
                service.LogService.logResult(resultCode, url, streamStartupTime, "", resultMessage, statistics);
            }
            this.Invoke(new System.Threading.ThreadStart(delegate { Close(); }));
            done = true;
            
        }

        private void axWindowsMediaPlayer1_EndOfStream(object sender, AxWMPLib._WMPOCXEvents_EndOfStreamEvent e)
        {
            processResult("WMP: End of stream has been reached");
        }

        private void axWindowsMediaPlayer1_ErrorEvent(object sender, EventArgs e)
        {
            processResult("WMP: Unknwon Error event");


        }

        private void axWindowsMediaPlayer1_MediaError(object sender, AxWMPLib._WMPOCXEvents_MediaErrorEvent e)
        {
            processResult("WMP: Media error");

        }

        private void axWindowsMediaPlayer1_StatusChange(object sender, EventArgs e)
        {
            if (axWindowsMediaPlayer1.playState == WMPLib.WMPPlayState.wmppsStopped)
            {
                processResult("WMP: Stream stopped");
            }
            else if(axWindowsMediaPlayer1.playState == WMPLib.WMPPlayState.wmppsMediaEnded)
            {
                processResult("");
            }
            else if (axWindowsMediaPlayer1.playState == WMPLib.WMPPlayState.wmppsPlaying && streamStartupTime == -1 && axWindowsMediaPlayer1.network.bufferingCount >= 1)
            {
                streamStartupTime = DateTime.Now.Subtract(requestStarted).TotalMilliseconds;
            }
        }

        private void WmpForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                axWindowsMediaPlayer1.Ctlcontrols.stop();
            }
            catch (Exception)
            {
                //ignore, not much we can do
            }
        }

        private void WmpForm_Load(object sender, EventArgs e)
        {

        }

        private void axWindowsMediaPlayer1_Enter(object sender, EventArgs e)
        {

        }

        private void axWindowsMediaPlayer1_Buffering(object sender, AxWMPLib._WMPOCXEvents_BufferingEvent e)
        {
            ++currentBufferCount;
            if (maxBufferCount != -1 && currentBufferCount >= maxBufferCount)
            {
                processResult("Max buffer count [" + maxBufferCount + "] reached");
            }
        }
    }

}
#pragma warning restore 1591
