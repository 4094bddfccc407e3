using System;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient.Properties;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Plugin event object.
    /// </summary>
    [EntityName("PluginEvent")]
    public abstract class PluginEvent : VmoObjectGuidBased
    {
        /// <summary>
        /// Every plugin event requires a v7_0 server, so construction itself fails on an older
        /// server rather than waiting for the first call.
        /// </summary>
        internal PluginEvent(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
            ThrowIfCheckVersionFail(ServerVersions.v7_0);
        }

        /// <summary>
        /// Last modified.
        /// </summary>
        public virtual DateTime LastModified
        {
            get
            {
                return GetPropertyValue<DateTime>("LastModified");
            }
        }

        /// <summary>
        /// Name.
        /// </summary>
        public virtual string Name
        {
            get
            {
                return GetPropertyValue<string>("Name");
            }
            set
            {
                SetPropertyValue("Name", value);
            }
        }

        /// <summary>
        /// Definition.
        /// </summary>
        public virtual string Definition
        {
            get
            {
                return GetPropertyValue<string>("Definition");
            }
            set
            {
                SetPropertyValue("Definition", value);
            }
        }

        /// <summary>
        /// Refreshes the object. If the creation of the object is pending it will wait until it has been created. If the object has been deleted by another client it will make the object as deleted.
        /// </summary>
        public void Refresh()
        {
            // Refresh, Update, Delete and Trigger all check state first, so none of them runs
            // against an object that was never created or has been deleted.
            ThrowIfNotCreatedOrDeleted();
            Repository.RefreshObject(InternalId, false, false);
        }

        /// <summary>
        /// Creates the plugin event.
        /// </summary>
        public void Create()
        {
            // Create does no state or version check beyond the one the constructor already made.
            Repository.CreateObject(this);
        }

        /// <summary>
        /// Updates the object. The Name and Definition property is updatable. The updated object will be refreshed at the next call to Update().
        /// </summary>
        public void Update()
        {
            ThrowIfNotCreatedOrDeleted();
            Repository.UpdateObject(this);
        }

        /// <summary>
        /// Deletes the object.
        /// </summary>
        public void Delete()
        {
            ThrowIfNotCreatedOrDeleted();
            Repository.DeleteObject(this);
        }

        /// <summary>
        /// Trigger event with optional parameters.
        /// </summary>
        /// <param name="sourceId">Id of PRIBEZO item that is source of event.</param>
        public void Trigger(Guid sourceId)
        {
            // Omitted metadata device and group lists are passed on as null, not as empty arrays.
            Trigger(sourceId, null, null, null);
        }

        /// <summary>
        /// Trigger event with optional parameters.
        /// </summary>
        /// <param name="sourceId">Id of PRIBEZO item that is source of event.</param>
        /// <param name="customData">Custom data associated with event and available in rules.</param>
        public void Trigger(Guid sourceId, string customData)
        {
            Trigger(sourceId, null, null, customData);
        }

        /// <summary>
        /// Trigger event with optional parameters.
        /// </summary>
        /// <param name="sourceId">Id of PRIBEZO item that is source of event.</param>
        /// <param name="metadataDeviceIds">Devices with metadata that should be included with event in rules that uses metadata.</param>
        /// <param name="customData">Custom data associated with event and available in rules.</param>
        public void Trigger(Guid sourceId, Guid[] metadataDeviceIds, string customData)
        {
            Trigger(sourceId, metadataDeviceIds, null, customData);
        }

        /// <summary>
        /// Trigger event with optional parameters.
        /// </summary>
        /// <param name="sourceId">Id of PRIBEZO item that is source of event.</param>
        /// <param name="metadataDeviceIds">Devices with metadata that should be included with event in rules that uses metadata.</param>
        /// <param name="metadataDeviceGroupIds">Device groups with metadata that should be included with event in rules that uses metadata.</param>
        /// <param name="customData">Custom data associated with event and available in rules.</param>
        public void Trigger(Guid sourceId, Guid[] metadataDeviceIds, Guid[] metadataDeviceGroupIds, string customData)
        {
            ThrowIfNotCreatedOrDeleted();
            // InternalId must hold a Guid string here, because the Guid constructor throws on any
            // other format.
            Repositories.ServerCommunication.TriggerPluginEvent(new Guid(InternalId), sourceId, metadataDeviceIds, metadataDeviceGroupIds, customData);
        }
    }
}
