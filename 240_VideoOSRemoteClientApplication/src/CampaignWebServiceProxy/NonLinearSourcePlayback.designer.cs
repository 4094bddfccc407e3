namespace VideoOS.RemoteClient.Application.CampaignWebServiceProxy {
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2556.0")]
	public delegate void GetCampaignDataSimpleCompletedEventHandler(object sender, GetCampaignDataSimpleCompletedEventArgs e);
}
namespace VideoOS.RemoteClient.Application.CampaignWebServiceProxy {
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2556.0")]
	public delegate void GetCampaignDataSimpleAdvancedCompletedEventHandler(object sender, GetCampaignDataSimpleAdvancedCompletedEventArgs e);
}
namespace VideoOS.RemoteClient.Application.CampaignWebServiceProxy {
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2556.0")]
	public delegate void GetCampaignDataAdvancedCompletedEventHandler(object sender, GetCampaignDataAdvancedCompletedEventArgs e);
}
namespace VideoOS.RemoteClient.Application.CampaignWebServiceProxy {
	/// <remarks/>
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.Web.Services", "4.7.2556.0")]
	public delegate void GetCampaignDataCompletedEventHandler(object sender, GetCampaignDataCompletedEventArgs e);
}
