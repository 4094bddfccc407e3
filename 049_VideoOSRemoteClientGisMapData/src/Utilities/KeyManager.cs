/*
 * Caches whether the configured Bing and Google map keys work, checking each one lazily with a
 * live HTTP request the first time it is asked for. Each cache is a nullable flag where null means
 * "not checked yet". Logout, configuration changes and changes to the key options reset the flags;
 * key option changes also re-verify at once and raise KeyChangedEvent. Event handlers are attached
 * in the constructor and detached in Dispose, and verification runs under _keyLock so concurrent
 * callers share one result.
 */
using System;
using System.Net.Http;
using SharedComponent = VideoOS.Common.SharedComponent;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Data.Options;
using VideoOS.RemoteClient.GisMapData.Controllers.Osm;
using VideoOS.RemoteClient.GisMapData.resources;
using VideoOS.UI.Common.WPF;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.Utilities.Validation;
using Microsoft.Extensions.Logging;

namespace VideoOS.RemoteClient.GisMapData.Utilities
{
    public class KeyManager : IDisposable
    {
        [NotNull]
        private readonly IControllerManager _controllerManager;

        [NotNull]
        private readonly ILogger _logger;
        [NotNull]
        private IGisMapOsmController _gisMapOsmController;

        /// <summary>
        /// Fixed ids passed with each invalid-key message to the client message controller, so
        /// every report for one provider carries the same id.
        /// </summary>
        private readonly Guid _invalidBingKeyMessageId = new Guid("DC37517C-C930-4C7F-8655-24DB7A280227");
        private readonly Guid _invalidGoogleKeyMessageId = new Guid("773FEFC8-B9F8-4E26-AC19-D1F19BACAAF2");

        /// <summary>
        /// Raised with the original option arguments after a Bing key, Google key or traffic/aerial
        /// default-state option changes. Key changes raise it only after the new key has been
        /// verified.
        /// </summary>
        public event EventHandler<OptionChangedEventArgs> KeyChangedEvent;

        /// <summary>
        /// Null forces a fresh verification on the next IsBingKeyValid/IsGoogleKeyValid call; true
        /// or false is the cached outcome, including failures.
        /// </summary>
        private bool? _isBingKeyValid;
        private bool? _isGoogleKeyValid;
        /// <summary>
        /// Held around cache reads, writes and the HTTP check itself, so a second caller waits for
        /// the first check instead of sending its own request.
        /// </summary>
        private object _keyLock = new object();
        private bool _disposed = false;

        public KeyManager([NotNull] IControllerManager controllerManager, [NotNull] ILogger logger, [NotNull] IGisMapOsmController gisMapOsmController)
        {
            controllerManager.NullCheck(nameof(controllerManager));
            logger.NullCheck(nameof(logger));
            gisMapOsmController.NullCheck(nameof(gisMapOsmController));

            _controllerManager = controllerManager;
            _logger = logger;
            _gisMapOsmController = gisMapOsmController;

            // The application controller holds delegates to this instance from here on; Dispose
            // must run to detach them.
            SubscribeEvents();
        }

        private void ApplicationController_LoginStateChangedEvent(object sender, LoginStateChangedEventArgs e)
        {
            lock (_keyLock)
            {
                // Only a logout clears the caches, so the next session verifies its keys again. A
                // login event leaves them as they are.
                if (!e.LoggedIn)
                {
                    _isBingKeyValid = null;
                    _isGoogleKeyValid = null;
                }
            }
        }

        /// <summary>
        /// Resets both flags, so the next IsBingKeyValid or IsGoogleKeyValid call runs a new HTTP
        /// check against the current options.
        /// </summary>
        private void AppController_ConfigurationChangedEvent(object sender, EventArgs e)
        {
            // Clear caches, options might change since we logged in.
            _isBingKeyValid = null;
            _isGoogleKeyValid = null;
        }

        private void OptionManager_OptionChanged(object sender, OptionChangedEventArgs e)
        {
            lock (_keyLock)
            {
                // The key is re-verified right away, inside the lock and on the thread that raised
                // OptionChanged, so listeners of KeyChangedEvent already get the fresh result.
                if (e.HasOptionChanged(SharedComponent.Options.OptionId.GisMapBingMapKey))
                {
                    _isBingKeyValid = null;

                    IsBingKeyValid();

                    OnKeyChangedEvent(e);
                }

                // Any of the three Google options triggers one re-check. If the same arguments
                // also report a Bing change, KeyChangedEvent is raised twice, once per provider
                // block.
                if (e.HasOptionChanged(SharedComponent.Options.OptionId.GisMapGoogleMapClientId)
                    || e.HasOptionChanged(SharedComponent.Options.OptionId.GisMapGoogleMapPrivateKey)
                    || e.HasOptionChanged(SharedComponent.Options.OptionId.GisMapGoogleMapSigningSecret))
                {
                    _isGoogleKeyValid = null;

                    IsGoogleKeyValid();

                    OnKeyChangedEvent(e);
                }

                // These display options do not affect key validity, so listeners are only notified
                // and the caches are kept.
                if (e.HasOptionChanged(SharedComponent.Options.OptionId.MapTrafficDefaultState)
                    || e.HasOptionChanged(SharedComponent.Options.OptionId.MapAerialImageryDefaultState))

                {
                    OnKeyChangedEvent(e);
                }
            }
        }

