/*
 * Plugin event entity stored under the entity name given by its attribute. Every constructor
 * funnels into the base constructor with an empty internal id and fresh property and relation
 * collections, and Definition passes straight through to the base.
 */
using System;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Represents a device input event
    /// </summary>
    [EntityName("DRARIVELDeviceEvent")]
    public class DRARIVELDeviceEvent : PluginEvent, ICreatable, IUpdatable, IDeletable
    {
        /// <summary>
        /// Overridden without changes; reads and writes both go to the base PluginEvent definition.
        /// </summary>
        public override string Definition
        {
            get
            {
                return base.Definition;
            }

            set
            {
                base.Definition = value;
            }
        }

        public DRARIVELDeviceEvent(ManagementServer managementServer) : this(managementServer.Repositories) { }

        public DRARIVELDeviceEvent(ManagementServer managementServer, Guid customId) : this(managementServer.Repositories, customId) { }

        /// <summary>
        /// The Guid is stored as its string form in the Id property, after the empty object has
        /// been built by the chained constructor.
        /// </summary>
        internal DRARIVELDeviceEvent(IVmoRepositories repositories, Guid customId) : this(repositories)
        {
            SetPropertyValue(VmoPropertyName.Id, customId.ToString());
        }

        internal DRARIVELDeviceEvent(IVmoRepositories repositories) : this(string.Empty, new VmoPropertyCollection(), new VmoRelationCollection(), repositories, true) { }

        internal DRARIVELDeviceEvent(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized) :
            base(internalId, objectProperties, relations, repositories, isInitialized)
        { }
    }
}
