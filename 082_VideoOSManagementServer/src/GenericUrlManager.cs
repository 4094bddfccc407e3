/*
 * Accepts a URL setting only if it is an absolute URI that is not a file URI, or a blank value
 * when the constructor allows blanks. The text is stored unchanged, and reads pass it through
 * untouched.
 */
namespace VideoOS.Management.Server
{
	using System;
	using VideoOS.Management.Common;

	internal class GenericUrlManager : ISystemSettingManager
	{
		public string SettingName { get; private set; }
		public bool AllowBlank { get; private set; }

		public GenericUrlManager(string settingName, bool allowBlank)
		{
			this.SettingName = settingName;
			this.AllowBlank = allowBlank;
		}

		#region ISystemSettingManager Members

		public string ConvertToDatabaseValue(IGeminiRequestContext requestContext, string value)
		{
			// Blank here means null or empty, not whitespace. When AllowBlank is false, null or
			// empty falls through to the URI check, which fails and throws.
			if (string.IsNullOrEmpty(value) && this.AllowBlank)
			{
				// A null value is stored as an empty string.
				return string.Empty;
			}
			Uri url;
			// A scheme is required, so "server/path" is rejected. A path like "c:\x" also parses
			// as an absolute URI, but it is a file URI, so it is rejected too.
			if (Uri.TryCreate(value, UriKind.Absolute, out url) && !url.IsFile)
			{
				return value;
			}

			throw new SystemSettingInvalidValueException(this.SettingName, value);

		}

		public string ConvertToInternalServerValue(IGeminiRequestContext requestContext, string value)
		{
			return value;
		}

		public void CheckGetPermission(IGeminiRequestContext requestContext)
		{
			requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_READ");
		}

		public void CheckSetPermission(IGeminiRequestContext requestContext)
		{
			requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");
		}

		#endregion

		#region ISystemSettingManager Members


		public string ConvertToClientValue(IGeminiRequestContext requestContext, string value)
		{
			return value;
		}

		#endregion
	}
}
