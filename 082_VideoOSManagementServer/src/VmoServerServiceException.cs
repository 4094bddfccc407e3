using System;
using System.Runtime.Serialization;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The exception that VmoExceptionFactory creates for a VMO error code; the factory sets
    /// ErrorCode and MessageParameters.
    /// </summary>
    [Serializable]
    public class VmoServerServiceException : VmoServiceException
    {
        /// <summary>
        /// Error code when the factory set none.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get { return -1; }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Exception message</param>
        public VmoServerServiceException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="message">Exception message</param>
        /// <param name="innerException">underlying exception</param>
        public VmoServerServiceException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// The exception for a database error that a procedure raised: its number is the error code.
        /// </summary>
        protected VmoServerServiceException(VideoOS.Utilities.Database.DatabaseException ex, VideoOS.Utilities.Database.DatabaseError databaseError)
            : base(ex.Message, databaseError.Number, ex)
        {
        }

        /// <summary>
        /// The exception for a VMO error message that a device reported (a marked data device fault).
        /// </summary>
        public static VmoServerServiceException CreateFromVmoErrorMessage(string message)
        {
            return new VmoServerServiceException(message);
        }

        /// <summary>
        /// Deserialization ctr
        /// </summary>
        protected VmoServerServiceException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
