/*
 * Serves layout groups and their folders to a path-addressed configuration tree, with the data
 * coming from ServerGroup queries. Each read or validate entry point null-checks its arguments and
 * runs ThrowIfPathInvalid. It then maps the path's item type to a structure type and turns lookup
 * misses or type mismatches into PathNotFoundException carrying the path text. GetChildItems lists
 * the groups under a folder, or returns the single folder inside a group, and GetItem returns one
 * folder or group. ValidateItem only confirms that a group exists with the expected type, and
 * writes and method calls throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Utilities.Validation;
namespace VideoOS.Management.Server.ConfigurationApi
{
	[EntityName("ConfigAPILayoutGroupFolder")]
	[EntityName("ConfigAPILayoutGroup")]
	internal class ServerGroupConfigurationApi : ConfigurationApiBase, IConfigurationApiSupport
	{
		/// <summary>
		/// Throws for any input; this matches the empty MethodIds array that
		/// ConvertToConfigurationItem gives every group.
		/// </summary>
		public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string method)
		{
			throw new NotSupportedException();
		}
		public ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
		{
			throw new NotSupportedException();
		}
		/// <summary>
		/// Checks all four arguments and both paths before delegating, and discards the name and
		/// description that ValidateItemInternal reads.
		/// </summary>
		public ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
		{
			requestContext.NullCheck(nameof(requestContext));
			item.NullCheck(nameof(item));
			path.NullCheck(nameof(path));
			parentPath.NullCheck(nameof(parentPath));
			ThrowIfPathInvalid(path);
			ThrowIfPathInvalid(parentPath);
			return ValidateItemInternal(requestContext, item, path, out _, out _);
		}
		/// <summary>
		/// Only item paths are validated. A folder path reaches the NotSupportedException below,
		/// which is not an ArgumentException and so leaves the method. For an item path, the group
		/// must exist and carry the structure type implied by item.ItemType, and on success the
		/// input item is returned unchanged as ResultItem.
		/// </summary>
		private static ValidateResult ValidateItemInternal(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, out string name, out string description)
		{
			name = null;
			description = null;
			try
			{
				if (!path.IsFolder)
				{
					if (item.Properties != null)
					{
						// Name and Description only reach the out parameters and are not checked
						// here.
						item.Properties.TryGetPropertyValue("Name", out name);
						item.Properties.TryGetPropertyValue("Description", out description);
					}
					ServerGroup.EnumStructureType structureType;
					try
					{
						structureType = ConvertItemTypeToStructureType(item.ItemType);
					}
					catch (ConfigurationFaultException.PathNotFoundException)
					{
						// Rethrown with the path text, because ConvertItemTypeToStructureType
						// throws without a message.
						throw new ConfigurationFaultException.PathNotFoundException(path.Text);
					}
					try
					{
						var serverGroup = ServerGroup.QueryServerGroupById(requestContext, path.Id);
						// A group that exists but has another structure type is reported as not
						// found, the same as a missing group.
						if (serverGroup.StructureType != structureType)
						{
							throw new ConfigurationFaultException.PathNotFoundException(path.Text);
						}
					}
					catch (ServerGroupNotFoundException)
					{
						throw new ConfigurationFaultException.PathNotFoundException(path.Text);
					}
					var validateResult = new ValidateResult();
					validateResult.ValidatedOk = true;
					validateResult.ResultItem = item;
					return validateResult;
				}
				throw new NotSupportedException();
			}
			catch (ArgumentException exception)
			{
				// An ArgumentException becomes a failed ValidateResult when ErrorHelper can map it
				// against the item's properties. Otherwise the bare throw rethrows it with its
				// original stack trace.
				var validateResult = ErrorHelper.CreateValidateResult(exception, item.Properties);
				if (validateResult != null) return validateResult;
				throw;
			}
		}
		/// <summary>
		/// A folder path returns one item per child group of the matching type, and an empty query
		/// result gives an empty array. An item path returns a one-element array holding the folder
		/// inside that group.
		/// </summary>
		public ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
		{
			requestContext.NullCheck(nameof(requestContext));
			path.NullCheck(nameof(path));
			ThrowIfPathInvalid(path);
			ServerGroup.EnumStructureType structureType;
			if (path.IsFolder)
			{
				try
				{
					structureType = ConvertItemTypeToStructureType(path.ItemType);
				}
				catch (ConfigurationFaultException.PathNotFoundException)
				{
					throw new ConfigurationFaultException.PathNotFoundException(path.Text);
				}
				ServerGroup[] serverGroups = null;
				// For a folder directly under System, ThrowIfPathInvalid does not check the Id as
				// a GUID, and children are queried by a fixed parent group id instead of path.Id.
				if (string.Equals(path.ParentItemType, "System", StringComparison.Ordinal))
				{
					serverGroups = ServerGroup.QueryServerGroupsByParentGroupId(requestContext, structureType, "430C2FE2-B233-42DA-B508-1A22EF03383D");
				}
				else
				{
					try
					{
						// For a nested folder, the owning group must exist and have the same
						// structure type before its children are listed.
						var serverGroup = ServerGroup.QueryServerGroupById(requestContext, path.Id);
						if (serverGroup.StructureType != structureType)
						{
							throw new ConfigurationFaultException.PathNotFoundException(path.Text);
						}
					}
					catch (ServerGroupNotFoundException)
					{
						throw new ConfigurationFaultException.PathNotFoundException(path.Text);
					}
					serverGroups = ServerGroup.QueryServerGroupsByParentGroupId(requestContext, structureType, path.Id);
				}
				var result = new List<ConfigurationItem>();
				foreach (var serverGroup in serverGroups)
				{
					// Every child gets this folder path as its parent path.
					var item = ConvertToConfigurationItem(path, serverGroup);
					result.Add(item);
				}
				return result.ToArray();
			}
			else
			{
				try
				{
					structureType = ConvertItemTypeToStructureType(path.ItemType);
				}
				catch (ConfigurationFaultException.PathNotFoundException)
				{
					throw new ConfigurationFaultException.PathNotFoundException(path.Text);
				}
				try
				{
					var serverGroup = ServerGroup.QueryServerGroupById(requestContext, path.Id);
					if (serverGroup.StructureType != structureType)
					{
						throw new ConfigurationFaultException.PathNotFoundException(path.Text);
					}
				}
				catch (ServerGroupNotFoundException)
				{
					throw new ConfigurationFaultException.PathNotFoundException(path.Text);
				}
				// The folder sits inside the group, so the tree can descend from group to folder
				// to group.
				var item = GroupConfigurationItemFactory.CreateFolderItem(ConvertStructureTypeToFolderItemType(structureType), path);
				return new[] { item };
			}
		}
		public ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
		{
			requestContext.NullCheck(nameof(requestContext));
			path.NullCheck(nameof(path));
			ThrowIfPathInvalid(path);
			string id;
			ConfigurationItemPath parentPath;
			if (path.IsFolder)
			{
				if (string.Equals(path.ParentItemType, "System", StringComparison.Ordinal))
				{
					// A top-level folder needs no lookup and is built under the system path.
					return GroupConfigurationItemFactory.CreateFolderItem(path.ItemType, ConfigurationItemPath.CreateSystemPath());
				}
				id = path.Id;
				try
				{
					// The result is discarded; the call only confirms that the owning group
					// exists.
					ServerGroup.QueryServerGroupById(requestContext, id);
				}
				catch (ServerGroupNotFoundException)
				{
					throw new ConfigurationFaultException.PathNotFoundException(path.Text);
				}
				parentPath = ConfigurationItemPath.CreateItemPath(path.ParentItemType, id);
				return GroupConfigurationItemFactory.CreateFolderItem(path.ItemType, parentPath);
			}
			// An unknown item type throws PathNotFoundException straight from the converter.
			var structureType = ConvertItemTypeToStructureType(path.ItemType);
			id = path.Id;
			ServerGroup serverGroup = null;
			try
			{
				serverGroup = ServerGroup.QueryServerGroupById(requestContext, id);
			}
			catch (ServerGroupNotFoundException)
			{
				throw new ConfigurationFaultException.PathNotFoundException(path.Text);
			}
			// The parent path is always the system-level folder for the group's type, including
			// for groups that were listed under another group.
			return ConvertToConfigurationItem(ConfigurationItemPath.CreateSystemFolderPath(ConvertStructureTypeToGroupFolderItemType(structureType)), serverGroup);
		}
		/// <summary>
		/// Folder paths under System pass without further checks. Other folder paths need a GUID
		/// id, and a LayoutGroupFolder may sit only under a LayoutGroup. Item paths need a GUID id,
		/// and any failure throws PathInvalidException.
		/// </summary>
		private static void ThrowIfPathInvalid(ConfigurationItemPath path)
		{
			if (path.IsFolder)
			{
				if (!string.Equals(path.ParentItemType, "System", StringComparison.Ordinal))
				{
					if (!path.Id.IsGuid())
					{
						throw new PathInvalidException("Invalid parent. Path: " + path.Text);
					}
					if (string.Equals(path.ItemType, "LayoutGroupFolder", StringComparison.Ordinal) &&
						!string.Equals(path.ParentItemType, "LayoutGroup", StringComparison.Ordinal))
					{
						throw new PathInvalidException("Invalid parent. Path: " + path.Text);
					}
				}
			}
			else if (!path.Id.IsGuid())
			{
				throw new PathInvalidException("Invalid id. Path: " + path.Text);
			}
		}
		/// <summary>
		/// Both the folder and the item type map to ViewLayoutGroup. Any other value, including
		/// null, throws PathNotFoundException without a message.
		/// </summary>
		private static ServerGroup.EnumStructureType ConvertItemTypeToStructureType(string itemType)
		{
			if (itemType == "LayoutGroupFolder" || itemType == "LayoutGroup")
			{
				return ServerGroup.EnumStructureType.ViewLayoutGroup;
			}
			throw new ConfigurationFaultException.PathNotFoundException();
		}
		/// <summary>
		/// The group's own path is built from its item type and id. It carries Id, Name,
		/// Description and LastModified properties and exposes no methods.
		/// </summary>
		private static ConfigurationItem ConvertToConfigurationItem(ConfigurationItemPath parentPath, ServerGroup serverGroup)
		{
			var item = new ConfigurationItem();
			item.ItemType = ConvertStructureTypeToItemType(serverGroup.StructureType);
			item.UIHint = "DirectionHorizontal";
			item.ItemCategory = ItemCategories.Item;
			item.DisplayName = serverGroup.Name;
			item.ParentPath = parentPath.Text;
			item.Path = ConfigurationItemPath.CreateItemPath(item.ItemType, serverGroup.Id).Text;
			var properties = new List<Property>();
			properties.Add(GeneralPropertyDefinitions.GetIdPropertyGuid(serverGroup.Id));
			properties.Add(GeneralPropertyDefinitions.GetNameProperty(serverGroup.Name, false));
			properties.Add(GeneralPropertyDefinitions.GetDescriptionProperty(serverGroup.Description, false));
			properties.Add(GeneralPropertyDefinitions.GetLastModifiedProperty(serverGroup.LastModified));
			item.MethodIds = new string[0];
			item.Properties = properties.ToArray();
			return item;
		}
		/// <summary>
		/// Like the two converters below, this returns a string only for ViewLayoutGroup and null
		/// for any other type. Here it gives the system-level folder type that GetItem uses as the
		/// parent.
		/// </summary>
		private static string ConvertStructureTypeToGroupFolderItemType(ServerGroup.EnumStructureType structureType)
		{
			string itemType = null;
			if (structureType == ServerGroup.EnumStructureType.ViewLayoutGroup)
			{
				itemType = "LayoutGroupFolder";
			}
			else
			{
				return null;
			}
			return itemType;
		}
		/// <summary>
		/// Gives the folder type that GetChildItems places inside a single group.
		/// </summary>
		private static string ConvertStructureTypeToFolderItemType(ServerGroup.EnumStructureType structureType)
		{
			string itemType = null;
			if (structureType == ServerGroup.EnumStructureType.ViewLayoutGroup)
			{
				itemType = "LayoutFolder";
			}
			else
			{
				return null;
			}
			return itemType;
		}
		/// <summary>
		/// Gives the item type of a group itself, which also forms its path in
		/// ConvertToConfigurationItem.
		/// </summary>
		private static string ConvertStructureTypeToItemType(ServerGroup.EnumStructureType structureType)
		{
			string itemType = null;
			if (structureType == ServerGroup.EnumStructureType.ViewLayoutGroup)
			{
				itemType = "LayoutGroup";
			}
			else
			{
				return null;
			}
			return itemType;
		}
	}
}
