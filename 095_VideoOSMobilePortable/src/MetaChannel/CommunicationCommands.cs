
/*
 * Defines two things: a catalog of fixed protocol strings and a serializable message envelope. The
 * catalog holds parameter keys, a few fixed values such as "Yes", "No" and a protocol version,
 * human-readable error texts, HTTP content types and HTTP method names. The envelope maps to a
 * root element named "Communication" with three children: ConnectionId, Command and
 * EncryptedCommand. Its child names come from constants in the envelope class, so XML and JSON use
 * the same names. Nothing here holds state or runs logic beyond the envelope's constructor, which
 * fills in a default Command.
 */
namespace VideoOS.Mobile.Portable.MetaChannel
{
    /// <summary>
    /// Simplified version of URI - it only contains selected parameters being able to hold only ASCII data (value of name of parameter need to be URI encoded prior inserting here)
    /// </summary>
    public class CommunicationCommands
    {
        /// <summary>
        /// Every member of this class is a const string, so the compiler copies each value into any
        /// assembly that uses it. A changed value only reaches other assemblies once they are
        /// rebuilt. The peer reading these keys must also use the same exact text, because C#
        /// string equality with == is ordinal and case-sensitive.
        /// </summary>
        public const string PublicKey = "PublicKey";
        /// <summary>
        /// The member name and the wire text differ here: the name is UserName but the value is
        /// "Username", with a lower-case n. Search by the quoted value when tracing where this key
        /// is read or written.
        /// </summary>
        public const string UserName = "Username";
        public const string Password = "Password";
        public const string LoginType = "LoginType";
        /// <summary>
        /// The identifier ends in "ID" but the value is "VideoId". ViewID does the same with
        /// "ViewId". Code that compares incoming text must use the value, not a spelling built from
        /// the member name.
        /// </summary>
        public const string VideoID = "VideoId";
        public const string StreamId = "StreamId";
        public const string CameraId = "CameraId";
        public const string DestWidth = "DestWidth";
        public const string DestHeight = "DestHeight";
        public const string FPS = "Fps";
        /// <summary>
        /// The sent key is the abbreviation "ComprLevel", not the member name. Renaming the member
        /// is harmless, but editing the value changes what goes on the wire.
        /// </summary>
        public const string CompressionLvl = "ComprLevel";
        /// <summary>
        /// The Dest* keys name four edges of a destination rectangle, alongside DestWidth and
        /// DestHeight above. The Src* keys below add SrcWidth and SrcHeight to their own four
        /// edges. Nothing in this class links these keys or checks that they are consistent with
        /// each other.
        /// </summary>
        public const string DestLeft = "DestLeft";
        public const string DestTop = "DestTop";
        public const string DestRight = "DestRight";
        public const string DestBottom = "DestBottom";
        public const string SrcLeft = "SrcLeft";
        public const string SrcTop = "SrcTop";
        public const string SrcRight = "SrcRight";
        public const string SrcBottom = "SrcBottom";
        public const string SrcWidth = "SrcWidth";
        public const string SrcHeight = "SrcHeight";
        public const string SignalType = "SignalType";
        public const string MethodType = "MethodType";
        public const string StreamDataType = "StreamDataType";
        public const string AudioEncoding = "AudioEncoding";
        public const string AudioSamplingRate = "AudioSamplingRate";
        public const string AudioChannelsNumber = "AudioChannelsNumber";
        public const string AudioBitsPerSample = "AudioBitsPerSample";
        public const string CloseConnectionOnError = "CloseConnectionOnError";
        public const string StreamHeaders = "StreamHeaders";
        public const string KeyFramesOnly = "KeyFramesOnly";
        public const string ViewID = "ViewId";
        public const string ConfigurationId = "ConfigurationId";
        public const string Timeout = "Timeout";
        public const string TimeSpan = "TimeSpan";
        public const string Speed = "Speed";
        public const string SeekType = "SeekType";
        public const string Time = "Time";
        public const string TimeRangeBegin = "TimeRangeBegin";
        public const string TimeRangeEnd = "TimeRangeEnd";
        public const string Blocking = "Blocking";
        // sequences getting parameters
        public const string BeforeTime = "BeforeTime";
        /// <summary>
        /// BeforeTime, BeforeCount, AfterTime and AfterCount are independent keys. This class sets
        /// no rule about which combination a request must carry.
        /// </summary>
        public const string BeforeCount = "BeforeCount";
        public const string AfterTime = "AfterTime";
        public const string AfterCount = "AfterCount";
        /// <summary>
        /// The wire text is the short form "SeqType", so a search for "SequenceType" in captured
        /// traffic finds nothing.
        /// </summary>
        public const string SequenceType = "SeqType";
        public const string MinTimeBetweenSequences = "MinTimeBetweenSequences";
        public const string PtzMove = "PtzMove";
        public const string GestureXPercent = "GestureXPercent";
        public const string GestureYPercent = "GestureYPercent";
        public const string GestureDuration = "GestureDuration";
        public const string GestureTimeout = "GestureTimeout";
        public const string PtzPreset = "PtzPreset";
        public const string PtzCamera = "PtzCamera";

