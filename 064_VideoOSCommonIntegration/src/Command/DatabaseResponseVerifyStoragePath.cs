using System.Runtime.Serialization;
using System;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Response for the DatabaseOperation.VerifyStoragePath command.
    /// </summary>
    [Serializable]
    [DataContract]
    public class DatabaseResponseVerifyStoragePath : DatabaseResponse
    {
        /// <summary>
        /// Initializes a new instance of the DatabaseResponseVerifyStoragePath class
        /// </summary>
        public DatabaseResponseVerifyStoragePath(string fullPath)
            : base(DatabaseOperation.VerifyPath)
        {
            // This constructor carries the operation only, with no status or message; it is used
            // for a successful result that carries a path.
            FullPath = fullPath;
        }

        /// <summary>
        /// Serialized, so the path travels with the response.
        /// </summary>
        [DataMember]
        public string FullPath { get; private set; }

        /// <summary>
        /// Initializes a new instance of the DatabaseResponseVerifyStoragePath class
        /// </summary>
        public DatabaseResponseVerifyStoragePath(DatabaseResponseStatus status, string message)
            : base(DatabaseOperation.VerifyPath, status, message)
        {
            // Error results carry an empty string, never null, so readers need not check for null.
            FullPath = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the DatabaseResponse class for internal use only.
        /// </summary>
        internal DatabaseResponseVerifyStoragePath(string fullPath, DatabaseResponseStatus status, string message)
            : base(DatabaseOperation.VerifyPath, status, message)
        {
            // Sets both the path and the status, for internal callers only.
            FullPath = fullPath;
        }

        /// <inheritdoc/>
        public override void Accept(ICommonResponseVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            // Double dispatch: picks the Visit overload for DatabaseResponseVerifyStoragePath.
            visitor.Visit(this);
        }
    }
}
