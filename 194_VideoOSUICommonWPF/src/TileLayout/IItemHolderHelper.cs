namespace VideoOS.UI.Common.WPF.TileLayout;

using System.Windows;
using System.Windows.Media;

/// <summary>
/// Interface to a helper who can provide a reflected rounded rectangle of a contols container
/// GetRoundRectangle should return a Geometry object
/// </summary>
public interface IItemHolderHelper
{
    /// <param name="baseRect">The geometry just inside the border</param>
    /// <param name="thickness">The thickness of the reflection</param>
    /// <param name="cornerRadius">Corner radius used at the regular container or container contents</param>
    Geometry GetRoundRectangle(Rect baseRect, Thickness thickness, CornerRadius cornerRadius);
}
