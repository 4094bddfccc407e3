/*
 * Shows a list of test tasks, starts each one on its own background thread when the form loads,
 * and collects failure messages on a second tab. Tasks report progress through their StatusChange
 * event. The handler moves each report onto the UI thread, adds an error row for a failure that
 * has a message, and counts finished tasks. Once every listed task has finished and at least one
 * error row exists, it brings the errors tab forward.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;
using VideoOS.Analytics.Events.Resources;

namespace VideoOS.Analytics.Events.Admin
{
    public partial class AnalyticsEventTestDialog : Form
    {
        /// <summary>
        /// Count of tasks that have reached a complete status since RunAll last reset it.
        /// </summary>
        private int _completedTasks;

        #region Public Methods

        public AnalyticsEventTestDialog()
        {
            InitializeComponent();

            Text = StringResources.AnalyticsEventTest_Title;
        }

        /// <summary>
        /// Subscribing here means status changes raised while the item is listed reach the error
        /// list and the completion count.
        /// </summary>
        public void AddTask(TestTaskItem task)
        {
            task.StatusChange += StatusChangeHandler;
            _testTaskList.Items.Add(task);
        }

        public void RemoveTask(TestTaskItem task)
        {
            task.StatusChange -= StatusChangeHandler;
            _testTaskList.Items.Remove(task);
        }

        public void RunAll()
        {
            _errorList.Items.Clear();
            _completedTasks = 0;

            // Run each task in a separate thread
            foreach (TestTaskItem item in _testTaskList.Items)
            {
                // The thread copies the caller's cultures so resource strings match the UI
                // language. Being a background thread, it does not keep the process alive after
                // the dialog closes.
                Thread testTaskThread = new Thread(item.Run)
                {
                    Name = item.Text,
                    IsBackground = true,
                    CurrentCulture = Thread.CurrentThread.CurrentCulture,
                    CurrentUICulture = Thread.CurrentThread.CurrentUICulture
                };
                testTaskThread.Start();
            }
        }

        #endregion

        #region Private Methods

        private void AnalyticsEventTestDialog_Load(object sender, EventArgs e)
        {
            RunAll();
        }

        private void StatusChangeHandler(object sender, StatusChangeEventArgs e)
        {
            if (InvokeRequired)
            {
                // Task threads raise this event, so the call is re-posted to the UI thread, where
                // the list and tab changes are made.
                BeginInvoke(new EventHandler<StatusChangeEventArgs>(StatusChangeHandler), new[] { sender, e });
                return;
            }

            if (e.Status == TestStaus.Fail && !String.IsNullOrEmpty(e.ErrorMessage))
            {
                ListViewItem errorItem = new ListViewItem(e.ErrorMessage)
                {
                    ImageIndex = 3
                };

                _errorList.Items.Add(errorItem);
            }

            // When all tasks are done, switch to error tab if there are errors
            if (TestTaskItem.IsComplete(e.Status))
            {
                // For example, with three tasks the third completion brings the count to 3, and
                // the tab switches only if an error row was added.
                Interlocked.Increment(ref _completedTasks);
                if (_completedTasks == _testTaskList.Items.Count && _errorList.Items.Count > 0)
                {
                    _tabControl.SelectedTab = _errorsTabPage;
                }
            }
        }

        #endregion
    }
}
