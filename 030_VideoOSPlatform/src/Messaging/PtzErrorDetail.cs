namespace VideoOS.Platform.Messaging
{
    /// <summary>
    /// Detailed error code.
    /// </summary>
    public enum PtzErrorDetail
    {
        /// <summary>
        /// There is no problem.
        /// </summary>
        None = 0,

        /// <summary>
        /// Device is not found. The device might have been removed from the recording server.
        /// </summary>
        DeviceNotFound = 1,

        /// <summary>
        /// Device is not ready. There could be multiple reasons, e.g. the device is not running,
        /// the driver has not yet registered the device successfully (process such as driver initiation).
        /// You could try to retry the operation in these cases.
        /// </summary>
        DeviceNotReady = 2,

        /// <summary>
        /// The device is not a pan-tilt-zoom device.
        /// </summary>
        PtzNotSupported = 10,

        /// <summary>
        /// The device does not have Preset positions defined.
        /// </summary>
        PresetNotSupported = 11,

        /// <summary>
        /// The priority of the session is too low.
        /// </summary>
        PtzRequestPriorityTooLow = 20,

        /// <summary>
        /// One client is spamming the queue of PTZ requests. It is not safe to accept more requests from this client
        /// </summary>
        PtzRequestQueueTooLong = 21,

        /// <summary>
        /// It does not contain a session id, and there is currently no session running on the device.
        /// </summary>
        PtzSessionNoneActive = 30,

        /// <summary>
        /// The session id does not match the current session's id.
        /// </summary>
        PtzSessionNotActive = 31,

        /// <summary>
        /// The session ID is provided, which means timeout is provided, but there is currently no session.
        /// </summary>
        PtzSessionAlreadyStarted = 32,

        /// <summary>
        /// There's no session running, so it's not possible to stop the session.
        /// </summary>
        PtzSessionNotRunning = 33,

        /// <summary>
        /// There is currently no Patrolling session.
        /// </summary>
        PatrollingNoSession = 40,
 
        /// <summary>
        /// A request to resume patrolling was sent when the patrolling wasn't paused.
        /// </summary>
        PatrollingResumedWhileNotPaused = 41,
 
        /// <summary>
        /// A request to release or interrupt a session was sent while no session had been started.
        /// </summary>
        PatrollingSessionAttemptedReleased = 42,

        /// <summary>
        /// Tried to take control with less priority than current patrolling session.
        /// </summary>
        PatrollingSessionHasHigherPriority = 43,

        /// <summary>
        /// Patrolling schema is not found or not valid. The schema might have been deleted, or the preset positions
        /// are deleted on the camera.
        /// </summary>
        PatrollingSchemaNotFound = 50,

        /// <summary>
        /// The user has not been granted the permission to control PTZ feature of the device.
        /// </summary>
        InsufficientPermission = 60,

        /// <summary>
        /// The PTZ camera is already reserved by other user's session.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1700:DoNotNameEnumValuesReserved", Justification = "This is out chosen terminology")]
        AlreadyReserved = 70,

        /// <summary>
        /// Tried to start a session when there already was one started by either the same or another client.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1700:DoNotNameEnumValuesReserved", Justification = "This is out chosen terminology")]
        PtzSessionIsReserved = 80,

        /// <summary>
        /// Patrolling session released as there is a manual PTZ request with the same priority coming from a different client.
        /// </summary>
        OtherUserManualSessionAttemptedReleased = 90,

        /// <summary>
        /// A driver error while starting patrolling, which the admin add-in's patrolling tab (080) tests for;
        /// this build's own value: nothing in this version (the recorder, 221) sends it.
        /// </summary>
        MiscDriverError = 100
    }
}
