using System;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// A class for VMOs of type InputDeviceGroup.
    /// </summary>
    [EntityName("InputDeviceGroup")]
    public class InputDeviceGroup : DeviceGroup
    {
        internal InputDeviceGroup(
            string internalId,
            VmoPropertyCollection objectProperties,
            VmoRelationCollection relations,
            IVmoRepositories repositories,
            bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
            // Both child collections take the group's isInitialized flag and are filled through
            // the loaders below.
            InputDeviceMembers = new InputDeviceCollection(LoadDevices, this, isInitialized);
            InputDeviceGroupMembers = new InputDeviceGroupCollection(LoadDeviceGroups, this, isInitialized);
        }

        /// <summary>
        /// Gets a collection of <see cref="InputDeviceGroup"/> that are child of this <see cref="InputDeviceGroup"/>.
        /// </summary>
        public InputDeviceGroupCollection InputDeviceGroupMembers { get; private set; }

        /// <summary>
        /// Gets the input devices contained in this <see cref="InputDeviceGroup"/>.
        /// </summary>
        public InputDeviceCollection InputDeviceMembers { get; private set; }

        /// <summary>
        /// Gets the parent input device group of this <see cref="InputDeviceGroup"/>.
        /// Returns null if this device group is a root group.
        /// </summary>
        public InputDeviceGroup ParentInputDeviceGroup
        {
            get
            {
                // When ParentGroupId is null or empty, the group is at the root and the getter
                // returns null.
                if (!string.IsNullOrEmpty(GetPropertyValue<string>("ParentGroupId")))
                {
                    return GetObjectById<InputDeviceGroup>(GetPropertyValue<string>("ParentGroupId"));
                }

                return null;
            }
        }

        /// <summary>
        /// A server that cannot supply child groups throws NotSupportedException, and the
        /// collection is then left empty.
        /// </summary>
        internal InputDeviceGroup[] LoadDeviceGroups(bool refreshCachedObjects)
        {
            try
            {
                return Repositories.GetObjectsByParentId<InputDeviceGroup, InputDeviceGroup>(this.Id, refreshCachedObjects);
            }
            catch (NotSupportedException)
            {
                // If the Children object are not supported by the server, return empty array.
                return new InputDeviceGroup[0];
            }
        }

        internal InputDevice[] LoadDevices(bool refreshCachedObjects)
        {
            try
            {
                return Repositories.GetObjectsByParentId<InputDeviceGroup, InputDevice>(this.Id, refreshCachedObjects);
            }
            catch (NotSupportedException)
            {
                // If the Children object are not supported by the server, return empty array.
                return new InputDevice[0];
            }
        }
    }

    /// <summary>
    /// A collection of <see cref="InputDeviceGroup"/> instances.
    /// </summary>
    public class InputDeviceGroupCollection : VmoObjectGuidBasedCollection<InputDeviceGroup>
    {
        internal InputDeviceGroupCollection(LoadMethod loadDeviceGroups, VmoObject parent, bool isInitialized)
            : base(loadDeviceGroups.Invoke, parent, isInitialized)
        {
        }
    }
}
