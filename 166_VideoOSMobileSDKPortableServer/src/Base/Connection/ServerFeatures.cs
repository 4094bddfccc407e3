/*
 * Holds the feature switches a server reports, one property per feature plus a configuration id
 * and a description. The constructor sets the defaults. InitFromCommand then reads a parameter
 * dictionary through CapabilitiesHelper and passes each property's current value as the fallback.
 * Because nothing is reset first, repeated calls build on whatever the previous defaults or calls
 * left.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.SDK.Portable.Server.Interfaces;

namespace VideoOS.Mobile.SDK.Portable.Server.Base.Connection
{
    /// <summary>
    /// All setters are private, so only the defaults and InitFromCommand can change a value.
    /// </summary>
    public class ServerFeatures : IServerFeatures
    {
        /// <summary>
        /// Video push feature flags, read from the "VideoPush", "Bookmark" and "VideoPushLocation"
        /// keys.
        /// </summary>
        public bool VideoPushEnabled { get; private set; }
        public bool VideoPushBookmarksEnabled { get; private set; }
        public bool VideoPushLocationEnabled { get; private set; }
        /// <summary>
        /// Export permissions and formats, read from "Exports", "ViewOthersExports" and the
        /// "ExportToAvi", "ExportToDb" and "ExportToMkv" keys.
        /// </summary>
        public bool StartExportEnabled { get; private set; }
        public bool ViewOthersExportsEnabled { get; private set; }
        public bool AviExportEnabled { get; private set; }
        public bool DbExportEnabled { get; private set; }
        public bool MkvExportEnabled { get; private set; }
        public bool AllCamerasViewEnabled { get; private set; }
        public bool OutputsAndEventEnabled { get; private set; }
        /// <summary>
        /// Streaming-mode flags. NativeStreamingSugested is read from the key spelled
        /// "NativeStreamingSuggested".
        /// </summary>
        public bool NativeStreamingAvailable { get; private set; }
        public bool NativeStreamingSugested { get; private set; }
        public bool NativeStreamingRequired { get; private set; }
        public bool TranscodedStreamingAvailable { get; private set; }
        public bool SupportsExtendedResampling { get; private set; }
        public bool MultiCameraPlayback { get; private set; }
        public bool SupportsAlarms { get; private set; }
        public bool SupportsBookmarks { get; private set; }
        public bool SupportsBookmarkExtendedSearchCameraIds { get; private set; }
        public bool AllViewsAndCamerasEnabled { get; private set; }
        /// <summary>
        /// The only string feature, null until the server sends "ServerDescription".
        /// </summary>
        public string ServerDescription { get; private set; }
        public bool BasicUserManagementEnabled { get; private set; }
        public bool SupportsInvestigations { get; private set; }
        public bool SupportsTwoStepsVerification { get; private set; }
        public bool SupportsPtzGestures { get; private set; }
        public bool SupportsFootages { get; private set; }
        public bool SupportsAccessControl { get; private set; }
        public bool SupportsIncomingAudio { get; private set; }
        public bool SupportsOutgoingAudio { get; private set; }
        public bool SupportsOutgoingSpeakerAudio { get; private set; }
        public bool SupportsAudioPush { get; private set; }
        public bool SupportsDirectStreamingLive { get; private set; }
        public bool SupportsDirectStreamingPlayback { get; private set; }
        public bool SupportsPlaybackInfoHeader { get; private set; }
        public bool SupportsAdaptiveStreaming { get; private set; }
        public bool SupportsPlaybackInTimeRange { get; private set; }
        public bool SupportsSmartMap { get; private set; }
        public bool SupportsShare { get; private set; }

        /// <summary>
        /// Guid.Empty until a "ConfigurationId" is parsed.
        /// </summary>
        public Guid ConfigurationId { get; private set; }

        /// <summary>
        /// Configures the object using default value for all features.
        /// </summary>
        public ServerFeatures()
        {
            InitDefaultValues();
        }

        /// <summary>
        /// Every flag starts false except TranscodedStreamingAvailable. ServerDescription starts as
        /// null and ConfigurationId as Guid.Empty.
        /// </summary>
        private void InitDefaultValues()
        {
            ConfigurationId = Guid.Empty;
            VideoPushEnabled = false;
            VideoPushBookmarksEnabled = false;
            VideoPushLocationEnabled = false;
            StartExportEnabled = false;
            ViewOthersExportsEnabled = false;
            AviExportEnabled = false;
            DbExportEnabled = false;
            MkvExportEnabled = false;
            AllCamerasViewEnabled = false;
            OutputsAndEventEnabled = false;
            NativeStreamingAvailable = false;
            NativeStreamingSugested = false;
            NativeStreamingRequired = false;
            // The only flag that defaults to true, so this is the fallback passed when
            // "TranscodedStreamingAvailable" is parsed.
            TranscodedStreamingAvailable = true;
            SupportsDirectStreamingLive = false;
            SupportsDirectStreamingPlayback = false;
            SupportsPlaybackInfoHeader = false;
            SupportsAdaptiveStreaming = false;
            SupportsExtendedResampling = false;
            MultiCameraPlayback = false;
            SupportsAlarms = false;
            SupportsBookmarks = false;
            SupportsBookmarkExtendedSearchCameraIds = false;
            AllViewsAndCamerasEnabled = false;
            SupportsInvestigations = false;
            ServerDescription = null;
            BasicUserManagementEnabled = false;
            SupportsTwoStepsVerification = false;
            SupportsFootages = false;
            SupportsAccessControl = false;
            SupportsPtzGestures = false;
            SupportsIncomingAudio = false;
            SupportsOutgoingAudio = false;
            SupportsOutgoingSpeakerAudio = false;
            SupportsAudioPush = false;
            SupportsPlaybackInTimeRange = false;
            SupportsSmartMap = false;
            SupportsShare = false;
        }

        /// <summary>
        /// Extracts the settings from the dictionary which typically is created from a command.
        /// </summary>
        public void InitFromCommand(Dictionary<string, string> serverParams)
        {
            // The GUID gets its own helper; every other flag goes through ExtractBool or Extract.
            ConfigurationId = CapabilitiesHelper.ExtractGuid(serverParams, "ConfigurationId", ConfigurationId);
            VideoPushEnabled = CapabilitiesHelper.ExtractBool(serverParams, "VideoPush", VideoPushEnabled);
            // Key "Bookmark" feeds the video push bookmark flag, not SupportsBookmarks, which has
            // its own key.
            VideoPushBookmarksEnabled = CapabilitiesHelper.ExtractBool(serverParams, "Bookmark", VideoPushBookmarksEnabled);
            VideoPushLocationEnabled = CapabilitiesHelper.ExtractBool(serverParams, "VideoPushLocation", VideoPushLocationEnabled);
            // Key "Exports" feeds the permission to start an export.
            StartExportEnabled = CapabilitiesHelper.ExtractBool(serverParams, "Exports", StartExportEnabled);
            ViewOthersExportsEnabled = CapabilitiesHelper.ExtractBool(serverParams, "ViewOthersExports", ViewOthersExportsEnabled);
            AviExportEnabled = CapabilitiesHelper.ExtractBool(serverParams, "ExportToAvi", AviExportEnabled);
            DbExportEnabled = CapabilitiesHelper.ExtractBool(serverParams, "ExportToDb", DbExportEnabled);
            MkvExportEnabled = CapabilitiesHelper.ExtractBool(serverParams, "ExportToMkv", MkvExportEnabled);
            AllCamerasViewEnabled = CapabilitiesHelper.ExtractBool(serverParams, "AllCamerasView", AllCamerasViewEnabled);
            OutputsAndEventEnabled = CapabilitiesHelper.ExtractBool(serverParams, "OutputsAndEvents", OutputsAndEventEnabled);
            NativeStreamingAvailable = CapabilitiesHelper.ExtractBool(serverParams, "NativeStreamingAvailable", NativeStreamingAvailable);
            NativeStreamingSugested = CapabilitiesHelper.ExtractBool(serverParams, "NativeStreamingSuggested", NativeStreamingSugested);
            NativeStreamingRequired = CapabilitiesHelper.ExtractBool(serverParams, "NativeStreamingRequired", NativeStreamingRequired);
            TranscodedStreamingAvailable = CapabilitiesHelper.ExtractBool(serverParams, "TranscodedStreamingAvailable", TranscodedStreamingAvailable);
            // The key carries a "Factor" suffix that the property name drops.
            SupportsExtendedResampling = CapabilitiesHelper.ExtractBool(serverParams, "SupportsExtendedResamplingFactor", SupportsExtendedResampling);
            MultiCameraPlayback = CapabilitiesHelper.ExtractBool(serverParams, "MultiCameraPlayback", MultiCameraPlayback);
            SupportsAlarms = CapabilitiesHelper.ExtractBool(serverParams, "SupportsAlarms", SupportsAlarms);
            SupportsBookmarks = CapabilitiesHelper.ExtractBool(serverParams, "SupportsBookmarks", SupportsBookmarks);
            SupportsBookmarkExtendedSearchCameraIds = CapabilitiesHelper.ExtractBool(serverParams, "SupportsBookmarkExtendedSearchCameraIds", SupportsBookmarkExtendedSearchCameraIds);
            AllViewsAndCamerasEnabled = CapabilitiesHelper.ExtractBool(serverParams, "AllViewsAndCamerasEnabled", AllViewsAndCamerasEnabled);
            // The identity lambda keeps the raw string as it is. The current value, null by
            // default, is passed as the fallback.
            ServerDescription = CapabilitiesHelper.Extract(serverParams, "ServerDescription", value => value, ServerDescription);
            BasicUserManagementEnabled = CapabilitiesHelper.ExtractBool(serverParams, "BasicUserManagementEnabled", BasicUserManagementEnabled);
            // Several keys lack the "Supports" prefix: "Investigations" here, and "Footages" and
            // "PtzGestures" below.
            SupportsInvestigations = CapabilitiesHelper.ExtractBool(serverParams, "Investigations", SupportsInvestigations);
            SupportsTwoStepsVerification = CapabilitiesHelper.ExtractBool(serverParams, "SupportsTwoStepsVerification", SupportsTwoStepsVerification);
            SupportsFootages = CapabilitiesHelper.ExtractBool(serverParams, "Footages", SupportsFootages);
            SupportsAccessControl = CapabilitiesHelper.ExtractBool(serverParams, "SupportsAccessControl", SupportsAccessControl);
            SupportsPtzGestures = CapabilitiesHelper.ExtractBool(serverParams, "PtzGestures", SupportsPtzGestures);
            SupportsIncomingAudio = CapabilitiesHelper.ExtractBool(serverParams, "SupportsIncomingAudio", SupportsIncomingAudio);
            SupportsOutgoingAudio = CapabilitiesHelper.ExtractBool(serverParams, "SupportsOutgoingAudio", SupportsOutgoingAudio);
            // Key "SupportsOutgoingPTTAudio" feeds SupportsOutgoingSpeakerAudio.
            SupportsOutgoingSpeakerAudio = CapabilitiesHelper.ExtractBool(serverParams, "SupportsOutgoingPTTAudio", SupportsOutgoingSpeakerAudio);
            // Key "VideoPushAudio" feeds SupportsAudioPush.
            SupportsAudioPush = CapabilitiesHelper.ExtractBool(serverParams, "VideoPushAudio", SupportsAudioPush);
            // Direct streaming is reported separately for live and playback, through
            // "DirectStreamingLive" and "DirectStreamingPlayback".
            SupportsDirectStreamingLive = CapabilitiesHelper.ExtractBool(serverParams, "DirectStreamingLive", SupportsDirectStreamingLive);
            SupportsDirectStreamingPlayback = CapabilitiesHelper.ExtractBool(serverParams, "DirectStreamingPlayback", SupportsDirectStreamingPlayback);
            SupportsPlaybackInfoHeader = CapabilitiesHelper.ExtractBool(serverParams, "SupportsPlaybackInfoHeader", SupportsPlaybackInfoHeader);
            SupportsAdaptiveStreaming = CapabilitiesHelper.ExtractBool(serverParams, "SupportsAdaptiveStreaming", SupportsAdaptiveStreaming);
            SupportsPlaybackInTimeRange = CapabilitiesHelper.ExtractBool(serverParams, "SupportsPlaybackInTimeRange", SupportsPlaybackInTimeRange);
            SupportsSmartMap = CapabilitiesHelper.ExtractBool(serverParams, "SupportsSmartMap", SupportsSmartMap);
            SupportsShare = CapabilitiesHelper.ExtractBool(serverParams, "SupportsShare", SupportsShare);
        }
    }
}
