/*
 * Plain settings classes holding a string-keyed dictionary of exporters, each with one endpoint
 * string.
 */
using System.Collections.Generic;

namespace VideoOS.Utilities.Telemetry.OpenTelemetry
{
    public class OpenTelemetryProviderConfiguration
    {
        /// <summary>
        /// Stays null until assigned, because no default dictionary is created.
        /// </summary>
        public Dictionary<string, Exporter> Exporters { get; set; }
    }

    public class Exporter
    {
        public string Endpoint { get; set; }
    }
}
