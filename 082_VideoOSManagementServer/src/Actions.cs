namespace VideoOS.Management.Server.Actions
{
    /// <summary>
    /// Security actions that apply to every security namespace (the ids that the other checks of
    /// the server pass as "GENERIC_READ" and "GENERIC_WRITE").
    /// </summary>
    internal static class Generic
    {
        internal const string Read = "GENERIC_READ";
        internal const string Write = "GENERIC_WRITE";
    }

    /// <summary>
    /// Security actions of the recording server namespace ("ADMIN_HARDWARE" and "DELETE", as the
    /// hardware task providers and Task's recorder deletion check them).
    /// </summary>
    internal static class RecordingServer
    {
        internal const string AdminHardware = "ADMIN_HARDWARE";
        internal const string Delete = "DELETE";
    }
}
