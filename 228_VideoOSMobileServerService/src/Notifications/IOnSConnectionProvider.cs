/*
 * Manages one OnS connection. Opening and closing report success as bool, IsConnected gives its
 * state, and SendHeartbeat exchanges HeartbeatContent for a HeartbeatResponse.
 */
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;

namespace VideoOS.Mobile.Server.Service.Notifications
{
    internal interface IOnSConnectionProvider
    {
        Connection OnSConnection { get; }

        bool IsConnected { get; }

        bool OpenOnSConnection();
        bool CloseOnSConnection();

        HeartbeatResponse SendHeartbeat(HeartbeatContent content);
    }
}
