/*
 * Collapses flat registration rows into one IntegrationRegistration per integration id, merging
 * the versions and summing instance counts per integration type. Rows whose type string does not
 * parse into IntegrationType are dropped before grouping.
 */
using System.Collections.Generic;
using System.Linq;
using VideoOS.Server.DataComponents;

namespace VideoOS.Server.Licensing
{
    /// <summary>
    /// Represents the in-memory integration registration for a single integration.
    /// </summary>
    internal sealed class IntegrationRegistration
    {
        /// <summary>
        /// Versions are copied into a HashSet, so duplicate version strings collapse. The
        /// type-to-count dictionary is kept by reference, so later changes made by the caller show
        /// through here.
        /// </summary>
        public IntegrationRegistration(System.Guid id, string name, string manufacturer, IEnumerable<string> versions, Dictionary<IntegrationType, int> typeToInstanceCount, bool allowIntegrationRegistration)
        {
            Id = id;
            Name = name;
            Manufacturer = manufacturer;
            Versions = new HashSet<string>(versions);
            TypeToInstanceCount = typeToInstanceCount;
            AllowIntegrationRegistration = allowIntegrationRegistration;
        }

        /// <summary>
        /// Overload for a registration that has a single version.
        /// </summary>
        public IntegrationRegistration(System.Guid id, string name, string manufacturer, string version, Dictionary<IntegrationType, int> typeToInstanceCount, bool allowIntegrationRegistration)
            : this(id, name, manufacturer, new List<string>(new[] { version }), typeToInstanceCount, allowIntegrationRegistration)
        { }

        public System.Guid Id { get; }
        public string Name { get; }
        public HashSet<string> Versions { get; }
        public string Manufacturer { get; }
        public Dictionary<IntegrationType, int> TypeToInstanceCount { get; }
        private bool AllowIntegrationRegistration { get; }
    }

    /// <summary>
    /// Util class for convenient processing of integration registrations.
    /// </summary>
    internal static class IntegrationRegistrationUtils
    {
        /// <summary>
        /// Convert a flat list of registration rows to a list of registrations.
        /// </summary>
        public static List<IntegrationRegistration> ParseRows(IEnumerable<IntegrationRegistrationRow> rows)
        {
            var registrations = new List<IntegrationRegistration>();
            // Null or empty input yields an empty list rather than null.
            if (rows == null || !rows.Any())
            {
                return registrations;
            }

            // ignore unknown integration types
            var validRows = rows.Where(r => System.Enum.TryParse(r.IntegrationType, out IntegrationType _));
            var groups = validRows.GroupBy(i => i.IntegrationId).ToList();

            foreach (var group in groups)
            {
                // Name, manufacturer and the allow flag come from the group's most recently
                // registered row.
                var row = group.OrderByDescending(i => i.RegistrationTime).First();
                var versions = group.Select(x => x.IntegrationVersion).Distinct();
                // Sums VersionCount per type across all rows of the integration. Example: rows (A,
                // v1, 2), (A, v2, 3) and (B, v1, 1) give A → 5, B → 1 and versions v1, v2.
                // Enum.Parse cannot fail here, because the rows were already filtered by TryParse.
                var typeToInstanceCount = group.GroupBy(x => x.IntegrationType)
                                               .Select(x => new System.Collections.Generic.KeyValuePair<IntegrationType, int>(
                                                    (IntegrationType)System.Enum.Parse(typeof(IntegrationType), x.Key), x.Sum(y => y.VersionCount)))
                                                .ToDictionary(x => x.Key, x => x.Value);
                registrations.Add(new IntegrationRegistration(group.Key, row.IntegrationName, row.ManufacturerName, versions, typeToInstanceCount, row.AllowIntegrationRegistration));
            }
            return registrations;
        }
    }
}
