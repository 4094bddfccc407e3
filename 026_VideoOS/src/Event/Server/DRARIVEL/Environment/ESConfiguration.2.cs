using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using VideoOS.EventServer.Communication.Data;
using VideoOS.Platform;
using VideoOS.Platform.Configuration;
using VideoOS.Common.CommandApi;
using VideoOS.Common.Proxy.Recorder;
using VideoOS.Common.Proxy.Server;
using VideoOS.Event.Server.Configuration;
using VideoOS.Event.Server.Communication;
using VideoOS.Event.Server.Communication.Corporate;
using VideoOS.Event.Server.Communication.Data;
using VideoOS.Event.Server.DRARIVEL.ServerCommandImp;
using VideoOS.Event.Server.Utils;
using VideoOS.Platform.Util;
using VideoOS.EventServer.Common.Domain;

namespace VideoOS.Event.Server.DRARIVEL.Environment
{
	public class ESConfiguration : VideoOS.Platform.Configuration
	{
		private ServerId _serverId;
		private FQID _fqid;
		private CommandService _scs;
		private Guid _instanceGuid;
		private LoginResult _loginResult;
	    private string _serverName = "";
		
		private Hashtable _pluginCommonConfiguration = new Hashtable();
		private Hashtable _pluginCommonConfigurationDataVersion = new Hashtable();

		private ESConfigurationAsync _configurationAsync;

		/// <summary>
		/// Initializes a new instance of the ESConfiguration class.
		/// </summary>
		public ESConfiguration(FQID serverFQID, string name)
		{
			_configurationAsync = new ESConfigurationAsync();
			_fqid = serverFQID;
		    _configurationAsync.LoginServerId = serverFQID.ServerId;

			_serverId = _fqid.ServerId;
		    _serverName = name;
		}

		/// <summary>
		/// ServerFQID of the configuration. Items not present on that server should not be present in Items collection.
		/// </summary>
		public override FQID ServerFQID
		{
			get { return _fqid; }
		}

		/// <summary>
		/// Name of server in questions. Not guaranteed to be unique.
		/// </summary>
		public override string ServerName
		{
			get { return _serverName; }
		}

		/// <summary>Get all top level items whose components are available in this configuration. All other items should be reachable through children.
		/// </summary>
		public override List<Item> GetItems()
		{
			return _configurationAsync.BuildTopLevelItems();
		}

		/// <summary>
		/// Ask for list of top level items, items that are usually shown top level in navigation trees.
		/// List contains also list of GetItemsForParentAsync ready for fill in if the operation will block the GUI.
		/// </summary>
		/// <param name="handler">Handler for some of the collected items.</param>
		/// <param name="control">Control on which thread to do handler callback</param>
		/// <param name="callerReference">reference available to callee</param>
		public override void GetItemsAsync(AsyncItemsHandler handler, Control control, object callerReference)
		{
			_configurationAsync.RequestAsyncItems(handler,control,callerReference);
		}

		/// <summary>
		/// Method to get a specific item.
		/// </summary>
		/// <param name="fqid">FQID of item asked for.</param>
		/// <returns>Looked up item or null if it doesn't exist</returns>
		public override Item GetItem(FQID fqid)
		{
			return _configurationAsync.LookupItem(fqid);
		}

		/// <summary>
		/// Method to get a specific item.
		/// </summary>
		/// <param name="fqid">FQID of item asked for.</param>
		/// <param name="handler">Which handler to call when result is ready.</param>
		/// <param name="control">Control on which thread to do handler callback</param>
		/// <param name="callerReference">reference available to callee</param>
		public override void GetItemAsync(FQID fqid, AsyncItemHandler handler, Control control, object callerReference)
		{
			_configurationAsync.RequestAsyncLookupItem(fqid, handler, control, callerReference);
		}

		/// <summary>
		/// Returns all items with the specified kind.
		/// </summary>
		/// <param name="kind">kind to filter on</param>
		/// <returns>List of items with that kind.</returns>
		public override List<Item> GetItemsByKind(Guid kind)
		{
			return new List<Item>(_configurationAsync.LookupKind(kind));
		}


		/// <summary>
		/// Get subset of item tree based on object guid and kind.
		/// </summary>
		/// <param name="serverId">parent serverId</param>
		/// <param name="objectId">object Guid</param>
		/// <param name="kind">kind Guid</param>
		/// <returns>item with the complete tree if it is found</returns>
		public override Item GetItem(ServerId serverId, Guid objectId, Guid kind)
		{
			return _configurationAsync.LookupItem(new FQID(serverId, Guid.Empty, objectId, FolderType.No, kind));
		}

