/*
 * Builds the start-screen and about-box window, whose main-tab text, image, link targets and
 * registration notice depend on the license state. At construction it reads the saved start-screen
 * state and the server product info, classifies them into a main-tab state, fills the UI from that
 * state and saves an updated copy of the state. Each tab radio button carries its content control
 * in Tag, and checking a button swaps DisplayContent and reports the tab to usage tracking. A
 * dispatcher timer enables the close button once a delay has passed. In the first-time and
 * trial-valid states, loading queues two thread-pool calls to a campaign web service, whose result
 * can replace the main-tab content once; closing sets a volatile flag that stops further retries.
 */
#region

using System;
using System.Collections.Generic;
using System.Configuration;
using System.Threading;
using System.Web.Services.Protocols;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using VideoOS.Diagnostics.Logging;
using VideoOS.RemoteClient.Application;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.States;
using VideoOS.RemoteClient.Application.Interfaces;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.RemoteClient.Application.UI.StartUpScreen;
using VideoOS.RemoteClient.StartScreen.resources;
using VideoOS.RemoteClient.StartScreen.Tabs;
using VideoOS.Shared.ServerAPI;
using VideoOS.UI.Common.WPF.Utils.Converters;
using VideoOS.UI.Common.WPF.Utils.Threading;

using Strings = VideoOS.RemoteClient.StartScreen.resources.Strings;

#endregion

namespace VideoOS.RemoteClient.StartScreen
{
	/// <summary>
	/// Interaction logic for CustomStartScreen.xaml
	/// </summary>
	public partial class StartScreen : IStartScreen
	{
		/// <summary>
		/// Result of ComputeMainTabState: the trial states apply when the server has no license
		/// key, and the licensed states apply when it has one.
		/// </summary>
		private enum MainTabState
		{
			FirstTime,
			TrialValid,
			TrialExpired,
			LicensedValid,
			LicensedExpiring,
			LicensedExpired
		}

		#region Fields

		/// <summary>
		/// Backs DisplayContent, the content control of the currently checked tab, which
		/// TabButton_Checked replaces.
		/// </summary>
		internal static readonly DependencyProperty DisplayContentProperty = DependencyProperty.Register("DisplayContent", typeof(UserControl), typeof(StartScreen));
		private CustomStartScreenState _currentStartScreenState;
		private ServerProductInfo _serverProductInfo;
		private MainTabState _mainTabState;
		/// <summary>
		/// Days-remaining threshold: a licensed install with fewer than 30 days left counts as
		/// expiring, and the registration notice is shown.
		/// </summary>
		private readonly int SHOW_TIMEOUT_WITHIN_DAYS_REMAINING = 30;

		private ILog _logger;

		private readonly TimeSpan CLOSE_ENABLED_DELAY = new TimeSpan(0, 0, 7);
		/// <summary>
		/// Delay actually applied before the close button is enabled; ShowStartScreen and
		/// ShowAboutBox set it, and StartScreen_Loaded turns it into _enableCloseButtonTime.
		/// </summary>
		private TimeSpan _enableCloseButtonDelay;
		private DateTime _enableCloseButtonTime;

		/// <summary>
		/// Written on the UI thread in OnClosing and read by the retry loop on a thread-pool
		/// thread, hence volatile.
		/// </summary>
		private volatile bool _isClosing;
		private DispatcherTimer _timer;

		/// <summary>
		/// Set in ShowCampaignData so that campaign content replaces the main tab at most once.
		/// </summary>
		private bool _campaignDataWasShown;

		#endregion

		#region Tab things

		private Dictionary<RadioButton, UsageTrackingManager.StartScreenTabNames> _tabButtonToTrackingMap;
		/// <summary>
		/// Kept as a field because InitializeMainTab and ShowCampaignData both write into this tab
		/// after the buttons are set up.
		/// </summary>
		private Tabs.Main _mainTabContent;

		#endregion

		internal UserControl DisplayContent
		{
			get { return (UserControl)GetValue(DisplayContentProperty); }
			set { SetValue(DisplayContentProperty, value); }
		}