        // User profile
        public const string ProtocolVersionName = "ProtocolVersion";
        public const string ProtocolVersionVersion = "3.1.0.0";
        public const string ServerVersionName = "ServerVersion";
        public const string ServerProductCode = "ServerProductCode";
        /// <summary>
        /// The value is upper-case "PTZ", while the related keys PtzMove, PtzPreset and PtzCamera
        /// use mixed case. An ordinal comparison of "PTZ" against "Ptz" is false.
        /// </summary>
        public const string AuthorizationPtz = "PTZ";
        public const string AuthorizationPreset = "Preset";
        public const string AuthorizationLive = "Live";
        public const string AuthorizationPlayback = "Playback";
        public const string AuthorizationSpeak = "Speak";
        public const string AuthorizationSequences = "Sequences";
        public const string AuthorizationStartRecording = "StartRecording";
        /// <summary>
        /// Three authorization names carry the wire text "VideoPush", "VideoPushLocation" and
        /// "VideoPushAudio" rather than words matching "Upstream".
        /// </summary>
        public const string AuthorizationUpstream = "VideoPush";
        public const string AuthorizationUpstreamLocation = "VideoPushLocation";
        public const string AuthorizationUpstreamAudio = "VideoPushAudio";
        public const string AuthorizationBookmarkAdd = "BookmarkAdd";
        public const string AuthorizationBookmarkDelete = "BookmarkDelete";
        public const string AuthorizationBookmarkEdit = "BookmarkEdit"; // Not in use, but could be used on server. Not backported to 6.5
        public const string AuthorizationBookmarkView = "BookmarkView"; // Not in use, but could be used on server. Not backported to 6.5
        /// <summary>
        /// AuthorizationEvent holds "Event", the same text as Event further down, and
        /// AuthorizationOutput holds "Output", the same as Output. Any dictionary or switch keyed
        /// by these strings treats each pair as one key.
        /// </summary>
        public const string AuthorizationEvent = "Event";
        public const string AuthorizationOutput = "Output";
        public const string AuthorizationExportAvi = "ExportAvi";
        public const string AuthorizationExportDatabase = "ExportDatabase";
        public const string AuthorizationExportJpeg = "ExportJpeg";
        public const string AuthorizationGetSequences = "GetSequences";
        /// <summary>
        /// AuthorizationYes and AuthorizationNo hold the same texts as HasOutputsAndEventsYes and
        /// HasOutputsAndEventsNo. Comparing across the two groups with == is therefore true. For
        /// example, AuthorizationYes == HasOutputsAndEventsYes evaluates to true.
        /// </summary>
        public const string AuthorizationYes = "Yes";
        public const string AuthorizationNo = "No";



        // Images from camera have their positions (mark whereabouts of the image). That allow to create map
        public const string PositioningLatitude = "Latitude";
        public const string PositioningLongitude = "Longitude";
        /// <summary>
        /// Together with PositioningLatitude and PositioningLongitude, these keys carry a
        /// direction, a depth and a field of view. Units and ranges are not stated anywhere in this
        /// class.
        /// </summary>
        public const string PositioningCoverageDirection = "CoverageDirection";
        public const string PositioningCoverageDepth = "CoverageDepth";
        public const string PositioningCoverageFieldOfView = "CoverageFieldOfView";

        // search, myBookmarks, myAlarms
        public const string SearchCameraIds = "SearchCameraIds";
        public const string Keyword = "Keyword";

        /// <summary>
        /// MyBookmarks and Bookmark are separate keys. StartTime and EndTime below sit in the same
        /// group but are plain generic names that other features may also use.
        /// </summary>
        public const string MyBookmarks = "MyBookmarks";
        public const string Bookmark = "Bookmark";
        public const string StartTime = "StartTime";
        public const string EndTime = "EndTime";

        // export
        public const string ExportId = "ExportId";
        public const string ExportLink = "ExportLink";
        public const string CodecName = "CodecName";
        /// <summary>
        /// ExportName holds "Name", exactly like the Name constant in the overlay group. A reader
        /// that looks up "Name" gets whichever one was written, because the two cannot be told
        /// apart by key.
        /// </summary>
        public const string ExportName = "Name";
        public const string FileName = "FileName";
        public const string FileSize = "FileSize";
        public const string KeepOriginals = "KeepOriginals";
        /// <summary>
        /// The member ExportType carries "Type", the same text as the Type constant. The next
        /// member, ExportTypeName, is the one whose value is "ExportType". Mixing these two up
        /// silently sends the wrong key.
        /// </summary>
        public const string ExportType = "Type";
        public const string ExportTypeName = "ExportType";
        /// <summary>
        /// State, StateName and States are three distinct keys. They differ only by suffix, so a
        /// one-letter slip still compiles and just produces an unknown key.
        /// </summary>
        public const string State = "State";
        public const string StateName = "StateName";
        public const string States = "States";
        public const string QueuedTime = "QueuedTime";
        public const string CompletedTime = "CompletedTime";
        public const string Size = "Size";
        public const string IncludeAudio = "IncludeAudio";
        public const string AllCamerasView = "AllCamerasView";
        // Optimization: Reduces heavy calls to server during export (default is Yes)
        public const string HasOutputsAndEvents = "OutputsAndEvents";
        public const string HasOutputsAndEventsYes = "Yes";
        public const string HasOutputsAndEventsNo = "No";

