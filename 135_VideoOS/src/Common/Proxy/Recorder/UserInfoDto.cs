using VideoOS.Shared.ServerAPI.Interface.RecorderAPI;

namespace VideoOS.Common.Proxy.Recorder
{
    // With binary serialization we do not want to transfer more information than needed

    internal class UserInfoDto : IUserInfo
    {
        /// <summary>
        /// The user is carried only as a Sid and a display name.
        /// </summary>
        public string Sid { get; set; }
        public string DisplayName { get; set; }
    }
}
