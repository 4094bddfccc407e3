using System.Runtime.Serialization;
using System;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Response for the DatabaseOperation.VerifyNewArchivePath command.
    /// </summary>
    [Serializable]
    [DataContract]
    public class DatabaseResponseVerifyNewArchivePath : DatabaseResponse
    {
        /// <summary>
        /// Initializes a new instance of the DatabaseResponseVerifyNewArchivePath class
        /// </summary>
        public DatabaseResponseVerifyNewArchivePath(string fullPath)
            : base(DatabaseOperation.VerifyNewArchivePath)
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
        /// Initializes a new instance of the DatabaseResponseVerifyNewArchivePath class
        /// </summary>
        public DatabaseResponseVerifyNewArchivePath(DatabaseResponseStatus status, string message)
            : base(DatabaseOperation.VerifyNewArchivePath, status, message)
        {
            // Error results carry an empty string, never null, so readers need not check for null.
            FullPath = string.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the DatabaseResponseVerifyNewArchivePath class for internal use only.
        /// </summary>
        internal DatabaseResponseVerifyNewArchivePath(string fullPath, DatabaseResponseStatus status, string message)
            : base(DatabaseOperation.VerifyNewArchivePath, status, message)
        {
            // Sets both the path and the status, for internal callers only.
            FullPath = fullPath;
        }

        /// <inheritdoc/>
        public override void Accept(ICommonResponseVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            // Double dispatch: picks the Visit overload for DatabaseResponseVerifyNewArchivePath.
            visitor.Visit(this);
        }
    }
}
