/*
 * Wraps a recorder-service user record as a public Sid and display name, turning a null record or
 * null values into empty strings.
 */
using VideoOS.Platform.SDK.Proxy.RecorderServices.Net;

namespace VideoOS.Platform.SDK.Config
{
    public class UserInfo
    {
        internal UserInfo(VideoOS.Platform.SDK.Proxy.RecorderServices.Net.UserInfo userInfo)
        {
            Sid = userInfo?.Sid ?? "";
            DisplayName = userInfo?.DisplayName ?? "";
        }

        public string Sid { get; set; }
        public string DisplayName { get; set; }
    }
}
