/*
 * Adapts one plugin-provided access control system to the event server. It keeps a manager object
 * built from server configuration, passes properties and configuration to the plugin's system
 * object, and turns the plugin's events, states and credential holders into server-side objects
 * keyed by internal element ids. Callers first run one of the two Init overloads, which creates
 * the manager, registers it for licensing and connects when the system is enabled. SetConnected
 * hooks or unhooks the plugin event handlers together with the connection. States, credential
 * holders and zone names sit in expiring caches that plugin notifications refresh or invalidate,
 * and most read paths return empty results while disconnected.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Globalization;
using System.Linq;
using System.Threading;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using VideoOS.Central.Util;
using VideoOS.Central.Util.Properties.Annotations;
using VideoOS.Common.UserAuthentication;
using VideoOS.Common.Util;
using VideoOS.EventServer.AccessControl.Common;
using VideoOS.EventServer.AccessControl.Common.Data;
using VideoOS.EventServer.AccessControl.Domain.Repository;
using VideoOS.EventServer.AccessControl.Domain.Resources;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.AuditLog;
using VideoOS.EventServer.Common.Domain.Security;
using VideoOS.EventServer.Common.Domain.Security.Action;
using VideoOS.EventServer.Common.Domain.UserValidation;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl;
using VideoOS.Platform.AccessControl.Alarms;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Configuration;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.AccessControl.Internal.PluginWrappers;
using VideoOS.Platform.AccessControl.Internal.Util;
using static VideoOS.Platform.AccessControl.Message;
using VideoOS.Platform.AccessControl.Plugin;
using VideoOS.Platform.AccessControl.Plugin.Commands;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using VideoOS.Utilities.Validation;
using CategoryHandler = VideoOS.Platform.AccessControl.Internal.Util.CategoryHandler;

namespace VideoOS.EventServer.AccessControl.Domain
{
    using Message = VideoOS.Platform.Messaging.Message;

    /// <summary>
    ///     A AccessControlSystem instance that contains all information about an access control
    ///     system in the event server
    /// </summary>
    public class AccessControlSystem : IAccessControlSystem
    {
        /// <summary>
        /// Set by either Init overload. Nearly every other member reads ids, names, properties and
        /// elements from it without a null check, so an Init call that gets past manager creation
        /// must come first.
        /// </summary>
        private AccessControlSystemManager _accessControlSystemManager;
        private readonly AccessControlLicenseManager _licenseManager;

        private readonly IAuditLogger _auditLogger;

        private readonly IAccessControlUserRightsUtils _userRightsUtils;

        /// <summary>
        /// Plugin wrapper passed to Init. It supplies the property definitions used for password
        /// handling and reconnect decisions, and it generates the plugin-side system object.
        /// </summary>
        private ACPluginWrapper _accessControlPlugin;

        /// <summary>
        /// Plugin-side system object generated in Init. Its event, state, credential holder,
        /// configuration, connection and command managers are what this class calls and subscribes
        /// to.
        /// </summary>
        private ACSystemWrapper _accessControlSystem;
        private readonly IEncryptionService _encryptionService;
        /// <summary>
        /// True exactly while the plugin handlers are hooked, because only SetConnected changes it.
        /// Read paths return empty results and handlers drop notifications while it is false.
        /// </summary>
        private bool _connected;
        /// <summary>
        /// Shared counter for SeqNo on built states and credential holders. It is incremented with
        /// Interlocked, so concurrent builders each get a distinct value larger than any handed out
        /// before.
        /// </summary>
        private long _lastSeqNo;

        /// <summary>
        /// Keyed by internal operationable instance id. GetStates and the StatesChanged handler
        /// fill it; invalidations, license changes and Close empty it.
        /// </summary>
        private readonly ExpireCache<Guid, AccessControlState> _stateCache;
        /// <summary>
        /// Keyed by the plugin's credential holder id, which is also the id callers pass to
        /// GetCredentialHolders.
        /// </summary>
        private readonly ExpireCache<string, AccessControlCredentialHolder> _credentialHolderCache;
        /// <summary>
        /// Keyed by zone external id. An empty string is stored for ids that were not found, so
        /// repeated lookups of an unknown zone do not reload all zones.
        /// </summary>
        private readonly ExpireCache<string, string?> _zoneNamesCache;

        /// <summary>
        /// Upper bound for the second expiry argument of the matching cache. The constructor
        /// replaces it with the configured expiry when that expiry is positive and shorter; the
        /// other two spans below work the same way.
        /// </summary>
        private readonly TimeSpan DEFAULT_STATE_CACHE_NULL_VALUES_EXPIRE_TIME_SPAN = new TimeSpan(0, 5, 0);
        private readonly TimeSpan DEFAULT_CREDENTIAL_HOLDER_CACHE_NULL_VALUES_EXPIRE_TIME_SPAN = new TimeSpan(0, 5, 0);
        private readonly TimeSpan DEFAULT_ZONE_NAMES_CACHE_NULL_VALUES_EXPIRE_TIME_SPAN = new TimeSpan(0, 5, 0);

        private readonly IAccessControlCredentialHoldersRepository _credentialHoldersRepository;

        private readonly LocalizationHelper _localizationHelper;
        private readonly ILogger _logger;
        private readonly IAccessControlUserIdUtilities _accessControlUserIdUtilities;
        private readonly IActionAuthorizationCache _accessControlItemAuthorizationCache;

        /// <summary>
        /// Action checked against the authorization cache before a non-administrator's command
        /// runs; a user without it sees the same result as for an unknown unit.
        /// </summary>
        private const string GenericReadPermissionAction = "GENERIC_READ";
        /// <summary>
        /// Null until PersonalizedLoginSupported is first read while connected. After that the
        /// cached answer is returned and the plugin is not asked again.
        /// </summary>
        private bool? _personalizedLoginSupported;

        /// <inheritdoc />
        public event EventHandler<EventsOccurredEventArgs> EventsOccurred = (a, e) => { /*empty event as default*/ };

        /// <inheritdoc />
        public event EventHandler<StatesChangedEventArgs> StatesChanged = (a, e) => { /*empty event as default*/ };

        /// <inheritdoc />
        public event EventHandler<StatesInvalidatedEventArgs> StatesInvalidated = (a, e) => { /*empty event as default*/ };

        /// <inheritdoc />
        public event EventHandler<CredentialHoldersChangedEventArgs> CredentialHoldersChanged = (a, e) => { /*empty event as default*/ };

        /// <inheritdoc />
        public event EventHandler<CredentialHoldersChangedEventArgs> CredentialHoldersAdded = (a, e) => { /*empty event as default*/ };

        /// <inheritdoc />
        public event EventHandler<CredentialHoldersInvalidatedEventArgs> CredentialHoldersInvalidated = (a, e) => { /*empty event as default*/ };

        /// <inheritdoc />
        public event EventHandler<FetchConfigurationStatusChangedEventArgs> FetchConfigurationStatusChanged = (a, e) => { /*empty event as default*/ };

        /// <inheritdoc />
        public event EventHandler<FetchPersonalizedConfigurationStatusChangedEventArgs> FetchPersonalizedConfigurationStatusChanged = (a, e) => { /*empty event as default*/ };

        /// <inheritdoc />
        public event EventHandler<PersonalizedConfigurationChangedEventArgs> PersonalizedConfigurationChanged = (a, e) => { /*empty event as default*/ };

        /// <inheritdoc />
        public event EventHandler<SystemConnectionStateChangedEventArgs> SystemConnectionStateChanged = (a, e) => { /*empty event as default*/ };

        /// <inheritdoc />
        public event EventHandler<EventArgs> SystemUpdated = (a, e) => { /*empty event as default*/ };

        /// <inheritdoc />
        public bool IsConnected => _connected;

        /// <summary>
        ///     Construct a new instance of an <see cref="AccessControlSystem"/> that will represent the State, Event, Command
        ///     communicate to an access control system
        /// </summary>
        /// <param name="licenseManager">The license manger to be used</param>
        /// <param name="encryptionService">To encrypt/decrypt passwords.</param>
        /// <param name="userRightsUtils">To handle given access control item rights for users.</param>
        /// <param name="auditLogger">To log audit entries.</param>
        /// <param name="credentialHoldersRepository">To persist credential holder pictures in a database repository.</param>
        /// <param name="accessControlUserIdUtilities">To find access control user.</param>
        /// <param name="accessControlItemAuthorizationCache">To cache access control action authorization.</param>
        /// <param name="localizationHelper">Resource manager to get translation.</param>
        /// <param name="logger"></param>
        public AccessControlSystem(
            AccessControlLicenseManager licenseManager,
            IEncryptionService encryptionService,
            IAccessControlUserRightsUtils userRightsUtils,
            IAuditLogger auditLogger,
            IAccessControlCredentialHoldersRepository credentialHoldersRepository,
            IAccessControlUserIdUtilities accessControlUserIdUtilities,
            IActionAuthorizationCache accessControlItemAuthorizationCache,
            LocalizationHelper localizationHelper,
            ILogger logger)
        {
            // Seeded with the current UTC ticks rather than zero, and only ever incremented
            // afterwards, so every SeqNo from this instance is larger than the tick count at
            // construction.
            _lastSeqNo = DateTime.UtcNow.Ticks;
            _licenseManager = licenseManager ?? throw new ArgumentNullException(nameof(licenseManager));
            _encryptionService = encryptionService;
            _auditLogger = auditLogger ?? throw new ArgumentNullException(nameof(auditLogger));
            _userRightsUtils = userRightsUtils;

            _localizationHelper = localizationHelper;
            _logger = logger;

            // Without the app setting, states expire after TimeSpan.MaxValue. A value such as
            // "00:02:00" parses to two minutes with the invariant culture.
            var configStateCacheExpireTimeSpan = GetAppConfigSettingAsTimeSpan("AccessControlStateCacheExpireTimeSpan", TimeSpan.MaxValue);
            var useCacheExpireTimeSpan = DEFAULT_STATE_CACHE_NULL_VALUES_EXPIRE_TIME_SPAN;
            // Worked example: with no setting the config value is TimeSpan.MaxValue, which is not
            // below five minutes, so the second argument stays five minutes; a setting of
            // "00:02:00" makes both arguments two minutes; zero or a negative value keeps five
            // minutes for the second argument while the first gets the raw value.
            if (configStateCacheExpireTimeSpan > TimeSpan.Zero && configStateCacheExpireTimeSpan < useCacheExpireTimeSpan)
            {
                useCacheExpireTimeSpan = configStateCacheExpireTimeSpan;
            }
            // Cache size defaults to int.MaxValue when the setting is missing, blank or not an
            // integer.
            _stateCache = new ExpireCache<Guid, AccessControlState>(configStateCacheExpireTimeSpan, useCacheExpireTimeSpan, GetAppConfigSettingAsInt("AccessControlStateCacheSize", int.MaxValue));

            // Credential holders default to one day of expiry, so with no setting the same rule
            // leaves their second argument at five minutes.
            var configCredentialHolderCacheExpireTimeSpan = GetAppConfigSettingAsTimeSpan("AccessControlCredentialHolderCacheExpireTimeSpan", TimeSpan.FromDays(1));
            var credentialHolderUseCacheExpireTimeSpan = DEFAULT_CREDENTIAL_HOLDER_CACHE_NULL_VALUES_EXPIRE_TIME_SPAN;
            if (configCredentialHolderCacheExpireTimeSpan > TimeSpan.Zero && configCredentialHolderCacheExpireTimeSpan < credentialHolderUseCacheExpireTimeSpan)
            {
                credentialHolderUseCacheExpireTimeSpan = configCredentialHolderCacheExpireTimeSpan;
            }
            // Credential holder cache size defaults to 100 entries, much smaller than the state
            // and zone caches.
            _credentialHolderCache = new ExpireCache<string, AccessControlCredentialHolder>(configCredentialHolderCacheExpireTimeSpan, credentialHolderUseCacheExpireTimeSpan, GetAppConfigSettingAsInt("AccessControlCredentialHolderCacheSize", 100));
            _credentialHoldersRepository = credentialHoldersRepository;

            _accessControlUserIdUtilities = accessControlUserIdUtilities;
            _accessControlItemAuthorizationCache = accessControlItemAuthorizationCache;

            // Zone names also default to one day of expiry, with the same five-minute cap on the
            // second argument.
            var configZoneNamesCacheExpireTimeSpan = GetAppConfigSettingAsTimeSpan("AccessControlZoneNamesCacheExpireTimeSpan", TimeSpan.FromDays(1));
            var zoneNamesUseCacheExpireTimeSpan = DEFAULT_ZONE_NAMES_CACHE_NULL_VALUES_EXPIRE_TIME_SPAN;
            if (configZoneNamesCacheExpireTimeSpan > TimeSpan.Zero && configZoneNamesCacheExpireTimeSpan < zoneNamesUseCacheExpireTimeSpan)
            {
                zoneNamesUseCacheExpireTimeSpan = configZoneNamesCacheExpireTimeSpan;
            }
            // Zone name cache size defaults to int.MaxValue.
            _zoneNamesCache = new ExpireCache<string, string?>(configZoneNamesCacheExpireTimeSpan, zoneNamesUseCacheExpireTimeSpan, GetAppConfigSettingAsInt("AccessControlZoneNamesCacheSize", int.MaxValue));
        }

        /// <inheritdoc />
        public bool Init(ACPluginWrapper accessControlPlugin, Guid id, string name, IEnumerable<Property> properties)
        {
            // Stored before anything can fail, so the wrapper is kept even when Init returns
            // false.
            _accessControlPlugin = accessControlPlugin;

            // Select is deferred, so these copies are only created when ToACProperties enumerates
            // them further down. They give the plugin fresh Property objects holding the values as
            // they arrived, apart from the ones DoProperties changes.
            var propertiesCommunicatedClone = properties.Select(x => new Property {Key = x.Key, Value = x.Value});

            // To be in line with server config data
            var propertiesAccessControlSystem = PropertyConverter.ToACProperties(properties);
            // DoProperties encrypts each value whose definition is PasswordStringType, so the
            // manager built next stores encrypted passwords, in line with stored server
            // configuration.
            DoProperties(propertiesAccessControlSystem, _accessControlPlugin.GetPropertyDefinitions());
            var propertiesAccessControlSystemSerializable = PropertyConverter.ToProperties(propertiesAccessControlSystem);

            // The manager is created from the name, id and plugin id passed in, plus the encrypted
            // property set. It is not yet registered anywhere.
            _accessControlSystemManager = new AccessControlSystemManager(id, name, _accessControlPlugin.Id, propertiesAccessControlSystemSerializable);

            // Send "Embedded Service Data" and the configuration.
            _accessControlSystem = _accessControlPlugin.GenerateAccessControlSystem();
            // On failure, Init returns false before registering with the license manager and
            // before connecting, so no plugin handlers are hooked.
            if (_accessControlSystem == null)
            {
                _logger.LogError("Constructed AcSystemWrapper is null: " + id.ToString());
                return false;
            }

            // Registration happens only after a system object exists; later license decisions such
            // as the Licensed flags used by GetStates and ExecuteCommand rely on this manager
            // being known.
            _licenseManager.RegisterSystemManager(_accessControlSystemManager);
            _logger.LogInformation(string.Format(CultureInfo.InvariantCulture, "Access control system registered with license manager: {0} ({1})", _accessControlSystemManager.Name, _accessControlSystemManager.Id));

            // This overload has no stored configuration, so the plugin system is initialised with
            // null and gets its configuration later through ApplyConfiguration or a fetch.
            _accessControlSystem.Init(null!); // Just init here! Empty configuration is also part of init!

            // Use properties that contains values entered in configuration together with property definitions.
            var properyValues = PropertyConverter.ToACProperties(propertiesCommunicatedClone);
            // The plugin gets the copied values rather than the encrypted set kept in the manager.
            _accessControlSystem.SetProperties(properyValues);

            // Connects, and hooks all handlers, only when the manager says the system is enabled;
            // a disabled system stays initialised but disconnected.
            SetConnected(_accessControlSystemManager.Enabled);

            return true;
        }

        /// <inheritdoc />
        public bool Init(ACPluginWrapper accessControlPlugin, Guid id, string serializedData)
        {
            // Kept even when deserialization fails and Init returns false.
            _accessControlPlugin = accessControlPlugin;

            // De-serialize access control system manager
            try
            {
                // Deserialization failures of any kind are logged and turn into a false result
                // instead of propagating.
                _accessControlSystemManager = new AccessControlSystemManager(id, serializedData);
            }
            catch (Exception ex)
            {
                _logger.LogError("Creating AccessControlManger failed, id: " + id.ToString(), ex);
                return false;
            }

            // Send "Embedded Service Data" and the configuration.
            _accessControlSystem = accessControlPlugin.GenerateAccessControlSystem();
            // Same failure path as the other overload: nothing is registered and nothing is
            // connected when the plugin gives no system object.
            if (_accessControlSystem == null)
            {
                _logger.LogError("Constructed AcSystemWrapper is null: " + id.ToString());
                return false;
            }

            _licenseManager.RegisterSystemManager(_accessControlSystemManager);
            _logger.LogInformation(string.Format(CultureInfo.InvariantCulture, "Access control system registered with license manager: {0} ({1})", _accessControlSystemManager.Name, _accessControlSystemManager.Id));

            // Unlike the other overload, the plugin starts from the configuration restored from
            // serializedData.
            var acConfiguration = _accessControlSystemManager.GetAcConfiguration();
            _accessControlSystem.Init(acConfiguration);

            // The properties in the manager are decrypted when the manager was deserialized but here we must provide encrypted properties to the plugin.
            var properyValues = PropertyConverter.ToACProperties(_accessControlSystemManager.Properties);
            // UndoProperties runs Decrypt from the encryption service on every PasswordStringType
            // value, in place, before these values reach the plugin.
            UndoProperties(properyValues, accessControlPlugin.GetPropertyDefinitions());

            _accessControlSystem.SetProperties(properyValues);

            // Connection follows the restored Enabled flag.
            SetConnected(_accessControlSystemManager.Enabled);
            // Refreshes the user rights view of this system's items from the restored manager; the
            // other Init overload does not make this call.
            _userRightsUtils.UpdateAccessControlItems(id, _accessControlSystemManager);

            return true;
        }

        /// <inheritdoc />
        public IACAlarmRepository AlarmRepository => _accessControlSystem.ACAlarmRepository;

        /// <inheritdoc />
        public IEnumerable<AccessControlExternalCommand> ExternalCommands
        {
            get
            {
                // A new list on every read; while disconnected it stays empty and the plugin is
                // not asked.
                var listExternalCommand = new List<AccessControlExternalCommand>();
                if (_connected)
                {
                    foreach (var externalCommand in _accessControlSystem.ExternalCommands)
                    {
                        listExternalCommand.Add(new AccessControlExternalCommand(externalCommand.Label, externalCommand.Command, externalCommand.Type));
                    }
                }

                return listExternalCommand;
            }
        }

        /// <inheritdoc />
        public bool CredentialHolderImageOverrideEnabled => _connected && _accessControlSystem.CredentialHolderManager.CredentialHolderImageOverrideEnabled;

        /// <inheritdoc />
        public bool CredentialHolderSearchSupported => _connected && _accessControlSystem.CredentialHolderManager.CredentialHolderSearchSupported;

        /// <inheritdoc />
        public bool PersonalizedLoginSupported
        {
            get
            {
                // A read while disconnected returns false without caching it, so the first read
                // made while connected still asks the plugin.
                if (!_personalizedLoginSupported.HasValue)
                {
                    if (_connected)
                    {
                        _personalizedLoginSupported = _accessControlSystem.PersonalizedLoginSupported;
                    }
                    else
                    {
                        return false;
                    }
                }

                return _personalizedLoginSupported.Value;
            }
        }

        /// <inheritdoc />
        public bool PersonalizedLoginEnabled => _accessControlSystemManager is not null && _accessControlSystemManager.PersonalizedLoginEnabled;

        /// <inheritdoc />
        public string Serialize()
        {
            // Serializes the manager, including the encrypted property values it holds, not the
            // plugin's copy.
            return _accessControlSystemManager.SerializeAccessControlSystem();
        }

        /// <inheritdoc />
        public void Close()
        {
            // Disconnecting first unhooks all plugin handlers, so no notification can refill the
            // state cache between the next two steps.
            SetConnected(false);
            // Only the state cache is cleared here; credential holder and zone name entries remain
            // until they expire or are invalidated.
            _stateCache.RemoveAllItems();

            _accessControlSystem.Close();
        }

        /// <inheritdoc />
        public AccessControlSystemManager GetAccessControlSystemManager()
        {
            return _accessControlSystemManager;
        }

        /// <inheritdoc />
        public AccessControlSystemManager.UpdateResult SetAccessControlSystemConfiguration(ref string serializedConfiguration)
        {
            // Update in system manager
            AccessControlSystemManager.UpdateResult updateResult = _accessControlSystemManager.Update(serializedConfiguration);

            // The license manager is told to refresh only when configuration, operationable
            // instances or the enabled flag changed; property-only changes skip it.
            if (updateResult.AccessControlSystemConfigurationUpdated || updateResult.OperationableInstanceConfigurationUpdated || updateResult.EnabledUpdated)
            {
                _licenseManager.UpdateConfiguration();
                _logger.LogInformation(string.Format(CultureInfo.InvariantCulture, "Access control system configuration updated: {0} ({1})", _accessControlSystemManager.Name, _accessControlSystemManager.Id));
            }

            // Check if close is needed
            bool needClose = false;
            // A reconnect is needed when a connected system was disabled, or when a changed
            // property's plugin definition has RequireReconnect. Example: a changed key whose
            // definition has RequireReconnect true sets needClose, SetConnected(false)
            // disconnects, and SetConnected(true) below connects again if the system is still
            // enabled.
            if (_connected)
            {
                if (!_accessControlSystemManager.Enabled)
                {
                    needClose = true;
                }
                else if (updateResult.ChangedProperties != null && updateResult.ChangedProperties.Count != 0)
                {
                    if (_accessControlPlugin.GetPropertyDefinitions().Any())
                    {
                        foreach (var changedPropertyKey in updateResult.ChangedProperties)
                        {
                            // Property definitions are fetched from the plugin once per changed
                            // key; the first matching key with RequireReconnect stops both loops.
                            foreach (var propertyDefinition in _accessControlPlugin.GetPropertyDefinitions())
                            {
                                if (propertyDefinition.Key == changedPropertyKey && propertyDefinition.RequireReconnect)
                                {
                                    needClose = true;
                                    break;
                                }
                            }

                            if (needClose)
                            {
                                break;
                            }
                        }
                    }
                }
            }

            // Disconnecting before the properties and configuration are pushed means the plugin
            // reconnects, further down, with the new values rather than the old ones.
            if (needClose)
            {
                SetConnected(false);
            }

            // Update properties in access control system
            if (updateResult.ChangedProperties.Count != 0)
            {
                var propertyValues = PropertyConverter.ToACProperties(_accessControlSystemManager.Properties);
                _accessControlSystem.SetProperties(propertyValues);

                SetEncryptAcCredentials(ref serializedConfiguration);
            }

            // Update configuration in access control system
            if (updateResult.AccessControlSystemConfigurationUpdated)
            {
                var acConfiguration = _accessControlSystemManager.GetAcConfiguration();
                _accessControlSystem.ConfigurationManager.ApplyConfiguration(acConfiguration);
            }

            // Connect if needed
            if (_accessControlSystemManager.Enabled)
            {
                SetConnected(true);
            }

            _userRightsUtils.UpdateAccessControlItems(_accessControlSystemManager.Id, _accessControlSystemManager);

            // Raised on every call, whether or not anything changed.
            SystemUpdated.Invoke(this, new EventArgs());
            return updateResult;
        }

        /// <summary>
        /// Turns newly entered credentials into encrypted ones in the serialized configuration
        /// while giving the plugin the plain values. ToList keeps one set of property objects, so
        /// the values stripped inside GetAcCredentialsPlainAndEncrypted are the ones later passed
        /// to SetProperties.
        /// </summary>
        private void SetEncryptAcCredentials(ref string serializedConfiguration)
        {
            var accessControlSystemProperties = PropertyConverter.ToACProperties(_accessControlSystemManager.Properties).ToList();
            var accessControlCredentialPlainAndEncrypted = GetAcCredentialsPlainAndEncrypted(accessControlSystemProperties, _accessControlPlugin.GetPropertyDefinitions());
            foreach (var plainAndEncrypted in accessControlCredentialPlainAndEncrypted)
            {
                // Plain text replacement over the whole string: every occurrence of the serialized
                // plain value becomes the encrypted value.
                serializedConfiguration = serializedConfiguration.Replace(plainAndEncrypted.Key, plainAndEncrypted.Value);
            }

            // Set unencrypted credentials to AC system
            _accessControlSystem.SetProperties(accessControlSystemProperties);

            // Set unencrypted credential values
            _accessControlSystemManager.Update(serializedConfiguration);
        }

        /// <inheritdoc />
        public void StartFetchConfiguration()
        {
            // The handler removes itself once a configuration or an error arrives, so it is added
            // again on each start.
            _accessControlSystem.ConfigurationManager.FetchConfigurationStatusChanged += ConfigurationManager_FetchConfigurationStatusChanged;
            _accessControlSystem.ConfigurationManager.StartFetchConfiguration();
        }

        /// <inheritdoc />
        public bool StartFetchPersonalizedConfiguration(string userName, string password, string configVersion)
        {
            // The internal admin name gets no plugin call: the current manager configuration is
            // reported at once, synchronously, with progress 100, and the method returns true.
            if (userName == GetInternalAdminUserName())
            {
                string serializedConfiguration = _accessControlSystemManager.SerializeAccessControlSystem();
                FetchPersonalizedConfigurationStatusChanged.Invoke(this, new FetchPersonalizedConfigurationStatusChangedEventArgs(_accessControlSystemManager.Id, 100, string.Empty, serializedConfiguration, string.Empty, userName, null));
                return true;
            }

            // The plugin's progress for other users comes back through
            // ConfigurationManager_FetchPersonalizedConfigurationStatusChanged, which is hooked
            // only while connected.
            return _accessControlSystem.ConfigurationManager.StartFetchPersonalizedConfiguration(userName, password, configVersion);
        }

        /// <inheritdoc />
        public void CancelFetchConfiguration()
        {
            // Unsubscribes before cancelling, so any status the plugin raises during cancellation
            // is not forwarded.
            _accessControlSystem.ConfigurationManager.FetchConfigurationStatusChanged -= ConfigurationManager_FetchConfigurationStatusChanged;
            _accessControlSystem.ConfigurationManager.CancelFetchConfiguration();
        }

        /// <inheritdoc />
        public void CancelFetchPersonalizedConfiguration(string userName)
        {
            _accessControlSystem.ConfigurationManager.CancelFetchPersonalizedConfiguration(userName);
        }

        /// <inheritdoc />
        public void OperationableInstanceEnabledStateChanged(IEnumerable<Tuple<string, bool>> acOperationableInstances)
        {
            _accessControlSystem.ConfigurationManager.OperationableInstanceEnabledStateChanged(acOperationableInstances);
        }

        /// <summary>
        ///     Notifies the access control system plugin that the event types enabled state have been changed.
        /// </summary>
        /// <param name="acEventTypes">List of new enabled states.</param>
        public void EventTypeEnabledStateChanged(IEnumerable<Tuple<string, bool>> acEventTypes)
        {
            _accessControlSystem.ConfigurationManager.EventTypeEnabledStateChanged(acEventTypes);
        }

        /// <inheritdoc />
        public void AccessControlUnitPositionChanged(IEnumerable<Tuple<string, double, double>> acUnitPositions)
        {
            _accessControlSystem.ConfigurationManager.AccessControlUnitPositionChanged(acUnitPositions);
        }

        /// <inheritdoc />
        public string GetZoneName(string zoneId)
        {
            // While disconnected this returns an empty string and neither reads nor fills the
            // cache.
            if (!_connected)
            {
                return string.Empty;
            }

            // The lock makes the read, clear and refill sequence atomic for concurrent callers.
            lock (_zoneNamesCache)
            {
                var zoneName = _zoneNamesCache.GetItem(zoneId, out var found);
                if (found)
                {
                    return zoneName;
                }

                //Need to get zone names.
                var accessControlZones = _accessControlSystemManager.GetAccessControlElements(typeof(AccessControlZone)).Cast<AccessControlZone>();
                // A miss rebuilds the whole cache from the manager's zones, so each zone the
                // manager knows is cached after one miss, with null names stored as empty strings.
                _zoneNamesCache.RemoveAllItems();
                foreach (var accessControlZone in accessControlZones)
                {
                    _zoneNamesCache.SetItem(accessControlZone.ExternalId, accessControlZone.Name ?? string.Empty);
                }

                // Example: for an id that matches no zone, the rebuild leaves it missing, so an
                // empty string is stored for it and returned; later lookups of that id hit the
                // cache until the entry expires.
                zoneName = _zoneNamesCache.GetItem(zoneId, out found) ?? string.Empty;
                if (!found)
                {
                    _zoneNamesCache.SetItem(zoneId, string.Empty);
                }

                return zoneName;
            }
        }

        /// <inheritdoc />
        public IEnumerable<AccessControlCredentialHolder> GetCredentialHolders(IEnumerable<string> credentialHolderIds)
        {
            // Result contains only holders that were found, so it can be shorter than the input,
            // and it is empty while disconnected.
            var listCredentialHolderVMS = new List<AccessControlCredentialHolder>();

            if (!_connected)
            {
                return listCredentialHolderVMS;
            }

            foreach (var credentialHolderId in credentialHolderIds)
            {
                AccessControlCredentialHolder? accessControlCredentialHolder;
                // Each id is looked up under the cache lock. A miss asks the plugin, builds the
                // holder, and raises CredentialHoldersAdded while still holding the lock, so
                // handlers run inside it.
                lock (_credentialHolderCache)
                {
                    accessControlCredentialHolder = _credentialHolderCache.GetItem(credentialHolderId, out var found);
                    if (!found)
                    {
                        AccessControlCredentialHolder? credentialHolder = null;
                        var acCredentialHolder = _accessControlSystem.CredentialHolderManager.GetCredentialHolder(credentialHolderId);
                        if (acCredentialHolder != null)
                        {
                            credentialHolder = BuildAccessControlCredentialHolder(acCredentialHolder);

                            var credentialHoldersChangedEventArgs = new CredentialHoldersChangedEventArgs(new List<AccessControlCredentialHolder> { credentialHolder });
                            // Handlers may put picture data on the event args; when an entry
                            // matches this holder and its data is not null, that picture replaces
                            // the plugin's and PictureOverridden is set.
                            CredentialHoldersAdded(this, credentialHoldersChangedEventArgs);
                            if (credentialHoldersChangedEventArgs.PictureData != null)
                            {
                                // ToDictionary throws when two picture entries share a
                                // CredentialHolderId.
                                var pictureDictionary = new List<AccessControlCredentialHolderPictureData>(credentialHoldersChangedEventArgs.PictureData).ToDictionary(o => o.CredentialHolderId, o => o.CredentialHolderPictureData);
                                if (pictureDictionary.TryGetValue(credentialHolder.AccessControlCredentialHolderId, out var data) && data != null)
                                {
                                    credentialHolder.PictureData = data;
                                    credentialHolder.PictureOverridden = true;
                                }
                            }

                            // Only found holders are cached, so an id the plugin does not know is
                            // asked for again on every call.
                            _credentialHolderCache.SetItem(credentialHolder.AccessControlCredentialHolderId, credentialHolder);
                        }

                        accessControlCredentialHolder = credentialHolder;
                    }
                }

                if (accessControlCredentialHolder != null)
                {
                    listCredentialHolderVMS.Add(accessControlCredentialHolder);
                }
            }

            return listCredentialHolderVMS;
        }

        /// <inheritdoc />
        public void SetCredentialHolderImage(string credentialHolderId, byte[] pictureData)
        {
            // While disconnected the picture is neither stored nor invalidated.
            if (!_connected)
            {
                return;
            }

            // The picture is stored in the repository first, then the cached holder is dropped, so
            // the next GetCredentialHolders rebuilds it and raises CredentialHoldersAdded, where
            // the stored picture can be attached.
            _credentialHoldersRepository.UpdateCredentialHolderPictureData(new AccessControlCredentialHolderPictureData(_accessControlSystemManager.Id, credentialHolderId, pictureData));
            _credentialHolderCache.RemoveItem(credentialHolderId);
            CredentialHoldersInvalidated.Invoke(this, new CredentialHoldersInvalidatedEventArgs(new[] { credentialHolderId }));
        }

        /// <inheritdoc />
        public Tuple<bool, IEnumerable<AccessControlCredentialHolderSearchResult>> SearchCredentialHolders(string searchString, int searchLimit)
        {
            // The Boolean in the returned tuple says the results are partial; when disconnected
            // the result is false with an empty list.
            var listSearchResult = new List<AccessControlCredentialHolderSearchResult>();
            var resultWillBePartial = false;
            if (_connected)
            {
                var result = _accessControlSystem.CredentialHolderManager.SearchCredentialHolders(searchString, searchLimit);
                if (result is not null)
                {
                    foreach (var acSearchResult in result.SearchResults)
                    {
                        var searchResult = new AccessControlCredentialHolderSearchResult
                        {
                            AccessControlCredentialHolderId = acSearchResult.Id,
                            AccessControlSystemId = _accessControlSystemManager.Id,
                            Name = acSearchResult.Name,
                            CredentialHolderRoles = acSearchResult.CredentialHolderRoles.ToArray()
                        };
                        // The plugin's results are cut at searchLimit. Example: limit 2 and three
                        // plugin results give two entries and partial true; limit 0 with any
                        // result gives an empty list and partial true.
                        if (listSearchResult.Count < searchLimit)
                        {
                            listSearchResult.Add(searchResult);
                        }
                        else
                        {
                            resultWillBePartial = true;
                            break;
                        }
                    }

                    // The plugin's own PartialResult flag also marks the result as partial even
                    // when nothing was cut here.
                    resultWillBePartial = resultWillBePartial || result.PartialResult;
                }
            }

            var tuple = new Tuple<bool, IEnumerable<AccessControlCredentialHolderSearchResult>>(resultWillBePartial, listSearchResult);
            return tuple;
        }

        /// <inheritdoc />
        public IEnumerable<AccessControlState> GetStates(IEnumerable<Guid> operationableInstanceIds)
        {
            // Ids that do not resolve to an operationable instance are skipped without logging, so
            // the result may be shorter than the input.
            var result = new List<AccessControlState>();

            if (!_connected)
            {
                return result;
            }

            List<string> acOperationableInstanceIds = new List<string>();
            foreach (var operationableInstanceId in operationableInstanceIds)
            {
                var operationableInstance = _accessControlSystemManager.GetAccessControlElement(operationableInstanceId) as AccessControlOperationableInstance;
                if (operationableInstance is not null)
                {
                    // Unlicensed instances get a state built from an ACState holding only the
                    // external id, without touching the cache or the plugin.
                    if (!operationableInstance.Licensed)
                    {
                        // Ok, no call to cache here, but will not affect performance and removing all cache on license change.
                        result.Add(BuildAccessControlState(operationableInstance, new ACState(operationableInstance.ExternalId, null, string.Empty, null)));
                        continue;
                    }

                    var accessControlState = _stateCache.GetItem(operationableInstanceId, out var found);
                    if (found)
                    {
                        result.Add(accessControlState);
                        continue;
                    }

                    // Cache misses are batched by external id so the plugin is called once for all
                    // of them.
                    acOperationableInstanceIds.Add(operationableInstance.ExternalId);
                }
            }

            if (acOperationableInstanceIds.Count > 0)
            {
                // Fetched states are appended after the cached and unlicensed ones, so the result
                // follows neither input order nor plugin order as a whole.
                var states = _accessControlSystem.StateManager.GetStates(acOperationableInstanceIds);
                if (states is not null)
                {
                    foreach (var state in states)
                    {
                        if (state != null)
                        {
                            // The plugin answers with external ids; the manager maps each back to
                            // its element so the cache is keyed by internal id.
                            var accessControlOperationableInstance = (AccessControlOperationableInstance)_accessControlSystemManager.GetAccessControlElement(state.OperationableInstanceId);
                            var newState = BuildAccessControlState(accessControlOperationableInstance, state);
                            _stateCache.SetItem(accessControlOperationableInstance.Id, newState);
                            result.Add(newState);
                        }
                    }
                }
            }

            return result;
        }

        /// <inheritdoc />
        public AccessControlCommandResult ExecuteCommand(IUser[] userIds, Guid accessControlOperationableInstanceId, Guid accessControlCommandTypeId)
        {
            return ExecuteCommand(userIds, accessControlOperationableInstanceId, accessControlCommandTypeId, null);
        }

        /// <inheritdoc />
        public AccessControlCommandResult ExecuteCommand(IUser[] userIds, Guid accessControlOperationableInstanceId, Guid accessControlCommandTypeId, CultureInfo? culture)
        {
            // When no VMS user can be found in userIds the authorization check is skipped.
            // Administrators skip it as well.
            var userIdForAuthorization = GetVmsUser(userIds);
            if (userIdForAuthorization is not null && !userIdForAuthorization.IsAdministrator)
            {
                var authorizationResult = _accessControlItemAuthorizationCache.CheckAuthorization(accessControlOperationableInstanceId, GenericReadPermissionAction, userIdForAuthorization);
                if (authorizationResult != AuthorizationType.Allow)
                {
                    // A denied user gets the unknown-unit message, the same as for a unit that
                    // does not exist, and this check runs before the connection check.
                    return new AccessControlCommandResult(false, _localizationHelper.GetLocalizedString("AccessControl_CommandResult_UnknownUnit", culture, AccessControlResources.AccessControl_CommandResult_UnknownUnit));
                }
            }

            if (!_connected)
            {
                return new AccessControlCommandResult(false, _localizationHelper.GetLocalizedString("AccessControl_NotConnected", culture, AccessControlResources.AccessControl_NotConnected));
            }

            var unit = _accessControlSystemManager.GetAccessControlElement(accessControlOperationableInstanceId) as AccessControlOperationableInstance;
            if (unit is null)
            {
                return new AccessControlCommandResult(false, _localizationHelper.GetLocalizedString("AccessControl_CommandResult_UnknownUnit", culture, AccessControlResources.AccessControl_CommandResult_UnknownUnit));
            }

            var accessControlCommandType = _accessControlSystemManager.GetAccessControlElement(accessControlCommandTypeId) as AccessControlCommandType;
            if (accessControlCommandType is null)
            {
                return new AccessControlCommandResult(false, _localizationHelper.GetLocalizedString("AccessControl_CommandResult_UnknownCommand", culture, AccessControlResources.AccessControl_CommandResult_UnknownCommand));
            }

            if (!unit.Licensed)
            {
                return new AccessControlCommandResult(false, _localizationHelper.GetLocalizedString("AccessControl_CommandResult_UnitNoLicense", culture, AccessControlResources.AccessControl_CommandResult_UnitNoLicense));
            }

            ACCommandResult result;
            // PersonalizedLoginSupported is read only when personalized login is enabled, because
            // of the short-circuit.
            if (PersonalizedLoginEnabled && PersonalizedLoginSupported)
            {
                // Personalized login has three outcomes: no mapped account gives a failed, not
                // executed result; the internal admin's Sid runs the command like the
                // non-personalized path; any other mapped account runs it with that account's
                // username and password.
                var accessControlSystemUserName = _accessControlUserIdUtilities.FindAccessControlUserIdBySystemId(userIds, _accessControlSystemManager.Id);
                if (accessControlSystemUserName == null)
                {
                    result = new ACCommandResult(false, _localizationHelper.GetLocalizedString("AccessControl_CommandResult_NoUser", culture, AccessControlResources.AccessControl_CommandResult_NoUser));
                }
                else if (accessControlSystemUserName.Sid == GetInternalAdminUserId().Sid)
                {
                    result = _accessControlSystem.CommandManager.ExecuteCommand(unit.ExternalId, accessControlCommandType.ExternalId, GetVmsUserName(userIds));
                }
                else
                {
                    result = _accessControlSystem.CommandManager.ExecuteCommand(unit.ExternalId, accessControlCommandType.ExternalId, accessControlSystemUserName.Username, accessControlSystemUserName.Password, GetVmsUserName(userIds));
                }
            }
            else
            {
                result = _accessControlSystem.CommandManager.ExecuteCommand(unit.ExternalId, accessControlCommandType.ExternalId, GetVmsUserName(userIds));
            }

            // Only executed commands are audited, with the unit's name and the command's external
            // id.
            if (result.Executed)
            {
                _auditLogger.LogAccessControlCommandExecuted(userIds, GetAccessControlSystemManager().Id, GetAccessControlSystemManager().Name, accessControlCommandType.ExternalId, unit.Name);
            }

            return new AccessControlCommandResult(result.Executed, result.ErrorMessage);
        }

        /// <summary>
        /// Returns the VMS user's name with a leading "[basic]\" removed by ordinal comparison.
        /// Example: "[basic]\operator1" becomes "operator1"; any other name is returned unchanged,
        /// and an ArgumentException from the lookup gives an empty string.
        /// </summary>
        private static string GetVmsUserName(IUser[] userIds)
        {
            try
            {
                var userId = UserIdUtilities.FindVMSUserId(userIds);
                if (userId.Name.StartsWith(@"[basic]\", StringComparison.Ordinal))
                {
                    return userId.Name.Substring(@"[basic]\".Length);
                }

                return userId.Name;
            }
            catch (ArgumentException)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Same lookup as GetVmsUserName, but an ArgumentException yields null, which
        /// ExecuteCommand treats as "no authorization check".
        /// </summary>
        private static IUser? GetVmsUser(IUser[] userIds)
        {
            try
            {
                return UserIdUtilities.FindVMSUserId(userIds);
            }
            catch (ArgumentException)
            {
                return null;
            }
        }

        /// <inheritdoc />
        public ACUserCredentialsValidationResult ValidateUserCredentials(string username, string password)
        {
            // Unlike the read paths, validation throws while disconnected instead of returning an
            // empty result.
            if (!_connected)
            {
                throw new AccessControlErrorValidatingCredentialsException(AccessControlResources.AccessControl_NotConnected);
            }

            // The internal admin name is accepted without checking the password or calling the
            // plugin.
            if (username == GetInternalAdminUserName())
            {
                return new ACUserCredentialsValidationResult(true);
            }

            var result = _accessControlSystem.ConnectionManager.ValidateUserCredentials(username, password);

            if (result is not null)
            {
                return result;
            }

            // A null plugin result is reported as an unknown validation error.
            throw new AccessControlErrorValidatingCredentialsException(AccessControlResources.AccessControl_UserValidation_UnknownError);
        }

        /// <summary>
        /// Gets a the internal user name that is used by the access control function to talk with the access control system
        /// for administrative calls.
        /// </summary>
        /// <returns>Internal user name.</returns>
        public static string GetInternalAdminUserName()
        {
            // The same name is used for the admin shortcuts in StartFetchPersonalizedConfiguration
            // and ValidateUserCredentials.
            return Constants.InternalAccessControlAdminUserName.ToString();
        }

        /// <summary>
        /// Gets an <see cref="IUser"/> that is used by the access control function to talk with the access control system
        /// for administrative calls.
        /// </summary>
        /// <remarks>
        /// This user is only used within the access control function and not possible to send over VMS API.
        /// </remarks>
        /// <returns>Internal admin user.</returns>
        public IUser GetInternalAdminUserId()
        {
            // A new user object is built on every call. Guid and SystemId are both this system's
            // id, and the Sid is derived from the admin name and that id; ExecuteCommand compares
            // only the Sid.
            var systemId = _accessControlSystemManager.Id;
            return new User
            {
                Guid = systemId,
                Name = GetInternalAdminUserName(),
                Username = GetInternalAdminUserName(),
                DisplayName = "Internal AC admin user",
                Sid = InternalSID.CreateAccessControlInternalSid(GetInternalAdminUserName(), systemId),
                Type = UserType.AccessControlUser,
                SystemId = systemId
            };
        }

        /// <summary>
        /// Handles plugin credential holder updates while connected: rebuilds each holder, lets
        /// CredentialHoldersChanged handlers attach override pictures, refreshes the cache, and
        /// then broadcasts the holders as a platform message.
        /// </summary>
        private void CredentialHolderManager_CredentialHoldersChanged(object sender, ACCredentialHoldersChangedEventArgs e)
        {
            if (!_connected)
            {
                return;
            }

            // Updated the cache
            var listCredentialHolder = new List<AccessControlCredentialHolder>();
            foreach (var acCredentialHolder in e.ACCredentialHolders)
            {
                var credentialHolder = BuildAccessControlCredentialHolder(acCredentialHolder);
                if (credentialHolder != null)
                {
                    listCredentialHolder.Add(credentialHolder);
                }
            }

            if (listCredentialHolder.Count > 0)
            {
                var credentialHoldersChangedEventArgs = new CredentialHoldersChangedEventArgs(listCredentialHolder);
                // Raised synchronously, so handlers can fill PictureData on the args before the
                // holders are cached.
                CredentialHoldersChanged(this, credentialHoldersChangedEventArgs);
                if (credentialHoldersChangedEventArgs.PictureData != null)
                {
                    // As in GetCredentialHolders, duplicate CredentialHolderId entries in
                    // PictureData make ToDictionary throw.
                    var pictureDictionary = new List<AccessControlCredentialHolderPictureData>(credentialHoldersChangedEventArgs.PictureData).ToDictionary(o => o.CredentialHolderId, o => o.CredentialHolderPictureData);
                    foreach (var credentialHolder in listCredentialHolder)
                    {
                        if (pictureDictionary.TryGetValue(credentialHolder.AccessControlCredentialHolderId, out var data) && data != null)
                        {
                            credentialHolder.PictureData = data;
                            credentialHolder.PictureOverridden = true;
                        }
                    }
                }
            }

            // The cache gets the holders with any override picture already applied.
            listCredentialHolder.ForEach(x =>
            {
                _credentialHolderCache.SetItem(x.AccessControlCredentialHolderId, x);
            });

            // The message is sent even when the list is empty.
            EnvironmentManager.Instance.SendMessage(new Message("AccessControl.CredentialHoldersChangedIndication")
            {
                Data = new CredentialHoldersChangedData
                {
                    AccessControlCredentialHolders = listCredentialHolder
                }
            });
        }

        private void CredentialHolderManager_CredentialHoldersInvalidated(object sender, ACCredentialHoldersInvalidatedEventArgs e)
        {
            if (!_connected)
            {
                return;
            }

            // A non-empty id list drops only those holders; an empty list drops the whole cache
            // and is forwarded as an empty array, which subscribers receive as the invalidate-all
            // form.
            if (e.ACCredentialHolderIds.Any())
            {
                var accessControlCredentialHolderIds = new List<string>();
                foreach (var acCredentialHolderId in e.ACCredentialHolderIds)
                {
                    _credentialHolderCache.RemoveItem(acCredentialHolderId);
                    accessControlCredentialHolderIds.Add(acCredentialHolderId);
                }

                CredentialHoldersInvalidated.Invoke(this, new CredentialHoldersInvalidatedEventArgs(accessControlCredentialHolderIds));
            }
            else
            {
                _credentialHolderCache.RemoveAllItems();
                CredentialHoldersInvalidated.Invoke(this, new CredentialHoldersInvalidatedEventArgs(Array.Empty<string>()));
            }
        }

        /// <summary>
        /// Maps plugin state changes to server states and raises one StatesChanged event for the
        /// batch with each new state paired with the one it replaced in the cache.
        /// </summary>
        private void StateManager_StatesChanged(object sender, ACStatesChangedEventArgs e)
        {
            if (!_connected)
            {
                return;
            }

            List<StateChangedInfo> stateChangedInfos = new List<StateChangedInfo>();
            foreach (var acState in e.ACStates)
            {
                var operationableInstance = _accessControlSystemManager.GetAccessControlElement(acState.OperationableInstanceId) as AccessControlOperationableInstance;
                if (operationableInstance is null)
                {
                    _logger.LogError("Unable to handle StateChanged event from access control system plugin. ACState.OperationableInstanceId is not known: " + acState.OperationableInstanceId);
                    continue;
                }

                var relatedContainingUnitIfDoor = operationableInstance as AccessControlUnit;
                // A source under a disabled door is dropped without logging; unknown and
                // unlicensed sources are logged.
                var doorUnit = relatedContainingUnitIfDoor.GetDoorAncestorUnit();
                if (doorUnit != null && !doorUnit.Enabled)
                {
                    continue;
                }

                if (!operationableInstance.Licensed)
                {
                    _logger.LogWarning("Unable to handle StateChanged event from access control system plugin. Item source not licensed. " + GetOperationableInstanceDescriptor(operationableInstance));
                    continue;
                }

                var accessControlState = BuildAccessControlState(operationableInstance, acState);
                // The out value is the cached state being replaced, so subscribers get the
                // previous and new state together.
                _stateCache.SetItem(operationableInstance.Id, accessControlState, out AccessControlState oldStateForMessage);
                stateChangedInfos.Add(new StateChangedInfo {NewAccessControlState = accessControlState, OldAccessControlState = oldStateForMessage});
            }

            if (stateChangedInfos.Count > 0)
            {
                StatesChanged(this, new StatesChangedEventArgs(stateChangedInfos));
            }
        }

        /// <summary>
        /// Invalidates states due to license state changed
        /// </summary>
        public void InvalidateStatesDueToLicenseChange()
        {
            // Runs whether or not the system is connected. Cached states of unlicensed instances
            // are removed, so GetStates builds their placeholder states instead.
            var relevantElements = _accessControlSystemManager.GetAccessControlElements(typeof(AccessControlOperationableInstance))
                .Cast<AccessControlOperationableInstance>()
                .Where(i => !i.Licensed);
            foreach (var instance in relevantElements)
            {
                if (_stateCache.HasItem(instance.Id))
                {
                    _stateCache.RemoveItem(instance.Id);
                }
            }
            // The event always carries an empty array, the same form the invalidated handler uses
            // when all states are cleared.
            StatesInvalidated.Invoke(this, new StatesInvalidatedEventArgs(Array.Empty<Guid>()));
        }

        private void StateManager_StatesInvalidated(object sender, ACStatesInvalidatedEventArgs e)
        {
            if (!_connected)
            {
                return;
            }

            List<Guid> operationableInstanceIds = new List<Guid>();

            // Plugin ids are resolved through the manager and forwarded as internal ids; unknown
            // ones are logged and left out, and if none resolve no event is raised. An empty
            // incoming list clears the whole cache instead.
            if (e.OperationableInstanceIds.Any())
            {
                foreach (var operationableInstanceId in e.OperationableInstanceIds)
                {
                    var operationableInstance = _accessControlSystemManager.GetAccessControlElement(operationableInstanceId) as AccessControlOperationableInstance;
                    if (operationableInstance is null)
                    {
                        _logger.LogError("Unable to handle StatesInvalidated event from access control system plugin. OperationableInstanceId is not known: " + operationableInstanceId);
                        continue;
                    }

                    _stateCache.RemoveItem(operationableInstance.Id);
                    operationableInstanceIds.Add(operationableInstance.Id);
                }

                if (operationableInstanceIds.Count > 0)
                {
                    StatesInvalidated.Invoke(this, new StatesInvalidatedEventArgs(operationableInstanceIds));
                }
            }
            else
            {
                _stateCache.RemoveAllItems();
                StatesInvalidated.Invoke(this, new StatesInvalidatedEventArgs(Array.Empty<Guid>()));
            }
        }

        /// <summary>
        /// Validates each plugin event in order: known event type, known source, door enabled,
        /// source type known, event type allowed for that type, source licensed. Failures are
        /// logged and skipped, except a disabled door, which is skipped quietly.
        /// </summary>
        private void EventManagerEventsOccurred(object sender, ACEventsOccurredEventArgs e)
        {
            if (!_connected)
            {
                return;
            }

            if (e.ACEvents == null)
            {
                _logger.LogError("Unable to handle EventOccurred event from access control system plugin. ACEvent is null");
                return;
            }

            var eventsOccurredCommunicatedList = new List<EventOccurredInfo>();
            foreach (var acEvent in e.ACEvents)
            {
                var accessControlEventType = _accessControlSystemManager.GetAccessControlElement(acEvent.EventTypeId) as AccessControlEventType;
                if (accessControlEventType is null)
                {
                    _logger.LogError("Unable to handle EventOccurred event from access control system plugin. ACEvent.EventTypeId is not known: " + acEvent.EventTypeId);
                    continue;
                }

                var operationableInstance = _accessControlSystemManager.GetAccessControlElement(acEvent.SourceOperationableInstanceId) as AccessControlOperationableInstance;
                if (operationableInstance is null)
                {
                    _logger.LogError("Unable to handle EventOccurred event from access control system plugin. ACEvent.SourceOperationableInstanceId is not known: " + acEvent.SourceOperationableInstanceId);
                    continue;
                }

                var relatedContainingUnitIfDoor = operationableInstance as AccessControlUnit;
                var doorUnit = relatedContainingUnitIfDoor.GetDoorAncestorUnit();
                if (doorUnit != null && !doorUnit.Enabled)
                {
                    continue;
                }

                if (operationableInstance.AccessControlType is not AccessControlOperationableType accessControlOperationableType)
                {
                    _logger.LogError("Unable to handle EventOccurred event from access control system plugin. The type (ACOperationableType) of ACEvent.SourceOperationableInstance not known: " + acEvent.SourceOperationableInstanceId);
                    continue;
                }

                if (!accessControlOperationableType.AccessControlEventTypes.Contains(accessControlEventType))
                {
                    _logger.LogError("Unable to handle EventOccurred event from access control system plugin. ACEvent.EventTypeId '" + acEvent.EventTypeId + "' is not expected for '" + operationableInstance.Name + "'.");
                    continue;
                }

                if (!operationableInstance.Licensed)
                {
                    _logger.LogWarning("Unable to handle EventOccurred event from access control system plugin. Event source not licensed. " + GetOperationableInstanceDescriptor(operationableInstance));
                    continue;
                }

                // Forward event that is not on category handler "event type ignore" list.
                if (!accessControlEventType.Categories.Contains(CategoryHandler.CategoryEventTypeIgnore))
                {
                    var relatedElements = new List<Guid>();
                    // Unknown related element ids are logged and left out; the others are
                    // converted to internal ids.
                    foreach (var relatedElementId in acEvent.RelatedElementIds)
                    {
                        var relatedElement = _accessControlSystemManager.GetAccessControlElement(relatedElementId);
                        if (relatedElement is null)
                        {
                            _logger.LogError("The related element id '" + relatedElementId + "' on the event '" + accessControlEventType.Name + "' is unknown and will be ignorred.");
                            continue;
                        }

                        relatedElements.Add(relatedElement.Id);
                    }

                    List<FQID> relatedSurveillanceItems = new List<FQID>();
                    relatedSurveillanceItems.AddRange(operationableInstance.RelatedSurveillanceItems);
                    // When the source is a door unit, the surveillance items of each access point
                    // unit of that door are added to the source's own items.
                    if (relatedContainingUnitIfDoor is not null)
                    {
                        if (relatedContainingUnitIfDoor.IsDoorUnit())
                        {
                            foreach (var unit in relatedContainingUnitIfDoor.GetAllDoorAccessPointUnits())
                            {
                                relatedSurveillanceItems.AddRange(unit.RelatedSurveillanceItems);
                            }
                        }
                    }

                    var sourceName = accessControlEventType.Name;
                    // Each forwarded event gets a new Guid alongside the plugin's event id, a UTC
                    // timestamp, and the source's properties when it is an AccessControlUnit,
                    // otherwise null.
                    eventsOccurredCommunicatedList.Add(new EventOccurredInfo(Guid.NewGuid(), acEvent.Id, accessControlEventType, accessControlOperationableType, operationableInstance, acEvent.TimeStamp.ToUniversalTime(), sourceName, acEvent.RelatedCredentialHolderIds, relatedElements, accessControlEventType.Categories, relatedSurveillanceItems, PropertyConverter.ToProperties(acEvent.Properties), acEvent.Reason, relatedContainingUnitIfDoor?.Properties));
                }
            }

            // At most one event per batch is raised, and none when every plugin event was dropped.
            if (eventsOccurredCommunicatedList.Count > 0)
            {
                EventsOccurred(this, new EventsOccurredEventArgs(eventsOccurredCommunicatedList));
            }
        }

        private void ConfigurationManager_FetchConfigurationStatusChanged(object sender, ACFetchConfigurationStatusChangedEventArgs acConfigurationUpdateStatusChangedEventArgs)
        {
            // A configuration or a non-blank error ends the fetch, so the handler removes itself;
            // progress-only updates keep it attached.
            if (acConfigurationUpdateStatusChangedEventArgs.ACConfiguration != null || !string.IsNullOrWhiteSpace(acConfigurationUpdateStatusChangedEventArgs.ErrorMessage))
            {
                _accessControlSystem.ConfigurationManager.FetchConfigurationStatusChanged -= ConfigurationManager_FetchConfigurationStatusChanged;
            }

            // The configuration is serialized only when present; progress and error updates carry
            // an empty string.
            var serializedConfiguration = acConfigurationUpdateStatusChangedEventArgs.ACConfiguration != null ? ACConfigurationHelper.Serialize(acConfigurationUpdateStatusChangedEventArgs.ACConfiguration) : string.Empty;
            FetchConfigurationStatusChanged.Invoke(this, new FetchConfigurationStatusChangedEventArgs(_accessControlSystemManager.Id, acConfigurationUpdateStatusChangedEventArgs.Progress, acConfigurationUpdateStatusChangedEventArgs.ProgressMessage, serializedConfiguration, acConfigurationUpdateStatusChangedEventArgs.ErrorMessage));
        }

        private void ConfigurationManager_FetchPersonalizedConfigurationStatusChanged(object sender, ACFetchPersonalizedConfigurationStatusChangedEventArgs acConfigurationUpdateStatusChangedEventArgs)
        {
            string serializedConfiguration = string.Empty;
            if (acConfigurationUpdateStatusChangedEventArgs.ACConfiguration != null)
            {
                // A temporary manager with the same id, name and plugin id but no properties wraps
                // the fetched configuration, so the serialized result carries the configuration
                // and the enabled flag but no property values.
                var newAccessControlSystemManager = new AccessControlSystemManager(_accessControlSystemManager.Id, _accessControlSystemManager.Name, _accessControlSystemManager.PluginId, new List<Property>());
                newAccessControlSystemManager.SetAcConfiguration(acConfigurationUpdateStatusChangedEventArgs.ACConfiguration);
                newAccessControlSystemManager.Enabled = _accessControlSystemManager.Enabled;
                serializedConfiguration = newAccessControlSystemManager.SerializeAccessControlSystem();
            }

            FetchPersonalizedConfigurationStatusChanged.Invoke(this, new FetchPersonalizedConfigurationStatusChangedEventArgs(_accessControlSystemManager.Id, acConfigurationUpdateStatusChangedEventArgs.Progress, acConfigurationUpdateStatusChangedEventArgs.ProgressMessage, serializedConfiguration, acConfigurationUpdateStatusChangedEventArgs.ErrorMessage, acConfigurationUpdateStatusChangedEventArgs.Username, acConfigurationUpdateStatusChangedEventArgs.ConfigVersion));
        }

        private void ConnectionManager_ACSystemConnectionStateChanged(object sender, ACSystemConnectionStateChangedEventArgs acConnectionStateChangedEventArgs)
        {
            SystemConnectionStateChanged.Invoke(this, new SystemConnectionStateChangedEventArgs(acConnectionStateChangedEventArgs.Connected));
        }

        private void ConfigurationManager_PersonalizedConfigurationChanged(object sender, ACPersonalizedConfigurationChangedEventArgs acPersonalizedConfigurationChangedEventArgs)
        {
            PersonalizedConfigurationChanged.Invoke(this, new PersonalizedConfigurationChangedEventArgs(acPersonalizedConfigurationChangedEventArgs.Username));
        }

        /// <summary>
        /// Does nothing when the flag already has the requested value, so repeated calls neither
        /// double-subscribe nor reconnect.
        /// </summary>
        private void SetConnected(bool connected)
        {
            if (_connected != connected)
            {
                if (connected)
                {
                    // Hook up to plug-in
                    _accessControlSystem.EventManager.EventsOccurred += EventManagerEventsOccurred;
                    _accessControlSystem.StateManager.StatesChanged += StateManager_StatesChanged;
                    _accessControlSystem.StateManager.StatesInvalidated += StateManager_StatesInvalidated;
                    _accessControlSystem.CredentialHolderManager.CredentialHoldersChanged += CredentialHolderManager_CredentialHoldersChanged;
                    _accessControlSystem.CredentialHolderManager.CredentialHoldersInvalidated += CredentialHolderManager_CredentialHoldersInvalidated;
                    _accessControlSystem.ConfigurationManager.FetchPersonalizedConfigurationStatusChanged += ConfigurationManager_FetchPersonalizedConfigurationStatusChanged;
                    _accessControlSystem.ConnectionManager.ACSystemConnectionStateChanged += ConnectionManager_ACSystemConnectionStateChanged;
                    _accessControlSystem.ConfigurationManager.PersonalizedConfigurationChanged += ConfigurationManager_PersonalizedConfigurationChanged;

                    // The flag is set before Connect, so events the plugin raises while connecting
                    // are not dropped by the handlers' connected checks.
                    _connected = true;

                    _accessControlSystem.ConnectionManager.Connect();
                }
                else
                {
                    // Disconnects first, then clears the flag, then unhooks; notifications
                    // arriving after the flag is cleared are ignored by the handlers.
                    _accessControlSystem.ConnectionManager.Disconnect();

                    _connected = false;

                    // Unhook from plug-in
                    _accessControlSystem.EventManager.EventsOccurred -= EventManagerEventsOccurred;
                    _accessControlSystem.StateManager.StatesChanged -= StateManager_StatesChanged;
                    _accessControlSystem.StateManager.StatesInvalidated -= StateManager_StatesInvalidated;
                    _accessControlSystem.CredentialHolderManager.CredentialHoldersChanged -= CredentialHolderManager_CredentialHoldersChanged;
                    _accessControlSystem.CredentialHolderManager.CredentialHoldersInvalidated -= CredentialHolderManager_CredentialHoldersInvalidated;
                    // Also removes a fetch-status subscription left by StartFetchConfiguration,
                    // which SetConnected itself never adds.
                    _accessControlSystem.ConfigurationManager.FetchConfigurationStatusChanged -= ConfigurationManager_FetchConfigurationStatusChanged;
                    _accessControlSystem.ConfigurationManager.FetchPersonalizedConfigurationStatusChanged -= ConfigurationManager_FetchPersonalizedConfigurationStatusChanged;
                    _accessControlSystem.ConnectionManager.ACSystemConnectionStateChanged -= ConnectionManager_ACSystemConnectionStateChanged;
                    _accessControlSystem.ConfigurationManager.PersonalizedConfigurationChanged -= ConfigurationManager_PersonalizedConfigurationChanged;
                }
            }
        }

        /// <summary>
        /// Collects, for each door unit of the manager, the door's id followed by its descendant
        /// unit ids.
        /// </summary>
        private List<Guid> BuildAllDoorsSources()
        {
            var allSources = new List<Guid>();
            var accessControlUnits = _accessControlSystemManager.GetDoorUnits();
            foreach (var accessControlUnit in accessControlUnits)
            {
                allSources.AddRange(BuildDoorSources(accessControlUnit));
            }

            return allSources;
        }

        /// <summary>
        /// The door's own id comes first, then each descendant found by GetAllDoorDecendantUnits.
        /// </summary>
        private static List<Guid> BuildDoorSources(AccessControlUnit doorAccessControlUnit)
        {
            var sources = new List<Guid>
            {
                doorAccessControlUnit.Id
            };
            foreach (var unit in doorAccessControlUnit.GetAllDoorDecendantUnits())
            {
                sources.Add(unit.Id);
            }

            return sources;
        }

        /// <summary>
        /// Keeps only the plugin state type ids that resolve to a state type belonging to the
        /// instance's operationable type, converted to internal ids. Example: ids A, B and an
        /// unknown X give the internal ids of A and B, and X is logged.
        /// </summary>
        private AccessControlState BuildAccessControlState(AccessControlOperationableInstance accessControlOperationableInstance, ACState acState)
        {
            var stateTypeIds = new List<Guid>();
            foreach (var stateTypeId in acState.StateTypeIds)
            {
                var stateType = _accessControlSystemManager.GetAccessControlElement(stateTypeId) as AccessControlStateType;
                if (stateType is null)
                {
                    _logger.LogError("The state from '" + accessControlOperationableInstance.Name + "' contains the unknown state type id '" + stateTypeId + "'. The state type will be ignored.");
                    continue;
                }

                // Casts the instance's type to AccessControlOperationableType; state types of
                // another type are logged and ignored.
                if (!((AccessControlOperationableType)accessControlOperationableInstance.AccessControlType).AccessControlStateTypes.Contains(stateType))
                {
                    _logger.LogError("The state from '" + accessControlOperationableInstance.Name + "' contains the unexpected state type id '" + stateTypeId + "'. The state type will be ignored.");
                    continue;
                }

                stateTypeIds.Add(stateType.Id);
            }

            // Each built state is stamped with the current UTC time, the next sequence number, and
            // an icon key resolved through the plugin id.
            return new AccessControlState
            {
                ReceivedTime = DateTime.UtcNow,
                SeqNo = Interlocked.Increment(ref _lastSeqNo),
                AccessControlSystemId = _accessControlSystemManager.Id,
                AccessControlOperationableInstanceId = accessControlOperationableInstance.Id,
                AccessControlStateTypeIds = stateTypeIds.ToArray(),
                IconKey = IconHandler.GetIconKey(_accessControlSystemManager.PluginId, acState.IconKey),
                Properties = PropertyConverter.ToProperties(acState.Properties).ToArray()
            };
        }

        /// <summary>
        /// Null roles become an empty array; PictureOverridden starts false and is set by callers
        /// when an override picture is attached.
        /// </summary>
        private AccessControlCredentialHolder BuildAccessControlCredentialHolder(ACCredentialHolder credentialHolder)
        {
            var roles = credentialHolder.CredentialHolderRoles != null ? credentialHolder.CredentialHolderRoles.ToArray() : Array.Empty<string>();
            return new AccessControlCredentialHolder(_accessControlSystemManager.Id, credentialHolder.Id, credentialHolder.Name, roles, credentialHolder.Picture, PropertyConverter.ToProperties(credentialHolder.Properties.ToArray()).ToArray(), false)
            {
                ReceivedTime = DateTime.UtcNow,
                SeqNo = Interlocked.Increment(ref _lastSeqNo)
            };
        }

        /// <summary>
        /// Missing or blank settings return the default quietly; a value int.Parse cannot read,
        /// such as "abc", is logged and also returns the default.
        /// </summary>
        private int GetAppConfigSettingAsInt(string key, int defaultValue)
        {
            try
            {
                var value = ConfigurationManager.AppSettings.Get(key);
                if (!string.IsNullOrWhiteSpace(value))
                {
                    return int.Parse(value, CultureInfo.InvariantCulture);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "GetAppConfigSettingAsInt failed.");
            }

            return defaultValue;
        }

        /// <summary>
        /// Parses with the invariant culture, so "1.00:00:00" means one day; unreadable values are
        /// logged and the default is returned.
        /// </summary>
        private TimeSpan GetAppConfigSettingAsTimeSpan(string key, TimeSpan defaultValue)
        {
            try
            {
                var value = ConfigurationManager.AppSettings.Get(key);
                if (!string.IsNullOrWhiteSpace(value))
                {
                    return TimeSpan.Parse(value, CultureInfo.InvariantCulture);
                }
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "GetAppConfigSettingAsTimeSpan failed.");
            }

            return defaultValue;
        }

        /// <summary>
        /// Builds log text for an instance: "Door: name (id)" for a door unit, "type: name (id) on
        /// door: name (id)" for a unit inside a door, otherwise "type: name (id)", with "[Unknown
        /// type]" when the type is missing.
        /// </summary>
        private static string GetOperationableInstanceDescriptor(AccessControlOperationableInstance operationableInstance)
        {
            var unit = operationableInstance as AccessControlUnit;
            if (unit.IsDoorUnit())
            {
                return string.Format(CultureInfo.InvariantCulture, "Door: {0} ({1})", unit.Name, unit.Id);
            }

            var name = operationableInstance.AccessControlType != null ? operationableInstance.AccessControlType.Name : "[Unknown type]";
            var containingDoorUnit = unit.GetDoorAncestorUnit();
            if (containingDoorUnit != null)
            {
                return string.Format(CultureInfo.InvariantCulture, "{0}: {1} ({2}) on door: {3} ({4})", name, unit.Name, unit.Id, containingDoorUnit.Name, containingDoorUnit.Id);
            }

            return string.Format(CultureInfo.InvariantCulture, "{0}: {1} ({2})", name, operationableInstance.Name, operationableInstance.Id);
        }

        /// <summary>
        /// Note: When "Undo" is called it means that the value is encrypted.
        /// </summary>
        /// <param name="acProperties"></param>
        /// <param name="acPropertyDefinitions"></param>
        internal void UndoProperties(IEnumerable<ACProperty> acProperties, IEnumerable<ACPropertyDefinition> acPropertyDefinitions)
        {
            // For each property, the first definition with the same key decides; only
            // PasswordStringType values are decrypted in place, and properties without a matching
            // definition stay unchanged.
            foreach (var acProperty in acProperties)
            {
                foreach (var acPropertyDefinition in acPropertyDefinitions)
                {
                    if (acPropertyDefinition.Key == acProperty.Key)
                    {
                        if (acPropertyDefinition.ValueType == "PasswordStringType")
                        {
                            var decrypted = _encryptionService.Decrypt(acProperty.Value);
                            acProperty.InternalSetValue(decrypted);
                        }

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Note: When "Do" is called it means that the value is not encrypted
        /// </summary>
        /// <param name="acProperties"></param>
        /// <param name="acPropertyDefinitions"></param>
        internal void DoProperties(IEnumerable<ACProperty> acProperties, IEnumerable<ACPropertyDefinition> acPropertyDefinitions)
        {
            // Mirrors UndoProperties: only PasswordStringType values are replaced in place with
            // their encrypted form.
            foreach (var acProperty in acProperties)
            {
                foreach (var acPropertyDefinition in acPropertyDefinitions)
                {
                    if (acPropertyDefinition.Key == acProperty.Key)
                    {
                        if (acPropertyDefinition.ValueType == "PasswordStringType")
                        {
                            var encrypted = _encryptionService.Encrypt(acProperty.Value);
                            acProperty.InternalSetValue(encrypted);
                        }

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Gets a mapping of <see cref="ACProperty.Value"/> containing a plaintext AC credentail to encrypted AC credential value.
        /// </summary>
        /// <param name="acProperties">The properties. This method is responsible that all plaintext AC credentials will be removed but sent to the AC sysetem.</param>
        /// <param name="acPropertyDefinitions">The property definitions.</param>
        /// <returns>Key is the serialized AC credential property value (JSON). Value is the serialized AC credential encrypted property value (JSON). </returns>
        private Dictionary<string, string> GetAcCredentialsPlainAndEncrypted(IEnumerable<ACProperty> acProperties, IEnumerable<ACPropertyDefinition> acPropertyDefinitions)
        {
            var accessControlCredentialsPlainAndEncrypted = new Dictionary<string, string>();

            // For each non-empty PasswordStringType value: strip the credential prefix, encrypt
            // the rest, map the original serialized value to the encrypted one, and put the
            // stripped plain value back into the property.
            foreach (var acProperty in acProperties)
            {
                foreach (var acPropertyDefinition in acPropertyDefinitions)
                {
                    if (acPropertyDefinition.Key == acProperty.Key)
                    {
                        if (acPropertyDefinition.ValueType != "PasswordStringType")
                        {
                            break;
                        }

                        var serializedValue = acProperty.Value;
                        if (string.IsNullOrEmpty(serializedValue))
                        {
                            break;
                        }

                        // Example: "##AC_CREDENTIAL##abc" becomes "abc", which is encrypted and
                        // mapped from the original string; a value without the prefix is encrypted
                        // as it stands.
                        var unencryptedAcCredentialValue = TrimStart(serializedValue, "##AC_CREDENTIAL##");
                        var encryptedAcCredentialValue = _encryptionService.Encrypt(unencryptedAcCredentialValue);

                        // When two properties hold the same serialized value, the first mapping is
                        // kept, though Encrypt still runs for each and both properties are set to
                        // plain text.
                        if (!accessControlCredentialsPlainAndEncrypted.ContainsKey(serializedValue))
                        {
                            accessControlCredentialsPlainAndEncrypted.Add(serializedValue, encryptedAcCredentialValue);
                        }

                        SetUnencryptedAcCredentials(acProperty, acPropertyDefinition, unencryptedAcCredentialValue);

                        break;
                    }
                }
            }

            return accessControlCredentialsPlainAndEncrypted;
        }

        /// <summary>
        /// Sets the unencrypted AC credentials.
        /// </summary>
        /// <param name="acProperty">Property with the unencrypted value set.</param>
        /// <param name="acPropertyDefinition">The propert definition.</param>
        /// <param name="unencryptedAcCredential">The plaintext credentials.</param>
        /// <exception cref="ArgumentException">Must be PasswordStringType.</exception>
        private static void SetUnencryptedAcCredentials([NotNull] ACProperty acProperty, [NotNull] ACPropertyDefinition acPropertyDefinition, [NotNull] string unencryptedAcCredential)
        {
            // Each argument is checked for null before the type check.
            acProperty.NullCheck();
            acPropertyDefinition.NullCheck();
            unencryptedAcCredential.NullCheck();

            // Callers only reach this after matching a PasswordStringType definition, so this
            // throw guards direct use.
            if (acPropertyDefinition.ValueType != "PasswordStringType")
            {
                throw new ArgumentException("Must be PasswordStringType", nameof(acPropertyDefinition));
            }

            acProperty.InternalSetValue(unencryptedAcCredential);
        }

        /// <summary>
        /// Removes a prefix from the input.
        /// </summary>
        /// <param name="input">Inoput</param>
        /// <param name="prefix">Prefix</param>
        /// <returns>A string were the prefix is removed.</returns>
        [return: NotNull]
        public static string TrimStart([NotNull] string input, [NotNull] string prefix)
        {
            input.NullCheck();
            prefix.NullCheck();

            // Removes one leading occurrence of the prefix by ordinal comparison. Example:
            // "##AC_CREDENTIAL##abc" gives "abc", while "abc" comes back unchanged.
            if (input.StartsWith(prefix, StringComparison.Ordinal))
            {
                input = input.Remove(0, prefix.Length);
            }

            return input;
        }
    }
}