        // Output
        public const string TriggerType = "TriggerType";
        public const string ObjectId = "ObjectId";
        public const string Description = "Description";
        public const string Header = "Header";
        public const string Reference = "Reference";

        // AddCameraInfo() info to show which streaming types are available in client configuration, which is need to show the corresponding UI
        public const string NativeStreamingAvailable = "NativeStreamingAvailable";
        /// <summary>
        /// These keys report streaming options for a camera. Each is a separate flag name, and this
        /// class defines no ordering or exclusivity among them.
        /// </summary>
        public const string NativeStreamingRequired = "NativeStreamingRequired";
        public const string TranscodedStreamingAvailable = "TranscodedStreamingAvailable";
        public const string NativeStreamingSuggested = "NativeStreamingSuggested";
        public const string SegmentedStreamingAvailable = "SegmentedStreamingAvailable";
        public const string FakeSegmentedStreamingNotSupported = "FakeSegmentedStreamingNotSupported";

        // OverlayButton Input
        public const string ID = "Id";
        public const string Name = "Name";
        public const string Level = "Level";

        /// <summary>
        /// These request flags are bare key names. Whatever value they are paired with is decided
        /// by the code that builds the request, not here.
        /// </summary>
        public const string RequestPrevNextSyncTime = "RequestPrevNextSyncTime";
        public const string RequestMotionAndSequenceId = "RequestMotionAndSequenceId";

        /// <summary>
        /// The member is spelled RequsetSignatures, but its value is "RequestSignatures". Searches
        /// for the wire text and for the identifier will land on different strings.
        /// </summary>
        public const string RequsetSignatures = "RequestSignatures";
        public const string RequestSize = "RequestSize";

        public const string EnableOemedClients = "EnableOemedClients";

        // Smart client OEM use CHAP and JSON for communication
        public const string ChapSupported = "CHAPSupported";
        public const string JsonSupported = "JsonSupported";

        // For CHAP authentication
        public const string SecurityEnabled = "SecurityEnabled";
        /// <summary>
        /// NumChallenges, Challenge and ChalAnswer are the key names used in the challenge
        /// exchange. This class holds only their text, not how challenges are produced or answered.
        /// </summary>
        public const string NumChallenges = "NumChallenges";
        public const string Challenge = "Challenge";
        public const string ChalAnswer = "ChalAnswer";

        // for SynchronizedPlayback
        public const string PlaybackControllerId = "PlaybackControllerId";
        /// <summary>
        /// CloseOldControllers sits beside PlaybackControllerId. Whether old controllers are
        /// actually closed depends on the code that reads this key, which is not in this class.
        /// </summary>
        public const string CloseOldControllers = "CloseOldControllers";

        // Fragmented Playback
        public const string FragmentDurationMs = "FragmentDurationMs";
        /// <summary>
        /// FragmentDurationMs and ControllerStreamsCount name numeric parameters. Any limits on
        /// their values are enforced outside this class.
        /// </summary>
        public const string ControllerStreamsCount = "ControllerStreamsCount";

        // Alarms
        public const string Priority = "Priority";
        public const string PriorityName = "PriorityName";
        public const string Priorities = "Priorities";
        public const string AssignedTo = "AssignedTo";
        public const string Text = "Text";

        // Multicamera playback
        public const string MultiCameraPlayback = "MultiCameraPlayback";
        /// <summary>
        /// Count is a generic key name. Other groups can reuse it, so its meaning depends on the
        /// command it appears in.
        /// </summary>
        public const string Count = "Count";

        //Operator
        public const string Operator = "Operator";
        public const string Timestamp = "Timestamp";

        // Cloud
        public const string Cloud = "Cloud";

        // Notifications
        public const string DeviceToken = "X";
        /// <summary>
        /// DeviceToken, OptionalParamX, OptionalParamY, OptionalParamZ and ValidationSLC hold the
        /// one- and two-letter texts "X", "PX", "PY", "PZ" and "S" rather than their member names.
        /// Searching captured messages for the member names will not find them.
        /// </summary>
        public const string OptionalParamX = "PX";
        public const string OptionalParamY = "PY";
        public const string OptionalParamZ = "PZ";
        public const string Settings = "Settings";
        /// <summary>
        /// These two values, "loc-key" and "loc-args", are lower-case and hyphenated, unlike every
        /// other key here. Code that builds keys by pattern must special-case them.
        /// </summary>
        public const string NotificationMessage = "loc-key";
        public const string NotificationMessageArgument = "loc-args";
        public const string NotificationSourceType = "NotificationSourceType";
        public const string AlarmId = "AlarmId";
        public const string EventId = "EventId";
        public const string MyAlarms = "MyAlarms";
        public const string ValidationSLC = "S";
        public const string NotificationsEnabled = "NotificationsEnabled";
        public const string SyncState = "SyncState";
        public const string DeviceId = "DeviceId";
        public const string DeviceStates = "DeviceStates";
        public const string LocalIp = "LocalIp";
        public const string DeviceName = "DeviceName";
        /// <summary>
        /// DeviceEnabled is sent as "Enabled", and NotificationResult below as "Result". Those
        /// short texts can collide with same-named keys in other messages if a reader mixes them.
        /// </summary>
        public const string DeviceEnabled = "Enabled";
        public const string MarkedForDeletion = "MarkedForDeletion";
        public const string DeviceState = "DeviceState";