		/// <summary>
		/// Order matters: ComputeState must run before the title and every Initialize call that
		/// reads _serverProductInfo or _mainTabState, and InitializeTabButtons must run before
		/// InitializeMainTab, which uses _mainTabContent.
		/// </summary>
		public StartScreen()
		{
			_logger = LogManager.GetLogger("CustomStartScreen");
			_logger.LogInfo("************ CustomStartScreen ************");

			InitializeComponent();

			ComputeState();
			// Minor and service versions are joined with no separator, so values 5, 2 and "b" give
			// "5.2b".
			string sOfficialSoftwareString = _serverProductInfo.MajorVersion + "." + _serverProductInfo.MinorVersion + _serverProductInfo.ServiceVersion;
			Title = string.Format(Strings.Title, sOfficialSoftwareString);

			InitializeOemResourceImages();
			InitializeLinkButtons();
			InitializeTabButtons();
			InitializeTimer();
			InitializeMainTab();
			InitializeRegistrationLabel();
		}

		#region IStartScreen methods

		/// <summary>
		/// Checking the main tab button raises TabButton_Checked, which shows that tab; the
		/// seven-second delay takes effect when Loaded fires during ShowDialog.
		/// </summary>
		public bool? ShowStartScreen()
		{
			_mainTabButton.IsChecked = true;
			_enableCloseButtonDelay = CLOSE_ENABLED_DELAY;
			return ShowDialog();
		}

		/// <summary>
		/// A zero delay means the close button is enabled on the first timer tick after loading.
		/// </summary>
		public bool? ShowAboutBox()
		{
			_enableCloseButtonDelay = TimeSpan.Zero;
			_aboutTabButton.IsChecked = true;
			return ShowDialog();
		}

		#endregion

		/// <summary>
		/// Each tab's content control is created once and kept in the button's Tag, so switching
		/// tabs reuses the same instances.
		/// </summary>
		private void InitializeTabButtons()
		{
			_tabButtonToTrackingMap = new Dictionary<RadioButton, UsageTrackingManager.StartScreenTabNames>();
			_tabButtonToTrackingMap.Add(_mainTabButton, UsageTrackingManager.StartScreenTabNames.Main);
			_tabButtonToTrackingMap.Add(_registrationTabButton, UsageTrackingManager.StartScreenTabNames.Registration);
			_tabButtonToTrackingMap.Add(_upgradeTabButton, UsageTrackingManager.StartScreenTabNames.Upgrade);
			_tabButtonToTrackingMap.Add(_supportTabButton, UsageTrackingManager.StartScreenTabNames.Support);
			_tabButtonToTrackingMap.Add(_aboutTabButton, UsageTrackingManager.StartScreenTabNames.About);

			_mainTabContent = new Tabs.Main();
			_mainTabButton.Tag = _mainTabContent;
			_registrationTabButton.Tag = new Tabs.Registration();
			_upgradeTabButton.Tag = new Tabs.Upgrade();
			_supportTabButton.Tag = new Tabs.Support();
			_aboutTabButton.Tag = new Tabs.About();
		}

		/// <summary>
		/// The timer runs on this window's dispatcher, so its Tick handler may touch _closeButton
		/// directly; it stays disabled until StartScreen_Loaded starts it.
		/// </summary>
		private void InitializeTimer()
		{
			_enableCloseButtonDelay = CLOSE_ENABLED_DELAY;

			_timer = new DispatcherTimer(DispatcherPriority.Normal, Dispatcher);
			_timer.IsEnabled = false;
			_timer.Interval = TimeSpan.FromMilliseconds(100);
			_timer.Tick += _timer_Tick;
		}

