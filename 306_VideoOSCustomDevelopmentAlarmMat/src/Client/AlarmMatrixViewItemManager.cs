/*
 * Manages one alarm-matrix view item: it keeps a list of incoming alarms, picks which one to
 * display, and drives a user control that shows live and playback video for it. Alarms enter
 * through AddAlarm and leave through RemoveAlarm. Each change, and each end of the control's
 * playback loop, picks an alarm through GetNextAlarm and passes its camera lists and time window
 * to the control through ShowAlarm. The alarm list and current alarm ID are shared state, guarded
 * by a reader-writer lock that the entry points take. View item settings are loaded in
 * PropertiesLoaded and saved by the property setters, while border width, colour and flashing come
 * from a shared settings object whose change event updates the control.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Data;
using VideoOS.Platform.Util;
using VideoOS.CustomDevelopment.AlarmMatrix.Common;
using System.Linq;
using System.Threading;

namespace VideoOS.CustomDevelopment.AlarmMatrix.DRARIVELPlugin.Client
{
    /// <summary>
    /// ShowAlarm displays nothing until GenerateViewItemUserControl has created the control,
    /// because it checks the control reference first.
    /// </summary>
    public class AlarmMatrixViewItemManager : VideoOS.Platform.Client.ViewItemManager
    {
        /// <summary>
        /// Tag passed as the class name to every Logger call in this class.
        /// </summary>
        internal static string _className = "AlarmMatrixViewItemManager";

        /// <summary>
        /// Keys under which the four view item settings are stored with SetProperty and read back
        /// in PropertiesLoaded; changing a key string leaves previously saved values unread.
        /// </summary>
        internal static string _propertyViewItemOrientation = "ViewItemOrientation";
        internal static string _propertyAlarmListHeight = "AlarmListHeight";
        internal static string _propertyToggleAlarms = "ToggleAlarms";
        internal static string _propertyCloseAlarmActionIndex = "CloseAlarmActionIndex";

        /// <summary>
        /// Alarms in arrival order, which GetNextAlarm walks for cycling; when toggling is off it
        /// takes the last entry. Multi-step reads and updates also take _alarmListLock.
        /// </summary>
        SynchronizedCollection<Alarm> _alarms = new SynchronizedCollection<Alarm>();
        /// <summary>
        /// Set in ShowAlarm each time a different alarm is put on screen; it stays MinValue until
        /// the first one.
        /// </summary>
        private DateTime _lastAlarmChange = DateTime.MinValue;
        
        AlarmMatrixViewItemUserControl _viewItemUserControl;

        public AlarmMatrixViewItemPlugin _parent;

        private AlarmMatrixItemOrientation _orientation;
        private OptionSettingsObject _settingsObject;

        /// <summary>
        /// ID of the alarm on screen, or Guid.Empty when none; ShowAlarm compares against it to
        /// skip redisplaying the same alarm.
        /// </summary>
        Guid _currentAlarmId = Guid.Empty;

        /// <summary>
        /// Guards _alarms and _currentAlarmId together: AddAlarm, RemoveAlarm, PlaybackLoopEnded
        /// and DeactivateManager take the write lock, and CurrentAlarmId takes the read lock.
        /// </summary>
        ReaderWriterLockSlim _alarmListLock = new ReaderWriterLockSlim();

        /// <summary>
        /// The initial values here equal the fallback values PropertiesLoaded passes when parsing
        /// the saved properties.
        /// </summary>
        volatile int _alarmListHeight = 0;
        volatile bool _toggleAlarms = true;
        volatile int _closeAlarmActionIndex = -1;

        /// <summary>
        /// The interval is 1500 ms, and each tick flips the border colour, so a full
        /// primary/alternate cycle takes 3 s.
        /// </summary>
        System.Timers.Timer _flashTimer = new System.Timers.Timer(1500);
        /// <summary>
        /// Records which border colour the last tick applied; it is flipped on every tick.
        /// </summary>
        private volatile bool _showPrimaryBorderColor;

        public AlarmMatrixViewItemManager(AlarmMatrixViewItemPlugin parent, OptionSettingsObject settingsObject)
            : base("AlarmMatrixViewItemManager")
        {
            
            try
            {
                _parent = parent;
                _settingsObject = settingsObject;

                if (_viewItemUserControl != null)
                {
                    _viewItemUserControl.BackColor = _settingsObject.BorderPrimaryColor;
                    _viewItemUserControl.Padding = new Padding(0);
                }

                // AutoReset keeps the timer firing each interval until BorderFlash turns it off.
                // It may start here before any control exists, and ticks are ignored while the
                // control is null.
                _flashTimer.AutoReset = true;
                _flashTimer.Elapsed += _flashTimer_Elapsed;
                _flashTimer.Enabled = _settingsObject.BorderFlash;

                // Later option changes then restart or stop the flashing and refresh the border
                // width and colour.
                _settingsObject.SettingsChanged += OptionsSettingsChanged;

            }
            catch (Exception ex)
            {
                Logger.LogException(_className, "AlarmMatrixViewItemManager", ex);
            }
        }

        private void _flashTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (_viewItemUserControl != null)
            {
                // Runs on the control's thread every 1.5 s; the assignment flips the flag and then
                // chooses the colour from its new value, so the border alternates between the two
                // colours.
                _viewItemUserControl.BackColor = (_showPrimaryBorderColor = !_showPrimaryBorderColor) ?
                                                    _settingsObject.BorderPrimaryColor :
                                                    _settingsObject.BorderAlternatingColor;
            }
        }

        private void OptionsSettingsChanged(object sender, EventArgs e)
        {
            try
            {
                // When flashing stops, the following lines reset the border to the primary colour,
                // so it does not stay on the alternating one.
                _flashTimer.Enabled = _settingsObject.BorderFlash;

                if (_viewItemUserControl != null)
                {
                    // The padding, filled with BackColor, is what shows as the border; its width
                    // is the BorderWidth setting.
                    _viewItemUserControl.Padding = new Padding(_settingsObject.BorderWidth);
                    _viewItemUserControl.BackColor = _settingsObject.BorderPrimaryColor;
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(_className, "OptionsSettingsChanged", ex);
            }
        }

        #region ViewItemManager Abstract

        public override ViewItemUserControl GenerateViewItemUserControl()
        {
            try
            {
                // Each call creates a new control and replaces the stored reference, so later
                // ShowAlarm, RemoveAlarm and timer ticks act only on the newest control.
                _viewItemUserControl = new AlarmMatrixViewItemUserControl(this)
                {
                    Orientation = _orientation,
                    AlarmListHeight = _alarmListHeight,
                    Padding = new Padding(_settingsObject.BorderWidth),
                    BackColor = _settingsObject.BorderPrimaryColor
                };

                // The control raises LoopEnded when its playback loop finishes, and the handler
                // advances to the next alarm.
                _viewItemUserControl.LoopEnded += PlaybackLoopEnded;
                // With SynchronizingObject set, the timer raises Elapsed on the control's UI
                // thread, so the BackColor change in the handler happens there.
                _flashTimer.SynchronizingObject = _viewItemUserControl;
            }
            catch (Exception ex)
            {
                Logger.LogException(_className, "GenerateViewItemUserControl", ex);
            }
            // If construction threw, this returns whatever the field held before, which is null on
            // the first call.
            return _viewItemUserControl;
        }

        public override void PropertiesLoaded()
        {
            try
            {
                // Orientation is saved as its integer value by the setter, so the parsed int is
                // cast back to the enum; each second argument equals the field's initial value.
                _orientation = (AlarmMatrixItemOrientation)PropertyParsing.ParseValue(GetProperty(_propertyViewItemOrientation), 0);

                _alarmListHeight = PropertyParsing.ParseValue(GetProperty(_propertyAlarmListHeight), 0);

                _toggleAlarms = PropertyParsing.ParseValue(GetProperty(_propertyToggleAlarms), true);

                _closeAlarmActionIndex = PropertyParsing.ParseValue(GetProperty(_propertyCloseAlarmActionIndex), -1);

                _settingsObject.Initialize();
            }
            catch (Exception ex)
            {
                Logger.LogException(_className, "PropertiesLoaded", ex);
            }
        }

        public override PropertiesUserControl GeneratePropertiesUserControl()
        {
            AlarmMatrixPropertiesUserControl propertiesUserControl = null;

            try
            {
                // Returns null to the caller if construction throws.
                propertiesUserControl = new AlarmMatrixPropertiesUserControl(this, _orientation, _alarmListHeight, _toggleAlarms, _closeAlarmActionIndex);
            }
            catch (Exception ex)
            {
                Logger.LogException(_className, "GeneratePropertiesUserControl", ex);
            }

            return propertiesUserControl;
        }

        #endregion ViewItemManager Abstract

        /// <summary>
        /// The read lock keeps this from returning an ID while a list update is still changing it.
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

        public Guid LiveWindowId
        {
            get
            {
                // Both window IDs are Guid.Empty until a control exists.
                if (_viewItemUserControl != null)
                {
                    return _viewItemUserControl.LiveWindowId;
                }
                return Guid.Empty;
            }
        }

        public Guid PlaybackWindowId
        {
            get
            {
                if (_viewItemUserControl != null)
                {
                    return _viewItemUserControl.PlaybackWindowId;
                }
                return Guid.Empty;
            }
        }

        public DateTime LastAlarmChange
        {
            get
            {
                return _lastAlarmChange;
            }
        }

        /// <summary>
        /// Read without _alarmListLock, so the count can change straight after it is read while an
        /// add or remove runs.
        /// </summary>
        public int ListCount { get { return _alarms.Count; } }

        public AlarmMatrixItemOrientation ViewItemOrientation
        {
            get { return _orientation; }
            set
            {
                try
                {
                    // The assignment inside the call updates the field first; the enum's int value
                    // is then stored as text and saved, and the control is updated only if one
                    // exists.
                    SetProperty(_propertyViewItemOrientation, ((int)(_orientation = value)).ToString());
                    SaveProperties();
                    if (_viewItemUserControl != null)
                    {
                        _viewItemUserControl.Orientation = _orientation;
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogException(_className, "ViewItemOrientation.Set", ex);
                }
            }
        }

        public int AlarmListHeight
        {
            get { return _alarmListHeight; }
            set
            {
                try
                {
                    // The same pattern as ViewItemOrientation: store, save, then push the value to
                    // the control if there is one.
                    SetProperty(_propertyAlarmListHeight, (_alarmListHeight = value).ToString());
                    SaveProperties();
                    if (_viewItemUserControl != null)
                    {
                        _viewItemUserControl.AlarmListHeight = _alarmListHeight;
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogException(_className, "AlarmListHeight.Set", ex);
                }
            }
        }

        public bool ToggleAlarms
        {
            get { return _toggleAlarms; }
            set
            {
                try
                {
                    // Only stored; the new value takes effect the next time GetNextAlarm or
                    // RemoveAlarm runs, with no redisplay here.
                    SetProperty(_propertyToggleAlarms, (_toggleAlarms = value).ToString());
                    SaveProperties();
                }
                catch (Exception ex)
                {
                    Logger.LogException(_className, "ToggleAlarms.Set", ex);
                }
            }
        }

        public int CloseAlarmActionIndex
        {
            get { return _closeAlarmActionIndex; }
            set
            {
                try
                {
                    // Stored and saved; the value is read back in PropertiesLoaded and passed to
                    // the properties control.
                    SetProperty(_propertyCloseAlarmActionIndex, (_closeAlarmActionIndex = value).ToString());
                    SaveProperties();
                }
                catch (Exception ex)
                {
                    Logger.LogException(_className, "CloseAlarmActionIndex.Set", ex);
                }
            }
        }

        // called by _viewItemUserControl
        private void PlaybackLoopEnded(object sender, EventArgs e)
        {
            // The write lock is needed because ShowNextAlarm reads the list and writes
            // _currentAlarmId.
            _alarmListLock.EnterWriteLock();
            try
            {
                ShowNextAlarm();
            }
            catch (Exception ex)
            {
                Logger.LogException(_className, "PlaybackLoopEnded", ex);
            }
            finally
            {
                _alarmListLock.ExitWriteLock();
            }
        }

        /// <summary>
        /// Returns null for an empty list, and the last alarm when toggling is off. Otherwise it
        /// returns the alarm after the current one, wrapping to the first, or the first when the ID
        /// is not found (for example Guid.Empty). With A,B,C: current B gives C and current C gives
        /// A. A single A with current A gives A again, which ShowAlarm then skips.
        /// </summary>
        private Alarm GetNextAlarm(Guid currentAlarmId)
        {
            if(_alarms.Count == 0)
            {
                return null;
            }
            if(!_toggleAlarms)
            {
                return _alarms.Last();
            }
            
            try
            {
                IEnumerator<Alarm> enumerator = _alarms.GetEnumerator();

                while (enumerator.MoveNext())
                {
                    if (enumerator.Current.EventHeader.ID == currentAlarmId)
                    {
                        // move after the current alarm
                        if (enumerator.MoveNext())
                        {
                            return enumerator.Current;
                        }

                        // wrap around to the first alarm in the list (if any)                        
                        enumerator.Reset();
                        if (enumerator.MoveNext())
                        {
                            return enumerator.Current;
                        }
                    }
                }

                // if we made it here then did not find the next alarm above                    
                return _alarms[0];
            }
            catch
            {
                // Any enumeration error yields null, which ShowAlarm treats as no alarm and clears
                // the display.
                return null;
            }
        }

        /// <summary>
        /// Copies the FQIDs in list order without removing duplicates.
        /// </summary>
        private List<FQID> ToFQIDList(ReferenceList list)
        {
            List<FQID> fqidList = new List<FQID>();
            foreach (Reference reference in list)
            {
                fqidList.Add(reference.FQID);
            }
            return fqidList;
        }

        /// <summary>
        /// A null argument means the next alarm after the current one. Nothing happens when the
        /// chosen alarm is already on screen, so playback is not restarted for it.
        /// </summary>
        public void ShowAlarm(Alarm alarm = null)
        {
            try
            {
                if (alarm == null)
                {
                    alarm = GetNextAlarm(_currentAlarmId);
                }

                if (alarm != null && _viewItemUserControl != null && _currentAlarmId != alarm.EventHeader.ID)
                {

                    List<FQID> liveVideoFeeds = new List<FQID>();
                    
                    // The source is added only if it is a camera. With All, this method adds just
                    // the source; with RelatedDevices it is left out.
                    if (_settingsObject.LiveVideoFeeds == VideoFeeds.All || _settingsObject.LiveVideoFeeds == VideoFeeds.AlarmSourceAndRelatedDevices)
                    {
                        if (alarm.EventHeader.Source != null && alarm.EventHeader.Source.FQID.Kind == Kind.Camera)
                        {
                            liveVideoFeeds.Add(alarm.EventHeader.Source.FQID);
                        }
                    }

                    // References are added without a kind check or de-duplication, so a source
                    // camera that is also referenced appears twice.
                    if (_settingsObject.LiveVideoFeeds == VideoFeeds.RelatedDevices || _settingsObject.LiveVideoFeeds == VideoFeeds.AlarmSourceAndRelatedDevices)
                    {
                        liveVideoFeeds.AddRange(ToFQIDList(alarm.ReferenceList));
                    }

                    // The playback list follows the same rules using PlaybackVideoFeeds, so live
                    // and playback can show different cameras.
                    List<FQID> playbackVideoFeeds = new List<FQID>();

                    if (_settingsObject.PlaybackVideoFeeds == VideoFeeds.All || _settingsObject.PlaybackVideoFeeds == VideoFeeds.AlarmSourceAndRelatedDevices)
                    {
                        if (alarm.EventHeader.Source != null && alarm.EventHeader.Source.FQID.Kind == Kind.Camera)
                        {
                            playbackVideoFeeds.Add(alarm.EventHeader.Source.FQID);
                        }
                    }

                    if (_settingsObject.PlaybackVideoFeeds == VideoFeeds.RelatedDevices || _settingsObject.PlaybackVideoFeeds == VideoFeeds.AlarmSourceAndRelatedDevices)
                    {
                        playbackVideoFeeds.AddRange(ToFQIDList(alarm.ReferenceList));
                    }

                    // Stamped before the control is called, so it also changes when that call then
                    // throws.
                    _lastAlarmChange = DateTime.Now;

                    // Reapplied for each new alarm, so the border follows the current width
                    // setting.
                    _viewItemUserControl.Padding = new Padding(_settingsObject.BorderWidth);

                    // The start is the timestamp minus PreAlarmBuffer seconds and the end is the
                    // timestamp plus LoopInterval minus PreAlarmBuffer, so the window is always
                    // LoopInterval long. Example: 12:00:00, buffer 10, interval 30 gives 11:59:50
                    // to 12:00:20.
                    _viewItemUserControl.ShowAlarm(
                        liveVideoFeeds, 
                        playbackVideoFeeds,
                        alarm.EventHeader.Timestamp.AddSeconds(_settingsObject.PreAlarmBuffer * -1),
                        alarm.EventHeader.Timestamp.AddSeconds(_settingsObject.LoopInterval - _settingsObject.PreAlarmBuffer),
                        alarm);
                    // Set only after the control call returns; if it throws, the catch sets
                    // Guid.Empty instead.
                    _currentAlarmId = alarm.EventHeader.ID;
                }
                else if(alarm == null)
                {
                    // An empty list, or an enumeration failure in GetNextAlarm, leaves nothing to
                    // show, so the current ID and the display are cleared.
                    _currentAlarmId = Guid.Empty;
                    if (_viewItemUserControl != null)
                    {
                        _viewItemUserControl.ClearAll();
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(_className, "ShowAlarm", ex);
                // With Guid.Empty, the next GetNextAlarm with toggling on starts again from the
                // first alarm.
                _currentAlarmId = Guid.Empty;
            }
        }

        private void ShowNextAlarm()
        {
            try
            {
                // Takes no lock itself; every caller in this class already holds the write lock.
                Alarm alarm = GetNextAlarm(_currentAlarmId);
                ShowAlarm(alarm);
            }
            catch (Exception ex)
            {
                Logger.LogException(_className, "ShowNextAlarm", ex);
                _currentAlarmId = Guid.Empty;
            }
        }

        public void AddAlarm(Alarm alarm)
        {
            // Adding and choosing under one write lock stops another thread changing the list in
            // between. With toggling on, the display steps to the alarm after the current one, not
            // to the new one: with A,B showing A, adding C shows B. With toggling off, the new
            // last alarm is shown.
            _alarmListLock.EnterWriteLock();
            try
            {
                _alarms.Add(alarm);
                ShowNextAlarm();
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

        public void RemoveAlarm(Guid AlarmId)
        {
            Logger.LogDebug(Logger.LogLevel.DebugMinor, _className, "RemoveAlarm", () => { return "Method called (AlarmId:" + (AlarmId == Guid.Empty ? "Guid.Empty" : AlarmId.ToString()) + "). Is Current:" + (AlarmId == _currentAlarmId).ToString() + ". Number of Alarms in collection:" + _alarms.Count.ToString(); });

            // Guid.Empty is ignored, so it can never match the "no alarm" state of
            // _currentAlarmId.
            if (AlarmId != Guid.Empty)
            {
                _alarmListLock.EnterWriteLock();
                try
                {
                    // The replacement is chosen while the removed alarm is still listed, so
                    // ShowNextAlarm can find it and move past it; with toggling off, the newest
                    // other alarm is shown.
                    if (AlarmId == _currentAlarmId)
                    {
                        if (_alarms.Count > 1)
                        {
                            if (_toggleAlarms)
                            {
                                ShowNextAlarm();
                            }
                            else
                            {
                                ShowAlarm(_alarms.LastOrDefault(a => a.EventHeader.ID != AlarmId));
                            }
                        }
                        else
                        {
                            // At most the alarm being removed is left, so the display is cleared.
                            _viewItemUserControl.ClearAll();
                        }
                    }

                    Alarm removeAlarm = null;
                    try
                    {
                        // First throws when no alarm matches; the catch turns that into null and
                        // logs the list contents.
                        removeAlarm = _alarms.First(a => a.EventHeader.ID == AlarmId);
                    }
                    catch(Exception iex)
                    {
                        removeAlarm = null;
                        Logger.LogDebug(Logger.LogLevel.DebugMinor, _className, "RemoveAlarm", () => {
                            string AlarmIdList = "Failed to located alarm in collection (using First). Alarm Id:" + AlarmId.ToString() + ". ";
                            foreach (Alarm alm in _alarms)
                            {
                                AlarmIdList += (AlarmIdList != "" ? ", " : "") + " {" + alm.EventHeader.ID + "-" + alm.EventHeader.Name + "-" + alm.EventHeader.Timestamp + "}";
                            }
                            return "Alarm list (_alarms) contains: [" + AlarmIdList + "]. Exception:" + iex.ToString(); 
                        });
                    }

                    if (removeAlarm != null)
                    {
                        // Removes by reference after matching by ID, so if two entries share an
                        // ID, only the first is removed.
                        if(!_alarms.Remove(removeAlarm))
                        {
                            Logger.LogError(_className, "RemoveAlarm", "Failed to remove alarm from '_alarms'");
                        }
                    }
                    else
                    {
                        Logger.LogDebug(Logger.LogLevel.DebugMajor, _className, "RemoveAlarm", "Failed to located the alarm in the alarm list to remove (removeAlarm == null) with Alarm Id:" + AlarmId.ToString());
                    }

                    if (_viewItemUserControl != null)
                    {
                        // The control is told to remove the alarm whether or not it was found in
                        // the list.
                        _viewItemUserControl.RemoveAlarm(AlarmId);
                    }
                    else
                    {
                        Logger.LogDebug(Logger.LogLevel.DebugMinor, _className, "RemoveAlarm", "No user control to call 'RemoveAlarm' on");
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

        public void ActivateManager()
        {
            try
            {
                // Forwards this manager to the parent plugin, which decides what activation means.
                _parent.ActivateManager(this);
            }
            catch (Exception ex)
            {
                Logger.LogException(_className, "ActivateManager", ex);
            }
        }

        public void DeactivateManager()
        {
            _alarmListLock.EnterWriteLock();
            try
            {
                // Clears the list and current ID, but not what the control is displaying; the
                // parent is notified while the write lock is still held.
                _alarms.Clear();
                _currentAlarmId = Guid.Empty;
                _parent.DeactivateManager(this);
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
