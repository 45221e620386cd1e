/*
 * Collects playback figures from a media player control's network interface. Each gatherData call
 * copies the current counters and widens running minimums and maximums of bit rate, frame rate and
 * bandwidth. The first call seeds each minimum and maximum from its own sample, and later calls
 * fold new samples in. The properties expose the values afterwards, as LogService.logResult does
 * when it writes a RESULT line.
 */
using System;

namespace com.streamchecker.model
{
    public class Statistics
    {
        /// <summary>
        /// Counts gatherData calls. While it is zero, the next sample seeds the minimums and
        /// maximums instead of being compared with the zero defaults.
        /// </summary>
        private int samples;
        private int receptionQuality;
        private int bufferingCount;
        private int bufferingTime;
        private int currentBitRate;
        private int minimumBitRate;
        private int maximumBitRate;
        private int framesSkipped;
        private int encodedFrameRate;
        private int minimumActualFrameRate;
        private int maximumActualFrameRate;
        private int minimumBandwidthInUse;
        private int maximumBandwidthInUse;
        private int packetsLost;
        private int packetsReceived;
        private int packetsRecovered;

        public int ReceptionQuality
        {
            get { return receptionQuality; }
            set { receptionQuality = value; }
        }

        public int BufferingCount
        {
            get { return bufferingCount; }
            set { bufferingCount = value; }
        }

        public int BufferingTime
        {
            get { return bufferingTime; }
            set { bufferingTime = value; }
        }

        public int CurrentBitRate
        {
            get { return currentBitRate; }
            set { currentBitRate = value; }
        }

        /// <summary>
        /// Setting a minimum or maximum by hand makes the next gatherData compare against that
        /// value instead of replacing it.
        /// </summary>
        public int MinimumBitRate
        {
            get { return minimumBitRate; }
            set { minimumBitRate = value; }
        }

        public int MaximumBitRate
        {
            get { return maximumBitRate; }
            set { maximumBitRate = value; }
        }

        public int FramesSkipped
        {
            get { return framesSkipped; }
            set { framesSkipped = value; }
        }

        public int EncodedFrameRate
        {
            get { return encodedFrameRate; }
            set { encodedFrameRate = value; }
        }

        public int MinimumActualFrameRate
        {
            get { return minimumActualFrameRate; }
            set { minimumActualFrameRate = value; }
        }

        public int MaximumActualFrameRate
        {
            get { return maximumActualFrameRate; }
            set { maximumActualFrameRate = value; }
        }

        public int MinimumBandwidthInUse
        {
            get { return minimumBandwidthInUse; }
            set { minimumBandwidthInUse = value; }
        }

        public int MaximumBandwidthInUse
        {
            get { return maximumBandwidthInUse; }
            set { maximumBandwidthInUse = value; }
        }

        public int PacketsLost
        {
            get { return packetsLost; }
            set { packetsLost = value; }
        }

        public int PacketsReceived
        {
            get { return packetsReceived; }
            set { packetsReceived = value; }
        }

        public int PacketsRecovered
        {
            get { return packetsRecovered; }
            set { packetsRecovered = value; }
        }

        public void gatherData(AxWMPLib.AxWindowsMediaPlayer player)
        {
            WMPLib.IWMPNetwork network = player.network;
            // Plain counters are overwritten with the latest reading, so they show the last sample
            // only, not a sum over the calls.
            this.receptionQuality = network.receptionQuality;
            this.bufferingCount = network.bufferingCount;
            this.bufferingTime = network.bufferingTime;
            this.currentBitRate = network.bitRate;
            this.framesSkipped = network.framesSkipped;
            this.encodedFrameRate = network.encodedFrameRate;
            this.packetsLost = network.lostPackets;
            this.packetsReceived = network.receivedPackets;
            this.packetsRecovered = network.recoveredPackets;
            // Post-increment compares the old count, so this is true on the first call only.
            // Example: bit rates 300, 500, 200 over three calls give minimum 200 and maximum 500.
            // Without the seed, the minimum would stay at 0.
            bool first = samples++ == 0;
            this.minimumBitRate = first ? network.bitRate : Math.Min(minimumBitRate, network.bitRate);
            this.maximumBitRate = first ? network.bitRate : Math.Max(maximumBitRate, network.bitRate);
            // Frame rate is kept only as a minimum and maximum; no current frame rate field
            // exists.
            this.minimumActualFrameRate = first ? network.frameRate : Math.Min(minimumActualFrameRate, network.frameRate);
            this.maximumActualFrameRate = first ? network.frameRate : Math.Max(maximumActualFrameRate, network.frameRate);
            this.minimumBandwidthInUse = first ? network.bandWidth : Math.Min(minimumBandwidthInUse, network.bandWidth);
            this.maximumBandwidthInUse = first ? network.bandWidth : Math.Max(maximumBandwidthInUse, network.bandWidth);
        }
    }
}
