/*
 * Keeps a shared, optionally sorted list of alarms for a set of alarm-matrix view item controls
 * and decides which alarm they all show. Alarms come in through AddAlarm, RemoveAlarm and
 * OverrideAlarmList, which change the list under _alarmListLock and then call ShowAlarm. ShowAlarm
 * picks the alarm to show, builds its camera and time settings in GetDisplaySettings, and hands
 * them to every control on the UI thread through DisplayAlarm. When playback of an alarm ends,
 * PlaybackLoopEnded moves on to the next one. Orientation, sorting and other view options are
 * saved as view item properties and read back in PropertiesLoaded. The IDs of the open alarms are
 * written out when the last control closes and the manager deactivates.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Linq;
using VideoOS.Platform.Data;

namespace VideoOS.CustomDevelopment.AlarmMatrix.Common.Client
{
    /// <summary>
    /// Shared state for one view item. The alarm list and the current alarm id are changed under
    /// _alarmListLock, which callers hold in write mode, and showAlarmLockObject serializes
    /// ShowAlarm.
    /// </summary>
    public abstract class AlarmMatrixViewItemManager : VideoOS.Platform.Client.ViewItemManager, IDisposable
    {
        private Guid _managerId = Guid.NewGuid();
        /// <summary>
        /// Alarm IDs saved from the last session. PropertiesLoaded reads them back from the indexed
        /// properties, and DeactivateManager rebuilds them from the live list before clearing it.
        /// </summary>
        public SynchronizedCollection<Guid> LastAlarmIds = new SynchronizedCollection<Guid>();
        public delegate void ManagerActivatedHandler(object sender, EventArgs e);
        public event ManagerActivatedHandler ManagerActivated;
        public delegate void ManagerDeactivatedHandler(object sender, EventArgs e);
        public event ManagerDeactivatedHandler ManagerDeactivated;

        /// <summary>
        /// Controls currently attached to this manager. Every display, list and settings update is
        /// fanned out to each of them, and ViewItemUserControlClosing removes a control when it
        /// closes.
        /// </summary>
        protected List<AlarmMatrixViewItemUserControlInterface> _viewItemUserControls = new List<AlarmMatrixViewItemUserControlInterface>();
        protected AlarmMatrixItemOrientation _orientation;
        /// <summary>
        /// The alarm list in display order. It stays sorted by AlarmsSorting when a sort is set;
        /// otherwise it keeps insertion order.
        /// </summary>
        protected SynchronizedCollection<Alarm> _alarms = new SynchronizedCollection<Alarm>();
        /// <summary>
        /// Updated on every DisplayAlarm call, including calls that clear the display.
        /// </summary>
        protected DateTime _lastAlarmChange = DateTime.MinValue;
        /// <summary>
        /// Guid.Empty means no alarm is being shown. GetNextAlarm uses this id to find the alarm
        /// that comes next.
        /// </summary>
        protected Guid _currentAlarmId = Guid.Empty;
        /// <summary>
        /// Writers take this lock around list changes. ReaderWriterLockSlim is created here without
        /// recursion support, so a thread already holding the write lock must not enter it again,
        /// including through the CurrentAlarmId getter.
        /// </summary>
        protected ReaderWriterLockSlim _alarmListLock = new ReaderWriterLockSlim();
        /// <summary>
        /// Must be set through SetSettingsObject before PropertiesLoaded or any display runs,
        /// because those paths dereference it.
        /// </summary>
        protected SettingsObject _settingsObject;
        protected volatile int _alarmListHeight;
        /// <summary>
        /// Splitter position, 50 by default, which matches the default PropertiesLoaded falls back
        /// to.
        /// </summary>
        protected volatile int _splitterPosition = 50;
        protected volatile bool _toggleAlarms = true;
        /// <summary>
        /// Key is a sort property path understood by GetOrderMethod, and Value is "Asc" or anything
        /// else for descending. The default pair, with both parts null, means the list is not
        /// sorted.
        /// </summary>
        protected KeyValuePair<string, string> _alarmsSorting;
        /// <summary>
        /// -1 means no close action is selected, which is also the default PropertiesLoaded uses.
        /// </summary>
        protected volatile int _closeAlarmActionIndex = -1;

        public AlarmMatrixViewItemManager(string ClassName)
          : base(ClassName)
        {
        }

        public Guid ManagerId { get { return _managerId; } }
        /// <summary>
        /// Reads the id under the read lock. If a thread that already holds the write lock called
        /// this, the non-recursive lock would throw instead of waiting.
        /// </summary>
        public Guid CurrentAlarmId
        {
            get
            {
                _alarmListLock.EnterReadLock();
                try
                {
                    return _currentAlarmId;
                }
                finally
                {
                    _alarmListLock.ExitReadLock();
                }
            }
        }
        /// <summary>
        /// A new list is built from the attached controls on every read, so callers get a snapshot.
        /// </summary>
        public List<Guid> LiveWindowIds { get { return _viewItemUserControls.Select(viewItemUserControl => viewItemUserControl.LiveWindowId).ToList(); } }
        public DateTime LastAlarmChange { get { return _lastAlarmChange; } }
        /// <summary>
        /// Read without taking _alarmListLock, so the count can change while a writer is working.
        /// </summary>
        public int ListCount { get { return _alarms.Count; } }
        public AlarmMatrixItemOrientation ViewItemOrientation { get { return _orientation; } }
        /// <summary>
        /// Each set stores the value as a view item property and saves at once. The other persisted
        /// setters below work the same way.
        /// </summary>
        public int SplitterPosition { get { return _splitterPosition; } set { _splitterPosition = value; SetProperty(Constants.PropertySplitterPosition, _splitterPosition.ToString()); this.SaveProperties(); } }
        public int AlarmListHeight { get { return _alarmListHeight; } }
        public int CloseAlarmActionIndex { get { return _closeAlarmActionIndex; } set { _closeAlarmActionIndex = value; SetProperty(Constants.PropertyCloseAlarmActionIndex, _closeAlarmActionIndex.ToString()); this.SaveProperties(); } }
        public bool ToggleAlarms { get { return _toggleAlarms; } set { _toggleAlarms = value; SetProperty(Constants.PropertyToggleAlarms, _toggleAlarms.ToString()); this.SaveProperties(); } }
        /// <summary>
        /// Sorting choice for the alarm list. Setting it to a new value saves it and re-sorts the
        /// existing alarms right away.
        /// </summary>
        public KeyValuePair<string, string> AlarmsSorting
        {
            get { return _alarmsSorting; }
            set
            {
                // Setting the same key and direction again is a no-op, so nothing is saved or
                // re-sorted.
                if (_alarmsSorting.Key != value.Key || _alarmsSorting.Value != value.Value)
                {
                    _alarmsSorting = value;
                    // Saved as "Key;Value", for example "EventHeader.Priority;Asc".
                    SetProperty(Constants.PropertyAlarmsSorting, string.Format("{0};{1}", _alarmsSorting.Key, _alarmsSorting.Value));
                    this.SaveProperties();
                    // Resort the current State of alarms here
                    try
                    {
                        // The re-sort runs under the write lock so that AddAlarm, RemoveAlarm and
                        // GetNextAlarm never see the half-rebuilt list.
                        _alarmListLock.EnterWriteLock();

                        //gets the list of current alarms
                        var olddata = new List<VideoOS.Platform.Data.Alarm>(_alarms);
                        // The list is copied before it is cleared, so the sort works on a snapshot
                        // and the alarms are added back in their new order.
                        _alarms.Clear();
                        //sorts it and adds it back to the collection
                        if (_alarmsSorting.Value == "Asc")
                        {
                            // Only the exact string "Asc" sorts ascending.
                            foreach (var item in olddata.OrderBy(GetOrderMethod(_alarmsSorting.Key)))
                            {
                                _alarms.Add(item);
                            }

                        }
                        else
                        {
                            // Every other direction value, including null, sorts in descending
                            // order.
                            foreach (var item in olddata.OrderByDescending(GetOrderMethod(_alarmsSorting.Key)))
                            {
                                _alarms.Add(item);
                            }
                        }
                    }
                    finally
                    {
                        // The lock is released before the controls are updated, so the loop below
                        // runs without it.
                        _alarmListLock.ExitWriteLock();
                    }
                    //atomizes the viewitemusercontrols alarm collection
                    foreach (AlarmMatrixViewItemUserControlInterface viewItemUserControl in _viewItemUserControls)
                    {
                        // Sends the whole re-sorted list to each control.
                        viewItemUserControl.AlarmListAddRange(_alarms);
                    }
                }
            }
        }

        /// <summary>
        /// Stores the layout settings, saves them, and pushes them to each attached control. The
        /// false argument goes to SetViewItemProperties on the controls.
        /// </summary>
        public void SetViewItemProperties(AlarmMatrixItemOrientation Orientation, int AlarmListHeight)
        {
            _orientation = Orientation;
            SetProperty(Constants.PropertyViewItemOrientation, ((int)_orientation).ToString());
            this.SaveProperties();

            _alarmListHeight = AlarmListHeight;
            SetProperty(Constants.PropertyAlarmListHeight, _alarmListHeight.ToString());
            this.SaveProperties();

            foreach (AlarmMatrixViewItemUserControlInterface viewItemUserControl in _viewItemUserControls)
            {
                viewItemUserControl.SetViewItemProperties(_orientation, _alarmListHeight, false);
            }
        }

        /// <summary>
        /// Standard dispose pattern. Only the lock is released, and repeat calls do nothing because
        /// of the disposed flag.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        bool disposed;
        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
                return;

            if (disposing)
            {
                _alarmListLock.Dispose();
            }

            disposed = true;
        }

        /// <summary>
        /// Pushes the border and flash settings to the attached controls and subscribes to later
        /// changes. OptionsSettingsChanged then repeats the same push whenever SettingsChanged
        /// fires.
        /// </summary>
        public void SetSettingsObject(SettingsObject SettingsObject)
        {
            _settingsObject = SettingsObject;
            foreach (AlarmMatrixViewItemUserControlInterface viewItemUserControl in _viewItemUserControls)
            {
                viewItemUserControl.SetPluginSettings(_settingsObject.BorderWidth, _settingsObject.FlashEnabled, _settingsObject.BorderPrimaryColor, _settingsObject.BorderAlternatingColor);
            }
            _settingsObject.SettingsChanged += OptionsSettingsChanged;
        }

        /// <summary>
        /// Invoked asynchronously by ActivateManager, so subscribers run off the calling thread.
        /// </summary>
        protected void OnManagerActivated()
        {
            ManagerActivated?.Invoke(this, new EventArgs());
        }

        protected void OnManagerDeactivated()
        {
            ManagerDeactivated?.Invoke(this, new EventArgs());
        }

        public event EventHandler<AlarmCloseRequestEventArgs> AlarmCloseRequest;
        /// <summary>
        /// Passes on a close request raised by a control, through ViewItemAlarmCloseRequest, to
        /// subscribers of this manager.
        /// </summary>
        protected void OnAlarmCloseRequest(AlarmCloseRequestEventArgs e)
        {
            AlarmCloseRequest?.Invoke(this, e);
        }

        /// <summary>
        /// Set while a loop-ended transition is running, so that overlapping PlaybackLoopEnded
        /// calls from several controls move on only one alarm.
        /// </summary>
        protected volatile bool _loopEndedFired = false;
        protected object _loopEndedFireLock = new object();
        /// <summary>
        /// Handles the end of an alarm's playback loop by showing the next alarm. Checking the flag
        /// both outside and inside the lock lets late callers return without blocking, and only one
        /// caller can set it.
        /// </summary>
        protected void PlaybackLoopEnded(Object sender, EventArgs e)
        {
            if (_loopEndedFired)
                return;

            lock (_loopEndedFireLock)
            {
                if (_loopEndedFired)
                    return;
                _loopEndedFired = true;
            }

            // Holding the write lock keeps AddAlarm, RemoveAlarm and OverrideAlarmList from
            // changing the list while the next alarm is chosen and displayed.
            _alarmListLock.EnterWriteLock();   //Any incoming alarms will be waiting
            try
            {
                ShowAlarm(null);  //clears the current alarm
                // The flag is cleared only after ShowAlarm returns, which opens the way for the
                // next loop-ended event.
                _loopEndedFired = false;
            }
            catch (Exception exception)
            {
                Logger.LogException(_className, "PlaybackLoopEnded", exception);
            }
            finally
            {
                _alarmListLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Re-applies the border and flash settings to each control. Exceptions are logged so that
        /// the settings event source is not affected.
        /// </summary>
        protected void OptionsSettingsChanged(object sender, EventArgs e)
        {
            try
            {
                foreach (AlarmMatrixViewItemUserControlInterface viewItemUserControl in _viewItemUserControls)
                {
                    viewItemUserControl.SetPluginSettings(_settingsObject.BorderWidth, _settingsObject.FlashEnabled, _settingsObject.BorderPrimaryColor, _settingsObject.BorderAlternatingColor);
                }
            }
            catch (Exception exception)
            {
                Logger.LogException(_className, "OptionsSettingsChanged", exception);
            }
        }

        /// <summary>
        /// Maps a sort key to a selector that returns the value as object, so OrderBy compares it
        /// with the default comparer of the boxed value. An unknown key, such as a null key or
        /// "Foo", falls back to the event timestamp.
        /// </summary>
        private static Func<VideoOS.Platform.Data.Alarm, object> GetOrderMethod(string sortingProperty)
        {
            switch (sortingProperty)
            {
                case nameof(Alarm.StateName):
                    return a => a.StateName;
                case "EventHeader.Name":
                    return a => a.EventHeader.Name;
                case nameof(Alarm.CategoryName):
                    return a => a.CategoryName;
                case "EventHeader.Priority":
                    return a => a.EventHeader.Priority;
                case nameof(Alarm.Description):
                    return a => a.Description;
                case "EventHeader.Timestamp":
                    return a => a.EventHeader.Timestamp;
                case "EventHeader.Source.Name":
                    // Alarms without a source give a null key, which the default comparer places
                    // before all names when sorting ascending.
                    return a => a.EventHeader.Source?.Name;
                case "EventHeader.Message":
                    return a => a.EventHeader.Message;
                default:
                    return a => a.EventHeader.Timestamp;
            }
        }

        /// <summary>
        /// Collects the FQIDs of an alarm's related references. A null list gives an empty result.
        /// If enumeration throws partway, the exception is logged and the FQIDs already collected
        /// are returned.
        /// </summary>
        private static List<VideoOS.Platform.FQID> ToFQIDList(VideoOS.Platform.Data.ReferenceList list)
        {
            if (list == null)
            {
                return new List<VideoOS.Platform.FQID>();
            }

            var aList = new List<VideoOS.Platform.FQID>();
            try
            {
                foreach (VideoOS.Platform.Data.Reference _tempLoopVar_refId in list)
                {
                    aList.Add(_tempLoopVar_refId.FQID);
                }
            }
            catch (Exception exception)
            {
                Logger.LogException(_className, "ToFQIDList", exception);
            }
            return aList;
        }

        /// <summary>
        /// Picks the alarm after currentAlarmId, going back to the start at the end of the list.
        /// For example, with [A, B, C], current B gives C, current C gives A, and a current id not
        /// in the list gives A. With toggling off, the last alarm is always returned. Any exception
        /// returns null, which ShowAlarm treats as having nothing to show.
        /// </summary>
        private VideoOS.Platform.Data.Alarm GetNextAlarm(Guid currentAlarmId)
        {
            if (_alarms.Count == 0)//no alarms, nothing to show
            {
                return null;
            }
            if (!ToggleAlarms)//toggle alarms disabled
            {
                return _alarms.Last();
            }

            try
            {
                System.Collections.IEnumerator enumerator = _alarms.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    if (((VideoOS.Platform.Data.Alarm)enumerator.Current).EventHeader.ID == currentAlarmId)
                    {
                        if (enumerator.MoveNext())
                        {
                            return (VideoOS.Platform.Data.Alarm)enumerator.Current;
                        }
                        else
                        {
                            // The current alarm was the last one, so the enumerator is reset to go
                            // back to the first element.
                            enumerator.Reset();
                            if (enumerator.MoveNext())
                            {
                                return (VideoOS.Platform.Data.Alarm)enumerator.Current;
                            }
                            else //shouldnt ever get here
                            {
                                break;
                            }
                        }
                    }
                }
                // Reached when the current id is not in the list, including Guid.Empty, so showing
                // starts from the first alarm.
                return _alarms[0];
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns null when no alarm has this id, because the exception from First is swallowed.
        /// </summary>
        private VideoOS.Platform.Data.Alarm LookupAlarmInAlarmList(Guid alarmId)
        {
            VideoOS.Platform.Data.Alarm alarm = null;
            try
            {
                alarm = _alarms.First(item => item.EventHeader.ID == alarmId);
            }
            catch
            {
            }
            return alarm;
        }

        /// <summary>
        /// Builds the cameras, playback window and orientation for an alarm. A null alarm, or a
        /// failure partway through, returns whatever has been filled in so far: empty camera lists,
        /// DateTime.MinValue times and the view item's orientation.
        /// </summary>
        private DisplaySettings GetDisplaySettings(VideoOS.Platform.Data.Alarm alarm)
        {
            var displaySettings = new DisplaySettings();

            displaySettings.Livecameras = new List<VideoOS.Platform.FQID>();
            displaySettings.Playbackcameras = new List<VideoOS.Platform.FQID>();
            displaySettings.BeginTime = DateTime.MinValue;
            displaySettings.EndTime = DateTime.MinValue;
            displaySettings.Orientation = _orientation;

            try
            {
                if (alarm != null)
                {
                    //live video feeds
                    if (_settingsObject.LiveVideoFeeds == VideoFeeds.AlarmSource || _settingsObject.LiveVideoFeeds == VideoFeeds.AlarmSourceAndRelatedDevices)
                    {
                        if (alarm.EventHeader.Source != null)
                        {
                            if (alarm.EventHeader.Source.FQID.Kind == VideoOS.Platform.Kind.Camera)
                            {
                                displaySettings.Livecameras.Add(alarm.EventHeader.Source.FQID);
                            }
                        }
                    }
                    if (_settingsObject.LiveVideoFeeds == VideoFeeds.RelatedDevices || _settingsObject.LiveVideoFeeds == VideoFeeds.AlarmSourceAndRelatedDevices)
                    {
                        displaySettings.Livecameras.AddRange(ToFQIDList(alarm.ReferenceList));
                    }

                    //playback video feeds
                    if (_settingsObject.PlaybackVideoFeeds == VideoFeeds.AlarmSource || _settingsObject.PlaybackVideoFeeds == VideoFeeds.AlarmSourceAndRelatedDevices)
                    {
                        if (alarm.EventHeader.Source != null)
                        {
                            if (alarm.EventHeader.Source.FQID.Kind == VideoOS.Platform.Kind.Camera)
                            {
                                displaySettings.Playbackcameras.Add(alarm.EventHeader.Source.FQID);
                            }
                        }
                    }
                    if (_settingsObject.PlaybackVideoFeeds == VideoFeeds.RelatedDevices || _settingsObject.PlaybackVideoFeeds == VideoFeeds.AlarmSourceAndRelatedDevices)
                    {
                        displaySettings.Playbackcameras.AddRange(ToFQIDList(alarm.ReferenceList));
                    }

                    //check for Custom Tag overrides
                    var customTag = alarm.EventHeader.CustomTag;
                    // The custom tag is read as "key=value" pairs separated by '&', for example
                    // "orientation=LiveOnLeft&x=1". Keys are lowercased before matching. Pairs
                    // without exactly one '=' are ignored.
                    if (customTag != null)
                    {
                        string[] keyValuePairs = customTag.Split('&');
                        foreach (string keyValuePair in keyValuePairs)
                        {
                            string[] values = keyValuePair.Split('=');
                            if (values.Length == 2)
                            {
                                string key = values[0].ToLower();
                                switch (key)
                                {
                                    case "orientation":
                                        AlarmMatrixItemOrientation orientation = AlarmMatrixItemOrientation.LiveOnLeft;
                                        // Enum.TryParse is used here without ignoreCase, so the
                                        // value must match a member name exactly. It also accepts
                                        // numbers, which is why IsDefined then rejects numbers
                                        // that match no member.
                                        if (Enum.TryParse(values[1], out orientation))
                                        {
                                            if (Enum.IsDefined(typeof(AlarmMatrixItemOrientation), orientation))
                                            {
                                                displaySettings.Orientation = orientation;
                                            }
                                        }
                                        break;
                                    default:
                                        break;
                                }
                            }
                        }
                    }

                    //pre alarm buffer
                    int preAlarmBuffer = _settingsObject.PreAlarmBuffer;
                    // The global pre-alarm buffer and loop interval, in seconds, are the defaults.
                    // When only selected alarm definitions are used, the definition whose name
                    // equals the event name can override either value.
                    int loopInterval = _settingsObject.LoopInterval;
                    if (!_settingsObject.SubscribeToAllAlarmDefinitions)
                    {
                        try
                        {
                            // First throws when no definition matches. The catch logs this and
                            // keeps the global values.
                            var alarmdefintion = _settingsObject.AlarmDefinitions.First(alarmDef => alarmDef.Name == alarm.EventHeader.Name);
                            preAlarmBuffer = alarmdefintion.PreAlarmBuffer.HasValue ? alarmdefintion.PreAlarmBuffer.Value : _settingsObject.PreAlarmBuffer;
                            loopInterval = alarmdefintion.LoopInterval.HasValue ? alarmdefintion.LoopInterval.Value : _settingsObject.LoopInterval;
                        }
                        catch
                        {
                            Logger.LogError(_className, "GetDisplaySettings", "Failed to match AlarmDefintion - '" + alarm.EventHeader.Name + "'");
                        }
                    }
                    // Stored start and end times win. Otherwise the window is built around the
                    // event timestamp. For example, timestamp 12:00:00, buffer 10 and interval 30
                    // give 11:59:50 to 12:00:20, a window as long as the loop interval.
                    displaySettings.BeginTime = (alarm.StartTime != DateTime.MinValue) ? alarm.StartTime : alarm.EventHeader.Timestamp.AddSeconds(preAlarmBuffer * -1);
                    displaySettings.EndTime = alarm.EndTime != DateTime.MinValue ? alarm.EndTime : alarm.EventHeader.Timestamp.AddSeconds(loopInterval - preAlarmBuffer);
                }
            }
            catch (Exception exception)
            {
                Logger.LogException(_className, "GetDisplaySettings", exception);
            }
            return displaySettings;
        }

        /// <summary>
        /// Looks up the alarm by id and displays it. An unknown id gives null, which clears the
        /// control.
        /// </summary>
        private void DisplayAlarm(AlarmMatrixViewItemUserControlInterface viewItemUserControl, Guid alarmId)
        {
            DisplayAlarm(viewItemUserControl, LookupAlarmInAlarmList(alarmId));
        }

        private void DisplayAlarm(AlarmMatrixViewItemUserControlInterface viewItemUserControl, VideoOS.Platform.Data.Alarm alarm)
        {
            DisplayAlarm(viewItemUserControl, alarm, GetDisplaySettings(alarm));
        }

        /// <summary>
        /// Records the alarm as current, then adds it to the control's list and shows it on the UI
        /// thread. The calling thread blocks on the semaphore until the UI work has finished, so
        /// callers holding the write lock keep it for the whole display.
        /// </summary>
        private void DisplayAlarm(AlarmMatrixViewItemUserControlInterface viewItemUserControl, VideoOS.Platform.Data.Alarm alarm, DisplaySettings settings)
        {
            _lastAlarmChange = DateTime.Now;
            // A null alarm leaves the previous current id in place; only the control is cleared.
            if (alarm != null)
                _currentAlarmId = alarm.EventHeader.ID;

            var threadSynchronize = new Semaphore(0, 1);
            VideoOS.Platform.ClientControl.Instance.CallOnUiThread(() =>
            {
                try
                {
                    if (alarm != null)
                    {
                        viewItemUserControl.AlarmListAddRange(new SynchronizedCollection<VideoOS.Platform.Data.Alarm> { alarm });
                        viewItemUserControl.ShowAlarm(settings, alarm.EventHeader.ID, alarm.EventHeader.Source.Name, alarm.EventHeader.Timestamp);
                    }
                    else
                    {
                        viewItemUserControl.ClearAll();
                    }
                }
                catch (Exception exception)
                {
                    Logger.LogException(_className, "DisplayAlarm", exception);
                }

                // Released after the try/catch, so the waiting thread is freed even when the
                // control throws.
                threadSynchronize.Release();
            });
            threadSynchronize.WaitOne();
        }

        protected object showAlarmLockObject = new object();
        /// <summary>
        /// Shows the given alarm on every attached control. Passing null moves on from the current
        /// alarm through GetNextAlarm. Display settings are computed once and shared by all
        /// controls. The lock keeps concurrent callers from mixing two alarms across controls.
        /// </summary>
        public void ShowAlarm(VideoOS.Platform.Data.Alarm alarm = null)
        {
            lock(showAlarmLockObject)
            {
                try
                {
                    if (alarm == null)//Loop Ended - Fetch next alarm
                    {
                        alarm = GetNextAlarm(_currentAlarmId);
                    }

                    if (alarm == null)//alarm is null if list is cleared, or accessed while someone is writing to it
                    {
                        _currentAlarmId = Guid.Empty;
                    }
                    else
                    {
                        // GetDisplaySettings catches its own errors, so a bad alarm still gets
                        // shown with default settings.
                        var settings = GetDisplaySettings(alarm);
                        foreach (var viewItemUserControl in _viewItemUserControls)
                        {
                            DisplayAlarm(viewItemUserControl, alarm, settings);
                        }
                    }
                }
                catch (Exception exception)
                {
                    Logger.LogException(_className, "ShowAlarm", exception);
                    _currentAlarmId = Guid.Empty;
                }
            }
        }

        /// <summary>
        /// Restores saved options, using the same defaults as the fields when a property is missing
        /// or cannot be parsed. The saved alarm IDs are read from PropertyLastAlarmId with an index
        /// suffix, 0 up to the saved count minus one, and empty IDs are skipped.
        /// </summary>
        public override void PropertiesLoaded()
        {
            try
            {
                _orientation = (AlarmMatrixItemOrientation)PropertyParsing.ParseValue(GetProperty(Constants.PropertyViewItemOrientation), 0);
                _alarmListHeight = PropertyParsing.ParseValue(GetProperty(Constants.PropertyAlarmListHeight), 0);
                _toggleAlarms = PropertyParsing.ParseValue(GetProperty(Constants.PropertyToggleAlarms), true);
                _alarmsSorting = PropertyParsing.ParseValue(GetProperty(Constants.PropertyAlarmsSorting), new KeyValuePair<string, string>());
                _closeAlarmActionIndex = PropertyParsing.ParseValue(GetProperty(Constants.PropertyCloseAlarmActionIndex), -1);
                _splitterPosition = PropertyParsing.ParseValue(GetProperty(Constants.PropertySplitterPosition), 50);

                int lastAlarmCount = PropertyParsing.ParseValue(GetProperty(Constants.PropertyLastAlarmCount), 0);
                LastAlarmIds.Clear();
                for (int i = 0; i < lastAlarmCount; i++)
                {
                    Guid alarmId = PropertyParsing.ParseValue(GetProperty(Constants.PropertyLastAlarmId + i), Guid.Empty);
                    if (alarmId != Guid.Empty)
                    {
                        LastAlarmIds.Add(alarmId);
                    }
                }
                // Requires SetSettingsObject to have been called earlier. Otherwise the resulting
                // exception is logged, and the values above stay as already assigned.
                _settingsObject.Initialize();
            }
            catch (Exception ex)
            {
                Logger.LogException(_className, "PropertiesLoaded", ex);
            }
        }

        /// <summary>
        /// Appends an alarm, re-sorts the whole list when a sort is set, and sends only the new
        /// alarm to each control. It then calls ShowAlarm(null), which moves to the alarm after the
        /// current one, or to the last alarm when toggling is off.
        /// </summary>
        public void AddAlarm(VideoOS.Platform.Data.Alarm alarm)
        {
            _alarmListLock.EnterWriteLock();
            try
            {
                _alarms.Add(alarm);
                //If we need to sort, the well get the old data and insert it back, sorted!
                KeyValuePair<string, string> sorting = AlarmsSorting;
                // The default pair means no sort is set, so the alarm stays at the end in
                // insertion order.
                if (!sorting.Equals(new KeyValuePair<string, string>()))
                {
                    //gets the list of current alarms
                    var olddata = new List<VideoOS.Platform.Data.Alarm>(_alarms);
                    // The list is cleared and rebuilt from the copy in sorted order, using the
                    // same rule as the AlarmsSorting setter.
                    _alarms.Clear();
                    //sorts it and adds it back to the collection
                    if (AlarmsSorting.Value == "Asc")
                    {
                        foreach (var item in olddata.OrderBy(GetOrderMethod(AlarmsSorting.Key)))
                        {
                            _alarms.Add(item);
                        }

                    }
                    else
                    {
                        foreach (var item in olddata.OrderByDescending(GetOrderMethod(AlarmsSorting.Key)))
                        {
                            _alarms.Add(item);
                        }
                    }
                }
                foreach (var viewItemUserControl in _viewItemUserControls)
                {
                    viewItemUserControl.AlarmListAddRange(new SynchronizedCollection<VideoOS.Platform.Data.Alarm> { alarm });
                }
                ShowAlarm(null);
            }
            catch (Exception ex)
            {
                Logger.LogException(_className, "AddAlarm", ex);
            }
            finally
            {
                _alarmListLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Removes an alarm by id. Guid.Empty is ignored. When the removed alarm is the one
        /// showing, the display moves on first, or is cleared when it was the only alarm. The list
        /// entry is then removed, and each control is told to drop it.
        /// </summary>
        public void RemoveAlarm(Guid AlarmId)
        {
            // The message is built inside a lambda, so the string work only happens when level 3
            // debug logging asks for it.
            Logger.LogDebug(3, _className, "RemoveAlarm", () => "Method called (AlarmId:" + (AlarmId == Guid.Empty ? "Guid.Empty" : AlarmId.ToString()) + "). Is Current:" + (AlarmId == _currentAlarmId) + ". Number of Alarms in collection:" + _alarms.Count);
            if (AlarmId != Guid.Empty)
            {
                _alarmListLock.EnterWriteLock();
                try
                {
                    if (AlarmId == _currentAlarmId)
                    {
                        // With a single alarm there is nothing else to show. The controls are
                        // cleared, and _currentAlarmId keeps the removed id.
                        if (_alarms.Count > 1)
                        {
                            // The next alarm is chosen before the current one is removed.
                            // GetNextAlarm finds the successor by locating the current id in the
                            // list, and after removal the id would be missing and the first alarm
                            // would be shown instead. With toggling off it would return the last
                            // alarm, which is this one, so the last other alarm is shown.
                            if (_toggleAlarms)
                            {
                                ShowAlarm(null);
                            }
                            else
                            {
                                ShowAlarm(_alarms.LastOrDefault(a => a.EventHeader.ID != AlarmId));
                            }
                        }
                        else
                        {
                            foreach(var viewItemUserControl in _viewItemUserControls)
                            {
                                viewItemUserControl.ClearAll();
                            }
                        }
                    }

                    VideoOS.Platform.Data.Alarm alarmToRemove = null;
                    try
                    {
                        // First throws when the id is not in the list. That case is only logged at
                        // debug level, and the controls are still told to remove the id.
                        alarmToRemove = _alarms.First(a => a.EventHeader.ID == AlarmId);
                    }
                    catch (Exception iex)
                    {
                        alarmToRemove = null;
                        // The debug message lists every alarm's id, name and timestamp, which
                        // helps track down an id that is missing from the list.
                        Logger.LogDebug(3, _className, "RemoveAlarm", () =>
                        {
                            string alist = "Failed to located alarm in collection (using First). Alarm Id:" + AlarmId.ToString() + ". ";
                            foreach (var alarm in _alarms)
                            {
                                alist = alist + (alist == "" ? "" : ", ") + " {" + alarm.EventHeader.ID + "-" + alarm.EventHeader.Name + "-" + alarm.EventHeader.Timestamp + "}";
                            }
                            return "Alarm list (_alarms) contains: [" + alist + "]. Exception:" + iex.ToString();
                        });
                    }
                    if (alarmToRemove != null)
                    {
                        if (!_alarms.Remove(alarmToRemove))
                        {
                            Logger.LogError(_className, "RemoveAlarm", "Failed to remove alarm from '_alarms'");
                        }
                        else
                        {
                            Logger.LogDebug(3, _className, "RemoveAlarm", "Alarm removed from collection. AlarmId:" + AlarmId.ToString());
                        }
                    }

                    if (_viewItemUserControls.Count == 0)
                    {
                        Logger.LogDebug(3, _className, "RemoveAlarm", "No user control to call 'RemoveAlarm' on");
                    }

                    foreach (var viewItemUserControl in _viewItemUserControls)
                    {
                        viewItemUserControl.RemoveAlarm(AlarmId);
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogException(_className, "RemoveAlarm", ex);
                }
                finally
                {
                    _alarmListLock.ExitWriteLock();
                }
            }
        }

        /// <summary>
        /// Replaces the whole list with the given alarms, sorted if a sort is set, and sends the
        /// full list to each control. ShowAlarm(null) then continues after the current alarm if it
        /// is still present, or starts at the first alarm.
        /// </summary>
        public void OverrideAlarmList(List<VideoOS.Platform.Data.Alarm> alarms)
        {
            _alarmListLock.EnterWriteLock();
            try
            {
                _alarms.Clear();
                
                // The default pair means unsorted, so the alarms are added in the order given.
                if (AlarmsSorting.Equals(new KeyValuePair<string, string>()))
                {
                    foreach (var alarm in alarms)
                    {
                        _alarms.Add(alarm);
                    }
                }
                else
                {
                    //sorts it and adds it back to the collection
                    if (AlarmsSorting.Value == "Asc")
                    {
                        // OrderBy is applied to the caller's list and enumerated lazily, so the
                        // caller's list is not reordered.
                        foreach (var item in alarms.OrderBy(GetOrderMethod(AlarmsSorting.Key)))
                        {
                            _alarms.Add(item);
                        }

                    }
                    else
                    {
                        foreach (var item in alarms.OrderByDescending(GetOrderMethod(AlarmsSorting.Key)))
                        {
                            _alarms.Add(item);
                        }
                    }
                }  
                
                foreach (var viewItemUserControl in _viewItemUserControls)
                {
                    viewItemUserControl.AlarmListAddRange(_alarms);
                }
                ShowAlarm(null);
            }
            catch (Exception ex)
            {
                Logger.LogException(_className, "AddAlarmList", ex);
            }
            finally
            {
                _alarmListLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Raises ManagerActivated through the delegate's BeginInvoke, so the subscribers' work
        /// runs asynchronously and the caller does not wait for it.
        /// </summary>
        public void ActivateManager()
        {
            try
            {
                OnManagerActivatedDelegate onManagerActivatedDelegate = new OnManagerActivatedDelegate(OnManagerActivated);
                onManagerActivatedDelegate.BeginInvoke(null, null);
            }
            catch (Exception ex)
            {
                Logger.LogException(_className, "ActivateManager", ex);
            }
        }

        internal static string _className = "AlarmMatrixViewItemManager";
        protected delegate void OnManagerActivatedDelegate();
        protected delegate void OnManagerDeactivatedDelegate();

        /// <summary>
        /// Passes on a control's close request only when the event args are an
        /// AlarmCloseRequestEventArgs; other args are ignored.
        /// </summary>
        protected void ViewItemAlarmCloseRequest(object sender, EventArgs e)
        {
            try 
	        {
                var evt = e as AlarmCloseRequestEventArgs;
                if(evt != null)
                {
                    OnAlarmCloseRequest(evt);
                }
	        }
	        catch (Exception ex)
	        {
                Logger.LogException(_className, "ViewItemAlarmCloseRequest", ex);
	        }
        }

        /// <summary>
        /// Detaches the closing control. When none are left, the manager deactivates, which saves
        /// the open alarm IDs.
        /// </summary>
        protected void ViewItemUserControlClosing(object sender, EventArgs e)
        {
            try
	        {
                var userControl = sender as AlarmMatrixViewItemUserControlInterface;
                if(userControl != null)
                {
                    _viewItemUserControls.Remove(userControl);
                }
                if (_viewItemUserControls.Count == 0)
                {
                    DeactivateManager();
                }
	        }
	        catch (Exception ex)
	        {
                Logger.LogException(_className, "ViewItemUserControlClosing", ex);
	        }
        }

        /// <summary>
        /// The first control to finish initializing activates the manager. Controls that finish
        /// later are given the current list and shown the current alarm, so they catch up with the
        /// others.
        /// </summary>
        protected void ViewItemUserControlInitializeComplete(object sender, EventArgs e)
        {
            try
            {
                if (!_isActivated)
                {
                    ActivateManager();
                }
                else
                {
                    var viewItemUserControl = sender as AlarmMatrixViewItemUserControlInterface;
                    viewItemUserControl.AlarmListAddRange(_alarms);
                    DisplayAlarm(viewItemUserControl, _currentAlarmId);
                }
                _isActivated = true;
            }
            catch (Exception ex)
            {
                Logger.LogException(_className, "ViewItemUserControlInitializeComplete", ex);
            }
        }

        protected bool _isActivated = false;
        /// <summary>
        /// Saves the open alarm IDs as a count plus indexed properties, the layout PropertiesLoaded
        /// reads back, and then empties the list on the UI thread. After that, under the write
        /// lock, it marks the manager inactive, clears the current id and raises ManagerDeactivated
        /// asynchronously.
        /// </summary>
        public void DeactivateManager()
        {
            VideoOS.Platform.ClientControl.Instance.CallOnUiThread(() =>
            {
                LastAlarmIds.Clear();
                SetProperty(Constants.PropertyLastAlarmCount,           _alarms.Count.ToString());
                for (int i = 0; i < _alarms.Count; i++)
                {
                    SetProperty(Constants.PropertyLastAlarmId + i,      _alarms[i].EventHeader.ID.ToString());
                    LastAlarmIds.Add(_alarms[i].EventHeader.ID);
                }
                this.SaveProperties();
                // The list is cleared only after its IDs have been saved and copied into
                // LastAlarmIds.
                _alarms.Clear();
            });
            _alarmListLock.EnterWriteLock();
            try
            {
                // With the manager inactive, the next control that finishes initializing activates
                // it again instead of catching up.
                _isActivated = false;
                _currentAlarmId = Guid.Empty;
                OnManagerDeactivatedDelegate onManagerDeactivatedDelegate = new OnManagerDeactivatedDelegate(OnManagerDeactivated);
                onManagerDeactivatedDelegate.BeginInvoke(null, null);
            }
            catch (Exception ex)
            {
                Logger.LogException(_className, "DeactivateManager", ex);
            }
            finally
            {
                _alarmListLock.ExitWriteLock();
            }
        }
    }
}
