/*
 * Exception raised when a detected device does not exist. It carries the message resource VMO65016
 * and reports SqlErrorCode as its default error code through the AdministrationSubsystemException
 * base. The protected constructor lets the serialization framework rebuild the exception, as a
 * [Serializable] exception type needs. Callers can compare against the public SqlErrorCode
 * constant without creating an instance.
 */
namespace VideoOS.Management.Server
{
    using System;
    using System.Runtime.Serialization;
    using VideoOS.Management.Server.Properties;

    /// <summary>
    ///     Thrown when a detected device does not exist.
    /// </summary>
    [Serializable()]
    internal class DetectedDeviceNotExistException : AdministrationSubsystemException
    {
        /// <summary>
        ///     The SQL error code related to this exception.
        /// </summary>
        public const int SqlErrorCode = 65016;

        /// <summary>
        /// Initializes a new instance of the DetectedDeviceNotExistException class.
        /// </summary>
        public DetectedDeviceNotExistException()
            : base(VmoResources.VMO65016)
        {
        }

        /// <summary>
        ///     Constructs a new instance of the DetectedDeviceNotExistException class with serialized data.
        /// </summary>
        /// <param name="info">The System.Runtime.Serialization.SerializationInfo object containing serialized data for the exception instance.</param>
        /// <param name="context">The System.Runtime.Serialization.StreamingContext structure containing source and destination context information for the exception instance.</param>
        protected DetectedDeviceNotExistException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        ///     Gets the default error code for the type of exception that is being thrown.
        ///     The value is <b>SqlErrorCode</b>.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            // Subclasses that do not override this property keep reporting the same value.
            get { return SqlErrorCode; }
        }
    }
}
