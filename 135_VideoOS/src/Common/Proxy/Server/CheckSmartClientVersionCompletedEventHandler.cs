using System.CodeDom.Compiler;

namespace VideoOS.Common.Proxy.Server
{
    using CheckSmartClientVersionCompletedEventArgs = VideoOS.Common.Proxy.Server.WCF.CheckSmartClientVersionCompletedEventArgs;
	/// <remarks/>
	[GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
	public delegate void CheckSmartClientVersionCompletedEventHandler(object sender, CheckSmartClientVersionCompletedEventArgs e);
}
