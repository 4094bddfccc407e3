using System;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// A class for VMOs of type MetadataDeviceGroup.
    /// </summary>
    [EntityName("MetadataDeviceGroup")]
    public class MetadataDeviceGroup : DeviceGroup
    {
        internal MetadataDeviceGroup(
            string internalId,
            VmoPropertyCollection objectProperties,
            VmoRelationCollection relations,
            IVmoRepositories repositories,
            bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
            // The member collections load through LoadDevices and LoadDeviceGroups, using the
            // group's own Id as the parent.
            MetadataDeviceMembers = new MetadataDeviceCollection(LoadDevices, this, isInitialized);
            MetadataDeviceGroupMembers = new MetadataDeviceGroupCollection(LoadDeviceGroups, this, isInitialized);
        }

        /// <summary>
        /// Gets a collection of <see cref="MetadataDeviceGroup"/> that are child of this <see cref="MetadataDeviceGroup"/>.
        /// </summary>
        public MetadataDeviceGroupCollection MetadataDeviceGroupMembers { get; private set; }

        /// <summary>
        /// Gets the metadata devices contained in this <see cref="MetadataDeviceGroup"/>.
        /// </summary>
        public MetadataDeviceCollection MetadataDeviceMembers { get; private set; }

        /// <summary>
        /// Gets the parent metadata device group of this <see cref="MetadataDeviceGroup"/>.
        /// Returns null if this device group is a root group.
        /// </summary>
        public MetadataDeviceGroup ParentMetadataDeviceGroup
        {
            get
            {
                // An empty ParentGroupId means this is a top-level group. Otherwise the parent is
                // looked up by that id.
                if (!string.IsNullOrEmpty(GetPropertyValue<string>("ParentGroupId")))
                {
                    return GetObjectById<MetadataDeviceGroup>(GetPropertyValue<string>("ParentGroupId"));
                }

                return null;
            }
        }

        internal MetadataDeviceGroup[] LoadDeviceGroups(bool refreshCachedObjects)
        {
            try
            {
                return Repositories.GetObjectsByParentId<MetadataDeviceGroup, MetadataDeviceGroup>(this.Id, refreshCachedObjects);
            }
            catch (NotSupportedException)
            {
                // If the Children object are not supported by the server, return empty array.
                return new MetadataDeviceGroup[0];
            }
        }

        /// <summary>
        /// An empty result comes back when the server does not support child objects, so callers
        /// see an empty group instead of an error.
        /// </summary>
        internal MetadataDevice[] LoadDevices(bool refreshCachedObjects)
        {
            try
            {
                return Repositories.GetObjectsByParentId<MetadataDeviceGroup, MetadataDevice>(this.Id, refreshCachedObjects);
            }
            catch (NotSupportedException)
            {
                // If the Children object are not supported by the server, return empty array.
                return new MetadataDevice[0];
            }
        }
    }

    /// <summary>
    /// A collection of <see cref="MetadataDeviceGroup"/> instances.
    /// </summary>
    public class MetadataDeviceGroupCollection : VmoObjectGuidBasedCollection<MetadataDeviceGroup>
    {
        internal MetadataDeviceGroupCollection(LoadMethod loadDeviceGroups, VmoObject parent, bool isInitialized)
            : base(loadDeviceGroups.Invoke, parent, isInitialized)
        {
        }
    }
}
