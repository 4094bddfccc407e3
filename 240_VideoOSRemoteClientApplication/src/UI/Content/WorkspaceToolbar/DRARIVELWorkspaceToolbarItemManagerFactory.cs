/*
 * Factory that returns a new toolbar item manager, bound to the given workroom, on each call.
 */
using VideoOS.RemoteClient.Application.Controllers.Workroom;

namespace VideoOS.RemoteClient.Application.UI.Content.WorkspaceToolbar
{
    class DRARIVELWorkspaceToolbarItemManagerFactory : IMIPWorkspaceToolbarItemManagerFactory
    {
        public IMIPWorkspaceToolbarItemManager Create(ITabWorkroom workroom)
        {
            return new DRARIVELWorkspaceToolbarItemManager(workroom);
        }
    }
}
