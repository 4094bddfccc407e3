/*
 * Collects usage statistics for the client session and passes them to UsageTrackingMonitor as
 * feature names. Initialize builds the application version and subscribes to login, mode, view,
 * option and help events. A login on a server whose master options allow usage tracking starts the
 * monitor with a product id chosen by server subtype and sets _trackingEnabled, which every Track
 * method and handler checks first. Timed features such as login time, start screen time and the
 * current mode tab are opened with TrackFeatureStart, and Stop, which a logout triggers, closes
 * the login and mode timers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.UI.Common.Forms;
using System.Globalization;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;


namespace VideoOS.RemoteClient.Application.Managers
{
    public class UsageTrackingManager
    {
        private UsageTrackingMonitor _monitor =new UsageTrackingMonitor();

        /// <summary>
        /// Product ids passed to the monitor's Start; the login handler picks one of them by the
        /// server subtype.
        /// </summary>
        static string PRODUCTIDGO = "PRODUCT-ID-1-PLACEHOLDER";
        static string PRODUCTIDXPES = "PRODUCT-ID-2-PLACEHOLDER";
        static string PRODUCTIDXPEX = "PRODUCT-ID-3-PLACEHOLDER";
        static string PRODUCTIDXPP = "PRODUCT-ID-4-PLACEHOLDER";
        static string PRODUCTIDXPE = "PRODUCT-ID-5-PLACEHOLDER";

        /// <summary>
        /// Most feature names are built by appending a value to one of these prefixes, such as
        /// TAB_GROUP plus the mode name; LOGIN_TIME, EXPORTCODEC_JPEG and STARTSCREEN_DISPLAYED are
        /// used as they stand.
        /// </summary>
        static string LOGIN_TIME = "Login.Time";
        static string TAB_GROUP = "Tab.";
        static string LANGUAGE_GROUP = "Language.";
        static string BRAND_GROUP = "Brand.";
        static string VIEWSIZE_GROUP = "ViewSize.";
        static string HELP_GROUP = "Help.";
        static string EXPORTCODEC_GROUP = "ExportCodec.";
        static string EXPORTCODEC_JPEG = "ExportCodec.JPEG";
        static string STARTSCREEN_DISPLAYED = "StartScreen.Time";
        static string STARTSCREEN_TAB_GROUP = "StartScreenTab.";
        static string PANE_ACTIVITY_GROUP = "PaneActivity.";
        static string OPTION_GROUP = "Option.";
        static string DISPLAY_SETTINGS_DPI = "DisplaySettings_DPI.";
        static string DISPLAY_SETTINGS_RES_PRI = "DisplaySettings_Resolution_Primary.";
        static string DISPLAY_SETTINGS_RES_SEC = "DisplaySettings_Resolution_Secondary.";
        static string DISPLAY_SETTINGS_SCR_COUNT = "DisplaySettings_NumberOfScreens.";

        public enum StartScreenTabNames
        {
            Main = 0,
            Registration,
            Upgrade,
            Support,
            About
        }

        public enum PaneActivities
        {
            SequencesGetSequences = 0,
            AlertsGetList,
            TimeGoTo,
            PTZPresetSelected,
            SequenceExplorerLaunchView,
            SequenceExplorerLaunchCamera
        }

        private Version _applicationVersion;
        /// <summary>
        /// Volatile, so the unlocked checks in the Track methods see the latest value. Stop clears
        /// it under _trackingEnabledLock, so only one caller goes on to run the shutdown steps.
        /// </summary>
        private volatile bool _trackingEnabled;
        /// <summary>
        /// True while a Tab. timer is open for _applicationMode, so that Stop and mode changes know
        /// which timer to close.
        /// </summary>
        private bool _applicationModeTracked;
        ApplicationController.ApplicationModeType _applicationMode;

        private object _trackingEnabledLock = new object();

        /// <summary>
        /// Names of the pane activities already reported. It is cleared on login and in Stop, so
        /// each activity is reported at most once per session.
        /// </summary>
        readonly List<string> _usedPaneActivities = new List<string>();

        public UsageTrackingManager()
        {
        }

        public bool IsTrackingEnabled
        {
        	get { return _trackingEnabled; }
        }

        public void Initialize()
        {
            // The version is built from literal strings; Version takes major, minor, build and
            // revision, so this gives 9.0.764.2. A string that failed to parse would make TryParse
            // set that part to 0.
            int build = 0, major = 1, minor = 0, revision = 0;
            int.TryParse("764", out build);
            int.TryParse("9", out major);
            int.TryParse("0", out minor);
            int.TryParse("2", out revision);
            _applicationVersion = new Version(major, minor, build, revision);

            // Only subscriptions happen here; tracking stays off until a login event finds usage
            // tracking allowed.
            Application.ControllerManager.ApplicationController.LoginStateChangedEvent += ApplicationController_LoginStateChangedEvent;
            Application.ControllerManager.ApplicationController.ApplicationModeChangedEvent += ApplicationController_ApplicationModeChangedEvent;
            Application.ControllerManager.ApplicationController.SelectedViewChangedEvent += ApplicationController_SelectedViewChangedEvent;
            Application.ControllerManager.ApplicationController.OptionManager.OptionChanged += OptionManager_OptionChanged;
            OnlineHelp.ShowHelpEvent += OnlineHelp_ShowHelpEvent;
        }

        public void Stop()
        {
            // Only accept this call if not already stopped
            lock (_trackingEnabledLock)
            {
                if (!_trackingEnabled)
                    return;
                _trackingEnabled = false;   // Stop all tracking here
            }
            
            // The mode timer is closed before the login timer, and both are closed before the
            // monitor's Stop, so every started feature is stopped while the monitor is still
            // running.
            if (_applicationModeTracked)
            {
                _monitor.TrackFeatureStop(TAB_GROUP + _applicationMode.ToString());
                _applicationModeTracked = false;
            }
            _usedPaneActivities.Clear();
            _monitor.TrackFeatureStop(LOGIN_TIME);
            _monitor.Stop();
        }

        public void TrackScreenResolutions(double dpiX, double dpiY)
        {
            if (!_trackingEnabled)  return;
            
            const string RESSTRING = ("{0}x{1}");
            // The invariant culture keeps the decimal point fixed: dpiX 96 and dpiY 144 give
            // "DisplaySettings_DPI.96x144", and 120.5 is written with a dot whatever the user's
            // locale.
            string sStr = string.Format(CultureInfo.InvariantCulture, RESSTRING, dpiX, dpiY);
            _monitor.TrackFeature(DISPLAY_SETTINGS_DPI + sStr);

            // The screen count, the primary resolution and each secondary resolution become
            // separate features. With a primary monitor at 1920x1080 and a second at 1280x1024,
            // the names end in .2, .1920x1080 and .1280x1024.
            _monitor.TrackFeature(DISPLAY_SETTINGS_SCR_COUNT + Screen.AllScreens.Length);
            Rectangle primScreenRec = Screen.PrimaryScreen.Bounds;
            string priResStr = string.Format(CultureInfo.InvariantCulture, RESSTRING, primScreenRec.Width, primScreenRec.Height);
            _monitor.TrackFeature(DISPLAY_SETTINGS_RES_PRI + priResStr);

            foreach (Screen screen in Screen.AllScreens)
            {
                if (!screen.Primary)
                {
                    primScreenRec = screen.Bounds;
                    string secResStr = string.Format(CultureInfo.InvariantCulture, RESSTRING, primScreenRec.Width, primScreenRec.Height);
                    _monitor.TrackFeature(DISPLAY_SETTINGS_RES_SEC + secResStr);
                }
            }
        }
        public void TrackAviExport(string codec)
        {
            if (!_trackingEnabled) return;
            _monitor.TrackFeature(EXPORTCODEC_GROUP + codec);
        }

        public void TrackJpegExport()
        {
            if (!_trackingEnabled) return;
            _monitor.TrackFeature(EXPORTCODEC_JPEG);
		}

        public void TrackStartScreenOpened()
        {
            if (!_trackingEnabled) return;
            _monitor.TrackFeatureStart(STARTSCREEN_DISPLAYED);
        }

        public void TrackStartScreenClosed()
        {
            if (!_trackingEnabled) return;
            _monitor.TrackFeatureStop(STARTSCREEN_DISPLAYED);
        }

        public void TrackStartScreenTab(StartScreenTabNames tabName)
        {
            if (!_trackingEnabled) return;
            _monitor.TrackFeature(STARTSCREEN_TAB_GROUP + tabName);
        }

	    /// <summary>
	    /// Repeat calls with the same activity in one session are dropped, and any exception in the
	    /// check or in the monitor call is swallowed so that it does not reach the caller.
	    /// </summary>
	    public void TrackPaneActivity(PaneActivities paneActivity)
	    {
            if (!_trackingEnabled) return;

	        try
	        {
	            var paneActivityString = paneActivity.ToString();
                if (_usedPaneActivities.Contains(paneActivityString))
                    return;

                _usedPaneActivities.Add(paneActivityString);

                _monitor.TrackFeature(PANE_ACTIVITY_GROUP + paneActivityString);
	        }
            catch
	        {
            }
	    }

	    public void TrackException(Exception ex)
	    {
            if (!_trackingEnabled) return;
            _monitor.TrackException(ex);
        }

        private void ApplicationController_LoginStateChangedEvent(object sender, VideoOS.RemoteClient.Application.Controllers.LoginStateChangedEventArgs e)
        {
            if (e.LoggedIn)
            {
                // When the master server options disable usage tracking, the login is ignored and
                // _trackingEnabled keeps its value.
                if (Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetMasterServerOptions().UsageTracking)
                {
                _usedPaneActivities.Clear();

                    VideoOS.Shared.ServerAPI.ServerProductInfo productInfo = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.ServerProductInfo;
                    string productGUID = string.Empty;
                    // Missing product info ends the handler after the activity list is cleared,
                    // and the monitor is not started.
                    if (productInfo == null) return;
    
                    // Subtypes 0 and 100 both map to PRODUCTIDGO. Any subtype not listed leaves
                    // productGUID empty, and the check below then returns without starting the
                    // monitor.
                    switch (productInfo.ServerSubType)
                    {
                        case 100:
                            productGUID = PRODUCTIDGO;
                            break;
                        case 200:
                            productGUID = PRODUCTIDXPES;
                            break;
                        case 250:
                            productGUID = PRODUCTIDXPEX;
                            break;
                        case 300:
                            productGUID = PRODUCTIDXPP;
                            break;
                        case 400:
                            productGUID = PRODUCTIDXPE;
                            break;
                        case 0:
                            productGUID = PRODUCTIDGO;
                            break;
                    }
                    if (string.IsNullOrEmpty(productGUID))
                        return;

                    // The server's PartnerID is passed in as the monitor's installation id.
                    _monitor.Start(productGUID, productInfo.PartnerID, _applicationVersion);

                _monitor.TrackFeatureStart(LOGIN_TIME);

                // This must be set before HandleApplicationModeChanged, which returns at once
                // while tracking is disabled; otherwise the first mode timer would not start.
                _trackingEnabled = true;
                HandleApplicationModeChanged(Application.ControllerManager.ApplicationController.ApplicationMode);
                    // Language and brand are recorded once for each login.
                    _monitor.TrackFeature(LANGUAGE_GROUP + LanguageControl.SelectedLanguage.Name);
                _monitor.TrackFeature(BRAND_GROUP + Controllers.OemResourceController.Instance.BrandString);	// Of interest the Brand used!
                }
            }
            else
            {
                // A logout goes through Stop, which returns at once if tracking was never started.
                Stop();
            }
        }

        private void ApplicationController_ApplicationModeChangedEvent(object sender, ApplicationController.ApplicationModeChangedEventArgs e)
        {
            HandleApplicationModeChanged(e.ApplicationMode);
        }

        /// <summary>
        /// Closes the previous mode's timer only when the mode actually changes, then records the
        /// new mode and starts its timer. For example, a switch to BrowseMode from another mode
        /// stops Tab. plus the old mode name and starts Tab.BrowseMode.
        /// </summary>
        private void HandleApplicationModeChanged(ApplicationController.ApplicationModeType applicationMode)
        {
            if (!_trackingEnabled) return;

            if (_applicationModeTracked && applicationMode != _applicationMode)
            {
                _monitor.TrackFeatureStop(TAB_GROUP + _applicationMode.ToString());
            }

            _applicationModeTracked = true;
            _applicationMode = applicationMode;

            _monitor.TrackFeatureStart(TAB_GROUP + _applicationMode.ToString());
        }

        private void ApplicationController_SelectedViewChangedEvent(object sender, ApplicationController.SelectedViewChangedEventArgs e)
        {
            if (!_trackingEnabled) return;
            
            // A selected view without a layout is not recorded; otherwise the feature name is
            // ViewSize. plus the layout size text.
            if (e.View != null)
            {
                if (e.View.ViewLayout != null)
                {
                    _monitor.TrackFeature(VIEWSIZE_GROUP + e.View.ViewLayout.Size.ToString());
                }
            }
        }


        private void OptionManager_OptionChanged(object sender, OptionChangedEventArgs e)
        {
            // Option changes for any reason other than a user change are ignored, and a change
            // covering several option ids records one feature for each id.
            if (!_trackingEnabled || e.Reason != global::VideoOS.UI.Common.Managers.OptionChangeReason.UserChange) return;

            foreach (var optionId in e.OptionIds)
                _monitor.TrackFeature(OPTION_GROUP + optionId.ToString());
        }

        private void OnlineHelp_ShowHelpEvent(object sender, OnlineHelp.ShowHelpEventArgs e)
        {
            if (!_trackingEnabled) return;

            // Records the help topic as HELP_GROUP plus the TagID text.
            _monitor.TrackFeature(HELP_GROUP + e.TagID.ToString());
        }
        
    }
}
