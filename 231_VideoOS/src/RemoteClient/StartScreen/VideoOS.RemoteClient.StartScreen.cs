using System;
using System.Globalization;
using System.Reflection;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.StartScreen
{
    /// <summary>
    /// Picks which nag page to show from the license state at construction; the scenario is fixed
    /// for the life of the object.
    /// </summary>
    internal class StartScreenModel
    {
        public enum Scenario
        {
            NotRegistered,
            NoCarePlus,
            DoNotShowNagScreen
        }

        private Scenario _currentScenario;
        private CultureInfo _currentLanguage;
        private SystemLicenseInfo _licenseInfo;
        private ServerProductInfo _productInfo;

        private const string DEFAULT_SERVER = "https://www.vendor.example/register_and_subscribe";

        public Scenario CurrentScenario
        {
            get { return _currentScenario; }
        }

        public StartScreenModel(SystemLicenseInfo LicenseInfo, ServerProductInfo ProductInfo, CultureInfo CurrentLanguage)
        {
            _currentLanguage = CurrentLanguage;
            _licenseInfo = LicenseInfo;
            _productInfo = ProductInfo;
            // Must run after the three fields are set, since CheckLicensing reads the license and
            // product info.
            _currentScenario = CheckLicensing();
        }

        /// <summary>
        /// Returns an absolute path to the URL.
        /// Tries to connect to the online address and returns it if that seems to work;
        /// otherwise returns the path to a local (HTML) file.
        /// </summary>
        /// <returns>An absolute URL or file URI.</returns>
        public string GetBrowserUrl()
        {
            // 1. Try and return the online version.
            // -------------------------------------------------------
            string onlineAddress = GetOnlineAddress();

            // Probing first means a two second timeout can delay the screen before the local copy
            // is used.
            if (HasConnectionToAddress(onlineAddress))
            {
                return onlineAddress;
            }

            // 2. If that doesn't work, 
            // return the path to a local offline version.
            // -------------------------------------------------------
            return string.Format(
                CultureInfo.InvariantCulture,
                @"{0}\{1}\{2}\nag_{3}.html",
                System.IO.Path.GetDirectoryName(
                    System.Reflection.Assembly.GetExecutingAssembly().Location),
                System.Configuration.ConfigurationManager.
                    AppSettings["OfflineMarketingRoot"],
                _currentLanguage.Name,
                ScenarioToString(_currentScenario));
        }
        
        // Fetches the online URL to the HTML file
        private string GetOnlineAddress()
        {
            string marketingRoot = System.Configuration.ConfigurationManager.AppSettings["LocalizedMarketingAddressRoot"];
            if (string.IsNullOrWhiteSpace(marketingRoot))
            {
                marketingRoot = DEFAULT_SERVER;
            }

            string onlineAddress;

            // With the default root, English "en-US" and NotRegistered this gives
            // ".../register_and_subscribe/en-US/nag_register.html".
            onlineAddress = string.Format(CultureInfo.InvariantCulture, "{0}/{1}/nag_{2}.html", marketingRoot, _currentLanguage.Name, ScenarioToString(CurrentScenario));

            return onlineAddress;    
        }

        /// <summary>
        /// Checks if a URL can be accessed at this time
        /// </summary>
        /// <param name="address">a URL</param>
        internal bool HasConnectionToAddress(string address)
        {
            try
            {
                var request = (System.Net.HttpWebRequest)System.Net.WebRequest.Create(new Uri(address));
                request.Timeout = 2000;
                var response = (System.Net.HttpWebResponse)request.GetResponse();
                // Only 200 and 302 count as reachable; any other success code returns false.
                if (response.StatusCode != System.Net.HttpStatusCode.OK && response.StatusCode != System.Net.HttpStatusCode.Found)
                    return false;
            }
            catch (Exception ex)
            {
                // A WebException that carries a response other than 404 (for example 500) still
                // falls through to return true; timeouts and bad URIs have no response and return
                // false.
                var wEx = ex as System.Net.WebException;
                //if status code is 404 or a bad uri was constructed, there's no connection
                if (wEx == null || wEx.Response == null || ((System.Net.HttpWebResponse)wEx.Response).StatusCode == System.Net.HttpStatusCode.NotFound)
                    return false;
            }
            return true;
        }

        private Scenario CheckLicensing()
        {
            // A missing license key or a trial license counts as unregistered even if Care Plus is
            // present.
            if (string.IsNullOrEmpty(_productInfo.LicenseKey) || _licenseInfo.IsTrialLicense)
            {
                return Scenario.NotRegistered;
            }

            if (!_licenseInfo.HasCarePlus)
            {
                return Scenario.NoCarePlus;
            }
            else
            {
                return Scenario.DoNotShowNagScreen;
            }
        }

        /// <summary>
        /// Determines whether the window itself should be disabled, regardless of what's being displayed.
        /// </summary>
        public bool WindowShouldBeClosed()
        {
            // Only the fully licensed case with Care Plus suppresses the screen.
            return _currentScenario == Scenario.DoNotShowNagScreen;
        }

        private string ScenarioToString(Scenario sc)
        {
            switch (sc)
            {
                case Scenario.NotRegistered:
                    return "register";
                case Scenario.NoCarePlus:
                    return "subscribe";
                default:
                    // DoNotShowNagScreen has no page, so building a URL for it throws; callers
                    // must check WindowShouldBeClosed first.
                    throw new ArgumentException("The screen shouldn't be shown.");
            }

        }
    }
}
