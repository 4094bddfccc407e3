using System.CodeDom.Compiler;

namespace VideoOS.Common.Proxy.Server
{
    using BookmarkSearchTimeCompletedEventArgs = VideoOS.Common.Proxy.Server.WCF.BookmarkSearchTimeCompletedEventArgs;
	/// <remarks/>
	[GeneratedCodeAttribute("wsdl", "4.0.30319.17929")]
	public delegate void BookmarkSearchTimeCompletedEventHandler(object sender, BookmarkSearchTimeCompletedEventArgs e);
}
