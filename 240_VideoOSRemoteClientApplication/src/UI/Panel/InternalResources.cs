namespace VideoOS.RemoteClient.Application.UI.Panel
{
    /// <summary>
    /// Names of the built-in view groups. Each call reads the resource for the current UI culture,
    /// so results follow culture changes.
    /// </summary>
    public static class InternalResources
    {
        /// <summary>
        /// Loading a localized resource string in the Application.UI.Panel.resource Strings file.
         /// </summary>
        /// <returns></returns>
        public static string GetPrivateViewGroupLocalizedName()
        {
            return (global::VideoOS.RemoteClient.Application.UI.Panel.resources.Strings.ViewGroupPrivate);
        }
        /// <summary>
        /// Loading a localized resource string in the Application.UI.Panel.resource Strings file.
        /// </summary>
        /// <returns></returns>
        public static string GetSharedViewGroupLocalizedName()
        {
            return VideoOS.RemoteClient.Application.UI.Panel.resources.Strings.ViewGroupShared;
        }

        /// <summary>
        /// Loading a localized resource string in the Application.UI.Panel.resource Strings file.
        /// </summary>
        /// <returns></returns>
        public static string GetVideoWallGroupLocalizedName()
        {
            return (global::VideoOS.RemoteClient.Application.UI.Panel.resources.Strings.VideoWallGroup);
        }
    }
}
