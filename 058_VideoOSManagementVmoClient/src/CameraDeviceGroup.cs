using System;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Represents a class detailing VMOs of type CameraDeviceGroup.
    /// </summary>
    [EntityName("CameraDeviceGroup")]
    public class CameraDeviceGroup : DeviceGroup
    {
        internal CameraDeviceGroup(
            string internalId,
            VmoPropertyCollection objectProperties,
            VmoRelationCollection relations,
            IVmoRepositories repositories,
            bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
            // Both child collections receive the group's isInitialized flag, so the two load
            // together with the group.
            CameraDeviceMembers = new CameraDeviceCollection(LoadDevices, this, isInitialized);
            CameraDeviceGroupMembers = new CameraDeviceGroupCollection(LoadDeviceGroups, this, isInitialized);
        }

        /// <summary>
        /// Gets a collection of <see cref="CameraDeviceGroup"/> that are child of this <see cref="CameraDeviceGroup"/>.
        /// </summary>
        public CameraDeviceGroupCollection CameraDeviceGroupMembers { get; private set; }

        /// <summary>
        /// Gets the camera devices contained in this <see cref="CameraDeviceGroup"/>.
        /// </summary>
        public CameraDeviceCollection CameraDeviceMembers { get; private set; }

        /// <summary>
        /// Gets the parent camera device group of this <see cref="CameraDeviceGroup"/>.
        /// Returns null if this device group is a root group.
        /// </summary>
        public CameraDeviceGroup ParentCameraDeviceGroup
        {
            get
            {
                // An empty or missing ParentGroupId marks a root group, which has no parent.
                if (!string.IsNullOrEmpty(GetPropertyValue<string>("ParentGroupId")))
                {
                    return GetObjectById<CameraDeviceGroup>(GetPropertyValue<string>("ParentGroupId"));
                }

                return null;
            }
        }

        /// <summary>
        /// If the server does not support child objects, the result is an empty array instead of an
        /// exception.
        /// </summary>
        internal CameraDeviceGroup[] LoadDeviceGroups(bool refreshCachedObjects)
        {
            try
            {
                return Repositories.GetObjectsByParentId<CameraDeviceGroup, CameraDeviceGroup>(this.Id, refreshCachedObjects);
            }
            catch (NotSupportedException)
            {
                // If the Children object are not supported by the server, return empty array.
                return new CameraDeviceGroup[0];
            }
        }

        internal CameraDevice[] LoadDevices(bool refreshCachedObjects)
        {
            try
            {
                return Repositories.GetObjectsByParentId<CameraDeviceGroup, CameraDevice>(this.Id, refreshCachedObjects);
            }
            catch (NotSupportedException)
            {
                // If the Children object are not supported by the server, return empty array.
                return new CameraDevice[0];
            }
        }
    }

    /// <summary>
    /// A collection of <see cref="CameraDeviceGroup"/> instances.
    /// </summary>
    public class CameraDeviceGroupCollection : VmoObjectGuidBasedCollection<CameraDeviceGroup>
    {
        internal CameraDeviceGroupCollection(LoadMethod loadDeviceGroups, VmoObject parent, bool isInitialized)
            : base(loadDeviceGroups.Invoke, parent, isInitialized)
        {
        }
    }
}
