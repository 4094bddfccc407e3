/*
 * Polls for product applications that are still running while the user is asked to close them, and
 * advances the navigation map once none remain or the user chooses Ignore. A
 * System.Threading.Timer runs the check one second after construction and then every two seconds,
 * and Retry runs the same check at once. The check and the Ignore handler share a static lock and
 * the _finished flag, so stopping the timer, disabling the buttons and calling MoveToNext happen
 * at most once per instance. Cancel exits through ApplicationService.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows.Input;
using Calbevia.Patch.Bootstrapper.NET8.Services;

namespace Calbevia.Patch.Bootstrapper.NET8.ViewModels
{
    public class CloseRunningApplicationsViewModel : ViewModelBase
    {
        /// <summary>
        /// Static, so all instances of this view model serialise their checks and their Ignore
        /// handling on this one lock.
        /// </summary>
        private static readonly object Locker = new object();
        private readonly Timer _timer;
        private bool _hasButtonsEnabled;
        /// <summary>
        /// Set once the screen has finished; any later check or Ignore returns without touching the
        /// timer or navigation.
        /// </summary>
        private bool _finished;

        public string RetryButtonText => _retryButtonText;
        public string IgnoreButtonText => _ignoreButtonText;
        public string CancelButtonText => _cancelButtonText;
        public ObservableCollection<string> RunningApplicationsList { get; set; }
        public ICommand RetryCommand { get; set; }
        public ICommand IgnoreCommand { get; set; }
        public ICommand CancelCommand { get; set; }

        public bool ButtonsEnabled
        {
            get => _hasButtonsEnabled;

            set
            {
                if (_hasButtonsEnabled != value)
                {
                    _hasButtonsEnabled = value;
                    OnPropertyChanged(nameof(ButtonsEnabled));
                }
            }
        }

        private readonly string _retryButtonText = "RETRY";
        private readonly string _ignoreButtonText = "IGNORE";
        private readonly string _cancelButtonText = "CANCEL";

        public CloseRunningApplicationsViewModel() : base(ViewTypes.CloseRunningApplicationsView)
        {
            _timer = new Timer(
                CheckForRunningApplications,
                null,
                TimeSpan.FromSeconds(1),
                TimeSpan.FromSeconds(2)
            );
            
            HideMainButtons = true;
            ButtonsEnabled = true;
            // Seeds the list from the last result held by ViewNavigationService, so the screen has
            // content before the first timer tick.
            RunningApplicationsList = new(ViewNavigationService.Instance.RunningApplications);

            RetryCommand = new MyCommand(() =>
            {
                CheckForRunningApplications(null);
            });
            
            IgnoreCommand = new MyCommand(() =>
            {
                lock (Locker)
                {
                    if (_finished)
                    {
                        return;
                    }

                    _finished = true;
                    // The timer is stopped and disposed inside the lock, so a tick that is already
                    // queued finds _finished set and returns.
                    _timer.Change(
                        Timeout.InfiniteTimeSpan,
                        Timeout.InfiniteTimeSpan
                    );
                    _timer.Dispose();

                    ButtonsEnabled = false;
                    ViewNavigationService.Instance.Map.MoveToNext();
                }
            });
            
            CancelCommand = new MyCommand(() => ApplicationService.Exit(true));
        }

        private void CheckForRunningApplications(object userState = null)
        {
            lock (Locker)
            {
                if (_finished)
                {
                    return;
                }
                
                // Signals and then resets the handle obtained for the product name, so it is not
                // left signaled; the ?. calls skip both steps when no handle comes back, and the
                // using disposes the handle after each check.
                using (var eventHandle = ApplicationService.GetOrCreateEventWaitHandler(ApplicationService.ProductName))
                {
                    eventHandle?.Set();
                    eventHandle?.Reset();
                }

                var isStillRunning = ApplicationService.IsProductApplicationStillRunning(out var runningApplications);
                ViewNavigationService.Instance.RunningApplications = runningApplications;
                // The list property has no notifying setter, so a new collection is built from the
                // fresh result and PropertyChanged is raised by hand.
                RunningApplicationsList = null;
                RunningApplicationsList = new(ViewNavigationService.Instance.RunningApplications);
                OnPropertyChanged(nameof(RunningApplicationsList));

                // Only a true result keeps polling; any other result falls through to the
                // finishing steps. When reached from the timer, these steps run on a thread-pool
                // thread.
                if (isStillRunning is true)
                {
                    return;
                }

                _finished = true;
                
                _timer.Change(
                    Timeout.InfiniteTimeSpan,
                    Timeout.InfiniteTimeSpan
                );
                _timer.Dispose();

                ButtonsEnabled = false;
                ViewNavigationService.Instance.Map.MoveToNext();
            }
        }
    }
}
