/*
 * Converts between FQID objects and string ids in both directions. GetIdsAsStringList writes each
 * FQID as a bare object guid, a bare server guid, or "guid:kind" for doors and system-defined
 * folders; GetFQID(string) parses those forms back. Guid lookups try the server config manager
 * before the item repository, and item FQIDs are built once and cached on the BaseItem. Server ids
 * come from a ConfigHost when one is known, otherwise from a placeholder labelled "XP".
 */
namespace VideoOS.EventServer.Common.Domain.Items
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Diagnostics.CodeAnalysis;
	using System.Globalization;

	using VideoOS.EventServer.Common.Domain.Repository;
	using VideoOS.Platform;
	using VideoOS.Platform.AccessControl.Internal.Util;

	public class FullyQualifiedIdentifierProvider : ServerIdProvider, IFullyQualifiedIdentifierProvider
	{
		private readonly IItemRepository _itemRepository;
		private readonly IServerConfigManager _serverConfigManager;

		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "By design")]
		public FullyQualifiedIdentifierProvider(IItemRepository itemRepository, IServerConfigManager serverConfigManager, IAccessControlRepository accessControlRepository)
			: base(serverConfigManager, accessControlRepository)
		{
			_itemRepository = itemRepository;
			_serverConfigManager = serverConfigManager;
		}

		/// <summary>
		/// The door check comes first, so a door is written as objectId:kind whatever its folder
		/// type. A Server FQID whose ObjectId is empty or equals its server guid becomes the bare
		/// server guid. Other system-defined FQIDs become serverGuid:kind, and any other folder
		/// type is dropped. A null list gives an empty list.
		/// </summary>
		public List<string> GetIdsAsStringList(List<FQID> fqids)
		{
			List<string> ids = new List<string>();

			if (fqids != null)
			{
				foreach (var fqid in fqids)
				{
					if (fqid.Kind == CategoryHandler.CategoryUnitTypeDoor.Id)
					{
						ids.Add(string.Format(CultureInfo.InvariantCulture, "{0}:{1}", fqid.ObjectId, fqid.Kind));
					}
					else if (fqid.FolderType == FolderType.No)
					{
						ids.Add(fqid.ObjectId.ToString());
					}
					else
					{
						if (fqid.Kind == VideoOS.Platform.Kind.Server && fqid.ServerId.Id != Guid.Empty)
						{
							if (fqid.ObjectId == Guid.Empty || fqid.ObjectId == fqid.ServerId.Id)
							{
								ids.Add(fqid.ServerId.Id.ToString());
								continue;
							}
						}

						if (fqid.FolderType == FolderType.SystemDefined)
						{
							ids.Add(string.Format(CultureInfo.InvariantCulture, "{0}:{1}", fqid.ServerId.Id, fqid.Kind));
						}
					}
				}
			}

			return ids;
		}

		/// <summary>
		/// A later FQID with the same ObjectId overwrites the earlier entry.
		/// </summary>
		public Hashtable GetIdsAndServerIdsAsHashtable(List<FQID> fqids)
		{
			Hashtable ids = new Hashtable();

			if (fqids != null)
			{
				foreach (var fqid in fqids)
				{
					ids[fqid.ObjectId.ToString()] = fqid.ServerId.Id.ToString();
				}
			}

			return ids;
		}

		/// <summary>
		/// Only the keys carry meaning; each value is an empty string, and duplicate ids become one
		/// key.
		/// </summary>
		public Hashtable GetIdsAsHashtable(List<FQID> fqids)
		{
			Hashtable ids = new Hashtable();
			foreach (var id in GetIdsAsStringList(fqids))
			{
				ids[id] = "";
			}

			return ids;
		}

		/// <summary>
		/// Ids that GetFQID cannot resolve or parse are left out of the result.
		/// </summary>
		public List<FQID> GetFQIDsFromIds(IEnumerable ids)
		{
			List<FQID> fqids = new List<FQID>();

			foreach (string id in ids)
			{
				var fqid = GetFQID(id);
				if (fqid != null)
				{
					fqids.Add(fqid);
				}
			}

			return fqids;
		}

		/// <summary>
		/// A plain guid never yields null: it resolves through GetFQID(Guid), or else becomes a
		/// placeholder FQID with that object id and FolderType.No. Other strings are split at the
		/// first colon, and a kind part that does not parse becomes Guid.Empty.
		/// </summary>
		public FQID GetFQID(string idString)
		{
			if (Guid.TryParse(idString, out var id))
			{
				var fqid = GetFQID(id);
				if (fqid != null)
				{
					return fqid;
				}

				//Fake it...
				return new FQID(new ServerId("XP", "", 0, Guid.Empty), Guid.Empty, id, FolderType.No, Guid.Empty);
			}

			// Example: "serverGuid:kindGuid" with a non-door kind yields a system-defined FQID
			// with an empty ObjectId. Its server id comes from GetServerId(kind, serverGuid), and
			// ParentId is that server id's guid. A string with no colon that is not a guid returns
			// null.
			var index = idString.IndexOf(':');
			if (index > -1)
			{
				var serverIdString = idString.Substring(0, index);
				Guid.TryParse(idString.Substring(index + 1), out var kind);

				ServerId serverId = null;
				Guid.TryParse(serverIdString, out id);
				if (id != Guid.Empty)
				{
					// For doors the part before the colon is the door's own object guid, as
					// GetIdsAsStringList writes it, so the door's FQID is reused with only Kind
					// replaced.
					if (kind == CategoryHandler.CategoryUnitTypeDoor.Id)
					{
						var doorFqid = GetFQID(id);
						// This is always a request to the door owning server, ie. same fqid, except the kind
						if (doorFqid != null)
						{
							return new FQID(doorFqid.ServerId, doorFqid.ParentId, doorFqid.ObjectId, doorFqid.FolderType, kind);
						}

						serverId = GetServerId(kind, id);
					}
					else
					{
						serverId = GetServerId(kind, id);
					}
				}
				else
				{
					// An empty or unparsable first part gives a placeholder server id with an
					// empty guid.
					serverId = new ServerId("XP", "", 0, Guid.Empty);
				}

				return new FQID(serverId, serverId.Id, Guid.Empty, FolderType.SystemDefined, kind);
			}

			return null;
		}

		/// <summary>
		/// Config hosts are checked before repository items, so a guid known to both resolves as a
		/// server.
		/// </summary>
		public FQID GetFQID(Guid id)
		{
			var serverConfig = _serverConfigManager.GetConfigHost(id);
			if (serverConfig != null)
			{
				return GetServerFQID(serverConfig);
			}

			var item = _itemRepository.GetItem(id.ToString());
			if (item != null)
			{
				return GetItemFQID(item, item.ParentGuid);
			}

			return null;
		}

		/// <summary>
		/// The result is cached on item.FQID; once set, later changes to the item's type, parent or
		/// serverGuid argument do not change it. Plug-in items use PlugInType as their kind, and
		/// other items get a kind from KindProvider using Type and Subtype.
		/// </summary>
		public FQID GetItemFQID(BaseItem item, Guid serverGuid)
		{
			if (item.FQID == null)
			{
				if (item.Type == ItemType.Server)
				{
					item.FQID = GetServerFQID(item.Guid, item);
				}
				else
				{
					Guid kind;
					if (item is PlugInItem plugInItem && plugInItem.Type == ItemType.PlugIn)
					{
						kind = plugInItem.PlugInType;
					}
					else
					{
						kind = KindProvider.GetKind(item.Type, item.Subtype);
					}

					var serverId = GetServerId(kind, serverGuid);
					item.FQID = new FQID(serverId, item.ParentGuid, item.Guid, FolderType.No, kind);
				}
			}

			return item.FQID;
		}

		/// <summary>
		/// Picks the server id label from the host type; any type other than the two checked keeps
		/// "XP".
		/// </summary>
		private static ServerId GetServerId(ConfigHost ch)
		{
			var serverId = "XP";
			if (ch.Type == ConfigHost.ServerType.XPServer)
			{
				serverId = "XPCO";
			}

			if (ch.Type == ConfigHost.ServerType.XPRecorder)
			{
				serverId = "XPCORS";
			}

			return new ServerId(serverId, ch.Scheme, ch.Address, ch.Port, ch.GuidHost);
		}

		private static FQID GetServerFQID(ConfigHost ch)
		{
			return new FQID(GetServerId(ch), ch.GuidParent, ch.GuidHost, FolderType.SystemDefined, VideoOS.Platform.Kind.Server);
		}

		private FQID GetServerFQID(Guid serverGuid)
		{
			return GetServerFQID(serverGuid, null);
		}

		/// <summary>
		/// Without a known config host, builds a placeholder server id from the item's Uri scheme,
		/// host and port when an item is given, or with an empty address otherwise; the FQID has an
		/// empty parent.
		/// </summary>
		private FQID GetServerFQID(Guid serverGuid, BaseItem item)
		{
			var configHost = _serverConfigManager.GetConfigHost(serverGuid);
			if (configHost != null)
			{
				return GetServerFQID(configHost);
			}

			ServerId serverId;
			if (item != null)
			{
				serverId = new ServerId("XP", item.SchemeAddress, item.IpAddress, item.PortAddress, serverGuid);
			}
			else
			{
				serverId = new ServerId("XP", "", 0, serverGuid);
			}

			return new FQID(serverId, Guid.Empty, serverGuid, FolderType.SystemDefined, VideoOS.Platform.Kind.Server);
		}
	}
}
