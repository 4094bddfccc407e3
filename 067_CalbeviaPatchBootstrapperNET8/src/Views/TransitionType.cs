namespace Calbevia.Patch.Bootstrapper.NET8.Views;

/// <summary>
/// None is the enum default, but ShowView defaults to Left.
/// </summary>
public enum TransitionType
{
    None,
    /// <summary>The page appears without animation (TransitionControl's name for None).</summary>
    Normal = None,
    Left,
    Right,
}
