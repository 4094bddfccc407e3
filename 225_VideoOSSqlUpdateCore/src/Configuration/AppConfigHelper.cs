/*
 * Builds the configuration for one named service from the caller's arguments. It picks that
 * service's connection string, passes a second string on as the IDP connection, and fills in a
 * default product. Each run is stamped with a fresh correlation id.
 */
using System;

namespace VideoOS.SqlUpdate.Core.Configuration
{
    internal static class AppConfigHelper
    {
        public const string DefaultProduct = "XPCO";

        public static AppConfig EnrichConfiguration(AppConfigArgs inputConfig, string serviceName)
        {
            // A new upper-cased GUID is made on every call, so each enriched configuration gets
            // its own id.
            var correlationId = Guid.NewGuid().ToString().ToUpperInvariant();

            string connectionString;
            string idpConnectionString;
            // Only MS, IDP and IM are accepted, matched case-sensitively, and anything else
            // throws. For IDP and IM the second string is the MS one; for MS it is the IDP one.
            switch (serviceName)
            {
                case "MS":
                    connectionString = inputConfig.MsConnectionString;
                    idpConnectionString = inputConfig.IdpConnectionString;
                    break;
                case "IDP":
                    connectionString = inputConfig.IdpConnectionString;
                    idpConnectionString = inputConfig.MsConnectionString;
                    break;
                case "IM":
                    connectionString = inputConfig.IncidentManagerConnectionString;
                    idpConnectionString = inputConfig.MsConnectionString;
                    break;
                default:
                    throw new ArgumentException("Service name not recognized.");
            }

            return new AppConfig(
                inputConfig.SqlUpdateAction,
                connectionString,
                idpConnectionString,
                inputConfig.DbSchema,
                inputConfig.Product ?? DefaultProduct,
                inputConfig.AccountName,
                inputConfig.Password,
                correlationId,
                serviceName,
                inputConfig.ScriptsUsePlaceholders);
        }
    }
}
