namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// Base of the buttons that show only an icon, given as their content. The text of the button
    /// belongs in its ToolTip.
    /// </summary>
    public abstract class VideoOSButtonIconBase : VideoOSButtonBase
    {
        internal VideoOSButtonIconBase()
        {
        }
    }
}
