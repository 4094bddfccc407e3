/*
 * Maps the media storage signing status onto the offline source signing status used by the client.
 * Only Signed maps to Signed; every other value, including any not listed, becomes NotSigned.
 */
using VideoOS.Common.Proxy.Server.WCF;
using VideoOS.DatabaseUtility.MediaStorage;
using VideoOS.Common.Proxy.Server;
using SignStatusType = VideoOS.DatabaseUtility.MediaStorage.SignStatusType;

namespace VideoOS.RemoteClient.Application.Data.Offline
{
    internal static class DatabaseHelper
    {
        public static OfflineSourceSigningStatus ConvertSigningStatus(this SignStatusType status)
        {
            switch (status)
            {
                case SignStatusType.NotSigned:
                    return OfflineSourceSigningStatus.NotSigned;
                case SignStatusType.Signed:
                    return OfflineSourceSigningStatus.Signed;
                default:
                    return OfflineSourceSigningStatus.NotSigned;
            }
        }
    }
}
