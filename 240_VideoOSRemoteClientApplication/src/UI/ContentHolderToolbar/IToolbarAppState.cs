using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.ContentTypes;

namespace VideoOS.RemoteClient.Application.UI.ContentHolderToolbar
{
    /// <summary>
    /// What a content holder toolbar item works on: its content holder and that holder's workroom; see
    /// <see cref="ContentHolderToolbarViewModel"/>.
    /// </summary>
    public interface IToolbarAppState
    {
        IWorkroom Workroom { get; }

        ContentHolderBase ContentHolder { get; }
    }
}
