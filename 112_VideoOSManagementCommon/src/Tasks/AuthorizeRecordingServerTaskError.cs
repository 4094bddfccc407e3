/*
 * Groups integer error codes for authorizing a recording server, one constant per failure case.
 */
namespace VideoOS.Management.Common.Tasks
{
    static public class AuthorizeRecordingServerTaskError
    {
        /// <summary>
        /// The six codes are consecutive and distinct, running from 60255 through 60260.
        /// </summary>
        public const int RecordingServerUnavailable = 60255;
        public const int RecordingServerNotSupported = 60256;
        public const int RecordingServerCommunicationTimeout = 60257;
        public const int LicenseInvalid = 60258; 
        public const int RecordingServerNotLicensed = 60259;
        public const int UnexpectedError = 60260;
    }
}
