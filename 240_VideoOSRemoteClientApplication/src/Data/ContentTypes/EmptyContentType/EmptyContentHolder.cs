using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.EmptyContentType
{
    /// <summary>
    /// Holds an empty view position: the holder's own control with no content, selectable so that content can be placed
    /// there.
    /// </summary>
    public class EmptyContentHolder : ContentHolderBase
    {
        public EmptyContentHolder(ViewItemBase viewItem, IWorkroom workroom)
            : base(viewItem, workroom)
        {
        }
    }
}
