// Stand-in for WPF's PresentationCore, which Mono lacks: the text direction that the SDK UI's client
// control (312) and the WPF controls' right-to-left utility (194) keep, so that they load where WPF
// does not run.
namespace System.Windows
{
    /// <summary>
    /// The direction in which text and controls flow.
    /// </summary>
    public enum FlowDirection
    {
        LeftToRight,
        RightToLeft
    }
}
