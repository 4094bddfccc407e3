using System;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// A class for VMOs of type OutputDeviceGroup.
    /// </summary>
    [EntityName("OutputDeviceGroup")]
    public class OutputDeviceGroup : DeviceGroup
    {
        internal OutputDeviceGroup(
            string internalId,
            VmoPropertyCollection objectProperties,
            VmoRelationCollection relations,
            IVmoRepositories repositories,
            bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
            // Both collections share the group's isInitialized flag and load by parent Id through
            // the methods below.
            OutputDeviceMembers = new OutputDeviceCollection(LoadDevices, this, isInitialized);
            OutputDeviceGroupMembers = new OutputDeviceGroupCollection(LoadDeviceGroups, this, isInitialized);
        }

        /// <summary>
        /// Gets a collection of <see cref="OutputDeviceGroup"/> that are child of this <see cref="OutputDeviceGroup"/>.
        /// </summary>
        public OutputDeviceGroupCollection OutputDeviceGroupMembers { get; private set; }

        /// <summary>
        /// Gets the output devices contained in this <see cref="OutputDeviceGroup"/>.
        /// </summary>
        public OutputDeviceCollection OutputDeviceMembers { get; private set; }

        /// <summary>
        /// Gets the parent output device group of this <see cref="OutputDeviceGroup"/>.
        /// Returns null if this device group is a root group.
        /// </summary>
        public OutputDeviceGroup ParentOutputDeviceGroup
        {
            get
            {
                // Only a group with a non-empty ParentGroupId has a parent. Root groups return
                // null.
                if (!string.IsNullOrEmpty(GetPropertyValue<string>("ParentGroupId")))
                {
                    return GetObjectById<OutputDeviceGroup>(GetPropertyValue<string>("ParentGroupId"));
                }

                return null;
            }
        }

        internal OutputDeviceGroup[] LoadDeviceGroups(bool refreshCachedObjects)
        {
            try
            {
                return Repositories.GetObjectsByParentId<OutputDeviceGroup, OutputDeviceGroup>(this.Id, refreshCachedObjects);
            }
            catch (NotSupportedException)
            {
                // If the Children object are not supported by the server, return empty array.
                return new OutputDeviceGroup[0];
            }
        }

        /// <summary>
        /// A server that does not support child objects gives an empty array here instead of
        /// throwing.
        /// </summary>
        internal OutputDevice[] LoadDevices(bool refreshCachedObjects)
        {
            try
            {
                return Repositories.GetObjectsByParentId<OutputDeviceGroup, OutputDevice>(this.Id, refreshCachedObjects);
            }
            catch (NotSupportedException)
            {
                // If the Children object are not supported by the server, return empty array.
                return new OutputDevice[0];
            }
        }
    }

    /// <summary>
    /// A collection of <see cref="OutputDeviceGroup"/> instances.
    /// </summary>
    public class OutputDeviceGroupCollection : VmoObjectGuidBasedCollection<OutputDeviceGroup>
    {
        internal OutputDeviceGroupCollection(LoadMethod loadDeviceGroups, VmoObject parent, bool isInitialized)
            : base(loadDeviceGroups.Invoke, parent, isInitialized)
        {
        }
    }
}
