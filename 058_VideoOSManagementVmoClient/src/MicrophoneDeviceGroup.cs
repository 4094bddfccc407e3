using System;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// A class for VMOs of type MicrophoneDeviceGroup.
    /// </summary>
    [EntityName("MicrophoneDeviceGroup")]
    public class MicrophoneDeviceGroup : DeviceGroup
    {
        internal MicrophoneDeviceGroup(
            string internalId,
            VmoPropertyCollection objectProperties,
            VmoRelationCollection relations,
            IVmoRepositories repositories,
            bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
            // Devices and subgroups are two separate collections. Each one loads lazily from the
            // repository using this group's Id.
            MicrophoneDeviceMembers = new MicrophoneDeviceCollection(LoadDevices, this, isInitialized);
            MicrophoneDeviceGroupMembers = new MicrophoneDeviceGroupCollection(LoadDeviceGroups, this, isInitialized);
        }

        /// <summary>
        /// Gets a collection of <see cref="MicrophoneDeviceGroup"/> that are child of this <see cref="MicrophoneDeviceGroup"/>.
        /// </summary>
        public MicrophoneDeviceGroupCollection MicrophoneDeviceGroupMembers { get; private set; }

        /// <summary>
        /// Gets the microphone devices contained in this <see cref="MicrophoneDeviceGroup"/>.
        /// </summary>
        public MicrophoneDeviceCollection MicrophoneDeviceMembers { get; private set; }

        /// <summary>
        /// Gets the parent microphone device group of this <see cref="MicrophoneDeviceGroup"/>.
        /// Returns null if this device group is a root group.
        /// </summary>
        public MicrophoneDeviceGroup ParentMicrophoneDeviceGroup
        {
            get
            {
                // ParentGroupId is read twice. A null or empty value gives null, which marks a
                // root group.
                if (!string.IsNullOrEmpty(GetPropertyValue<string>("ParentGroupId")))
                {
                    return GetObjectById<MicrophoneDeviceGroup>(GetPropertyValue<string>("ParentGroupId"));
                }

                return null;
            }
        }

        internal MicrophoneDeviceGroup[] LoadDeviceGroups(bool refreshCachedObjects)
        {
            try
            {
                return Repositories.GetObjectsByParentId<MicrophoneDeviceGroup, MicrophoneDeviceGroup>(this.Id, refreshCachedObjects);
            }
            catch (NotSupportedException)
            {
                // If the Children object are not supported by the server, return empty array.
                return new MicrophoneDeviceGroup[0];
            }
        }

        /// <summary>
        /// NotSupportedException from a server that has no child support becomes an empty member
        /// list.
        /// </summary>
        internal MicrophoneDevice[] LoadDevices(bool refreshCachedObjects)
        {
            try
            {
                return Repositories.GetObjectsByParentId<MicrophoneDeviceGroup, MicrophoneDevice>(this.Id, refreshCachedObjects);
            }
            catch (NotSupportedException)
            {
                // If the Children object are not supported by the server, return empty array.
                return new MicrophoneDevice[0];
            }
        }
    }

    /// <summary>
    /// A collection of <see cref="MicrophoneDeviceGroup"/> instances.
    /// </summary>
    public class MicrophoneDeviceGroupCollection : VmoObjectGuidBasedCollection<MicrophoneDeviceGroup>
    {
        internal MicrophoneDeviceGroupCollection(LoadMethod loadDeviceGroups, VmoObject parent, bool isInitialized)
            : base(loadDeviceGroups.Invoke, parent, isInitialized)
        {
        }
    }
}
