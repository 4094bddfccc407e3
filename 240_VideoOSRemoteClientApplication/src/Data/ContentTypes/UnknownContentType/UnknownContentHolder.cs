using System.Windows;
using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes.UnknownContentType.resources;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.UnknownContentType
{
    /// <summary>
    /// Holds a view item that the client cannot show, with the text that its plug-in is not available.
    /// </summary>
    public class UnknownContentHolder : ContentHolderBase
    {
        public UnknownContentHolder(ViewItemBase viewItem, IWorkroom workroom)
            : base(viewItem, workroom)
        {
            var text = new TextBlock
            {
                Text = Strings.PluginNotAvailableText,
                TextWrapping = TextWrapping.Wrap,
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center
            };
            ((ContentHolderWpfBase)WpfControl).SetContent(text, "UnknownContentHolder");
        }
    }
}
