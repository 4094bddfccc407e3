/*
 * Ties the process-wide telemetry logger factory to the application's logging setting. Initialize
 * subscribes to the one-time application settings initialization, which creates the factory when
 * logging is enabled, and CloseLoggers disposes it again. Once an option manager is subscribed,
 * the telemetry logging option and ApplicationSettings.LoggingEnabled are kept in step. On load
 * the setting overwrites the option and is saved; on change the option overwrites the setting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using VideoOS.Common.Telemetry;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.Application.Managers.OptionManagers;
using VideoOS.Common.SharedComponent.Options;

namespace VideoOS.RemoteClient.Application.Managers
{
    public static class LogSettingsManager
    {
        /// <summary>
        /// Only assigned in SubscribeToOptionManager, which must run before the option events can
        /// fire.
        /// </summary>
        private static IOptionManager _optionManager = null;

        public static void Initialize()
        {
            ApplicationSettings.InitializedEvent += ApplicationSettings_InitializedEvent;
        }

        public static void CloseLoggers()
        {
            DestroyLoggerFactory();
        }

        internal static void SubscribeToOptionManager(IOptionManager optionManager)
        {
            _optionManager = optionManager;
            _optionManager.OptionsLoaded += OptionManager_OptionsLoaded;
            _optionManager.OptionChanged += OptionManager_OptionChanged;
        }

        private static void ApplicationSettings_InitializedEvent(object sender, EventArgs e)
        {
            // Unsubscribes first, so the factory is created only once even if the event is raised
            // again.
            ApplicationSettings.InitializedEvent -= ApplicationSettings_InitializedEvent;

            // Initialize Logger
            CreateLoggerFactory();
        }

        private static void OptionManager_OptionsLoaded(object sender, EventArgs e)
        {
            // ApplicationSettings wins at load: with LoggingEnabled true and the option Disabled,
            // the option is set to Enabled and saved; when the two already agree, nothing is
            // saved.
            OptionEnabled value = ApplicationSettings.LoggingEnabled ? OptionEnabled.Enabled : OptionEnabled.Disabled;
            EnumOption option = _optionManager.GetOption(OptionId.TelemetryLoggingMode) as EnumOption;
            if (option != null && ((OptionEnabled)option.Value) != value)
            {
                option.SetValue(value);

                List<OptionBase> updatedOptions = new List<OptionBase>
                {
                    option
                };
                ((OptionManager)_optionManager).Save(updatedOptions, true);
            }
        }

        private static void OptionManager_OptionChanged(object sender, OptionChangedEventArgs e)
        {
            if (e.HasOptionChanged(OptionId.TelemetryLoggingMode))
            {
                EnumOption option = _optionManager.GetOption(OptionId.TelemetryLoggingMode) as EnumOption;
                if (option != null)
                {
                    // Only the setting is updated here; this handler neither creates nor disposes
                    // a logger factory.
                    ApplicationSettings.LoggingEnabled = ((OptionEnabled)option.Value) == OptionEnabled.Enabled;
                }
            }
        }

        private static void CreateLoggerFactory()
        {
            // With logging disabled, ProcessLoggerFactoryInstance is left unchanged.
            if (ApplicationSettings.LoggingEnabled)
            {
                // Log directory
                var commonAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                // Logs go under the common application data folder, in a company-name subfolder
                // and then a product-name subfolder.
                var logDirectory = Path.Combine(
                    commonAppDataPath,
                    OemResourceController.Instance.CompanyNameShort,
                    OemResourceController.Instance.ProductNameString);

                // Create ILogger
                var factory = VideoOS.Common.Telemetry.Telemetry.GetILoggerFactory(
                    "VideoOS.RemoteClient.MainApp",
                    logDirectory,
                    NullLogger.Instance,
                    Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "LogSettings.json"),
                    serviceName: "Client");

                // Init logger for shared telemetry
                VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance = factory;
            }
        }

        private static void DestroyLoggerFactory()
        {
            // Skipped when the null factory is already in place, so calling CloseLoggers twice
            // disposes the real factory only once.
            if (VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance != NullLoggerFactory.Instance)
            {
                VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.Dispose();
                VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance = NullLoggerFactory.Instance;
            }
        }
    }
}
