/*
 * Keeps a window of receipt lines for one transaction source, fetched from a Transact web service
 * over WCF, and keeps that window in step with browsing, live mode and search. Start builds the
 * client and a fresh DataCache, then arms two one-shot timers; each timer handler re-arms itself
 * when it finishes. One timer replaces the cache with live lines in live mode, and the other polls
 * the source state and reloads everything on failure. Browsing by time or line id refetches lines
 * around the target, taking half the cache size on each side. SearchMatchHandler keeps its own
 * window of search hits, loaded through GetSearchMatches. Shared cache state is read and written
 * under the inherited _cacheLock.
 */
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Xml;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Security;
using System.Threading;
using System.Timers;
using VideoOS.Transact.Webservice;
using VideoOS.RemoteClient.Application.Common;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Controllers;

namespace VideoOS.RemoteClient.Plugin.Transact.Cache
{
    /// <summary>
    /// Service-backed cache controller that fills the base class's _cache from
    /// TransactWebServiceClient calls, building linked lines and transactions from them.
    /// </summary>
    public class CacheControlSOAP : CacheControlBase
    {
        #region Private fields

        /// <summary>
        /// Replaced by CreateClient whenever a source URL resolves, and stays null until then;
        /// callers check for null or catch the resulting exception.
        /// </summary>
        private TransactWebServiceClient _webServiceClient;
        /// <summary>
        /// One-shot status poll timer; OnStatusTimedEvent re-enables it after each run.
        /// </summary>
        private System.Timers.Timer _statusTimer;
        /// <summary>
        /// One-shot live poll timer; OnLiveTimedEvent re-enables it after each run.
        /// </summary>
        private System.Timers.Timer _liveTimer;
        private readonly SearchMatchHandler _searchMatchHandler;
        /// <summary>
        /// Lines fetched per reload; browsing splits it around the target, so 500 gives 250 lines
        /// before and 250 after.
        /// </summary>
        protected int _cacheSize = 500;

        /// <summary>
        /// Serializes Start and Stop so the timers and the client are never created and torn down
        /// at the same time.
        /// </summary>
        private object _startStopLock = new object();
        #endregion

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="controllerManager"></param>
        /// <param name="contentForm"></param>
        /// <param name="viewItem"></param>
        public CacheControlSOAP(IControllerManager controllerManager, TransactContentForm contentForm, TransactViewItem viewItem, List<ReceiptTest.SearchPattern> searchPatterns)
            : base(controllerManager, contentForm, viewItem)
        {
            // The handler keeps this instance so it can call GetSearchMatches back through it.
            _searchMatchHandler = new SearchMatchHandler(this);
            // Set on the cache the base created; CreateCache later copies SearchPatterns into each
            // new cache, so they survive the rebuild in Start.
            _cache.SearchPatterns = searchPatterns;

            // Add config setting for Transact.Cache.CacheSize
            int size;
            // Applied only if the key exists, parses as an int and is positive; for example "0" or
            // "abc" leave the default of 500.
            if (ConfigurationManager.AppSettings["Transact.Cache.CacheSize"] != null &&
                int.TryParse(ConfigurationManager.AppSettings["Transact.Cache.CacheSize"], out size) && size > 0)
            {
                _cacheSize = size;
            }
        }

