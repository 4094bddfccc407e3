/*
 * Registers integrations for a server instance by checking each field and passing it to the
 * integrations registration component that the request context creates. The single-integration
 * path always sends true as the final flag. The plugin path sends each plugin's own
 * AllowIntegrationRegistration value and uses one component for the whole batch. Both paths
 * quietly skip entries whose manufacturer name exactly equals the excluded name. The manufacturer
 * name is checked first because the exclusion test needs it non-blank.
 */
using System;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Class for registering integrations.
    /// </summary>
    public sealed class IntegrationRegistration
    {
        /// <summary>
        /// The comparison against this name uses string.Equals, which is ordinal and
        /// case-sensitive, so "sample manufacturer" in lower case is not skipped.
        /// </summary>
        private const string ManufacturerNameToExclude = "Sample Manufacturer";

        /// <summary>
        /// The private constructor means nothing outside the class can create an instance, so
        /// callers go through the static members.
        /// </summary>
        private IntegrationRegistration()
        {
        }

        internal static void CreateIntegrationRegistration(IGeminiRequestContext requestContext,
            string instanceId,
            Guid integrationId,
            WebService.Common.ServerCommandService.IntegrationType integrationType,
            string integrationVersion,
            string integrationName,
            string manufacturerName)
        {
            Validation.CheckStringNotNullOrWhiteSpace(manufacturerName,
                nameof(manufacturerName));

            // The exclusion test comes before the remaining checks, so an excluded manufacturer
            // returns with no error even when the id, version or name is invalid.
            if (manufacturerName.Equals(ManufacturerNameToExclude))
            {
                return;
            }

            Validation.CheckGuidNotNullOrEmpty(integrationId,
                nameof(integrationId));

            Validation.CheckStringNotNullOrWhiteSpace(instanceId,
                nameof(instanceId));

            Validation.CheckStringNotNullOrWhiteSpace(integrationType.ToString(),
                nameof(integrationType));

            Validation.CheckStringNotNullOrWhiteSpace(integrationVersion,
                nameof(integrationVersion));

            Validation.CheckStringNotNullOrWhiteSpace(integrationName,
                nameof(integrationName));

            // The component is disposed when the using block ends, right after the single
            // registration call.
            using (var integrationRegistrationsComponent = requestContext.CreateIntegrationRegistrationsComponent())
            {
                // The last argument is fixed at true here, whereas CreatePluginRegistrations
                // passes each plugin's AllowIntegrationRegistration.
                integrationRegistrationsComponent.CreateIntegrationRegistration(instanceId,
                    integrationId,
                    integrationType,
                    integrationVersion,
                    integrationName,
                    manufacturerName,
                    true);
            }
        }

        /// <summary>
        /// One component serves all plugins, and each plugin is checked just before it is passed
        /// on. If a check throws partway through, the plugins before it have already been handed to
        /// the component.
        /// </summary>
        internal static void CreatePluginRegistrations(IGeminiRequestContext requestContext,
            string instanceId,
            WebService.Common.ServerCommandService.IntegrationType integrationType,
            WebService.Common.ServerCommandService.PluginIntegration[] pluginIntegrations)
        {
            Validation.CheckStringNotNullOrWhiteSpace(instanceId,
                nameof(instanceId));
            Validation.CheckStringNotNullOrWhiteSpace(integrationType.ToString(),
                nameof(integrationType));

            using (var integrationRegistrationsComponent = requestContext.CreateIntegrationRegistrationsComponent())
            {
                // pluginIntegrations itself is not checked, so a null array throws when the loop
                // enumerates it, and an empty array registers nothing.
                foreach (var pluginIntegration in pluginIntegrations)
                {
                    Validation.CheckStringNotNullOrWhiteSpace(pluginIntegration.ManufacturerName,
                        nameof(pluginIntegration.ManufacturerName));

                    // continue skips only this plugin, and the loop goes on to the next one.
                    if (pluginIntegration.ManufacturerName.Equals(ManufacturerNameToExclude))
                    {
                        continue;
                    }

                    Validation.CheckGuidNotNullOrEmpty(pluginIntegration.IntegrationId,
                        nameof(pluginIntegration.IntegrationId));
                    Validation.CheckStringNotNullOrWhiteSpace(pluginIntegration.IntegrationVersion,
                        nameof(pluginIntegration.IntegrationVersion));
                    Validation.CheckStringNotNullOrWhiteSpace(pluginIntegration.IntegrationName,
                        nameof(pluginIntegration.IntegrationName));

                    integrationRegistrationsComponent.CreateIntegrationRegistration(instanceId,
                        pluginIntegration.IntegrationId,
                        integrationType,
                        pluginIntegration.IntegrationVersion,
                        pluginIntegration.IntegrationName,
                        pluginIntegration.ManufacturerName,
                        pluginIntegration.AllowIntegrationRegistration);
                }
            }
        }
    }
}