		/// <summary>
		/// The built-in URL is used unless the app setting is present and non-empty; any error
		/// reading the configuration is swallowed and the built-in URL kept.
		/// </summary>
		private IdmWebServiceProxy.WebService InitializeCampaignWebServiceClient()
		{
			_logger.LogInfo("InitializeCampaignWebServiceProxy: ThreadId=" + Thread.CurrentThread.ManagedThreadId + ")");
			var iwsProxy = new IdmWebServiceProxy.WebService();
			var campaignWebUrl = "https://www.vendor.example/IdmWebservice/Webservice.asmx";
			var appSettingsKey = "CustomStartScreen.CampaignWebServiceUrl";
			try
			{
				var campaignUrlAppSetting = ConfigurationManager.AppSettings[appSettingsKey];
				if (!string.IsNullOrEmpty(campaignUrlAppSetting))
					campaignWebUrl = campaignUrlAppSetting;
			}
			catch
			{
			}
			iwsProxy.Url = campaignWebUrl;

			// A fresh connection group name keeps this proxy's HTTP connections out of any pool
			// shared with other requests.
			iwsProxy.ConnectionGroupName = Guid.NewGuid().ToString();
			// Timeout is in milliseconds, so each call may wait up to 15 seconds.
			iwsProxy.Timeout = 15000;
			return iwsProxy;
		}

		/// <summary>
		/// Works on a clone, so _currentStartScreenState keeps the values that were loaded; the
		/// clone is passed to SetState in every case, changed or not.
		/// </summary>
		private void InitializeMainTab()
		{
			CustomStartScreenState stateToSet = _currentStartScreenState.Clone() as CustomStartScreenState;

			switch (_mainTabState)
			{
				case MainTabState.FirstTime:
					_mainTabContent.SetMainHeadline(Strings.MainThanksHeadline);
					_mainTabContent.SetMainText(Strings.MainThanksBody);
					var firstTimeImage = new BitmapImage(new Uri("../Images/MainFirstTimeImage.png", UriKind.Relative));
					_mainTabContent.SetMainImage(firstTimeImage);
					_registrationButton.Visibility = Visibility.Visible;

					// Recording the current product version makes ComputeMainTabState stop
					// returning FirstTime on later runs for this version.
					stateToSet.DisplayedForVersion = ControllerManager.OemResourceController.ProductVersionString;
					stateToSet.MainTabIndex = 1;
					stateToSet.IsDirty = true;
					break;
				case MainTabState.TrialValid:
					_mainTabContent.SetMainHeadline(Strings.MainCalbeviaWorldLeaderHeadline);
					_mainTabContent.SetMainText(Strings.MainCalbeviaWorldLeaderBody, Strings.MainCalbeviaWorldLeaderBodyHomepage);
					var trialValidImage = new BitmapImage(new Uri("../Images/MainTrialValidImage.png", UriKind.Relative));
					_mainTabContent.SetMainImage(trialValidImage);
					_registrationButton.Visibility = Visibility.Visible;
					break;
				case MainTabState.TrialExpired:
					_mainTabContent.SetMainHeadline(Strings.MainTrialExpiredHeadline);
					_mainTabContent.SetMainText(Strings.MainTrialExpiredBody);
					var trialExpiredImage = new BitmapImage(new Uri("../Images/MainTrialExpiredImage.png", UriKind.Relative));
					_mainTabContent.SetMainImage(trialExpiredImage);
					_registrationButton.Visibility = Visibility.Visible;
					break;
				case MainTabState.LicensedValid:
					// MainTabIndex values 1 to 6 pick one of six tips, and any other value shows
					// the first tip.
					switch (stateToSet.MainTabIndex)
					{
						case 1:
						default:
							_mainTabContent.SetMainHeadline(Strings.MainDidYouKnow1Headline);
							_mainTabContent.SetMainText(Strings.MainDidYouKnow1Body);
							break;
						case 2:
							_mainTabContent.SetMainHeadline(Strings.MainDidYouKnow2Headline);
							_mainTabContent.SetMainText(Strings.MainDidYouKnow2Body);
							break;
						case 3:
							_mainTabContent.SetMainHeadline(Strings.MainDidYouKnow3Headline);
							_mainTabContent.SetMainText(Strings.MainDidYouKnow3Body);
							break;
						case 4:
							_mainTabContent.SetMainHeadline(Strings.MainDidYouKnow4Headline);
							_mainTabContent.SetMainText(Strings.MainDidYouKnow4Body);
							break;
						case 5:
							_mainTabContent.SetMainHeadline(Strings.MainDidYouKnow5Headline);
							_mainTabContent.SetMainText(Strings.MainDidYouKnow5Body);
							break;
						case 6:
							_mainTabContent.SetMainHeadline(Strings.MainDidYouKnow6Headline);
							_mainTabContent.SetMainText(Strings.MainDidYouKnow6Body);
							break;
					}
					var didYouKnowImage = new BitmapImage(new Uri("../Images/MainDidYouKnowImage.png", UriKind.Relative));
					_mainTabContent.SetMainImage(didYouKnowImage);

					// Incremented and stored, so the next opening of the start screen shows the
					// following tip.
					stateToSet.MainTabIndex++;
					stateToSet.IsDirty = true;
					break;
				case MainTabState.LicensedExpiring:
				case MainTabState.LicensedExpired:
					_mainTabContent.SetMainHeadline(Strings.MainReregisterHeadline);
					_mainTabContent.SetMainText(Strings.MainReregisterBody);
					var reregisterImage = new BitmapImage(new Uri("../Images/MainLicenseExpiredImage.png", UriKind.Relative));
					_mainTabContent.SetMainImage(reregisterImage);
					_registrationButton.Visibility = Visibility.Visible;
					break;
			}

			// Persists the clone through the application's state manager, which is where
			// GetStartScreenState reads it back.
			Application.Application.ControllerManager.ApplicationController.StateManager.SetState(stateToSet);
		}

