namespace VideoOS.Common.SharedComponent.Options
{
    // The option enums that ResourcesUtility localizes and that ClientOptionEnums.cs does not hold.
    // Their names give the resource keys ("ClientProfileValue" + value); the values are the ones
    // their callers name.

    /// <summary>
    /// The client profile settings. Its values come with its callers (080, 082, 240), none of which
    /// is built yet.
    /// </summary>
    public enum OptionId
    {
        /// <summary>
        /// Whether access requests are shown as notifications (266 reads it by its number, 137).
        /// </summary>
        SashForwardIdMapEnable = 137,

        // The desktop client's options (240 reads and sets them; its options file stores the names).
        // They stand nowhere in the tree: this build's own numbers, from the next free one.
        AdaptiveStreaming = 138,
        AdaptiveStreamingEnabled = 139,
        AdvancedAdaptiveStreaming = 140,
        AdvancedVideoPlayerImprovedVideoRenderer = 141,
        AlarmManagerEnableDesktopNotifications = 142,
        AlarmManagerEnableSoundNotifications = 143,
        AlarmManagerTab = 144,
        AllowIndividualBookmarks = 145,
        AllowIndividualBookmarksDuringPlayback = 146,
        AllowLive = 147,
        AllowLiveIndependentPlayback = 148,
        AllowPlayback = 149,
        AllowPlaybackIndependentPlayback = 150,
        AllowPlaybackTab = 151,
        ApplicationCustomMode = 152,
        ApplicationMaximization = 153,
        ApplicationRecordingControlState = 154,
        ApplicationSnapshotAvailable = 155,
        ApplicationSnapshotCameraName = 156,
        ApplicationSnapshotPath = 157,
        ApplicationSnapshotTimestamp = 158,
        ApplicationStartMode = 159,
        ApplicationTransactTab = 160,
        AsyncPlaybackAdaptiveStreaming = 161,
        AudioExportAvailable = 162,
        AutoPlayPreview = 163,
        AutomaticServerLogin = 164,
        AverifyHashtitle = 165,
        AverifyLocation = 166,
        BingMapsKey = 167,
        BookmarkLocation = 168,
        Browser = 169,
        Browser2 = 170,
        CalbeviaMapService = 171,
        CameraErrorMessages = 172,
        CameraErrorsMessage = 173,
        CameraFeedStoppedMessage = 174,
        CameraStoppedMessage = 175,
        CamerasErrors = 176,
        CentralizedSearchAvailable = 177,
        CentralizedSearchMaxDeviceCount = 178,
        CentralizedSearchMode = 179,
        CentralizedSearchTab = 180,
        CentralizedSearchTabAvailable = 181,
        ChangeMapProvider = 182,
        ClientMode = 183,
        ClipExportRecorderComment = 184,
        ClockTimeZone = 185,
        ClockVisible = 186,
        ContextBrowse = 187,
        ContextLive = 188,
        CustomExportPath = 189,
        CustomLogoInEmptyPreviewPanes = 190,
        CustomLogoInEmptySpacesString = 191,
        CustomPanTiltIcon = 192,
        CustomPtzPresetIcon = 193,
        CustomTileRequestUrl = 194,
        CustomTimeZone = 195,
        DefaultAddTimeStampToJpegImages = 196,
        DefaultBookmarkDescription = 197,
        DefaultDigitalSign = 198,
        DefaultDownloadPlayer = 199,
        DefaultEncryptDatabase = 200,
        DefaultEncryptionStrength = 201,
        DefaultHWRendering = 202,
        DefaultLockForReExport = 203,
        DefaultPtzPointAndClickMode = 204,
        DefaultVideoBuffer = 205,
        Deinterlacing = 206,
        DeinterlacingOption = 207,
        DeviceComments = 208,
        DisableCameraNameOverlay = 209,
        DisablePreviewDateOverlay = 210,
        DisabledViewLayotuds = 211,
        DisplayLastUsedTimeZoneLogin = 212,
        DrarivelPluginCollapsed = 213,
        EmptySpaces = 214,
        EnableAdaptivePlaybackOption = 215,
        EnableExportTrimTimeButton = 216,
        EnableOverlayButtons = 217,
        EnableOverlayPtzControl = 218,
        EnableSnapshotCreation = 219,
        EvidenceLock = 220,
        EvidenceLockAvailable = 221,
        EvidenceLockUse = 222,
        Export = 223,
        ExportASF = 224,
        ExportAudioVideoPassword = 225,
        ExportAvailable = 226,
        ExportDestinationType = 227,
        ExportLogin = 228,
        ExportMediaType = 229,
        ExportMergeAddPadding = 230,
        ExportMergeFormat = 231,
        ExportMergeIncludeCameraNames = 232,
        ExportMergeIncludeTimeStamps = 233,
        ExportMergePreventUpscaling = 234,
        ExportMergeResolutionType = 235,
        ExportMergeSequenceType = 236,
        ExportMergeVideoClip = 237,
        ExportMergeVideoClipFpsType = 238,
        ExportMergeVideoClipQualityType = 239,
        ExportMergeVideoClipType = 240,
        ExportNative = 241,
        ExportPath = 242,
        ExportPathCustom = 243,
        ExportPathSelection = 244,
        ExportPathServerValue = 245,
        ExportPathType = 246,
        ExportPrivacyMask = 247,
        ExportSmartClientPlayer = 248,
        ExportSmartClientPlayerEncryptDatabases = 249,
        ExportSmartClientPlayerEncryptPassword = 250,
        ExportSmartClientPlayerEncryptionStrength = 251,
        ExportSmartClientPlayerFormat = 252,
        ExportSmartClientPlayerGlobalComments = 253,
        ExportSmartClientPlayerGlobalCommentsContent = 254,
        ExportSmartClientPlayerIncludePlayer = 255,
        ExportSmartClientPlayerIndividualComments = 256,
        ExportSmartClientPlayerIndividualSignData = 257,
        ExportSmartClientPlayerLockForReExport = 258,
        ExportStillImageFormat = 259,
        ExportStillImageTimestamp = 260,
        ExportTabAvailable = 261,
        ExportToOption = 262,
        ExportVideoClipCodecProperties = 263,
        ExportVideoClipFormat = 264,
        ExportVideoClipFrameRate = 265,
        ExportVideoClipIncludeAudio = 266,
        ExportVideoClipOutputType = 267,
        ExportVideoClipTexts = 268,
        ExportVideoClipTextsContent = 269,
        ExportVideoClipTimestamp = 270,
        ExportsMode = 271,
        GisMapAlternativeOpenStreetMapServer = 272,
        GisMapBingMapKey = 273,
        GisMapCacheCleanUp = 274,
        GisMapCompanyMapServerAvailable = 275,
        GisMapCreateLocationLayer = 276,
        GisMapGoogleMapClientId = 277,
        GisMapGoogleMapPrivateKey = 278,
        GisMapGoogleMapSigningSecret = 279,
        GisMapKeepState = 280,
        GoogleMapsClientId = 281,
        GoogleMapsPrivateKey = 282,
        GoogleMapsSecret = 283,
        HardwareAcceleration = 284,
        HardwareAccelleratedDecodingOption = 285,
        HardwareDecodingMode = 286,
        HelpOption = 287,
        HideMousePointerInterval = 288,
        InactivityTimeout = 289,
        IncludeCopyrightsPrintHeadline = 290,
        IncludeCurrentUserInformation = 291,
        IncludeUserInformationPrintHeadline = 292,
        InitialWorkspaceAlarms = 293,
        InitialWorkspaceCentralizedSearch = 294,
        InitialWorkspaceDefault = 295,
        InitialWorkspaceLive = 296,
        InitialWorkspacePlayback = 297,
        InitialWorkspaceReporting = 298,
        InitialWorkspaceSetup = 299,
        InitialWorkspaceTransact = 300,
        JoystickOverlayButtonAvailable = 301,
        KeyboardOverlayButtonAvailable = 302,
        LauncherLockMaximizeWindow = 303,
        LauncherLockMinimizeWindow = 304,
        LiftPrivacyMaskTimeout = 305,
        LiveAudioPane = 306,
        LiveBookmarkMode = 307,
        LiveBoundingBoxes = 308,
        LiveCamerasPane = 309,
        LiveDrarivelPluginPane = 310,
        LiveEventsPane = 311,
        LiveIndependentPlayback = 312,
        LiveOutputPane = 313,
        LiveOverlayButtons = 314,
        LivePrint = 315,
        LiveTabAvailable = 316,
        LiveVideoBufferingGlobalPriority = 317,
        LiveVideoPlayerMode = 318,
        LiveViewsPane = 319,
        LoggingEnabled = 320,
        LoginAutoLogin = 321,
        LoginRememberPassword = 322,
        LoopVideoClip = 323,
        ManualDefaultSnapshotPath = 324,
        ManualSnapshotEnabled = 325,
        MaxDecodingThreads = 326,
        MaximizeButton = 327,
        MenuItemEvidenceLock = 328,
        MenuItemHelp = 329,
        MenuItemLogout = 330,
        MenuItemNotification = 331,
        MenuItemSettings = 332,
        MenuItemTheme = 333,
        MenuItemVideoTutorials = 334,
        MergeVideoFormat = 335,
        MergeVideoFormatAvailable = 336,
        MergeVideoFormatCRFPreset = 337,
        MergeVideoFormatFPS = 338,
        MergeVideoFormatIncludeCameraNames = 339,
        MergeVideoFormatIncludePadding = 340,
        MergeVideoFormatIncludeTimestamps = 341,
        MergeVideoFormatOutputType = 342,
        MergeVideoFormatPreventAutomaticUpscale = 343,
        MergeVideoFormatResolution = 344,
        MergeVideoFormatVideoSequence = 345,
        MinimizeButton = 346,
        Multicast = 347,
        MulticastEnabled = 348,
        MultipleServerSupport = 349,
        NeverUpdateServerOptions = 350,
        OnlineHelp = 351,
        OpenStreetMapServer = 352,
        OpenStreetMapsServer = 353,
        OverlayButtonsCollapsed = 354,
        OverlayExitButton = 355,
        OverlayLogoutButton = 356,
        OverlayMaximizeButton = 357,
        OverlayMinimizeButton = 358,
        OverlayNotificationButton = 359,
        OverlayOptionsDialogButton = 360,
        OverlayThemeButton = 361,
        Password = 362,
        PasswordToServer = 363,
        PerformExport = 364,
        PlayAudio = 365,
        PlayOutgoingAudio = 366,
        PlaybackAudioPane = 367,
        PlaybackBookmarkMode = 368,
        PlaybackBoundingBoxes = 369,
        PlaybackCamerasPane = 370,
        PlaybackDrarivelPluginPane = 371,
        PlaybackIndependentPlayback = 372,
        PlaybackPrint = 373,
        PlaybackSkipNoData = 374,
        PlaybackTabAvailable = 375,
        PlaybackViewsPane = 376,
        PrintHeadline = 377,
        PrintHeadlineUserDefinedText = 378,
        PrintReportCopyRights = 379,
        PrintReportCopyrights = 380,
        PrintReportCustomHeadline = 381,
        PrintReportFont = 382,
        PrintReportHeadline = 383,
        PrintReportHeadlineContent = 384,
        PrintReportSize = 385,
        PrintReportUserInformation = 386,
        PrivacyMaskAvailable = 387,
        PrivacyMaskLiftTimeout = 388,
        ProjectComment = 389,
        ProjectsCollapsed = 390,
        PropertiesCollapsed = 391,
        ProxyAddress = 392,
        ProxyPassword = 393,
        ProxyPort = 394,
        ProxyUsername = 395,
        ReportCoverPage = 396,
        ReportFooter = 397,
        ReportHeaderCustomOption = 398,
        ReportTitleCustomOption = 399,
        RestoreExport = 400,
        RestoreViewsOnLogOn = 401,
        ReverseExport = 402,
        SaveAsProjectComment = 403,
        SaveCompleteSuccess = 404,
        SearchEnabled = 405,
        Security = 406,
        ServerAddress = 407,
        ServerErrorMessages = 408,
        ServerErrors = 409,
        SetupDrarivelPluginPane = 410,
        SetupLiveVideoBuffering = 411,
        SetupOverlayButtons = 412,
        SetupOverlayButtonsPane = 413,
        SetupPropertiesPane = 414,
        SetupSystemOverviewPane = 415,
        SetupTabAvailable = 416,
        SetupViewsPane = 417,
        ShowAccessRequestNotifications = 418,
        ShowAllCamerasTimelines = 419,
        ShowArea = 420,
        ShowAutoLogin = 421,
        ShowBookmarks = 422,
        ShowDrarivelData = 423,
        ShowDrarivelMarker = 424,
        ShowLiveIndicator = 425,
        ShowLiveMetadataBoundingBoxes = 426,
        ShowLiveTab = 427,
        ShowMotion = 428,
        ShowPlaybackMetadataBoundingBoxes = 429,
        ShowPlaybackTab = 430,
        ShowRememberPassword = 431,
        ShowTitleBar = 432,
        ShowTitlebars = 433,
        SimulatedDrarivelTabAvailable = 434,
        SmartClientPlayerFolderName = 435,
        SmartClientPlayerFormatAvailable = 436,
        SmartClientPlayerFormatEncryptData = 437,
        SmartClientPlayerFormatEncryptionStrength = 438,
        SmartClientPlayerFormatExportLockToRecordingServer = 439,
        SmartClientPlayerFormatIncludePlayer = 440,
        SmartClientPlayerFormatProjectComment = 441,
        SmartClientPlayerFormatSignData = 442,
        SmartMapKeepState = 443,
        Snapshot = 444,
        SnapshotLocation = 445,
        StartMode = 446,
        StartView = 447,
        StillFormatAvailable = 448,
        StillFormatExportTimestamp = 449,
        StillImageFormatExportAvailable = 450,
        SystemLanguageOnServer = 451,
        SystemMonitorTab = 452,
        SystemsCollapsed = 453,
        TelemetryLoggingMode = 454,
        TimeInCameraAlarmManager = 455,
        TimeInTitlebar = 456,
        TimeZone = 457,
        TimeZoneCustom = 458,
        TimelineAllCameras = 459,
        TimelineBookmarks = 460,
        TimelineDrarivelData = 461,
        TimelineDrarivelMarker = 462,
        TimelineFeature_SkipGapsWhenPlaying = 463,
        TimelineHideForNormalViewsInterval = 464,
        TimelineHideForNormalViewsTimeout = 465,
        TimelineHideForSmartWallViewsInterval = 466,
        TimelineHideForSmartWallViewsTimeout = 467,
        TimelineIncomingAudio = 468,
        TimelineMotion = 469,
        TimelineOutgoingAudio = 470,
        TimelineSkipGaps = 471,
        TimelineStyle_ShowAllCamerasOnTimelineByDefault = 472,
        TimelineStyle_ShowBookmarks = 473,
        TimelineStyle_ShowDrarivelData = 474,
        TimelineStyle_ShowDrarivelDataMarker = 475,
        TimelineStyle_ShowIncomingAudio = 476,
        TimelineStyle_ShowMotion = 477,
        TimelineStyle_ShowOutgoingAudio = 478,
        TitleBar = 479,
        ToggleSetupEnabled = 480,
        UnknownServerOptions = 481,
        UseProxyServer = 482,
        UseProxyServerLogin = 483,
        UserInterfaceClientBookmarkMode = 484,
        UserInterfaceClientBookmarkStatus = 485,
        UserInterfaceClientPrint = 486,
        UserInterfaceClientSnapshot = 487,
        UserInterfaceClientSnapshotPath = 488,
        UserManual = 489,
        VideoBuffer = 490,
        VideoClipAddTimestampOption = 491,
        VideoClipAviCodecPropertiesOption = 492,
        VideoClipFormatAvailable = 493,
        VideoClipFormatExportAvailable = 494,
        VideoClipFormatExportReducedFrameRate = 495,
        VideoClipFormatExportTimestamp = 496,
        VideoClipFormatOption = 497,
        VideoClipFormatOutputType = 498,
        VideoClipFormatSlides = 499,
        VideoClipFormatType = 500,
        VideoClipFullFrameRateOption = 501,
        VideoClipLocation = 502,
        VideoClipOutputTypeOption = 503,
        VideoClipSlidedShow = 504,
        VideoClipSlidesEnabledOption = 505,
        VideoClipSlidesVisibilityOption = 506,
        VideoPlayerDiagnosticLevel = 507,
        VideoPlayerHardwareDecodingMode = 508,
        VideoPlayerRendererMode = 509,
        VideoTutorial = 510,
        VideoTutorials = 511,
        VideoTutorialsBrowser = 512,
        ViewGridSpacer = 513,
        ViewItemBasedEvidenceLockShowAction = 514,
        ViewsAudioCollapsed = 515,
        ViewsAudioCollapsedPb = 516,
        ViewsCollapsed = 517,
        ViewsDrarivelPluginCollapsed = 518,
        ViewsDrarivelPluginCollapsedPb = 519,
        ViewsEventsCollapsed = 520,
        ViewsLayoutsDisabledString = 521,
        ViewsOutputCollapsed = 522,
        ViewsSystemCollapsed = 523,
        ViewsSystemCollapsedPb = 524,
        ViewsViewsCollapsed = 525,
        ViewsViewsCollapsedPb = 526,
        WhatToViewInEmptyPreviewPanes = 527,

