namespace VideoOS.Platform.Messaging 
{
    /// <summary>
    /// MainMessages sent the from the SmartClient and RecordingServer 
    /// </summary>
    public class MessageId
    {
        #region MessageIdvideos
        /// <summary>
        /// System messages
        /// </summary>
        public class System  //SYSTEM_MESSAGE
        {
            /// <summary>
            /// The string value, not the field name, is the identifier. Renaming a field leaves the
            /// message unchanged, while editing the text changes it for every sender and receiver.
            /// </summary>
            public static string ApplicationLoggedOnIndication = "System.ApplicationLoggedOnIndication";
            public static string ApplicationLoggedOffIndication = "System.ApplicationLoggedOffIndication";
            public static string ApplicationExitIndication = "System.ApplicationExitIndication";
            public static string ModeChangedIndication = "System.ModeChangedIndication";
            public static string ModeChangeCommand = "System.ModeChangeCommand";
            public static string SystemConfigurationChangedIndication = "System.SystemConfigurationChangedIndication";
            public static string SystemConfigurationChangedDetailsIndication = "System.SystemConfigurationChangedDetailsIndication";
            public static string LocalConfigurationChangedIndication = "System.LocalConfigurationChangedIndication";
            public static string LoginTokenChangedIndication = "System.LoginTokenChangedIndication";
            public static string ApplicationRefreshTreeViewCommand = "System.ApplicationRefreshTreeViewCommand";
            public static string LicenseChangedIndication = "System.LicenseChangedIndication";
            public static string LicenseAutomaticUpdateRequest = "System.LicenseAutomaticUpdateRequest";

            /// <summary>
            /// Kept so that existing code still compiles, with an obsolete warning pointing to
            /// UserContext.PrivacyMaskLiftChanged.
            /// </summary>
            [global::System.Obsolete("Don't listen on this message. Instead use the UserContext.PrivacyMaskLiftChanged event.")]
            public static string RemovableMasksLiftedChangedIndication = "System.RemovableMasksLiftedChangedIndication";
        }

