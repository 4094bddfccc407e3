namespace VideoOS.Management.Server.TaskSecurityProviders
{
    /// <summary>
    /// The task properties that the task security providers read: the ids of the recording server and the
    /// hardware a task acts on, named as the tasks' other id properties are ("idRecorder" in Task, "idDevice" in
    /// the device task results).
    /// </summary>
    internal static class Keys
    {
        public const string RecordingServerId = "idRecorder";
        public const string HardwareId = "idHardware";
    }
}
