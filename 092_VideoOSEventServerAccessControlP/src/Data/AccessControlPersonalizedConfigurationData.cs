/*
 * Holds one personalized configuration record: a fixed mapping id plus a config version and
 * last-changed time that can be updated later.
 */
using System;

namespace VideoOS.EventServer.AccessControl.Plugin.Data
{
	public class AccessControlPersonalizedConfigurationData
	{
		public Guid MappingId { get; private set; }
		public DateTime LastChanged { get; set; }
		public string ConfigVersion { get; set; }

		/// <summary>
		/// Delegates to the three-argument overload with DateTime.UtcNow, so records made this way
		/// carry a UTC timestamp.
		/// </summary>
		public AccessControlPersonalizedConfigurationData(
			Guid mappingId,
			string configVersion)
			:
			this(mappingId, configVersion, DateTime.UtcNow)
		{
		}

		public AccessControlPersonalizedConfigurationData(
			Guid mappingId,
			string configVersion,
			DateTime lastChanged)
		{
			MappingId = mappingId;
			ConfigVersion = configVersion;
			LastChanged = lastChanged;
		}
	}
}
