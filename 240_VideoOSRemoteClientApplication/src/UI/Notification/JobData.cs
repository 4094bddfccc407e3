/*
 * Holds one retrieval job as a bindable grid row. The constructor formats the data start and
 * creation times in the selected time zone and decides from the device's retrieval permission
 * whether the job may be stopped. It then subscribes to the aggregated task so that task progress
 * and state flow into the row. Each setter raises PropertyChanged only when the value really
 * changes, and the State setter also clears AllowStop once the job fails. Close must be called
 * when the row is discarded, to detach the handler from the task.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Retrievals;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.DateTimeHelper;

namespace VideoOS.RemoteClient.Application.UI.Notification
{
    internal class JobData : INotifyPropertyChanged
    {
        /// <summary>
        /// Text for the data start time. It is set once by the constructor in the "G" (general
        /// date, long time) format and changes afterwards only through DisplayTime.
        /// </summary>
        private string _displayTime;
        private System.DateTime _startTime;
        private string _jobCreatedDisplayTime;
        private System.DateTime _jobCreated;
        private string _camera;
        private int _progress;
        private EdgeRetrievalTaskStates _state;
        private bool _currentUserJob;
        private string _user;
        private Guid _deviceId;
        private RetrievalTaskAggregation _task;
        private bool _allowStop;

        public JobData(System.DateTime dataStartTime, System.DateTime jobCreatedTime, string camera, Guid deviceId, int progress,
                        EdgeRetrievalTaskStates state, bool currentUserJob, string user, RetrievalTaskAggregation task)
        {
            // Both display strings use the time zone selected at construction. Nothing in this
            // class recalculates them if that selection changes later.
            TimeZoneInfo timeZone = Application.ControllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone;

            _displayTime = DateTimeFormatter.ConvertAndFormat("G", timeZone, dataStartTime);
            _jobCreatedDisplayTime = DateTimeFormatter.ConvertAndFormat("G", timeZone, jobCreatedTime);

            // AllowStop starts false. It becomes true when the device itself allows retrieval or,
            // failing that, when any non-null related device does. An unknown device id leaves it
            // false.
            var device = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(deviceId);
            if (device != null)
            {
                if (device.IsRetrievalAllowed)
                {
                    _allowStop = true;
                }
                else
                {
                    foreach (var relatedDevice in device.RelatedDevices)
                    {
                        if (relatedDevice != null)
                        {
                            if (relatedDevice.IsRetrievalAllowed)
                            {
                                _allowStop = true;
                                // One permitted related device is enough, so the search stops at
                                // the first one found.
                                break;
                            }
                        }
                    }
                }
            }

            _startTime = dataStartTime;
            _jobCreated = jobCreatedTime;
            _camera = camera;
            _deviceId = deviceId;
            _progress = progress;
            _state = state;
            _currentUserJob = currentUserJob;
            _user = user;
            _task = task;

            // The handler is attached last, after every field is set, so a change reported by the
            // task finds the row fully initialised. Close removes it again.
            _task.PropertyChanged += Task_PropertyChanged;
        }

        public string DisplayTime
        {
            get { return _displayTime; }
            set
            {
                if (_displayTime != value)
                {
                    _displayTime = value;
                    NotifyPropertyChanged("DisplayTime");
                }
            }
        }

        /// <summary>
        /// StartTime and JobCreated keep the raw values used for sorting and for opening playback;
        /// the display strings are only for showing.
        /// </summary>
        public System.DateTime StartTime
        {
            get { return _startTime; }
        }

        public string JobCreatedDisplayTime
        {
            get { return _jobCreatedDisplayTime; }
            set
            {
                if (_jobCreatedDisplayTime != value)
                {
                    _jobCreatedDisplayTime = value;
                    NotifyPropertyChanged("JobCreatedDisplayTime");
                }
            }
        }

        public System.DateTime JobCreated
        {
            get { return _jobCreated; }
        }

        public string Camera
        {
            get { return _camera; }
            set
            {
                if (_camera != value)
                {
                    _camera = value;
                    NotifyPropertyChanged("Camera");
                }
            }
        }

        public int Progress
        {
            get { return _progress; }
            set
            {
                if (_progress != value)
                {
                    _progress = value;
                    NotifyPropertyChanged("Progress");
                }
            }
        }

        public EdgeRetrievalTaskStates State
        {
            get { return _state; }
            set
            {
                if (_state != value)
                {
                    _state = value;
                    // A failed job can no longer be stopped, so AllowStop is cleared. Its
                    // notification is raised before the one for State.
                    if (_state == EdgeRetrievalTaskStates.Failed)
                    {
                        AllowStop = false;
                    }
                    NotifyPropertyChanged("State");
                }
            }
        }

        public bool CurrentUserJob
        {
            get { return _currentUserJob; }
            set
            {
                if (_currentUserJob != value)
                {
                    _currentUserJob = value;
                    NotifyPropertyChanged("CurrentUserJob");
                }
            }
        }

        public Guid DeviceId
        {
            get { return _deviceId; }
        }

        public string User
        {
            get { return _user; }
            set { if (_user != value)
                {
                    _user = value;
                    NotifyPropertyChanged("User");
                } }
        }

        /// <summary>
        /// The aggregated task this row mirrors, handed to the stop request when the row is
        /// selected for stopping.
        /// </summary>
        internal RetrievalTaskAggregation Task
        {
            get { return _task; }
        }

        public bool AllowStop
        {
            get { return _allowStop; }
            set
            {
                if (_allowStop != value)
                {
                    _allowStop = value;
                    NotifyPropertyChanged("AllowStop");
                }
            }
        }

        /// <summary>
        /// Both watched property names lead to the same refresh, which copies progress and state
        /// together from the task.
        /// </summary>
        private void Task_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("Progress") || e.PropertyName.Equals("Status"))
            {
                UpdateProgressAndState();
            }
        }

        private void UpdateProgressAndState()
        {
            // Each assignment goes through its setter, so only values that really changed raise
            // notifications, and a Failed state also clears AllowStop.
            Progress = _task.Progress;
            State = _task.State;
        }

        /// <summary>
        /// Detaches from the task so its event no longer references this row.
        /// </summary>
        public void Close()
        {
            if (_task != null)
            {
                _task.PropertyChanged -= Task_PropertyChanged;
            }
        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The given name must match the property name exactly for WPF bindings to refresh.
        /// </summary>
        private void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion
    }
}