        protected virtual void OnKeyChangedEvent(OptionChangedEventArgs e)
        {
            KeyChangedEvent?.Invoke(this, e);
        }

        internal virtual bool IsBingKeyValid()
        {
            lock (_keyLock)
            {
                if (_isBingKeyValid != null)
                {
                    return _isBingKeyValid.Value;
                }

                string bingKey = GetBingKeyFromOptions();

                // An empty key yields false without a network call. Both outcomes are cached, so a
                // failing key is not retried, and its message not shown again, until something
                // clears the flag.
                _isBingKeyValid = !string.IsNullOrEmpty(bingKey) && VerifyBingKey(bingKey);
                return _isBingKeyValid.Value;
            }
        }

        internal virtual bool IsGoogleKeyValid()
        {
            lock (_keyLock)
            {
                if (_isGoogleKeyValid != null)
                {
                    return _isGoogleKeyValid.Value;
                }

                OptionalFeatureKeyInfo googleKey = GetGoogleKeyFromOptions();

                // Only PrivateKey is tested for emptiness, so a client id or signing secret
                // without a private key counts as invalid without any request.
                _isGoogleKeyValid = !string.IsNullOrEmpty(googleKey.PrivateKey) && VerifyGoogleKey(googleKey);
                return _isGoogleKeyValid.Value;
            }
        }

        private bool VerifyBingKey(string bingKey)
        {
            try
            {
                // Testing a bing key is simple, just do a http-request to the server, if it returns success, the key works.
                HttpClient httpClient = new HttpClient();
                // The request blocks the calling thread until it completes. A network error or a
                // non-success status thrown by EnsureSuccessStatusCode both land in the catch, so
                // an unreachable server is reported the same way as a rejected key.
                var responseTask = httpClient.GetAsync(new Uri("https://dev.virtualearth.net/REST/v1/Imagery/Metadata/Aerial?&incl=ImageryProviders&o=xml&key=" + bingKey));
                var response = responseTask.GetAwaiter().GetResult();
                response.EnsureSuccessStatusCode();

                return true;
            }
            catch (Exception exc)
            {
                DisplayAndLogInvalidBingKey(exc.Message);

                return false;
            }
        }

        /// <summary>
        /// Verify the google Url w/ a call to google url
        /// one method is ClientId which is signed with the private key
        /// another method is API Key which may be signed with a signing secret
        /// </summary>
        /// <param name="keys">structure with the possible key methods for google (Client Id Key method and API key method) </param>
        /// <returns>returns true if the url queried works</returns>
        private bool VerifyGoogleKey(OptionalFeatureKeyInfo keys)
        {
            try
            {
                // Testing a google key is pretty simple, just do a http-request to the server, if it returns success, the key works.
                string primaryUrl;
                // With a client id, PrivateKey serves as the HMAC secret and the client URL is
                // always signed. Without one, PrivateKey is the API key itself and is signed only
                // when a signing secret is set. For example, ClientId empty, PrivateKey "k" and
                // SigningSecret empty request the template with "key=k" unsigned.
                if (!string.IsNullOrWhiteSpace(keys.ClientId))
                {
                    // client Id is used, for these Google requires us to make signed requests
                    // See this link http://code.google.com/apis/maps/documentation/web/get-api-key.html#client-signature"
                    primaryUrl = GoogleApiUrl.Sign(GoogleApiUrl.AddClientId(keys.ClientId), keys.PrivateKey);
                }
                else
                {
                    // If there is not client Id, then try a google API key
                    primaryUrl = GoogleApiUrl.AddApiKey(keys.PrivateKey);

                    if (!string.IsNullOrWhiteSpace(keys.SigningSecret))
                    {
                        primaryUrl = GoogleApiUrl.Sign(primaryUrl, keys.SigningSecret);
                    }
                }

                HttpClient httpClient = new HttpClient();
                var responseTask = httpClient.GetAsync(new Uri(primaryUrl));
                HttpResponseMessage response = responseTask.GetAwaiter().GetResult();
                // Any failure here, including a malformed secret rejected in Sign, reaches the
                // catch and makes the result false.
                response.EnsureSuccessStatusCode();

                return true;
            }
            catch (Exception exc)
            {
                DisplayAndLogInvalidGoogleKey(exc.Message);

                return false;
            }
        }