        /// <summary>
        /// SmartClient messages
        /// </summary>
        public class SmartClient      //SMARTCLIENT_MESSAGE
        {
            /// <summary>
            /// Const values are copied into calling assemblies at compile time, so changing one
            /// takes effect only after those callers are rebuilt. Static fields such as
            /// ShownWorkSpaceChangedIndication are read at run time.
            /// </summary>
            public const string SelectedCameraChangedIndication = "SmartClient.SelectedCameraChangedIndication";
            public const string GetSelectedCameraRequest = "SmartClient.GetSelectedCameraRequest";
            /// <summary>
            /// Static rather than const, so a caller reads this value at run time and cannot use it
            /// as a switch case label.
            /// </summary>
            public static string ShownWorkSpaceChangedIndication = "SmartClient.ShownWorkSpaceChangedIndication";
            public const string PlaybackCommand = "SmartClient.PlaybackCommand";
            public const string PlaybackSkipModeCommand = "SmartClient.PlaybackSkipModeCommand";
            public const string GetCurrentPlaybackTimeRequest = "SmartClient.GetCurrentPlaybackTimeRequest";
            public const string PlaybackIndication = "SmartClient.PlaybackIndication";
            public const string PlaybackCurrentTimeIndication = "SmartClient.PlaybackCurrentTimeIndication";
            /// <summary>
            /// The text ends in PlaybackDeviceInformation while the field is named
            /// PlaybackTimeInformation. Code that matches on the text has to use the value as
            /// written.
            /// </summary>
            public const string PlaybackTimeInformation = "SmartClient.PlaybackDeviceInformation";
            public const string ClearIndicatorCommand = "SmartClient.ClearIndicatorCommand";
            public const string ApplicationControlCommand = "SmartClient.ApplicationControlCommand";
            public const string ChangeModeCommand = "SmartClient.ChangeModeCommand";
            public const string ShowWorkSpaceCommand = "SmartClient.ShowWorkSpaceCommand";
            public const string ChangeWorkSpaceStateCommand = "SmartClient.ChangeWorkSpaceStateCommand";
            public const string ChangeThemeCommand = "SmartClient.ChangeThemeCommand";
            public const string ViewItemControlCommand = "SmartClient.ViewItemControlCommand";
            public const string MultiWindowCommand = "SmartClient.MultiWindowCommand";
            public const string ViewGroupModifiedIndication = "SmartClient.ViewGroupModifiedIndication";
            public const string SelectedViewChangedIndication = "SmartClient.SelectedViewChangedIndication";
            public const string ViewGroupsLoadedIndication = "SmartClient.ViewGroupsLoadedIndication";
            public const string WindowStateChangedIndication = "SmartClient.WindowStateChangedIndication";
            /// <summary>
            /// Message used for changing the camera in a view
            /// </summary>
            public const string SetCameraInViewCommand = "SmartClient.SetCameraInViewCommand";
            /// <summary>
            /// Message used to communicate with the messaging plugin in Smart Client.
            /// The message data is expected to be of type <see cref="VideoOS.Platform.Messaging.SmartClientMessage"/> and 
            /// SmartClient plugins will be listening for this specific data type.
            /// </summary>
            public const string SmartClientMessageCommand = "SmartClient.SmartClientMessageCommand";
            /// <summary>
            /// Messages sent when the acknowledge button is clicked
            /// The message data is expected to be of type <see cref="VideoOS.Platform.Messaging.SmartClientMessage"/>.
            /// </summary>
            /// <remarks>For internal DRARIVEL use</remarks>
            public const string SmartClientMessageButtonClickedIndication = "SmartClient.SmartClientMessageButtonClickedIndication";
            /// <summary>
            /// Messages sent when a Smart Client message is removed
            /// The message data is expected to be of type <see cref="VideoOS.Platform.Messaging.SmartClientMessage"/>.
            /// </summary>
            /// <remarks>For internal DRARIVEL use</remarks>
            public const string SmartClientMessageRemovedIndication = "SmartClient.SmartClientMessageRemovedIndication";
            /// <summary>
            /// Messages sent when a Client TimeZone is changed. 
            /// The message data is expected to be of type <see cref="VideoOS.Platform.Messaging.ClientTimeZoneChangedMessage"/>.
            /// </summary>
            public const string SmartClientTimeZoneChangedIndication = "SmartClient.SmartClientTimeZoneChangedIndication";
            /// <summary>
            /// Message requesting a change to selection of view item with the messagedata being of FQID type
            /// </summary>
            public const string SetSelectedViewItemCommand = "SmartClient.SetSelectedViewItemCommand";
            /// <summary>
            /// Message indicating that a view item has been selected in Smart Client.
            /// </summary>
            public const string SelectedViewItemChangedIndication = "SmartClient.SelectedViewItemChangedIndication"; 

        	/// <summary>
        	/// Talk-to-speaker, speaker and microphone selection are separate identifiers, each
        	/// with its own text.
        	/// </summary>
        	public const string TalkToSpeakerCommand = "SmartClient.TalkToSpeakerCommand"; 

        	public const string SelectSpeakerCommand = "SmartClient.SelectSpeakerCommand"; 

        	public const string SelectMicrophoneCommand = "SmartClient.SelectMicrophoneCommand"; 

        	public const string ReloadConfigurationCommand = "SmartClient.ReloadConfigurationCommand";

            /// <summary>
            /// Show the cameras identified by the FQIDs in the message in a floating window.
            /// The messageData is expected to be an <see cref="VideoOS.Platform.Messaging.FQIDListData" />
            /// </summary>
            public const string ShowCamerasInFloatingWindowCommand = "SmartClient.ShowCamerasInFloatingWindowCommand";

            public const string WorkSpaceReadyIndication = "SmartClient.WorkSpaceReadyIndication";
            /// <summary>
            /// Names ending in Request are queries that expect an answer. Names ending in Command
            /// ask for an action, and names ending in Indication report a change.
            /// </summary>
            public const string GetTimelineSelectedIntervalRequest = "SmartClient.GetTimelineSelectedIntervalRequest";

            public const string PtzCommandOccurredIndication = "SmartClient.PtzCommandOccurredIndication";
            public const string RefreshTimelineRequest = "SmartClient.RefreshTimelineRequest";

