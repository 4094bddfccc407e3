// Stand-in for WPF's PresentationCore, which Mono lacks: the visibility of an element, which the
// log viewer's (066) filter items and panel view model hold, so that they load where WPF does not
// run.
namespace System.Windows
{
    /// <summary>
    /// Whether an element is shown, hidden (keeping its space) or collapsed.
    /// </summary>
    public enum Visibility
    {
        Visible,
        Hidden,
        Collapsed
    }
}
