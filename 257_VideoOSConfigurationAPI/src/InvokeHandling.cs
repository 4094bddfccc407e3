/*
 * Holds integer error codes numbered 1 to 11 without gaps, grouped under a nested static class.
 */
namespace VideoOS.ConfigurationAPI
{
    public static class InvokeHandling
    {
        /// <summary>
        /// These are const, so their values are copied into every assembly that uses them;
        /// renumbering one needs those assemblies rebuilt.
        /// </summary>
        public static class AddHardwareErrorCodes
        {
            public const int RecordingServerNoDefaultStorage = 1;
            public const int RecordingServerCommunicationNoResponse = 2;
            public const int HardwareAlreadyAdded = 3;
            public const int RecordingServerUnavailable = 4;
            public const int RecordingServerNotSupported = 5;
            public const int RecordingServerCommunicationTimeout = 6;
            public const int RecordingServerUnknownError = 7;
            public const int RecordingServerException = 8;
            public const int HardwareSetupError = 9;
            public const int HardwareNotSupported = 10;
            public const int ConfigurationDatabaseError = 11;
        }
    }
}