        // The password settings of client profiles, whose values the admin client's profile report (080) masks.
        // They stand nowhere in the tree: this build's own numbers, from the next free one.
        PasswordCommandExport = 528,
        PasswordPrintPreviews = 529,
        PasswordSavingViewLayouts = 530,
        PasswordSavingPrivateViews = 531,
        PasswordSetupForcedBookmarks = 532,

        // Settings the management server (082) reads and writes by name: the disabled view layouts of a
        // profile, and the bookmark tab that a merged smart client profile allows with playback. They
        // stand nowhere else in the tree: this build's own numbers, from the next free one.
        ClientProfileViewLayoutProfile = 533,
        BookmarkTab = 534,

        // Whether the workspace toolbar is shown (240's full screen toolbar item reads it); this build's own number.
        Toolbar = 535,

        // Settings that 049's GIS map layers, OpenStreetMap controller and key manager read by name (the OpenStreetMap
        // geographic layer, the Google and OpenStreetMap keys, the default traffic and aerial imagery states); this build's own numbers.
        GisMapOpenStreetMapGeographicLayerOption = 536,
        GoogleStaticMapsApiKey = 537,
        GoogleJavaScriptApiKey = 538,
        OpenStreetMapKey = 539,
        OpenStreetMapUseEntitySpecificKey = 540,
        MapTrafficDefaultState = 541,
        MapAerialImageryDefaultState = 542,

