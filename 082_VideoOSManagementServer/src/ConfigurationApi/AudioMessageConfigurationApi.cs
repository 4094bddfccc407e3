/*
 * Serves a single audio message as a configuration item. It reads the message, checks and applies
 * name and description edits, and runs two content methods. SetItem runs the same
 * ValidateItemInternal checks as ValidateItem and writes only if they pass. The content methods
 * arrive through the base InvokeMethod: a plain item gets GetMethodInputParameters and an
 * "InvokeInfo" item gets ExecuteMethod. Each lookup by id goes through GetAudioFileWithPathCheck,
 * so an unknown id surfaces as a path-not-found fault.
 */
using System;

using VideoOS.ConfigurationAPI;
using VideoOS.Management.Common;

namespace VideoOS.Management.Server.ConfigurationApi
{
	/// <summary>
	/// Defines the ConfigurationApi for accessing AudioMessage series.
	/// </summary>
	[EntityName("ConfigAPIAudioMessage")]
	internal class AudioMessageConfigurationApi : AudioMessageConfigurationApiObjectBase
	{
		/// <summary>
		/// The base constructor swaps a null repository for its default one.
		/// </summary>
		internal AudioMessageConfigurationApi(IAudioMessageRepository repository) : base(repository)
		{
		}

		/// <summary>
		/// Passes null, so the base uses its default repository.
		/// </summary>
		public AudioMessageConfigurationApi() : this(null)
		{
		}

		/// <inheritdoc />
		public override ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath)
		{
			// The name and description outputs are only meaningful when the returned result is
			// ValidatedOk.
			var validateResult = ValidateItemInternal(requestContext, item, path, parentPath, out var name, out var description);
			if (validateResult.ValidatedOk == false)
			{
				// A failed validation returns before any write happens.
				return validateResult;
			}

			// Re-queries the message so the id passed to the update comes from the stored object.
			var audioFile = GetAudioFileWithPathCheck(requestContext, path);
			// The returned object replaces audioFile, so the result item shows the values as
			// stored, not as sent.
			audioFile = Repository.UpdateAudioMessage(requestContext, audioFile.Id, name, description);

			validateResult = new ValidateResult
			{
				ValidatedOk = true,
				ResultItem = AudioMessageConfigurationApiObjectBase.ConvertToAudioMessageConfigurationItem(audioFile, false)
			};
			return validateResult;
		}

