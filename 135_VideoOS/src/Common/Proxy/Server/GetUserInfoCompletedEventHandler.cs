using System.CodeDom.Compiler;

namespace VideoOS.Common.Proxy.Server
{
    using GetUserInfoCompletedEventArgs = VideoOS.Common.Proxy.Server.WCF.GetUserInfoCompletedEventArgs;
	/// <remarks/>
	[GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
	public delegate void GetUserInfoCompletedEventHandler(object sender, GetUserInfoCompletedEventArgs e);
}
