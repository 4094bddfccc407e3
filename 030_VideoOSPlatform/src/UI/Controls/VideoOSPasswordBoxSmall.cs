namespace VideoOS.Platform.UI.Controls
{
    /// <summary>
    /// A small sized password box (no theme style of its own: it shows its password box as the content).
    /// </summary>
    public sealed class VideoOSPasswordBoxSmall : VideoOSPasswordBoxBase
    {
    }
}
