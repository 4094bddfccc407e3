using System;
using System.CodeDom.Compiler;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using VideoOS.Common.Proxy.Server;
using VideoOS.Common.CommandApi;

namespace VideoOS.Common.CommandApi
{
	/// <summary>
	/// SOAP Interface to MeltaLio Server API
	/// </summary>
	[WebServiceBinding(Name="ServerCommandServiceSoap", Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
	[GeneratedCode("wsdl", "2.0.50727.42")]
	[XmlInclude(typeof(VideoOS.Common.Proxy.Server.DeviceInfo))]
	public interface IServerCommandServiceSoap
	{
		/// <summary>
		/// Get MeltaLio server network protocol version
		/// </summary>
		/// <returns>
		/// Systems current response
		/// </returns>
		[WebMethod]
		[SoapDocumentMethod("http://videoos.net/2/MeltaLioCSServerCommand/GetVersion", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
		int GetVersion();

		/// <summary>
		/// Get the MeltaLio Smart Client Version
		/// </summary>
		/// <returns>The versions of MeltaLio Smart client</returns>
		[WebMethod]
		[SoapDocumentMethod("http://videoos.net/2/MeltaLioCSServerCommand/GetSmartClientVersion", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
		SmartClientVersion GetSmartClientVersion();

		/// <summary>
		/// Get MeltaLio server capabilities
		/// </summary>
		/// <returns>
		/// The server capabilities
		/// </returns>
		[WebMethod]
		[SoapDocumentMethod("http://videoos.net/2/MeltaLioCSServerCommand/GetCapabilities", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
		string[] GetCapabilities();

		/// <summary>
		///  Login - to be called before accessing any other methods
		/// </summary>
		/// <param name="instanceId">
		/// Calling ServerCommandService application Guid
		/// </param>
		/// <returns>
		///    token - needed for calling other methods
		///    - IP address on client
		///    - IP address on server
		/// </returns>
		[WebMethod]
		[SoapDocumentMethod("http://videoos.net/2/MeltaLioCSServerCommand/Login", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
		LoginInfo Login(System.Guid instanceId);

		/// <summary>
		/// Get list of cameras
		/// </summary>
		/// <param name="token">Login token</param>
		/// <returns>Configuration information for MeltaLio server</returns>
		[WebMethod]
		[SoapDocumentMethod("http://videoos.net/2/MeltaLioCSServerCommand/GetConfiguration", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
		ConfigurationInfo GetConfiguration(string token);

		/// <summary>
		/// Get list of viewGroups
		/// </summary>
		/// <param name="token">Login token</param>
		/// <returns>Array of viewGroups</returns>
		[WebMethod]
		[SoapDocumentMethod("http://videoos.net/2/MeltaLioCSServerCommand/GetViewGroups", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
		ViewGroupInfo[] GetViewGroups(string token);

		/// <summary>
		/// Get information about a viewGroup
		/// </summary>
		/// <param name="token">Login token</param>
		/// <param name="viewGroupId">ViewGroup id</param>
		/// <returns>ViewGroup configuration</returns>
		[WebMethod]
		[SoapDocumentMethod("http://videoos.net/2/MeltaLioCSServerCommand/GetViewGroupData", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
		ViewGroup GetViewGroupData(string token, System.Guid viewGroupId);

		/// <summary>
		/// Change the configuration of a viewGroup
		/// </summary>
		/// <param name="token">Login token</param>
		/// <param name="viewGroupId">ViewGroup id</param>
		/// <param name="viewGroupdata">New configuration data for the viewGroup</param>
		/// <returns>Overridden property if viewGroup has been overridden by someone else</returns>
		[WebMethod]
		[SoapDocumentMethod("http://videoos.net/2/MeltaLioCSServerCommand/SetViewGroupData", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
		SetViewGroupDataResultType SetViewGroupData(string token, System.Guid viewGroupId, ViewGroupData viewGroupdata);

		/// <summary>
		/// Get DataSourceItem belonging to specific DataCollectorId and where Global is true 
		/// </summary>
		/// <param name="customSettingId">
		/// Id on DataCollectorGroup which the the IDataCollector belongs to.
		/// </param>
		/// <returns>
		/// Array of DataSourceItems where DataColleactorGroupDto.Id = dataCollectorGroupId AND Global is true
		/// </returns>
		[WebMethod]
		[SoapDocumentMethod("http://videoos.net/2/MeltaLioCSServerCommand/GetCustomSettingDataGlobal", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
		CustomSetting GetCustomSettingDataGlobal(string token, System.Guid customSettingId);

		/// <summary>
		/// Get DataSourceItem belonging to specific DataCollectorId where Global is false
		/// </summary>
		/// <param name="customSettingId">
		/// Id on DataCollectorGroup which the the IDataCollector belongs to.
		/// </param>
		/// <returns>
		/// Array of DataSourceItems where DataColleactorGroupDto.Id = dataCollectorGroupId AND Global is false
		/// </returns>
		[WebMethod]
		[SoapDocumentMethod("http://videoos.net/2/MeltaLioCSServerCommand/GetCustomSettingDataUser", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
		CustomSetting GetCustomSettingDataUser(string token, System.Guid customSettingId);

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
		[WebMethod]
		[SoapDocumentMethod("http://videoos.net/2/MeltaLioCSServerCommand/SetCustomSettingDataGlobal", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
		SetCustomSettingResultType SetCustomSettingDataGlobal(string token, System.Guid customSettingId, CustomSettingData customSettingData, bool forceOverride);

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
		[WebMethod]
		[SoapDocumentMethod("http://videoos.net/2/MeltaLioCSServerCommand/SetCustomSettingDataUser", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
		SetCustomSettingResultType SetCustomSettingDataUser(string token, System.Guid customSettingId, CustomSettingData customSettingData, bool forceOverride);

		/// <summary>
		/// Trigger an MeltaLio event
		/// </summary>
		/// <param name="token">Login token</param>
		/// <param name="eventId">Guid of event to trigger</param>
		[WebMethod]
		[SoapDocumentMethod("http://videoos.net/2/MeltaLioCSServerCommand/EventTrigger", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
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
		[WebMethod]
		[SoapDocumentMethod("http://videoos.net/2/MeltaLioCSServerCommand/AlertsGetAroundWithSpan", RequestNamespace="http://videoos.net/2/MeltaLioCSServerCommand", ResponseNamespace="http://videoos.net/2/MeltaLioCSServerCommand", Use=SoapBindingUse.Literal, ParameterStyle=SoapParameterStyle.Wrapped)]
		AlertOccurrence[] AlertsGetAroundWithSpan(string token, System.Guid[] alertIds, System.DateTime centerTime, TimeDuration maxTimeBefore, int maxCountBefore, TimeDuration maxTimeAfter, int maxCountAfter);
	}
}
