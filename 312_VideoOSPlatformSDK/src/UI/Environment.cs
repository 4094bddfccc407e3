/*
 * Sets up the process-wide SDK client control for UI use and later shuts it down. Initialize
 * builds a telemetry manager from a key provider, an enabler and an SDK telemetry logger, installs
 * a new SDKClientControl as ClientControl.Instance, initializes it, and sets the UI flow direction
 * from the current culture. UnInitialize flushes telemetry and then closes that same instance.
 * Both calls check Initialized, so a repeated Initialize or UnInitialize does nothing.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Threading;
using System.Windows;
using System.Web;
using VideoOS.Platform.Client;
using VideoOS.Platform.Login;
using VideoOS.Platform.Proxy.AlarmClient;
using System.IdentityModel.Tokens.Jwt;
using Microsoft.Extensions.Logging.Abstractions;
using VideoOS.Platform.Common.Telemetry;
using VideoOS.Telemetry;
using VideoOS.Platform.Background;
using VideoOS.Platform.Messaging;

namespace VideoOS.Platform.SDK.UI
{
    /// <summary>
    /// Use this to enable UI support in the Platform SDK
    /// </summary>
    public static class Environment
    {
        /// <summary>
        /// Needs to be called before using UI controls from the SDK or building forms referring SDK controls
        /// </summary>
        public static void Initialize()
        {
            // Only an uninitialized client control is replaced, so a second Initialize keeps the
            // existing instance and its telemetry.
            if (VideoOS.Platform.ClientControl.Instance.Initialized == false)
            {
                var telemetryKeyProvider = new TelemetryKeyProvider();
                var telemetryEnabler = new DRARIVELTelemetryEnabler();
                var telemetryManager = new TelemetryManager(new VideoOS.Platform.SDK.Telemetry.SDKTelemetryLogger(EnvironmentManager.Instance.DebugTelemetryLoggingEnabled), telemetryKeyProvider, telemetryEnabler);
                // The new instance must be assigned before Init, because the next line calls Init
                // through ClientControl.Instance.
                VideoOS.Platform.ClientControl.Instance = new SDKClientControl("SDK", telemetryManager);
                VideoOS.Platform.ClientControl.Instance.Init();
                // Read once from the thread's culture at startup, so a culture changed later does
                // not update the flow direction.
                VideoOS.UI.Common.WPF.Utils.RightToLeft.RtlUtility.SelectedFlowDirection = Thread.CurrentThread.CurrentCulture.TextInfo.IsRightToLeft ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
            }
        }

        /// <summary>
        /// Uninitialize SDK
        /// </summary>
        public static void UnInitialize()
        {
            if (VideoOS.Platform.ClientControl.Instance.Initialized)
            {
                // Flushing comes before Close so queued telemetry is sent while the client control
                // is still open; the wait is capped at 600.
                VideoOS.Platform.ClientControl.Instance.TelemetryClient.FlushWithMaximumWait(600);
                VideoOS.Platform.ClientControl.Instance.Close();
            }
        }
    }
}
