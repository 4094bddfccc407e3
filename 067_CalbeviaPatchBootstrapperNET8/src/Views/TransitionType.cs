namespace Calbevia.Patch.Bootstrapper.NET8.Views;

/// <summary>
/// None is the enum default, but ShowView defaults to Left.
/// </summary>
public enum TransitionType
{
    None,
    Left,
    Right,
}
