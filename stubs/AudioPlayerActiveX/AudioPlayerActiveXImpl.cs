// Stand-in for the AudioPlayer ActiveX control (CLSID 31b3afb3-462a-4135-80c4-151649ccd0d5), the
// native audio player that AxVideoOS.RemoteViewer.AudioPlayerActiveXDotNet hosts, which cannot be
// had here. It is a plain, silent control: there is no recording server behind it, so it never
// connects, every call that reports a result reports failure, and no event is raised.
using System.Runtime.InteropServices;
using System.Windows.Forms;
using VideoOS.RemoteViewer.AudioPlayerActiveXDotNet;

namespace AudioPlayerActiveX
{
    [ComVisible(true)]
    [Guid("31B3AFB3-462A-4135-80C4-151649CCD0D5")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IAudioPlayerActiveXEvents))]
    public class AudioPlayerActiveXImpl : UserControl, IAudioPlayerActiveXImpl
    {
        public void SetXmlEncoding(string bstrXmlEncoding) { }
        public bool IsConnected() => false;
        public void SetOnConnectionLostEventStatus(bool bEnableEvent) { }
        public void SetOnConnectionAttemptCompletedEventStatus(bool bEnableEvent) { }
        public void SetAutoReconnectStatus(bool bAutoReconnectOn) { }
        public bool SetVolume(double dVol) => false;
        public void SetMuting(bool bMutingOn) { }
        public bool LiveStop() => false;
        public bool LiveStart() => false;
        public bool PlaybackReSync(double dSyncTimeInMilliseconds) => false;
        public bool PlaybackStop() => false;
        public bool PlaybackStart(double dStartTimeInMilliseconds, short nPlaybackDirection, double dPlaybackSpeed) => false;
        public bool Disconnect() => false;
        public bool SetConfigurationXml(string bstrConfigurationXml) => false;
        public bool ConnectUsingConfigurationXml(string bstrUsername, string bstrPassword, string bstrConfigurationXml) => false;
        public bool Connect(string bstrUsername, string bstrPassword, string bstrEngineHostname, short nEnginePort, string bstrSourceGUID) => false;
        public bool IsCurrentAudioRenderValid() => false;
        public bool SetPreferredAudioRender(short nRenderType, long llRenderParam) => false;
        public void Close() { }
        public void Reset() { }
        public void Init() { }
    }
}
