/*
 * Reply to a database operation that returns archive data: an archive id and an opaque byte
 * payload, added to the operation, status and message from DatabaseResponse. The public
 * constructors build either a success that carries data or a status-and-message reply with no
 * payload. The internal constructor sets everything at once. Visitors reach it through Accept and
 * AcceptAsync.
 */
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Command for archive information
    /// </summary>
    [Serializable]
    [DataContract]
    public class DatabaseResponseArchiveInformation : DatabaseResponse
    {
        /// <summary>
        /// Gets archive ID
        /// </summary>
        [DataMember]
        public Guid ID { get; private set; }

        /// <summary>
        /// Gets archive information
        /// </summary>
        [DataMember]
        public byte[] ArchiveInfo { get; private set; }

        /// <summary>
        /// Initialize the command
        /// </summary>
        public DatabaseResponseArchiveInformation(DatabaseOperation databaseOperation, Guid id, byte[] archiveInfo) : base(databaseOperation)
        {
            // Status stays Success with an empty message from the base constructor. The array is
            // kept by reference.
            ID = id;
            ArchiveInfo = archiveInfo;
        }

        /// <summary>
        /// Initialize the command
        /// </summary>
        public DatabaseResponseArchiveInformation(DatabaseOperation databaseOperation, Guid id, DatabaseResponseStatus status, string message) : base(databaseOperation, status, message)
        {
            // ArchiveInfo is left null, so readers must check it whenever this form was used.
            ID = id;
        }

        /// <summary>
        /// Sets payload, status and message together, so a reply can carry data alongside a warning
        /// or error status.
        /// </summary>
        internal DatabaseResponseArchiveInformation(DatabaseOperation databaseOperation, Guid id, byte[] archiveInfo, DatabaseResponseStatus status, string message) : base(databaseOperation, status, message)
        {
            ID = id;
            ArchiveInfo = archiveInfo;
        }

        /// <summary>
        /// Accept a visitor to this command.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override void Accept(ICommonResponseVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            visitor.Visit(this);
        }

        /// <summary>
        /// Async version of the Accept method. 
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override async Task AcceptAsync(ICommonResponseVisitorAsync visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            await visitor.Visit(this);
        }
    }
}
