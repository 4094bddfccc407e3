using System.CodeDom.Compiler;

namespace VideoOS.Common.Proxy.Server
{
    using BookmarkGetCompletedEventArgs = VideoOS.Common.Proxy.Server.WCF.BookmarkGetCompletedEventArgs;
	/// <remarks/>
	[GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
	public delegate void BookmarkGetCompletedEventHandler(object sender, BookmarkGetCompletedEventArgs e);
}
