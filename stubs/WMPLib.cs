// Stand-in for the Windows Media Player interop types (WMPLib): only the members StreamChecker calls.
namespace WMPLib
{
    /// <summary>
    /// Values run 0 to 4 here; in WMPLib wmppsPlaying is 3, wmppsBuffering 6 and wmppsMediaEnded 8.
    /// </summary>
    public enum WMPPlayState
    {
        wmppsUndefined,
        wmppsStopped,
        wmppsPlaying,
        wmppsBuffering,
        wmppsMediaEnded
    }

    public interface IWMPSettings
    {
        bool mute { get; set; }
    }

    public interface IWMPControls
    {
        void stop();
    }

    public interface IWMPNetwork
    {
        string sourceProtocol { get; }
        int bufferingCount { get; }
        int receptionQuality { get; }
        int bufferingTime { get; }
        int bitRate { get; }
        int frameRate { get; }
        int encodedFrameRate { get; }
        int framesSkipped { get; }
        int bandWidth { get; }
        int lostPackets { get; }
        int receivedPackets { get; }
        int recoveredPackets { get; }
    }
}
