namespace VideoOS.Common.SharedComponent.Options
{

    /// <summary>
    /// How cameras with errors are shown
    /// </summary>
    public enum OptionCameraErrors
    {
        /// <summary>
        /// Overlay error icon on camera image
        /// </summary>
        ShowAsOverlay,

        /// <summary>
        /// Black image with overlay error icon on camera image
        /// </summary>
        BlackImageWithOverlay,

        /// <summary>
        /// Hide cameras with error
        /// </summary>
        Hidden
    }

    /// <summary>
    /// Default export setting for destination
    /// </summary>
    public enum OptionDestinationTypes
    {
        /// <summary>
        /// To folder on disk
        /// </summary>
        ToDisk,

        /// <summary>
        /// To USB memory key
        /// </summary>
        ToMediaBurner,

        /// <summary>
        /// Export to disk and USB memory key
        /// </summary>
        Both
    }

    /// <summary>
    /// Show company logo or black image where there are no visible items
    /// </summary>
    public enum OptionEmptySpaces
    {
        /// <summary>
        /// Shows company log file - corresponds to DefaultLogo
        /// </summary>
        CompanyLogo,

        /// <summary>
        /// Shows file defined by ClientMainWindowCustomLogoPath option - corresponds to CustomLogo
        /// </summary>
        CustomLogo,

        /// <summary>
        /// Shows nothing
        /// </summary>
        Nothing,

        /// <summary>
        /// Shows black image
        /// </summary>
        BlackImage
    }

    /// <summary>
    /// Defines query page availability
    /// </summary>
    public enum OptionAvailable
    {
        /// <summary>
        /// Show in the user interface
        /// </summary>
        Available,

        /// <summary>
        /// Hide from the user interface
        /// </summary>
        Unavailable,

        /// <summary>
        /// Left to the client's own setting (240's option manager gives it to the system language option when the server does not)
        /// </summary>
        ClientSetting
    }

    /// <summary>
    /// Defines whether an option is enabled
    /// </summary>
    public enum OptionEnabled
    {
        /// <summary>
        /// Enabled
        /// </summary>
        Enabled,

        /// <summary>
        /// Disabled
        /// </summary>
        Disabled
    }

    /// <summary>
    /// Option for application maximization mode.
    /// </summary>
    public enum OptionApplicationMaximization
    {
        /// <summary>
        /// FullScreen.
        /// </summary>
        FullScreen,

        /// <summary>
        /// NormalWindow.
        /// </summary>
        NormalWindow
    }

    /// <summary>
    /// Option for application start mode.
    /// </summary>
    public enum OptionApplicationStartMode
    {
        /// <summary>
        /// FullScreen.
        /// </summary>
        FullScreen,

        /// <summary>
        /// Maximized.
        /// </summary>
        Maximized,

        /// <summary>
        /// Window (regular schrink/maximize window).
        /// </summary>
        Window,

        /// <summary>
        /// Last one used.
        /// </summary>
        Last
    }

    /// <summary>
    /// Default level of bookmark detail level for bookmark creation.
    /// </summary>
    public enum OptionBookmarkMode
    {
        /// <summary>
        /// Quick only.
        /// </summary>
        Quick,

        /// <summary>
        /// Detail page with fewer optional fields.
        /// </summary>
        Detail,

        /// <summary>
        /// No bookmark fields to display.
        /// </summary>
        Unavailable,

        /// <summary>
        /// The value 240's option manager gives a suppressed bookmark mode option (simple mode); own value
        /// </summary>
        Automatic
    }

    /// <summary>
    /// Select the de-interlacing mode of the on-screen rendering of video when displaying content from cameras configured with interlaced video.
    /// <para>
    /// For cameras delivering progressive scan video this option does not have any affect.
    /// </para>
    /// </summary>
    public enum OptionDeinterlacing
    {
        /// <summary>
        /// The default option is system dependent.
        /// </summary>
        Default = 0,

        /// <summary>
        /// This mode displays only the top field, each scaled to full screen height.
        /// </summary>
        Bob_Top = 1,

        /// <summary>
        /// This mode displays only the bottom field, each scaled to full screen height.
        /// </summary>
        Bob_Bottom = 2,

        /// <summary>
        /// This mode: Detect three fields and use spatial information for full motion areas (there is no motion between the first, second and third field) and spatio-temporal interpolation for areas with less or no motion.
        /// </summary>
        Content_Adaptive_Vertical_Temporal = 3
    }


    /// <summary>
    /// When the GIS map cache is cleaned up
    /// </summary>
    public enum OptionGisMapCacheCleanUp
    { 
        /// <summary>
        /// The GIS map is never closed
        /// </summary>
        Never,

