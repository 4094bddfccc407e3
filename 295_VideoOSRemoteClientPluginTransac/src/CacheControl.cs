/*
 * Fetches transaction lines from a web service by building SQL text and sending it with the plugin
 * token, parses the returned DataSet-style XML into AlertLine objects, and keeps them in a shared
 * DataCache that the UI reads. Lines in the cache are held newest first, so index 0 is the most
 * recent line and higher indexes move back in time. Browse-controller events either move
 * CurrentLine inside the cache or start a background thread that replaces the cache with one page
 * of rows. Two one-shot timers re-arm themselves to poll live lines and source connection state.
 * Cache reads and writes lock on the cache object, and NewDataEvent tells listeners that the cache
 * or the current line changed. Start must follow construction to subscribe and begin polling, and
 * Stop undoes those subscriptions and closes the timers and the client.
 */
using VideoOS.RemoteClient.Application.Controllers.BrowseController;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Timers;
using System.Resources;
using System.Reflection;
using System.ServiceModel;
using System.Xml;

using VideoOS.RemoteClient.Application.UI.Admin;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.BaseViewItems;
using VideoOS.RemoteClient.Application.UI.Common;
using VideoOS.RemoteClient.Application.UI.ViewItem;
using VideoOS.RemoteClient.Application.Controllers;


using VideoOS.Transact.Webservice;
using VideoOS.Common.AlertAPI;
using VideoOS.Common.Plugin.Transact;

namespace VideoOS.RemoteClient.Plugin.Transact.Base
{
    /// <summary>
    /// The CacheControl handles the aquirement of data from the web-service and conversion of the data
    /// to something that the UI can present.
    /// It contains a DataCache where data is put and organized for presentation and new events for
    /// the presentation part to update when new data is ready.
    /// </summary>
    public class CacheControl
    {
        /// <summary>
        /// Holds the most recently constructed instance; every constructor call overwrites it, and
        /// GetInstance returns it.
        /// </summary>
        static CacheControl _instance = null;
        /// <summary>
        /// Static and reassigned by each constructor; HandleSOAPException reads its strings for the
        /// timeout message box.
        /// </summary>
        protected static ResourceManager _stringResourceManager = null;

        /// <summary>
        /// Shared by all instances: each constructor appends its own view item id, and the
        /// navigation handlers act only when the selected view item's id is in this list.
        /// </summary>
        private static List<string> _viewItemIds = new List<string>();

        private int _cacheEdgePercent = 5;

        private int _cacheSize =  100;
        /// <summary>
        /// Upper bound on the number of rows one page load collects in getLinesFromDbLineNumber,
        /// and the size of its first request.
        /// </summary>
        private int _pullSize = 100;
        /// <summary>
        /// A page number times this value gives the row offset of a page; for example, page 3 with
        /// the default 100 starts after 300 rows.
        /// </summary>
        private int _pageSize = 100;
        
        /// <summary>
        /// Used as the TOP value of the live query in GetLiveLines.
        /// </summary>
        private int _liveLines = 50;
        /// <summary>
        /// Set true by OnServerEvent and false by OnNoServerEvent, OnNoSourceEvent and Reload; most
        /// data operations return early while it is false.
        /// </summary>
        public bool _connected;

        /// <summary>
        /// Decides whether OnNewDataEvent pushes the current line's time to the browse controller.
        /// GotoTime clears it so a time change from the controller is not echoed back, and the
        /// navigation methods set it again.
        /// </summary>
        private bool _setBrowseTime = true;

        /// <summary>
        /// Created or replaced in Reload and used by every query; it stays null until Reload finds
        /// a source with a URL.
        /// </summary>
        private TransactWebServiceClient _webServiceClient;
        private DataCache _cache;
        private TransactContentHolder _contentHolder;
        private TransactPluginBase _TransactPluginBase;

        private bool _filtering = false;
        private int _buttonEvent = 0;

        /// <summary>
        /// Generation counter: GotoDbLineNumber and StopDataLoad increment it, and a loading thread
        /// compares the id it captured with it to drop results from superseded requests.
        /// </summary>
        private int _newFilterId;
        private System.Threading.Thread _collectThread;

        /// <summary>
        /// Both timers use AutoReset false and their handlers re-enable them, so a poll never
        /// overlaps the previous one.
        /// </summary>
        private System.Timers.Timer _liveTimer = new System.Timers.Timer();
        private System.Timers.Timer _statusTimer = new System.Timers.Timer();
        /// <summary>
        /// Offset in ticks added to line times before they are shown or sent to the browse
        /// controller, and subtracted from incoming browse times.
        /// </summary>
        private static int _syncOffset = 0;

        /// <summary>
        /// SQL fragment appended with AND to both the inner and the outer WHERE clause of page
        /// queries; an empty string means no filter.
        /// </summary>
        string _filterCondition = "";
        /// <summary>
        /// Filled by InitSqlCondition with a full SELECT and its WHERE clause for the configured
        /// sources.
        /// </summary>
        string _initSqlCondition = "";
        string _orderByFront="";
        /// <summary>
        /// Appended as-is after the WHERE conditions of page queries, both inside the NOT IN
        /// subquery and in the outer query, so it must be a complete ORDER BY clause or empty.
        /// </summary>
        string _orderByBack="";
        /// <summary>
        /// When false, the navigation handlers show the error image instead of moving the current
        /// line.
        /// </summary>
        bool _sortedOnTime=true;
        /// <summary>
        /// Loads the string resources of this assembly and wires both timers to their handlers at
        /// 250 ms. The timers are not enabled here; Start does that.
        /// </summary>
        internal CacheControl(TransactContentHolder contentHolder, TransactPluginBase TransactPluginBase)
        {
            Assembly myAssembly = Assembly.GetExecutingAssembly();
            String myAssemblyName = myAssembly.GetName().Name;

            // The resource base name is the assembly name followed by ".resources.Strings".
            _stringResourceManager = new ResourceManager(myAssemblyName + ".resources.Strings", myAssembly);

            _contentHolder = contentHolder;
            _TransactPluginBase = TransactPluginBase;
            _liveTimer.Elapsed += new ElapsedEventHandler(OnLiveTimedEvent);//delegate to deal with processing live view.
            _liveTimer.Interval = 250;
            _liveTimer.AutoReset = false;

            _statusTimer.Elapsed += new ElapsedEventHandler(OnStatusTimedEvent);//delegate to deal with connectoin status
            _statusTimer.Interval = 250;
            _statusTimer.AutoReset = false;
            
            // Registers this view item so the shared navigation handlers accept events while it is
            // selected.
            _viewItemIds.Add(_contentHolder.ViewItem.Id.ToString());
            _instance = this;
        }

        /// <summary>
        /// Returns null until the first instance is constructed.
        /// </summary>
        public static CacheControl GetInstance()
        {
            return _instance;
        }

