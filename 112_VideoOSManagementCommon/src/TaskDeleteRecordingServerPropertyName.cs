/*
 * Delete-recording-server task keys; here the RecordingServerId key string is "idRecorder".
 */
namespace VideoOS.Management.Common
{
	public static class TaskDeleteRecordingServerPropertyName
    {
        public const string Target = "target";
		public const string RecordingServerId = "idRecorder";
    }
}
