using System;
using System.Security.Permissions;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.Hosting
{
    /// <summary>
    /// The UnknownUnregisterException exception is thrown when a problem trying to unregister is encountered
    /// and the Management Server did not return a valid SecureTunnel response.
    /// </summary>
    [Serializable]
    public class UnknownUnregisterException : SecureTunnelServerException
    {
        /// <summary>
        /// Original message that was deemed as invalid.
        /// </summary>
        public string OriginalResponse
        {
            get;
            private set;
        }

        #region Exception constructors

        ///<summary>
        /// Initializes a new instance of the <see cref="UnknownUnregisterException"/> class.
        ///</summary>
        public UnknownUnregisterException() : base()
        {
        }

        ///<summary>
        /// Initializes a new instance of the <see cref="UnknownUnregisterException"/> class.
        ///</summary>
        ///<param name="message">A message about the exception.</param>
        public UnknownUnregisterException(string message)
            : base(message)
        {
        }

        ///<summary>
        /// Initializes a new instance of the <see cref="UnknownUnregisterException"/> class.
        ///</summary>
        ///<param name="message">A message about the exception.</param>
        ///<param name="inner">The inner exception that is the cause of the current exception, or a null 
        /// reference (Nothing in Visual Basic) if no inner
        /// exception is specified.</param>
        public UnknownUnregisterException(string message, Exception inner)
            : base(message, inner)
        {
        }

        ///<summary>
        /// Initializes a new instance of the <see cref="UnknownUnregisterException"/> class.
        ///</summary>
        ///<param name="info">The <see cref="SerializationInfo"/> that holds the serialized
        /// object data about the exception being thrown.</param>
        ///<param name="context">The <see cref="StreamingContext"/> that contains contextual information
        /// about the source or destination.</param>
        protected UnknownUnregisterException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The key must match the one written in GetObjectData, or the response is lost when
            // the exception crosses a serialization boundary.
            OriginalResponse = info.GetString("OriginalResponse");
        }

        /// <summary>
        /// Sets the object info data.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                // The guard runs before any AddValue call, so a null info fails with this
                // exception instead of a NullReferenceException.
                throw new ArgumentNullException("info");
            }

            // The derived field is added before the base data is written; both land in the same
            // SerializationInfo, so the order has no effect on what is read back.
            info.AddValue("OriginalResponse", OriginalResponse);

            base.GetObjectData(info, context);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="UnknownUnregisterException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="originalResponse">Original message that was deemed as invalid</param>
        public UnknownUnregisterException(string message, string originalResponse)
            : base(message)
        {
            // Only this constructor sets OriginalResponse; the others leave it null, and null is
            // what gets serialized in that case.
            OriginalResponse = originalResponse;
        }
        #endregion
    }
}
