/*
 * Shows an alarm list together with a live and a playback video control, and arranges them in one
 * of six layouts around a movable splitter. The owning manager feeds alarms in through
 * AlarmListAddRange, RemoveAlarm, ClearAll and ShowAlarm, while a user's selection in the list is
 * handed back to the manager's ShowAlarm. Init must run after construction: before it,
 * SetViewItemProperties only records orientation and list height, and Init then builds the layout,
 * restores the stored column order and widths, and applies the stored sort. Column moves, column
 * resizes, splitter drags and sort changes are written back to the manager as they happen, and
 * most UI changes are marshalled through the client's UI-thread dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Timer = System.Timers.Timer;
using Color = System.Windows.Media.Color;
using SystemColors = System.Drawing.SystemColors;
using VideoOS.CustomDevelopment.AlarmMatrix.Common;
using VideoOS.CustomDevelopment.AlarmMatrix.Common.Client;
using VideoOS.CustomDevelopment.AlarmMatrix.WPFControls.Client.Properties;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using BrowseController = VideoOS.RemoteClient.Application.Controllers.BrowseController;
using VideoOS.RemoteClient.Application.DRARIVEL;

namespace VideoOS.CustomDevelopment.AlarmMatrix.WPFControls.Client
{
    /// <summary>
    /// Description of ViewItemWpfUserControl. Must inherit the abstract class ViewItemWpfUserControl.
    /// This code file is mainly used for definition of behaviors for the User Control.
    /// </summary>
    public partial class AlarmMatrixViewItemWpfUserControl : ViewItemWpfUserControl, AlarmMatrixViewItemUserControlInterface, IDisposable
    {
        #region Private fields

        /// <summary>
        /// Passed to Logger.LogException as the class part of every log entry this control writes.
        /// </summary>
        internal static string _className = "AlarmMatrixViewItemWpfUserControl";
        private AlarmMatrixViewItemManagerWPF _viewItemManager;
        /// <summary>
        /// Both window IDs stay Guid.Empty until InitializeVideoControls succeeds, and Close resets
        /// them to Guid.Empty.
        /// </summary>
        private Guid _playbackWindowId = Guid.Empty;
        private VideoControl _liveControl;
        private Guid _liveWindowId = Guid.Empty;
        private VideoControl _playbackControl;
        /// <summary>
        /// Browse controller of the playback control's workroom, reached by reflection in
        /// InitializeVideoControls. ShowAlarm uses it to set the play mode and loop interval, and
        /// ClearAll uses it to stop playback.
        /// </summary>
        private BrowseController.IBrowseController _browserController;
        /// <summary>
        /// Tokens returned by RegisterReceiver, one added in the constructor and one in Init; Close
        /// passes each one to UnRegisterReceiver.
        /// </summary>
        private List<object> _messageRegistrationObjects = new List<object>();
        /// <summary>
        /// Time span taken from the DisplaySettings of the last ShowAlarm. _stopTime keeps its
        /// default value until then, and PlaybackTimeChanged treats that as no loop end.
        /// </summary>
        private DateTime _startTime;
        private DateTime _stopTime;
        private AlarmMatrixItemOrientation _orientation;
        /// <summary>
        /// Set only after both video controls and the browse controller have been obtained, so a
        /// failed setup is tried again by a later ShowAlarm.
        /// </summary>
        private volatile bool _videoControlsIsInitialized = false;
        private volatile int _alarmListHeight;
        /// <summary>
        /// Guards _alarms and the list selection, together with _alarmAutomaticChange.
        /// </summary>
        private object _listViewAlarmListLockObject = new object();
        private bool disposed = false;
        /// <summary>
        /// True while code, not the user, changes the alarm list or its selection.
        /// ListViewAlarmList_SelectionChanged ignores selection events raised during that time.
        /// </summary>
        public volatile bool _alarmAutomaticChange = false;
        /// <summary>
        /// Mirrors the workspace setup state. In setup mode the alarm list and info labels are
        /// hidden, and placeholder labels take the place of the video controls.
        /// </summary>
        private volatile bool _isSetupMode = false;
        private SolidColorBrush _borderPrimaryColor = new SolidColorBrush(Colors.Black);
        private SolidColorBrush _borderAlternatingColor = new SolidColorBrush(Colors.Black);
        /// <summary>
        /// Flip flag for the flashing border; FlashTimer_Elapsed toggles it on every tick.
        /// </summary>
        protected volatile bool _showPrimaryBorderColor = false;
        /// <summary>
        /// Ticks every 1500 ms once SetPluginSettings enables it, and its Elapsed event fires on a
        /// thread-pool thread.
        /// </summary>
        protected Timer _flashTimer = new Timer(1500);
        /// <summary>
        /// Placeholders shown instead of the video controls in setup mode, or while the list holds
        /// no alarms.
        /// </summary>
        private TextBlock _setupLiveLabel = new TextBlock() { Text = "Live", VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center, FontSize = 30 };
        private TextBlock _setupPlaybackLabel = new TextBlock() { Text = "Playback", VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center, FontSize = 30 };
        /// <summary>
        /// Pixel thickness of the middle splitter row or column. It is subtracted from the grid
        /// size when converting between pixels and the stored percentage.
        /// </summary>
        private int _splitterWidth = 1;
        /// <summary>
        /// Pixels kept free on each side of the splitter by ViewItemWpfUserControl_SizeChanged.
        /// </summary>
        private int _bufferSize = 10;
        private int _borderWidth;
        private bool _flashEnabled;
        /// <summary>
        /// Set by Init; until then SetViewItemProperties only records its arguments.
        /// </summary>
        private volatile bool _isInitalized = false;
        private GridView _listView;
        /// <summary>
        /// Pairs of column name and width, in display order. The names are the field names matched
        /// by GetGridViewColumn and GetColumnName. SetViewItemAlarmListColumnOrderWidth replaces
        /// this list, and it is sent to the manager each time it changes.
        /// </summary>
        private List<Tuple<string, int>> _columnOrderWidth;
        /// <summary>
        /// Header currently sorted on, and the arrow adorner drawn on it. Both are null until the
        /// first SortAlarms call.
        /// </summary>
        private GridViewColumnHeader listViewSortCol;
        private SortAdorner listViewSortAdorner;
        /// <summary>
        /// Items source of the alarm list. Sorting is applied to its default collection view, so
        /// the order of this collection itself is left as it is.
        /// </summary>
        protected ObservableCollection<Alarm> _alarms = new ObservableCollection<Alarm>();

        #endregion

        #region Event Handling Methods

        /// <summary>
        /// Applies the stored sort once Init has rebuilt the columns, then raises
        /// InitializeComplete. The stored key is the property path taken from a column header's
        /// Tag. An unknown key falls back to the time column, and with no stored sort the list is
        /// sorted by time ascending.
        /// </summary>
        protected virtual void OnInitializeComplete(EventArgs e)
        {
            // A default KeyValuePair, with null key and value, means no sort has been saved yet.
            if (!_viewItemManager.AlarmsSorting.Equals(default(KeyValuePair<string, string>)))
            {
                object header;
                switch (_viewItemManager.AlarmsSorting.Key)
                {
                    case "EventHeader.Timestamp":
                        header = _timeColumn.Header;
                        break;
                    case "EventHeader.Name":
                        header = _alarmDefinitionColumn.Header;
                        break;
                    case "Description":
                        header = _instructionsColumn.Header;
                        break;
                    case "EventHeader.Source.Name":
                        header = _sourceColumn.Header;
                        break;
                    case "EventHeader.Message":
                        header = _eventMessageColumn.Header;
                        break;
                    case "StateName":
                        header = _stateColumn.Header;
                        break;
                    case "EventHeader.Priority":
                        header = _priorityColumn.Header;
                        break;
                    case "CategoryName":
                        header = _categoryColumn.Header;
                        break;
                    default:
                        header = _timeColumn.Header;
                        break;
                }
                // The stored value, "Asc" or "Dsc", overrides the toggle logic in SortAlarms.
                SortAlarms(header as GridViewColumnHeader, _viewItemManager.AlarmsSorting.Value);
            }
            else
            {
                SortAlarms(_timeColumn.Header as GridViewColumnHeader);
            }

            if (InitializeComplete != null)
            {
                // BeginInvoke on the delegate runs subscribers asynchronously on a thread-pool
                // thread. Handlers must therefore not touch WPF elements directly, and this method
                // returns before they finish.
                InitializeComplete.BeginInvoke(this, e, null, null);
            }
        }

        protected virtual void OnLoopEnded(EventArgs e)
        {
            // Raised asynchronously, like InitializeComplete, each time PlaybackTimeChanged sees
            // playback reach the alarm's end time.
            LoopEnded?.BeginInvoke(this, e, null, null);
        }

        protected virtual void OnClosing(EventArgs e)
        {
            // Raised synchronously from the finally block in Close.
            Closing?.Invoke(this, e);
        }

        protected virtual void OnAlarmCloseRequest(AlarmCloseRequestEventArgs e)
        {
            // Raised asynchronously with the alarm's event ID; this control does not remove the
            // alarm itself.
            AlarmCloseRequest?.BeginInvoke(this, e, null, null);
        }

        protected virtual void FireRightClickEvent(EventArgs e)
        {
            RightClickEvent?.Invoke(this, e);
        }

        /// <summary>
        /// The assignment inside the if flips the flag and then tests the new value, so ticks
        /// alternate the brushes. If the flag is false it becomes true and the primary brush is
        /// shown; the next tick makes it false and the alternating brush is shown. The work is
        /// marshalled because the timer fires off the UI thread.
        /// </summary>
        protected void FlashTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            ClientControl.Instance.CallOnUiThread(() =>
            {
                try
                {
                    if (_showPrimaryBorderColor = !_showPrimaryBorderColor)
                        Background = _borderPrimaryColor;
                    else
                        Background = _borderAlternatingColor;
                }
                catch (Exception ex)
                {
                    Logger.LogException(_className, "FlashTimer_Elapsed", ex);
                }
            }
            );
        }

        /// <summary>
        /// Hands the whole order and width list to the manager for storage; called after every
        /// column move or resize.
        /// </summary>
        private void OnColumnOrderWidthChanged()
        {
            _viewItemManager.StoreAlarmListSettings(_columnOrderWidth);
        }
        #endregion

        #region Public Properties and methods

        /// <summary>
        /// Builds the WPF tree, localises the close menu item, sets up the video controls and the
        /// flash timer, and binds the list to _alarms. Layout, column restore and sorting wait for
        /// Init. Any exception is logged and swallowed, so a partly built control can still be
        /// returned.
        /// </summary>
        public AlarmMatrixViewItemWpfUserControl(AlarmMatrixViewItemManagerWPF viewItemManager, List<Tuple<string, int>> ColumnOrderWidth)
        {
            try
            {
                _viewItemManager = viewItemManager;
                _columnOrderWidth = ColumnOrderWidth;

                InitializeComponent();

                // The style is looked up in the control's own resources; if it is missing, the
                // cast yields null and the labels keep the default style.
                _setupLiveLabel.Style = Resources["HeaderStyle"] as Style;
                _setupPlaybackLabel.Style = Resources["HeaderStyle"] as Style;

                _horizontalSplitter.DragCompleted += Splitter_DragCompleted;
                _verticalSplitter.DragCompleted += Splitter_DragCompleted;
                // Uses the current thread's culture for WPF formatting, such as dates shown in the
                // list.
                Language = System.Windows.Markup.XmlLanguage.GetLanguage(System.Threading.Thread.CurrentThread.CurrentCulture.Name);
                _labelAlarmSourceName.Text = "";
                _labelTimestamp.Text = "";
                MenuItem closeAlarmMenuItem = null;
                // The close menu item sits in a context menu stored as a list resource, outside
                // the named element tree. It is therefore found by walking the resources and
                // matching its Name, and the search keeps the first match.
                foreach (var resource in _listViewAlarmList.Resources.Values)
                {
                    if (closeAlarmMenuItem == null)
                    {

                        ContextMenu contextMenu = resource as ContextMenu;
                        if (contextMenu != null)
                        {
                            foreach (var item in contextMenu.Items)
                            {
                                if (closeAlarmMenuItem == null)
                                {
                                    MenuItem menuitem = item as MenuItem;
                                    if (menuitem != null &&
                                        menuitem.Name == "_closeAlarmMenuItem")
                                    {
                                        closeAlarmMenuItem = menuitem;
                                    }
                                }
                            }

                        }
                    }
                }

                if (closeAlarmMenuItem != null)
                {
                    closeAlarmMenuItem.Header = Properties.Resources.ListViewAlarmListCloseMenuItem;
                }

                // Paints the list container with the client theme's background;
                // ThemeChangedReceiver repeats this when the theme changes.
                SetHeaderBackgroundColor();

                // If setup fails here, ShowAlarm tries it again.
                InitializeVideoControls();
                // Keeps _isSetupMode in step with the workspace state; the token is kept so Close
                // can unregister it.
                _messageRegistrationObjects.Add(EnvironmentManager.Instance.RegisterReceiver(WorkSpaceStateChangedReceiver, new MessageIdFilter(MessageId.SmartClient.WorkSpaceStateChangedIndication)));

                //flash timer
                _flashTimer.AutoReset = true;
                // AutoReset keeps the timer repeating, but it only starts once SetPluginSettings
                // enables it.
                _flashTimer.Elapsed += FlashTimer_Elapsed;

                //listview
                _listViewAlarmList.ItemsSource = _alarms;
            }
            catch (Exception ex)
            {
                Logger.LogException(_className, "AlarmMatrixViewItemWpfUserControl", ex);
            }
        }

        /// <summary>
        /// Registers for theme changes, marks the control as initialized and forces a full layout
        /// pass. It then rebuilds the grid columns from _columnOrderWidth, hooks column width and
        /// move tracking after that rebuild, and finally applies the stored sort. Exceptions are
        /// logged, not rethrown.
        /// </summary>
        public override void Init()
        {
            try
            {
                _messageRegistrationObjects.Add(EnvironmentManager.Instance.RegisterReceiver(ThemeChangedReceiver, new MessageIdFilter(MessageId.SmartClient.ThemeChangedIndication)));

                _isInitalized = true;
                // Read once here; afterwards WorkSpaceStateChangedReceiver keeps it current.
                _isSetupMode = ClientControl.Instance.WorkSpaceState == WorkSpaceState.Setup;

                // Forced, so the layout is built even though orientation and height have not
                // changed since they were recorded.
                SetViewItemProperties(_orientation, _alarmListHeight, true);

                //Apply column order and widths that that are stored in persistance object
                _listView = (GridView)_listViewAlarmList.View;
                // Columns are removed and then added back in stored order with stored widths.
                // Names that match no column are skipped, and columns missing from the list stay
                // out of the view. Example: [("_sourceColumn",120),("_timeColumn",90)] shows
                // source, then time, and no other column.
                _listView.Columns.Clear();

                for (int i = 0; i < _columnOrderWidth.Count; i++)
                {
                    GridViewColumn column = GetGridViewColumn(_columnOrderWidth[i].Item1);
                    if (column != null)
                    {
                        column.Width = _columnOrderWidth[i].Item2;
                        _listView.Columns.Add(column);
                    }
                }

                ((INotifyPropertyChanged)_timeColumn).PropertyChanged += AlarmMatrixViewItemWpfUserControl_PropertyChanged;
                ((INotifyPropertyChanged)_alarmDefinitionColumn).PropertyChanged += AlarmMatrixViewItemWpfUserControl_PropertyChanged;
                ((INotifyPropertyChanged)_instructionsColumn).PropertyChanged += AlarmMatrixViewItemWpfUserControl_PropertyChanged;
                ((INotifyPropertyChanged)_sourceColumn).PropertyChanged += AlarmMatrixViewItemWpfUserControl_PropertyChanged;
                ((INotifyPropertyChanged)_eventMessageColumn).PropertyChanged += AlarmMatrixViewItemWpfUserControl_PropertyChanged;
                ((INotifyPropertyChanged)_stateColumn).PropertyChanged += AlarmMatrixViewItemWpfUserControl_PropertyChanged;
                ((INotifyPropertyChanged)_priorityColumn).PropertyChanged += AlarmMatrixViewItemWpfUserControl_PropertyChanged;
                ((INotifyPropertyChanged)_categoryColumn).PropertyChanged += AlarmMatrixViewItemWpfUserControl_PropertyChanged;

                // Reports drag-reordering of columns; see Columns_CollectionChanged.
                _listView.Columns.CollectionChanged += Columns_CollectionChanged;

                // Runs last because sorting attaches its adorner to headers of the rebuilt
                // columns.
                OnInitializeComplete(new EventArgs());
            }

            catch (Exception ex)
            {
                Logger.LogException(_className, "Init", ex);
            }
        }

        /// <summary>
        /// Standard dispose pattern; the flash timer is the only object released here.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposed)
            {
                return;
            }

            // Managed objects are released only when called through Dispose, not from a finalizer.
            if (disposing)
            {
                _flashTimer.Dispose();
            }

            disposed = true;
        }

        /// <summary>
        /// Closes both video controls, clears their window IDs, unhooks column tracking and
        /// unregisters the message receivers. Closing is raised in the finally block, so
        /// subscribers are told even when one of these steps throws.
        /// </summary>
        public override void Close()
        {
            try
            {
                _liveControl?.Close();

                _playbackControl?.Close();

                _liveWindowId = Guid.Empty;
                _playbackWindowId = Guid.Empty;

                _listView.Columns.CollectionChanged -= Columns_CollectionChanged;

                ((INotifyPropertyChanged)_timeColumn).PropertyChanged -= AlarmMatrixViewItemWpfUserControl_PropertyChanged;
                ((INotifyPropertyChanged)_alarmDefinitionColumn).PropertyChanged -= AlarmMatrixViewItemWpfUserControl_PropertyChanged;
                ((INotifyPropertyChanged)_instructionsColumn).PropertyChanged -= AlarmMatrixViewItemWpfUserControl_PropertyChanged;
                ((INotifyPropertyChanged)_sourceColumn).PropertyChanged -= AlarmMatrixViewItemWpfUserControl_PropertyChanged;
                ((INotifyPropertyChanged)_eventMessageColumn).PropertyChanged -= AlarmMatrixViewItemWpfUserControl_PropertyChanged;
                ((INotifyPropertyChanged)_stateColumn).PropertyChanged -= AlarmMatrixViewItemWpfUserControl_PropertyChanged;
                ((INotifyPropertyChanged)_priorityColumn).PropertyChanged -= AlarmMatrixViewItemWpfUserControl_PropertyChanged;
                ((INotifyPropertyChanged)_categoryColumn).PropertyChanged -= AlarmMatrixViewItemWpfUserControl_PropertyChanged;

                foreach (var registerObject in _messageRegistrationObjects)
                {
                    EnvironmentManager.Instance.UnRegisterReceiver(registerObject);
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(_className, "Close", ex);
            }
            finally
            {
                OnClosing(new EventArgs());
            }
        }

        /// <summary>
        /// These three overrides are hints to the host: the item can be maximized and selected, and
        /// no toolbar is shown.
        /// </summary>
        public override bool Maximizable
        {
            get { return true; }
        }

        public override bool Selectable
        {
            get { return true; }
        }

        public override bool ShowToolbar
        {
            get { return false; }
        }

        #region Interface Implementation

        /// <summary>
        /// Window IDs copied from the video controls. They are Guid.Empty before
        /// InitializeVideoControls succeeds and after Close.
        /// </summary>
        public Guid PlaybackWindowId
        {
            get { return _playbackWindowId; }
        }

        public Guid LiveWindowId
        {
            get { return _liveWindowId; }
        }

        /// <summary>
        /// The last orientation passed to SetViewItemProperties, including a value recorded before
        /// Init.
        /// </summary>
        public AlarmMatrixItemOrientation Orientation
        {
            get
            {
                return _orientation;
            }
        }

        public int AlarmListHeight
        {
            get { return _alarmListHeight; }
        }

        #endregion

        #endregion

        #region Receivers

        /// <summary>
        /// Only Normal and Setup change the flag; any other state leaves it as it is. The layout is
        /// rebuilt in every case, so the video controls and the placeholders swap at once.
        /// </summary>
        private object WorkSpaceStateChangedReceiver(VideoOS.Platform.Messaging.Message message, FQID sender, FQID related)
        {
            if (((WorkSpaceState)message.Data) == WorkSpaceState.Normal)
            {
                _isSetupMode = false;
            }
            else if (((WorkSpaceState)message.Data) == WorkSpaceState.Setup)
            {
                _isSetupMode = true;
            }
            SetViewItemProperties(_orientation, _alarmListHeight, true);
            return null;
        }

        /// <summary>
        /// Repaints the list container background from the new theme.
        /// </summary>
        private object ThemeChangedReceiver(VideoOS.Platform.Messaging.Message message, FQID sender, FQID related)
        {
            SetHeaderBackgroundColor();
            return null;
        }

        #endregion

        #region Video Control Methods

        /// <summary>
        /// Creates one live and one playback video control, both of which report camera changes as
        /// clicks. It then gets the playback workroom's browse controller by reflection. Because of
        /// the _videoControlsIsInitialized guard, the body does nothing after its first success.
        /// </summary>
        private void InitializeVideoControls()
        {
            if (!_videoControlsIsInitialized)
            {
                try
                {
                    _liveControl = ClientControl.Instance.GenerateVideoControl();
                    _liveControl.Live = true;
                    _liveControl.SelectedCameraChanged += SelectedCameraChanged;

                    _playbackControl = ClientControl.Instance.GenerateVideoControl();
                    _playbackControl.Live = false;
                    _playbackControl.SelectedCameraChanged += SelectedCameraChanged;
                    // Only the playback control reports time changes, which are used to detect the
                    // end of the alarm span.
                    _playbackControl.PlaybackTimeChanged += PlaybackTimeChanged;

                    //The workroom is only reachable through the private property of the video control
                    PropertyInfo selectedWorkroomProperty = typeof(PlatformVideoControl).GetProperty("SelectedWorkroom", BindingFlags.Instance | BindingFlags.NonPublic);
                    // If the property is absent, GetProperty returns null and this line throws. The
                    // catch logs the error and _videoControlsIsInitialized stays false, so the
                    // next ShowAlarm call runs this setup again.
                    IWorkroom playbackWorkroom = (IWorkroom)selectedWorkroomProperty.GetValue(_playbackControl);
                    _browserController = playbackWorkroom.BrowseController;

                    // Window IDs are copied only after the reflection step has succeeded.
                    _playbackWindowId = _playbackControl.WindowId;
                    _liveWindowId = _liveControl.WindowId;
                    _videoControlsIsInitialized = true;
                }
                catch (Exception ex)
                {
                    Logger.LogException(_className, "InitializeVideoControls", ex);
                }
            }
        }

        private void ViewItemWpfUserControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // The left button is passed to the base class click; the right button raises
            // RightClickEvent with the mouse arguments.
            if (e.ChangedButton == MouseButton.Left)
            {
                FireClickEvent();
            }
            else if (e.ChangedButton == MouseButton.Right)
            {
                FireRightClickEvent(e);
            }
        }


        /// <summary>
        /// Only a left double-click is passed on to the base class.
        /// </summary>
        private void ViewItemWpfUserControl_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                FireDoubleClickEvent();
            }
        }

        /// <summary>
        /// Fires LoopEnded when the playback time lands within 100 ms either side of _stopTime. The
        /// first test skips an unset stop time, and also stop times within 1,000,000 ticks (0.1 s)
        /// of DateTime's limits, where AddMilliseconds(±100) would throw. Example: with a stop time
        /// of 12:00:05.000, a playback time of 12:00:04.950 falls inside 12:00:04.900–12:00:05.100,
        /// so LoopEnded fires. Failures here open an exception dialog instead of only being logged.
        /// </summary>
        private void PlaybackTimeChanged(object sender, EventArgs e)
        {
            try
            {
                if (_stopTime != default(DateTime) && _stopTime.Ticks >= DateTime.MinValue.Ticks + 1000000 &&
                    _stopTime.Ticks <= DateTime.MaxValue.Ticks - 1000000)
                if (_playbackControl.PlaybackTime > _stopTime.AddMilliseconds(-100) &&
                    _playbackControl.PlaybackTime < _stopTime.AddMilliseconds(100))
                        OnLoopEnded(new EventArgs());
            }
            catch (Exception exception)
            {
                EnvironmentManager.Instance.ExceptionDialog("PlaybackTimeChanged", "VideoOS.CustomDevelopment.AlarmMatrix.WPFControls", exception);
            }
        }

        /// <summary>
        /// A camera switch inside either video control is treated like a left click on the item.
        /// </summary>
        private void SelectedCameraChanged(object sender, EventArgs e)
        {
            try
            {
                FireClickEvent();
            }
            catch (Exception exception)
            {
                Logger.LogException(_className, "SelectedCameraChanged", exception);
            }
        }

        #endregion

        #region Splitter and column header behavior

        /// <summary>
        /// In setup mode only, converts the first splitter column or row size into a percentage of
        /// the space the splitter does not use, and stores it in the manager. Example: a first
        /// column of 300 px in a grid 601 px wide with a 1 px splitter gives 300*100/600 = 50. The
        /// result is clamped to 1..99. NoLive and OnlyLive keep the default of 50.
        /// </summary>
        private void Splitter_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            if (_isSetupMode)
            {
                int splitterPosition = 50;
                try
                {
                    if (_orientation == AlarmMatrixItemOrientation.LiveOnLeft || _orientation == AlarmMatrixItemOrientation.LiveOnRight)
                    {
                        // Width.Value is a pixel size here, because in this orientation the layout
                        // sets the column through GetGridLength, which returns an absolute length.
                        splitterPosition = (int)((_splitterGrid.ColumnDefinitions[0].Width.Value * 100) / (_splitterGrid.ActualWidth - _splitterWidth));
                    }
                    else if (_orientation == AlarmMatrixItemOrientation.LiveOnBottom || _orientation == AlarmMatrixItemOrientation.LiveOnTop)
                    {
                        splitterPosition = (int)((_splitterGrid.RowDefinitions[0].Height.Value * 100) / (_splitterGrid.ActualHeight - _splitterWidth));
                    }
                    if (splitterPosition < 1) splitterPosition = 1;
                    if (splitterPosition > 99) splitterPosition = 99;
                    _viewItemManager.SplitterPosition = splitterPosition;
                }
                catch (Exception exception)
                {
                    Logger.LogException(_className, "splitterMoved", exception);
                    EnvironmentManager.Instance.ExceptionDialog("AlarmMatrix Splitter Moved Event", exception);
                }
            }
        }

        /// <summary>
        /// For each tracked column, an ActualWidth change stores that width under the column's
        /// field name; other property changes are ignored.
        /// </summary>
        private void AlarmMatrixViewItemWpfUserControl_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ActualWidth" && sender == _timeColumn)
                StoreColumnWith(_timeColumn, "_timeColumn");

            if (e.PropertyName == "ActualWidth" && sender == _alarmDefinitionColumn)
                StoreColumnWith(_alarmDefinitionColumn, "_alarmDefinitionColumn");

            if (e.PropertyName == "ActualWidth" && sender == _instructionsColumn)
                StoreColumnWith(_instructionsColumn, "_instructionsColumn");

            if (e.PropertyName == "ActualWidth" && sender == _sourceColumn)
                StoreColumnWith(_sourceColumn, "_sourceColumn");

            if (e.PropertyName == "ActualWidth" && sender == _eventMessageColumn)
                StoreColumnWith(_eventMessageColumn, "_eventMessageColumn");

            if (e.PropertyName == "ActualWidth" && sender == _stateColumn)
                StoreColumnWith(_stateColumn, "_stateColumn");

            if (e.PropertyName == "ActualWidth" && sender == _priorityColumn)
                StoreColumnWith(_priorityColumn, "_priorityColumn");

            if (e.PropertyName == "ActualWidth" && sender == _categoryColumn)
                StoreColumnWith(_categoryColumn, "_categoryColumn");
        }

        /// <summary>
        /// Maps stored column names to the XAML columns and returns null for unknown names, so that
        /// Init can skip them. GetColumnName is its inverse, and the two must stay in step.
        /// </summary>
        private GridViewColumn GetGridViewColumn(string columnName)
        {
            if (columnName == "_timeColumn")
                return _timeColumn;
            if (columnName == "_alarmDefinitionColumn")
                return _alarmDefinitionColumn;
            if (columnName == "_instructionsColumn")
                return _instructionsColumn;
            if (columnName == "_sourceColumn")
                return _sourceColumn;
            if (columnName == "_eventMessageColumn")
                return _eventMessageColumn;
            if (columnName == "_stateColumn")
                return _stateColumn;
            if (columnName == "_priorityColumn")
                return _priorityColumn;
            if (columnName == "_categoryColumn")
                return _categoryColumn;
            return null;
        }

        /// <summary>
        /// Inverse of GetGridViewColumn. An unmatched column yields "unknown", which
        /// GetGridViewColumn will not resolve on the next Init.
        /// </summary>
        private string GetColumnName(GridViewColumn column)
        {
            if (column == _timeColumn)
                return "_timeColumn";
            if (column == _alarmDefinitionColumn)
                return "_alarmDefinitionColumn";
            if (column == _instructionsColumn)
                return "_instructionsColumn";
            if (column == _sourceColumn)
                return "_sourceColumn";
            if (column == _eventMessageColumn)
                return "_eventMessageColumn";
            if (column == _stateColumn)
                return "_stateColumn";
            if (column == _priorityColumn)
                return "_priorityColumn";
            if (column == _categoryColumn)
                return "_categoryColumn";
            return "unknown";
        }

        /// <summary>
        /// Replaces the width in the first entry with that name; a new tuple is stored because
        /// tuples are immutable. The manager is notified even when no entry matches.
        /// </summary>
        private void StoreColumnWith(GridViewColumn viewColumn, string columnName)
        {
            for (int i = 0; i < _columnOrderWidth.Count; i++)
            {
                Tuple<string, int> columnSetting = _columnOrderWidth[i];
                if (columnSetting.Item1 == columnName)
                {
                    _columnOrderWidth[i] = new Tuple<string, int>(columnSetting.Item1, (int)viewColumn.ActualWidth);
                    break;
                }
            }
            OnColumnOrderWidthChanged();
        }

        /// <summary>
        /// Converts the System.Drawing theme colour into a WPF colour, one channel at a time.
        /// </summary>
        private void SetHeaderBackgroundColor()
        {
            System.Drawing.Color themeColor = ClientControl.Instance.Theme.BackgroundColor;
            Color backgroundColor = Color.FromArgb(themeColor.A, themeColor.R, themeColor.G, themeColor.B);
            _listViewAlarmListContainer.Background = new SolidColorBrush(backgroundColor);
        }

        /// <summary>
        /// Passes a user's selection on to the manager. Selections made while _alarmAutomaticChange
        /// is set, such as ShowAlarm selecting the alarm it shows, are ignored so they do not call
        /// back into the manager. The manager call is made outside the lock.
        /// </summary>
        private void ListViewAlarmList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Alarm selectedAlarm = null;
            lock (_listViewAlarmListLockObject)
            {
                if (!_alarmAutomaticChange)
                {
                    if (_listViewAlarmList.SelectedItems.Count > 0)
                    {
                        selectedAlarm = (_listViewAlarmList.SelectedItem as Alarm);
                    }
                }
            }
            if (selectedAlarm != null)
            {
                _viewItemManager.ShowAlarm(selectedAlarm);
            }
        }

        /// <summary>
        /// The menu item's DataContext is expected to be an Alarm; anything else is ignored. Only
        /// the alarm's event ID goes into the request.
        /// </summary>
        private void CloseAlarmMenuItem_Click(object sender, RoutedEventArgs e)
        {
            MenuItem item = e.Source as MenuItem;
            if (item != null && item.DataContext != null)
            {
                Alarm alarm = item.DataContext as Alarm;
                if (alarm != null)
                {
                    OnAlarmCloseRequest(new AlarmCloseRequestEventArgs(alarm.EventHeader.ID));
                }

            }
        }
        /// <summary>
        /// Limits the first splitter row or column, whichever the orientation uses, to between
        /// _bufferSize and the main grid size minus _bufferSize. Example: with a main grid 400 px
        /// high in LiveOnTop, row 0 may range from 10 to 390 px. When the grid is 10 px or smaller,
        /// the maximum falls back to the full size. The dimension the orientation does not use gets
        /// a minimum of 0 and the full size as its maximum.
        /// </summary>
        private void ViewItemWpfUserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            _splitterGrid.RowDefinitions[0].MaxHeight = (((_orientation == AlarmMatrixItemOrientation.LiveOnBottom || _orientation == AlarmMatrixItemOrientation.LiveOnTop)) && _mainGrid.ActualHeight - _bufferSize > 0) ? _mainGrid.ActualHeight - _bufferSize : _mainGrid.ActualHeight;
            _splitterGrid.ColumnDefinitions[0].MaxWidth = (((_orientation == AlarmMatrixItemOrientation.LiveOnLeft || _orientation == AlarmMatrixItemOrientation.LiveOnRight)) && (_mainGrid.ActualWidth - _bufferSize > 0)) ? _mainGrid.ActualWidth - _bufferSize : _mainGrid.ActualWidth;
            _splitterGrid.RowDefinitions[0].MinHeight = ((_orientation == AlarmMatrixItemOrientation.LiveOnBottom || _orientation == AlarmMatrixItemOrientation.LiveOnTop)) ? _bufferSize : 0;
            _splitterGrid.ColumnDefinitions[0].MinWidth = ((_orientation == AlarmMatrixItemOrientation.LiveOnLeft || _orientation == AlarmMatrixItemOrientation.LiveOnRight)) ? _bufferSize : 0;
        }

        /// <summary>
        /// After a drag move, rewrites _columnOrderWidth position by position from the current
        /// column order and widths, then stores it. Example: dragging the source column in front of
        /// time turns [time, source] into [source, time]. Only as many entries as both lists share
        /// are rewritten, and other collection actions are ignored.
        /// </summary>
        private void Columns_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Move)
            {
                var listView = sender as GridViewColumnCollection;
                for (int i = 0; i < listView.Count && i < _columnOrderWidth.Count; i++)
                {
                    _columnOrderWidth[i] = new Tuple<string, int>(GetColumnName(listView[i]), (int)listView[i].ActualWidth);
                }
                OnColumnOrderWidthChanged();
            }
        }

        /// <summary>
        /// A header click sorts by that column, toggling the direction when it is already the
        /// sorted column.
        /// </summary>
        private void lvAlarmsColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader column = (sender as GridViewColumnHeader);
            SortAlarms(column);
        }

        /// <summary>
        /// Sorts the list's default view by the header's Tag, a property path on Alarm, and moves
        /// the arrow adorner to that header. Clicking the sorted column while it is ascending
        /// switches to descending; any other click sorts ascending. A given direction overrides
        /// this: "Asc" means ascending and any other non-blank text means descending. The choice is
        /// saved in the manager as "Asc" or "Dsc".
        /// </summary>
        private void SortAlarms(GridViewColumnHeader column, string direction = null)
        {
            string field = column.Tag.ToString();
            if (listViewSortCol != null)
            {
                AdornerLayer.GetAdornerLayer(listViewSortCol).Remove(listViewSortAdorner);
                CollectionViewSource.GetDefaultView(_listViewAlarmList.ItemsSource).SortDescriptions.Clear();
            }

            ListSortDirection newDir = ListSortDirection.Ascending;

            // On the first call listViewSortCol is null, so the test stops before the adorner,
            // which does not exist yet, is read.
            if ((listViewSortCol == column) &&
                (listViewSortAdorner.Direction == newDir))
                newDir = ListSortDirection.Descending;

            if (!string.IsNullOrWhiteSpace(direction))
            {
                if (direction == "Asc")
                    newDir = ListSortDirection.Ascending;
                else
                    newDir = ListSortDirection.Descending;
            }

            listViewSortCol = column;
            listViewSortAdorner = new SortAdorner(listViewSortCol, newDir);
            AdornerLayer.GetAdornerLayer(listViewSortCol).Add(listViewSortAdorner);
            CollectionViewSource.GetDefaultView(_listViewAlarmList.ItemsSource).SortDescriptions.Add(new SortDescription(field, newDir));
            _viewItemManager.AlarmsSorting = new KeyValuePair<string, string>(field, newDir == ListSortDirection.Ascending ? "Asc" : "Dsc");

            // A secondary ascending timestamp sort orders alarms that tie on the chosen field; it
            // is skipped when time is already the primary field.
            if (field != "EventHeader.Timestamp")
            {
                CollectionViewSource.GetDefaultView(_listViewAlarmList.ItemsSource).SortDescriptions.Add(new SortDescription("EventHeader.Timestamp", ListSortDirection.Ascending));
            }
        }
        #endregion
        #region Public methods

        /// <summary>
        /// Stores the border width and colours, then applies them on the UI thread. The border is
        /// the control's Background showing through a Padding of the given width, and the flash
        /// timer is started or stopped according to FlashEnabled.
        /// </summary>
        public void SetPluginSettings(int BorderWidth, bool FlashEnabled, System.Drawing.Color BorderPrimaryColor, System.Drawing.Color BorderAlternatingColor)
        {
            _borderWidth = BorderWidth;
            _flashEnabled = FlashEnabled;
            _borderPrimaryColor = new SolidColorBrush(Color.FromArgb(BorderPrimaryColor.A, BorderPrimaryColor.R, BorderPrimaryColor.G, BorderPrimaryColor.B));
            _borderAlternatingColor = new SolidColorBrush(Color.FromArgb(BorderAlternatingColor.A, BorderAlternatingColor.R, BorderAlternatingColor.G, BorderAlternatingColor.B));
            ClientControl.Instance.CallOnUiThread(() =>
            {
                try
                {
                    Padding = new Thickness(_borderWidth);
                    Background = _borderPrimaryColor;
                    _flashTimer.Enabled = FlashEnabled;
                }
                catch (Exception ex)
                {
                    Logger.LogException(_className, "SetPluginSettings", ex);
                }
            }
            );
        }

        /// <summary>
        /// Converts a stored percentage into a pixel length for the first splitter row or column,
        /// kept at least 20 px and at most 20 px short of the full size. Example: position 50, full
        /// size 601 and a 1 px splitter give (600*50)/100 = 300. A zero size or position gives 0,
        /// which becomes 20. The minimum is checked first, so when the full size is under 40 the
        /// result is 20.
        /// </summary>
        private GridLength GetGridLength(int position, double fullLenght)
        {
            double value = 0;
            if (fullLenght > 0 && position > 0)
            {
                value = (fullLenght - _splitterWidth) * position / 100;
            }

            if (value < 20)
            { value = 20; }
            else if (value + 20 > fullLenght)
            { value = fullLenght - 20; }

            return new GridLength(value);
        }

        /// <summary>
        /// Records the orientation and alarm list height and, after Init, applies them on the UI
        /// thread. The list height and the video layout are redone only when they changed or
        /// ForceUIUpdate is set, but the setup-mode visibility step runs on every call.
        /// </summary>
        public void SetViewItemProperties(AlarmMatrixItemOrientation Orientation, int AlarmListHeight, bool ForceUIUpdate = false)
        {
            if (!_isInitalized)
            {
                _orientation = Orientation;
                _alarmListHeight = AlarmListHeight;
                return;
            }
            //Avoid UI updates to save memory/speed are only for updating UI if necessary
            bool orientationUpdated = !(_orientation == Orientation) || ForceUIUpdate;
            bool alarmListHeightUpdated = !(_alarmListHeight == AlarmListHeight) || ForceUIUpdate;
            _orientation = Orientation;
            _alarmListHeight = AlarmListHeight;

            ClientControl.Instance.CallOnUiThread(() =>
            {
                try
                {
                    // update stuff
                    if (alarmListHeightUpdated)
                    {
                        //For all layout options alarmList UI changes are the same
                        _mainGrid.RowDefinitions[2].Height = new GridLength(_alarmListHeight);
                    }

                    //hide alarm info box in setup mode
                    if (_isSetupMode)
                    {
                        _listViewAlarmList.Visibility = Visibility.Collapsed;
                        _labelAlarmSourceName.Visibility = Visibility.Collapsed;
                        _labelTimestamp.Visibility = Visibility.Collapsed;
                        SetHeaderBackgroundColor();
                    }
                    else
                    {
                        _listViewAlarmList.Visibility = Visibility.Visible;
                        _labelAlarmSourceName.Visibility = Visibility.Visible;
                        _labelTimestamp.Visibility = Visibility.Visible;
                    }

                    // Only updates ViewItem to save memory and speed.
                    if (orientationUpdated)
                    {
                        //Clear old placement of groupBox
                        _videoControlContainerPosLeftTop.Children.Clear();
                        // All three containers are emptied before the switch, so each control or
                        // label ends up in exactly one container.
                        _videoControlContainerPosRightTop.Children.Clear();
                        _videoControlContainerPosLeftButton.Children.Clear();

                        // Each case fills the containers and sizes the 3x3 splitter grid, where
                        // row 1 and column 1 hold the splitter: _splitterWidth thick when in use,
                        // 0 otherwise. Real video controls appear only outside setup mode and
                        // while the list holds at least one alarm; otherwise the Live and Playback
                        // labels stand in.
                        switch (_orientation)
                        {
                            // Playback fills the whole grid, and the splitter row and column
                            // collapse to 0.
                            case AlarmMatrixItemOrientation.NoLive:
                            {
                                if (!_isSetupMode && _alarms.Count > 0)
                                {
                                    _videoControlContainerPosLeftTop.Children.Add(_playbackControl);
                                }
                                else
                                {
                                    _videoControlContainerPosLeftTop.Children.Add(_setupPlaybackLabel);
                                }

                                _splitterGrid.RowDefinitions[0].Height = new GridLength(1, GridUnitType.Star);
                                _splitterGrid.RowDefinitions[1].Height = new GridLength(0);
                                _splitterGrid.RowDefinitions[2].Height = new GridLength(0);
                                _splitterGrid.ColumnDefinitions[0].Width = new GridLength(1, GridUnitType.Star);
                                _splitterGrid.ColumnDefinitions[1].Width = new GridLength(0);
                                _splitterGrid.ColumnDefinitions[2].Width = new GridLength(0);
                            }

                                break;
                            // Live fills the whole grid.
                            case AlarmMatrixItemOrientation.OnlyLive:
                            {
                                if (!_isSetupMode && _alarms.Count > 0)
                                {
                                    _videoControlContainerPosLeftTop.Children.Add(_liveControl);
                                }
                                else
                                {
                                    _videoControlContainerPosLeftTop.Children.Add(_setupLiveLabel);
                                }
                                _splitterGrid.RowDefinitions[0].Height = new GridLength(1, GridUnitType.Star);
                                _splitterGrid.RowDefinitions[1].Height = new GridLength(0);
                                _splitterGrid.RowDefinitions[2].Height = new GridLength(0);
                                _splitterGrid.ColumnDefinitions[0].Width = new GridLength(1, GridUnitType.Star);
                                _splitterGrid.ColumnDefinitions[1].Width = new GridLength(0);
                                _splitterGrid.ColumnDefinitions[2].Width = new GridLength(0);
                            }

                                break;
                            case AlarmMatrixItemOrientation.LiveOnTop:
                            {
                                if (!_isSetupMode && _alarms.Count > 0)
                                {
                                    _videoControlContainerPosLeftTop.Children.Add(_liveControl);
                                    _videoControlContainerPosLeftButton.Children.Add(_playbackControl);
                                }
                                else
                                {
                                    _videoControlContainerPosLeftTop.Children.Add(_setupLiveLabel);
                                    _videoControlContainerPosLeftButton.Children.Add(_setupPlaybackLabel);
                                }
                                // The first row gets the stored percentage of the current height,
                                // and row 2 takes the rest.
                                _splitterGrid.RowDefinitions[0].Height = GetGridLength(_viewItemManager.SplitterPosition, _splitterGrid.ActualHeight);
                                _splitterGrid.RowDefinitions[1].Height = new GridLength(_splitterWidth);
                                _splitterGrid.RowDefinitions[2].Height = new GridLength(1, GridUnitType.Star);
                                _splitterGrid.ColumnDefinitions[0].Width = new GridLength(1, GridUnitType.Star);
                                _splitterGrid.ColumnDefinitions[1].Width = new GridLength(0);
                                _splitterGrid.ColumnDefinitions[2].Width = new GridLength(0);
                            }
                                break;
                            // Playback goes in the left column and live in the right.
                            case AlarmMatrixItemOrientation.LiveOnRight:
                            {
                                if (!_isSetupMode && _alarms.Count > 0)
                                {
                                    _videoControlContainerPosRightTop.Children.Add(_liveControl);
                                    _videoControlContainerPosLeftTop.Children.Add(_playbackControl);
                                }
                                else
                                {
                                    _videoControlContainerPosRightTop.Children.Add(_setupLiveLabel);
                                    _videoControlContainerPosLeftTop.Children.Add(_setupPlaybackLabel);
                                }
                                _splitterGrid.RowDefinitions[0].Height = new GridLength(1, GridUnitType.Star);
                                _splitterGrid.RowDefinitions[1].Height = new GridLength(0);
                                _splitterGrid.RowDefinitions[2].Height = new GridLength(0);
                                _splitterGrid.ColumnDefinitions[0].Width = GetGridLength(_viewItemManager.SplitterPosition, _splitterGrid.ActualWidth);
                                _splitterGrid.ColumnDefinitions[1].Width = new GridLength(_splitterWidth);
                                _splitterGrid.ColumnDefinitions[2].Width = new GridLength(1, GridUnitType.Star);
                            }
                                break;
                            // Playback goes on top and live below.
                            case AlarmMatrixItemOrientation.LiveOnBottom:
                            {
                                if (!_isSetupMode && _alarms.Count > 0)
                                {
                                    _videoControlContainerPosLeftButton.Children.Add(_liveControl);
                                    _videoControlContainerPosLeftTop.Children.Add(_playbackControl);
                                }
                                else
                                {
                                    _videoControlContainerPosLeftButton.Children.Add(_setupLiveLabel);
                                    _videoControlContainerPosLeftTop.Children.Add(_setupPlaybackLabel);
                                }

                                _splitterGrid.RowDefinitions[0].Height = GetGridLength(_viewItemManager.SplitterPosition, _splitterGrid.ActualHeight);
                                _splitterGrid.RowDefinitions[1].Height = new GridLength(_splitterWidth);
                                _splitterGrid.RowDefinitions[2].Height = new GridLength(1, GridUnitType.Star);
                                _splitterGrid.ColumnDefinitions[0].Width = new GridLength(1, GridUnitType.Star);
                                _splitterGrid.ColumnDefinitions[1].Width = new GridLength(0);
                                _splitterGrid.ColumnDefinitions[2].Width = new GridLength(0);
                            }
                                break;
                            // LiveOnLeft and any other value: live goes in the left column and
                            // playback in the right.
                            case AlarmMatrixItemOrientation.LiveOnLeft:
                            default:
                            {
                                if (!_isSetupMode && _alarms.Count > 0)
                                {
                                    _videoControlContainerPosLeftTop.Children.Add(_liveControl);
                                    _videoControlContainerPosRightTop.Children.Add(_playbackControl);
                                }
                                else
                                {
                                    _videoControlContainerPosLeftTop.Children.Add(_setupLiveLabel);
                                    _videoControlContainerPosRightTop.Children.Add(_setupPlaybackLabel);
                                }
                                _splitterGrid.RowDefinitions[0].Height = new GridLength(1, GridUnitType.Star);
                                _splitterGrid.RowDefinitions[1].Height = new GridLength(0);
                                _splitterGrid.RowDefinitions[2].Height = new GridLength(0);
                                _splitterGrid.ColumnDefinitions[0].Width = GetGridLength(_viewItemManager.SplitterPosition, _splitterGrid.ActualWidth);
                                _splitterGrid.ColumnDefinitions[1].Width = new GridLength(_splitterWidth);
                                _splitterGrid.ColumnDefinitions[2].Width = new GridLength(1, GridUnitType.Star);
                            }
                                break;
                        }

                    }
                }
                catch (Exception ex)
                {
                    Logger.LogException(_className, "SetViewItemProperties", ex);
                }
            }
            );
        }

        /// <summary>
        /// Adds alarms on the UI thread, skipping any whose event ID is already listed, and blocks
        /// the calling thread until that work is done. The semaphore is released after the catch,
        /// so the caller is freed even when adding fails. Example: if the list holds IDs A and B
        /// and the input is B, C, C, only one C is added.
        /// </summary>
        public void AlarmListAddRange(SynchronizedCollection<Alarm> alarms)
        {
            var threadSynchronize = new Semaphore(0, 1);

            ClientControl.Instance.CallOnUiThread(() =>
            {
                try
                {
                    lock (_listViewAlarmListLockObject)
                    {
                        _alarmAutomaticChange = true;
                        // The flag keeps SelectionChanged from forwarding any selection shift the
                        // additions cause.
                        foreach (var alarm in alarms)
                        {
                            if (!_alarms.Any(a => a.EventHeader.ID == alarm.EventHeader.ID))
                            {
                                _alarms.Add(alarm);
                            }
                        }
                        _alarmAutomaticChange = false;
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogException(_className, "AlarmListAddRange", ex);
                }

                threadSynchronize.Release();
            }
            );

            threadSynchronize.WaitOne();
        }

        /// <summary>
        /// On the UI thread, stops playback, removes the cameras from both controls, blanks the
        /// info labels and empties the list. It then forces a layout pass, which brings the
        /// placeholder labels back because the list is now empty. The call does not wait for this
        /// work.
        /// </summary>
        public void ClearAll()
        {
            ClientControl.Instance.CallOnUiThread(() =>
            {
                try
                {
                    // Stops playback before the cameras are dropped.
                    _browserController.SetPlaybackMode(BrowseController.PlaybackModeType.Stop, true);
                    _playbackControl.Cameras = null;
                    _liveControl.Cameras = null;
                    lock (_listViewAlarmListLockObject)
                    {
                        _labelAlarmSourceName.Text = "";
                        _labelTimestamp.Text = "";

                        lock (_listViewAlarmListLockObject)
                        {
                            _alarmAutomaticChange = true;
                            _alarms.Clear();
                            _alarmAutomaticChange = false;
                        }
                    }

                    SetViewItemProperties(_orientation, _alarmListHeight, true);
                }
                catch (Exception ex)
                {
                    Logger.LogException(_className, "ClearAll", ex);
                }
            }
            );
        }

        /// <summary>
        /// Removes every alarm with the given event ID on the UI thread, without waiting for it.
        /// The matches are first copied with ToList, because removing from _alarms while the Where
        /// query is still enumerating it would throw.
        /// </summary>
        public void RemoveAlarm(Guid AlarmId)
        {
            ClientControl.Instance.CallOnUiThread(() =>
            {
                try
                {
                    lock (_listViewAlarmListLockObject)
                    {
                        _alarmAutomaticChange = true;
                        var alarmsToRemove =_alarms.Where(a => a.EventHeader.ID == AlarmId).ToList();
                        foreach (var alarm in alarmsToRemove)
                        {
                            _alarms.Remove(alarm);
                        }
                           
                        _alarmAutomaticChange = false;
                    }

                }
                catch (Exception ex)
                {
                    Logger.LogException(_className, "RemoveAlarm", ex);
                }
            }
            );
        }

        /// <summary>
        /// Loads an alarm into the view. It records the time span, makes sure the video controls
        /// exist and forces the layout for the alarm's orientation. It then assigns cameras, starts
        /// forward playback at the begin time looping to 100 ms past the end time, updates the info
        /// labels, and selects the alarm without reporting that selection back.
        /// </summary>
        public void ShowAlarm(DisplaySettings settings, Guid alarmId, string alarmSourceName, DateTime alarmTimeStamp)
        {
            try
            {
                _startTime = settings.BeginTime;
                _stopTime = settings.EndTime;

                InitializeVideoControls();
                // Uses the orientation from the alarm's display settings rather than the current
                // one.
                SetViewItemProperties(settings.Orientation, _alarmListHeight, true);

                // An empty camera list is passed as null.
                _liveControl.Cameras = (settings.Livecameras.Count > 0) ? settings.Livecameras : null;
                _playbackControl.Cameras = (settings.Playbackcameras.Count > 0) ? settings.Playbackcameras : null;
                _playbackControl.PlaybackTime = _startTime;
                _browserController.SetPlaybackMode(BrowseController.PlaybackModeType.Forward, true);
                // The loop ends 100 ms past _stopTime, so playback reaches the window that
                // PlaybackTimeChanged checks before looping back.
                _browserController.SetPlaybackLoopInterval(_startTime, _stopTime.AddMilliseconds(100));
                // Gaps without recordings are played through rather than skipped.
                _browserController.SkipGapsWhenPlaying = false;
                lock (_listViewAlarmListLockObject)
                {
                    _alarmAutomaticChange = true;
                    _labelAlarmSourceName.Text = " " + Constants.AlarmSourceInforBarText + alarmSourceName;
                    // The timestamp is converted to local time and shown as a long time string in
                    // the thread's culture.
                    _labelTimestamp.Text = alarmTimeStamp.ToLocalTime().ToLongTimeString() + " ";

                    // Selects only the first alarm with that ID.
                    foreach (var alarmSelected in _alarms.Where(a => a.EventHeader.ID == alarmId))
                    {
                        _listViewAlarmList.SelectedItem = alarmSelected;
                        break;
                    }

                    _alarmAutomaticChange = false;
                }
            }
            catch (Exception ex)
            {
                Logger.LogException(_className, "ShowAlarm", ex);
            }
        }

        /// <summary>
        /// Replaces the order and width list that Init uses. The columns are not rebuilt now, and
        /// the new list takes effect on the next Init.
        /// </summary>
        public void SetViewItemAlarmListColumnOrderWidth(List<Tuple<string, int>> columnOrderWidth)
        {
            _columnOrderWidth = columnOrderWidth;
        }
        #endregion

        #region Event Property implementation

        /// <summary>
        /// LoopEnded, InitializeComplete and AlarmCloseRequest are raised through BeginInvoke;
        /// Closing and RightClickEvent are raised synchronously.
        /// </summary>
        public event EventHandler LoopEnded;
        public event EventHandler InitializeComplete;
        public event EventHandler Closing;
        public event EventHandler AlarmCloseRequest;
        public event EventHandler RightClickEvent;

        #endregion
    }
}
