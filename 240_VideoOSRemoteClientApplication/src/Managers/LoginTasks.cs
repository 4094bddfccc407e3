/*
 * Runs every login task registered with the environment manager in parallel and reports progress
 * and a single Completed event. Execute first reports 0 progress with an empty message, then loads
 * the tasks and starts them on the thread pool. Each finished task, whether it succeeded or
 * failed, raises the completed count. Each progress report is sent after a 250 ms delay through
 * the UI dispatcher, so progress events can arrive after Completed. With no tasks, Completed is
 * raised at once on the calling thread.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.DRARIVEL.Manager;
using VideoOS.RemoteClient.Application.Managers.Resources;
using VideoOS.Platform;
using VideoOS.UI.Common.WPF.Utils.Threading;
using static System.Threading.Thread;

namespace VideoOS.RemoteClient.Application.Managers
{
    public class LoginTasks
    {
        private IList<ILoginTask> _loginTasks;
        private object _progressLock = new object();
        private int _tasksCompleted;
        private int _taskCount;
        private string _progressMessage = string.Empty;

        public event EventHandler Completed;
        public event EventHandler<ProgressAndTextChangedEventArgs> ProgressChanged;

        public LoginTasks()
        {

        }

        public void Execute()
        {
            FireProgressAndTextChanged(0.0);
            LoadTasks();
            RunTasks();
        }

        private void LoadTasks()
        {
            _loginTasks = ((SCEnvironmentManager)EnvironmentManager.Instance).LoginTasks;
        }

        /// <summary>
        /// Completed is raised on a thread-pool thread, after Parallel.ForEach has returned for
        /// every task.
        /// </summary>
        private void RunTasks()
        {
            if (_loginTasks.Count > 0)
            {
                _taskCount = _loginTasks.Count;
                CreateProgressMessage();
                UpdateProgress(0.0);
                _ = Task.Run(() =>
                {
                    Parallel.ForEach(_loginTasks, task =>
                    {
                        try
                        {
                            // A failing task is logged and not rethrown, so the other tasks still
                            // run. The finally block still counts it toward the progress.
                            task.Execute();
                        }
                        catch (Exception ex)
                        {
                            Application.Logger.LogError("Login task '{DisplayName}' did not complete. Exception: {Exception}", task.DisplayName, ex);
                        }
                        finally
                        {
                            IncreaseProgress();
                        }
                    });
                    FireCompletedEvent();
                });
            }
            else
            {
                FireCompletedEvent();
            }
        }

        /// <summary>
        /// Joins the display names with ", ", so tasks A and B give "A, B", and inserts the result
        /// into the localized format string. It runs before the first progress report, so all
        /// reports carry this text.
        /// </summary>
        private void CreateProgressMessage()
        {
            StringBuilder stringBuilder = new StringBuilder();

            foreach (ILoginTask task in _loginTasks)
            {
                if (stringBuilder.Length > 0)
                    stringBuilder.Append(", ");

                stringBuilder.Append(task.DisplayName);
            }

            _progressMessage = string.Format(CultureInfo.CurrentCulture, Strings.LoginExtensionDisplayNames, stringBuilder.ToString());
        }

        /// <summary>
        /// The increment and the ratio are computed under the lock, because parallel workers call
        /// this at the same time. For example, with 3 tasks the second finished task gives 2/3 ≈
        /// 0.667. A count of zero leaves the progress at 1.0.
        /// </summary>
        private void IncreaseProgress()
        {
            double progress = 1.0;

            lock (_progressLock)
            {
                _tasksCompleted++;
                if (_taskCount > 0)
                    progress = (double)_tasksCompleted / (double)_taskCount;
            }

            UpdateProgress(progress);
        }

        /// <summary>
        /// Each call posts its own delayed report. Because these reports run independently, they
        /// are not guaranteed to reach the dispatcher in the order of their progress values.
        /// </summary>
        private void UpdateProgress(double progress)
        {
            Task.Run(() =>
            {
                // In normal operation the tasks will be finished almost at the same speed. Even if there are
                // many tasks, it will take a fraction of a second to complete them. In that case we will only see
                // the end result of the progress bar. By adding an artificial delay, we will show more of the ongoing
                // process.
                Sleep(250);

                System.Windows.Application.Current.Dispatcher.InvokeOrCall(() => FireProgressAndTextChanged(progress));
            });
        }
        private void FireCompletedEvent()
        {
            EventHandler handler = Completed;
            handler?.Invoke(this, new EventArgs());
        }

        private void FireProgressAndTextChanged(double progress)
        {
            EventHandler<ProgressAndTextChangedEventArgs> handler = ProgressChanged;
            handler?.Invoke(this, new ProgressAndTextChangedEventArgs(progress, _progressMessage));
        }
    }
}
