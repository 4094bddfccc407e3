/*
 * Holds one server retrieval job as a bindable row. The constructor formats the start and creation
 * times for the selected time zone and decides from the device's retrieval permission whether the
 * job may be stopped. It also derives a status text and a sort order from the starting state.
 * After that the row follows its RetrievalTaskAggregation through PropertyChanged, copying
 * progress and state and recomputing the status whenever the task reports "Progress" or "Status".
 * Close must be called when the row is discarded so the task stops holding and updating it.
 */
using System;
using System.ComponentModel;
using VideoOS.Shared.ServerAPI;
using VideoOS.RemoteClient.Application.Data.Retrievals;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.DateTimeHelper;

namespace VideoOS.RemoteClient.Application.UI.GlobalTools.ServerJobs
{
    internal class JobData : ViewModelBase
    {
        /// <summary>
        /// Text for the data start time, formatted once with the "G" pattern in the time zone
        /// selected when the row was built; this class does not reformat it if the selection
        /// changes later.
        /// </summary>
        private String _displayTime;
        //Real start time for the task
        private readonly DateTime _startTime;
        private String _jobCreatedDisplayTime;
        //Time when the task was created
        private readonly DateTime _jobCreated;
        private String _camera;
        private Int32 _progress;
        private EdgeRetrievalTaskStates _state;
        private Boolean _currentUserJob;
        private String _user;
        private readonly Guid _deviceId;
        private readonly RetrievalTaskAggregation _task;
        /// <summary>
        /// Stays false unless the constructor finds that the device or one of its related devices
        /// allows retrieval; moving to Stopping clears it again.
        /// </summary>
        private Boolean _allowStop = false;
        private String _statusText;
        /// <summary>
        /// Sort key for the status column: lower for running and failed jobs, higher for stopping,
        /// stopped and completed ones, as set in SetStatusTextAndSortOrder.
        /// </summary>
        private int _statusSortOrder;

        public JobData(DateTime dataStartTime, DateTime jobCreatedTime, String camera, Guid deviceId, Int32 progress, EdgeRetrievalTaskStates state, Boolean currentUserJob, String user, RetrievalTaskAggregation task)
        {
            // Both display strings are formatted against the same selected zone, while the raw
            // DateTime values are kept unchanged in _startTime and _jobCreated.
            TimeZoneInfo timeZone = Application.ControllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone;
            _displayTime = DateTimeFormatter.ConvertAndFormat("G", timeZone, dataStartTime);
            _jobCreatedDisplayTime = DateTimeFormatter.ConvertAndFormat("G", timeZone, jobCreatedTime);

            // A device the server configuration does not know leaves AllowStop false here.
            var device = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetDevice(deviceId);
            if (device != null)
            {
                if (device.IsRetrievalAllowed)
                {
                    _allowStop = true;
                }
                else
                {//check if any related device has retrieval enabled
                    // Null entries are skipped, and the first related device with retrieval
                    // allowed is enough to enable stopping.
                    foreach (Device relatedDevice in device.RelatedDevices)
                    {
                        if (relatedDevice != null && relatedDevice.IsRetrievalAllowed)
                        {
                            _allowStop = true;
                            break;
                        }
                    }
                }
            }

            _startTime = dataStartTime;
            _jobCreated = jobCreatedTime;
            _camera = camera;
            _deviceId = deviceId;
            // Progress is assigned before SetStatusTextAndSortOrder runs below because the running
            // text embeds it: progress 42 in state InProgress gives the running string followed by
            // " - 42%".
            _progress = progress;
            _state = state;
            _currentUserJob = currentUserJob;
            _user = user;
            _task = task;
            // From here the task's event keeps a reference to this row until Close removes the
            // handler.
            _task.PropertyChanged += Task_PropertyChanged;
            // Writes the backing fields directly, so the constructor raises no change
            // notifications.
            SetStatusTextAndSortOrder(state);
        }

        public String DisplayTime
        {
            get { return _displayTime; }
            set { SetProperty(ref _displayTime, value); }
        }

        public DateTime StartTime 
        {
            get { return _startTime; }
        }

        //This is what you will see
        public String JobCreatedDisplayTime
        {
            get { return _jobCreatedDisplayTime; }
            set { SetProperty(ref _jobCreatedDisplayTime, value); }
        }

        //The time when the task was created
        public DateTime JobCreated
        {
            get { return _jobCreated; }
        }

        public String Camera
        {
            get { return _camera; }
            set { SetProperty(ref _camera, value); }
        }

        public Int32 Progress
        {
            get { return _progress; }
            set
            { 
                // IsActive depends on progress, so it is announced as changed together with
                // Progress.
                SetProperty(ref _progress, value);
                OnPropertyChanged("IsActive");
            }
        }

        public bool IsActive
        {
            get
            {
                // Active only below 100 percent and when not Canceled or Stopping; for example,
                // progress 100 in InProgress is inactive, while progress 30 in Failed still counts
                // as active.
                return Progress < 100 && State != EdgeRetrievalTaskStates.Canceled && State != EdgeRetrievalTaskStates.Stopping;
            }
        }

