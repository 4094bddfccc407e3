/*
 * Connects the remote client to Transact web services, keeps the global list of search patterns,
 * and writes Transact data into database exports. When the application reports new system
 * information, the plugin loads saved search patterns from the server's global custom setting. It
 * then reads its connection list from the plugin configuration and starts one SourceRetriever
 * thread per distinct web-service URL. Each retriever fetches its source list and raises
 * NewSourcesEvent, and the plugin merges those sources into shared maps before raising
 * SourceListUpdatedEvent. Plugins register themselves in a static table by instance name, and
 * static members such as MultipleSearchPatterns reach them through it. When an export completes,
 * lines for each exported Transact view item are paged from the service, split by calendar day and
 * written as xpos.xml files next to ini settings.
 */
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.Shared.ServerAPI;
using VideoOS.Shared;
using VideoOS.Transact.Plugins.IndividualSearch;
using VideoOS.Transact.Shared;
using VideoOS.Transact.UI.TransactSetup;
using VideoOS.Transact.Webservice;

namespace VideoOS.RemoteClient.Plugin.Transact.Base
{
    /// <summary>
    /// This is the plugin base class for the end user side of the Transact plugin.
    /// This is where most of the functionality for the plugin is also kept.
    /// </summary>

    public class TransactPluginBase : ExtensionPluginBase, IDatabaseExportListenerPlugin
    {
        /// <summary>
        /// Cached from the base class in DoInit, so it is null until DoInit has run.
        /// </summary>
        protected IControllerManager _controllerManager;
        /// <summary>
        /// Static, so every plugin instance shares one pattern list; it is replaced, not cleared,
        /// when configuration is reloaded or system information goes away.
        /// </summary>
        protected static List<SearchPattern> _multipleSearchPatterns = new List<SearchPattern>();
        /// <summary>
        /// Registry of live plugins keyed by InstanceName; a later registration under the same name
        /// replaces the earlier one.
        /// </summary>
        protected static Dictionary<string, TransactPluginBase> _instances = new Dictionary<string, TransactPluginBase>();
        /// <summary>
        /// Threads and retrievers are added in pairs by ReadConfiguration; clearing these lists
        /// does not stop the threads, only RequestStop does.
        /// </summary>
        protected List<Thread> _threadList = new List<Thread>();
        protected List<SourceRetriever> _threadObjects = new List<SourceRetriever>();
        /// <summary>
        /// Filled from retriever threads inside the lock on _sourceIdToUrlMap.
        /// </summary>
        protected List<WSTransactSource> _sources = new List<WSTransactSource>();
        /// <summary>
        /// Maps each service URL to its connection id. The inside and outside addresses of one
        /// connection share an id, which lets retriever_NewSourcesEvent drop the other address once
        /// one of them answers.
        /// </summary>
        protected Dictionary<string, Guid> _servers = new Dictionary<string, Guid>();
        /// <summary>
        /// Records which URL each source was received from, so exports query the same address.
        /// </summary>
        protected Dictionary<Guid, string> _sourceIdToUrlMap = new Dictionary<Guid, string>();
        protected MenuImage _menuImageHandler = new MenuImage();
        /// <summary>
        /// Number of retrievers started but not yet reported; raised in ReadConfiguration and
        /// lowered once per NewSourcesEvent.
        /// </summary>
        protected int _sourceRetrieversRunning = 0;
        protected CustomSettingData _transactSettingsData;
        /// <summary>
        /// Set after the first export error message so that one export shows at most one box; reset
        /// in DatabaseExportStarting.
        /// </summary>
        protected bool _exportErrorReported = false;

        protected MenuItem _applicationSubContextMenu;

        /// <summary>
        /// Hides the base property and returns the manager cached in DoInit.
        /// </summary>
        public new IControllerManager ControllerManager
        {
            get { return _controllerManager; }
        }

        /// <summary>
        /// Returns null in the base class; derived plugins can override it to expose
        /// _applicationSubContextMenu.
        /// </summary>
        public virtual MenuItem ApplicationSubContextMenu
        {
            get
            {
                return null;
            }
        }


