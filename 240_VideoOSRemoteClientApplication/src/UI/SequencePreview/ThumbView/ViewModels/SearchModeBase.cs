using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Threading;
using VideoOS.Diagnostics.Logging;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.Shared.ServerAPI;
using VideoOS.Toolkit;
using VideoOS.UI.Common.WPF;
using VideoOS.UI.Common.WPF.SplitButton;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using Timer = System.Timers.Timer;

namespace VideoOS.RemoteClient.Application.UI.SequencePreview.ThumbView.ViewModels
{
    /// <summary>
    /// Interface for search modes progress
    /// </summary>
    public abstract class SearchModeBase : INotifyPropertyChanged, IDisposable
    {
        /// <summary>
        /// Defines if the info grid should be visible.
        /// </summary>
        private bool _infoGridVisible;

        /// <summary>
        /// Gets or sets if the info grid should be visible.
        /// </summary>
        public bool InfoGridVisible
        {
            get { return _infoGridVisible; }
            set
            {
                if (_infoGridVisible != value)
                {
                    _infoGridVisible = value;
                    NotifyPropertyChanged("InfoGridVisible");
                }
            }
        }

        private string _infoGridText;

        /// <summary>
        /// Gets or sets what text should be displayed in the info grid.
        /// </summary>
        public string InfoGridText
        {
            get { return _infoGridText; }
            set
            {
                if (_infoGridText != value)
                {
                    _infoGridText = value;
                    NotifyPropertyChanged("InfoGridText");
                }
            }
        }

        /// <summary>
        /// Gets or sets the list mode items.
        /// </summary>
        /// <remarks>
        /// The property is a list because the databinding only works with list as source.
        /// </remarks>
        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists", Justification = "List needs to be used in databinding.")]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "List needs to be used in databinding.")]
        public List<SplitButtonItem> ListModeItems
        {
            get { return _listModeItems; }
            set
            {
                if (!ReferenceEquals(_listModeItems, value))
                {
                    // Index 2 is used when there was no earlier list; SetListMode clamps it, so a
                    // list with fewer than three items selects its last item.
                    int selectedItemIndex = 2; // Medium is default
                    if (_listModeItems != null && _listModeItems.Count > 0)
                    {
                        // Remember the selected item between different search modes, because different search modes have different lists.
                        selectedItemIndex = _listModeItems.IndexOf(SelectedListModeItem);
                    }
                    _listModeItems = value;
                    // The selection is restored after the new list is published, so bound controls
                    // already hold the new items when SelectedListModeItem changes.
                    NotifyPropertyChanged("ListModeItems");

                    // Set the selected list mode item to the previously selected one. Or if not available to medium.
                    SetListMode(selectedItemIndex);
                }
            }
        }
        private List<SplitButtonItem> _listModeItems = new List<SplitButtonItem>();

        private SplitButtonItem _selectedListModeItem;

        /// <summary>
        /// Gets or sets the selected list mode item.
        /// </summary>
        public SplitButtonItem SelectedListModeItem
        {
            get { return _selectedListModeItem; }
            set
            {
                if (!ReferenceEquals(_selectedListModeItem, value))
                {
                    _selectedListModeItem = value;
                    NotifyPropertyChanged("SelectedListModeItem");
                }
            }
        }

