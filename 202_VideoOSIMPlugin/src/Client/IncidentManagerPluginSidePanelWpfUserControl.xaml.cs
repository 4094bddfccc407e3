/*
 * Side panel control for starting or saving an incident from the Smart Client. Init publishes this
 * control through IncidentManagerBackgroundPlugin.UserControl and subscribes to the definition's
 * static property changes. It also wires the bottom buttons, sets the start button's title and
 * colour, and registers for selected-camera indications before requesting the current camera.
 * Close reverses the receiver registration, the static reference and the subscription, so it
 * depends on Init having stored the receiver token. The owner window is taken from
 * Application.Current.MainWindow when none is recorded, both on load and when the menus button is
 * pressed.
 */
using System.Windows;
using System.Windows.Controls;
using VideoOS.IM.Plugin.Background;
using VideoOS.IM.Plugin.Common;
using VideoOS.IM.Plugin.WPFControls.CommonCode;
using VideoOS.IM.Plugin.WPFControls.SmartClient;
using VideoOS.Platform;
using VideoOS.Platform.Client;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.SmartMap;

namespace VideoOS.IM.Plugin.Client
{
	/// <summary>
	/// Interaction logic for IncidentManagerPluginSidePanelWpfUserControl.xaml
	/// </summary>
	public partial class IncidentManagerPluginSidePanelWpfUserControl : SidePanelWpfUserControl
	{
		/// <summary>
		/// Token returned by RegisterReceiver in Init and passed to UnRegisterReceiver in Close.
		/// </summary>
		private object _selectedCameraChangedReceiver;

		/// <summary>
		/// Matches the ShowStatus signature so that the call can be queued through
		/// Dispatcher.BeginInvoke.
		/// </summary>
		private delegate void StringMethod(string s, int p);

		public IncidentManagerPluginSidePanelWpfUserControl()
		{
			InitializeComponent();
		}

		public override void Init()
		{
			// Static reference that lets the background plugin reach this control; Close sets it
			// back to null.
			IncidentManagerBackgroundPlugin.UserControl = this;

			// The event is static, so the matching unsubscription in Close is what stops the
			// definition from holding and calling this control.
			IncidentManagerPluginDefinition.StaticPropertyChanged += IncidentManagerPluginDefinition_StaticPropertyChanged;

			ButtonsOnBottom_WPFControl_SideMenuControl.MyActionChosen += delegate (ButtonsOnBottom_WPFControl_v.MyFormActions inAction)
			{
				if (inAction == ButtonsOnBottom_WPFControl_v.MyFormActions.Menus)
				{
					// Falls back to the application's main window when no owner window has been
					// recorded yet.
					if (IncidentManagerPluginDefinition.OwnerWindow == null)
						IncidentManagerPluginDefinition.OwnerWindow = Application.Current.MainWindow;

					// Captures the owner's position, render size and window state so the
					// sub-options window can be placed relative to it.
					if (IncidentManagerPluginDefinition.OwnerWindow != null)
						GlobalFunctions.MyOwnerWindowSizeAndLocation_SubMenyOption = new MyWindowSizeAndLocation(IncidentManagerPluginDefinition.OwnerWindow.Left, IncidentManagerPluginDefinition.OwnerWindow.Top, IncidentManagerPluginDefinition.OwnerWindow.RenderSize, IncidentManagerPluginDefinition.OwnerWindow.WindowState, null, IncidentManagerPluginDefinition.OwnerWindow);

					GlobalFunctions.OpenWindow_Menus_SubOptions();
				}

				// Each start action runs only if one has been assigned.
				if (inAction == ButtonsOnBottom_WPFControl_v.MyFormActions.StartIncident)
					GlobalFunctions.Action_StartLiveIncident?.Invoke();

				if (inAction == ButtonsOnBottom_WPFControl_v.MyFormActions.StartIncident)
					GlobalFunctions.Action_StartLiveIncidentNoClips?.Invoke();
			};

			UpdateSideMenuButtonTitle();

			// The receiver is registered before the request is sent, so the indication that
			// answers it can be received.
			_selectedCameraChangedReceiver = EnvironmentManager.Instance.RegisterReceiver(SelectedCameraChangedHandler, new MessageIdFilter("SmartClient.SelectedCameraChangedIndication"));
			// Asks the Smart Client to publish the currently selected camera.
			EnvironmentManager.Instance.SendMessage(new Message("SmartClient.GetSelectedCameraRequest"));
		}

		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			// Only the first load that finds no owner records it, and notifies listeners of its
			// size and location with this control passed along.
			if (IncidentManagerPluginDefinition.OwnerWindow == null)
			{
				IncidentManagerPluginDefinition.OwnerWindow = Application.Current.MainWindow;

				if (IncidentManagerPluginDefinition.OwnerWindow != null)
					IncidentManagerPluginDefinition.NotifyMyOwnerWindowSizeLocationExecuted(new MyWindowSizeAndLocation(IncidentManagerPluginDefinition.OwnerWindow.Left, IncidentManagerPluginDefinition.OwnerWindow.Top, IncidentManagerPluginDefinition.OwnerWindow.RenderSize, IncidentManagerPluginDefinition.OwnerWindow.WindowState, this, IncidentManagerPluginDefinition.OwnerWindow));
			}
		}

		private void UpdateSideMenuButtonTitle()
		{
			// Shows Start while no live incident is active and Save while one is; the background
			// colour follows the same flag.
			string buttonTitle = VideoOS.IM.Plugin.Localization.Resources.Strings.StartIncidentProject;
			if (IncidentManagerPluginDefinition.LiveIncidentActive)
				buttonTitle = VideoOS.IM.Plugin.Localization.Resources.Strings.SaveIncidentProject;

			ButtonsOnBottom_WPFControl_SideMenuControl.SetStartIncidentButtonTitle(buttonTitle);
			ButtonsOnBottom_WPFControl_SideMenuControl.SetStartIncidentButtonBackgroundColor(IncidentManagerPluginDefinition.LiveIncidentActive);
		}

		private void IncidentManagerPluginDefinition_StaticPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// Changes to any other static property are ignored.
			if (e.PropertyName == "LiveIncidentActive")
				UpdateSideMenuButtonTitle();
		}

		public override void Close()
		{
			EnvironmentManager.Instance.UnRegisterReceiver(_selectedCameraChangedReceiver);

			IncidentManagerBackgroundPlugin.UserControl = null;

			IncidentManagerPluginDefinition.StaticPropertyChanged -= IncidentManagerPluginDefinition_StaticPropertyChanged;
		}

		private object SelectedCameraChangedHandler(Message message, FQID destination, FQID source)
		{
			return null;
		}

		internal void ShowStatus(string status, int percent)
		{
			// Off the UI thread, the call is queued on the dispatcher with the same arguments and
			// returns at once, so it completes asynchronously.
			if (!Dispatcher.CheckAccess())
			{
				Dispatcher.BeginInvoke(new StringMethod(ShowStatus), new object[] { status, percent });
				return;
			}
		}
	}
}
