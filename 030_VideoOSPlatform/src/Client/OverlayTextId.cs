namespace VideoOS.Platform.Client
{
    /// <summary>
    /// Values are explicit and not contiguous, so gaps are intentional; never renumber existing
    /// members, because the numbers identify the overlay text. None (0) means no on-screen text is
    /// shown. Other gaps such as 8, 9 and 15 have no member here, so an unlisted number should be
    /// treated as unknown rather than mapped to a neighbour.
    /// </summary>
    public enum OverlayTextId
    {
        /// <summary> No OsD is displayed</summary>
        None = 0,
        /// <summary> Id for Connection State Overlay for Live feed. Never seen, but the State - NotConnected will be used till
        /// the client start Live feed.
        /// </summary>
        NotInitialized = 3,
        /// <summary> Id for Connection State Overlay for Live feed. Normally this will not be seen, because it is realy quick
        /// to connect and the connecting state shortly replaces NotConnected till it is connected to the Recording Server.
        /// </summary>
        NotConnected = 4,
        /// <summary> The requested controller at the Recording Server is not yet connected to the camera. This can happen after
        /// connection to the Recording Server, when the camera has have a slow or no connection, because communication to a camera can
        /// be delayed or even unavailable.
        /// </summary>
        ConnectionFailed = 5,
        /// <summary> The connection to Recording Server is still pending. Normally this will not be shown to the user, because it is
        /// in normal operation a quick transition from NotConnected till the connection succeeds.
        /// </summary>
        Connecting = 6,
        /// <summary> This is a temporary state, because normally it imediatly goes into onther state.</summary>
        Connected = 7,
        /// <summary> Trying to find the first images in the database before the inputted time.</summary>
        BeforeDatabaseStart = 10,
        /// <summary> Trying to find the last images in the database after the inputted time.</summary>
        AfterDatabaseEnd = 11,
        /// <summary> Used when the Recording Server explicitly declines a request.
        ///</summary>
        ConnectionRefused = 12,
        /// <summary> Used when the connection to the Recording Server is lost and re-established.
        ///</summary>
        ConnectionLost = 13,
        /// <summary> Used when the client gets a call that shows that the Recording Server is not reflecting the state requested by the Client.
        ///</summary>
        InternalError = 14,
        /// <summary> Used when the Recording Server answers that there are no available images in the database close to the requested time.
        ///</summary>
        NoImagesInDatabase = 16,

        /// <summary>
        /// Warns the user that the system is running out of disk space.
        /// </summary>
        RunningOutOfDiskSpace = 22,

        /// <summary>
        /// Tells the user that the connection to the camera has been lost, and that the system
        /// is trying to re-establish the connection at an interval.
        /// </summary>
        CameraConnectionLost = 23,

        /// <summary>
        /// Issues a message that the operation has failed because of a problem inside the database.
        /// </summary>
        DatabaseFailed = 24,

        /// <summary>
        /// Tells the user that live view has been stopped because
        /// of no motion detected in the camera image
        /// </summary>
        LiveFeedStoppedCausedByNoMotion = 25,

        /// <summary>
        /// ImmerVision is enabled for this camera, but failed to initialize because of bad license data.
        /// </summary>
        ImmerVisionEnabledButFailedToInitialize = 32,

        // The texts of the image viewer's header and signals, which the SDK's image viewers show or
        // hide by these ids. Their numbers are not known from the source: they follow the ActiveX
        // viewer's own ids (33-37) so that a cast between the two never names another text.

        /// <summary> The camera name in the header.</summary>
        CameraName = 40,
        /// <summary> The image's time stamp.</summary>
        Timestamp = 41,
        /// <summary> The live indicator.</summary>
        LiveIndicator = 42,
        /// <summary> The message shown when there is no video.</summary>
        NoVideoErrorMessage = 43,
        /// <summary> The motion signal.</summary>
        Motion = 44,
        /// <summary> The playback indicator.</summary>
        PlaybackIndicator = 45,
        /// <summary> The connection state texts.</summary>
        ConnectionState = 46,
        /// <summary> The perspective (dewarping) indicator.</summary>
        PerspectiveIndicator = 47,
        /// <summary> The warnings shown while another user has the device exclusively.</summary>
        ExclusiveWarning = 48,
        ExclusiveWarning1 = 49,
        ExclusiveWarning2 = 50,
        /// <summary> The text shown when editing is not allowed.</summary>
        EditingNotAllowed = 51,
        /// <summary> Live video is frozen.</summary>
        Frozen = 52,
        /// <summary> Live video is stopped.</summary>
        Stopped = 53,
        /// <summary> The image information line.</summary>
        ImageInfo = 54,
        /// <summary> The new-image signal.</summary>
        NewImage = 55,
        /// <summary> The image is the master of a synchronized group.</summary>
        ImageMaster = 56,
        /// <summary> The title bar.</summary>
        TitleBar = 57,
        /// <summary> The event signal.</summary>
        EventOccurred = 58,
    };
}
