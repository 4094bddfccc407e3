using System;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// A class for VMOs of type SpeakerDeviceGroup.
    /// </summary>
    [EntityName("SpeakerDeviceGroup")]
    public class SpeakerDeviceGroup : DeviceGroup
    {
        internal SpeakerDeviceGroup(
            string internalId,
            VmoPropertyCollection objectProperties,
            VmoRelationCollection relations,
            IVmoRepositories repositories,
            bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
            // The speaker members and the subgroups each load lazily by this group's Id.
            SpeakerDeviceMembers = new SpeakerDeviceCollection(LoadDevices, this, isInitialized);
            SpeakerDeviceGroupMembers = new SpeakerDeviceGroupCollection(LoadDeviceGroups, this, isInitialized);
        }

        /// <summary>
        /// Gets a collection of <see cref="SpeakerDeviceGroup"/> that are child of this <see cref="SpeakerDeviceGroup"/>.
        /// </summary>
        public SpeakerDeviceGroupCollection SpeakerDeviceGroupMembers { get; private set; }

        /// <summary>
        /// Gets the speaker devices contained in this <see cref="SpeakerDeviceGroup"/>.
        /// </summary>
        public SpeakerDeviceCollection SpeakerDeviceMembers { get; private set; }

        /// <summary>
        /// Gets the parent speaker device group of this <see cref="SpeakerDeviceGroup"/>.
        /// Returns null if this device group is a root group.
        /// </summary>
        public SpeakerDeviceGroup ParentSpeakerDeviceGroup
        {
            get
            {
                // Root groups have no ParentGroupId and return null. Other groups look up the
                // parent by that id.
                if (!string.IsNullOrEmpty(GetPropertyValue<string>("ParentGroupId")))
                {
                    return GetObjectById<SpeakerDeviceGroup>(GetPropertyValue<string>("ParentGroupId"));
                }

                return null;
            }
        }

        internal SpeakerDeviceGroup[] LoadDeviceGroups(bool refreshCachedObjects)
        {
            try
            {
                return Repositories.GetObjectsByParentId<SpeakerDeviceGroup, SpeakerDeviceGroup>(this.Id, refreshCachedObjects);
            }
            catch (NotSupportedException)
            {
                // If the Children object are not supported by the server, return empty array.
                return new SpeakerDeviceGroup[0];
            }
        }

        /// <summary>
        /// NotSupportedException from the server becomes an empty array, so enumerating the group
        /// does not throw.
        /// </summary>
        internal SpeakerDevice[] LoadDevices(bool refreshCachedObjects)
        {
            try
            {
                return Repositories.GetObjectsByParentId<SpeakerDeviceGroup, SpeakerDevice>(this.Id, refreshCachedObjects);
            }
            catch (NotSupportedException)
            {
                // If the Children object are not supported by the server, return empty array.
                return new SpeakerDevice[0];
            }
        }
    }

    /// <summary>
    /// A collection of <see cref="SpeakerDeviceGroup"/> instances.
    /// </summary>
    public class SpeakerDeviceGroupCollection : VmoObjectGuidBasedCollection<SpeakerDeviceGroup>
    {
        internal SpeakerDeviceGroupCollection(LoadMethod loadDeviceGroups, VmoObject parent, bool isInitialized)
            : base(loadDeviceGroups.Invoke, parent, isInitialized)
        {
        }
    }
}
