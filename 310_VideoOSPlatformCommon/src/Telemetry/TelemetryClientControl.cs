/*
 * Supplies a ClientControl whose telemetry client adds the given environment id to every item
 * before passing it to the telemetry manager. The client is built once in the constructor and
 * returned on every access of TelemetryClient.
 */
using System.Runtime.Versioning;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.Platform.Telemetry;
using VideoOS.Platform.Util;
using VideoOS.Telemetry;

namespace VideoOS.Platform.Common.Telemetry
{
     /// <summary>
    /// Client Control object that creates TelemetryClient
    /// </summary>
    public class TelemetryClientControl : ClientControl
    {
        private readonly  VideoOS.Platform.Telemetry.TelemetryClient _telemetryClient;
        
        /// <summary>Flush telemetry data and wait for up to the specified duration for the upload to complete.</summary>
        public const int FlushMaximumWaitMilliseconds = 600;

        internal override VideoOS.Platform.Telemetry.TelemetryClient TelemetryClient => _telemetryClient;

        /// <summary>
        /// Straightforward
        /// </summary>
        /// <param name="environmentId"></param>
        /// <param name="telemetryManager"></param>
        public TelemetryClientControl(string environmentId, ITelemetryManager telemetryManager)
        {
            // Construction fails with ArgumentNullException when telemetryManager is null, because
            // the client checks it.
            _telemetryClient = new VideoOSTelemetryClient(telemetryManager, environmentId);
        }

        /// <summary>
        /// Not implemented
        /// </summary>
        public override bool Initialized => false;
    }
}
