using System.CodeDom.Compiler;

namespace VideoOS.Common.Proxy.Server
{
    using GetVmoServicesListCompletedEventArgs = VideoOS.Common.Proxy.Server.WCF.GetVmoServicesListCompletedEventArgs;
	/// <remarks/>
	[GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
	public delegate void GetVmoServicesListCompletedEventHandler(object sender, GetVmoServicesListCompletedEventArgs e);
}