        public const string NotificationResult = "Result";
        public const string Notification = "Notification";

        // Investigations
        public const string Investigation = "Investigation";
        public const string Investigations = "Investigations";
        public const string InvestigationId = "InvestigationId";
        public const string ViewOthersInvestigations = "ViewOthersInvestigations";

        /// <summary>
        /// Item, Items, ItemId and ItemIds differ only by a trailing "s" or "Id". A wrong pick
        /// still compiles and yields an unrecognized or wrong key.
        /// </summary>
        public const string Item = "Item";
        public const string Items = "Items";
        public const string ItemId = "ItemId";
        public const string ItemIds = "ItemIds";
        public const string ItemKind = "ItemKind";
        public const string Hierarchy = "Hierarchy";
        /// <summary>
        /// Type holds "Type", identical to ExportType above. Both members resolve to the same key
        /// text.
        /// </summary>
        public const string Type = "Type";
        public const string Properties = "Properties";
        public const string Folder = "Folder";
        public const string Carousel = "Carousel";
        public const string Server = "Server";
        public const string Camera = "Camera";
        public const string RelatedCameras = "RelatedCameras";
        public const string IncludeRelatedDevices = "IncludeRelatedDevices"; //backported to 6.5
        public const string View = "View";

        /// <summary>
        /// Event and Output repeat the texts of AuthorizationEvent and AuthorizationOutput.
        /// Switching on the string cannot distinguish which constant produced it.
        /// </summary>
        public const string Event = "Event";
        public const string Output = "Output";
        public const string Metadata = "Metadata";
        public const string Input = "Input";
        public const string Alarm = "Alarm";
        public const string FirstEventId = "FirstEventId";
        public const string AlarmDataSetting = "AlarmDataSetting";

        /// <summary>
        /// Export ("Export") is distinct from ExportTypeName ("ExportType") and from the Exports
        /// key ("Exports") further down.
        /// </summary>
        public const string Export = "Export";

        // Status
        public const string Endpoint = "Endpoint";
        public const string Source = "Source";
        public const string SourceId = "SourceId";
        public const string Message = "Message";
        public const string MessageId = "MessageId";
        public const string Status = "Status";
        public const string StatusProgress = "StatusProgress";

        // Text saerch
        public const string OriginDbExportId = "OriginDbExportId";
        /// <summary>
        /// Each *ExportId key names one kind of export identifier. Several can appear together, and
        /// this class imposes no rule about which are required.
        /// </summary>
        public const string DbExportId = "DbExportId";
        public const string AviExportId = "AviExportId";
        public const string MkvExportId = "MkvExportId";
        public const string JpegExportId = "JpegExportId";
        public const string PngExportId = "PngExportId";
        public const string BinaryExportId = "BinaryExportId";
        public const string ReExportFromId = "ReExportFromId";
        public const string CreatedAt = "CreatedAt";
        public const string ModifiedAt = "ModifiedAt";
        public const string ExpirationTime = "ExpirationTime";
        public const string SubExportId = "SubExportId";
        public const string SubExportIds = "SubExportIds"; // backported to 6.5
        public const string CreatedBy = "CreatedBy";
        public const string ModifiedBy = "ModifiedBy";
        public const string ForcePlaybackFromExport = "ForcePlaybackFromExport"; // backporting to 6.5
        public const string ForceSequencesFromExport = "ForceSequencesFromExport"; //backporting to 6.5

        /// <summary>
        /// CarouselCommand, MapId, MapTimestamp, Map and Hotzone are plain keys with no grouping
        /// comment. Each value is the same as its member name.
        /// </summary>
        public const string CarouselCommand = "CarouselCommand";
        public const string MapId = "MapId";
        public const string MapTimestamp = "MapTimestamp";
        public const string Map = "Map";
        public const string Hotzone = "Hotzone";

        // Audio In
        public const string Microphone = "Microphone";
        /// <summary>
        /// RelatedMicrophone pairs with Microphone, and RelatedSpeaker below pairs with Speaker, in
        /// the same naming pattern as Camera and RelatedCameras.
        /// </summary>
        public const string RelatedMicrophone = "RelatedMicrophone";

        // Audio Out
        public const string Speaker = "Speaker";
        public const string RelatedSpeaker = "RelatedSpeaker";

        // Plugin
        public const string Plugin = "Plugin";
        /// <summary>
        /// InterconnectedHw, IncludePackages and ContainsAudio are flag-style keys. Their accepted
        /// values are not fixed in this class.
        /// </summary>
        public const string InterconnectedHw = "InterconnectedHw";
        public const string IncludePackages = "IncludePackages";
        public const string ContainsAudio = "ContainsAudio";

        // MobilePush 2FA
        public const string SecondStepVerificationCode = "SecondStepAuthenticationPin";

