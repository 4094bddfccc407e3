/*
 * Builds the two properties specific to audio messages, the original file name and the Base64
 * content. They are used both in message items returned to clients and as empty input fields in
 * invoke templates. Both are read-only, hidden strings without server validation. SortKey 100 and
 * 200 place the file name before the content.
 */
using System;

using VideoOS.ConfigurationAPI;
using VideoOS.Management.Server.Properties;

namespace VideoOS.Management.Server.ConfigurationApi
{
	internal static class AudioMessagePropertyDefinition
	{
		public static VideoOS.ConfigurationAPI.Property OriginalFileNameProperty(string fileName)
		{

			return new VideoOS.ConfigurationAPI.Property("OriginalFileName", fileName)
			{
				ValueType = "String",
				IsSettable = false,
				DisplayName = ConfigurationApiResources.PropertyAudioMessageOriginalFileName,
				ItemReference = false,
				ServerValidation = false,
				ToolTipTranslationId = "PropertyAudioMessageOriginalFileNameTooltip",
				TranslationId = "PropertyAudioMessageOriginalFileName",
				UIImportance = UIImportance.Hidden,
				SortKey = 100
				    };
		}

		/// <summary>
		/// Callers pass "" for input templates or the stored Base64 text when content is requested.
		/// </summary>
		public static VideoOS.ConfigurationAPI.Property ContentProperty(string fileContent)
		{
			return new VideoOS.ConfigurationAPI.Property("Content", fileContent)
			{
				ValueType = "String",
				IsSettable = false,
				DisplayName = ConfigurationApiResources.PropertyAudioMessageContent,
				ItemReference = false,
				ServerValidation = false,
				ToolTipTranslationId = "PropertyAudioMessageContentTooltip",
				TranslationId = "PropertyAudioMessageContent",
				UIImportance = UIImportance.Hidden,
				SortKey = 200
					    };
		}
	}
}
