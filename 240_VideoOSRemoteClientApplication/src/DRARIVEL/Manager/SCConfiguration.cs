/*
 * Implements the platform `Configuration` contract for the client, with item queries forwarded to
 * a `ConfigurationAsync` built from the controller manager and answered only while the application
 * is logged on. `UserLoggedIn` must run first: it builds the login server id and `FQID`, registers
 * login settings for the master server and its error-free children, and subscribes to child-server
 * events that `UserLoggedOut` later unsubscribes. Option settings are read and written through a
 * newer options API when the server version allows, falling back to custom-setting calls on any
 * exception. Plug-in configuration XML is cached per server and per plug-in id, loaded from
 * offline files or from the server.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;

using VideoOS.Common.CommandApi;
using VideoOS.Platform;
using VideoOS.Platform.Common.OAuth;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.Platform.Login;
using VideoOS.Platform.OAuth;
using VideoOS.Platform.Proxy.ConfigApi;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers.OfflineConfiguration;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Managers.FileManagers;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;

using VideoOS.Common.Crypto;
using VideoOS.Common.Utilities.Cryptography;
using VideoOS.IdentityServer.Common.Handlers;
using VideoOS.Platform.Util;
using VideoOS.Shared.ServerAPI.Interface;
using VideoOS.WebService.Common;

namespace VideoOS.RemoteClient.Application.DRARIVEL.Manager
{
    // The namespace VideoOS.Configuration would hide the platform's Configuration class here.
    using Configuration = global::VideoOS.Platform.Configuration;
    using LoginSettings = global::VideoOS.Platform.Login.LoginSettings;

    /// <summary>
    /// Subclass of the platform `Configuration` whose overrides choose between a newer server API,
    /// an older one and the base class, depending on login state, server version and
    /// `IsDRARIVELItemSupported`.
    /// </summary>
    public class SCConfiguration : Configuration
    {
        /// <summary>
        /// Static so the static `SetLoginSettingsToken` can reach it; each constructor call
        /// overwrites it, so the most recently constructed instance's manager is the one used.
        /// </summary>
        internal static IControllerManager _controllerManager;
        /// <summary>
        /// Holds the algorithm configuration XML that `DecryptLicense` passes to `EncryptionHelper`
        /// when converting legacy license values.
        /// </summary>
        private static class Keys
        {
            public static string SymmetricAlgorithmConfigurationXml
            {
                get
                {
                    return "<?xml version=\"1.0\" encoding=\"utf-16\"?>\r\n                            <SymmetricAlgorithmConfiguration>\r\n                                <Algorithm>RC2</Algorithm>\r\n                                <Key>KEY_PLACEHOLDER</Key>\r\n                                <IV>IV_PLACEHOLDER</IV>\r\n                                <Compression>Deflate</Compression>\r\n                            </SymmetricAlgorithmConfiguration>";
                }
            }
        }

        /// <summary>
        /// `LicensePluginId` and `LicenseKind` hold the same GUID; `GetPluginConfiguration`
        /// compares against the first to decide when offline license data needs migrating.
        /// </summary>
        internal static Guid LicensePluginId = new Guid("E145597A-ECAF-40A1-99E6-14BB9D45A09E");
        internal static Guid LicenseKind = new Guid("E145597A-ECAF-40A1-99E6-14BB9D45A09E");

        // Licenses related constants based on DRARIVEL-1671
        internal static Guid LicensesObjectId = new Guid("B9AFA95A-652B-40A4-981B-F3C7D39BFFDC");
        /// <summary>
        /// Together with `LicensesObjectId`, these are the item ids that legacy license and
        /// registration entries are rewritten to by `UpdateLicenseConfiguration`.
        /// </summary>
        internal static Guid RegistrationsObjectId = new Guid("AD5EFDCE-3B21-47D5-A6A8-657E43A3E638");

        /// <summary>
        /// Legacy item ids looked up in `itemID` attributes of offline license configuration;
        /// `LegacyLicensesObjectId` has the same value as `LicensePluginId`.
        /// </summary>
        internal static Guid LegacyLicensesObjectId = new Guid("E145597A-ECAF-40A1-99E6-14BB9D45A09E");
        internal static Guid LegacyRegistrationsObjectId = new Guid("E125597A-ECAF-40A1-99E6-24BB9D45A09E");

        /// <summary>
        /// Set by `UserLoggedIn`; used as the default server in the item-configuration overloads
        /// that take no server, and as the id `RemovePlatformLoginSettings` refuses to remove.
        /// </summary>
        private ServerId _serverId;
        /// <summary>
        /// Server-level `FQID` whose `UserContext` carries this configuration and collects every
        /// login settings object created by `CreateLoginSettings`.
        /// </summary>
        private FQID _fqid;

        /// <summary>
        /// Two-level cache: outer key is a server's `Id`, inner key a plug-in definition id, value
        /// the loaded configuration document. Access goes through `lock` on this object, and
        /// `UserLoggedOut` replaces it with an empty dictionary.
        /// </summary>
        private Dictionary<Guid, Dictionary<Guid, XmlDocument>> _pluginCommonConfiguration = new Dictionary<Guid, Dictionary<Guid, XmlDocument>>();

        /// <summary>
        /// Rejects a null manager via `NullCheck`, stores it in the static field and creates the
        /// `ConfigurationAsync` that serves all item lookups.
        /// </summary>
        public SCConfiguration([NotNull]IControllerManager controllerManager)
        {
            controllerManager.NullCheck(nameof(controllerManager));
            _controllerManager = controllerManager;
            ConfigurationAsync = new ConfigurationAsync(_controllerManager);
        }

        /// <summary>
        /// The server id depends on the mode. In offline mode it is built from the data directory,
        /// with the type chosen by whether the project file name ends in `INI`, case-insensitive.
        /// Online it is built from the server URL's scheme, host and port, and in both cases the
        /// master server id is the instance.
        /// </summary>
        internal void UserLoggedIn()
        {
            var systemInformation = _controllerManager.ApplicationController.SystemInformation;
            var instance = systemInformation.ServerConfiguration.MasterServerId;
            if (EnvironmentManager.Instance.SmartClientInOfflineMode)
            {
                // The cast assumes the file manager is a `FileManagerOffline` whenever offline
                // mode is set; otherwise it throws `InvalidCastException`.
                bool isLegacyProject = ((FileManagerOffline) _controllerManager.ApplicationController.FileManager).ProjectFileName.EndsWith("INI", StringComparison.OrdinalIgnoreCase);
                if(isLegacyProject)
                    _serverId = new ServerId("PQZ", _controllerManager.ApplicationController.OfflineManager.DataDirectory, 0, instance);
                else
                    _serverId = new ServerId("BLK", _controllerManager.ApplicationController.OfflineManager.DataDirectory, 0, instance);
            }
            else
            {
                var serverUri = _controllerManager.ServerCommandController.ServerUrl;
                _serverId = new ServerId("XPCO", serverUri.Scheme, serverUri.DnsSafeHost, serverUri.Port, instance);
            }

            // `_fqid` must be assigned before the login settings are added, because the
            // child-server handlers subscribed below read `_fqid.ServerId.UserContext`.
            _fqid = new FQID(_serverId, FolderType.SystemDefined, Kind.Server);
            // The context points back at this instance and starts with a null credential cache;
            // credentials are attached per server through the login settings added next.
            _fqid.ServerId.UserContext = new UserContext
            {
                Configuration = this,
                ClientType = "SmartClient",
                CredentialCache = null
            };

            // Registers login settings for the master server and, online, recursively for its
            // error-free children, then gives `ConfigurationAsync` the login server id.
            var masterServerInfo = _controllerManager.ServerCommandController.MasterServerInfo;
            AddPlatformLoginSettings(masterServerInfo, _fqid.ServerId.UserContext);
            ConfigurationAsync.LoginServerId = _serverId;

            // These handlers keep login settings in step with child servers joining or leaving
            // while logged in; `UserLoggedOut` detaches them.
            _controllerManager.ServerCommandController.ChildServerAdded += ServerCommandController_ChildServerAdded;
            _controllerManager.ServerCommandController.ChildServerRemoved += ServerCommandController_ChildServerRemoved;
            // REST caching of the configuration API is switched off for the whole process once the
            // user is logged in.
            ConfigurationApiManager.EnableRestApiCaching = false;
        }

        /// <summary>
        /// Undoes `UserLoggedIn`: detaches the child-server handlers, drops every cached login
        /// setting and plug-in configuration, reloads the activated license and refreshes the base
        /// configuration.
        /// </summary>
        internal void UserLoggedOut()
        {
            _controllerManager.ServerCommandController.ChildServerAdded -= ServerCommandController_ChildServerAdded;
            _controllerManager.ServerCommandController.ChildServerRemoved -= ServerCommandController_ChildServerRemoved;

            LoginSettingsCache.Clear();
            // A fresh dictionary is assigned instead of clearing the old one, so the
            // `RefreshConfiguration` call below iterates an empty cache.
            _pluginCommonConfiguration = new Dictionary<Guid, Dictionary<Guid, XmlDocument>>();
            EnvironmentManager.Instance.LicenseManager.ReloadActivatedLicense();
            RefreshConfiguration(Guid.Empty);
        }

        /// <summary>
        /// Set once in the constructor; every item query below forwards to it.
        /// </summary>
        internal ConfigurationAsync ConfigurationAsync { get; }
        public override FQID ServerFQID => _fqid;

        public override string ServerName => "";

        /// <summary>
        /// Both hierarchies from the top level are returned while logged on; otherwise an empty
        /// list, never null.
        /// </summary>
        public override List<Item> GetItems()
        {
            if(EnvironmentManager.Instance.ApplicationLoggedOn)
                return ConfigurationAsync.BuildTopLevelItems(ItemHierarchy.Both, Guid.Empty);
            return new List<Item>();
        }

        public override List<Item> GetItems(ItemHierarchy itemHierarchy)
        {
            if (EnvironmentManager.Instance.ApplicationLoggedOn)
            {
                return ConfigurationAsync.BuildTopLevelItems(itemHierarchy, Guid.Empty);
            }

            return new List<Item>();
        }

        /// <summary>
        /// When logged out the handler is never invoked, so callers receive no callback at all
        /// rather than an empty result.
        /// </summary>
        public override void GetItemsAsync(AsyncItemsHandler handler, Control control, object callerReference)
        {
            if (EnvironmentManager.Instance.ApplicationLoggedOn)
                ConfigurationAsync.RequestAsyncItems(handler, control, callerReference);
        }

        /// <summary>
        /// Returns null for a missing `FQID` or server id before the login check, and null again
        /// when logged out.
        /// </summary>
        public override Item GetItem(FQID fqid)
        {
            if (fqid == null || fqid.ServerId == null) return null;

            if (EnvironmentManager.Instance.ApplicationLoggedOn)
                return ConfigurationAsync.LookupItem(fqid);
            return null;
        }

        public override void GetItemAsync(FQID fqid, AsyncItemHandler handler, Control control, object callerReference)
        {
            if (EnvironmentManager.Instance.ApplicationLoggedOn)
                ConfigurationAsync.RequestAsyncLookupItem(fqid, handler, control, callerReference);
        }

        /// <summary>
        /// Device kinds (camera, input event, output, metadata, microphone, speaker, trigger event)
        /// are resolved by object id and kind alone. Any other kind is looked up through an `FQID`
        /// on the master site with no parent and `FolderType.No`.
        /// </summary>
        public override Item GetItem(Guid objectId, Guid kind)
        {
            if (!EnvironmentManager.Instance.ApplicationLoggedOn)
                return null;
            if (kind == Kind.Camera || kind == Kind.InputEvent || kind == Kind.Output ||
                kind == Kind.Metadata || kind == Kind.Microphone || kind == Kind.Speaker || kind == Kind.TriggerEvent)
                return ConfigurationAsync.GetItem(objectId, kind);
            else
            {
                FQID fqid = new FQID(EnvironmentManager.Instance.MasterSite.ServerId, Guid.Empty, objectId, FolderType.No, kind);
                return ConfigurationAsync.LookupItem(fqid);
            }
        }

        /// <summary>
        /// Same split as the overload above, but the given server id is used only for non-device
        /// kinds; device kinds ignore it and go through `ConfigurationAsync.GetItem`.
        /// </summary>
        public override Item GetItem(ServerId serverId, Guid objectId, Guid kind)
        {
            if (!EnvironmentManager.Instance.ApplicationLoggedOn)
                return null;
            if (kind == Kind.Camera || kind == Kind.InputEvent || kind == Kind.Output ||
                kind == Kind.Metadata || kind == Kind.Microphone || kind == Kind.Speaker ||
                kind == Kind.TriggerEvent)
                return ConfigurationAsync.GetItem(objectId, kind);
            else
            {
                FQID fqid = new FQID(serverId, Guid.Empty, objectId, FolderType.No, kind);
                return ConfigurationAsync.LookupItem(fqid);
            }
        }

        /// <summary>
        /// Defaults to the user-defined hierarchy; the overload below lets the caller choose it.
        /// Both return an empty list when logged out.
        /// </summary>
        public override List<Item> GetItemsByKind(Guid kind)
        {
            if (!EnvironmentManager.Instance.ApplicationLoggedOn)
                return new List<Item>();

            return ConfigurationAsync.GetAllOfKind(ItemHierarchy.UserDefined, kind);
        }

        public override List<Item> GetItemsByKind(Guid kind, ItemHierarchy itemHierarchy)
        {
            if (!EnvironmentManager.Instance.ApplicationLoggedOn)
                return new List<Item>();

            return ConfigurationAsync.GetAllOfKind(itemHierarchy, kind);
        }

        /// <summary>
        /// Returns the first child of the stored settings XML, or null when logged out, when
        /// nothing is stored, or when both APIs fail.
        /// </summary>
        public override XmlNode GetOptionsConfiguration(Guid configId, bool userPrivate)
        {
            if (!EnvironmentManager.Instance.ApplicationLoggedOn)
                return null;
            // On servers at 23.3 or later the DRARIVEL options API is tried first. Any exception it
            // throws drops through to the custom-setting API below, so the result still comes back
            // from the older path.
            if(IsServerVersionAtOrAfter(23,3))
            {
                try
                {
                    // Reads from the master site's server. A null result from this API returns
                    // null immediately, without trying the custom-setting API.
                    var mgr = new DRARIVELKindFolder(EnvironmentManager.Instance.MasterSite.ServerId);
                    var drarivelOptionsProperties = mgr.GetDrarivelOptionProperties(configId, userPrivate);
                    if (drarivelOptionsProperties is null)
                        return null;
                    var doc = new XmlDocument();
                    doc.LoadXml(drarivelOptionsProperties.PropertiesXml);
                    // `FirstChild` of a freshly loaded document is its root element unless the
                    // stored text begins with an XML declaration, in which case the declaration
                    // node is returned.
                    return doc.FirstChild;
                }
                catch (Exception ex)
                {
                    EnvironmentManager.Instance.Log(false, nameof(GetOptionsConfiguration), "Getting via DRARIVELOptions failed, will try via old API. " + ex.Message);
                    //DRARIVEL options API failed, use old API again
                }
            }
            // Older path: private settings are read per user, the rest globally. Each async call
            // runs on the thread pool and is waited with `.Result`, so this method blocks its
            // caller until the server answers.
            try
            {
                XmlNode resultXml = null;
                CustomSetting custom = null;
                if (userPrivate)
                {
                    custom = Task.Run(async () =>
                    {
                        var result = await _controllerManager.ServerCommandController.GetCustomSettingDataUser2Async(configId, CancellationToken.None, true);
                        return result;
                    }).Result;					
                }
                else
                {
                    custom = Task.Run(async () =>
                    {
                        var result = await _controllerManager.ServerCommandController.GetCustomSettingDataGlobal2Async(configId, CancellationToken.None);
                        return result;
                    }).Result;					
                }
                // A null custom setting means nothing is stored for this id, and null is returned.
                if (custom != null)
                {
                    XmlDocument doc = new XmlDocument();
                    doc.LoadXml(custom.CustomSettingData.CustomSettingDataXml.OuterXml);
                    resultXml = doc.FirstChild;
                }
                return resultXml;
            }
            catch (AggregateException e)
            {
                // `.Result` wraps failures in `AggregateException`, so the inner exception is
                // passed on to the handler.
                EnvironmentManager.Instance.ExceptionHandler("GetConfiguration:", e.InnerException);
                return null;
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.ExceptionHandler("GetConfiguration:", e);
                return null;
            }
        }

        /// <summary>
        /// Stores the node as the settings XML for `configId`, per user or globally. On servers at
        /// 23.3 or later the options API is tried first, and any exception there drops through to
        /// the custom-setting API.
        /// </summary>
        public override void SaveOptionsConfiguration(Guid configId, bool userPrivate, XmlNode xmlNode)
        {
            if (IsServerVersionAtOrAfter(23, 3))
            {
                try
                {
                    // When the caller passes a document whose first child is an XML declaration,
                    // the second child, normally the root element, is stored instead.
                    if (xmlNode.ChildNodes[0] is XmlDeclaration)
                        xmlNode = xmlNode.ChildNodes[1];

                    var mgr = new DRARIVELKindFolder(EnvironmentManager.Instance.MasterSite.ServerId);
                    // Read-modify-write: the existing record is fetched so its `DataVersion` can
                    // be carried forward.
                    var existingOptionsConfig = mgr.GetDrarivelOptionProperties(configId, userPrivate);
                    // With no stored record, a new one starts at `DataVersion` 0 with empty XML;
                    // the change check below then raises it to 1 on the first save.
                    if (existingOptionsConfig is null)
                    {
                        existingOptionsConfig = new DRARIVELOptionProperties
                        {
                            DataVersion = 0,
                            OptionId = configId,
                            PropertiesXml = "",
                        };
                    }

                    // The write is skipped when the XML text is unchanged, so saving the same
                    // settings twice neither bumps the version nor calls the server.
                    if (existingOptionsConfig.PropertiesXml != xmlNode.OuterXml)
                    {
                        existingOptionsConfig.PropertiesXml = xmlNode.OuterXml;
                        ++existingOptionsConfig.DataVersion;
                        mgr.SetDrarivelOptionProperties(existingOptionsConfig, userPrivate);
                    }

                    return;
                }
                catch (Exception ex)
                {
                    EnvironmentManager.Instance.Log(false, nameof(SaveOptionsConfiguration), "Saving via DRARIVELOptions failed, will try via old API. " + ex.Message);
                    //DRARIVEL options API failed, use old API again
                }
            }

            // Older path, reached on servers before 23.3 or after the newer API threw. It strips a
            // leading declaration the same way, then blocks on each async call through the thread
            // pool.
            try
            {
                if (xmlNode.ChildNodes[0] is XmlDeclaration)
                    xmlNode = xmlNode.ChildNodes[1];
                CustomSetting existing = null;
                CustomSettingData data = null;
                if (userPrivate)
                {
                    existing = Task.Run(async () =>
                    {
                        var result = await  _controllerManager.ServerCommandController.GetCustomSettingDataUser2Async(configId, CancellationToken.None, true);
                        return result;
                    }).Result;					
                }
                else
                {
                    existing = Task.Run(async () =>
                    {
                        var result = await _controllerManager.ServerCommandController.GetCustomSettingDataGlobal2Async(configId, CancellationToken.None);
                        return result;
                    }).Result;					
                }
                // Versioning mirrors the newer path: a new record starts at 1, while an existing
                // one keeps its data object and increments its version. For example, a stored
                // version 4 is written back as 5.
                if (existing == null)
                {
                    data = new CustomSettingData();
                    data.CustomSettingDataXml = xmlNode;
                    data.DataVersion = 1;
                }
                else
                {
                    data = existing.CustomSettingData;
                    data.CustomSettingDataXml = xmlNode;
                    data.DataVersion++;
                }
                // The boolean result of the set call is not examined; only an exception reaches
                // the handlers below.
                if (userPrivate)
                {
                    Task.Run(async () =>
                    {
                        var result= await _controllerManager.ServerCommandController.SetCustomSettingDataUser2Async(configId, data,
                            true, CancellationToken.None, true);
                        return result;
                    }).Wait();
                }
                else
                {
                    Task.Run(async () =>
                    {
                        var result = await _controllerManager.ServerCommandController.SetCustomSettingDataGlobal2Async(configId, data,
                            true, CancellationToken.None);
                        return result;
                    }).Wait();
                }
            }
            catch (AggregateException e)
            {
                EnvironmentManager.Instance.ExceptionHandler("SetConfiguration:", e.InnerException);
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.ExceptionHandler("SetConfiguration:", e);
            }
        }

        /// <summary>
        /// After the base refresh, the given plug-in id is removed from every server's inner cache,
        /// so the next `GetPluginConfiguration` for it reloads. The outer dictionary is unchanged,
        /// so removing inside the loop is allowed.
        /// </summary>
        public override void RefreshConfiguration(Guid platformDefinitionId)
        {
            base.RefreshConfiguration(platformDefinitionId);

            lock (_pluginCommonConfiguration)
            {
                foreach (var pluginId in _pluginCommonConfiguration.Keys)
                    _pluginCommonConfiguration[pluginId].Remove(platformDefinitionId);
            }
        }

        /// <summary>
        /// Returns the `/PlatformConfiguration` element of the plug-in's cached configuration
        /// document for a server, loading it on first use. Falls back to an empty initial document
        /// when nothing could be loaded, and returns null only when an exception is caught.
        /// </summary>
        internal XmlNode GetPluginConfiguration(ServerId serverId, Guid platformDefinitionId)
        {
            try
            {
                bool found = false;
                // First lock: only checks for the entry and makes sure the server's inner
                // dictionary exists, so the code below can index it without a key check.
                lock (_pluginCommonConfiguration)
                {
                    if (_pluginCommonConfiguration.ContainsKey(serverId.Id))
                    {
                        found = _pluginCommonConfiguration[serverId.Id].ContainsKey(platformDefinitionId);
                    }
                    else
                    {
                        _pluginCommonConfiguration.Add(serverId.Id, new Dictionary<Guid, XmlDocument>());
                        // not found
                    }
                }

                // Double-checked load. The key is tested again under a second lock because another
                // thread may have loaded the entry between the two locks, and `Add` would throw on
                // a duplicate key.
                if (!found)
                {
                    lock (_pluginCommonConfiguration)
                    {
                        if (!_pluginCommonConfiguration[serverId.Id].ContainsKey(platformDefinitionId)) //Other threads might beat past the !found check before locking
                        {
                            // Loading happens while the lock is held, so concurrent callers for
                            // any server or plug-in wait for this file read or server call.
                            if (EnvironmentManager.Instance.SmartClientInOfflineMode)
                            {
                                var customSettingsFolder = Path.Combine(_controllerManager.ApplicationController.OfflineManager.DataDirectory, "CustomSettings");//Controllers/OfflineConfiguration/SCOfflinePluginConfiguration.cs also uses "CustomSettings"
                                // In offline mode the data comes from the `CustomSettings` folder
                                // under the offline data directory. A null document is cached
                                // as-is and replaced by the initial XML further down.
                                XmlDocument offlineConfigurationXml = SCOfflinePluginConfiguration.Read(platformDefinitionId, customSettingsFolder);
                                // Only the license plug-in's offline data is migrated from legacy
                                // item ids and encoded values before being cached.
                                if (platformDefinitionId == LicensePluginId)
                                {
                                    EnsureLicenseConfigurationIsFipsCompatible(offlineConfigurationXml);
                                }
                                _pluginCommonConfiguration[serverId.Id].Add(platformDefinitionId, offlineConfigurationXml);
                            }
                            else
                            {
                                CustomSetting result = null;

                                // Online, servers reported as 20.3 or any version from 21 build
                                // the configuration from configuration-API kinds; others read the
                                // global custom setting. `IsServerFipsCompatible` throws when the
                                // version is unresolved, and the general catch below then logs and
                                // returns null.
                                if (IsServerFipsCompatible())
                                {
                                    result = CreateCustomSettingUsingConfigApi(serverId, platformDefinitionId);
                                }
                                else
                                {
                                    result = Task.Run(async () =>
                                    {
                                        var customSetting =
                                            await _controllerManager.ServerCommandController
                                                .GetCustomSettingDataGlobal2Async(serverId.Id, platformDefinitionId, CancellationToken.None);
                                        return customSetting;
                                    }).Result;
                                }

                                // A null result leaves no entry, so the block below caches the
                                // initial XML for this plug-in instead.
                                if (result != null)
                                {
                                    XmlDocument doc = new XmlDocument();
                                    doc.LoadXml(result.CustomSettingData.CustomSettingDataXml.OuterXml);
                                    _pluginCommonConfiguration[serverId.Id].Add(platformDefinitionId, doc);
                                }
                            }
                        }
                    }
                }

                // The final read happens under the lock. If no document was loaded, an empty
                // `<PlatformConfiguration ID="..."><Configurations /></PlatformConfiguration>` is
                // created and cached, so later calls reuse it instead of retrying the load.
                XmlDocument pluginConfigurationXml = null;
                var pluginCache = _pluginCommonConfiguration;
                lock (pluginCache)
                {
                    // This read happens under the lock, after the entry has been loaded or found.
                    if (pluginCache.ContainsKey(serverId.Id))
                    {
                        if (pluginCache[serverId.Id].ContainsKey(platformDefinitionId))
                            pluginConfigurationXml = pluginCache[serverId.Id][platformDefinitionId];
                    }

                    if (pluginConfigurationXml == null)
                    {
                        pluginConfigurationXml = new XmlDocument();
                        pluginConfigurationXml.LoadXml(CreateInitialXml(platformDefinitionId));
                        // The inner dictionary for `serverId.Id` exists here because the first
                        // lock created it when missing.
                        pluginCache[serverId.Id][platformDefinitionId] = pluginConfigurationXml;
                    }
                }

                // Absolute XPath from the document root; offline or server documents with a
                // different root element give null here.
                XmlNode resultNode = pluginConfigurationXml.SelectSingleNode("/PlatformConfiguration");

                return resultNode;
            }
            catch (AggregateException e)
            {
                // Failures from the blocked async server call arrive wrapped, so the inner message
                // is logged; both catches make the caller see null.
                EnvironmentManager.Instance.Log(true, "GetPluginConfiguration", e.InnerException.Message);
                return null;
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.Log(true, "GetPluginConfiguration", e.Message);
                return null;
            }
        }

        /// <summary>
        /// Builds a CustomSetting from the DRARIVEL kinds of a plug-in through the configuration API. It
        /// returns null when the plug-in has no kinds, so the caller falls back to the initial XML.
        /// </summary>
        private CustomSetting CreateCustomSettingUsingConfigApi(ServerId serverId, Guid platformDefinitionId)
        {
            //Pseudo approach inspired by ConfigurationItems.DRARIVELItem.GetCustomSettingData (just without its hard coded custom implementation as it's tailored for server configuration dialogs)
            var drarivelKinds = new List<DRARIVELKind>();
            // The string form is compared case-insensitively with each kind's `PluginId` below, so
            // GUID letter case does not matter.
            var platformId = platformDefinitionId.ToString();

            var kindFolder = new DRARIVELKindFolder(serverId);
            var kinds = kindFolder.DRARIVELKinds;

            const string PLUGIN_KIND_ID = "E145597A-ECAF-40A1-99E6-14BB9D45A09E";
            // For the license plug-in id, a kind for that id on this server is appended to the
            // fetched list before filtering.
            if (platformDefinitionId == new Guid(PLUGIN_KIND_ID))
                kinds.Add(new DRARIVELKind(serverId, platformDefinitionId));

            foreach (DRARIVELKind drarivel in kinds)
                if (string.Compare(drarivel.PluginId, platformId, true, CultureInfo.InvariantCulture) == 0)
                    drarivelKinds.Add(drarivel);
            // The first check can never succeed because the list is created above; in practice
            // this returns null only when no kind matched the plug-in id.
            if (drarivelKinds is null || !drarivelKinds.Any())
                return null;

            // The result is built inside a fresh initial document, so the returned node is its
            // `/PlatformConfiguration` element.
            var doc = new XmlDocument();
            doc.LoadXml(CreateInitialXml(platformDefinitionId));
            var resultNode = doc.SelectSingleNode("/PlatformConfiguration");

            int maxDataVersion = 0;
            var maxChangedTime = DateTime.MinValue;
            foreach (var drarivel in drarivelKinds)
            {
                // Kinds whose `KindType` property is anything other than `ITEM` are skipped, so
                // they add neither items nor a data version.
                if (drarivel.GetProperty("KindType") != "ITEM")
                    continue;//Only concerned with settings, not folders themselves

                var dataVersionProperty = drarivel.GetProperty("DataVersion");
                int dataVersion = 0;
                // The highest parseable `DataVersion` wins. For example, values "3", "7" and "abc"
                // give 7; if none parse, it stays 0.
                if (int.TryParse(dataVersionProperty, out dataVersion))
                {
                    if (dataVersion > maxDataVersion)
                        maxDataVersion = dataVersion;
                }

                // The kind's configuration path supplies the item kind id. The base implementation
                // is called directly, so the override here, which reads the plug-in cache, is not
                // re-entered.
                var settings = base.GetItemConfigurations(serverId, platformDefinitionId, null, new Guid(new ConfigurationItemPath(drarivel.Path).Id));
                foreach (var item in settings)
                    ConfigurationUtil.SaveItemConfiguration(resultNode, null, item);
            }

            // The caller only reads `CustomSettingDataXml.OuterXml`, and that serialization is
            // reloaded into the cache.
            var result = new CustomSetting
            {
                CustomSettingData = new CustomSettingData
                {
                    CustomSettingDataXml = resultNode,
                    DataVersion = maxDataVersion,
                },
            };
            return result;
        }

        /// <summary>
        /// Offline license data migration: an entry whose `itemID` is the legacy license id gets
        /// rewritten to `LicensesObjectId` with its `licenses` value decoded. Registrations get the
        /// same treatment with their own ids. Each rewrite runs only when its legacy element is
        /// present, and a null document skips both.
        /// </summary>
        private void EnsureLicenseConfigurationIsFipsCompatible(XmlDocument pluginConfiguration)
        {
            // Check if we have old license structure 
            var licenseChild = pluginConfiguration?.SelectSingleNode($"//Configurations/*[@itemID='{LegacyLicensesObjectId}']");
            if (licenseChild != null)
                UpdateLicenseConfiguration(pluginConfiguration, "licenses", LegacyLicensesObjectId, LicensesObjectId.ToString());

            // Check if we have old registration structure 
            var registrationChild = pluginConfiguration?.SelectSingleNode($"//Configurations/*[@itemID='{LegacyRegistrationsObjectId}']");
            if (registrationChild != null)
                UpdateLicenseConfiguration(pluginConfiguration, "registrations", LegacyRegistrationsObjectId, 
                    RegistrationsObjectId.ToString());
        }

        /// <summary>
        /// All four lookups locate the element by its old `itemID`, which is why that attribute is
        /// rewritten last; changing it earlier would make the following lookups return null.
        /// </summary>
        private static void UpdateLicenseConfiguration(XmlDocument pluginConfiguration, string propertyName, Guid itemIdToFind, string itemIdToUpdate)
        {
            // 1. Update id
            var idNode = pluginConfiguration.SelectSingleNode($"//Configurations/*[@itemID='{itemIdToFind}']/Id");
            idNode.InnerText = itemIdToUpdate;

            // 2. Update FQID value
            var fqidObjectIdNode = pluginConfiguration.SelectSingleNode($"//Configurations/*[@itemID='{itemIdToFind}']/FQID/ObjectId");
            fqidObjectIdNode.InnerText = itemIdToUpdate;

            // 3. Update property
            var propertyNode = pluginConfiguration.SelectSingleNode($"//Configurations/*[@itemID='{itemIdToFind}']/properties/property[@name='{propertyName}']");
            // The stored `value` attribute is replaced with its decrypted text, so the migrated
            // entry holds the license data in plain form.
            propertyNode.Attributes["value"].Value = DecryptLicense(propertyNode.Attributes["value"].Value);

            // 4. Update XML element itemID
            var nodeToFix = pluginConfiguration.SelectSingleNode($"//Configurations/*[@itemID='{itemIdToFind}']");
            // Once this runs, the legacy lookup in `EnsureLicenseConfigurationIsFipsCompatible` no
            // longer matches the element.
            nodeToFix.Attributes["itemID"].Value = itemIdToUpdate;
        }

        /// <summary>
        /// Base64-decodes the stored value and decrypts it with a helper configured from `Keys`.
        /// </summary>
        private static string DecryptLicense(string encrypted)
        {
            string result = "";
            try
            {
                var encryptionHelper = new EncryptionHelper(Keys.SymmetricAlgorithmConfigurationXml);
                var previousVersionDecodedData = Convert.FromBase64String(encrypted);
                result = encryptionHelper.DecryptStringData(previousVersionDecodedData);
            }
            catch (Exception exception) when (exception is InvalidOperationException || exception is CryptographicException)
            {
                // Decryption or configuration failures are rethrown as `NotSupportedException`,
                // carrying the caught exception's inner exception rather than the exception
                // itself. Invalid Base64 raises `FormatException`, which is not caught here.
                throw new NotSupportedException("Error while decrypting license info.", exception.InnerException);
            }

            return result;
        }

        /// <summary>
        /// Reads the current site's product version from the login settings cache. Throws
        /// `DRARIVELException` when there are no settings, when either part does not parse, or when
        /// the version is 0.0.
        /// </summary>
        private static bool IsServerFipsCompatible()
        {
            var loginSettings = LoginSettingsCache.GetLoginSettings(EnvironmentManager.Instance.CurrentSite.ServerId);
            int major = 0;
            int minor = 0;

            if (loginSettings == null || !int.TryParse(loginSettings.ServerProductInfo.MajorVersion, out major) ||
                !int.TryParse(loginSettings.ServerProductInfo.MinorVersion, out minor) || (major == 0 && minor == 0))
            {
                throw new DRARIVELException("Could not resolve server version.");
            }

            // `&&` binds tighter than `||`, so this means 20.3 exactly, or any major from 21. For
            // example, 20.3 gives true, 20.4 false and 21.0 true.
            return major == 20 && minor == 3 || major >= 21;
        }

        /// <summary>
        /// Same version lookup as above, but an unresolved version returns false instead of
        /// throwing, so callers fall back to the older API.
        /// </summary>
        private static bool IsServerVersionAtOrAfter(int major, int minor)
        {
            var loginSettings = LoginSettingsCache.GetLoginSettings(EnvironmentManager.Instance.CurrentSite.ServerId);

            int majorActual = 0;
            int minorActual = 0;
            if (loginSettings == null || 
                !int.TryParse(loginSettings.ServerProductInfo.MajorVersion, out majorActual) ||
                !int.TryParse(loginSettings.ServerProductInfo.MinorVersion, out minorActual) || 
                (majorActual == 0 && minorActual == 0))
            {
                return false;
            }

            // Compares major first, then minor. With a 23.3 threshold, 23.2 gives false, 23.3 true
            // and 24.0 true.
            return majorActual > major || (majorActual == major && minorActual >= minor);
        }

        /// <summary>
        /// Builds the empty document used as a fallback and as the base for configuration-API
        /// results, with the plug-in id as the root's `ID` attribute.
        /// </summary>
        private string CreateInitialXml(Guid platformDefinitionId)
        {
            return "<PlatformConfiguration ID=\"" + platformDefinitionId.ToString() + "\"><Configurations /></PlatformConfiguration>";
        }

        /// <summary>
        /// Uses the login server id saved by `UserLoggedIn`.
        /// </summary>
        public override List<Item> GetItemConfigurations(Guid pluginDefinitionId, Item parentItem, Guid itemKind)
        {
            return GetItemConfigurations(_serverId, pluginDefinitionId, parentItem, itemKind);
        }

        /// <summary>
        /// When the base reports `IsDRARIVELItemSupported`, the base handles the request. Otherwise
        /// items are deserialized from the cached plug-in XML, and null is returned when an
        /// exception is caught, including when the plug-in node itself is null.
        /// </summary>
        public override List<Item> GetItemConfigurations(ServerId serverId, Guid platformDefinitionId, Item parentItem, Guid kind)
        {
            if (IsDRARIVELItemSupported)
                return base.GetItemConfigurations(serverId, platformDefinitionId, parentItem, kind);
            try
            {
                List<Item> configurationItems = new List<Item>();
                XmlNode pluginConfigurationXml = GetPluginConfiguration(serverId, platformDefinitionId);

                // Items sit under `Configurations` in elements named `GUID` followed by the kind's
                // standard GUID text, relative to the `PlatformConfiguration` node.
                XmlNodeList itemConfigurationsData = pluginConfigurationXml.SelectNodes("Configurations/GUID" + kind.ToString());

                if (itemConfigurationsData != null)
                {
                    foreach (XmlNode node in itemConfigurationsData)
                    {
                        Item item = ConfigurationUtil.DeserializeItem(node);
                        if (parentItem == null)
                            configurationItems.Add(item);
                        else
                        {
                            // With a parent given, an item is kept when its `ParentId` equals
                            // either the parent's object id or the parent's server id.
                            if (item.FQID.ParentId == parentItem.FQID.ObjectId || item.FQID.ParentId == parentItem.FQID.ServerId.Id)
                                configurationItems.Add(item);
                        }
                    }
                }
                return configurationItems;
            }
            catch (Exception exception)
            {
                EnvironmentManager.Instance.ExceptionHandler("GetConfigurationForItemType", exception);
                return null;
            }
        }

        public override Item GetItemConfiguration(Guid pluginDefinitionId, Guid itemKind, Guid objectId)
        {
            if (IsDRARIVELItemSupported)
                return base.GetItemConfiguration(pluginDefinitionId, itemKind, objectId);
            return GetItemConfiguration(pluginDefinitionId, itemKind, objectId, _serverId);
        }

        public override Item GetItemConfiguration(ServerId serverId, Guid pluginDefinitionId, Guid itemKind, Guid objectId)
        {
            if (IsDRARIVELItemSupported)
                return base.GetItemConfiguration(serverId, pluginDefinitionId, itemKind, objectId);
            return GetItemConfiguration(pluginDefinitionId, itemKind, objectId, serverId);
        }

        /// <summary>
        /// Finds one item element by kind-derived name and `itemID` attribute within the cached
        /// plug-in XML. When the plug-in node is null, null is passed on to `DeserializeItem`.
        /// </summary>
        private Item GetItemConfiguration(Guid pluginDefinitionId, Guid itemKind, Guid objectId, ServerId serverId)
        {
            XmlNode pluginConfigurationXml = GetPluginConfiguration(serverId, pluginDefinitionId);

            XmlNode itemConfigurationXml =
                pluginConfigurationXml?.SelectSingleNode("Configurations/GUID" + itemKind.ToString() + "[@itemID=\"" + objectId.ToString() + "\"]");

            return ConfigurationUtil.DeserializeItem(itemConfigurationXml);
        }

        /// <summary>
        /// Deleting is delegated to the base class when `IsDRARIVELItemSupported` is true;
        /// otherwise it throws `NotImplementedException`, as `SaveItemConfiguration` below does.
        /// </summary>
        public override void DeleteItemConfiguration(Guid platformDefinitionId, Item item)
        {
            if (IsDRARIVELItemSupported)
            {
                base.DeleteItemConfiguration(platformDefinitionId, item);
                return;
            }
            throw new NotImplementedException();
        }

        public override void SaveItemConfiguration(Guid pluginDefinitionId, Item item)
        {
            if (IsDRARIVELItemSupported)
            {
                base.SaveItemConfiguration(pluginDefinitionId, item);
                return;
            }
            throw new NotImplementedException();
        }

        /// <summary>
        /// Reads the service registrations for the server from the cached system information and
        /// maps them through the private overload.
        /// </summary>
        public override List<ServiceURIInfo> GetRegisteredServiceUriInfo(ServerId serverId)
        {
            IEnumerable<ServiceRegistration> serviceRegistrations = _controllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetServiceRegistrations(serverId.Id);
            return GetRegisteredServiceUriInfo(serviceRegistrations);
        }

        /// <summary>
        /// Returns an empty list when system information is null; the other overload has no such
        /// check.
        /// </summary>
        public override List<ServiceURIInfo> GetRegisteredServiceUriInfo(Guid serviceType, ServerId serverId)
        {
            List<ServiceURIInfo> serviceUrisResult = new List<ServiceURIInfo>();

            ISystemInformation systemInformation = _controllerManager.ApplicationController.SystemInformation;

            if (systemInformation == null)
            {
                return new List<ServiceURIInfo>();
            }

            IEnumerable<ServiceRegistration> services = systemInformation.ServerConfiguration.GetServiceRegistrations(serverId.Id, serviceType);
            return GetRegisteredServiceUriInfo(services);
        }

        /// <summary>
        /// Copies each registration field for field into a `ServiceURIInfo`, keeping the order of
        /// the registrations.
        /// </summary>
        private List<ServiceURIInfo> GetRegisteredServiceUriInfo(IEnumerable<ServiceRegistration> serviceRegistrations)
        {
            return serviceRegistrations.Select(s => new ServiceURIInfo
            {
                Description = s.Description,
                Instance = s.Instance,
                Name = s.Name,
                Trusted = s.Trusted,
                Type = s.Type,
                UriArray = s.URIs,
                ServiceData = s.ServiceData
            }).ToList();
        }

        /// <summary>
        /// Registering and unregistering service URIs is not offered by this configuration; both
        /// methods throw `NotSupportedException`.
        /// </summary>
        public override void RegisterServiceUri(Guid serviceId, ServerId serverId, Guid instance, Uri uri, string name, string description, string customData)
        {
            throw new NotSupportedException();
        }

        public override void UnRegisterServiceUri(ServerId serverId, Guid instance)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Re-runs the login-settings registration for a server through the logged-in user context,
        /// so `UserLoggedIn` must have set `_fqid` first.
        /// </summary>
        internal void UpdatePlatformLoginSettings(IServerInfo serverInfo)
        {
            AddPlatformLoginSettings(serverInfo, _fqid.ServerId.UserContext);
        }

        /// <summary>
        /// Creates login settings for one server, adds them to the process-wide
        /// `LoginSettingsCache` and to the user context, then returns them.
        /// </summary>
        private static LoginSettings CreateLoginSettings(IServerInfo serverInfo, Uri uri, string serverType, UserContext userContext)
        {
            CredentialCache credentialsCache = new CredentialCache();
            // For the `External` login type the credential cache stays empty; any other type
            // registers the current network credential for this URI under that type name.
            if (EnvironmentManager.Instance.LoginAuthType != "External")
            {
                credentialsCache.Add(uri, EnvironmentManager.Instance.LoginAuthType,
                    EnvironmentManager.Instance.LoginNetworkCredential);
            }

            DrarivelTokenCacheInternal tokenCacheInternal = null;
            // This reaches the controller manager through `Application.ControllerManager`, not the
            // static field; a null token cache leaves the wrapper null.
            ITokenCache tokenCache = Application.ControllerManager.ServerCommandController.GetIdentityTokenCache(serverInfo.Id);
			
            if (tokenCache != null)
            {
                tokenCacheInternal = new DrarivelTokenCacheInternal(tokenCache);
            }

            bool externalAuthType = false;
            IClientCredentials clientCred = Application.ControllerManager.ServerCommandController.GetCredentials(serverInfo.Id);
            // `externalAuthType` is true only when client credentials exist and use legacy Windows
            // authentication.
            if (clientCred != null && clientCred.ServerAuthentication == ServerAuthentication.LegacyWindows)
            {
                externalAuthType = true;
            }

            LoginSettings loginSettings = new LoginSettings(uri, credentialsCache, tokenCacheInternal, 
                serverInfo.Id, serverInfo.Name, serverType, externalAuthType);
            LoginSettingsCache.AddLoginSettings(loginSettings);

            userContext.AddLoginSettings(loginSettings);

            return loginSettings;
        }

        /// <summary>
        /// Offline, new settings with a placeholder URI are created on every call. Online, cached
        /// settings for the server are reused when present and created from its URI otherwise. In
        /// both cases the current login token is then stored on them.
        /// </summary>
        private void AddPlatformLoginSettings(IServerInfo serverInfo, UserContext userContext)
        {
            if (EnvironmentManager.Instance.SmartClientInOfflineMode)
            {
                // We have no URI in offline mode but need the LoginSettings instance anyway.
                // Any valid URI will do since we are not making ordinary HTTP requests over it.
                var loginSettings = CreateLoginSettings(serverInfo, new Uri("http://localhost"), "XPCO", userContext);
                SetLoginSettingsToken(loginSettings, serverInfo);
            }
            else
            {
                // Reusing the cached entry means a repeated call, such as from
                // `UpdatePlatformLoginSettings`, refreshes only the token and does not add a
                // second entry to the cache or the user context.
                var loginSettings = LoginSettingsCache.GetLoginSettings(serverInfo.Id);
                if (loginSettings == null)
                {
                    loginSettings = CreateLoginSettings(serverInfo, serverInfo.Uri, "XPCO", userContext);
                }
                SetLoginSettingsToken(loginSettings, serverInfo);
                // Child servers are handled only online and only when the server lists `Slaves`;
                // recursion reaches grandchildren through the same method.
                if (serverInfo.Slaves != null)
                {
                    AddPlatformLoginSettingsForChildren(serverInfo, userContext);
                }
            }
        }

        /// <summary>
        /// Overwrites the token with the one the server command controller currently holds for this
        /// server id.
        /// </summary>
        private static void SetLoginSettingsToken(LoginSettings loginSettings, IServerInfo serverInfo)
        {
            loginSettings.Token = _controllerManager.ServerCommandController.GetLoginToken(serverInfo.Id);
        }

        private void AddPlatformLoginSettingsForChildren(IServerInfo serverInfo, UserContext userContext)
        {
            // Children reporting any error are skipped, so they get no login settings.
            foreach (var childServerInfo in serverInfo.Slaves.Where(x => x.Error == ServerInfo.ErrorTypes.NoError))
            {
                AddPlatformLoginSettings(childServerInfo, userContext);
            }
        }

        /// <summary>
        /// Removes a child server's cached login settings. The login server's own id is ignored, so
        /// the master's settings survive a removal event for it.
        /// </summary>
        private void RemovePlatformLoginSettings(Guid serverId)
        {
            if (serverId == _serverId.Id)
                return;
            var loginSettings = LoginSettingsCache.GetLoginSettings(serverId);
            if (loginSettings != null)
            {
                LoginSettingsCache.RemoveLoginSettings(loginSettings);
            }
        }

        /// <summary>
        /// Raised by the server command controller while logged in; `UserLoggedIn` subscribes it
        /// and `UserLoggedOut` unsubscribes it.
        /// </summary>
        private void ServerCommandController_ChildServerRemoved(object sender, ServerIdEventArgs e)
        {
            // Must be on GUI thread
            RemovePlatformLoginSettings(e.ServerId);
        }

        /// <summary>
        /// Registers login settings for the new child and, recursively, its own error-free
        /// children, using the logged-in user context.
        /// </summary>
        private void ServerCommandController_ChildServerAdded(object sender, ServerInfoEventArgs e)
        {
            // Must be on GUI thread
            AddPlatformLoginSettings(e.ServerInfo, _fqid.ServerId.UserContext);
        }
    }
}
