/*
 * Loads, starts and stops the event server's plug-ins in three phases. InitializePlugins runs Init
 * on every definition the plug-in manager holds, including the embedded access control and
 * Transact definitions, and on the access control definitions read from acplugin.def, remembers
 * service-targeted background plug-ins and access control wrappers, and registers integration
 * records with the command service. InitializePluginsAfterConfigurationReady then calls Init on
 * the remembered background plug-ins and wrappers and hands the wrappers to AccessControlManager.
 * ClosePlugins closes the three remembered groups one after another, each group in parallel and
 * bounded by a configurable timeout.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.Common.CommandApi;
using VideoOS.EventServer.AccessControl.EventServerPluginIntegration;
using VideoOS.EventServer.AccessControl.Plugin;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Infrastructure.Logging;
using VideoOS.EventServer.XPCORuleSystem;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal.PluginWrappers;
using VideoOS.Platform.AccessControl.Internal.Util;
using VideoOS.Platform.AccessControl.Plugin;
using VideoOS.Platform.Background;
using VideoOS.Platform.Util;
using VideoOS.Transact.Server.DRARIVEL;
using VideoOS.WebService.Common.ServerCommandService;
using VideoOS.EventServer.DRARIVEL.Plugins;
using ESEnvironmentManager = VideoOS.Event.Server.DRARIVEL.Environment.ESEnvironmentManager;

namespace VideoOS.Event.Server.DRARIVEL.Plugins
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    internal class PluginHandler : IPluginHandler
    {
        private readonly ICommandServiceProvider _commandServiceProvider;

        /// <summary>
        /// These three lists are filled by InitializePlugins and read by the later phases; they
        /// stay empty until it has run.
        /// </summary>
        private readonly List<BackgroundPlugin> _allBackgroundPlugins = new List<BackgroundPlugin>();
        private readonly List<ACPluginDefinition> _allAccessControlPluginDefinitions = new List<ACPluginDefinition>();
        private readonly List<ACPluginWrapper> _allAccessControlPlugins = new List<ACPluginWrapper>();
        public PluginHandler(ICommandServiceProvider commandServiceProvider)
        {
            _commandServiceProvider = commandServiceProvider;
        }

        public void InitializePlugins(bool traceCall = true)
        {
            // Set for the whole loading run and cleared at its end.
            EnvironmentManager.Instance.PluginInitializationInProgress = true;

            // we add the Transact plug-in here, but its methods are not supposed to be called from ES (only the remote client side will be called from MC), both plugin and remote client are on the server side
            TransactServerPluginDefinition transactPluginDefinition = new TransactServerPluginDefinition();
            var accessControlPluginDefinition = AccessControlPluginDefinition.Instance;
            PluginManager.Initialize();
            // The embedded definitions are added to the manager first, so the loop below
            // initializes them alongside the plug-ins it loaded.
            PluginManager.AddEmbeddedPlugins(new List<PluginDefinition> { AccessControlPluginDefinition.Instance, transactPluginDefinition });

            // Iterates a shallow copy so any change to the manager's own list during Init does not
            // disturb the loop.
            var tempPluginList = (ArrayList) PluginManager.GetPluginDefinitions().Clone();
            var pluginIntegrationList = new List<PluginIntegration>();
            foreach (PluginDefinition p in tempPluginList)
            {
                try
                {
                    if (traceCall)
                    {
                        TraceCallToPlugin(p.Name, "Init()");
                    }
                    // If Init throws, the rest of this body is skipped: that plug-in contributes
                    // no background plug-ins and no integration record, and the loop moves on.
                    p.Init();
                    // Only add non client plugins. Client plugins are instantiated in the client plugin case
                    if (p.BackgroundPlugins != null)
                    {
                        foreach (BackgroundPlugin b in p.BackgroundPlugins)
                        {
                            // Only background plug-ins that list the Service environment are kept.
                            if (b.TargetEnvironments.Contains(EnvironmentType.Service))
                            {
                                _allBackgroundPlugins.Add(b);
                            }
                        }
                    }
                    
                    // One integration record per successfully initialized definition.
                    pluginIntegrationList.Add(new PluginIntegration
                    {
                        IntegrationId = p.Id,
                        IntegrationName = p.Name,
                        ManufacturerName = p.Manufacturer,
                        IntegrationVersion = p.VersionString,
                        AllowIntegrationRegistration = false
                    });

                }
                catch (Exception e)
                {
                    Log.Error(nameof(ESEnvironmentManager), string.Format(CultureInfo.InvariantCulture,
                        "Error initializing plug-in '{0}' with message: {1}", p.GetType().Assembly.FullName, e.Message));
                }
            }

            // Access control definitions come from a second source; null means none were loaded.
            var accessControlPlugins = PluginManager.LoadCustomPlugins(typeof(ACPluginDefinition), "acplugin.def");
            if (accessControlPlugins != null)
            {
                foreach (ACPluginDefinition accessControlPlugin in accessControlPlugins)
                {
                    try
                    {
                        if (traceCall)
                        {
                            TraceCallToPlugin(accessControlPlugin.Name, "Init()");
                        }
                         // The definition is initialized before its ACPlugins are read.
                         accessControlPlugin.Init();
                         Log.Info(this, string.Format(CultureInfo.InvariantCulture,
                     "Access Control plugin loaded: {0} v{1} - {2}",
                      accessControlPlugin.Name, accessControlPlugin.VersionString, accessControlPlugin.Manufacturer));

                         var plugins = accessControlPlugin.ACPlugins;
                         if (plugins != null)
                        {
                            var wrapperList = new List<ACPluginWrapper>();
                            foreach (var p in plugins)
                            {
                                ACPluginWrapper plugin = new ACPluginWrapper(p);
                                var iconinfo = plugin.GetIcons();
                                var iconList = new Dictionary<string, Icon>();
                                // Icon keys must be unique per plug-in: keys "a", "b", "a" throw
                                // on the third, which aborts this whole definition through the
                                // outer catch.
                                foreach (var info in iconinfo)
                                {
                                    if (iconList.ContainsKey(info.Key))
                                    {
                                        throw new Exception(string.Format(CultureInfo.InvariantCulture,
                                            "Duplicate icon key '{0}' found for ACPlugin '{1}'", info.Key, p.Name));
                                    }
                                    iconList.Add(info.Key, info.Icon);
                                }

                                // Icons are registered under the wrapper's Id before the wrapper
                                // joins the list.
                                IconHandler.AddAccessControlPluginIcons(plugin.Id, iconList);
                                wrapperList.Add(plugin);
                            }

                            // Wrappers are added only after every plug-in of this definition
                            // passed its icon check, so a failure drops all of this definition's
                            // wrappers.
                            _allAccessControlPlugins.AddRange(wrapperList);
                        }

                         // The definition and its integration record are kept only when nothing
                         // above threw.
                         _allAccessControlPluginDefinitions.Add(accessControlPlugin);
                         pluginIntegrationList.Add(new PluginIntegration
                        {
                            IntegrationId = accessControlPlugin.Id,
                            IntegrationName = accessControlPlugin.Name,
                            ManufacturerName = accessControlPlugin.Manufacturer,
                            IntegrationVersion = accessControlPlugin.VersionString,
                            AllowIntegrationRegistration = false
                        });
                    }
                    catch (Exception e)
                    {
                        Log.Error(this, string.Format(CultureInfo.InvariantCulture,
                            "Error initializing Access Control plug-in '{0}' with message: {1}", accessControlPlugin.GetType().Assembly.FullName, e.Message),
                            e);
                    }
                }
            }

            // register at central client queue
            RegisterPluginIntegrations(pluginIntegrationList);

            EnvironmentManager.Instance.PluginInitializationInProgress = false;
        }
        /// <summary>
        /// Copies the manager's current definitions into a typed list without initializing
        /// anything.
        /// </summary>
        public List<PluginDefinition> GetPlugins()
        {
            var tempPluginList = (ArrayList)PluginManager.GetPluginDefinitions();
            var result = new List<PluginDefinition>();
            foreach (PluginDefinition p in tempPluginList)
            {
                result.Add(p);
            }

            return result;
        }
        public void RegisterPluginIntegrations(List<PluginIntegration> pluginIntegrations)
        {
            // Ids the plug-in manager marks for exclusion are dropped first.
            var pluginIntegrationsToRegister = pluginIntegrations
                .Where(pi => !PluginManager.ShouldBeExcludedFromRegistration(pi.IntegrationId)).ToArray();

            // Nothing to register means the command service is never requested.
            if (pluginIntegrationsToRegister.Length == 0)
                return;

            try
            {
                CommandService commandService = _commandServiceProvider.GetCommandService();
                // A null service skips the call, but the release below still runs with it and this
                // server's id.
                commandService?.RegisterPluginIntegrations(pluginIntegrationsToRegister);
                _commandServiceProvider.ReleaseCommandService(VideoOS.Platform.Configuration.Instance.ServerFQID.ServerId, commandService);
            }
            catch (Exception e)
            {
                // Registration failures are logged and swallowed, so plug-in loading still
                // completes.
                Log.Error(this, "Error registering plug-ins with message: " + e.Message, e);
            }
        }

        /// <summary>
        /// Runs ClosingAction on every plug-in in parallel and reports whether all finished within
        /// the timeout; an empty list reports true at once.
        /// </summary>
        private static bool ClosePluginsProcedure<T>(IList<T> listOfPlugins, Func<T, string> GetPluginNameFunction, Action<T> ClosingAction, int interval)
        {
            var numberOfPlugins = listOfPlugins.Count;
            if (numberOfPlugins == 0)
            {
                return true;
            }
            var arrayOfTasks = new Task[numberOfPlugins];
            var pluginName = string.Empty;
            for (var i = 0; i < numberOfPlugins; i++)
            {
                var plugin = listOfPlugins[i];
                // One task per plug-in, each started as soon as it is created.
                arrayOfTasks[i] = new Task(() =>
                {
                    try
                    {
                        pluginName = GetPluginNameFunction(plugin);
                        Log.Info(nameof(ESEnvironmentManager), FormattableString.Invariant($"[Starting] Closing: {pluginName}"));
                        ClosingAction(plugin);
                        Log.Info(nameof(ESEnvironmentManager), FormattableString.Invariant($"[Finished] Closing: {pluginName}"));
                    }
                    catch (Exception ex)
                    {
                        // A failing close is logged inside its task and not rethrown, so one
                        // plug-in's error neither stops the others nor surfaces from the wait.
                        Log.Error(nameof(ESEnvironmentManager),
                            FormattableString.Invariant(
                                $"Error during {typeof(T).Name} '{plugin.GetType().Assembly.FullName}' with message: {ex.ToString()}"));
                    }
                });
                arrayOfTasks[i].Start();
            }

            // The timeout is in seconds and becomes milliseconds: 15 gives 15000. Zero and
            // negative values pass through unchanged, so 0 means no wait and -1 an unbounded wait.
            // False means time ran out; unfinished tasks are not cancelled and keep running.
            return Task.WaitAll(arrayOfTasks, interval > 0 ? interval * 1000 : interval);
        }

        /// <summary>
        /// Background plug-ins are initialized before the access control plug-ins; both rely on the
        /// lists InitializePlugins filled.
        /// </summary>
        public void InitializePluginsAfterConfigurationReady(bool traceCall = true)
        {
            InitializeBackgroundPlugins(traceCall);
            InitializeAccessControlPlugins();
        }

        private void InitializeBackgroundPlugins(bool traceCall = true)
        {
            foreach (BackgroundPlugin b in _allBackgroundPlugins)
            {
                // The trace is written before the try, so it appears even when Init then fails.
                if (traceCall)
                {
                    TraceCallToPlugin(b.Name, "BackgroundPlugin.Init()");
                }

                try
                {
                    // A failure is logged and the loop continues with the next plug-in.
                    b.Init();
                }
                catch (Exception e)
                {
                    Log.Error(this, string.Format(CultureInfo.InvariantCulture,
                        "Error during BackgroundPlugin.Init() '{0}' with message: {1}", b.GetType().Assembly.FullName,
                        e.Message), e);
                }
            }
        }

        private void InitializeAccessControlPlugins()
        {

            // Each wrapper's Init failure is logged and the loop continues.
            foreach(var a in _allAccessControlPlugins)
            {
                try
                {
                    a.Init();
                }
                catch (Exception e)
                {
                    Log.Error(this, string.Format(CultureInfo.InvariantCulture,
                        "Error during ACPluginWrapper.Init() '{0}' with message: {1}", a.GetType().Assembly.FullName,
                        e.Message), e);
                }
            }

            try
            {
                // Every wrapper is handed over, including those whose Init failed.
                AccessControlManager.Instance.Init(_allAccessControlPlugins);
            }
            catch (Exception e)
            {
                Log.Error(this, string.Format(CultureInfo.InvariantCulture,
                    "Error during AccessControlManager.Init() with message: {0}",e.Message), e);
            }

        }

        public void ClosePlugins()
        {
            var shutdownTimeoutInSecond = GetShutdownTimeout();
            Log.Info(nameof(ESEnvironmentManager), FormattableString.Invariant($"[Starting] Closing Plugins"));

            // Groups close in order: access control wrappers, then their definitions, then
            // background plug-ins. Each group gets the full timeout, so with the default of 15
            // seconds the worst case is about 45 seconds.
            var closingResult = ClosePluginsProcedure(
                _allAccessControlPlugins,
                plugin => plugin.Name + " from " + plugin.GetType().Assembly.Location,
                plugin => plugin?.Close(),
                shutdownTimeoutInSecond);
            Log.Info(
                nameof(ESEnvironmentManager), 
                FormattableString.Invariant($"[Finished] Closing All ACPluginWrappers: {closingResult}"));

            closingResult = ClosePluginsProcedure(
                _allAccessControlPluginDefinitions,
                plugin => plugin.Name + " from " + plugin.GetType().Assembly.Location,
                plugin => plugin?.Close(),
                shutdownTimeoutInSecond);
            Log.Info(
                nameof(ESEnvironmentManager), 
                FormattableString.Invariant($"[Finished] Closing All ACPluginDefinitions: {closingResult}"));

            closingResult = ClosePluginsProcedure(
                _allBackgroundPlugins,
                plugin => plugin.Name + " from " + plugin.GetType().Assembly.Location,
                plugin => plugin?.Close(),
                shutdownTimeoutInSecond);
            Log.Info(
                nameof(ESEnvironmentManager), 
                FormattableString.Invariant($"[Finished] Closing All BackgroundPlugins: {closingResult}"));

            Log.Info(nameof(ESEnvironmentManager), FormattableString.Invariant($"[Finished] Closing Plugins"));
        }

        private static int GetShutdownTimeout()
        {
            // Default used when the app setting is absent.
            var shutdownTimeoutInSecond = 15;

            var timeout = ConfigurationManager.AppSettings["PLUGIN_SHUTDOWN_TIMEOUT"];
            if (timeout != null)
            {
                // A non-numeric value makes Convert.ToInt32 throw FormatException, and an
                // out-of-range one OverflowException; neither is caught here, so ClosePlugins
                // would stop before closing anything.
                shutdownTimeoutInSecond = Convert.ToInt32(timeout, CultureInfo.InvariantCulture);
            }

            return shutdownTimeoutInSecond;
        }

        internal static void TraceCallToPlugin(string name, string where)
        {
            // Writes a trace line in the DRARIVELPluginTrace category naming the call and the
            // plug-in, e.g. "Calling:Init(), in " followed by the name.
            EnvironmentManager.Instance.Log(false, "DRARIVELPluginTrace", "Calling:" + where + ", in " + name);
        }
    }
}
