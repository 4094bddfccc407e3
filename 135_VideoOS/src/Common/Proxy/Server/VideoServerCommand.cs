using System;
using System.Collections;
using System.CodeDom.Compiler;
using System.Xml.Serialization;
using VideoOS.Shared;
using VideoOS.Shared.Log;
using VideoOS.Shared.CommandHandling;
using VideoOS.Shared.Configuration;
using VideoOS.Shared.Security;
using System.Globalization;

namespace VideoOS.Common.Proxy.Server
{
    using GetCustomSettingDataUserCompletedEventArgs = VideoOS.Common.Proxy.Server.WCF.GetCustomSettingDataUserCompletedEventArgs;
    using GetSmartClientVersionCompletedEventArgs = VideoOS.Common.Proxy.Server.WCF.GetSmartClientVersionCompletedEventArgs;
    using GetVersionCompletedEventArgs = VideoOS.Common.Proxy.Server.WCF.GetVersionCompletedEventArgs;
    using GetViewGroupDataCompletedEventArgs = VideoOS.Common.Proxy.Server.WCF.GetViewGroupDataCompletedEventArgs;
    using GetViewGroupsCompletedEventArgs = VideoOS.Common.Proxy.Server.WCF.GetViewGroupsCompletedEventArgs;
    using LoginCompletedEventArgs = VideoOS.Common.Proxy.Server.WCF.LoginCompletedEventArgs;
    using QueryChangesCompletedEventArgs = VideoOS.Common.Proxy.Server.WCF.QueryChangesCompletedEventArgs;
    using QueryRecorderInfoCompletedEventArgs = VideoOS.Common.Proxy.Server.WCF.QueryRecorderInfoCompletedEventArgs;
    using SetCustomSettingDataGlobalCompletedEventArgs = VideoOS.Common.Proxy.Server.WCF.SetCustomSettingDataGlobalCompletedEventArgs;
    using SetCustomSettingDataUserCompletedEventArgs = VideoOS.Common.Proxy.Server.WCF.SetCustomSettingDataUserCompletedEventArgs;
    using SetViewGroupDataCompletedEventArgs = VideoOS.Common.Proxy.Server.WCF.SetViewGroupDataCompletedEventArgs;
	[GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
	public delegate void GetCustomSettingDataUserCompletedEventHandler(object sender, GetCustomSettingDataUserCompletedEventArgs e);
	[GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
	public delegate void GetSmartClientVersionCompletedEventHandler(object sender, GetSmartClientVersionCompletedEventArgs e);
	[GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
	public delegate void GetVersionCompletedEventHandler(object sender, GetVersionCompletedEventArgs e);
	[GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
	public delegate void GetViewGroupDataCompletedEventHandler(object sender, GetViewGroupDataCompletedEventArgs e);
	[GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
	public delegate void GetViewGroupsCompletedEventHandler(object sender, GetViewGroupsCompletedEventArgs e);
	[GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
	public delegate void LoginCompletedEventHandler(object sender, LoginCompletedEventArgs e);
	[GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
	public delegate void MatrixMonitorActivateCameraCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
	[GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
	public delegate void MatrixMonitorActivateScriptCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
	[GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
	public delegate void QueryChangesCompletedEventHandler(object sender, QueryChangesCompletedEventArgs e);
	[GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
	public delegate void QueryRecorderInfoCompletedEventHandler(object sender, QueryRecorderInfoCompletedEventArgs e);
	[GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
	public delegate void SetCustomSettingDataGlobalCompletedEventHandler(object sender, SetCustomSettingDataGlobalCompletedEventArgs e);
	[GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
	public delegate void SetCustomSettingDataUserCompletedEventHandler(object sender, SetCustomSettingDataUserCompletedEventArgs e);
	[GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
	public delegate void SetViewGroupDataCompletedEventHandler(object sender, SetViewGroupDataCompletedEventArgs e);

	[SerializableAttribute()]
	[XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
	[GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
	public enum SetCustomSettingResultType
	{
		UnspecifiedError,
		Success,
		ModifiedError,
	}
	[SerializableAttribute()]
	[XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
	[GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
	public enum SetViewGroupDataResultType
	{
		UnspecifiedError,
		Success,
		ReadOnlyError,
		ModifiedError,
	}
	[SerializableAttribute()]
	[XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
	[GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
	public enum ViewGroupType
	{
		Normal,
	}
}

namespace VideoOS.Shared
{
	public interface IServer
	{
		void SendCommand(System.Guid proxyId, VideoOS.Shared.CommandHandling.Command command);
		VideoOS.Shared.CommandHandling.Response[] GetResponses(System.Guid proxyId, System.TimeSpan timeout);
		void Notify(object galacticusEvent);
		VideoOS.Shared.Configuration.ConfigurationManagerDataTransferObject GetConfigurationManagerDto();
		VideoOS.Shared.Configuration.ConfigurationManagerDataTransferObject GetConfigurationManagerDto(System.Guid recorderId);
		void UpdateConfigurationManager(VideoOS.Shared.Configuration.ConfigurationManagerDataTransferObject configurationManagerDto);
		VideoOS.Shared.Security.SecurityManagerDataTransferObject GetSecurityManagerDto();
		void UpdateSecurityManager(VideoOS.Shared.Security.SecurityManagerDataTransferObject securityManagerDto);
		ArrayList GetInstalledCodecs();
		string SendMail(VideoOS.Shared.Notification.MailGeneratorData mailGeneratorData);
		void FireCustomEvent(string eventName, string eventData);
		void Log(VideoOS.Shared.Log.LogEntry logEntry);
		void Log(VideoOS.Shared.Log.LogEntry[] logEntries);
		VideoOS.Shared.Log.LogQueryResult QueryLog(VideoOS.Shared.Log.LogQuery logQuery);
		byte[] QueryLogExport(VideoOS.Shared.Log.LogQuery logQuery, int codePage, System.Globalization.CultureInfo culture);
		string[] QueryLogFilter(VideoOS.Shared.Log.LogFilter logFilter);
		string GetSecurityTokenXml();
		byte[] GetLicenseRequestFromConfiguration();
		string GetLicenseInformation();
		VideoOS.Common.Proxy.Server.ViewGroupInfo[] GetViewGroups(System.Guid viewGroupClientType);
		VideoOS.Common.Proxy.Server.ViewGroupInternal GetViewGroupData(System.Guid viewGroupClientType, System.Guid viewGroupId);
		VideoOS.Common.Proxy.Server.SetViewGroupDataResultType SetViewGroupData(System.Guid viewGroupClientType, System.Guid viewGroupId, VideoOS.Common.Proxy.Server.ViewGroupInternalData viewGroupdata);
	}
	public interface IWebRequest
	{
		byte[] RequestWebPage(string relativeUrl, string queryString, bool includeExternalFiles);
	}
	public enum ServerResponseStatus
	{
		Unassigned,
		ResponseReady,
		ServerTooBusy,
	}
	public enum FrequencyRelativeInterval
	{
		Unknown,
		First,
		Second,
		Third,
		Fourth,
		Last,
	}
	[Flags]
	public enum WeekDays
	{
		Monday = 1,
		Tuesday = 2,
		Wednesday = 4,
		Thursday = 8,
		Friday = 16,
		Saturday = 32,
		Sunday = 64,
		WeekDays = Monday|Tuesday|Wednesday|Thursday|Friday,
		WeekEnds = Saturday|Sunday,
		EveryDay = Monday|Tuesday|Wednesday|Thursday|Friday|Saturday|Sunday,
	}
	public enum FrequencyType
	{
		Unknown,
		Daily,
		Weekly,
		Monthly,
		MonthlyRelative,
	}
	public enum FrequencySubDayType
	{
		Unknown,
		Once,
		Hour,
		Minute,
	}
	public enum TimeFrequency
	{
		Hours,
		Minutes,
	}
}
