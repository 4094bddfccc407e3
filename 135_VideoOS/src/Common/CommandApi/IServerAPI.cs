using VideoOS.Common.Proxy.Server;
namespace VideoOS.Common.CommandApi
{
	/// <summary>
	/// Interface to MeltaLio Server API
	/// </summary>
	public interface IServerAPI
	{
		/// <summary>
		/// Login into MeltaLio
		/// </summary>
		/// <returns>Login token</returns>
		string Login();
		
		/// <summary>
		/// Get the version of the MeltaLio Smart Client installed on the client machine
		/// </summary>
		/// <returns>Version of the MeltaLio Smart Client</returns>
		SmartClientVersion GetSmartClientVersion();

		/// <summary>
		/// Get configuration information for MeltaLio server
		/// </summary>
		/// <param name="token">Login token</param>
		/// <returns>MeltaLio server configuration</returns>
		ConfigurationInfo GetConfiguration(string token);

		/// <summary>
		/// Get information about the views
		/// </summary>
		/// <param name="token">Login token</param>
		/// <returns>Array of views</returns>
		ViewGroupInfo[] GetViewGroups(string token);

		/// <summary>
		/// Get configuration information for a set of views
		/// </summary>
		/// <param name="token">Login token</param>
		/// <param name="viewGroupId">View id</param>
		/// <returns>View configuration</returns>
		ViewGroupInternal GetViewGroupData(string token, System.Guid viewGroupId);

		/// <summary>
		/// Change the configuration of a view
		/// </summary>
		/// <param name="token">Login token</param>
		/// <param name="viewGroupId">View id</param>
		/// <param name="viewGroupdata">New configuration data for the view</param>
		/// <returns>Overriden property if ViewGroup was overridden by someone else</returns>
		SetViewGroupDataResultType SetViewGroupData(string token, System.Guid viewGroupId, ViewGroupInternalData viewGroupdata);

		/// <summary>
		/// Get DataSourceItem belonging to specific DataCollectorId and where Global is true 
		/// </summary>
		/// <param name="customSettingId">
		/// Id on DataCollectorGroup which the the IDataCollector belongs to.
		/// </param>
		/// <returns>
		/// Array of DataSourceItems where DataColleactorGroupDto.Id = dataCollectorGroupId AND Global is true
		/// </returns>
		CustomSettingInternal GetCustomSettingDataGlobal(string token, System.Guid customSettingId);

		/// <summary>
		/// Get DataSourceItem belonging to specific DataCollectorId where Global is false
		/// </summary>
		/// <param name="customSettingId">
		/// Id on DataCollectorGroup which the the IDataCollector belongs to.
		/// </param>
		/// <returns>
		/// Array of DataSourceItems where DataColleactorGroupDto.Id = dataCollectorGroupId AND Global is false
		/// </returns>
		CustomSettingInternal GetCustomSettingDataUser(string token, System.Guid customSettingId);
		
		/// <summary>
		/// Update one DataSourceItem
		/// </summary>
		/// <param name="customSettingData">
		/// One DataSourceItem to update.
		/// </param>
		/// <param name="forceOverride">
		/// true
		/// </param>
		/// <returns>
		/// If forceOverride is false the result of the update operation will be returned
		/// in the response. Could be success or fail depending on the timestamp in the 
		/// stored DataSourceItem is newer than the DataSourceItem passed to the method.
		/// If forceOverride is true SetDataSourceItemResponse.OverridenProperty will be
		/// set to DataSourceResponseStatus.OverriddenBySystem.
		/// </returns>
		SetCustomSettingResultType SetCustomSettingDataGlobal(string token, System.Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride);

		/// <summary>
		/// Update one DataSourceItem
		/// </summary>
		/// <param name="customSettingData">
		/// One DataSourceItem to update.
		/// </param>
		/// <param name="forceOverride">
		/// true
		/// </param>
		/// <returns>
		/// If forceOverride is false the result of the update operation will be returned
		/// in the response. Could be success or fail depending on the timestamp in the 
		/// stored DataSourceItem is newer than the DataSourceItem passed to the method.
		/// If forceOverride is true SetDataSourceItemResponse.OverridenProperty will be
		/// set to DataSourceResponseStatus.OverriddenBySystem.
		/// </returns>
		SetCustomSettingResultType SetCustomSettingDataUser(string token, System.Guid customSettingId, CustomSettingInternalData customSettingData, bool forceOverride);

		/// <summary>
		/// Trigger MeltaLio event
		/// </summary>
		/// <param name="token">Login token</param>
		/// <param name="eventId">Id of event to trigger</param>
		void EventTrigger(string token, System.Guid eventId);

		/// <summary>
		/// Retrieves a list of alert occurrances that falls inside a time interval relative to a specific time.
		/// </summary>
		/// <param name="token">Login token</param>
		/// <param name="alertIds">The alert rule to search for events for.</param>
		/// <param name="centerTime">Time in the middle of the interval to search within.</param>
		/// <param name="maxTimeBefore">The maximum time duration before the center time to look for events.</param>
		/// <param name="maxCountBefore">The maximum number of events to retrieve from before the center time.</param>
		/// <param name="maxTimeAfter">The maximum time duration after the center time to look for events.</param>
		/// <param name="maxCountAfter">The maximum number of events to retrieve from after the center time.</param>
		/// <returns>The alerts.</returns>
		AlertOccurrence[] AlertsGetAroundWithSpan(string token, System.Guid[] alertIds, System.DateTime centerTime, TimeDuration maxTimeBefore, int maxCountBefore, TimeDuration maxTimeAfter, int maxCountAfter);

	}
}
