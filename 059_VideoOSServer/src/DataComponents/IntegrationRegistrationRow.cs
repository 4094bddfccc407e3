/*
 * Holds one integration registration row as plain settable properties, with no validation,
 * defaults or logic of its own.
 */
using System;
using VideoOS.Utilities.Database;

namespace VideoOS.Server.DataComponents
{
    internal sealed class IntegrationRegistrationRow
    {
        public Guid IntegrationId { get; set; }
        public string IntegrationName { get; set; }
        public string ManufacturerName { get; set; }
        public string IntegrationType { get; set; }
        public string IntegrationVersion { get; set; }
        public int VersionCount { get; set; }
        public DateTime RegistrationTime { get; set; }
        public bool AllowIntegrationRegistration { get; set; }
    }
}
