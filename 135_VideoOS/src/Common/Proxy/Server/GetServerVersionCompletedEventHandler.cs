using System.CodeDom.Compiler;

namespace VideoOS.Common.Proxy.Server
{
    using GetServerVersionCompletedEventArgs = VideoOS.Common.Proxy.Server.WCF.GetServerVersionCompletedEventArgs;
	/// <remarks/>
	[GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
	public delegate void GetServerVersionCompletedEventHandler(object sender, GetServerVersionCompletedEventArgs e);
}