            public const string SmartMapGoToPositionCommand = "SmartClient.SmartMapGoToPositionCommand";
            public const string SmartMapGoToAreaCommand = "SmartClient.SmartMapGoToAreaCommand";
            public const string SmartMapGoToLocationCommand = "SmartClient.SmartMapGoToLocationCommand";
            public const string SmartMapSelectItemCommand = "SmartClient.SmartMapSelectItemCommand";
            /// <summary>
            /// The Request asks for the current map position. The Indication reports when that
            /// position changes.
            /// </summary>
            public const string SmartMapGetPositionRequest = "SmartClient.SmartMapGetPositionRequest"; 
            public const string SmartMapPositionChangedIndication = "SmartClient.SmartMapPositionChangedIndication"; 
            /// <summary>
            /// These two have no Command, Request or Indication suffix, so the suffix cannot be
            /// relied on to classify every message.
            /// </summary>
            public const string SmartMapNavigateToCamera = "SmartClient.SmartMapNavigateToCamera"; 
            public const string SmartMapNavigateToDevice = "SmartClient.SmartMapNavigateToDevice"; 

            public const string GetCurrentWorkspaceRequest = "SmartClient.GetCurrentWorkspaceRequest";

            /// <summary>
            /// Static like ShownWorkSpaceChangedIndication, so the value is resolved at run time
            /// rather than copied into callers.
            /// </summary>
            public static string WorkSpaceStateChangedIndication = "SmartClient.WorkSpaceStateChangedIndication";
            public static string ThemeChangedIndication = "SmartClient.ThemeChangedIndication";

            public const string ToastShowCommand = "SmartClient.ToastShowCommand";
            public const string ToastHideCommand = "SmartClient.ToastHideCommand";
            public const string SelectAlarmCommand = "SmartClient.SelectAlarmCommand";

            public const string AddToExportCommand = "SmartClient.AddToExportCommand";

            /// <summary>
            /// Internal, so only code in this assembly can refer to these restricted-media
            /// identifiers.
            /// </summary>
            internal const string RestrictedMediaIsCreateRestrictionAllowedRequest = "SmartClient.RestrictedMediaIsCreateRestrictionAllowedRequest";
            internal const string RestrictedMediaCreateRestrictionCommand = "SmartClient.RestrictedMediaCreateRestrictionCommand";
            // The requests the client (240) answers: the selected view item, the settings dialog (this build's own ids)
            public const string GetSelectedViewItemRequest = "SmartClient.GetSelectedViewItemRequest";
            public const string ShowSettingsDialogCommand = "SmartClient.ShowSettingsDialogCommand";
        }

        /// <summary>
        /// Messages of the client's embedded front-end host (this build's own ids)
        /// </summary>
        public class MfeHost
        {
            public const string TelemetryTrackEvent = "MfeHost.TelemetryTrackEvent";
        }

        /// <summary>
        /// Server messages
        /// </summary>
        public class Server //SERVER_MESSAGE
        {
            /// <summary>
            /// NewEventCommand carries a single event and NewEventsCommand carries several. The
            /// Indication pair below follows the same singular and plural split.
            /// </summary>
            public const string NewEventCommand = "Server.NewEventCommand";
            public const string NewEventsCommand = "Server.NewEventsCommand";

            public const string NewAlarmCommand = "Server.NewAlarmCommand";

            public const string NewEventIndication = "Server.NewEventIndication";

            public const string NewEventsIndication = "Server.NewEventsIndication";


            public const string NewAlarmIndication = "Server.NewAlarmIndication";

            /// <summary>
            /// Server.ConfigurationChangedIndication is distinct from
            /// System.SystemConfigurationChangedIndication. Receivers match on the full dotted
            /// text, so one is never delivered for the other.
            /// </summary>
            public const string ConfigurationChangedIndication = "Server.ConfigurationChangedIndication";

            public const string RecorderFQIDChangedIndication = "Server.RecorderFQIDChangedIndication";

            public const string ChangedAlarmIndication = "Server.ChangedAlarmIndication";

            public const string ChangedAlarmHistoryIndication = "Server.ChangedAlarmHistoryIndication";

            public const string AlarmNotificationsDisabledIndication = "Server.AlarmNotificationsDisabledIndication";

            public const string AlarmNotificationsEnabledIndication = "Server.AlarmNotificationsEnabledIndication";

            /// <summary>
            /// Obsolete identifiers keep their text, so existing senders and receivers still match
            /// each other while the compiler warns on use.
            /// </summary>
            [global::System.Obsolete("Do not use this message. Use NewAlarmCommand instead")]
            public const string NewEventAsAlarmHandlerCommand = "Server.NewEventAsAlarmHandlerCommand";

