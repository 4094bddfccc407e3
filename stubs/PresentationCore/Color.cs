// Stand-in for WPF's PresentationCore, which Mono lacks: the colour type that the SDK's brand-colour
// signatures name (311's environment), so that its environment classes load where WPF does not run.
// No colour is ever made here.
namespace System.Windows.Media
{
    /// <summary>
    /// A WPF colour.
    /// </summary>
    public struct Color
    {
    }
}