        /// <summary>
        /// Gets or sets the controller manager.
        /// </summary>
        public IControllerManager ControllerManager
        {
            get { return _controllerManager; }
            set
            {
                if (!ReferenceEquals(_controllerManager, value))
                {
                    _controllerManager = value;
                    NotifyPropertyChanged("ControllerManager");
                }
            }
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <param name="viewer">The viewer that holds the search mode.</param>
        /// <param name="controllerManager">The controller manager. Neccessary for clients to restart search.</param>
        protected SearchModeBase(ThumbViewer viewer, IControllerManager controllerManager)
        {
            _viewer = viewer;
            _controllerManager = controllerManager;
            // The navigate time starts at the current time, but _isNavigateSearch stays false
            // until NavigateTime is set to a real value or RestartSearch passes true.
            _navigateTime = DateTime.UtcNow;

            // The timer is one-shot, with AutoReset false. Each ResetRestartTimer call pushes the
            // restart back by a full second, so a run of navigation changes produces a single
            // restart once they stop.
            _restartTimer = new Timer(_restartTimerInterval);
            _restartTimer.AutoReset = false;
            _restartTimer.Elapsed += RestartTimerElapsed;
        }

        /// <summary>
        /// Sets the listmode to the index of the list or to the closest position.
        /// </summary>
        /// <param name="index">The index that should be set in the ListMode.</param>
        public void SetListMode(int index)
        {
            if (ListModeItems != null && ListModeItems.Count > 0)
            {
                List<SplitButtonItem> localList = ListModeItems;
                // The index is clamped into range at both ends. For example, with 2 items and
                // index 5 the result is 1, and with index -1 it is 0. An empty or null list leaves
                // the selection unchanged.
                int i = Math.Min(localList.Count - 1, index);
                if (i < 0)
                {
                    i = 0;
                }
                SelectedListModeItem = localList[i];
            }
        }

        /// <summary>
        /// Gets the newest recording in all databases of the cameras.
        /// </summary>
        /// <param name="selectedCameras">The currently selected cameras.</param>
        /// <returns>The newest recording. DateTime.MaxValue if no recording was found.</returns>
        public DateTime GetDatabaseEnd(Collection<SelectedCamera> selectedCameras)
        {
            return GetDatabaseBeginOrEnd(selectedCameras, false);
        }

        /// <summary>
        /// Gets the oldest recording in all databases of the cameras.
        /// </summary>
        /// <param name="selectedCameras">The currently selected cameras.</param>
        /// <returns>The oldest recording. DateTime.MinValue if no recording was found.</returns>
        public DateTime GetDatabaseBegin(Collection<SelectedCamera> selectedCameras)
        {
            return GetDatabaseBeginOrEnd(selectedCameras, true);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Need to catch if something goes wrong in the toolkit.")]
        private DateTime GetDatabaseBeginOrEnd(Collection<SelectedCamera> selectedCameras, bool getBegin)
        {
            DateTime dateTime;
            // The accumulator starts at the opposite extreme, so the first valid timestamp always
            // replaces it.
            if (getBegin)
            {
                dateTime = DateTime.MaxValue;
            }
            else
            {
                dateTime = DateTime.MinValue;
            }

            if (_controllerManager != null && selectedCameras != null)
            {
                foreach (SelectedCamera camera in selectedCameras)
                {
                    Device device = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(camera.Id);
                    // A new factory is created per camera and disposed after that camera, so each
                    // toolkit instance is released before the next camera is contacted.
                    using (ToolkitFactory toolkitFactory = new ToolkitFactory())
                    {
                        IToolkit toolkit = null;
                        IData data = null;
                        try
                        {
                            string deviceTrackXmlString = _controllerManager.ApplicationController.SystemInformation.BuildDeviceTrackXmlString(device, _controllerManager.ServerCommandController.GetLoginToken(device.ServerId));

                            toolkit = toolkitFactory.CreateInstance(deviceTrackXmlString);
                            if (toolkit != null)
                            {
                                if (toolkit is ISourceToolkit sourceToolkit)
                                {
                                    // Connect to the track.
                                    sourceToolkit.Connect();

                                    if (sourceToolkit is IPlaybackSourceToolkit playbackToolkit)
                                    {
                                        if (getBegin)
                                        {
                                            if (playbackToolkit.MoveFirst() == IPlaybackSourceToolkit.MoveStatus.NoError)
                                            {
                                                // Retrieve the first piece of data (from where ever the seek was).
                                                if (playbackToolkit.GetData(out data) == IPlaybackSourceToolkit.GetDataStatus.NoError && data != null)
                                                {
                                                    DateTime tempTimeStamp = data.BeginTimeStamp;
                                                    // Timestamps in 1970 and DateTime.MinValue are
                                                    // treated as "no recording" and never win the
                                                    // comparison.
                                                    if (tempTimeStamp.Year != 1970 && tempTimeStamp != DateTime.MinValue && tempTimeStamp < dateTime)
                                                    {
                                                        dateTime = tempTimeStamp;
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            if (playbackToolkit.MoveLast() == IPlaybackSourceToolkit.MoveStatus.NoError)
                                            {
                                                if (playbackToolkit.GetData(out data) == IPlaybackSourceToolkit.GetDataStatus.NoError && data != null)
                                                {
                                                    DateTime tempTimeStamp = data.EndTimeStamp;
                                                    if (tempTimeStamp.Year != 1970 && tempTimeStamp != DateTime.MaxValue && tempTimeStamp > dateTime)
                                                    {
                                                        dateTime = tempTimeStamp;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // Disconnect is skipped when an exception is thrown; the
                                    // finally block still releases data and the toolkit instance.
                                    sourceToolkit.Disconnect();
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            ILog Logger = VideoOS.Diagnostics.Logging.LogManager.GetLogger("ClientLogger");
                            if (Logger != null)
                            {
                                Logger.LogError(string.Format(System.Globalization.CultureInfo.InvariantCulture,"Exception caugth in GetCamerasDatabaseBegin. This is the name of the camera: " + camera.CameraName + " The camera might not be connected. Exception Message: {0}", ex.Message));
                            }
                        }
                        finally
                        {
                            // The data is disposed before the toolkit instance is deleted.
                            if (data != null)
                            {
                                data.Dispose();
                                data = null;
                            }
                            if (toolkit != null)
                            {
                                toolkitFactory.DeleteInstance(toolkit);
                            }
                        }
                    }
                }
            }

            // If no camera produced a valid time, the begin search returns MinValue and the end
            // search returns MaxValue, matching the documented "not found" results. For example,
            // zero selected cameras yields MinValue for the begin search.
            if (getBegin)
            {
                if (dateTime == DateTime.MaxValue)
                {
                    return DateTime.MinValue;
                }
            }
            else
            {
                if (dateTime == DateTime.MinValue)
                {
                    return DateTime.MaxValue;
                }
            }
            return dateTime;
        }

        /// <summary>
        /// Returns the utc time of the "center" time. This is used when finding new results.
        /// </summary>
        /// <returns>The utc time of the time which new results should start loading from.</returns>
        public DateTime GetCenterTimeInUtc()
        {
            return GetCenterTimeInUtc(null);
        }

        /// <summary>
        /// Returns the utc time of the "center" time. This is used when finding new results.
        /// </summary>
        /// <param name="scopeBegin">Override the start time used. Used by search, because the search only has an end time.</param>
        /// <returns>The utc time of the time which new results should start loading from.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Property not appropriate because several values are used.")]
        public DateTime GetCenterTimeInUtc(DateTime? scopeBegin)
        {
            // Only derived types that implement ISearchMode have a navigate or start time; every
            // other type uses the current UTC time.
            ISearchMode search = this as ISearchMode;
            if (search != null)
            {
                // A navigate search takes priority over scopeBegin, which is then ignored.
                if (_isNavigateSearch)
                {
                    return search.NavigateTime.ToUniversalTime();
                }
                if (scopeBegin != null)
                {
                    return scopeBegin.Value.ToUniversalTime();
                }
                return search.StartTime.ToUniversalTime();
            }
            return DateTime.UtcNow;
        }

        /// <summary>
        /// Updates the navigate time. Only use this when attaching to live, clients can't be trusted to not continue to call <see cref="RestartSearch"/>.
        /// </summary>
        /// <param name="time">The time to set the navigate time to.</param>
        public void UpdateNavigateTime(DateTime time)
        {
            // The field is set directly, without a change notification and without restarting the
            // search or changing the navigate-search flag.
            _navigateTime = time;
        }

        /// <summary>
        /// Gets or sets the navigate time.
        /// </summary>
        public DateTime NavigateTime
        {
            get { return _navigateTime; }
            set
            {
                if (_navigateTime != value)
                {
                    _navigateTime = value;
                    NotifyPropertyChanged("NavigateTime");

                    // MinValue and MaxValue do not switch on navigate search. The restart below
                    // still passes true, though, and RestartSearch overwrites the flag with that
                    // value.
                    if (_navigateTime != DateTime.MinValue && _navigateTime != DateTime.MaxValue)
                    {
                        _isNavigateSearch = true;
                    }
                    // Any change to the navigate time restarts the search immediately.
                    RestartSearch(true, true);
                }
            }
        }

        /// <summary>
        /// Restarts the current search.
        /// </summary>
        /// <remarks>
        /// Set the restartNow to forcefully clear the internal buffers/cache from any data.
        /// Set the restartNow to false if you are continuing to set the navigate time (navigating).
        /// </remarks>
        /// <param name="restartNow">Set to false to start a timer that resets the start time to NavigateTime.</param>
        /// <param name="isNavigateSearch"></param>
        public void RestartSearch(bool restartNow, bool isNavigateSearch)
        {
            // The flag is stored first, so a delayed restart reuses the latest value when the
            // timer fires.
            _isNavigateSearch = isNavigateSearch;
            if (restartNow)
            {
                if (_restartTimer != null)
                {
                    // An immediate restart cancels any pending delayed restart, which prevents a
                    // second restart one second later.
                    _restartTimer.Enabled = false;
                }

                if (_viewer != null)
                {
                    _viewer.SelectNewTab(this);
                }
            }
            else
            {
                ResetRestartTimer();
            }
        }

        /// <summary>
        /// Resets the restart timer. Presume there is one.
        /// </summary>
        private void ResetRestartTimer()
        {
            if (_restartTimer != null)
            {
                // Disabling and then enabling the timer restarts its full interval instead of
                // keeping the remaining time.
                _restartTimer.Enabled = false;
                _restartTimer.Enabled = true;
            }
        }

        /// <summary>
        /// The field is volatile because the timer callback reads it on a thread-pool thread.
        /// </summary>
        private volatile bool _isNavigateSearch;

        private DateTime _navigateTime;
        private Timer _restartTimer;
        private const double _restartTimerInterval = 1000;

        private bool _disposed;

        private void RestartTimerElapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // System.Timers.Timer raises Elapsed on a thread-pool thread, so the restart is
            // marshalled to the WPF dispatcher before it touches UI-bound state.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
             {
                 RestartSearch(true, _isNavigateSearch);
             }));
        }

        /// <summary>
        /// The event handler that triggers when a property changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Notify that the property value has changed.
        /// </summary>
        /// <param name="propertyName">The property that has changed.</param>
        protected void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        private VideoOS.RemoteClient.Application.Controllers.ControllerManager.IControllerManager _controllerManager;

        /// <summary>
        /// Dispose this object.
        /// </summary>
        /// <remarks>WPF databinding will not call dispose! It is only called when you do dispose yourself.</remarks>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private ThumbViewer _viewer;

        /// <summary>
        /// Dispose when this object is about to be lost.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly", Justification = "Not inheriting from UserControl because the view is defined by template.")]
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                // The handler is detached before the timer is disposed, so an Elapsed event
                // already queued no longer restarts the search.
                if (_restartTimer != null)
                {
                    _restartTimer.Elapsed -= RestartTimerElapsed;
                    _restartTimer.Close();
                    _restartTimer.Dispose();
                    _restartTimer = null;
                }

                _viewer = null;
                _disposed = true;
            }
        }
    }
}