        public List<WSTransactSource> Sources
        {
            get { return _sources; }
        }
        public IEnumerable<string> Servers
        {
            get { return _servers.Keys; }
        }

        /// <summary>
        /// Looks the source up in the map filled by retriever_NewSourcesEvent; an unknown id falls
        /// into the empty catch and yields an empty string.
        /// </summary>
        public string GetSourceUrl(Guid sourceId)
        {
            try
            {
                return _sourceIdToUrlMap[sourceId];
            }
            catch { }
            return "";
        }

        public override Guid Id
        {
            // A new Guid is built on each read, but always from the same text, so the plugin
            // identity is fixed.
            get { return new Guid("B3FE37A5-F2DC-4509-A49A-E14089341066"); }
        }

        /// <summary>
        /// Element name looked up under the pluginconfiguration root by ReadConfiguration; for the
        /// base class this gives the path pluginconfiguration/transactplugin.
        /// </summary>
        public virtual string PluginConfigurationName
        {
            get
            {
                return "transactplugin";
            }
        }

        /// <summary>
        /// Key used to register this plugin and to find it again in ReadConfiguration and during
        /// exports; derived classes override it to register separately.
        /// </summary>
        public virtual string InstanceName
        {
            get
            {
                return typeof (TransactPluginBase).Name;
            }
        }

        /// <summary>
        /// Identifies the global custom setting that Save writes and LoadConfiguration reads.
        /// </summary>
        public virtual Guid TransactSettingGuid
        {
            get { return new Guid("B41B1961-F833-4cff-BEEC-D2104118D4E3"); }
        }
        
        public TransactPluginBase()
            : base()
        {
            _menuImageHandler.ImageList = new ImageList();
            _applicationSubContextMenu = new MenuItem("Transact Setup");
            // InstanceName is virtual, so this call already uses a derived override, and each
            // subclass registers itself under its own name as soon as it is constructed.
            RegisterInstance(InstanceName, this);
        }


        /// <summary>
        /// Raised after each retriever delivers its list; handlers run on that retriever's worker
        /// thread.
        /// </summary>
        public event SourcesListUpdatedEventHandler SourceListUpdatedEvent;

        public void OnSourceListUpdatedEvent()
        {
            if (SourceListUpdatedEvent != null)
                SourceListUpdatedEvent(this, new System.EventArgs());
        }

        protected override void DoInit()
        {

            // System information is not ready yet, so configuration is loaded later in
            // ApplicationController_SystemInformationChangedEvent rather than here.
            _controllerManager = base.ControllerManager;

            _controllerManager.ApplicationController.SystemInformationChangedEvent += ApplicationController_SystemInformationChangedEvent;

            // note that the system information is not available at this time.
            ((ApplicationController)_controllerManager.ApplicationController).ClosingEvent += new CancelEventHandler(ApplicationController_ClosingEvent);
        }

        // The retrievers stop on the application's closing event.
        protected override void DoClose()
        {
        }