        // Map
        public const string PositionX = "PositionX";
        /// <summary>
        /// PositionX, PositionY and ZoomLevel are independent keys. The ViewZone* keys mirror the
        /// Positioning coverage keys in meaning but use different wire text.
        /// </summary>
        public const string PositionY = "PositionY";
        public const string ZoomLevel = "ZoomLevel";
        public const string ViewZoneFieldOfView = "ViewZoneFieldOfView";
        public const string ViewZoneViewDepth = "ViewZoneViewDepth";
        public const string ViewZoneViewDirection = "ViewZoneViewDirection";
        public const string OsmServerAddress = "OsmServerAddress";
        public const string GisMapLocation = "GisMapLocation";
        public const string GisMapCamera = "GisMapCamera";

        // Bookmarks
        public const string BookmarkId = "BookmarkId";

        // Generic feedback
        public const string IncludeEmptyItems = "IncludeEmptyItems";

        // Type of data 
        public const string ByteOrder = "ByteOrder";

        public const string StreamType = "StreamType"; // Need for DirectStream

        // Which of the data manipulatons can client/server support: currently supporting resampling and carousel
        public const string ClientSupportsResampling = "SupportsResampling"; // SmartClient and PCWebClient and YES MobileClient

        // Select to skip this if the server does not support it.
        public const string SupportsExtendedResampling = "SupportsExtendedResamplingFactor";
        public const string SupportsCarousel = "SupportsCarousel";
        public const string SupportsMap = "SupportsMap";

        // Client info Id and token. If they are send we will ask for access token (only used by client connecting to 2021R1 server that is logged in with BIO user.)
        // Access token will be used for all authentication instead of authorization header. If not supported, we need to ask the client to reconnect and relogin
        public const string IdpClientId = "IdpClientId";
        /// <summary>
        /// IdentityToken, AccessToken and RefreshToken are only key names. Holding or protecting
        /// the actual token values is up to the code that uses them.
        /// </summary>
        public const string IdentityToken = "IdentityToken"; // Encrypted ( Maybe not needed, as HTTPs will protect it )
        public const string AccessToken = "AccessToken";
        // Refresh token ( this will be used by clients every time we get a SecurityTokenExpiredException )
        public const string RefreshToken = "RefreshToken";
        // SupportsOutgoingAudio - client is capable of transmit audio 
        public const string SupportsOutgoingAudio = "SupportsOutgoingAudio";
        // SupportsOutgoingPTTAudio - client is connected to full duplex server and want to transmit only outgoing audio
        public const string SupportsOutgoingPTTAudio = "SupportsOutgoingPTTAudio";
        public const string SupportsIncomingAudio = "SupportsIncomingAudio"; // legacy, not really implemented
        public const string SupportsCommaSeparatedItemIds = "SupportsCommaSeparatedItemIds"; // when client can handle item ids separated by commas
        public const string SupportsAudioIn = "SupportsAudioIn"; // SmartClient and PCWebClient and YES MobileClient
        public const string SupportsSpeakerAudioIn = "SupportsSpeakerAudioIn"; // SmartClient and PCWebClient and YES MobileClient
        public const string SupportsAudioOut = "SupportsAudioOut"; // SmartClient and PCWebClient and YES MobileClient
        /// <summary>
        /// The member says ClientRequiresDownsampling, but the wire text is
        /// "UserInitiatedDownsampling". Trace by value when matching client and server.
        /// </summary>
        public const string ClientRequiresDownsampling = "UserInitiatedDownsampling";
        public const string EulaAccepted = "EulaAccepted";
        public const string ProcessingMessage = "ProcessingMessage";

        // server info
        public const string WebSocketSupport = "WebSocketSupport";
        /// <summary>
        /// ServerId and OriginalServerId are separate keys and can appear in the same message.
        /// </summary>
        public const string ServerId = "ServerId"; // use GetServerIdRequest to get the server id
        public const string OriginalServerId = "OriginalServerId"; // the server id of the original server in case of two-tier setup.

        public const string SupportsAlarms = "SupportsAlarms";

        public const string SupportsBookmarks = "SupportsBookmarks";
        public const string SupportsBookmarkExtendedSearchCameraIds = "SupportsBookmarkExtendedSearchCameraIds";

        public const string AllViewsAndCamerasEnabled = "AllViewsAndCamerasEnabled";

        /// <summary>
        /// These two keys are sent as "PredefinedUrl" and "AutomaticUrl", not as
        /// "...ConnectionString".
        /// </summary>
        public const string PredefinedConnectionString = "PredefinedUrl";
        public const string AutomaticConnectionString = "AutomaticUrl";

        public const string ServerAccessibility = "ServerAccessibility";

        /// <summary>
        /// The *ChangesStateId keys name change-tracking identifiers for investigations, old
        /// exports and banners. UserId sits between them as an unrelated key.
        /// </summary>
        public const string InvestigationsChangesStateId = "InvestigationsChangesStateId";
        public const string OldExportsChangesStateId = "OldExportsChangesStateId";
        public const string UserId = "UserId";
        public const string BannerChangesStateId = "BannerChangesStateId";

