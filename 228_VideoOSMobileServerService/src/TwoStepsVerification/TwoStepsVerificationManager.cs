/*
 * Discovers two-step verification providers in plugin assemblies through MEF when the singleton is
 * built. It keeps only the providers that can also deliver codes and wraps each one under its
 * provider name. InitFromConfigSettings switches the feature on or off and passes the same
 * settings to the user configuration store, each wrapped provider, the token generator, the
 * issued-code store and the device session manager. At sign-in, CheckTwoStepsVerification uses the
 * user's configured provider and the device session to decide whether a code is needed. SendCode
 * and ValidateCode then go to the wrapper named in that user's configuration, and all wrappers
 * share the one token generator and code store held here.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Reflection;
using Microsoft.Extensions.Logging;
using VideoOS.Mobile.CommonUtilities;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.Utilities;
using VideoOS.Mobile.Server.Service.Utilities;
using VideoOS.Mobile.Administrator.Admin.Mobile.TwoStepsVerification;
using VideoOS.Mobile.TwoStepsVerification.Common;
using VideoOS.Mobile.Utilities;

namespace VideoOS.Mobile.Server.Service.TwoStepsVerification
{
    public class TwoStepsVerificationManager
    {
        /// <summary>
        /// The only instance, because the constructor is private; provider discovery runs once,
        /// when this field is first initialized.
        /// </summary>
        public static readonly TwoStepsVerificationManager Instance = new TwoStepsVerificationManager();
        private readonly UserConfigManager _userConfigManager = new UserConfigManager();
        /// <summary>
        /// Stays false until InitFromConfigSettings parses a true value; while false,
        /// CheckTwoStepsVerification returns NoError for everyone.
        /// </summary>
        private bool _featureEnabled;

        /// <summary>
        /// Filled by ComposeParts in the constructor with every exported provider; stays empty when
        /// the plugin folder does not exist.
        /// </summary>
        [ImportMany]
        // ReSharper disable once CollectionNeverUpdated.Local
        private List<ITwoStepsVerificationProvider> _loadedTsvProviders = new List<ITwoStepsVerificationProvider>();
        /// <summary>
        /// Keyed by provider Name. A duplicate name makes ToDictionary throw; the constructor logs
        /// the error and this map keeps its empty initial value.
        /// </summary>
        private readonly Dictionary<string, ITwoStepsVerificationWrapper> _selectedTsvProviders = new Dictionary<string, ITwoStepsVerificationWrapper>();
        private readonly SessionManager _sessionsPerDevice = new SessionManager();
        private readonly TokenManager _issuedCodeManager = new TokenManager();
        private readonly TokenGenerator _tokenGenerator = new TokenGenerator();
        private readonly CompositionContainer _container;

        private TwoStepsVerificationManager()
        {
            try
            {
                var twoStepsVerificationProviderPath = TwoStepVerificationProviderPath;
                // With no plugin folder there is no container and no providers, so every lookup by
                // provider name misses.
                if (!System.IO.Directory.Exists(twoStepsVerificationProviderPath))
                    return;
                _container = new CompositionContainer(
                    new DirectoryCatalog(
                        twoStepsVerificationProviderPath,
                        "VideoOS.Mobile.TwoStepsVerification.*Provider.dll"
                    )
                );
                // Satisfies imports of the "MessageBoxHandler" contract with a null Action<string>
                // before parts are composed.
                _container.ComposeExportedValue("MessageBoxHandler", (Action<string>) null);
                _container.ComposeParts(this);
                // Filters before wrapping because CreateWrapper returns null for providers without
                // the communication interface, so the map holds no null values.
                if (_loadedTsvProviders != null)
                    _selectedTsvProviders = _loadedTsvProviders.Where(x => x is ITwoStepVerificationCommunication)
                        .ToDictionary(x => x.Name, x => CreateWrapper(x));
            }
            catch (Exception e)
            {
                Log.Instance.LogError(e, MethodBase.GetCurrentMethod().Name);
            }
        }

        private static string PlatformFolder => "netframework";

        /// <summary>
        /// For example, this gives Program Files (x86)\&lt;OEM folder&gt;\MOSPlugins\netframework.
        /// </summary>
        private static string TwoStepVerificationProviderPath => System.IO.Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86),
            OemResources.Instance.OemManifacturerProgramFilesFolderName,
            "MOSPlugins",
            PlatformFolder);

        public SessionManager SessionsPerDevice => _sessionsPerDevice;
        public bool Enabled => _featureEnabled;

        public void InitFromConfigSettings(Dictionary<string, string> settings)
        {
            Log.TraceBegin(Log.Instance);
            try
            {
                if (settings != null)
                {
                    if (settings.ContainsKey("TwoStepsVerificationEnabled"))
                        bool.TryParse(settings["TwoStepsVerificationEnabled"], out _featureEnabled);

                    // When the feature is disabled, none of the sub-managers or providers are
                    // initialized.
                    if (_featureEnabled)
                    {
                        _userConfigManager.InitFromConfigSettings(settings);
                        _selectedTsvProviders.Foreach(tsap => tsap.Value.Provider.InitFromConfigSettings(settings));

                        uint symbols;
                        if (settings.ContainsKey("TwoStepsVerificationTokenSymbols"))
                        {
                            // A non-numeric value throws here; the catch below logs it and skips
                            // the length, code store and session setup that follow.
                            symbols = Convert.ToUInt32(settings["TwoStepsVerificationTokenSymbols"]);
                            _tokenGenerator.Symbols = (TokenSymbolsFlags) symbols;
                        }

                        int length;
                        // An unparsable length is ignored, so the generator keeps its current
                        // CodeLength.
                        if (settings.ContainsKey("TwoStepsVerificationTokenLength") &&
                            int.TryParse(settings["TwoStepsVerificationTokenLength"], out length))
                            _tokenGenerator.CodeLength = length;

                        _issuedCodeManager.InitFromConfigSettings(settings);

                        _sessionsPerDevice.InitFromConfigSettings(settings);
                    }
                }
                else
                    _featureEnabled = false;
            }
            catch (Exception e)
            {
                Log.Instance.LogError(e, MethodBase.GetCurrentMethod().Name);
            }

            Log.TraceEnd(Log.Instance);
        }

        /// <summary>
        /// Returns null for a provider that cannot send codes; the wrapper shares this manager's
        /// code store and generator.
        /// </summary>
        private ITwoStepsVerificationWrapper CreateWrapper(ITwoStepsVerificationProvider provider)
        {
            ITwoStepsVerificationWrapper ret = null;
            var enhancedProvider = provider as ITwoStepVerificationCommunication;
            if (enhancedProvider != null)
                ret = new TwoStepsVerificationProviderWrapper(enhancedProvider, _issuedCodeManager, _tokenGenerator);

            return ret;
        }

        /// <summary>
        /// Does nothing when the user has no configuration or names an unloaded provider; delivery
        /// errors from the wrapper propagate to the caller.
        /// </summary>
        public void SendCode(string sid, string username)
        {
            var userConfig = _userConfigManager.GetUserConfiguration(sid, username);
            if (userConfig != null && !string.IsNullOrEmpty(userConfig.ProviderName) &&
                _selectedTsvProviders.ContainsKey(userConfig.ProviderName))
                _selectedTsvProviders[userConfig.ProviderName].SendCode(userConfig);
        }
        /// <summary>
        /// Returns false when the user's provider is unknown, so such users can never pass
        /// validation here.
        /// </summary>
        public bool ValidateCode(string sid, string username, string code)
        {
            var ret = false;
            var userConfig = _userConfigManager.GetUserConfiguration(sid, username);
            if (userConfig != null && !string.IsNullOrEmpty(userConfig.ProviderName) &&
                _selectedTsvProviders.ContainsKey(userConfig.ProviderName))
                ret = _selectedTsvProviders[userConfig.ProviderName].ValidateCode(userConfig, code);
            return ret;
        }

        public ErrorCodes CheckTwoStepsVerification(string sid, string username, Guid deviceId,
            out string providerName)
        {
            var errorCodes = ErrorCodes.NoError;
            providerName = string.Empty;
            // If the server feature flag disallows it or the setting is off, the result is NoError
            // with an empty provider name.
            if (!ServerFeaturesFlags.TwoStepVerificationIsAllowed(true) || !_featureEnabled)
                return errorCodes;

            var userConfig = _userConfigManager.GetUserConfiguration(sid, username);
            if (userConfig != null)
            {
                if (!string.IsNullOrEmpty(userConfig.ProviderName) &&
                    _selectedTsvProviders.ContainsKey(userConfig.ProviderName))
                {
                    // An empty device id always requires a code. Otherwise a code is required only
                    // when the session manager has no valid session for this SID and device.
                    if (deviceId == Guid.Empty || !_sessionsPerDevice.CheckIfSessionIsValid(sid, deviceId))
                    {
                        errorCodes = ErrorCodes.TwoStepVerificationRequired;
                        providerName = userConfig.ProviderName;
                    }
                }
                else if (userConfig.ProviderName ==
                         VideoOS.Mobile.Portable.Utilities.EnumsHelper.GetDescription(
                             NoneProviderType.SkipVerification)) errorCodes = ErrorCodes.TwoStepVerificationIgnored;
            }
            else
            {
                // A user with no configuration is let through as Ignored, and the case is logged.
                errorCodes = ErrorCodes.TwoStepVerificationIgnored;
                Log.Instance.LogError(
                    "TwoStepsVerificationManager.CheckTwoStepsVerification(), No configuration found for user: {UserName}",
                    username);
            }

            return errorCodes;
        }
    }
}
