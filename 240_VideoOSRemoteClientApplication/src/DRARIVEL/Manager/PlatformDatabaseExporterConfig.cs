using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml;
using System.Linq;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.Platform.Admin;

namespace VideoOS.RemoteClient.Application.DRARIVEL.Manager
{
    // The namespace VideoOS.Configuration would hide the platform's Configuration class here.
    using Configuration = global::VideoOS.Platform.Configuration;
    /// <summary>
    /// Exports plugin settings as files under CustomSettings in the destination directory. The work
    /// runs on its own thread, and Progress moves from 0 to 100.
    /// </summary>
    public class PlatformDatabaseExporterConfig : IDataExporter
    {
        private ExportParameters _exportParameters;
        private string _lastError = "";

        private bool _stop;
        private int _progress;
        private Thread _thread;
        private Dictionary<Guid, ExportManager> _allExportManagers;

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformDatabaseExporterConfig"/> class.
        /// </summary>
        /// <param name="exportParameters">The export parameters.</param>
        public PlatformDatabaseExporterConfig(ExportParameters exportParameters, Dictionary<Guid, ExportManager> allExportManagers)
        {
            _exportParameters = exportParameters;
            _allExportManagers = allExportManagers;
        }

        /// <summary>
        /// Unique id for this export
        /// </summary>
        public Guid Id
        {
            // Builds a new Guid on each call, but always with the same value, so Id stays stable.
            get
            {
                // NB! Must be different than id for PlatformDatabaseExporterFiles.
                return new Guid("A5DB2307-9C56-4C01-BAC2-21CFDCEDFA0C");
            }
        }

        /// <summary>
        /// Specify if this export should be included in the export
        /// (this can be changed later interactively in the UI)
        /// </summary>
        public bool IncludeInExport
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Called if Export has been cancelled via host
        /// </summary>
        public void ExportCancelled()
        {
            _stop = true;
        }

        /// <summary>
        /// Called when Export has completed
        /// </summary>
        public void ExportComplete(int result)
        {
        }

        /// <summary>
        /// Called if Export has failed
        /// </summary>
        public void ExportFailed()
        {
            _stop = true;
        }

        /// <summary>
        /// Called just before export will start
        /// </summary>
        public void ExportStarting()
        {
            // Resets state so the same instance can run again after a cancel or a failure.
            _stop = false;
            _progress = 0;

            // start thread on our Export
            _thread = new Thread(Run);
            // ExportCancelled and ExportFailed only set _stop. Run checks that flag while it
            // works.
            _thread.Start();
        }

        /// <summary>
        /// Export does not have any export properties.
        /// </summary>
        public List<ExportProperties> ExportProperties
		{
            get
            {
                return new List<ExportProperties>();
            }
        }

        /// <summary>
        /// Last error message
        /// </summary>
        public string LastErrorMessage => _lastError;

        /// <summary>
        /// Current progress value
        /// </summary>
        public int Progress => _progress;

