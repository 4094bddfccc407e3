/*
 * Internal callback contract that is handed each access control state change object through a
 * single method.
 */
using VideoOS.Platform.AccessControl.Internal.Data.State;

namespace VideoOS.RemoteClient.AccessControl
{
    internal interface IStateChangeReceiver
    {
        void StateChanged(AccessControlStateChange accessControlStateChange);
    }
}
