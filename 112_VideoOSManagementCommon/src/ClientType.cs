/*
 * Three client kinds with implicit values MobileClient 0, WebClient 1, SmartClient 2, so
 * reordering members changes their numbers.
 */
namespace VideoOS.Management.Common
{
    public enum ClientType
    {
        MobileClient,
        WebClient,
        SmartClient
    }
}
