/*
 * Describes a client endpoint: an Id, a display name, the server group it depends on, and optional
 * client and server-address registrar definitions. A null or empty type name leaves that registrar
 * null.
 */
using System;

namespace VideoOS.ServerConfigurator.Interfaces
{
    [Serializable]
    public class ClientEndpointConfiguration : EndpointConfiguration
    {
        public Guid ServerGroupDependency { get; }
        public ImplementationDefinition ClientRegistrar { get; protected set; }
        public ImplementationDefinition ServerAddressRegistrar { get; protected set; }

        public ClientEndpointConfiguration(Guid clientEndpointId, string displayName, Guid serverGroupDependency, string clientRegistrarImplementationType, string serverAddressRegistrarImplementationType) : base(clientEndpointId, displayName)
        {
            ServerGroupDependency = serverGroupDependency;
            if (!string.IsNullOrEmpty(clientRegistrarImplementationType))
            {
                ClientRegistrar = new ImplementationDefinition(clientRegistrarImplementationType);
            }

            if (!string.IsNullOrEmpty(serverAddressRegistrarImplementationType))
            {
                ServerAddressRegistrar = new ImplementationDefinition(serverAddressRegistrarImplementationType);
            }
        }

        /// <summary>
        /// A null source yields empty Guids, a null name and no registrars. Only the
        /// ClientRegistrar's file location is read, and SetRegistrarFileLocation then gives that
        /// location to both registrars.
        /// </summary>
        public ClientEndpointConfiguration(ClientEndpointConfiguration source) : this(source?.Id ?? default(Guid),
            source?.DisplayName,
            source?.ServerGroupDependency ?? default(Guid),
            source?.ClientRegistrar?.AssemblyQualifiedName,
            source?.ServerAddressRegistrar?.AssemblyQualifiedName)
        {
            if (source != null)
            {
                if (source.ClientRegistrar?.FileLocation != null)
                {
                    SetRegistrarFileLocation(source?.ClientRegistrar.FileLocation);
                }
            }
        }

        /// <summary>
        /// Applies one location to each registrar present. A registrar that already has a location
        /// throws InvalidOperationException, and if the first one throws the second is left
        /// unchanged.
        /// </summary>
        public override void SetRegistrarFileLocation(string fileLocation)
        {
            ClientRegistrar?.SetFileLocation(fileLocation);
            ServerAddressRegistrar?.SetFileLocation(fileLocation);
        }
    }
}
