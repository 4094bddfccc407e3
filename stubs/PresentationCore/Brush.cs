// Stand-in for WPF's PresentationCore, which Mono lacks: the brush type that the timeline's sequence
// sources (194) hold for their custom data, so that they load where WPF does not run. No brush is made here.
namespace System.Windows.Media
{
    /// <summary>
    /// Base of the WPF brushes.
    /// </summary>
    public abstract class Brush
    {
    }
}