        protected void ReadConfiguration()
        {
            // Empties the maps and asks running retrievers to stop before new ones start, so only
            // URLs from the current configuration remain in _servers.
            _sourceIdToUrlMap.Clear();
            _sources.Clear();
            _servers.Clear();

            foreach (SourceRetriever retriever in _threadObjects)
            {
                retriever.RequestStop();
            }
            _threadList.Clear();
            _threadObjects.Clear();
            _sourceRetrieversRunning = 0;

            // Reads the configuration of the instance registered under this InstanceName, and
            // GetInstance throws if none is registered. A missing configuration or root element
            // leaves the plugin with no servers.
            XmlDocument config = ((PluginBase)GetInstance(InstanceName)).PluginConfiguration;
            if (config == null)
                return;

            XmlElement rootEl = config.SelectSingleNode("pluginconfiguration/" + PluginConfigurationName) as XmlElement;
            if (rootEl == null)
                return;

            // Each connection element needs a parseable id attribute; otherwise new Guid throws
            // and the remaining connections are not read.
            XmlNodeList connections = config.SelectNodes("pluginconfiguration/" + PluginConfigurationName + "/connections/connection");
            foreach (XmlElement connection in connections)
            {
                string name = connection.GetAttribute("name");
                string host = connection.GetAttribute("host");
                string port = connection.GetAttribute("port");
                string id = connection.GetAttribute("id");
                Guid connectionId = new Guid(id);

                if (name != "" && host != "" && port != "")
                {
                    string url = "http://" + host + ":" + port + "/" + name;
                    // The same URL listed twice starts only one retriever.
                    if (!_servers.ContainsKey(url))
                    {
                        _servers.Add(url, connectionId);
                        try
                        {
                            SourceRetriever retriever = new SourceRetriever(this, url);
                            retriever.NewSourcesEvent += retriever_NewSourcesEvent;
                            // Counted before the thread starts, so the decrement in
                            // retriever_NewSourcesEvent can never come before this increment.
                            _sourceRetrieversRunning++;
                            Thread thread = new Thread(retriever.GetSources);
                            _threadObjects.Add(retriever);
                            _threadList.Add(thread);
                            thread.Name = "SourceRetriever" + url;
                            thread.Start();
                        }
                        catch(Exception)
                        {
                        }
                    }
                }

                // The outside host and port form a second address for the same connection,
                // registered with the same id; which address keeps it is settled in
                // retriever_NewSourcesEvent.
                string outsideHost = connection.GetAttribute("outsidehost");
                string outsidePort = connection.GetAttribute("outsideport");

                if (name != "" && outsideHost != "" && outsidePort != "")
                {
                    string outsideUrl = "http://" + outsideHost + ":" + outsidePort + "/" + name;
                    if (!_servers.ContainsKey(outsideUrl))
                    {
                        _servers.Add(outsideUrl, connectionId);
                        try
                        {
                            SourceRetriever retriever = new SourceRetriever(this, outsideUrl);
                            retriever.NewSourcesEvent += retriever_NewSourcesEvent;
                            _sourceRetrieversRunning++;
                            Thread thread = new Thread(retriever.GetSources);
                            _threadObjects.Add(retriever);
                            _threadList.Add(thread);
                            thread.Name = "SourceRetriever" + outsideUrl;
                            thread.Start();
                        }
                        catch (Exception)
                        {
                        }
                    }
                }

            }

        }


        /// <summary>
        /// Non-null system information means the client is connected, so search patterns come from
        /// the server and then connections from the plugin configuration. Otherwise the shared
        /// pattern and setting state is dropped, and the next Save starts again at DataVersion 1.
        /// </summary>
        protected void ApplicationController_SystemInformationChangedEvent(object sender, System.EventArgs e)
        {
            if (_controllerManager.ApplicationController.SystemInformation != null)
            {
                LoadConfiguration();
                ReadConfiguration();
            }
            else
            {
                _multipleSearchPatterns = new List<SearchPattern>();
                _transactSettingsData = null;
            }
        }

        /// <summary>
        /// Only signals the retrievers to stop; each thread exits after its current web call, and a
        /// retriever that is stopped by then raises no event.
        /// </summary>
        void ApplicationController_ClosingEvent(object sender, CancelEventArgs e)
        {
            foreach (SourceRetriever retriever in _threadObjects)
            {
                retriever.RequestStop();
            }
            _threadList.Clear();
            _threadObjects.Clear();
        }



        /// <summary>
        /// Runs on a retriever thread. A source is taken only once, from the first URL that reports
        /// it, and only while that URL is still in _servers.
        /// </summary>
        protected void retriever_NewSourcesEvent(object sender, NewSourcesEventArgs args)
        {
            foreach (WSTransactSource source in args.Sources)
            {
                lock (_sourceIdToUrlMap)
                {
                    if (!_sourceIdToUrlMap.ContainsKey(source.Id) && _servers.ContainsKey(args.Url))
                    {
                        // When one address of a connection answers, the other address with the
                        // same id is removed, so its sources later fail the ContainsKey check. For
                        // example, if the inside and outside URLs share id G and the inside one
                        // answers first, the outside URL is removed and its list is ignored.
                        Guid guid = _servers[args.Url];
                        foreach (var pair in _servers)
                        {
                            if (pair.Value == guid && pair.Key != args.Url)
                            {
                                _servers.Remove(pair.Key);
                                break;
                            }
                        }
                        _sources.Add(source);
                        _sourceIdToUrlMap.Add(source.Id, args.Url);
                    }
                }
            }
            // Lowered once per delivered list, so zero means every started retriever has reported.
            _sourceRetrieversRunning--;
            OnSourceListUpdatedEvent();
        }

