using System;
using System.Linq;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.Media
{
    /// <summary>
    /// Exception for use by plugins in Media Storage. Can distinguish retry from
    /// failure and optionally force delay between retries.
    /// </summary>
    [Serializable]
    public class MediaStorageReaderException : Exception
    {
        /// <summary>
        /// Called when an error occurs inside a MediaStorageReader. If the MediaStorageReader Sdk expects a retry for
        /// the next GOP, this will be true.
        /// </summary>
        public bool WaitOnRetry { get; private set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        public MediaStorageReaderException()
        { }

        /// <summary>
        /// Constructor.
        /// </summary>
        public MediaStorageReaderException(string message) 
            : base(message)
        { }

        /// <summary>
        /// Constructor.
        /// </summary>
        public MediaStorageReaderException(string message, bool waitOnRetry)
            : base(message)
        {
            // The other constructors leave WaitOnRetry false.
            WaitOnRetry = waitOnRetry;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public MediaStorageReaderException(string message, Exception inner)
            : base(message, inner)
        { }

        /// <summary>
        /// Constructor.
        /// </summary>
        public MediaStorageReaderException(string message, Exception inner, bool waitOnRetry)
            : base(message, inner)
        {
            WaitOnRetry = waitOnRetry;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        protected MediaStorageReaderException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Reads the same key GetObjectData writes, so the two names must stay in step.
            this.WaitOnRetry = info.GetBoolean("WaitOnRetry");
        }

        /// <summary>
        /// Implemented for Serializable support.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            // Added before the base call, which writes the standard exception fields.
            info.AddValue("WaitOnRetry", this.WaitOnRetry);

            base.GetObjectData(info, context);
        }

    }
}
