using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi
{
	/// <summary>
	/// Shared plumbing for the folder and message APIs: choosing the repository, dispatching the
	/// two-phase method invocation, and converting messages to API items.
	/// </summary>
	internal abstract class AudioMessageConfigurationApiObjectBase : ConfigurationApiBase, IConfigurationApiSupport
	{
        #region private Fields

		/// <summary>
		/// Parent path for all audio messages
		/// </summary>
        protected const string AudioMessageParentPath = "/AudioMessageFolder";

		#endregion

		#region abstract methods
		// Mandatory implementation in all subclasses
		/// <inheritdoc />
		public abstract ValidateResult SetItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath);

		/// <inheritdoc />
		public abstract ValidateResult ValidateItem(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath);

		/// <inheritdoc />
		public abstract ConfigurationItem[] GetChildItems(IGeminiRequestContext requestContext, ConfigurationItemPath path);

		/// <inheritdoc />
		public abstract ConfigurationItem GetItem(IGeminiRequestContext requestContext, ConfigurationItemPath path);
		#endregion

		#region virtual methods
		/// <summary>
		/// This item supports method get-parameters. Whenever a specific method string is received here, the parameters that the method should
		/// support should be listed in a ConfigurationItem object. The result then contains an editable item which should be answered by the caller in the
		/// real method call invocation. Typically used to present input dialog to user.
		/// </summary>
		/// <param name="requestContext"></param>
		/// <param name="item"></param>
		/// <param name="path"></param>
		/// <param name="methodId"></param>
		/// <returns></returns>
		protected abstract ConfigurationItem GetMethodInputParameters(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, string methodId);

		/// <summary>
		/// This item support method invocation. The invokeInfoItem contains all option data as a prefilled configured item of items groupobject type defined in method table.
		/// This is called when Invoke method call is made by client. This should perform the actual action.
		/// </summary>
		/// <param name="requestContext"></param>
		/// <param name="item"></param>
		/// <param name="path"></param>
		/// <param name="methodId"></param>
		/// <returns></returns>
		protected abstract ConfigurationItem ExecuteMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, string methodId);
		#endregion

		#region Helper methods
		/// <summary>
		/// Verify child path is correct
		/// </summary>
		protected abstract void ThrowIfPathInvalid(ConfigurationItemPath path);

		/// <summary>
		/// Verify parent path is correct
		/// </summary>
		protected abstract void ThrowIfParentPathInvalid(ConfigurationItemPath path);
		#endregion

		/// <summary>
		/// Repository used to read and store audio messages
		/// </summary>
		protected IAudioMessageRepository Repository { get; }

		/// <summary>
		/// Construct the base object using the given repository, or the default repository when none is given.
		/// </summary>
		/// <param name="repository"></param>
		protected AudioMessageConfigurationApiObjectBase(IAudioMessageRepository repository)
		{
			// A null repository selects the shared singleton, which forwards every call to the
			// static AudioMessage methods.
			Repository = repository ?? DefaultRepository.Instance;
		}

		/// <inheritdoc />
		public ConfigurationItem InvokeMethod(IGeminiRequestContext requestContext, ConfigurationItem item, ConfigurationItemPath path, ConfigurationItemPath parentPath, string methodId)
		{
			ParamNullCheck(requestContext, nameof(requestContext));
			ParamNullCheck(item, nameof(item));
			ParamNullCheck(path, nameof(path));
			ParamNullCheck(parentPath, nameof(parentPath));
			ParamNullCheck(methodId, nameof(methodId));

			ThrowIfPathInvalid(path);
			ThrowIfParentPathInvalid(parentPath);

			// The methodId must be one advertised on the item itself. This is checked before the
			// item type, so an unadvertised method never reaches either phase.
			if (item.MethodIds.Contains(methodId) == false)
			{
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "Invalid MethodId {0} on ItemType: {1}", methodId, item.ItemType), nameof(methodId));
			}

			// Invocation has two phases. A call with a plain item returns an InvokeInfo describing
			// the inputs; a second call with that InvokeInfo filled in runs the method. The type
			// comparison is ordinal and case-sensitive.
			if (string.Equals(item.ItemType, "InvokeInfo", StringComparison.Ordinal) == false)
			{
				//'item' is not an invokeInfo, must be an empty folder, get input parameters
				return GetMethodInputParameters(requestContext, item, path, methodId);
			}

			//'item' is configured, needs executing
			return ExecuteMethod(requestContext, item, path, methodId);
		}


		/// <summary>
		/// Ensures that input parameter is not null
		/// </summary>
		/// <param name="param"></param>
		/// <param name="name"></param>
		protected static void ParamNullCheck(object param, string name)
		{
			if (param != null)
			{
				return;
			}

			// A null name becomes an empty parameter name instead of a null one.
			throw new ArgumentNullException(name ?? string.Empty);
		}

		/// <summary>
		/// Convert into API format
		/// </summary>
		/// <param name="message"></param>
		/// <param name="includeContent">Should the content be included in the property contents</param>
		/// <returns></returns>
		protected static ConfigurationItem ConvertToAudioMessageConfigurationItem(AudioMessage message, bool includeContent)
		{
			// The message must not be null, because its Name and Id are read directly.
			var messageConfigItem = new ConfigurationItem
			{
				ItemType = "AudioMessage",
				UIHint = "DirectionHorizontal",
				ItemCategory = ItemCategories.Item,
				DisplayName = message.Name,
				ParentPath = AudioMessageParentPath
			};

			var properties = new List<VideoOS.ConfigurationAPI.Property>
			{
				GeneralPropertyDefinitions.GetIdPropertyGuid(message.Id),
				GeneralPropertyDefinitions.GetNameProperty(message.Name),
				GeneralPropertyDefinitions.GetDescriptionProperty(message.Description),
				GeneralPropertyDefinitions.GetLastModifiedProperty(message.LastModified),
				AudioMessagePropertyDefinition.OriginalFileNameProperty(message.OriginalFileName)
			};

			// Content is added only on request, since it holds the whole file as base64.
			if (includeContent)
			{
				properties.Add(AudioMessagePropertyDefinition.ContentProperty(message.ContentBase64));
			}

			// The path is derived from the item type and the id, so it matches paths built
			// elsewhere with CreateItemPath("AudioMessage", id).
			messageConfigItem.Path = ConfigurationItemPath.CreateItemPath(messageConfigItem.ItemType, message.Id).Text;
			messageConfigItem.Properties = properties.ToArray();

			// Every message advertises both content methods, and InvokeMethod checks requests
			// against this list.
			messageConfigItem.MethodIds = new[] { "GetAudioMessageContent", "SetAudioMessageContent" };

			return messageConfigItem;
		}

		/// <summary>
		/// A stateless forwarder; a single instance is shared by all API objects.
		/// </summary>
		private class DefaultRepository : IAudioMessageRepository
		{
			public static IAudioMessageRepository Instance { get; } = new DefaultRepository();

			private DefaultRepository() { }

			public AudioMessage QueryAudioMessageById(IGeminiRequestContext requestContext, string id)
			{
				return AudioMessage.QueryAudioMessageById(requestContext, id);
			}

			public AudioMessage[] QueryAudioMessages(IGeminiRequestContext requestContext)
			{
				return AudioMessage.QueryAudioMessages(requestContext);
			}

			public AudioMessage UpdateAudioMessage(IGeminiRequestContext requestContext, string id, string name, string description)
			{
				return AudioMessage.UpdateAudioMessage(requestContext, id, name, description);
			}

			public void UpdateAudioMessageValidation(IGeminiRequestContext requestContext, string id, string name, string description)
			{
				AudioMessage.UpdateAudioMessageValidation(requestContext, id, name, description);
			}

			public AudioMessage CreateAudioMessage(IGeminiRequestContext requestContext, string id, string name, string description, string originalFileName, string base64Content)
			{
				return AudioMessage.CreateAudioMessage(requestContext, id, name, description, originalFileName, base64Content);
			}

			public void DeleteAudioMessage(IGeminiRequestContext requestContext, string id)
			{
				AudioMessage.DeleteAudioMessage(requestContext, id);
			}

			public string GetMessageContent(IGeminiRequestContext requestContext, string id)
			{
				return AudioMessage.GetMessageContent(requestContext, id);
			}

			public void SetMessageContent(IGeminiRequestContext requestContext, string id, string originalFileName, string base64Content)
			{
				AudioMessage.SetMessageContent(requestContext, id, originalFileName, base64Content);
			}
		}
	}
}