        public int GetActiveSourceRetrieverCount()
        {
            return _sourceRetrieversRunning;
        }

        public string Token
        {
            // Login token sent with every web-service call, both by retriever threads and during
            // export.
            get { return ControllerManager.ServerCommandController.LoginToken; }
        }


        /// <summary>
        /// Uses assignment rather than Add, so registering a name again replaces the entry without
        /// throwing.
        /// </summary>
        public static void RegisterInstance(string name, TransactPluginBase plugin)
        {
            _instances[name] = plugin;
        }

        /// <summary>
        /// Return an instance of a plugin using the name it is registered with.
        /// </summary>
        public static TransactPluginBase GetInstance(string instanceName)
        {
            // The Dictionary indexer throws KeyNotFoundException when nothing is registered under
            // the name.
            return _instances[instanceName];
        }

        /// <summary>
        /// Getting returns the shared list, so calling Add on it does not save. Only assigning a
        /// new list saves, through the instance registered as TransactPluginBase.
        /// </summary>
        public static List<SearchPattern> MultipleSearchPatterns
        {
            get { return _multipleSearchPatterns; }
            set
            {
                _multipleSearchPatterns = value;
                TransactPluginBase plugin = GetInstance("TransactPluginBase");
                plugin.Save();
            }
        }

        /// <summary>
        /// Writes all search patterns as one global custom setting. DataVersion is raised before
        /// sending and rolled back if the call throws, so the next save retries the same version.
        /// ModifiedError means another client saved first.
        /// </summary>
        protected void Save()
        {
            
            // Serialises each pattern as one search-pattern element; the search type is written as
            // its integer value so that LoadConfiguration can int.Parse it back.
            XmlDocument dataSet = new XmlDocument();
            XmlElement root = dataSet.CreateElement("transactsettings");
            dataSet.AppendChild(root);
            foreach (SearchPattern searchPattern in _multipleSearchPatterns)
            {
                XmlElement searchPatternEl = dataSet.CreateElement("search-pattern");
                root.AppendChild(searchPatternEl);
                searchPatternEl.SetAttribute("name", searchPattern.Name);
                searchPatternEl.SetAttribute("search-pattern", searchPattern.Pattern);
                searchPatternEl.SetAttribute("case-sensetive", searchPattern.CaseSensetive.ToString());
                searchPatternEl.SetAttribute("search-type", ((int)searchPattern.SearchType).ToString());
                searchPatternEl.SetAttribute("type", searchPattern.Type.ToString());
            }
            // With no loaded setting, a new one starts at version 0 and is sent as version 1.
            if (_transactSettingsData == null)
            {
                _transactSettingsData = new CustomSettingData();
                _transactSettingsData.DataVersion = 0;
            }
            _transactSettingsData.DataVersion++;
            _transactSettingsData.CustomSettingDataXml = dataSet.SelectSingleNode("/transactsettings");

            // The async server call runs on the thread pool and is waited on synchronously, so
            // Save returns only after the server has answered.
            SetCustomSettingResultType result = Task.Run(() => _controllerManager.ServerCommandController.SetCustomSettingDataGlobal2Async(TransactSettingGuid,_transactSettingsData, true, CancellationToken.None)).GetAwaiter().GetResult();
            switch (result)
            {
                case SetCustomSettingResultType.Success:
                    break;
                case SetCustomSettingResultType.UnspecifiedError:
                    _transactSettingsData.DataVersion--;
                    break;
                // On ModifiedError the raised version is kept and the user only sees a message
                // box; the patterns are not reloaded.
                case SetCustomSettingResultType.ModifiedError:
                    MessageBox.Show("ModifiedError");
                    break;
            }
            
        }

