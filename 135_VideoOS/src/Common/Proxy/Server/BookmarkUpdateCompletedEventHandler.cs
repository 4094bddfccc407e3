using System.CodeDom.Compiler;

namespace VideoOS.Common.Proxy.Server
{
    using BookmarkUpdateCompletedEventArgs = VideoOS.Common.Proxy.Server.WCF.BookmarkUpdateCompletedEventArgs;
	/// <remarks/>
	[GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
	public delegate void BookmarkUpdateCompletedEventHandler(object sender, BookmarkUpdateCompletedEventArgs e);
}