		/// <summary>
		/// The saved state and product info are cached in fields because the constructor's later
		/// steps and the web-service workers read them.
		/// </summary>
		private void ComputeState()
		{
			_currentStartScreenState = GetStartScreenState();
			_serverProductInfo = GetServerProductInfo();
			_mainTabState = ComputeMainTabState(_currentStartScreenState, _serverProductInfo);
		}

		private void InitializeOemResourceImages()
		{
			// The window icon is taken from frame 0 of the application icon.
			Icon = ControllerManager.OemResourceController.ApplicationIcon.ExtractFrameFromIcon(0);
			_topLeftImage.Source = ControllerManager.OemResourceController.CustomStartScreenTopLeftImage.ConvertImageToImageSource();
			_topCenterImage.Source = ControllerManager.OemResourceController.CustomStartScreenTopCenterImage.ConvertImageToImageSource();
			_topRightImage.Source = ControllerManager.OemResourceController.CustomStartScreenTopRightImage.ConvertImageToImageSource();
		}

		/// <summary>
		/// Expiring or expired licenses get the re-register URL and all other states the register
		/// URL; both include language and server-info parameters, while the website URL carries
		/// only the language. LinkButton_Click later reads these Tag values.
		/// </summary>
		private void InitializeLinkButtons()
		{
			var urlBuilder = new UrlBuilder();
			if (_mainTabState == MainTabState.LicensedExpiring || _mainTabState == MainTabState.LicensedExpired)
			{
				_registrationButton.Tag = urlBuilder.BuildUrlWithLanguageAndServerInfoParameters(ControllerManager.OemResourceController.CustomStartScreenUrl_ReRegisterButton, _serverProductInfo);
			}
			else
			{
				_registrationButton.Tag = urlBuilder.BuildUrlWithLanguageAndServerInfoParameters(ControllerManager.OemResourceController.CustomStartScreenUrl_RegisterButton, _serverProductInfo);
			}
			_webSiteButton.Tag = urlBuilder.BuildUrlWithLanguageParameter(ControllerManager.OemResourceController.CustomStartScreenUrl_WebSiteButton);
		}

		/// <summary>
		/// The notice is made visible with no license key or with fewer than 30 days left;
		/// otherwise its visibility is not changed here. For example, a key with 12 days left shows
		/// the registration timeout with "12", a key with 45 days sets the text but does not show
		/// it, and -3 days shows registration required whether or not a key exists.
		/// </summary>
		private void InitializeRegistrationLabel()
		{
			if (string.IsNullOrEmpty(_serverProductInfo.LicenseKey) || _serverProductInfo.DaysRemaining < SHOW_TIMEOUT_WITHIN_DAYS_REMAINING)
			{
				_productRegistrationTimeoutTextblock.Visibility = Visibility.Visible;
			}

			if (_serverProductInfo.DaysRemaining < 0)
			{
				_productRegistrationTimeoutTextblock.Text = string.Format(Strings.RegistrationRequired);
			}
			else if (string.IsNullOrEmpty(_serverProductInfo.LicenseKey))
			{
				_productRegistrationTimeoutTextblock.Text = string.Format(Strings.TrialModeTimeout, _serverProductInfo.DaysRemaining.ToString());
			}
			else
			{
				_productRegistrationTimeoutTextblock.Text = string.Format(Strings.RegistrationTimeout, _serverProductInfo.DaysRemaining.ToString());
			}
		}

