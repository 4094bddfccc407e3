namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// AddHardware is pinned to 0 and the rest follow in order, so inserting a member shifts every
    /// later value; add new members only at the end.
    /// </summary>
    public enum TaskType
    {
        AddHardware=0,
        DeleteStorage,
        MoveStorage,
        DeleteArchive,
        MoveArchive,
        TruncateDeviceStorage,
        MoveDevice,
        SetEncryptionMethod,
        SetEncryptionPassword,
        Archiving,
        Repairing,
        MoveHardware,
        ActivateLicense,
        HardwareScan,
        HardwareScanExpress,
        DeleteHardware,
        ChangeHardwarePassword,
        UpdateHardware,
        FirmwareUpgrade,
        AddIdpAdmin,
        DeleteIdpAdmin,
        DeleteIdpUser,
        GetDevicePresets,
        ReplaceHardware,
        DeleteRecorder,
        // Values the recording server (221) uses; appended so that the numbers above stay.
        MountArchive,
        UnmountArchive,
        EmptyDevice,
        VerifyStorage,
        ResetStorage,

        // The names under which the server's task commands and handlers set some of the types above.
        ArchivingDatabase = Archiving,
        RepairingDatabase = Repairing,
        AddIdPAdmin = AddIdpAdmin,
        AddIdpAdministrator = AddIdpAdmin,
        DeleteIdPAdmin = DeleteIdpAdmin,
        DeleteIdpAdministrator = DeleteIdpAdmin,
        DeleteIdPUser = DeleteIdpUser,
    }

}
