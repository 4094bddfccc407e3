namespace VideoOS.UI.Common.WPF.Theme
{
    /// <summary>
    /// Marks a view that launches hyperlinks (266's access request notification); callers use no
    /// member of it.
    /// </summary>
    public interface IHyperlinkLauncher
    {
    }
}
