using System;
using System.Runtime.Serialization;

namespace VideoOS.GisMapSharedData.CommandExceptions
{
    /// <summary>
    /// Thrown when an error occurs running a map set command
    /// Inherit to add new error reasons!
    /// </summary>
    [MapCommandException("Unknown")]
    [Serializable]
    public class MapCommandException : Exception
    {
        /// <summary>
        /// Set by every constructor. For types restored by deserialization it comes from the
        /// "ErrorReason" entry, so it can be null if that entry was stored as null.
        /// </summary>
        private string _errorReason;

        /// <summary>
        /// Creates a new instance of a <see cref="MapCommandException"/>.
        /// </summary>
        public MapCommandException()
            : base(MapCommandErrorReason.Unknown)
        {
            // The no-argument form uses the Unknown reason text as both the message and the
            // reason.
            this._errorReason = MapCommandErrorReason.Unknown;
        }

        /// <summary>
        /// Creates a new instance of a <see cref="MapCommandException"/>.
        /// </summary>
        /// <param name="errorDescription">The description of the error.</param>
        public MapCommandException(string errorDescription)
            : base(errorDescription)
        {
            this._errorReason = MapCommandErrorReason.Unknown;
        }

        /// <summary>
        /// Creates a new instance of a <see cref="MapCommandException"/>.
        /// </summary>
        /// <param name="errorDescription">The description of the error.</param>
        /// <param name="innerException">The exception that occured and made this exception.</param>
        public MapCommandException(string errorDescription, Exception innerException)
            : base(errorDescription, innerException)
        {
            this._errorReason = MapCommandErrorReason.Unknown;
        }

        /// <summary>
        /// Creates a new instance of a <see cref="MapCommandException"/>.
        /// </summary>
        /// <param name="errorDescription">The description of the error.</param>
        /// <param name="errorReason">The reason for the error.</param>
        public MapCommandException(string errorDescription, string errorReason)
            : base(errorDescription)
        {
            // The reason is stored as given, with no check against MapCommandErrorReason, so null
            // or unlisted strings pass through.
            this._errorReason = errorReason;
        }

        /// <summary>
        /// Creates a new instance of a <see cref="MapCommandException"/>.
        /// </summary>
        /// <param name="errorDescription">The description of the error.</param>
        /// <param name="errorReason">The reason for the error.</param>
        /// <param name="innerException">The exception that occured and made this exception.</param>
        public MapCommandException(string errorDescription, string errorReason, Exception innerException)
            : base(errorDescription, innerException)
        {
            this._errorReason = errorReason;
        }

        /// <summary>
        /// Serialization constructor
        /// </summary>
        protected MapCommandException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            if (info == null)
            {
                // Throws ArgumentException rather than ArgumentNullException, matching
                // GetObjectData below.
                throw new ArgumentException("Argument is null", "info");
            }

            // Reads the value written by GetObjectData. A stream without an "ErrorReason" entry
            // makes GetString throw SerializationException.
            this._errorReason = info.GetString("ErrorReason");
        }

        /// <summary>
        /// The description of the error.
        /// </summary>
        /// <remarks>Property supplied for backwards compatibility</remarks>
        public string ErrorDescription
        {
            get
            {
                // Message may hold either a free description or the reason text, depending on the
                // constructor used.
                return base.Message;
            }
        }

        /// <summary>
        /// The reason for the error (a single string)
        /// </summary>
        public string ErrorReason
        {
            get
            {
                return _errorReason;
            }
        }

        /// <summary>
        /// Adds a new name, value pair to the exception
        /// </summary>
        /// <param name="key">The key of the new data entry</param>
        /// <param name="value">The value of the new data entry</param>
        protected void AddData(string key, string value)
        {
            // The indexer overwrites an existing key, so adding the same key twice keeps the last
            // value instead of throwing.
            this.Data[key] = value;
        }

        /// <summary>
        /// Tries to get a data entry for the key
        /// </summary>
        /// <param name="key">The key of the data entry</param>
        /// <param name="value">The value of the data entry</param>
        /// <returns>True if the entry was there</returns>
        protected bool TryGetData(string key, out string value)
        {
            value = null;
            if (this.Data.Contains(key))
            {
                // The cast assumes every value stored under the key is a string, which holds for
                // entries written by AddData. A non-string value stored under the same key through
                // Data would throw InvalidCastException.
                value = (string)this.Data[key];
                return true;
            }
            return false;
        }

        /// <summary>
        /// When overridden in a derived class, sets the <see
        ///     cref="T:System.Runtime.Serialization.SerializationInfo" /> with
        ///     information about the exception.
        /// </summary>
        /// <param name="info">
        /// The <see
        ///     cref="T:System.Runtime.Serialization.SerializationInfo" />
        /// that holds the serialized
        ///     object data about the exception being thrown.
        /// </param>
        /// <param name="context">
        /// The <see
        ///     cref="T:System.Runtime.Serialization.StreamingContext" />
        /// that contains
        ///     contextual information about the source or destination.
        /// </param>
        /// <exception cref="T:System.ArgumentException"><paramref name="info" />
        /// is null.
        /// </exception>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentException("Argument is null", "info");
            }
            // The base data is written first, then ErrorReason is appended. The serialization
            // constructor reads the same key name.
            base.GetObjectData(info, context);
            // The key must match the "ErrorReason" name read by the serialization constructor, or
            // round-tripping fails.
            info.AddValue("ErrorReason", this._errorReason);
        }
    }
}
