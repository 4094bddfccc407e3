/*
 * Holds the idRecorder key, also used by the repairing and truncate tasks.
 */
namespace VideoOS.Management.Common
{
    public static class TaskRecordingServerPropertyName
    {
        public const string RecordingServerId = "idRecorder";
    }
}
