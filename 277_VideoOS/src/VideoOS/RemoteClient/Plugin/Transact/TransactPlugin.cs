/*
 * Hooks the Transact feature into the client. When system information arrives, it loads saved
 * search patterns from the server and starts a background SourcesRetriever thread for each
 * connection in the plugin configuration. When system information goes away or the application
 * closes, the retrievers are told to stop and the state is dropped. Retriever state changes are
 * forwarded as SourcesUpdatedEvent, and GetSourceUrl maps a source id back to the URL that served
 * it. Search patterns live in a static list that is saved to the server as versioned custom
 * setting XML when the list is replaced.
 */
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using System.IO;
using VideoOS.CommonUtility.Plugin;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.Actions;
using VideoOS.RemoteClient.Application.Messaging;
using VideoOS.RemoteClient.Application.Workspace.Containers;
using VideoOS.RemoteClient.Application.Workspace.States;
using VideoOS.RemoteClient.Application.Workspace.Containers.Commands;
using VideoOS.RemoteClient.Application.Workspace.Services;
using VideoOS.RemoteClient.Application.Workspace.Containers.Components.Settings;
using VideoOS.RemoteClient.Application.Workspace.Containers.Components.Attachments;
using VideoOS.RemoteClient.Application.Server;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Server.ServerCommands;
using VideoOS.RemoteClient.Application.Cache;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.Shared;
using VideoOS.Shared.Ase;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Plugin.Transact.Diagram;
using VideoOS.RemoteClient.Plugin.Transact.Export;
using VideoOS.RemoteClient.Plugin.Transact.UserControls;
using VideoOS.RemoteClient.Plugin.Transact.Layouts;
using VideoOS.RemoteClient.Application.Login.States;
using VideoOS.RemoteClient.Application.Login.Services;
using VideoOS.RemoteClient.Application.Login.Containers.Commands;
using VideoOS.RemoteClient.Application.Login.Containers;
using VideoOS.Shared.Util;
using VideoOS.Transact.Webservice;

namespace VideoOS.RemoteClient.Plugin.Transact
{
    public class TransactPlugin : ExtensionPluginBase,
        VideoOS.RemoteClient.Application.Common.Plugin.IExportPlugin,
        VideoOS.RemoteClient.Application.Common.Plugin.IFileMappingExporter,
        VideoOS.RemoteClient.Application.Common.Plugin.IExporter,
        IDisposable,
        VideoOS.RemoteClient.Application.Common.Plugin.IPluginExporter,
        VideoOS.RemoteClient.Application.Common.Plugin.IPlugin
    {
        /// <summary>
        /// Copied from the base in DoInit and null before that, so the ControllerManager property
        /// and every server call here depend on DoInit having run.
        /// </summary>
        private IControllerManager _controllerManager;
        private CustomSettingData _transactSettingsData;
        /// <summary>
        /// Filled in step with _sourceRetrievers, one thread per retriever; the threads are started
        /// here and never joined.
        /// </summary>
        private List<Thread> _threadList = new List<Thread>();
        private List<SourcesRetriever> _sourceRetrievers = new List<SourcesRetriever>();
        /// <summary>
        /// Static and shared by every instance; saving goes through the instance returned by
        /// GetInstance.
        /// </summary>
        private static List<ReceiptTest.SearchPattern> _multipleSearchPatterns = new List<ReceiptTest.SearchPattern>();

        /// <summary>
        /// Key under which the search patterns are stored as global custom setting data on the
        /// server.
        /// </summary>
        private readonly Guid _transactSettingsGuid = new Guid("B41B1961-F833-4cff-BEEC-D2104118D4E3");
        protected MenuItem _applicationSubContextMenu;
        protected MenuImage _menuImageHandler = new MenuImage();

        [DllImport("kernel32.dll", EntryPoint = "WritePrivateProfileString")]
        private static extern bool WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFileName);

        /// <summary>
        /// Builds the menu item and image list that Dispose releases.
        /// </summary>
        public TransactPlugin()
        {
            _menuImageHandler.ImageList = new ImageList();
            _applicationSubContextMenu = new MenuItem("Transact Setup");
        }

        /// <summary>
        /// Hides the base class property and returns the copy stored in DoInit.
        /// </summary>
        public new IControllerManager ControllerManager
        {
            get { return _controllerManager; }
        }

