/*
 * Keeps the client's view of access control systems and relays server updates about them.
 * Initialize builds one AccessControlSystem for each serialized configuration that a server lists,
 * registers message filters on each site's message communication, and reads the access request
 * option; Close undoes this. State and credential holder lookups first use per-system caches. On a
 * miss, concurrent callers share one aggregator request, and its continuation completes every
 * waiting TaskCompletionSource. Server indications update the caches by sequence number and are
 * raised again as this class's events. Event searches merge per-server results and exclude systems
 * whose configuration is marked outdated.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Threading.Tasks;

using VideoOS.Common.SharedComponent.Options;
using VideoOS.EventServer.Communication;
using VideoOS.EventServer.Communication.AccessControl;
using VideoOS.EventServer.Communication.AccessControl.Client;
using VideoOS.EventServer.Shared.Aggregation;
using VideoOS.RemoteClient.AccessControl.Exceptions;
using VideoOS.RemoteClient.AccessControl.Resources;
using VideoOS.RemoteClient.AccessControl.Services.AccessControlGuidProviderServices;
using VideoOS.RemoteClient.AccessControl.SoundAlertManager;
using VideoOS.RemoteClient.AccessControl.ViewModel;
using VideoOS.Platform;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.AccessControl.Internal.Data.Rule;
using VideoOS.Platform.AccessControl.Internal.Data.State;
using static VideoOS.Platform.AccessControl.Internal.Message;
using VideoOS.Platform.AccessControl.Internal.Providers;
using VideoOS.Platform.AccessControl.Internal.Providers.Strategies;
using VideoOS.Platform.AccessControl.Internal.Util;
using static VideoOS.Platform.AccessControl.Message;
using VideoOS.Platform.Data;
using VideoOS.Platform.Messaging;
using VideoOS.Platform.Util;
using VideoOS.Platform.Util.Collections;
using VideoOS.UI.Common;
using VideoOS.UI.Common.Controllers;
using VideoOS.UI.Common.IoC.DoNotUse;
using VideoOS.UI.Common.Managers;
using VideoOS.UI.Common.WPF.Utils;
using Message = VideoOS.Platform.Messaging.Message;

namespace VideoOS.RemoteClient.AccessControl
{
    /// <summary>
    /// The shared dictionaries below are guarded by locks because aggregator continuations and
    /// message filter handlers call into this class from threads other than the caller's. Until
    /// Initialize has added systems, lookups by id return null and the element and search helpers
    /// work on an empty set.
    /// </summary>
    public class AccessControlManagerCore : IAccessControlManager
    {   
        /// <summary>
        /// Keyed by AccessControlSystemManager.Id, which Initialize creates from the system id in
        /// the login info. Entries are added only in Initialize and removed only by Close. Every
        /// read goes through GetAccessControlSystem or GetAccessControlSystems while
        /// _accessControlSystemsLock is held.
        /// </summary>
        private readonly Dictionary<Guid, AccessControlSystem> _accessControlSystems = new Dictionary<Guid, AccessControlSystem>();
        private readonly object _accessControlSystemsLock = new object();

        internal static Guid AccessControlAdminPluginId = new Guid("BB529DE8-608E-4EBB-B796-889504E54670");

        /// <summary>
        /// Option read by UpdateAccessRequestEnabled and matched in _optionManager_OptionChanged.
        /// Its Yes/No value decides whether AddAccessRequest creates notifications.
        /// </summary>
        private const OptionId AccessControlRequestOptionId = (OptionId)137;

        /// <summary>
        /// Bytes of the embedded placeholder image, loaded once in the constructor.
        /// UpdateCredentialHolderCacheIfRequired assigns this same array to each credential holder
        /// that arrives with no picture data.
        /// </summary>
        private readonly byte[] _fallbackCredentialHolderPictureData;
        /// <summary>
        /// Set by Initialize and cleared to null by Close. SearchEventsAsync returns a completed
        /// null task while it is null. UpdateAccessControlSystemConfigurationAsync writes refreshed
        /// serialized configurations back into its dictionary.
        /// </summary>
        private AccessControlLoginInfo _accessControlLoginInfo;
        private readonly AccessControlClientManager _accessControlClientManager;
        private readonly AccessControlAggregator _accessControlAggregator;
        private IOptionManager _optionManager;
        /// <summary>
        /// Cached copy of the access request option. It is refreshed when options load and when
        /// that option changes, and AddAccessRequest reads it so it does not query the option
        /// manager for every request.
        /// </summary>
        private bool _isAccessRequestEnabled;
        /// <summary>
        /// Lazy, so the OEM resource controller is resolved and the path is built only when
        /// Initialize first creates a sound player. The path has the form
        /// CommonApplicationData\&lt;CompanyNameString&gt;\SoundCache.
        /// </summary>
        private readonly Lazy<string> _diskSoundCachePath;

        /// <summary>
        /// Wraps the strong AccessControlEventOccurred event. The constructor passes it a lambda
        /// that adds a handler to the strong event, so handlers registered through the Weak
        /// accessor run when the strong event is raised.
        /// </summary>
        private readonly WeakEvent<AccessControlEventOccurredEventArgs> _accessControlEventOccurredWeak;
        /// <summary>
        /// Signature: void (<see cref="object"/> sender, <see cref="AccessControlEventOccurredEventArgs"/> e)  
        /// Registration for <see cref="AccessControlEventOccurred"/> using a weak reference, which does not keep the sender in memory, so it might have been collected (garbage collection).
        /// </summary>
        public event EventHandler<AccessControlEventOccurredEventArgs> AccessControlEventOccurredWeak 
        {
            // The delegate is split into Target and Method so the wrapper can keep the target by
            // weak reference. For a static handler, Target is null.
            add { _accessControlEventOccurredWeak.Add(value.Target, value.Method); }
            remove { _accessControlEventOccurredWeak.Remove(value.Target, value.Method);  }
        }

        /// <summary>
        /// Weak wrapper for AccessControlStatesInvalidated. That event is raised by
        /// ProcessStatesInvalidated and by MarkAccessControlSystemConfigurationAsOutdated, usually
        /// with an empty instance array meaning the whole system.
        /// </summary>
        private readonly WeakEvent<AccessControlStatesInvalidatedEventArgs> _accessControlStatesInvalidatedWeak;
        /// <summary>
        /// Signature: void (<see cref="object"/> sender, <see cref="AccessControlStatesInvalidatedEventArgs"/> e)  
        /// Registration for <see cref="AccessControlStatesInvalidated"/> using a weak reference, which does not keep the sender in memory, so it might have been collected (garbage collection).
        /// </summary>
        public event EventHandler<AccessControlStatesInvalidatedEventArgs> AccessControlStatesInvalidatedWeak
        {
            add { _accessControlStatesInvalidatedWeak.Add(value.Target, value.Method); }
            remove { _accessControlStatesInvalidatedWeak.Remove(value.Target, value.Method);  }
        }

        /// <summary>
        /// Weak wrapper for AccessControlCredentialHoldersChanged. That event is raised only when a
        /// credential holders changed indication yields at least one holder for a system that is
        /// registered and not outdated.
        /// </summary>
        private readonly WeakEvent<AccessControlCredentialHoldersChangedEventArgs> _accessControlCredentialHoldersChangedWeak;
        /// <summary>
        /// Signature: void (<see cref="object"/> sender, <see cref="AccessControlCredentialHoldersChangedEventArgs"/> e)  
        /// Registration for <see cref="AccessControlCredentialHoldersChanged"/> using a weak reference, which does not keep the sender in memory, so it might have been collected (garbage collection).
        /// </summary>
        public event EventHandler<AccessControlCredentialHoldersChangedEventArgs> AccessControlCredentialHoldersChangedWeak
        {
            add { _accessControlCredentialHoldersChangedWeak.Add(value.Target, value.Method); }
            remove { _accessControlCredentialHoldersChangedWeak.Remove(value.Target, value.Method);  }
        }


        /// <summary>
        /// Weak wrapper for AccessControlCredentialHoldersInvalidated. Like the states variant, it
        /// receives an empty id array when every holder of a system is dropped.
        /// </summary>
        private readonly WeakEvent<AccessControlCredentialHoldersInvalidatedEventArgs>
            _accessControlCredentialHoldersInvalidatedWeak;

        /// <summary>
        /// Signature: void (<see cref="object"/> sender, <see cref="AccessControlCredentialHoldersInvalidatedEventArgs"/> e)  
        /// Registration for <see cref="AccessControlCredentialHoldersInvalidated"/> using a weak reference, which does not keep the sender in memory, so it might have been collected (garbage collection).
        /// </summary>
        public event EventHandler<AccessControlCredentialHoldersInvalidatedEventArgs>
        AccessControlCredentialHoldersInvalidatedWeak {
            add { _accessControlCredentialHoldersInvalidatedWeak.Add(value.Target, value.Method); }
            remove { _accessControlCredentialHoldersInvalidatedWeak.Remove(value.Target, value.Method);  }
        }


        /// <summary>
        /// Weak wrapper for AccessControlAccessRequested. That event is raised once for each
        /// matching access request rule found in AccessControlAccessRequestedIndicationHandler.
        /// </summary>
        private readonly WeakEvent<AccessControlAccessRequestedEventArgs> _accessControlAccessRequestedWeak;
        /// <summary>
        /// Signature: void (<see cref="object"/> sender, <see cref="AccessControlAccessRequestedEventArgs"/> e)  
        /// Registration for <see cref="AccessControlAccessRequested"/> using a weak reference, which does not keep the sender in memory, so it might have been collected (garbage collection).
        /// </summary>
        public event EventHandler<AccessControlAccessRequestedEventArgs> AccessControlAccessRequestedWeak
        {
            add { _accessControlAccessRequestedWeak.Add(value.Target, value.Method); }
            remove { _accessControlAccessRequestedWeak.Remove(value.Target, value.Method);  }
        }


        /// <summary>
        /// Filter registration objects for each message communication started in Initialize. Close
        /// needs them to call UnRegisterCommunicationFilter. Initialize adds each communication
        /// with Dictionary.Add, so Close must run before Initialize is used again for the same
        /// sites.
        /// </summary>
        private Dictionary<MessageCommunication, List<object>> _messageCommunicationFilterObjects =
            new Dictionary<MessageCommunication, List<object>>();

        /// <summary>
        /// Pending GetCredentialHolderAsync callers, keyed by GetCredentialHolderRequestKey. The
        /// dictionary is also its own lock object. An entry exists only while one aggregator
        /// request for that key is in flight, and HandleGetCredentialHoldersResponce removes it.
        /// </summary>
        private Dictionary<string, List<TaskCompletionSource<AccessControlCredentialHolder>>>
            _accessControlCredentialHolderTaskCompletionSourceDictionary =
                new Dictionary<string, List<TaskCompletionSource<AccessControlCredentialHolder>>>();
        
        /// <summary>
        /// Pending GetAccessControlStateAsync callers per operationable instance id, also used as
        /// their own lock. Entries leave through HandleGetStateResponse, which completes them, or
        /// through AbortOngoingStateRequests, which cancels them.
        /// </summary>
        private Dictionary<Guid, List<TaskCompletionSource<AccessControlState>>> _accessControlStateTaskCompletionSourceDictionary =
            new Dictionary<Guid, List<TaskCompletionSource<AccessControlState>>>();
         
        /// <summary>
        /// Receivers registered per operationable instance id;
        /// AccessControlStatesChangedIndicationHandler calls each receiver whose instance appears
        /// in a change. A key is never left with an empty list, because unsubscribing the last
        /// receiver removes the key.
        /// </summary>
        private Dictionary<Guid, List<IStateChangeReceiver>> _stateChangedSubscription = new Dictionary<Guid, List<IStateChangeReceiver>>();
        private object _stateChangedSubscriptionLock = new object();

        public static AccessControlManagerCore Instance
        {
            // Resolved through the IoC helper on every access instead of being cached in a static
            // field.
            get { return NotRecommendedIoCUtils.ResolveDependency<AccessControlManagerCore>(); }
        }

        /// <summary>
        /// Sets up the weak event wrappers and resolves the client manager and aggregator. It then
        /// reads the whole placeholder picture into memory, so no resource stream stays open after
        /// construction.
        /// </summary>
        public AccessControlManagerCore()
        {
            // Each wrapper is handed a lambda that subscribes it to the matching strong event
            // below. This links the Weak add and remove accessors to the events the handlers
            // actually raise.
            _accessControlEventOccurredWeak =
                new WeakEvent<AccessControlEventOccurredEventArgs>(h => AccessControlEventOccurred += h);

            _accessControlStatesInvalidatedWeak =
                new WeakEvent<AccessControlStatesInvalidatedEventArgs>(h => AccessControlStatesInvalidated += h);

            _accessControlCredentialHoldersChangedWeak =
                new WeakEvent<AccessControlCredentialHoldersChangedEventArgs>(
                    h => AccessControlCredentialHoldersChanged += h);

            _accessControlCredentialHoldersInvalidatedWeak =
                new WeakEvent<AccessControlCredentialHoldersInvalidatedEventArgs>(
                    h => AccessControlCredentialHoldersInvalidated += h);

            _accessControlAccessRequestedWeak =
                new WeakEvent<AccessControlAccessRequestedEventArgs>(h => AccessControlAccessRequested += h);

            // Resolved once and kept for the object's lifetime. Every server query goes through
            // _accessControlAggregator, and Close calls _accessControlClientManager.Close.
            _accessControlClientManager = NotRecommendedIoCUtils.ResolveDependency<AccessControlClientManager>();
            _accessControlAggregator = NotRecommendedIoCUtils.ResolveDependency<AccessControlAggregator>();

            // Deferred, so the OEM controller is not resolved during construction. Its value is
            // first needed when Initialize creates a sound player for a system.
            _diskSoundCachePath = new Lazy<string>(() =>
            {
                var oem = NotRecommendedIoCUtils.ResolveDependency<IOemResourceController>();
                return Path.Combine(
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), oem.CompanyNameString), "SoundCache");
            });
            // The resource name is the executing assembly's simple name followed by the resource
            // path. An assembly named X looks up
            // X.Resources.CardholderPhotoPlaceholder120x120.png.
            using (Stream stream = Assembly.GetExecutingAssembly()
                .GetManifestResourceStream(Assembly.GetExecutingAssembly().GetName().Name +
                                           ".Resources.CardholderPhotoPlaceholder120x120.png")) {
            
                // The buffer is sized from the stream's Length, which requires a seekable stream.
                // The cast to int limits the image to int.MaxValue bytes.
                int length = (int)stream.Length;

                _fallbackCredentialHolderPictureData = new byte[length];

                // Stream.Read can return fewer bytes than requested, so each call reads into the
                // space still free and i advances by the count it returned, until length bytes are
                // filled.
                for (int read = -1, i = 0; (i < length) || (read == 0); i += read) {
                    read = stream.Read(_fallbackCredentialHolderPictureData, i, length - i);
                }
            }
        }

        /// <summary>
        /// Must run after login and before queries. It installs guid strategies, categories and
        /// icons, builds the systems and their sound players, starts message communication with
        /// filters for each site, and wires the option manager. Only the stored login info and the
        /// string culture are set before it returns early when the login info is null or holds no
        /// serialized system configurations.
        /// </summary>
        internal void Initialize(AccessControlLoginInfo accessControlLoginInfo)
        {
            _accessControlLoginInfo = accessControlLoginInfo;

            // Localized strings used later in notifications follow the UI culture that is current
            // when Initialize runs.
            Strings.Culture = CultureInfo.CurrentUICulture;

            // Returning here skips resolving the option manager, which is why Close checks
            // _optionManager for null.
            if (_accessControlLoginInfo == null || !_accessControlLoginInfo.SerializedAccessControlSystemConfigurationsDictionary.Any()) {
                return;
            }

            // If FIPS-only mode is on and any event server needs the MD5 strategy, this throws
            // ServerUpgradeRequiredAccessControlInitException before any category, icon, system or
            // filter has been set up.
            var accessControlGuidProvider = new AccessControlGuidProvider(_accessControlLoginInfo.EventServerIds);
            if (CryptoConfig.AllowOnlyFipsAlgorithms && accessControlGuidProvider.HasMd5ProviderStrategy) {
                throw new ServerUpgradeRequiredAccessControlInitException();
            }
            // The required strategies are installed on the shared GuidProvider.Instance before any
            // system manager is built below.
            GuidProvider.Instance.SetStrategies(accessControlGuidProvider.RequiredGuidProviderStrategies);

            var userDefinedCategories = new List<UserDefinedCategory>();
            // Each user-defined category keeps its id, name and access control type. The whole
            // list is passed to CategoryHandler in one call.
            foreach (AccessControlUserDefinedCategory accessControlUserDefinedCategory in _accessControlLoginInfo.UserDefinedCategories) {
                userDefinedCategories.Add(new UserDefinedCategory(accessControlUserDefinedCategory.Id, accessControlUserDefinedCategory.Name, accessControlUserDefinedCategory.GetAccessControlType()));
            }

            CategoryHandler.SetUserDefinedCategories(userDefinedCategories);

            // For each plugin id, every plugin category entry goes through
            // PluginCategory.GetPluginCategories, which returns an array that may hold several
            // categories. The flattened list is registered under that plugin id.
            foreach (KeyValuePair<Guid, List<AccessControlPluginCategory>> pluginCategoryByAccessControlPluginId in _accessControlLoginInfo.PluginCategoriesDictionary) {
                var pluginCategories = new List<PluginCategory>();
                foreach (AccessControlPluginCategory accessControlPluginCategory in pluginCategoryByAccessControlPluginId.Value) {
                    PluginCategory[] createdPluginCategories = PluginCategory.GetPluginCategories(pluginCategoryByAccessControlPluginId.Key,
                        accessControlPluginCategory.ExternalId,
                        accessControlPluginCategory.Name,
                        accessControlPluginCategory.GetAccessControlType());
                    pluginCategories.AddRange(createdPluginCategories);
                }

                CategoryHandler.SetAccessControlPluginCategories(pluginCategoryByAccessControlPluginId.Key, pluginCategories);
            }

            // For each plugin, icons are gathered into a dictionary keyed by IconKey and
            // registered with IconHandler under the plugin id.
            foreach (KeyValuePair<Guid, List<AccessControlIcon>> listOfAccessControlIconByAccessControlPluginId in _accessControlLoginInfo.PluginIconsDictionary) {
                var icons = new Dictionary<string, Icon>();

                foreach (AccessControlIcon accessControlIcon in listOfAccessControlIconByAccessControlPluginId.Value) {
                    var icon = accessControlIcon.GetIcon();

                    // When two icons share a key, the first one is kept and later ones are
                    // dropped; a plain Add would throw on the duplicate. GetIcon still runs for
                    // the dropped icons.
                    if (!icons.ContainsKey(accessControlIcon.IconKey)) {
                        icons.Add(accessControlIcon.IconKey, icon);
                    }
                }

                IconHandler.AddAccessControlPluginIcons(listOfAccessControlIconByAccessControlPluginId.Key, icons);
            }

            // A system manager is created for every serialized configuration. The system is
            // registered only if some server's configured list contains its id; otherwise the
            // manager is discarded and no sound player is created.
            foreach (KeyValuePair<Platform.AccessControl.Internal.Data.AccessControlSystem, string> keyValuePair in _accessControlLoginInfo.SerializedAccessControlSystemConfigurationsDictionary) {
                // SHA1 is the default strategy. When the system id maps to an event server, that
                // server's strategy from the provider replaces it.
                IGuidProviderStrategy guidProviderStrategy = new Sha1ProviderStrategy();

                if (_accessControlLoginInfo.TryGetEventServerIdByACSystemId(keyValuePair.Key.Id,
                    out Guid eventServerId))
                {
                    guidProviderStrategy = accessControlGuidProvider.GetGuidProviderStrategyByEventServerId(eventServerId);
                }

                var accessControlSystemManager =
                    new AccessControlSystemManager(keyValuePair.Key.Id, keyValuePair.Value, guidProviderStrategy);

                // Looks for the first server whose configured list contains this system id. The
                // inner break stops at the match, and the serverId check stops the outer loop as
                // well.
                ServerId serverId = null;
                foreach (KeyValuePair<ServerId, List<Platform.AccessControl.Internal.Data.AccessControlSystem>> accessControlSystems in _accessControlLoginInfo.ServerConfiguredAccessControlSystemsDictionary) {
                    foreach (Platform.AccessControl.Internal.Data.AccessControlSystem accessControlSystem in accessControlSystems.Value) {
                        if (accessControlSystem.Id == keyValuePair.Key.Id) {
                            serverId = accessControlSystems.Key;
                            break;
                        }
                    }

                    if (serverId != null) {
                        break;
                    }
                }

                if (serverId != null) {
                    // The personalized username is read with the dictionary indexer, so the login
                    // info must hold an entry for every system that maps to a server; a missing id
                    // throws KeyNotFoundException.
                    var accessControlSystem = new AccessControlSystem(
                        serverId, 
                        accessControlSystemManager, 
                        keyValuePair.Key.AccessControlExternalCommands, 
                        _accessControlLoginInfo.PersonalizedLoginUsernameDictionary[keyValuePair.Key.Id],
                        keyValuePair.Key.CredentialHolderSearchSupported);
                    
                    lock (_accessControlSystemsLock) {
                        // Dictionary.Add throws on a duplicate, so each system id may appear only
                        // once among the serialized configurations.
                        _accessControlSystems.Add(accessControlSystemManager.Id, accessControlSystem);
                    }

                    // Each registered system gets a sound player keyed by its id and server. The
                    // first call here evaluates the lazy cache path.
                    NotRecommendedIoCUtils.ResolveDependency<ISoundAlertManager>().CreatePlayer(keyValuePair.Key.Id, serverId, _diskSoundCachePath.Value);
                }
            }

            // GetAllSites returns servers whose event server is at least version 3.2; null entries
            // are skipped. Communication is started for each server before Get fetches the
            // instance on which the filters below are registered.
            foreach (var accessControlServer in GetAllSites()) {
                if (accessControlServer != null) {
                    MessageCommunicationManager.Start(accessControlServer.FQID.ServerId);
                    var mc = MessageCommunicationManager.Get(accessControlServer.FQID.ServerId);
                    mc.ConnectionStateChangedEvent += messageCommunication_ConnectionStateChangedEvent;
                    // IsConnected is overwritten for each site, so after the loop it holds the
                    // last site's connection state. Later changes set it from whichever site
                    // raised the event.
                    IsConnected = mc.IsConnected;

                    // A fresh list per communication collects the registration objects returned by
                    // RegisterCommunicationFilter. Close hands each one back to
                    // UnRegisterCommunicationFilter.
                    _messageCommunicationFilterObjects.Add(mc, new List<object>());

                    // Each filter matches one communication id and routes it to one handler below.
                    // Handlers run on the communication's thread, not the caller of Initialize.
                    _messageCommunicationFilterObjects[mc].Add(mc.RegisterCommunicationFilter(AccessControlConfigurationChangedIndicationHandler,
                        new CommunicationIdFilter("Server.ConfigurationChangedIndication")));

                    // Personalized configuration changes and invalid-credential indications both
                    // lead to MarkAccessControlSystemConfigurationAsOutdated when the username
                    // matches this client's login.
                    _messageCommunicationFilterObjects[mc].Add(mc.RegisterCommunicationFilter(AccessControlPersonalizedConfigurationChangedIndicationHandler,
                        new CommunicationIdFilter("AccessControl.PersonalizedConfigurationChangedIndication")));

                    _messageCommunicationFilterObjects[mc].Add(mc.RegisterCommunicationFilter(AccessControlUserCredentialsInvalidIndicationHandler,
                        new CommunicationIdFilter("AccessControl.UserCredentialsInvalidIndication")));

                    // Unlike the other filters, this one passes a second string to
                    // CommunicationIdFilter together with the new events id.
                    _messageCommunicationFilterObjects[mc].Add(mc.RegisterCommunicationFilter(AccessControlEventsIndicationHandler, 
                        new CommunicationIdFilter("Server.NewEventsIndication", "Access Control System Event")));

                    // State changes update StateCache and reach both the
                    // AccessControlStatesChanged event and the per-instance subscribers.
                    _messageCommunicationFilterObjects[mc].Add(mc.RegisterCommunicationFilter(AccessControlStatesChangedIndicationHandler,
                        new CommunicationIdFilter("AccessControl.StatesChangedIndication")));

                    // Invalidations clear cache entries and cancel pending state requests, through
                    // ProcessStatesInvalidated.
                    _messageCommunicationFilterObjects[mc].Add(mc.RegisterCommunicationFilter(AccessControlStatesInvalidatedIndicationHandler,
                        new CommunicationIdFilter("AccessControl.StatesInvalidatedIndication")));

                    // Credential holder changes and invalidations feed CredentialHolderCache in
                    // the same way that the state handlers feed StateCache.
                    _messageCommunicationFilterObjects[mc].Add(mc.RegisterCommunicationFilter(AccessControlCredentialHoldersChangedIndicationHandler,
                        new CommunicationIdFilter("AccessControl.CredentialHoldersChangedIndication")));

                    _messageCommunicationFilterObjects[mc].Add(mc.RegisterCommunicationFilter(AccessControlCredentialHoldersInvalidatedIndicationHandler,
                        new CommunicationIdFilter("AccessControl.CredentialHoldersInvalidatedIndication")));

                    // Access requests are checked against the system's rules before being raised
                    // and turned into notifications.
                    _messageCommunicationFilterObjects[mc].Add(mc.RegisterCommunicationFilter(AccessControlAccessRequestedIndicationHandler,
                        new CommunicationIdFilter("AccessControl.AccessRequestedIndication")));
                }
            }

            // The option value is read once now and then kept current by the two option manager
            // events. Close unsubscribes both.
            _optionManager = NotRecommendedIoCUtils.ResolveDependency<IOptionManager>();
            UpdateAccessRequestEnabled();

            _optionManager.OptionsLoaded += _optionManager_OptionsLoaded;
            _optionManager.OptionChanged += _optionManager_OptionChanged;
        }

        /// <summary>
        /// Reverses Initialize. It unhooks connection events and unregisters filters per site,
        /// resets sound players, clears category, icon and image caches and the system table,
        /// closes the client manager, and detaches from the option manager.
        /// </summary>
        internal void Close()
        {
            foreach (var keyValuePair in _messageCommunicationFilterObjects) {
                keyValuePair.Key.ConnectionStateChangedEvent -= messageCommunication_ConnectionStateChangedEvent;

                foreach (object messageCommunicationFilterObject in keyValuePair.Value) {
                    keyValuePair.Key.UnRegisterCommunicationFilter(messageCommunicationFilterObject);
                }
            }

            // Emptying the map lets a later Initialize add the same communications again without a
            // duplicate-key exception.
            _messageCommunicationFilterObjects.Clear();

            NotRecommendedIoCUtils.ResolveDependency<ISoundAlertManager>().Reset();

            CategoryHandler.Clear();
            IconHandler.Clear();
            IconImageSourceCache.Clear();

            // Cleared under the lock so that lookups running on continuation threads see either
            // the full table or an empty one.
            lock (_accessControlSystemsLock) {
                _accessControlSystems.Clear();
            }
            _accessControlClientManager.Close();

            _accessControlLoginInfo = null;
            // Null when Initialize returned early or never ran, because the option manager is
            // resolved only at the end of Initialize.
            if (_optionManager != null) {
                _optionManager.OptionsLoaded -= _optionManager_OptionsLoaded;
                _optionManager.OptionChanged -= _optionManager_OptionChanged;
                _optionManager = null;
            }
        }

        /// <summary>
        /// A receiver added twice is stored twice and is therefore called twice for each change of
        /// that instance.
        /// </summary>
        internal void SubscribeAccessControlState(Guid operationableInstanceId, IStateChangeReceiver receiver)
        {
            lock (_stateChangedSubscriptionLock)
            {
                if (_stateChangedSubscription.ContainsKey(operationableInstanceId))
                {
                    _stateChangedSubscription[operationableInstanceId].Add(receiver);
                }
                else
                {
                    _stateChangedSubscription[operationableInstanceId] = new List<IStateChangeReceiver>() { receiver };
                }
            }
        }

        /// <summary>
        /// List.Remove drops one occurrence, so a receiver subscribed twice needs two calls. When
        /// the list becomes empty the key is removed, so ids with no receivers do not stay in the
        /// dictionary.
        /// </summary>
        internal void UnsubscribeAccessControlState(Guid operationableInstanceId, IStateChangeReceiver receiver)
        {
            lock (_stateChangedSubscriptionLock)
            {
                if (_stateChangedSubscription.ContainsKey(operationableInstanceId))
                {
                    _stateChangedSubscription[operationableInstanceId].Remove(receiver);

                    if (!_stateChangedSubscription[operationableInstanceId].Any())
                    {
                        _stateChangedSubscription.Remove(operationableInstanceId);
                    }
                }
            }
        }

        /// <summary>
        /// Each event starts with an empty handler, so raising it without a null check does not
        /// throw when nobody is subscribed. An exception thrown by a subscriber still reaches the
        /// code that raised the event.
        /// </summary>
        public event EventHandler<AccessControlEventOccurredEventArgs> AccessControlEventOccurred = (a, b) => { };
        public event EventHandler<AccessControlStatesChangedEventArgs> AccessControlStatesChanged = (a, b) => { };
        public event EventHandler<AccessControlStatesInvalidatedEventArgs> AccessControlStatesInvalidated = (a, b) => { };
        public event EventHandler<AccessControlCredentialHoldersChangedEventArgs> AccessControlCredentialHoldersChanged = (a, b) => { };
        public event EventHandler<AccessControlCredentialHoldersInvalidatedEventArgs> AccessControlCredentialHoldersInvalidated = (a, b) => { };
        public event EventHandler<AccessControlAccessRequestedEventArgs> AccessControlAccessRequested = (a, b) => { };
        /// <summary>
        /// Raised by NotifyAssociatedCamerasChanged after a configuration refresh that was started
        /// by a camera mapping change.
        /// </summary>
        public event EventHandler<AccessControlAssociatedCamerasChangedEventArgs> AccessControlAssociatedCamerasChanged = (a, b) => { };

        /// <summary>
        /// Set by SetApplicationValues and inserted into the outdated-configuration messages. It is
        /// null until that call, and string.Format then inserts an empty string.
        /// </summary>
        internal string ProductName { get; private set; }

        /// <summary>
        /// Set only through SetApplicationValues.
        /// </summary>
        internal string AccessControlDataPath { get; private set; }

        /// <summary>
        /// Written by Initialize and by messageCommunication_ConnectionStateChangedEvent, so it
        /// reflects the most recent report from any site.
        /// </summary>
        internal bool IsConnected { get; private set; }

        /// <summary>
        /// Includes systems marked outdated, because GetAccessControlSystem defaults
        /// includeOutdated to true. Returns null for an unknown id.
        /// </summary>
        public AccessControlSystemManager GetAccessControlSystemManager(Guid id)
        {
            return GetAccessControlSystem(id)?.AccessControlSystemManager;
        }

        /// <summary>
        /// Iterates a snapshot copy of the systems, so the lock is not held while each manager's
        /// Enabled flag is read. Outdated systems are listed too.
        /// </summary>
        public ReadOnlyCollection<AccessControlSystemManager> GetAccessControlSystemManagers(bool includeDisabled)
        {
            List<AccessControlSystemManager> systems =
                new List<AccessControlSystemManager>();
            foreach (AccessControlSystem accessControlSystem in GetAccessControlSystems()) {
                if (includeDisabled || accessControlSystem.AccessControlSystemManager.Enabled) {
                    systems.Add(accessControlSystem.AccessControlSystemManager);
                }
            }
            return new ReadOnlyCollection<AccessControlSystemManager>(systems);
        }

        public bool IsCredentialHolderSearchSupported(Guid accessControlSystemId)
        {
            // Unknown ids give false through the null-conditional chain.
            return GetAccessControlSystem(accessControlSystemId)?.CredentialHolderSearchSupported ?? false;
        }

        public List<AccessControlExternalCommand> GetExternalCommands(Guid accessControlSystemId)
        {
            // An unknown id gives a new empty list rather than null, so callers can enumerate the
            // result directly.
            return GetAccessControlSystem(accessControlSystemId)?.ExternalCommands ?? new List<AccessControlExternalCommand>();
        }

        /// <summary>
        /// Asks each system's manager in snapshot order and returns the first match. Outdated
        /// systems are searched too, and null means no system knows the id.
        /// </summary>
        public AccessControlElement GetAccessControlElement(Guid id)
        {
            foreach (AccessControlSystem accessControlSystem in GetAccessControlSystems()) {
                var accessControlElement = accessControlSystem.AccessControlSystemManager.GetAccessControlElement(id);

                if (accessControlElement != null) {
                    return accessControlElement;
                }
            }

            return null;
        }

        /// <summary>
        /// Concatenates every system's elements into a new list, so the caller may modify the
        /// result without affecting the managers.
        /// </summary>
        public IEnumerable<AccessControlElement> GetAccessControlElements()
        {
            var accessControlElements = new List<AccessControlElement>();

            foreach (AccessControlSystem accessControlSystem in GetAccessControlSystems()) {
                accessControlElements.AddRange(accessControlSystem.AccessControlSystemManager.GetAccessControlElements());
            }

            return accessControlElements;
        }

        /// <summary>
        /// Each overload forwards its filter arguments unchanged to every system manager and
        /// concatenates the results. The filtering itself is done inside
        /// AccessControlSystemManager.
        /// </summary>
        public IEnumerable<AccessControlElement> GetAccessControlElements(
            IEnumerable<Category> categories)
        {
            var accessControlElements =
                new List<AccessControlElement>();
            foreach (AccessControlSystem accessControlSystem in GetAccessControlSystems()) {
                accessControlElements.AddRange(
                    accessControlSystem.AccessControlSystemManager.GetAccessControlElements(
                        categories));
            }

            return accessControlElements;
        }

        public IEnumerable<AccessControlElement> GetAccessControlElements(Type elementType)
        {
            var accessControlElements = new List<AccessControlElement>();

            foreach (AccessControlSystem accessControlSystem in GetAccessControlSystems()) {
                accessControlElements.AddRange(accessControlSystem
                    .AccessControlSystemManager.GetAccessControlElements(elementType));
            }

            return accessControlElements;
        }

        public IEnumerable<AccessControlElement> GetAccessControlElements(
            IEnumerable<Category> categories, Type elementType)
        {
            var accessControlElements = new List<AccessControlElement>();

            foreach (AccessControlSystem accessControlSystem in GetAccessControlSystems()) {
                accessControlElements.AddRange(accessControlSystem.AccessControlSystemManager.GetAccessControlElements(categories, elementType));
            }

            return accessControlElements;
        }
        /// <summary>
        /// intersectingElementsOnly is passed through unchanged; how it combines the categories is
        /// decided by each system manager.
        /// </summary>
        public IEnumerable<AccessControlElement> GetAccessControlElements(IEnumerable<Category> categories, Type elementType, bool intersectingElementsOnly)
        {
            var accessControlElements = new List<AccessControlElement>();

            foreach (AccessControlSystem accessControlSystem in GetAccessControlSystems()) {
                accessControlElements.AddRange(accessControlSystem.AccessControlSystemManager.GetAccessControlElements(categories, elementType, intersectingElementsOnly));
            }

            return accessControlElements;
        }

        /// <summary>
        /// A valid cache entry completes the task at once. Otherwise the caller joins the single
        /// in-flight request for this system and holder pair. Unknown systems, and systems marked
        /// outdated, get a completed null task.
        /// </summary>
        public Task<AccessControlCredentialHolder> GetCredentialHolderAsync(Guid accessControlSystemId, string credentialHolderId)
        {
            var taskCompletionSource = new TaskCompletionSource<AccessControlCredentialHolder>();

            var accessControlSystem = GetAccessControlSystem(accessControlSystemId, false);
            if (accessControlSystem == null)
                return Task.FromResult<AccessControlCredentialHolder>(null);
            {
                // Only hasValidValue decides whether the cache answers. A valid entry is returned
                // as it is, even when the cached holder is null.
                var credentialHolder =
                    accessControlSystem.CredentialHolderCache.GetItem(credentialHolderId, out bool hasValidValue);

                if (hasValidValue) {
                    taskCompletionSource.SetResult(credentialHolder);
                }
                else {
                    lock (_accessControlCredentialHolderTaskCompletionSourceDictionary) {
                        // Requests are coalesced by system id and holder id. Only the first waiter
                        // for a pair sends a request, and later callers just join the waiting list
                        // until the response completes all of them. The key combines the system id
                        // and the holder id.
                        var requestKey = GetCredentialHolderRequestKey(accessControlSystemId, credentialHolderId);
                        // The first caller for a key creates the list and sends the request. Later
                        // callers only append their source and wait for the same response.
                        if (_accessControlCredentialHolderTaskCompletionSourceDictionary.ContainsKey(
                            requestKey)) {
                            _accessControlCredentialHolderTaskCompletionSourceDictionary[requestKey].Add(
                                taskCompletionSource);
                        }
                        else {
                            _accessControlCredentialHolderTaskCompletionSourceDictionary.Add(requestKey,
                                new List<TaskCompletionSource<AccessControlCredentialHolder>>() {
                                    taskCompletionSource
                                });

                            // Exactly one holder id is requested, so the response is searched only
                            // for that id.
                            var accessControlGetCredentialHoldersParams = new GetCredentialHoldersParams()
                            {
                                AccessControlSystemId = accessControlSystemId,
                                AccessControlCredentialHolderIds = new[] { credentialHolderId }
                            };

                            // The request is addressed only to the system's own server. The
                            // continuation is the only place where this key's waiters are
                            // completed.
                            _accessControlAggregator
                                .AggregateGetCredentialHoldersAsync(new List<ServerId>()
                                        { accessControlSystem.ServerId }, accessControlGetCredentialHoldersParams)
                                .ContinueWith(t =>
                                {
                                    HandleGetCredentialHoldersResponce(t, accessControlSystemId,
                                        credentialHolderId);
                                });
                        }
                    }
                }
            // Callers joining a pending request receive this task and complete when
            // HandleGetCredentialHoldersResponce runs.
            return taskCompletionSource.Task;
            }
        }

        /// <summary>
        /// Finds the system with outdated systems included, so a system marked outdated while the
        /// request was in flight still completes its waiters. If the system is no longer
        /// registered, the method returns without completing them.
        /// </summary>
        private void HandleGetCredentialHoldersResponce(Task<AggregationResult<ServerId, GetCredentialHoldersResp>> t, Guid accessControlSystemId, string credentialHolderId)
        {
            AccessControlSystem accessControlSystem = GetAccessControlSystem(accessControlSystemId);
            if (accessControlSystem == null) {
                return;
            }
            
            AccessControlCredentialHolder credentialHolderResult = null;
            List<TaskCompletionSource<AccessControlCredentialHolder>>
                taskCompletionSources = null;

            lock (_accessControlCredentialHolderTaskCompletionSourceDictionary) {
                // Without a result for this server, credentialHolderResult stays null and every
                // waiter receives null. A found holder is merged with the cache by SeqNo, so
                // waiters may get a newer cached copy instead of the response.
                if (t.Result.HasResult(accessControlSystem.ServerId)) {
                    credentialHolderResult =
                        t
                            .Result
                            .GetResult(accessControlSystem.ServerId)
                            ?.CredentialHolders
                            .FirstOrDefault(credentialHolder => credentialHolder.AccessControlCredentialHolderId == credentialHolderId);

                    credentialHolderResult = UpdateCredentialHolderCacheIfRequired(accessControlSystem, credentialHolderId, credentialHolderResult);
                }

                // The waiter list is taken out under the lock and completed after leaving it, so
                // SetResult and any continuations it runs never execute while the lock is held.
                var requestKey = GetCredentialHolderRequestKey(accessControlSystemId, credentialHolderId);
                if (_accessControlCredentialHolderTaskCompletionSourceDictionary.ContainsKey(requestKey)) {
                    taskCompletionSources =
                        _accessControlCredentialHolderTaskCompletionSourceDictionary[requestKey];
                    _accessControlCredentialHolderTaskCompletionSourceDictionary.Remove(requestKey);
                }
            }

            if (taskCompletionSources != null) {
                foreach (TaskCompletionSource<AccessControlCredentialHolder> taskCompletionSource in taskCompletionSources) {
                    taskCompletionSource.SetResult(credentialHolderResult);
                }
            }
        }

        /// <summary>
        /// Builds the key as the system id in "D" format (hyphens, no braces), a colon, then the
        /// holder id. For example, system 1b4e28ba-2fa1-11d2-883f-0016d3cca427 and holder "42" give
        /// "1b4e28ba-2fa1-11d2-883f-0016d3cca427:42".
        /// </summary>
        private static string GetCredentialHolderRequestKey(Guid accessControlSystemId, string credentialHolderId)
        {
            return accessControlSystemId.ToString("D") + ":" + credentialHolderId;
        }

        /// <summary>
        /// Batch lookup. Valid cached states are taken directly, and the misses are grouped by
        /// system into one aggregator call each, sent in parallel. Fetched states are appended
        /// after the cached ones. Unlike the single-instance method, this path neither joins nor
        /// registers pending waiters.
        /// </summary>
        public async Task<IEnumerable<AccessControlState>> GetAccessControlStatesAsync(
            IEnumerable<AccessControlOperationableInstance> accessControlOperationableInstances)
        {
            var accessControlStates = new List<AccessControlState>();
            // Maps each system id to its server and the instance ids still needed. Example: cache
            // misses A1 and A2 of system S1 on server X and B1 of S2 on Y give {S1: (X, [A1, A2]),
            // S2: (Y, [B1])}, so two requests are sent.
            var aggregateParamsOperationableInstances = new Dictionary<Guid, KeyValuePair<ServerId, List<Guid>>>();

            foreach (AccessControlOperationableInstance accessControlOperationableInstance in accessControlOperationableInstances) {
                // Instances of unknown or outdated systems are skipped and produce no entry in the
                // result.
                var accessControlSystem = GetAccessControlSystem(accessControlOperationableInstance.AccessControlSystemManager.Id, false);

                if (accessControlSystem != null) {
                    var accessControlState =
                        accessControlSystem.StateCache.GetItem(accessControlOperationableInstance.Id,
                            out bool hasValidValue);

                    // A cached null counts as a miss here even when it is valid, whereas
                    // GetAccessControlStateAsync returns it as it is.
                    if (hasValidValue && accessControlState != null) {
                        accessControlStates.Add(accessControlState);
                    }
                    else {
                        if (aggregateParamsOperationableInstances.ContainsKey(accessControlOperationableInstance.AccessControlSystemManager.Id)) {
                            aggregateParamsOperationableInstances[accessControlOperationableInstance.AccessControlSystemManager
                                .Id].Value.Add(accessControlOperationableInstance.Id);
                        }
                        else {
                            aggregateParamsOperationableInstances[accessControlOperationableInstance.AccessControlSystemManager
                                    .Id] =
                                new KeyValuePair<ServerId, List<Guid>>(accessControlSystem.ServerId,
                                    new List<Guid>() {
                                        accessControlOperationableInstance.Id
                                    });
                        }
                    }
                }
            }
            
            if (aggregateParamsOperationableInstances.Any()) {
                try {
                    // ToList starts every request immediately, before WhenAll is awaited.
                    var tasks = aggregateParamsOperationableInstances.Select(p => {
                        return _accessControlAggregator
                            .AggregateGetStatesAsync(
                                new List<ServerId>() { p.Value.Key },
                                new GetStatesParams {
                                    AccessControlOperationableInstanceIds = p.Value.Value.ToArray(),
                                    AccessControlSystemId = p.Key
                                });
                    }).ToList();
                    
                    // If any request faults, WhenAll rethrows. Only ServiceNotRegisteredException
                    // is caught; in that case the states taken from the cache are returned and all
                    // fetched states are dropped, because they are read only after the await.
                    await Task.WhenAll(tasks);

                    foreach (var t in tasks) {
                        // ProperResults holds the servers that answered without an exception. Each
                        // state is merged by SeqNo before it is added, so the returned state may
                        // be a newer cached one.
                        foreach (var keyValuePair in t.Result.ProperResults) {
                            var accessControlSystem =
                                GetAccessControlSystem(keyValuePair.Value.AccessControlSystemId, false);
                            if (accessControlSystem != null) 
                                foreach (AccessControlState acState in keyValuePair.Value.AccessControlStates) {
                                    var updatedAcState =
                                        UpdateStateCacheIfRequired(accessControlSystem,
                                            acState.AccessControlOperationableInstanceId, acState);
                                    accessControlStates.Add(updatedAcState);
                                }
                        }
                    }
                }
                catch (ServiceNotRegisteredException) 
                    {}
            }
            return accessControlStates;
        }
        
        /// <summary>
        /// A cache hit completes synchronously, and a miss joins or starts the one in-flight
        /// request for this instance id. The task can end with a state, with null, faulted with the
        /// server's exception, or canceled by AbortOngoingStateRequests. Unknown or outdated
        /// systems get a completed null task.
        /// </summary>
        public Task<AccessControlState> GetAccessControlStateAsync(
            AccessControlOperationableInstance accessControlOperationableInstance)
        {
            var taskCompletionSource = new TaskCompletionSource<AccessControlState>();

            var accessControlSystem = GetAccessControlSystem(accessControlOperationableInstance.AccessControlSystemManager.Id, false);
            if (accessControlSystem == null) {
                return Task.FromResult<AccessControlState>(null);
            }
            else {
                var accessControlState =
                    accessControlSystem.StateCache.GetItem(accessControlOperationableInstance.Id,
                        out bool hasValidValue);

                // Unlike the batch method, a valid cached null completes the task with null.
                if (hasValidValue) {
                    taskCompletionSource.SetResult(accessControlState);
                }
                else {
                    // The flag is computed under the lock, but the request is sent after the lock
                    // is released. Only the caller that created the list sends it.
                    bool hasStateTaskCompletationSource;
                    lock (_accessControlStateTaskCompletionSourceDictionary) {
                        hasStateTaskCompletationSource =
                            _accessControlStateTaskCompletionSourceDictionary.ContainsKey(
                                accessControlOperationableInstance.Id);
                        if (hasStateTaskCompletationSource) {
                            _accessControlStateTaskCompletionSourceDictionary[accessControlOperationableInstance.Id]
                                .Add(taskCompletionSource);
                        }
                        else {
                            _accessControlStateTaskCompletionSourceDictionary.Add(
                                accessControlOperationableInstance.Id,
                                new List<TaskCompletionSource<AccessControlState>>()
                                    { taskCompletionSource });
                        }
                    }

                    if (!hasStateTaskCompletationSource) {
                        _accessControlAggregator
                            .AggregateGetStatesAsync(new List<ServerId>() { accessControlSystem.ServerId },
                                new GetStatesParams() {
                                    AccessControlSystemId = accessControlOperationableInstance
                                        .AccessControlSystemManager.Id,
                                    AccessControlOperationableInstanceIds = new[] { accessControlOperationableInstance.Id }
                                })
                            .ContinueWith(t => { HandleGetStateResponse(t, accessControlOperationableInstance); });
                    }
                }
            }

            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Completes every waiter for this instance with the same outcome: the matching state, null
        /// if the reply lacks it, or the server's exception. The response is merged into the cache
        /// only if waiters remain; after AbortOngoingStateRequests removed them, it is discarded.
        /// </summary>
        private void HandleGetStateResponse(Task<AggregationResult<ServerId, GetStatesResp>> t,
            AccessControlOperationableInstance accessControlOperationableInstance)
        {
            // Consume the exception to avoid an UnobservedTaskException; pass it to the awaiting task.
            Exception aggregateException = null;

            AccessControlState accessControlStateResult = null;
            List<TaskCompletionSource<AccessControlState>> taskCompletionSources = null;

            // Outdated systems are included so that a pending request still completes after the
            // system has been marked outdated.
            AccessControlSystem accessControlSystem = GetAccessControlSystem(accessControlOperationableInstance.AccessControlSystemManager.Id);
            if (accessControlSystem == null) {
                return;
            }

            // Only this server's entry is examined. When it has neither a result nor an exception,
            // the waiters receive null.
            if (t.Result.HasResult(accessControlSystem.ServerId)) {
                accessControlStateResult =
                    t
                        .Result
                        .GetResult(accessControlSystem.ServerId)
                        ?.AccessControlStates
                        .FirstOrDefault(state =>
                            state.AccessControlOperationableInstanceId ==
                            accessControlOperationableInstance.Id);
            }
            else if (t.Result.HasException(accessControlSystem.ServerId)) {
                aggregateException = t.Result.GetException(accessControlSystem.ServerId);
            }
            lock (_accessControlStateTaskCompletionSourceDictionary) {
                if (_accessControlStateTaskCompletionSourceDictionary.ContainsKey(
                    accessControlOperationableInstance.Id)) {
                    taskCompletionSources =
                        _accessControlStateTaskCompletionSourceDictionary[accessControlOperationableInstance.Id];
                    _accessControlStateTaskCompletionSourceDictionary.Remove(
                        accessControlOperationableInstance.Id);
                }
            }

            if (taskCompletionSources != null) {
                // The merge by SeqNo can replace the response with a newer cached state, and that
                // is the state given to the waiters.
                if (accessControlStateResult != null)
                    accessControlStateResult = UpdateStateCacheIfRequired(accessControlSystem,
                        accessControlOperationableInstance.Id, accessControlStateResult);
                foreach (var taskCompletionSource in taskCompletionSources) {
                    if (aggregateException == null) {
                        taskCompletionSource.SetResult(accessControlStateResult);
                    }
                    else {
                        taskCompletionSource.SetException(aggregateException);
                    }
                }
            }
        }

        /// <summary>
        /// Sends one command to the instance's server unless the system is marked outdated, in
        /// which case it fails at once with a localized message. Failures reported by the
        /// aggregation become an AccessControlCommandResult that was not executed. The task
        /// completes with null for an unknown system or when the aggregation holds neither a result
        /// nor an exception.
        /// </summary>
        public Task<AccessControlCommandResult> ExecuteCommandAsync(AccessControlOperationableInstance accessControlOperationableInstance,
            AccessControlCommandType accessControlCommandType,
            bool showNotificationMessageOnError)
        {
            // Outdated systems are included here, so they reach the outdated-configuration branch
            // below instead of the null return.
            AccessControlSystem accessControlSystem = GetAccessControlSystem(accessControlOperationableInstance.AccessControlSystemManager.Id);
            
            if (accessControlSystem == null) {
                return Task.FromResult<AccessControlCommandResult>(null);
            }

            var taskCompletionSource = new TaskCompletionSource<AccessControlCommandResult>();

            if (!accessControlSystem.ConfigurationOutdated) {
                // The current UI culture name is sent with the command, and ErrorMessage is
                // inserted into a notification unchanged.
                var accessControlExecuteCommandParams = new ExecuteCommandParams()
                {
                    AccessControlSystemId = accessControlOperationableInstance.AccessControlSystemManager.Id,
                    AccessControlOperationableInstanceId = accessControlOperationableInstance.Id,
                    AccessControlCommandTypeId = accessControlCommandType.Id,
                    Culture = CultureInfo.CurrentUICulture.Name
                };

                _accessControlAggregator
                    .AggregateExecuteCommandAsync(new List<ServerId>() { accessControlSystem.ServerId },
                        accessControlExecuteCommandParams).ContinueWith(t => {
                        // GetResult is called twice for the same server. A non-null response is
                        // required before AccessControlCommandResult is read.
                        if (t.Result.GetResult(accessControlSystem.ServerId) != null)
                        {
                            var result = t.Result.GetResult(accessControlSystem.ServerId);

                            // The non-short-circuit & evaluates both operands; for bool values the
                            // outcome matches &&.
                            if (!result.AccessControlCommandResult.Executed & showNotificationMessageOnError) {
                                var message = new Message(MessageId.SmartClient.SmartClientMessageCommand)
                                {
                                    Data = new SmartClientMessageData
                                    {
                                        MessageId = new object(),
                                        MessageType = SmartClientMessageDataType.Error,
                                        Priority = SmartClientMessageDataPriority.Medium,
                                        IsClosable = true,
                                        Message = string.Format(CultureInfo.CurrentCulture,
                                            Strings.ACCESS_CONTROL_COMMAND_FAILED_FORMAT,
                                            accessControlCommandType.Name,
                                            accessControlOperationableInstance.Name,
                                            result.AccessControlCommandResult.ErrorMessage)
                                    }
                                };
                                EnvironmentManager.Instance.PostMessage(message);
                            }

                            taskCompletionSource.SetResult(result.AccessControlCommandResult);
                        }
                        else if (t.Result.HasException(accessControlSystem.ServerId))
                        {
                            if (showNotificationMessageOnError)
                            {
                                var message = new Message(MessageId.SmartClient.SmartClientMessageCommand)
                                {
                                    Data = new SmartClientMessageData
                                    {
                                        MessageId = new object(),
                                        MessageType = SmartClientMessageDataType.Error,
                                        Priority = SmartClientMessageDataPriority.Medium,
                                        IsClosable = true,
                                        Message = string.Format(CultureInfo.CurrentCulture,
                                            Strings.ACCESS_CONTROL_COMMAND_FAILED_FORMAT,
                                            accessControlCommandType.Name,
                                            accessControlOperationableInstance.Name,
                                            Strings.ACCESS_CONTROL_COMMUNICATION_FAILED)
                                    }
                                };
                                EnvironmentManager.Instance.PostMessage(message);
                            }

                            // The caller's task completes with a non-executed result even when no
                            // notification is posted.
                            taskCompletionSource.SetResult(new AccessControlCommandResult(false,
                                Strings.ACCESS_CONTROL_COMMUNICATION_FAILED));
                        }
                        else
                        {
                            // When the aggregation holds neither a non-null result nor an exception
                            // for the server, the task completes with null.
                            taskCompletionSource.SetResult(null);
                        }
                    });
            }
            else {
                // Fills the outdated-configuration template with the system name and ProductName.
                // If SetApplicationValues was never called, ProductName is null and string.Format
                // inserts an empty string for it.
                var errorString =
                    string.Format(CultureInfo.CurrentCulture,
                        Strings.ACCESS_CONTROL_COMMAND_FAILED_DUE_TO_OUTDATED_CONFIGURATION_MESSAGE,
                        accessControlOperationableInstance.AccessControlSystemManager.Name, ProductName);

                // The specific reason is nested inside the general command-failed format, so the
                // notice names the command, the instance and the outdated system.
                if (showNotificationMessageOnError) {
                    var message = new Message(MessageId.SmartClient.SmartClientMessageCommand)
                    {
                        Data = new SmartClientMessageData
                        {
                            MessageId = new object(),
                            MessageType = SmartClientMessageDataType.Error,
                            Priority = SmartClientMessageDataPriority.Medium,
                            IsClosable = true,
                            Message = string.Format(CultureInfo.CurrentCulture,
                                Strings.ACCESS_CONTROL_COMMAND_FAILED_FORMAT,
                                accessControlCommandType.Name,
                                accessControlOperationableInstance.Name,
                                errorString)
                        }
                    };
                    EnvironmentManager.Instance.PostMessage(message);
                }

                taskCompletionSource.SetResult(new AccessControlCommandResult(false,
                    errorString));
            }

            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Searches every event server from the login info. Before Initialize, or after Close, it
        /// returns a completed null task.
        /// </summary>
        public Task<SearchEventsResult> SearchEventsAsync(Guid searchId, SearchGroup searchGroup, SearchOrders searchOrders, int page, int pageSize)
        {
            if (_accessControlLoginInfo == null)
                return Task.FromResult<SearchEventsResult>(null);
            else
                return SearchEventsAsync(_accessControlLoginInfo.EventServerIds,
                    searchId, searchGroup, searchOrders, page, pageSize);
        }
        
        /// <summary>
        /// SearchError is always false on this path. A timeout or communication exception from any
        /// server sets SearchTimeout instead, and events from the servers that answered are still
        /// returned.
        /// </summary>
        private Task<SearchEventsResult> SearchEventsAsync(IEnumerable<ServerId> servers, Guid searchId, SearchGroup searchGroup, SearchOrders searchOrders, int page, int pageSize)
        {
            var taskCompletionSource = new TaskCompletionSource<SearchEventsResult>();

            // The outdated-system exclusion is applied before the parameters are built, so the
            // search group sent to the servers already excludes those systems.
            searchGroup = AddConfigurationOutdatedFilter(searchGroup);
            var accessControlGetAccessControlEventsParams = new GetAccessControlEventsParams()
            {
                SearchId = searchId,
                SearchGroup = searchGroup,
                SearchOrders = searchOrders,
                Page = page,
                PageSize = pageSize
            };
        
            _accessControlAggregator.AggregateSyntheticGetAccessControlEventsAsync(servers, accessControlGetAccessControlEventsParams).ContinueWith(t => {
                bool searchTimeout = false;
                
                var accessControlEventLines = new List<AccessControlEventLine>();

                // Response can be null, or have a null Result, when no server answered; the event
                // list then stays empty.
                var getAccessControlEventsResp = t.Result.Response;
                if (getAccessControlEventsResp !=null && getAccessControlEventsResp.Result != null) {
                    accessControlEventLines.AddRange(getAccessControlEventsResp.Result);
                }
                
                // The loop stops at the first timeout or communication exception. Other exception
                // types leave SearchTimeout false.
                foreach (var exceptionResult in t.Result.AggregationResult.ExceptionResults) {
                    if (exceptionResult.Value is TimeoutException || exceptionResult.Value is CommunicationException) {
                        searchTimeout = true;
                        break;
                    }
                }

                taskCompletionSource.SetResult(new SearchEventsResult() { SearchId = searchId, SearchError = false, SearchTimeout = searchTimeout, AccessControlEvents = accessControlEventLines });
            });

            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Splits the event servers of the requested systems into those listed in EventServer33Ids,
        /// which receive the downtime search, and the rest, which receive the plain search. If one
        /// group is empty, the other search's task is returned directly; otherwise both run and
        /// their events are merged and re-sorted.
        /// </summary>
        public Task<SearchEventsResult> SearchEventsWithDowntimesAsync(Guid searchId, SearchGroup searchGroup, SearchOrders searchOrders, IEnumerable<Guid> systems,
            int page, int pageSize, DateTime startTime, DateTime endTime)
        {
            var hasAccessControlEventServersSupportingDowntimes = GetAccessControlSystemEventServers(systems);
            // Example: systems on servers A, B and C with EventServer33Ids {A, C} give supporting
            // {A, C} and not supporting {B}, so both searches run.
            var eventServersSupportingDowntimes =
                new HashSet<ServerId>(_accessControlLoginInfo.EventServer33Ids.Intersect(hasAccessControlEventServersSupportingDowntimes));
            var eventServersNotSupportingDowntimes =
                new HashSet<ServerId>(hasAccessControlEventServersSupportingDowntimes.Except(eventServersSupportingDowntimes));

            // When the requested systems map to no server at all, this branch is also taken, and
            // it runs with an empty server set.
            if (eventServersNotSupportingDowntimes.Count == 0) {
                return SearchEventsWithDowntimesAsync(eventServersSupportingDowntimes, searchId,
                    searchGroup, searchOrders,
                    systems, page, pageSize,
                    startTime, endTime);
            }

            if (eventServersSupportingDowntimes.Count == 0) {
                return SearchEventsAsync(eventServersNotSupportingDowntimes, searchId,
                    searchGroup, searchOrders,
                    page, pageSize);
            }

            var taskCompletionSource = new TaskCompletionSource<SearchEventsResult>();
            
            // The plain search is started immediately and runs alongside the downtime search.
            var task1 = SearchEventsAsync(eventServersNotSupportingDowntimes, searchId, searchGroup, searchOrders, page,
                pageSize);

            // Only systems whose server supports downtimes are passed to the downtime search, so
            // its Ids array never names a system that is handled by the plain search.
            var systemsOfEventServersSupportingDowntimes = new HashSet<Guid>();
            foreach (var systemId in systems) {
                var eventServer = GetAccessControlSystemEventServer(systemId);
                if (eventServer !=null && eventServersSupportingDowntimes.Contains(eventServer)) {
                    systemsOfEventServersSupportingDowntimes.Add(systemId);
                }
            }
            
            var task2 = SearchEventsWithDowntimesAsync(eventServersSupportingDowntimes, searchId, searchGroup, searchOrders, systemsOfEventServersSupportingDowntimes, page, pageSize,
                startTime, endTime);

            // task1 and task2 have completed when the continuation runs, so reading Result here
            // does not block.
            Task.WhenAll(new[] { task1, task2 }).ContinueWith(t => {
                var events = new List<AccessControlEventLine>();
                events.AddRange(task1.Result.AccessControlEvents);
                events.AddRange(task2.Result.AccessControlEvents);

                // The merged events are sorted again with the caller's orders, since each search
                // returned its own separately ordered list.
                IEnumerable<AccessControlEventLine> orderedEvents = AccessControlAggregator.AggregateOrderAccessControlEvents(events,
                    searchOrders);                

                // The plain search carries no downtime data, so DowntimeData comes only from
                // task2. The error and timeout flags are ORed across the two searches.
                taskCompletionSource.SetResult(new SearchEventsResult() { SearchId = searchId, SearchError = task1.Result.SearchError || task2.Result.SearchError, SearchTimeout = task1.Result.SearchTimeout || task2.Result.SearchTimeout, AccessControlEvents = orderedEvents, DowntimeData = task2.Result.DowntimeData});
            });

            return taskCompletionSource.Task;
        }
        
        /// <summary>
        /// Any timeout sets SearchTimeout, and SearchError is set only when there is no timeout but
        /// some other exception. Example: exceptions {Timeout, Communication} give timeout true and
        /// error false; {Communication} alone gives timeout false and error true.
        /// </summary>
        private Task<SearchEventsResult> SearchEventsWithDowntimesAsync(IEnumerable<ServerId> servers, Guid searchId, SearchGroup searchGroup, SearchOrders searchOrders, IEnumerable<Guid> systems,
            int page, int pageSize, DateTime startTime, DateTime endTime)
        {
            searchGroup = AddConfigurationOutdatedFilter(searchGroup);
            var taskCompletionSource = new TaskCompletionSource<SearchEventsResult>();

            var accessControlGetAccessControlEventsParams = new GetAccessControlEventsWithDowntimesParams()
            {
                SearchId = searchId,
                SearchGroup = searchGroup,
                SearchOrders = searchOrders,
                Page = page,
                PageSize = pageSize,
                Ids = systems.ToArray(),
                Start = startTime,
                End = endTime
            };

            _accessControlAggregator.AggregateSyntheticGetAccessControlEventsWithDowntimesAsync(servers, accessControlGetAccessControlEventsParams).ContinueWith(
                t => {
                    var accessControlEventLines = new List<AccessControlEventLine>();
                    var downtimeDataResults = new List<DowntimeData>();

                    var getAccessControlEventsResp = t.Result.Response;
                    if (getAccessControlEventsResp != null) {
                        if (getAccessControlEventsResp.Result != null) {
                            accessControlEventLines.AddRange(getAccessControlEventsResp.Result);
                        }

                        // Each downtime entry is converted with CreateDowntimeData, which adds the
                        // system name or the unknown-system text.
                        if (getAccessControlEventsResp.DowntimeData != null) {
                            foreach (var accessControlDowntimeData in getAccessControlEventsResp.DowntimeData) {
                                downtimeDataResults.Add(CreateDowntimeData(accessControlDowntimeData));
                            }
                        }
                    }

                    var searchTimeout = t.Result.AggregationResult.ExceptionResults.Any(exceptionResult => exceptionResult.Value is TimeoutException);
                    
                    var searchError = !searchTimeout &&
                                      t.Result.AggregationResult.ExceptionResults.Any(exceptionResult => !(exceptionResult.Value is TimeoutException));

                    taskCompletionSource.SetResult(new SearchEventsResult() { 
                        SearchId = searchId, 
                        SearchError = searchError, 
                        SearchTimeout = searchTimeout, 
                        AccessControlEvents = accessControlEventLines,
                        DowntimeData = downtimeDataResults
                    });
                });

            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Queries only the event servers of the given systems and reports progress per server.
        /// Example with pageSize 100: server A returns 100 events and B returns 37, so
        /// CompletedServers holds B plus every faulted server, FaultedServers holds only the
        /// faulted ones, and A still has another page.
        /// </summary>
        public async Task<SearchEventPageResult> SearchEventPageAsync(Guid searchId, SearchGroup searchGroup, SearchOrders searchOrders, IEnumerable<Guid> systems,
            int page, int pageSize)
        {
            searchGroup = AddConfigurationOutdatedFilter(searchGroup);
            // Unknown system ids are skipped, and systems that share a server produce one request
            // to it.
            var eventServers = GetAccessControlSystemEventServers(systems);
            var accessControlGetAccessControlEventPageParams = new GetAccessControlEventPageParams()
            {
                SearchId = searchId,
                SearchGroup = searchGroup,
                SearchOrders = searchOrders,
                Page = page,
                PageSize = pageSize
            };

            var aggregationResult = await _accessControlAggregator
                .AggregateGetAccessControlEventPageAsync(eventServers, accessControlGetAccessControlEventPageParams);

            var accessControlEventLines = new List<AccessControlEventLine>();
            var completedServers = new List<ServerId>();

            foreach (var keyValuePair in aggregationResult.ProperResults) {
                // Servers that return fewer than pageSize results will be done, no need to do a new search for this page
                // Servers that return aggregationResult.ExceptionResults we don't need to consider either, since we 
                // will remove these on the client side, using the data which has been returned 
                if (keyValuePair.Value.Result.Count() < pageSize) {
                    completedServers.Add(keyValuePair.Key);
                }

                // Events from every answering server are concatenated without sorting.
                accessControlEventLines.AddRange(keyValuePair.Value.Result);
            }
            // Faulted servers are listed both as faulted and as completed, so paging callers stop
            // asking them.
            completedServers.AddRange(aggregationResult.ExceptionResultSources);

            return new SearchEventPageResult
            {
                SearchId = searchId,
                FaultedServers = aggregationResult.ExceptionResultSources,
                CompletedServers = completedServers,
                AccessControlEvents = accessControlEventLines,
            };
        }

        /// <summary>
        /// Uses the same completion rule as SearchEventPageAsync. Downtime periods from every
        /// answering server are also converted by CreateDowntimeData and returned together.
        /// </summary>
        public async Task<SearchEventPageResult> SearchEventPageWithDowntimesAsync(Guid searchId,
            SearchGroup searchGroup, SearchOrders searchOrders, IEnumerable<Guid> systems, int page,
            int pageSize, DateTime startTime, DateTime endTime)
        {
            searchGroup = AddConfigurationOutdatedFilter(searchGroup);
            var eventServers = GetAccessControlSystemEventServers(systems);
            var accessControlGetAccessControlEventPageWithDowntimesParams = new GetAccessControlEventPageWithDowntimesParams()
            {
                SearchId = searchId,
                SearchGroup = searchGroup,
                SearchOrders = searchOrders,
                Page = page,
                PageSize = pageSize,
                Ids = systems.ToArray(),
                Start = startTime,
                End = endTime
            };

            var aggregationResult = await _accessControlAggregator.AggregateGetAccessControlEventPageWithDowntimesAsync(eventServers, accessControlGetAccessControlEventPageWithDowntimesParams);

            var accessControlEventLines = new List<AccessControlEventLine>();
            var downtimeDataResults = new List<DowntimeData>();
            var completedServers = new List<ServerId>();

            foreach (var keyValuePair in aggregationResult.ProperResults) {
                // Servers that return fewer than pageSize results will be done, no need to do a new search for this page
                // Servers that return aggregationResult.ExceptionResults we don't need to consider either, since we 
                // will remove these on the client side, using the data which has been returned 
                if (keyValuePair.Value.Result.Count() < pageSize) {
                    completedServers.Add(keyValuePair.Key);
                }
                
                var accessControlGetAccessControlEventPageWithDowntimesResp = keyValuePair.Value;

                // Result and DowntimeData are each checked for null before they are copied.
                if (accessControlGetAccessControlEventPageWithDowntimesResp.Result != null) {
                    accessControlEventLines.AddRange(accessControlGetAccessControlEventPageWithDowntimesResp.Result);
                }

                if (accessControlGetAccessControlEventPageWithDowntimesResp.DowntimeData != null) {
                    foreach (var accessControlDowntimeData in accessControlGetAccessControlEventPageWithDowntimesResp.DowntimeData) {
                        downtimeDataResults.Add(CreateDowntimeData(accessControlDowntimeData));
                    }
                }
            }
            completedServers.AddRange(aggregationResult.ExceptionResultSources);

            return new SearchEventPageResult() { 
                SearchId = searchId, 
                FaultedServers = aggregationResult.ExceptionResultSources, 
                CompletedServers = completedServers,
                AccessControlEvents = accessControlEventLines,
                DowntimeData = downtimeDataResults
            };
        }

        /// <summary>
        /// Page and PageSize are zero because only a count is requested. The total sums
        /// ProperResults, so a failed server adds nothing and appears in FaultedServers. Example:
        /// counts of 120 and 30, with a third server failing, give Count 150.
        /// </summary>
        public async Task<SearchEventCountResult> SearchEventCountAsync(Guid searchId, SearchGroup searchGroup, SearchOrders searchOrders, IEnumerable<Guid> systems)
        {
            searchGroup = AddConfigurationOutdatedFilter(searchGroup);
            var eventServers = GetAccessControlSystemEventServers(systems);
            var accessControlGetAccessControlEventCountParams = new GetAccessControlEventCountParams()
            {
                SearchId = searchId,
                SearchGroup = searchGroup,
                SearchOrders = searchOrders,
                Page = 0,
                PageSize = 0
            };

            var aggregationResult = await _accessControlAggregator
                .AggregateGetAccessControlEventCountAsync(eventServers, accessControlGetAccessControlEventCountParams);

            int count = 0;
            foreach (var keyValuePair in aggregationResult.ProperResults) {
                count += keyValuePair.Value.Result;
            }

            return new SearchEventCountResult
            {
                SearchId = searchId,
                FaultedServers = aggregationResult.ExceptionResultSources,
                Count = count,
            };
        }

        /// <summary>
        /// Searches credential holders on the system's single server. Unknown or outdated systems
        /// get a completed null task, as does a server that returned no result. PartialResult comes
        /// from the response and is false when the response object is null.
        /// </summary>
        public Task<SearchCredentialHoldersResult> SearchCredentialHoldersAsync(Guid accessControlSystemId, string searchString, int searchLimit)
        {
            var serverId = GetAccessControlSystem(accessControlSystemId, false)?.ServerId;
            if (serverId == null) {
                return Task.FromResult<SearchCredentialHoldersResult>(null);
            }

            var taskCompletionSource = new TaskCompletionSource<SearchCredentialHoldersResult>();
            
            var searchCredentialHoldersParams = new SearchCredentialHoldersParams
            {
                AccessControlSystemId = accessControlSystemId,
                SearchString = searchString,
                SearchLimit = searchLimit,
            };

            _accessControlAggregator.AggregateSearchCredentialHoldersAsync(new List<ServerId>() { serverId }, searchCredentialHoldersParams).ContinueWith(t =>
            {
                if (t.Result.HasResult(serverId))
                {
                    var credentialHolderSearchResults = new List<AccessControlCredentialHolderSearchResult>();
                    var searchCredentialHoldersResp = t.Result.GetResult(serverId);

                    // A null response, or null SearchResults, still produces a result with an
                    // empty list.
                    if (searchCredentialHoldersResp != null && searchCredentialHoldersResp.SearchResults != null)
                    {
                        credentialHolderSearchResults.AddRange(searchCredentialHoldersResp.SearchResults);
                    }

                    taskCompletionSource.SetResult(new SearchCredentialHoldersResult()
                    {
                        PartialResult = searchCredentialHoldersResp != null && searchCredentialHoldersResp.PartialResult,
                        CredentialHolders = credentialHolderSearchResults,
                    });
                }
                else
                {
                    taskCompletionSource.SetResult(null);
                }
            });

            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Commands are sorted by Order only when orderCommands is set. Select is deferred, so a
        /// new CommandViewModel is built each time the returned sequence is enumerated.
        /// </summary>
        public IEnumerable<ILabeledCommand> BuildAccessControlCommands(AccessControlOperationableInstance accessControlOperationableInstance,
            IEnumerable<AccessControlCommandType> accessControlCommandTypes, bool orderCommands, bool showNotificationMessageOnError,
            CommandExecutedHandler commandExecutedHandler)
        {
            if (orderCommands) {
                accessControlCommandTypes = accessControlCommandTypes.OrderBy(accessControlCommandType => accessControlCommandType.Order);
            }

            return accessControlCommandTypes
                .Select(
                    accessControlCommandType =>
                        new CommandViewModel(accessControlOperationableInstance, accessControlCommandType, false,
                            showNotificationMessageOnError, commandExecutedHandler));
        }

        public void SetApplicationValues(string productName, string accessControlDataPath)
        {
            ProductName = productName;
            AccessControlDataPath = accessControlDataPath;
        }

        public ILabeledCommand BuildAccessControlCommand(AccessControlOperationableInstance accessControlOperationableInstance,
            AccessControlCommandType accessControlCommandType,
            bool showSourceInName,
            bool showNotificationMessageOnError,
            CommandExecutedHandler commandExecutedHandler)
        {
            // Unlike BuildAccessControlCommands, the caller chooses showSourceInName here; that
            // method always passes false.
            return new CommandViewModel(accessControlOperationableInstance, accessControlCommandType, showSourceInName, showNotificationMessageOnError, commandExecutedHandler);
        }

        public IEnumerable<ILabeledCommand> BuildSystemCommands(IEnumerable<Item> triggerEvents, BaseEvent baseEvent)
        {
            // Deferred like BuildAccessControlCommands. Each trigger item becomes a
            // SystemCommandViewModel carrying its name, its FQID and the same base event.
            return triggerEvents.Select(t => new SystemCommandViewModel(t.Name, t.FQID, baseEvent));
        }

        private ISet<ServerId> GetAccessControlSystemEventServers(
            IEnumerable<Guid> systemIds)
        {
            return GetAccessControlSystemEventServers(systemIds, null);
        }

        /// <summary>
        /// Collects the distinct servers that host the given systems, skipping unknown ids. With
        /// minVersion set, a server whose reported event server version is lower is left out. The
        /// HashSet removes duplicates when several systems share a server.
        /// </summary>
        public ISet<ServerId> GetAccessControlSystemEventServers(
            IEnumerable<Guid> systemIds, Version minVersion)
        {
            var eventServers = new HashSet<ServerId>();
            foreach (var systemId in systemIds) {
                var accessControlSystemEventServer =
                    GetAccessControlSystemEventServer(systemId, minVersion);
                if (accessControlSystemEventServer != null) {
                    eventServers.Add(accessControlSystemEventServer);
                }
            }

            return eventServers;
        }
        
        /// <summary>
        /// Reverse lookup that returns the ids of registered systems, outdated ones included, whose
        /// server appears in eventServerIds. Contains scans that sequence once for each system.
        /// </summary>
        public IEnumerable<Guid> GetAccessControlSystemsOnServers(
            IEnumerable<ServerId> eventServerIds)
        {
            var systemIds = new List<Guid>();
            foreach (AccessControlSystem accessControlSystem in GetAccessControlSystems()) {
                if (eventServerIds.Contains(accessControlSystem.ServerId)) {
                    systemIds.Add(accessControlSystem.AccessControlSystemManager.Id);
                }
            }

            return systemIds;
        }

        public ServerId GetAccessControlSystemEventServer(Guid systemId)
        {
            return GetAccessControlSystemEventServer(systemId, null);
        }

        /// <summary>
        /// Returns the system's server, or null when the system is unknown or, with minVersion set,
        /// when the server's reported event server version is lower than minVersion.
        /// </summary>
        private ServerId GetAccessControlSystemEventServer(Guid systemId, Version minVersion)
        {
            var accessControlSystem = GetAccessControlSystem(systemId);
            if (accessControlSystem == null) {
                return null;
            }

            if (minVersion != null) {
                var eventServer = ServerReceiver.GetEventServerVersion2(accessControlSystem.ServerId);
                if (eventServer >= minVersion) {
                    return accessControlSystem.ServerId;
                }

                return null;
            }

            return accessControlSystem.ServerId;
        }

        private DowntimeData CreateDowntimeData(AccessControlDowntimeData acDowntimeData)
        {
            var acManager = GetAccessControlSystemManager(acDowntimeData.Id);
            // When the id is not registered, for example after Close, the unknown-system text is
            // used as the name.
            var acSystemName = acManager != null ? acManager.Name : Strings.UNKNOWN_SYSTEM;

            return new DowntimeData(acDowntimeData.Id, acSystemName, acDowntimeData.Start, acDowntimeData.End);
        }

        /// <summary>
        /// Get the filter necessary to filter around the systems with outdated configurations.
        /// </summary>
        /// <param name="searchGroup">The old filter</param>
        /// <returns>The new filter</returns>
        private SearchGroup AddConfigurationOutdatedFilter(SearchGroup searchGroup)
        {
            // Each outdated system adds the condition SystemId != id; these are ANDed together and
            // then ANDed with the caller's group. Example: outdated S1 and S2 with caller group G
            // give And(And(SystemId != S1, SystemId != S2), G). With no outdated system, the
            // caller's group is returned unchanged.
            var systemsOutdated = new List<SearchElement>();
            foreach (AccessControlSystem accessControlSystem in GetAccessControlSystems()) {
                if (accessControlSystem.ConfigurationOutdated) {
                    systemsOutdated.Add(new SearchElement
                    {
                        SearchOperator = SearchOperator.NotEquals,
                        SearchTarget = "SystemId",
                        SearchValue = accessControlSystem.AccessControlSystemManager.Id.ToString(),
                    });
                }
            }

            if (systemsOutdated.Any()) {
                var searchGroupOfSystemsOutdated = new SearchGroup
                {
                    GroupOperator = LogicalOperator.And,
                    SearchElements = systemsOutdated.ToArray(),
                };

                var filter = new SearchGroup
                {
                    GroupOperator = LogicalOperator.And,
                    SearchGroups = new[] { searchGroupOfSystemsOutdated, searchGroup },
                };

                return filter;
            }

            return searchGroup;
        }

        #region ManagementServer configuration update handling

        /// <summary>
        /// Actions that GetNecessaryActions derives from one configuration changed indication. The
        /// handler carries them out in list order.
        /// </summary>
        private enum ConfigurationChanges
        {
            AutoUpdateAssociatedCameras,

            AutoUpdateAccessRequestNotifications,

            /// <summary>
            /// Notify the user that updates are available and will be updated on restart.
            /// </summary>
            NotifyUserToLoginAgain,

            /// <summary>
            /// Notify the user that updates were received and are not require a new login.
            /// </summary>
            NotifyUser,

            /// <summary>
            /// Disable access to the access control system until the client performs a new login.
            /// </summary>
            DisableSystem,
        }

        /// <summary>
        /// Ignores messages that are not about an access control server. When the system is not
        /// registered here, only NotifyUserToLoginAgain can be chosen, and its text falls back to
        /// the unknown-system name.
        /// </summary>
        private object AccessControlConfigurationChangedIndicationHandler(Message message, FQID dest, FQID source)
        {
            if (message.RelatedFQID.Kind != AccessControlKind.AccessControlServerKind)
                return null;

            var accessControlSystem = GetAccessControlSystem(message.RelatedFQID.ObjectId);
            var actions = GetNecessaryActions(message, accessControlSystem != null);
            foreach (var action in actions) {
                switch (action) {
                    case ConfigurationChanges.AutoUpdateAssociatedCameras:
                        // Both update methods are async void and are not awaited, so the loop
                        // continues before the configuration fetch finishes.
                        UpdateAssociatedCamerasAsync(accessControlSystem);
                        break;
                    case ConfigurationChanges.AutoUpdateAccessRequestNotifications:
                        UpdateNotoficationCacheAsync(accessControlSystem);
                        break;
                    // DisableSystem and the update actions are chosen only when the system exists,
                    // so accessControlSystem is not null in these cases.
                    case ConfigurationChanges.DisableSystem:
                        MarkAccessControlSystemConfigurationAsOutdated(accessControlSystem);
                        break;
                    case ConfigurationChanges.NotifyUserToLoginAgain:
                        ShowNotification(string.Format(CultureInfo.CurrentCulture, Strings.ACCESS_CONTROL_NONBREAKING_SYSTEM_UPDATE,
                                accessControlSystem?.AccessControlSystemManager.Name ?? Strings.ACCESS_CONTROL_UNKNOWN_SYSTEM),
                            SmartClientMessageDataType.Warning, SmartClientMessageDataPriority.Medium, true);
                        break;
                    case ConfigurationChanges.NotifyUser:
                        ShowNotification(string.Format(CultureInfo.CurrentCulture, Strings.ACCESS_CONTROL_SYSTEM_UPDATE,
                                accessControlSystem?.AccessControlSystemManager.Name ?? Strings.ACCESS_CONTROL_UNKNOWN_SYSTEM),
                            SmartClientMessageDataType.Info, SmartClientMessageDataPriority.Medium, true);
                        break;
                }
            }

            return null;
        }

        /// <summary>
        /// Posts a Smart Client message. A fresh object is used as MessageId for each call.
        /// </summary>
        private static void ShowNotification(string text, SmartClientMessageDataType type, SmartClientMessageDataPriority priority, bool isClosable)
        {
            var message = new Message(MessageId.SmartClient.SmartClientMessageCommand)
            {
                Data = new SmartClientMessageData
                {
                    MessageId = new object(),
                    MessageType = type,
                    Priority = priority,
                    Message = text,
                    IsClosable = isClosable
                }
            };
            EnvironmentManager.Instance.PostMessage(message);
        }
        
        /// <summary>
        /// Unknown system: only the login-again notice, if needed. Known system that must be
        /// disabled when first checked with false: DisableSystem only. Otherwise either the
        /// login-again notice or any mix of notify, camera update and access request update,
        /// followed by a second disable check.
        /// </summary>
        private IEnumerable<ConfigurationChanges> GetNecessaryActions(Message message, bool systemExists)
        {
            // Reason "Created" marks a newly created system. The helper also receives the change
            // data, which is null when Data has another type.
            var isNewSystem = message.Reason == "Created";
            
            var details = new AccessControlChangedDetailsHelper(message.Data as AccessControlSystemConfigurationChangedData, isNewSystem);

            var actions = new List<ConfigurationChanges>();

            if (!systemExists) {
                if (details.HasToNotifyUserToLoginAgain()) {
                    actions.Add(ConfigurationChanges.NotifyUserToLoginAgain);
                }
            }
            else {
                if (details.HasToNotifyDisabledSystem(false)) {
                    actions.Add(ConfigurationChanges.DisableSystem);
                }
                else {
                    if (details.HasToNotifyUserToLoginAgain()) {
                        actions.Add(ConfigurationChanges.NotifyUserToLoginAgain);
                    }
                    else {
                        if (details.HasToNotifyUserNoLoginRequired()) {
                            actions.Add(ConfigurationChanges.NotifyUser);
                        }
                        
                        if (details.HasToNotifyCameraMappingUpdated()) {
                            actions.Add(ConfigurationChanges.AutoUpdateAssociatedCameras);
                        }

                        if (details.HasToNotifyUpdateAccessRequestNotification()) {
                            actions.Add(ConfigurationChanges.AutoUpdateAccessRequestNotifications);
                        }

                        // The argument is true only when none of the three checks above added an
                        // action.
                        if (details.HasToNotifyDisabledSystem(!actions.Any())) {
                            actions.Add(ConfigurationChanges.DisableSystem);
                        }
                    }
                }
            }

            return actions;
        }

        /// <summary>
        /// Sets IsConnected from the site that raised the event. On reconnect it builds
        /// invalidation entries with empty id arrays for each enabled system on that server; the
        /// two Process methods treat an empty array as invalidating the whole system. On disconnect
        /// only the flag changes.
        /// </summary>
        private void messageCommunication_ConnectionStateChangedEvent(object sender, EventArgs e)
        {
            MessageCommunication mc = (MessageCommunication)sender;
            IsConnected = mc.IsConnected;

            if (IsConnected) {
                //when re-connected, simulate state invalidated message
                var states = new List<StatesInvalidatedInfo>();
                var credentialHolders = new List<CredentialHoldersInvalidatedInfo>();
                foreach (AccessControlSystem accessControlSystem in GetAccessControlSystems()) {
                    if (accessControlSystem.AccessControlSystemManager.Enabled) {
                        // Systems are matched to the reconnected site by the Id of each ServerId,
                        // not by comparing the ServerId objects.
                        if (accessControlSystem.ServerId.Id == mc.ServerId.Id) {
                            var state = new StatesInvalidatedInfo();
                            state.AccessControlSystemId = accessControlSystem.AccessControlSystemManager.Id;
                            state.AccessControlOperationableInstanceIds = new Guid[] { };
                            states.Add(state);

                            var credentialHoler = new CredentialHoldersInvalidatedInfo();
                            credentialHoler.AccessControlSystemId = accessControlSystem.AccessControlSystemManager.Id;
                            credentialHoler.AccessControlCredentialHolderIds = new string[] { };
                            credentialHolders.Add(credentialHoler);
                        }
                    }
                }
                // Because the id arrays are empty, this clears each such system's state cache and
                // also cancels every pending state request, for every system.
                ProcessStatesInvalidated(states);
                ProcessCredentialHoldersInvalidated(credentialHolders);
            }
        }

        #region Access control system configuration outdated

        /// <summary>
        /// Acts only once per system and leaves systems already outdated or disabled alone. A
        /// marked system is skipped by lookups that exclude outdated systems, gets the
        /// outdated-configuration failure for commands, and is excluded from searches. Both of its
        /// caches are emptied, and whole-system invalidation events are raised.
        /// </summary>
        private void MarkAccessControlSystemConfigurationAsOutdated(AccessControlSystem accessControlSystem)
        {
            if (!accessControlSystem.ConfigurationOutdated && accessControlSystem.AccessControlSystemManager.Enabled) {
                accessControlSystem.ConfigurationOutdated = true;
                ShowNotification(string.Format(CultureInfo.CurrentCulture, Strings.ACCESS_CONTROL_CONFIGURATION_OUTDATED_MESSAGE,
                        accessControlSystem.AccessControlSystemManager.Name, ProductName),
                    SmartClientMessageDataType.Warning, SmartClientMessageDataPriority.Low, false);

                // The whole-system invalidation events carry empty arrays, as
                // ProcessStatesInvalidated uses when a server invalidates everything.
                accessControlSystem.StateCache.RemoveAllItems();
                AccessControlStatesInvalidated(this,
                    new AccessControlStatesInvalidatedEventArgs(accessControlSystem.AccessControlSystemManager,
                        new AccessControlOperationableInstance[] { }));

                accessControlSystem.CredentialHolderCache.RemoveAllItems();
                AccessControlCredentialHoldersInvalidated(this,
                    new AccessControlCredentialHoldersInvalidatedEventArgs(
                        accessControlSystem.AccessControlSystemManager, new string[] { }));
            }
        }

        /// <summary>
        /// async void, so exceptions from the fetch are not observable by the caller. The
        /// cameras-changed event is raised after the fetch even when the fetch failed or was
        /// skipped.
        /// </summary>
        private async void UpdateAssociatedCamerasAsync(AccessControlSystem accessControlSystem)
        {
            await UpdateAccessControlSystemConfigurationAsync(accessControlSystem);
            NotifyAssociatedCamerasChanged(accessControlSystem);
        }

        /// <summary>
        /// Only refreshes the configuration; no event follows.
        /// </summary>
        private async void UpdateNotoficationCacheAsync(AccessControlSystem accessControlSystem)
        {
            await UpdateAccessControlSystemConfigurationAsync(accessControlSystem);
        }

        /// <summary>
        /// Skipped for outdated or disabled systems. On success, the new serialized configuration
        /// replaces the stored one under the returned system key and the manager updates from it;
        /// otherwise an error notice is shown.
        /// </summary>
        private async Task UpdateAccessControlSystemConfigurationAsync(AccessControlSystem accessControlSystem)
        {
            if (accessControlSystem.ConfigurationOutdated || !accessControlSystem.AccessControlSystemManager.Enabled)
                return;

            var aggregationResult = await _accessControlAggregator.AggregateGetAccessControlSystemConfigurationAsync(new ServerId[] { accessControlSystem.ServerId }, new GetAccessControlSystemConfigurationParams() { AccessControlSystemId = accessControlSystem.AccessControlSystemManager.Id });

            if (aggregationResult.HasResult(accessControlSystem.ServerId)) {
                var result = aggregationResult.GetResult(accessControlSystem.ServerId);
                // Keeps the login info's copy consistent with the manager so that later reads of
                // SerializedAccessControlSystemConfigurationsDictionary see the refreshed
                // configuration.
                _accessControlLoginInfo.SerializedAccessControlSystemConfigurationsDictionary[result.AccessControlSystem] = result.SerializedConfiguration;
                accessControlSystem.AccessControlSystemManager.Update(result.SerializedConfiguration);
            }
            else {
                ShowNotification(
                    string.Format(CultureInfo.CurrentCulture, Strings.ACCESS_CONTROL_CONFIG_UPDATE_FAILED, accessControlSystem.AccessControlSystemManager.Name), 
                    SmartClientMessageDataType.Error, SmartClientMessageDataPriority.Medium, true);
            }
        }
        private void NotifyAssociatedCamerasChanged(AccessControlSystem accessControlSystem)
        {
            // The event is initialized with an empty handler, so this check matters only if every
            // handler, including the initial one, has been removed.
            if (AccessControlAssociatedCamerasChanged != null) {
                AccessControlAssociatedCamerasChanged(this, new AccessControlAssociatedCamerasChangedEventArgs(accessControlSystem.AccessControlSystemManager));
            }
        }

        /// <summary>
        /// Marks the system outdated only when the change is for the same personalized login user
        /// that this client logged in with.
        /// </summary>
        private object AccessControlPersonalizedConfigurationChangedIndicationHandler(Message message, FQID dest,
            FQID source)
        {
            var data = message.Data as PersonalizedConfigurationChangedData;
            if (data != null) {
                var accessControlSystem = GetAccessControlSystem(data.AccessControlSystemId);

                if (accessControlSystem != null && data.Username == accessControlSystem.PersonalizedLoginUsername) {
                    MarkAccessControlSystemConfigurationAsOutdated(accessControlSystem);
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the same username match as the personalized configuration handler; invalid
        /// credentials for this client's user mark the system outdated.
        /// </summary>
        private object AccessControlUserCredentialsInvalidIndicationHandler(Message message, FQID dest,
            FQID source)
        {
            var data = message.Data as UserCredentialsInvalidData;
            if (data != null) {
                var accessControlSystem = GetAccessControlSystem(data.AccessControlSystemId);

                if (accessControlSystem != null && data.Username == accessControlSystem.PersonalizedLoginUsername) {
                    MarkAccessControlSystemConfigurationAsOutdated(accessControlSystem);
                }
            }

            return null;
        }

        #endregion

        #region Access Control Events

        /// <summary>
        /// Raises AccessControlEventOccurred for each access control event whose system is
        /// registered and not outdated and whose event type, source and source type all resolve to
        /// known elements. Other events are dropped without notice. These element lookups search
        /// every system, outdated ones included.
        /// </summary>
        private object AccessControlEventsIndicationHandler(Message message, FQID dest, FQID source)
        {
            var data = message.Data as IEnumerable<BaseEvent>;
            if (data != null) {
                foreach (var baseEvent in data) {
                    AccessControlEvent accessControlEvent = baseEvent as AccessControlEvent;
                    if (accessControlEvent != null) {
                        AccessControlSystemManager accessControlSystemManager =
                            GetAccessControlSystem(accessControlEvent.AccessControlSystemId, false)
                                ?.AccessControlSystemManager;

                        if (accessControlSystemManager != null && GetAccessControlElement(accessControlEvent.AccessControlEventTypeId) != null
                                                               && GetAccessControlElement(accessControlEvent.AccessControlEventSourceId) != null && GetAccessControlElement(accessControlEvent.AccessControlEventSourceTypeId) != null) {
                            AccessControlEventOccurred?.Invoke(this, new AccessControlEventOccurredEventArgs(accessControlSystemManager, accessControlEvent));
                        }
                    }
                }
            }

            return null;
        }

        #endregion

        #region State

        /// <summary>
        /// For each change, resolves the instance in its system and merges the state by SeqNo. It
        /// then raises one batched AccessControlStatesChanged event and calls the per-instance
        /// subscribers, which run while _stateChangedSubscriptionLock is held.
        /// </summary>
        private object AccessControlStatesChangedIndicationHandler(Message message, FQID dest,
            FQID source)
        {
            var data = message.Data as StatesChangedData;
            if (data != null && data.StateChangedInfos != null) {
                var accessControlStateChanges = new Collection<AccessControlStateChange>();
                foreach (var stateChangedInfo in data.StateChangedInfos) {
                    // Changes for unknown or outdated systems, and for ids that are not
                    // operationable instances, are skipped.
                    var accessControlSystem = GetAccessControlSystem(stateChangedInfo.NewAccessControlState.AccessControlSystemId, false);
                    if (accessControlSystem != null) {
                        var accessControlOperationableInstance = 
                            accessControlSystem.AccessControlSystemManager.GetAccessControlElement(stateChangedInfo.NewAccessControlState.AccessControlOperationableInstanceId) as AccessControlOperationableInstance;

                        if (accessControlOperationableInstance != null) {
                            // The change carries the merged state, which is the cached one when
                            // the incoming SeqNo is older.
                            var updatedAcState = UpdateStateCacheIfRequired(accessControlSystem, accessControlOperationableInstance.Id, stateChangedInfo.NewAccessControlState);
                            accessControlStateChanges.Add(new AccessControlStateChange(accessControlOperationableInstance, updatedAcState));
                        }
                    }
                }

                // No event is raised when nothing in the message mapped to a known instance.
                if (accessControlStateChanges.Any()) {
                    AccessControlStatesChanged?.Invoke(this,
                        new AccessControlStatesChangedEventArgs(accessControlStateChanges));
                }

                foreach (var accessControlStateChange in accessControlStateChanges) {
                    lock (_stateChangedSubscriptionLock) {
                        if (_stateChangedSubscription.ContainsKey(accessControlStateChange.AccessControlOperationableInstance.Id)) {
                            foreach (var stateChangeReceiver in _stateChangedSubscription[accessControlStateChange.AccessControlOperationableInstance.Id]) {
                                stateChangeReceiver.StateChanged(accessControlStateChange);
                            }
                            continue;
                        }
                    }
                }
            }

            return null;
        }

        private object AccessControlStatesInvalidatedIndicationHandler(Message message, FQID dest,
            FQID source)
        {
            // Both the data and its info list must be present; otherwise the message is ignored.
            var data = message.Data as StatesInvalidatedData;
            if (data != null && data.StatesInvalidatedInfos != null) {
                ProcessStatesInvalidated(data.StatesInvalidatedInfos);
            }

            return null;
        }

        #endregion

        #region Card Holder

        /// <summary>
        /// Merges each holder for a registered, non-outdated system into its cache and raises one
        /// batched event. Keys are holder ids alone, so one message must not carry the same id
        /// twice, even for different systems, or Add throws.
        /// </summary>
        private object AccessControlCredentialHoldersChangedIndicationHandler(Message message, FQID dest, FQID source)
        {
            var data = message.Data as CredentialHoldersChangedData;
            if (data != null && data.AccessControlCredentialHolders != null) {
                var updatedCredentialHolders = new Dictionary<string, AccessControlCredentialHolder>();
                foreach (var newAccessControlCredentialHolder in data.AccessControlCredentialHolders) {
                    var accessControlSystem = GetAccessControlSystem(newAccessControlCredentialHolder.AccessControlSystemId, false);
                    if (accessControlSystem != null) {
                        // The merged holder may be the cached one when the incoming SeqNo is
                        // older, and it gets the placeholder picture if the stored holder has
                        // none.
                        var updatedAccessControlCredentialHolder =
                            UpdateCredentialHolderCacheIfRequired(accessControlSystem,
                                newAccessControlCredentialHolder
                                    .AccessControlCredentialHolderId,
                                newAccessControlCredentialHolder);

                        updatedCredentialHolders.Add(
                            updatedAccessControlCredentialHolder.AccessControlCredentialHolderId,
                            updatedAccessControlCredentialHolder);
                    }
                }

                if (updatedCredentialHolders.Any()) {
                    AccessControlCredentialHoldersChanged(this, new AccessControlCredentialHoldersChangedEventArgs(updatedCredentialHolders));
                }
            }

            return null;
        }

        private object AccessControlCredentialHoldersInvalidatedIndicationHandler(Message message, FQID dest, FQID source)
        {
            var data = message.Data as CredentialHoldersInvalidatedData;
            // The holders invalidated indication follows the same steps as the reconnect path,
            // through ProcessCredentialHoldersInvalidated.
            if (data != null && data.CredentialHoldersInvalidatedInfos != null) {
                ProcessCredentialHoldersInvalidated(data.CredentialHoldersInvalidatedInfos);
            }

            return null;
        }
        #endregion

        #region Access Request
        /// <summary>
        /// For each request on a registered, non-outdated system, looks for rules with the
        /// request's rule id whose first action is an AccessRequestRuleAction. An access control
        /// event must also resolve its type, source type and source within that same system, while
        /// other event kinds pass. Each match is raised and then offered as a notification.
        /// </summary>
        private object AccessControlAccessRequestedIndicationHandler(Message message, FQID dest,
            FQID source)
        {
            var data = message.Data as AccessRequestedData;
            if (data != null && data.AccessRequestedInfos != null) {
                foreach (AccessRequestedInfo accessRequestedInfo in data.AccessRequestedInfos) {
                    var accessControlSystemManager = GetAccessControlSystem(accessRequestedInfo.AccessControlSystemId, false)?.AccessControlSystemManager;
                    if (accessControlSystemManager != null) {
                        foreach (var accessControlRule in accessControlSystemManager.GetAccessControlRules()) {
                            if (accessControlRule.Id == accessRequestedInfo.AccessControlRuleId
                                && accessControlRule.RuleActions.Any()
                                && accessControlRule.RuleActions.First() is AccessRequestRuleAction) {
                                // Starts true, so events that are not AccessControlEvent instances
                                // skip the element checks and are accepted.
                                bool isValidAC = true;
                                AccessControlEvent accessControlEvent = accessRequestedInfo.Event as AccessControlEvent;
                                if (accessControlEvent != null) {
                                    if (accessControlSystemManager.GetAccessControlElement(accessControlEvent.AccessControlEventTypeId) == null
                                        || accessControlSystemManager.GetAccessControlElement(accessControlEvent.AccessControlEventSourceTypeId) == null
                                        || accessControlSystemManager.GetAccessControlElement(accessControlEvent.AccessControlEventSourceId) == null) {
                                        isValidAC = false;
                                    }
                                }
                                if (isValidAC) {
                                    AccessControlAccessRequested?.Invoke(this,
                                        new AccessControlAccessRequestedEventArgs(accessControlSystemManager,
                                            accessRequestedInfo.Event,
                                            accessControlRule.RuleActions.First() as AccessRequestRuleAction));
                                    // The event is raised even when notifications are off; only
                                    // the notification depends on the option.
                                    AddAccessRequest(accessControlRule, accessRequestedInfo);
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Adds a notification only when the access request option is Yes. The controller is
        /// resolved on each call and may be null.
        /// </summary>
        private void AddAccessRequest(AccessControlRule accessControlRule, AccessRequestedInfo accessRequestedInfo)
        {
            if (_isAccessRequestEnabled) {
                var notificationController = NotRecommendedIoCUtils.ResolveDependency<INotificationController>();
                if (notificationController != null) {
                    notificationController.AddNotification(new AccessRequestNotificationViewModel(this, accessControlRule, accessRequestedInfo, accessRequestedInfo.Event));
                }
            }
        }

        #endregion

        private void _optionManager_OptionsLoaded(object sender, EventArgs e)
        {
            UpdateAccessRequestEnabled();
        }

        private void _optionManager_OptionChanged(object sender, OptionChangedEventArgs e)
        {
            // Ignores changes to any other option.
            if (e.HasOptionChanged(AccessControlRequestOptionId)) {
                UpdateAccessRequestEnabled();
            }
        }

        /// <summary>
        /// Reads through a local copy because Close can set the field to null. The value is cast to
        /// OptionYesNo, and any value other than Yes disables access request notifications.
        /// </summary>
        private void UpdateAccessRequestEnabled()
        {
            var optionManager = _optionManager;
            if (optionManager != null) {
                _isAccessRequestEnabled = (OptionYesNo)optionManager.GetOptionValue(AccessControlRequestOptionId) == OptionYesNo.Yes;
            }
        }

        /// <summary>
        /// An entry with instance ids removes those that resolve to operationable instances from
        /// StateCache and cancels their pending requests. An entry with no ids clears the system's
        /// whole cache and cancels all pending state requests. Events are collected first and
        /// raised after every entry is processed.
        /// </summary>
        private void ProcessStatesInvalidated(IEnumerable<StatesInvalidatedInfo> statesInvalidatedInfos)
        {
            var accessControlStatesInvalidatedEventArgsList = new List<AccessControlStatesInvalidatedEventArgs>();
            foreach (var stateInvalidatedInfo in statesInvalidatedInfos) {
                var accessControlSystem = GetAccessControlSystem(stateInvalidatedInfo.AccessControlSystemId, false);
                if (accessControlSystem != null) {
                    if (stateInvalidatedInfo.AccessControlOperationableInstanceIds.Any()) {
                        var accessControlOperationableInstances = new List<AccessControlOperationableInstance>();
                        foreach (Guid accessControlOperationableInstanceId in stateInvalidatedInfo
                            .AccessControlOperationableInstanceIds) {
                            var accessControlOperationableInstance = accessControlSystem.AccessControlSystemManager
                                .GetAccessControlElement(accessControlOperationableInstanceId) as AccessControlOperationableInstance;
                            // Ids that do not resolve to an operationable instance are skipped and
                            // do not appear in the event.
                            if (accessControlOperationableInstance != null) {
                                accessControlSystem.StateCache.RemoveItem(accessControlOperationableInstanceId);
                                accessControlOperationableInstances.Add(accessControlOperationableInstance);
                            }
                        }

                        if (accessControlOperationableInstances.Any()) {
                            AbortOngoingStateRequests(accessControlOperationableInstances);
                            accessControlStatesInvalidatedEventArgsList.Add(
                                new AccessControlStatesInvalidatedEventArgs(
                                    accessControlSystem.AccessControlSystemManager,
                                    accessControlOperationableInstances));
                        }
                    }
                    else {
                        // Passing null cancels every pending state request in the dictionary, not
                        // only those of this system.
                        AbortOngoingStateRequests(null);
                        accessControlSystem.StateCache.RemoveAllItems();
                        accessControlStatesInvalidatedEventArgsList.Add(new AccessControlStatesInvalidatedEventArgs(
                            accessControlSystem.AccessControlSystemManager,
                            new AccessControlOperationableInstance[] { }));
                    }
                }
            }

            // We don't have to lock before the event because ProcessStatesInvalidated is only 
            // triggered by his own thread or by the wcf thread are never concurrent working
            foreach (var accessControlStatesInvalidatedEventArgs in
                accessControlStatesInvalidatedEventArgsList) {
                AccessControlStatesInvalidated(this, accessControlStatesInvalidatedEventArgs);
            }
        }

        /// <summary>
        /// Null means every pending request; otherwise only the listed instances. Waiters are taken
        /// out under the lock and cancelled after leaving it, so code awaiting those tasks sees
        /// TaskCanceledException.
        /// </summary>
        private void AbortOngoingStateRequests(IEnumerable<AccessControlOperationableInstance>
            operationableInstances)
        {
            List<List<TaskCompletionSource<AccessControlState>>> taskCompletionSources;
            lock (_accessControlStateTaskCompletionSourceDictionary) {

                if (operationableInstances == null) {
                    taskCompletionSources = _accessControlStateTaskCompletionSourceDictionary.Values.ToList();
                    _accessControlStateTaskCompletionSourceDictionary.Clear();
                }
                else {
                    taskCompletionSources = new List<List<TaskCompletionSource<AccessControlState>>>();
                    foreach (var instance in operationableInstances) {
                        if (_accessControlStateTaskCompletionSourceDictionary.TryGetValue(instance.Id, out var tasks)) {
                            taskCompletionSources.Add(tasks);
                            _accessControlStateTaskCompletionSourceDictionary.Remove(instance.Id);
                        }
                    }
                }
            }

            foreach (var tasks in taskCompletionSources.SelectMany(tasks => tasks)) {
                tasks.SetCanceled();
            }
        }

        /// <summary>
        /// Follows ProcessStatesInvalidated for credential holders. Listed ids are removed from the
        /// cache without checking that they are known, and an empty id list clears the system's
        /// whole credential holder cache.
        /// </summary>
        private void ProcessCredentialHoldersInvalidated(IEnumerable<CredentialHoldersInvalidatedInfo>
            credentialHoldersInvalidatedInfos)
        {
            var accessControlCredentialHoldersInvalidatedEventArgsList =
                new List<AccessControlCredentialHoldersInvalidatedEventArgs>();
            foreach (CredentialHoldersInvalidatedInfo credentialHoldersInvalidatedInfo in
                credentialHoldersInvalidatedInfos) {
                var accessControlSystem = GetAccessControlSystem(credentialHoldersInvalidatedInfo.AccessControlSystemId, false);
                if (accessControlSystem != null) {
                    if (credentialHoldersInvalidatedInfo.AccessControlCredentialHolderIds.Any()) {
                        var accessControlCredentialHoldersIds = new List<string>();
                        foreach (string accessControlCredentialHolderId in credentialHoldersInvalidatedInfo
                            .AccessControlCredentialHolderIds) {
                            accessControlSystem.CredentialHolderCache.RemoveItem(accessControlCredentialHolderId);
                            accessControlCredentialHoldersIds.Add(accessControlCredentialHolderId);
                        }

                        if (accessControlCredentialHoldersIds.Any()) {
                            accessControlCredentialHoldersInvalidatedEventArgsList.Add(
                                new AccessControlCredentialHoldersInvalidatedEventArgs(
                                    accessControlSystem.AccessControlSystemManager,
                                    accessControlCredentialHoldersIds));
                        }
                    } else {
                        accessControlSystem.CredentialHolderCache.RemoveAllItems();
                        accessControlCredentialHoldersInvalidatedEventArgsList.Add(
                            new AccessControlCredentialHoldersInvalidatedEventArgs(
                                accessControlSystem.AccessControlSystemManager,
                                new string[] { }));
                    }
                }
            }

            // We don't have to lock before the event because ProcessCredentialHoldersInvalidated is only 
            // triggered by his own thread or by the wcf thread are never concurrent working
            
            foreach (var accessControlCredentialHoldersInvalidatedEventArgs in accessControlCredentialHoldersInvalidatedEventArgsList) {
                AccessControlCredentialHoldersInvalidated(this, accessControlCredentialHoldersInvalidatedEventArgs);
            }
        }

        private AccessControlState UpdateStateCacheIfRequired(AccessControlSystem accessControlSystem, Guid accessControlOperationableInstanceId, AccessControlState newAccessControlState)
        {
            // GetItem here is the overload without a validity flag, so the SeqNo comparison uses
            // whatever entry is stored.
            var accessControlState = accessControlSystem.StateCache.GetItem(accessControlOperationableInstanceId);

            // If there is no current state or the seqNo is larger than the current state then update the current state
            if (accessControlState == null || newAccessControlState == null || accessControlState.SeqNo <= newAccessControlState.SeqNo) {
                accessControlSystem.StateCache.SetItem(accessControlOperationableInstanceId, newAccessControlState);
                return newAccessControlState;
            }
            // Return the latest state
            return accessControlState;
        }

        private AccessControlCredentialHolder UpdateCredentialHolderCacheIfRequired(AccessControlSystem accessControlSystem, 
            string accessControlCredentialHolderId,
            AccessControlCredentialHolder newAccessControlCredentialHolder)
        {
            var accessControlCredentialHolder = accessControlSystem.CredentialHolderCache.GetItem(accessControlCredentialHolderId);

            // If there is no current credential holder or the seqNo is larger than the current credential holder, update the current credential holder
            if (accessControlCredentialHolder == null || newAccessControlCredentialHolder == null || accessControlCredentialHolder.SeqNo <= newAccessControlCredentialHolder.SeqNo) {

                // A holder with a null or empty picture gets the shared placeholder array. This
                // changes the incoming object's PictureData before it is cached.
                if ((newAccessControlCredentialHolder != null) 
                    && (newAccessControlCredentialHolder.PictureData == null || newAccessControlCredentialHolder.PictureData.Length == 0)) {
                    newAccessControlCredentialHolder.PictureData = _fallbackCredentialHolderPictureData;
                }    
                
                accessControlSystem.CredentialHolderCache.SetItem(accessControlCredentialHolderId, newAccessControlCredentialHolder);
                return newAccessControlCredentialHolder;
            }
            // Return the latest credential holder
            return accessControlCredentialHolder;
        }

        private static IEnumerable<Item> GetAllSites()
        {
            // Get all sites connected to an ACS
            var sr = new ServerReceiver();
            // Servers are selected by having an event server of version 3.2 or later; Initialize
            // skips null items in the result.
            return sr.ServersWithEventServer(new Version(3, 2));
        }

        /// <summary>
        /// With includeOutdated true, any registered system is returned; false hides systems marked
        /// ConfigurationOutdated. Query and indication paths use false so that they ignore outdated
        /// systems.
        /// </summary>
        private AccessControlSystem GetAccessControlSystem(Guid id, bool includeOutdated = true)
        {
            AccessControlSystem accessControlSystem;

            lock (_accessControlSystemsLock) {
                if (_accessControlSystems.TryGetValue(id, out accessControlSystem)) {
                    if (includeOutdated || !accessControlSystem.ConfigurationOutdated) {
                        return accessControlSystem;
                    }
                }
            }

            return null;
        }

        private IEnumerable<AccessControlSystem> GetAccessControlSystems()
        {
            lock (_accessControlSystemsLock) {
                // Returns a copy taken under the lock, so callers can iterate without holding the
                // lock while Initialize or Close changes the dictionary.
                return _accessControlSystems.Values.ToList();
            }
        }
        #endregion
    }
}