        /// <summary>
        ///  Start the background thread for cache updates
        /// </summary>
        public override void Start()
        {
            // Takes _startStopLock before _cacheLock; handlers that only take _cacheLock cannot
            // deadlock with this order.
            lock (_startStopLock)
            {
                lock (_cacheLock)
                {
                    // Client and cache must both exist before base.Start runs, and both are built
                    // under _cacheLock so timer handlers never see a half-built cache.
                    CreateClient();
                    CreateCache();
                    base.Start();
                }
                _liveTimer = new System.Timers.Timer();
                _liveTimer.Elapsed += new ElapsedEventHandler(OnLiveTimedEvent);
                // Missing, blank or unparsable settings fall back to 250 ms.
                int pollInterval = GetAppConfigSettingAsInt("Transact.PollingInterval", 250);
                _liveTimer.Interval = pollInterval;  // default to 250ms
                // With AutoReset off, the timer fires once and the handler re-enables it in
                // finally, so callbacks never overlap and each tick waits a full interval after
                // the previous one completes.
                _liveTimer.AutoReset = false;
                _liveTimer.Enabled = true;

                // The status timer uses the same interval as the live timer and follows the same
                // one-shot re-arm pattern.
                _statusTimer = new System.Timers.Timer();
                _statusTimer.Elapsed += new ElapsedEventHandler(OnStatusTimedEvent);
                _statusTimer.Interval = pollInterval;  // default to 250ms
                _statusTimer.AutoReset = false;
                _statusTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Stop the background thread for cache updates
        /// </summary>
        public override void Stop()
        {
            // Runs base.Stop first, then detaches and closes both timers.
            lock (_startStopLock)
            {
                base.Stop();
                // Removing with a new delegate instance works because delegate equality compares
                // the target and the method.
                _liveTimer.Elapsed -= new ElapsedEventHandler(OnLiveTimedEvent);
                _liveTimer.Enabled = false;
                _liveTimer.Close();

                _statusTimer.Elapsed -= new ElapsedEventHandler(OnStatusTimedEvent);
                _statusTimer.Enabled = false;
                _statusTimer.Close();

                // Errors from closing the client are swallowed so Stop always completes.
                try
                {
                    if (_webServiceClient != null)
                    {
                        _webServiceClient.Close();
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Builds a fresh service client for the view item's source. It does nothing when there is
        /// no source id or no URL, and in both cases any existing client is left as it was.
        /// </summary>
        private void CreateClient()
        {
            if (_viewItem.SourceId != Guid.Empty)
            {
                Uri url = TransactPlugin.GetInstance().GetSourceUrl(_viewItem.SourceId);
                if (url == null)
                {
                    return;
                }
                EndpointAddress endpointAddress = new EndpointAddress(url);
                // The previous client is closed only after a new URL is known; failures while
                // closing are ignored.
                try
                {
                    if (_webServiceClient != null)
                        _webServiceClient.Close();
                }
                catch
                {
                }

                // Create new client with tcp binding
                if (url.Scheme.Equals(Uri.UriSchemeNetTcp))
                {
                    // A net.tcp scheme selects NetTcpBinding; every other scheme gets
                    // BasicHttpBinding.
                    NetTcpBinding netTcpBinding;
                    netTcpBinding = new NetTcpBinding();
                    // 2*1024*1024 = 2,097,152 bytes, raising the WCF defaults for message size and
                    // string content so large line batches can be received.
                    netTcpBinding.MaxReceivedMessageSize = 2*1024*1024;
                    netTcpBinding.ReaderQuotas.MaxStringContentLength = 2*1024*1024;
                    _webServiceClient = new TransactWebServiceClient(netTcpBinding, endpointAddress);
                }
                else
                {
                    BasicHttpBinding httpBinding;
                    httpBinding = new BasicHttpBinding();
                    httpBinding.MaxReceivedMessageSize = 2*1024 * 1024;
                    httpBinding.ReaderQuotas.MaxStringContentLength = 2 * 1024 * 1024;
                    _webServiceClient = new TransactWebServiceClient(httpBinding, endpointAddress);
                }
            }
        }

        /// <summary>
        /// Replaces _cache with an empty cache for the view item's source, font and line width.
        /// Only SearchPatterns carry over; lines, the current line, state and matches start empty.
        /// </summary>
        private void CreateCache()
        {
            if (_viewItem.SourceId != Guid.Empty)
            {
                lock (_cacheLock)
                {
                    DataCache cache = new DataCache();
                    cache.SourceName = _viewItem.SourceName;
                    cache.SourceId = _viewItem.SourceId;
                    cache.ReceiptFont = _viewItem.RecieptFont;
					cache.LineWidth = _viewItem.LineWidth;
                    if (_cache != null)
                    {
                        cache.SearchPatterns = _cache.SearchPatterns;
                    }
                    _cache = cache;
                }
            }
        }

        /// <summary>
        /// Parses with the invariant culture. A missing, blank, malformed or overflowing value
        /// returns defaultValue; for example "1000" gives 1000, while "1,000" throws inside and
        /// gives the default.
        /// </summary>
        static int GetAppConfigSettingAsInt(string key, int defaultValue)
        {
            try
            {
                string settingValue = ConfigurationManager.AppSettings.Get(key);
                if (!string.IsNullOrWhiteSpace(settingValue))
                {
                    return int.Parse(settingValue, CultureInfo.InvariantCulture);
                }
            }
            catch
            {
            }
            return defaultValue;
        }


        /// <summary>
        /// Moves the cache data to the given time and centers the current line around the given time.
        /// </summary>
        /// <param name="time"></param>
        protected override void MoveCacheToTime(DateTime time)
        {
            // Positions the current line on the last line stamped at or before time, refetching
            // around time when it is outside the cached range.
            int i;

            // Fast path: a current line exists and time lies between the first and last cached
            // timestamps, so only the pointer moves.
            if (_cache.CurrentTransactionLine != null &&
                _cache.DataLines[0].TimeStamp <= time && _cache.DataLines[_cache.DataLines.Count - 1].TimeStamp >= time)
            {
                // Just move the current line pointer
                for (i = _cache.DataLines.Count - 1; i >= 0; i--)
                {
                    // Scanning from the end finds the latest line not after time; with lines at
                    // 10:00:00, 10:00:05 and 10:00:09, a time of 10:00:07 selects 10:00:05.
                    if (_cache.DataLines[i].TimeStamp <= time)
                    {
                        _cache.CurrentTransactionLine = _cache.DataLines[i];
                        break;
                    }
                }
            }
            else
            {
                // Reload cache data
                List<WSTransactLine> newSourceLines = new List<WSTransactLine>();
                if (_webServiceClient != null)
                    try
                    {
                        // MinValue means jump to the start, so the whole cache size is fetched
                        // after it.
                        if (time == DateTime.MinValue)
                        {
                            newSourceLines.AddRange(_webServiceClient.GetLinesAfterTime(_controllerManager.ServerCommandController.GetLoginToken(_controllerManager.ServerCommandController.MasterServerInfo.Id), _cache.SourceId, time, _cacheSize));
                        }
                        else if (time == DateTime.MaxValue)
                        {
                            // MaxValue means jump to the end, so the whole cache size is fetched
                            // before it.
                            newSourceLines.AddRange(_webServiceClient.GetLinesBeforeTime(_controllerManager.ServerCommandController.GetLoginToken(_controllerManager.ServerCommandController.MasterServerInfo.Id), _cache.SourceId, time, _cacheSize));
                        }
                        else
                        {
                            // Any other time takes half the cache before it and half after; the
                            // after request starts 1 ms past time, so the two requests do not
                            // start at the same instant.
                            newSourceLines.AddRange(_webServiceClient.GetLinesBeforeTime(_controllerManager.ServerCommandController.GetLoginToken(_controllerManager.ServerCommandController.MasterServerInfo.Id), _cache.SourceId, time, _cacheSize / 2));
                            newSourceLines.AddRange(_webServiceClient.GetLinesAfterTime(_controllerManager.ServerCommandController.GetLoginToken(_controllerManager.ServerCommandController.MasterServerInfo.Id), _cache.SourceId, time + new TimeSpan(0, 0, 0, 0, 1), _cacheSize / 2));
                        }
                    }
                    catch (Exception e)
                    {
                        // After a failure, newSourceLines holds whatever was added before the
                        // exception, possibly nothing.
                        HandleSOAPException(e);
                    }
                // Unlike MoveCacheToLine, the cache is replaced even when the fetch returned
                // nothing, which leaves it empty with no current line.
                _cache.DataLines = CreateLineListFromWSLines(newSourceLines);
                _cache.CurrentTransactionLine = null;
                for (i = _cache.DataLines.Count - 1; i >= 0; i--)
                {
                    if (_cache.DataLines[i].TimeStamp <= time)
                    {
                        _cache.CurrentTransactionLine = _cache.DataLines[i];
                        break;
                    }
                }
                // When every fetched line is later than time, as after a MinValue fetch, the first
                // line becomes current.
                if (_cache.CurrentTransactionLine == null && _cache.DataLines.Count > 0)
                {
                    _cache.CurrentTransactionLine = _cache.DataLines[0];
                }
            }
        }

        /// <summary>
        /// Ensure that the cache contains the data of the given line.
        /// </summary>
        /// <param name="lineId"></param>
        protected override void MoveCacheToLine(int lineId)
        {
            // Makes lineId current, reloading only when it is near or outside the edges of the
            // cached window or when no line is current yet.
            bool moveCache = false;

            // Default is to move cache to line, if not currently set
            if (_cache.CurrentTransactionLine == null)
                moveCache = true;

            // If line is close (within 20 lines of any border) of the current cache, let's keep the cache where it is
            if (_cache.DataLines.Count > 40)
            {
                // Applies only with more than 40 lines. For example, with 500 lines holding ids
                // 1000 to 1499, the bounds are DataLines[20] = 1020 and DataLines[480] = 1480, so
                // lineId 1010 reloads and 1300 keeps the cache.
                if (_cache.DataLines[20].LineId > lineId ||
                    _cache.DataLines[_cache.DataLines.Count - 20].LineId < lineId)
                {
                    moveCache = true;
                }
            }

            // The pointer moves to an exact id match when one is cached; if none is found and no
            // reload follows, the current line stays where it was.
            if (_cache.CurrentTransactionLine != null)
            {
                foreach (TransactionLine current in _cache.DataLines)
                {
                    if (current.LineId == lineId)
                    {
                        _cache.CurrentTransactionLine = current;
                        break;
                    }
                }
            }

            if (moveCache)
            {
                // Reload cache data
                List<WSTransactLine> newSourceLines = new List<WSTransactLine>();
                if (_webServiceClient != null)
                    try
                    {
                        // Requests half the cache before lineId, and half after lineId - 1, from
                        // the same source.
                        newSourceLines.AddRange(_webServiceClient.GetLinesBeforeID(_controllerManager.ServerCommandController.GetLoginToken(_controllerManager.ServerCommandController.MasterServerInfo.Id), _cache.SourceId, lineId, _cacheSize / 2));
                        newSourceLines.AddRange(_webServiceClient.GetLinesAfterID(_controllerManager.ServerCommandController.GetLoginToken(_controllerManager.ServerCommandController.MasterServerInfo.Id), _cache.SourceId, lineId - 1, _cacheSize / 2));
                    }
                    catch (Exception e)
                    {
                        HandleSOAPException(e);
                    }
                // A reload that returns nothing, such as after a service failure, keeps the old
                // lines and the old current line.
                if (newSourceLines.Count > 0)
                {
                    _cache.DataLines = CreateLineListFromWSLines(newSourceLines);
                    _cache.CurrentTransactionLine = null;
                    for (int i = _cache.DataLines.Count - 1; i >= 0; i--)
                    {
                        if (_cache.DataLines[i].LineId == lineId)
                        {
                            _cache.CurrentTransactionLine = _cache.DataLines[i];
                            break;
                        }
                    }
                    // If lineId is not among the new lines, the first line becomes current.
                    if (_cache.CurrentTransactionLine == null && _cache.DataLines.Count > 0)
                    {
                        _cache.CurrentTransactionLine = _cache.DataLines[0];
                    }
                }
            }
        }

        /// <summary>
        /// Fetches lineChunkSize lines from beginTime and groups them into transactions via the
        /// base CreateTransactionListFromLineList. Service exceptions are not caught here and reach
        /// the caller; without a client the result is empty.
        /// </summary>
        public override List<Transaction> GetExportChunkFromTime(DateTime beginTime, DateTime endTime, int lineChunkSize)
        {
            List<WSTransactLine> wsLines = new List<WSTransactLine>();
            if (_webServiceClient != null)
            {
                wsLines.AddRange(_webServiceClient.GetLinesAfterTime(_controllerManager.ServerCommandController.GetLoginToken(_controllerManager.ServerCommandController.MasterServerInfo.Id), _cache.SourceId, beginTime, lineChunkSize));
                if (wsLines.Count > 0 && wsLines[0].LineNumber > 1)
                    wsLines.InsertRange(0,_webServiceClient.GetLinesBeforeID(_controllerManager.ServerCommandController.GetLoginToken(_controllerManager.ServerCommandController.MasterServerInfo.Id), _cache.SourceId, wsLines[0].LineId, wsLines[0].LineNumber - 1));
                List<TransactionLine> lines = CreateLineListFromWSLines(wsLines);
                List<Transaction> transactions = CreateTransactionListFromLineList(lines, beginTime, endTime, Int32.MinValue);
                // Remove the last transaction since it may appear to appear to be complete when it is not (it just happens that the requested chunk size ended on the last line of the transaction)
                if (transactions.Count > 1)
                    transactions.RemoveAt(transactions.Count - 1);
                return transactions;
            }
            return new List<Transaction>();
        }
    
        /// <summary>
        /// Continues an export after lineId with the same trimming as the time variant. It prepends
        /// nothing, and service exceptions propagate to the caller.
        /// </summary>
        public override List<Transaction> GetExportChunkAfterLineId(int lineId, DateTime beginTime, DateTime endTime, int lineChunkSize)
        {
            List<WSTransactLine> wsLines = new List<WSTransactLine>();
            if (_webServiceClient != null)
            {
                wsLines.AddRange(_webServiceClient.GetLinesAfterID(_controllerManager.ServerCommandController.GetLoginToken(_controllerManager.ServerCommandController.MasterServerInfo.Id), _cache.SourceId, lineId, lineChunkSize));
                List<TransactionLine> lines = CreateLineListFromWSLines(wsLines);
                List<Transaction> transactions = CreateTransactionListFromLineList(lines, beginTime, endTime, lineId);
                // Remove the last transaction since it may appear to appear to be complete when it is not (it just happens that the requested chunk size ended on the last line of the transaction)
                if (transactions.Count > 1)
                    transactions.RemoveAt(transactions.Count - 1);
                return transactions;
            }
            return new List<Transaction>();
        }

        /// <summary>
        /// Runs only with patterns and a current line. forceRefresh drops the handler's window and
        /// refetches; otherwise Update may skip fetching. Afterwards the first 10 hits at or after
        /// the current line are raised through OnSetSearchHits.
        /// </summary>
        protected override void UpdateSearchMatchList(bool forceRefresh, bool loadDataIfNeeded, bool forward)
        {
            // Only do it if there are search patterns and a current line
            if (_cache.SearchPatterns != null && _cache.SearchPatterns.Count > 0 && _cache.CurrentTransactionLine != null)
            {
                // Update the hits cache
                if (forceRefresh)
                {
                    _searchMatchHandler.Refresh(_cache.CurrentTransactionLine.LineId);
                    _cache.SearchMatches = _searchMatchHandler.SearchMatches;
                }
                else
                {
                    _searchMatchHandler.Update(_cache.CurrentTransactionLine.LineId, loadDataIfNeeded, forward);
                    _cache.SearchMatches = _searchMatchHandler.SearchMatches;
                }

                // Update search hits to ViewItemManager
                OnSetSearchHits(new SetSearchHitsEventArgs(_searchMatchHandler.PickLinesAfterId(_cache.CurrentTransactionLine.LineId, 10)));
            }
        }

        /// <summary>
        /// Links lines into a doubly linked list and groups them into linked transactions. A null
        /// input gives an empty list. A new transaction starts at the first line and whenever
        /// LineNumber is 1, so LineNumbers 3, 4, 1, 2 give a partial transaction of 3 and 4
        /// followed by one of 1 and 2.
        /// </summary>
        protected List<TransactionLine> CreateLineListFromWSLines(List<WSTransactLine> wsLines)
        {
            List<TransactionLine> lines = new List<TransactionLine>();
            if (wsLines != null)
            {
                Transaction transaction = null;
                TransactionLine previousSourceLine = null;
                foreach (WSTransactLine wsSourceLine in wsLines)
                {
                    // Check if new transaction
                    if (transaction == null || wsSourceLine.LineNumber == 1)
                    {
                        Transaction newTransaction = new Transaction(wsSourceLine.TransactionId, transaction);
                        if (transaction != null) transaction.Next = newTransaction;
                        transaction = newTransaction;
                    }
                    // Timestamps without a kind are treated as UTC; this mutates the
                    // WSTransactLine objects that were passed in.
                    if (wsSourceLine.TimeStamp.Kind == DateTimeKind.Unspecified)
                    {
                        wsSourceLine.TimeStamp = DateTime.SpecifyKind(wsSourceLine.TimeStamp, DateTimeKind.Utc);
                    }
                    TransactionLine sourceLine = new TransactionLine(wsSourceLine.LineId, wsSourceLine.LineNumber, wsSourceLine.Text, wsSourceLine.TimeStamp, transaction, previousSourceLine);
                    transaction.Lines.Add(sourceLine);
                    if (previousSourceLine != null) previousSourceLine.Next = sourceLine;
                    previousSourceLine = sourceLine;
                    lines.Add(sourceLine);
                }
            }

            return lines;
        }

        /// <summary>
        /// Maps a service failure to feedback. A timeout shows a modal warning,
        /// ObjectDisposedException is silent, a WSTransactFault fault reports InvalidToken, and
        /// anything else reports NotConnected.
        /// </summary>
        void HandleSOAPException(Exception e)
        {
            if (e is System.TimeoutException)
            {
                MessageBox.Show(Strings.ResourceManager.GetString("TimeOut", LanguageControl.SelectedLanguage), Strings.ResourceManager.GetString("ServerCommandFailed", LanguageControl.SelectedLanguage), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else if (e is System.ObjectDisposedException)
            {
                // No message
            }
            else if (e is System.ServiceModel.FaultException<WSTransactFault>)
            {
                OnStateChanged(new StateChangedEventArgs(PluginState.InvalidToken));
            }
            else
            {
                OnStateChanged(new StateChangedEventArgs(PluginState.NotConnected));
            }                                
        }

        /// <summary>
        /// Returns up to count matching lines nearest lineId in one direction, as unlinked
        /// TransactionLines parsed from the DataSet XML returned by GetData.
        /// </summary>
        internal List<TransactionLine> GetSearchMatches(int lineId, int count, bool forward)
        {
            List<WSTransactLine> newSourceLines = new List<WSTransactLine>();

            try
            {
                // The query ORs one ReceiptText condition per pattern and then restricts it to
                // this source and to ids on one side of lineId.
                string query = "SELECT id, TransactionId, LineNumber, LineTime, ReceiptText FROM TRANSACTION_LINES WHERE (";
                lock (_cacheLock)
                {
                    if (_cache != null)
                    {
                        bool first = true;
                        foreach (ReceiptTest.SearchPattern pattern in _cache.SearchPatterns)
                        {
                            if (!first)
                                query += " OR ";
                            first = false;
                            query += "ReceiptText ";
                            // Case-sensitive patterns add a case-sensitive collation ahead of the
                            // pattern's SQLPattern text.
                            if (pattern.CaseSensetive)
                                query += "COLLATE SQL_Latin1_General_CP1_CS_AS ";
                            query += pattern.SQLPattern;
                        }
                    }
                    query += ") AND SourceId = '" + _cache.SourceId.ToString() + "' AND id ";
                    // The comparison is inclusive in both directions, so a match at lineId itself
                    // comes back from both directions.
                    if (forward)
                        query += ">=";
                    else
                        query += "<=";
                    query += " '" + lineId + "' ORDER BY id";
                    // Ordering away from lineId makes the count limit keep the rows closest to it.
                    if (!forward)
                    {
                        // Sort order descending when searching backwards
                        query += " DESC";
                    }

                    // If there is no client or the call fails, the string stays empty; LoadXml
                    // then throws, and the outer catch reports it through HandleSOAPException.
                    string searchResults = "";
                    if (_webServiceClient != null)
                        try
                        {
                            searchResults = _webServiceClient.GetData(_controllerManager.ServerCommandController.GetLoginToken(_controllerManager.ServerCommandController.MasterServerInfo.Id), query, count);
                        }
                        catch (Exception e)
                        {
                            HandleSOAPException(e);
                        }

                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(searchResults);

                    // Each NewDataSet/Table1 row must have all five child elements; a missing one
                    // throws, and the lines parsed before it are still returned.
                    XmlNodeList xmlLineList = doc.SelectNodes("NewDataSet/Table1");
                    foreach (XmlElement xmlLine in xmlLineList)
                    {
                        WSTransactLine result = new WSTransactLine();
                        XmlNode idNode = xmlLine.SelectSingleNode("id");
                        result.LineId = Convert.ToInt32(idNode.InnerText);
                        XmlNode transIdNode = xmlLine.SelectSingleNode("TransactionId");
                        result.TransactionId = Convert.ToInt32(transIdNode.InnerText);
                        XmlNode lineNumberNode = xmlLine.SelectSingleNode("LineNumber");
                        result.LineNumber = Convert.ToInt32(lineNumberNode.InnerText);
                        XmlNode lineTimeNode = xmlLine.SelectSingleNode("LineTime");
                        // The timestamp is parsed from InnerXml with the current culture; the loop
                        // below marks kind-less results as UTC.
                        result.TimeStamp = System.DateTime.Parse(lineTimeNode.InnerXml);
                        XmlNode receiptTextNode = xmlLine.SelectSingleNode("ReceiptText");
                        result.Text = receiptTextNode.InnerText;
                        newSourceLines.Add(result);
                    }
                }
            }
            catch (Exception e)
            {
                HandleSOAPException(e);
            }

            // Result lines have no parent transaction and no neighbours; they are only used as
            // search hits.
            List<TransactionLine> lines = new List<TransactionLine>();
            foreach (WSTransactLine wsSourceLine in newSourceLines)
            {
                if (wsSourceLine.TimeStamp.Kind == DateTimeKind.Unspecified)
                {
                    wsSourceLine.TimeStamp = DateTime.SpecifyKind(wsSourceLine.TimeStamp, DateTimeKind.Utc);
                }
                TransactionLine sourceLine = new TransactionLine(wsSourceLine.LineId, wsSourceLine.LineNumber, wsSourceLine.Text, wsSourceLine.TimeStamp, null, null);
                lines.Add(sourceLine);
            }
            return lines;
        }

        /// <summary>
        /// Rebuilds the client and the cache, then refills around the browse time converted to UTC.
        /// It also runs from the status timer while that timer holds _cacheLock; the lock is
        /// re-entrant, so the nested lock in CreateCache does not block.
        /// </summary>
        protected override void Reload()
        {
            CreateClient();
            CreateCache();
            MoveCacheToTime(_controllerManager.BrowseController.BrowseTime.ToUniversalTime());
        }

        /// <summary>
        /// Only acts in live mode. It reads the source id under the lock, calls the service outside
        /// it so a slow call does not hold the cache, and re-arms the timer in finally whatever
        /// happens.
        /// </summary>
        private void OnLiveTimedEvent(object source, ElapsedEventArgs e)
        {
            try
            {
                if (_controllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.LiveMode)
                {
                    Guid sourceId;
                    lock (_cacheLock)
                    {
                        sourceId = _cache.SourceId;
                    }

                    List<WSTransactLine> newLines = null;
                    try
                    {
                        // A null _webServiceClient throws here too and takes the general catch,
                        // which creates a client.
                        newLines = new List<WSTransactLine>(_webServiceClient.GetLiveLines(_controllerManager.ServerCommandController.GetLoginToken(_controllerManager.ServerCommandController.MasterServerInfo.Id), sourceId, 100));
                    }
                    catch (FaultException<WSTransactFault>)
                    {
                        // On a token fault, newLines stays null, so the cache is left untouched.
                        OnStateChanged(new StateChangedEventArgs(PluginState.InvalidToken));
                    }
                    catch
                    {
                        // Other failures rebuild the client so the next tick tries a fresh
                        // connection.
                        OnStateChanged(new StateChangedEventArgs(PluginState.NotConnected));
                        CreateClient();
                    }

                    lock (_cacheLock)
                    {
                        // Mode and source are checked again because either can change during the
                        // service call; stale results are discarded.
                        if (_controllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.LiveMode && _cache.SourceId == sourceId && newLines != null)
                        {
                            // The existing list is refilled in place rather than replaced, and the
                            // last live line becomes current.
                            _cache.DataLines.Clear();
                            _cache.DataLines.AddRange(CreateLineListFromWSLines(newLines));
                            if (_cache.DataLines.Count > 0)
                            {
                                _cache.CurrentTransactionLine = _cache.DataLines[_cache.DataLines.Count - 1];
                            }
                            else
                            {
                                _cache.CurrentTransactionLine = null;
                            }
                            OnCacheUpdated(new EventArgs());
                        }
                    }
                }
            }
            finally
            {
                _liveTimer.Enabled = true;
            }
        }

        /// <summary>
        /// Holds _cacheLock for the whole poll, including the service call. It raises Connected on
        /// each successful poll, but raises CacheUpdated only when the state changes.
        /// </summary>
        private void OnStatusTimedEvent(object source, ElapsedEventArgs e)
        {
            lock (_cacheLock)
            {
                try
                {
                    WSTransactSourceState newSourceState = _webServiceClient.GetSourceState(_controllerManager.ServerCommandController.GetLoginToken(_controllerManager.ServerCommandController.MasterServerInfo.Id), _cache.SourceId);
                    OnStateChanged(new StateChangedEventArgs(PluginState.Connected));
                    if (newSourceState != _cache.SourceState)
                    {
                        _cache.SourceState = newSourceState;
                        OnCacheUpdated(new EventArgs());
                    }
                }
                catch (FaultException<WSTransactFault>)
                {
                    OnStateChanged(new StateChangedEventArgs(PluginState.InvalidToken));
                }
                catch
                {
                    OnStateChanged(new StateChangedEventArgs(PluginState.NotConnected));
                    // Any non-fault failure rebuilds the client and cache and refetches around the
                    // browse time.
                    Reload();
                }
                finally
                {
                    // Re-arming in finally keeps polling going after every outcome.
                    _statusTimer.Enabled = true;
                }
            }
        }

        #region SearchMatchHandler

        /// <summary>
        /// This class maintain a cache of the search matches around the current line.<br></br>
        /// The size of the cache is 100. We can Update the cache with new data everytime the current line has changed.<br></br>
        /// If the new line is close (within) the cache we can Update the cache with data after/before the current cache area
        /// </summary>
        public class SearchMatchHandler
        {
            /// <summary>
            /// Used to run GetSearchMatches queries against the owning controller's source and
            /// patterns.
            /// </summary>
            private readonly CacheControlSOAP _cacheControl;
            /// <summary>
            /// Total hits per load; half, 50, are requested on each side of the line.
            /// </summary>
            private int _searchMatchCacheSize = 100;
            /// <summary>
            /// -1 means unknown. Otherwise, a backward search came back short, so no hits exist
            /// below this id beyond those loaded.
            /// </summary>
            private int _searchMatchMinimumLineId = -1;
            /// <summary>
            /// -1 means unknown. Otherwise, a forward search came back short, so no hits exist
            /// above this id beyond those loaded.
            /// </summary>
            private int _searchMatchMaximumLineId = -1;
            /// <summary>
            /// Kept in ascending LineId order; Update replaces it as a whole.
            /// </summary>
            private List<TransactionLine> _searchMatches = new List<TransactionLine>();

            public SearchMatchHandler(CacheControlSOAP cacheControl)
            {
                _cacheControl = cacheControl;
            }

            public List<TransactionLine> SearchMatches
            {
                get { return _searchMatches; }
            }

            /// <summary>
            /// Refresh the search matches with new data around the current line
            /// </summary>
            /// <param name="lineId"></param>
            public void Refresh(int lineId)
            {
                // Clears both the window and the known borders, so the following Update always
                // fetches.
                _searchMatches.Clear();
                _searchMatchMinimumLineId = -1;
                _searchMatchMaximumLineId = -1;
                Update(lineId, false, false);
            }

            /// <summary>
            /// Update the cached search matches or load new cache for the current line
            /// </summary>
            /// <param name="lineId">The current line</param>
            /// <param name="loadDataIfNeeded">Should the method try to update the cache or just check if it is already there and should be updated</param>
            public void Update(int lineId, bool loadDataIfNeeded, bool forward)
            {
                // If current line is within cached area then no reason to Update the cache (unless the cache is empty)
                if (_searchMatches.Count > 0)
                {
                    // Update first tries to skip the fetch. Without loadDataIfNeeded it skips when
                    // lineId lies inside the loaded hit range; with it, it skips while lineId has
                    // not passed the last hit going forward or the first hit going backward.
                    if (!loadDataIfNeeded)
                    {
                        if (lineId >= _searchMatches[0].LineId &&
                            lineId <= _searchMatches[_searchMatches.Count - 1].LineId)
                        {
                            return;
                        }
                    }
                    else
                    {
                        // Check if data cache is on border of the area where we know that we have found ALL search matches
                        if (forward && lineId < _searchMatches[_searchMatches.Count - 1].LineId)
                        {
                            return;
                        }
                        if (!forward && lineId > _searchMatches[0].LineId)
                        {
                            return;
                        }
                    }
                }

                // A line at or beyond a border already proven complete cannot reveal new hits, so
                // no fetch is made.
                if (!loadDataIfNeeded)
                {
                    // Check if we have a lower cache
                    if (_searchMatchMinimumLineId != -1 && lineId <= _searchMatchMinimumLineId)
                    {
                        return; // No need to check lower cache
                    }

                    // Check if we have a upper cache
                    if (_searchMatchMaximumLineId != -1 && lineId >= _searchMatchMaximumLineId)
                    {
                        return; // No need to check upper cache
                    }
                }

                List<TransactionLine> newSourceLines = new List<TransactionLine>();
                List<TransactionLine> lowerMatches = _cacheControl.GetSearchMatches(lineId, (_searchMatchCacheSize / 2), false);
                // A full half, exactly 50 rows, means more hits may exist beyond it.
                bool lowerFull = (lowerMatches.Count == _searchMatchCacheSize / 2);
                List<TransactionLine> upperMatches = _cacheControl.GetSearchMatches(lineId, (_searchMatchCacheSize / 2), true);
                bool upperFull = (upperMatches.Count == _searchMatchCacheSize / 2);
                lowerMatches.Reverse(); // Ordered descending above - sort them ascending
                // Both queries include lineId, so a hit on lineId appears in both and is dropped
                // from the upper half.
                if (lowerMatches.Count > 0 && upperMatches.Count > 0 && lowerMatches[lowerMatches.Count - 1].LineId == upperMatches[0].LineId)
                {
                    upperMatches.RemoveAt(0); // Remove the first one in upper, since it is included in lower - center one
                }
                newSourceLines.AddRange(lowerMatches);
                newSourceLines.AddRange(upperMatches);

                if (!lowerFull)
                {
                    // For example, at lineId 800, a short lower result of 12 hits with ids 100 to
                    // 790 sets the border to 100. With no hits at all it becomes lineId, or a
                    // larger earlier border.
                    _searchMatchMinimumLineId = Math.Max(lineId, _searchMatchMinimumLineId); // include all searches in the new data
                    if (newSourceLines.Count > 0)
                        _searchMatchMinimumLineId = newSourceLines[0].LineId;
                }
                else
                {
                    _searchMatchMinimumLineId = -1; // No limitation known
                }
                if (!upperFull)
                {
                    // For example, a short upper result ending at id 950 sets the border to 950.
                    // With no hits at all it becomes lineId, or a smaller earlier border.
                    if (_searchMatchMaximumLineId == -1)
                    {
                        // No existing border known
                        _searchMatchMaximumLineId = lineId;
                    }
                    else
                    {
                        _searchMatchMaximumLineId = Math.Min(lineId, _searchMatchMaximumLineId); // include all searches in the new data
                    }
                    if (newSourceLines.Count > 0)
                        _searchMatchMaximumLineId = newSourceLines[newSourceLines.Count - 1].LineId;
                }
                else
                {
                    _searchMatchMaximumLineId = -1; // No limitation known
                }

                _searchMatches = newSourceLines;
            }

            /// <summary>
            /// Relies on the ascending order of the window; it returns the first count hits with
            /// LineId at or after Id, scanning the whole list.
            /// </summary>
            public List<TransactionLine> PickLinesAfterId(int Id, int count)
            {
                List<TransactionLine> searchHits = new List<TransactionLine>();
                foreach (TransactionLine match in _searchMatches)
                {
                    if (match.LineId >= Id)
                    {
                        if (searchHits.Count < count)
                        {
                            searchHits.Add(match);
                        }
                    }
                }
                return searchHits;
            }
        }
		#endregion
	}

    #region DataCache
    /// <summary>
    /// The cache class holds the cache - data and status
    /// </summary>
    public class DataCache
    {
        /// <summary>
        /// Holds one source's cached lines, current line, state, patterns and matches;
        /// CacheControlSOAP replaces instances rather than clearing them.
        /// </summary>
        public string SourceName { get; set; }

        public Guid SourceId { get; set; }

        public WSTransactSourceState SourceState { get; set; }

        /// <summary>
        /// Lines are linked to their neighbours and their transactions by CreateLineListFromWSLines
        /// or Copy.
        /// </summary>
        public List<TransactionLine> DataLines { get; set; }

        public TransactionLine CurrentTransactionLine { get; set; }

        public List<ReceiptTest.SearchPattern> SearchPatterns { get; set; }

        public List<TransactionLine> SearchMatches { get; set; }

        public System.Drawing.Font ReceiptFont { get; set; }
		public int LineWidth { get; set; }

		/// <summary>
		/// Collections start empty so callers can read Count and index without null checks; the
		/// defaults are Courier New 8.25 and a line width of 500.
		/// </summary>
		public DataCache()
        {
            SourceId = Guid.Empty;
            SourceState = WSTransactSourceState.Undefined;
            DataLines = new List<TransactionLine>();
            SearchPatterns = new List<ReceiptTest.SearchPattern>();
            SearchMatches = new List<TransactionLine>();
            CurrentTransactionLine = null;
            ReceiptFont = new System.Drawing.Font("Courier New", 8.25f);
			LineWidth = 500;
        }

        /// <summary>
        /// Make a copy of the current DataCache instance
        /// </summary>
		/// <returns>Returns a deep copy of the DataCache</returns>
		public DataCache Copy()
        {
            // Rebuilds the linked lines and transactions the same way CreateLineListFromWSLines
            // does, taking transaction ids from each original line's Parent.
            DataCache tempCache = new DataCache();
            tempCache.SourceName = SourceName;
            tempCache.SourceId = SourceId;
            tempCache.SourceState = SourceState;

            // Copy the DataLines and connect to current transaction
            Transaction transaction = null;
            TransactionLine previousSourceLine = null;
            foreach (TransactionLine sourceLine in DataLines)
            {
                // Check if new transaction
                if (transaction == null || sourceLine.LineNumber == 1)
                {
                    Transaction newTransaction = new Transaction(sourceLine.Parent.TransactionId, transaction);
                    if (transaction != null) 
                        transaction.Next = newTransaction;
                    transaction = newTransaction;
                }
                TransactionLine newSourceLine = new TransactionLine(sourceLine.LineId, sourceLine.LineNumber, sourceLine.Text, sourceLine.TimeStamp, transaction, previousSourceLine);
                transaction.Lines.Add(newSourceLine);
                if (previousSourceLine != null) 
                    previousSourceLine.Next = newSourceLine;
                // The copy's current line is the new line whose LineId matches the source's
                // current line.
                if (sourceLine.LineId == CurrentTransactionLine.LineId)
                    tempCache.CurrentTransactionLine = newSourceLine;
                previousSourceLine = newSourceLine;
                tempCache.DataLines.Add(newSourceLine);
            }

            // Copy the Search Patterns
            tempCache.SearchPatterns = new List<ReceiptTest.SearchPattern>();
            foreach (ReceiptTest.SearchPattern pattern in SearchPatterns)
            {
                ReceiptTest.SearchPattern newPattern = new ReceiptTest.SearchPattern(pattern.Name, pattern.Type, pattern.Pattern, pattern.SearchType, pattern.CaseSensetive);
                tempCache.SearchPatterns.Add(newPattern);
            }

            // Copy the Search Matches
            foreach (TransactionLine match in SearchMatches)
            {
                // Matches are new objects, but they still point at the original Parent and
                // Previous, and ReceiptFont below is the same Font instance, so those parts are
                // shared with this cache.
                TransactionLine newMatch = new TransactionLine(match.LineId, match.LineNumber, match.Text, match.TimeStamp, match.Parent, match.Previous);
                tempCache.SearchMatches.Add(newMatch);
            }
            tempCache.ReceiptFont = ReceiptFont;
            tempCache.LineWidth = LineWidth;
            return tempCache;
        }
    }
    #endregion

}
