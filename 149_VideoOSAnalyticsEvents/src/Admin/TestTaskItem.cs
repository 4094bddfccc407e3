/*
 * Base list-view row for a test task: the row text is the task name and the second column shows
 * status text. Subclasses implement Run, which executes on a worker thread and reports progress by
 * assigning Status. Each assignment redraws the row on the UI thread and raises StatusChange with
 * the status and the error message current at that moment. IsComplete defines which statuses count
 * as finished for listeners that wait on a task.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using VideoOS.Analytics.Events.Resources;

namespace VideoOS.Analytics.Events.Admin
{
    public abstract class TestTaskItem : ListViewItem
    {
        #region Private Fields

        /// <summary>
        /// Worker threads write these fields and the UI thread reads them.
        /// </summary>
        private volatile TestStaus _status;
        private volatile string _errorMessage;
        private EventHandler<StatusChangeEventArgs> _statusChange;

        #endregion

        #region Public Events

        public event EventHandler<StatusChangeEventArgs> StatusChange
        {
            add
            {
                // Adds the handler with a compare-and-swap loop. If another thread changed
                // _statusChange between the read and the swap, CompareExchange returns the newer
                // delegate and the loop retries with it, so a concurrent subscription is not lost.
                EventHandler<StatusChangeEventArgs> handler = _statusChange;
                EventHandler<StatusChangeEventArgs> currentHandler;
                do
                {
                    currentHandler = handler;
                    EventHandler<StatusChangeEventArgs> newHandler = (EventHandler<StatusChangeEventArgs>)Delegate.Combine(currentHandler, value);
                    handler = Interlocked.CompareExchange(ref _statusChange, newHandler, currentHandler);
                }
                while (handler != currentHandler);
            }
            remove
            {
                // Same retry loop as add, but it removes the handler.
                EventHandler<StatusChangeEventArgs> handler = _statusChange;
                EventHandler<StatusChangeEventArgs> currentHandler;
                do
                {
                    currentHandler = handler;
                    EventHandler<StatusChangeEventArgs> newHandler = (EventHandler<StatusChangeEventArgs>)Delegate.Remove(currentHandler, value);
                    handler = Interlocked.CompareExchange(ref _statusChange, newHandler, currentHandler);
                }
                while (handler != currentHandler);
            }
        }

        #endregion

        #region Public Properties

        public virtual string ErrorMessage
        {
            get { return _errorMessage; }
            set { _errorMessage = value; }
        }

        public virtual TestStaus Status
        {
            get { return _status; }
            set
            {
                _status = value;
                // The arguments capture _errorMessage now, so subclasses set ErrorMessage before
                // Status for the message to travel with a failure.
                StatusChangeEventArgs e = new StatusChangeEventArgs(_status, _errorMessage);
                UpdateStatus(this, e);
                if (_statusChange != null)
                {
                    // Handlers run synchronously on the thread that set Status.
                    _statusChange(this, e);
                }
            }
        }

        #endregion

        #region Public Methods

        public TestTaskItem(string name)
        {
            // Adds the column at index 1 that UpdateStatus writes status text into.
            SubItems.Add(new ListViewSubItem());
            Text = name;
            _status = TestStaus.NotStarted;
        }

        // Returns true if the test task is complete (success, fail, abort)
        public static bool IsComplete(TestStaus status)
        {
            // DependencyFail and Aborted also count as complete, so waiters are released even when
            // a task did not succeed.
            return status == TestStaus.Success ||
                status == TestStaus.Fail ||
                status == TestStaus.DependencyFail ||
                status == TestStaus.Aborted;
        }

        public virtual void UpdateStatus(object sender, StatusChangeEventArgs e)
        {
            // With no list or no window handle there is nothing to draw and BeginInvoke would
            // throw, so the update is dropped and the row keeps its last drawn state.
            if (ListView == null || !ListView.IsHandleCreated)
            {
                return;
            }

            if (ListView.InvokeRequired)
            {
                // Re-posts the call to the thread that owns the ListView.
                ListView.BeginInvoke(new EventHandler<StatusChangeEventArgs>(UpdateStatus), new[] { sender, e });
                return;
            }

            // Indexes refer to the dialog's image list: 0 is the arrow for pending states, 1 is
            // the checkmark, and 2 is the red delete icon for failure and abort.
            switch(e.Status)
            {
                case TestStaus.NotStarted:
                    ImageIndex = 0;
                    SubItems[1].Text = StringResources.AnalyticsEventTest_StatusNotStarted;
                    break;
                case TestStaus.InProgress:
                    ImageIndex = 0;
                    SubItems[1].Text = StringResources.AnalyticsEventTest_StatusInProgress;
                    break;
                case TestStaus.Waiting:
                    ImageIndex = 0;
                    SubItems[1].Text = StringResources.AnalyticsEventTest_StatusWaiting;
                    break;
                case TestStaus.Success:
                    ImageIndex = 1;
                    SubItems[1].Text = StringResources.AnalyticsEventTest_StatusSuccess;
                    break;
                case TestStaus.Fail:
                    ImageIndex = 2;
                    SubItems[1].Text = StringResources.AnalyticsEventTest_StatusFail;
                    break;
                case TestStaus.DependencyFail:
                    ImageIndex = 2;
                    SubItems[1].Text = StringResources.AnalyticsEventTest_StatusFail;
                    break;
                case TestStaus.Aborted:
                    ImageIndex = 2;
                    SubItems[1].Text = StringResources.AnalyticsEventTest_StatusAborted;
                    break;
            }
        }

        public abstract void Run(object obj);
        
        #endregion
    }
}