		/// <summary>
		/// Get subset of item tree based on object guid and kind.
		/// </summary>
		/// <param name="objectId">object Guid</param>
		/// <param name="kind">kind Guid</param>
		/// <returns>item with the complete tree if it is found</returns>
		public override Item GetItem(Guid objectId, Guid kind)
		{
            // look for specific server as this is requested as some other kind of Item
		    if (kind == Kind.Server)
		    {
                VideoOS.EventServer.Common.Domain.ConfigHost host = ServerConfigManager.Instance.GetConfigHost(objectId);
                if (host != null)
                {
                    Item item = _configurationAsync.LookupItem(TypeConverter.GetServerFQID(host));
                    if (item != null)
                        return item;
                }
		    }
            // lookup item based on a specific kind of Item since it might return the wrong item if trying to generic lookup
            return _configurationAsync.LookupItem(new FQID(_serverId, Guid.Empty, objectId, FolderType.No, kind));
        }

		/// <summary>
		/// Get options configuration xml. Since returning both XPServer and OptionsData collections. This is 
		/// returned directly from XPServer session to be used directly.
		/// </summary>
		/// <param name="configId">Which options configuration should be returned.</param>
		/// <param name="userPrivate">true values only visible for this user, 
		/// false only visible by others. Ignored at MeltaLio corporate class image servers.</param>
		/// <returns>XmlNode for configuration or an empty node if no content exists.</returns>
		public override XmlNode GetOptionsConfiguration(Guid configId, bool userPrivate)
		{
			try
			{
                CustomSetting cs = GetCustomSetting(configId);
				if (cs == null)
					return IsConnected() ? new XmlDocument() : null;

				XmlDocument doc = new XmlDocument();
				doc.LoadXml(cs.CustomSettingData.CustomSettingDataXml.OuterXml);
				// FirstChild is the stored root element, unless the XML starts with a declaration
				// or comment, in which case that node is returned.
				return doc.FirstChild;
			}
			catch (Exception e)
			{
				EnvironmentManager.Instance.Log(true, "GetOptionsConfiguration", e.Message, e);
			}
			return null;
		}

		private bool IsConnected()
		{
			// Only servers of type "XPCO" have a status session that holds custom settings; every
			// other type counts as not connected.
			if (_serverId.ServerType == "XPCO")
			{
                StatusSessionServer statusSession = Server.Instance.getPacketHandler(VideoOS.EventServer.Common.Domain.ConfigHost.ServerType.XPServer).GetStatusSession(_serverId.Id) as StatusSessionServer;
				if (statusSession != null)
				{
					if (statusSession.Connected)
						return true;
				}
			}
			return false;
		}

		internal CustomSetting GetCustomSetting(Guid id)
		{
			return GetCustomSetting(_serverId, id);
		}

		internal static CustomSetting GetCustomSetting(ServerId serverId, Guid customId)
		{
			CustomSetting customSetting = null;
			try
			{
				if (serverId.ServerType == "XPCO")
				{
                    StatusSessionServer statusSession = Server.Instance.getPacketHandler(VideoOS.EventServer.Common.Domain.ConfigHost.ServerType.XPServer).GetStatusSession(serverId.Id) as StatusSessionServer;
					if (statusSession != null && statusSession.Connected)
					{
						customSetting = statusSession.GetCustomSettingDataGlobal(customId);
					}
				}
			}
			catch (KeyNotFoundException)
			{ }
			return customSetting;
		}

