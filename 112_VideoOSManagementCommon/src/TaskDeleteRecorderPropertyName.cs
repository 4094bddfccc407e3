/*
 * Key strings for delete-recorder task properties; RecordingServerId here is "recordingServerId",
 * unlike the delete-recording-server keys.
 */
namespace VideoOS.Management.Common
{
    public static class TaskDeleteRecorderPropertyName
    {
        public const string Target = "target";
		public const string RecordingServerId = "recordingServerId";
        public const string RecordingServerName = "recordingServerName";
    }
}