        protected void LoadConfiguration()
        {
            // Shared state is reset first, so a missing or empty setting leaves an empty pattern
            // list and a null setting.
            _multipleSearchPatterns = new List<SearchPattern>();
            _transactSettingsData = null;
            // Same blocking thread-pool call as in Save, which makes loading finish before
            // ReadConfiguration runs.
            CustomSetting setting = Task.Run(() => _controllerManager.ServerCommandController.GetCustomSettingDataGlobal2Async(TransactSettingGuid, CancellationToken.None)).GetAwaiter().GetResult(); 
                
            if (setting != null)
            {
                _transactSettingsData = setting.CustomSettingData;
                if (_transactSettingsData != null  && _transactSettingsData.CustomSettingDataXml != null)
                {
                    XmlDocument dataSet = new XmlDocument();
                    string outerXml = _transactSettingsData.CustomSettingDataXml.OuterXml;
                    // The default namespace declaration is cut out of the XML text before it is
                    // parsed again, so the unprefixed XPath below matches the elements. For
                    // example, a root written with xmlns="urn:a" is reparsed with no namespace.
                    string textToCut = "xmlns=\"" + _transactSettingsData.CustomSettingDataXml.NamespaceURI + "\"";
                    outerXml = outerXml.Substring(0, outerXml.IndexOf(textToCut)) +
                               outerXml.Substring(outerXml.IndexOf(textToCut) + textToCut.Length);
                    dataSet.LoadXml(outerXml);

                    XmlNodeList nodes = dataSet.SelectNodes("/transactsettings/search-pattern");
                    foreach (XmlElement searchPatternEl in nodes)
                    {
                        string name = searchPatternEl.GetAttribute("name");
                        // Attributes are parsed strictly, so a missing or malformed type,
                        // search-type or case-sensetive value throws out of the method. bool.Parse
                        // accepts the True and False text that Save writes.
                        int patternType =int.Parse(searchPatternEl.GetAttribute("type"));
                        string pattern = searchPatternEl.GetAttribute("search-pattern");
                        SearchPattern.SearchTypes sType =
                            (SearchPattern.SearchTypes)int.Parse(searchPatternEl.GetAttribute("search-type"));
                        bool caseSensetive = bool.Parse(searchPatternEl.GetAttribute("case-sensetive"));
                        SearchPattern searchPattern = new SearchPattern(name, patternType, pattern, sType, caseSensetive);
                        // Adds through the getter, so loading does not trigger Save.
                        MultipleSearchPatterns.Add(searchPattern);
                    }
                }
            }
        }

        public void DatabaseExportStarting(DateTime exportBeginDateTime, DateTime exportEndDataTime,
            ViewItemBase[] exportViewItems, string exportDestination)
        {
            // Resets the error flag so each export can show its own error message.
            _exportErrorReported = false;
        }

        public void DatabaseExportFailed(DateTime exportBeginDateTime, DateTime exportEndDataTime,
            ViewItemBase[] exportViewItems, string exportDestination)
        {
        }

        public void DatabaseExportCancelled(DateTime exportBeginDateTime, DateTime exportEndDataTime,
            ViewItemBase[] exportViewItems, string exportDestination)
        {
        }


