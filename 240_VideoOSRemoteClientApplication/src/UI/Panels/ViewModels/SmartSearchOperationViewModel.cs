/*
 * Runs one smart search on the recording server for one camera and exposes its progress for
 * binding. The caller fills the internal properties and then calls StartAsync, which asks the
 * server to start the search and returns the task of _taskCompletionSource. After a successful
 * start, a DispatcherTimer polls the server status every half second, updates Status and
 * CurrentSearchTime, and completes the task with the result once the server reports it ready. A
 * non-empty _smartSearchId marks a live server search that Close cancels; terminal statuses and
 * errors reset it to empty.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Net;
using System.Windows.Threading;
using VideoOS.Common.CommandApi;
using VideoOS.Common.Proxy.Recorder;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.Utilities.DateTimeHelper;
using System.Threading.Tasks;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.Panels.ViewModels
{
    /// <summary>
    /// Represents an active smart search operation.
    /// </summary>
    public class SmartSearchOperationViewModel : ViewModelBase
    {
        const string DateFormat = "d";
        const string TimeOfDayFormat = "t";

        internal TimeZoneInfo TimeZone { get; set; }
        internal Guid CameraId { get; set; }
        internal IControllerManager ControllerManager { get; set; }
        internal DateTime BeginTime { get; set; }
        internal DateTime EndTime { get; set; }
        internal SmartSearchSensitivityOption Sensitivity { get; set; }
        internal SmartSearchIntervalOption SearchInterval { get; set; }
        internal ImageMask SearchMask { get; set; }
        internal bool IgnoreInitialMotion { get; set; }
        internal int ResultMotionMaskWidth { get; set; }
        internal int ResultMotionMaskHeight { get; set; }

        /// <summary>
        /// Creates a new instance of the SmartSearchOperationViewModel class.
        /// </summary>
        public SmartSearchOperationViewModel()
        {
            this.TimeZone = TimeZoneInfo.Local;

            // The timer is a DispatcherTimer, so each tick runs on the dispatcher thread that
            // created this object and can set bound properties directly; it is started only after
            // a successful start request.
            this._pollTimer = new DispatcherTimer()
            {
                Interval = TimeSpan.FromSeconds(0.5)
            };
            this._pollTimer.Tick += new EventHandler(_progressUpdateTimer_Tick);
        }

        /// <summary>
        /// Gets or sets the status of the operation.
        /// </summary>
        public SmartSearchOperationStatus Status
        {
            get { return _status; }
            set { SetProperty(ref _status, value, () => Status); }
        }

        /// <summary>
        /// Gets or sets the current time being processed by the active operation.
        /// </summary>
        public DateTimeOffset CurrentSearchTime
        {
            get { return _currentSearchTime; }
            set { SetProperty(ref _currentSearchTime, value, () => CurrentSearchTime); }
        }

        /// <summary>
        /// Gets or sets the close operation command.
        /// </summary>
        public ICommand CloseOperationCommand
        {
            get { return _closeOperationCommand; }
            set { SetProperty(ref _closeOperationCommand, value as DelegateCommand, "CloseOperationCommand"); }
        }

        /// <summary>
        /// Initiates the active operation.
        /// </summary>
        /// <returns>A task that represents the status of the async operation.</returns>
        [SuppressMessage("Microsoft.Design", "CA1031: Do not catch general exception types", Justification = "We need to handle all exceptions at this point.")]
        internal Task<SmartSearchResult> StartAsync()
        {
            // The close command exists only once StartAsync has run; it forwards to Close, which
            // cancels the pending task and the server search.
            CloseOperationCommand = new DelegateCommand(_ => Close());

            try
            {
                // The enum values go to the server as plain integers: Sensitivity as an int and
                // SearchInterval as a millisecond count, so the numeric values of
                // SmartSearchIntervalOption are read as milliseconds.
                this._smartSearchId =
                    ControllerManager.ServerCommandController.SmartSearchStart(
                        this.CameraId,
                        this.BeginTime,
                        this.EndTime,
                        (int)this.Sensitivity,
                        TimeSpan.FromMilliseconds((int)this.SearchInterval),
                        this.SearchMask,
                        this.IgnoreInitialMotion,
                        new VideoOS.Common.Proxy.Recorder.Size()
                        {
                            Width = this.ResultMotionMaskWidth,
                            Height = this.ResultMotionMaskHeight
                        },
                        false);            

                // An empty id means no search was started; the timer is not started, so the
                // returned task stays pending until Close cancels it.
                if (this._smartSearchId == Guid.Empty)
                {
                    this.Status = SmartSearchOperationStatus.UnspecifiedServerError;
                }
                else
                {
                    this.CurrentSearchTime = DateTimeFormatter.ConvertToTimeZone(this.TimeZone, this.BeginTime);
                    this.Status = SmartSearchOperationStatus.SearchInProgress;
                    this._pollTimer.Start();
                }
            }
            catch (Exception ex)
            {
                // Only a CommandAPIException that wraps a WebException counts as a connection
                // failure; any other exception, a bare WebException included, becomes an
                // unspecified server error. Clearing the id keeps Close from cancelling a search
                // that never started.
                if (ex is CommandAPIException && ex.InnerException is WebException)
                {
                    this.Status = SmartSearchOperationStatus.ConnectionFailedError;
                }
                else
                {
                    this.Status = SmartSearchOperationStatus.UnspecifiedServerError;
                }
                this._smartSearchId = Guid.Empty;
            }

            return this._taskCompletionSource.Task;
        }

        internal void Close()
        {
            // TrySetCanceled does nothing if the task already holds a result. Cancelling runs any
            // continuation attached to the task, such as the panel's cleanup in RunSearch.
            this._taskCompletionSource.TrySetCanceled();
            if (this._smartSearchId != Guid.Empty)
            {
                ControllerManager.ServerCommandController.SmartSearchCancel(this.CameraId, this._smartSearchId);
            }

            if (this._pollTimer != null)
            {
                this._pollTimer.Stop();
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031", Justification = "This being a callback, there is no other way to catch any exceptions gracfully.")]
        private void _progressUpdateTimer_Tick(object sender, EventArgs e)
        {
            // The timer is stopped on every tick and restarted only for SearchInProgress, so the
            // next poll comes half a second after this one finishes, and polling ends on any other
            // status, on a null status or on an exception.
            this._pollTimer.Stop();
            try
            {
                SmartSearchStatus status =
                    ControllerManager.ServerCommandController.SmartSearchGetStatus(this.CameraId, this._smartSearchId, false);
                if (status != null)
                {
                    switch (status.Status)
                    {
                        case SmartSearchStatusType.SearchInProgress:
                            this.CurrentSearchTime = DateTimeFormatter.ConvertToTimeZone(this.TimeZone, status.CurrentSearchTime);
                            this.Status = SmartSearchOperationStatus.SearchInProgress;
                            this._pollTimer.Start();
                            break;
                        case SmartSearchStatusType.SearchResultReady:
                            // The result completes the task and the timer is not restarted; the id
                            // is kept, so a later Close still sends a cancel to the server.
                            SmartSearchResult smartSearchResult =
                                ControllerManager.ServerCommandController.SmartSearchGetResult(
                                    this.CameraId,
                                    this._smartSearchId,
                                    false,
                                    true);

                            this.Status = SmartSearchOperationStatus.SearchResultReady;
                            this._taskCompletionSource.SetResult(smartSearchResult);
                            break;
                        case SmartSearchStatusType.SearchEndTimeReached:
                            // The direction comes from the time range: the panel sets EndTime to
                            // DateTime.MaxValue for a forward search and DateTime.MinValue for a
                            // backward one, so BeginTime < EndTime means a forward search reached
                            // the end.
                            if (this.BeginTime < this.EndTime)
                            {
                                this.Status = SmartSearchOperationStatus.SearchDatabaseEndReached;
                            }
                            else
                            {
                                this.Status = SmartSearchOperationStatus.SearchDatabaseStartReached;
                            }
                            // In this case and the two error cases below, polling does not
                            // complete the task; it stays pending until Close cancels it.
                            this._smartSearchId = Guid.Empty;
                            break;
                        case SmartSearchStatusType.UnspecifiedError:
                            this.Status = SmartSearchOperationStatus.UnspecifiedServerError;
                            this._smartSearchId = Guid.Empty;
                            break;
                        case SmartSearchStatusType.SearchCancelled:
                            this.Status = SmartSearchOperationStatus.SearchCanceledServerError;
                            this._smartSearchId = Guid.Empty;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                if (ex is CommandAPIException && ex.InnerException is WebException)
                {
                    this.Status = SmartSearchOperationStatus.ConnectionFailedError;
                }
                else
                {
                    this.Status = SmartSearchOperationStatus.UnspecifiedServerError;
                }
                this._smartSearchId = Guid.Empty;
            }
        }

        private Guid _smartSearchId = Guid.Empty;
        private SmartSearchOperationStatus _status;
        private DispatcherTimer _pollTimer;
        /// <summary>
        /// Created once per instance, so one operation object carries at most one result; each new
        /// search needs a new instance.
        /// </summary>
        private TaskCompletionSource<SmartSearchResult> _taskCompletionSource = new TaskCompletionSource<SmartSearchResult>();
        private DelegateCommand _closeOperationCommand;
        private DateTimeOffset _currentSearchTime;
    }
}
