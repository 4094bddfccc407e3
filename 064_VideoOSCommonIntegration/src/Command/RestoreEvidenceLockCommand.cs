namespace VideoOS.Common.Integration.Command
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.Serialization;

    /// <summary>
    /// Data class describing restore information
    /// </summary>
    [DataContract]
    [Serializable]
    public class EvidenceLockRestoreData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EvidenceLockRestoreData"/> class.
        /// </summary>
        /// <param name="retentionId"></param>
        /// <param name="header">Evidence lock name</param>
        /// <param name="userName">User who created the lock (AddedBy)</param>
        /// <param name="startDate">Start time</param>
        /// <param name="endDate">End time</param>
        /// <param name="expiryDate">Retention Time</param>
        public EvidenceLockRestoreData(
            string retentionId,
            string header,
            string userName,
            DateTime startDate,
            DateTime endDate,
            DateTime expiryDate)
        {
            // Devices and StickerSizes always start empty and non-null, so Size is 0 until sizes
            // are added.
            RetentionId = retentionId;
            Header = header;
            UserName = userName;
            StartDate = startDate;
            EndDate = endDate;
            ExpiryDate = expiryDate;
            Devices = new Collection<string>();
            StickerSizes = new StickerSizeCollection();
        }

        public EvidenceLockRestoreData(
            ICollection<string> devices,
            string retentionId,
            string header,
            string userName,
            DateTime startDate,
            DateTime endDate,
            DateTime expiryDate,
            IEnumerable<StickerSize> stickerSizes) : this(retentionId, header, userName, startDate, endDate, expiryDate)
        {
            // Replaces the empty collection with the caller's own collection without copying it.
            // AddDevice then writes into the caller's collection and fails if that collection is
            // read-only.
            Devices = devices;
            // The sizes are added to the collection created by the chained constructor, not stored
            // by reference.
            StickerSizes.AddRange(stickerSizes);
        }

        /// <summary>
        /// Gets the retention id.
        /// </summary>
        /// <value>Represents a reference id in the database.</value>
        [DataMember]
        public string RetentionId { get; private set; }

        /// <summary>
        /// Gets the header.
        /// </summary>
        /// <value>The header.</value>
        [DataMember]
        public string Header { get; private set; }

        /// <summary>
        /// Gets the name of the user.
        /// </summary>
        /// <value>The name of the user.</value>
        [DataMember]
        public string UserName { get; private set; }

        /// <summary>
        /// Gets the start date.
        /// </summary>
        /// <value>The start date.</value>
        [DataMember]
        public DateTime StartDate { get; private set; }

        /// <summary>
        /// Gets the end date.
        /// </summary>
        /// <value>The end date.</value>
        [DataMember]
        public DateTime EndDate { get; private set; }

        /// <summary>
        /// Gets the expiry date.
        /// </summary>
        /// <value>The expiry date.</value>
        [DataMember]
        public DateTime ExpiryDate { get; private set; }

        /// <summary>
        /// Returns the cummulated size for the lock combining the size of all of all devices
        /// </summary>
        /// <returns>Combined size for all devices</returns>
        public long Size
        {
            // Recalculated on every read, not cached. For example, sizes of 100 and 250 give 350,
            // and no stickers give 0. Enumerable.Sum over long values throws OverflowException if
            // the total goes past long.MaxValue.
            get { return StickerSizes.Sum(ss => ss.Size); }
        }

        /// <summary>
        /// Gets the restore data.
        /// </summary>
        /// <value>The restore data.</value>
        [DataMember]
        public ICollection<string> Devices { get; private set; }

        [DataMember]
        public StickerSizeCollection StickerSizes { get; private set; }

        /// <summary>
        /// Adds the device.
        /// </summary>
        /// <param name="device">The device.</param>
        public void AddDevice(string device)
        {
            // Adds to whatever collection Devices currently holds, so duplicates are kept and a
            // read-only collection throws.
            this.Devices.Add(device);
        }
    }


    /// <summary>
    /// A command class
    /// </summary>
    [DataContract]
    [Serializable]
    public class RestoreEvidenceLockCommand : CommonCommandBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RestoreEvidenceLockCommand"/> class.
        /// </summary>
        /// <param name="restoreData">The restore data.</param>
        public RestoreEvidenceLockCommand(EvidenceLockRestoreData[] restoreData)
        {
            // Collection wraps the array instead of copying it, so later writes to the array show
            // up in RestoreData. Add and Remove throw NotSupportedException because an array has a
            // fixed size. A null array throws ArgumentNullException.
            this.RestoreData = new Collection<EvidenceLockRestoreData>(restoreData);
        }

        public RestoreEvidenceLockCommand()
        {
            // Produces an empty collection that can grow, unlike the one built over an array.
            this.RestoreData = new Collection<EvidenceLockRestoreData>();
        }
        
        /// <summary>
        /// Gets the restore data.
        /// </summary>
        /// <value>The restore data.</value>
        [DataMember]
        public Collection<EvidenceLockRestoreData> RestoreData { get; private set; }

        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override void Accept(ICommandVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }

            // Dispatches to the Visit overload for RestoreEvidenceLockCommand.
            visitor.Visit(this);
        }

        /// <summary>
        /// Invokes the <see cref="ICommonCommandVisitorAsync.Visit(RestoreEvidenceLockCommand)" /> method.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override async System.Threading.Tasks.Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
            await visitor.Visit(this);
        }

        /// <summary>
        /// Resets the restore data.
        /// </summary>
        /// <param name="collection">Sets up the datacollection for general operation.</param>
        public void ResetRestoreData(Collection<EvidenceLockRestoreData> collection)
        {
            // Replaces the whole collection without copying, and null is accepted as given.
            RestoreData = collection;
        }
    }

    /// <summary>
    /// Response class to RestoreEvidenceLockCommand
    /// </summary>
    [DataContract]
    public class ResponseRestoreEvidenceLock : CommonResponseBase
    {
        /// <summary>
        /// Gets the restore data.
        /// </summary>
        /// <value>The restore data.</value>
        [DataMember]
        public Collection<EvidenceLockRestoreData> RestoreData { get; private set; }

        /// <summary>
        /// Gets the status.
        /// </summary>
        /// <value>The status.</value>
        [DataMember]
        public RestoreEvidenceLockResponseStatus Status { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResponseRestoreEvidenceLock"/> class.
        /// </summary>
        /// <param name="status">The status.</param>
        public ResponseRestoreEvidenceLock(RestoreEvidenceLockResponseStatus status)
        {
            Status = status;
            // Always non-null, so a status-only response still has an empty RestoreData to
            // enumerate.
            RestoreData = new Collection<EvidenceLockRestoreData>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResponseRestoreEvidenceLock"/> class.
        /// </summary>
        /// <param name="status">The status.</param>
        /// <param name="restoreDataRestore">The restore data restore.</param>
        public ResponseRestoreEvidenceLock(RestoreEvidenceLockResponseStatus status, Collection<EvidenceLockRestoreData> restoreDataRestore)
        {
            // Keeps the caller's collection by reference, and a null argument stays null.
            RestoreData = restoreDataRestore;
            Status = status;
        }

        /// <summary>
        /// Returns a <see cref="T:System.String"></see> that represents the current <see cref="T:System.Object"></see>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"></see> that represents the current <see cref="T:System.Object"></see>.
        ///   </returns>
        public override string ToString()
        {
            // Only the type name is written, so the status and restore data never appear in this
            // text.
            return String.Format(CultureInfo.InvariantCulture, "{0} Message", GetType().Name);
        }

        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override void Accept(ICommonResponseVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException("visitor");
            }
            visitor.Visit(this);
        }
    }
}