            [global::System.Obsolete("Do not use this message. Use NewEventCommand instead")]
            public const string NewAlertAsAlarmHandlerCommand = "Server.NewAlertAsAlarmHandlerCommand";

            /// <summary>
            /// Do not use this message. Use NewEventCommand instead
            /// </summary>
            [global::System.Obsolete("Do not use this message. Use NewEventCommand instead")]
            public const string NewAlarmAsEventCommand = "Server.NewAlarmAsEventCommand";

            /// <summary>
            /// Do not use this message. Use NewEventCommand instead
            /// </summary>
            [global::System.Obsolete("Do not use this message. Use NewEventCommand instead")]
            public const string EventCommand = "Server.EventCommand";

            /// <summary>
            /// Request IP address of a server
            /// </summary>
            public const string GetIPAddressRequest = "Server.GetIPAddresRequest";

            /// <summary>
            /// Response on a GetIPAddressRequest
            /// </summary>
            public const string GetIPAddressResponse = "Server.GetIPAddresResponse";

            /// <summary>
            /// Kept for compatibility only. The obsolete attribute names no replacement.
            /// </summary>
            [global::System.Obsolete("Obsolete. Do not use.")]
            public const string NewAlarmUpdatedIndication = "Server.NewAlarmUpdatedIndication";

            #region EventMessageIds

            /// <summary>
            /// Unlike the dotted identifiers, these values are plain event texts with spaces and no
            /// category prefix. A match depends on exact case and spacing, as in Not Responding.
            /// </summary>
            public const string DisabledMessage = "Disabled";

            public const string EnabledMessage = "Enabled";

            public const string NotRespondingMessage = "Not Responding";

            public const string RespondingMessage = "Responding";

            public const string MotionDetectedMessage = "Motion Detected";

            public const string MotionEndMessage = "Motion End";

            public const string ExternalEventMessage = "External Event";

            public const string OutputActivatedMessage = "Output Activated";

            public const string OutputDeactivatedMessage = "Output Deactivated";
            
            /// <summary>
            /// The archive and disk texts come in pairs, for example Archive Failure: Disk
            /// Unavailable with Archive Disk Available, so a receiver can track each state in both
            /// directions.
            /// </summary>
            public const string RunningOutOfDiskSpaceMessage = "Running Out of Disk Space"; 
            
            public const string ArchiveFailureMessage = "Archive Failure"; 

            public const string ArchiveMoveFailureMessage = "Archive Move Failure";
            
            public const string ServerNotRespondingMessage = "Server Not Responding";
            
            public const string ServerRespondingMessage = "Server Responding";
            
            public const string DatabaseBeingRepairedMessage = "Database being repaired";
            
            public const string ArchiveFailureDiskUnavailableMessage = "Archive Failure: Disk Unavailable";
            
            public const string ArchiveDiskAvailableMessage = "Archive Disk Available";

            public const string SettingsChangedMessage = "Settings Changed";

            public const string SettingsChangedErrorMessage = "Settings Changed Error";

            #endregion
            /// <summary>
            /// Request map
            /// </summary>
            public const string GetMapRequest = "Server.GetMapRequest";
            /// <summary>
            /// Response  on GetMapRequest
            /// </summary>
            public const string GetMapResponse = "Server.GetMapResponse";

            /// <summary>
            /// Request analytics events
            /// </summary>
            public const string GetAnalyticsMessagesRequest = "Analytics.GetAnalyticsMessagesRequest";
            /// <summary>
            /// Response  on GetAnalyticsMessagesRequest
            /// </summary>
            public const string GetAnalyticsMessagesResponse = "Analytics.GetAnalyticsMessagesResponse";

            // Not really a message to the Server, but to all Smartclients connected.
            public const string DrarivelItemPositionChangedIndication = "Server.DrarivelItemPositionChangedIndication";
        }


        /// <summary>
        /// License Plate recognition messages
        /// </summary>
        public class LPR // LPR_MESSAGE
        {
            /// <summary>
            /// Message indicating a new LicensePlateList has been created in the system
            /// </summary>
            public const string AddLicensePlateListIndication = "LPR.LicensePlateListAddedIndication";

