using System.CodeDom.Compiler;

namespace VideoOS.Common.Proxy.Server
{
    using GetClientProfileCompletedEventArgs = VideoOS.Common.Proxy.Server.WCF.GetClientProfileCompletedEventArgs;
	/// <remarks/>
	[GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
	public delegate void GetClientProfileCompletedEventHandler(object sender, GetClientProfileCompletedEventArgs e);
}
