using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;

namespace VideoOS.RemoteClient.Application.UI.Common
{
    /// <summary>
    /// A dialog that is used to show a progress bar while a task is running.
    /// </summary>
    public partial class ProgressBarDialog : Window
    {
        private const uint MF_BYCOMMAND = 0x00000000;
        private const uint MF_GRAYED = 0x00000001;
        private const uint MF_ENABLED = 0x00000000;
        private const uint SC_CLOSE = 0xF060;
        private const int WM_SHOWWINDOW = 0x00000018;
        private const int WM_CLOSE = 0x0010;

        /// <summary>
        /// One-shot timer that closes the dialog 1000 ms after UpdateStatus; Shutdown disposes it
        /// and sets it to null.
        /// </summary>
        private System.Timers.Timer _closeTimer = null;
        /// <summary>
        /// While false, Window_Closing cancels every close, including Close() from code; only
        /// UpdateStatus sets it true.
        /// </summary>
        private bool _closeAllowed = false;

        #region Dependency properties

        /// <summary>
        /// Text displayed in the progress bar dialog
        /// </summary>
        public static readonly DependencyProperty ProgressBarStatusTextProperty =
            DependencyProperty.Register("ProgressBarStatusText", typeof(string), typeof(ProgressBarDialog));

        /// <summary>
        /// Setting to display close button
        /// </summary>
        public static readonly DependencyProperty CloseButtonVisibilityProperty =
            DependencyProperty.Register("CloseButtonVisibility", typeof(Visibility), typeof(ProgressBarDialog), 
                new PropertyMetadata(Visibility.Collapsed));

        #endregion
        public ProgressBarDialog()
        {
            InitializeComponent();
            FlowDirection = LanguageControl.SelectedFlowDirection;

            _buttonClose.Content = resources.Strings.ProgressBarDialogCloseButtonText;
            _closeAllowed = false;
            _buttonClose.IsEnabled = false;
            _closeTimer = new System.Timers.Timer();
            _closeTimer.Elapsed += _closeTimer_Elapsed;
            // Elapsed fires once per Start, so each outcome schedules a single close.
            _closeTimer.AutoReset = false;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            WindowInteropHelper hwnd = new WindowInteropHelper(this);
            IntPtr hSysMenu = NativeMethods.GetSystemMenu(hwnd.Handle, false);

            // Grays the system-menu Close item while the job runs; UpdateStatus enables it again.
            NativeMethods.EnableMenuItem(hSysMenu, SC_CLOSE, MF_GRAYED);
            Icon = OemResourceController.Instance.ApplicationIcon;
        }

        /// <summary>
        /// Keeps the dialog open until the job outcome has been shown.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (!_closeAllowed)
            {
                e.Cancel = true;
            }
        }

        private void _buttonClose_Click(object sender, RoutedEventArgs e)
        {
            Shutdown();
        }

