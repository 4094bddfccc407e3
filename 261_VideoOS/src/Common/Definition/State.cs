namespace VideoOS.Common.Definition
{
    /// <summary>
    /// The state of a monitored item as the dashboard shows it. The first values are the state
    /// service's counter states (0 not available, 1 normal, 2 warning, 3 critical), so a state's
    /// number converts to it; a higher value is a worse state. Unknown stands above them and is
    /// not counted in the worst state of a tile.
    /// </summary>
    public enum State
    {
        NotAvailable = 0,
        Ok = 1,
        Warning = 2,
        Alert = Warning,
        Error = 3,
        Unknown = 4,
        Outside = 5,
        Done = 6,
        Paused = 7,
        Timeout = 8
    }

    /// <summary>
    /// The detailed state of a camera that its state's trigger value carries; the numbers are the
    /// recorder's device state counter values (0 when no state has come); Generating, which that
    /// counter lacks, follows them.
    /// </summary>
    public enum CameraState
    {
        NoConnection = 0,
        Ok = 1,
        DatabaseRepair = 3,
        Overflow = 4,
        WriteDatabaseError = 5,
        LicenseError = 6,
        ConnectionBroken = 7,
        Generating = 8
    }
}
