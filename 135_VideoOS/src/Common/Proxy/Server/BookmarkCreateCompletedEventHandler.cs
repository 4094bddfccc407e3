using System.CodeDom.Compiler;

namespace VideoOS.Common.Proxy.Server
{
    using BookmarkCreateCompletedEventArgs = VideoOS.Common.Proxy.Server.WCF.BookmarkCreateCompletedEventArgs;
	/// <remarks/>
	[GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
	public delegate void BookmarkCreateCompletedEventHandler(object sender, BookmarkCreateCompletedEventArgs e);
}
