/*
 * Two server kinds, numbered from 1, so 0 matches no member.
 */
namespace VideoOS.Common.UserAuthenticationCache.Communication
{
    public enum ServerType
    {
        XPEImageServer = 1,
        XPCOManagementServer = 2
    }
}
