using System;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// A class for VMOs of type DeviceGroup.
    /// </summary>
    [EntityName("DeviceGroup")]
    public abstract class DeviceGroup : VmoObjectGuidBased
    {
        /// <summary>
        /// Base class for every kind of device group. Its name, description and timestamp are
        /// read-only here.
        /// </summary>
        internal DeviceGroup(
            string internalId,
            VmoPropertyCollection objectProperties,
            VmoRelationCollection relations,
            IVmoRepositories repositories,
            bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
        }

        /// <summary>
        /// Gets the Name for this DeviceGroup.
        /// </summary>
        public string Name => GetPropertyValue<string>("Name");

        /// <summary>
        /// Gets the Description for this DeviceGroup.
        /// </summary>
        public string Description => GetPropertyValue<string>("Description");

        /// <summary>
        /// Gets the timestamp when the DeviceGroup was last modified.
        /// </summary>
        public DateTime LastModified => GetPropertyValue<DateTime>("LastModified");

        /// <summary>
        /// Refresh cached data, reloads all properties on this instance.
        /// </summary>
        public void Refresh()
        {
            // Unlike the other entity types, this Refresh does not check whether the object was
            // created. It only checks for v7_0.
            ThrowIfCheckVersionFail(ServerVersions.v7_0);
            Repository.RefreshObject(InternalId, false, false);
        }

        /// <summary>
        /// Gets a boolean value indicating if custom properties are supported.
        /// </summary>
        public override bool IsCustomPropertiesSupported => false;
    }
}
