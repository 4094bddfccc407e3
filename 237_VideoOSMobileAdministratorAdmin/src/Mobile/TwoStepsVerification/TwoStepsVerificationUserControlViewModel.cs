/*
 * Backs a WPF settings page for two-step verification. It reads the settings and the per-user
 * provider choices from the string properties of an Item, checks them for the UI through
 * IDataErrorInfo, and raises ConfigurationChangedByUser whenever an edit changes a value. The
 * constructor loads provider plugins through MEF and builds the provider lists for each user type.
 * FillContent resets to defaults, subscribes to SurveillanceUsersCache, parses the Item and passes
 * the same properties to each plugin's settings view model. Saved user choices in UserData are
 * applied by FillUsersData to users already present and again by InstanceOnUsersLoaded when the
 * cache delivers users, so they land in either arrival order. UpdateItem writes everything back,
 * ValidateData gates saving and Deinit detaches from the cache.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Microsoft.Practices.Prism.Commands;
using VideoOS.Mobile.Administrator.Admin.Mobile.Validators;
using VideoOS.Mobile.Administrator.Common;
using VideoOS.Mobile.Administrator.Common.Interfaces;
using VideoOS.Mobile.Administrator.Properties;
using VideoOS.Mobile.Management;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.TwoStepsVerification.Common;
using VideoOS.Platform;

namespace VideoOS.Mobile.Administrator.Admin.Mobile.TwoStepsVerification
{
    public class TwoStepsVerificationUserControlViewModel : INotifyPropertyChanged, IUserControl, IDefaultValues, IDataErrorInfo
    {
        #region --- Members ---

        /// <summary>
        /// Default session timeout. ClearContent restores it and the TokenSessionTimeout bounds
        /// below limit it.
        /// </summary>
        public const int ReconnectionTimeout = 3;
        /// <summary>
        /// NbOfTries and TokenTtl are defaults restored by ClearContent. UpdateItem also writes
        /// them when the matching property is null.
        /// </summary>
        public const int NbOfTries = 3;
        public const int TokenTtl = 5;

        /// <summary>
        /// TokenLengthDefault is a character count. ClearContent turns it into a position in
        /// TokenLengthItemSource, which is index 2 in the 4..10 list.
        /// </summary>
        public const int TokenLengthDefault = 6;
        public const int MinTokenLength = 4;
        public const int MaxTokenLength = 10;

        public const int MaxTokenExpiration = 10;
        public const int MinTokenExpiration = 1;

        public const int MaxTokenSessionTimeout = 30;
        public const int MinTokenSessionTimeout = 0;

        public const int MaxTokenRetries = 10;
        public const int MinTokenRetries = 1;

        #region private variables

        /// <summary>
        /// Kept only when the plugin folder exists; otherwise no plugin providers are imported.
        /// </summary>
        private CompositionContainer _container;

        /// <summary>
        /// Filled by ComposeParts in the constructor with every exported provider found in the
        /// plugin folder. It stays empty when that folder is missing.
        /// </summary>
        [ImportMany]
        public List<ITwoStepsVerificationProvider> TwoStepsVerificationProviders
        {
            get => _twoStepsVerificationProviders;
            set
            {
                if (value == _twoStepsVerificationProviders)
                {
                    return;
                }

                _twoStepsVerificationProviders = value;
                NotifyPropertyChanged(nameof(TwoStepsVerificationProviders));
            }
        }

        private List<ITwoStepsVerificationProvider> _twoStepsVerificationProviders = new List<ITwoStepsVerificationProvider>();


        /// <summary>
        /// Formats the localized hint with the 0..MaxTokenSessionTimeout range, using invariant
        /// culture so the numbers do not change with the UI culture.
        /// </summary>
        public static string ReconnectionTimeoutText => string.Format(CultureInfo.InvariantCulture,
            TwoStepsVerificationUserControlLocalization.lblSessionExpiresIn_Text, 0, MaxTokenSessionTimeout);

        /// <summary>
        /// These three hints format literal ranges that match
        /// MinTokenExpiration/MaxTokenExpiration, MinTokenRetries/MaxTokenRetries and
        /// MinTokenLength/MaxTokenLength.
        /// </summary>
        public static string CodeExpiresAfterText => string.Format(CultureInfo.InvariantCulture,
            TwoStepsVerificationUserControlLocalization.ExpirationOfCode, 1, 10);

        public static string CodeEntryAttemptsText => string.Format(CultureInfo.InvariantCulture,
            TwoStepsVerificationUserControlLocalization.CodeEntryAttempts, 1, 10);

        public static string CodeLengthText => string.Format(CultureInfo.InvariantCulture,
            TwoStepsVerificationUserControlLocalization.Codelength, 4, 10);

        #endregion
        #region public variables

        private bool _twoFactorEnabled; //is by default disabled to maintain the previous functionality
        /// <summary>
        /// Like the other settings here, the setter returns early on an unchanged value. Only a
        /// real change notifies bindings and raises ConfigurationChangedByUser, so reloading
        /// identical data does not mark the page dirty.
        /// </summary>
        public bool TwoStepVerificationEnabled
        {
            get => _twoFactorEnabled;
            set
            {
                if (value == _twoFactorEnabled)
                {
                    return;
                }

                _twoFactorEnabled = value;
                NotifyPropertyChanged(nameof(TwoStepVerificationEnabled));
                RiseConfigurationChangedByUserEvent();
            }
        }


        /// <summary>
        /// Maps each user type to the providers it may choose, as built by InitProviders. Normal
        /// and Basic share a single list instance.
        /// </summary>
        public Dictionary<TSVUserType, List<ITwoStepsVerificationProvider>> TwoStepsVerificationProvidersPerType
        {
            get => _providers;


        }

        /// <summary>
        /// The loading indicator is shown until InstanceOnUsersLoaded sets UsersLoaded.
        /// </summary>
        public Visibility LoadingUsersVisibility => _usersLoaded ? Visibility.Collapsed : Visibility.Visible;

        private bool _usersLoaded;

        /// <summary>
        /// The setter also refreshes the two visibility properties derived from _usersLoaded. If
        /// the value is already true it returns early and raises nothing.
        /// </summary>
        public bool UsersLoaded
        {
            get => _usersLoaded;
            set
            {
                if (value == _usersLoaded)
                {
                    return;
                }

                _usersLoaded = value;
                NotifyPropertyChanged(nameof(UsersLoaded));
                NotifyPropertyChanged(nameof(IsNotConfiguredUsers));
                NotifyPropertyChanged(nameof(LoadingUsersVisibility));

            }
        }

        /// <summary>
        /// Visible only once users are loaded and at least one of them has no provider selected.
        /// For example, three loaded users with one unassigned gives Visible.
        /// </summary>
        public Visibility IsNotConfiguredUsers => _usersLoaded ? (Users.FirstOrDefault(user => user.SelectedProvider == null) == null ? Visibility.Collapsed : Visibility.Visible) : Visibility.Collapsed;


        /// <summary>
        /// Nullable so that an empty input box can bind to it. A null value fails range validation.
        /// </summary>
        private int? _sessionTimeOut = TwoStepsVerificationUserControlViewModel.ReconnectionTimeout;

        public int? SessionTimeOut
        {
            get => _sessionTimeOut;
            set
            {
                if (value == _sessionTimeOut)
                {
                    return;
                }

                _sessionTimeOut = value;
                NotifyPropertyChanged(nameof(SessionTimeOut));
                RiseConfigurationChangedByUserEvent();
            }
        }

        /// <summary>
        /// These Min/Max pairs feed both the bindings and ValidateMinMax in the indexer, so the UI
        /// limits and validation use the same bounds.
        /// </summary>
        public int SessionTimeOutMin => MinTokenSessionTimeout;

        public int SessionTimeOutMax => MaxTokenSessionTimeout;

        private bool _allowLoginWithoutTwoStepsVerification = true;

        public bool AllowLoginWithoutTwoStepsVerification
        {
            get => _allowLoginWithoutTwoStepsVerification;
            set
            {
                if (value == _allowLoginWithoutTwoStepsVerification)
                {
                    return;
                }

                _allowLoginWithoutTwoStepsVerification = value;
                NotifyPropertyChanged(nameof(AllowLoginWithoutTwoStepsVerification));
                RiseConfigurationChangedByUserEvent();
            }
        }

        private ObservableCollection<UserConfigViewModel> _users = new ObservableCollection<UserConfigViewModel>();

        /// <summary>
        /// The setter has no equality check and always notifies. InstanceOnUsersLoaded replaces the
        /// whole collection here.
        /// </summary>
        public ObservableCollection<UserConfigViewModel> Users
        {
            get => _users;
            set
            {
                _users = value;
                NotifyPropertyChanged(nameof(Users));
            }
        }

        private int? _nbOfTries = TwoStepsVerificationUserControlViewModel.NbOfTries;
        private int? _tokenTtlInMinutes = TwoStepsVerificationUserControlViewModel.TokenTtl;
        /// <summary>
        /// A combination of flags. SetFlag toggles single flags, and None is rejected by
        /// ValidateTokenSymbol.
        /// </summary>
        private TokenSymbolsFlags _tokenSymbols = TokenSymbolsFlags.Digits;

        public TokenSymbolsFlags TokenSymbols
        {
            get => _tokenSymbols;
            set
            {
                if (value != _tokenSymbols)
                {
                    _tokenSymbols = value;
                    NotifyPropertyChanged(nameof(TokenSymbols));

                    RiseConfigurationChangedByUserEvent();
                }
            }
        }




        public int? TokenNumberOfTries
        {
            get => _nbOfTries;
            set
            {
                if (value == _nbOfTries)
                {
                    return;
                }

                _nbOfTries = value;
                NotifyPropertyChanged(nameof(TokenNumberOfTries));
                RiseConfigurationChangedByUserEvent();
            }
        }

        public int TokenNumberOfTriesMin => MinTokenRetries;
        public int TokenNumberOfTriesMax => MaxTokenRetries;

        public int? TokenTtlInMinutes
        {
            get => _tokenTtlInMinutes;
            set
            {
                if (value == _tokenTtlInMinutes)
                {
                    return;
                }

                _tokenTtlInMinutes = value;
                NotifyPropertyChanged(nameof(TokenTtlInMinutes));
                RiseConfigurationChangedByUserEvent();
            }
        }

        public int TokenTtlInMinutesMin => MinTokenExpiration;
        public int TokenTtlInMinutesMax => MaxTokenExpiration;

        private int _tokenLength = TokenLengthDefault;
        /// <summary>
        /// Holds a position in _tokenLengthItemsSource, not a character count. FillContent converts
        /// with IndexOf and UpdateItem converts back by indexing. For example, a saved length of 8
        /// becomes index 4 and is written back as 8.
        /// </summary>
        public int TokenLength
        {
            get => _tokenLength;
            set
            {
                if (value != _tokenLength)
                {
                    _tokenLength = value;
                    NotifyPropertyChanged(nameof(TokenLength));
                    RiseConfigurationChangedByUserEvent();
                }
            }
        }

        /// <summary>
        /// Filled by the constructor with 4 through 10 inclusive, which gives seven entries.
        /// </summary>
        private List<int> _tokenLengthItemsSource = new List<int>();
        public List<int> TokenLengthItemSource => _tokenLengthItemsSource;

        private ICommand _setTokenLengthCommand;

        /// <summary>
        /// Created on first access and cached, so bindings always get the same command instance.
        /// </summary>
        public ICommand SetFlagCommand =>
            _setTokenLengthCommand ?? (_setTokenLengthCommand = new DelegateCommand<TokenSymbolsFlags?>(SetFlag));

        /// <summary>
        /// Toggles one flag: it clears the flag if set and sets it if clear. A null parameter does
        /// nothing. Toggling Digits off when it is the only flag leaves None, which the indexer
        /// reports as an error.
        /// </summary>
        private void SetFlag(TokenSymbolsFlags? flag)
        {
            if (!flag.HasValue)
            {
                return;
            }

            if (TokenSymbols.HasFlag(flag.Value))
            {
                TokenSymbols &= ~flag.Value;
            }
            else
            {
                TokenSymbols |= flag.Value;
            }
        }

        /// <summary>
        /// Sends null event args. Handlers here and in the providers only use the event as a change
        /// signal.
        /// </summary>
        private void RiseConfigurationChangedByUserEvent()
        {
            ConfigurationChangedByUser?.Invoke(this, null);
        }

        #endregion

        #endregion

        #region --- Events ---
#pragma warning disable 0067    //it's used in UI

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raised for derived properties as well (IsNotConfiguredUsers, LoadingUsersVisibility),
        /// because those have no setters of their own.
        /// </summary>
        protected void NotifyPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }

        public event EventHandler ConfigurationChangedByUser;
#pragma warning restore 0067
        #endregion

        #region --- Functions / Methods ---

        /// <summary>
        /// Loads the page from an Item. It resets to defaults first, so any key that is missing or
        /// fails to parse keeps its default value. The finally block always marks the data as
        /// loaded, even after a logged exception, so the indexer resumes reporting validation
        /// errors.
        /// </summary>
        public void FillContent(Item item)
        {
            try
            {
                // InitDefaultValues calls ClearContent, which sets _isViewModelDataLoaded to
                // false. The indexer therefore reports no errors while values are being replaced.
                InitDefaultValues();
                InitSurveillanceCache();
                if (item != null)
                {
                    if (item.Properties.ContainsKey("TwoStepsVerificationSessionTimeOut") &&
                        int.TryParse(item.Properties["TwoStepsVerificationSessionTimeOut"], out var sessionTimeout))
                    {
                        SessionTimeOut = sessionTimeout;
                    }

                    if (item.Properties.ContainsKey("TwoStepsVerificationAllowLoginWithoutTwoStepsVerification") &&
                        bool.TryParse(item.Properties["TwoStepsVerificationAllowLoginWithoutTwoStepsVerification"], out var allowLoginWithoutTwoStepsVerification))
                    {
                        AllowLoginWithoutTwoStepsVerification = allowLoginWithoutTwoStepsVerification;
                    }

                    // Each Check pairs a property key with a parser callback. A value that fails
                    // to parse is ignored and the default stays in place.
                    var pc = new PropertyChecker(item.Properties);
                    pc.Check("TwoStepsVerificationEnabled", (value) =>
                    {
                        if(bool.TryParse(value, out bool isEnabled)){
                            TwoStepVerificationEnabled = isEnabled;
                        }
                    });
                    pc.Check("TwoStepsVerificationTokenTimeoutSec", (value) =>
                    {
                        if (int.TryParse(value, out int ttlSeconds))
                        {
                            // The stored value is in seconds and the UI works in minutes. The cast
                            // truncates, so 300 becomes 5 and 90 becomes 1.
                            TokenTtlInMinutes = (int)TimeSpan.FromSeconds(ttlSeconds).TotalMinutes;
                        }
                    });
                    pc.Check("TwoStepsVerificationSessionNumTries", (value) =>
                    {
                        if (int.TryParse(value, out int retries))
                        {
                            TokenNumberOfTries = retries;
                        }
                    });

                    pc.Check("TwoStepsVerificationTokenSymbols", (value) =>
                    {
                        if (int.TryParse(value, out int tokenSymbols))
                        {
                            TokenSymbols = (TokenSymbolsFlags)(tokenSymbols);
                        }
                    });


                    pc.Check("TwoStepsVerificationTokenLength", (value) =>
                    {
                        if (int.TryParse(value, out int tokenLength))
                        {
                            // Converts the stored character count to a position in the list. For
                            // example, 6 becomes index 2.
                            TokenLength = _tokenLengthItemsSource.IndexOf(tokenLength);
                        }
                    });

                    // The saved user assignments are stored before FillUsersData, so that a later
                    // users-loaded event can apply them too.
                    UserData = VideoOS.Mobile.TwoStepsVerification.Common.TwoStepsVerificationUserConfigHelper.ExtractUserData(item.Properties);
                    FillUsersData();

                    // Every plugin receives the full property set to read its own keys, and its
                    // edits are forwarded as this page's ConfigurationChangedByUser.
                    TwoStepsVerificationProviders.ForEach(provider =>
                    {
                        provider.SettingsUserControlViewModel.FillData(item.Properties);
                        provider.SettingsUserControlViewModel.ConfigurationChangedByUser += (s, e) => RiseConfigurationChangedByUserEvent();
                    });
                }
            }
            catch (Exception ex)
            {
                MobileDefinition.Log.Exception(ex);
            }
            finally
            {
                _isViewModelDataLoaded = true;
            }
        }

        /// <summary>
        /// Subscribes to the shared cache only once until DeinitSurveillanceCache clears the flag.
        /// It then asks for a refresh, whose completion arrives in InstanceOnUsersLoaded.
        /// </summary>
        private void InitSurveillanceCache()
        {
            if (!_surveillanceUsersInit)
            {
                _surveillanceUsersInit = true;
                UsersLoaded = false;
                SurveillanceUsersCache.Instance.UsersLoaded += InstanceOnUsersLoaded;
                SurveillanceUsersCache.Instance.UpdateUsers();
            }
        }

        private void DeinitSurveillanceCache()
        {
            SurveillanceUsersCache.Instance.UsersLoaded -= InstanceOnUsersLoaded;
            _surveillanceUsersInit = false;
        }

        /// <summary>
        /// Applies the saved assignments to users already in the list, matching by Sid. Entries
        /// whose user is not loaded are skipped here and picked up by InstanceOnUsersLoaded. A
        /// provider name with no match leaves SelectedProvider null.
        /// </summary>
        private void FillUsersData()
        {
            foreach (var data in UserData)
            {
                var user = Users.FirstOrDefault(u => u.Sid == data.UserData.Sid);
                if(user != null)
                {
                    user.SelectedProvider = _allProviders.FirstOrDefault(p => p.Name == data.ProviderName);
                    user.ProviderData = data.ProviderData;
                }                        
            }
        }

        /// <summary>
        /// Writes settings back in the same units and encodings FillContent reads. The TTL goes
        /// back to seconds and the token length goes from index back to a count.
        /// </summary>
        public void UpdateItem(Item item)
        {
            var properties = item.Properties;

            // A null SessionTimeOut becomes an empty string here. The tries and TTL below fall
            // back to their defaults instead.
            properties["TwoStepsVerificationSessionTimeOut"] = SessionTimeOut.ToString();

            properties["TwoStepsVerificationAllowLoginWithoutTwoStepsVerification"] = AllowLoginWithoutTwoStepsVerification.ToString(CultureInfo.InvariantCulture);

            properties["TwoStepsVerificationSessionNumTries"] = (TokenNumberOfTries ?? TwoStepsVerificationUserControlViewModel.NbOfTries).ToString(CultureInfo.InvariantCulture);
            // Converts minutes to seconds, for example 5 minutes is written as "300".
            properties["TwoStepsVerificationTokenTimeoutSec"] = TimeSpan.FromMinutes(TokenTtlInMinutes ?? TwoStepsVerificationUserControlViewModel.TokenTtl).TotalSeconds.ToString(CultureInfo.InvariantCulture); //transform minutes to seconds 
            properties["TwoStepsVerificationTokenLength"] = _tokenLengthItemsSource[TokenLength].ToString(CultureInfo.InvariantCulture);
            properties["TwoStepsVerificationTokenSymbols"] = ((int)TokenSymbols).ToString(CultureInfo.InvariantCulture);


            properties["TwoStepsVerificationEnabled"] = TwoStepVerificationEnabled.ToString(CultureInfo.InvariantCulture);

            //clean btree props                        
            item.Properties.Where(kvp => kvp.Key.StartsWith("TwoStepsVerificationUserConfig.")).Select(kvp => kvp.Key).ToList().ForEach(k => item.Properties.Remove(k));


            //add new sids
            foreach (var u in Users.Where(u => u.SelectedProvider != null))
            {
                // Per-user keys are rebuilt from scratch under the TwoStepsVerificationUserConfig
                // prefix, keyed by user name. The matching keys were collected into a list and
                // removed first, because removing from a dictionary while enumerating it throws.
                // Users without a provider get no keys at all.
                item.Properties.Add($"TwoStepsVerificationUserConfig.{u.UserName}.ProviderName", u.SelectedProvider.Name);
                item.Properties.Add($"TwoStepsVerificationUserConfig.{u.UserName}.ProviderData", u.ProviderData);
                item.Properties.Add($"TwoStepsVerificationUserConfig.{u.UserName}.Sid", u.Sid);
                item.Properties.Add($"TwoStepsVerificationUserConfig.{u.UserName}.UserType", u.Type.ToString());
            }


            //update other providers located in plugins
            TwoStepsVerificationProviders.ForEach(provider =>
            {
                // Each plugin writes its own settings into the same property set after the core
                // keys.
                provider.SettingsUserControlViewModel.UpdateData(item.Properties);
            });
        }

        /// <summary>
        /// Resets every setting and each user's choice to its default. The setters raise
        /// ConfigurationChangedByUser for each value that actually changes. The loaded flag is
        /// cleared first so the indexer stops reporting errors during the reset.
        /// </summary>
        public void ClearContent()
        {
            _isViewModelDataLoaded = false;
            foreach (var user in Users)
            {
                user.SelectedProvider = null;
                user.ProviderData = string.Empty;
            }

            SessionTimeOut = ReconnectionTimeout;
            TokenNumberOfTries = NbOfTries;
            TokenTtlInMinutes = TokenTtl;
            TokenSymbols = TokenSymbolsFlags.Digits;
            // Uses the index of the default length, which is 2 with the 4..10 list.
            TokenLength = _tokenLengthItemsSource.IndexOf(TokenLengthDefault);
            TwoStepVerificationEnabled = false;

            TwoStepsVerificationProviders.ForEach(provider =>
            {
                provider.SettingsUserControlViewModel.ClearData();
            });
        }

        /// <summary>
        /// Plugins first receive ClearData from ClearContent and then InitDefaultData, in that
        /// order.
        /// </summary>
        public void InitDefaultValues()
        {
            ClearContent();
            TwoStepsVerificationProviders.ForEach(provider =>
            {
                provider.SettingsUserControlViewModel.InitDefaultData();
            });
        }

        public IServerParams ServerParams { get; set; }
        public IParentUserControl ParentUserControl { get; set; }

        public void OnActivated()
        {

        }

        /// <summary>
        /// Raised by a user row whose choice changed. It refreshes the "not configured" indicator
        /// and marks the page as changed.
        /// </summary>
        private void UserConfigOnConfigurationChangedByUser(object sender, EventArgs eventArgs)
        {
            NotifyPropertyChanged(nameof(IsNotConfiguredUsers));
            RiseConfigurationChangedByUserEvent();
        }

        public void OnDeactivated()
        {

        }

        /// <summary>
        /// Unsubscribes from the shared cache so that it no longer calls back into this instance.
        /// </summary>
        public void Deinit()
        {
            DeinitSurveillanceCache();
        }

        /// <summary>
        /// Built once by InitProviders in the constructor. Adding the same key a second time would
        /// throw.
        /// </summary>
        private readonly Dictionary<TSVUserType, List<ITwoStepsVerificationProvider>> _providers = new Dictionary<TSVUserType, List<ITwoStepsVerificationProvider>>();
        /// <summary>
        /// The plugin providers followed by the skip and no-login entries. Saved provider names are
        /// resolved against this list.
        /// </summary>
        private List<ITwoStepsVerificationProvider> _allProviders;
        /// <summary>
        /// Built-in choices that exist without any plugin.
        /// </summary>
        private ITwoStepsVerificationProvider _skipVerificationProvider = new NoneTwoStepsVerificationProvider(NoneProviderType.SkipVerification);
        private ITwoStepsVerificationProvider _noLoginProvider = new NoneTwoStepsVerificationProvider(NoneProviderType.NoLogin);
        private List<TwoStepsVerificationUserConfig> _userData = new List<TwoStepsVerificationUserConfig>();
        private readonly object _lockObject = new object();
        private bool _surveillanceUsersInit;

        #endregion
        /// <summary>
        /// The plugins must be composed before InitProviders, because _allProviders copies
        /// TwoStepsVerificationProviders at that moment. The mode parameter is not used.
        /// </summary>
        public TwoStepsVerificationUserControlViewModel(Mode mode)
        {

            if (Directory.Exists(TwoStepsVerificationConsts.PluginFolder))
            {

                _container = new CompositionContainer(new DirectoryCatalog(TwoStepsVerificationConsts.PluginFolder, TwoStepsVerificationConsts.PluginSeachPattern));
                // Exposes the message box handler to plugins under the "MessageBoxHandler"
                // contract name, before ComposeParts satisfies the imports.
                AttributedModelServices.ComposeExportedValue(_container, "MessageBoxHandler", new Action<string>(MessageBoxHandler.Handle));
                AttributedModelServices.ComposeParts(_container, this);
            }
            for (int i = MinTokenLength; i <= MaxTokenLength; i++)
            {
                _tokenLengthItemsSource.Add(i);
            }

            //init providers visible
            InitProviders();
            UsersLoaded = false;
            // Only starts the cache refresh. The UsersLoaded subscription is made later by
            // InitSurveillanceCache.
            SurveillanceUsersCache.Instance.UpdateUsers();

        }

        /// <summary>
        /// Builds a new row for each cached user and applies any saved configuration matched by
        /// Sid. It also wires each row's change event. Handlers are then detached from the old rows
        /// before the collection is swapped, so discarded rows no longer raise page changes.
        /// </summary>
        private void InstanceOnUsersLoaded(object sender, EventArgs eventArgs)
        {
            ObservableCollection<UserConfigViewModel> users = new ObservableCollection<UserConfigViewModel>();
            SurveillanceUsersCache.Instance.CachedUsers.Select(u =>
            {
                UserConfigViewModel user = new UserConfigViewModel(u);
                var savedConfiguration = UserData.FirstOrDefault(config => u.Sid == config.UserData.Sid);
                if (savedConfiguration != null)
                {
                    user.SelectedProvider = _allProviders.FirstOrDefault(p => p.Name == savedConfiguration.ProviderName);
                    user.ProviderData = savedConfiguration.ProviderData;
                }
                
                 user.ConfigurationChangedByUser += UserConfigOnConfigurationChangedByUser;
                return user;
            }).ToList().ForEach(u => users.Add(u));

            if (Users != null)
            {
                foreach (var u in Users)
                {
                    u.ConfigurationChangedByUser -= UserConfigOnConfigurationChangedByUser;
                }
            }
            Users = users;
            UsersLoaded = true;
        }

        private void InitProviders()
        {
            try
            {
                // The collection initializer appends the skip and no-login providers after the
                // imported plugins.
                _allProviders = new List<ITwoStepsVerificationProvider>(TwoStepsVerificationProviders) { _skipVerificationProvider, _noLoginProvider};
                _providers.Add(TSVUserType.Normal, _allProviders);
                _providers.Add(TSVUserType.Basic, _allProviders);
                // Unknown and Administrator users may only choose between no-login and skipping
                // verification, in that order.
                _providers.Add(TSVUserType.Unknown, new List<ITwoStepsVerificationProvider>() { _noLoginProvider, _skipVerificationProvider });
                _providers.Add(TSVUserType.Administrator, new List<ITwoStepsVerificationProvider>() { _noLoginProvider, _skipVerificationProvider });                
            }
            catch (Exception e)
            {
                Portable.Log.Log.Exception(e); 
            }
        }


        #region Implementation of IDataErrorInfo

        /// <summary>
        /// Holds the last result for every property name the binding engine has queried. Null means
        /// valid.
        /// </summary>
        private readonly Dictionary<string, string> _validationErrors = new Dictionary<string, string>();

        // Property to return whether the view model contains errors or not.
        public virtual bool AreAllPropertiesValid => _validationErrors.All(error => error.Value == null);

        /// <summary>
        /// This property provides information regarding validation errors
        /// from the error lookup table.
        /// </summary>
        public string Error => AreAllPropertiesValid ? null : _validationErrors.Values.FirstOrDefault(error => error != null);

        private bool _isViewModelDataLoaded;

        /// <summary>
        /// Reads and writes both go through _lockObject. The getter returns a copy, so a caller's
        /// enumeration or changes never touch the stored list.
        /// </summary>
        public List<TwoStepsVerificationUserConfig> UserData
        {
            get
            {
                lock (_lockObject)
                {
                    return new List<TwoStepsVerificationUserConfig>(_userData);
                }
            }
            set
            {
                lock (_lockObject)
                {
                    _userData = value;
                }
            }
        }



        /// <summary>
        /// Validates only the four listed properties, and only after data has loaded. The result is
        /// recorded for every queried name, including null for unlisted ones, so
        /// AreAllPropertiesValid and Error reflect the latest answers.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                string result = null;
                if (_isViewModelDataLoaded)
                {
                    switch (columnName)
                    {
                        case nameof(TokenSymbols):
                            result = ValidateTokenSymbol();
                            break;
                        case nameof(SessionTimeOut):
                            result = ValidateMinMax(SessionTimeOutMin, SessionTimeOutMax, SessionTimeOut);
                            break;
                        case nameof(TokenNumberOfTries):
                            result = ValidateMinMax(TokenNumberOfTriesMin, TokenNumberOfTriesMax, TokenNumberOfTries);
                            break;
                        case nameof(TokenTtlInMinutes):
                            result = ValidateMinMax(TokenTtlInMinutesMin, TokenTtlInMinutesMax, TokenTtlInMinutes);
                            break;
                    }

                }

                _validationErrors[columnName] = result;
                return result;
            }
        }

        /// <summary>
        /// A null value counts as out of range. For the session timeout, 0 and 30 pass while 31
        /// fails.
        /// </summary>
        private string ValidateMinMax(int min, int max, int? value)
        {
            string result = null;
            if (!value.HasValue || value < min || value > max)
            {
                result = Resources.Validator_ValueIsOutOfRange;
            }
            return result;
        }

        private string ValidateTokenSymbol()
        {
            string result = null;

            if (TokenSymbols == TokenSymbolsFlags.None)
            {
                result = TwoStepsVerificationUserControlLocalization.TokenCharactersError;
            }

            return result;
        }
        #endregion



        /// <summary>
        /// Returns true immediately when the feature is off. Otherwise any recorded field error is
        /// shown and the method returns false. The lifted comparisons are false for null values,
        /// which also leads to false. Each distinct provider's settings is checked once, and then
        /// only Normal users with a provider are checked individually.
        /// </summary>
        public bool ValidateData()
        {
            if (TwoStepVerificationEnabled == false)
                return true;


            if (!AreAllPropertiesValid)
            {
                var m = Error;
                if (!string.IsNullOrWhiteSpace(m))
                {
                    MessageBoxHandler.WpfHandle(m);
                }
            }
            else if (
                this.SessionTimeOut >= MinTokenSessionTimeout
                && this.TokenNumberOfTries > 0
                && this.TokenTtlInMinutes > 0)
            {
                if (Users.Select(user => user.SelectedProvider).Distinct().All(provider =>
                            provider == null
                            || provider.SettingsUserControlViewModel == null
                            || provider.SettingsUserControlViewModel.ValidateData()))
                {
                    return Users.All(user => user.SelectedProvider == null
                                           || user.Type != TSVUserType.Normal
                                           || user.SelectedProvider.ValidateData(user.UserName, user.ProviderData));



                }
            }
            return false;


        }
    }
}
