/*
 * Serves the audio message folder: a group item whose children are the stored messages and which
 * offers methods to add and remove messages. The folder cannot be set or validated as an item. Add
 * and remove take two calls through the base InvokeMethod. The first, with the folder item,
 * returns a blank "InvokeInfo" template, and the second, with that template filled in, reaches
 * ExecuteMethod. The message API reuses ThrowIfFolderPathInvalid to check its parent paths.
 */
using System;

using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi
{
	/// <summary>
	/// Defines the ConfigurationApi for accessing AudioMessage series.
	/// </summary>
	[EntityName("ConfigAPIAudioMessageFolder")]
	internal class AudioMessageFolderConfigurationApi : AudioMessageConfigurationApiObjectBase
	{
		/// <summary>
		/// Construct an Audio Message Folder API
		/// </summary>
		public AudioMessageFolderConfigurationApi() : this(null)
		{

		}

		/// <summary>
		/// A null repository makes the base use its default one.
		/// </summary>
		internal AudioMessageFolderConfigurationApi(IAudioMessageRepository repository) : base(repository)
		{
		}

		/// <inheritdoc />
		public override ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
		{
			// The folder has no editable properties, so setting it is rejected outright.
			throw new System.NotSupportedException();
		}

		/// <inheritdoc />
		public override ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
		{
			throw new System.NotSupportedException();
		}

		/// <inheritdoc />
		public override ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
		{
			ParamNullCheck(requestContext, nameof(requestContext));
			ParamNullCheck(path, nameof(path));
			ThrowIfPathInvalid(path);
			// Each stored message becomes one child without content, in repository order; with no
			// messages the result is an empty array.
			var res = Repository.QueryAudioMessages(requestContext);

			var items = new ConfigurationItem[res.Length];
			for (var i = 0; i < items.Length; i++)
			{
				items[i] = AudioMessageConfigurationApiObjectBase.ConvertToAudioMessageConfigurationItem(res[i], false);
			}
			return items;
		}

		/// <inheritdoc />
		public override ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
		{
			ParamNullCheck(requestContext, nameof(requestContext));
			ParamNullCheck(path, nameof(path));
			ThrowIfPathInvalid(path);
			// The folder item carries no properties; it exists to list children and to offer the
			// two methods.
			return new ConfigurationItem
			{
				ItemCategory = ItemCategories.Group,
				ItemType = "AudioMessageFolder",
				Path = AudioMessageParentPath,
				DisplayName = ConfigurationApiResources.ItemTypeAudioMessageFolder,
				ParentPath = "/",
				UIHint = "DirectionHorizontal",
				MethodIds = new[] { "AddAudioMessage", "RemoveAudioMessage" },
			};
		}

		/// <inheritdoc />
	        protected override ConfigurationItem GetMethodInputParameters(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, string methodId)
		{
			// The path has already been checked by the base InvokeMethod before this runs.
			switch (methodId)
					{
				case "AddAudioMessage":
					// Id is preset to Guid.Empty; AddAudioFile turns that value back into null
					// before creating the message.
					var addMessageItem = new ConfigurationItem
							{
						ItemType = "InvokeInfo",
						UIHint = "DirectionVertical",
						ItemCategory = ItemCategories.Item,
						DisplayName = ConfigurationApiResources.MethodAddAudioMessage,
						ParentPath = "/",
						Path = AudioMessageParentPath,
						MethodIds = new[] { "AddAudioMessage" },
						Properties = new[]
						{
							GeneralPropertyDefinitions.GetIdPropertyGuid(Guid.Empty),
							GeneralPropertyDefinitions.GetNameProperty(""),
							GeneralPropertyDefinitions.GetDescriptionProperty(""),
							AudioMessagePropertyDefinition.OriginalFileNameProperty(""),
							AudioMessagePropertyDefinition.ContentProperty("")
						}
					};
					return addMessageItem;

				case "RemoveAudioMessage":
					// Removing needs only the Id of the message to delete.
					var removeMessageItem = new ConfigurationItem
							{
						ItemType = "InvokeInfo",
						UIHint = "DirectionVertical",
						ItemCategory = ItemCategories.Item,
						DisplayName = ConfigurationApiResources.MethodRemoveAudioMessage,
						ParentPath = "/",
						Path = AudioMessageParentPath,
						MethodIds = new[] { "RemoveAudioMessage" },
						Properties = new[]
						{
							GeneralPropertyDefinitions.GetIdPropertyGuid(Guid.Empty),
						}
					};
					return removeMessageItem;

				default:
					throw new ArgumentException("Unknown methodId:" + methodId, nameof(methodId));
					}
				}

		/// <inheritdoc />
		protected override ConfigurationItem ExecuteMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, string methodId)
		{
			ThrowIfPathInvalid(path);
			switch (methodId)
			{
				case "AddAudioMessage":
					return AddAudioFile(requestContext, item);
				case "RemoveAudioMessage":
					return DeleteAudioFile(requestContext, item);
				default:
					throw new ArgumentException("Unknown methodId:" + methodId, nameof(methodId));
						}
					}

		/// <inheritdoc />
		protected override void ThrowIfPathInvalid(ConfigurationItemPath path)
						{
			// The folder's own path must satisfy the same rule the message API applies to its
			// parent path.
			ThrowIfFolderPathInvalid(path);
		}

		/// <inheritdoc />
		protected override void ThrowIfParentPathInvalid(ConfigurationItemPath path)
		{
			// The parent must be the root: ParentItemType and Id both non-null and empty, and
			// ItemType "System"; a null path also throws, with empty text.
			if (path?.ParentItemType == null || path.ParentItemType.Length != 0 || path.Id == null || path.Id.Length != 0
				|| path.ItemType != "System")
			{
				throw new PathInvalidException("Invalid audio folder path: " + path?.Text);
			}
		}

		/// <summary>
		/// Requires a folder path whose ParentItemType is exactly "System", compared ordinally and
		/// so case-sensitively.
		/// </summary>
		internal static void ThrowIfFolderPathInvalid(ConfigurationItemPath path)
		{
			if (path == null || !path.IsFolder || !string.Equals(path.ParentItemType, "System", StringComparison.Ordinal))
			{
				throw new PathInvalidException("Invalid audio folder path: " + path?.Text);
		}
		}

		private ConfigurationItem AddAudioFile(IGeminiRequestContext requestContext, ConfigurationItem item)
					{
			// Each value stays null when the item has no properties or lacks that property.
			string id = null;
			string name = null;
			string description = null;
			string originalFileName = null;
			string content = null;

			if (item.Properties != null)
						{
				item.Properties.TryGetPropertyValue("Id", out id);
				item.Properties.TryGetPropertyValue("Name", out name);
				item.Properties.TryGetPropertyValue("Description", out description);
				item.Properties.TryGetPropertyValue("OriginalFileName", out originalFileName);
				item.Properties.TryGetPropertyValue("Content", out content);
			}

			// For example, "00000000-0000-0000-0000-000000000000" in any letter case becomes null;
			// other GUIDs and non-GUID strings pass unchanged.
			if (!String.IsNullOrEmpty(id) && id.IsGuid() && id.Equals(System.Guid.Empty.ToString(), StringComparison.OrdinalIgnoreCase))
				id = null;

			try
			{
				var audioMessage = Repository.CreateAudioMessage(requestContext, id, name, description, originalFileName, content);
				var addedItem = AudioMessageConfigurationApiObjectBase.ConvertToAudioMessageConfigurationItem(audioMessage, false);
				// Unlike the message API's content result, this one carries the new message's path
				// as its second argument.
				return MethodTypesHelper.CreateInvokeResult(addedItem, addedItem.Path, "Result", "Success");
			}
			catch (VmoServerException e)
			{
				// Only VmoServerException is mapped, keeping just its message; other exceptions
				// propagate unchanged.
				throw new PropertyInvalidException(e.Message);
						}
					}

		private ConfigurationItem DeleteAudioFile(IGeminiRequestContext requestContext, ConfigurationItem item)
					{
			string id = null;
			// If there are no properties or no Id, null is passed to the delete.
			item.Properties?.TryGetPropertyValue("Id", out id);

			try
			{
				Repository.DeleteAudioMessage(requestContext, id);
			}
			catch (VmoServerException e)
			{
				throw new PropertyInvalidException(e.Message);
			}

			// The result is built from the given id rather than re-queried, since the message no
			// longer exists.
			return MethodTypesHelper.CreateInvokeResultWithoutItemPropertiesAndChildren(
				       new ConfigurationItem { Path = ConfigurationItemPath.CreateItemPath("AudioMessage", id).Text, ParentPath = AudioMessageParentPath });
				}
			}
}
