namespace VideoOS.Common.Proxy.Server
{
    using AlertsGetAroundWithSpanCompletedEventArgs = VideoOS.Common.Proxy.Server.WCF.AlertsGetAroundWithSpanCompletedEventArgs;
    using GetConfigurationCompletedEventArgs = VideoOS.Common.Proxy.Server.WCF.GetConfigurationCompletedEventArgs;
    using GetCustomSettingDataGlobalCompletedEventArgs = VideoOS.Common.Proxy.Server.WCF.GetCustomSettingDataGlobalCompletedEventArgs;
	/// <summary>
	/// Event generator describes which kind of type which generates the event. The difference between Device and External is respectivly internal and user invoked events.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
	[System.SerializableAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://videoos.net/2/MeltaLioCSServerCommand")]
	public enum EventSource
	{
		Undefined,

		Device,

		External,

		Hardware,

		Recorder,

		Server,

		System,

		Timer,
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
	public delegate void AlertsGetAroundWithSpanCompletedEventHandler(object sender, AlertsGetAroundWithSpanCompletedEventArgs e);

	/// <summary>
	/// Generate event on a MeltaLio Server.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
	public delegate void EventTriggerCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
	
	/// <summary>
	/// Get configuration information for MeltaLio server.
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
	public delegate void GetConfigurationCompletedEventHandler(object sender, GetConfigurationCompletedEventArgs e);

	/// <summary>
	/// Get DataSourceItem belonging to specific DataCollectorId and where Global is true
	/// </summary>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("wsdl", "2.0.50727.1432")]
	public delegate void GetCustomSettingDataGlobalCompletedEventHandler(object sender, GetCustomSettingDataGlobalCompletedEventArgs e);
}
