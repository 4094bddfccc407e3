/*
 * Checks a user by sId and returns the result as a uint.
 */
namespace VideoOS.Mobile.Server.Service.Notifications
{
    public interface IVmsUserRightsWatcher
    {
        uint Check(string sId);
    }
}
