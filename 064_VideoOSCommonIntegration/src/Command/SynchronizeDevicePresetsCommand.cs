/*
 * Command naming one device on one recorder whose presets are to be synchronized. It holds just
 * the two ids, set once in the constructor and serialized as data members, and reaches its handler
 * through the visitor methods.
 */
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// A command to Synchronize device presets table on event server with VMS.
    /// </summary>
    [Serializable]
    [DataContract]
    public class SynchronizeDevicePresetsCommand : CommonCommandBase
    {
        /// <summary>
        /// Gets the recorder id.
        /// </summary>
        /// <value>The recorder id.</value>
        [DataMember]
        public Guid RecorderId { get; private set; }

        /// <summary>
        /// Gets the device id.
        /// </summary>
        /// <value>The device id.</value>
        [DataMember]
        public Guid DeviceId { get; private set; }
        
        /// <summary>
        /// Instantiates a new command.
        /// </summary>
        public SynchronizeDevicePresetsCommand(Guid recorderId, Guid deviceId)
        {
            // Neither id is checked, so Guid.Empty values are accepted as given.
            RecorderId = recorderId;
            DeviceId = deviceId;
        }

        /// <summary>
        /// Accept a visitor to this command.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override void Accept(ICommandVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            // Dispatches to the SynchronizeDevicePresetsCommand overload of the synchronous
            // visitor. AcceptAsync does the same for the async visitor and awaits its task.
            visitor.Visit(this);
        }

        /// <summary>
        /// Async version of the Accept method. 
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override async Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            await visitor.Visit(this);
        }
    }
}
