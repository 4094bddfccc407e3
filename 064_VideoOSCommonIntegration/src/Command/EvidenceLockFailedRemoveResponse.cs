/*
 * Response reporting that removing an entity was blocked by locks: it carries the entity type
 * (hardware or recording server), the entity's name and the devices involved. The constructor is
 * private, so instances come only from the two factory methods. The hardware variant copies the
 * given devices, and the recording-server variant always has an empty device list. Accept and
 * AcceptAsync check the visitor for null and then call its overload for this type.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    [Serializable]
    [DataContract]
    public sealed class EvidenceLockFailedRemoveResponse : CommonResponseBase
    {
        /// <summary>
        /// The FaultDevices initializer runs before this body, so the collection exists. Devices
        /// are copied one by one, so later changes to the passed sequence do not affect the
        /// response.
        /// </summary>
        private EvidenceLockFailedRemoveResponse(EvidenceLockFailedRemoveEntityType entityType, string entityName, IEnumerable<LockedDevices> devices)
        {
            EntityType = entityType;
            EntityName = entityName;
            foreach (var device in devices)
            {
                FaultDevices.Add(device);
            }
        }

        /// <summary>
        /// Gets entity type (Hardware or Server)
        /// </summary>
        [DataMember]
        public EvidenceLockFailedRemoveEntityType EntityType { get; private set; }

        /// <summary>
        /// Gets entity name, either Hardware Name or "rerecording Server" name.
        /// </summary>
        [DataMember]
        public string EntityName { get; private set; }

        /// <summary>
        /// Gets list od <see cref="LockedDevices"/> that contain all devices lock of which prevent removal.
        /// </summary>
        [DataMember]
        public Collection<LockedDevices> FaultDevices { get; private set; } = new Collection<LockedDevices>();

        public override string ToString()
        {
            // Gives only the type name; entity name and devices are not included.
            string returnValue = GetType().Name;
            return returnValue;
        }

        public override void Accept(ICommonResponseVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            visitor.Visit(this);
        }
        /// <summary>
        /// The async <see cref="M:VideoOS.Common.Integration.Response.ResponseBase.AcceptAsync(ICommonResponseVisitorAsync)" />
        /// </summary>
        public override async Task AcceptAsync(ICommonResponseVisitorAsync visitor)
        {
            if (visitor == null) throw new ArgumentNullException(nameof(visitor));
            await visitor.Visit(this);
        }


        /// <summary>
        /// Creates Instance of  <see cref="EvidenceLockFailedRemoveResponse"/>
        /// </summary>
        public static EvidenceLockFailedRemoveResponse CreateRemoveDevicesFailedResponse(string hardwareName, IEnumerable<LockedDevices> devices)
        {
            // Both arguments must be non-null, but an empty devices sequence is accepted and
            // yields a response with no FaultDevices. Null elements inside devices are not
            // checked.
            if (hardwareName == null)
            {
                throw new ArgumentNullException(nameof(hardwareName));
            }

            if (devices == null)
            {
                throw new ArgumentNullException(nameof(devices));
            }
            return new EvidenceLockFailedRemoveResponse(EvidenceLockFailedRemoveEntityType.Hardware, hardwareName, devices);
        }

        /// <summary>
        /// Creates Instance of  <see cref="EvidenceLockFailedRemoveResponse"/>
        /// </summary>
        public static EvidenceLockFailedRemoveResponse CreateRemoveRecordingServerFailedResponse(string recorderName)
        {
            if (recorderName == null)
            {
                throw new ArgumentNullException(nameof(recorderName));
            }
            // A recording-server response always carries an empty FaultDevices collection.
            return new EvidenceLockFailedRemoveResponse(EvidenceLockFailedRemoveEntityType.RecordingServer, recorderName, Enumerable.Empty<LockedDevices>());
        }
    }
}
