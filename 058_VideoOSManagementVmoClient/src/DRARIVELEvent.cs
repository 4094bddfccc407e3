/*
 * Plugin event entity with the same shape as its device-input sibling. Its constructors chain into
 * the base with an empty internal id, new empty collections and isInitialized set to true, and
 * Definition defers to the base.
 */
using System;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Represents a plugin event
    /// </summary>
    [EntityName("DRARIVELEvent")]
    public class DRARIVELEvent : PluginEvent, ICreatable, IUpdatable, IDeletable
    {
        /// <summary>
        /// Pass-through override; no checks are added on top of the base definition.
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

        public DRARIVELEvent(ManagementServer managementServer) : this(managementServer.Repositories) { }

        public DRARIVELEvent(ManagementServer managementServer, Guid customId) : this(managementServer.Repositories, customId) { }

        /// <summary>
        /// Runs the empty-object constructor first, so the Id property is set only after the fresh
        /// property collection exists.
        /// </summary>
        internal DRARIVELEvent(IVmoRepositories repositories, Guid customId) : this(repositories)
        {
            SetPropertyValue(VmoPropertyName.Id, customId.ToString());
        }

        internal DRARIVELEvent(IVmoRepositories repositories) : this(string.Empty, new VmoPropertyCollection(), new VmoRelationCollection(), repositories, true) { }
        internal DRARIVELEvent(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized) :
            base(internalId, objectProperties, relations, repositories, isInitialized)
        { }
    }
}