        /// <summary>
        /// Get Bing key from options
        /// NOTE: By default the key is empty. It never is empty once a Bing key is specified
        /// </summary>
        public virtual string GetBingKeyFromOptions()
        {
            string bingKey = string.Empty;

            // Returns an empty string when the option is missing, is not a SecretStringOption, or
            // holds only whitespace; IsBingKeyValid treats that as invalid.
            var optionManager = _controllerManager.ApplicationController.OptionManager;

            // Attempt to get key from options
            if(optionManager.GetOption(SharedComponent.Options.OptionId.GisMapBingMapKey) is SecretStringOption mapsKeyOption
                && !string.IsNullOrWhiteSpace(mapsKeyOption.Value))
            {
                bingKey = mapsKeyOption.Value;
            }
            return bingKey;
        }

        /// <summary>
        /// To get the Google key from options, there are 2 cases:
        /// 1. client ID + private key (legacy)
        /// 2. API Key in the private key, optionally with a signing secret
        /// </summary>
        /// <returns>The google keys available</returns>
        public virtual OptionalFeatureKeyInfo GetGoogleKeyFromOptions()
        {
            var optionManager = _controllerManager.ApplicationController.OptionManager;

            var googleClientId = optionManager.GetOption(SharedComponent.Options.OptionId.GisMapGoogleMapClientId);
            var googlePrivateKey = optionManager.GetOption(SharedComponent.Options.OptionId.GisMapGoogleMapPrivateKey);
            var googleSigningSecret = optionManager.GetOption(SharedComponent.Options.OptionId.GisMapGoogleMapSigningSecret);

            // Fields whose options are missing, are not SecretStringOption values or hold only
            // whitespace are left unassigned. The IsNullOrEmpty and IsNullOrWhiteSpace checks
            // downstream treat those fields as absent.
            OptionalFeatureKeyInfo keyInfo = new OptionalFeatureKeyInfo();
            if (googleClientId is SecretStringOption secretStringOption
                && !string.IsNullOrWhiteSpace(secretStringOption.Value))
            {
                keyInfo.ClientId = secretStringOption.Value;
            }

            if (googlePrivateKey is SecretStringOption secretStringOptionKey
                && !string.IsNullOrWhiteSpace(secretStringOptionKey.Value))
            {
                keyInfo.PrivateKey = secretStringOptionKey.Value;
            }

            if (googleSigningSecret is SecretStringOption secretStringOptionSigningSecret
                && !string.IsNullOrWhiteSpace(secretStringOptionSigningSecret.Value))
            {
                keyInfo.SigningSecret = secretStringOptionSigningSecret.Value;
            }

            return keyInfo;
        }
        private void DisplayAndLogInvalidBingKey(string exceptionMessageToLog)
        {
            // display the message in the client message system
            _controllerManager.ClientMessageController.AddMessage(Strings.LoadMapBingKeyNotValidMessage, ClientMessagePriority.Low, _invalidBingKeyMessageId, MessageType.Info);

            // Structured log entry; the exception text fills the {Text} placeholder.
            _logger.LogInformation("Bing Maps key invalid. Exception text: {Text}", new object[] { exceptionMessageToLog });
        }

        private void DisplayAndLogInvalidGoogleKey(string exceptionMessageToLog)
        {
            // display the message in the client message system
            _controllerManager.ClientMessageController.AddMessage(Strings.LoadMapGoogleKeyNotValidMessage, ClientMessagePriority.Low, _invalidGoogleKeyMessageId, MessageType.Info);

            _logger.LogInformation("Google Maps key invalid. Exception text: {Text}", new object[] { exceptionMessageToLog });
        }

        private void SubscribeEvents()
        {
            IApplicationController appController = _controllerManager.ApplicationController;

            // All three handlers are attached here and detached in UnsubscribeEvents; the two
            // lists must stay in step.
            appController.OptionManager.OptionChanged += OptionManager_OptionChanged;
            appController.ConfigurationChangedEvent += AppController_ConfigurationChangedEvent;
            appController.LoginStateChangedEvent += ApplicationController_LoginStateChangedEvent;
        }

        private void UnsubscribeEvents()
        {
            IApplicationController appController = _controllerManager.ApplicationController;

            appController.OptionManager.OptionChanged -= OptionManager_OptionChanged;
            appController.ConfigurationChangedEvent -= AppController_ConfigurationChangedEvent;
            appController.LoginStateChangedEvent -= ApplicationController_LoginStateChangedEvent;
        }

        #region IDisposable
        protected virtual void Dispose(bool disposing)
        {
            // The _disposed flag makes repeated Dispose calls no-ops, so the handlers are removed
            // only once.
            if (_disposed)
            {
                return;
            }

            _disposed = true;

            UnsubscribeEvents();
        }

        public void Dispose()
        {
            Dispose(true);
            // Called after cleanup so the runtime skips finalization for this instance.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
