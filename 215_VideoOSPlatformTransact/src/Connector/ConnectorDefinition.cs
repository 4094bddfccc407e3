using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using VideoOS.Platform.Transact.Connector.Property;

// ReSharper disable once CheckNamespace
namespace VideoOS.Platform.Transact.Connector
{
    /// <summary>
    /// The class for a specific type of transaction connector containing the metadata of the connectoer.
    /// Inherit from the abstract <see cref="ConnectorDefinition"/> class to create a custom transaction connector type.
    /// </summary>
    public abstract class ConnectorDefinition
    {
        /// <summary>
        /// A unique identifier for the transaction connector type.
        /// Once defined, it must never change.
        /// </summary>
        public abstract Guid Id { get; }

        /// <summary>
        /// The name of the transaction connector type (short form).
        /// Examples: If DisplayName is "Generic ASCII port", Name could be "generic-ascii-via-port".
        /// </summary>
        public abstract string Name { get; }

        /// <summary>
        /// The display name of the transaction connector type. This is normally not shown to end-users,
        /// but is used in logging etc. to quickly identify the connector type.
        /// Manufacturer and DisplayName together should uniquely describe the transaction connector type.
        /// Examples: DisplayName could be "Generic port connector".
        /// </summary>
        public abstract string DisplayName { get; }

        /// <summary>
        /// Version of this connector type as a text (varies from manufacturer to manufacturer) - e.g. "2018 R3 / v.1.3".
        /// This property allows for a [Name]-[Version] combination (or similar) to identify and differentiate deployments of different versions.
        /// </summary>
        public abstract string VersionText { get; }

        /// <summary>
        /// The manufacturer of the transaction connector type.
        /// </summary>
        public abstract string Manufacturer { get; }

        /// <summary>
        /// Initialize the transaction connector.
        /// This method is called before any other call to the connector.
        /// </summary>
        public abstract void Init();

        /// <summary>
        /// Close the connector. This method is called after Close has been called for all instances
        /// </summary>
        public abstract void Close();

        /// <summary>
        /// Creates a <see cref="ConnectorInstance"/> for a specific transaction connector
        /// instance (i.e. a specific configuration of a specific type of transaction connector type).
        /// </summary>
        public abstract ConnectorInstance CreateConnectorInstance();

        /// <summary>
        /// Retrieves the definition of each configurable property for this transaction connector type,
        /// along with the default values used by the connector when no user-defined value has been set.
        /// </summary>
        /// <returns>
        /// The settable properties that should be available for the connector type.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public virtual IEnumerable<ConnectorPropertyDefinition> GetPropertyDefinitions()
        {
            // Returns an empty sequence rather than null, so callers can enumerate the result of a
            // connector that declares no settings.
            return Enumerable.Empty<ConnectorPropertyDefinition>();
        }

        /// <summary>
        /// Protected so only subclasses can be created; the abstract members above define the
        /// connector's identity and lifecycle.
        /// </summary>
        protected ConnectorDefinition()
        {
        }
    }
}
