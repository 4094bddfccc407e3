/*
 * Wraps an export job as a client message that a view can bind to, exposing progress text, a
 * progress value and which button is shown. Details and cancel clicks are passed on to the wrapped
 * job.
 */
using VideoOS.RemoteClient.Application.Controllers;

namespace VideoOS.RemoteClient.Application.Data.AccessControl.EventExport
{
    internal class ExportClientMessage : ClientMessage
    {
        /// <summary>
        /// Selects the single button the message shows; None shows neither.
        /// </summary>
        public enum ButtonType
        {
            None,
            Details,
            Cancel,
        }

        private string _progressText;
        private int _progress;
        private ButtonType _visibleButton;
        private readonly ExportJob _exportJob;

        public ExportClientMessage(ExportJob exportJob) : base(exportJob)
        {
            _exportJob = exportJob;
        }

        public string ProgressText
        {
            get
            {
                return _progressText;
            }
            set
            {
                // Change notification is raised only when the value actually differs, so setting
                // the same text repeatedly causes no view updates.
                if (_progressText != value)
                {
                    _progressText = value;
                    NotifyPropertyChanged("ProgressText");
                }
            }
        }

        public int Progress
        {
            get
            {
                return _progress;
            }
            set
            {
                if (_progress != value)
                {
                    _progress = value;
                    NotifyPropertyChanged("Progress");
                }
            }
        }

        public ButtonType VisibleButton
        {
            get
            {
                return _visibleButton;
            }
            set
            {
                if (_visibleButton != value)
                {
                    _visibleButton = value;
                    NotifyPropertyChanged("VisibleButton");
                }
            }
        }

        /// <summary>
        /// Forwards the click to the job passed to the constructor; the message keeps no state
        /// about cancellation itself.
        /// </summary>
        internal void CancelButtonClicked()
        {
            _exportJob.Cancel();
        }

        internal void DetailsButtonClicked()
        {
            _exportJob.ShowDetails();
        }
    }
}