        public void DatabaseExportComplete(DateTime exportBeginDateTime, DateTime exportEndDataTime, ViewItemBase[] exportViewItems,
            string exportDestination)
        {
            try
            {
                // The bounds are converted to UTC before they are sent to the service and compared
                // with line timestamps.
                exportBeginDateTime = exportBeginDateTime.ToUniversalTime();
                exportEndDataTime = exportEndDataTime.ToUniversalTime();
                List<TransactViewItem> transactViewItems = new List<TransactViewItem>();
                // Only Transact view items take part; any other view item is ignored, and with no
                // Transact items the ini files are not touched.
                foreach (ViewItemBase viewItem in exportViewItems)
                {
                    if (viewItem is TransactViewItem)
                    {
                        transactViewItems.Add(viewItem as TransactViewItem);
                    }
                }
                if (transactViewItems.Count > 0)
                {
                    // WritePrivateProfileString creates or updates these ini keys in the export
                    // folder. Connections Count is the number of Transact items, including any
                    // later skipped for having no lines.
                    WriteprotectedProfileString("General", "MaxTransactClients", "1", Path.Combine(exportDestination, "SurvPro2.ini"));
                    WriteprotectedProfileString("Layout", "Layout", "5", Path.Combine(exportDestination, "browser.ini"));
                    WriteprotectedProfileString("RecentFavorite", "Layout", "5", Path.Combine(exportDestination, "browser.ini"));
                    WriteprotectedProfileString("TransactMode", "SqlTransact", "0", Path.Combine(exportDestination, "transact.ini"));
                    WriteprotectedProfileString("Dirs", "Dirs", exportDestination, Path.Combine(exportDestination, "transact.ini"));
                    WriteprotectedProfileString("Connections", "Count", transactViewItems.Count.ToString(), Path.Combine(exportDestination, "transact.ini"));
                    string path = Path.Combine(exportDestination, "Transact_PERM");
                    Directory.CreateDirectory(path);
                    // Numbers the Connection_N sections from 1 in view-item order; it also
                    // advances for skipped items, so section numbers match item positions.
                    int connectionsNum = 1;
                    foreach (TransactViewItem viewItem in transactViewItems)
                    {
                        // Each item is queried at the URL its source was received from; a source
                        // never received gives an empty URL.
                        EndpointAddress endPoint = new EndpointAddress(GetSourceUrl(viewItem.SourceId));
                        BasicHttpBinding binding = new BasicHttpBinding();
                        // 2097152 bytes is 2 × 1024 × 1024, a 2 MB limit on each reply.
                        binding.MaxReceivedMessageSize = 2097152;
                        TransactWebServiceClient client = new TransactWebServiceClient(binding, endPoint);
                        // Retail_Source is rewritten for every item, so browser.ini ends up naming
                        // the last one.
                        WriteprotectedProfileString("RecentFavorite", "Retail_Source", "\"" + viewItem.SourceName + "\"", Path.Combine(exportDestination, "browser.ini"));
                        WriteprotectedProfileString("Connection_" + connectionsNum, "ID", viewItem.SourceName, Path.Combine(exportDestination, "transact.ini"));
                        string sourcePath = Path.Combine(path, viewItem.SourceName);
                        List<WSTransactLine> transactLines = new List<WSTransactLine>();
                        Directory.CreateDirectory(sourcePath);
                        // A first request for one line after the begin time shows whether the
                        // source has anything in range and gives the starting line id for paging.
                        WSTransactLine[] lines = client.GetLinesAfterTime(GetInstance(InstanceName).Token, viewItem.SourceId,
                                                          exportBeginDateTime, 1);
                        if (lines.Length > 0)
                        {
                            // The first line after the begin time already lies past the end, so
                            // this source has nothing to export. connectionsNum is advanced
                            // here, as in the empty case below.
                            if (lines[0].TimeStamp > exportEndDataTime)
                            {
                                connectionsNum++;
                                continue;
                            }
                            transactLines.Add(lines[0]);
                        }
                        else
                        {
                            connectionsNum++;
                            continue;
                        }

                        // Pages forward by line id in blocks of 1000 until the newest fetched line
                        // reaches the end time or a page comes back short. For example, pages of
                        // 1000, 1000 and 340 lines stop after the third call, and the collected
                        // list may run past the end time, which the scan below trims.
                        int lastLineId = transactLines[0].LineId;
                        DateTime lastTimeStamp = exportBeginDateTime;
                        int limit = 1000;
                        bool wasEmpty = false;

                        while(lastTimeStamp < exportEndDataTime && !wasEmpty)
                        {
                            lines = client.GetLinesAfterID(GetInstance(InstanceName).Token, viewItem.SourceId,
                                                            lastLineId, limit);
                            transactLines.AddRange(lines);
                            // If a page is empty, the last element is still the previous page's
                            // last line, and the short page ends the loop.
                            lastTimeStamp = transactLines[transactLines.Count - 1].TimeStamp;
                            lastLineId = transactLines[transactLines.Count - 1].LineId;
                            if (lines.Length < limit)
                                wasEmpty = true;
                        }
                        // Finds the split points: the first transaction start (LineNumber 1) of
                        // each calendar day within the bounds, and the first transaction start
                        // after the end bound.
                        List<int> indexes = new List<int>();
                        DateTime currentDay = DateTime.MinValue;
                        int endIndex = -1;
                        for (int lineRun=0;lineRun<transactLines.Count;lineRun++)
                        {
                            if (transactLines[lineRun].TimeStamp >= exportBeginDateTime && transactLines[lineRun].TimeStamp <= exportEndDataTime && transactLines[lineRun].LineNumber == 1)
                            {
                                DateTime current = transactLines[lineRun].TimeStamp;
                                // Truncates the timestamp to midnight, so only a change of day
                                // adds an index.
                                DateTime newDate = new DateTime(current.Year, transactLines[lineRun].TimeStamp.Month, transactLines[lineRun].TimeStamp.Day, 0,0,0);
                                if (currentDay != newDate)
                                {
                                    indexes.Add(lineRun);
                                    currentDay = newDate;
                                }
                            }
                            else if (transactLines[lineRun].TimeStamp >= exportEndDataTime && transactLines[lineRun].LineNumber == 1)
                            {
                                // A start exactly at the end time is taken by the first branch, so
                                // this records the first start strictly after it and ends the
                                // scan.
                                endIndex=lineRun;
                                lineRun=transactLines.Count;
                                break;
                            }
                        }
                        // Each day's range runs from its start index to the next day's start. The
                        // last range stops before endIndex or, without one, runs to the end of the
                        // list. For example, indexes 0, 40 and 95 with endIndex 130 give ranges of
                        // 40, 55 and 35 lines.
                        if (indexes.Count > 0)
                        {
                            for (int iter = 0; iter < indexes.Count-1; iter++)
                            {
                                WriteExportXml(sourcePath,
                                               transactLines.GetRange(indexes[iter], indexes[iter+1] - indexes[iter]));
                            }
                            // endIndex stays -1 when no transaction start after the end time was
                            // fetched.
                            if (endIndex > 0)
                            {
                                WriteExportXml(sourcePath, transactLines.GetRange(indexes[indexes.Count - 1], endIndex - indexes[indexes.Count - 1]));
                            }
                            else
                            {
                                WriteExportXml(sourcePath, transactLines.GetRange(indexes[indexes.Count - 1],
                                                                                  transactLines.Count - indexes[indexes.Count - 1]));
                            }
                            
                        }

                        connectionsNum++;
                    }
                }
            }
            catch
            {
                // Any failure aborts the remaining items, and the flag limits the message to one
                // per export.
                if (!_exportErrorReported)
                {
                    _exportErrorReported = true;
                    MessageBox.Show("Export error - Server connection might be lost", "Export Error");
                }
            }
        }

