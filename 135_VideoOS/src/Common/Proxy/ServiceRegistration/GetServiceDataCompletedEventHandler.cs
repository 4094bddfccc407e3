using System.CodeDom.Compiler;

namespace VideoOS.Common.Proxy.ServiceRegistration
{
	/// <remarks/>
	[GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
	public delegate void GetServiceDataCompletedEventHandler(object sender, GetServiceDataCompletedEventArgs e);
}
