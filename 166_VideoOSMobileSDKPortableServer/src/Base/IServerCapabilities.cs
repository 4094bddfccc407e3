using System;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{

    /// <summary>
    /// Interface for Server Capabilities
    /// </summary>
    public interface IServerCapabilities
    {
        /// <summary>
        /// The version of the protocol the server is supporting
        /// </summary>
        string ProtocolVersion { get; }

        /// <summary>
        /// The timeout for the server to receive the heartBeats
        /// </summary>
        TimeSpan WatchDogTimeout { get; }

        /// <summary>
        /// Indicates whether the server has its eula accepted
        /// </summary>
        bool EulaAccepted { get; }

        /// <summary>
        /// Indicates whether the server support web sokcet feautures
        /// </summary>
        bool WebSocketsAvailable { get; }

        /// <summary>
        /// Indicates whether the connection is secured
        /// </summary>
        bool SecurityEnabled { get; }

        /// <summary>
        /// Indicate whether the server support Over the Air security
        /// </summary>
        bool ChapSupported { get; }
        
        /// <summary>
        /// If Video Push has been enabled in Management Client
        /// </summary>
        bool VideoPushEnabled { get; }

        /// <summary>
        /// If Video Push bookmarks has been enabled in Management Client
        /// </summary>
        bool VideoPushBookmarksEnabled { get; }

        /// <summary>
        /// If Video Push location has been enabled in Management Client
        /// </summary>
        bool VideoPushLocationEnabled { get; }

        /// <summary>
        /// If export video has been enabled in Management Client
        /// </summary>
        bool StartExportEnabled { get; }

        /// <summary>
        /// If investigations has been enabled in Management Client
        /// </summary>
        bool SupportsInvestigations { get; }

        /// <summary>
        /// Indiacte whether to list others exports
        /// </summary>
        bool ViewOthersExportsEnabled { get; }

        /// <summary>
        /// Indicates whether user has access to all views
        /// </summary>
        bool AllViewsAndCamerasEnabled { get; }

        /// <summary>
        /// Indicates whether user has access to all cameras View
        /// </summary>
        bool AllCamerasViewEnabled { get; }

        /// <summary>
        /// Indiacte whether to view outputs and events
        /// </summary>
        bool OutputsAndEventEnabled { get; }

        /// <summary>
        /// Indicates whether server supports natvie streaming
        /// </summary>
        bool NativeStreamingAvailable { get; }

        /// <summary>
        /// Indicates whether client suggest to use native stream if available
        /// </summary>
        bool NativeStreamingSugested { get; }

        /// <summary>
        /// Indicates whether native streaming is a requirement
        /// </summary>
        bool NativeStreamingRequired { get; }

        /// <summary>
        /// Indicates whether transcoded streaming is available
        /// </summary>
        bool TranscodedStreamingAvailable { get; }

        /// <summary>
        /// Indiacte whether supports extended resampling
        /// </summary>
        bool SupportsExtendedResampling { get; }

        /// <summary>
        /// Indiacte whether supports full size image
        /// </summary>
        bool SupportsFullSizeImages { get; }

        /// <summary>
        /// Indiacte whether supports multi camera playback
        /// </summary>
        bool MultiCameraPlayback { get; }

        /// <summary>
        /// Indiacte whether supports alarms
        /// </summary>
        bool SupportsAlarms { get; }

        /// <summary>
        /// Indiacte whether supports two steps verification
        /// </summary>
        bool SupportsTwoStepsVerification { get; }

        /// <summary>
        /// Indiacte whether supports footages
        /// </summary>
        bool SupportsFootages { get; }

        /// <summary>
        /// Mobile server description
        /// </summary>
        string ServerDescription { get; }

        /// <summary>
        /// Mobile server id
        /// </summary>
        Guid ServerId { get; }
    }
}
