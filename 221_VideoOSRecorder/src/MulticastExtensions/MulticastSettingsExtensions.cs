using System.Globalization;
using System.Net;

namespace VideoOS.Recorder.MulticastExtensions
{
	/// <summary>
	/// Extension methods which are useful for parsing multicast settings from settings objects.
	/// </summary>
	static class MulticastSettingsExtensions
	{
		/// <summary>
		/// Retrieves a boolean setting from a settings object.
		/// </summary>
		/// <param name="settings">The settings object.</param>
		/// <param name="settingName">The name of the setting.</param>
		/// <returns>The setting value.</returns>
		/// <exception cref="InvalidMulticastSettingsException">Failed to retrieve/parse setting.</exception>
		public static bool GetSettingAsBool(this VideoOS.Common.Integration.Settings settings, string settingName)
		{
			// These helpers treat only a missing setting (null) as absent. An empty string is
			// passed on to parsing and fails there.
			string settingValue = settings.Get(settingName);

			if (settingValue == null)
			{
				throw new InvalidMulticastSettingsException(string.Format(CultureInfo.InvariantCulture, "Setting '{0}' missing.", settingName));
			}

			bool boolValue;
			// bool.TryParse accepts "true" or "false" in any letter case, with surrounding white
			// space allowed.
			if (!bool.TryParse(settingValue, out boolValue))
			{
				throw new InvalidMulticastSettingsException(string.Format(CultureInfo.InvariantCulture, "Setting '{0}' could not be parsed as a boolean.", settingName));
			}

			return boolValue;
		}

		/// <summary>
		/// Retrieves an IP address setting from a settings object.
		/// </summary>
		/// <param name="settings">The settings object.</param>
		/// <param name="settingName">The name of the setting.</param>
		/// <returns>The setting value.</returns>
		/// <exception cref="InvalidMulticastSettingsException">Failed to retrieve/parse setting.</exception>
		public static IPAddress GetSettingAsIPAddress(this VideoOS.Common.Integration.Settings settings, string settingName)
		{
			string settingValue = settings.Get(settingName);

			if (settingValue == null)
			{
				throw new InvalidMulticastSettingsException(string.Format(CultureInfo.InvariantCulture, "Setting '{0}' missing.", settingName));
			}

			IPAddress ipAddress;
			// IPAddress.TryParse accepts both IPv4 and IPv6 text.
			if (!IPAddress.TryParse(settingValue, out ipAddress))
			{
				throw new InvalidMulticastSettingsException(string.Format(CultureInfo.InvariantCulture, "Setting '{0}' could not be parsed as an IP address.", settingName));
			}

			return ipAddress;
		}

		/// <summary>
		/// Retrieves a 32-bit signed integer setting from a settings object.
		/// </summary>
		/// <param name="settings">The settings object.</param>
		/// <param name="settingName">The name of the setting.</param>
		/// <returns>The setting value.</returns>
		/// <exception cref="InvalidMulticastSettingsException">Failed to retrieve/parse setting.</exception>
		public static int GetSettingAsInt32(this VideoOS.Common.Integration.Settings settings, string settingName)
		{
			string settingValue = settings.Get(settingName);

			if (settingValue == null)
			{
				throw new InvalidMulticastSettingsException(string.Format(CultureInfo.InvariantCulture, "Setting '{0}' missing.", settingName));
			}

			int signedInt32Value;
			// With NumberStyles.None, signs, white space and group separators are all rejected.
			// Only plain digits parse, so the result is never negative, and a value above
			// int.MaxValue fails instead of wrapping.
			if (!int.TryParse(settingValue, NumberStyles.None, CultureInfo.InvariantCulture, out signedInt32Value))
			{
				throw new InvalidMulticastSettingsException(string.Format(CultureInfo.InvariantCulture, "Setting '{0}' could not be parsed as an integer.", settingName));
			}

			return signedInt32Value;
		}

		/// <summary>
		/// Retrieves a 16-bit signed integer setting from a settings object.
		/// </summary>
		/// <param name="settings">The settings object.</param>
		/// <param name="settingName">The name of the setting.</param>
		/// <returns>The setting value.</returns>
		/// <exception cref="InvalidMulticastSettingsException">Failed to retrieve/parse setting.</exception>
		public static short GetSettingAsInt16(this VideoOS.Common.Integration.Settings settings, string settingName)
		{
			string settingValue = settings.Get(settingName);

			if (settingValue == null)
			{
				throw new InvalidMulticastSettingsException(string.Format(CultureInfo.InvariantCulture, "Setting '{0}' missing.", settingName));
			}

			short signedInt16Value;
			// As with the Int32 version, only digits are accepted, so the range is 0 to 32767. A
			// value such as 40000 fails to parse.
			if (!short.TryParse(settingValue, NumberStyles.None, CultureInfo.InvariantCulture, out signedInt16Value))
			{
				throw new InvalidMulticastSettingsException(string.Format(CultureInfo.InvariantCulture, "Setting '{0}' could not be parsed as a short.", settingName));
			}

			return signedInt16Value;
		}
	}
}