        /// <summary>
        /// Start the export
        /// </summary>
        private void Run()
        {
            try
            {
                _progress = 5;
                var withCustomSettings = FindPlugins();
                _progress = 10;

                var customSettingsDestinationFolder = Path.Combine(_exportParameters.DestinationDirectory, "CustomSettings");
                if (!Directory.Exists(customSettingsDestinationFolder) && !_stop)
                {
                    Directory.CreateDirectory(customSettingsDestinationFolder);
                }

                // For a mobile server the id gets an empty host and port 0. For any other server,
                // host and port come from the master server Uri.
                ServerId serverId = ServerIdFactory.Create("XPCO", (Application.ControllerManager.ServerCommandController.MasterServerInfo.ServerType == ServerTypes.MobileServer) ? string.Empty : Application.ControllerManager.ServerCommandController.MasterServerInfo.Uri.DnsSafeHost,
                    (Application.ControllerManager.ServerCommandController.MasterServerInfo.ServerType == ServerTypes.MobileServer) ? 0 : Application.ControllerManager.ServerCommandController.MasterServerInfo.Uri.Port, Application.ControllerManager.ServerCommandController.MasterServerInfo.Id);
                if (withCustomSettings.Count > 0)
                {
                    // The plugins share the span from 10 to 100. Example: 3 plugins give a step of
                    // 30 and reach 100. 7 plugins give 12 and stop at 94. More than 90 plugins
                    // give a step of 0. Progress is set to 100 at the end in every case.
                    int step = 90 / withCustomSettings.Count;

                    foreach (Guid pluginId in withCustomSettings.Keys)
                    {
                        XmlNode node = ((SCConfiguration)Configuration.Instance).GetPluginConfiguration(serverId, pluginId);
                        if (node != null)
                        {
                            XmlDocument doc = new XmlDocument();
                            // Reparsing OuterXml gives the writer a separate document, not the
                            // configuration node itself.
                            doc.LoadXml(node.OuterXml);
                            SCOfflinePluginConfiguration.Write(doc, pluginId, customSettingsDestinationFolder);
                        }

                        _progress += step;
                        // check if we are supposed to stop
                        if (_stop)
                        {
                            break;
                        }
                    }
                }

                // Special treat for license plugin, remove sensitive data
                var licenseNode = ((SCConfiguration)Configuration.Instance).GetPluginConfiguration(serverId, SCConfiguration.LicensePluginId);
                // The licence plugin is handled outside the loop. Its settings are written even
                // when no plugin has custom settings and even after a stop.
                if (licenseNode != null)
                {
                    // RemoveSensitiveData edits licenseNode in place and returns that same node.
                    var node = RemoveSensitiveData(licenseNode);
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(node.OuterXml);
                    SCOfflinePluginConfiguration.Write(doc, SCConfiguration.LicensePluginId, customSettingsDestinationFolder);
                }
            }
            catch (Exception e)
            {
                // The error is logged and kept for LastErrorMessage. Progress still reaches 100
                // below.
                EnvironmentManager.Instance.Log(true, "Configuration export", e.Message, e);
                _lastError = e.Message;
            }
            _progress = 100;
            _thread = null;
        }

        /// <summary>
        /// Removes every property element named SLC or CudaPublicKey at any depth under configData,
        /// changing configData in place.
        /// </summary>
        private XmlNode RemoveSensitiveData(XmlNode configData)
        {
            // Elements where attribute name = SLC or CudaPublicKey 
            string xpath = @"//property[@name='SLC' or @name='CudaPublicKey']";
            // Any failure is ignored, and the node is returned with whatever was removed up to
            // that point.
            try
            {
                var xmlNodeList = configData.SelectNodes(xpath);
                if (xmlNodeList is not null)
                {
                    // The matches are copied to an array first, so removing nodes does not disturb
                    // the enumeration.
                    var nodeList = xmlNodeList.OfType<XmlNode>().ToArray();
                    foreach (XmlNode node in nodeList)
                    {
                        node.ParentNode?.RemoveChild(node);
                    }
                }
            }
            catch
            {
                // Don't care
            }
            return configData;
        }

        /// <summary>
        /// find the export plugins of the different DRARIVEL types that have those
        /// </summary>
        private Dictionary<Guid, bool> FindPlugins()
        {
            // Used as a set of plugin ids, and the value is always true. Only side panel, view
            // item, background and options dialog plugins count here.
            var result = new Dictionary<Guid, bool>();
            foreach (PluginDefinition pluginDefinition in EnvironmentManager.Instance.AllPluginDefinitions)
            {
                if (pluginDefinition.IncludeInExport)
                {
                    // A plugin with no registered export manager is skipped.
                    _allExportManagers.TryGetValue(pluginDefinition.Id, out var export);
                    if (export != null && export.IncludePluginFilesInExport)
                    {
                        if (pluginDefinition.SidePanelPlugins is {Count: > 0})
                        {
                            // check if this Plugin have SidePanel
                            result[pluginDefinition.Id] = true;
                        }

                        if (pluginDefinition.ViewItemPlugins is {Count: > 0})
                        {
                            // check if this Plugin have ViewItemPlugin
                            result[pluginDefinition.Id] = true;
                        }

                        if (pluginDefinition.BackgroundPlugins is {Count: > 0})
                        {
                            // check if this Plugin have BackgroundPlugin
                            result[pluginDefinition.Id] = true;
                        }

                        if (pluginDefinition.OptionsDialogPlugins is {Count: > 0})
                        {
                            // check if this Plugin have OptionsDialogPlugin
                            result[pluginDefinition.Id] = true;
                        }
                    }
                }
            }

            return result;
        }
    }
}
