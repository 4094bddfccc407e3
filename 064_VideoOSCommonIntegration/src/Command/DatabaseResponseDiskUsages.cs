/*
 * Reply that bundles several DatabaseResponseDiskUsage entries, one per archive or storage, under
 * a single operation, status and message. The success constructor stores the given array. The
 * failure constructor leaves the list null, and the internal constructor sets both the list and
 * the status.
 */
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Class representing disk usage of archives/storages
    /// </summary>
    [Serializable]
    [DataContract]
    public class DatabaseResponseDiskUsages : DatabaseResponse
    {
        /// <summary>
        /// Gets list of DatabaseResponseDiskUsage, one per archive/storage
        /// </summary>
        [DataMember]
        public DatabaseResponseDiskUsage[] DatabaseResponseDiskUsageList { get; private set; }

        public DatabaseResponseDiskUsages(DatabaseOperation databaseOperation, DatabaseResponseDiskUsage[] diskUsage) : base(databaseOperation)
        {
            // The array is kept by reference. Each entry carries its own status and message, so a
            // batch whose overall status is success can still hold failed entries.
            DatabaseResponseDiskUsageList = diskUsage;
        }

        /// <summary>
        /// DatabaseResponseDiskUsageList stays null here, not empty, so readers need a null check.
        /// </summary>
        public DatabaseResponseDiskUsages(DatabaseOperation databaseOperation, DatabaseResponseStatus status, string message) : base(databaseOperation, status, message)
        {
        }

        internal DatabaseResponseDiskUsages(DatabaseOperation databaseOperation, DatabaseResponseDiskUsage[] diskUsage, DatabaseResponseStatus status, string message) : base(databaseOperation, status, message)
        {
            DatabaseResponseDiskUsageList = diskUsage;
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
