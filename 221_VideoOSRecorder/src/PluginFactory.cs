using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Plugins;
using VideoOS.Common.Interfaces.Recorder;
using VideoOS.Recorder.ObjectModel;

namespace VideoOS.Recorder
{
    /// <summary>
    /// Loads the recorder's plug-ins from the plug-ins folder: the pipeline plug-ins (<see cref="IPlugin"/>,
    /// known by their type's GUID, which the device configuration names), the data security
    /// extension managers and the PTZ extensions.
    /// </summary>
    internal sealed class PluginFactory : IPluginFactory
    {
        private static readonly ILogger Logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("PluginFactory");

        private readonly object _lock = new object();
        private readonly Dictionary<Guid, Type> _pipelinePlugins = new Dictionary<Guid, Type>();
        private readonly List<IDataSecurityExtensionManager> _dataSecurityExtensionManagers = new List<IDataSecurityExtensionManager>();
        private readonly List<IPtzExtension> _ptzExtensions = new List<IPtzExtension>();

        public PluginFactory(string pluginsPath)
        {
            PluginsPath = pluginsPath;
        }

        public string PluginsPath { get; }

        /// <summary>
        /// Loads each assembly of the plug-ins folder and registers its plug-in types. An assembly
        /// that does not load is logged and skipped; a missing folder holds no plug-ins.
        /// </summary>
        public void ScanForPlugins()
        {
            if (string.IsNullOrEmpty(PluginsPath) || !Directory.Exists(PluginsPath))
            {
                Logger.LogInformation("No plug-ins folder: {PluginsPath}", PluginsPath);
                return;
            }
            foreach (string file in Directory.GetFiles(PluginsPath, "*.dll", SearchOption.AllDirectories))
            {
                try
                {
                    foreach (Type type in Assembly.LoadFrom(file).GetExportedTypes().Where(t => t.IsClass && !t.IsAbstract))
                    {
                        Register(type);
                    }
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Logger.LogError("Failed to load the plug-in {File}. Exception: {Exception}", file, ex);
                }
            }
        }

        private void Register(Type type)
        {
            lock (_lock)
            {
                if (typeof(IPlugin).IsAssignableFrom(type))
                {
                    _pipelinePlugins[type.GUID] = type;
                }
                if (typeof(IDataSecurityExtensionManager).IsAssignableFrom(type))
                {
                    _dataSecurityExtensionManagers.Add((IDataSecurityExtensionManager)Activator.CreateInstance(type));
                }
                if (typeof(IPtzExtension).IsAssignableFrom(type))
                {
                    _ptzExtensions.Add((IPtzExtension)Activator.CreateInstance(type));
                }
            }
        }

        /// <summary>
        /// Creates the pipeline plug-in of the id for the device; null when no plug-in has the id.
        /// </summary>
        public IPlugin CreateObject(Guid pluginId, Device device)
        {
            Type type;
            lock (_lock)
            {
                if (!_pipelinePlugins.TryGetValue(pluginId, out type))
                {
                    Logger.LogWarning("No plug-in {PluginId} for device {DeviceId}", pluginId, device.Id);
                    return null;
                }
            }
            return (IPlugin)Activator.CreateInstance(type);
        }

        /// <summary>
        /// The data security extension of the device: the first that a loaded manager gives, or null.
        /// </summary>
        public IDataSecurityExtension CreateDataSecurityExtension(Guid deviceId)
        {
            lock (_lock)
            {
                return _dataSecurityExtensionManagers.Select(m => m.GetDataSecurityExtension(deviceId)).FirstOrDefault(e => e != null);
            }
        }

        /// <summary>
        /// Hands the PTZ session callback to each loaded PTZ extension.
        /// </summary>
        public void SetPtzExtensionCallback(IPtzExtensionCallback ptzExtensionCallback)
        {
            lock (_lock)
            {
                foreach (IPtzExtension extension in _ptzExtensions)
                {
                    extension.SetPtzExtensionCallback(ptzExtensionCallback);
                }
            }
        }

        /// <summary>
        /// Uninitializes the extensions and forgets all plug-ins.
        /// </summary>
        public void Close()
        {
            lock (_lock)
            {
                foreach (IDataSecurityExtensionManager manager in _dataSecurityExtensionManagers)
                {
                    manager.Uninitialize();
                }
                foreach (IPtzExtension extension in _ptzExtensions)
                {
                    extension.Uninitialize();
                }
                _dataSecurityExtensionManagers.Clear();
                _ptzExtensions.Clear();
                _pipelinePlugins.Clear();
            }
        }
    }
}
