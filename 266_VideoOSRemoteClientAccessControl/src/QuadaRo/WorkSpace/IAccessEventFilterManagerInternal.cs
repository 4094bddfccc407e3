/*
 * Internal extension of the access event filter manager that lets workspace view models register,
 * with a detached-window flag, and unregister.
 */
using VideoOS.RemoteClient.AccessControl.ViewModel;

namespace VideoOS.RemoteClient.AccessControl.QuadaRo.WorkSpace
{
    internal interface IAccessEventFilterManagerInternal : IAccessEventFilterManager
    {
        void Register(WorkspaceViewModel workspaceViewModel, bool isDetachedWindow);
        void Unregister(WorkspaceViewModel workspaceViewModel);
    }
}