        /// <summary>
        /// Writes one day's lines to sourcePath/year-month-day/xpos.xml, naming the folder from the
        /// first line's timestamp with a four-digit year and a two-digit month and day.
        /// </summary>
        protected void WriteExportXml(string sourcePath, List<WSTransactLine> lines)
        {
            string newPath = Path.Combine(sourcePath, string.Format("{0:0000}-{1:00}-{2:00}", lines[0].TimeStamp.Year, lines[0].TimeStamp.Month, lines[0].TimeStamp.Day));
            Directory.CreateDirectory(newPath);
            XmlDocument doc = new XmlDocument();
            XmlElement rootEl = doc.CreateElement("transactions");
            doc.AppendChild(rootEl);
             // A placeholder raw element that is never attached: lines before the first LineNumber
             // 1 go into it and are not saved. Ranges passed from DatabaseExportComplete always
             // begin at a transaction start.
             XmlElement transaction = doc.CreateElement("raw");
            foreach (var line in lines)
            {
                // Line number 1 opens a new transaction element, and the following lines go into
                // its raw child until the next start.
                if (line.LineNumber == 1)
                {
                    XmlElement transactionEl = doc.CreateElement("transaction");
                    rootEl.AppendChild(transactionEl);
                    transaction = doc.CreateElement("raw");
                    transactionEl.AppendChild(transaction);
                }
                XmlElement lineEl = doc.CreateElement("line");
                transaction.AppendChild(lineEl);

                XmlElement textEl = doc.CreateElement("text");
                lineEl.AppendChild(textEl);
                // CDATA keeps the line text as it is, including markup characters.
                XmlCDataSection cDataTextEl = doc.CreateCDataSection(line.Text);
                textEl.AppendChild(cDataTextEl);

                XmlElement timeEl = doc.CreateElement("time");
                lineEl.AppendChild(timeEl);
                // Timestamps are written in local time with unpadded date and time fields and
                // three-digit milliseconds, using the invariant culture so the format does not
                // change with the user's locale.
                DateTime localTimeStamp = line.TimeStamp.ToLocalTime();
                XmlText timeText = doc.CreateTextNode(
                    localTimeStamp.ToString("yyyy/M/d H:m:s:fff", CultureInfo.InvariantCulture));
                timeEl.AppendChild(timeText);
            }
            // An existing xpos.xml in the same day folder is overwritten.
            doc.Save(Path.Combine(newPath,"xpos.xml"));

        }