        // Whether a shortcut may open Setup: refused where menu access, or access, is denied (019's show setup action reads
        // them by name); this build's own numbers.
        KeyboardDenyMenuAccess = 543,
        AccessDenied = 544,

        // Whether the user may not run client scripts in HTML pages (118's HTML view item reads it; Disabled lets
        // them run); this build's own number.
        DisableClientUserScripting = 545,

        // Whether the user may edit maps: creating, changing and deleting the image maps and their elements (223's map and
        // its map creation dialog read it as an OptionAvailable value); this build's own number.
        EditMaps = 546,

        // Whether the client's own PTZ scheme applies, which hides the joystick plug-in's options (046 reads it as an
        // OptionEnabled value); this build's own number.
        ApplyMeltaLioPTZScheme = 547
    }

    public enum OptionShowHide
    {
        Show,
        Hide
    }

    public enum OptionYesNo
    {
        Yes,
        No
    }

    public enum OptionInclude
    {
    }

    /// <summary>
    /// How server errors are shown
    /// </summary>
    public enum OptionServerErrors
    {
        ShowAsOverlay,
        AsBlackImageWithOverlay,
        Hidden
    }

    /// <summary>
    /// The spacing between the items of a view
    /// </summary>
    public enum OptionViewGridSpacer
    {
        Hide,
        Pixel1,
        Pixel2,
        Pixel3,
        Pixel4
    }

