using System;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Export.Job;
using VideoOS.RemoteClient.Application.Data.Export.Job.ExportTasks;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Data.Export
{
    
    /// <summary>
    /// UI message for export. It handles the evaluation of buttons and other UI aspects.
    /// </summary>
	public class ExportClientMessage : ClientMessage
	{
		#region Private fields

		private ExportJob _exportJob;
		private ButtonType _buttonType;
		private bool _isRestoreExportListButtonVisible;

		#endregion Private fields

        /// <summary>
        /// Button displayed as UI aspect.
        /// </summary>
		public ButtonType VisibleButton
		{
			get
			{
				return _buttonType;
			}
			set
			{
				if (_buttonType != value)
				{
					_buttonType = value;
					NotifyPropertyChanged("VisibleButton");
				}
			}
		}

		public bool IsRestoreExportListButtonVisible
		{
			get
			{
				return _isRestoreExportListButtonVisible;
			}
			set
			{
				if (_isRestoreExportListButtonVisible != value)
				{
					_isRestoreExportListButtonVisible = value;
					NotifyPropertyChanged("IsRestoreExportListButtonVisible");
				}
			}
		}

        /// <summary>
        /// Determines if we need to show restore clip list button for failed export job.
        /// </summary>
        /// <param name="exportJob">Targeted export job.</param>
        /// <returns>True if restore clip list button need to be shown.</returns>
		private static bool GetIsRestoreExportListButtonVisible(ExportJob exportJob)
		{
			// Includes successful completion as well, so the button is shown for every job that
			// has finished.
			return exportJob.ExportState == ExportJob.ExportStates.CompletedWithErrors
			       || exportJob.ExportState == ExportJob.ExportStates.Cancelled
			       || exportJob.ExportState == ExportJob.ExportStates.Completed
			       || exportJob.ExportState == ExportJob.ExportStates.Failed;
		}

        /// <summary>
        /// Create an export client message.
        /// </summary>
        /// <param name="exportJob">Export job which need to be handled by this message.</param>
		internal ExportClientMessage([NotNull] ExportJob exportJob)
			: base(exportJob)
		{
		    exportJob.NullCheck(nameof(exportJob));

            this._exportJob = exportJob;
			this.Priority = ClientMessagePriority.Normal;
			this.Text = exportJob.ExportName;
			// These handlers are attached here and never detached in this class, so the job keeps
			// this message alive.
			exportJob.ProgressChanged += ExportJob_ProgressChanged;
			exportJob.ExportStateChanged += ExportJob_ExportStateChanged;

            UpdateStates();
		}

        internal void CancelJob()
        {
            // A job whose progress already shows 100 is not cancelled unless it is waiting;
            // UpdateStates sets 100 for finished, failed and waiting states.
            if (_exportJob != null && (this.Progress != 100f || _exportJob.ExportState == ExportJob.ExportStates.Waiting))
            {
                _exportJob.Cancel();
            }
        }

        internal ExportDetails ExportDetails
        {
            get
            {
                return _exportJob != null ? _exportJob.ExportDetails : null;
            }
        }
        
        #region Helper methods

        /// <summary>
        /// Handles export job state changed.
        /// </summary>
        /// <param name="sender">Export job.</param>
        /// <param name="e">Event information.</param>
		private void ExportJob_ExportStateChanged(object sender, EventArgs e)
		{
			UpdateStates();
		}

        /// <summary>
        /// Handles export job progress changed.
        /// </summary>
        /// <param name="sender">Export job.</param>
        /// <param name="e">Progress information.</param>
		private void ExportJob_ProgressChanged(object sender, ProgressEventArgs e)
		{
			// Progress events are ignored while waiting, so the 100 set by UpdateStates for that
			// state stays in place.
			if (_exportJob.ExportState != ExportJob.ExportStates.Waiting)
			{
				this.Progress = e.Progress;
			}
		}

        /// <summary>
        /// Maps export state to the button type.
        /// </summary>
        /// <param name="exportState">Export state.</param>
        /// <returns>Button type suited for export state.</returns>
		private static ButtonType GetButtonType(ExportJob.ExportStates exportState)
		{
			// Unknown states map to no button, are not closable, and show progress.
			switch (exportState)
			{
				case ExportJob.ExportStates.NotStarted:
				case ExportJob.ExportStates.Preparing:
				case ExportJob.ExportStates.Exporting:
				case ExportJob.ExportStates.Waiting:
				case ExportJob.ExportStates.Merging:
					return ButtonType.Cancel;

				case ExportJob.ExportStates.Cancelling:
				case ExportJob.ExportStates.Cancelled:
					return ButtonType.None;

				case ExportJob.ExportStates.Completed:
				case ExportJob.ExportStates.CompletedWithErrors:
				case ExportJob.ExportStates.Failed:
					return ButtonType.Details;

				default:
					return ButtonType.None;
			}
		}

        /// <summary>
        /// Export message can be closed if export is not currently waiting or running.
        /// </summary>
        /// <param name="exportState">Export state.</param>
        /// <returns>True if this export message can be closed.</returns>
		private static bool GetIsClosable(ExportJob.ExportStates exportState)
		{
			switch (exportState)
			{
				case ExportJob.ExportStates.NotStarted:
				case ExportJob.ExportStates.Preparing:
				case ExportJob.ExportStates.Exporting:
				case ExportJob.ExportStates.Waiting:
				case ExportJob.ExportStates.Merging:
					return false;

				case ExportJob.ExportStates.Cancelling:
				case ExportJob.ExportStates.Cancelled:
				case ExportJob.ExportStates.Completed:
				case ExportJob.ExportStates.CompletedWithErrors:
				case ExportJob.ExportStates.Failed:
					return true;

				default:
					return false;
			}
		}

        /// <summary>
        /// Maps export job state to the type of message. Used for future icon decoration.
        /// </summary>
        /// <param name="exportState">Export state from export job.</param>
        /// <returns>Type of message, gives information how message should be colored.</returns>
		private static MessageType GetMessageType(ExportJob.ExportStates exportState)
		{
			switch (exportState)
			{
				case ExportJob.ExportStates.NotStarted:
				case ExportJob.ExportStates.Preparing:
				case ExportJob.ExportStates.Exporting:
				case ExportJob.ExportStates.Cancelled:
				case ExportJob.ExportStates.Merging:
					return MessageType.None;

				case ExportJob.ExportStates.Completed:
					return MessageType.Confirmation;

				// Cancelling is shown as an error, while the finished Cancelled state is shown as
				// neutral.
				case ExportJob.ExportStates.Cancelling:
				case ExportJob.ExportStates.CompletedWithErrors:
				case ExportJob.ExportStates.Failed:
					return MessageType.Error;

				case ExportJob.ExportStates.Waiting:
					return MessageType.Warning;

				default:
					return MessageType.None;
			}
		}

		/// <summary>
		/// Determines if ExportState should display progress and progress text.
		/// </summary>
		private static bool GetShowProgress(ExportJob.ExportStates exportState)
		{
			switch (exportState)
			{
				case ExportJob.ExportStates.NotStarted:
				case ExportJob.ExportStates.Preparing:
				case ExportJob.ExportStates.Exporting:
				case ExportJob.ExportStates.Cancelling:
				case ExportJob.ExportStates.CompletedWithErrors:
				case ExportJob.ExportStates.Failed:
				case ExportJob.ExportStates.Waiting:
                case ExportJob.ExportStates.Merging:
					return true;

				case ExportJob.ExportStates.Cancelled:
				case ExportJob.ExportStates.Completed:
					return false;

				default:
					return true;
			}
		}

        /// <summary>
        /// Update states based on export job state.
        /// </summary>
		private void UpdateStates()
		{
			// Every property is set from the same captured state, so a state change during the
			// update cannot mix two states.
			var exportState = _exportJob.ExportState;

			VisibleButton = GetButtonType(exportState);
			IsClosable = GetIsClosable(exportState);
			MessageType = GetMessageType(exportState);
			ProgressText = _exportJob.ProgressText;
			ShowProgress = GetShowProgress(exportState);
			IsRestoreExportListButtonVisible = GetIsRestoreExportListButtonVisible(_exportJob);

			// Progress depends on state
			switch (_exportJob.ExportState)
			{
				case ExportJob.ExportStates.NotStarted:
					{
						Progress = 0;
						break;
					}

				case ExportJob.ExportStates.Cancelling:
				case ExportJob.ExportStates.Completed:
				case ExportJob.ExportStates.CompletedWithErrors:
				case ExportJob.ExportStates.Failed:
				case ExportJob.ExportStates.Waiting:
					{
						Progress = 100;
						break;
					}

				case ExportJob.ExportStates.Cancelled:
					{
						Progress = 100;
						break;
					}
			}

			// Reset time
			CreateTime = DateTime.Now;

			// Expand message area.
			Application.ControllerManager.ClientMessageController.ExpandMessageArea();
		}

		#endregion Helper methods
	}
}
