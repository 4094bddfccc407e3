using System.Runtime.Serialization;
using System;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Response for the DatabaseOperation.CreateStorage command.
    /// </summary>
    [Serializable]
    [DataContract]
    public class DatabaseResponseCreateStorage : DatabaseResponse
    {
        /// <summary>
        /// Initializes a new instance of the DatabaseResponseCreateStorage class
        /// </summary>
        public DatabaseResponseCreateStorage()
            : base(DatabaseOperation.CreateStorage)
        {
        }

        /// <summary>
        /// Initializes a new instance of the DatabaseResponseCreateStorage class
        /// </summary>
        public DatabaseResponseCreateStorage(DatabaseResponseStatus status, string message)
            : base(DatabaseOperation.CreateStorage, status, message)
        {
        }

        /// <inheritdoc/>
        public override void Accept(ICommonResponseVisitor visitor)
        {
            // A null visitor is rejected before dispatch.
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            // Double dispatch: picks the Visit overload for DatabaseResponseCreateStorage.
            visitor.Visit(this);
        }
    }
}
