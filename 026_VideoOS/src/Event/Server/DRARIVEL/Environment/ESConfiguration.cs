/*
 * Serves platform configuration to the event server. Item lookups come from an
 * ESConfigurationAsync built over the ItemRepository. Plugin item configurations live as one XML
 * document per plugin definition id, cached in a hashtable alongside a data version. Those
 * documents are read from and written to global custom settings through the corporate event server
 * packet handler's status session, which only works when the local server id has server type
 * "XPCO" and that session is connected. Each save bumps the plugin's data version, pushes the
 * whole document, then records the new version under a kind-keyed entry in the ConfigServiceId
 * document and pushes that too.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Xml;
using JetBrains.Annotations;
using Microsoft.Extensions.Logging;
using VideoOS.Event.Server.Communication;
using VideoOS.Event.Server.Utils;
using VideoOS.EventServer.Common.Cache;
using VideoOS.EventServer.Common.Domain;
using VideoOS.EventServer.Common.Domain.Registration;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Infrastructure.Communication;
using VideoOS.EventServer.Common.Infrastructure.Communication.Data;
using VideoOS.Platform;
using VideoOS.Platform.Proxy.ConfigApi;
using VideoOS.Platform.Util;
using VideoOS.WebService.Common.ServerCommandService;
using System.Windows.Forms;

namespace VideoOS.Event.Server.DRARIVEL.Environment
{
    using Log = VideoOS.EventServer.Common.Infrastructure.Logging.Log;
    using Configuration = VideoOS.Platform.Configuration;
    /// <summary>
    /// Configuration implementation to be used by the Event Server
    /// </summary>
    public class EsConfiguration : Configuration
    {
        /// <summary>
        /// Derived from _fqid, so neither value touches the server FQID provider until first use;
        /// the constructor itself never calls it.
        /// </summary>
        private readonly Lazy<ServerId> _serverId;
        private readonly Lazy<FQID> _fqid;
        private readonly ESConfigurationAsync _configurationAsync;
        /// <summary>
        /// GetItemConfigurationDataVersion looks this kind id up directly as a cache key, instead
        /// of mapping it through PluginManager to a plugin definition id.
        /// </summary>
        private static readonly Guid LicenseId = Guid.Parse("E145597A-ECAF-40A1-99E6-14BB9D45A09E");

        /// <summary>
        /// Keys the plugin document that holds one entry per item kind with its latest data
        /// version; RefreshConfiguration never clears the whole cache when asked to refresh this
        /// id.
        /// </summary>
        private readonly Guid ConfigServiceId = Guid.Parse("7BA35BDA-87DA-4D9B-9403-A1EDAE42DAA8");
        /// <summary>
        /// Kind used for the entries in the ConfigServiceId document, so their elements are named
        /// "GUID" followed by this value.
        /// </summary>
        private static Guid _configServiceKind = Guid.Parse("E05DDF5B-EB39-41F3-A0EF-420277AB6C39");

        private readonly IPacketHandlerProvider _packetHandlerProvider;
        private readonly IRegisteredServicesHandler _registeredServicesHandler;
        private readonly IServerFqidProvider _serverFqidProvider;
        private readonly ILogger _logger;

        /// <summary>
        /// Only packetHandlerProvider is null-checked; the other dependencies are stored as given
        /// and fail later on use if null.
        /// </summary>
        public EsConfiguration(IServerFqidProvider serverFqidProvider, string name,
            IPacketHandlerProvider packetHandlerProvider, ItemRepository itemStatus, ILogger logger, IRegisteredServicesHandler registeredServicesHandler)
        {
            _configurationAsync = new ESConfigurationAsync(itemStatus);
            _registeredServicesHandler = registeredServicesHandler;
            _serverFqidProvider = serverFqidProvider;
            // Lazy defers the provider call to the first read of ServerFQID or _serverId; with the
            // default Lazy mode the factory runs once even under concurrent first access.
            _fqid = new Lazy<FQID>(() =>
            {
                return _serverFqidProvider.GetServerFqid();
            });
            _serverId = new Lazy<ServerId>(() =>
            {
                return _fqid.Value.ServerId;
            });

            ServerName = name;

            _packetHandlerProvider = packetHandlerProvider ?? throw new ArgumentNullException(nameof(packetHandlerProvider));
            _logger = logger;
            // This is a static setting, so it turns off REST API caching in
            // ConfigurationApiManager for the whole process, not just this instance.
            ConfigurationApiManager.EnableRestApiCaching = false;
        }

        /// <summary>
        /// Gates both GetItems overloads; the other lookup methods ignore it and always query
        /// _configurationAsync.
        /// </summary>
        internal bool Initialized { get; set; }

        public override FQID ServerFQID
        {
            get
            {
                return _fqid.Value;
            }
        }

        public override string ServerName { get; }

        /// <summary>
        /// Before Initialized is true this returns an empty list rather than null, so callers
        /// cannot tell "not ready" from "no items" except through the log line.
        /// </summary>
        public override List<Item> GetItems()
        {
            if (Initialized == false)
            {
                _logger.LogInformation("EsConfiguration.GetItems invoked before initialization ends.");
                return new List<Item>();
            }

            return _configurationAsync.BuildTopLevelItems();
        }

        /// <summary>
        /// Same initialization gate as the parameterless overload, then defers to the base
        /// hierarchy lookup.
        /// </summary>
        public override List<Item> GetItems(ItemHierarchy itemHierarchy)
        {
            if (Initialized == false)
            {
                _logger.LogInformation("EsConfiguration.GetItems invoked before initialization ends.");
                return new List<Item>();
            }

            return base.GetItems(itemHierarchy);
        }

        /// <summary>
        /// Forwards the caller's handler, Control and reference unchanged; unlike GetItems there is
        /// no Initialized check on this path.
        /// </summary>
        public override void GetItemsAsync(AsyncItemsHandler asyncItemsHandler, [NotNull] Control control, object callerReference)
        {
            _configurationAsync.RequestAsyncItems(asyncItemsHandler, control, callerReference);
        }

        public override Item GetItem(FQID fqid)
        {
            return _configurationAsync.LookupItem(fqid);
        }

        public override void GetItemAsync(FQID fqid, AsyncItemHandler asyncItemHandler, Control control, object callerReference)
        {
            _configurationAsync.RequestAsyncLookupItem(fqid, asyncItemHandler, control, callerReference);
        }

        /// <summary>
        /// Wraps the lookup result in a new List so the caller always receives its own list
        /// instance.
        /// </summary>
        public override List<Item> GetItemsByKind(Guid kind)
        {
            return new List<Item>(_configurationAsync.LookupKind(kind));
        }

        /// <summary>
        /// Builds an FQID with an empty parent id and FolderType.No, so the lookup matches only on
        /// server, object id and kind.
        /// </summary>
        public override Item GetItem(ServerId serverId, Guid objectId, Guid kind)
        {
            return _configurationAsync.LookupItem(new FQID(serverId, Guid.Empty, objectId, FolderType.No, kind));
        }

        /// <summary>
        /// Server items are first resolved through the config host registered under objectId. If
        /// there is no host, or no item for its FQID, the lookup falls back to an FQID on the local
        /// server id like every other kind.
        /// </summary>
        public override Item GetItem(Guid objectId, Guid kind)
        {
            if (kind == Kind.Server)
            {
                ConfigHost configHost = ServerConfigManager.Instance.GetConfigHost(objectId);
                if (configHost != null)
                {
                    Item item = _configurationAsync.LookupItem(TypeConverter.GetServerFQID(configHost));
                    if (item != null)
                    {
                        return item;
                    }
                }
            }

            return _configurationAsync.LookupItem(new FQID(_serverId.Value, Guid.Empty, objectId, FolderType.No,
                    kind));
        }

        /// <summary>
        /// Uses the options dialog id as a custom setting id on the local server. With no setting,
        /// it returns an empty XmlDocument when connected and null when not. Otherwise it returns
        /// the first child of the parsed setting text. Any exception is logged and yields null.
        /// </summary>
        public override XmlNode GetOptionsConfiguration(Guid optionsDialogId, bool userPrivate)
        {
            try
            {
                CustomSettingInternal customSetting = GetCustomSetting(optionsDialogId);
                if (customSetting == null)
                {
                    return IsConnected() ? new XmlDocument() : null; // Exception option to handle that the applicatiion is not connected
                }

                XmlDocument doc = new XmlDocument();
                doc.Load(
                    Central.Util.SecureXmlReader.Create(
                        customSetting
                            .CustomSettingData
                            .CustomSettingDataXml));
                return doc.FirstChild;
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.Log(true, "GetOptionsConfiguration", e.Message, e);
                return null;
            }
        }

        /// <summary>
        /// True only when the local server type is "XPCO" and the corporate event server handler
        /// has a connected StatusSessionServer for the local server id.
        /// </summary>
        private bool IsConnected()
        {
            if (_serverId.Value.ServerType == "XPCO")
            {
                if (_packetHandlerProvider.GetPacketHandler(ConfigHost.ServerType.CorporateEventServer).GetStatusSession(_serverId.Value.Id) is StatusSessionServer hubServerEntry && hubServerEntry.Connected)
                {
                    return true;
                }
            }

            return false;
        }

        internal CustomSettingInternal GetCustomSetting(Guid id)
        {
            return GetCustomSetting(_serverId.Value, id);
        }

        /// <summary>
        /// Uses the same session test as IsConnected, but for any server id. It returns null when
        /// the server type is not "XPCO", the session is missing or disconnected, or no data came
        /// back. A KeyNotFoundException is swallowed into null; other exceptions reach the caller.
        /// The XML payload is flattened to its OuterXml text.
        /// </summary>
        internal CustomSettingInternal GetCustomSetting(ServerId serverId, Guid customId)
        {
            CustomSettingInternal customSettingInternal = null;
            try
            {
                if (serverId.ServerType == "XPCO")
                {
                    if (_packetHandlerProvider.GetPacketHandler(ConfigHost.ServerType.CorporateEventServer).GetStatusSession(serverId.Id) is StatusSessionServer hubServerEntry && hubServerEntry.Connected)
                    {
                        // The session's command service (135) gives the data as XML; this class keeps it as text.
                        var customSetting = hubServerEntry.GetCustomSettingDataGlobal(customId);
                        if (customSetting?.CustomSettingData != null)
                        {
                            customSettingInternal = new CustomSettingInternal { CustomSettingData = new CustomSettingInternalData { DataVersion = customSetting.CustomSettingData.DataVersion, CustomSettingDataXml = customSetting.CustomSettingData.CustomSettingDataXml?.OuterXml } };
                        }
                    }
                }
            }
            catch (KeyNotFoundException)
            { }

            return customSettingInternal;
        }

        /// <summary>
        /// Reparses the stored text into an XmlDocument and sends its document element with the
        /// given DataVersion, returning the session's result. Without a connected "XPCO" session it
        /// logs and returns UnspecifiedError. Parse errors propagate to the caller.
        /// </summary>
        internal SessionServerErrorType SaveCustomSetting(Guid id, CustomSettingInternalData customSettingData)
        {
            if (_serverId.Value.ServerType == "XPCO")
            {
                if (_packetHandlerProvider.GetPacketHandler(ConfigHost.ServerType.CorporateEventServer)
                    .GetStatusSession(_serverId.Value.Id) is StatusSessionServer hubServerEntry && hubServerEntry.Connected)
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(Central.Util.SecureXmlReader.Create(customSettingData.CustomSettingDataXml));
                    return hubServerEntry.SetCustomSettingDataGlobal(id, new VideoOS.Shared.ServerAPI.CustomSettingData { DataVersion = customSettingData.DataVersion, CustomSettingDataXml = doc.DocumentElement });
                }
            }

            Log.Error("ESConfiguration", "SaveCustomSetting failed. Unknown server.");
            return SessionServerErrorType.UnspecifiedError;
        }

        #region Plug-in internal configuration (private)

        /// <summary>
        /// Maps a plugin definition id to its cached XmlDocument and also serves as the lock object
        /// for every read and write of the cache; ApplicationLogOff replaces it, which is why it is
        /// not readonly.
        /// </summary>
        private Hashtable _pluginCommonConfiguration = new Hashtable();
        /// <summary>
        /// Holds the data version for each cached document as a boxed long; the (long) unboxing
        /// casts elsewhere depend on every stored value being a long.
        /// </summary>
        private readonly Hashtable _pluginCommonConfigurationDataVersion = new Hashtable();

        /// <summary>
        /// Configuration on another server is fetched and parsed on every call with no caching. A
        /// missing setting gives null here, whereas the local overload falls back to an empty
        /// skeleton. The local server id is routed to the cached overload instead.
        /// </summary>
        internal XmlNode GetPluginConfiguration(ServerId serverId, Guid platformDefinitionId)
        {
            if (serverId.Id == _serverId.Value.Id)
                return GetPluginConfiguration(platformDefinitionId);

            try
            {
                CustomSettingInternal customSetting = GetCustomSetting(serverId, platformDefinitionId);
                if (customSetting != null)
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(
                        Central.Util.SecureXmlReader.Create(
                            customSetting.CustomSettingData.
                                CustomSettingDataXml));
                    return doc.SelectSingleNode("/PlatformConfiguration");
                }
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.Log(true, "GetPluginConfiguration", e.Message, e);
            }
            return null;
        }

        /// <summary>
        /// Under the cache lock, it loads the stored setting on first use. If none exists, it
        /// caches a skeleton with version 0, so on success it never returns null. For example, a
        /// plugin with no stored setting, or any plugin while disconnected, gets
        /// &lt;PlatformConfiguration ID="…"&gt;&lt;Configurations
        /// /&gt;&lt;/PlatformConfiguration&gt;. That skeleton stays cached until
        /// RefreshConfiguration or ApplicationLogOff drops it.
        /// </summary>
        internal XmlNode GetPluginConfiguration(Guid platformDefinitionId)
        {
            try
            {
                lock (_pluginCommonConfiguration)
                {
                    if (_pluginCommonConfiguration[platformDefinitionId] == null)
                    {
                        CustomSettingInternal customSetting =
                            GetCustomSetting(platformDefinitionId);
                        if (customSetting != null)
                        {
                            XmlDocument doc = new XmlDocument();
                            doc.Load(Central.Util.SecureXmlReader.Create(customSetting.CustomSettingData.CustomSettingDataXml));
                            _pluginCommonConfiguration[platformDefinitionId] = doc;
                            // The cast keeps the boxed type long, which the later unboxing casts
                            // require.
                            _pluginCommonConfigurationDataVersion[platformDefinitionId] = (long)customSetting.CustomSettingData.DataVersion;
                        }
                    }

                    var doc2 = (XmlDocument)_pluginCommonConfiguration[platformDefinitionId];

                    if (doc2 == null)
                    {
                        doc2 = new XmlDocument();
                        doc2.Load(Central.Util.SecureXmlReader.Create(CreateInitialXml(platformDefinitionId)));
                        _pluginCommonConfiguration[platformDefinitionId] = doc2;
                        _pluginCommonConfigurationDataVersion[platformDefinitionId] = 0L;
                    }
                    // Returns a node inside the cached document, so edits made by
                    // SaveItemConfiguration and DeleteItemConfigurationInternal change the cache
                    // directly before it is flushed.
                    return doc2.SelectSingleNode("/PlatformConfiguration");
                }
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.Log(true, "GetPluginConfiguration", e.Message, e);
                return null;
            }
        }

        /// <summary>
        /// Reports only versions of documents already loaded in this process. LicenseId is looked
        /// up directly; other kinds are mapped to their plugin definition id. Anything not cached
        /// reports 0.
        /// </summary>
        public override long GetItemConfigurationDataVersion(Guid itemKind)
        {
            if ((itemKind == LicenseId) && (_pluginCommonConfigurationDataVersion[itemKind] != null))
            {
                return (long)_pluginCommonConfigurationDataVersion[itemKind];
            }

            PluginDefinition plDef = PluginManager.GetPluginDefinitionFromKind(itemKind);
            if ((plDef != null) && (_pluginCommonConfigurationDataVersion[plDef.Id] != null))
            {
                return (long)_pluginCommonConfigurationDataVersion[plDef.Id];
            }

            return 0L;
        }

        /// <summary>
        /// After the base refresh, drops the cached document for kind if there is one. Otherwise it
        /// clears the whole document cache, unless kind is ConfigServiceId. For example, refreshing
        /// an item kind that is not a cache key empties every cached plugin document, and the next
        /// GetPluginConfiguration call reloads them. The version table is left untouched.
        /// </summary>
        public override void RefreshConfiguration(Guid kind)
        {
            base.RefreshConfiguration(kind);

            lock (_pluginCommonConfiguration)
            {
                if (_pluginCommonConfiguration.ContainsKey(kind))
                {
                    _pluginCommonConfiguration.Remove(kind);
                }
                else
                {
                    if (kind != ConfigServiceId)
                    {
                        _pluginCommonConfiguration.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// The Guid is formatted with its default hyphenated form, matching the ID attribute of a
        /// freshly created plugin document.
        /// </summary>
        private static string CreateInitialXml(Guid platformDefinitionId)
        {
            return string.Format("<PlatformConfiguration ID=\"{0}\"><Configurations /></PlatformConfiguration>",
                platformDefinitionId);
        }

        /// <summary>
        /// Get the plugins configuration for that list item and itemKind
        /// </summary>
        public override Item GetItemConfiguration(ServerId serverId, Guid pluginDefinitionId, Guid itemKind, Guid objectId)
        {
            // When IsDRARIVELItemSupported is true the base class handles the request; otherwise
            // the item is read from the plugin's XML document on the given server.
            if (IsDRARIVELItemSupported)
                return base.GetItemConfiguration(serverId, pluginDefinitionId, itemKind, objectId);

            // When IsDRARIVELItemSupported is set, the base implementation is used and none of the
            // checks below apply.
            if (serverId == null)
                throw new ArgumentException("serverID cannot be null", "serverId");

            // An empty kind yields null before any configuration is fetched.
            if (itemKind == Guid.Empty)
                return null;

            XmlNode pluginConfiguration = GetPluginConfiguration(serverId, pluginDefinitionId);
            if (pluginConfiguration == null)
                return null;

            // Item elements are named "GUID" followed by the kind's hyphenated string form and
            // carry the object id in an itemID attribute, the same shape SaveItemConfiguration
            // writes.
            XmlNode itemNode =
                pluginConfiguration.SelectSingleNode(string.Format("Configurations/GUID{0}[@itemID=\"{1}\"]", itemKind,
                    objectId));
            if (itemNode == null)
                return null;

            return ConfigurationUtil.DeserializeItem(itemNode);
        }

        /// <summary>
        /// Get the plugins configurations for a kind of items
        /// </summary>
        public override List<Item> GetItemConfigurations(ServerId serverId, Guid pluginDefinitionId, Item parentItem, Guid itemKind)
        {
            if (IsDRARIVELItemSupported)
                return base.GetItemConfigurations(serverId, pluginDefinitionId, parentItem, itemKind);

            if (serverId == null)
                throw new ArgumentException("serverID cannot be null", "serverId");

            XmlNode pluginConfiguration = GetPluginConfiguration(serverId, pluginDefinitionId);

            List<Item> list = new List<Item>();

            if (itemKind == Guid.Empty || pluginConfiguration == null)
                return list;

            var configurationList = pluginConfiguration.SelectNodes(string.Format("Configurations/GUID{0}", itemKind));
            if (configurationList != null)
            {
                foreach (XmlNode itemNode in configurationList)
                {
                    Item item = ConfigurationUtil.DeserializeItem(itemNode);
                    if (parentItem == null) // Return all configurations info
                        list.Add(item);
                    else
                    {
                        // Return configuration Info if parent ObjectId == parentItem.ObjectId
                        // or ParentObjectId is the server
                        if (item.FQID.ParentId == parentItem.FQID.ObjectId ||
                            item.FQID.ParentId == parentItem.FQID.ServerId.Id)
                            list.Add(item);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// This will delete the choosen item configuration
        /// </summary>
        public override void DeleteItemConfiguration(ServerId serverId, Guid platformDefinitionId, Item item)
        {
            if (IsDRARIVELItemSupported)
            {
                base.DeleteItemConfiguration(serverId, platformDefinitionId, item);
                return;
            }

            if (serverId == null)
                throw new ArgumentException("ServerId cannot be null", "serverId");

            if (serverId.Id == _serverId.Value.Id)
            {
                DeleteItemConfiguration(platformDefinitionId, item);
                return;
            }

            throw new DRARIVELException("It is not possible to delete itemconfiguration on other servers");
        }

        /// <summary>
        /// This will save the choosen item configuration
        /// </summary>
        public override void SaveItemConfiguration(ServerId serverId, Guid pluginDefinitionId, Item item)
        {
            if (IsDRARIVELItemSupported)
            {
                base.SaveItemConfiguration(serverId, pluginDefinitionId, item);
                return;
            }

            if (serverId == null)
                throw new ArgumentException("ServerId cannot be null", "serverId");

            if (serverId.Id == _serverId.Value.Id)
            {
                SaveItemConfiguration(pluginDefinitionId, item);
                return;
            }

            throw new DRARIVELException("It is not possible to save itemconfiguration on other servers");
        }

        /// <summary>
        /// Get the plugins configurations for a kind of items
        /// </summary>
        /// <param name="parentItem">The item for a device is the hardwareitem, for a hardware the recorderitem, for a recorder the serveritem</param>
        /// <param name="itemKind">The kind of the item (DeviceKind, Hardwarekind etc.)</param>
        public override List<Item> GetItemConfigurations(Guid pluginDefinitionId, Item parentItem, Guid itemKind)
        {
            if (IsDRARIVELItemSupported)
                return base.GetItemConfigurations(pluginDefinitionId, parentItem, itemKind);

            try
            {
                List<Item> list = new List<Item>();
                XmlNode pluginConfiguration = GetPluginConfiguration(pluginDefinitionId);
                if (pluginConfiguration != null)
                {
                    var configurationList = pluginConfiguration.SelectNodes(string.Format("Configurations/GUID{0}", itemKind));
                    if (configurationList != null)
                    {
                        foreach (XmlNode itemNode in configurationList)
                        {
                            Item item = ConfigurationUtil.DeserializeItem(itemNode);
                            if (parentItem == null) // Return all configurations info
                                list.Add(item);
                            else
                            {
                                // Return configuration Info if parent ObjectId == parentItem.ObjectId
                                // or ParentObjectId is the server
                                if (item.FQID.ParentId == parentItem.FQID.ObjectId ||
                                    item.FQID.ParentId == parentItem.FQID.ServerId.Id)
                                    list.Add(item);
                            }
                        }
                    }
                }

                return list;
            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.ExceptionHandler("GetConfigurationForItemType", ex);
                return null;
            }
        }

        /// <summary>
        /// Get the configuration for a specific item of a choosen kind.
        /// </summary>
        public override Item GetItemConfiguration(Guid pluginDefinitionId, Guid itemKind, Guid objectId)
        {
            if (IsDRARIVELItemSupported)
                return base.GetItemConfiguration(pluginDefinitionId, itemKind, objectId);

            XmlNode pluginConfiguration = GetPluginConfiguration(pluginDefinitionId);
            if (pluginConfiguration != null)
            {
                XmlNode itemNode =
                    pluginConfiguration.SelectSingleNode(string.Format("Configurations/GUID{0}[@itemID=\"{1}\"]",
                        itemKind, objectId));
                if (itemNode != null)
                {
                    return ConfigurationUtil.DeserializeItem(itemNode);
                }
            }
            return null;
        }

        /// <summary>
        /// This will delete the choosen item configuration
        /// </summary>
        public override void DeleteItemConfiguration(Guid platformDefinitionId, Item item)
        {
            if (item == null)
                return;

            if (IsDRARIVELItemSupported)
            {
                base.DeleteItemConfiguration(platformDefinitionId, item);
                return;
            }

            DeleteItemConfigurationInternal(platformDefinitionId, item, true);
        }

        /// <summary>
        /// Removes the item element from the cached document and flushes it. If the server answers
        /// Modified and retry is true, the cached document is dropped, reloaded and the delete
        /// tried once more with retry false, so there are at most two attempts. Exceptions are only
        /// traced.
        /// </summary>
        private void DeleteItemConfigurationInternal(Guid platformDefinitionId, Item item, bool retry)
        {
            try
            {
                XmlNode configRoot = GetPluginConfiguration(platformDefinitionId);
                // An item with an empty ObjectId is keyed by its server id, the same rule
                // SaveItemConfiguration uses, so both find the same element.
                Guid objectId = item.FQID.ObjectId == Guid.Empty ? item.FQID.ServerId.Id : item.FQID.ObjectId;
                XmlNode itemNode = GetItemConfigurationAsXml(platformDefinitionId, item.FQID.Kind, objectId);
                if (itemNode != null)
                {
                    // The removal already changed the cached document; if the flush fails with
                    // anything other than Modified, the cache keeps the deletion while the stored
                    // setting does not.
                    configRoot.SelectSingleNode("Configurations").RemoveChild(itemNode);
                    if ((FlushSavedItem(platformDefinitionId, item.FQID.Kind) ==
                            SessionServerErrorType.Modified)
                        && retry)
                    {
                        RefreshConfiguration(platformDefinitionId);
                        DeleteItemConfigurationInternal(platformDefinitionId, item, false);
                    }
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine("PluginConfiguration::DeleteItemConfiguration - " + e.Message);
            }
        }

        /// <summary>
        /// This will save the choosen item configuration
        /// </summary>
        public override void SaveItemConfiguration(Guid pluginDefinitionId, Item item)
        {
            if (IsDRARIVELItemSupported)
            {
                base.SaveItemConfiguration(pluginDefinitionId, item);
                return;
            }

            XmlNode existingNode = null;
            String savedString = "";
            try
            {
                if (item != null && item.FQID != null && item.FQID.ServerId != null)
                {
                    Guid objectId = item.FQID.ObjectId == Guid.Empty ? item.FQID.ServerId.Id : item.FQID.ObjectId;
                    lock (_pluginCommonConfiguration)
                    {
                        existingNode = GetItemConfigurationAsXml(pluginDefinitionId, item.FQID.Kind, objectId);
                        XmlWriter tw;
                        if (existingNode != null)
                        {
                            // Kept both to detect whether the rewrite changed anything and to roll
                            // back if writing fails.
                            savedString = existingNode.InnerXml;
                            existingNode.InnerXml = "";
                            // A writer from AppendChild on the node's navigator inserts what it
                            // writes as children of that node once it is flushed and closed.
                            tw = existingNode.CreateNavigator().AppendChild();
                            WriteItemToXmlWriter(tw, item, objectId);
                        }
                        else
                        {
                            // A new item gets its element appended under Configurations, named
                            // from the kind and tagged with the object id.
                            tw = GetPluginConfiguration(pluginDefinitionId).CreateNavigator().SelectSingleNode(
                                "/PlatformConfiguration/Configurations").AppendChild();

                            tw.WriteStartElement(string.Format("GUID{0}", item.FQID.Kind));
                            tw.WriteAttributeString("itemID", objectId.ToString());

                            WriteItemToXmlWriter(tw, item, objectId);

                            tw.WriteEndElement();
                        }
                        tw.Flush();
                        tw.Close();

                        // Re-saving an identical item skips the flush, so the data version is not
                        // bumped.
                        if ((existingNode == null) || (existingNode.InnerXml != savedString))
                        {
                            SessionServerErrorType retVal = FlushSavedItem(pluginDefinitionId, item.FQID.Kind);
                            // Only a Modified answer causes a refresh; other failures leave the
                            // edited document in the cache.
                            if ((retVal != SessionServerErrorType.Success) &&
                                (retVal == SessionServerErrorType.Modified))
                            {
                                RefreshConfiguration(pluginDefinitionId);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                EnvironmentManager.Instance.Log(true, "PlatformConfigurationManager.SaveItemConfig",
                    "PluginConfiguration: XmlInvalid - " + e.Message);
                if ((existingNode != null) && (savedString != ""))
                {
                    existingNode.InnerXml = savedString;
                }
            }
        }

        /// <summary>
        /// Relies on GetPluginConfiguration returning a root node; a null root throws here and is
        /// handled by the callers' catch blocks.
        /// </summary>
        private XmlNode GetItemConfigurationAsXml(Guid platformDefinitionId, Guid configId, Guid itemId)
        {
            XmlNode pluginConfiguration = GetPluginConfiguration(platformDefinitionId);

            return
                pluginConfiguration.SelectSingleNode(string.Format("Configurations/GUID{0}[@itemID=\"{1}\"]", configId,
                    itemId));
        }

        /// <summary>
        /// Writes Id, Name and the serialized FQID, then one property element with name and value
        /// attributes per entry. It iterates over a snapshot of the keys, and a failing property is
        /// logged and skipped while the remaining ones are still written.
        /// </summary>
        private static void WriteItemToXmlWriter(XmlWriter tw, Item item, Guid id)
        {
            tw.WriteElementString("Id", id.ToString());
            tw.WriteElementString("Name", item.Name);
            item.FQID.Serialize(tw);

            if (item.Properties != null && item.Properties.Count > 0)
            {
                tw.WriteStartElement("properties");

                foreach (string key in item.Properties.Keys.ToList())
                {
                    try
                    {
                        string value = item.Properties[key];
                        tw.WriteStartElement("property");
                        tw.WriteAttributeString("name", key);
                        tw.WriteAttributeString("value", value);
                        tw.WriteEndElement();
                    }
                    catch (Exception exe)
                    {
                        EnvironmentManager.Instance.Log(true, "Item serializer", exe.Message);
                    }
                }
                tw.WriteEndElement();
            }
        }

        /// <summary>
        /// Acts only on a cached document; if none is cached it pushes nothing and still returns
        /// Success. It bumps the version (a missing version starts at 1), pushes the full document
        /// and, on success, records the version for kind. For example, cached version 4 becomes 5,
        /// is sent as DataVersion 5, and "5" is stored for the kind. A failed push returns the
        /// error with the local version already bumped.
        /// </summary>
        private SessionServerErrorType FlushSavedItem(Guid platformDefinitionId, Guid kind)
        {
            try
            {
                lock (_pluginCommonConfiguration)
                {
                    if (_pluginCommonConfiguration.Contains(platformDefinitionId))
                    {
                        CustomSettingInternalData csnew = new CustomSettingInternalData();
                        XmlDocument doc = (XmlDocument)_pluginCommonConfiguration[platformDefinitionId];
                        csnew.CustomSettingDataXml = doc.OuterXml;
                        if (_pluginCommonConfigurationDataVersion[platformDefinitionId] != null)
                        {
                            long version = (long)_pluginCommonConfigurationDataVersion[platformDefinitionId];
                            _pluginCommonConfigurationDataVersion[platformDefinitionId] = version + 1;
                        }
                        else
                        {
                            _pluginCommonConfigurationDataVersion[platformDefinitionId] = 1L;
                        }
                        csnew.DataVersion = (int)(long)_pluginCommonConfigurationDataVersion[platformDefinitionId];
                        SessionServerErrorType retValue = SaveCustomSetting(platformDefinitionId, csnew);
                        if (retValue != SessionServerErrorType.Success)
                        {
                            return retValue;
                        }

                        StoreUpdatedDataVersion(kind, (long)_pluginCommonConfigurationDataVersion[platformDefinitionId]);
                    }
                }
                System.Diagnostics.Trace.WriteLine($"----- plugin save:{platformDefinitionId}");
                return SessionServerErrorType.Success;
            }
            catch (Exception exe)
            {
                EnvironmentManager.Instance.ExceptionHandler("FlushSavedItem", exe);
                return SessionServerErrorType.UnspecifiedError;
            }
        }

        /// <summary>
        /// Opens the ConfigServiceId document through the cache and either rewrites the kind's
        /// entry with the new DataVersion property or appends a new entry. It pushes the whole
        /// document with its cached version plus one, then drops that cached copy so the next read
        /// reloads it. It runs while FlushSavedItem holds the cache lock; Monitor locks are
        /// re-entrant, so the nested lock in GetPluginConfiguration does not block.
        /// </summary>
        private void StoreUpdatedDataVersion(Guid kind, long updatedVersion)
        {
            try
            {
                XmlNode configRoot = GetPluginConfiguration(ConfigServiceId);

                // Present whenever the document is cached, because GetPluginConfiguration stores a
                // version on both of its caching paths.
                long version = (long)_pluginCommonConfigurationDataVersion[ConfigServiceId];
                XmlNode itemNode = configRoot.SelectSingleNode(string.Format("Configurations/GUID{0}[@itemID=\"{1}\"]", _configServiceKind, kind));
                if (itemNode != null)
                {
                    Item item = ConfigurationUtil.DeserializeItem(itemNode);
                    item.Properties["DataVersion"] = updatedVersion.ToString(CultureInfo.InvariantCulture) ?? "";
                    itemNode.InnerXml = "";
                    XmlWriter tw = itemNode.CreateNavigator().AppendChild();
                    WriteItemToXmlWriter(tw, item, kind);
                    tw.Flush();
                    tw.Close();
                }
                else
                {
                    // A new entry uses a placeholder server id built on ConfigServiceId, an empty
                    // parent and the item kind as object id.
                    Item item = new Item(new ServerId("N/A", "N/A", 0, ConfigServiceId), Guid.Empty, kind, "Update", FolderType.No, _configServiceKind);
                    item.Properties["DataVersion"] = updatedVersion.ToString(CultureInfo.InvariantCulture) ?? "";
                    XmlWriter tw = configRoot.CreateNavigator().SelectSingleNode(
                            "/PlatformConfiguration/Configurations").AppendChild();
                    tw.WriteStartElement(string.Format("GUID{0}", _configServiceKind));
                    tw.WriteAttributeString("itemID", kind.ToString());
                    WriteItemToXmlWriter(tw, item, kind);
                    tw.WriteEndElement();
                    tw.Flush();
                    tw.Close();
                }

                version++;
                CustomSettingInternalData csnew = new CustomSettingInternalData();
                csnew.CustomSettingDataXml = configRoot.OuterXml;
                csnew.DataVersion = (int)version;
                SaveCustomSetting(ConfigServiceId, csnew);
                // Removing the cached copy means the locally computed version is never written
                // back to the version table; the next load takes the version stored with the
                // setting.
                RefreshConfiguration(ConfigServiceId);
                System.Diagnostics.Trace.WriteLine("----- Config Changed Table = " + configRoot.OuterXml);

            }
            catch (Exception ex)
            {
                EnvironmentManager.Instance.ExceptionHandler("DRARIVEL:StoreUpdatedDataVersions", ex);
            }
        }

        #endregion Plug-in internal configuration

        #region server discovery

        /// <summary>
        /// Service registration and lookup are all passed straight through to the registered
        /// services handler.
        /// </summary>
        public override List<ServiceURIInfo> GetRegisteredServiceUriInfo(ServerId serverId)
        {
            return _registeredServicesHandler.GetRegisteredServiceUriInfo(serverId);
        }

        public override List<ServiceURIInfo> GetRegisteredServiceUriInfo(Guid serviceType, ServerId serverId)
        {
            return _registeredServicesHandler.GetRegisteredServiceUriInfo(serviceType, serverId);
        }

        public override void RegisterServiceUri(Guid serviceType, ServerId serverId, Guid instance, Uri uri, string name, string description, string customData)
        {
            _registeredServicesHandler.RegisterServiceUri(serviceType, serverId, instance, uri, name, description, customData);
        }

        public override void UnRegisterServiceUri(ServerId serverId, Guid instance)
        {
            _registeredServicesHandler.UnRegisterServiceUri(serverId, instance);
        }

        #endregion

        /// <summary>
        /// Starts over with an empty document cache and version table, so every plugin document is
        /// reloaded from the stored settings on next use.
        /// </summary>
        internal void ApplicationLogOff()
        {
            _pluginCommonConfiguration = new Hashtable();
            _pluginCommonConfigurationDataVersion.Clear();
        }
    }
}
