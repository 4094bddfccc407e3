using VideoOS.Common.Interfaces.Scheduler;
using IScheduler = VideoOS.Common.Interfaces.Scheduler.IScheduler;
using ISchedulable = VideoOS.Common.Interfaces.Scheduler.ISchedulable;
using VideoOS.Common.Integration.Command;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.ServerLog;
using VideoOS.Common.Interfaces.Licensing;
using VideoOS.Recorder.EdgeStorage;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.Rules.Interfaces;
using VideoOS.Vms.Utilities.Diagnostics;
using VideoOS.Common.Interfaces;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Multicast;
using System;
using VideoOS.Common.Integration.Tasks;
using VideoOS.Management.Common;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Accessor class for the current recorder environment. The accessors do assume that the <see cref="VideoOS.Recorder.Recorder"/>
    /// is running and that the required components are initialized.
    /// </summary>
    internal sealed class RecorderEnvironment : IRecorderEnvironment
    {
        /// <summary>
        /// Eagerly created process-wide singleton; the private constructor blocks other instances.
        /// It holds no state and reads everything from the live singletons on each access.
        /// </summary>
        public static RecorderEnvironment Instance { get; } = new RecorderEnvironment();
        
        private RecorderEnvironment()
        {
        }

        /// <summary>
        /// Convenient access to the recorder configuration
        /// </summary>
        public IRecorderConfig RecorderConfig 
        { 
            get
            {
                // Every accessor checks on each call and throws InvalidOperationException instead
                // of handing out null, so a call made too early fails at the access point.
                if (VideoOS.Recorder.RecorderConfig.Instance == null)
                    throw new System.InvalidOperationException("Use of recorder environment property before recorder is initialized");
                return VideoOS.Recorder.RecorderConfig.Instance; 
            } 
        }

        /// <summary>
        /// Convenient access to the communication manager
        /// </summary>
        public ICommManager CommManager 
        { 
            get
            {
                // Unlike most accessors, this one does not test Recorder.Instance for null, so a
                // missing recorder gives a NullReferenceException instead.
                if (Recorder.Instance.CommunicationManager == null)
                    throw new System.InvalidOperationException("Use of recorder environment property before recorder is initialized");
                return Recorder.Instance.CommunicationManager;
            }
        }

        /// <summary>
        /// Convenient access to message manager
        /// </summary>
        public IMessageManager MessageManager
        {
            get
            {
                if (Recorder.Instance.MessageManager == null)
                    throw new System.InvalidOperationException("Use of recorder environment property before recorder is initialized");
                return Recorder.Instance.MessageManager;
            }
        }

        /// <summary>
        /// Convenient access to media database
        /// </summary>
        public IMediaDb MediaDb
        {
            get
            {
                // The chain is checked from the outside in, so each dereference runs only after
                // its parent is known to be non-null.
                if (Recorder.Instance == null || Recorder.Instance.MediaDbManager == null || Recorder.Instance.MediaDbManager.MediaDb == null)
                    throw new System.InvalidOperationException("Use of recorder environment property before recorder is initialized");
                return Recorder.Instance.MediaDbManager.MediaDb;
            }
        }

        /// <summary>
        /// Convenient access to media database manager
        /// </summary>
        public IMediaDbManager MediaDbManager
        {
            get
            {
                if (Recorder.Instance == null || Recorder.Instance.MediaDbManager == null)
                    throw new System.InvalidOperationException("Use of recorder environment property before recorder is initialized");
                return Recorder.Instance.MediaDbManager;
            }
        }


        /// <summary>
        /// Convenient access to the configuration dataset holder (as IConfigurationLookupProvider)
        /// </summary>
        public IConfigurationLookupProvider ConfigurationLookupProvider
        {
            get
            {
                if (Recorder.Instance == null || Recorder.Instance.ConfigurationDatasetHolder == null)
                    throw new System.InvalidOperationException("Use of recorder environment property before recorder is initialized");
                return Recorder.Instance.ConfigurationDatasetHolder;
            }
        }

        /// <summary>
        /// Convenient access to device provider
        /// </summary>
        public IDeviceProvider DeviceProvider 
        { 
            get
            {
                // The driver manager is handed out as the device provider; the same object also
                // serves other interfaces elsewhere.
                if (Recorder.Instance == null || Recorder.Instance.Engine == null || Recorder.Instance.Engine.DriverManager == null)
                    throw new System.InvalidOperationException("Use of recorder environment property before recorder is initialized");
                return Recorder.Instance.Engine.DriverManager;
            }
        }

        /// <summary>
        /// Convenient access to device state manager
        /// </summary>
        public IDeviceStateManager DeviceStateManager 
        { 
            get
            {
                if (Recorder.Instance == null || Recorder.Instance.DeviceStateManager == null)
                    throw new System.InvalidOperationException("Use of recorder environment property before recorder is initialized");
                return Recorder.Instance.DeviceStateManager;
            }
        }

        /// <summary>
        /// Convenient access to status manager
        /// </summary>
        public IStatusProvider StatusProvider
        {
            get
            {
                if (Recorder.Instance == null || Recorder.Instance.StatusManagerRecorder == null)
                    throw new System.InvalidOperationException("Use of recorder environment property before recorder is initialized");
                return Recorder.Instance.StatusManagerRecorder;
            }
        }

        /// <summary>
        /// Convenient access to Smart Search manager
        /// </summary>
        public ISmartSearchProvider SmartSearchProvider
        {
            get
            {
                if (Recorder.Instance == null || Recorder.Instance.SmartSearchManager == null)
                    throw new System.InvalidOperationException("Use of recorder environment property before recorder is initialized");
                return Recorder.Instance.SmartSearchManager;
            }
        }


        /// <summary>
        /// Convenient access to Live Mulicast channel
        /// </summary>
        public ILiveMulticastProcessor LiveMulticastProcessor
        {
            get
            {
                // Recorder.Instance is not checked here, same as in CommManager.
                if (Recorder.Instance.LiveMulticastProcessor == null)
                    throw new System.InvalidOperationException("Use of recorder environment property before recorder is initialized");
                return Recorder.Instance.LiveMulticastProcessor;
            }
        }

        /// <summary>
        /// Convenient access to security provider
        /// </summary>
        public ISecurityProvider SecurityProvider
        {
            get
            {
                if (Recorder.Instance == null || Recorder.Instance.SecurityProvider == null)
                    throw new System.InvalidOperationException("Use of recorder environment property before recorder is initialized");
                return Recorder.Instance.SecurityProvider;
            }
        }

        /// <summary>
        /// Convenient access to scheduler
        /// </summary>
        public IScheduler Scheduler
        {
            get
            {
                if (Recorder.Instance == null || Recorder.Instance.Scheduler == null)
                    throw new System.InvalidOperationException("Use of recorder environment property before recorder is initialized");
                return Recorder.Instance.Scheduler;
            }
        }

        /// <summary>
        /// Convenient access to ptz provider
        /// </summary>
        public IPtzProvider PtzProvider
        {
            get
            {
                if (Recorder.Instance == null || Recorder.Instance.PtzProvider == null)
                    throw new System.InvalidOperationException("Use of recorder environment property before recorder is initialized");
                return Recorder.Instance.PtzProvider;
            }
        }

        /// <summary>
        /// Convenient access to ptz extension provider
        /// </summary>
        public IPtzExtensionProvider PtzExtensionProvider
        {
            get
            {
                if (Recorder.Instance == null || Recorder.Instance.PtzExtensionProvider == null)
                    throw new System.InvalidOperationException("Use of recorder environment property before recorder is initialized");
                return Recorder.Instance.PtzExtensionProvider;
            }
        }

        /// <summary>
        /// Convenient access to engine logger
        /// </summary>
        public Microsoft.Extensions.Logging.ILogger EngineLogger
        {
            // Just use the instance directly, there is no reason to throw if the logger is null,
            // as all of the Microsoft's ILogger interfaces are null safe, which simplifies remote driver development
            get => Recorder.Instance.Logger;
        }

        /// <summary>
        /// Convenient access to rule engine
        /// </summary>
        public IRuleEngine RuleEngine
        {
            get
            {
                if (Recorder.Instance == null || Recorder.Instance.RuleEngine == null)
                    throw new System.InvalidOperationException("Use of recorder environment property before recorder is initialized");
                return Recorder.Instance.RuleEngine;
            }
        }

        /// <summary>
        /// Convenient access to driver factory
        /// </summary>
        public IDriverFactory DriverFactory 
        { 
            get
            {
                if (Recorder.Instance == null || Recorder.Instance.Engine == null || Recorder.Instance.Engine.DriverFactory == null)
                    throw new System.InvalidOperationException("Use of recorder environment property before recorder is initialized");
                return Recorder.Instance.Engine.DriverFactory;
            }
        }

        /// <summary>
        /// Convenient access to managed wrapper log manager
        /// </summary>
        public ILogManager LogManager
        {
            get
            {
                if (VideoOS.Recorder.RecorderLogManager.Instance == null)
                    throw new System.InvalidOperationException("Use of recorder environment property before recorder log manager is initialized");
                return VideoOS.Recorder.RecorderLogManager.Instance;
            }
        }

        /// <summary>
        /// Convenient access to audit and system ILogger
        /// </summary>
        public ILocalizedLogger AuditAndSystemLogger
        {
            get
            {
                // The audit logger and forwarding logger have their own messages, so the log shows
                // which of the two was still missing.
                if (Recorder.Instance.AuditAndSystemLogger == null)
                    throw new System.InvalidOperationException("Use of recorder environment AuditAndSystemLogger before recorder is initialized");
                return Recorder.Instance.AuditAndSystemLogger;
            }
        }

        /// <summary>
        /// Convenient access to forwarded log messages ILogger
        /// </summary>
        public ILocalizedLogger ForwardAuditAndSystemLogger
        {
            get
            {
                if (Recorder.Instance.ForwardAuditAndSystemLogger == null)
                    throw new System.InvalidOperationException("Use of recorder environment ForwardAuditAndSystemLogger before recorder is initialized");
                return Recorder.Instance.ForwardAuditAndSystemLogger;
            }

        }

        /// <summary>
        /// Convenient access to recordertoken cache
        /// </summary>
        public ITokenCache RecorderTokenCache
        {
            get
            {
                if (Recorder.Instance == null || Recorder.Instance.RecorderTokenCache == null)
                    throw new System.InvalidOperationException("Use of recorder environment property RecorderTokenCache before recorder is initialized");
                return Recorder.Instance.RecorderTokenCache;
            }
        }


        /// <summary>
        /// Temp Convenient access to managed wrapper log manager
        /// </summary>
        public IRecorderLogManager RecorderLogManager
        {
            get
            {
                if (VideoOS.Recorder.RecorderLogManager.Instance == null)
                    throw new System.InvalidOperationException("Use of recorder environment property before recorder is initialized");
                return VideoOS.Recorder.RecorderLogManager.Instance;
            }
        }

        /// <summary>
        /// Convenient access to command processor. Use this from inside the Recording Server to process commands, such as forwarding them to a
        /// plugin. If running a plugin in a separate process, use the Command Processor Client instead, but avoid having more than one Command Processor Client in use.
        /// </summary>
        public ICommandProcessor CommandProcessor
        {
            get
            {
                // The proxy instance is independent of Recorder.Instance, so this may work before
                // the recorder object exists.
                if (CommandProcessorProxy.Instance == null)
                    throw new System.InvalidOperationException("Use of recorder environment property before Command Processor proxy instance is initialized");
                return CommandProcessorProxy.Instance;
            }
        }

        /// <summary>
        /// Convenient access to the recorder call context info.
        /// </summary>
        public ICallContextInfo RecorderCallContextInfo
        {
            get
            {
                if (Recorder.Instance.RecorderCallContextInfo == null)
                    throw new System.InvalidOperationException("Use of recorder environment property before Recorder Call Context Info is initialized");
                return Recorder.Instance.RecorderCallContextInfo;
            }
        }

        public IRecorderInfo RecorderInfo
        {
            get
            {
                // Returns the recorder object itself as IRecorderInfo.
                if (Recorder.Instance == null)
                    throw new System.InvalidOperationException("Use of recorder environment property before recorder is initialized");
                return Recorder.Instance;
            }
        }

        /// <summary>
        /// Convenient access to the Edge Storage manager
        /// </summary>
        public IEdgeStorageManager EdgeStorageManager
        {
            get
            {
                if (VideoOS.Recorder.EdgeStorage.EdgeStorageManager.Instance == null)
                    throw new System.InvalidOperationException("Use of recorder environment property before edge storage manager is initialized");
                return VideoOS.Recorder.EdgeStorage.EdgeStorageManager.Instance;
            }
        }

        /// <summary>
        /// Convenient access to the Integration License Feature Provider
        /// </summary>
        public ILicenseFeatureProvider LicenseFeatureProvider
        {
            get
            {
                // A single LicenseManager serves both license interfaces; this accessor and the
                // next return the same object.
                if (Recorder.Instance == null || Recorder.Instance.LicenseManager == null)
                    throw new System.InvalidOperationException("Use of recorder environment property before recorder is initialized");
                return Recorder.Instance.LicenseManager;
            }
        }

        /// <summary>
        /// Convenient access to the Integration License Hardware Provider
        /// </summary>
        public ILicensedHardwareProvider LicensedHardwareProvider
        {
            get
            {
                if (Recorder.Instance == null || Recorder.Instance.LicenseManager == null)
                    throw new System.InvalidOperationException("Use of recorder environment property before recorder is initialized");
                return Recorder.Instance.LicenseManager;
            }
        }

        /// <summary>
        /// Hardware definition helper for changing the update status of a hardware definition
        /// </summary>
        public IUpdateHardwareDefinitionHelper UpdateHardwareDefinitionHelper
        {
            get
            {
                if (VideoOS.Recorder.UpdateHardwareDefinitionHelper.Instance == null)
                    throw new System.InvalidOperationException("Use of recorder environment property before recorder is initialized");
                return VideoOS.Recorder.UpdateHardwareDefinitionHelper.Instance;
            }
        }

        /// <summary>
        /// Convenient access to the automatic device discovery manager
        /// </summary>
        public IAutomaticDeviceDiscoveryManager AutomaticDeviceDiscoveryManager
        {
            get
            {
                if (Recorder.Instance == null || Recorder.Instance.AutomaticDeviceDiscoveryManager == null)
                    throw new System.InvalidOperationException("Use of recorder environment property before recorder is initialized");
                return Recorder.Instance.AutomaticDeviceDiscoveryManager;
            }
        }

        /// <summary>
        /// Convenient access to local command processor. Use this from inside the Recording Server to process commands, such as forwarding them to a
        /// plugin. If running a plugin in a separate process, use the Command Processor Client instead.
        /// </summary>
        public ILocalCommandProcessor LocalCommandProcessor
        {
            get
            {
                if (VideoOS.Common.Integration.Command.LocalCommandProcessor.Instance == null)
                    throw new System.InvalidOperationException("Use of recorder environment property before recorder is initialized");
                return VideoOS.Common.Integration.Command.LocalCommandProcessor.Instance;
            }
        }

        public ITaskManager TaskManager
        {
            get
            {
                if (Recorder.Instance == null || Recorder.Instance.TaskManager == null)
                    throw new System.InvalidOperationException("Use of recorder environment property before recorder is initialized");
                return Recorder.Instance.TaskManager;
            }
        }

        /// <summary>
        /// Convenient access to plugin factory
        /// </summary>
        public IPluginFactory PluginFactory
        {
            get
            {
                // Only the engine is checked; a null PluginFactory is returned as null instead of
                // throwing.
                if (Recorder.Instance == null || Recorder.Instance.Engine == null)
                    throw new System.InvalidOperationException("Use of recorder environment property before recorder is initialized");
                return Recorder.Instance.Engine.PluginFactory;
            }
        }

        /// <summary>
        /// Convenient access to provider for diagnosis (Client Connectivity)
        /// </summary>
        public IDiagnosticsProviderRepository DiagnosticsProviderRepository
        {
            get
            {
                // Never throws; it returns whatever the repository singleton holds.
                return VideoOS.Vms.Utilities.Diagnostics.DiagnosticsProviderRepository.Instance;
            }
        }

        /// <summary>
        /// Convenient access to recorder file storage
        /// </summary>
        public IServerFileStorage RecorderFileStorage
        {
            get
            {
                // RecorderFileStorage and the next accessor check only Recorder.Instance, so the
                // returned member itself may be null.
                if (Recorder.Instance == null)
                    throw new System.InvalidOperationException("Use of recorder environment property before recorder is initialized");
                return Recorder.Instance.RecorderFileStorage;
            }
        }

        /// <summary>
        /// Convenient access to driver proxy instance manager
        /// </summary>
        public IDriverProxyInstanceManager DriverProxyInstanceManager
        {
            get
            {
                if (Recorder.Instance == null)
                    throw new System.InvalidOperationException("Use of recorder environment property before recorder is initialized");
                return Recorder.Instance.DriverProxyInstanceManager;
            }
        }
    }
}
