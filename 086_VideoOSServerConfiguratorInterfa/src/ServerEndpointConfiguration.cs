/*
 * Describes a server endpoint: an Id, a display name, the certificate group it belongs to, and up
 * to three optional definitions for registering its certificate, the server itself and its SQL
 * server. A null or empty type name leaves that definition null.
 */
using System;

namespace VideoOS.ServerConfigurator.Interfaces
{
    [Serializable]
    public class ServerEndpointConfiguration : EndpointConfiguration
    {
        public Guid CertificateGroupId { get; private set; }
        public ImplementationDefinition CertificateRegistrar { get; private set; }
        public ImplementationDefinition ThisServerRegistrar { get; private set; }
        public ImplementationDefinition SqlServerRegistrar { get; protected set; }

        /// <summary>
        /// registerImplementationType becomes CertificateRegistrar, and
        /// registerServiceImplementationType becomes ThisServerRegistrar.
        /// </summary>
        public ServerEndpointConfiguration(Guid serverEndpointId, string displayName, 
            Guid certificateGroupId, string registerImplementationType, string registerServiceImplementationType, string setSqlServerImplementationType) : base(serverEndpointId, displayName)
        {
            CertificateGroupId = certificateGroupId;
            if (!string.IsNullOrEmpty(registerImplementationType))
            {
                CertificateRegistrar = new ImplementationDefinition(registerImplementationType);
            }

            if (!string.IsNullOrEmpty(registerServiceImplementationType))
            {
                ThisServerRegistrar = new ImplementationDefinition(registerServiceImplementationType);
            }

            if (!string.IsNullOrEmpty(setSqlServerImplementationType))
            {
                SqlServerRegistrar = new ImplementationDefinition(setSqlServerImplementationType);
            }
        }

        /// <summary>
        /// Gives each present definition the same location. A definition that already has one
        /// throws InvalidOperationException, and the definitions after it are left unchanged.
        /// </summary>
        public override void SetRegistrarFileLocation(string fileLocation)
        {
            CertificateRegistrar?.SetFileLocation(fileLocation);
            ThisServerRegistrar?.SetFileLocation(fileLocation);
            SqlServerRegistrar?.SetFileLocation(fileLocation);
        }
    }
}
