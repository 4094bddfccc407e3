using System;
using System.Runtime.Serialization;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// A command class
    /// </summary>
    [DataContract]
    [Serializable]
    public class EvidenceLockCommand : CommonCommandBase
    {
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Gets the device ids.
        /// </summary>
        /// <value>The device ids.</value>
        [DataMember]
        public String[] DeviceIds { get; private set; }

        /// <summary>
        /// Gets the device ids to remove from the lock.
        /// </summary>
        /// <value>The device ids to delete.</value>
        [DataMember]
        public String[] DevicesToDelete { get; private set; }

        /// <summary>
        /// Gets the header.
        /// </summary>
        /// <value>The header.</value>
        [DataMember]
        public String Header { get; private set; }

        /// <summary>
        /// Gets the group.
        /// </summary>
        /// <value>The group.</value>
        [DataMember]
        public String Group { get; private set; }

        /// <summary>
        /// Gets the added by.
        /// </summary>
        /// <value>The added by.</value>
        [DataMember]
        public String AddedBy { get; private set; }

        /// <summary>
        /// Gets the start time.
        /// </summary>
        /// <value>The start time.</value>
        [DataMember]
        public DateTime StartTime { get; private set; }

        /// <summary>
        /// Gets the end time.
        /// </summary>
        /// <value>The end time.</value>
        [DataMember]
        public DateTime EndTime { get; private set; }

        /// <summary>
        /// Gets the expiry date.
        /// </summary>
        /// <value>The expiry date.</value>
        [DataMember]
        public DateTime ExpiryDate { get; private set; }

        /// <summary>
        /// Gets the action.
        /// </summary>
        /// <value>The action.</value>
        [DataMember]
        public OperationType CommandAction { get; private set; }

        /// <summary>
        /// Gets the reference id.
        /// </summary>
        /// <value>The reference id.</value>
        [DataMember]
        public string ReferenceId { get; private set; }

        /// <summary>
        /// Gets the name of the new sticker id after update
        /// </summary>
        [DataMember]
        public string NewStickerId { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="EvidenceLockCommand"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="newStickerId">The new name of the sticker id, typically present on updates</param>
        /// <param name="deviceToDelete">Device ids to delete</param>
        /// <param name="deviceIds">The device ids.</param>
        /// <param name="referenceId">The reference id.</param>
        /// <param name="header">The header.</param>
        /// <param name="startTime">The start time.</param>
        /// <param name="end">The end.</param>
        /// <param name="expiry">The expiry.</param>
        /// <param name="group">The group.</param>
        /// <param name="addedBy">The added by.</param>
        /// <param name="action">The action.</param>
        public EvidenceLockCommand(String id, string newStickerId, String[] deviceToDelete, String[] deviceIds, string referenceId, String header,
            DateTime startTime, DateTime end, DateTime expiry, String group, String addedBy, OperationType action) :
            this(id, newStickerId, deviceIds, referenceId, header, startTime, end, expiry, group, addedBy, action)
        {
            // Runs after the chained constructor has set every other field. The other constructors
            // leave DevicesToDelete null.
            DevicesToDelete = deviceToDelete;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EvidenceLockCommand"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="deviceIds">The device ids.</param>
        /// <param name="referenceId">The reference id.</param>
        /// <param name="newStickerId">The new name of the sticker id, typically present on updates</param>
        /// <param name="header">The header.</param>
        /// <param name="startTime">The start time.</param>
        /// <param name="end">The end.</param>
        /// <param name="expiry">The expiry.</param>
        /// <param name="group">The group.</param>
        /// <param name="addedBy">The added by.</param>
        /// <param name="action">The action.</param>
        public EvidenceLockCommand(string id, string newStickerId, String[] deviceIds, string referenceId, String header, DateTime startTime,
                                   DateTime end, DateTime expiry, String group, String addedBy, OperationType action)
        {
            // The arrays are stored by reference, so later changes by the caller show up in the
            // command.
            Id = id;
            DeviceIds = deviceIds;
            Header = header;
            Group = group;
            AddedBy = addedBy;
            StartTime = startTime;
            EndTime = end;
            CommandAction = action;
            ReferenceId = referenceId;
            NewStickerId = newStickerId;
            // The dates are stored as given; nothing checks that start comes before end or that
            // expiry comes after end.
            ExpiryDate = expiry;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EvidenceLockCommand"/> class.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <param name="deviceIds">The device ids.</param>
        /// <param name="header">The header.</param>
        /// <param name="action">The action.</param>
        public EvidenceLockCommand(String id, String[] deviceIds, String header, OperationType action)
        {
            // This short form leaves the times and expiry at default(DateTime), and leaves
            // ReferenceId, Group, AddedBy, NewStickerId and DevicesToDelete null.
            Id = id;
            CommandAction = action;
            DeviceIds = deviceIds;
            Header = header;
        }

        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override void Accept(ICommandVisitor visitor)
        {
            if (visitor == null)
            {
                // Checks for null before dispatching to the visitor.
                throw new ArgumentNullException("visitor");
            }
            visitor.Visit(this);
        }

        /// <summary>
        /// Invokes the <see cref="ICommonCommandVisitorAsync.Visit(EvidenceLockCommand)" /> method.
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
    }
}
