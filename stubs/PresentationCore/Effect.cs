// Stand-in for WPF's PresentationCore, which Mono lacks: the effect type that the video player's
// model (031) keeps for its video, so that the model loads where WPF does not run. No effect is
// ever made here.
namespace System.Windows.Media.Effects
{
    /// <summary>
    /// A WPF pixel effect.
    /// </summary>
    public abstract class Effect
    {
    }
}