		/// <inheritdoc />
		public override ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item,
			ConfigurationItemPath path, ConfigurationItemPath parentPath)
		{
			// Runs the full validation but discards the proposed name and description.
			return ValidateItemInternal(requestContext, item, path, parentPath, out _, out _);
		}

		/// <summary>
		/// Updating AudioMessages with this item service is possible.
		/// This does not throw exceptions. Instead, various Error text values are returned for individual invalid properties.
		/// </summary>
		/// <param name="requestContext"></param>
		/// <param name="item"></param>
		/// <param name="path"></param>
		/// <param name="parentPath"></param>
		/// <param name="name">If validation ok, this contains the proposed new name for the message.</param>
		/// <param name="description">If validation ok, this contains the proposed new description for the message.</param>
		/// <returns></returns>
		private ValidateResult ValidateItemInternal(IGeminiRequestContext requestContext, ConfigurationItem item,
			ConfigurationItemPath path, ConfigurationItemPath parentPath, out string name, out string description)
		{
			// These null and path checks sit outside the try below, so their exceptions propagate
			// instead of becoming per-property validation results.
			ParamNullCheck(requestContext, nameof(requestContext));
			ParamNullCheck(item, nameof(item));
			ParamNullCheck(path, nameof(path));
			ParamNullCheck(parentPath, nameof(parentPath));
			ThrowIfPathInvalid(path);
			ThrowIfParentPathInvalid(parentPath);

			// Used only for its side effect of throwing PathNotFoundException when no message has
			// this id.
			GetAudioFileWithPathCheck(requestContext, path);

			var id = path.Id;

			// Both start as null, so a missing Properties array or an absent property reaches the
			// repository check as null.
			name = null;
			description = null;
			if (item.Properties != null)
			{
				item.Properties.TryGetPropertyValue("Name", out name);
				item.Properties.TryGetPropertyValue("Description", out description);
			}

			try
			{
				// The repository reports invalid values by throwing argument exceptions, and
				// ErrorHelper turns these into a ValidateResult.
				Repository.UpdateAudioMessageValidation(requestContext, id, name, description);

				// On success the caller's item is echoed back unchanged, not re-read from the
				// repository.
				return new ValidateResult
				{
					ValidatedOk = true,
					ResultItem = item
				};
			}
			catch (ArgumentNullException e)
			{
				// ArgumentNullException derives from ArgumentException, so its catch must come
				// first; both are handled the same way.
				var validatedAndSkipped = ErrorHelper.CreateValidateResult(e, item.Properties);
				if (validatedAndSkipped != null)
				{
					return validatedAndSkipped;
				}
				// When ErrorHelper cannot map the error to a property it returns null, and the
				// original exception is rethrown.
				throw;
			}
			catch (ArgumentException e)
			{
				var validatedAndSkipped = ErrorHelper.CreateValidateResult(e, item.Properties);
				if (validatedAndSkipped != null)
				{
					return validatedAndSkipped;
				}
				throw;
			}
		}

		/// <inheritdoc />
		public override ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path)
		{
			// A message has no children, but the inputs are still checked so a bad path throws
			// rather than returning an empty list.
			ParamNullCheck(requestContext, nameof(requestContext));
			ParamNullCheck(path, nameof(path));
			ThrowIfPathInvalid(path);
			return new ConfigurationItem[0];
		}

		/// <inheritdoc />
		public override ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path)
		{
			ParamNullCheck(requestContext, nameof(requestContext));
			ParamNullCheck(path, nameof(path));
			ThrowIfPathInvalid(path);
			// Content is left out; only the GetAudioMessageContent method returns it.
			return AudioMessageConfigurationApiObjectBase.ConvertToAudioMessageConfigurationItem(GetAudioFileWithPathCheck(requestContext, path), false);
		}

		/// <inheritdoc />
		protected override ConfigurationItem ExecuteMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, string methodId)
		{
			// Reached from the base InvokeMethod once the item's type is "InvokeInfo".
			ThrowIfPathInvalid(path);
			switch (methodId)
			{
				case "GetAudioMessageContent":
					return GetAudioFileContent(requestContext, path);

				case "SetAudioMessageContent":
					//modify existing audio message content
					return SetAudioFileContent(requestContext, item, path);

				default:
					throw new ArgumentException("Unknown methodId:" + methodId, nameof(methodId));
			}
		}

		/// <summary>
		/// Stores the new content and returns the message re-read from the repository, without its
		/// content.
		/// </summary>
		private ConfigurationItem SetAudioFileContent(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path)
		{
			// Throws ArgumentNullException named "Properties" when the invoke item has no
			// properties.
			ParamNullCheck(item.Properties, nameof(item.Properties));

			// Absent properties leave these null, and they are passed on as is.
			item.Properties.TryGetPropertyValue("OriginalFileName", out string orgfilename);
			item.Properties.TryGetPropertyValue("Content", out string bas64content);
			try
			{
				Repository.SetMessageContent(requestContext, path.Id, orgfilename, bas64content);

				// Return a refreshed item
				var audioMessage = Repository.QueryAudioMessageById(requestContext, path.Id);

				// message has no content...
				var convertedItem = AudioMessageConfigurationApiObjectBase.ConvertToAudioMessageConfigurationItem(audioMessage, false);

				// The null second argument means no path is attached to the invoke result.
				return MethodTypesHelper.CreateInvokeResult(convertedItem, null, "Result", "Success");
			}
			catch (ObjectNotFoundException)
			{
				// A not-found error from either the store or the re-query becomes a path fault
				// (a fault carries its message only).
				throw new ConfigurationFaultException.PathNotFoundException("Item path not found : " + path.Text);
			}
		}

		/// <summary>
		/// Metadata and content come from two separate repository calls; passing true adds the
		/// Content property to the result.
		/// </summary>
		private ConfigurationItem GetAudioFileContent(IGeminiRequestContext requestContext, ConfigurationItemPath path)
		{
			var audioFile = GetAudioFileWithPathCheck(requestContext, path);
			audioFile.ContentBase64 = Repository.GetMessageContent(requestContext, path.Id);

			return MethodTypesHelper.CreateInvokeResult(AudioMessageConfigurationApiObjectBase.ConvertToAudioMessageConfigurationItem(audioFile, true), null, "Result", "Success");
		}

		/// <inheritdoc />
		protected override void ThrowIfPathInvalid(ConfigurationItemPath path)
		{
			//isfolder should be false, and id should be a guid
			if (path.IsFolder == false && path.Id.IsGuid())
				return;

			// Reached for folder paths and for ids that are not GUIDs.
			throw new PathInvalidException("Invalid id. Path: " + path.Text);
		}

		/// <inheritdoc />
		protected override void ThrowIfParentPathInvalid(ConfigurationItemPath path)
		{
			// The parent must pass the same folder-path rule the folder API applies to its own
			// path.
			AudioMessageFolderConfigurationApi.ThrowIfFolderPathInvalid(path);
		}

		/// <inheritdoc />
		protected override ConfigurationItem GetMethodInputParameters(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, string methodId)
		{
			// Returns a blank "InvokeInfo" template for the client to fill in and send back, which
			// routes the second call to ExecuteMethod.
			ThrowIfPathInvalid(path);
			switch (methodId)
			{
				case "GetAudioMessageContent":
					// Reading content needs no input, so the template has no properties.
					var getContentInputItem = new ConfigurationItem
					{
						ItemType = "InvokeInfo",
						ItemCategory = ItemCategories.Item,
						DisplayName = Properties.ConfigurationApiResources.MethodGetContentAudioMessage,
						ParentPath = AudioMessageParentPath,
						Path = path.Text,
						MethodIds = new[] { "GetAudioMessageContent" },
						Properties = new VideoOS.ConfigurationAPI.Property[] { }
					};

					return getContentInputItem;

				case "SetAudioMessageContent":
					// Path is this message's path, so the filled template is executed against the
					// same message.
					var setContentInputItem = new ConfigurationItem
					{
						ItemType = "InvokeInfo",
						ItemCategory = ItemCategories.Item,
						DisplayName = Properties.ConfigurationApiResources.MethodSetContentAudioMessage,
						ParentPath = AudioMessageParentPath,
						Path = path.Text,
						MethodIds = new[] { "SetAudioMessageContent" },
						Properties = new[]
						{
							AudioMessagePropertyDefinition.OriginalFileNameProperty(""),
							AudioMessagePropertyDefinition.ContentProperty("")
						}
					};

					return setContentInputItem;

				default:
					throw new ArgumentException("Unknown methodId:" + methodId, nameof(methodId));
			}
		}

		/// <summary>
		/// Maps the repository's not-found error to a path fault whose message is only the path
		/// text.
		/// </summary>
		private AudioMessage GetAudioFileWithPathCheck(IGeminiRequestContext requestContext, ConfigurationItemPath path)
		{
			try
			{
				return Repository.QueryAudioMessageById(requestContext, path.Id);
			}
			catch (ObjectNotFoundException)
			{
				throw new ConfigurationFaultException.PathNotFoundException(path.Text);
			}
		}
	}
}