		internal SessionServerErrorType SaveCustomSetting(Guid id, CustomSettingData customSettingData)
		{
			if (_serverId.ServerType == "XPCO")
			{
                StatusSessionServer statusSession = Server.Instance.getPacketHandler(VideoOS.EventServer.Common.Domain.ConfigHost.ServerType.XPServer).GetStatusSession(_serverId.Id) as StatusSessionServer;
				if (statusSession != null)
				{
					if (statusSession.Connected)
						return statusSession.SetCustomSettingDataGlobal(id, customSettingData);
				}
			}
			// Reached for a type other than "XPCO", or when the session is missing or
			// disconnected; callers see UnspecifiedError.
			Loggers.Log.Error("ESConfiguration", "SaveCustomSetting failed. Unknown server.");
			return SessionServerErrorType.UnspecifiedError;
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		internal XmlNode GetPluginConfiguration(ServerId serverId, Guid platformDefinitionId)
		{
			// Only the login server's configuration is cached. Other servers are read straight
			// from their status session on every call, and their data versions are not tracked.
			if (serverId.Id == _serverId.Id)
				return GetPluginConfiguration(platformDefinitionId);

			try
			{
				CustomSetting customSetting = GetCustomSetting(serverId, platformDefinitionId);
				if (customSetting != null)
				{
					XmlDocument doc = new XmlDocument();
					doc.LoadXml(customSetting.CustomSettingData.CustomSettingDataXml.OuterXml);
					XmlNode node = doc.SelectSingleNode("/PlatformConfiguration");
					return node;
				}
			}
			catch (Exception e)
			{
				EnvironmentManager.Instance.Log(true, "GetPluginConfiguration", e.Message, e);
			}
			return null;
		}

		internal XmlNode GetPluginConfiguration(Guid platformDefinitionId)
		{
			try
			{
				// One lock on the document cache covers the check, the fetch and the insert, so
				// two threads never load the same plugin configuration twice or read a half-filled
				// entry.
				lock (_pluginCommonConfiguration)
				{
					// Only a missing entry triggers a fetch; a cached document is reused until
					// RefreshConfiguration removes it, so edits made elsewhere are not seen before
					// then.
					if (_pluginCommonConfiguration[platformDefinitionId] == null)
					{
						CustomSetting customSetting = GetCustomSetting(platformDefinitionId);
						if (customSetting != null)
						{
							XmlDocument doc = new XmlDocument();
							doc.LoadXml(customSetting.CustomSettingData.CustomSettingDataXml.OuterXml);
							_pluginCommonConfiguration[platformDefinitionId] = doc;
							_pluginCommonConfigurationDataVersion[platformDefinitionId] = (long)customSetting.CustomSettingData.DataVersion;
						}
					}
					
					// If the server has no stored setting for this plugin, an empty document is
					// cached with data version 0, so the first save goes out as version 1 and
					// later reads skip the server round trip.
					XmlDocument xmlDocument = (XmlDocument)_pluginCommonConfiguration[platformDefinitionId];
					if (xmlDocument == null)
					{
						xmlDocument = new XmlDocument();
						xmlDocument.LoadXml(CreateInitialXml(platformDefinitionId));
						_pluginCommonConfiguration[platformDefinitionId] = xmlDocument;
						_pluginCommonConfigurationDataVersion[platformDefinitionId] = (long)0;
					}

					XmlNode node = xmlDocument.SelectSingleNode("/PlatformConfiguration");
					return node;
				}
			}
			catch (Exception e)
			{
				EnvironmentManager.Instance.Log(true, "GetPluginConfiguration", e.Message, e);
			}
			return null;
		}

		static Guid _licenseId = new Guid("E145597A-ECAF-40A1-99E6-14BB9D45A09E");
		static Guid ConfigServiceId = new Guid("7BA35BDA-87DA-4D9B-9403-A1EDAE42DAA8");
		static Guid ConfigServiceKind = new Guid("E05DDF5B-EB39-41F3-A0EF-420277AB6C39");

		public override long GetItemConfigurationDataVersion(Guid itemKind)
		{
			// The license kind is looked up by its own id because it has no plugin definition;
			// other kinds map to their plugin definition id, and an unknown kind gives 0.
			if (itemKind == _licenseId)
			{
				if (_pluginCommonConfigurationDataVersion[itemKind] != null)
					return (long) _pluginCommonConfigurationDataVersion[itemKind];
			}

			PluginDefinition pluginDefinition = PluginManager.GetPluginDefinitionFromKind(itemKind);
			if (pluginDefinition != null)
			{
				if (_pluginCommonConfigurationDataVersion[pluginDefinition.Id] != null)
					return (long)_pluginCommonConfigurationDataVersion[pluginDefinition.Id];
			}

			return 0;
		}

		public override void RefreshConfiguration(Guid kind)
		{
			// The data version counters are left in place here; only ApplicationLogOff clears
			// them.
			base.RefreshConfiguration(kind);
			
			lock (_pluginCommonConfiguration)
			{
				// Refreshing a cached plugin drops only that plugin's document. Any other kind
				// clears the whole cache, except the change-table id, so that its own refresh
				// after each save does not wipe every plugin document.
				if (_pluginCommonConfiguration.ContainsKey(kind))
					_pluginCommonConfiguration.Remove(kind);
				else
				{
					if (kind != ConfigServiceId)
						_pluginCommonConfiguration.Clear();
				}
			}
		}

		private string CreateInitialXml(Guid platformDefinitionId)
		{
			return ("<PlatformConfiguration ID=\"" + platformDefinitionId.ToString() + "\"><Configurations /></PlatformConfiguration>");
		}

		#region Private synchronous methods used by tasks
		public override Item GetItemConfiguration(ServerId serverId, Guid pluginDefinitionId, Guid itemKind, Guid objectId)
		{
			if (IsDRARIVELItemSupported)
				return base.GetItemConfiguration(serverId, pluginDefinitionId, itemKind, objectId);

			if (serverId == null)
				throw new ArgumentException("serverID cannot be null", "serverId");

			if (itemKind == Guid.Empty)
				return null;

			XmlNode pluginActiveXmlNode = GetPluginConfiguration(serverId, pluginDefinitionId);
			if (pluginActiveXmlNode == null)
				return null;

			// The element name is "GUID" followed by the kind guid, and itemID picks the object.
			// For example, kind 1111…-… becomes element GUID1111…-… with itemID set to the object
			// guid.
			XmlNode xmlNode = pluginActiveXmlNode.SelectSingleNode("Configurations/GUID" + itemKind.ToString() + "[@itemID=\"" + objectId.ToString() + "\"]");
			if (xmlNode == null)
				return null;

			Item item = ConfigurationUtil.DeserializeItem(xmlNode);
			return item;
		}

		[SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
		public override List<Item> GetItemConfigurations(ServerId serverId, Guid pluginDefinitionId, Item parentItem, Guid itemKind)
		{
			if (IsDRARIVELItemSupported)
				return base.GetItemConfigurations(serverId, pluginDefinitionId, parentItem, itemKind);

			if (serverId == null)
				throw new ArgumentException("serverID cannot be null", "serverId");

			XmlNode pluginActiveXmlNode = GetPluginConfiguration(serverId, pluginDefinitionId);
			List<Item> itemList = new List<Item>();

			if (itemKind == Guid.Empty || pluginActiveXmlNode == null)
				return itemList;

			XmlNodeList xmlNodeList = pluginActiveXmlNode.SelectNodes("Configurations/GUID" + itemKind.ToString());
			if (xmlNodeList != null)
			{
				foreach (XmlNode xmlNode in xmlNodeList)
				{
					Item item = ConfigurationUtil.DeserializeItem(xmlNode);
					if (parentItem == null)
						itemList.Add(item);
					else
					{
						// A child may point at its parent's object id, or at the server id when
						// the parent is a server item, so both are accepted.
						if (item.FQID.ParentId == parentItem.FQID.ObjectId || item.FQID.ParentId == parentItem.FQID.ServerId.Id)
							itemList.Add(item);
					}
				}
			}
			return itemList;
		}

		public override void DeleteItemConfiguration(ServerId serverId, Guid platformDefinitionId, Item item)
		{
			if (IsDRARIVELItemSupported)
			{
				base.DeleteItemConfiguration(serverId, platformDefinitionId, item);
				return;
			}
			if (serverId == null)
				throw new ArgumentException("ServerId cannot be null", "serverId");

			// Writes and deletes go only to the login server, whose configuration this instance
			// caches and versions; other servers throw DRARIVELException.
			if (serverId.Id == _serverId.Id)
			{
				DeleteItemConfiguration(platformDefinitionId, item);
				return;
			}

			throw new DRARIVELException("It is not possible to delete itemconfiguration on other servers");
		}

		public override void SaveItemConfiguration(ServerId serverId, Guid pluginDefinitionId, Item item)
		{
			if (IsDRARIVELItemSupported)
			{
				base.SaveItemConfiguration(serverId, pluginDefinitionId, item);
				return;
			}

			if (serverId == null)
				throw new ArgumentException("ServerId cannot be null", "serverId");

			if (serverId.Id == _serverId.Id)
			{
				SaveItemConfiguration(pluginDefinitionId, item);
				return;
			}

			throw new DRARIVELException("It is not possible to save itemconfiguration on other servers");
		}

		public override List<Item> GetItemConfigurations(Guid platformDefinitionId, Item parentItem, Guid kind)
		{
			if (IsDRARIVELItemSupported)
				return base.GetItemConfigurations(platformDefinitionId, parentItem, kind);

			try
			{
				List<Item> itemConfigurationList = new List<Item>();
				XmlNode pluginActiveXmlNode = GetPluginConfiguration(platformDefinitionId);
				if (pluginActiveXmlNode != null)
				{
					XmlNodeList xmlNodeList = pluginActiveXmlNode.SelectNodes("Configurations/GUID" + kind.ToString());
					if (xmlNodeList != null)
					{
						foreach (XmlNode xmlNode in xmlNodeList)
						{
							Item item = ConfigurationUtil.DeserializeItem(xmlNode);
							if (parentItem == null)
								itemConfigurationList.Add(item);
							else if (item.FQID.ParentId == parentItem.FQID.ObjectId || item.FQID.ParentId == parentItem.FQID.ServerId.Id)
								itemConfigurationList.Add(item);
						}
					}
				}
				return itemConfigurationList;
			}
			catch (Exception e)
			{
				EnvironmentManager.Instance.ExceptionHandler("GetConfigurationForItemType", e);
				return null;
			}
		}

		public override Item GetItemConfiguration(Guid platformDefinitionId, Guid configId, Guid itemId)
		{
			if (IsDRARIVELItemSupported)
				return base.GetItemConfiguration(platformDefinitionId, configId, itemId);

			XmlNode pluginActiveXmlNode = GetPluginConfiguration(platformDefinitionId);
			if (pluginActiveXmlNode != null)
			{
				XmlNode xmlNode = pluginActiveXmlNode.SelectSingleNode("Configurations/GUID" + configId.ToString() + "[@itemID=\"" + itemId.ToString() + "\"]");
				if (xmlNode != null)
				{
					return ConfigurationUtil.DeserializeItem(xmlNode);
				}
			}
			return null;
		}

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

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private void DeleteItemConfigurationInternal(Guid platformDefinitionId, Item item, bool retry)
		{
			try
			{
				XmlNode pluginActiveXmlNode = GetPluginConfiguration(platformDefinitionId);
				// Items without an object id are stored under their server id, matching the key
				// used by SaveItemConfiguration, so both paths find the same node.
				Guid itemId = (item.FQID.ObjectId == Guid.Empty) ? item.FQID.ServerId.Id : item.FQID.ObjectId;
				
				XmlNode xmlNode = GetItemConfigurationAsXml(platformDefinitionId, item.FQID.Kind, itemId);
				if (xmlNode != null)
				{
					// pluginActiveXmlNode is the node returned by the same cache lookup that found
					// xmlNode, so the Configurations element it owns is the parent of the node
					// being removed.
					XmlNode itemsNode = pluginActiveXmlNode.SelectSingleNode("Configurations");
					itemsNode.RemoveChild(xmlNode);

					// A Modified result means the server copy changed since it was read. The cache
					// is dropped, the delete is tried once more on a fresh copy, and the false
					// flag stops further retries.
					if (FlushSavedItem(platformDefinitionId, item.FQID.Kind) == SessionServerErrorType.Modified && retry)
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

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		public override void SaveItemConfiguration(Guid pluginDefinitionId, Item item)
		{
			if (IsDRARIVELItemSupported)
			{
				base.SaveItemConfiguration(pluginDefinitionId, item);
				return;
			}

			XmlNode replacedNode = null;
			string oldXmlContent = "";
			try
			{
				if (item != null && item.FQID != null && item.FQID.ServerId != null)
				{
					Guid itemId = (item.FQID.ObjectId == Guid.Empty) ? item.FQID.ServerId.Id : item.FQID.ObjectId;

					lock (_pluginCommonConfiguration)
					{
						replacedNode = GetItemConfigurationAsXml(pluginDefinitionId, item.FQID.Kind, itemId);
						XmlWriter tw;
						if (replacedNode != null)
						{
							oldXmlContent = replacedNode.InnerXml;
							// The existing element and its GUID-kind name and itemID attribute are
							// kept; only its children are rewritten, so its place in
							// Configurations does not change.
							replacedNode.InnerXml = "";
							XPathNavigator pn = replacedNode.CreateNavigator();
							tw = pn.AppendChild();
							WriteItemToXmlWriter(tw, item, itemId);
						}
						else
						{
							// GetPluginConfiguration always hands back a document that has the
							// Configurations element, because an initial one is created when
							// nothing is stored.
							XPathNavigator pn = GetPluginConfiguration(pluginDefinitionId).CreateNavigator();
							pn = pn.SelectSingleNode("/PlatformConfiguration/Configurations");
							tw = pn.AppendChild();
							tw.WriteStartElement("GUID" + item.FQID.Kind.ToString());
							tw.WriteAttributeString("itemID", itemId.ToString());
							WriteItemToXmlWriter(tw, item, itemId);
							tw.WriteEndElement();
						}
						tw.Flush();
						tw.Close();
						// A save is sent only for a new node or when the rewritten content differs
						// from the old, so saving an unchanged item costs no server write and no
						// version bump.
						if (replacedNode == null || replacedNode.InnerXml != oldXmlContent)
						{
							SessionServerErrorType error = FlushSavedItem(pluginDefinitionId, item.FQID.Kind);
							if (error != SessionServerErrorType.Success)
							{
								// On Modified the cached document is discarded so the next read
								// reloads the server copy; this local change is dropped and not
								// retried.
								if (error == SessionServerErrorType.Modified)
									RefreshConfiguration(pluginDefinitionId);
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				EnvironmentManager.Instance.Log(true, "PlatformConfigurationManager.SaveItemConfig", "PluginConfiguration: XmlInvalid - " + e.Message);

				// Make sure node is unchanged if exception happened half way through
				if (replacedNode != null && !string.IsNullOrEmpty(oldXmlContent))
					replacedNode.InnerXml = oldXmlContent;
			}
		}

		private XmlNode GetItemConfigurationAsXml(Guid platformDefinitionId, Guid configId, Guid itemId)
		{
			XmlNode pluginActiveXmlNode = GetPluginConfiguration(platformDefinitionId);
			XmlNode xmlNode = pluginActiveXmlNode.SelectSingleNode("Configurations/GUID" + configId.ToString() + "[@itemID=\"" + itemId.ToString() + "\"]");
			return xmlNode;
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "A DRARIVEL plugin could throw any exception")]
		static void WriteItemToXmlWriter(XmlWriter tw, Item item, Guid id)
		{
			tw.WriteElementString("Id", id.ToString());
			tw.WriteElementString("Name", item.Name);

			item.FQID.Serialize(tw);
			if (item.Properties != null && item.Properties.Count > 0)
			{
				tw.WriteStartElement("properties");
                // The keys are copied first so a property getter that changes the dictionary does
                // not break the loop; a key that fails is logged and skipped.
                List<string> keys = item.Properties.Keys.ToList();
                foreach (string key in keys)
				{
					try
					{
						string s = item.Properties[key];

						tw.WriteStartElement("property");
						tw.WriteAttributeString("name", key);
						tw.WriteAttributeString("value", s);
						tw.WriteEndElement();
					}
					catch (Exception e)
					{
						EnvironmentManager.Instance.Log(true, "Item serializer", e.Message);
					}
				}
				tw.WriteEndElement();
			}
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private SessionServerErrorType FlushSavedItem(Guid platformDefinitionId, Guid kind)
		{
			try
			{
				lock (_pluginCommonConfiguration)
				{
					// Nothing is sent when the plugin document is no longer cached, for example
					// after RefreshConfiguration or ApplicationLogOff, and the call still reports
					// Success.
					if (_pluginCommonConfiguration.Contains(platformDefinitionId))
					{
						CustomSettingData customSettingData = new CustomSettingData();
						XmlDocument xmlDocument = (XmlDocument)_pluginCommonConfiguration[platformDefinitionId];
						customSettingData.CustomSettingDataXml = xmlDocument;
                        // The local version is bumped before the save and is not rolled back on
                        // failure; a Modified result is followed by RefreshConfiguration, which
                        // drops the document but leaves this counter in place.
                        if (_pluginCommonConfigurationDataVersion[platformDefinitionId] != null)
						    _pluginCommonConfigurationDataVersion[platformDefinitionId] = (long)_pluginCommonConfigurationDataVersion[platformDefinitionId] + 1;
                        else
                            _pluginCommonConfigurationDataVersion[platformDefinitionId] = (long)1;
						// The version is kept as a long in the cache but sent as an int, so a
						// value past int.MaxValue would wrap in the stored setting.
						customSettingData.DataVersion = (int)(long)_pluginCommonConfigurationDataVersion[platformDefinitionId];

						SessionServerErrorType error = SaveCustomSetting(platformDefinitionId, customSettingData);
						if (error != SessionServerErrorType.Success)
							return error;

						// Only after a successful save is the per-kind version recorded in the
						// change table, so readers of that table never see a version the server
						// rejected.
						StoreUpdatedDataVersion(kind, (long)_pluginCommonConfigurationDataVersion[platformDefinitionId]);
					}
				}
				System.Diagnostics.Trace.WriteLine("----- plugin save:" + platformDefinitionId);
				return SessionServerErrorType.Success;
			}
			catch (Exception e)
			{ 
				EnvironmentManager.Instance.ExceptionHandler("FlushSavedItem", e); 
			}
			return SessionServerErrorType.UnspecifiedError;
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		private void StoreUpdatedDataVersion(Guid kind, long updatedVersion)
		{
			try
			{
				XmlNode root = GetPluginConfiguration(ConfigServiceId);

				// The change table's version is read after GetPluginConfiguration, which makes
				// sure the cache holds an entry for it, at least 0 when the table is first
				// created.
				long dataVersionChgTable = (long) _pluginCommonConfigurationDataVersion[ConfigServiceId];
				XmlNode txnNode = root.SelectSingleNode("Configurations/GUID" + ConfigServiceKind.ToString() + "[@itemID=\"" + kind.ToString() + "\"]");
				if (txnNode != null)
				{
					// Update existing item
					Item item = ConfigurationUtil.DeserializeItem(txnNode);
					// Versions are written with the invariant culture so every reader parses the
					// same digits whatever the server's locale.
					item.Properties["DataVersion"] = updatedVersion.ToString(CultureInfo.InvariantCulture) ?? "";

					txnNode.InnerXml = "";
					XPathNavigator pn = txnNode.CreateNavigator();
					XmlWriter tw = pn.AppendChild();
					WriteItemToXmlWriter(tw, item, kind);
					tw.Flush();
					tw.Close();
				}
				else
				{
					// Add new item
					Item item = new Item(new ServerId("N/A", "N/A", 0, ConfigServiceId), Guid.Empty, kind, "Update", FolderType.No, ConfigServiceKind);
					item.Properties["DataVersion"] = updatedVersion.ToString(CultureInfo.InvariantCulture) ?? "";
					
					XPathNavigator pn = root.CreateNavigator();
					pn = pn.SelectSingleNode("/PlatformConfiguration/Configurations");
					XmlWriter tw = pn.AppendChild();
					tw.WriteStartElement("GUID" + ConfigServiceKind.ToString());
					tw.WriteAttributeString("itemID", kind.ToString());
					WriteItemToXmlWriter(tw, item, kind);
					tw.WriteEndElement();
					tw.Flush();
					tw.Close();
				}

				dataVersionChgTable++;
				// The change table is saved with its version one higher and then dropped from the
				// cache so the next read reloads the server copy. The save result is not checked.
				SaveCustomSetting(ConfigServiceId, new CustomSettingData() { CustomSettingDataXml = root, DataVersion = (int)dataVersionChgTable });
				RefreshConfiguration(ConfigServiceId);
				System.Diagnostics.Trace.WriteLine("----- Config Changed Table = " + root.OuterXml);
			}
			catch (Exception e)
			{ 
				EnvironmentManager.Instance.ExceptionHandler("DRARIVEL:StoreUpdatedDataVersions", e); 
			}
		}
		#endregion

		#region Plugins may want to work with service registrations.

		/// <summary>
		/// Get list of all registered services on a specific server
		/// Each called server should be registered.
		/// </summary>
		/// <param name="serverId">Specify which server should be asked for info.</param>
		/// <returns>list of services registered at a specified server.</returns>
		public override List<ServiceURIInfo> GetRegisteredServiceUriInfo(ServerId serverId)
		{
		    NetworkCredential loginNetworkCredential = EnvironmentManager.Instance.LoginNetworkCredential;
            if (loginNetworkCredential != null)
                return ServiceUtil.GetRegisteredServiceUriInfo(serverId, loginNetworkCredential);
            return new List<ServiceURIInfo>();
        }

		/// <summary>
		/// Get list of all registered instances of a service on a specified server.
		/// </summary>
		/// <param name="serviceType">Specify which service should be asked for info.</param>
		/// <param name="serverId">Specify which server should be asked for info.</param>
		/// <returns>list of services registered at a specified server.</returns>
		public override List<ServiceURIInfo> GetRegisteredServiceUriInfo(Guid serviceType, ServerId serverId)
		{
			NetworkCredential loginNetworkCredential = EnvironmentManager.Instance.LoginNetworkCredential;
			if (loginNetworkCredential != null)
				return ServiceUtil.GetRegisteredServiceUriInfo(serviceType, serverId, loginNetworkCredential);
			return new List<ServiceURIInfo>();
		}

		/// <summary>
		/// Register a new ServerUri for a specified service.
		/// Service could be another server or a plugin running on a server.
		/// <param name="serviceId">Which service type the service instance this service instance should be
		/// part of. Could be the id of another global service or a service registered by same plugin. Only registered through
		/// this method.</param>
		/// <param name="serverId">Which server is this instance hosted on.</param>
		/// <param name="instance">A new guid defining the instance for this service uri. The instance must reamin unchanged 
		/// everytime the service is started.</param>
		/// <param name="uri">The uniform resource identifer for where to find this service.</param>
		/// <param name="name">A human readable name that describes this service instance.</param>
		/// <param name="description">A human readable description that describes this service instance in more detail.</param>
		/// <param name="customData">Any other data. Not interpreted by platform.</param>
		/// </summary>
		public override void RegisterServiceUri(Guid serviceId, ServerId serverId, System.Guid instance, Uri uri, string name, string description, string customData)
		{
			NetworkCredential loginNetworkCredential = EnvironmentManager.Instance.LoginNetworkCredential;
			if (loginNetworkCredential != null)
				ServiceUtil.RegisterServiceUri(serviceId, serverId, instance, loginNetworkCredential, uri, name, description, customData);
		}

		/// <summary>
		/// Unregister a ServerUri for a specified service.
		/// This would be done automatically at server/management software shutdown. However if some 
		/// service is known to move then it needs to be done before service is moved.
		/// </summary>
		/// <param name="serverId">Which server is the service instance hosted on.</param>
		/// <param name="instance">Specify service instance to unregister.</param>
		public override void UnRegisterServiceUri(ServerId serverId, Guid instance)
		{
			NetworkCredential loginNetworkCredential = EnvironmentManager.Instance.LoginNetworkCredential;
			if (loginNetworkCredential != null)
				ServiceUtil.UnRegisterServiceUri(serverId, instance, loginNetworkCredential);
		}
		#endregion

		internal void ApplicationLogOff()
		{
			// The document cache is replaced instead of cleared, so a thread still holding the old
			// table's lock cannot fill the new one; the version table is cleared in place.
			_pluginCommonConfiguration = new Hashtable();
			_pluginCommonConfigurationDataVersion.Clear();
		}

		internal CommandService GetCommandService()
		{
			try
			{
				// The shared command session is rebuilt when missing or when registration time
				// plus time to live has passed; an expired session is closed first.
				if (_scs == null || _loginResult == null || _loginResult.SessionRegistrationTime + _loginResult.SessionTimeToLive < DateTime.UtcNow)
				{
					if (_scs != null)
					{
						_scs.Close();
						_scs = null;
					}
					VideoOS.EventServer.Common.Domain.ConfigHost host = ServerConfigManager.Instance.GetConfigHost(_serverId.Id);
					if (host != null)
					{
						_scs = new CommandService(host.Address, host.Port.ToString(CultureInfo.InvariantCulture), host.CreateCredentials());
						// A new instance guid is used for each login, so every rebuilt session
						// registers as a separate client.
						_instanceGuid = Guid.NewGuid();
						_loginResult = _scs.Login(_instanceGuid);
					}
				}
				return _scs;
			}
			catch (Exception e)
			{
				EnvironmentManager.Instance.ExceptionHandler("GetCommandService", e);
				_scs = null;
				return null;
			}
		}

		internal CommandService GetCommandService(ServerId serverId)
		{
			try
			{
				if (serverId.Id == _serverId.Id)
					return GetCommandService();

				VideoOS.EventServer.Common.Domain.ConfigHost host = ServerConfigManager.Instance.GetConfigHost(serverId.Id);
				if (host != null)
				{
					// A recorder has no command session of its own, so the command service of its
					// parent server is used, and the shared one is reused when that parent is this
					// server.
					if (host.Type == VideoOS.EventServer.Common.Domain.ConfigHost.ServerType.XPRecorder)
					{
						host = ServerConfigManager.Instance.GetConfigHost(host.GuidParent);
						if (host.GuidHost == _serverId.Id)
							return GetCommandService();
					}
					// A session opened for another server is new on every call, and the caller
					// must hand it back through ReleaseCommandService to close it.
					CommandService commandService = new CommandService(host.Address, host.Port.ToString(CultureInfo.InvariantCulture), host.CreateCredentials());
					commandService.Login(Guid.NewGuid());
					return commandService;
				}
			}
			catch (Exception e)
			{
				EnvironmentManager.Instance.ExceptionHandler("GetCommandService", e);
			}
			return null;
		}

		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
		internal void ReleaseCommandService(ServerId serverId, CommandService scs)
		{
			try
			{
				// The shared session of this server is never closed here; GetCommandService closes
				// it when it expires.
				if (serverId.Id == _serverId.Id || scs == _scs)
					return;

				scs.Close();
			}
			catch (Exception e)
			{
				EnvironmentManager.Instance.ExceptionHandler("ReleaseCommandService", e);
			}
		}

		internal static RecorderCommandService GetRecorderCommandService(FQID deviceId)
		{
			if (deviceId.ServerId.ServerType == "XPCO")
			{
				StatusSessionServer statusSession = Server.Instance.getPacketHandler(VideoOS.EventServer.Common.Domain.ConfigHost.ServerType.XPServer).GetStatusSession(deviceId.ServerId.Id) as StatusSessionServer;
				if (statusSession != null && statusSession.Connected)
					return statusSession.GetCommandService().LookupRecorderFromDeviceId(deviceId.ObjectId);
			}
			else if (deviceId.ServerId.ServerType == "XPCORS")
			{
				StatusSessionRecorder statusSession = Server.Instance.getPacketHandler(VideoOS.EventServer.Common.Domain.ConfigHost.ServerType.XPServer).GetStatusSession(deviceId.ServerId.Id) as StatusSessionRecorder;
				if (statusSession != null && statusSession.Connected)
					return statusSession.GetCommandService().LookupRecorderFromDeviceId(deviceId.ObjectId);
			}
			return null;
		}

		internal static CommandService GetCommandService(FQID deviceId)
		{
			// Type "XPE" has no command service, so null is returned at once.
			if (deviceId.ServerId.ServerType == "XPE")
				return null;

			if (deviceId.ServerId.ServerType == "XPCO")
			{
				StatusSessionServer statusSession = Server.Instance.getPacketHandler(VideoOS.EventServer.Common.Domain.ConfigHost.ServerType.XPServer).GetStatusSession(deviceId.ServerId.Id) as StatusSessionServer;
				if (statusSession != null && statusSession.Connected)
					return statusSession.GetCommandService();
			}
			else if (deviceId.ServerId.ServerType == "XPCORS")
			{
				StatusSessionRecorder statusSession = Server.Instance.getPacketHandler(VideoOS.EventServer.Common.Domain.ConfigHost.ServerType.XPServer).GetStatusSession(deviceId.ServerId.Id) as StatusSessionRecorder;
				if (statusSession != null && statusSession.Connected)
					return statusSession.GetCommandService();
			}
			return null;
		}

		internal string GetToken(ServerId serverId)
		{
			string token = null;
			if (serverId == null)
				serverId = _serverId;

			if (serverId.ServerType == "XPCO")
			{
				StatusSessionServer statusSession = Server.Instance.getPacketHandler(VideoOS.EventServer.Common.Domain.ConfigHost.ServerType.XPServer).GetStatusSession(serverId.Id) as StatusSessionServer;
				if (statusSession != null && statusSession.Connected)
					token = statusSession.GetCommandService().LoginToken;
			}
			else if (serverId.ServerType == "XPCORS")
			{
				StatusSessionRecorder statusSession = Server.Instance.getPacketHandler(VideoOS.EventServer.Common.Domain.ConfigHost.ServerType.XPServer).GetStatusSession(serverId.Id) as StatusSessionRecorder;
				if (statusSession != null && statusSession.Connected)
					token = statusSession.GetCommandService().LoginToken;
			}

			// A blank token is returned as null, so callers only have to check for null.
			if (string.IsNullOrWhiteSpace(token))
				return null;
			return token;
		}
	}



}