            /// <summary>
            /// Message indicating a LicensePlateList has been renamed in the system
            /// </summary>
            public const string RenameLicensePlateListIndication = "LPR.LicensePlateListRenamedIndication";

            /// <summary>
            /// Message indicating a LicensePlateList has been deleted in the system
            /// </summary>
            public const string DeleteLicensePlateListIndication = "LPR.LicensePlateListDeletedIndication";

            /// <summary>
            /// Message indicating a new LicensePlate has been added to a LicensePlateList in the system
            /// </summary>
            public const string AddLicensePlatesIndication = "LPR.LicensePlatesAddedIndication";

            /// <summary>
            /// Message indicating a LicensePlate has been deleted from a LicensePlateList in the system
            /// </summary>
            public const string DeleteLicensePlatesIndication = "LPR.LicensePlatesDeletedIndication";
            
            /// <summary>
            /// Message indicating a LicensePlateList has been cleared
            /// </summary>
            public const string ClearLicensePlatesIndication = "LPR.LicensePlatesClearedIndication";
        }


        /// <summary>
        /// Control Device messages
        /// </summary>
        public class Control // Control Device_MESSAGE
        {
            /// <summary>
            /// Each PTZ movement style has its own identifier. PTZMoveStartCommand and
            /// PTZMoveStopCommand form a pair, while PTZMoveCommand and PTZMoveAbsoluteCommand
            /// stand alone.
            /// </summary>
            public const string PTZMoveCommand = "Control.PTZMoveCommand";

            public const string PTZCenterCommand = "Control.PTZCenterCommand";

            public const string PTZRectangleCommand = "Control.PTZRectangleCommand";

            public const string PTZAUXCommand = "Control.PTZAUXCommand";

            public const string PTZMoveAbsoluteCommand = "Control.PTZMoveAbsoluteCommand";

            public const string PTZMoveStartCommand = "Control.PTZMoveStartCommand";

            public const string PTZMoveStopCommand = "Control.PTZMoveStopCommand";

	        /// <summary>
	        /// The only Request among the PTZ identifiers. The others are commands.
	        /// </summary>
	        public const string PTZGetAbsoluteRequest = "Control.PTZGetAbsoluteRequest";

            public const string LensCommand = "Control.LensCommand";

            /// <summary>
            /// Static rather than const, like StartRecordingCommand and StopRecordingCommand below,
            /// so these values are read at run time.
            /// </summary>
            public static string TriggerCommand = "Control.TriggerCommand";

            /// <summary>
            /// Start recording on all cameras configured as target for Rules/Events
            /// </summary>
            public static string StartRecordingCommand = "Control.StartRecordingCommand";
            /// <summary>
            /// Stop all manual recordings (event recordings are not affected)
            /// </summary>
            public static string StopRecordingCommand = "Control.StopRecordingCommand";

            /// <summary>
            /// These two have no Command suffix, although they request an action like the other
            /// Control commands.
            /// </summary>
            public const string OutputActivate = "Control.OutputActivate";

            public const string OutputDeactivate = "Control.OutputDeactivate";

            public const string RecorderErrorIndication = "Control.RecorderErrorIndication";

            /// <summary>
            /// The video wall identifiers share the Control.VideoWall prefix. VideoWallIndication
            /// is the only one among them that reports rather than requests.
            /// </summary>
            public const string VideoWallPresetActivateCommand = "Control.VideoWallPresetActivateCommand";
            public const string VideoWallShowTextCommand = "Control.VideoWallShowTextCommand";
            public const string VideoWallSetLayoutCommand = "Control.VideoWallSetLayoutCommand";
            public const string VideoWallSetLayoutAndCamerasCommand = "Control.VideoWallSetLayoutAndCamerasCommand";
            public const string VideoWallSetCamerasCommand = "Control.VideoWallSetCamerasCommand";
            public const string VideoWallRemoveCamerasCommand = "Control.VideoWallRemoveCamerasCommand";
            public const string VideoWallApplyXmlCommand = "Control.VideoWallApplyXmlCommand";
            public const string VideoWallIndication = "Control.VideoWallIndication";

            /// <summary>
            /// DriverCommand and DriverResponse form a request and answer pair, named with Command
            /// instead of Request.
            /// </summary>
            public const string DriverCommand = "Control.DriverCommand";
            public const string DriverResponse = "Control.DriverResponse";

        }

        #endregion
    }
}
