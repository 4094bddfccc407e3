/*
 * Numeric error codes for the replace-hardware task. Each code is an offset from
 * HardwareReplaceException, so ReplaceHardwareFailed is 60511 and UnknownError is 60521. Because
 * the class is internal, only code with access to this assembly's internals can name these
 * constants.
 */
namespace VideoOS.Management.Common.Tasks
{
    internal class ReplaceHardwareTaskError
    {
        // IDs should remain the same in the future
        public const int HardwareReplaceException = 60510;
        public const int ReplaceHardwareFailed = HardwareReplaceException + 1;
        public const int RecordingServerCommunicationNoResponse = HardwareReplaceException + 2;
        public const int RecordingServerUnavailable = HardwareReplaceException + 3;
        public const int RecordingServerNotSupported = HardwareReplaceException + 4;
        public const int RecordingServerCommunicationTimeout = HardwareReplaceException + 5;
        /// <summary>
        /// An alias, not a new code: it equals RecordingServerCommunicationTimeout at 60515, so a
        /// received 60515 cannot tell the two apart.
        /// </summary>
        public const int RecordingServerException = RecordingServerCommunicationTimeout;
        public const int RecordingServerUnknownError = HardwareReplaceException + 6;

        public const int HardwareNotFound = HardwareReplaceException + 7;
        public const int TooManyDevices_Delete = HardwareReplaceException + 8;
        public const int TooManyDevices_Disable = HardwareReplaceException + 9;
        public const int DriverUnknownError = HardwareReplaceException + 10;

        public const int UnknownError = HardwareReplaceException + 11;
    }
}
