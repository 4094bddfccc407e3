using System;

namespace VideoOS.ServerConfigurator.CertificateRegistration
{
    /// <summary>
    /// Container for the status values managed by the classes implementing interfaces here.
    /// The <related cref="StatusCode"/> can then be extended to fit any new needs.
    /// </summary>
    [Serializable]
    public class Status
    {
        /// <summary>
        /// The status code for this status object.
        /// </summary>
        public StatusCode StatusCode { get; }

        /// <summary>
        /// The constructor is private, so instances come only from SuccessStatus or ErrorStatus.
        /// </summary>
        private Status(StatusCode statusCode)
        {
            StatusCode = statusCode;
        }

        /// <summary>
        /// Use this to create a new <Related cref="Status"/> object with a successfull status code.
        /// </summary>
        /// <returns>A success status object.</returns>
        public static Status SuccessStatus()
        {
            // Each call allocates a new instance, so statuses should be compared by StatusCode and
            // never by reference.
            return new Status(StatusCode.Success);
        }

        /// <summary>
        /// Use this to create a new <Related cref="Status"/> object with an error statuscode.
        /// </summary>
        /// <returns>An error status object.</returns>
        public static Status ErrorStatus(StatusCode statusCode)
        {
            // No check is made that the code is an error, so ErrorStatus(StatusCode.Success) gives
            // a success status.
            return new Status(statusCode);
        }
    }
}
