using System.CodeDom.Compiler;

namespace VideoOS.Common.Proxy.Server
{
    using BookmarkSearchFromBookmarkCompletedEventArgs = VideoOS.Common.Proxy.Server.WCF.BookmarkSearchFromBookmarkCompletedEventArgs;
	/// <remarks/>
	[GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
	public delegate void BookmarkSearchFromBookmarkCompletedEventHandler(object sender, BookmarkSearchFromBookmarkCompletedEventArgs e);
}
