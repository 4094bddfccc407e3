using System;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.AccessControl.Internal.Data.State;

namespace VideoOS.RemoteClient.GisMapData.Utilities
{
    /// <summary>
    /// Hands the state changes of access-control units to the map items that subscribed to them
    /// (<see cref="AccessControlStateChangeManager"/>).
    /// </summary>
    public interface IAccessControlStateChangeManager
    {
        void Notify(Guid operationableInstanceId, AccessControlStateChange stateChange);

        void Subscribe(Guid operationableInstanceId, IStateChangeReceiver receiver);

        void Unsubscribe(Guid operationableInstanceId, IStateChangeReceiver receiver);
    }
}
