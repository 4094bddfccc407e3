/*
 * Shows a retrieval job as a closable client message with a progress bar, a status text and a Stop
 * button. The owning RetrievalJob sets State and Progress on it. Every change to either one goes
 * through UpdateProgressTextAndStopButton, which chooses the text, the message type and whether
 * Stop stays enabled. Close and Stop pass the user's action back to the job.
 */
using VideoOS.Platform.Client;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Data.Export.resources;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Data.Retrievals
{
    internal class RetrievalClientMessage : ClientMessage
    {
        private EdgeRetrievalTaskStates _state;
        /// <summary>
        /// The Stop button starts out visible and enabled. Only the terminal branches of
        /// UpdateProgressTextAndStopButton disable it, and nothing in this class enables it again.
        /// </summary>
        private bool _showStop = true;
        private bool _enableStop = true;
        private readonly RetrievalJob _retrievalJob;

        /// <summary>
        /// The current state of the retrieval job.
        /// </summary>
        public EdgeRetrievalTaskStates State
        {
            get
            {
                return _state;
            }
            set
            {
                // The text is refreshed before the notification is raised. Listeners therefore see
                // a ProgressText that already matches the new State.
                if (_state != value)
                {
                    _state = value;
                    UpdateProgressTextAndStopButton();
                    NotifyPropertyChanged(nameof(State));
                }
            }
        }
        /// <summary>
        ///  Get or set should stop button be visible
        /// </summary>
        public bool ShowStop
        {
            get
            {
                return _showStop;
            }
            set
            {
                if (_showStop != value)
                {
                    _showStop = value;
                    NotifyPropertyChanged(nameof(ShowStop));
                }
            }
        }

        /// <summary>
        /// Get or set should stop button be enabled
        /// </summary>
        public bool EnableStop
        {
            get
            {
                return _enableStop;
            }
            set
            {
                if (_enableStop != value)
                {
                    _enableStop = value;
                    NotifyPropertyChanged(nameof(EnableStop));
                }
            }
        }

        /// <summary>
        /// Create a new instance of <see cref="RetrievalClientMessage"/>
        /// </summary>
        /// <param name="retrievalJob">The retrieval job to use</param>
        public RetrievalClientMessage(RetrievalJob retrievalJob) : base(retrievalJob)
        {
            _retrievalJob = retrievalJob;
            IsClosable = true;
            MessageType = MessageType.None;
            Priority = ClientMessagePriority.Normal;
            Tag = null;
            Text = Strings.JobName;
            ShowProgress = true;
            ShowStop = true;
            // Progress is set on the base class and this class has no override for it. Listening
            // to its own PropertyChanged is how a new Progress value refreshes the text.
            PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(RetrievalClientMessage_PropertyChanged);
            // Computes the text once from the initial values, before the job pushes its first
            // State and Progress.
            UpdateProgressTextAndStopButton();
        }

        private void RetrievalClientMessage_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Progress))
            {
                UpdateProgressTextAndStopButton();
            }
        }

        /// <summary>
        /// Closes the message, nothing is done with the retrieved data
        /// </summary>
        public void Close()
        {
            if (_retrievalJob != null)
            {
                _retrievalJob.Close();
            }
        }

        /// <summary>
        /// Stops the message, the retrieved data is deleted
        /// </summary>
        public void Stop()
        {
            if (_retrievalJob != null)
            {
                // The confirmation box is modal and owned by the main window. Accessing
                // Application.Current.MainWindow requires the WPF UI thread, so Stop is expected
                // to be called from there.
                WpfMessageBoxResult result  = WpfMessageBox.Show(System.Windows.Application.Current.MainWindow, Strings.MessageBoxConfirmStop, Strings.MessageBoxConfirmStopTitle, WpfMessageBoxButton.YesNo);
                if (result == WpfMessageBoxResult.Yes)
                {
                    // The stop runs on the thread pool and is not awaited, so the UI thread
                    // returns at once. The message stays open, and the new state comes back later
                    // through State.
                    _ = System.Threading.Tasks.Task.Run(async () => await _retrievalJob.StopAsync(System.Threading.CancellationToken.None));
                }
            }
        }

        /// <summary>
        /// State branches are checked before the progress branches. For example, Failed with
        /// Progress 100 shows the failed text and an Error type, not Done. Progress 40 with a state
        /// that matches no branch keeps whatever text was set before.
        /// </summary>
        private void UpdateProgressTextAndStopButton()
        {
            if (State == EdgeRetrievalTaskStates.Stopped)
            {
                ProgressText = Strings.ProgressTextStopped;
                EnableStop = false;
            }
            else if (State == EdgeRetrievalTaskStates.Stopping)
            {
                ProgressText = Strings.ProgressTextStopping;
            }
            else if (State == EdgeRetrievalTaskStates.InProgress)
            {
                ProgressText = Strings.ProgressTextInProgress;
            }
            else if (State == EdgeRetrievalTaskStates.SucceededWithDeleteError)
            {
                ProgressText = Export.resources.Strings.ExportJobDoneWithErrors;
                EnableStop = false;
            }
            else if (State == EdgeRetrievalTaskStates.Failed)
            {
                ProgressText = Export.resources.Strings.ExportJobFailed;
                MessageType = MessageType.Error;
                EnableStop = false;
            }
            else if (Progress == 0)
            {
                // Reached only when the state matched no earlier branch. A progress of 0 is then
                // shown as queued.
                ProgressText = Strings.ProgressTextQueued;
            }
            else if (Progress == 100)
            {
                // Progress 100 with no terminal state turns the message into a confirmation and
                // hides the progress bar.
                ProgressText = Strings.ProgressTextDone;
                EnableStop = false;
                ShowProgress = false;
                MessageType = MessageType.Confirmation;
            }
        }
    }

}
