/*
 * Looks up a user's VMS rights by sId and returns them as a uint.
 */
using VideoOS.Mobile.Portable.Interfaces;

namespace VideoOS.Mobile.Server.Service.Notifications
{
    public interface IVmsUserRightsChecker : IControl
    {
        uint GetVmsUserRights(string sId);
    }
}