        public string StatusText
        {
            get { return _statusText; }
            set { SetProperty(ref _statusText, value); }
        }

        public int StatusSortOrder
        {
            get { return _statusSortOrder; }
            set { SetProperty(ref _statusSortOrder, value); }
        }

        public EdgeRetrievalTaskStates State 
        { 
            get { return _state; }
            set
            {
                // An equal value returns at once, without notifications and without touching the
                // status or AllowStop.
                if (_state != value)
                {
                    SetProperty(ref _state, value);
                    OnPropertyChanged("IsActive");
                    // This switch covers only part of the status: Canceled sets both text and
                    // order 5, Succeeded sets only the text, and Stopping removes the stop option.
                    // UpdateProgressAndState then recomputes text and order for every state
                    // SetStatusTextAndSortOrder handles.
                    switch (_state)
                    {
                        case EdgeRetrievalTaskStates.Canceled: //Stopped
                            StatusSortOrder = 5;
                            StatusText = VideoOS.RemoteClient.Application.UI.GlobalTools.resources.Strings.JobStopped;
                            break;
                        case EdgeRetrievalTaskStates.Succeeded://Completed
                            StatusText = VideoOS.RemoteClient.Application.UI.GlobalTools.resources.Strings.JobCompleted;
                            break;
                        case EdgeRetrievalTaskStates.Stopping:
                            AllowStop = false;
                            break;
                    }
                }
            }
        }

        public Boolean CurrentUserJob 
        {
            get { return _currentUserJob; }
            set { SetProperty(ref _currentUserJob, value); }
        }

        public Guid DeviceId
        {
            get { return _deviceId; }
        }

        public String User 
        { 
            get { return _user; }
            set { SetProperty(ref _user, value); }
        }

        public RetrievalTaskAggregation Task
        {
            get { return _task; }
        }

        public Boolean AllowStop 
        { 
            get { return _allowStop; }
            set { SetProperty(ref _allowStop, value); }
        }

        #region task event handling
        private void Task_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only these two property names start an update; any other task notification is
            // ignored.
            if (e.PropertyName.Equals("Progress") || e.PropertyName.Equals("Status"))
            {
                UpdateProgressAndState();
            }
        }

        private void UpdateProgressAndState()
        {
            // Progress is set first so that the status text computed afterwards shows the new
            // percentage.
            Progress = _task.Progress;
            State = _task.State;
            // Writes the backing fields directly without raising change notifications; the next
            // lines announce both the text and the sort order.
            SetStatusTextAndSortOrder(_task.State);
            OnPropertyChanged("StatusText");
            OnPropertyChanged("StatusSortOrder");
        }

        /// <summary>
        /// Detaches from the task's PropertyChanged. Calling it again has no further effect,
        /// because removing a handler that is not attached does nothing.
        /// </summary>
        public void Close()
        {
            if (_task != null)
            {
                _task.PropertyChanged -= Task_PropertyChanged;
            }
        }

        #endregion

        #region StatusText
        /// <summary>
        /// Maps a state to a text and a sort key: InProgress and Waiting get 0, Failed 1,
        /// SucceededWithDeleteError 2, Stopping 4, Canceled 5 and Succeeded 6. Any other state
        /// leaves both fields as they were. Only the backing fields are written, so after
        /// construction the caller must raise the notifications itself, as UpdateProgressAndState
        /// does.
        /// </summary>
        private void SetStatusTextAndSortOrder(EdgeRetrievalTaskStates state)
        {
            switch (state)
            {
                case EdgeRetrievalTaskStates.Failed:
                    _statusText = VideoOS.RemoteClient.Application.UI.GlobalTools.resources.Strings.JobFailed;
                    _statusSortOrder = 1;
                    break;
                case EdgeRetrievalTaskStates.InProgress:
                case EdgeRetrievalTaskStates.Waiting:
                    // The percentage is formatted with the invariant culture and reads the current
                    // Progress value, so that value must already be up to date.
                    _statusText = VideoOS.RemoteClient.Application.UI.GlobalTools.resources.Strings.JobRunning + " - " + Convert.ToString(Progress, System.Globalization.CultureInfo.InvariantCulture) + "%";
                    _statusSortOrder = 0;
                    break;
                case EdgeRetrievalTaskStates.SucceededWithDeleteError:
                    _statusText = VideoOS.RemoteClient.Application.UI.GlobalTools.resources.Strings.JobDoneWithErrors;
                    _statusSortOrder = 2;
                    break;
                case EdgeRetrievalTaskStates.Stopping:
                    _statusText = VideoOS.RemoteClient.Application.UI.GlobalTools.resources.Strings.JobStopping;
                    _statusSortOrder = 4;
                    break;
                case EdgeRetrievalTaskStates.Canceled:
                    _statusText = VideoOS.RemoteClient.Application.UI.GlobalTools.resources.Strings.JobStopped;
                    _statusSortOrder = 5;
                    break;
                case EdgeRetrievalTaskStates.Succeeded:
                    _statusText = VideoOS.RemoteClient.Application.UI.GlobalTools.resources.Strings.JobCompleted;
                    _statusSortOrder = 6;
                    break;
            }
        }
        #endregion
    }
}
