namespace VideoOS.Shared.ServerAPI.Interface.RecorderAPI
{
    /// <summary>
    /// User informations
    /// </summary>
    public interface IUserInfo
    {
        /// <summary>
        /// SID of a logged-in user (non-null, non-empty)
        /// </summary>
        string Sid { get; set; }

        /// <summary>
        /// Logged-in user friendly name (not unique). Only for information/display. Can't be trusted as identifier/key/id.
        /// </summary>
        string DisplayName { get; set; }
    }
}
