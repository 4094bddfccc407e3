/*
 * Wraps one access control plugin instance. It builds the system from new properties or stored
 * data, connects and disconnects the plugin, and turns plugin callbacks about events, states,
 * credential holders, configuration fetches and connection changes into events of its own. Plugin
 * data is mapped through the system manager from external ids to configured elements, filtered by
 * license, enablement and deactivated doors, then stamped with a shared sequence number. Two
 * expiring caches, states by instance Guid and credential holders by plugin id, serve reads and
 * are refreshed or evicted by plugin callbacks. One Init overload must run before anything else;
 * the _connected flag, changed only by SetConnected, gates nearly every read and handler, and
 * password properties are encrypted for storage but handed to the plugin decrypted.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading;

using VideoOS.Event.Server.DB;
using VideoOS.Event.Server.Security;
using VideoOS.Event.Server.UserValidation.Data;
using VideoOS.Event.Server.Utils.AuditLog;
using VideoOS.Event.Server.Utils.Loggers;

using VideoOS.EventServer.AccessControl;
using VideoOS.EventServer.DB;
using VideoOS.EventServer.DB.AccessControlDbHandlers;
using VideoOS.EventServer.Util.Resources;
using VideoOS.EventServer.Utils;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl;
using VideoOS.Platform.AccessControl.Alarms;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.AccessControl.Internal.Data.Rule;
using VideoOS.Platform.AccessControl.Internal.PluginWrappers;
using VideoOS.Platform.AccessControl.Internal.Util;
using static VideoOS.Platform.AccessControl.Message;
using VideoOS.Platform.AccessControl.Plugin;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using Message = VideoOS.Platform.Messaging.Message;
using VideoOS.Utilities.Database.KeyManagement;
using VideoOS.Utilities.Validation;

using Strings = VideoOS.Event.Server.Resources.Strings.EventServerResources;

using InternalSID = VideoOS.EventServer.Common.Domain.UserValidation.InternalSID;
namespace VideoOS.Event.Server.AccessControl
{
    using Log = VideoOS.Event.Server.Utils.Loggers.Log;
    using VideoOS.Central.Util;
    using VideoOS.Central.Util.Properties.Annotations;

    /// <summary>
    /// Holds one plugin wrapper and one system manager for its whole life. Only SetConnected
    /// changes _connected, and the plugin handlers are attached only while it is true, so every
    /// callback also checks the flag before it touches the caches.
    /// </summary>
    internal class AccessControlSystem
    {
        private const string LogCategory = "AccessControlSystem";

        /// <summary>
        /// Each event below gets an empty handler in the constructor, so the raise sites can invoke
        /// them directly without a null check even when nobody outside has subscribed.
        /// </summary>
        public event EventHandler<EventsOccurredEventArgs> EventsOccurred;
        public event EventHandler<StatesChangedEventArgs> StatesChanged;
        public event EventHandler<StatesInvalidatedEventArgs> StatesInvalidated;
        public event EventHandler<CredentialHoldersChangedEventArgs> CredentialHoldersChanged;
        public event EventHandler<CredentialHoldersChangedEventArgs> CredentialHoldersAdded;
        public event EventHandler<CredentialHoldersInvalidatedEventArgs> CredentialHoldersInvalidated;
        public event EventHandler<FetchConfigurationStatusChangedEventArgs> FetchConfigurationStatusChanged;
        public event EventHandler<FetchPersonalizedConfigurationStatusChangedEventArgs> FetchPersonalizedConfigurationStatusChanged;
        public event EventHandler<PersonalizedConfigurationChangedEventArgs> PersonalizedConfigurationChanged;
        public event EventHandler<SystemConnectionStateChangedEventArgs> SystemConnectionStateChanged;
        public event EventHandler<EventArgs> SystemUpdated;

        /// <summary>
        /// Backs EncryptionService, which encrypts and decrypts the values of password-type
        /// properties when they are stored or handed to the plugin.
        /// </summary>
        private IKeyStorage KeyStorage { get; }

        private IEncryptionService EncryptionService { get; }

        private AccessControlSystemManager _accessControlSystemManager;
        private AccessControlLicenseManager _licenseManager;
        private ILogger _auditLogger;
        private AccessControlPlugin _accessControlPlugin;
        private ACSystemWrapper _acSystemWrapper;
        /// <summary>
        /// True from just before ConnectionManager.Connect until just after
        /// ConnectionManager.Disconnect; read by the public reads, commands and every plugin
        /// callback handler.
        /// </summary>
        private bool _connected;
        /// <summary>
        /// Shared counter for the SeqNo stamped on both states and credential holders, so the two
        /// kinds of object draw from one rising sequence. Always advanced with
        /// Interlocked.Increment because plugin callbacks and client reads can build objects at the
        /// same time.
        /// </summary>
        private long _lastSeqNo;

        /// <summary>
        /// Keyed by the internal instance Guid, not the plugin's external id; filled by GetStates
        /// and StateManager_StatesChanged, and emptied by invalidation, license changes and Close.
        /// </summary>
        private VideoOS.Platform.AccessControl.Internal.Util.ExpireCache<Guid, AccessControlState> _stateCache;
        /// <summary>
        /// Upper bound on how long cached null states live; the constructor lowers it when the
        /// configured cache expiry is shorter.
        /// </summary>
        private readonly TimeSpan DEFAULT_STATE_CACHE_NULL_VALUES_EXPIRE_TIME_SPAN = new TimeSpan(0, 5, 0);
        /// <summary>
        /// Keyed by the plugin's credential holder id string, so entries match the ids in the
        /// plugin's invalidation callbacks directly.
        /// </summary>
        private ExpireCache<string, AccessControlCredentialHolder> _credentialHolderCache;
        private readonly TimeSpan DEFAULT_CREDENTIAL_HOLDER_CACHE_NULL_VALUES_EXPIRE_TIME_SPAN = new TimeSpan(0, 5, 0);
        #region Constructor/init

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public AccessControlSystem(AccessControlLicenseManager licenseManager, ILogger auditLogger)
        {
            // The empty handlers stay attached for the object's lifetime, so the invocation lists
            // are never null, even after every outside subscriber has removed itself.
            EventsOccurred += delegate { };
            StatesChanged += delegate { };
            StatesInvalidated += delegate { };
            CredentialHoldersChanged += delegate { };
            CredentialHoldersAdded += delegate { };
            CredentialHoldersInvalidated += delegate { };
            FetchConfigurationStatusChanged += delegate { };
            FetchPersonalizedConfigurationStatusChanged += delegate { };
            PersonalizedConfigurationChanged += delegate { };
            SystemConnectionStateChanged += delegate { };
            SystemUpdated += delegate { };

            var time = DateTime.UtcNow;
            // Seeds the sequence at the current UTC tick count instead of zero, so numbers issued
            // by a new instance normally start above those handed out before a restart. Each state
            // or holder built later adds exactly one to this value.
            _lastSeqNo = time.Ticks;

            _licenseManager = licenseManager;
            _auditLogger = auditLogger;

            // The state cache expires entries after the configured TimeSpan, or never
            // (TimeSpan.MaxValue) when the setting is missing or cannot be parsed.
            var stateCacheExpireTimeSpan = GetAppConfigSettingAsTimeSpan("AccessControlStateCacheExpireTimeSpan", TimeSpan.MaxValue);
            var stateCacheNullValueExpireTimeSpan = DEFAULT_STATE_CACHE_NULL_VALUES_EXPIRE_TIME_SPAN;
            // Null entries may not outlive ordinary ones. Example: a setting of 00:02:00 is above
            // zero and below five minutes, so null values also expire after two minutes; with the
            // MaxValue default the test fails and nulls keep the five minute default.
            if (stateCacheExpireTimeSpan > TimeSpan.Zero && stateCacheExpireTimeSpan < stateCacheNullValueExpireTimeSpan)
            {
                stateCacheNullValueExpireTimeSpan = stateCacheExpireTimeSpan;
            }
            // The size limit defaults to int.MaxValue, so without the setting the state cache is
            // bounded only by expiry.
            _stateCache = new ExpireCache<Guid, AccessControlState>(stateCacheExpireTimeSpan, stateCacheNullValueExpireTimeSpan, GetAppConfigSettingAsInt("AccessControlStateCacheSize", int.MaxValue));

            // Credential holders default to a one day expiry and, below, a size of 100 entries;
            // the null-value expiry is clamped the same way as for states.
            var credentialHolderCacheExpireTimeSpan = GetAppConfigSettingAsTimeSpan("AccessControlCredentialHolderCacheExpireTimeSpan", TimeSpan.FromDays(1));
            var credentialHolderCacheNullValueExpireTimeSpan = DEFAULT_CREDENTIAL_HOLDER_CACHE_NULL_VALUES_EXPIRE_TIME_SPAN;
            if (credentialHolderCacheExpireTimeSpan > TimeSpan.Zero && credentialHolderCacheExpireTimeSpan < credentialHolderCacheNullValueExpireTimeSpan)
            {
                credentialHolderCacheNullValueExpireTimeSpan = credentialHolderCacheExpireTimeSpan;
            }
            _credentialHolderCache = new ExpireCache<string, AccessControlCredentialHolder>(credentialHolderCacheExpireTimeSpan, credentialHolderCacheNullValueExpireTimeSpan, GetAppConfigSettingAsInt("AccessControlCredentialHolderCacheSize", 100));

            // The key storage lives in the database given by the shared connection string;
            // EncryptionService uses it for every Encrypt and Decrypt call in DoProperties,
            // UndoProperties and GetAcCredentialsPlainAndEncrypted.
            KeyStorage = KeyStorageFactory.CreateKeyStorage(OemResources.CompanyNameShort, VideoOS.EventServer.Utils.DBConnectionManager.ConnectionString, new VideoOS.Event.Server.Utils.Loggers.LogWrapper());
            EncryptionService = new EncryptionService(KeyStorage);
        }

        /// <summary>
        /// Sets up a system from plain properties. The password values are encrypted into the copy
        /// that the manager persists, while the plugin receives properties built from the
        /// unencrypted input. Returns false, and connects nothing, when the plugin cannot build a
        /// wrapper; the manager has already been created by then but is not registered with the
        /// license manager.
        /// </summary>
        public bool Init(AccessControlPlugin accessControlPlugin, Guid id, string name, IEnumerable<Property> properties)
        {
            _accessControlPlugin = accessControlPlugin;

            // Select is deferred, so these Property objects are only built when ToACProperties
            // below enumerates the sequence. At that point they carry the key/value pairs of the
            // caller's properties, which the plugin then receives.
            var propertiesClone = properties.Select(x => new Property() { Key = x.Key, Value = x.Value }); //just make a copy so we don't do funky stuff to the caller's list

            var acProperties = PropertyConverter.ToACProperties(properties);
            // Replaces each password-type value with its encrypted form before the values are
            // converted back and handed to the new manager for persistence.
            DoProperties(acProperties, _accessControlPlugin.PropertyDefinitions);
            var propertiesToPersist = PropertyConverter.ToProperties(acProperties);

            _accessControlSystemManager = new AccessControlSystemManager(id, name, _accessControlPlugin.Id, propertiesToPersist);

            _acSystemWrapper = _accessControlPlugin.GenerateAccessControlSystem();
            if (_acSystemWrapper == null)
            {
                Log.Error(LogCategory, "Constructed AcSystemWrapper is null: " + id);
                return false;
            }

            _licenseManager.RegisterSystemManager(_accessControlSystemManager);
            Log.Info(this, string.Format(CultureInfo.InvariantCulture, "Access control system registered with license manager: {0} ({1})", _accessControlSystemManager.Name, _accessControlSystemManager.Id));

            // A system created this way has no fetched configuration yet, so the wrapper starts
            // with none.
            _acSystemWrapper.Init(null);
            var acPropertiesClone = PropertyConverter.ToACProperties(propertiesClone);
            _acSystemWrapper.SetProperties(acPropertiesClone);

            // Connects only when the manager reports the system as enabled; for a disabled system
            // the plugin handlers stay detached.
            SetConnected(_accessControlSystemManager.Enabled);
            return true;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public bool Init(AccessControlPlugin accessControlPlugin, Guid id, string serializedData)
        {
            _accessControlPlugin = accessControlPlugin;

            try
            {
                _accessControlSystemManager = new AccessControlSystemManager(id, serializedData);
            }
            catch (Exception exception)
            {
                Log.Error(LogCategory, "Creating AccessControlManger failed, id: " + id, exception);
                return false;
            }

            _acSystemWrapper = accessControlPlugin.GenerateAccessControlSystem();
            if (_acSystemWrapper == null)
            {
                Log.Error(LogCategory, "Constructed AcSystemWrapper is null: " + id);
                return false;
            }

            _licenseManager.RegisterSystemManager(_accessControlSystemManager);
            Log.Info(this, string.Format(CultureInfo.InvariantCulture, "Access control system registered with license manager: {0} ({1})", _accessControlSystemManager.Name, _accessControlSystemManager.Id));

            var acConfiguration = _accessControlSystemManager.GetAcConfiguration();
            _acSystemWrapper.Init(acConfiguration);

            var acProperties = PropertyConverter.ToACProperties(_accessControlSystemManager.Properties);
            // Stored password values are encrypted, so they are decrypted in place before the
            // plugin sees them; all other property values pass through unchanged.
            UndoProperties(acProperties, accessControlPlugin.PropertyDefinitions);
            _acSystemWrapper.SetProperties(acProperties);

            SetConnected(_accessControlSystemManager.Enabled);

            // Runs after connecting, so the user-rights items reflect the configuration just
            // loaded.
            AccessControlUserRightsUtils.UpdateAccessControlItems(id, _accessControlSystemManager);

            return true;
        }
        #endregion

        #region AccessControlSystem - properties

        /// <summary>
        /// Read straight from the wrapper with no _connected check, unlike the members below it.
        /// </summary>
        public IACAlarmRepository AlarmRepository => _acSystemWrapper.ACAlarmRepository;

        public IEnumerable<AccessControlExternalCommand> ExternalCommands
        {
            get
            {
                var externalCommands = new List<AccessControlExternalCommand>();
                // While disconnected this returns an empty list instead of asking the plugin. Each
                // plugin command is copied into a new AccessControlExternalCommand with the same
                // label, command and type.
                if (_connected)
                {
                    foreach (var externalCommand in _acSystemWrapper.ExternalCommands)
                    {
                        externalCommands.Add(new AccessControlExternalCommand(externalCommand.Label, externalCommand.Command, externalCommand.Type));
                    }
                }

                return externalCommands;
            }
        }

        /// <summary>
        /// Both flags read false while disconnected, so the credential holder manager is only asked
        /// once the plugin is connected.
        /// </summary>
        public bool CredentialHolderImageOverrideEnabled => _connected && _acSystemWrapper.CredentialHolderManager.CredentialHolderImageOverrideEnabled;

        public bool CredentialHolderSearchSupported => _connected && _acSystemWrapper.CredentialHolderManager.CredentialHolderSearchSupported;

        /// <summary>
        /// Null until the plugin has been asked while connected. A read while disconnected returns
        /// false without storing it, so the plugin is asked on the first read after connecting;
        /// once stored, the answer is kept even across reconnects.
        /// </summary>
        private bool? _personalizedLoginSupported;
        public bool PersonalizedLoginSupported
        {
            get
            {
                if (!_personalizedLoginSupported.HasValue)
                {
                    if (_connected)
                    {
                        _personalizedLoginSupported = _acSystemWrapper.PersonalizedLoginSupported;
                        return _personalizedLoginSupported.Value;
                    }
                    return false;
                }
                return _personalizedLoginSupported.Value;
            }
        }

        /// <summary>
        /// False before an Init has created the manager, and otherwise taken from the stored
        /// configuration.
        /// </summary>
        public bool PersonalizedLoginEnabled => _accessControlSystemManager != null && _accessControlSystemManager.PersonalizedLoginEnabled;

        public bool IsConnected => _connected;

        #endregion

        #region AccessControlSystem - public methods

        public string Serialize()
        {
            return _accessControlSystemManager.SerializeAccessControlSystem();
        }

        /// <summary>
        /// Disconnecting first detaches the plugin handlers, so no callback can refill the state
        /// cache after it is cleared; the wrapper is closed last.
        /// </summary>
        public void Close()
        {
            SetConnected(false);
            _stateCache.RemoveAllItems();
            _acSystemWrapper.Close();
        }

        public AccessControlSystemManager GetAccessControlSystemManager()
        {
            return _accessControlSystemManager;
        }

        /// <summary>
        /// Applies new serialized configuration to a running system. After the manager's update,
        /// the plugin is disconnected if the system was disabled or a changed property needs a
        /// reconnect, the new properties and configuration are pushed to the plugin, and the system
        /// connects again when enabled. The string is passed by ref because credential tokens in it
        /// are replaced with encrypted values, and the caller receives the rewritten text.
        /// </summary>
        internal AccessControlSystemManager.UpdateResult SetAccessControlSystemConfiguration(ref string serializedConfiguration)
        {
            var updated = _accessControlSystemManager.Update(serializedConfiguration);

            // The license manager is only refreshed when configuration, instance settings or the
            // enabled flag changed; a properties-only change skips it.
            if (updated.AccessControlSystemConfigurationUpdated || updated.OperationableInstanceConfigurationUpdated || updated.EnabledUpdated)
            {
                _licenseManager.UpdateConfiguration();
                Log.Info(this, string.Format(CultureInfo.InvariantCulture, "Access control system configuration updated: {0} ({1})", _accessControlSystemManager.Name, _accessControlSystemManager.Id));
            }

            bool reconnect = false;

            // Only a system that is already connected needs the reconnect decision; a disconnected
            // one is connected later only if it is enabled.
            if (_connected)
            {
                if (!_accessControlSystemManager.Enabled)
                {
                    reconnect = true;
                }
                else if (updated.ChangedProperties != null && updated.ChangedProperties.Any() &&
                         _accessControlPlugin.PropertyDefinitions.Any())
                {
                    //This part of the code is not called for TestConnection, since the system will not be connected during TestConnection
                    //But it will be called when updating, setting up user setting to for example connect the system or not.
                    //If a changed property require a new connection, we will disconnect, set the properties and reconnect
                    //Should the calling system try to execute a cmd or fetch state during the disconnect period the caller will receive Connected as false 
                    foreach (var changedProperty in updated.ChangedProperties)
                    {
                        // A single changed property whose definition has RequireReconnect is
                        // enough. Example: if the changed keys are "Host" and "Label" and only
                        // "Host" has RequireReconnect, the loop stops at "Host" and the system
                        // disconnects before the new properties are applied.
                        foreach (var propertyDefinition in _accessControlPlugin.PropertyDefinitions)
                        {
                            if (propertyDefinition.Key == changedProperty && propertyDefinition.RequireReconnect)
                            {
                                reconnect = true;
                                break;
                            }
                        }
                        if (reconnect)
                        {
                            break;
                        }
                    }
                }
            }

            if (reconnect)
            {
                // Disconnecting detaches the plugin handlers and sets _connected to false, so
                // reads and commands issued during the switch see a disconnected system until
                // SetConnected(true) below.
                SetConnected(false);
            }

            // New properties always reach the plugin, whether or not a reconnect happened;
            // SetEncryptAcCredentials then encrypts the password tokens and updates the manager a
            // second time.
            if (updated.ChangedProperties.Any())
            {
                var acProperties = PropertyConverter.ToACProperties(_accessControlSystemManager.Properties);
                _acSystemWrapper.SetProperties(acProperties);
                SetEncryptAcCredentials(ref serializedConfiguration);
            }

            if (updated.AccessControlSystemConfigurationUpdated)
            {
                var acConfiguration = _accessControlSystemManager.GetAcConfiguration();
                // The fetched configuration is applied to the plugin while it may still be
                // connected; only property changes marked RequireReconnect cause a disconnect.
                _acSystemWrapper.ConfigurationManager.ApplyConfiguration(acConfiguration);
            }

            // When no reconnect was needed and the system is still connected this is a no-op,
            // because SetConnected acts only when the flag changes.
            if (_accessControlSystemManager.Enabled)
            {
                SetConnected(true);
            }

            AccessControlUserRightsUtils.UpdateAccessControlItems(_accessControlSystemManager.Id, _accessControlSystemManager);

            // Raised on every call, even when the manager reported no changes.
            SystemUpdated(this, new EventArgs());
            return updated;
        }

        /// <summary>
        /// Rewrites the serialized configuration so that every credential token becomes its
        /// encrypted form, gives the plugin the plain credentials, and stores the rewritten string
        /// back into the manager.
        /// </summary>
        private void SetEncryptAcCredentials(ref string serializedConfiguration)
        {
            // ToList materializes the properties once, so the values that
            // GetAcCredentialsPlainAndEncrypted sets in place are the ones handed to the plugin
            // below.
            var props = _accessControlSystemManager.Properties.ToACProperties().ToList();

            var plainAndEncryptedCredentials = GetAcCredentialsPlainAndEncrypted(props, _accessControlPlugin.PropertyDefinitions);
            foreach (var unencryptedAndEncrypted in plainAndEncryptedCredentials)
            {
                // String.Replace swaps every occurrence of the token anywhere in the text, not
                // only in the property's own value.
                serializedConfiguration = serializedConfiguration.Replace(unencryptedAndEncrypted.Key, unencryptedAndEncrypted.Value);
            }

            _acSystemWrapper.SetProperties(props);
            _accessControlSystemManager.Update(serializedConfiguration);
        }

        /// <summary>
        /// The handler is attached before the fetch starts, so no early status report is missed; it
        /// detaches itself once a final status (a configuration or an error) arrives.
        /// </summary>
        public void StartFetchConfiguration()
        {
            _acSystemWrapper.ConfigurationManager.FetchConfigurationStatusChanged += ConfigurationManager_FetchConfigurationStatusChanged;
            _acSystemWrapper.ConfigurationManager.StartFetchConfiguration();
        }

        /// <summary>
        /// For the internal admin user, the event is raised synchronously with progress 100 and
        /// this system's full serialized configuration, and true is returned without asking the
        /// plugin. Any other user is handed to the plugin, whose status reports arrive through the
        /// handler attached in SetConnected.
        /// </summary>
        public bool StartFetchPersonalizedConfiguration(string userName, string password, string configVersion)
        {
            if (userName.Equals(GetInternalAdminUserName()))
            {
                var serializedData = _accessControlSystemManager.SerializeAccessControlSystem();
                // The plugin is not contacted here, so the error message is empty and the
                // configuration version is null.
                FetchPersonalizedConfigurationStatusChanged?.Invoke(this, new FetchPersonalizedConfigurationStatusChangedEventArgs(
                    _accessControlSystemManager.Id,
                    100,
                    string.Empty,
                    serializedData,
                    string.Empty,
                    userName,
                    null));
                return true;
            }
            return _acSystemWrapper.ConfigurationManager.StartFetchPersonalizedConfiguration(userName, password, configVersion);
        }

        public void CancelFetchConfiguration()
        {
            // Detaches the handler before cancelling, so a status report sent during cancellation
            // is not forwarded.
            _acSystemWrapper.ConfigurationManager.FetchConfigurationStatusChanged -= ConfigurationManager_FetchConfigurationStatusChanged;
            _acSystemWrapper.ConfigurationManager.CancelFetchConfiguration();
        }

        public void CancelFetchPersonalizedConfiguration(string userName)
        {
            _acSystemWrapper.ConfigurationManager.CancelFetchPersonalizedConfiguration(userName);
        }

        public void OperationableInstanceEnabledStateChanged(IEnumerable<Tuple<string, bool>> acOperationableInstances)
        {
            _acSystemWrapper.ConfigurationManager.OperationableInstanceEnabledStateChanged(acOperationableInstances);
        }

        public void EventTypeEnabledStateChanged(IEnumerable<Tuple<string, bool>> acEventTypes)
        {
            _acSystemWrapper.ConfigurationManager.EventTypeEnabledStateChanged(acEventTypes);
        }

        /// <summary>
        /// Returns the known holders for the ids, cached entries first and then newly fetched ones,
        /// so the order can differ from the input. Nothing is returned while disconnected. Ids the
        /// plugin cannot resolve are left out and not cached, so they are asked for again on the
        /// next call.
        /// </summary>
        internal IEnumerable<AccessControlCredentialHolder> GetCredentialHolders(IEnumerable<string> credentialHolderIds)
        {
            var result = new List<AccessControlCredentialHolder>();

            if (!_connected)
            {
                return result;
            }

            var cacheMissIds = new List<string>();
            foreach (var credentialHolderId in credentialHolderIds)
            {
                var cacheHit = false;
                var cachedCredentialHolder = _credentialHolderCache.GetItem(credentialHolderId, out cacheHit);
                if (cacheHit)
                {
                    result.Add(cachedCredentialHolder);
                }
                else
                {
                    cacheMissIds.Add(credentialHolderId);
                }
            }

            var newCredentialHolders = new List<AccessControlCredentialHolder>();
            // Cache misses are fetched one plugin call per id, unlike GetStates, which batches its
            // misses.
            foreach (var cacheMissId in cacheMissIds)
            {
                var credentialHolder = _acSystemWrapper.CredentialHolderManager.GetCredentialHolder(cacheMissId);
                if (credentialHolder != null)
                {
                    var newCredentialHolder = BuildAccessControlCredentialHolder(credentialHolder);
                    result.Add(newCredentialHolder);
                    newCredentialHolders.Add(newCredentialHolder);
                }
            }

            if (newCredentialHolders.Count > 0)
            {
                var accessControlCredentialHolderEventArgs = new CredentialHoldersChangedEventArgs(newCredentialHolders);
                // Subscribers to CredentialHoldersAdded may fill PictureData on the event
                // arguments with stored override pictures for the new holders. PictureData must
                // hold each holder id at most once, because ToDictionary throws on duplicate keys.
                CredentialHoldersAdded(this, accessControlCredentialHolderEventArgs);
                if (accessControlCredentialHolderEventArgs.PictureData != null)
                {
                    var pictureDataDic = new List<AccessControlCredentialHolderPictureData>(accessControlCredentialHolderEventArgs.PictureData)
                                        .ToDictionary(o => o.CredentialHolderId, o => o.CredentialHolderPictureData);

                    foreach (var newCredentialHolder in newCredentialHolders)
                    {
                        // The objects in newCredentialHolders are the same ones already added to
                        // result, so the override picture set here also appears in the returned
                        // list. A null picture entry leaves the plugin picture in place.
                        if (pictureDataDic.TryGetValue(newCredentialHolder.AccessControlCredentialHolderId, out var pictureData) && pictureData != null)
                        {
                            newCredentialHolder.PictureData = pictureData;
                            newCredentialHolder.PictureOverridden = true;
                        }
                    }
                }

                // Holders are cached only after the overrides are applied, so a later cache hit
                // returns the overridden picture without raising the event again.
                newCredentialHolders.ForEach(x => _credentialHolderCache.SetItem(x.AccessControlCredentialHolderId, x));
            }

            return result;
        }

        /// <summary>
        /// Stores an override picture for one holder and evicts its cache entry, so the next
        /// GetCredentialHolders call rebuilds it from the plugin and raises CredentialHoldersAdded
        /// again. Does nothing while disconnected.
        /// </summary>
        internal void SetCredentialHolderImage(string credentialHolderId, byte[] pictureData)
        {
            if (!_connected)
            {
                return;
            }

            AccessControlDBManager.UpdateAccessControlCredentialHolderPictureData(new AccessControlCredentialHolderPictureData(_accessControlSystemManager.Id, credentialHolderId, pictureData));
            _credentialHolderCache.RemoveItem(credentialHolderId); // invalidate the entry
            CredentialHoldersInvalidated(this, new CredentialHoldersInvalidatedEventArgs(new string[] { credentialHolderId }));
        }

        /// <summary>
        /// Returns at most searchLimit results together with a partial flag. Example: with a limit
        /// of 10 and 12 plugin results, the first 10 are kept and the flag is true; with 8 results
        /// the flag is true only if the plugin itself reported a partial result. While disconnected
        /// it returns an empty, non-partial result.
        /// </summary>
        internal Tuple<bool, IEnumerable<AccessControlCredentialHolderSearchResult>> SearchCredentialHolders(string searchString, int searchLimit)
        {
            var results = new List<AccessControlCredentialHolderSearchResult>();
            var partialResult = false;

            if (_connected)
            {
                var searchResults = _acSystemWrapper.CredentialHolderManager.SearchCredentialHolders(searchString, searchLimit);
                if (searchResults != null)
                {
                    foreach (var searchResult in searchResults.SearchResults)
                    {
                        var result = new AccessControlCredentialHolderSearchResult()
                        {
                            AccessControlCredentialHolderId = searchResult.Id,
                            AccessControlSystemId = _accessControlSystemManager.Id,
                            Name = searchResult.Name,
                            CredentialHolderRoles = searchResult.CredentialHolderRoles.ToArray()
                        };

                        // The limit is applied here as well as by the plugin, so a plugin that
                        // returns too many results is still trimmed; reaching the extra result is
                        // what marks the answer partial.
                        if (results.Count < searchLimit)
                        {
                            results.Add(result);
                        }
                        else
                        {
                            partialResult = true;
                            break;
                        }
                    }
                    partialResult = partialResult || searchResults.PartialResult;
                }
            }

            var returnValues = new Tuple<bool, IEnumerable<AccessControlCredentialHolderSearchResult>>(partialResult, results);
            return returnValues;
        }

        /// <summary>
        /// Returns states for the requested instance Guids. Unknown ids and ids that are not
        /// operationable instances are skipped. Unlicensed instances get a state built without
        /// asking the plugin, cached states are reused, and all remaining instances are fetched
        /// from the plugin in one batch by external id and then cached. Returns an empty list while
        /// disconnected.
        /// </summary>
        public IEnumerable<AccessControlState> GetStates(IEnumerable<Guid> operationableInstanceIds)
        {
            var result = new List<AccessControlState>();

            if (!_connected)
                return result;

            var cacheMissAcIds = new List<string>();
            foreach (Guid operationableInstanceId in operationableInstanceIds)
            {
                var acOperationableInstance = _accessControlSystemManager.GetAccessControlElement(operationableInstanceId) as AccessControlOperationableInstance;
                if (acOperationableInstance == null)
                    continue;

                if (!acOperationableInstance.Licensed)
                {
                    // This placeholder state is built fresh on each call and never cached, so it
                    // does not take the place of a real state once the instance becomes licensed.
                    result.Add(BuildAccessControlState(acOperationableInstance, new ACState(acOperationableInstance.ExternalId, null, string.Empty, null)));
                    continue;
                }

                bool cacheHit;
                var cachedAccessControlState = _stateCache.GetItem(operationableInstanceId, out cacheHit);
                if (cacheHit)
                {
                    // Use latest state from cache.
                    result.Add(cachedAccessControlState);
                }
                else
                {
                    // Ask plugin for latest state.
                    cacheMissAcIds.Add(acOperationableInstance.ExternalId);
                }
            }

            if (cacheMissAcIds.Any())
            {
                // The plugin is asked by external id; null entries in its answer are skipped.
                var states = _acSystemWrapper.StateManager.GetStates(cacheMissAcIds);
                if (states != null)
                {
                    foreach (var state in states)
                    {
                        if (state != null)
                        {
                            // The plugin's id is mapped back to the configured instance, so the
                            // cache is keyed by the internal Guid that the lookups above use.
                            var acOperationableInstance = (AccessControlOperationableInstance)_accessControlSystemManager.GetAccessControlElement(state.OperationableInstanceId);
                            var accessControlState = BuildAccessControlState(acOperationableInstance, state);
                            _stateCache.SetItem(acOperationableInstance.Id, accessControlState);
                            result.Add(accessControlState);
                        }
                    }
                }
            }

            return result;
        }

        internal AccessControlCommandResult ExecuteCommand(UserId[] userIds, Guid accessControlOperationableInstanceId, Guid accessControlCommandTypeId)
        {
            return ExecuteCommand(userIds, accessControlOperationableInstanceId, accessControlCommandTypeId, null);
        }

        /// <summary>
        /// Checks run in a fixed order (connected, known instance, known command type, licensed),
        /// and the first one that fails returns a localized error; a null culture is passed to the
        /// string lookup unchanged. Only a command that the plugin reports as executed is written
        /// to the audit log.
        /// </summary>
        internal AccessControlCommandResult ExecuteCommand(UserId[] userIds, Guid accessControlOperationableInstanceId, Guid accessControlCommandTypeId, CultureInfo culture)
        {
            if (!_connected)
            {
                return new AccessControlCommandResult(false, LocalizationHelper.GetLocalizedString("AccessControl_NotConnected", culture, Strings.AccessControl_NotConnected));
            }
            var acOperationableInstance = _accessControlSystemManager.GetAccessControlElement(accessControlOperationableInstanceId) as AccessControlOperationableInstance;
            var acCommandType = _accessControlSystemManager.GetAccessControlElement(accessControlCommandTypeId) as AccessControlCommandType;

            if (acOperationableInstance == null)
                return new AccessControlCommandResult(false, LocalizationHelper.GetLocalizedString("AccessControl_CommandResult_UnknownUnit", culture, Strings.AccessControl_CommandResult_UnknownUnit));

            if (acCommandType == null)
                return new AccessControlCommandResult(false, LocalizationHelper.GetLocalizedString("AccessControl_CommandResult_UnknownCommand", culture, Strings.AccessControl_CommandResult_UnknownCommand));

            if (!acOperationableInstance.Licensed)
                return new AccessControlCommandResult(false, LocalizationHelper.GetLocalizedString("AccessControl_CommandResult_UnitNoLicense", culture, Strings.AccessControl_CommandResult_UnitNoLicense));

            ACCommandResult result;
            // With personalized login both enabled and supported, the command runs with the
            // caller's own access control credentials found for this system. Without a matching
            // user it fails with NoUser; the internal admin runs it without credentials, just as
            // it does when personalized login is off.
            if (PersonalizedLoginEnabled && PersonalizedLoginSupported)
            {
                var accessControlUserId = UserIdUtilities.FindAccessControlUserIdBySystemId(userIds, _accessControlSystemManager.Id);
                if (accessControlUserId == null)
                {
                    result = new ACCommandResult(false, LocalizationHelper.GetLocalizedString("AccessControl_CommandResult_NoUser", culture, Strings.AccessControl_CommandResult_NoUser));
                }
                else
                {
                    // The Sid comparison matches the internal admin built by
                    // GetInternalAdminUserId for this same system, whose Sid includes the system
                    // id.
                    if (accessControlUserId.Sid == GetInternalAdminUserId().Sid)
                    {
                        result = _acSystemWrapper.CommandManager.ExecuteCommand(acOperationableInstance.ExternalId, acCommandType.ExternalId, GetVmsUserName(userIds));
                    }
                    else
                    {
                        // The VMS user name is always passed as well, next to the access control
                        // user name and password.
                        result = _acSystemWrapper.CommandManager.ExecuteCommand(acOperationableInstance.ExternalId, acCommandType.ExternalId, accessControlUserId.UserName, accessControlUserId.Password, GetVmsUserName(userIds));
                    }
                }
            }
            else
            {
                result = _acSystemWrapper.CommandManager.ExecuteCommand(acOperationableInstance.ExternalId, acCommandType.ExternalId, GetVmsUserName(userIds));
            }

            if (result.Executed)
            {
                _auditLogger.LogAccessControlCommandExecuted(userIds, GetAccessControlSystemManager().Id, GetAccessControlSystemManager().Name, acCommandType.ExternalId, acOperationableInstance.Name);
            }

            return new AccessControlCommandResult(result.Executed, result.ErrorMessage);
        }

        /// <summary>
        /// Removes a leading "[basic]\" from the VMS user's name; for example "[basic]\operator"
        /// becomes "operator", and other names pass through unchanged. An ArgumentException raised
        /// while looking up or trimming the name yields an empty string.
        /// </summary>
        private static string GetVmsUserName(UserId[] userIds)
        {
            try
            {
                var vmsUserId = UserIdUtilities.FindVMSUserId(userIds);
                if (vmsUserId.Name.StartsWith("[basic]\\", StringComparison.Ordinal))
                {
                    return vmsUserId.Name.Substring("[basic]\\".Length);
                }
                else
                {
                    return vmsUserId.Name;
                }
            }
            catch (ArgumentException)
            {
                return String.Empty;
            }
        }

        /// <summary>
        /// Throws while disconnected or when the plugin returns no result. The internal admin user
        /// name is accepted without asking the plugin and without checking the password.
        /// </summary>
        internal ACUserCredentialsValidationResult ValidateUserCredentials(string username, string password)
        {
            if (!_connected)
            {
                throw new AccessControlErrorValidatingCredentialsException(Strings.AccessControl_NotConnected);
            }
            
            if (username == GetInternalAdminUserName())
            {
                return new ACUserCredentialsValidationResult(true);
            }

            var result = _acSystemWrapper.ConnectionManager.ValidateUserCredentials(username, password);
            if (result != null)
            {
                return result;
            }

            throw new AccessControlErrorValidatingCredentialsException(Strings.AccessControl_UserValidation_UnknownError);
        }

        internal static string GetInternalAdminUserName()
        {
            return Constants.InternalAccessControlAdminUserName.ToString();
        }

        /// <summary>
        /// Builds the internal admin identity for this system. Its Sid combines the admin name with
        /// the system id, so each system's internal admin has a different Sid.
        /// </summary>
        internal UserId GetInternalAdminUserId()
        {
            var systemId = _accessControlSystemManager.Id;
            return new UserId()
            {
                Guid = systemId,
                Name = GetInternalAdminUserName(),
                UserName = GetInternalAdminUserName(),
                DisplayName = "Internal AC admin user",
                Sid = InternalSID.CreateAccessControlInternalSid(GetInternalAdminUserName(), systemId),
                Type = UserIdType.AccessControlUser,
                SystemId = systemId
            };
        }

        #endregion

        #region AccessControlSystem - private methods - events

        /// <summary>
        /// Rebuilds the changed holders from the plugin data and raises CredentialHoldersChanged,
        /// so subscribers can attach override pictures. The results are cached and also broadcast
        /// through the platform message system with the overrides already applied; an empty list is
        /// still cached (no-op) and broadcast.
        /// </summary>
        private void CredentialHolderManager_CredentialHoldersChanged(object sender, ACCredentialHoldersChangedEventArgs e)
        {
            if (!_connected)
            {
                return;
            }

            var credentialHolders = new List<AccessControlCredentialHolder>();

            foreach (var pluginCredentialHolder in e.ACCredentialHolders)
            {
                var centralCredentialHolder = BuildAccessControlCredentialHolder(pluginCredentialHolder);
                if (centralCredentialHolder != null)
                {
                    credentialHolders.Add(centralCredentialHolder);
                }
            }

            if (credentialHolders.Count > 0)
            {
                var eventArgs = new CredentialHoldersChangedEventArgs(credentialHolders);
                CredentialHoldersChanged(this, eventArgs);
                if (eventArgs.PictureData != null)
                {
                    // As in GetCredentialHolders, PictureData must not repeat a holder id, or
                    // ToDictionary throws.
                    var pictureDataDic = new List<AccessControlCredentialHolderPictureData>(eventArgs.PictureData)
                                        .ToDictionary(o => o.CredentialHolderId, o => o.CredentialHolderPictureData);

                    foreach (var newCredentialHolder in credentialHolders)
                    {
                        if (pictureDataDic.TryGetValue(newCredentialHolder.AccessControlCredentialHolderId, out var pictureData) && pictureData != null)
                        {
                            newCredentialHolder.PictureData = pictureData;
                            newCredentialHolder.PictureOverridden = true;
                        }
                    }
                }
            }

            credentialHolders.ForEach(x => _credentialHolderCache.SetItem(x.AccessControlCredentialHolderId, x));

            EnvironmentManager.Instance.SendMessage(new Message("AccessControl.CredentialHoldersChangedIndication")
            {
                Data = new CredentialHoldersChangedData() { AccessControlCredentialHolders = credentialHolders }
            });
        }

        /// <summary>
        /// A non-empty id list evicts just those holders; an empty list means the whole system, so
        /// the entire cache is cleared and an empty id array is forwarded as that signal.
        /// </summary>
        private void CredentialHolderManager_CredentialHoldersInvalidated(object sender, ACCredentialHoldersInvalidatedEventArgs e)
        {
            if (!_connected)
            {
                return;
            }

            if (e.ACCredentialHolderIds.Any())
            {
                var acCredentialHolderIds = new List<string>();
                foreach (var acCredentialHolderId in e.ACCredentialHolderIds)
                {
                    _credentialHolderCache.RemoveItem(acCredentialHolderId);
                    acCredentialHolderIds.Add(acCredentialHolderId);
                }
                CredentialHoldersInvalidated(this, new CredentialHoldersInvalidatedEventArgs(acCredentialHolderIds));
            }
            else
            {
                //Invalidate entire system! remove the unlocked elements and send invalidated with empty list of elements to signal this.
                _credentialHolderCache.RemoveAllItems();
                CredentialHoldersInvalidated(this, new CredentialHoldersInvalidatedEventArgs(new string[0]));
            }
        }

        /// <summary>
        /// Converts plugin state changes into cached states and raises one StatesChanged event for
        /// the batch. Unknown instances, children of a deactivated door and unlicensed instances
        /// are skipped. Each entry pairs the new state with whatever the cache held before, which
        /// is null when there was no earlier state.
        /// </summary>
        private void StateManager_StatesChanged(object sender, ACStatesChangedEventArgs e)
        {
            if (!_connected)
            {
                return;
            }

            var stateChangedInfos = new List<StateChangedInfo>();

            foreach (var state in e.ACStates)
            {
                // The plugin reports its external id, which the manager resolves to the configured
                // instance.
                var instance = _accessControlSystemManager.GetAccessControlElement(state.OperationableInstanceId) as AccessControlOperationableInstance;
                if (instance == null)
                {
                    Log.Error(LogCategory, "Unable to handle StateChanged event from access control system plugin. ACState.OperationableInstanceId is not known: " + state.OperationableInstanceId);
                    continue;
                }

                // Looks for the door that this instance belongs to; the hard cast relies on that
                // door unit being an operationable instance.
                var unit = DoorHelper.GetDoorAncestorUnit(instance as AccessControlUnit);
                if (unit != null && !((AccessControlOperationableInstance)unit).Enabled)
                    continue; // ignore "deactivate" door's child state changed events

                if (!instance.Licensed)
                {
                    // Just write the warning log (knowledge about no license could be outdated due to license check delay)
                    Log.Warning(LogCategory, "Unable to handle StateChanged event from access control system plugin. Item source not licensed. " + GetOperationableInstanceDescriptor(instance));
                    continue;
                }

                var accessControlState = BuildAccessControlState(instance, state);
                // The cache hands back the replaced entry, so subscribers can compare old and new
                // states without a second lookup.
                _stateCache.SetItem(instance.Id, accessControlState, out var oldAccessControlState);

                stateChangedInfos.Add(new StateChangedInfo { NewAccessControlState = accessControlState, OldAccessControlState = oldAccessControlState });
            }

            if (stateChangedInfos.Count > 0)
            {
                StatesChanged(this, new StatesChangedEventArgs(stateChangedInfos));
            }
        }

        /// <summary>
        /// Drops the cached states of every instance that is now unlicensed, then raises the
        /// empty-list invalidation, which signals that all states of the system are invalid. Unlike
        /// the plugin handlers, this runs whether or not the system is connected.
        /// </summary>
        internal void InvalidateStatesDueToLicenseChange()
        {
            var operationableInstances = _accessControlSystemManager.GetAccessControlElements(typeof(AccessControlOperationableInstance)).Cast<AccessControlOperationableInstance>();
            foreach (var operationableInstance in operationableInstances.Where(i => !i.Licensed))
            {
                if (_stateCache.HasItem(operationableInstance.Id))
                {
                    _stateCache.RemoveItem(operationableInstance.Id);
                }
            }

            StatesInvalidated(this, new StatesInvalidatedEventArgs(new Guid[0] { }));
        }

        /// <summary>
        /// Mirrors the credential holder invalidation: listed ids are resolved to internal Guids,
        /// evicted and forwarded, and unknown ids are logged and skipped. When none resolve, no
        /// event is raised. An empty list from the plugin clears the whole cache and is forwarded
        /// as an empty list.
        /// </summary>
        private void StateManager_StatesInvalidated(object sender, ACStatesInvalidatedEventArgs e)
        {
            if (!_connected)
            {
                return;
            }

            var operationableInstanceIds = new List<Guid>();

            if (e.OperationableInstanceIds.Any())
            {
                foreach (var acOperationableInstanceId in e.OperationableInstanceIds)
                {
                    var operationableInstance = _accessControlSystemManager.GetAccessControlElement(acOperationableInstanceId) as AccessControlOperationableInstance;
                    if (operationableInstance == null)
                    {
                        Log.Error(LogCategory, "Unable to handle StatesInvalidated event from access control system plugin. OperationableInstanceId is not known: " + acOperationableInstanceId);
                        continue;
                    }

                    _stateCache.RemoveItem(operationableInstance.Id);
                    operationableInstanceIds.Add(operationableInstance.Id);
                }

                if (operationableInstanceIds.Count > 0)
                {
                    StatesInvalidated(this, new StatesInvalidatedEventArgs(operationableInstanceIds));
                }
            }
            else
            {
                //Invalidate entire system! remove the unlocked elements and send invalidated with empty list of element ids to signal this.
                _stateCache.RemoveAllItems();
                StatesInvalidated(this, new StatesInvalidatedEventArgs(new Guid[0] { }));
            }
        }

        /// <summary>
        /// Validates each plugin event and drops it when the event type or source is unknown, when
        /// the source is a child of a deactivated door, when its type is unknown or does not allow
        /// that event type, when the source is unlicensed, or when the type carries the ignore
        /// category. Events that pass are collected and raised as one EventsOccurred batch.
        /// </summary>
        private void EventManagerEventsOccurred(object sender, ACEventsOccurredEventArgs e)
        {
            if (!_connected)
            {
                return;
            }

            if (e.ACEvents == null)
            {
                Log.Error(LogCategory, "Unable to handle EventOccurred event from access control system plugin. ACEvent is null");
                return;
            }

            var eventOccurredInfos = new List<EventOccurredInfo>();
            foreach (var accessControlEvent in e.ACEvents)
            {
                var accessControlEventType = _accessControlSystemManager.GetAccessControlElement(accessControlEvent.EventTypeId) as AccessControlEventType;
                if (accessControlEventType == null)
                {
                    Log.Error(LogCategory, "Unable to handle EventOccurred event from access control system plugin. ACEvent.EventTypeId is not known: " + accessControlEvent.EventTypeId);
                    continue;
                }

                var operationableInstance = _accessControlSystemManager.GetAccessControlElement(accessControlEvent.SourceOperationableInstanceId) as AccessControlOperationableInstance;
                if (operationableInstance == null)
                {
                    Log.Error(LogCategory, "Unable to handle EventOccurred event from access control system plugin. ACEvent.SourceOperationableInstanceId is not known: " + accessControlEvent.SourceOperationableInstanceId);
                    continue;
                }

                var unit = operationableInstance as AccessControlUnit;
                var unitDoor = DoorHelper.GetDoorAncestorUnit(unit);
                if (unitDoor != null && !((AccessControlOperationableInstance)unitDoor).Enabled)
                    continue; // ignore "deactivated" door's child events

                var operationableType = operationableInstance.AccessControlType as AccessControlOperationableType;
                if (operationableType == null)
                {
                    Log.Error(LogCategory, "Unable to handle EventOccurred event from access control system plugin. The type (ACOperationableType) of ACEvent.SourceOperationableInstance not known: " + accessControlEvent.SourceOperationableInstanceId);
                    continue;
                }

                if (!operationableType.AccessControlEventTypes.Contains(accessControlEventType))
                {
                    Log.Error(LogCategory, "Unable to handle EventOccurred event from access control system plugin. ACEvent.EventTypeId '" + accessControlEvent.EventTypeId + "' is not expected for '" + operationableInstance.Name + "'.");
                    continue;
                }

                if (!operationableInstance.Licensed)
                {
                    // Just write the warning log (knowledge about no license could be outdated due to license check delay)
                    Log.Warning(LogCategory, "Unable to handle EventOccurred event from access control system plugin. Event source not licensed. " + GetOperationableInstanceDescriptor(operationableInstance));
                    continue;
                }

                // Ignored event types are dropped quietly, without a log entry, unlike the checks
                // above.
                if (accessControlEventType.Categories.Contains(CategoryHandler.CategoryEventTypeIgnore))
                {
                    continue;
                }

                // Unknown related element ids are logged and left out; the event itself is still
                // raised with the ids that did resolve.
                var relatedElementIds = new List<Guid>();
                foreach (var relatedElementId in accessControlEvent.RelatedElementIds)
                {
                    var relatedElement = _accessControlSystemManager.GetAccessControlElement(relatedElementId);
                    if (relatedElement == null)
                    {
                        Log.Error(LogCategory, "The related element id '" + relatedElementId + "' on the event '" + accessControlEventType.Name + "' is unknown and will be ignorred.");
                        continue;
                    }

                    relatedElementIds.Add(relatedElement.Id);
                }

                // Starts from the source's own related cameras and other items; a door source also
                // gets the items of all its access point units, so the list can contain the same
                // item more than once.
                var relatedSurveillanceItems = new List<FQID>();
                relatedSurveillanceItems.AddRange(operationableInstance.RelatedSurveillanceItems);

                var instanceUnit = operationableInstance as AccessControlUnit;
                if (instanceUnit != null && DoorHelper.IsDoorUnit(instanceUnit))
                {
                    //Any related camera on uni/door access control point will also be associated with child/decendend access control point's (for example alarms) so 
                    //that their related cameras also will be able to be used for example when showing door properties with alarms/event lists in client
                    foreach (var decendentUnit in DoorHelper.GetAllDoorAccessPointUnits(instanceUnit))
                    {
                        relatedSurveillanceItems.AddRange(decendentUnit.RelatedSurveillanceItems);
                    }
                }

                // Each event gets a new server-side Guid, while the plugin's event id is kept
                // separately. The timestamp is converted to UTC, and the event type name becomes
                // the message.
                EventOccurredInfo eventOccurredInfo = new EventOccurredInfo(Guid.NewGuid(), accessControlEvent.Id, accessControlEventType, operationableType, operationableInstance,
                    accessControlEvent.TimeStamp.ToUniversalTime(), accessControlEventType.Name, accessControlEvent.RelatedCredentialHolderIds, relatedElementIds, accessControlEventType.Categories, relatedSurveillanceItems,
                    accessControlEvent.Properties.ToProperties(), accessControlEvent.Reason);
                eventOccurredInfos.Add(eventOccurredInfo);
            }

            if (eventOccurredInfos.Count > 0)
            {
                EventsOccurred(this, new EventsOccurredEventArgs(eventOccurredInfos));
            }
        }

        /// <summary>
        /// Forwards fetch progress with the configuration serialized, or an empty string until one
        /// arrives. The handler detaches itself once a configuration or an error message appears,
        /// so only the final report ends the subscription and progress-only reports keep flowing.
        /// </summary>
        private void ConfigurationManager_FetchConfigurationStatusChanged(object sender, ACFetchConfigurationStatusChangedEventArgs acConfigurationUpdateStatusChangedEventArgs)
        {
            if (acConfigurationUpdateStatusChangedEventArgs.ACConfiguration != null || !string.IsNullOrWhiteSpace(acConfigurationUpdateStatusChangedEventArgs.ErrorMessage))
            {
                _acSystemWrapper.ConfigurationManager.FetchConfigurationStatusChanged -= ConfigurationManager_FetchConfigurationStatusChanged;
            }

            string serializedACConfiguration = acConfigurationUpdateStatusChangedEventArgs.ACConfiguration != null ? ACConfigurationHelper.Serialize(acConfigurationUpdateStatusChangedEventArgs.ACConfiguration) : string.Empty;

            FetchConfigurationStatusChanged(this, new FetchConfigurationStatusChangedEventArgs(
                _accessControlSystemManager.Id,
                acConfigurationUpdateStatusChangedEventArgs.Progress,
                acConfigurationUpdateStatusChangedEventArgs.ProgressMessage,
                serializedACConfiguration,
                acConfigurationUpdateStatusChangedEventArgs.ErrorMessage)
            );
        }

        /// <summary>
        /// Wraps a fetched personal configuration in a temporary manager carrying this system's id,
        /// name, plugin id and enabled flag but an empty property list, so the serialized result
        /// holds the user's view and none of the stored properties. With no configuration yet, an
        /// empty string is forwarded with the progress.
        /// </summary>
        private void ConfigurationManager_FetchPersonalizedConfigurationStatusChanged(object sender, ACFetchPersonalizedConfigurationStatusChangedEventArgs acConfigurationUpdateStatusChangedEventArgs)
        {
            var serializedACConfiguration = string.Empty;

            if (acConfigurationUpdateStatusChangedEventArgs.ACConfiguration != null)
            {
                var tempSystemManager = new AccessControlSystemManager(
                    _accessControlSystemManager.Id,
                    _accessControlSystemManager.Name,
                    _accessControlSystemManager.PluginId,
                    new List<Property>());

                tempSystemManager.SetAcConfiguration(acConfigurationUpdateStatusChangedEventArgs.ACConfiguration);
                tempSystemManager.Enabled = _accessControlSystemManager.Enabled;

                serializedACConfiguration = tempSystemManager.SerializeAccessControlSystem();
            }

            FetchPersonalizedConfigurationStatusChanged(this, new FetchPersonalizedConfigurationStatusChangedEventArgs(
                _accessControlSystemManager.Id,
                acConfigurationUpdateStatusChangedEventArgs.Progress,
                acConfigurationUpdateStatusChangedEventArgs.ProgressMessage,
                serializedACConfiguration,
                acConfigurationUpdateStatusChangedEventArgs.ErrorMessage,
                acConfigurationUpdateStatusChangedEventArgs.Username,
                acConfigurationUpdateStatusChangedEventArgs.ConfigVersion));
        }

        /// <summary>
        /// Forwards only the connected flag; _connected stays unchanged, since it tracks whether
        /// this object asked for a connection, not whether the plugin currently reaches its system.
        /// </summary>
        private void ConnectionManager_ACSystemConnectionStateChanged(object sender, ACSystemConnectionStateChangedEventArgs acConnectionStateChangedEventArgs)
        {
            SystemConnectionStateChanged(this, new SystemConnectionStateChangedEventArgs(acConnectionStateChangedEventArgs.Connected));
        }

        private void ConfigurationManager_PersonalizedConfigurationChanged(object sender, ACPersonalizedConfigurationChangedEventArgs acPersonalizedConfigurationChangedEventArgs)
        {
            PersonalizedConfigurationChanged(this, new PersonalizedConfigurationChangedEventArgs(acPersonalizedConfigurationChangedEventArgs.Username));
        }

        #endregion

        #region AccessControlSystem - private methods - connection

        /// <summary>
        /// Does nothing when the flag already has the requested value, so calling it twice neither
        /// attaches handlers twice nor connects twice.
        /// </summary>
        private void SetConnected(bool connected)
        {
            if (_connected != connected)
            {
                if (connected)
                {
                    // Subscribe to events
                    // Do this prior to ConnectionManager.Connect() since the events could occur (this is implementation dependant)
                    _acSystemWrapper.EventManager.EventsOccurred += EventManagerEventsOccurred;
                    _acSystemWrapper.StateManager.StatesChanged += StateManager_StatesChanged;
                    _acSystemWrapper.StateManager.StatesInvalidated += StateManager_StatesInvalidated;
                    _acSystemWrapper.CredentialHolderManager.CredentialHoldersChanged += CredentialHolderManager_CredentialHoldersChanged;
                    _acSystemWrapper.CredentialHolderManager.CredentialHoldersInvalidated += CredentialHolderManager_CredentialHoldersInvalidated;
                    _acSystemWrapper.ConfigurationManager.FetchPersonalizedConfigurationStatusChanged += ConfigurationManager_FetchPersonalizedConfigurationStatusChanged;
                    _acSystemWrapper.ConnectionManager.ACSystemConnectionStateChanged += ConnectionManager_ACSystemConnectionStateChanged;
                    _acSystemWrapper.ConfigurationManager.PersonalizedConfigurationChanged += ConfigurationManager_PersonalizedConfigurationChanged;

                    // The flag is set before Connect, because the handlers return early while it
                    // is false and would otherwise drop events raised during Connect.
                    _connected = true;
                    _acSystemWrapper.ConnectionManager.Connect();
                }
                else
                {
                    // Disconnect the ac plugin
                    _acSystemWrapper.ConnectionManager.Disconnect();
                    // The flag is cleared only after Disconnect returns, so callbacks raised
                    // during Disconnect are still handled before the handlers are detached.
                    _connected = false;

                    // Unsubscribe from events
                    // Do this after ConnectionManager.Disconnect() since the events could occur during ConnectionManager.Disconnect()
                    _acSystemWrapper.EventManager.EventsOccurred -= EventManagerEventsOccurred;
                    _acSystemWrapper.StateManager.StatesChanged -= StateManager_StatesChanged;
                    _acSystemWrapper.StateManager.StatesInvalidated -= StateManager_StatesInvalidated;
                    _acSystemWrapper.CredentialHolderManager.CredentialHoldersChanged -= CredentialHolderManager_CredentialHoldersChanged;
                    _acSystemWrapper.CredentialHolderManager.CredentialHoldersInvalidated -= CredentialHolderManager_CredentialHoldersInvalidated;
                    // Also detaches the fetch handler attached by StartFetchConfiguration, so a
                    // fetch still running stops forwarding status once the system disconnects.
                    _acSystemWrapper.ConfigurationManager.FetchConfigurationStatusChanged -= ConfigurationManager_FetchConfigurationStatusChanged;
                    _acSystemWrapper.ConfigurationManager.FetchPersonalizedConfigurationStatusChanged -= ConfigurationManager_FetchPersonalizedConfigurationStatusChanged;
                    _acSystemWrapper.ConnectionManager.ACSystemConnectionStateChanged -= ConnectionManager_ACSystemConnectionStateChanged;
                    _acSystemWrapper.ConfigurationManager.PersonalizedConfigurationChanged -= ConfigurationManager_PersonalizedConfigurationChanged;
                }
            }
        }

        #endregion

        #region AccessControlSystem - private methds - util

        /// <summary>
        /// Collects the ids of every door unit of the system together with all the units below it.
        /// </summary>
        private IEnumerable<Guid> BuildAllDoorsSources()
        {
            var doorIds = new List<Guid>();
            var doorUnits = DoorHelper.GetDoorUnits(_accessControlSystemManager);
            foreach (var doorUnit in doorUnits)
            {
                doorIds.AddRange(BuildDoorSources(doorUnit));
            }
            return doorIds;
        }

        /// <summary>
        /// The door's own id comes first, followed by the ids of all its descendant units.
        /// </summary>
        private static IEnumerable<Guid> BuildDoorSources(AccessControlUnit doorAccessControlUnit)
        {
            var doorIds = new List<Guid> { doorAccessControlUnit.Id };
            foreach (var decendentUnit in DoorHelper.GetAllDoorDecendantUnits(doorAccessControlUnit))
            {
                doorIds.Add(decendentUnit.Id);
            }
            return doorIds;
        }

        /// <summary>
        /// Maps a plugin state onto the configured instance. State type ids that are unknown, or
        /// not allowed by the instance's operationable type, are logged and dropped. The result is
        /// stamped with the receive time in UTC, the next shared sequence number, this system's id
        /// and an icon key scoped to the plugin id.
        /// </summary>
        private AccessControlState BuildAccessControlState(AccessControlOperationableInstance accessControlOperationableInstance, ACState acState)
        {
            var stateTypeIds = new List<Guid>();
            foreach (string stateTypeId in acState.StateTypeIds)
            {
                var accessControlStateType = _accessControlSystemManager.GetAccessControlElement(stateTypeId) as AccessControlStateType;
                if (accessControlStateType == null)
                {
                    Log.Error(LogCategory, "The state from '" + accessControlOperationableInstance.Name + "' contains the unknown state type id '" + stateTypeId + "'. The state type will be ignored.");
                    continue;
                }

                // The cast assumes that the instance's type is an operationable type.
                if (!((AccessControlOperationableType)accessControlOperationableInstance.AccessControlType).AccessControlStateTypes.Contains(accessControlStateType))
                {
                    Log.Error(LogCategory, "The state from '" + accessControlOperationableInstance.Name + "' contains the unexpected state type id '" + stateTypeId + "'. The state type will be ignored.");
                    continue;
                }

                stateTypeIds.Add(accessControlStateType.Id);
            }

            var accessControlState = new AccessControlState();
            accessControlState.ReceivedTime = DateTime.UtcNow;

            // Example: after a seed of T ticks, the first state or holder built gets T+1 and the
            // next gets T+2, whichever of the two kinds it is.
            accessControlState.SeqNo = Interlocked.Increment(ref _lastSeqNo);

            accessControlState.AccessControlSystemId = _accessControlSystemManager.Id;
            accessControlState.AccessControlOperationableInstanceId = accessControlOperationableInstance.Id;
            accessControlState.AccessControlStateTypeIds = stateTypeIds.ToArray();
            accessControlState.IconKey = IconHandler.GetIconKey(_accessControlSystemManager.PluginId, acState.IconKey);
            accessControlState.Properties = PropertyConverter.ToProperties(acState.Properties).ToArray();

            return accessControlState;
        }

        /// <summary>
        /// Null roles become an empty array. PictureOverridden starts false, and
        /// GetCredentialHolders or the change handler set it to true when a subscriber supplies a
        /// stored picture.
        /// </summary>
        private AccessControlCredentialHolder BuildAccessControlCredentialHolder(ACCredentialHolder credentialHolder)
        {
            var credentialHolderRoles = credentialHolder.CredentialHolderRoles != null ? credentialHolder.CredentialHolderRoles.ToArray() : new string[0];
            var ac = new AccessControlCredentialHolder(
                _accessControlSystemManager.Id,
                credentialHolder.Id,
                credentialHolder.Name,
                credentialHolderRoles,
                credentialHolder.Picture,
                PropertyConverter.ToProperties(credentialHolder.Properties.ToArray()).ToArray(),
                false);

            ac.ReceivedTime = DateTime.UtcNow;
            ac.SeqNo = Interlocked.Increment(ref _lastSeqNo);

            return ac;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static int GetAppConfigSettingAsInt(string key, int defaultValue)
        {
            try
            {
                string value = System.Configuration.ConfigurationManager.AppSettings.Get(key);

                if (!string.IsNullOrWhiteSpace(value))
                {
                    return int.Parse(value, CultureInfo.InvariantCulture);
                }
            }
            catch (Exception exception)
            {
                Log.Error(LogCategory, "GetAppConfigSettingAsInt failed.", exception);
            }

            return defaultValue;
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private static TimeSpan GetAppConfigSettingAsTimeSpan(string key, TimeSpan defaultValue)
        {
            try
            {
                string value = System.Configuration.ConfigurationManager.AppSettings.Get(key);

                if (!string.IsNullOrWhiteSpace(value))
                {
                    return TimeSpan.Parse(value, CultureInfo.InvariantCulture);
                }
            }
            catch (Exception exception)
            {
                Log.Error(LogCategory, "GetAppConfigSettingAsTimeSpan failed.", exception);
            }

            return defaultValue;
        }

        /// <summary>
        /// Builds the text used in license warnings: "Door: name (id)" for a door, "Type: name (id)
        /// on door: name (id)" for a unit under a door, and "Type: name (id)" otherwise, with
        /// "[Unknown type]" when the type is missing.
        /// </summary>
        private static string GetOperationableInstanceDescriptor(AccessControlOperationableInstance operationableInstance)
        {
            var unit = operationableInstance as AccessControlUnit;
            if (DoorHelper.IsDoorUnit(unit))
            {
                return string.Format(CultureInfo.InvariantCulture, "Door: {0} ({1})", unit.Name, unit.Id);
            }

            var unitOrderableType = operationableInstance.AccessControlType;
            var unitOrderableTypeName = unitOrderableType != null ? unitOrderableType.Name : "[Unknown type]";

            var doorUnit = DoorHelper.GetDoorAncestorUnit(unit);
            if (doorUnit != null)
            {
                return string.Format(CultureInfo.InvariantCulture, "{0}: {1} ({2}) on door: {3} ({4})",
                    unitOrderableTypeName, unit.Name, unit.Id, doorUnit.Name, doorUnit.Id);
            }

            return string.Format(CultureInfo.InvariantCulture, "{0}: {1} ({2})",
                unitOrderableTypeName, operationableInstance.Name, operationableInstance.Id);
        }

        /// <summary>
        /// Decrypts, in place, the value of every property whose definition is a password type. The
        /// first definition with a matching key decides, and later definitions with the same key
        /// are never checked.
        /// </summary>
        internal void UndoProperties(IEnumerable<ACProperty> acProperties, IEnumerable<ACPropertyDefinition> acPropertyDefinitions)
        {
            foreach (var acProperty in acProperties)
            {
                foreach (var acPropertyDefinition in acPropertyDefinitions)
                {
                    if (acPropertyDefinition.Key == acProperty.Key)
                    {
                        if (acPropertyDefinition.ValueType != "PasswordStringType")
                        {
                            //We only handle undo for (encrypted) credential
                            break;
                        }

                        var decryptedValue = EncryptionService.Decrypt(acProperty.Value);
                        //The value are being "pre-set" when the config are being stored.. now we push the decrypted value 
                        acProperty.InternalSetValue(decryptedValue);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The reverse of UndoProperties: password-type values are encrypted in place, and all
        /// other properties are left as they are.
        /// </summary>
        internal void DoProperties(IEnumerable<ACProperty> acProperties, IEnumerable<ACPropertyDefinition> acPropertyDefinitions)
        {
            foreach (var acProperty in acProperties)
            {
                foreach (var acPropertyDefinition in acPropertyDefinitions)
                {
                    if (acPropertyDefinition.Key == acProperty.Key)
                    {
                        if (acPropertyDefinition.ValueType != "PasswordStringType")
                        {
                            //We only handle do for (encrypted) credential
                            break;
                        }

                        var encryptedValue = EncryptionService.Encrypt(acProperty.Value);

                        acProperty.InternalSetValue(encryptedValue);
                        break;
                    }
                }
            }
        }

        // Encrypts credentials from the configuring client, i.e., changes them from plaintext to encrypted
        // Returns a new dictionary containing the encrypted credentials (values) together with their corresponding replacement tokens (keys):
        // <replacementToken1,encryptedCredential1>,
        // <replacementToken2,encryptedCredential2>,
        // etc.
        private Dictionary<string, string> GetAcCredentialsPlainAndEncrypted(IEnumerable<ACProperty> acProperties, IEnumerable<ACPropertyDefinition> acPropertyDefinitions)
        {
            // Example: the value "##AC_CREDENTIAL##secret" yields the plain text "secret" and maps
            // the whole token to Encrypt("secret"); a value without the prefix maps to its own
            // encryption.
            var encryptedCredentials = new Dictionary<string, string>();
            foreach (var acProperty in acProperties)
            {
                foreach (var acPropertyDefinition in acPropertyDefinitions)
                {
                    if (acPropertyDefinition.Key == acProperty.Key)
                    {
                        if (acPropertyDefinition.ValueType != "PasswordStringType")
                        {
                            //We only handle get for (encrypted) credential
                            break;
                        }

                        var replacementToken = acProperty.Value;
                        var unencryptedAcCredential = TrimStart(replacementToken, "##AC_CREDENTIAL##");
                        var encryptedAcCredential = EncryptionService.Encrypt(unencryptedAcCredential);

                        // When two properties carry the same token, the first encrypted value is
                        // kept, so every occurrence of that token is replaced with it.
                        if (!encryptedCredentials.ContainsKey(replacementToken))
                        {
                            encryptedCredentials.Add(replacementToken, encryptedAcCredential);
                        }

                        // The property now holds the plain credential, which
                        // SetEncryptAcCredentials then hands to the plugin.
                        SetUnencryptedAcCredentials(acProperty, acPropertyDefinition, unencryptedAcCredential);

                        break;
                    }
                }
            }

            return encryptedCredentials;
        }

        /// <summary>
        /// Sets a password-type property to its plain credential after checking its arguments; any
        /// other value type throws ArgumentException.
        /// </summary>
        private static void SetUnencryptedAcCredentials([NotNull]ACProperty acProperty, [NotNull]ACPropertyDefinition acPropertyDefinition, [NotNull]string unencryptedAcCredential)
        {
            acProperty.NullCheck(nameof(acProperty));
            acPropertyDefinition.NullCheck(nameof(acPropertyDefinition));
            unencryptedAcCredential.NullCheck(nameof(unencryptedAcCredential));

            if (acPropertyDefinition.ValueType != "PasswordStringType")
            {
                throw new ArgumentException("Must be PasswordStringType", nameof(acPropertyDefinition));
            }

            acProperty.InternalSetValue(unencryptedAcCredential);
        }

        /// <summary>
        /// Returns a new string in which all occurrences of a specified string prefix 
        /// in the current instance are removed, or the current instance itself if it
        /// does not start with the supplied string.
        /// </summary>
        /// <param name="input">String on which to perform the trim.</param>
        /// <param name="prefix">String prefix to remove before outputting.</param>
        /// <returns>String without the prefix.</returns>
        internal static string TrimStart([NotNull]string input, [NotNull] string prefix)
        {
            input.NullCheck(nameof(input));
            prefix.NullCheck(nameof(prefix));

            // Only one leading copy is removed: "ab" with prefix "a" becomes "b", while "aab"
            // becomes "ab". The comparison is ordinal and case-sensitive.
            if (input.StartsWith(prefix, StringComparison.Ordinal))
            {
                input = input.Remove(0, prefix.Length);
            }

            return input;
        }

        #endregion

        #region AccessControlSystem - inner  classes

        /// <summary>
        /// Carries the batch built by EventManagerEventsOccurred; it is raised only when at least
        /// one event passed validation.
        /// </summary>
        internal class EventsOccurredEventArgs : EventArgs
        {
            public EventsOccurredEventArgs(IEnumerable<EventOccurredInfo> eventOccurredInfos)
            {
                EventOccurredInfos = eventOccurredInfos;
            }

            public IEnumerable<EventOccurredInfo> EventOccurredInfos { get; private set; }
        }

        /// <summary>
        /// Server view of one plugin event. EventId is the server-generated Guid, ACSystemEventId
        /// is the plugin's own id, and TimeStamp is already in UTC.
        /// </summary>
        internal class EventOccurredInfo
        {
            public EventOccurredInfo(Guid eventId, string acSystemEventId, AccessControlEventType accessControlEventType, AccessControlOperationableType accessControlOperationableType, AccessControlOperationableInstance accessControlOperationableInstance, DateTime timeStamp, string message, IEnumerable<string> relatedAccessControlCredentialHolders, IEnumerable<Guid> relatedAccessControlElementIds, IEnumerable<Category> eventCategories,
                IEnumerable<FQID> relatedSurveillanceItems, IEnumerable<Property> properties, string reason)
            {
                EventId = eventId;
                ACSystemEventId = acSystemEventId;
                AccessControlEventType = accessControlEventType;
                AccessControlEventSourceType = accessControlOperationableType;
                AccessControlEventSource = accessControlOperationableInstance;
                TimeStamp = timeStamp;
                Message = message;
                RelatedAccessControlCredentialHolders = relatedAccessControlCredentialHolders;
                RelatedAccessControlElementIds = relatedAccessControlElementIds;
                EventCategories = eventCategories;
                RelatedSurveillanceItems = relatedSurveillanceItems;
                Properties = properties;
                Reason = reason;
            }

            public Guid EventId { get; private set; }
            public string ACSystemEventId { get; private set; }
            public AccessControlEventType AccessControlEventType { get; private set; }
            public AccessControlOperationableType AccessControlEventSourceType { get; private set; }
            public AccessControlOperationableInstance AccessControlEventSource { get; private set; }
            public DateTime TimeStamp { get; private set; }
            public string Message { get; private set; }
            public IEnumerable<string> RelatedAccessControlCredentialHolders { get; private set; }
            public IEnumerable<Guid> RelatedAccessControlElementIds { get; private set; }
            public IEnumerable<Category> EventCategories { get; private set; }
            public IEnumerable<FQID> RelatedSurveillanceItems { get; private set; }
            public IEnumerable<Property> Properties { get; private set; }
            public string Reason { get; private set; }

            public override string ToString()
            {
                // Formats the names of the event type and the source as well as the category
                // count, so all three must be set.
                return string.Format(CultureInfo.InvariantCulture, "EventId: {0}, ACSystemEventId: {1}, AccessControlEventType: {2}, AccessControlOperationableInstance: {3}, TimeStamp: {4}, Message: {5}, EventCategories count: {6}", EventId, ACSystemEventId, AccessControlEventType.Name, AccessControlEventSource.Name, TimeStamp, Message, EventCategories.Count());
            }
        }

        /// <summary>
        /// Each entry pairs the new state with the previously cached one, which may be null.
        /// </summary>
        internal class StatesChangedEventArgs : EventArgs
        {
            public StatesChangedEventArgs(IEnumerable<StateChangedInfo> stateChangedInfos)
            {
                StateChangedInfos = stateChangedInfos;
            }

            public IEnumerable<StateChangedInfo> StateChangedInfos { get; private set; }
        }

        /// <summary>
        /// An empty id list means every state of the system is invalid.
        /// </summary>
        internal class StatesInvalidatedEventArgs : EventArgs
        {
            public StatesInvalidatedEventArgs(IEnumerable<Guid> operationableInstanceIds)
            {
                OperationableInstanceIds = operationableInstanceIds;
            }

            public IEnumerable<Guid> OperationableInstanceIds { get; private set; }
        }

        /// <summary>
        /// PictureData has a public setter so subscribers can return stored override pictures; the
        /// raiser applies them after the event handlers return.
        /// </summary>
        internal class CredentialHoldersChangedEventArgs : EventArgs
        {
            public CredentialHoldersChangedEventArgs(IEnumerable<AccessControlCredentialHolder> accessControlCredentialHolders)
            {
                AccessControlCredentialHolders = accessControlCredentialHolders;
            }

            public IEnumerable<AccessControlCredentialHolder> AccessControlCredentialHolders { get; private set; }
            public IEnumerable<AccessControlCredentialHolderPictureData> PictureData { get; set; }
        }

        /// <summary>
        /// An empty id list means every credential holder of the system is invalid.
        /// </summary>
        internal class CredentialHoldersInvalidatedEventArgs : EventArgs
        {
            public CredentialHoldersInvalidatedEventArgs(IEnumerable<string> accessControlCredentialHolderIds)
            {
                AccessControlCredentialHolderIds = accessControlCredentialHolderIds;
            }

            public IEnumerable<string> AccessControlCredentialHolderIds { get; private set; }
        }

        /// <summary>
        /// SerializedACConfiguration is an empty string until the fetch delivers a configuration.
        /// </summary>
        internal class FetchConfigurationStatusChangedEventArgs : EventArgs
        {
            public FetchConfigurationStatusChangedEventArgs(Guid accessControlSystemId, double progress, string progressMessage, string serializedACConfiguration, string errorMessage)
            {
                AccessControlSystemId = accessControlSystemId;
                Progress = progress;
                ProgressMessage = progressMessage;
                SerializedACConfiguration = serializedACConfiguration;
                ErrorMessage = errorMessage;
            }

            public Guid AccessControlSystemId { get; private set; }
            public double Progress { get; private set; }
            public string ProgressMessage { get; private set; }
            public string SerializedACConfiguration { get; set; }
            public string ErrorMessage { get; private set; }
        }

        /// <summary>
        /// For the internal admin the serialized configuration is the whole system and
        /// ConfigVersion is null; otherwise both come from the plugin's fetch.
        /// </summary>
        internal class FetchPersonalizedConfigurationStatusChangedEventArgs : EventArgs
        {
            public FetchPersonalizedConfigurationStatusChangedEventArgs(Guid accessControlSystemId, double progress, string progressMessage, string serializedACConfiguration, string errorMessage, string userName, string configVersion)
            {
                AccessControlSystemId = accessControlSystemId;
                Progress = progress;
                ProgressMessage = progressMessage;
                SerializedACConfiguration = serializedACConfiguration;
                ErrorMessage = errorMessage;
                UserName = userName;
                ConfigVersion = configVersion;
            }

            public Guid AccessControlSystemId { get; private set; }
            public double Progress { get; private set; }
            public string ProgressMessage { get; private set; }
            public string SerializedACConfiguration { get; set; }
            public string ErrorMessage { get; private set; }
            public string UserName { get; private set; }
            public string ConfigVersion { get;private set; }
        }

        /// <summary>
        /// Reports the plugin's own connection state, which can differ from IsConnected.
        /// </summary>
        internal class SystemConnectionStateChangedEventArgs : EventArgs
        {
            public SystemConnectionStateChangedEventArgs(bool connected)
            {
                Connected = connected;
            }

            public bool Connected { get; private set; }
        }

        /// <summary>
        /// Names the user whose personal configuration the plugin reported as changed.
        /// </summary>
        internal class PersonalizedConfigurationChangedEventArgs : EventArgs
        {
            public PersonalizedConfigurationChangedEventArgs(string userName)
            {
                UserName = userName;
            }

            public string UserName { get; private set; }
        }
        #endregion
    }
}
