/*
 * Runs the registered login tasks and then the login UI tasks, and reports the outcome through the
 * callback given to the constructor. Progress from the login tasks is mapped into the part of the
 * front page progress that was still left at construction, and it is written on the UI dispatcher.
 * When the login tasks finish, progress updates stop, their events are unsubscribed and
 * LoginUITasks is created on the dispatcher. Whichever of Completed, Canceled or Closed fires
 * first unsubscribes all three and passes the matching Result to the callback.
 */
using System.Threading.Tasks;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;
using VideoOS.RemoteClient.Application.SubViews;
using VideoOS.UI.Common.WPF.Frontpage;
using VideoOS.Platform;
using VideoOS.UI.Common.WPF.Utils.Threading;

namespace VideoOS.RemoteClient.Application.Managers
{
    internal class LoginExtensionManager
    {
        public enum Result
        {
            Completed,
            Cancelled,
            Closed
        }

        /// <summary>
        /// Cleared on completion so that progress events still arriving late no longer overwrite
        /// the front page model.
        /// </summary>
        private bool updateProgress;
        private double _initialProgress;
        private LoginTasks _loginTasks;
        private LoginUITasks _loginUITasks;
        private FrontPageModel _frontPageModel;

        //Instead of using _frontPageModel.Progress for the progress our manager is using it's own progress and combines
        //that progress with the progress that is represented by frontPageModel.Progress - this allows that components
        //don't have to care about what other components are doing thus each component can use progress from 0 - 100 and 
        //still works fine with other components that already do logins without using our manager.

        private System.Func<Result, Task> _completedAction;

        public LoginExtensionManager(FrontPageModel frontPageModel, System.Func<Result,Task> completedAction)
        {
            _frontPageModel = frontPageModel;
            // Captured once, so all later progress is scaled into the range from this value up to
            // 1.0.
            _initialProgress = _frontPageModel.Progress;
            _completedAction = completedAction;
        }

        public void Execute()
        {
            updateProgress = true;
            _loginTasks = new LoginTasks();
            _loginTasks.ProgressChanged += loginTasks_ProgressChanged;
            _loginTasks.Completed += loginTasks_Completed;
 
            _loginTasks.Execute();
        }

        private void UnsubscribeLoginTaskEvents()
        {
            if (_loginTasks != null)
            {
                _loginTasks.ProgressChanged -= loginTasks_ProgressChanged;
                _loginTasks.Completed -= loginTasks_Completed;
            }
        }

        private void UnsubscribeLoginUITaskEvents()
        {
            if (_loginUITasks != null)
            {
                _loginUITasks.Completed -= uiTasks_Completed;
                _loginUITasks.Canceled -= uiTasks_Canceled;
                _loginUITasks.Closed -= uiTasks_Closed;
            }
        }

        private void loginTasks_ProgressChanged(object sender, ProgressAndTextChangedEventArgs e)
        {
            if (updateProgress)
            {
                // Maps the task progress linearly into the range that remains. For example, with
                // an initial progress of 0.4 and e.Progress of 0.5: 0.4 + 0.6 × 0.5 = 0.7. An
                // e.Progress of 1.0 always reaches 1.0.
                double progressPercentageLeft = 1.0 - _initialProgress;
                double newProgress = _initialProgress + (progressPercentageLeft * e.Progress);

                System.Windows.Application.Current.Dispatcher.InvokeAsync(() =>
                {
                    _frontPageModel.Progress = newProgress;
                    _frontPageModel.Message = e.Message;
                });
            }
        }

        private void loginTasks_Completed(object sender, System.EventArgs e)
        {
            updateProgress = false;
            UnsubscribeLoginTaskEvents();

            // The UI tasks are built and started on the dispatcher because they work with the
            // front page model and sub-view models.
            System.Windows.Application.Current.Dispatcher.InvokeAsync(() =>
            {
                _loginUITasks = new LoginUITasks(_frontPageModel, ((SCEnvironmentManager)EnvironmentManager.Instance).SubViewModels);
                _loginUITasks.Completed += uiTasks_Completed;
                _loginUITasks.Canceled += uiTasks_Canceled;
                _loginUITasks.Closed += uiTasks_Closed;
                _loginUITasks.Execute();
            });
        }

        /// <summary>
        /// Each outcome handler unsubscribes all three events before calling the callback, so the
        /// callback runs at most once per LoginUITasks instance.
        /// </summary>
        private async void uiTasks_Closed(object sender, System.EventArgs e)
        {
            UnsubscribeLoginUITaskEvents();
            await _completedAction(Result.Closed);
        }

        private async void uiTasks_Canceled(object sender, System.EventArgs e)
        {
            UnsubscribeLoginUITaskEvents();
            await _completedAction(Result.Cancelled);
        }

        private async void uiTasks_Completed(object sender, System.EventArgs e)
        {
            UnsubscribeLoginUITaskEvents();
            await _completedAction(Result.Completed);
        }
    }
}
