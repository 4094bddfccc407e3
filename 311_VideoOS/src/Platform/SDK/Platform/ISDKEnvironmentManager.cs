/*
 * Internal contract for SDK environment setup and teardown: initialization, per-server or total
 * logout, logging, UI framework setup with brand colors, and telemetry flushing. ApploggedState
 * can only be set, never read.
 */
using System.Collections.Generic;
using System.Windows.Media;

namespace VideoOS.Platform.SDK.Platform
{
    internal interface ISDKEnvironmentManager
    {
        bool ApploggedState
        {
            set;
        }

        bool EnableConfigurationChangedService
        {
            get;
            set;
        }

        /// <summary>
        /// Called from EnvironmentManager Constructor
        /// so that Handlers can be created
        /// </summary>
        void SDKEnvironmentManagerInitialize();
        void Logout(ServerId serverId);
        void LogoutAll();
        void Log(bool error, string where, string text);
        void InitializeUIFramework(IDictionary<string, System.Windows.Media.Color> brandColors);
        void TelemetryFlush();
    }
}