        /// <summary>
        /// On closing SmartClient
        /// </summary>
        OnScClose,

        /// <summary>
        /// On closing SmartClient, but only if the GIS map has not been used in another SmartClient instance.
        /// Otherwise the GIS map is closed when no instance of SmartClient are using the map
        /// </summary>
        OnScClose_IfFileNotUsed
    }

    /// <summary>
    /// Search Max device count
    /// </summary>
    public enum OptionCentralizedSearchMaxDeviceCount
    {
        /// <summary>
        /// Count 50
        /// </summary>
        Count_50,

        /// <summary>
        /// Count 100
        /// </summary>
        Count_100,

        /// <summary>
        /// Count 500
        /// </summary>
        Count_500,

        /// <summary>
        /// Unlimited count
        /// </summary>
        Count_Unlimited,

        // A value the desktop client (240) names as its option default; this build's own.
        Devices10
    }

    /// <summary>
    /// Group name used when reading and writing SmartClient options
    /// </summary>
    public enum OptionGroup
    {
        /// <summary>
        /// Standard label for appearance and application startup
        /// </summary>
        Application,

        /// <summary>
        /// Standard label relevant to panes
        /// </summary>
        Panes,

        /// <summary>
        /// Standard label for tasks, bookmarks and toolbar
        /// </summary>
        Functions,

        /// <summary>
        /// Standard label for timeline display
        /// </summary>
        Timeline,

        /// <summary>
        /// Standard label for advanced features
        /// </summary>
        Advanced,

        /// <summary>
        /// Standard label for export view options
        /// </summary>
        Export,

        /// <summary>
        /// Standard label for access controll
        /// </summary>
        AccessControl,

        /// <summary>
        /// Standard label for SmartMap options
        /// </summary>
        GisMap,

        /// <summary>
        /// Advanced label for Smart Client search
        /// </summary>
        Search,

        /// <summary>
        /// The group that the access-control options join (266)
        /// </summary>
        Matrix,
    }

    /// <summary>
    /// Describing default export file format
    /// </summary>
    public enum OptionExportVideoClipOutputType
    {
        /// <summary>
        /// AVI format
        /// </summary>
        AVI,

        /// <summary>
        /// Matroska format (*.mkv)
        /// </summary>
        MKV
    }

    /// <summary>
    /// Describing default export contents
    /// </summary>
    public enum OptionExportVideoClipType
    {
        /// <summary>
        /// Video only
        /// </summary>
        Video,

        /// <summary>
        /// Audio only
        /// </summary>
        Audio,

        /// <summary>
        /// Video and Audio
        /// </summary>
        Both
    }

    /// <summary>
    /// Encryption strength
    /// </summary>
    public enum OptionEncryptionStrength
    {
        /// <summary>
        /// AES 256 standard is default
        /// </summary>
        AES256
    }

    /// <summary>
    /// Describing default export file format
    /// </summary>
    public enum OptionExportMergeFormatType
    {
        /// <summary>
        /// MP4 format
        /// </summary>
        MP4,

        /// <summary>
        /// MKV format.
        /// </summary>
        MKV,

        // A value the desktop client (240) names as its option default; this build's own.
        AVI
    }
    /// <summary>
    /// Describing default export file frame rate.
    /// </summary>
    public enum OptionExportMergeFpsType
    {
        /// <summary>
        /// 15 fps.
        /// </summary>
        Fps15,

        /// <summary>
        /// 24 fps.
        /// </summary>
        Fps24,

        /// <summary>
        /// 30 fps.
        /// </summary>
        Fps30,

        /// <summary>
        /// 60 fps.
        /// </summary>
        Fps60,

        // A value the desktop client (240) names as its option default; this build's own.
        Larger
    }

    /// <summary>
    /// Describing default export resolution.
    /// </summary>
    public enum OptionExportMergeResolutionType
    {
        /// <summary>
        /// SD.
        /// </summary>
        SD,

        /// <summary>
        /// HD.
        /// </summary>
        HD,

        /// <summary>
        /// FullHD.
        /// </summary>
        FullHD,

        /// <summary>
        /// UHD4k.
        /// </summary>
        UHD4K,

        // A value the desktop client (240) names as its option default; this build's own.
        NHD_640_360
    }

    /// <summary>
    /// Describing export layout order.
    /// </summary>
    public enum OptionExportMergeSequenceType
    {
        /// <summary>
        /// Sequential.
        /// </summary>
        Sequential,

        /// <summary>
        /// Adaptive.
        /// </summary>
        Adaptive,

