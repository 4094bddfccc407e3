namespace VideoOS.RemoteViewer.AudioPlayerActiveXDotNet {
    using System.Runtime.InteropServices;

    // The COM interfaces of the AudioPlayer ActiveX control, which AxAudioPlayerActiveXImpl hosts,
    // with the members that the wrapper calls and implements, in its signatures. The control's type
    // library is not at hand: the interface ids are this project's own and the members are bound by
    // name.

    [ComImport]
    [Guid("5A3180E1-8BA3-4B3F-850F-A9C164D4406E")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IAudioPlayerActiveXImpl {
        void SetXmlEncoding(string bstrXmlEncoding);

        bool IsConnected();

        void SetOnConnectionLostEventStatus(bool bEnableEvent);

        void SetOnConnectionAttemptCompletedEventStatus(bool bEnableEvent);

        void SetAutoReconnectStatus(bool bAutoReconnectOn);

        bool SetVolume(double dVol);

        void SetMuting(bool bMutingOn);

        bool LiveStop();

        bool LiveStart();

        bool PlaybackReSync(double dSyncTimeInMilliseconds);

        bool PlaybackStop();

        bool PlaybackStart(double dStartTimeInMilliseconds, short nPlaybackDirection, double dPlaybackSpeed);

        bool Disconnect();

        bool SetConfigurationXml(string bstrConfigurationXml);

        bool ConnectUsingConfigurationXml(string bstrUsername, string bstrPassword, string bstrConfigurationXml);

        bool Connect(string bstrUsername, string bstrPassword, string bstrEngineHostname, short nEnginePort, string bstrSourceGUID);

        bool IsCurrentAudioRenderValid();

        bool SetPreferredAudioRender(short nRenderType, long llRenderParam);

        void Close();

        void Reset();

        void Init();
    }

    /// <summary>
    /// The control's events, which it raises on the sink that AxAudioPlayerActiveXImpl connects.
    /// </summary>
    [ComImport]
    [Guid("7CFECDBE-764A-403D-A06F-3AB8F83E7994")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IAudioPlayerActiveXEvents {
        void OnConnectionLost();

        void OnConnectionAttemptCompleted(bool bConnectionSuccessful);
    }
}