        #region Dll import
        /// <summary>
        /// Maps the Win32 WritePrivateProfileString, which sets a key in a section of an ini file,
        /// to a differently named managed method.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "WritePrivateProfileString")]
        private static extern bool WriteprotectedProfileString(string lpAppName, string lpKeyName, string lpString, string lpFileName);
        #endregion

    }

    /// <summary>
    /// Fetches the source list from one web-service URL on its own thread and reports it through
    /// NewSourcesEvent.
    /// </summary>
    public class SourceRetriever
    {
        protected TransactPluginBase _TransactPluginBase;
        protected string _url;
        /// <summary>
        /// Set from another thread by RequestStop and read only by the loop in GetSources.
        /// </summary>
        protected bool _stop;


        public SourceRetriever(TransactPluginBase TransactPluginBase, string url)
        {
            _TransactPluginBase = TransactPluginBase;
            _url = url;
            _stop = false;
        }

        public event NewSourcesEventHandler NewSourcesEvent;

        public void OnNewSourcesEvent(List<WSTransactSource> sources)
        {
            if (NewSourcesEvent != null)
                NewSourcesEvent(this, new NewSourcesEventArgs(sources, _url));
        }

        internal void RequestStop()
        {
            _stop = true;
        }

        /// <summary>
        /// Retries every 250 ms after any exception until a call succeeds or a stop is requested.
        /// After the first success it returns, so each retriever reports at most once, and a stop
        /// requested while a call is running suppresses the event.
        /// </summary>
        internal void GetSources()
        {
            while (!_stop)
            {
                Exception _excep = null;
                try
                {
                    EndpointAddress endpoint = new EndpointAddress(_url);
                    // A new client with a default binding is built on each attempt.
                    TransactWebServiceClient client = new TransactWebServiceClient(new BasicHttpBinding(), endpoint);

                    WSTransactSource[] _sourceArray =  client.GetSources(_TransactPluginBase.Token);
                    List<WSTransactSource> _sourceList = new List<WSTransactSource>(_sourceArray);

                    if (!_stop)
                        OnNewSourcesEvent(_sourceList);
                    
                }catch(Exception e)
                {
                    _excep = e;
                }
                if(_excep == null)
                {
                    break;
                }
                Thread.Sleep(250);
            }
        }
    }

    /// <summary>
    /// Carries the fetched sources together with the URL they came from, which
    /// retriever_NewSourcesEvent uses to find the connection id.
    /// </summary>
    public class NewSourcesEventArgs : System.EventArgs
    {
        protected List<WSTransactSource> _sources;
        protected string _url;

        public List<WSTransactSource> Sources
        {
            get { return _sources; }
        }

        public string Url
        {
            get { return _url; }
        }

        public NewSourcesEventArgs(List<WSTransactSource> sources, string url)
        {
            _sources = sources;
            _url = url;
        }
    }
}
