/*
 * Base for server endpoints, client endpoints and system configuration elements. It holds a fixed
 * Id and a display name that subclasses can set, and each subclass applies
 * SetRegistrarFileLocation to its own implementation definitions.
 */
using System;
using System.Xml.Serialization;

namespace VideoOS.ServerConfigurator.Interfaces
{
    [Serializable]
    public abstract class EndpointConfiguration
    {
        public abstract void SetRegistrarFileLocation(string fileLocation);

        public Guid Id { get; }
        public string DisplayName { get; protected set; }

        protected EndpointConfiguration(Guid endpointId, string displayName)
        {
            Id = endpointId;
            DisplayName = displayName;
        }
    }
}