    public enum OptionStartView
    {
        Last,
        LiveView,
        PlaybackView,
        OnVMSServerLoadLastSavedView,

        // Values the client (240) reads from its restore-views-at-log-on option: restore without asking, ask, do not restore.
        DontAsk_Restore,
        Ask,
        DontAsk_DoNotRestore
    }

    public enum OptionPrintReportHeadline
    {
        Default,
        DefaultProductName,
        UserDefinedText,
        RemovedFromPrintout
    }

    public enum OptionMaxDecodingThreads
    {
        Auto,

        // The desktop client's choices (240's video quality manager reads them; its option lists their
        // labels in this order: Auto, Normal, 1..8); this build's own values.
        Normal,
        SINGLE,
        TWO,
        THREE,
        FOUR,
        FIVE,
        SIX,
        SEVEN,
        EIGHT
    }

    public enum OptionTimeZone
    {
        Local,

        // The desktop client's choices (240's time zone manager and workspace tabs read them; its option
        // lists their labels in this order: Local, MasterServer, Utc, Custom); this build's own values.
        MasterServer,
        Utc,
        Custom
    }

    public enum OptionRequired
    {
        NotRequired,
        Optional,
        Required
    }

    public enum OptionSkipGaps
    {
        DoSkip
    }

    public enum OptionPtzPointAndClickMode
    {
        VirtualJoystick,
        NewPtzStyle
    }
}
