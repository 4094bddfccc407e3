/*
 * Runs one event export as a background job and mirrors the exporter's status into a client
 * message. The constructor creates the exporter, subscribes to its status changes and builds the
 * first message; Execute starts the export, and each status change, Cancel and CreateClientMessage
 * rebuild the message from the exporter's current status. Once an end state is seen the job stops
 * listening.
 */
using System;

using VideoOS.EventServer.Communication.AccessControl.Client;

using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.AccessControl.EventExport.Resources;
using VideoOS.RemoteClient.Application.Managers;

namespace VideoOS.RemoteClient.Application.Data.AccessControl.EventExport
{
    /// <summary>
    /// Background job implementation for exporting events
    /// </summary>
    internal class ExportJob : IJob
    {
        private ExportSettings _exportSettings;
        private EventExporter _eventExporter;
        private ExportClientMessage _exportClientMessage;
        /// <summary>
        /// Starts with an empty delegate so raising it needs no null check.
        /// </summary>
        public event EventHandler Cancelled = delegate {};

        /// <summary>
        ///  constructor
        /// </summary>
        public ExportJob(ExportSettings exportSettings)
        {
            _eventExporter = null;
            _exportSettings = exportSettings;
            _exportClientMessage = new ExportClientMessage(this);

            _eventExporter = new EventExporter();
            _eventExporter.StatusChanged += _accessControlEventExporter_StatusChanged;

            // Called only after the exporter exists, because the update reads the exporter's
            // status.
            UpdateClientMessage();
        }

        /// <summary>
        /// Start export of selected events.
        /// </summary>
        public void Execute()
        {
            _eventExporter.StartExport(_exportSettings);
            UpdateClientMessage();
        }

        /// <summary>
        /// Requests the job to cancel as soon as possible.
        /// </summary>
        public void Cancel()
        {
            if (_eventExporter != null)
            {
                _eventExporter.StopExport(false);
            }
            UpdateClientMessage();
            // Raised after the message has been refreshed.
            Cancelled(this, new EventArgs());

            // Removing a handler that UpdateClientMessage already detached has no effect.
            _eventExporter.StatusChanged -= _accessControlEventExporter_StatusChanged;
        }

        /// <summary>
        /// Show details dialog when completed.
        /// </summary>
        public void ShowDetails()
        {
            var exportDetailsDialog = new EventExport.ExportEventDetailsDialog();
            exportDetailsDialog.Owner = System.Windows.Application.Current.MainWindow;
            exportDetailsDialog.Initialize(_eventExporter.ExportSettings);
            exportDetailsDialog.ShowDialog();
        }

        /// <summary>
        /// When export is in progress, we do not allow to cancel the close the application.
        /// </summary>
        public bool PreventsApplicationRestart
        {
            // True in every state, including after the export has ended.
            get { return true; }
        }

        /// <summary>
        /// Creates a client message or null if there is no message.
        /// </summary>
        public ClientMessage CreateClientMessage()
        {
            UpdateClientMessage();
            return _exportClientMessage;
        }

        private void _accessControlEventExporter_StatusChanged(object sender, EventArgs e)
        {
            UpdateClientMessage();
        }

        private void UpdateClientMessage()
        {
            var status = _eventExporter.Status;
            _exportClientMessage.Text = _exportSettings.FileName;
            _exportClientMessage.ProgressText = status.ProgressText;
            _exportClientMessage.Progress = status.Progress;
            // Not started counts as cancellable, so the job can be stopped before it starts.
            if (status.State == ExportState.NotStarted || status.State == ExportState.InProgress)
            {
                // NotStarted and InProgress show Cancel, the three finished states show Details,
                // and any other state, such as Stopped, shows no button.
                _exportClientMessage.VisibleButton = ExportClientMessage.ButtonType.Cancel;
            }
            else if (status.State == ExportState.Complete || status.State == ExportState.CompletedWithErrors || status.State == ExportState.Failed)
            {
                _exportClientMessage.VisibleButton = ExportClientMessage.ButtonType.Details;
            }
            else
            {
                _exportClientMessage.VisibleButton = ExportClientMessage.ButtonType.None;
            }

            // Stopped is closable like the other end states but offers no Details button.
            if (status.State == ExportState.Complete || status.State == ExportState.CompletedWithErrors || status.State == ExportState.Failed || status.State == ExportState.Stopped)
            {
                _exportClientMessage.IsClosable = true;
                // The job stops listening for status changes once an end state is reached.
                _eventExporter.StatusChanged -= _accessControlEventExporter_StatusChanged;
            }
            else
            {
                _exportClientMessage.IsClosable = false;
            }
            
            if (status.State == ExportState.Failed || status.State == ExportState.CompletedWithErrors)
            {
                // Only Failed and CompletedWithErrors mark the message as an error; Stopped stays
                // neutral.
                _exportClientMessage.MessageType = MessageType.Error;
            }
            else
            {
                _exportClientMessage.MessageType = MessageType.None;
            }

            // Renewed on every update, so it reflects the last refresh rather than the job's
            // start.
            _exportClientMessage.CreateTime = DateTime.Now;
            // Each refresh expands the message area.
            Application.ControllerManager.ClientMessageController.ExpandMessageArea();
        }
    }
}
