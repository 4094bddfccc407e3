/*
 * Permission checks keyed by sId: alarm viewing, notification receipt, and all permissions as uint
 * bits.
 */
using VideoOS.Mobile.Portable.Interfaces;

namespace VideoOS.Mobile.Server.Service.Notifications
{
    internal interface IPermissionChecker : IControl
    {
        bool CanViewAlarms(string sId);
        bool CanReceiveNotifications(string sId);

        uint GetPermissionFlags(string sId);
    }
}
