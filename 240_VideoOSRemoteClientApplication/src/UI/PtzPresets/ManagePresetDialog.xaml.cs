/*
 * Hosts the preset-management control in a themed window. The caller constructs the window, then
 * calls Init with a workroom and a camera id. The window's Loaded and Closing handlers forward to
 * the control's WindowLoaded and DeInit. The Close button pushes the control's edits into the
 * local configuration, and the Help command opens a fixed help topic.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.UI.PtzPresets
{
	/// <summary>
	/// Interaction logic for ManagePresetDialog.xaml
	/// </summary>
	public partial class ManagePresetDialog : Window, IDisposable
	{
		public ManagePresetDialog()
		{
			Application.ControllerManager.ThemeController.AddWpfControl(this, true);
			InitializeComponent();
			FlowDirection = LanguageControl.SelectedFlowDirection;
		}

		public void Init([NotNull]IWorkroom workroom, Guid cameraId)
		{
			workroom.NullCheck(nameof(workroom));

			Icon = OemResourceController.Instance.ApplicationIcon;
			managePresetControl.Init(workroom, cameraId);
		}

		void OnLoaded(object sender, RoutedEventArgs e)
		{
			managePresetControl.WindowLoaded();
		}

		void OnClosing(object sender, CancelEventArgs e)
		{
			managePresetControl.DeInit();
		}

		#region IDisposable Members

		private bool disposedValue = false;

		protected virtual void Dispose(bool disposing)
		{
			if (!disposedValue)
			{
				disposedValue = true;
			}
		}

		public void Dispose()
		{
			Dispose(true);
		}
		#endregion

		private void btnClose_Click(object sender, RoutedEventArgs e)
		{
			// Closing the window any other way reaches only OnClosing, which calls DeInit but
			// never UpdateLocalConfiguration.
			managePresetControl.UpdateLocalConfiguration();
		}

		private void CommandBinding_ExecutedHelp(object sender, ExecutedRoutedEventArgs e)
		{
			const int managePtzRemotePresetsHelpTopic = 28;
			ApplicationController.ShowHelp(managePtzRemotePresetsHelpTopic);
			// Marking the command handled stops it from routing on to other Help bindings after
			// the topic is shown.
			e.Handled = true;
		}
	}
}