        // A value the desktop client (240) names as its option default; this build's own.
        Arrange
    }

    /// <summary>
    /// Describing export quality.
    /// </summary>
    public enum OptionExportMergeQualityType
    {
        /// <summary>
        /// Lowest.
        /// </summary>
        Lowest,

        /// <summary>
        /// Low.
        /// </summary>
        Low,

        /// <summary>
        /// Medium.
        /// </summary>
        Medium,

        /// <summary>
        /// High.
        /// </summary>
        High,

        /// <summary>
        /// Highest.
        /// </summary>
        Highest,

        // A value the desktop client (240) names as its option default; this build's own.
        Smaller
    }

    /// <summary>
    /// Default frame rate option choices.
    /// </summary>
    public enum OptionDefaultFrameRate
    {
        /// <summary>
        /// No default frame rate - maximum available.
        /// </summary>
        Unlimited,

        /// <summary>
        /// Medium frame rate - depending on settings for frame rates. Typically 15 fps.
        /// </summary>
        Medium,

        /// <summary>
        /// Low frame rate - depending on settings for frame rates. Typically 5 fps.
        /// </summary>
        Low
    }

    /// <summary>
    /// Default image quality option choices.
    /// </summary>
    public enum OptionDefaultImageQuality
    {
        /// <summary>
        /// No scaling - maximum image quality.
        /// </summary>
        Full,

        /// <summary>
        /// Super high image quality.
        /// </summary>
        SuperHigh,

        /// <summary>
        /// High image quality.
        /// </summary>
        High,

        /// <summary>
        /// Medium image quality.
        /// </summary>
        Medium,

        /// <summary>
        /// Low image quality.
        /// </summary>
        Low
    }

    /// <summary>
    /// Export path option choices.
    /// </summary>
    public enum OptionExportPath
    {
        /// <summary>
        /// 'Export' subdirectory.
        /// </summary>
        Default,

        /// <summary>
        /// The path specified in the Custom Path option.
        /// </summary>
        Custom
    }

    /// <summary>
    /// Hide mouse pointer option choices.
    /// </summary>
    public enum OptionHideMousePointerInterval
    {
        /// <summary>
        /// Disabled - the mouse pointer will not be hidden.
        /// </summary>
        Disabled,

        /// <summary>
        /// Hide the mouse pointer after 5 seconds.
        /// </summary>
        Seconds_5,

        /// <summary>
        /// Hide the mouse pointer after 10 seconds.
        /// </summary>
        Seconds_10,

        /// <summary>
        /// Hide the mouse pointer after 20 seconds.
        /// </summary>
        Seconds_20,

        /// <summary>
        /// Hide the mouse pointer after 30 seconds.
        /// </summary>
        Seconds_30
    }

    /// <summary>
    /// How much live video the client buffers: the standard buffering, or a buffer from low through five medium
    /// steps to high.
    /// </summary>
    public enum OptionVideoBuffer
    {
        Standard,
        Low,
        Medium_1,
        Medium_2,
        Medium_3,
        Medium_4,
        Medium_5,
        High
    }

    // The desktop client's option values that stand nowhere else (240 reads them; the order is that of the choices its
    // option list shows, or of its privacy mask manager's timeouts).
    public enum OptionLiftPrivacyMaskTimeout
    {
        OneMinute,
        TenMinutes,
        HalfHour,
        OneHour,
        TwoHour,
        Never
    }

    public enum OptionTimelineHideForNormalViewsInterval
    {
        Disabled,
        _5Seconds,
        _10Seconds,
        _20Seconds,
        _30Seconds
    }

    public enum OptionTimelineHideForSmartWallViewsInterval
    {
        Disabled,
        _5Seconds,
        _10Seconds,
        _20Seconds,
        _30Seconds
    }

    public enum OptionVideoPlayerHardwareDecodingMode
    {
        Auto,
        Off
    }

    /// <summary>
    /// The client's (240) improved video renderer option; its choices are listed Off, Auto
    /// </summary>
    public enum OptionVideoPlayerRendererMode
    {
        Off,
        Auto,

        /// <summary>
        /// The name the client's image viewer control reads the improved renderer by
        /// </summary>
        Improved = Auto
    }

    /// <summary>
    /// The client's (240) video player diagnostics option; its choices are listed level 0 to 3
    /// </summary>
    public enum OptionVideoPlayerDiagnosticLevel
    {
        Level0,
        Level1,
        Level2,
        Level3,

        // The names the client's video viewer reads the levels by.
        None = Level0,
        Stream = Level1,
        Diagnostics = Level2,
        DiagnosticsPlusStream = Level3
    }
}