        // Encoding/Encryption
        public const string RequireCommandEncryption = "RequireCommandEncryption";
        /// <summary>
        /// RequireCommandEncryption and CommandEncryptionSupported are separate keys. One marks a
        /// requirement and the other a capability, so a reader may receive either one without the
        /// other.
        /// </summary>
        public const string CommandEncryptionSupported = "CommandEncryptionSupported";

        // Since 23MR2
        public const string NoNextPlaylistOnDownload = "NoNextPlaylistOnDownload";

        // Two steps verification, since 23.1
        public const string SupportsTwoStepsVerification = "SupportsTwoStepsVerification";
        // deprecated
        public const string IsMapUpToDate = "IsMapUpToDate";

        // Named footage, since 23.2
        public const string FootageName = "FootageName";
        /// <summary>
        /// The wire text is "Footages", without the "Supports" prefix. SupportsPtzGestures below
        /// likewise sends only "PtzGestures".
        /// </summary>
        public const string SupportsFootages = "Footages";

        // untangled from command with 23.2
        public const string SupportsPtzGestures = "PtzGestures";

        // for encryption
        public const string EncryptionPadding = "EncryptionPadding";
        /// <summary>
        /// EncryptionPadding and PrimeLength are key names only. The padding scheme and the length
        /// values they carry are decided elsewhere.
        /// </summary>
        public const string PrimeLength = "PrimeLength";

        // for activation
        public const string ClientType = "ClientType";
        /// <summary>
        /// ClientType, CanActivate, Trigger and Activate make up the activation group. Trigger here
        /// ("Trigger") differs from TriggerType ("TriggerType") in the output group.
        /// </summary>
        public const string CanActivate = "CanActivate";
        public const string Trigger = "Trigger";
        public const string Activate = "Activate";

        // Database start time
        public const string DbStartTime = "DbStartTime";

        // Http communication, heartbeat
        public const string Slc = "Slc";
        /// <summary>
        /// SiteId, IsAlive, ServerName and the other heartbeat keys are plain names. Each value
        /// equals its member name, so there are no surprises in this group.
        /// </summary>
        public const string SiteId = "SiteId";
        public const string IsAlive = "IsAlive";
        public const string ServerName = "ServerName";
        public const string Emails = "Emails";
        public const string StoreLink = "StoreLink";
        public const string AppLink = "AppLink";
        public const string SmartConnectEnabled = "SmartConnectEnabled";
        public const string SpecificCulture = "SpecificCulture";
        public const string Heartbeat = "Heartbeat";
        public const string Device = "Device";
        public const string UnrecognizedDevice = "UnrecognizedDevice";
        public const string Configuration = "Configuration";
        public const string HeartbeatResponse = "HeartbeatResponse";
        public const string HeartbeatResponseResult = "HeartbeatResponseResult";
        /// <summary>
        /// HeartbeatOnly and HeartbeatInterval are request-side keys, next to the HeartbeatResponse
        /// names above them.
        /// </summary>
        public const string HeartbeatOnly = "HeartbeatOnly";
        public const string HeartbeatInterval = "HeartbeatInterval";

        // Cobranding
        public const string CoBrandingPresents = "CoBranding";
        /// <summary>
        /// CoBrandingPresents is sent as "CoBranding". The three logo keys and the link key keep
        /// their member names as values.
        /// </summary>
        public const string CoBrandingLogoLarge = "CoBrandingLogoLarge";
        public const string CoBrandingLogoSmall = "CoBrandingLogoSmall";
        public const string CoBrandingLogoWeb = "CoBrandingLogoWeb";
        public const string CoBrandingLink = "CoBrandingLink";

        // SecondStepVerificationProviders
        public const string SecondStepVerificationProvider = "SecondStepAuthenticationProvider";

        // Is Super User
        public const string IsSuperUser = "IsSuperUser";

        // External site support
        public const string ServerDescription = "ServerDescription";
        /// <summary>
        /// ServerType and the related keys describe external-site support.
        /// ChangePasswordRelativePath and IdpRelativePath name relative paths, so the caller must
        /// combine them with a base address.
        /// </summary>
        public const string ServerType = "ServerType";
        public const string BasicUserManagementEnabled = "BasicUserManagementEnabled";
        public const string ChangePasswordRelativePath = "ChangePasswordRelativePath";
        public const string IdpRelativePath = "IdpRelativePath";
        public const string ExternalUsersSupported = "ExternalUsersSupported";



        // Following error statuses are returned by the system
        public const string ErrorBadCommandType = "Bad Command Type";
        /// <summary>
        /// Unlike the keys above, the error texts are human-readable phrases with spaces.
        /// ErrorBadCommandKind reads "Bad Command Name", not "Bad Command Kind". Code that matches
        /// errors must compare against these exact phrases.
        /// </summary>
        public const string ErrorBadCommandKind = "Bad Command Name";
        public const string ErrorWrongConnectionID = "Wrong connection ID";
        /// <summary>
        /// This text ends with a colon and a space, so anything appended follows it directly. For
        /// example, appending CameraId gives "Missing mandatory input parameter: CameraId".
        /// </summary>
        public const string ErrorMissingInpParam = "Missing mandatory input parameter: ";
        public const string ErrorWrongInpParam = "Wrong input parameter";
        public const string ErrorInternalError = "Internal error";
        public const string ErrorNotFullyImplemented = "Not Fully Implemented";
        public const string ErrorNotImplemented = "Not Implemented";
        public const string ErrorIncorrectUserPass = "Incorrect username/password";
        public const string ErrorUnknownCameraID = "Unknown camera ID or not enought privilegs to see this camera";
        /// <summary>
        /// This message says the request falls back to the root item. The fallback itself is
        /// carried out by the code that returns this text, not here.
        /// </summary>
        public const string ErrorUnknownItemID = "Unknown item ID - defaulting to root";

