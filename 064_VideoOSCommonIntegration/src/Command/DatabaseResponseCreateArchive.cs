using System.Runtime.Serialization;
using System;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Response for the DatabaseOperation.CreateArchive command.
    /// </summary>
    [Serializable]
    [DataContract]
    public class DatabaseResponseCreateArchive : DatabaseResponse
    {
        /// <summary>
        /// Initializes a new instance of the DatabaseResponseCreateArchive class
        /// </summary>
        public DatabaseResponseCreateArchive()
            : base(DatabaseOperation.CreateArchive)
        {
        }

        /// <summary>
        /// Initializes a new instance of the DatabaseResponseCreateArchive class
        /// </summary>
        public DatabaseResponseCreateArchive(DatabaseResponseStatus status, string message)
            : base(DatabaseOperation.CreateArchive, status, message)
        {
        }

        /// <inheritdoc/>
        public override void Accept(ICommonResponseVisitor visitor)
        {
            // A null visitor is rejected before dispatch.
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            // Double dispatch: picks the Visit overload for DatabaseResponseCreateArchive.
            visitor.Visit(this);
        }
    }
}
