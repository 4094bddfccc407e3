/*
 * Builds one set of export parameters from the client's export settings and hands each plugin that
 * supplies an ExportManager its own exporter wrapper. CreateExporters calls CreateExportParameters
 * once, asks each included plugin definition for a manager, and collects the managers in a map
 * keyed by plugin id. When the player format is chosen, that map is shared with a files exporter
 * and a config exporter, which come first in the returned list. Each PlatformDatabaseExporter
 * passes the export lifecycle calls and progress polling to its manager only if the plugin manages
 * an export kind being produced. Exceptions raised by a manager are reported to the environment's
 * exception handler rather than thrown on.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;
using VideoOS.Platform.Data;
using IExporter = VideoOS.RemoteClient.Application.Common.Plugin.IExporter;

namespace VideoOS.RemoteClient.Application.DRARIVEL
{
    // The namespace VideoOS.Configuration would hide the platform's Configuration class here.
    using Configuration = global::VideoOS.Platform.Configuration;
    /// <summary>
    /// Defining plugin interfaces of database exporters.
    /// </summary>
    [SuppressMessage("Microsoft.Security", "CA2113:SecureLateBindingMethods")]
    public class PlatformDatabaseExporter : IDataExporter
    {
        /// <summary>
        /// Supplies the plugin name used in trace and error reports and the Manage flags that set
        /// _callExportManager.
        /// </summary>
        private PluginDefinition _pluginDefinition;
        private ExportParameters _settings = null;
        private ExportManager _exportManager = null;
        /// <summary>
        /// True when at least one of the plugin's Manage flags matches an export kind requested in
        /// the parameters; it is computed once in the constructor and never re-evaluated.
        /// </summary>
        private bool _callExportManager;

        /// <summary>
        /// Creates a new instance of the <see cref="PlatformDatabaseExporter"/> class.
        /// </summary>
        /// <param name="pluginDefinition">The plug-in definition.</param>
        /// <param name="exportManager">The export manager.</param>
        /// <param name="settings">The setup export settings to be passed to the ExportManager.</param>
        public PlatformDatabaseExporter(PluginDefinition pluginDefinition, ExportManager exportManager, ExportParameters settings)
        {
            _pluginDefinition = pluginDefinition;
            _settings = settings;
            _exportManager = exportManager;
            // Example: ManageDatabaseExport true with ExportingDatabase false, and
            // ManageMovieClipExport true with ExportingVideoClip true, gives true through the
            // second clause.
            _callExportManager = (pluginDefinition.ManageDatabaseExport && settings.ExportingDatabase) ||
                                 (pluginDefinition.ManageMovieClipExport && settings.ExportingVideoClip) ||
                                 (pluginDefinition.ManageStillImageExport && settings.ExportingStillImages);
        }

        /// <summary>
        /// Gets the plug-in name.
        /// </summary>
        public string PluginName
        {
            get
            {
                return _pluginDefinition.Name;
            }
        }

        /// <summary>
        /// Gets whether an export was performed.
        /// </summary>
        public bool ExportPerformed
        {
            // Reads the manager directly, without the _callExportManager check or exception
            // handling used by the other members.
            get { return _exportManager.ExportPerformed; }
        }

        #region IExporter

        /// <summary>
        /// Gets whether the plug-in is excluded from the About box.
        /// </summary>
        /// <value>True if the plug-in is excluded from the About box.</value>
        public bool ExcludeFromAboutBox
        {
            get
            {
                return _pluginDefinition.ExcludeFromAboutBox;
            }
        }

        /// <summary>
        /// Gets exporter GUID.
        /// </summary>
        /// <value>The exporter GUID.</value>
        public Guid Id
        {
            // A fixed value, so every PlatformDatabaseExporter reports the same Id whichever
            // plugin it wraps.
            get { return new Guid("30694AA2-04E1-4275-A0BD-8D3968A1CB74"); }
        }

        /// <summary>
        /// Gets a value indicating whether to include in the export.
        /// </summary>
        public bool IncludeInExport
        {
            get { return true; }
        }

        /// <summary>
        /// Indicates to the exporter that the export is starting. If this method fails with an exception, 
        /// the whole export process will be aborted.
        /// </summary>
        public void ExportStarting()
        {
            // A plugin that manages none of the requested export kinds gets no lifecycle
            // notifications.
            if (!_callExportManager)
            {
                return;
            }
            try
            {
                // The trace records the plugin name and operation before the manager is called.
                SCEnvironmentManager.Instance.TraceCallToPlugin(_pluginDefinition.Name, "ExportStarting");
                _exportManager.ExportStarting();
            }
            catch (Exception e)
            {
                // The exception is reported with the plugin name and operation and is not
                // rethrown, so the caller sees a normal return.
                EnvironmentManager.Instance.ExceptionHandler(_pluginDefinition.Name, "ExportStarting", e);
            }
        }

        /// <summary>
        /// Gets the exporter properties.
        /// </summary>
        /// <value>The exporter properties.</value>
        public List<ExportProperties> ExportProperties
        {
            // A new empty list on each call, so this exporter exposes no properties.
            get { return new List<ExportProperties>(); }
        }

        /// <summary>
        /// Indicates that the export was failed.
        /// </summary>
        public void ExportFailed()
        {
            if (!_callExportManager)
            {
                return;
            }
            try
            {
                SCEnvironmentManager.Instance.TraceCallToPlugin(_pluginDefinition.Name, "ExportFailed");
                _exportManager.ExportFailed();
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.ExceptionHandler(_pluginDefinition.Name, "ExportFailed", e);
            }
        }

        /// <summary>
        /// Indicates that the export was cancelled.
        /// </summary>
        public void ExportCancelled()
        {
            if (!_callExportManager)
            {
                return;
            }
            try
            {
                // The trace and error text use the spelling "ExportCanceled", unlike the method
                // name; keep that in mind when searching logs.
                SCEnvironmentManager.Instance.TraceCallToPlugin(_pluginDefinition.Name, "ExportCanceled");
                _exportManager.ExportCancelled();
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.ExceptionHandler(_pluginDefinition.Name, "ExportCanceled", e);
            }
        }

        /// <summary>
        /// Indicates that the export was successfully completed.
        /// </summary>
        public void ExportComplete(int result)
        {
            if (!_callExportManager)
            {
                return;
            }
            try
            {
                SCEnvironmentManager.Instance.TraceCallToPlugin(_pluginDefinition.Name, "ExportComplete");
                // The result code is passed to the manager unchanged.
                _exportManager.ExportComplete(result);
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.ExceptionHandler(_pluginDefinition.Name, "ExportComplete", e);
            }
        }

        /// <summary>
        /// Polled by the Forensic Exporter to check export progress.
        /// Progress is a percentage done.
        /// </summary>
        public int Progress
        {
            get
            {
                if (!_callExportManager)
                {
                    // Reports 100 so that a poller treats a non-participating exporter as
                    // finished.
                    return 100;
                }
                try
                {
                    return _exportManager.Progress;
                }
                catch (Exception e)
                {
                    EnvironmentManager.Instance.ExceptionHandler(_pluginDefinition.Name, "Progress", e);
                }
                // Reached only when the manager's Progress getter threw, so -1 marks a failed read
                // rather than a percentage.
                return -1;
            }
        }

        /// <summary>
        /// Polled by the Forensic Exporter to check last error message.
        /// Only used if the exporter raise an error.
        /// </summary>
        public string LastErrorMessage
        {
            get
            {
                try
                {
                    // Unlike the other members, this is not gated by _callExportManager, so a
                    // manager is asked even if it never took part.
                    return _exportManager.LastErrorMessage;
                }
                catch (Exception e)
                {
                    EnvironmentManager.Instance.ExceptionHandler(_pluginDefinition.Name, "LastErrorMessage", e);
                    // The exception's own message becomes the error text returned to the poller.
                    return e.Message;
                }
            }
        }

    #endregion IExporter
    }

    /// <summary>
    /// Defining plugin interfaces of database exporters.
    /// </summary>
    /// <seealso cref="IExportPlugin"/>
    public class PlatformDatabaseExporterPlugin : IExportPlugin
    {
        /// <summary>
        /// The plugin id, also used as both the kind and the object id of the view FQID built in
        /// CreateExportParameters.
        /// </summary>
        static Guid _id = new Guid("9F02FF9C-122A-41A1-9290-B7038894CE33");

        #region IExportPlugin

        /// <summary>
        /// Creates the export parameters..
        /// </summary>
        /// <param name="settings">The settings.</param>
        /// <returns></returns>
        public static ExportParameters CreateExportParameters(IExporterSettings settings)
        {
            // Time range, destination and free-form parameters are copied from the settings as
            // they are.
            var result = new ExportParameters 
            {
                BeginTime = settings.BeginTime,
                EndTime = settings.EndTime,
                DestinationDirectory = settings.DestinationDirectory,
                Parameters = settings.Parameters
            };

            // When ExportSettings is null, the view, camera, audio and metadata lists are left
            // unset on the result.
            if(settings.ExportSettings != null)
            {
                // Counts only settings that carry view item XML; with three settings where the
                // second has none, the two items get placements 0 and 1.
                int placement = 0;
                // One FQID is shared by every view item built in this call.
                FQID fqidView = new FQID(ViewConfigurationManager.ServerId, _id, _id, FolderType.No, Kind.View);
                List<Item> viewItems = new List<Item>();
                Dictionary<Guid, Item> cameraItemDict = new Dictionary<Guid, Item>();
                Dictionary<Guid, Item> audioItemDict = new Dictionary<Guid, Item>();
                Dictionary<Guid, Item> metadataItemDict = new Dictionary<Guid, Item>();
                foreach (ExportSettings exportSetting in settings.ExportSettings)
                {
                    if (exportSetting.ExportViewItemSetting != null && !String.IsNullOrWhiteSpace(exportSetting.ExportViewItemSetting.ViewItemXml))
                    {
                        XmlDocument xmlDocument = new XmlDocument();
                        // LoadXml throws on malformed XML, and nothing here catches it, so the
                        // exception leaves both CreateExportParameters and CreateExporters.
                        xmlDocument.LoadXml(exportSetting.ExportViewItemSetting.ViewItemXml);
                        Item viewItem = SCViewAndLayoutItem.BuildItemFromViewItemBase(fqidView, VideoOS.RemoteClient.Application.Data.Configuration.ViewItemBase.GenerateViewItem(xmlDocument.FirstChild), placement++);
                        // Only platform view items receive the time intervals, serialized as XML
                        // under the ExportTimeIntervals property.
                        if (exportSetting.ExportViewItemSetting.ViewItemType ==typeof(PlatformViewItem))
                        {
                            string timeIntervals = CreateExportIntervalsXml(exportSetting.TimeIntervals);
                            viewItem.Properties.Add(ClientControl.ExportTimeIntervals, timeIntervals);
                        }
                        viewItems.Add(viewItem);
                    }
                    if (exportSetting.ExportDeviceSetting != null)
                    {
                        // The device id is tried as a camera, then a microphone, then a speaker,
                        // then metadata, and the first match decides its list.
                        Item cameraItem = Configuration.Instance.GetItem(exportSetting.ExportDeviceSetting.DeviceId, Kind.Camera);
                        if (cameraItem != null)
                        {
                            // The dictionaries are keyed by device id, so a device named by
                            // several settings appears once, and the indexer overwrites instead of
                            // throwing.
                            cameraItemDict[exportSetting.ExportDeviceSetting.DeviceId] = cameraItem;
                            List<Item> relatedItems = cameraItem.GetRelated();
                            if (relatedItems != null)
                            {
                                foreach (Item relatedItem in relatedItems)
                                {
                                    // Microphones and speakers related to a selected camera are
                                    // exported even if they were not selected themselves.
                                    if (relatedItem.FQID.Kind == Kind.Microphone || relatedItem.FQID.Kind == Kind.Speaker)
                                    {
                                        audioItemDict[relatedItem.FQID.ObjectId] = relatedItem;
                                    }
                                }
                            }
                        }
                        else
                        {
                            Item audioItem = Configuration.Instance.GetItem(exportSetting.ExportDeviceSetting.DeviceId, Kind.Microphone);
                            if (audioItem == null)
                                audioItem = Configuration.Instance.GetItem(exportSetting.ExportDeviceSetting.DeviceId, Kind.Speaker);
                            if (audioItem != null)
                            {
                                audioItemDict[exportSetting.ExportDeviceSetting.DeviceId] = audioItem;
                            }
                            // Metadata is looked up only when the id matched no camera and no
                            // audio device.
                            if (audioItem == null)
                            {
                                Item metadataItem = Configuration.Instance.GetItem(exportSetting.ExportDeviceSetting.DeviceId, Kind.Metadata);
                                if (metadataItem != null)
                                {
                                    metadataItemDict[exportSetting.ExportDeviceSetting.DeviceId] = metadataItem;
                                }
                            }
                        }
                    }
                }
                result.ViewItems = viewItems;
                result.CameraItems = new List<Item>(cameraItemDict.Values);
                result.AudioItems = new List<Item>(audioItemDict.Values);
                // The lists take dictionary value order, which does not follow the order of the
                // settings.
                result.MetadataItems = new Collection<Item>(metadataItemDict.Values.ToArray());
            }

            // The database export flag is driven by the player-format setting, and it is this flag
            // that the Manage checks in PlatformDatabaseExporter read.
            result.ExportingDatabase = settings.ExportingSmartClientPlayerFormat;
            result.ExportingStillImages = settings.ExportingStillImages;
            result.ExportingVideoClip = settings.ExportingVideoClip;
            return result;
        }

        /// <summary>
        /// Creates the exporter.
        /// </summary>
        /// <returns></returns>
        public IList<IExporter> CreateExporters(IExporterSettings settings)
        {
            // Built once, so every manager and exporter in the returned list shares the same
            // parameters object.
            ExportParameters exportParameters = CreateExportParameters(settings);
            IList<IExporter> exporters = new List<IExporter>();
            //map between plugin id and export manager.
            Dictionary<Guid, ExportManager> exportManagers = new Dictionary<Guid, ExportManager>();
            List<PlatformDatabaseExporter> pdbExporterList = new List<PlatformDatabaseExporter>();
            foreach (PluginDefinition pluginDefinition in EnvironmentManager.Instance.AllPluginDefinitions)
            {
                // Plugins that opt out of export get neither a manager nor an exporter.
                if (!pluginDefinition.IncludeInExport)
                    continue;

                ExportManager exportManager = pluginDefinition.GenerateExportManager(exportParameters);
                if (exportManager != null)
                {
                    // Add throws if two plugin definitions share an Id, so plugin ids must be
                    // unique.
                    exportManagers.Add(pluginDefinition.Id, exportManager);
                    pdbExporterList.Add(new PlatformDatabaseExporter(pluginDefinition, exportManager, exportParameters));
                }
            }

            // The files and config exporters go first in the list and receive the full manager
            // map, including managers whose own exporter will skip lifecycle calls.
            if (settings.ExportingSmartClientPlayerFormat)
            {
                exporters.Add(new PlatformDatabaseExporterFiles(exportManagers));
                exporters.Add(new PlatformDatabaseExporterConfig(exportParameters, exportManagers));
            }
            foreach (PlatformDatabaseExporter exporter in pdbExporterList)
            {
                exporters.Add(exporter);
            }

            return exporters;
        }

        /// <summary>
        /// Each interval becomes one TimeInterval element whose times are converted to UTC and
        /// written in round-trip "O" format with invariant culture; a 10:00 local start at UTC+2 is
        /// written as 08:00 with a trailing Z.
        /// </summary>
        private static string CreateExportIntervalsXml(IList<VideoOS.Platform.Util.TimeInterval> timeIntervals)
        {
            var result = new XElement(
                "TimeIntervals",
                timeIntervals.Select(interval =>
                    new XElement(
                        "TimeInterval",
                        new XAttribute("beginTime", interval.StartTime.ToUniversalTime().ToString("O", System.Globalization.CultureInfo.InvariantCulture)),
                        new XAttribute("endTime", interval.EndTime.ToUniversalTime().ToString("O", System.Globalization.CultureInfo.InvariantCulture)))));

            // DisableFormatting keeps the XML on one line with no indentation, as stored in the
            // view item property.
            return result.ToString(SaveOptions.DisableFormatting);
        }

        Guid IPlugin.Id
        {
            get { return _id; }
        }

        /// <summary>
        /// Always reports the licence as valid.
        /// </summary>
        bool IPlugin.PluginLicenseOk
        {
            get { return true; }
        }

        /// <summary>
        /// The configuration XML is ignored.
        /// </summary>
        void IPlugin.SetPluginConfiguration(XmlDocument pluginConfigurationXml)
        {
            return;
        }

        #endregion IExportPlugin
    }
}