        private void _closeTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed is raised on a thread-pool thread, and Close must run on the dispatcher
            // thread.
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new ThreadStart(Shutdown));
        }

        /// <summary>
        /// Setter and getter for text displayed in the progress bar dialog
        /// </summary>
        public string ProgressBarStatusText
        {
            get { return (string)GetValue(ProgressBarStatusTextProperty); }
            set { SetValue(ProgressBarStatusTextProperty, value); }
        }

        /// <summary>
        /// Setter and getter for CloseButtonVisibilityProperty
        /// </summary>
        public Visibility CloseButtonVisibility
        {
            get { return (Visibility)GetValue(CloseButtonVisibilityProperty); }
            set { SetValue(CloseButtonVisibilityProperty, value); }
        }

        /// <summary>
        /// Setter for success SucceededStatusText.
        /// </summary>
        public string SucceededStatusText { get; set; }

        /// <summary>
        /// Setter for failure FailedStatusText.
        /// </summary>
        public string FailedStatusText { get; set; }

        /// <summary>
        /// Update the status
        /// </summary>
        /// <param name="succeeded">Update status accordingly</param>
        /// <param name="closeAutomaticallyIfFailed">if TRUE, closes the dialog, if the operation did fail.</param>
        public void UpdateStatus(bool succeeded, bool closeAutomaticallyIfFailed = false)
        {
            // Runs on the dispatcher thread; Show and ShowDialog post it through
            // Dispatcher.BeginInvoke.
            _closeAllowed = true;
            _buttonClose.IsEnabled = true;

            Activate();
            _progressBar.IsIndeterminate = false;
            _progressBar.Value = 100;

            // Success always closes after 1000 ms. Failure closes after 1000 ms only with
            // closeAutomaticallyIfFailed; otherwise the Close button is shown and the user closes
            // the dialog.
            if (succeeded)
            {
                ProgressBarStatusText = SucceededStatusText;
                _closeTimer.Interval = 1000;
                _closeTimer.Start();
            }
            else
            {
                SolidColorBrush br = new SolidColorBrush(Color.FromRgb(255, 0, 0));
                br.Freeze();
                _progressBar.Foreground = br;
                ProgressBarStatusText = FailedStatusText;
                if (closeAutomaticallyIfFailed)
                {
                    _closeTimer.Interval = 1000;
                    _closeTimer.Start();
                }
                else
                {
                    CloseButtonVisibility = Visibility.Visible;
                }
            }

            // Closing is allowed from here on, so the system-menu Close item is enabled again.
            WindowInteropHelper hwnd = new WindowInteropHelper(this);
            IntPtr hSysMenu = NativeMethods.GetSystemMenu(hwnd.Handle, false);
            NativeMethods.EnableMenuItem(hSysMenu, SC_CLOSE, MF_ENABLED);
        }

        private void Shutdown()
        {
            // The null check lets Shutdown run more than once without touching a disposed timer.
            if (_closeTimer != null)
            {
                _closeTimer.Stop();
                _closeTimer.Elapsed -= _closeTimer_Elapsed;
                _closeTimer.Dispose();
                _closeTimer = null;
            }
            Close();
        }

        /// <summary>
        /// Start the progress bar dialog waiting a job to be done. And close automatically after the job is done.
        /// </summary>
        /// <param name="job">Job to be done</param>
        /// <param name="closeAutomaticallyIfFailed">Close automatically if job failed</param>
        public void Show(Task<bool> job, bool closeAutomaticallyIfFailed = false)
        {
            // Run in background to avoid blocking the UI thread while waiting for the job to be done
            _ = Task.Run(async () =>
            {
                bool succeeded = false;
                try
                {
                    // A job that throws is reported the same way as one that returns false.
                    succeeded = await job;
                }
                catch
                {
                }
                // Posted to the dispatcher because UpdateStatus changes UI elements.
                await Dispatcher.BeginInvoke((Action)(() => UpdateStatus(succeeded, closeAutomaticallyIfFailed)));
            });

            base.Show();
        }

        /// <summary>
        /// Show progress bar dialog waiting a job to be done. And close automatically after the job is done.
        /// </summary>
        /// <param name="job">Job to be done</param>
        /// <param name="closeAutomaticallyIfFailed">Close automatically if job failed</param>
        /// <returns>Return job success status</returns>
        public bool ShowDialog(Task<bool> job, bool closeAutomaticallyIfFailed = false)
        {
            // Written by the background task before it posts UpdateStatus. ShowDialog cannot
            // return before the window closes, and closing needs UpdateStatus to have run, so
            // result holds the job outcome when it is returned.
            bool result = false;

            // Run in background to avoid blocking the UI thread while waiting for the job to be done
            _ = Task.Run(async () =>
            {
                try
                {
                    bool succeeded = await job;
                    result = succeeded;
                }
                catch
                {
                }

                await Dispatcher.BeginInvoke((Action)(() => UpdateStatus(result, closeAutomaticallyIfFailed)));
            });

            base.ShowDialog();
            return result;
        }
    }
}
