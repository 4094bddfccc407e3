/*
 * Answers item queries for the event server's environment. It builds the top-level item list from
 * configured hosts and plugin item nodes, resolves an FQID to a single Item, and lists the items
 * of a given kind. The async request methods queue the work on the thread pool with a container
 * that holds the handler, optional control and caller reference, then hand the result to the
 * handler. Host data comes from the ServerConfigManager singleton, device data from the injected
 * repository or the cached ItemRepository singleton, and anything else from plugin item nodes.
 * Exceptions from plugins and from child enumeration go to EnvironmentManager's exception handler,
 * so one failure does not empty the whole result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;
using System.Windows.Forms;
using VideoOS.EventServer.Common;
using items = VideoOS.EventServer.Common.Domain.Items;

using VideoOS.Platform;
using VideoOS.Platform.Admin;
using VideoOS.Platform.ConfigurationItems;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.Util;
using TypeConverter = VideoOS.Event.Server.Utils.TypeConverter;
using VideoOS.EventServer.Common.Domain;
using Category = VideoOS.Platform.Admin.Category;

namespace VideoOS.Event.Server.DRARIVEL.Environment
{
	internal class ESConfigurationAsync
	{
		/// <summary>
		/// Used by LookupItem to resolve object ids into repository items; the constructor refuses
		/// null, so later calls never need to check it.
		/// </summary>
		private readonly VideoOS.EventServer.Common.Domain.Items.IItemRepository _itemStatus;

		public ESConfigurationAsync(VideoOS.EventServer.Common.Domain.Items.IItemRepository itemStatus)
		{
			_itemStatus = itemStatus ??
			             throw new ArgumentNullException(nameof(itemStatus));
		}
		#region Async methods

		/// <summary>
		/// Returns at once; the list arrives later through the handler. UnsafeQueueUserWorkItem
		/// does not flow the caller's execution context to the pool thread.
		/// </summary>
		internal void RequestAsyncItems(AsyncItemsHandler handler, Control control, object callerreference)
		{
			System.Threading.ThreadPool.UnsafeQueueUserWorkItem(RespondAsyncItems, new ThreadPoolContainer(handler, control, callerreference));
		}

		/// <summary>
		/// Runs on a pool thread. With a control, BeginInvoke queues the handler onto that
		/// control's UI thread without waiting; without one, the handler runs right here on the
		/// pool thread.
		/// </summary>
		void RespondAsyncItems(object threadPoolContainer)
		{
			ThreadPoolContainer response = (ThreadPoolContainer)threadPoolContainer;
			List<Item> items = new List<Item>();

			items = BuildTopLevelItems();

			if (response.Control != null)
				response.Control.BeginInvoke(response.AsyncItemsHandler, new object[] { items, response.CallerReference });
			else
				response.AsyncItemsHandler(items, response.CallerReference);
		}

		/// <summary>
		/// Same pattern as RequestAsyncItems for one item; a null fqid makes LookupItem return
		/// null, and the handler then receives null.
		/// </summary>
		internal void RequestAsyncLookupItem(FQID fqid, AsyncItemHandler handler, Control control, object callerreference)
		{
			System.Threading.ThreadPool.UnsafeQueueUserWorkItem(RespondAsyncLookupItem, new AsyncLokupItemContainer(handler, control, callerreference, fqid));
		}
		void RespondAsyncLookupItem(object threadPoolContainer)
		{
			AsyncLokupItemContainer response = (AsyncLokupItemContainer)threadPoolContainer;
			Item item;

			item = LookupItem(response.FQID);

			if (response.Control != null)
				response.Control.BeginInvoke(response.AsyncItemHandler, new object[] { item, response.CallerReference });
			else
				response.AsyncItemHandler(item, response.CallerReference);
		}

		/// <summary>
		/// Carries the request across the thread-pool boundary; CallerThread is the thread that
		/// built the container, which is the requesting thread.
		/// </summary>
		internal class ThreadPoolContainer
		{
			System.Threading.Thread _callerThread;
			object _callerReference;
			AsyncItemsHandler _handler;
			System.Windows.Forms.Control _control;

			internal ThreadPoolContainer(AsyncItemsHandler handler, System.Windows.Forms.Control control, object callerReference)
			{
				_callerThread = System.Threading.Thread.CurrentThread;
				_handler = handler;
				_callerReference = callerReference;
				_control = control;
			}

			internal System.Threading.Thread CallerThread
			{
				get
				{
					return _callerThread;
				}
			}

			internal object CallerReference
			{
				get
				{
					return _callerReference;
				}
			}

			internal AsyncItemsHandler AsyncItemsHandler
			{
				get
				{
					return _handler;
				}
			}
			internal System.Windows.Forms.Control Control
			{
				get
				{
					return _control;
				}
			}
		}
		/// <summary>
		/// Same bundle as ThreadPoolContainer, plus the FQID to resolve and a handler for a single
		/// item.
		/// </summary>
		internal class AsyncLokupItemContainer
		{
			System.Threading.Thread _callerThread;
			object _callerReference;
			AsyncItemHandler _handler;
			System.Windows.Forms.Control _control;
			FQID _fqid;

			internal AsyncLokupItemContainer(AsyncItemHandler handler, System.Windows.Forms.Control control, object callerReference, FQID fqid)
			{
				_callerThread = System.Threading.Thread.CurrentThread;
				_handler = handler;
				_callerReference = callerReference;
				_control = control;
				_fqid = fqid;
			}

			internal System.Threading.Thread CallerThread
			{
				get
				{
					return _callerThread;
				}
			}

			internal object CallerReference
			{
				get
				{
					return _callerReference;
				}
			}

			internal AsyncItemHandler AsyncItemHandler
			{
				get
				{
					return _handler;
				}
			}
			internal System.Windows.Forms.Control Control
			{
				get
				{
					return _control;
				}
			}
			internal FQID FQID
			{
				get
				{
					return _fqid;
				}
			}
		}
		/// <summary>
		/// Bundles a Category with a handler for a list of items; its AsyncItemHandler property
		/// returns that list handler.
		/// </summary>
		internal class AsyncLookupCategoryContainer
		{
			System.Threading.Thread _callerThread;
			object _callerReference;
			AsyncItemsHandler _handler;
			System.Windows.Forms.Control _control;
			Category _category;

			internal AsyncLookupCategoryContainer(AsyncItemsHandler handler, System.Windows.Forms.Control control, object callerReference, Category id)
			{
				_callerThread = System.Threading.Thread.CurrentThread;
				_handler = handler;
				_callerReference = callerReference;
				_control = control;
				_category = id;
			}

			internal System.Threading.Thread CallerThread
			{
				get
				{
					return _callerThread;
				}
			}

			internal object CallerReference
			{
				get
				{
					return _callerReference;
				}
			}

			internal AsyncItemsHandler AsyncItemHandler
			{
				get
				{
					return _handler;
				}
			}
			internal System.Windows.Forms.Control Control
			{
				get
				{
					return _control;
				}
			}
			internal Category Category
			{
				get
				{
					return _category;
				}
			}
		}
		#endregion

		/// <summary>
		/// Only hosts with no parent that are not management servers become top-level ServerItems.
		/// For example, a recording server whose GuidParent names another host is left out here and
		/// appears only in that host's GetChildren.
		/// </summary>
		public List<Item> BuildTopLevelItems()
		{
			List<Item> list = new List<Item>();
			foreach (VideoOS.EventServer.Common.Domain.ConfigHost host in VideoOS.Event.Server.Communication.ServerConfigManager.Instance.GetAllConfigHost())
			{
				if (host.GuidParent == Guid.Empty && host.Type != VideoOS.EventServer.Common.Domain.ConfigHost.ServerType.ManagementServer)
				{
					list.Add(new ServerItem(host, TypeConverter.GetServerFQID(host), host.EngineName));
				}
			}

			// Without a login to the master site, only the server items are returned and plugins
			// are not asked.
			if (!VideoOS.Platform.ConfigurationItems.Factory.IsLoginEstablished(VideoOS.Platform.EnvironmentManager.Instance.MasterSite.ServerId))
				return list;
			foreach (PluginDefinition pluginDef in VideoOS.Platform.Util.PluginManager.GetPluginDefinitions())
			{
				// The try wraps each plugin, so a throwing plugin loses its remaining nodes while
				// the other plugins still contribute. Items already added from that plugin's
				// earlier nodes stay in the list.
				try
				{
					if (pluginDef.ItemNodes != null)
						foreach (ItemNode node in pluginDef.ItemNodes)
						{
							List<Item> items = node.ItemManager.GetItems();
							if (items != null && items.Count > 0)
								list.AddRange(items);
						}
				}
				catch (Exception ex)
				{	// DRARIVEL must not kill whole environment 
					EnvironmentManager.Instance.ExceptionHandler("DRARIVEL:ESConfigurationAsync.BuildTopLevelItems()", ex);
				}
			}
			return list;
		}

		/// <summary>
		/// Resolution order: configured hosts, then the item repository, then the plugin item-node
		/// tree. Returns null when nothing matches.
		/// </summary>
		internal Item LookupItem(FQID fqid)
		{
			if (fqid == null)
				return null;

			// A Server-kind FQID never reaches the plugin search. A known host of type Service or
			// RecordingServer becomes a ServerItem. Any other host type, or an unknown host, falls
			// back to a repository lookup by ObjectId, which yields a DeviceItem or null.
			if (fqid.Kind == Kind.Server)
			{
				// if it is a known server
				VideoOS.EventServer.Common.Domain.ConfigHost item = VideoOS.Event.Server.Communication.ServerConfigManager.Instance.GetConfigHost(fqid.ServerId.Id);
				if (item != null)
				{
					if (item.Type == VideoOS.EventServer.Common.Domain.ConfigHost.ServerType.Service ||
						item.Type == VideoOS.EventServer.Common.Domain.ConfigHost.ServerType.RecordingServer)
						return new ServerItem(item, TypeConverter.GetServerFQID(item), item.EngineName);
				}
				// it is an unknown server
				if (fqid.ObjectId != Guid.Empty)
				{
					items.BaseItem localItem = _itemStatus.GetItem(fqid.ObjectId.ToString());
					if (localItem != null)
					{
						return new VideoOS.EventServer.Common.Domain.DeviceItem(fqid.ServerId, localItem, _itemStatus);
					}
					return null;
				}
				return null;
			}
			else
			{
				// Here only an enabled item with a non-empty kind that is not Gis gives a result.
				// Anything else falls through to the plugin search below.
				if (fqid.ObjectId != Guid.Empty)
				{
					items.BaseItem localItem = _itemStatus.GetItem(fqid.ObjectId.ToString());
					if (localItem != null)
					{
						if (localItem.Enabled != null && localItem.Enabled.Value)
						{
							Guid kind = items.KindProvider.GetKind(localItem);
							if (kind != Guid.Empty)
							{
								if (localItem.Type != VideoOS.EventServer.Common.Domain.Items.ItemType.Gis)
								{
									// A Recorder item whose FQID server is a known Service or
									// RecordingServer host is returned as a ServerItem. Otherwise
									// it is handled like any other device.
									if (localItem.Type == VideoOS.EventServer.Common.Domain.Items.ItemType.Recorder)
									{
										// if it is a known server
										VideoOS.EventServer.Common.Domain.ConfigHost item = VideoOS.Event.Server.Communication.ServerConfigManager.Instance.GetConfigHost(fqid.ServerId.Id);
										if (item != null)
										{
											if (item.Type == VideoOS.EventServer.Common.Domain.ConfigHost.ServerType.Service ||
											    item.Type == VideoOS.EventServer.Common.Domain.ConfigHost.ServerType.RecordingServer)
												return new ServerItem(item, TypeConverter.GetServerFQID(item), item.EngineName);
										}
									}
									// The device's ServerId comes from its parent host when
									// ServerConfigManager knows that host, and from the requested
									// FQID otherwise; both branches use the ItemRepository
									// singleton, not _itemStatus.
									VideoOS.EventServer.Common.Domain.ConfigHost host = VideoOS.Event.Server.Communication.ServerConfigManager.Instance.GetConfigHost(localItem.ParentGuid);
									if (host == null)
										return new VideoOS.EventServer.Common.Domain.DeviceItem(fqid.ServerId, localItem, VideoOS.EventServer.Common.Cache.ItemRepository.getInstance());
									return new VideoOS.EventServer.Common.Domain.DeviceItem(TypeConverter.GetServerFQID(host).ServerId, localItem, VideoOS.EventServer.Common.Cache.ItemRepository.getInstance());
								}
							}
						}
					}
				}
			}
		
			// The first node whose ItemKind equals fqid.Kind decides the result, even if its
			// GetItem returns null. Other top-level nodes have their children searched
			// depth-first. This loop has no try, so a plugin exception reaches the caller.
			foreach (PluginDefinition plugin in VideoOS.Platform.Util.PluginManager.GetPluginDefinitions())
			{
				if (plugin.ItemNodes != null)
				{
					foreach (ItemNode adminNode in plugin.ItemNodes)
					{
						if (fqid.Kind == adminNode.ItemKind)
							return adminNode.ItemManager.GetItem(fqid);
						else
						{
							Item toReturn = null;
							if (adminNode.ItemNodes != null)
								toReturn = SearchChildAdminNodes(plugin, adminNode.ItemNodes, fqid);

							if (toReturn != null)
								return toReturn;
						}
					}
				}
			}
			return null;
		}
		/// <summary>
		/// Never returns null: server kinds come from configured hosts, device kinds from the cache
		/// repository, and other kinds from a plugin node. An unmatched kind gives an empty
		/// collection.
		/// </summary>
		internal ReadOnlyCollection<Item> LookupKind(Guid kind)
		{
			if (kind == Kind.Server)
			{
				List<Item> list = new List<Item>();
				foreach (VideoOS.EventServer.Common.Domain.ConfigHost host in VideoOS.Event.Server.Communication.ServerConfigManager.Instance.GetAllConfigHost())
				{
					// Unlike BuildTopLevelItems, parent links are ignored here, so nested Service
					// and RecordingServer hosts are listed too.
					if (host.Type == VideoOS.EventServer.Common.Domain.ConfigHost.ServerType.Service ||
						host.Type == VideoOS.EventServer.Common.Domain.ConfigHost.ServerType.RecordingServer)
						list.Add(new ServerItem(host, TypeConverter.GetServerFQID(host), host.EngineName));
				}
				return list.AsReadOnly();
			}
			// These six device kinds are served by the cached ItemRepository instead of a plugin.
			if (kind == Kind.Camera || kind == Kind.InputEvent || kind == Kind.Output || kind == Kind.TriggerEvent || kind == Kind.Microphone || kind == Kind.Speaker)
				return VideoOS.EventServer.Common.Cache.ItemRepository.getInstance().GetItemsByKind(kind);

			ItemNode itemManager = PluginManager.GetItemNode(kind);
			if (itemManager != null)
				return itemManager.ItemManager.GetItems().AsReadOnly();

			return new List<Item>().AsReadOnly();
		}

		/// <summary>
		/// Depth-first, pre-order search. A matching node's GetItem result is returned from this
		/// call even when null. The caller then sees null and moves on to the next sibling, so a
		/// null match deep down does not end the whole search.
		/// </summary>
		static Item SearchChildAdminNodes(PluginDefinition plugin, List<ItemNode> adminNodes, FQID fqid)
		{
			foreach (ItemNode adminNode in adminNodes)
			{
				if (fqid.Kind == adminNode.ItemKind)
					return adminNode.ItemManager.GetItem(fqid);
				else
				{
					Item toReturn = null;
					if (adminNode.ItemNodes != null)
						toReturn = SearchChildAdminNodes(plugin, adminNode.ItemNodes, fqid);

					if (toReturn != null)
						return toReturn;
				}
			}
			return null;
		}

		/// <summary>
		/// Tree node for a configured host; the host is kept so GetChildren can find the devices
		/// whose parent is its GuidHost.
		/// </summary>
		internal class ServerItem : Item
		{
			VideoOS.EventServer.Common.Domain.ConfigHost _configHost;
			internal ServerItem(VideoOS.EventServer.Common.Domain.ConfigHost configHost, FQID serverFQID, string name)
				: base(serverFQID, name)
			{
				_configHost = configHost;
			}

			/// <summary>
			/// Child hosts are matched by this item's FQID server id, but devices are matched by
			/// the stored host's GuidHost. Only child hosts of type Service or RecordingServer are
			/// listed, followed by enabled devices whose kind is neither empty nor Server.
			/// </summary>
			public override List<Item> GetChildren()
			{
				List<Item> list = new List<Item>();
				try
				{
					foreach (VideoOS.EventServer.Common.Domain.ConfigHost host in VideoOS.Event.Server.Communication.ServerConfigManager.Instance.GetAllConfigHost())
					{
						if (host.GuidParent == FQID.ServerId.Id)
						{
							if (host.Type == VideoOS.EventServer.Common.Domain.ConfigHost.ServerType.Service ||
								host.Type == VideoOS.EventServer.Common.Domain.ConfigHost.ServerType.RecordingServer)
								list.Add(new ServerItem(host, TypeConverter.GetServerFQID(host), host.EngineName));
						}
					}
					// GetChildren always reads the ItemRepository singleton; the null check lets
					// it still return the child hosts when no instance is available.
					VideoOS.EventServer.Common.Cache.ItemRepository ItemStatus = VideoOS.EventServer.Common.Cache.ItemRepository.getInstance();
					if (ItemStatus != null)
					{
						foreach (string key in ItemStatus.GetAllItemsForParent(_configHost.GuidHost))
						{
							items.BaseItem localItem = ItemStatus.Item(key);
							if (localItem != null)
							{
								Guid kind = items.KindProvider.GetKind(localItem);
								if (kind != Kind.Server && kind != Guid.Empty)
								{
									if (localItem.Enabled != null && localItem.Enabled.Value)
									{
										list.Add(new VideoOS.EventServer.Common.Domain.DeviceItem(FQID.ServerId, localItem, VideoOS.EventServer.Common.Cache.ItemRepository.getInstance()));
									}
								}
							}
						}
					}
				}
				catch (Exception ex)
				{	// DRARIVEL must not kill whole environment 
					// Reported and swallowed: the caller gets whatever children were gathered
					// before the failure.
					EnvironmentManager.Instance.ExceptionHandler("DRARIVEL:ServerItem.GetChildren()", ex);
				}
				return list;
			}
		}
	}
}
