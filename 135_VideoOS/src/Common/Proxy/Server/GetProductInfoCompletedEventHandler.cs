using System.CodeDom.Compiler;

namespace VideoOS.Common.Proxy.Server
{
    using GetProductInfoCompletedEventArgs = VideoOS.Common.Proxy.Server.WCF.GetProductInfoCompletedEventArgs;
	/// <remarks/>
	[GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
	public delegate void GetProductInfoCompletedEventHandler(object sender, GetProductInfoCompletedEventArgs e);
}
