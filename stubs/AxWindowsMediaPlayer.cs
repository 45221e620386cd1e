// Stand-in for the Windows Media Player ActiveX control (AxWMPLib), which needs Windows and COM.
// It does not decode: it reads the URL's bytes (http, https or file) on a thread of its own,
// measures what the bytes show and raises the control's events on the control's thread.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using WMPLib;

namespace AxWMPLib
{
    public delegate void _WMPOCXEvents_EndOfStreamEventHandler(object sender, _WMPOCXEvents_EndOfStreamEvent e);
    public delegate void _WMPOCXEvents_BufferingEventHandler(object sender, _WMPOCXEvents_BufferingEvent e);
    public delegate void _WMPOCXEvents_MediaErrorEventHandler(object sender, _WMPOCXEvents_MediaErrorEvent e);

    public class _WMPOCXEvents_EndOfStreamEvent { }
    public class _WMPOCXEvents_BufferingEvent { }
    public class _WMPOCXEvents_MediaErrorEvent { }

    public class AxWindowsMediaPlayer : Control, ISupportInitialize, IWMPSettings, IWMPControls, IWMPNetwork
    {
        private string url;
        private volatile bool stopped;
        private volatile WMPPlayState state = WMPPlayState.wmppsUndefined;
        private string currentStatus = "";
        private int buffering, bufferingMilliseconds, received, currentRate, averageRate;

        public event _WMPOCXEvents_EndOfStreamEventHandler EndOfStream;
        public event EventHandler StatusChange;
        public event EventHandler ErrorEvent;
        public event _WMPOCXEvents_BufferingEventHandler Buffering;
        public event _WMPOCXEvents_MediaErrorEventHandler MediaError;

        public AxHost.State OcxState { get; set; }
        /// <summary>
        /// Only stored here, with no audio to silence; in Windows Media Player, settings.mute
        /// silences playback.
        /// </summary>
        public bool mute { get; set; }
        public WMPPlayState playState { get { return state; } }
        public string status { get { return currentStatus; } }
        public IWMPSettings settings { get { return this; } }
        public IWMPControls Ctlcontrols { get { return this; } }
        public IWMPNetwork network { get { return this; } }

        public string URL
        {
            get { return url; }
            set
            {
                url = value;
                if (IsHandleCreated)
                {
                    Start();
                }
            }
        }

        public string sourceProtocol { get { return url == null ? "" : new Uri(url).Scheme; } }
        public int bufferingCount { get { return buffering; } }
        /// <summary>
        /// Gives 100 once any bytes have arrived, else 0, whereas Windows Media Player reports the
        /// percentage of packets received.
        /// </summary>
        public int receptionQuality { get { return received > 0 ? 100 : 0; } }
        public int bufferingTime { get { return bufferingMilliseconds; } }
        public int bitRate { get { return currentRate; } }
        /// <summary>
        /// This stub decodes nothing, so frame rates, skipped frames and lost or recovered packets
        /// are fixed at 0. Windows Media Player measures them from the stream.
        /// </summary>
        public int frameRate { get { return 0; } }
        public int encodedFrameRate { get { return 0; } }
        public int framesSkipped { get { return 0; } }
        /// <summary>
        /// Here this is the average bit rate since the first bytes arrived, not the clip bandwidth
        /// Windows Media Player reports.
        /// </summary>
        public int bandWidth { get { return averageRate; } }
        public int lostPackets { get { return 0; } }
        public int receivedPackets { get { return received; } }
        public int recoveredPackets { get { return 0; } }

        public void BeginInit() { }
        public void EndInit() { }

        public void stop()
        {
            stopped = true;
            state = WMPPlayState.wmppsStopped;
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            if (url != null)
            {
                Start();
            }
        }

        private void Start()
        {
            string source = url;
            stopped = false;
            new Thread(delegate () { Read(source); }) { IsBackground = true }.Start();
        }

        private void Read(string source)
        {
            Stopwatch clock = Stopwatch.StartNew();
            buffering = 1;
            Raise(WMPPlayState.wmppsBuffering, "Buffering", delegate { if (Buffering != null) Buffering(this, new _WMPOCXEvents_BufferingEvent()); });
            Stream stream;
            try
            {
                stream = WebRequest.Create(source).GetResponse().GetResponseStream();
            }
            catch (Exception e)
            {
                Raise(WMPPlayState.wmppsUndefined, "Unable to open " + source + ": " + e.Message, delegate { if (MediaError != null) MediaError(this, new _WMPOCXEvents_MediaErrorEvent()); });
                return;
            }
            using (stream)
            {
                byte[] buffer = new byte[8192];
                long total = 0, windowBytes = 0, windowStart = 0;
                try
                {
                    int count;
                    while (!stopped && (count = stream.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        long now = clock.ElapsedMilliseconds;
                        if (received++ == 0)
                        {
                            bufferingMilliseconds = (int)now;
                            windowStart = now;
                            Raise(WMPPlayState.wmppsPlaying, "Playing", delegate { if (StatusChange != null) StatusChange(this, EventArgs.Empty); });
                        }
                        total += count;
                        windowBytes += count;
                        if (now - windowStart >= 1000)
                        {
                            currentRate = (int)(windowBytes * 8000 / (now - windowStart));
                            windowBytes = 0;
                            windowStart = now;
                        }
                        averageRate = (int)(total * 8000 / Math.Max(1, now - bufferingMilliseconds));
                    }
                }
                catch (Exception e)
                {
                    Raise(state, "Reading " + source + " broke off: " + e.Message, delegate { if (ErrorEvent != null) ErrorEvent(this, EventArgs.Empty); });
                    return;
                }
            }
            Raise(WMPPlayState.wmppsMediaEnded, "Media ended", delegate
            {
                if (EndOfStream != null) EndOfStream(this, new _WMPOCXEvents_EndOfStreamEvent());
                if (StatusChange != null) StatusChange(this, EventArgs.Empty);
            });
        }

        // The state changes on the control's thread with its event, so a handler sees the state it was raised for.
        private void Raise(WMPPlayState newState, string newStatus, MethodInvoker raise)
        {
            try
            {
                BeginInvoke((MethodInvoker)delegate
                {
                    if (stopped) return;
                    state = newState;
                    currentStatus = newStatus;
                    raise();
                });
            }
            catch (InvalidOperationException)
            {
                stopped = true;
            }
        }
    }
}
