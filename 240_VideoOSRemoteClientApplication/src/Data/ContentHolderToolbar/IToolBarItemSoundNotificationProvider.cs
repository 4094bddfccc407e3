/*
 * Handed the sound-notification toolbar item, and told when its sub-item root is shown.
 */
using VideoOS.RemoteClient.Application.Data.ToolbarItem;

namespace VideoOS.RemoteClient.Application.Data.ContentHolderToolbar;
public interface IToolBarItemSoundNotificationProvider
{
    void SoundNotificationSetToolBarItem(ToolbarItemBase toolBarItem);
    void SoundNotificationSubitemsRootShown();

}
