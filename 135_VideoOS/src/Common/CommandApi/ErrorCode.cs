namespace VideoOS.Common.CommandApi
{
    /// <summary>
    /// Error numbers that the management server sends in its faults (the fault code, or the number
    /// a VMO message is translated to), as the command service maps them to its exceptions.
    /// </summary>
    public enum ErrorCode
    {
        InternalOutsideTimeProfile = 50000,
        InternalUserUnauthorized = 51000,
        InternalDualAuthRequired = 51100,
        ApiServiceNotStarted = 52000,
        InternalSelfAuthorization = 54000,
        InternalAuthorizationUnauthorized = 54100,
        PtzPresetDuplicateName = 55001,
        PtzPresetUsedInPatrollingProfile = 55002,
        PtzPresetNoPermission = 55003,
        PtzPresetNameAsKeyNeedUsed = 55004,
        PtzPresetNotCreateableUpdateable = 55005,
    }
}