        public virtual MenuItem ApplicationSubContextMenu
        {
            get { return null; }
        }

        public List<SourcesRetriever> SourcesRetrievers
        {
            get { return _sourceRetrievers; }
        }

        public event SourcesUpdatedEventHandler SourcesUpdatedEvent;
        /// <summary>
        /// Raised from retriever_StateChangedEvent, which runs on a retriever's background thread,
        /// so subscribers that touch UI controls must marshal to the UI thread.
        /// </summary>
        public void OnSourcesUpdatedEvent()
        {
            if (SourcesUpdatedEvent != null)
                SourcesUpdatedEvent(this);
        }

        protected override void DoInit()
        {
            _controllerManager = base.ControllerManager;
            // Reaching ClosingEvent needs the concrete ApplicationController; the cast throws if
            // the controller is of another type.
            _controllerManager.ApplicationController.SystemInformationChangedEvent += ApplicationController_SystemInformationChangedEvent;
            ((ApplicationController)_controllerManager.ApplicationController).ClosingEvent += new CancelEventHandler(ApplicationController_ClosingEvent);

        }

        // The source retrievers stop on the application's closing event.
        protected override void DoClose()
        {
        }

        public override Guid Id
        {
            // A new Guid is built on every read, but from the same constant, so the value is
            // always equal.
            get { return new Guid("B3FE37A5-F2DC-4509-A49A-E14089341066"); }
        }