		#region EventHandlers

		private void Window_SourceInitialized(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// The close-button deadline is taken at load time, so the delay counts from when the
		/// window appears rather than from construction.
		/// </summary>
		private void StartScreen_Loaded(object sender, RoutedEventArgs e)
		{
			Application.Application.UsageTrackingManager.TrackStartScreenOpened();
			_enableCloseButtonTime = DateTime.UtcNow + _enableCloseButtonDelay;
			_timer.Start();

			// only start webservice calls when valid state
			if (_mainTabState == MainTabState.FirstTime || _mainTabState == MainTabState.TrialValid)
			{
				StartWebserviceCalls();
			}
		}

		/// <summary>
		/// Stopping the timer ends the ticks once the window is gone.
		/// </summary>
		private void StartScreen_Closed(object sender, EventArgs e)
		{
			Application.Application.UsageTrackingManager.TrackStartScreenClosed();
			_timer.Stop();
		}

		private void _timer_Tick(object sender, EventArgs e)
		{
			HandleCloseButtonEnablingDelay();
		}

		private void CloseButton_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Uses e.Source, the button that raised the routed event; any button whose Tag is not a
		/// UserControl sets DisplayContent to null, and only mapped buttons are tracked.
		/// </summary>
		private void TabButton_Checked(object sender, RoutedEventArgs e)
		{
			var sender_RadioButton = e.Source as RadioButton;
			if (sender_RadioButton != null)
			{
				DisplayContent = sender_RadioButton.Tag as UserControl;
				if (_tabButtonToTrackingMap.ContainsKey(sender_RadioButton))
					Application.Application.UsageTrackingManager.TrackStartScreenTab(_tabButtonToTrackingMap[sender_RadioButton]);
			}
		}

		/// <summary>
		/// The URL lives in the Tag of the TextBlock that holds the clicked Hyperlink; anything
		/// else is ignored.
		/// </summary>
		private void LinkButton_Click(object sender, RoutedEventArgs e)
		{
			var sender_Hyperlink = sender as Hyperlink;
			if (sender_Hyperlink != null && sender_Hyperlink.Parent != null)
			{
				var sender_textblock = sender_Hyperlink.Parent as TextBlock;
				if (sender_textblock != null && sender_textblock.Tag is string)
				{
					var url = sender_textblock.Tag as string;
					OpenBrowser(url);
				}
			}
		}

		#endregion

		#region Implementation methods

		/// <summary>
		/// Both work items get the same proxy instance and may run at the same time on pool
		/// threads.
		/// </summary>
		private void StartWebserviceCalls()
		{
			var iwsProxy = InitializeCampaignWebServiceClient();
			if (iwsProxy == null)
			{
				return;
			}
			ThreadPool.QueueUserWorkItem(IncrementSCExecutionCount, iwsProxy);
			ThreadPool.QueueUserWorkItem(CallCampaignWebservice, iwsProxy);
		}

		/// <summary>
		/// Reports one start-screen execution. It needs a non-empty PartnerID and an IdmID that
		/// parses as a GUID; otherwise it logs and returns. InvalidOperationException and
		/// SoapException are logged, and any other exception is rethrown out of the work item.
		/// </summary>
		private void IncrementSCExecutionCount(object state)
		{
			var iwsProxy = state as IdmWebServiceProxy.WebService;
			if (iwsProxy == null)
			{
				return;
			}

			Guid idmId;
			if (string.IsNullOrEmpty(_serverProductInfo.PartnerID) || !Guid.TryParse(_serverProductInfo.IdmID, out idmId))
			{
				_logger.LogInfo("IncrementSCExecutionCount: PartnerID or IdmId is not specified at the server - can't call idm-service.");
				return;
			}
			try
			{
				iwsProxy.UpdateIDMStat(_serverProductInfo.PartnerID, idmId, "SCExecutionCount");
			}
			catch (Exception ex)
			{
				if ((ex is InvalidOperationException) || (ex is SoapException))
				{
					_logger.LogError("IncrementSCExecutionCount: ex = " + ex.Message + ", " + ex.StackTrace);
				}
				else
				{
					throw;
				}
			}
		}

		/// <summary>
		/// Requests campaign data up to three times and stops early on a non-null result or once
		/// the window starts closing. A null result and a thrown exception both count as a failed
		/// try; exceptions are logged together with any inner exception.
		/// </summary>
		private void CallCampaignWebservice(object state)
		{
			var iwsProxy = state as IdmWebServiceProxy.WebService;
			if (iwsProxy == null)
			{
				return;
			}

			Guid idmId;
			if (string.IsNullOrEmpty(_serverProductInfo.PartnerID) || !Guid.TryParse(_serverProductInfo.IdmID, out idmId))
			{
				_logger.LogInfo("CallCampaignWebservice: PartnerID or IdmId is not specified at the server - can't call idm-service.");
				return;
			}

			var maxTryCount = 3;
			IdmWebServiceProxy.CampaignData campaignData = null;
			// For example, a null first result and an exception on the second try still allow a
			// third; if that returns data it is shown and the loop ends.
			for (var tryCount = 0; tryCount < maxTryCount && !_isClosing && campaignData == null; tryCount++)
			{
				try
				{
					campaignData = iwsProxy.GetCampaign(_serverProductInfo.PartnerID, idmId);
					// Marshals the display through the window's Dispatcher, since this method runs
					// on a pool thread.
					if (campaignData != null)
						Dispatcher.InvokeOrCall(new ShowCampaignDataDelegate(ShowCampaignData), campaignData);
					else
						_logger.LogInfo("CallCampaignWebservice: CampaignData is null (ThreadId=" + Thread.CurrentThread.ManagedThreadId + ")");
				}
				catch (Exception ex)
				{
					_logger.LogError("CallCampaignWebservice: ex = " + ex.Message + ", " + ex.StackTrace);

					if (ex.InnerException != null)
						_logger.LogError("CallCampaignWebservice: ex.InnerException = " + ex.InnerException.Message + ", " + ex.InnerException.StackTrace);
				}
			}
		}

		/// <summary>
		/// Only ever enables the button; once the deadline has passed, each later tick sets
		/// IsEnabled to true again.
		/// </summary>
		private void HandleCloseButtonEnablingDelay()
		{
			var currentTime = DateTime.UtcNow;
			if (currentTime > _enableCloseButtonTime)
			{
				_closeButton.IsEnabled = true;
			}
		}

		/// <summary>
		/// Data counts as empty only when all five fields are null or empty; a single non-empty
		/// field makes it valid.
		/// </summary>
		private bool CampaignDataIsValid(IdmWebServiceProxy.CampaignData campaignData)
		{
			if (string.IsNullOrEmpty(campaignData.Header) &&
				string.IsNullOrEmpty(campaignData.BodyText) &&
				string.IsNullOrEmpty(campaignData.ImageUrl) &&
				string.IsNullOrEmpty(campaignData.ButtonText) &&
				string.IsNullOrEmpty(campaignData.ButtonLink))
			{
				return false;
			}
			return true;
		}

		private delegate void ShowCampaignDataDelegate(IdmWebServiceProxy.CampaignData campaignData);

		/// <summary>
		/// Once valid, the headline and body are replaced even when those two fields are empty, and
		/// the campaign button is set from the campaign's text and link.
		/// </summary>
		private void ShowCampaignData(IdmWebServiceProxy.CampaignData campaignData)
		{
			_logger.LogInfo("ShowCampaignData: Enter method (ThreadId=" + Thread.CurrentThread.ManagedThreadId + ")");
			if (!CampaignDataIsValid(campaignData))
			{
				_logger.LogInfo("ShowCampaignData: Campaing is empty and hence not valid - showing builtin content.");
				return;
			}

			if (_campaignDataWasShown)
			{
				_logger.LogInfo("ShowCampaignData: Campaing data already shown.");
				_logger.LogInfo("ShowCampaignData: Exit method (ThreadId=" + Thread.CurrentThread.ManagedThreadId + ")");
				return;
			}

			_campaignDataWasShown = true;
			_mainTabContent.SetMainHeadline(campaignData.Header);
			_mainTabContent.SetMainText(campaignData.BodyText);
			try
			{
				// new Uri throws on a null or relative ImageUrl, and the catch then leaves the
				// built-in image in place.
				var campaignImage = new BitmapImage(new Uri(campaignData.ImageUrl));
				_mainTabContent.SetMainImage(campaignImage);
			}
			catch
			{
			} // ignore invalid campaign image and use builtin
			_mainTabContent.SetCampaignButton(campaignData.ButtonText, campaignData.ButtonLink);
			_logger.LogInfo("ShowCampaignData: Exit method (ThreadId=" + Thread.CurrentThread.ManagedThreadId + ")");
		}

		/// <summary>
		/// Falls back to a new default state when nothing is stored or the stored object is not a
		/// CustomStartScreenState.
		/// </summary>
		private static CustomStartScreenState GetStartScreenState()
		{
			CustomStartScreenState stateToReturn;
			StateManager stateManager = Application.Application.ControllerManager.ApplicationController.StateManager;
			stateToReturn = stateManager.GetState(StateTypes.CustomStartScreen) as CustomStartScreenState;
			if (stateToReturn == null)
				stateToReturn = new CustomStartScreenState();

			return stateToReturn;
		}

		/// <summary>
		/// With no key: FirstTime if the saved version differs from the current one, otherwise
		/// TrialExpired below zero days and TrialValid otherwise. With a key: below zero is
		/// expired, 0 to 29 days is expiring, and 30 or more is valid (30 is not below the
		/// threshold).
		/// </summary>
		private MainTabState ComputeMainTabState(CustomStartScreenState state, ServerProductInfo prodInfo)
		{
			if (string.IsNullOrEmpty(prodInfo.LicenseKey)) // evaluation
			{
				if (state.DisplayedForVersion != ControllerManager.OemResourceController.ProductVersionString)
				{
					return MainTabState.FirstTime;
				}
				else
				{
					if (prodInfo.DaysRemaining < 0)
						return MainTabState.TrialExpired;
					return MainTabState.TrialValid;
				}
			}
			// registered
			if (prodInfo.DaysRemaining < 0)
				return MainTabState.LicensedExpired;
			if (prodInfo.DaysRemaining < SHOW_TIMEOUT_WITHIN_DAYS_REMAINING)
				return MainTabState.LicensedExpiring;
			return MainTabState.LicensedValid;
		}

		/// <summary>
		/// The flag is set before the base call so the web-service retry loop sees it as early as
		/// possible.
		/// </summary>
		protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
		{
			_isClosing = true;
			base.OnClosing(e);
		}

		#endregion

		#region Helpers

		internal static void OpenBrowser(string url)
		{
			try
			{
				Uri uri = null;
				if (!Uri.TryCreate(url, UriKind.Absolute, out uri))
				{
					Uri.TryCreate("http://" + url, UriKind.Absolute, out uri);
				}
				if (uri != null)
				{
					if (uri.Scheme == "http" || uri.Scheme == "https")
					{
						System.Diagnostics.Process.Start(uri.AbsoluteUri);
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Reads the product info through the controller manager, application controller, system
		/// information and server configuration, without null checks along the way.
		/// </summary>
		internal static ServerProductInfo GetServerProductInfo()
		{
			var controllerManager = Application.Application.ControllerManager;
			ApplicationController appController = controllerManager.ApplicationController;
			var sysInfo = appController.SystemInformation;
			ServerProductInfo prodInfo = sysInfo.ServerConfiguration.ServerProductInfo;
			return prodInfo;
		}

		#endregion
	}
}
