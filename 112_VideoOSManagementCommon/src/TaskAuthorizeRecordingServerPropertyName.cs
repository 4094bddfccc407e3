/*
 * Groups three string constants naming the target, recording server id and recording server name
 * properties.
 */
namespace VideoOS.Management.Common
{ 
    static public class TaskAuthorizeRecordingServerPropertyName
    {
        public const string Target = "target";
        public const string RecordingServerId = "recordingServerId";
        public const string RecordingServerName = "recordingServerName";
    }
}
