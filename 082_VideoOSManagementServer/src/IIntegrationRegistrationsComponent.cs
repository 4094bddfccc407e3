using System;

using VideoOS.WebService.Common.ServerCommandService;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Interface to component handling integration registrations.
    /// </summary>
    internal interface IIntegrationRegistrationsComponent : System.IDisposable
    {
        /// <summary>
        /// Create integration.
        /// </summary>
        /// <param name="instanceId">The instance id created when starting Integration.</param>
        /// <param name="integrationId">The id specified in the integration manifest.</param>
        /// <param name="integrationType">The type of the integration.</param>
        /// <param name="integrationVersion">The version of the integration.</param>
        /// <param name="integrationName">The name of the integration.</param>
        /// <param name="manufacturerName">The name of the manufacturer of the integration.</param>
        /// <param name="allowIntegrationRegistration">Set to true if integration is allowed to register plugins and/or extensions on the server (only DRARIVEL allowed).</param>
        void CreateIntegrationRegistration(string instanceId, Guid integrationId, IntegrationType integrationType, string integrationVersion, string integrationName, string manufacturerName, bool allowIntegrationRegistration);
    }
}
