namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Base of the menu buttons that show only their icon.
    /// </summary>
    public abstract class VideoOSMenuButtonIconBase : VideoOSMenuButtonBase
    {
        internal VideoOSMenuButtonIconBase()
        {
        }
    }
}