        /// <summary>
        /// Subscribes to browse, application-mode, selection and property-change events, then runs
        /// Reload so that the cache and the client exist before either timer fires. The live timer
        /// starts only in live mode, while the status timer always starts.
        /// </summary>
        internal void Start()
        {
            //create delegate that allows goto to receive messages on time change
            _contentHolder.ControllerManager.BrowseController.BrowseTimeChangedEvent += GotoTime;
            _contentHolder.ControllerManager.BrowseController.BrowseBeginEvent += new EventHandler(GotoFirstLine);
            _contentHolder.ControllerManager.BrowseController.BrowseEndEvent += new EventHandler(GotoLastLine);
            _contentHolder.ControllerManager.BrowseController.BrowsePreviousEvent += new EventHandler(GotoPrevious);
            _contentHolder.ControllerManager.BrowseController.BrowseNextEvent +=new EventHandler(GotoNext);
            _contentHolder.ControllerManager.BrowseController.BrowsePreviousSequenceEvent +=new EventHandler(GotoPreviousTransaction);
            _contentHolder.ControllerManager.BrowseController.BrowseNextSequenceEvent += new EventHandler(GotoNextTransaction);


            _contentHolder.ControllerManager.ApplicationController.ApplicationModeChangedEvent += new ApplicationController.ApplicationModeChangedEventHandler(ChangedApplicationMode);
            _contentHolder.ControllerManager.ApplicationController.SelectedViewItemChangedEvent +=new ApplicationController.SelectedViewItemChangedEventHandler(ChangedSelectedViewItem);

            ((ConfigurationItemBase)_contentHolder.ViewItem).PropertyChangedEvent += new EventHandler(ChangedViewItemProperty);

            Reload();

            if (_contentHolder.ControllerManager.ApplicationController.ApplicationMode==ApplicationController.ApplicationModeType.LiveMode)
                _liveTimer.Enabled = true;
            _statusTimer.Enabled = true;
        }

        /// <summary>
        /// Removing handlers with new delegate instances works because delegate equality compares
        /// the target object and the method, not the delegate reference.
        /// </summary>
        public void Stop()
        {
            _contentHolder.ControllerManager.BrowseController.BrowseTimeChangedEvent -= GotoTime;
            _contentHolder.ControllerManager.BrowseController.BrowseBeginEvent -= new EventHandler(GotoFirstLine);
            _contentHolder.ControllerManager.BrowseController.BrowseEndEvent -= new EventHandler(GotoLastLine);
            _contentHolder.ControllerManager.BrowseController.BrowsePreviousEvent -= new EventHandler(GotoPrevious);
            _contentHolder.ControllerManager.BrowseController.BrowseNextEvent -= new EventHandler(GotoNext);
            _contentHolder.ControllerManager.BrowseController.BrowsePreviousSequenceEvent -= new EventHandler(GotoPreviousTransaction);
            _contentHolder.ControllerManager.BrowseController.BrowseNextSequenceEvent -= new EventHandler(GotoNextTransaction);
            _contentHolder.ControllerManager.ApplicationController.ApplicationModeChangedEvent -= new ApplicationController.ApplicationModeChangedEventHandler(ChangedApplicationMode);
            _contentHolder.ControllerManager.ApplicationController.SelectedViewItemChangedEvent -=new ApplicationController.SelectedViewItemChangedEventHandler(ChangedSelectedViewItem);

            ((ConfigurationItemBase)_contentHolder.ViewItem).PropertyChangedEvent -= new EventHandler(ChangedViewItemProperty);


            
            // Elapsed is detached before Close so a last tick cannot reach this object after
            // shutdown.
            _liveTimer.Elapsed -= new ElapsedEventHandler(OnLiveTimedEvent);
            _liveTimer.Enabled = false;
            _liveTimer.Close();

            _statusTimer.Elapsed -= new ElapsedEventHandler(OnStatusTimedEvent);
            _statusTimer.Enabled = false;
            _statusTimer.Close();

            // The client is closed only if Reload ever created one.
            if (_webServiceClient != null)
            {
                _webServiceClient.Close();
            }
        }


        public int PageSize
        {
            get { return _pageSize; }
            set { _pageSize = value; }
        }
        public int LiveLinesCount
        {
            get { return _liveLines; }
        }
        /// <summary>
        /// Variable to get time zone offset,
        /// this variable is used when client time zone is different from server time zone.
        /// </summary>
        public static int SyncOffset
        {
            get {return _syncOffset;}
            set {_syncOffset=value;}
        }
        /// <summary>
        /// Variable to get the buttons event for vertical look and next buttons,this variable is used 
        /// to set the last and frst lines. 
        /// </summary>
        public int ButtonEvent 
        {
            get { return _buttonEvent; }
            set 
            { 
                _buttonEvent = value; 
            }
        }

        /// <summary>
        /// Exposes the shared registration list that the navigation handlers check.
        /// </summary>
        public static List<string> ViewItemIds
        {
            get { return _viewItemIds; }
        }

        public bool Filtering
        {
            get { return _filtering; }
            set { _filtering = value; }
        }
        /// <summary>
        /// Variable to check the list is sorted or not.
        /// Used for GoTO_Line and GoTO_Time fuctionality
        /// </summary>
        public bool SortedOnTime
        {
            get { return _sortedOnTime;}
            set { _sortedOnTime = value;}
        }
        /// <summary>
        /// Data Cache Object, which has the largeset result set,
        /// that is used in a session.
        /// </summary>
        public DataCache Cache
        {
            get { return _cache; }
            set
            {
                _cache = value;
            }
        }

        public int PullSize
        {
            get { return _pullSize; }
            set { _pullSize = value; }
        }

        /// <summary>
        /// Lower-case property over _filterCondition; the text is inserted into SQL unchanged.
        /// </summary>
        public string filterCondition
        {
            get { return _filterCondition; }
            set { _filterCondition = value; }
        }
        /// <summary>
        /// Variable determines for which record type 
        /// borwse is called
        /// </summary>
        public string OrderByFront
        {
            get { return _orderByFront; }
            set { _orderByFront = value; }
        }
        /// <summary>
        /// Variable determines the browse direction
        /// can be either asc or desc 
        /// </summary>
        public string OrderByBack
        {
            get { return _orderByBack; }
            set { _orderByBack = value;}
        }


        /// <summary>
        /// NoServerEvent, NoSourceEvent and ServerEvent are raised only after _connected has been
        /// updated, so handlers see the new state.
        /// </summary>
        public event EventHandler NoServerEvent;
        public event EventHandler NoSourceEvent;
        public event EventHandler ServerEvent;
        public event NewDataEventHandler NewDataEvent;
        public event EventHandler ShowErrorImage;
        public event EventHandler ReloadBrowseModeEvent;
        public event EventHandler ReloadEvent;
        public event EventHandler StartLoadingDataEvent;
        public event EventHandler StopLoadingDataEvent;
        /// <summary>
        /// Carries NewDataEventArgs, whose boolean argument is passed as true after a whole reload
        /// and as false after a move within the cache.
        /// </summary>
        public delegate void NewDataEventHandler(object sender, NewDataEventArgs e);

        /// <summary>
        /// The passed argument is not forwarded; listeners always receive a new EventArgs, and the
        /// same holds for the other raisers below.
        /// </summary>
        public void OnStartLoadingDataEvent(EventArgs e)
        {
            if (StartLoadingDataEvent != null)
            {
                StartLoadingDataEvent(this, new EventArgs());
            }
        }

