/*
 * Declares one method through which an implementer receives a toolbar item object.
 */
using VideoOS.RemoteClient.Application.Data.ToolbarItem;

namespace VideoOS.RemoteClient.Application.Data.ContentHolderToolbar
{
    public interface IToolBarItemStartRecordingProvider
    {
        void StartRecordingSetToolBarItem(ToolbarItemBase toolBarItem);
    }
}
