namespace VideoOS.Recorder
{
    /// <summary>
    /// The detail of a <see cref="PtzException"/>: why a PTZ command, session or patrolling request
    /// was refused. Its number is the sub code of the SOAP fault that the image server returns.
    /// </summary>
    public enum PtzErrorDetail
    {
        Failed = 0,
        CallFailed = 1,
        CommandNotSupported = 2,
        NotAuthorized = 3,
        NoPermission = 4,
        InsufficientPermission = 5,
        InsufficientRoleRights = 6,
        UserLittlePtzRight = 7,
        NotLicensed = 8,
        PtzLicenseMissing = 9,
        DeviceDoesNotExist = 10,
        PtzErrorNoSuchDevice = 11,
        DeviceNotStarted = 12,
        DeviceNotPtz = 13,
        DeviceNotPreset = 14,
        PtzErrorDeviceDoesNotSupportPtz = 15,
        PtzErrorContactingDevice = 16,
        DeviceAlreadyInUsePan = 17,
        ExclusivePTZLock = 18,
        PtzPriorityLessThanRequired = 19,
        PtzPriorityLessThanPatrolling = 20,
        PtzTokenInvalid = 21,
        NoSession = 22,
        PtzNoActiveSession = 23,
        PtzSessionFailing = 24,
        SessionExpired = 25,
        SessionStarting = 26,
        SessionPausing = 27,
        SessionNotExecuting = 28,
        WrongSessionState = 29,
        SessionBusyDoSomethingElse = 30,
        SessionLockedBySystem = 31,
        SessionLockedByOthers = 32,
        SessionNotReservedByUser = 33,
        OtherEndSessionIsActive = 34,
        PrevSessionNotInterruptible = 35,
        CannotPauseReservedSession = 36,
        ReleaseNonExistingSession = 37,
        CannotReleaseManualPTZ = 38,
        CannotReleaseOtherUsersSession = 39,
        CannotReleaseOtherUserSession = 40,
        NoPatrollingSession = 41,
        PatrolSchemaNotInitialized = 42
    }
}