        public const string ErrorNoPresetsAvailable = "No presets available";
        public const string ErrorIncorrectPublicKey = "Incorrect public key";

        // content types
        public const string HttpContentTypeTextHtml = "text/html";
        /// <summary>
        /// These are MIME type strings used as HTTP Content-Type values. text/json and text/xml sit
        /// beside text/html, text/css, image/jpeg and application/octet-stream.
        /// </summary>
        public const string HttpContentTypeTextXml = "text/xml";
        public const string HttpContentTypeTextJson = "text/json";
        public const string HttpContentTypeTextCss = "text/css";
        public const string HttpContentTypeImageJpeg = "image/jpeg";
        public const string HttpContentTypeBinary = "application/octet-stream";

        // methods
        public const string HttpMethodGet = "GET";
        /// <summary>
        /// HTTP method names are upper-case tokens, so these match ordinal comparisons only against
        /// upper-case "GET" and "POST".
        /// </summary>
        public const string HttpMethodPost = "POST";

        // Access control

        public const string AccessControlEvent = "AccessControlEvent";
        public const string AccessControlDoor = "AccessControlDoor";
        public const string AccessControlSystem = "AccessControlSystem";

        public const string AccessControlDoorId = "AccessControlDoorId";
        public const string AccessControlSystemId = "AccessControlSystemId";
        public const string AccessControlSystemName = "AccessControlSystemName";
        public const string AccessControlRuleId = "AccessControlRuleId";

        /// <summary>
        /// AccessControlPage and AccessControlPageSize together select one page of results. Their
        /// numbering base and limits are not fixed in this class.
        /// </summary>
        public const string AccessControlPage = "AccessControlPage";
        public const string AccessControlPageSize = "AccessControlPageSize";
        public const string AccessControlStartTimestamp = "AccessControlStartTimestamp";
        public const string AccessControlEndTimestamp = "AccessControlEndTimestamp";
        public const string AccessControlIncludeEventsCount = "AccessControlIncludeEventsCount";
        public const string AccessControlReason = "AccessControlReason";

        public const string AccessControlCredentialHolders = "AccessControlCredentialHolders";
        public const string AccessControlCommands = "AccessControlCommands";
        public const string AccessControlCommandType = "AccessControlCommandType";
        public const string AccessControlCredentialHolderName = "AccessControlCredentialHolderName";
        public const string AccessControlCredentialHolderPictureData = "AccessControlCredentialHolderPictureData";
        public const string AccessControlCredentialHolderRoles = "AccessControlCredentialHolderRoles";
        public const string AccessControlCredentialHolderProperties = "AccessControlCredentialHolderProperties";
        public const string AccessControlCredentialHolderRole = "AccessControlCredentialHolderRole";
        public const string AccessControlCredentialHolderProperty = "AccessControlCredentialHolderProperty";
        public const string AccessControlCredentialHolderPropertyName = "AccessControlCredentialHolderPropertyName";
        public const string AccessControlCredentialHolderPropertyValue = "AccessControlCredentialHolderPropertyValue";
        public const string AccessControlOperationalInstanceId = "AccessControlOperationalInstanceId";
        public const string AccessControlCommandTypeId = "AccessControlCommandTypeId";
        public const string AccessControlCommandLabel = "AccessControlCommandLabel";
        public const string AccessControlCommandOrder = "AccessControlCommandOrder";
        public const string AccessControlEventId = "AccessControlEventId";
        public const string AccessControlTriggerSourceObjectId = "AccessControlTriggerSourceObjectId";
        public const string AccessControlKindId = "AccessControlKindId";

        public const string AccessControlEventsCount = "AccessControlEventsCount";
        public const string AccessControlSystemsCount = "AccessControlSystemsCount";

        public const string AccessControlDoorName = "AccessControlDoorName";
        public const string AccessControlDoorType = "AccessControlDoorType";
        public const string AccessControlDoorCategories = "AccessControlDoorCategories";
        public const string AccessControlDoorStates = "AccessControlDoorStates";
        public const string AccessControlDoorStateNames = "AccessControlDoorStateNames";
        public const string AccessControlDoorStatesReceivedTime = "AccessControlDoorStatesReceivedTime";