        #region Configuration handling
        private void ReadConfiguration()
        {
            // Stops and forgets the retrievers from any earlier configuration first, so each call
            // replaces them rather than adding duplicates.
            StopSourceRetrievers();
            
            // The configuration comes from the registered plugin found by GetInstance; a null
            // document or a missing transactplugin element leaves no retrievers running.
            XmlDocument itemXmlDocument = GetInstance().PluginConfiguration;
            if (itemXmlDocument != null)
            {
                XmlElement xmlElement = itemXmlDocument.SelectSingleNode("pluginconfiguration/transactplugin") as XmlElement;
                if (xmlElement != null)
                {
                    XmlNodeList itemList = itemXmlDocument.SelectNodes("pluginconfiguration/transactplugin/connections/connection");
                    foreach (XmlElement itemElement in itemList)
                    {
                        string name = itemElement.GetAttribute("name");
                        string host = itemElement.GetAttribute("host");
                        string port = itemElement.GetAttribute("port");
                        string protocol = itemElement.GetAttribute("protocol");
                        string outsideHost = itemElement.GetAttribute("outsidehost");
                        string outsidePort = itemElement.GetAttribute("outsideport");
                        Uri uri = null;
                        Uri outsideUri = null;

                        if (string.IsNullOrEmpty(protocol))
                            protocol = "http";

                        if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(host) && !string.IsNullOrEmpty(port))
                            uri = new Uri(protocol + "://" + host + ":" + port + "/" + name);
                        if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(outsideHost) && !string.IsNullOrEmpty(outsidePort))
                            outsideUri = new Uri(protocol + "://" + outsideHost + ":" + outsidePort + "/" + name);

                        try
                        {
                            SourcesRetriever sourcesRetriever = new SourcesRetriever(this, uri, outsideUri);
                            sourcesRetriever.StateChangedEvent += new SourceRetrieverStateChangedEventHandler(retriever_StateChangedEvent);
                            Thread retrieverThread = new Thread(new ThreadStart(sourcesRetriever.RetrieveSources));
                            _sourceRetrievers.Add(sourcesRetriever);
                            _threadList.Add(retrieverThread);
                            retrieverThread.Name = "SourceRetriever";
                            // Background threads do not keep the process alive at exit, so a
                            // retriever still looping does not block shutdown.
                            retrieverThread.IsBackground = true;
                            retrieverThread.Start();
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
        }

        #endregion

        void ApplicationController_SystemInformationChangedEvent(object sender, EventArgs e)
        {
            // Non-null system information means a session is available: saved patterns are loaded
            // before the connections are read. Null means it ended, so retrievers stop and
            // patterns and settings are cleared.
            if (_controllerManager.ApplicationController.SystemInformation != null)
            {
                LoadCustomData();
                ReadConfiguration();
            }
            else
            {
                StopSourceRetrievers();
                _multipleSearchPatterns = new List<ReceiptTest.SearchPattern>(); //clear the search patterns...
                _transactSettingsData = null;
            }
        }

        void ApplicationController_ClosingEvent(object sender, CancelEventArgs e)
        {
            StopSourceRetrievers();
        }

        /// <summary>
        /// Only sets each retriever's stop flag without waiting. A thread finishes after its
        /// current attempt or pause, and its handler stays attached, so it may still raise
        /// SourcesUpdatedEvent after the lists are cleared.
        /// </summary>
        private void StopSourceRetrievers()
        {
            foreach (SourcesRetriever sourceRetriever in _sourceRetrievers)
            {
                sourceRetriever.RequestStop();
            }
            _threadList.Clear();
            _sourceRetrievers.Clear();
        }

        private void retriever_StateChangedEvent(object sender, EventArgs e)
        {
            OnSourcesUpdatedEvent();
        }

        /// <summary>
        /// Returns the URL of the first retriever, in configuration order, whose latest list holds
        /// the id; returns null when no list has it or when any exception occurs during the scan.
        /// </summary>
        public Uri GetSourceUrl(Guid sourceId)
        {
            try
            {
                lock(_sourceRetrievers) //Lock the list of retrievers
                {
                    foreach (SourcesRetriever sourceRetriever in _sourceRetrievers)
                    {
                        foreach (WSTransactSource wsSource in sourceRetriever.Sources)
                        {
                            if(wsSource.Id.Equals(sourceId)) //found
                                return sourceRetriever.UsedUrl;
                        }
                    }
                }
                return null; //not found
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Scans the loaded extension plugins and returns the first of this type, or null when none
        /// is loaded; ReadConfiguration and the MultipleSearchPatterns setter rely on it.
        /// </summary>
        public static TransactPlugin GetInstance()
        {
            foreach (IExtensionPlugin plugin in PluginManager.GetPluginsOfType(typeof(IExtensionPlugin), false))
            {
                if (plugin is TransactPlugin)
                    return plugin as TransactPlugin;
            }
            return null;
        }

        /// <summary>
        /// The getter returns the live list, so adding to it does not save; only assigning a new
        /// list sends it to the server through the registered instance.
        /// </summary>
        static public List<ReceiptTest.SearchPattern> MultipleSearchPatterns
        {
            get { return _multipleSearchPatterns; }
            set
            {
                _multipleSearchPatterns = value;
                GetInstance().SaveCustomData();
            }
        }

        #region custom data handling

        /// <summary>
        /// Serializes every pattern as a search-pattern element under transactsettings; the
        /// attribute names, including the spelling "case-sensetive", must match those
        /// LoadCustomData reads.
        /// </summary>
        private void SaveCustomData()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement main = doc.CreateElement("transactsettings");
            doc.AppendChild(main);
            foreach (ReceiptTest.SearchPattern pattern in _multipleSearchPatterns)
            {
                XmlElement newPattern = doc.CreateElement("search-pattern");
                main.AppendChild(newPattern);
                newPattern.SetAttribute("name", pattern.Name);
                newPattern.SetAttribute("search-pattern", pattern.Pattern);
                newPattern.SetAttribute("case-sensetive", pattern.CaseSensetive.ToString());
                newPattern.SetAttribute("search-type", ((int)pattern.SearchType).ToString());
                newPattern.SetAttribute("type", pattern.Type.ToString());
            }

            // DataVersion goes up by one per save: with no loaded settings it starts at 0 and the
            // first save sends 1, while a loaded version of 4 is sent as 5.
            if (_transactSettingsData == null)
            {
                _transactSettingsData = new CustomSettingData();
                _transactSettingsData.DataVersion = 0;
            }
            _transactSettingsData.DataVersion++;

            _transactSettingsData.CustomSettingDataXml = doc.SelectSingleNode("/transactsettings");
            // Task.Run moves the async server call to the thread pool while the calling thread
            // blocks for its result, so the call's continuations do not need the caller's
            // synchronization context.
            SetCustomSettingResultType result = Task.Run(() => _controllerManager.ServerCommandController.SetCustomSettingDataGlobal2Async(_transactSettingsGuid, _transactSettingsData, true, CancellationToken.None)).GetAwaiter().GetResult();
            switch (result)
            {
                case SetCustomSettingResultType.Success:
                    break;
                // A ModifiedError shows a message box and keeps the raised version; an
                // UnspecifiedError lowers it back so the next save sends the same number again.
                case SetCustomSettingResultType.ModifiedError:
                    System.Windows.Forms.MessageBox.Show("ModifiedError");
                    break;
                case SetCustomSettingResultType.UnspecifiedError:
                    _transactSettingsData.DataVersion--; //Set back
                    break;
            }
        }

        protected void LoadCustomData()
        {
            // Cleared first, so a missing setting or missing XML on the server leaves an empty
            // pattern list.
            _multipleSearchPatterns = new List<ReceiptTest.SearchPattern>();
            _transactSettingsData = null;

            CustomSetting customSetting = Task.Run(() => _controllerManager.ServerCommandController.GetCustomSettingDataGlobal2Async(_transactSettingsGuid, CancellationToken.None)).GetAwaiter().GetResult();            
            if (customSetting != null)
            {
                _transactSettingsData = customSetting.CustomSettingData;
                if (_transactSettingsData != null && _transactSettingsData.CustomSettingDataXml != null)
                {
                    XmlDocument doc = new XmlDocument();
                    string newXml = _transactSettingsData.CustomSettingDataXml.OuterXml;
                    // The default namespace declaration is cut out of the XML text before
                    // reparsing, so the unprefixed XPath below matches; for example
                    // <transactsettings xmlns="ns"> becomes <transactsettings >.
                    string xmlns = "xmlns=\"" + _transactSettingsData.CustomSettingDataXml.NamespaceURI + "\"";
                    newXml = newXml.Substring(0, newXml.IndexOf(xmlns)) + newXml.Substring(newXml.IndexOf(xmlns) + xmlns.Length);
                    doc.LoadXml(newXml);
                    XmlNodeList itemList = doc.SelectNodes("/transactsettings/search-pattern");
                    foreach (XmlElement itemElement in itemList)
                    {
                        string name = itemElement.GetAttribute("name");
                        // int.Parse and bool.Parse throw on a missing or malformed attribute, and
                        // the exception leaves this method with the patterns read so far already
                        // in the list.
                        int type = int.Parse(itemElement.GetAttribute("type"));
                        string pattern = itemElement.GetAttribute("search-pattern");
                        ReceiptTest.SearchPattern.SearchTypes searchType =(ReceiptTest.SearchPattern.SearchTypes)int.Parse(itemElement.GetAttribute("search-type"));
                        bool caseSensetive = bool.Parse(itemElement.GetAttribute("case-sensetive"));

                        ReceiptTest.SearchPattern newPattern = new ReceiptTest.SearchPattern(name, type, pattern, searchType, caseSensetive);
                        // Adds through the property getter, which does not call SaveCustomData, so
                        // loading writes nothing back to the server.
                        MultipleSearchPatterns.Add(newPattern);
                    }
                }
            }
        }
        #endregion

        #region Dispose pattern

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose all items created by the framework (Application, User defined)
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Both objects are disposed whatever the value of disposing; the fields are not
            // cleared afterwards.
            if (_applicationSubContextMenu != null)
                _applicationSubContextMenu.Dispose();
            if (_menuImageHandler != null)
                _menuImageHandler.Dispose();
        }
        #endregion Dispose pattern

        #region IExportPlugin Members

        /// <summary>
        /// Creates the desired exporters, which here are both Smart Client Player and Smart Client.
        /// </summary>
        public IList<IExporter> CreateExporters(IExporterSettings settings)
        {
            // Only a Smart Client Player export gets exporters, a separate Exporter plus this
            // plugin itself; any other export gets an empty list, not null.
            if (settings.ExportingSmartClientPlayerFormat)
            {
                List<IExporter> exporters = new List<IExporter>();
                exporters.Add(new Exporter(settings, _controllerManager));
                exporters.Add(this);
                return exporters;
            }
            return new List<IExporter>();
        }

        #endregion IExportPlugin Members

        #region IExporter Members
        public bool IncludeInExport
        {
            get { return true; }
        }
        #endregion IExporter Members

        #region IFileMappingExporter Members

        public List<ViewerMapping> GetExportFileMappings(DirectoryInfo sourceBaseDir)
        {
            // Delegates the mapping of the whole source directory to ViewerMappingHelper and
            // returns its list unchanged.
            List<ViewerMapping> settingsHandlers = ViewerMappingHelper.GetFullContentMapping(sourceBaseDir);
            return settingsHandlers;
        }

        #endregion IFileMappingExporter Members
    }
}
