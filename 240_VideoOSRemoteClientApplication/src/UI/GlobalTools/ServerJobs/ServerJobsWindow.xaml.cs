/*
 * Shows the server jobs list in a dialog that allows one instance at a time and wires its buttons
 * to the task manager and window controller. A static field records the loaded dialog, so
 * ShowSingleInstance either creates one or restores and focuses the existing one. Each Loaded
 * creates a fresh ServerJobsViewModel as DataContext, and Unloaded or Close releases it. Go to
 * opens the selected cameras in a floating window switched to playback at the earliest job start,
 * and Stop asks the task manager to stop the selected job after confirmation. The nested
 * converters derive button enabling and status-text visibility from job state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Controllers.WorkSpace;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.Retrievals;
using VideoOS.RemoteClient.Application.UI.GlobalTools.resources;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.Shared.ServerAPI;
using Strings = VideoOS.RemoteClient.Application.UI.GlobalTools.resources.Strings;

namespace VideoOS.RemoteClient.Application.UI.GlobalTools.ServerJobs
{
	/// <summary>
	/// Interaction logic for ServerJobsDialog.xaml
	/// </summary>
	public partial class ServerJobsDialog : VideoOSDialog
	{
		private ServerJobsViewModel _model;
		private IControllerManager _controllerManager;
		/// <summary>
		/// Set in the Loaded handler and cleared in Unloaded, not in the constructor.
		/// </summary>
		private static ServerJobsDialog _shownDialogSingleInstance = null;

		/// <summary>
		/// Show Dialog
		/// </summary>
		public static void ShowSingleInstance(IControllerManager controllerManager, Window parentWindow)
		{
			// A new dialog registers itself only once its Loaded event fires.
			if (_shownDialogSingleInstance == null)
			{
				var dialog = new ServerJobsDialog(controllerManager, parentWindow);
				dialog.Show();
				return;
			}

			if (_shownDialogSingleInstance.WindowState == WindowState.Minimized)
			{
				_shownDialogSingleInstance.WindowState = WindowState.Normal;
			}
			_shownDialogSingleInstance.Focus();
			_shownDialogSingleInstance.BringIntoView();
		}

		/// <summary>
		/// Constructor
		/// </summary>
		private ServerJobsDialog(IControllerManager controllerManager, Window parentWindow)
		{
			InitializeComponent();

			_controllerManager = controllerManager;

			Loaded += (sender, args) =>
			{
				_shownDialogSingleInstance = this;
				// Closing the parent window closes this dialog through ParentWindow_Closing.
				parentWindow.Closing += ParentWindow_Closing;
			};
			Unloaded += (sender, args) =>
			{
				parentWindow.Closing -= ParentWindow_Closing;
				_shownDialogSingleInstance = null;
			};
		}

		/// <summary>
		/// Closing the subdialog when the parent window closes
		/// </summary>
		private void ParentWindow_Closing(object sender, CancelEventArgs e)
		{
			Close();
		}

		/// <summary>
		/// The close must be called externally when releasing
		/// </summary>
		public new void Close()
		{
			// Acts only while a model exists; before load or after unload this call does nothing,
			// including not closing the window.
			if (_model != null)
			{
				_controllerManager = null;
				_model.Close();
				base.Close();
			}
		}

		private void Button_Close(object sender, EventArgs eventArgs)
		{
			Close();
		}

		private void ServerJobsWindow_OnLoaded(object sender, RoutedEventArgs e)
		{
			// Any previous model is closed first so a reload does not leave two event
			// subscriptions.
			if (_model != null)
			{
				_model.Close();
				_model = null;
			}
			_model = new ServerJobsViewModel(_controllerManager);

			DataContext = _model;
		}
		
		private void ServerJobsWindow_OnUnloaded(object sender, RoutedEventArgs e)
		{
			if (_model != null)
			{
				_model.Close();
				_model = null;
			}
		}

		private void ServerJobsWindow_OnActivated(object sender, EventArgs eventArgs)
		{
			if (_model != null)
			{
				// Activation requests a refresh; the model ignores it while a previous request is
				// still pending.
				_model.Refresh();
			}
		}

		private bool ShowJob(object item)
		{
			JobData jd = item as JobData;
			// Accepts only jobs created by the current user.
			if (jd != null && jd.CurrentUserJob)
			{
				return true;
			}
			return false;
		}

		private void Table_OnSelectionChanged(object sender, EventArgs e)
		{
			var table = sender as VideoOSTable;
			if (table != null)
			{
				_model.SelectedEntry = table.SelectedItem;
			}
		}

		private void GotoButton_OnClick(object sender, RoutedEventArgs e)
		{
			if (JobsTable.SelectedItems != null && JobsTable.SelectedItems.Count > 0)
			{
				Guid windowId = Guid.Empty;
				// Starting at MaxValue lets the first real start time replace it.
				DateTime beginTime = DateTime.MaxValue;

				// One selection opens that camera in a floating window, using the live or playback
				// selection of the globally selected workroom.
				if (JobsTable.SelectedItems.Count == 1)
				{
					var jd = JobsTable.SelectedItems[0] as JobData;
					if (jd != null)
					{
						beginTime = jd.StartTime;
						var workroom = _controllerManager.MultiWindowController.GetGlobalSelectedWindowManager().WorkroomController.SelectedWorkroom;
						(var liveCameraId, WorkSpaceMode mode) = WorkSpaceController.GetLiveOrPlaybackSelection(workroom);
						windowId = _controllerManager.MultiWindowController.ShowCameraInFloatingWindow(jd.DeviceId, null, liveCameraId, mode);
					}
				}
				else if (JobsTable.SelectedItems.Count > 1)
				{
					// Several selections open one view of the distinct cameras, and the browse
					// time is the earliest start, for example 09:50 out of 10:05 and 09:50.
					var devicesList = new List<Guid>();
					var timestampsList = new List<DateTime>();
					foreach (var itemobj in JobsTable.SelectedItems)
					{
						var jd = itemobj as JobData;
						if (jd != null)
						{
							if (!devicesList.Contains(jd.DeviceId))
								devicesList.Add(jd.DeviceId);
							timestampsList.Add(jd.StartTime);
						}
					}

					foreach(var timestamp in timestampsList)
					{
						if (timestamp < beginTime)
							beginTime = timestamp;
					}

					View localView = _controllerManager.MultiWindowController.CreateView(devicesList, true);
					windowId = _controllerManager.MultiWindowController.OpenFloatingWindow(localView, Guid.Empty, WorkSpaceMode.Unspecificed);
				}

				// If no window was opened, windowId stays Guid.Empty; if the lookup yields no
				// regular window manager, playback is not set.
				var windowManager = Application.ControllerManager.MultiWindowController.GetWindowManager(windowId) as IRegularWindowManager;
				if (windowManager != null)
				{
					var workroom = windowManager.WorkroomController.SelectedWorkroom;
					// Playback mode is set before the browse time so the time applies to playback.
					workroom.WorkSpaceItem.SwitchMode(WorkSpaceMode.Playback, true);
					var browseController = workroom.BrowseController;
					browseController.SetBrowseTime(beginTime, false, true);
				}
			}
		}

		private void StopButton_OnClick(object sender, RoutedEventArgs e)
		{
			VideoOSMessageBox.Result result =
				VideoOSMessageBox.Show(this, "", Strings.ServerJobsMessageBoxConfirmStopTitle,
					Strings.ServerJobsMessageBoxConfirmStop, VideoOSMessageBox.Buttons.YesNo, VideoOSMessageBox.ResultButtons.Yes,
					null, false,
					new VideoOSMessageBox.Options
					{
						YesButtonAppearance = VideoOSMessageBox.ButtonAppearances.Warning,
						YesButtonText = Strings.ServerJobsMessageBoxConfirmStopYesButtonText,
						NoButtonText = Strings.ServerJobsMessageBoxConfirmStopNoButtonText
					});

			// Only the Yes button continues.
			if (result.Button == VideoOSMessageBox.ResultButtons.Yes)
			{
				if (JobsTable.SelectedItem != null)
				{
					var tasks = new List<RetrievalTaskAggregation>();
					var job = JobsTable.SelectedItem as JobData;
					if (job != null)
					{
						tasks.Add(job.Task);
					}

					// The stop runs without being awaited, so the refresh below may return the job
					// before the stop has taken effect.
					Task.Run(async () =>
						await ((Controllers.ApplicationController.ApplicationController)_controllerManager.ApplicationController).EdgeRetrievalTaskManager.StopRetrievalAsync(tasks,
							CancellationToken.None));
					// The selected state is set to Canceled and then to None, with the selection
					// cleared in between.
					_model.SelectedItemState = EdgeRetrievalTaskStates.Canceled;
					_model.Refresh();
					JobsTable.SelectedItem = null;
					_model.SelectedEntry = null;
					_model.SelectedItemState = EdgeRetrievalTaskStates.None;
				}
			}
		}

		/// <summary>
		/// Button changes based on the state
		/// </summary>
		internal class ServerJobsDialogInternals
		{
			/// <summary>
			/// The second value is the button's label: the Go to label is enabled for Succeeded or
			/// Canceled, the Stop label for InProgress or Stopping, and any other label is
			/// disabled.
			/// </summary>
			public static IMultiValueConverter StateToEnabledConverter = new VideoOS.Platform.UI.Converters.LambdaConverter2<EdgeRetrievalTaskStates, string>
				((state, content) =>
				{
					if (content.Equals(Strings.ServerJobsGotoButton))
					{
						if (state == EdgeRetrievalTaskStates.Succeeded ||
							state == EdgeRetrievalTaskStates.Canceled)
						{ 
							return true;
						}
					}
					else if (content.Equals(Strings.ServerJobsStopButton))
					{
						if (state == EdgeRetrievalTaskStates.InProgress ||
							state == EdgeRetrievalTaskStates.Stopping)
						{
							return true;
						}
					}

					return false;
				});

			/// <summary>
			/// State is shown in the cell only if not displayed in upper region (active) or in table (selected)
			/// </summary>
			public static IMultiValueConverter ServerJobsGridStatusTextVisibilityConverter { get; } = new
				VideoOS.Platform.UI.Converters.LambdaConverter3<string, JobData, JobData>((mode, jobData, selectedItem) =>
				{
					// Active jobs never show the cell text; in "Selected" mode only the selected
					// row shows it, and in any other mode only the unselected rows do.
					if (jobData.IsActive)
					{
						return Visibility.Collapsed;
					}
					if (mode == "Selected")
					{
						if (jobData == selectedItem)
						{
							return Visibility.Visible;
						}
					}
					else
					{
						if (jobData != selectedItem)
						{
							return Visibility.Visible;
						}
					}
					return Visibility.Collapsed;
				});
		}

		/// <summary>
		/// Help command opens the help
		/// </summary>
		private void CommandBinding_ExecutedHelp(object sender, ExecutedRoutedEventArgs e)
		{
			// The help command and the help button share the same topic through ShowHelp.
			ShowHelp();
		}

		/// <summary>
		/// Button click to open the help
		/// </summary>
		private void Button_Help(object sender, EventArgs eventArgs)
		{
			ShowHelp();
		}

		/// <summary>
		/// Open the help
		/// </summary>
		private void ShowHelp()
		{
			Controllers.ApplicationController.ApplicationController.ShowHelp(16);
		}
	}
}
