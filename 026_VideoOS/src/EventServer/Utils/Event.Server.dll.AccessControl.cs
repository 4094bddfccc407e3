/*
 * Adapters that expose the static AccessControlManager and AccessControlSecurityHandler through
 * the event server's access-control domain interfaces, so code written against those interfaces
 * reaches the shared implementations.
 */
namespace VideoOS.Event.Server.AccessControl
{
    internal sealed class AccessControlManagerWrapper : VideoOS.EventServer.AccessControl.Domain.IAccessControlManager, System.IDisposable
    {
        public void Dispose()
        {
            // Dispose only suppresses finalization. This wrapper releases nothing else.
            System.GC.SuppressFinalize(this);
        }

        public VideoOS.EventServer.AccessControl.Domain.IAccessControlSystem GetAccessControlSystem(System.Guid accessControlSystemId)
        {
            // Passes the call straight to the shared AccessControlManager instance.
            return AccessControlManager.Instance.GetAccessControlSystem(accessControlSystemId);
        }
    }

    public class AccessControlSecurityHandlerWrapper : VideoOS.EventServer.AccessControl.Domain.IAccessControlSecurityHandler
    {
        public bool HasAccessControlReadAccess(VideoOS.Common.UserAuthentication.IUser[] userIds)
        {
            // The result comes entirely from the static handler. The wrapper holds no state, so
            // one instance can serve every caller.
            return AccessControlSecurityHandler.HasAccessControlReadAccess(userIds);
        }
    }
}