        public void OnStopLoadingDataEvent(EventArgs e)
        {
            if (StopLoadingDataEvent != null)
            {
                StopLoadingDataEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// Raised only while the application is in browse mode; in any other mode the call does
        /// nothing.
        /// </summary>
        public void OnReloadBrowseModeEvent(EventArgs e)
        {
            if (ReloadBrowseModeEvent != null && _contentHolder.ControllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.BrowseMode)
            {
                ReloadBrowseModeEvent(this, new EventArgs());
            }
        }

        public void OnReloadEvent(EventArgs e)
        {
            if (ReloadEvent != null)
            {
                ReloadEvent(this, new EventArgs());
            }
        }

        /// <summary>
        /// Marks the connection lost before notifying listeners.
        /// </summary>
        public void OnNoServerEvent(EventArgs e)
        {
            _connected = false;
            if (NoServerEvent != null)
            {
                NoServerEvent(this, new EventArgs());
            }
        }
        public void OnNoSourceEvent(EventArgs e)
        {
            _connected = false;
            if (NoSourceEvent != null)
            {
                NoSourceEvent(this, new EventArgs());
            }
        }
        /// <summary>
        /// Marks the connection as up before notifying listeners; OnStatusTimedEvent calls this
        /// once the first state query succeeds after a loss.
        /// </summary>
        public void OnServerEvent(EventArgs e)
        {
            _connected = true;
            if (ServerEvent != null)
            {
                ServerEvent(this, new EventArgs());
            }
        }
        /// <summary>
        /// Returns without notifying when there is no cache or no connection. In browse mode with a
        /// valid current line, it works out the current line's local time, adds the sync offset
        /// and, if the view is visible, playback is stopped and _setBrowseTime is set, moves the
        /// browse controller to that time before raising NewDataEvent.
        /// </summary>
        public void OnNewDataEvent(NewDataEventArgs e)
        {
            if (Cache == null || !_connected)
                return;

            DateTime currentLineTime, lowerTime, higherTime;
            //Lock the data cache reading from the multiple threads
            lock (_cache)
            {
                // The range check also rejects the -1 that GotoFirstLine or updateCurrentLine
                // produce on an empty cache.
                if (_cache.CurrentLine >= 0 && _cache.CurrentLine < _cache.AlertLines.Count && _contentHolder.ControllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.BrowseMode)
                {
                    if (_cache.AlertLines[_cache.CurrentLine] != null && _cache.AlertLines[_cache.CurrentLine].Alert != null)
                    {
                        DateTime ts = _cache.AlertLines[_cache.CurrentLine].Alert.TimeStamp;
                        currentLineTime = _cache.AlertLines[_cache.CurrentLine].Alert.TimeStamp.ToLocalTime();
                    }
                    else
                    {
                        // A line with no alert falls back to the current local time.
                        currentLineTime = DateTime.Now;
                    }

                    if (_cache.CurrentLine + 1 <= _cache.AlertLines.Count - 1 && _cache.AlertLines[_cache.CurrentLine + 1] != null && _cache.AlertLines[_cache.CurrentLine + 1].Alert != null)
                    {
                        DateTime ts = _cache.AlertLines[_cache.CurrentLine + 1].Alert.TimeStamp;
                        higherTime = _cache.AlertLines[_cache.CurrentLine + 1].Alert.TimeStamp.ToLocalTime();
                    }
                    else
                    {
                        // Sentinels mark a missing neighbour at either end of the list.
                        higherTime = DateTime.MaxValue;
                    }

                    if (_cache.CurrentLine - 1 >= 0 && _cache.AlertLines[_cache.CurrentLine - 1] != null && _cache.AlertLines[_cache.CurrentLine - 1].Alert != null)
                    {
                        DateTime ts = _cache.AlertLines[_cache.CurrentLine - 1].Alert.TimeStamp;
                        lowerTime = _cache.AlertLines[_cache.CurrentLine - 1].Alert.TimeStamp.ToLocalTime();
                    }
                    else
                    {
                        lowerTime = DateTime.MinValue;
                    }
                    //change lines time to client time
                    if (_syncOffset != 0)
                    {
                        // The offset is added in ticks; for example, an offset of 36,000,000,000
                        // ticks, one hour, turns 10:00 into 11:00.
                        currentLineTime = new DateTime(currentLineTime.Ticks + CacheControl.SyncOffset);
                        // The sentinels are left as they are, so adding an offset cannot push them
                        // past the DateTime range.
                        higherTime = (higherTime == DateTime.MaxValue) ? higherTime : new DateTime(higherTime.Ticks + CacheControl.SyncOffset);
                        lowerTime = (lowerTime == DateTime.MinValue) ? lowerTime : new DateTime(lowerTime.Ticks + CacheControl.SyncOffset);
                    }

                    if (!_contentHolder.Hidden)
                    {

                        if (_contentHolder.ControllerManager.BrowseController.PlaybackMode == PlaybackModeType.Stop)
                        {
                            if (_setBrowseTime)
                            {
                                _contentHolder.ControllerManager.BrowseController.SetBrowseTime(currentLineTime, false);
                            }
                        }
                    }
                }
            }
            // Listeners are notified after the cache lock is released.
            if (NewDataEvent != null)
            {
                NewDataEvent(this, e);
            }
        }

        public void OnShowErrorImage(EventArgs e)
        {
            if (ShowErrorImage != null)
            {
                ShowErrorImage(this, new EventArgs());
            }
        }

        /// <summary>
        /// Procedure to go to live (get last pulsesize number of records)
        /// </summary>
        public void goLive()
        {
            if (Cache ==null || !_connected)
                return;

            try
            {
                AlertLine[] lines = GetLiveLines();

                lock (_cache)
                {
                    _cache.AlertLines.Clear();
                    _cache.AlertLines.AddRange(lines);

                    _cache.CurrentLine = 0;
                    _cache.CacheStart = 0;
                }
            }
            catch
            {
            }
            OnNewDataEvent(new NewDataEventArgs(true));
        }

        /// <summary>
        /// Procedure to select a page containing the line that currently is marked
        /// </summary>
        public void UpdatePage(int pageNumber)
        {
            try
            {
                GotoDbLineNumber(pageNumber);
            }
            catch { }
        }
        /// <summary>
        /// Procedure to update page after a filter criteria change
        /// </summary>
        public void FilterDataUpdate()
        {
            try
            {
                GotoDbLineNumber(0);
            }
            catch { }
        }
        /// <summary>
        /// Procedure called when browse time changed.
        /// </summary>
        /// <param name="from"></param>
        /// <param name="args"></param>
        public void GotoTime(object from, TimeEventArgs args)
        {
            _setBrowseTime = false;
            try
            {
                DateTime time = args.Time;
                if (time.ToUniversalTime() != _cache.AlertLines[_cache.CurrentLine].Alert.TimeStamp.ToUniversalTime())
                {
                    // The private overload expects UTC and removes the sync offset itself.
                    GotoTime(args.Time.ToUniversalTime());
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Function fired to stop the data load
        /// </summary>
        public void StopDataLoad()
        {
            _newFilterId++;
            OnStopLoadingDataEvent(new EventArgs());
        }
        
        /// <summary>
        ///  Procedure to select the page with the page number specified
        /// </summary>
        /// <param name="pageNumber"></param>
        public void GotoDbLineNumber(int pageNumber)
        {
            if (_collectThread != null)
            {
                lock (_cache)
                {
                    // The abort is issued while this thread holds the cache lock, so at that
                    // moment the old thread cannot be inside a lock(_cache) block.
                    _collectThread.Abort();
                }
            }
            _collectThread = new System.Threading.Thread(new System.Threading.ParameterizedThreadStart(GotoDbLineNumberThread));
            _newFilterId++;
            // GotoDbLineNumberThread unpacks the object array by position: page, filter, id.
            _collectThread.Start(new object[] { pageNumber, _filterCondition, _newFilterId });
        }
        /// <summary>
        /// Sends the current line's local time plus the sync offset to the browse controller, but
        /// only when that line has an alert and the controller manager exists.
        /// </summary>
        private void SetBrowseTime()
        {
            if (_cache.AlertLines[_cache.CurrentLine] != null && _cache.AlertLines[_cache.CurrentLine].Alert != null)
            {
                DateTime ts = _cache.AlertLines[_cache.CurrentLine].Alert.TimeStamp;
                DateTime currentLineTime = _cache.AlertLines[_cache.CurrentLine].Alert.TimeStamp.ToLocalTime();
                if (_syncOffset != 0)
                {
                    currentLineTime = new DateTime(currentLineTime.Ticks + CacheControl.SyncOffset);
                }
                if (_contentHolder != null && _contentHolder.ControllerManager != null)
                {
                    _contentHolder.ControllerManager.BrowseController.SetBrowseTime(currentLineTime, false);
                }
            }
        }

        /// <summary>
        /// Runs on the collection thread. It converts the page number to a row offset (page 2 with
        /// page size 100 gives 200), fetches rows, and writes them into the cache only if no newer
        /// request has started.
        /// </summary>
        private void GotoDbLineNumberThread(object param)
        {
            OnStartLoadingDataEvent(new EventArgs());
            object[] parameter = param as object[];
            int pageNumber = (int)parameter[0];
            int lineNumber = pageNumber * _pageSize;
            string filtercondition = (string)parameter[1];
            int id = (int)parameter[2];
            // Returns after the start event has already been raised, so in this case no stop event
            // follows.
            if (_cache == null || !_connected)
                return;
            _setBrowseTime = true;
            AlertLine[] lines = new AlertLine[0];
            try
            {
                lines = getLinesFromDbLineNumber(lineNumber, filtercondition, id);
            }
            catch { }

            // A mismatch means GotoDbLineNumber or StopDataLoad ran since this thread started, so
            // the rows are dropped.
            if (_newFilterId == id)
            {
                lock (_cache)
                {
                    _cache.AlertLines.Clear();
                    _cache.AlertLines.AddRange(lines);

                    // After a page load the newest line of the page is selected and the page
                    // number is recorded on the cache.
                    _cache.CurrentLine = 0;
                    _cache.CacheStart = 0;
                    _cache.CurrentPage = pageNumber;
                }
                OnNewDataEvent(new NewDataEventArgs(true));
                OnStopLoadingDataEvent(new EventArgs());
            }
        }
        /// <summary>
        /// The extended begin browse mode with filter conditiona and id check to filter out any late
        /// Coming data from previous searches
        /// </summary>
        /// <param name="lineNumber"></param>
        /// <param name="filtercondition"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        private AlertLine[] getLinesFromDbLineNumber(int lineNumber, string filtercondition, int id)
        {
            int curLine = lineNumber;
            // Negative offsets are treated as 0.
            if (lineNumber < 0)
            {
                curLine = 0;
            }

            List<AlertLine> alertLines = new List<AlertLine>();

            int counter = 0;
            try
            {

                bool communicationError = false;

                int nextPageSize = _pullSize;
                bool continueQuery = true;
                // Example with a pull size of 100: a request for 100 fails, the retry for 50
                // succeeds (count 50, offset +50), the next 50 succeeds (count 100), and the loop
                // ends because 100 + 50 exceeds 100.
                while (counter + nextPageSize <= _pullSize && continueQuery != false)
                {
                    string sql = string.Format("SELECT TOP {0} TRANSACTION_LINES.id, TRANSACTION_LINES.LineNumber, TRANSACTION_LINES.LineTime, TRANSACTION_LINES.TransactionId, GenericXmlInfo.Xml "
                                            + " FROM [TRANSACTION_LINES], GenericXmlInfo"
                                            + " WHERE TRANSACTION_LINES.id NOT IN ( select TOP {1} TRANSACTION_LINES.id"
                                            + " FROM [TRANSACTION_LINES], GenericXmlInfo ", nextPageSize, curLine);
                    sql += initSqlWhereCondition(true);
                    if (_filterCondition != "")
                    {
                        sql += " AND " + filterCondition;
                    }
                    // Closes the subquery after ordering it, so the rows it skips follow the same
                    // order as the outer query.
                    sql += _orderByBack + ") AND ";
                    sql += initSqlWhereCondition(false);
                    if (_filterCondition != "")
                    {
                        sql += " AND " + filterCondition;
                    }
                    sql += _orderByBack;
                    communicationError = false;
                    string data = "";
                    try
                    {
                        // Checked before every request so a superseded load stops fetching as soon
                        // as possible.
                        if (id == _newFilterId)
                        {
                            data = _webServiceClient.GetData(_TransactPluginBase.Token, sql, nextPageSize);
                        }
                        else
                        {
                            return alertLines.ToArray();
                        }
                    }
                    catch (EndpointNotFoundException) 
                    {
                        break;
                    }
                    catch (System.ServiceModel.CommunicationException) 
                    {
                        communicationError = true;
                        // Halving from 100 goes 50, 25, 12, 6, 3, 1, 0; at 0 the loop ends.
                        nextPageSize = nextPageSize/2;
                    }
                    catch
                    {
                        break;
                    }

                    if (nextPageSize < 1)
                    {
                        continueQuery = false;
                    }

                    if (!communicationError)
                    {
                        counter += nextPageSize;
                        curLine += nextPageSize;
                        // setLines appends to the shared list, so its count includes earlier
                        // chunks.
                        setLines(data, ref alertLines);

                        // Compares the accumulated count with the chunk size; fewer rows than that
                        // means the source ran out.
                        if (alertLines.Count < nextPageSize)
                        {
                            continueQuery = false;
                        }
                    }
                }
                return alertLines.ToArray();

            }
            catch
            {
                return alertLines.ToArray();
            }
        }

        /// <summary>
        /// Method to go to the first line
        /// </summary>
        /// <param name="from"></param>
        /// <param name="args"></param>
        private void GotoFirstLine(object from, EventArgs args)
        {
            if (SortedOnTime)
            {
                if (_contentHolder.ControllerManager.ApplicationController.SelectedViewItem != null)
                {
                    if (_viewItemIds.Contains(_contentHolder.ControllerManager.ApplicationController.SelectedViewItem.Id.ToString()))
                    {
                        _setBrowseTime = true;
                        lock (this)
                        {
                            _cache.CurrentLine = _cache.AlertLines.Count - 1;
                        }
                        OnNewDataEvent(new NewDataEventArgs(false));
                    }
                }

            }
            else
            {
                OnShowErrorImage(new System.EventArgs());

            }
        }
        /// <summary>
        /// Method to got to the last line
        /// </summary>
        /// <param name="from"></param>
        /// <param name="args"></param>
        private void GotoLastLine(object from, EventArgs args)
        {
            if (SortedOnTime)
            {
                if (_contentHolder.ControllerManager.ApplicationController.SelectedViewItem != null)
                {
                    if (_viewItemIds.Contains(_contentHolder.ControllerManager.ApplicationController.SelectedViewItem.Id.ToString()))
                    {
                        _setBrowseTime = true;
                        lock (this)
                        {
                            _cache.CurrentLine = 0;
                        }
                        OnNewDataEvent(new NewDataEventArgs(false));
                    }
                }
            }
            else
            {
                OnShowErrorImage(new EventArgs());
                
            }
        }

        /// <summary>
        /// Moves one line back in time by increasing the index, capped at the last index. When the
        /// sender's exact type is BrowseController, the move is ignored unless connected, a cache
        /// exists and playback is stopped. Other senders, such as GotoPreviousTransaction, skip
        /// that check.
        /// </summary>
        private void GotoPrevious(object from, EventArgs args)
        {
            if (SortedOnTime)
            {
                if (_contentHolder.ControllerManager.ApplicationController.SelectedViewItem != null)
                {
                    if (_viewItemIds.Contains(_contentHolder.ControllerManager.ApplicationController.SelectedViewItem.Id.ToString()))
                    {
                        if (from.GetType() == typeof(BrowseController))
                        {
                            BrowseController controller = (BrowseController)from;
                            _setBrowseTime = true;
                            if (_cache == null || !_connected || controller.PlaybackMode != PlaybackModeType.Stop)
                                return;
                        }

                        lock (_cache)
                        {
                           
                                _cache.CurrentLine++;
                                if (_cache.CurrentLine > _cache.AlertLines.Count - 1)
                                {
                                    _cache.CurrentLine = _cache.AlertLines.Count - 1;
                                }
                           
                        }
                        OnNewDataEvent(new NewDataEventArgs(false));
                    }
                }
            }
            else
            {
                OnShowErrorImage(new EventArgs());
                
            }
        }

        /// <summary>
        /// Moves one line forward in time by decreasing the index, stopping at 0. It returns early
        /// without a cache or connection, whoever the sender is.
        /// </summary>
        private void GotoNext(object from, EventArgs args)
        {
            if (SortedOnTime)
            {
                if (_contentHolder.ControllerManager.ApplicationController.SelectedViewItem != null)
                {
                    if (_viewItemIds.Contains(_contentHolder.ControllerManager.ApplicationController.SelectedViewItem.Id.ToString()))
                    {
                        _setBrowseTime = true;
                        if (_cache == null || !_connected)
                            return;

                        lock (_cache)
                        {
                           
                                _cache.CurrentLine--;
                                if (_cache.CurrentLine < 0)
                                {
                                    _cache.CurrentLine = 0;
                                }
                            
                        }

                        OnNewDataEvent(new NewDataEventArgs(false));
                    }
                }
            }
            else
            {
                OnShowErrorImage(new EventArgs());
                
            }
        }

        /// <summary>
        /// Passes this as sender, so the BrowseController-only playback check in GotoPrevious does
        /// not apply.
        /// </summary>
        public void GotoPreviousTransaction(object from, EventArgs args)
        {
            this.GotoPrevious(this, new EventArgs());
        }

        public void GotoNextTransaction(object from, EventArgs args)
        {
            this.GotoNext(this, new EventArgs());
        }

        /// <summary>
        /// Browse mode stops live polling and refreshes listeners. Live mode restarts polling only
        /// when a cache exists. Other modes are ignored.
        /// </summary>
        public void ChangedApplicationMode(object from, ApplicationController.ApplicationModeChangedEventArgs args)
        {
            switch (args.ApplicationMode)
            {
                case ApplicationController.ApplicationModeType.BrowseMode:
                    // A live tick already in progress re-enables the timer only if the mode is
                    // still live, so the switch to browse mode holds.
                    _liveTimer.Enabled = false;
                    {
                        OnNewDataEvent(new NewDataEventArgs(true));
                    }
                    break;
                case ApplicationController.ApplicationModeType.LiveMode:
                    if (_cache != null)
                    {
                        _liveTimer.Enabled = true;
                    }
                    break;
            }
        }

        /// <summary>
        /// When this view item becomes the selected one, repositions the cache to the controller's
        /// current browse time and notifies listeners.
        /// </summary>
        public void ChangedSelectedViewItem(object from, ApplicationController.SelectedViewItemChangedEventArgs args)
        {
            if (args.ViewItem != null && args.ViewItem.Id == _contentHolder.ViewItem.Id && _cache != null && _connected)
            {
                lock (_cache)
                {
                    if (SetCacheToTime(_contentHolder.ControllerManager.BrowseController.BrowseTime.ToUniversalTime()))
                        OnNewDataEvent(new NewDataEventArgs(true));
                }
            }
        }

        /// <summary>
        /// Any property change of the view item, such as a source selection, rebuilds the cache
        /// through Reload.
        /// </summary>
        public void ChangedViewItemProperty(object from, EventArgs args)
        {
            Reload();
        }

        public void GotoPreviousMatch(object from, EventArgs args)
        {
        }
        /// <summary>
        /// method to get new line id
        /// </summary>
        /// <returns></returns>
        public int GetNewLineId()
        {
            AlertLine[] lines = GetLiveLines();
            int newLineId = -1;
            if (lines.Length > 0)
            {
                newLineId = lines[0].LineId;
            }
            return newLineId;
        }

        /// <summary>
        /// Collects distinct values of one XML node across the configured sources, page by page.
        /// Each round asks only for values greater than the last value received, and the loop ends
        /// when a round returns fewer rows than requested. A CommunicationException halves the page
        /// size; endpoint or other errors return what was collected.
        /// </summary>
        public List<object> getFilterDropDown(string node, Type type)
        {
            List<object> dropDownValues = new List<object>();
            try
            {
                bool commError = false;
                bool isResultCompleted = false;
                int pageSize = 10000, tableSize=0;
                object minValue = "";
                // Only string and uint get a cast type and starting minimum; any other type leaves
                // the cast empty and the minimum as an empty string.
                string castType = "";
                if (type == typeof(string))
                {
                    minValue = "";
                    castType = "varchar(max)";
                }
                else if(type == typeof(uint)){
                    minValue = 0;
                    castType = "int";
                }
                while(!isResultCompleted){
                    commError = false;
                    // The [1] index makes the XQuery value() call return at most one node value
                    // per row.
                    string sql = string.Format("SELECT DISTINCT Xml.value(' {0}[1]','{1}') AS DropDownValue FROM [TRANSACTION_LINES], GenericXmlInfo ", node, castType);
                    string data = "";
                    sql+=initSqlWhereCondition(true);
                    if (type == typeof(string))
                    {
                        // For strings, rows whose value is the text 'NULL' are excluded.
                        sql += String.Format(" AND GenericXmlInfo.Xml.value(' {0}[1]', '{1}') != 'NULL' ", node, castType);
                    }
                    
                    // Single quotes in the previous value are doubled so it stays inside the SQL
                    // string literal.
                    sql += String.Format(" AND GenericXmlInfo.Xml.value(' {0}[1]', '{1}') > '{2}' ", node, castType, minValue.ToString().Replace("'", "''"));
                    
                    try
                    {
                        data = _webServiceClient.GetData(_TransactPluginBase.Token, sql, pageSize);
                    }
                    catch (EndpointNotFoundException) { break; }
                    catch (System.ServiceModel.CommunicationException) { commError = true; pageSize = pageSize / 2; }
                    catch { break; }

                    if (pageSize < 1)
                    {
                        break;
                    }

                    if (!commError)
                    {
                        // The row count returned by setDropDownValues, not the list length,
                        // decides whether another page is needed.
                        tableSize = setDropDownValues(data, ref dropDownValues);
                        if (dropDownValues.Count > 0)
                        {
                            // The last value received becomes the lower bound for the next round.
                            minValue = dropDownValues[dropDownValues.Count - 1];
                        }

                        if (tableSize < pageSize){
                            isResultCompleted = true;
                        }
                    }
                    
                }
            }
            catch { }

            return dropDownValues;
        }
        public void GotoNextMatch(object from, EventArgs args)
        {
        }

        /// <summary>
        /// Selects a line chosen in the UI and clamps it to the list. With 5 lines, 9 becomes 4 and
        /// -3 becomes 0; with an empty list any value that is not negative becomes -1.
        /// </summary>
        public void updateCurrentLine(int selectedLine)
        {
            _setBrowseTime = true;
            lock (_cache)
            {
                _cache.CurrentLine = selectedLine;
                if (selectedLine < 0)
                {
                    _cache.CurrentLine = 0;
                }
                else if (selectedLine >= _cache.AlertLines.Count)
                {
                    _cache.CurrentLine = _cache.AlertLines.Count - 1;
                }

            }
            OnNewDataEvent(new NewDataEventArgs(false));
        }

        /// <summary>
        /// Rebuilds the cache and the web-service client when the configured sources change. It
        /// also creates an empty cache when there is none or no source is configured, and it
        /// notifies listeners when only the number of sources differs.
        /// </summary>
        private void Reload()
        {
            //This method cloud be called when the plugin property settings dialog is closed and when browse mode should change
            TransactViewItem transactViewItem = _contentHolder.ViewItem as TransactViewItem;

            if (_cache == null || transactViewItem.SourceIds.Count == 0)
            {
                _cache = new DataCache();
            }

            // A rebuild needs at least one source, matching id and name counts, and a source list
            // that differs from the cache's in count or order.
            if (transactViewItem.SourceIds.Count > 0 && transactViewItem.SourceIds.Count == transactViewItem.SourceNames.Count && SourcesChanged(transactViewItem))
            {
                _cache = new DataCache();
                List<string> currentUrls = new List<string>();
                for (int sourceIndex = 0; sourceIndex < transactViewItem.SourceIds.Count; sourceIndex++)
                {
                    // Empty GUID entries are skipped entirely, both for the client and for the
                    // cache's source lists.
                    if (transactViewItem.SourceIds[sourceIndex] != Guid.Empty && transactViewItem.SourceNames.Count > sourceIndex)
                    {
                        // Cleared so the status poll that follows has to confirm the connection
                        // again.
                        _connected = false;
                        string currentUrl = _TransactPluginBase.GetSourceUrl(transactViewItem.SourceIds[sourceIndex]);
                        // Each distinct URL replaces the single client field, so when sources
                        // resolve to several URLs the client for the last new URL is the one kept.
                        if (currentUrl != "" && !currentUrls.Contains(currentUrl) )
                        {
                            currentUrls.Add(currentUrl);
                            EndpointAddress endpointAddress = new EndpointAddress(currentUrl);
                            BasicHttpBinding wsTransactBinding = new BasicHttpBinding();
                            wsTransactBinding.MaxReceivedMessageSize = 2097152;
                            wsTransactBinding.ReaderQuotas.MaxStringContentLength = 2097152;
                            // With these timeouts set to TimeSpan.MaxValue, sends, receives and
                            // opens wait indefinitely instead of failing on time.
                            wsTransactBinding.SendTimeout = TimeSpan.MaxValue;
                            wsTransactBinding.ReceiveTimeout = TimeSpan.MaxValue;
                            wsTransactBinding.OpenTimeout = TimeSpan.MaxValue;
                            if (_webServiceClient != null)
                            {
                                _webServiceClient.Close();
                            }
                            _webServiceClient = new TransactWebServiceClient(wsTransactBinding, endpointAddress);
                        }
                        // The source is recorded in the cache even when its URL is empty, so
                        // status polling still queries it.
                        _cache.SourceIds.Add(transactViewItem.SourceIds[sourceIndex]);
                        _cache.SourceNames.Add(transactViewItem.SourceNames[sourceIndex]);
                    }
                }
                OnReloadEvent(new EventArgs());
                // Polls source state at once instead of waiting for the timer; because the handler
                // ends by enabling the status timer, this also starts status polling.
                OnStatusTimedEvent(null, null);

                if (_contentHolder.ControllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.LiveMode)
                {
                    _liveTimer.Enabled = true;
                    goLive();
                }
            }
            else if (_cache.SourceIds.Count != transactViewItem.SourceIds.Count)
            {
                OnReloadEvent(new EventArgs());
            }
        }

        /// <summary>
        /// Compares the cache's source ids with the view item's in order, so the same ids in a
        /// different order also count as a change.
        /// </summary>
        private bool SourcesChanged(TransactViewItem transactViewItem)
        {
            if (_cache.SourceIds.Count != transactViewItem.SourceIds.Count)
                return true;
            for (int i = 0; i < _cache.SourceIds.Count; i++)
            {
                if (!_cache.SourceIds[i].Equals(transactViewItem.SourceIds[i]))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Takes a UTC browse time, removes the sync offset, and moves the cache to it when this
        /// view item is selected. Without a cache, connection or time sorting it returns; if
        /// unsorted while playback runs, it shows the error image first.
        /// </summary>
        private void GotoTime(DateTime time)
        {
            time -=new TimeSpan(_syncOffset);
            if(_contentHolder.ControllerManager.ApplicationController.SelectedViewItem!=null)
            {
                if (_viewItemIds.Contains(_contentHolder.ControllerManager.ApplicationController.SelectedViewItem.Id.ToString()))
                {
                    if ( _cache == null || !_connected || !SortedOnTime)
                    {
                        if (!SortedOnTime && _contentHolder.ControllerManager.BrowseController.PlaybackMode != PlaybackModeType.Stop)
                        {
                            OnShowErrorImage(new System.EventArgs());
                            
                        }
                        return;
                    }

                    // Monitor locks are re-entrant, so OnNewDataEvent can lock the cache again on
                    // this thread while this lock is held.
                    lock (_cache)
                    {
                        SetCacheToTime(time);
                        OnNewDataEvent(new NewDataEventArgs(false));
                    }
                }
            }
        }


        /// <summary>
        /// Returns false for an empty cache or an id outside the range bounded by the first and
        /// last entries' ids; otherwise it searches linearly for an equal id and selects it.
        /// </summary>
        private bool SetCacheToLine(AlertLine line)
        {
            lock (_cache)
            {
                if (_cache.AlertLines.Count == 0 || line.LineId < _cache.AlertLines[0].LineId || line.LineId> _cache.AlertLines[_cache.AlertLines.Count-1].LineId)
                {
                    return false;
                }
                for (int index = 0; index < _cache.AlertLines.Count; index++)
                {
                    if (_cache.AlertLines[index].LineId==line.LineId)
                    {
                        _cache.CurrentLine = index;
                        return true;
                    }
                }
            }
            return false;

        }
        
        /// <summary>
        /// Selects the line at or just before the given UTC time in the newest-first list. For
        /// lines at 10:05, 10:03 and 10:01, the time 10:04 selects index 1, 10:06 selects 0 and
        /// 10:00 selects 2. An empty cache selects 0. It returns true on every path.
        /// </summary>
        private bool SetCacheToTime(DateTime time)
        {
            lock (_cache)
            {
                if (_cache.AlertLines.Count == 0 || time > _cache.AlertLines[0].Alert.TimeStamp.ToUniversalTime())
                {
                    _cache.CurrentLine = 0;
                    return true;
                }
                if (time < _cache.AlertLines[_cache.AlertLines.Count - 1].Alert.TimeStamp.ToUniversalTime())
                {
                    _cache.CurrentLine = _cache.AlertLines.Count - 1;
                    return true;
                }

                //the items in the list are sorted by time (descending)
                for (int index = 0; index < _cache.AlertLines.Count; index++)
                {
                    // The first timestamp older than the target is the nearest line at or before
                    // it, because the lines get older as the index grows.
                    if (_cache.AlertLines[index].Alert.TimeStamp.ToUniversalTime() < time)
                    {
                        _cache.CurrentLine = index;
                        return true;
                    }
                    else
                        if (_cache.AlertLines[index].Alert.TimeStamp.ToUniversalTime() == time)
                        {
                            _cache.CurrentLine = index;
                            return true;
                        }
                }
                if (_cache.CurrentLine == -1)
                {
                    _cache.CurrentLine = 0;
                }
                return true;
                
            }
        }

        /// <summary>
        /// Maps service exceptions to UI reactions: a timeout shows a message box, a
        /// WSTransactFault is ignored, other faults and communication errors mark the server as
        /// lost, and anything else is rethrown. The typed fault must be tested before
        /// FaultException, and FaultException before CommunicationException, because each derives
        /// from the next.
        /// </summary>
        private void HandleSOAPException(Exception e)
        {
            if (e is TimeoutException)
            {
                MessageBox.Show(_stringResourceManager.GetString("TimeOut"), _stringResourceManager.GetString("ServerCommandFailed"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            else if (e is FaultException<VideoOS.Transact.Webservice.WSTransactFault>)
            {
                return;
            }
            else if (e is System.ServiceModel.FaultException)
            {
                OnNoServerEvent(new EventArgs());
            }
            else if (e is System.ServiceModel.CommunicationException)
            {
                OnNoServerEvent(new EventArgs());
            }
            else
            {
                throw (e);
            }
        }

        /// <summary>
        /// Produces the join between TRANSACTION_LINES and GenericXmlInfo followed by the source
        /// filter, with a leading WHERE only when w is true. For sources A and B it yields "WHERE
        /// TRANSACTION_LINES.id = GenericXmlInfo.TransactionLineId AND ( SourceId = 'A' OR SourceId
        /// = 'B' )".
        /// </summary>
        private string initSqlWhereCondition(bool w)
        {
            string filterCondition = "";
            if (w)
            {
                filterCondition += " WHERE ";
            }
            filterCondition += " TRANSACTION_LINES.id = GenericXmlInfo.TransactionLineId" + "\tAND ";
            filterCondition += initSqlSourceCondition();
            return filterCondition;
        }
        /// <summary>
        /// Builds a parenthesised OR list of SourceId comparisons from the cache under its lock;
        /// with no cache it returns an empty string.
        /// </summary>
        private string initSqlSourceCondition()
        {
            string filterCondition = "";
            if (_cache != null)
            {
                filterCondition += " ( ";
                lock (_cache)
                {
                    for (int i = 0; i < _cache.SourceIds.Count; i++)
                    {
                        filterCondition += "SourceId = '" + _cache.SourceIds[i].ToString() + "'";
                        if (i != _cache.SourceIds.Count - 1)
                            filterCondition += " OR ";
                    }
                }
                filterCondition += " ) ";
            }
            return filterCondition;
        }
        /// <summary>
        /// Stores a full SELECT over the joined tables plus the WHERE clause for the current
        /// sources in _initSqlCondition.
        /// </summary>
        private void InitSqlCondition()
        {
            string filterCondition = initSqlWhereCondition(true);

            _initSqlCondition = String.Format("SELECT TRANSACTION_LINES.id, TRANSACTION_LINES.LineNumber, TRANSACTION_LINES.LineTime, TRANSACTION_LINES.TransactionId, GenericXmlInfo.Xml "
                                            + " FROM [TRANSACTION_LINES], GenericXmlInfo")
                                            + filterCondition;
        }
        /// <summary>
        /// Appends the DropDownValue text of every NewDataSet/Table1 row and returns the number of
        /// rows. If parsing fails before the rows are selected it returns 0, and a failure inside
        /// the loop returns the full row count while keeping the values already added.
        /// </summary>
        private int setDropDownValues(string data, ref List<object> list)
        {
            int tableSize = 0;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(data);
                XmlNodeList records = doc.SelectNodes("NewDataSet/Table1");
                System.Globalization.CultureInfo cultureInfo = new System.Globalization.CultureInfo("en-US", true);
                tableSize = records.Count;
                foreach (XmlElement record in records)
                {
                    XmlNode sortDropDownValue = record.SelectSingleNode("DropDownValue");
                    list.Add(sortDropDownValue.InnerText);
                }
            }
            catch { return tableSize; }

            return tableSize;

        }

        /// <summary>
        /// Converts each NewDataSet/Table1 row into an AlertLine with its ids, line number,
        /// timestamp and an alert deserialized from the Xml column. The first row that fails stops
        /// parsing, and rows added before it stay in the list.
        /// </summary>
        private void setLines(string data, ref List<AlertLine> list)
        {
            try
            {
                AlertSerializer serializer = new AlertSerializer();
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(data);
                XmlNodeList records = doc.SelectNodes("NewDataSet/Table1");
                System.Globalization.CultureInfo cultureInfo = new System.Globalization.CultureInfo("en-US", true);
                foreach (XmlElement record in records)
                {
                    AlertLine line = new AlertLine();

                    XmlNode lineId = record.SelectSingleNode("id");
                    line.LineId = Convert.ToInt32(lineId.InnerText);
                    XmlNode transactionId = record.SelectSingleNode("TransactionId");
                    line.TransactionId = Convert.ToInt32(transactionId.InnerText);
                    XmlNode lineNumber = record.SelectSingleNode("LineNumber");
                    line.LineNumber = Convert.ToInt32(lineNumber.InnerText);

                    XmlNode lineTime = record.SelectSingleNode("LineTime");

                    line.TimeStamp = DateTime.Parse(lineTime.InnerXml);

                    XmlNode xml = record.SelectSingleNode("Xml");

                    line.Alert = serializer.Deserialize(xml.InnerText);

                    // The DateTime(long) constructor yields an Unspecified Kind, so timestamps
                    // with zero milliseconds lose whatever Kind DateTime.Parse gave them.
                    if (line.TimeStamp.Millisecond == 0)
                    {
                        line.TimeStamp = new DateTime(line.TimeStamp.Ticks);
                    }
                    list.Add(line);
                }
            }
            catch { }
        }

        /// <summary>
        /// Fetches up to 50 of the newest lines, ordered by LineTime descending, for the configured
        /// sources. After a partial chunk, each further request adds a condition for ids below the
        /// last id received, so chunks continue where the previous one ended. A
        /// CommunicationException halves the chunk size; other errors return what was gathered.
        /// </summary>
        private AlertLine[] GetLiveLines()
        {
            string sql = String.Format("SELECT TOP {0} TRANSACTION_LINES.id, TRANSACTION_LINES.LineNumber, TRANSACTION_LINES.LineTime, TRANSACTION_LINES.TransactionId, GenericXmlInfo.Xml "
                                        + " FROM [TRANSACTION_LINES], GenericXmlInfo", _liveLines);
            InitSqlCondition();
            string data = "";

            List<AlertLine> alertLines = new List<AlertLine>();

            int counter = 0;
            string whereCondition = " WHERE TRANSACTION_LINES.id = GenericXmlInfo.TransactionLineId" + " AND " + initSqlSourceCondition();
            try
            {
                bool communicationError = false;

                int nextPageSize = 50;
                // A first request for 50 that succeeds ends the loop. If it fails, 25 rows are
                // fetched and then 25 older ones, and a chunk size of 0 stops the loop.
                while (counter + nextPageSize <= 50 && nextPageSize != 0)
                {
                    string sql2 = "";
                    if (alertLines.Count != 0)
                    {
                        int endLineId = alertLines[alertLines.Count - 1].LineId;
                        // The conditions accumulate across iterations; each new bound is lower
                        // than the previous ones, so the newest one is the one that limits the
                        // rows.
                        whereCondition += String.Format(" AND TRANSACTION_LINES.id < {0} ", endLineId);
                    }

                    sql2 = sql + whereCondition + " ORDER BY TRANSACTION_LINES.LineTime DESC ";

                    communicationError = false;
                    try
                    {
                        data = _webServiceClient.GetData(_TransactPluginBase.Token, sql2, nextPageSize);

                    }
                    catch (EndpointNotFoundException) { break; }
                    catch (System.ServiceModel.CommunicationException) {                           
                        communicationError = true;
                        nextPageSize = nextPageSize / 2; }
                    catch { break; }

                    if (!communicationError)
                    {
                        counter += nextPageSize;
                        setLines(data, ref alertLines);
                    }
                }
                return alertLines.ToArray();

            }
            catch
            {
                return alertLines.ToArray();
            }
        }

        /// <summary>
        /// Formats a time as year, month and day run together, then hours, minutes and seconds with
        /// colons and three-digit milliseconds; the D2 format on the year still prints all four
        /// digits.
        /// </summary>
        string DateTimeToSQL(DateTime time)
        {
            return string.Format("{0}{1}{2} {3}:{4}:{5}.{6}", time.Year.ToString("D2"), time.Month.ToString("D2"), time.Day.ToString("D2"), time.Hour.ToString("D2"), time.Minute.ToString("D2"), time.Second.ToString("D2"), time.Millisecond.ToString("D3"));
        }

        internal void GotoLineSearch(WSTransactLine line)
        {
        }

        /// <summary>
        /// Method to get search matches
        /// </summary>
        /// <param name="count">
        /// Count
        /// </param>
        /// <param name="forward">
        /// Forward
        /// </param>
        /// <returns>
        /// Search matches
        /// </returns>
        internal List<WSTransactLine> GetSearchMatches(int count, bool forward)
        {
            List<WSTransactLine> result = new List<WSTransactLine>();
            try
            {
                string sql = "SELECT id, TransactionId, LineNumber, LineTime, ReceiptText FROM TRANSACTION_LINES WHERE (";
                lock (_cache)
                {
                    bool first = true;
                    foreach (SearchPattern searchPattern in _cache.SearchPatterns)
                    {
                        if (!first)
                        {
                            sql += " OR ";
                        }
                        first = false;
                        sql += "ReceiptText ";
                        if (searchPattern.CaseSensetive)
                        {
                            // The case-sensitive collation applies only to the pattern that
                            // follows it, so patterns can mix case-sensitive and case-insensitive
                            // matching.
                            sql += "COLLATE SQL_Latin1_General_CP1_CS_AS ";
                        }
                        sql += searchPattern.SQLPattern;
                    }
                }

                sql += ") AND SourceId = '" + _cache.SourceId.ToString() + "' AND id ";
                if (forward)
                {
                    sql += ">=";
                }
                else
                {
                    sql += "<=";
                }
                // The current line's id is the start of the range, so the current line itself can
                // be the first match.
                sql += " '" + _cache.AlertLines[_cache.CurrentLine].LineId + "' ORDER BY id";
                if (!forward)
                {
                    sql += " DESC";
                }

                string data = "";
                try
                {
                    data = _webServiceClient.GetData(_TransactPluginBase.Token, sql, count);
                }
                catch (Exception ex)
                {
                    HandleSOAPException(ex);
                    return result;
                }
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(data);
                XmlNodeList records = doc.SelectNodes("NewDataSet/Table1");
                System.Globalization.CultureInfo cultureInfo = new System.Globalization.CultureInfo("en-US", true);
                foreach (XmlElement record in records)
                {
                    WSTransactLine line = new WSTransactLine();
                    XmlNode lineId = record.SelectSingleNode("id");
                    line.LineId = Convert.ToInt32(lineId.InnerText);
                    XmlNode transactionId = record.SelectSingleNode("TransactionId");
                    line.TransactionId = Convert.ToInt32(transactionId.InnerText);
                    XmlNode lineNumber = record.SelectSingleNode("LineNumber");
                    line.LineNumber = Convert.ToInt32(lineNumber.InnerText);

                    XmlNode lineTime = record.SelectSingleNode("LineTime");
                    line.TimeStamp = DateTime.Parse(lineTime.InnerXml);

                    XmlNode xml = record.SelectSingleNode("ReceiptText");
                    line.Text = xml.InnerText;
                    result.Add(line);
                }

                return result;
            }
            catch
            {
                return result;
            }
        }
        /// <summary>
        /// Runs on a timer thread. While connected and in live mode it replaces the cache with the
        /// newest lines, selects the newest and notifies listeners. It re-enables the timer only on
        /// that path, so polling pauses until Reload or a switch to live mode enables it again.
        /// </summary>
        private void OnLiveTimedEvent(Object source, ElapsedEventArgs e)
        {
            if (_connected)
            {
                if (_contentHolder.ControllerManager.ApplicationController.ApplicationMode == ApplicationController.ApplicationModeType.LiveMode)
                {
                    try
                    {
                        AlertLine[] lines = GetLiveLines();

                        lock (_cache)
                        {
                            _cache.AlertLines.Clear();
                            _cache.AlertLines.AddRange(lines);

                            _cache.CurrentLine = 0;
                            _cache.CacheStart = 0;
                        }
                        OnNewDataEvent(new NewDataEventArgs(true));
                    }
                    catch { }

                    _liveTimer.Enabled = true;
                }
            }
        }

        /// <summary>
        /// For each cached source, queries its state and stores it by index; it raises NewDataEvent
        /// when a state is first seen or changes and ServerEvent when the connection returns. It
        /// always re-enables itself at the end, even with no cache.
        /// </summary>
        private void OnStatusTimedEvent(Object source, ElapsedEventArgs e)
        {
            if (_cache != null)
            {
                lock (_cache)
                {

                    // The index follows the loop, so after a failure only the sources before the
                    // failing one have fresh states.
                    int index = 0;

                    try
                    {
                        for (index = 0; index < _cache.SourceIds.Count; index++)
                        {
                            WSTransactSourceState state = _webServiceClient.GetSourceState(_TransactPluginBase.Token, _cache.SourceIds[index]);
                            if (_cache.SourceStates.Count > index)
                            {
                                if (state != _cache.SourceStates[index])
                                {
                                    _cache.SourceStates[index] = state;
                                    OnNewDataEvent(new NewDataEventArgs(true));
                                }
                            }
                            else
                            {
                                _cache.SourceStates.Add(state);
                                OnNewDataEvent(new NewDataEventArgs(true));
                            }
                            if (!_connected)
                            {
                                OnServerEvent(new EventArgs());
                            }
                        }
                    }
                    catch (FaultException<VideoOS.Transact.Webservice.WSTransactFault>)
                    {                         
                        OnNoServerEvent(new EventArgs());
                    }
                    catch
                    {
                        // Any other failure, including calls made while no client exists, counts
                        // as a lost server. If the first source's URL has become empty while
                        // source retrievers are active, the sources are reloaded first.
                        TransactViewItem tvi = _contentHolder.ViewItem as TransactViewItem;
                        if (tvi.SourceIds.Count > 0)
                        {
                            string currentUrl = _TransactPluginBase.GetSourceUrl(tvi.SourceIds[0]);
                            if (currentUrl == "" &&  _TransactPluginBase.GetActiveSourceRetrieverCount() > 0)
                            {//if the url for this source is lost, reload
                                Reload();
                            }
                        }
                        OnNoServerEvent(new EventArgs());
                    }

                    // A cache with no sources reports a missing source on every poll.
                    if (_cache.SourceIds.Count == 0)
                    {
                        OnNoSourceEvent(new EventArgs());
                    }
                }
            }
            _statusTimer.Enabled = true;
        }

    }
}
