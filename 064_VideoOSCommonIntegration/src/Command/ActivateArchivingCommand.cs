using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// The ActivateArchivingCommand class requests manual start of a given archive storage.
    /// </summary>
    [Serializable]
    [DataContract]
    public class ActivateArchivingCommand : CommonCommandBase
    {
        /// <summary>
        /// Gets the archive storage id.
        /// </summary>
        [DataMember]
        public Guid ArchiveStorageId { get; private set; }

        /// <summary>
        /// Initializes a new instance of the ActivateArchivingCommand class.
        /// </summary>
        /// <param name="archiveStorageId">The archive storage id.</param>
        public ActivateArchivingCommand(Guid archiveStorageId)
        {
            // The id is stored unchecked; an empty GUID is passed on as is.
            ArchiveStorageId = archiveStorageId;
        }

        /// <summary>
        /// Accepts a command visitor by invoking its Visit method.
        /// </summary>
        /// <param name="visitor">The command visitor accepting the command.</param>
        public override void Accept(ICommandVisitor visitor)
        {
            // Null visitors are rejected before dispatch so the failure names the argument.
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
            visitor.Visit(this);
        }

        /// <summary>
        /// Accepts a command visitor by invoking its Visit method.
        /// </summary>
        /// <param name="visitor">The command visitor accepting the command.</param>
        public override async Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
            // In an async method this exception is delivered through the returned task rather than
            // thrown synchronously.
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            await visitor.Visit(this);
        }
    }
}
