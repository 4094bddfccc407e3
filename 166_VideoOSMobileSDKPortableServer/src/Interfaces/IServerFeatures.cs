using System;

namespace VideoOS.Mobile.SDK.Portable.Server.Interfaces
{
    public interface IServerFeatures
    {
        /// <summary>
        /// Description from the server.
        /// Id this is not available it will contain an error text.
        /// </summary>
        string ServerDescription { get; }
        #region Limited User

        /// <summary>
        /// Identifier if video push is enabled.
        /// </summary>
        bool VideoPushEnabled { get; }

        /// <summary>
        /// Identifier if push bookmarks are enabled.
        /// </summary>
        bool VideoPushBookmarksEnabled { get; }

        /// <summary>
        /// Identifier if push of own GPS position is enabled.
        /// </summary>
        bool VideoPushLocationEnabled { get; }

        /// <summary>
        /// Identifier if export is enabled.
        /// </summary>
        bool StartExportEnabled { get; }

        /// <summary>
        /// Identifier if viewing exports of other users is enabled.
        /// </summary>
        bool ViewOthersExportsEnabled { get; }

        /// <summary>
        /// Identifier if AVI export is enabled.
        /// </summary>
        bool AviExportEnabled { get; }

        /// <summary>
        /// Identifier if DB export is enabled.
        /// </summary>
        bool DbExportEnabled { get; }

        /// <summary>
        /// Identifier if MKV export is enabled.
        /// </summary>
        bool MkvExportEnabled { get; }

        /// <summary>
        /// Identifier if all cameras view is enabled.
        /// </summary>
        bool AllCamerasViewEnabled { get; }

        /// <summary>
        /// Identifier if events outputs are enabled.
        /// </summary>
        bool OutputsAndEventEnabled { get; }

        /// <summary>
        /// Identifier if native streaming is available.
        /// </summary>
        bool NativeStreamingAvailable { get; }

        /// <summary>
        /// Identifier if native streaming is suggested.
        /// </summary>
        bool NativeStreamingSugested { get; }

        /// <summary>
        /// Identifier if native streaming is required.
        /// </summary>
        bool NativeStreamingRequired { get; }

        /// <summary>
        /// Identifier if transcoded streaming using low bandwidth codec is available.
        /// </summary>
        bool TranscodedStreamingAvailable { get; }

        /// <summary>
        /// Identifier if extended resampling is supported.
        /// </summary>
        bool SupportsExtendedResampling { get; }

        /// <summary>
        /// Identifier if multi camera playback is supported.
        /// </summary>
        bool MultiCameraPlayback { get; }

        /// <summary>
        /// Identifier if alarms are supported.
        /// </summary>
        bool SupportsAlarms { get; }

        /// <summary>
        /// Identifier if bookmarks are supported.
        /// </summary>
        bool SupportsBookmarks { get; }

        /// <summary>
        /// Identifier if bookmark extended search allows also camera ids.
        /// </summary>
        bool SupportsBookmarkExtendedSearchCameraIds { get; }
        #endregion

        #region Server User
        /// <summary>
        /// Identifier if administration for all views and cameras is supported.
        /// </summary>
        bool AllViewsAndCamerasEnabled { get; }

        /// <summary>
        /// Identifier if administration for users, views and cameras is supported.
        /// </summary>
        bool BasicUserManagementEnabled { get; }

        /// <summary>
        /// Identifier if administration and control of investigations is supported.
        /// </summary>
        bool SupportsInvestigations { get; }

        /// <summary>
        /// Identifier if administration of two step verification feature is supported.
        /// </summary>
        bool SupportsTwoStepsVerification { get; }
        #endregion

        /// <summary>
        /// Identifier if ptz gestures are supported.
        /// </summary>
        bool SupportsPtzGestures { get; }

        /// <summary>
        /// Identifier if footages are supported.
        /// </summary>
        bool SupportsFootages { get; }

        /// <summary>
        /// Idicates if access control server is present
        /// </summary>
        bool SupportsAccessControl { get; }

        /// <summary>
        /// Idicates if incoming audio via server is supported.
        /// </summary>
        bool SupportsIncomingAudio { get; }

        /// <summary>
        /// Idicates if outgoing audio via server is supported.
        /// </summary>
        bool SupportsOutgoingAudio { get; }

        /// <summary>
        /// Idicates if playback audio for speaker is supported.
        /// \note Corresponds to the availability of IPlaybackController::ListenToSpeakers method.
        /// </summary>
        bool SupportsOutgoingSpeakerAudio { get; }

        /// <summary>
        /// Idicates if AudioPush is supported (must be used with camera channel capabilities response to verify if the specific camera can support audio push).
        /// </summary>
        bool SupportsAudioPush { get; }

        /// <summary>
        /// Identifier if DirectStreaming for live is supported.
        /// </summary>
        bool SupportsDirectStreamingLive { get; }

        /// <summary>
        /// Identifier is playback info will be sent as http header instead of separate playback command.
        /// If negative - playback info will be sent as command and will be enabled/supported as indicated by SupportsMultiCamera feature.
        /// If positive - no separate playback commands are supported - info is sent in header.
        /// </summary>
        bool SupportsPlaybackInfoHeader { get; }

        /// <summary>
        /// Identifier if DirectStreaming for playback is supported.
        /// </summary>
        bool SupportsDirectStreamingPlayback { get; }

        /// <summary>
        /// Identifier if adaptive streaming is supported.
        /// </summary>
        bool SupportsAdaptiveStreaming { get; }

        /// <summary>
        /// Identifier if SmartMap is supported.
        /// </summary>
        bool SupportsSmartMap { get; }

        /// <summary>
        /// Identifier if json Share command are supported.
        /// Information about client version need to be set before.
        /// </summary>
        bool SupportsShare { get; }

        /// <summary>
        /// Current configuration id.
        /// Information about configuration id need to be set before.
        /// </summary>
        Guid ConfigurationId { get; }
    }
}
