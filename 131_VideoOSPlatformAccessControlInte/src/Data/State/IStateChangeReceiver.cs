/*
 * Lets an implementer be handed an access control state change.
 */
namespace VideoOS.Platform.AccessControl.Internal.Data.State
{
    public interface IStateChangeReceiver
    {
        void StateChanged(AccessControlStateChange accessControlStateChange);
    }
}
