using System.ComponentModel;
using System.CodeDom.Compiler;

namespace VideoOS.Common.Proxy.Server
{
	/// <remarks/>
	[GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
	public delegate void UpdatePresetNameCompletedEventHandler(object sender, System.ComponentModel.AsyncCompletedEventArgs e);
}
