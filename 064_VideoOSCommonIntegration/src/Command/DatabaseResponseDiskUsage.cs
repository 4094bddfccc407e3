/*
 * Reply describing disk usage for one storage or device. It holds used and available byte counts
 * and, depending on the constructor, the storage, the recorder and an online flag. Id holds
 * whichever object was queried. The success constructors leave the status at Success with an empty
 * message. The failure constructors take an explicit status and message and leave the byte counts
 * at zero. The internal constructor sets every field at once. Instances are also gathered into
 * DatabaseResponseDiskUsages.
 */
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Disk usage information
    /// </summary>
    [Serializable]
    [DataContract]
    public class DatabaseResponseDiskUsage : DatabaseResponse
    {
        /// <summary>
        /// Gets storage ID or device ID, depending on what was queried
        /// </summary>
        [DataMember]
        public Guid Id { get; private set; }

        /// <summary>
        /// Gets recorder id
        /// </summary>
        [DataMember]
        public Guid RecorderId { get; private set; }

        /// <summary>
        /// Gets whether the storage is online
        /// </summary>
        [DataMember]
        public bool IsOnline { get; private set; }

        /// <summary>
        /// Gets storage id
        /// </summary>
        [DataMember]
        public Guid StorageId { get; private set; }

        /// <summary>
        /// Gets the used disk space in bytes
        /// </summary>
        [DataMember]
        public ulong UsedSpace { get; private set; }

        /// <summary>
        /// Gets the total disk space in bytes
        /// </summary>
        [DataMember]
        public ulong AvailableSpace {get; private set; }

        /// <summary>
        /// Short success form. StorageId is set to Guid.Empty, while RecorderId and IsOnline keep
        /// their defaults of Guid.Empty and false.
        /// </summary>
        public DatabaseResponseDiskUsage(
            DatabaseOperation databaseOperation,
            Guid id,
            ulong usedSpace,
            ulong availableSpace
            ) : base(databaseOperation)
        {
            Id = id;
            StorageId = Guid.Empty;
            UsedSpace = usedSpace;
            AvailableSpace = availableSpace;
        }

        /// <summary>
        /// Full success form. Unlike the short form, it records which storage and recorder the
        /// figures belong to and whether the storage is online.
        /// </summary>
        public DatabaseResponseDiskUsage(
            DatabaseOperation databaseOperation,
            Guid id,
            ulong usedSpace,
            ulong availableSpace,
            Guid storageId,
            Guid recorderId,
            bool isOnline
            ) : base(databaseOperation)
        {
            Id = id;
            StorageId = storageId;
            UsedSpace = usedSpace;
            AvailableSpace = availableSpace;
            RecorderId = recorderId;
            IsOnline = isOnline;
        }

        /// <summary>
        /// Failure form. UsedSpace and AvailableSpace stay 0 and IsOnline stays false, so a zero
        /// reading does not by itself mean an empty disk; check Status first.
        /// </summary>
        public DatabaseResponseDiskUsage(
            DatabaseOperation databaseOperation,
            Guid id,
            DatabaseResponseStatus status,
            string message
            ) : base(databaseOperation, status, message)
        {
            Id = id;
            StorageId = Guid.Empty;
        }

        /// <summary>
        /// Same as the failure form above, but keeps the storage id so the failure can be tied to a
        /// storage.
        /// </summary>
        public DatabaseResponseDiskUsage(
            DatabaseOperation databaseOperation,
            Guid id,
            DatabaseResponseStatus status,
            string message,
            Guid storageId) : base(databaseOperation, status, message)
        {
            Id = id;
            StorageId = storageId;
        }

        /// <summary>
        /// Sets every field, including status and message, so no value falls back to a default.
        /// </summary>
        internal DatabaseResponseDiskUsage(
            DatabaseOperation databaseOperation, 
            Guid id,
            ulong usedSpace,
            ulong availableSpace,
            DatabaseResponseStatus status,
            string message,
            Guid storageId,
            Guid recorderId,
            bool isOnline
            ) : base(databaseOperation, status, message)
        {
            Id = id;
            RecorderId = recorderId;
            StorageId = storageId;
            UsedSpace = usedSpace;
            AvailableSpace = availableSpace;
            IsOnline = isOnline;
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
