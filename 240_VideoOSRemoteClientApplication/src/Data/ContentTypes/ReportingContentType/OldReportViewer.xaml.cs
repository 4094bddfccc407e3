/*
 * Shows a reporting service's web pages in an embedded browser for one selected server, with a
 * small view model that carries the controller manager and the viewer state. On Loaded the control
 * subscribes to theme, login token and time zone changes and then applies the state from its
 * DataContext, which selects the server and navigates to the stored path. Each URI is the server's
 * first registered reporting service address plus a relative path, with its query rewritten to
 * carry the current culture, login token, theme and time zone. Any of those change events
 * re-navigates to the current page so the new values reach the server, and Unloaded disposes the
 * browser and removes the handlers.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.Theme;
using VideoOS.RemoteClient.Application.Data.ContentTypes.ReportingType;
using VideoOS.RemoteClient.Application.Data.ContentTypes.ReportingType.resources;
using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.Managers.TimeZone;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Common.CommandApi;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.Shared;
using VideoOS.Shared.ServerAPI;
using System.Diagnostics.Contracts;
using System.Windows.Input;
using System.Windows.Navigation;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.Shared.QuadaRo;
using VideoOS.Utilities.Threading;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.ReportingContentType
{
	/// <summary>
	/// Bound as DataContext of OldReportViewer, which reads State and ControllerManager from it
	/// when loaded.
	/// </summary>
	public class OldReportViewModel : ViewModelBase
	{
		private IControllerManager _controllerManager;
		private ReportViewerState _state;

		public OldReportViewModel(IControllerManager controllerManager, ReportViewerState state)
		{
			_controllerManager = controllerManager;
			_state = state;
		}

		/// <summary>
		/// Gets the controller manager.
		/// </summary>
		/// <value>
		/// The controller manager.
		/// </value>
		public IControllerManager ControllerManager
		{
			get { return _controllerManager; }
		}

		/// <summary>
		/// Gets or sets the state.
		/// </summary>
		/// <value>
		/// The state.
		/// </value>
		public ReportViewerState State
		{
			get { return _state; }
			set { _state = value; }
		}
	}

	/// <summary>
	/// Interaction logic for OldReportViewer.xaml
	/// </summary>
	public partial class OldReportViewer
	{
		public Guid SelectedServerId
		{
			get { return _selectedServerId; }
		}

		/// <summary>
		/// Theme and time zone are cached so change events refresh only when the value really
		/// differs, and GetFullUri writes both into every query.
		/// </summary>
		private ThemeType _themeType;
		private TimeZoneInfo _timeZone;
		/// <summary>
		/// Captured once in the constructor, so a later language change does not reach URIs built
		/// by this instance.
		/// </summary>
		private string _culture = string.Empty;
		/// <summary>
		/// Guid.Empty until ChangeSelectedServer runs; the id is set before the checks, so a server
		/// that failed them still counts as selected.
		/// </summary>
		private Guid _selectedServerId = Guid.Empty;
		/// <summary>
		/// Both paths are relative to the reporting service base address and are appended by
		/// BuildUri.
		/// </summary>
		private string _homePath = "";
		private string _currentPath = "";
		private bool _showNavigationBar = true;
		/// <summary>
		/// The token-change refresh runs when either the per-view state flag or the application
		/// setting is true.
		/// </summary>
		private bool _refreshOnTokenChange = false;
		private bool _refreshOnTokenChangeAppSetting = false;

		public OldReportViewer()
		{
			_culture = LanguageControl.SelectedLanguage.Name;

			_themeType = Application.ControllerManager.ThemeController.Theme;
			_timeZone = Application.ControllerManager.ApplicationController.TimeZoneManager.SelectedTimeZone;

			Application.ControllerManager.ThemeController.AddWpfControl(this, false);

			InitializeComponent();

			textStatusMessage.Text = VideoOS.UI.Common.WPF.Resources.Strings.TreeViewItemLoading;

			titlebar1.HomeButton.Click += new RoutedEventHandler(HomeButton_Click);
			titlebar1.PrevButton.Click += new RoutedEventHandler(PrevButton_Click);
			webBrowser.Navigated += new NavigatedEventHandler(webBrowser_Navigated);
			// The browser has no history yet, so this starts the Prev button disabled.
			UpdateButtonState();
			_refreshOnTokenChangeAppSetting = ClientApplicationConfiguration.ReportViewer_RefreshOnTokenChange;
		}

		/// <summary>
		/// True only while a non-empty error text is visible; it keeps the browser hidden after
		/// navigations that follow an error.
		/// </summary>
		private bool HasError
		{
			get
			{
				return (!string.IsNullOrEmpty(textErrorMessage.Text) && textErrorMessage.Visibility == Visibility.Visible);
			}
		}

		private void CommandBinding_ExecutedHelp(object sender, ExecutedRoutedEventArgs e)
		{
			Controllers.ApplicationController.ApplicationController.ShowHelp(26);
		}

		/// <summary>
		/// The browser is revealed 500 ms after each navigation; HasError is read when the delay
		/// ends, so an error shown in the meantime keeps the page hidden.
		/// </summary>
		void webBrowser_Navigated(object sender, NavigationEventArgs e)
		{
			VideoOS.Utilities.Threading.TimedAction.ExecuteWithDelay(new Action(delegate
			{
				if (!HasError)
				{
					webBrowser.Visibility = Visibility.Visible;

					webBrowser.InvalidateVisual();
				}
			}), TimeSpan.FromMilliseconds(500));

			UpdateButtonState();
		}

		private void UpdateButtonState()
		{
			titlebar1.PrevButton.IsEnabled = webBrowser.CanGoBack;
		}

		/// <summary>
		/// Any exception from GoBack is caught and ignored, so the click then has no effect.
		/// </summary>
		private void PrevButton_Click(object sender, RoutedEventArgs e)
		{
			try
			{
				if (webBrowser.CanGoBack)
					webBrowser.GoBack();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// The home URI is rebuilt on every click, so it carries the current token, theme and time
		/// zone; when the server has no reporting registration BuildUri returns null and nothing
		/// happens.
		/// </summary>
		private void HomeButton_Click(object sender, RoutedEventArgs e)
		{
			Uri uri = BuildUri(_homePath);
			try
			{
				if (uri != null)
					webBrowser.Navigate(uri);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Changes the selected.
		/// </summary>
		/// <param name="serverId">The server id.</param>
		/// <param name="path">The Uri in the Navigation Control.</param>
		private void ChangeSelectedServer(Guid serverId, string path)
		{
			// Hidden first, even when the id matches and the method returns early; only a later
			// Navigated shows the browser again.
			webBrowser.Visibility = Visibility.Hidden;

			// A new path for the same server is ignored here, because navigation happens only when
			// the server id changes.
			if (_selectedServerId == serverId)
			{
				return;
			}
			_selectedServerId = serverId;

			IServerInfo serverInfo = Application.ControllerManager.ServerCommandController.GetServerInfo(_selectedServerId);
			// Checks run in order (server known and configured, read permission, reporting
			// address); each failure shows its own message and stops.
			if (serverInfo == null || !serverInfo.HasConfiguration)
			{
				ShowError(ReportingType.resources.Strings.ErrorMessageSiteNotAvailable);
				return;
			}
			
			if(!AlarmPermissions.ReadPermissions(serverInfo))
			{
				ShowError(ReportingType.resources.Strings.ErrorMessageReportServiceAccessRestricted);
				return;
			}

			Uri uri = BuildUri(path);
			if (uri != null)
			{
				// Swaps the error text for the loading status before navigating; the
				// webBrowser_Navigated delay then reveals the page.
				textErrorMessage.Visibility = Visibility.Hidden;
				textStatusMessage.Visibility = Visibility.Visible;
				try
				{
					webBrowser.Navigate(uri);
				}
				catch (Exception)
				{
				}
			}
			else
			{
				ShowError(ReportingType.resources.Strings.ErrorMessageReportServiceNotAvailable);
			}
		}

		/// <summary>
		/// Navigating to about:blank clears the last report so it cannot show through; the error
		/// text and visibility are set afterwards.
		/// </summary>
		private void ShowError(string message)
		{
			try
			{
				webBrowser.Navigate("about:blank");
			}
			catch (Exception)
			{
			}
			textErrorMessage.Text = message;
			textStatusMessage.Visibility = Visibility.Collapsed;
			textErrorMessage.Visibility = Visibility.Visible;
		}

		/// <summary>
		/// Re-navigates to the current Source with a regenerated query, so new token, theme or time
		/// zone values take effect; does nothing before the first page loads.
		/// </summary>
		private void RefreshCurrentUri()
		{
			try
			{
				if (webBrowser.Source != null)
				{
					webBrowser.Navigate(GetFullUri(webBrowser.Source));
				}
			}
			catch (Exception)
			{
			}
		}

		private void ServerCommandController_LoginTokenChangedWithServerIdEvent(object sender, ServerIdEventArgs e)
		{
			// Tokens of other servers are ignored.
			if (e.ServerId == _selectedServerId)
			{
				if (_refreshOnTokenChange || _refreshOnTokenChangeAppSetting)
				{
					RefreshCurrentUri();
				}
			}
		}

		private void ThemeController_ThemeChangedEvent(object sender, ThemeChangedEventArgs e)
		{
			if (e.NewTheme != _themeType)
			{
				_themeType = e.NewTheme;
				RefreshCurrentUri();
			}
		}

		private void TimeZoneManager_SelectedTimeZoneChanged(object sender, TimeZoneChangedEventArgs e)
		{
			if (e.NewTimeZone != _timeZone)
			{
				_timeZone = e.NewTimeZone;
				RefreshCurrentUri();
			}
		}

		/// <summary>
		/// DataContext must be an OldReportViewModel before Loaded fires, since each cast result is
		/// dereferenced. Fields are copied first because HomeButton_Click later reads _homePath.
		/// </summary>
		private void ApplyStatesToUI()
		{
			_currentPath = (DataContext as OldReportViewModel).State.CurrentPath;
			_homePath = (DataContext as OldReportViewModel).State.HomePath;
			_showNavigationBar = (DataContext as OldReportViewModel).State.ShowNavigationBar;
			_refreshOnTokenChange = (DataContext as OldReportViewModel).State.RefreshOnTokenChange;

			ChangeSelectedServer((DataContext as OldReportViewModel).State.SiteId, _currentPath);

			// now update UI to state
			if (!_showNavigationBar)
			{
				titlebar1.Visibility = Visibility.Hidden;
				// Hiding alone keeps the row's space, so the row height is also set to zero.
				_titleBarRow.Height = new GridLength(0);
			}
		}

		/// <summary>
		/// Uses only the first registration and its first URI; returns null when there is none or
		/// when the string cannot be parsed as a URI.
		/// </summary>
		private Uri GetReportingServerUri(Guid serverId)
		{
			ReadOnlyCollection<ServiceRegistration> registrations = (DataContext as OldReportViewModel).ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetServiceRegistrations(serverId, ReportingType.ReportingContentType.ServiceTypeReportingService);
			if (registrations.Count > 0)
			{
				ServiceRegistration registration = registrations[0];
				if (registration.URIs.Count > 0)
				{
					try
					{
						return new Uri(registration.URIs[0]);
					}
					catch (Exception)
					{
						// invalid URI.
					}
				}
			}

			return null;
		}

		private Uri BuildUri(string path)
		{
			Uri baseUri = GetReportingServerUri(_selectedServerId);
			if (baseUri == null)
			{
				return null;
			}

			string uriString = baseUri.ToString();
			if (!string.IsNullOrWhiteSpace(path))
			{
				if (!uriString.EndsWith("/"))
				{
					uriString += "/";
				}

				uriString += path;
			}

			Uri uri;
			if (!Uri.TryCreate(uriString, UriKind.RelativeOrAbsolute, out uri))
			{
				uri = baseUri;
			}

			return GetFullUri(uri);
		}

		/// <summary>
		/// Keeps existing query parameters in order, drops empty ones and any named Culture,
		/// UserToken, ThemeType or TimeZone (trimmed, case-insensitive), then appends fresh values
		/// for those four. Example: "?id=3&amp;culture=de-DE" becomes
		/// "id=3&amp;Culture=&lt;current&gt;&amp;UserToken=…&amp;ThemeType=…&amp;TimeZone=…".
		/// </summary>
		private Uri GetFullUri(Uri uri)
		{
			string loginToken = Application.ControllerManager.ServerCommandController.GetLoginToken(_selectedServerId);
			// With no token, UserToken is still sent, with an empty value.
			if (loginToken == null)
			{
				loginToken = string.Empty;
			}

			string uriQuery = uri.Query;
			string[] query = uriQuery.Split(new[] { '?', '&' });
			StringBuilder sb = new StringBuilder();
			string join = "";

			foreach (string q in query)
			{
				if (string.IsNullOrWhiteSpace(q))
				{
					continue;
				}

				var subs = q.Split(new[] { '=' });
				if (subs.Length == 0)
				{
					continue;
				}

				string name = subs[0].ToUpperInvariant().Trim();
				switch (name)
				{
					case "CULTURE":
					case "USERTOKEN":
					case "THEMETYPE":
					case "TIMEZONE":
						// To be replaced later, skip this argument
						continue;
				}

				sb.Append(join).Append(q);
				join = "&";
			}

			// join is still empty when no parameter was kept, so the query then starts with
			// Culture; the culture name is not escaped, unlike the token and time zone id.
			sb.Append(join).Append("Culture=").Append(_culture).Append("&");
			sb.Append("UserToken=").Append(Uri.EscapeDataString(loginToken)).Append("&");
			sb.Append("ThemeType=").Append(_themeType.ToString().ToLowerInvariant()).Append("&");
			sb.Append("TimeZone=").Append(Uri.EscapeDataString(_timeZone.Id));

			var builder = new UriBuilder(uri);
			builder.Query = sb.ToString();

			return builder.Uri;
		}

		/// <summary>
		/// Removal with new delegate instances works because delegates compare equal by target and
		/// method, matching the ones added in UserControl_Loaded.
		/// </summary>
		private void UserControl_Unloaded(object sender, RoutedEventArgs e)
		{
			webBrowser.Dispose();
			Application.ControllerManager.ThemeController.ThemeChangedEvent -= new EventHandler<ThemeChangedEventArgs>(ThemeController_ThemeChangedEvent);
			Application.ControllerManager.ServerCommandController.LoginTokenChangedWithServerIdEvent -= new EventHandler<ServerIdEventArgs>(ServerCommandController_LoginTokenChangedWithServerIdEvent);
			Application.ControllerManager.ApplicationController.TimeZoneManager.SelectedTimeZoneChanged -= new EventHandler<TimeZoneChangedEventArgs>(TimeZoneManager_SelectedTimeZoneChanged);
		}

		/// <summary>
		/// Handlers are attached before ApplyStatesToUI so changes during the first navigation also
		/// trigger a refresh.
		/// </summary>
		private void UserControl_Loaded(object sender, RoutedEventArgs e)
		{
			Application.ControllerManager.ThemeController.ThemeChangedEvent += new EventHandler<ThemeChangedEventArgs>(ThemeController_ThemeChangedEvent);
			Application.ControllerManager.ServerCommandController.LoginTokenChangedWithServerIdEvent += new EventHandler<ServerIdEventArgs>(ServerCommandController_LoginTokenChangedWithServerIdEvent);
			Application.ControllerManager.ApplicationController.TimeZoneManager.SelectedTimeZoneChanged += new EventHandler<TimeZoneChangedEventArgs>(TimeZoneManager_SelectedTimeZoneChanged);

			ApplyStatesToUI();
			webBrowser.Focus();
		}
	}
}
