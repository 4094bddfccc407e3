using System.Collections.Generic;
using System.Threading.Tasks;
using VideoOS.EventServer.Alarms.RestApi.Client;
using VideoOS.EventServer.Communication.Configuration;

namespace VideoOS.EventServer.AlarmPlugin.Admin.Util
{
    /// <summary>
    /// Manager for configuration operations between PRIBEZO/REST API and alarm configuration/subscription.
    /// </summary>
    internal interface IConfigurationManager
    {
        /// <summary>
        /// Get the alarm settings from REST API server.
        /// </summary>
        Task<AlarmSettings> GetAlarmSettingsAsync();

		/// <summary>
		/// Get event type groups from Event Server.
		/// </summary>
		/// <param name="culture">Culture to get the language.</param>
		/// <param name="replaceAccessControlCategories">If to replace the existing AccessControl categories.</param>
		List<EventTypeGroup> GetEventTypeGroups(System.Globalization.CultureInfo culture = null, bool replaceAccessControlCategories = false);

		/// <summary>
		/// Get event types for the given language.
		/// </summary>
		/// <param name="culture">Culture to get the language.</param>
		List<EventType> GetEventTypes(System.Globalization.CultureInfo culture);

		/// <summary>
		/// Get Alarm Settings from the Event Server.
		/// </summary>
		EventRetentions GetEventRetentions();

		/// <summary>
		/// Get Default Alarm Settings from the Event Server.
		/// </summary>
		EventRetentions GetDefaultEventRetentions();

		/// <summary>
		/// Set EventRetention through SDK.
		/// </summary>
		/// <param name="retentions">EventRetentions to set.</param>
		bool SetEventRetentions(EventRetentions retentions);

		/// <summary>
		/// Disable/Disconnect a list of alarms in Event Server using HttpClient (REST API)
		/// </summary>
		/// <param name="settings">The data to be patched to Event Server.</param>
		/// <returns>Return true if data patched success, otherwise false.</returns>
		Task<bool> PatchAlarmSettingsAsync(PatchAlarmSettingsBody settings);
	}
}