        public const string AccessControlEventType = "AccessControlEventType";
        public const string AccessControlEventTypeName = "AccessControlEventTypeName";
        public const string AccessControlDoorCategory = "AccessControlDoorCategory";
        public const string AccessControlDoorCategoryName = "AccessControlDoorCategoryName";
        public const string AccessControlDoorTypeName = "AccessControlDoorTypeName";
        public const string AccessControlEventCategory = "AccessControlEventCategory";
        public const string AccessControlEventCategoryName = "AccessControlEventCategoryName";
        /// <summary>
        /// The Excluded* keys name lists of identifiers to leave out of results. Their separator
        /// and format are set by the code that reads them.
        /// </summary>
        public const string ExcludedAccessControlSystemIds = "ExcludedAccessControlSystemIds";
        public const string ExcludedAccessControlDoorIds = "ExcludedAccessControlDoorIds";
        public const string ExcludedAccessControlEventCategoryIds = "ExcludedAccessControlEventCategoryIds";
        public const string ExcludedAccessControlDoorCategoryIds = "ExcludedAccessControlDoorCategoryIds";
        public const string ExcludedAccessControlDoorTypeIds = "ExcludedAccessControlDoorTypeIds";
        public const string SupportsAccessControl = "SupportsAccessControl";

        // Direct stream
        public const string DirectStreamingValidLicense = "DirectStreamingValidLicense";
        /// <summary>
        /// SupportsDirectStreamingLive and SupportsDirectStreamingPlayback send
        /// "DirectStreamingLive" and "DirectStreamingPlayback", without "Supports". The other
        /// Supports* keys in this group keep the prefix.
        /// </summary>
        public const string SupportsDirectStreamingLive = "DirectStreamingLive";
        public const string SupportsDirectStreamingPlayback = "DirectStreamingPlayback";
        public const string SupportsPlaybackInfoHeader = "SupportsPlaybackInfoHeader";
        public const string SupportsH264InFmp4 = "SupportsH264InFmp4";
        public const string SupportsH265InFmp4 = "SupportsH265InFmp4";
        public const string SupportsPlaybackInTimeRange = "SupportsPlaybackInTimeRange";
        // Adaptive streaming
        public const string SupportsAdaptiveStreaming = "SupportsAdaptiveStreaming";

        // Smart map
        public const string SupportsSmartMap = "SupportsSmartMap";

        // Share
        public const string SupportsShare = "SupportsShare";

        // TCO License
        public const string CollectUsageData = "CollectUsageData";

        /// <summary>
        /// Exports ("Exports") and ViewOthersExports follow the same pattern as Investigations and
        /// ViewOthersInvestigations.
        /// </summary>
        public const string Exports = "Exports";
        public const string ViewOthersExports = "ViewOthersExports";

        /// <summary>
        /// ExportToAvi, ExportToDb and ExportToMkv are distinct from the *ExportId keys, which hold
        /// identifiers rather than export targets.
        /// </summary>
        public const string ExportToAvi = "ExportToAvi";
        public const string ExportToDb = "ExportToDb";
        public const string ExportToMkv = "ExportToMkv";

        public const string Email = "Email";

        public const string Authority = "Authority";

        /// <summary>
        /// TileServer, Address and CompanyTileService are generic names with no grouping comment.
        /// Address in particular may be reused by unrelated messages.
        /// </summary>
        public const string TileServer = "TileServer";
        public const string Address = "Address";
        public const string CompanyTileService = "CompanyTileService";
    }

    /// <summary>
    /// Simple representation of COMMUNICATION element and its subelements
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "Communication")]
    public class CommunicationEntry
    {
        /// <value>ConnectionId</value>
        [System.Xml.Serialization.XmlElement(ElementName = ConnectionIdXmlNode, DataType = "string")]
        [Newtonsoft.Json.JsonProperty(ConnectionIdXmlNode)]
        public string ConnectionId { get; set; }

        /// <summary>
        /// The XML element and the JSON property both take their name from CommandsXmlNode.
        /// Renaming that constant renames the node in both formats at once.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(CommandsXmlNode)]
        [System.Xml.Serialization.XmlElement(ElementName = CommandsXmlNode)]
        public Command Command { get; set; }

        /// <summary>
        /// EncryptedCommand is a plain string next to the structured Command. Nothing in this class
        /// stops both from being set, so both can appear in one serialized message.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(EncryptedCommandXmlNode)]
        [System.Xml.Serialization.XmlElement(ElementName = EncryptedCommandXmlNode)]
        public string EncryptedCommand { get; set; }

        /// <summary>
        /// The node names must be const because C# attribute arguments have to be compile-time
        /// constants. That is what lets the XmlElement and JsonProperty attributes above refer to
        /// them.
        /// </summary>
        public const string ConnectionIdXmlNode = "ConnectionId";
        public const string CommandsXmlNode = "Command";

        /// <summary>
        /// The node name "EncryptedCommand" is used by both serializers through the attributes on
        /// the EncryptedCommand property.
        /// </summary>
        public const string EncryptedCommandXmlNode = "EncryptedCommand";


        /// <summary>
        /// Both XmlSerializer and Newtonsoft.Json create instances through this public
        /// parameterless constructor before filling in the members found in the input.
        /// </summary>
        public CommunicationEntry()
        {
            // The default instance means a fresh entry never has a null Command. If the input
            // omits the Command node, deserialization leaves this default in place instead of
            // null.
            Command = new Command();
        }
    }
}
